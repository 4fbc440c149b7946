/*
 * Request that reports an article, named by articleId, with a reportType string, via reportArticle
 * on the social scheme.
 */
namespace ZenteDex.Network
{
    public class ReportArticleReq : Req_Valrinor
    {
        public string articleId;

        public string reportType;

#pragma warning disable 109
        public override string Url
#pragma warning restore 109
        {
            get
            {
                return "myhome_social://v1/timeline/article/reportArticle";
            }
        }
    }
}
