/*
 * Request that deletes one player notice, named by its long noticeSeq, via the myhome_social
 * playernotice route.
 */
namespace ZenteDex.Network
{
    public class DeletePlayerNoticeReq : Req_Valrinor
    {
        public long noticeSeq;

#pragma warning disable 109
        public override string Url
#pragma warning restore 109
        {
            get
            {
                return "myhome_social://v1/timeline/playernotice/deletePlayerNotice";
            }
        }
    }
}
