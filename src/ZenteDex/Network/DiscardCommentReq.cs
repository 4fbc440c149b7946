/*
 * Request that discards one comment, addressed by the owning articleId together with an int
 * commentNo, via the discardComment route.
 */
namespace ZenteDex.Network
{
    public class DiscardCommentReq : Req_Valrinor
    {
        public string articleId;

        public int commentNo;

#pragma warning disable 109
        public override string Url
#pragma warning restore 109
        {
            get
            {
                return "myhome_social://v1/timeline/comment/discardComment";
            }
        }
    }
}
