/*
 * Shows one timeline article with its comments and a comment input box. On show it resets the
 * input and builds a vertical scroll skeleton of three groups (article, a "more comments" slot and
 * an empty comment group), then requests the first page of comments. AddComment receives each page
 * and attaches filtered comment slots to the comment group, while Nextoffset advances by the page
 * size on every request. LayoutItems lets removal, blocking, like-count and profile updates find
 * slots by comment number or commenter id. Valrinor networking uses Article and Comment; other
 * backends use GameFeedArticle and ArticleComment, and RsfreshList rebuilds the whole layout for
 * either.
 */
using System.Collections.Generic;
using System;

using Newtonsoft.Json;

using ZenteDex.GameData;
using ZenteDex.Network;
using ZenteDex.GameContext;

/// <summary>
/// 타임라인 한개의 글과 댓글 팝업
/// </summary>
[ContextLink(typeof(CDTimeline))]
public class RsUIWindowTimelinePost : RsUIWindow
{
    // 댓글 리스트뷰
    public RsUILayoutScrollView LayoutScrollView = null;

    // Layout Item
    RsUILayoutItem LayoutItemArticle = null;
    /// <summary>
    /// Holds the "more comments" slot so StopAnimLoading can stop its loading animation.
    /// </summary>
    RsUILayoutItem CommentMoreLayoutItem = null;
    /// <summary>
    /// Items attached through the AddLayoutItem overloads; the remove, block and update methods
    /// search it by draw data. Cleared on show, on hide and when a first page of comments arrives.
    /// </summary>
    List<RsUILayoutItem> LayoutItems = new List<RsUILayoutItem>();

    // Detail Layout Group
    RsUILayoutGroup VerticalGroup = null;
    RsUILayoutGroup VerticalGroupArticle = null;
    /// <summary>
    /// Group holding the "more comments" slot; AddComment deactivates it once a page comes back
    /// shorter than the page size.
    /// </summary>
    RsUILayoutGroup VerticalGroupCommentMore = null;

    /// <summary>
    /// Offset of the next comment page, set to the requested offset plus the page size each time a
    /// request is sent.
    /// </summary>
    int Nextoffset = 0;
    public UIInput CommentInput = null;
    /// <summary>
    /// -1 means no pending comment; otherwise the number of a comment to scroll to and animate once
    /// the next page is added.
    /// </summary>
    private int WriteCommentNo = - 1;

    /// <summary>
    /// Article used by the Valrinor path: layout, comment requests, removal and writing all read
    /// it.
    /// </summary>
    ZenteDex.Network.Article mCurArticle;
    /// <summary>
    /// Article used by the other backends; set only by Open(GameFeedArticle) and read by UpdateList
    /// and OnClickCommentWrite.
    /// </summary>
    GameFeedArticle CurArticle;

    public UIRect ListRect;//슬롯 클리핑 체크를 위해

    /// <summary>
    /// UIPanel components found under this window at awake time; Open and RevertPanelDepth shift
    /// all of them together.
    /// </summary>
    UIPanel[] Panels;
    /// <summary>
    /// True while every panel in Panels is raised by nAddDepth, so the raise is applied once and
    /// undone once.
    /// </summary>
    bool bAddDepth = false;
    public int nAddDepth = 150;

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        // 글 남기기 사이즈
        CommentInput.characterLimit = RsServerConstants.Get.TIMELINE_REPLY_TEXT_MAX;
        CDTimeline.Get.RemainText = RsServerConstants.Get.TIMELINE_REPLY_TEXT_MAX;

        Panels = this.gameObject.GetComponentsInChildren<UIPanel>();

        SetContext(CDTimeline.Get);

