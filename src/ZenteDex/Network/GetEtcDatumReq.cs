/*
 * Request for a single etc datum, addressed by the two-part key key1 and key2, via getEtcDatum.
 */
namespace ZenteDex.Network
{
    public class GetEtcDatumReq : Req_Valrinor
    {
        public string key1;

        public string key2;

#pragma warning disable 109
        public override string Url
#pragma warning restore 109
        {
            get
            {
                return "myhome_game://v1/user/getEtcDatum";
            }
        }
    }
}
