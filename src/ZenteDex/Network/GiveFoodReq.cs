/*
 * Request to feed the pet petUid with food item foodItemId, passing foodItemCliCnt alongside.
 */
namespace ZenteDex.Network
{
    public class GiveFoodReq : Req_Valrinor
    {
        public long petUid;

        public int foodItemId;

        public int foodItemCliCnt;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/pet/giveFood";
            }
        }
    }
}
