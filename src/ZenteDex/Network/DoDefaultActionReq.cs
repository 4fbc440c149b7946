/*
 * Request for the pet petUid to perform its default action, passing a foodPresetId along.
 */
namespace ZenteDex.Network
{
    public class DoDefaultActionReq : Req_Valrinor
    {
        public long petUid;

        public int foodPresetId;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/pet/doDefaultAction";
            }
        }
    }
}
