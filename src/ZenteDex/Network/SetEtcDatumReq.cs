/*
 * Request that sets one etc datum: the value val stored under the two-part key key1 and key2.
 */
namespace ZenteDex.Network
{
    public class SetEtcDatumReq : Req_Valrinor
    {
        public string key1;

        public string key2;

        public string val;

#pragma warning disable 109
        public override string Url
#pragma warning restore 109
        {
            get
            {
                return "myhome_game://v1/user/setEtcDatum";
            }
        }
    }
}
