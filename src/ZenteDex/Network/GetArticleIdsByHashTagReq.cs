/*
 * Request for one page of article ids carrying a hashTag, on behalf of readerId with a long
 * socialReadTime. The offset and limit fields pick the page.
 */
namespace ZenteDex.Network
{
    public class GetArticleIdsByHashTagReq : Req_Valrinor
    {
        public string readerId;

        public long socialReadTime;

        public string hashTag;

        public int offset;

        public int limit;

#pragma warning disable 109
        public override string Url
#pragma warning restore 109
        {
            get
            {
                return "myhome_social://v1/timeline/article/getArticleIdsByHashtag";
            }
        }
    }
}
