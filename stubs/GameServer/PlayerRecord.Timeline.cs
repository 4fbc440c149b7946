// The game server's stand-in: what it keeps per player for the timeline.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public sealed partial class PlayerRecord
    {
        /// <summary>The player's posts (Article fields), oldest first.</summary>
        public List<JsonObject> Articles = new List<JsonObject>();

        /// <summary>Comments on the player's posts (Comment fields), by article id.</summary>
        public Dictionary<string, List<JsonObject>> ArticleComments = new Dictionary<string, List<JsonObject>>();

        /// <summary>Who gave sympathy to each of the player's posts, by article id.</summary>
        public Dictionary<string, List<string>> ArticleLoves = new Dictionary<string, List<string>>();

        public int NextArticleNo = 1;
    }
}