        if (CommentInput != null)
            CommentInput.defaultText = RsString.Get(Ref_UIString.Dsc_write_reply);
    }

    public int GetLayoutItemCount { get { return LayoutItems.Count; } }

    /// <summary>
    /// Requests the page after the last one requested, using the offset stored by the previous
    /// request.
    /// </summary>
    public void GetNextComment()
    {
        Timeline_GetTimeLineComments(Nextoffset);
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        // Input, item list and scroll position are reset first; the skeleton is built before the
        // first page is requested because AddComment attaches comments into the group
        // InitLayoutScroll creates.
        InputClear();
        LayoutItems.Clear();
        LayoutScrollView.ClearStartPosition();
        LayoutScrollView.ApplyStartPosition();
        WriteCommentNo = -1;
        CDTimeline.Get.RemainText = RsServerConstants.Get.TIMELINE_REPLY_TEXT_MAX;

        InitLayoutScroll();
        Timeline_GetTimeLineComments(0);
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();
        InputClear();

        LayoutItems.Clear();

        // Clearing the layout and panel depth on hide means each show starts from a fresh skeleton
        // at normal depth.
        LayoutScrollView.ClearLayout(false);

        RevertPanelDepth();

        LayoutScrollView.onLayoutEvent = null;
    }

    public void InputClear()
    {
        
        // Both the input value and its label are emptied, and IsWriteComment is reset so writing
        // stays off until OnChangeInput sees text again.
        CommentInput.value = string.Empty;
        CommentInput.label.text = string.Empty;
        CDTimeline.Get.IsWriteComment = false;
        CDTimeline.Get.RemainText = RsServerConstants.Get.TIMELINE_REPLY_TEXT_MAX;
    }

    public void SetWriteCommentNo(int commentNo)
    {
        // A stored number makes the next AddLayoutItem(List<Comment>) call scroll to and animate
        // that comment.
        WriteCommentNo = commentNo;
    }

    public void RevertPanelDepth()
    {
        // Lowers each panel by nAddDepth only when Open raised them, so repeated calls never lower
        // the panels twice.
        if (bAddDepth)
        {
            bAddDepth = false;
            foreach (UIPanel p in Panels)
            {
                p.depth -= nAddDepth;
            }
        }
    }

    public void Open(ZenteDex.Network.Article ArticleInfo)
    {
        // When the hashtag search result window is showing, every panel is raised once by
        // nAddDepth so this post draws above it; with the initial 150, a panel at depth 10 moves
        // to 160. bAddDepth stops a second Open from adding again.
        if (RsUIMode.WindowTimelineHashTagResult.IsShowWindow)
        {
            if (!bAddDepth)
            {
                bAddDepth = true;
                foreach (UIPanel p in Panels)
                {
                    p.depth += nAddDepth;
                }
            }
        }
        // OnShowAfter reads mCurArticle to build the article slot and request comments, so it is
        // stored before ShowWindow.
        mCurArticle = ArticleInfo;


        ShowWindow();
    }

    public void Timeline_GetTimeLineComments(int offset)
    {
        // Nextoffset is advanced before the request is sent; with a page size of 20, requesting
        // offset 0 sets it to 20, and GetNextComment then asks for 20 and sets 40.
        Nextoffset = offset + RsServerConstants.Get.TIMELINE_REPLY_LOADING_COUNT;
        RsTask.Get.Request(RsRequest._Timeline_GetTimeLineComments(mCurArticle.articleId, offset));
    }

    public void AddComment(List<Comment> Comments)
    {
        // 보여지는 상태가 아니면 보여준다.
        if (IsShowWindow == false) ShowWindow();

        // Nextoffset equals the page size only after a request at offset 0, so a first page
        // replaces whatever comments were attached before.
        if (Nextoffset == RsServerConstants.Get.TIMELINE_REPLY_LOADING_COUNT)
        {
            LayoutItems.Clear();
            VerticalGroup.DetachChildAll();
        }

        // 없었던 아이템 추가
        if (Comments.Count < RsServerConstants.Get.TIMELINE_REPLY_LOADING_COUNT)
        {
            // A page shorter than the page size means no comments remain, so the "more comments"
            // group is hidden; e.g. 13 results for a page of 20. A full page leaves it visible.
            if (VerticalGroupCommentMore != null)
                VerticalGroupCommentMore.Active = false;           
        }
        // 아이템 리스트로 레이아웃 구성
        AddLayoutItem(Comments);
    }

    public void StopAnimLoading()
    {
        if (CommentMoreLayoutItem != null)
        {
            // Looks up the drawn slot of the "more comments" item and disables its loading
            // indicator; nothing happens if either is missing.
            var item = CommentMoreLayoutItem.GetDrawItem<RsUILayoutTimelineCommentMoreSlot>();
            if (item != null)
            {
                item.Loading.SelfDisable();
            }
        }
    }

    // 댓글 삭제
    public void RemoveComment(int CommentNo)
    {
        // Finds the first comment slot with the given number, lowers the article's comment count,
        // detaches the item and refreshes the scroll view. Items whose draw data is not comment
        // data are skipped.
        for (int i = 0; i < LayoutItems.Count; i++)
        {
            RsUILayoutItem Item = LayoutItems[i];
            RsUILayoutTimelineCommentSlot.CommentSlotData Slot = Item.mDrawData as RsUILayoutTimelineCommentSlot.CommentSlotData;
            if (Slot == null) continue;

            // 1. 해당 코멘트 Slot인지 확인
            if (Slot.Comment.commentNo == CommentNo)
            {
                // 1.-1 코멘트 한개 감소
                this.mCurArticle.commentCount--;


                // 1.0. LayoutItem 삭제
                Item.Detach();

                // 1.1. LayoutItem 새로 리프레쉬
                this.LayoutScrollView.RefreshScrollView();
                break;
            }
        }
    }

    #region Create Layout
    // 시작 레이아웃
    void InitLayoutScroll()
    {
        // Builds the fixed skeleton: optional top space, the article slot inside left and right
        // margins, the "more comments" slot inside the same margins, an empty comment group and
        // optional bottom space. Each space is added only when its configured size is positive.
        LayoutScrollView.ShowPositionToStartPosition();

        if (LayoutScrollView != null)
        {
            LayoutScrollView.BeginLayoutScroll(eRsLayoutDir.Vertical, true);



            // 그룹 MainTopSpace
            if (LayoutScrollView.MainTopSpace > 0)
                LayoutScrollView.AddSpace(1, LayoutScrollView.MainTopSpace);

            // 글 영역
            VerticalGroupArticle = LayoutScrollView.BeginVertical(string.Format("TimelinePost_BeginVertical Article"), eRsLayoutAlign.Center);

            LayoutScrollView.BeginHorizontal(string.Format("TimelinePost_BeginHorizontal Article"), eRsLayoutAlign.TopLeft);

            // 그룹 MainLeftSpace
            if (LayoutScrollView.MainLeftSpace > 0)
                LayoutScrollView.AddSpace(LayoutScrollView.MainLeftSpace, 1);

            // 글 영역
            var article = new RsUILayoutTimelineArticleSlot.ArticleSlotData(mCurArticle, ListRect, eRsWindowType.TimeLine_post);
            // GetPrefabType maps the draw data to its slot type; when none matches, building stops
            // here.
            System.Type type = GetPrefabType(article);
            if (type == null) return;
            LayoutItemArticle = LayoutScrollView.AddItem(type, article);
            
            // 그룹 MainRightSpace
            if (LayoutScrollView.MainRightSpace > 0)
                LayoutScrollView.AddSpace(LayoutScrollView.MainRightSpace, 1);

            LayoutScrollView.EndHorizontal();
            LayoutScrollView.EndVertical();

            // 댓글 더보기 영역
            VerticalGroupCommentMore = LayoutScrollView.BeginVertical(string.Format("TimelinePost_BeginVertical COMMENT_MORE"), eRsLayoutAlign.Center);

            LayoutScrollView.BeginHorizontal(string.Format("TimelinePost_BeginHorizontal COMMENT_MORE"), eRsLayoutAlign.TopLeft);

            // 그룹 MainLeftSpace
            if (LayoutScrollView.MainLeftSpace > 0)
                LayoutScrollView.AddSpace(LayoutScrollView.MainLeftSpace, 1);

            // 글 영역
            var lastitem = new RsUILayoutTimelineCommentMoreSlot.CommentMoretSlotData();
            System.Type type02 = GetPrefabType(lastitem);
            if (type02 == null) return;
            CommentMoreLayoutItem = LayoutScrollView.AddItem(type02, lastitem);
            
            // 그룹 MainRightSpace
            if (LayoutScrollView.MainRightSpace > 0)
                LayoutScrollView.AddSpace(LayoutScrollView.MainRightSpace, 1);

            LayoutScrollView.EndHorizontal();

            LayoutScrollView.EndVertical();

            //댓글 영역 그룹
            VerticalGroup = LayoutScrollView.BeginVertical("Timeline_Post_BeginVertical Comment", eRsLayoutAlign.Center);
            // The comment group is closed empty; AddLayoutItem later attaches comments and their
            // margins into it.
            LayoutScrollView.EndVertical();

            // 그룹 MainBottomSpace
            if (LayoutScrollView.MainBottomSpace > 0)
                LayoutScrollView.AddSpace(1, LayoutScrollView.MainBottomSpace);

            LayoutScrollView.EndLayoutScroll();

            LayoutScrollView.RefreshScrollView();
        }

        LayoutScrollView.ApplyStartPosition();
    }

    public void AddLayoutItem(List<Comment> comments)
    {
        //레이아웃 시작
        LayoutScrollView.onLayoutEvent = null;

        // 레이아웃 아이템을 루프하여 그룹에 추가
        for (int i = 0; i < comments.Count; ++i)
        {
            // Comments from players this user blocked or who blocked this user, and comments
            // marked DISCARD or REPORT, are skipped.
            var unit = comments[i];
            if (CDFriend.Get.IsBlockValrinorFriend(unit.playerId)) continue;
            if (CDFriend.Get.IsBlockerValrinorFriend(unit.playerId)) continue;
            if (unit.preferenceType == ReadingHistory.PreferenceType.DISCARD || unit.preferenceType == ReadingHistory.PreferenceType.REPORT) continue;

            // Each comment is attached without its own refresh so the scroll view refreshes once
            // after the whole page.
            AddLayoutItem(unit, false, 0);
        }

        LayoutScrollView.RefreshScrollView();
        // Focus runs after the refresh, and only when a newly written comment number is pending.
        if (WriteCommentNo != -1)
            FocusWriteComment();
    }

    public void AddLayoutItem(Comment addcomment, bool bRefresh = true, int insertPosition = -1)
    {
        // 레이아웃 아웃 아이템을 수직 그룹에 추가
        if (LayoutScrollView.MainLeftSpace > 0)
            LayoutScrollView.AttachSpace(VerticalGroup, LayoutScrollView.MainLeftSpace, 1);

        // Attaches one comment between optional left and right margin spaces in the comment group.
        // Defaults refresh at once and pass -1 as the insert position; the page loop passes false
        // and 0 instead.
        var comment = new RsUILayoutTimelineCommentSlot.CommentSlotData(addcomment,ListRect);
        System.Type type = GetPrefabType(comment);
        if (type == null) return;
        RsUILayoutItem Item = LayoutScrollView.AttachItem(VerticalGroup, type, comment, insertPosition);

        if (Item != null)
            LayoutItems.Add(Item);

        if (LayoutScrollView.MainRightSpace > 0)
            LayoutScrollView.AttachSpace(VerticalGroup, LayoutScrollView.MainRightSpace, 1);

        if (bRefresh)
            LayoutScrollView.RefreshScrollView();
    }
    #endregion Create Layout

    // 새로 작성된 값으로 포커스 이동
    void FocusWriteComment()
    {
        // Scrolls to the first comment matching WriteCommentNo, aligned to the bottom, and plays
        // its new-comment tween. WriteCommentNo is cleared afterwards whether or not a match was
        // found, so the focus happens at most once per write.
        for (int i = 0; i < LayoutItems.Count; i++)
        {
            RsUILayoutItem Item = LayoutItems[i];

            RsUILayoutTimelineCommentSlot.CommentSlotData Slot = Item.mDrawData as RsUILayoutTimelineCommentSlot.CommentSlotData;

            if (Slot == null) continue;

            if (Slot.Comment.commentNo == WriteCommentNo)
            {
                LayoutScrollView.FocusLayoutRect(Item, eRsLayoutAlign.Bottom);

                RsUILayoutTimelineCommentSlot Comment = Item.GetDrawItem<RsUILayoutTimelineCommentSlot>();
                if (Comment != null)
                    Comment.ExecuteNewTween();

                break;
            }
        }
        WriteCommentNo = -1;
    }

    public void RefreshArticleCommentCount(int count)
    {
        // Writes the count into the article's draw data and the visible slot, then passes the
        // article to the main timeline window so both show the same count.
        RsUILayoutTimelineArticleSlot.ArticleSlotData ArticleSlot = LayoutItemArticle.mDrawData as RsUILayoutTimelineArticleSlot.ArticleSlotData;
        if (ArticleSlot != null)
        {
            ArticleSlot.mArticle.commentCount = count;
        }
        RsUILayoutTimelineArticleSlot ArticleItem = LayoutItemArticle.GetDrawItem<RsUILayoutTimelineArticleSlot>();
        if (ArticleItem != null)
        {
            ArticleItem.UpdateCommentCount(count);
        }

        if (ArticleSlot.mArticle != null)
            RsUIMode.WindowTimelineMain.UpdateArticle(ArticleSlot.mArticle);
    }

    // 좋아요 갱신
    public void UpdateLoveCount(string articleId, int LoveCount)
    {
        // Looks for article slot data in LayoutItems with the given id and updates the first
        // match's drawn like count.
        for (int i = 0; i < LayoutItems.Count; i++)
        {
            RsUILayoutItem Item = LayoutItems[i];

            RsUILayoutTimelineArticleSlot.ArticleSlotData Slot = Item.mDrawData as RsUILayoutTimelineArticleSlot.ArticleSlotData;
            if (Slot == null) continue;

            if (Slot.mArticle.articleId == articleId)
            {
                RsUILayoutTimelineArticleSlot Article = Item.GetDrawItem<RsUILayoutTimelineArticleSlot>();
                Article.UpdateLoveCount(LoveCount);
                break;
            }
        }
    }

    // 좋아요 갱신
    public void UpdateCommentLoveCount(int commentNo, int LoveCount)
    {
        // Unlike UpdateLoveCount there is no break, so every comment slot with this number is
        // updated.
        for (int i = 0; i < LayoutItems.Count; i++)
        {
            RsUILayoutItem Item = LayoutItems[i];

            RsUILayoutTimelineCommentSlot.CommentSlotData Slot = Item.mDrawData as RsUILayoutTimelineCommentSlot.CommentSlotData;
            if (Slot == null) continue;

            if (Slot.Comment.commentNo == commentNo)
            {
                RsUILayoutTimelineCommentSlot comment = Item.GetDrawItem<RsUILayoutTimelineCommentSlot>();
                comment.UpdateLoveCount(LoveCount);
            }
        }
    }

    //내 프로필 변경 정보 갱신
    public void UpdateMyProfileUrl(string ProfileUrl)
    {
        // Updates the picture on every comment written by the current user, then on the article
        // slot when the current user wrote the article.
        for (int i = 0; i < LayoutItems.Count; i++)
        {
            RsUILayoutItem Item = LayoutItems[i];

            RsUILayoutTimelineCommentSlot.CommentSlotData Slot = Item.mDrawData as RsUILayoutTimelineCommentSlot.CommentSlotData;
            if (Slot == null) continue;

            if (Slot.Comment.commenterId == RsGlobalUserMgr.Get.MyData.Profile.UserID)
            {
                RsUILayoutTimelineCommentSlot Comment = Item.GetDrawItem<RsUILayoutTimelineCommentSlot>();
                Comment.UpdateMyProfileUrl(ProfileUrl);
            }
        }

        if (LayoutItemArticle != null)
        {
            RsUILayoutTimelineArticleSlot.ArticleSlotData ArticleSlot = LayoutItemArticle.mDrawData as RsUILayoutTimelineArticleSlot.ArticleSlotData;
            if (ArticleSlot != null)
            {
                if (ArticleSlot.mArticle.authorId == RsGlobalUserMgr.Get.MyData.Profile.UserID)
                {
                    RsUILayoutTimelineArticleSlot Comment = LayoutItemArticle.GetDrawItem<RsUILayoutTimelineArticleSlot>();

                    if (Comment != null)
                        Comment.UpdateMyProfileUrl(ProfileUrl);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the whole list from RsTimelineMgr instead of appending pages, showing the window
    /// first when it is hidden.
    /// </summary>
    public void RsfreshList(bool bShowPosSave = false)
    {
        // 보여지는 상태가 아니면 보여준다.
        if (IsShowWindow == false) ShowWindow();

        // Valrinor networking keeps Comment lists, other backends keep ArticleComment lists, so each
        // calls its own UpdateList overload.
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
            UpdateList(RsTimelineMgr.Get.Comments);
        else
            UpdateList(RsTimelineMgr.Get.CommentList);
    }

    /// <summary>
    /// Maps draw data to the slot type that renders it by checking its runtime type; null data or
    /// an unmatched type gives null, which makes callers stop adding items.
    /// </summary>
    System.Type GetPrefabType(RsUILayoutItem.DrawData drawData)
    {
        if (drawData != null)
        {
            var comment = drawData as RsUILayoutTimelineArticleSlot.ArticleSlotData;
            if (comment != null) return typeof(RsUILayoutTimelineArticleSlot);

            var comment2 = drawData as RsUILayoutTimelineCommentSlot.CommentSlotData;
            if (comment2 != null) return typeof(RsUILayoutTimelineCommentSlot);

            var comment3 = drawData as RsUILayoutTimelineCommentMoreSlot.CommentMoretSlotData;
            if (comment3 != null) return typeof(RsUILayoutTimelineCommentMoreSlot);

            var paging = drawData as RsUILayoutPagingSlot.SlotData;
            if (paging != null) return typeof(RsUILayoutPagingSlot);
        }
        return null;
    }

    public void OnChangeInput(UILabel label)
    {
        // Newlines are turned into spaces, keeping the comment on one line.
        CommentInput.value = CommentInput.value.Replace("\n", " ");
        // Remaining characters are the maximum minus the label length, floored at 0; with a
        // maximum of 100 and 30 typed characters, 70 remain.
        CDTimeline.Get.RemainText = Math.Max(0, RsServerConstants.Get.TIMELINE_REPLY_TEXT_MAX - label.text.Length);
        if (CDTimeline.Get.RemainText >= 0 && CDTimeline.Get.RemainText <= RsServerConstants.Get.TIMELINE_REPLY_TEXT_MAX)
        {
            // IsWriteComment becomes true only when the label holds a character other than a
            // space, so text of only spaces gives false.
            string LabelText = label.text.Replace(" ", string.Empty);
            CDTimeline.Get.IsWriteComment = (LabelText.Length > 0);
        }
        else
            CDTimeline.Get.IsWriteComment = false;

        EventExecuteUpdateInfo();
    }

    /// <summary>
    /// Attaches each draw data in its own horizontal row inside the comment group, framed by
    /// optional margins, tracks the created items and refreshes once at the end. An unmatched draw
    /// data type stops the loop.
    /// </summary>
    public void AddLayoutItem(List<RsUILayoutItem.DrawData> ItemDatas)
    {
        for (int i = 0; i < ItemDatas.Count; i++)
        {
            // Group Begin
            RsUILayoutGroup HorizontalGroup = LayoutScrollView.AttachHorizontal(VerticalGroup, string.Format("VerticalGroup_BeginHorizontal."), eRsLayoutAlign.TopLeft);

            // 그룹 MainLeftSpace
            if (LayoutScrollView.MainLeftSpace > 0)
                LayoutScrollView.AttachSpace(HorizontalGroup, LayoutScrollView.MainLeftSpace, 1);

            // ItemData
            RsUILayoutItem.DrawData DrawData = ItemDatas[i];
            System.Type type = GetPrefabType(DrawData);
            if (type == null) return;
            RsUILayoutItem Item = LayoutScrollView.AttachItem(HorizontalGroup, type, DrawData);

            if (Item != null)
                LayoutItems.Add(Item);

            // 그룹 MainRightSpace
            if (LayoutScrollView.MainRightSpace > 0)
                LayoutScrollView.AttachSpace(HorizontalGroup, LayoutScrollView.MainRightSpace, 1);

            // Group End
        }

        LayoutScrollView.RefreshScrollView();
    }

	public void RefreshBlockUser(string BlockPlayerId)
	{
        // When the blocked player wrote the article itself, the popup closes and the main timeline
        // handles the block instead of removing comments.
        if (mCurArticle.authorId == BlockPlayerId)
        {
            // 로컬에 달려 있는 댓글 중 차단된 경우가 있으면 강제로 팝업 Close 및 Timeline 갱신
            this.CloseWindow();
            RsUIMode.WindowTimelineMain.RefreshBlockUser(BlockPlayerId);
            return;
        }

        // Matching comment items are collected first and removed in a second loop, so LayoutItems
        // is not changed while it is being scanned.
        List<RsUILayoutItem> RemoveItems = new List<RsUILayoutItem>();
        for (int i = 0; i < LayoutItems.Count; i++)
        {
            RsUILayoutItem Item = LayoutItems[i];
            RsUILayoutTimelineCommentSlot.CommentSlotData Slot = Item.mDrawData as RsUILayoutTimelineCommentSlot.CommentSlotData;
            if (Slot == null) continue;
                 
            if (Slot.Comment.commenterId == BlockPlayerId)
            {
                RemoveItems.Add(Item);
            }
        }

        for(int i = 0; i < RemoveItems.Count; i++)
        {
            RsUILayoutItem Item = RemoveItems[i];

            Item.Detach();
            LayoutItems.Remove(Item);
        }

        this.LayoutScrollView.RefreshScrollView();
    }
	/// <summary>
	/// Builds draw data with the article first and then each comment, and hands it to
	/// UpdateLayoutScroll; null or empty comments give an article-only list.
	/// </summary>
	void UpdateList(List<ArticleComment> Comments)
    {
        List<RsUILayoutItem.DrawData> ItemDatas = new List<RsUILayoutItem.DrawData>();
        ItemDatas.Add(new RsUILayoutTimelineArticleSlot.ArticleSlotData(CurArticle, ListRect, false));
        if (Comments != null && Comments.Count > 0)
        {
            for (int i = 0; i < Comments.Count; ++i)
            {
                ArticleComment comment = Comments[i];
                ItemDatas.Add(new RsUILayoutTimelineCommentSlot.CommentSlotData(comment, ListRect));
            }
        }
        UpdateLayoutScroll(ItemDatas);
    }

    /// <summary>
    /// Builds a fresh vertical layout with AutoLayoutItemCountForLine items per row. The row count
    /// rounds up: 7 items at 3 per line gives 7/3 = 2 plus 1 for the remainder, so rows of 3, 3 and
    /// 1. Items added here are not put into LayoutItems.
    /// </summary>
    void UpdateLayoutScroll(List<RsUILayoutItem.DrawData> ItemDatas)
    {
        if (LayoutScrollView != null)
        {
            LayoutScrollView.BeginLayoutScroll(eRsLayoutDir.Vertical, true);

            // Group Begin
            RsUILayoutGroup VerticalGroup = LayoutScrollView.BeginVertical(string.Format("TimelinePost_BeginVertical"), eRsLayoutAlign.Center);
            int rowIndex = 0;
            int ItemIndex = 0;
            int nRewardRowCount = ItemDatas.Count / LayoutScrollView.AutoLayoutItemCountForLine;
            if (ItemDatas.Count % LayoutScrollView.AutoLayoutItemCountForLine != 0) nRewardRowCount++;



            for (int i = 0; i < nRewardRowCount; i++)
            {
                // Group Begin
                LayoutScrollView.BeginHorizontal(string.Format("TimelinePost_BeginHorizontal. Row : {0}", rowIndex.ToString()), eRsLayoutAlign.TopLeft);
                for (int j = 0; j < LayoutScrollView.AutoLayoutItemCountForLine; ++j)
                {
                    // Stops filling the row once all items are placed, which only happens in the
                    // last row.
                    if (ItemDatas.Count > ItemIndex)
                    {
                        // ItemData
                        RsUILayoutItem.DrawData DrawData = ItemDatas[ItemIndex];
                        System.Type type = GetPrefabType(DrawData);
                        if (type == null) return;
                        LayoutScrollView.AddItem(type, DrawData);
                        ItemIndex++;
                    }
                    else
                    {
                        break;
                    }
                }
                LayoutScrollView.EndHorizontal();
                rowIndex++;
            }

            LayoutScrollView.EndVertical();
            // Group End
            LayoutScrollView.EndLayoutScroll();
            LayoutScrollView.RefreshScrollView();
        }

        EventExecuteUpdateInfo();
    }

    public void OnClickCommentWrite()
    {
        // On Valrinor the write is logged, and text with an NG word returns without a request. If
        // the article's author blocked this user, a message is shown, the popup closes and the
        // main timeline refreshes. Otherwise a request is sent with the content, the current
        // user's network id as authorId, level and nickname.
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.timeline_writeComment, mCurArticle.authorId);
            if (RsNGWordMgr.Get.IsContainNGWord(CommentInput.label.text)) return;

            if (CDFriend.Get.IsBlockerValrinorFriend(mCurArticle.authorId) == true)
            {
                RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Blocked_User_Timeline_Reply_Failed);
                this.CloseWindow();
                RsUIMode.WindowTimelineMain.RefreshBlockUser(mCurArticle.authorId);
                return;
            }

            var write = new ZenteDex.Network.WriteComment();
            write.authorId = RsNetwork.Get.UserID;
            write.articleId = mCurArticle.articleId;
            write.content = CommentInput.value;
            write.commenterLevel = RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel;
            write.commenterNickname = RsGlobalUserMgr.Get.MyData.Profile.NickName;
            write.tagPlayerIds = null;

            RsTask.Get.Request(RsRequest._Timeline_WriteComment(write));
        }
        else
        {
            // Other backends send only the profile user id, the GameFeedArticle id and the
            // content.
            var write = new ZenteDex.Network.WriteComment();
            write.authorId = RsGlobalUserMgr.Get.MyData.Profile.UserID;
            write.articleId = CurArticle.articleId;
            write.content = CommentInput.value;
            write.tagPlayerIds = null;

            RsTask.Get.Request(RsRequest._Timeline_WriteComment(write));
        }
    }

    /// <summary>
    /// Only stores the non-Valrinor article; it does not show the window.
    /// </summary>
    public void Open(GameFeedArticle Article)
    {
        CurArticle = Article;
    }

    #region Valrinor Code

    /// <summary>
    /// Valrinor counterpart of UpdateList: the article slot is built from mCurArticle with the post
    /// window type before the comments.
    /// </summary>
    void UpdateList(List<Comment> Comments)
    {
        List<RsUILayoutItem.DrawData> ItemDatas = new List<RsUILayoutItem.DrawData>();
        ItemDatas.Add(new RsUILayoutTimelineArticleSlot.ArticleSlotData(mCurArticle, ListRect, eRsWindowType.TimeLine_post));
        if (Comments != null && Comments.Count > 0)
        {
            for (int i = 0; i < Comments.Count; ++i)
            {
                Comment comment = Comments[i];
                ItemDatas.Add(new RsUILayoutTimelineCommentSlot.CommentSlotData(comment, ListRect));
            }
        }
        UpdateLayoutScroll(ItemDatas);
    }
    #endregion Valrinor Code
}
