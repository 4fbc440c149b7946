/*
 * Request that removes etc data addressed by key1 and key2, via removeEtcData.
 */
namespace ZenteDex.Network
{
    public class RemoveEtcDataReq : Req_Valrinor
    {
        public string key1;

        public string key2;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/user/removeEtcData";
            }
        }
    }
}
