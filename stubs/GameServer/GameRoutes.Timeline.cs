// The game server's stand-in: the timeline - posts kept in the author's record and read by
// every player the server holds: posting, the feed, hashtags found in the text (#word), comments and
// sympathy (love); game-feed posts, whose feed tags count as hashtags.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace GameServerStandIn
{
    public sealed partial class GameRoutes
    {
        const string ArticleUri = "myhome_social://v1/timeline/article/";
        const string CommentUri = "myhome_social://v1/timeline/comment/";

        [LoginPart]
        void TimelineLogin(PlayerRecord record, JsonObject login, List<KeyValuePair<string, JsonObject>> pushes)
        {
            for (int i = 0; i < pushes.Count; i++)
            {
                if (pushes[i].Key.EndsWith("login/TimelineInfoGsm"))
                {
                    JsonObject info = new JsonObject { ["playerNoticeCount"] = 0, ["timelineUnreadCount"] = 0, ["guestBookNoticeCount"] = record.GuestBookNotices.Count, ["guestBookUnreadCount"] = 0 };
                    pushes[i] = new KeyValuePair<string, JsonObject>(pushes[i].Key, new JsonObject { ["loginInfo"] = info });
                }
            }
        }

        [Route("timeline/writeUserArticle")]
        object WriteUserArticle(PlayerRecord record, JsonObject body)
        {
            return new JsonObject { ["article"] = ArticleFor(record, NewArticle(record, body, 0)) };
        }

        /// <summary>A game-feed post (a shared craft, level up, ...): kept like a user post, with its feed's
        /// type, tags and values; the feed's share price (GameFeed table) is taken.</summary>
        [Route("timeline/writeGameFeedArticle")]
        object WriteGameFeedArticle(PlayerRecord record, JsonObject body)
        {
            int type = Int(body, "gameFeedType");
            int priceType = (int)Data("GameFeed", "Value", type, "SharePriceType");
            long price = Data("GameFeed", "Value", type, "SharePriceValue");
            if (price != 0 && !Pay(record, priceType, price))
            {
                return Reply.Error(NotEnoughPrice, "NOT_ENOUGH_PRICE");
            }
            JsonObject article = NewArticle(record, body, 1);
            article["imageUrl"] = GameServer.Text(body, "imageUrl") ?? string.Empty;
            article["gameFeed"] = new JsonObject
            {
                ["type"] = type,
                ["tags"] = GameServer.Text(body, "gameFeedTags") ?? string.Empty,
                ["value1"] = GameServer.Text(body, "gameFeedValue1"),
                ["value2"] = GameServer.Text(body, "gameFeedValue2"),
            };
            return new JsonObject { ["article"] = ArticleFor(record, article), ["sharePriceType"] = priceType, ["sharePriceValue"] = price };
        }

        /// <summary>A new post of the player (Article fields, of the given type) from the write request, kept in her record.</summary>
        JsonObject NewArticle(PlayerRecord record, JsonObject body, int type)
        {
            long now = GameServer.NowMilliseconds();
            JsonObject article = new JsonObject
            {
                ["articleId"] = record.PlayerId + "-a" + record.NextArticleNo++,
                ["authorId"] = record.PlayerId,
                ["nickname"] = record.Nickname ?? string.Empty,
                ["profileUrl"] = string.Empty,
                ["level"] = record.Level,
                ["state"] = 0,
                ["type"] = type,
                ["content"] = GameServer.Text(body, "content") ?? string.Empty,
                ["regTime"] = now,
                ["modTime"] = now,
                ["openLevel"] = Int(body, "openLevel"),
                ["lang"] = GameServer.Text(body, "lang") ?? string.Empty,
                ["canComment"] = true,
                ["canLove"] = true,
            };
            record.Articles.Add(article);
            return article;
        }

        [Route(ArticleUri + "getArticleIds")]
        object GetArticleIds(PlayerRecord record, JsonObject body)
        {
            return new JsonObject { ["articleIds"] = Page(AllArticles(null), body), ["noticeIds"] = new JsonArray() };
        }

        [Route(ArticleUri + "getArticleIdsOfAuthor")]
        object GetArticleIdsOfAuthor(PlayerRecord record, JsonObject body)
        {
            return new JsonObject { ["articleIds"] = Page(AllArticles(null).FindAll(a => GameServer.Text(a, "authorId") == record.PlayerId), body) };
        }

        [Route(ArticleUri + "getArticleIdsByHashtag")]
        object GetArticleIdsByHashtag(PlayerRecord record, JsonObject body)
        {
            string tag = "#" + (GameServer.Text(body, "hashTag") ?? string.Empty).ToLowerInvariant();
            return new JsonObject { ["articleIds"] = Page(AllArticles(null).FindAll(a => HashTags(a).Contains(tag)), body) };
        }

        [Route("myhome_social://v1/timeline/hashtag/getRecommendHashTags")]
        object GetRecommendHashTags(PlayerRecord record, JsonObject body)
        {
            List<string> tags = new List<string>();
            foreach (JsonObject article in AllArticles(null))
            {
                foreach (string tag in HashTags(article))
                {
                    if (!tags.Contains(tag))
                    {
                        tags.Add(tag);
                    }
                }
            }
            JsonArray list = new JsonArray();
            tags.ForEach(t => list.Add(t));
            return new JsonObject { ["hashTags"] = list };
        }

        [Route(ArticleUri + "getArticles")]
        object GetArticles(PlayerRecord record, JsonObject body)
        {
            JsonArray articles = new JsonArray();
            foreach (JsonNode id in body["articleIds"] as JsonArray ?? new JsonArray())
            {
                JsonObject article = FindArticle((string)id);
                if (article != null)
                {
                    articles.Add(ArticleFor(record, article));
                }
            }
            return new JsonObject { ["articles"] = articles };
        }

        [Route(ArticleUri + "getArticle")]
        object GetArticle(PlayerRecord record, JsonObject body)
        {
            JsonObject article = FindArticle(GameServer.Text(body, "articleId"));
            return new JsonObject { ["article"] = article == null ? null : ArticleFor(record, article) };
        }

        [Route(ArticleUri + "preferArticle")]
        object PreferArticle(PlayerRecord record, JsonObject body)
        {
            string id = GameServer.Text(body, "articleId");
            List<string> loves = Loves(id);
            loves.Remove(record.PlayerId);
            if (Bool(body, "addOrSubtract"))
            {
                loves.Add(record.PlayerId);
            }
            return new JsonObject { ["articleId"] = id, ["loveCount"] = loves.Count };
        }

        [Route(ArticleUri + "getLoveReaders")]
        object GetLoveReaders(PlayerRecord record, JsonObject body)
        {
            List<string> loves = Loves(GameServer.Text(body, "articeId"));
            JsonArray players = new JsonArray();
            foreach (string id in loves)
            {
                PlayerRecord reader = _server.FindPlayer(id);
                players.Add(new JsonObject { ["playerId"] = id, ["nickname"] = reader == null ? string.Empty : reader.Nickname, ["profileUrl"] = string.Empty, ["level"] = reader == null ? 1 : reader.Level });
            }
            return new JsonObject { ["players"] = players, ["loveCount"] = loves.Count };
        }

        [Route(CommentUri + "writeComment")]
        object WriteComment(PlayerRecord record, JsonObject body)
        {
            string id = GameServer.Text(body, "articleId");
            List<JsonObject> comments = Comments(id);
            long now = GameServer.NowMilliseconds();
            JsonObject comment = new JsonObject
            {
                ["articleId"] = id,
                ["commentNo"] = comments.Count == 0 ? 1 : comments.Max(c => Int(c, "commentNo")) + 1,
                ["state"] = 0,
                ["commenterId"] = record.PlayerId,
                ["playerId"] = record.PlayerId,
                ["nickname"] = record.Nickname ?? string.Empty,
                ["profileUrl"] = string.Empty,
                ["level"] = record.Level,
                ["content"] = GameServer.Text(body, "content") ?? string.Empty,
                ["regTime"] = now,
                ["modTime"] = now,
                ["loveCount"] = 0,
            };
            comments.Add(comment);
            return new JsonObject { ["comment"] = comment.DeepClone() };
        }

        [Route(CommentUri + "getComments")]
        object GetComments(PlayerRecord record, JsonObject body)
        {
            List<JsonObject> comments = Comments(GameServer.Text(body, "articleId"));
            JsonArray list = new JsonArray();
            for (int i = comments.Count - 1 - Int(body, "offset"); i >= 0; i--)
            {
                if (!((comments[i]["reporterIds"] as JsonArray) ?? new JsonArray()).Any(r => (string)r == record.PlayerId))
                {
                    list.Add(comments[i].DeepClone());
                }
            }
            return new JsonObject { ["comments"] = list, ["commentCount"] = comments.Count };
        }

        /// <summary>The author's own post leaves the record, with its comments and sympathy.</summary>
        [Route(ArticleUri + "removeArticle")]
        object RemoveArticle(PlayerRecord record, JsonObject body)
        {
            string id = GameServer.Text(body, "articleId");
            record.Articles.RemoveAll(a => GameServer.Text(a, "articleId") == id);
            record.ArticleComments.Remove(id ?? string.Empty);
            record.ArticleLoves.Remove(id ?? string.Empty);
            return new JsonObject { ["removedArticleId"] = id };
        }

        /// <summary>The commenter's own comment leaves the post.</summary>
        [Route(CommentUri + "deleteComment")]
        object DeleteComment(PlayerRecord record, JsonObject body)
        {
            int no = Int(body, "commentNo");
            Comments(GameServer.Text(body, "articleId")).RemoveAll(c => Int(c, "commentNo") == no && GameServer.Text(c, "commenterId") == record.PlayerId);
            return new JsonObject();
        }

        /// <summary>The report is kept on the comment; the reporter no longer reads it.</summary>
        [Route(CommentUri + "reportComment")]
        object ReportComment(PlayerRecord record, JsonObject body)
        {
            int no = Int(body, "commentNo");
            JsonObject comment = Comments(GameServer.Text(body, "articleId")).Find(c => Int(c, "commentNo") == no);
            if (comment != null)
            {
                JsonArray reports = comment["reporterIds"] as JsonArray ?? new JsonArray();
                reports.Add(record.PlayerId);
                comment["reporterIds"] = reports;
            }
            return new JsonObject();
        }

        [Route("myhome_social://v1/timeline/playernotice/getPlayerNoticeCount")]
        object GetPlayerNoticeCount(PlayerRecord record, JsonObject body)
        {
            return new JsonObject { ["playerNoticeCount"] = 0 };
        }

        [Route("myhome_social://v1/timeline/playernotice/getPlayerNotices")]
        object GetPlayerNotices(PlayerRecord record, JsonObject body)
        {
            return new JsonObject { ["playerNotices"] = new JsonArray() };
        }

        /// <summary>The article as the reader sees it: counts, and whether the reader gave sympathy.</summary>
        JsonObject ArticleFor(PlayerRecord reader, JsonObject article)
        {
            JsonObject copy = (JsonObject)article.DeepClone();
            string id = GameServer.Text(article, "articleId");
            copy["loveCount"] = Loves(id).Count;
            copy["commentCount"] = Comments(id).Count;
            copy["shareCount"] = 0;
            copy["preferenceType"] = Loves(id).Contains(reader.PlayerId) ? 1 : 0;
            return copy;
        }

        /// <summary>Every post the server holds, newest first.</summary>
        List<JsonObject> AllArticles(string authorId)
        {
            List<JsonObject> all = new List<JsonObject>();
            foreach (PlayerRecord player in _server.Players())
            {
                all.AddRange(player.Articles);
            }
            all.Sort((a, b) => Long(b, "regTime").CompareTo(Long(a, "regTime")));
            return all;
        }

        static JsonArray Page(List<JsonObject> articles, JsonObject body)
        {
            JsonArray ids = new JsonArray();
            int limit = Int(body, "limit") > 0 ? Int(body, "limit") : articles.Count;
            for (int i = Int(body, "offset"); i < articles.Count && ids.Count < limit; i++)
            {
                ids.Add(GameServer.Text(articles[i], "articleId"));
            }
            return ids;
        }

        static List<string> HashTags(JsonObject article)
        {
            List<string> tags = new List<string>();
            foreach (Match m in Regex.Matches(GameServer.Text(article, "content") ?? string.Empty, @"#[^\s#]+"))
            {
                tags.Add(m.Value.ToLowerInvariant());
            }
            foreach (string tag in (GameServer.Text(article["gameFeed"] as JsonObject, "tags") ?? string.Empty).Split(',', System.StringSplitOptions.RemoveEmptyEntries))
            {
                tags.Add("#" + tag.ToLowerInvariant());
            }
            return tags;
        }

        JsonObject FindArticle(string id)
        {
            foreach (PlayerRecord player in _server.Players())
            {
                JsonObject article = player.Articles.Find(a => GameServer.Text(a, "articleId") == id);
                if (article != null)
                {
                    return article;
                }
            }
            return null;
        }

        PlayerRecord AuthorOf(string articleId)
        {
            foreach (PlayerRecord player in _server.Players())
            {
                if (player.Articles.Exists(a => GameServer.Text(a, "articleId") == articleId))
                {
                    return player;
                }
            }
            return null;
        }

        List<string> Loves(string articleId)
        {
            PlayerRecord author = AuthorOf(articleId ?? string.Empty);
            List<string> loves = new List<string>();
            if (author != null && !author.ArticleLoves.TryGetValue(articleId, out loves))
            {
                loves = author.ArticleLoves[articleId] = new List<string>();
            }
            return loves;
        }

        List<JsonObject> Comments(string articleId)
        {
            PlayerRecord author = AuthorOf(articleId ?? string.Empty);
            List<JsonObject> comments = new List<JsonObject>();
            if (author != null && !author.ArticleComments.TryGetValue(articleId, out comments))
            {
                comments = author.ArticleComments[articleId] = new List<JsonObject>();
            }
            return comments;
        }
    }
}
