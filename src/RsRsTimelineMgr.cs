/*
 * Plain data holders for game feed articles and their comments, which RsTimelineMgr fills from
 * database rows through RsNetFunction.CopyTo and keeps in its client-side lists.
 */
using ZenteDex;
using ZenteDex.Network;
using System;
using System.Collections.Generic;

public class GameFeedArticle
{
    public string articleId;
    public string authorId;
    public string nickname;
    public int level;
    public int state;
    public int type;
    public string content;
    public string categoryId;
    public DateTime regDate;
    public DateTime modDate;
    public int loveCount;
    public int commentCount;
    public int openLevel;
    public string pushStep;
    public string lang;
    public string imageUrl;
    public string preferenceType;

    public string commentYn;
    public string subscriptionState;
    public string bestComment;
    public string gameFeed;
    public string tag;
    public string value1;
    public string value2;
    
    /// <summary>
    /// Comments belonging to this article; no field initializer creates the list, so it stays null
    /// until something assigns it.
    /// </summary>
    public List<ArticleComment> Comments;    
}
public class ArticleComment
{
    public string articleId;
    public int commentNo;
    public int state;
    public string commenterId;
    public string content;
    public DateTime regDate;
    public DateTime modDate;
    public int loveCount;
    public string preferenceType;
}
