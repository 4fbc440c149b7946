/*
 * Paged request for player notices. The offset and limit fields pick the page, and an int
 * beforeDays value is sent alongside them.
 */
namespace ZenteDex.Network
{
    public class GetPlayerNoticesReq : Req_Valrinor
    {
        public int offset;

        public int limit;

        public int beforeDays;

#pragma warning disable 109
        public override string Url
#pragma warning restore 109
        {
            get
            {
                return "myhome_social://v1/timeline/playernotice/getPlayerNotices";
            }
        }
    }
}
