/*
 * Parameterless request to the playernotice route that asks only for a notice count, not the
 * notices themselves.
 */
namespace ZenteDex.Network
{
    public class GetPlayerNoticeCountReq : Req_Valrinor
    {
#pragma warning disable 109
        public override string Url
#pragma warning restore 109
        {
            get
            {
                return "myhome_social://v1/timeline/playernotice/getPlayerNoticeCount";
            }
        }
    }
}
