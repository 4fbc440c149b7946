/*
 * Request that counts timeline articles carrying one hashTag, on behalf of readerId with a long
 * socialReadTime. The reply returns a single int count.
 */
namespace ZenteDex.Network
{
    public class GetArticleCountByHashTagReq : Req_Valrinor
    {
        public string readerId;

        public long socialReadTime;

        public string hashTag;

#pragma warning disable 109
        public override string Url
#pragma warning restore 109
        {
            get
            {
                return "myhome_social://v1/timeline/article/getArticleCountByHashTag";
            }
        }
    }
}
