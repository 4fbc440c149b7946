/*
 * Request that writes a game feed article through the myhome_game timeline route. It carries
 * nickname, level, content, openLevel and lang like WriteUserArticleReq, plus image and thumbnail
 * URLs, an int gameFeedType, a tags string and two value strings.
 */
namespace ZenteDex.Network
{
    public class WriteGameFeedArticleReq : Req_Valrinor
    {
        public string nickname;

        public int level;

        public string content;

        public int openLevel;

        public string lang;

        public string imageUrl;

        public string thumbnailUrl;

        public int gameFeedType;

        public string gameFeedTags;

        public string gameFeedValue1;

        public string gameFeedValue2;

#pragma warning disable 109
        public override string Url
#pragma warning restore 109
        {
            get {
                return "myhome_game://v1/timeline/writeGameFeedArticle";
            }
        }
    }
}
