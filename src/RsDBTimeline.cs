/*
 * Keeps feed articles, their comments and the readers who loved each article in three in-memory
 * dictionaries. Articles are grouped by author and then by article id, while comments and love
 * lists are keyed by article id alone, so code that starts from an article id has to scan every
 * author's group. AddComment pushes the new comment total onto the stored article. GetArticles
 * fills each returned article's preference and love count from the love lists at read time,
 * writing into the stored objects themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;

#region
public class RsDBTimeline
{
    // key: authorId
    public Dictionary<string, Dictionary<string, RsDBGameFeedArticle>> ArticleDict 
        = new Dictionary<string, Dictionary<string, RsDBGameFeedArticle>>();   
    // key: articleId
    public Dictionary<string, List<RsDBArticleComment>> CommentDict 
        = new Dictionary<string, List<RsDBArticleComment>>();
    // key: articleId
    public Dictionary<string, List< string>> ArticleLoveDict 
        = new Dictionary<string, List<string>>();

    public RsDBTimeline() { }

    /// <summary>
    /// The first article for an author creates that author's inner dictionary; a second article
    /// with the same articleId under the same author makes Dictionary.Add throw.
    /// </summary>
    public void AddArticle(RsDBGameFeedArticle Article)
    {
        Dictionary<string, RsDBGameFeedArticle> Dict = null;
        if(ArticleDict.TryGetValue(Article.authorId, out Dict) == false)
        {
            Dict = new Dictionary<string, RsDBGameFeedArticle>();
            Dict.Add(Article.articleId, Article);
            ArticleDict.Add(Article.authorId, Dict);
        }
        else
        {
            Dict.Add(Article.articleId, Article);
        }
    }
    /// <summary>
    /// After appending, the list's size becomes the article's commentCount, so adding a third
    /// comment to an article sets its commentCount to 3.
    /// </summary>
    public void AddComment(RsDBArticleComment Comment)
    {
        List<RsDBArticleComment> Comments = null;

        if(CommentDict.TryGetValue(Comment.articleId, out Comments) == false)
        {
            Comments = new List<RsDBArticleComment>();
            Comments.Add(Comment);
            CommentDict.Add(Comment.articleId, Comments);
        }
        else
        {
            Comments.Add(Comment);
        }

        ResetArticleCommentCount(Comment.articleId, Comments.Count);
    }
    /// <summary>
    /// Scans authors in dictionary order, updates only the first article found with this id, then
    /// stops.
    /// </summary>
    void ResetArticleCommentCount(string articleId, int Count)
    {
        foreach(var iter in ArticleDict)
        {
            Dictionary<string, RsDBGameFeedArticle> Articles = iter.Value;

            RsDBGameFeedArticle Article = null;
            if(Articles.TryGetValue(articleId, out Article) == true)
            {
                Article.commentCount = Count;
                break;
            }
        }
    }
    void ResetArticleLoveCount(string articleId, int Value)
    {
        foreach (var iter in ArticleDict)
        {
            Dictionary<string, RsDBGameFeedArticle> Articles = iter.Value;

            RsDBGameFeedArticle Article = null;
            if (Articles.TryGetValue(articleId, out Article) == true)
            {
                Article.loveCount = Article.loveCount + Value;
                break;
            }
        }
    }
    #region Article 레이팅
    /// <summary>
    /// A true flag adds readerId once, ignoring a repeat, and a false flag removes it. Removing
    /// from an article with no list does nothing, and an emptied list stays in the dictionary, so
    /// GetLoveCount then reports 0 for it.
    /// </summary>
    public void SetPreferArticle(string articleId, string readerId, bool addOrSubtract)
    {
        List<string> likeList = null;

        if (ArticleLoveDict.TryGetValue(articleId, out likeList) == false && addOrSubtract == true)
        {
            likeList = new List<string>();
            likeList.Add(readerId);
            ArticleLoveDict.Add(articleId, likeList);
        }
        else
        {
            if (addOrSubtract == false)
            {
                if (likeList != null)
                    likeList.Remove(readerId);
            }
            else
            {
                // 이미 포함되어 있으면 패스
                for (int i = 0; i < likeList.Count; ++i)
                {
                    if (likeList[i] == readerId)
                        return;
                }
                likeList.Add(readerId);
            }
        }
    }
    /// <summary>
    /// Counts the stored reader ids; an article nobody has loved yet gives 0.
    /// </summary>
    private int GetLoveCount(string articleId)
    {
        List<string> likeList = null;
        if(ArticleLoveDict.TryGetValue(articleId, out likeList) == true)
        {
            return likeList.Count;
        }
        return 0;
    }
    /// <summary>
    /// Returns "LOVE" when readerId is in the article's love list and "DISCARD" otherwise,
    /// including when the article has no list.
    /// </summary>
    private string GetPreferenceType(string articleId, string readerId)
    {
        List<string> likeList = null;
        if(ArticleLoveDict.TryGetValue(articleId, out likeList)== true)
        {
            for (int i = 0; i < likeList.Count; ++i)
            {
                if (likeList[i] == readerId)
                    return "LOVE";
            }
        }
        return "DISCARD";
    }

    #endregion

    /// <summary>
    /// Returns every article id stored under readerId as an author key, in the dictionary's
    /// enumeration order, or null when that key has no articles.
    /// </summary>
    public List<string> GetArticleIds(string readerId, int offset, int limit)
    {
        Dictionary<string, RsDBGameFeedArticle> Articles = null;
        if(ArticleDict.TryGetValue(readerId, out Articles) == false)
        {
            return null;
        }

        List<string> associateIds   = new List<string>();

        foreach(var iter in Articles)
        {
            associateIds.Add(iter.Key);
        }

        return associateIds;
    }
    /// <summary>
    /// Looks up the key's articles, skips ids not found there, and returns the found articles in
    /// the order of Ids; null is returned when the key has no articles at all.
    /// </summary>
    public List<RsDBGameFeedArticle> GetArticles(string readerId, List<string> Ids)
    {
        Dictionary<string, RsDBGameFeedArticle> Articles = null;
        if (ArticleDict.TryGetValue(readerId, out Articles) == false)
        {
            return null;
        }

        List<RsDBGameFeedArticle> Return = new List<RsDBGameFeedArticle>();

        for(int iter = 0; iter < Ids.Count; ++iter)
        {
            RsDBGameFeedArticle Temp = null;
            Articles.TryGetValue(Ids[iter], out Temp);
            if(Temp == null) { continue; }
            // These writes land on the stored article objects, so the preference reflects the last
            // reader fetched, and loveCount is overwritten with the love-list size.
            Temp.preferenceType = GetPreferenceType(Temp.articleId, readerId);
            Temp.loveCount = GetLoveCount(Temp.articleId);

            Return.Add(Temp);
        }

        return Return;
    }
    /// <summary>
    /// Returns the stored list itself, or null for an article without comments.
    /// </summary>
    public List<RsDBArticleComment> GetComments(string articleId)
    {
        List<RsDBArticleComment> Comments = null;
        CommentDict.TryGetValue(articleId, out Comments);

        return Comments;
    }
}
#endregion
