/*
 * Request that writes a user article through the myhome_game timeline route, carrying nickname,
 * level, content, openLevel and lang. WriteGameFeedArticleReq adds feed fields to the same shape.
 */
namespace ZenteDex.Network
{
    public class WriteUserArticleReq : Req_Valrinor
    {
        public string nickname;

        public int level;

        public string content;

        public int openLevel;

        public string lang;

#pragma warning disable 109
        public override string Url
#pragma warning restore 109
        {
            get {
                return "myhome_game://v1/timeline/writeUserArticle";
            }
        }
    }
}
