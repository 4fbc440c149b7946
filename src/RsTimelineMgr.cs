/*
 * Holds the timeline's articles and comments and tells the timeline windows to redraw when they
 * change. It keeps two pairs of lists: Article and Comment objects from the network, and
 * GameFeedArticle and ArticleComment objects built from database rows with RsNetFunction.CopyTo.
 * The network setters refresh RsUIMode.WindowTimelineMain or WindowTimelinePost, while the
 * database setters only fill their lists.
 */
using ZenteDex;
using ZenteDex.Network;

using System.Collections.Generic;
using UnityEngine;

public class RsTimelineMgr : MonoBehaviour
{
    static RsTimelineMgr m_instance;

    /// <summary>
    /// Created lazily on first access as a new GameObject kept across scene loads, so the lists
    /// outlive scene changes.
    /// </summary>
    public static RsTimelineMgr Get
    {
        get
        {
            if (m_instance == null)
            {
                GameObject newObj = new GameObject();
                newObj.name = "RsTimelineMgr";
                m_instance = newObj.AddComponent<RsTimelineMgr>();
                DontDestroyOnLoad(newObj);
            }

            return m_instance;
        }
    }


    List<Article> mArticleList = new List<Article>();
    public List<Article> Articles { get { return mArticleList; } }

    List<Comment> mCommentList = new List<Comment>();
    public List<Comment> Comments { get { return mCommentList; } }

    List<GameFeedArticle> mClientArticleList = new List<GameFeedArticle>();
    public List<GameFeedArticle> ArticleList { get { return mClientArticleList; } }

    List<ArticleComment> mClientCommentList = new List<ArticleComment>();
    public List<ArticleComment> CommentList { get { return mClientCommentList; } }


    public void ArticleClear()
    {
        mArticleList.Clear();
        mClientArticleList.Clear();

        // Clearing articles also clears both comment lists.
        CommentClear();
    }

    public void CommentClear()
    {
        mCommentList.Clear();
        mClientCommentList.Clear();        
    }


    /// <summary>
    /// Appends the non-null entries without checking for ids already present, then redraws the main
    /// window once; a null list returns before any refresh.
    /// </summary>
    public void SetByArticle(List<Article> ValrinorAtricles)
    {
        if (ValrinorAtricles == null)
            return;

        for (int i = 0; i < ValrinorAtricles.Count; i++) 
        {
            var a = ValrinorAtricles[i];
            if (a == null)
                continue;

            mArticleList.Add(a);
        }

        RsUIMode.WindowTimelineMain.RsfreshList(true);
    }

    /// <summary>
    /// Replaces an article with the same articleId at its index and returns without a redraw; for
    /// example, with ids "a" and "b" stored, passing a new "b" leaves Count at 2 with no refresh,
    /// while passing "c" appends and refreshes.
    /// </summary>
    public void SetByArticle(Article ValrinorAtricle)
    {
        if (ValrinorAtricle == null)
            return;

        for (int i = 0; i < mArticleList.Count; i++)
        {
            if (mArticleList[i].articleId == ValrinorAtricle.articleId)
            {
                mArticleList[i] = null;
                mArticleList[i] = ValrinorAtricle;
                return;
            }
        }

        mArticleList.Add(ValrinorAtricle);
        RsUIMode.WindowTimelineMain.RsfreshList(true);
    }

    public void AddArticle(Article ValrinorAtricle)
    {
        if (ValrinorAtricle == null)
            return;

        mArticleList.Add(ValrinorAtricle);

        // Adds only this article to the main window instead of rebuilding the whole list.
        RsUIMode.WindowTimelineMain.AddArticle(ValrinorAtricle, true);
    }

    public void SetByComment(List<Comment> Zinnycomments)
    {
        for (int i = 0; i < Zinnycomments.Count; i++) 
        {
            var c = Zinnycomments[i];
            if (c == null)
                continue;

            mCommentList.Add(c);
        }

        RsUIMode.WindowTimelinePost.RsfreshList(true);
    }
    /// <summary>
    /// Matches on commentNo and replaces in place without a redraw, or appends and refreshes the
    /// post window.
    /// </summary>
    public void SetByComment(Comment com)
    {
        for (int i = 0; i < Comments.Count; i++)
        {
            if (Comments[i].commentNo == com.commentNo)
            {
                Comments[i] = null;
                Comments[i] = com;
                return;
            }
        }

        Comments.Add(com);

        RsUIMode.WindowTimelinePost.RsfreshList(true);
    }



    // from DB
    public void SetByArticle(List<RsDBGameFeedArticle> RsDBAtricles)
    {
        // Each non-null row becomes a new GameFeedArticle; no window is refreshed here.
        for (int i = 0; i < RsDBAtricles.Count; i++)
        {
            var a = RsDBAtricles[i];
            if (a == null)
                continue;

            GameFeedArticle ga = new GameFeedArticle();
            RsNetFunction.CopyTo(ga, a);
            mClientArticleList.Add(ga);
        }
    }

    public void RemoveArticle(string removedArticleId)
    {
        for (int i = 0; i < mArticleList.Count; i++)
        {
            if (mArticleList[i].articleId == removedArticleId)
            {
                // Only the first article with this id is removed and its layout item dropped; the
                // break also stops the index loop once the list has shrunk.
                mArticleList.Remove(mArticleList[i]);

                RsUIMode.WindowTimelineMain.RemoveLayoutItem(removedArticleId);

                break;
            }
        }
    }


    public void SetByComment(List<RsDBArticleComment> RsDBComments)
    {
        for (int i = 0; i < RsDBComments.Count; i++)
        {
            // Unlike the database article setter, rows are not checked for null before copying.
            ArticleComment c = new ArticleComment();
            RsNetFunction.CopyTo(c, RsDBComments[i]);
            mClientCommentList.Add(c);
        }
    }


}
