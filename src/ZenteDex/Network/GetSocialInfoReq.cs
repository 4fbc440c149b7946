/*
 * Parameterless request to the article getSocialInfo route on the myhome_social scheme, returning
 * follow and visit counters.
 */
namespace ZenteDex.Network
{
    public class GetSocialInfoReq : Req_Valrinor
    {
#pragma warning disable 109
        public override string Url
#pragma warning restore 109
        {
            get
            {
                return "myhome_social://v1/timeline/article/getSocialInfo";
            }
        }
    }
}
