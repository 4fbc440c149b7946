/*
 * Holds one article comment as public fields whose numbers start at zero and dates at
 * DateTime.MinValue; the second constructor fills a new comment from a WriteComment request.
 */
using Newtonsoft.Json;
using System;
using ZenteDex.Network;

public class RsDBArticleComment
{
    // "articleId": "String",
    public string articleId;
    // "commentNo": 0,
    public int commentNo = 0;
    // "state": 0,
    public int state = 0;
    // "commenterId": "String",
    public string commenterId;
    // "content": "String",
    public string content;
    // "regDate": null,
    public DateTime regDate = DateTime.MinValue;
    // "modDate": null,
    public DateTime modDate = DateTime.MinValue;
    // "loveCount": 0,
    public int loveCount = 0;
    // "preferenceType": "String",
    public string preferenceType;

    public RsDBArticleComment()
    {
    }

    /// <summary>
    /// commenterId is taken from the request's authorId, and regDate and modDate both take
    /// RsTimeSystem.Now, so a new comment starts out unmodified with zero loves.
    /// </summary>
    public RsDBArticleComment(WriteComment WriteComment)
    {
        articleId = WriteComment.articleId;
        commentNo = 0;               
        state = 0;
        commenterId = WriteComment.authorId;
        content = WriteComment.content;
        regDate = RsTimeSystem.Now;
        modDate = RsTimeSystem.Now;
        loveCount = 0;
        preferenceType = string.Empty;
    }
}
