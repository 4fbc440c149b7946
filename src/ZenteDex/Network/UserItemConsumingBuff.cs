/*
 * Item buff for a player and an item group, with start and end times and an expired-display flag.
 */
namespace ZenteDex.Network
{
    public class UserItemConsumingBuff
    {
        public const long serialVersionUID = 4977233442098031823L;

        /// <summary>
        /// Despite its constant-style name, this is an instance field, so each object holds its own
        /// value, which is 0 by default.
        /// </summary>
        public int MAX_ITEM_CONSUMING_BUFF_COUNT;
        
        public string playerId;
        public int itemGroupId;
        public int itemId;
        public long startTime;
        public long endTime;
        public bool isDisplayExpired;
        public long regTime;
        public long modTime;
    }
}
