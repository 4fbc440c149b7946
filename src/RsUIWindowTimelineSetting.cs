/*
 * Shows a settings popup for one timeline article or one comment and carries out the delete,
 * report and hide actions for it. Each Open overload stores the target, nulls the other kind, and
 * rebinds the button delegates to the matching Article or Comment handlers. It then writes the
 * IsShare, IsDelete, IsHide and IsReport flags on the shared CDTimelineSetting context, based on
 * whether the current user wrote the item. Finally it shows the window and pushes the context to
 * the UI. A button click calls the bound delegate, which asks for confirmation in a message box
 * and sends the network request only on Yes.
 */
using System;
using UnityEngine;

[ContextLink(typeof(ZenteDex.GameContext.CDTimelineSetting))]
public class RsUIWindowTimelineSetting : RsUIWindow
{
    /// <summary>
    /// Button actions are held as delegates so the same buttons act on an article or a comment,
    /// whichever the last Open call bound.
    /// </summary>
    public delegate void _OnButtonDelete();
    public delegate void _OnButtonShare();
    public delegate void _OnButtonReport();
    public delegate void _OnButtonHide();
    
    private _OnButtonDelete onButtonDelete;
    private _OnButtonShare onButtonShare;
    private _OnButtonReport onButtonReport;
    private _OnButtonHide onButtonHide;
    /// <summary>
    /// At most one of mArticle and mComment is set at a time, because each Open overload nulls the
    /// other one.
    /// </summary>
    private ZenteDex.Network.Article mArticle;
    private ZenteDex.Network.Comment mComment;

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        // Open writes its option flags into this same context singleton, so it must be bound
        // before the window is first opened.
        SetContext(ZenteDex.GameContext.CDTimelineSetting.Get);
    }

    /// <summary>
    /// Reads mArticle directly, so it needs a prior Open(article) with a non-null article, and it
    /// fails after OnHideAfter clears the field.
    /// </summary>
    public string GetArticleId
    {
        get { return mArticle.articleId; }
    }

    /// <summary>
    /// Valid only after Open(comment) has stored a non-null comment, since the article Open sets
    /// mComment to null.
    /// </summary>
    public int GetCommentNo
    {
        get { return mComment.commentNo; }
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();
        mArticle = null;
    }

    public void Open(ZenteDex.Network.Article article, eRsWindowType WinType)
    {
        // The delegates are bound before the null check, so a null article still leaves the
        // article handlers active.
        onButtonDelete      = ArticleDelete;
        onButtonShare       = ArticleShare;
        onButtonReport      = ArticleReport;
        onButtonHide        = ArticleHide;

        mArticle            = article;
        mComment            = null;

        // On a null article the window is not shown and the context flags keep their previous
        // values.
        if (mArticle == null)
            return;

        ZenteDex.GameContext.CDTimelineSetting.Get.IsShare = false;

        // Delete is offered only for the user's own article that is not an admin type; an own
        // ADMIN_TEXT article gives IsDelete false.
        if (article.authorId == RsNetwork.Get.UserID &&
            article.type != ZenteDex.Network.Article.Type.ADMIN_IMAGE &&
            article.type != ZenteDex.Network.Article.Type.ADMIN_TEXT)
            ZenteDex.GameContext.CDTimelineSetting.Get.IsDelete = true;
        else
            ZenteDex.GameContext.CDTimelineSetting.Get.IsDelete = false;

        // Hide depends only on authorship, so another user's admin article can be hidden but not
        // reported.
        if (article.authorId != RsNetwork.Get.UserID)
            ZenteDex.GameContext.CDTimelineSetting.Get.IsHide = true;
        else
            ZenteDex.GameContext.CDTimelineSetting.Get.IsHide = false;

        // Report needs both conditions: someone else's article that is not an admin type.
        if (article.authorId != RsNetwork.Get.UserID &&
            article.type != ZenteDex.Network.Article.Type.ADMIN_IMAGE &&
            article.type != ZenteDex.Network.Article.Type.ADMIN_TEXT)
            ZenteDex.GameContext.CDTimelineSetting.Get.IsReport = true;
        else
            ZenteDex.GameContext.CDTimelineSetting.Get.IsReport = false;

        // The window is shown before EventExecuteUpdateInfo, so the freshly set flags reach the
        // visible UI.
        this.ShowWindow();

        EventExecuteUpdateInfo();
    }

    public void Open(ZenteDex.Network.Comment comment)
    {
        onButtonDelete      = CommentDelete;
        onButtonReport      = CommentReport;
        onButtonHide        = CommentHide;

        mComment            = comment;
        mArticle            = null;

        if (mComment == null)
            return;

        ZenteDex.GameContext.CDTimelineSetting.Get.IsShare = false;

        // Comment flags have no admin check, so Delete is exactly the opposite of Hide and Report,
        // which always match each other.
        if ( comment.commenterId == RsNetwork.Get.UserID )
            ZenteDex.GameContext.CDTimelineSetting.Get.IsDelete = true;
        else
            ZenteDex.GameContext.CDTimelineSetting.Get.IsDelete = false;

        if (comment.commenterId != RsNetwork.Get.UserID)
            ZenteDex.GameContext.CDTimelineSetting.Get.IsHide = true;
        else
            ZenteDex.GameContext.CDTimelineSetting.Get.IsHide = false;

        if (comment.commenterId != RsNetwork.Get.UserID)
            ZenteDex.GameContext.CDTimelineSetting.Get.IsReport = true;
        else
            ZenteDex.GameContext.CDTimelineSetting.Get.IsReport = false;

        this.ShowWindow();
        
        EventExecuteUpdateInfo();
    }

    /// <summary>
    /// Runs whichever handler the last Open bound, so Open must have been called first or the
    /// delegate is null.
    /// </summary>
    public void OnClickDelete()
    {
        onButtonDelete();
    }

    /// <summary>
    /// Share only closes the window; it does not call onButtonShare.
    /// </summary>
    public void OnClickShare()
    {
        this.CloseWindow();
    }

    public void OnClickHide()
    {
        onButtonHide();
    }

    public void OnClickReport()
    {
        onButtonReport();
    }

    public void CommentDelete()
    {
        // The callback reads mComment when the user answers, not when the box opens, so the null
        // check covers a field cleared in the meantime.
        RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Timeline_Delete_Ask, (msgBox, result) =>
        {
            if (result == ZenteDex.GameData.Type_MessageBoxResult.Yes)
            {
                if (mComment != null)
                    RsTask.Get.Request(RsRequest._Timeline_DeleteComment(mComment));
            }
            else if (result == ZenteDex.GameData.Type_MessageBoxResult.Cancel)
            {
                // 취소
            }
        });
    }
    public void CommentReport()
    {
        // Only Yes sends the request; any other result does nothing.
        RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Timeline_Report_Ask, (msgBox, result) =>
        {
            if (result == ZenteDex.GameData.Type_MessageBoxResult.Yes)
            {
                RsTask.Get.Request(RsRequest._Timeline_ReportComment(mComment));
            }
            else if (result == ZenteDex.GameData.Type_MessageBoxResult.Cancel)
            {
                // 취소
            }
        });
    }

    public void CommentHide()
    {
        RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Timeline_Hide_Ask, (msgBox, result) =>
        {
            if (result == ZenteDex.GameData.Type_MessageBoxResult.Yes)
            {
                RsTask.Get.Request(RsRequest._Timeline_DiscardComment(mComment));
            }
            else if (result == ZenteDex.GameData.Type_MessageBoxResult.Cancel)
            {
                // 취소
            }
        });
    }

    public void ArticleDelete()
    {
        // The prompt depends on replies: with commentCount 0 the plain delete question is shown,
        // and with 3 it is the question that mentions replies. Either way the same remove request
        // follows Yes.
        if (mArticle.commentCount == 0)
        {
            RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Timeline_Delete_Ask, (msgBox, result) =>
            {
                if (result == ZenteDex.GameData.Type_MessageBoxResult.Yes)
                {
                    if (mArticle != null)
                        RsTask.Get.Request(RsRequest._Timeline_RemoveArticle(mArticle.articleId));
                }
                else if (result == ZenteDex.GameData.Type_MessageBoxResult.Cancel)
                {
                    // 취소
                }
            });
        }
        else
        {
            RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Timeline_Delete_Include_Reply_Ask, (msgBox, result) =>
            {
                if (result == ZenteDex.GameData.Type_MessageBoxResult.Yes)
                {
                    // mArticle is read at answer time and must still be set then.
                    RsTask.Get.Request(RsRequest._Timeline_RemoveArticle(mArticle.articleId));
                }
                else if (result == ZenteDex.GameData.Type_MessageBoxResult.Cancel)
                {
                    // 취소
                }
            });
        }
    }

    public void ArticleShare()
    {
    }

    public void ArticleReport()
    {
        RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Timeline_Report_Ask, (msgBox, result) =>
        {
            if (result == ZenteDex.GameData.Type_MessageBoxResult.Yes)
            {
                RsTask.Get.Request(RsRequest._Timeline_ReportArticle(mArticle.articleId, "1"));
            }
            else if (result == ZenteDex.GameData.Type_MessageBoxResult.Cancel)
            {
                // 취소
            }
        });
    }

    public void ArticleHide()
    {
        RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Timeline_Hide_Ask, (msgBox, result) =>
        {
            if (result == ZenteDex.GameData.Type_MessageBoxResult.Yes)
            {
                RsTask.Get.Request(RsRequest._Timeline_DiscardArticle(mArticle.articleId));
            }
            else if (result == ZenteDex.GameData.Type_MessageBoxResult.Cancel)
            {
                // 취소
            }
        });
    }

    public void ArticleHideAsk()
    {
        // Marking the article as REPORT and handing it to the timeline main window updates the
        // local copy there before the hide question is asked.
        mArticle.preferenceType = ZenteDex.Network.ReadingHistory.PreferenceType.REPORT;

        RsUIMode.WindowTimelineMain.UpdateArticle(mArticle);
        // Clearing IsReport removes the report option from this popup's context.
        ZenteDex.GameContext.CDTimelineSetting.Get.IsReport = false;

        RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Timeline_Hide_After_Report_Ask, (msgBox, result) =>
        {
            if (result == ZenteDex.GameData.Type_MessageBoxResult.Yes)
            {
                RsTask.Get.Request(RsRequest._Timeline_DiscardArticle(mArticle.articleId));
            }
            else if (result == ZenteDex.GameData.Type_MessageBoxResult.Cancel)
            {
                // 취소
            }
        });
    }

    /// <summary>
    /// The comment counterpart of ArticleHideAsk; it sets the flag and preference but does not
    /// refresh any other window.
    /// </summary>
    public void CommentHideAsk()
    {
        ZenteDex.GameContext.CDTimelineSetting.Get.IsReport = false;
        mComment.preferenceType = ZenteDex.Network.ReadingHistory.PreferenceType.REPORT;

        RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Timeline_Hide_After_Report_Ask, (msgBox, result) =>
        {
            if (result == ZenteDex.GameData.Type_MessageBoxResult.Yes)
            {
                RsTask.Get.Request(RsRequest._Timeline_DiscardComment(mComment));
            }
            else if (result == ZenteDex.GameData.Type_MessageBoxResult.Cancel)
            {
                // 취소
            }
        });
    }
}
