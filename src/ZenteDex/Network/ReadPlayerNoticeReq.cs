/*
 * Request that marks one player notice, named by its long noticeSeq, as read via readPlayerNotice.
 */
namespace ZenteDex.Network
{
    public class ReadPlayerNoticeReq : Req_Valrinor
    {
        public long noticeSeq;

#pragma warning disable 109
        public override string Url
#pragma warning restore 109
        {
            get
            {
                return "myhome_social://v1/timeline/playernotice/readPlayerNotice";
            }
        }
    }
}
