/*
 * Request for a page of article ids written by authorId, paged with offset and limit, via
 * getArticleIdsOfAuthor.
 */
namespace ZenteDex.Network
{
    public class GetArticleIdsOfAuthorReq : Req_Valrinor
    {
        public string authorId;

        public int offset;

        public int limit;

#pragma warning disable 109
        public override string Url
#pragma warning restore 109
        {
            get
            {
                return "myhome_social://v1/timeline/article/getArticleIdsOfAuthor";
            }
        }
    }
}
