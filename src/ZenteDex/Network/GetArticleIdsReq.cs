/*
 * Request for a page of timeline article ids for readerId and a long socialReadTime, paged by
 * offset and limit, via getArticleIds.
 */
namespace ZenteDex.Network
{
    public class GetArticleIdsReq : Req_Valrinor
    {
        public string readerId;

        public long socialReadTime;

        public int offset;

        public int limit;

#pragma warning disable 109
        public override string Url
#pragma warning restore 109
        {
            get
            {
                return "myhome_social://v1/timeline/article/getArticleIds";
            }
        }
    }
}
