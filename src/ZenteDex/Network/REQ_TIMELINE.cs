/*
 * Timeline feed packets and the article and comment shapes they carry. Reading is paged: article
 * ids for a reader are fetched with offset and limit, then the articles for a list of those ids.
 * Comments on one article are paged the same way. Writing sends a WriteGameFeedArticle or a
 * WriteComment, and reactions send a preference type with addOrSubtract.
 */
using System.Collections.Generic;

namespace ZenteDex.Network {
    public class WriteUserArticle {
        public string authorId;
        public string nickname;
        public int level;
        public string content;
        public int openLevel;
        public string lang;
    }

    /// <summary>
    /// Game feed post with optional image and thumbnail URLs, a numeric type, a tag list plus a
    /// single tag, and two free string values.
    /// </summary>
    public class WriteGameFeedArticle {
        public string authorId;
        public string nickname;
        public int level;
        public string content;
        public string imageUrl;
        public string thumbnailUrl;
        public int openLevel;
        public string lang;
        public int type;
        public List<string> tags;
        public string tag;
        public string value1;
        public string value2;
    }

    public class WriteComment {
        public string authorId;
        public string articleId;
        public string content;
        public string commenterNickname;
        public int commenterLevel;
        /// <summary>
        /// Player ids tagged in the comment.
        /// </summary>
        public List<string> tagPlayerIds;
    }

    public class REQ_TIMELINE_GET_ARTICLE_IDS : Req_Base {
        public string readerId;
        /// <summary>
        /// offset is how many ids to skip, and limit is the most to return.
        /// </summary>
        public int offset;
        public int limit;
    }

    public class RES_TIMELINE_GET_ARTICLE_IDS : Res_Base {
        public List<string> articleIds;
    }

    public class REQ_TIMELINE_GET_ARTICLES : Req_Base {
        public string readerId;
        public List<string> articleIds;
    }

    public class RES_TIMELINE_GET_ARTICLES : Res_Base {
        /// <summary>
        /// Full articles for the ids that were asked for.
        /// </summary>
        public List<RsDBGameFeedArticle> GFarticleIds;
    }

    public class REQ_TIMELINE_WRITE_ARTICLE : Req_Base {
        public WriteGameFeedArticle GFWriteArticle;
    }

    public class RES_TIMELINE_WRITE_ARTICLE : Res_Base {
        public int GameFeedType;
    }

    public class REQ_TIMELINE_PREFER_ARTICLE : Req_Base {
        public string articleId;
        public string readerId;
        public string preferenceType;
        public bool addOrSubtract;
    }

    public class RES_TIMELINE_PREFER_ARTICLE : Res_Base {
    }

    /// <summary>
    /// Carries the comment both as loose fields and as a nested WriteComment.
    /// </summary>
    public class REQ_TIMELINE_COMMENT_WRITE : Req_Base {
        public string authorId;
        public string articleId;
        public string content;
        public List<string> tags;
        public WriteComment Comment;
    }

    public class RES_TIMELINE_COMMENT_WRITE : Res_Base {
        public RsDBArticleComment ArticleComment;
    }

    public class REQ_TIMELINE_GET_COMMENTS : Req_Base {
        public string readerId;
        public string articleId;
        /// <summary>
        /// Pages through one article's comments the same way article ids are paged.
        /// </summary>
        public int offset;
        public int limit;
    }

    public class RES_TIMELINE_GET_COMMENTS : Res_Base {
        public List<RsDBArticleComment> Comments;
    }
}
