/*
 * Demand record that inherits demandId from DemandCommon and adds item, price, fee, the two player
 * ids and timestamps.
 */
namespace ZenteDex.Network
{
    public class Demand : DemandCommon
    {
        public enum State
        {
            REGISTER = 0,
            COMPLETE = 1,
            CANCEL = 2,
        }

        /// <summary>
        /// This is a string, not the nested State enum, so comparing it with State needs an
        /// explicit conversion.
        /// </summary>
        public string state;
        public string itemCode;
        public int itemCount;
        public long itemPrice;
        public long fee;
        public string regrPlayerId;
        public string actrPlayerId;
        public long regTime;
        public long actTime;
        public long modTime;
        public long shareTime;
    }
}
