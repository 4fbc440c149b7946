/*
 * Lists the players who loved an article, loved a comment, or shared an article, with pages loaded
 * on demand. Open and OpenShare record the list type and target and request a first page at the
 * current offset. SetLovePlayers receives a page of players, sets the title, unit and count in the
 * CDTimeline context, shows the window and appends the players in rows. A paging slot sits below
 * the rows; when it finishes drawing and paging is enabled, OnLayoutEvent requests the next page
 * for the same list type. Hiding the window resets the offset, items and count so the next opening
 * starts from the first page.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ContextLink(typeof(ZenteDex.GameContext.CDTimeline))]
public class RsUIWindowTimelineSympathyList : RsUIWindow
{
    /// <summary>
    /// All layout building and refreshing goes through this scroll view.
    /// </summary>
    public RsUILayoutScrollView LayoutScrollView;

    /// <summary>
    /// Container for the player rows; while null, the layout has not been built and
    /// UpdateLayoutScroll builds it first. After a hide its children are detached but the group is
    /// kept, so later pages are appended to it.
    /// </summary>
    private RsUILayoutGroup VerticalGroup;
    private List<RsUILayoutItem> LayoutItems = new List<RsUILayoutItem>();
    /// <summary>
    /// Offset of the next page request, advanced by TIMELINE_BODY_LOADING_COUNT after each request;
    /// with a count of 20 the requests use 0, 20, 40.
    /// </summary>
    private int offest;
    private bool bPaging;

    [HideInInspector]
    public string mArticleId;
    public int mCommentNo;

    /// <summary>
    /// Chooses both the request that OnLayoutEvent sends and the labels that SetLovePlayers sets.
    /// </summary>
    enum ListType
    {
        Article_Love,
        Comment_Love,
        Article_Share
    }

    ListType eListType;

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        SetContext(ZenteDex.GameContext.CDTimeline.Get);

        offest = 0;
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        LayoutScrollView.ClearStartPosition();
        LayoutScrollView.ApplyStartPosition();
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();

        // Clearing the items and detaching the rows together with resetting the offset makes the
        // next Open start again from the first page.
        LayoutItems.Clear();
        if (VerticalGroup != null)
            VerticalGroup.DetachChildAll();

        offest = 0;

        ZenteDex.GameContext.CDTimeline.Get.LoveUserCount = 0;
    }

    /// <summary>
    /// Only the paging slot's DrawEnd matters here: when that slot is drawn, the bottom of the list
    /// has been reached.
    /// </summary>
    public void OnLayoutEvent(eRsLayoutEvent layoutEvent, RsUILayoutItem item, RsUILayoutDrawItem drawItem)
    {
        switch (layoutEvent)
        {
            case eRsLayoutEvent.DrawEnd:
                {
                    RsUILayoutPagingSlot.SlotData paging = item.GetDrawData<RsUILayoutPagingSlot.SlotData>();
                    // Items that yield no paging slot data, such as player slots, end handling
                    // here.
                    if (paging == null)
                        return;

                    if (bPaging)
                    {
                        switch (eListType)
                        {
                            case ListType.Article_Love:
                                RsTask.Get.Request(RsRequest._Timeline_GetLoveReaders(offest, mArticleId));
                                break;
                            case ListType.Comment_Love:
                                RsTask.Get.Request(RsRequest._Timeline_GetLoveCommentReaders(offest, mArticleId, mCommentNo));
                                break;
                            case ListType.Article_Share:
                                RsTask.Get.Request(RsRequest._Timeline_GetSharingReaders(offest, mArticleId));
                                break;
                        }
                        // The offset moves on right after the request, so a following DrawEnd asks
                        // for the next page rather than the same one.
                        offest += RsServerConstants.Get.TIMELINE_BODY_LOADING_COUNT;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// The window is not shown here; it becomes visible in SetLovePlayers once players are
    /// supplied.
    /// </summary>
    public void Open(string articleId)
    {
        eListType = ListType.Article_Love;

        mArticleId = articleId;

        RsTask.Get.Request(RsRequest._Timeline_GetLoveReaders(offest, mArticleId));
        offest += RsServerConstants.Get.TIMELINE_BODY_LOADING_COUNT;
    }

    public void Open(string articleId, int commentNo)
    {
        eListType = ListType.Comment_Love;

        mArticleId = articleId;
        mCommentNo = commentNo;

        RsTask.Get.Request(RsRequest._Timeline_GetLoveCommentReaders(offest, mArticleId, commentNo));
        offest += RsServerConstants.Get.TIMELINE_BODY_LOADING_COUNT;
    }
    
    public void OpenShare(string articleId)
    {
        eListType = ListType.Article_Share;

        mArticleId = articleId;

        RsTask.Get.Request(RsRequest._Timeline_GetSharingReaders(offest, mArticleId));
        offest += RsServerConstants.Get.TIMELINE_BODY_LOADING_COUNT;
    }

    /// <summary>
    /// A null list leaves the window hidden and the context unchanged.
    /// </summary>
    public void SetLovePlayers(List<ZenteDex.Network.BriefPlayer> players, int LoveCount)
    {
        if (players == null)
            return;

        // The count is stored for every list type, including share lists.
        ZenteDex.GameContext.CDTimeline.Get.LoveUserCount = LoveCount;

        // Share lists hide the sympathy icon and use share title and count unit strings; both love
        // lists use the sympathy ones.
        if (eListType == ListType.Article_Share)
        {
            ZenteDex.GameContext.CDTimeline.Get.IsSympathyIcon = false;
            ZenteDex.GameContext.CDTimeline.Get.Sympathy_title = RsString.Get(ZenteDex.GameData.Ref_UIString.Btn_post_share);
            ZenteDex.GameContext.CDTimeline.Get.Sympathy_ea = RsString.Get(ZenteDex.GameData.Ref_UIString.Title_Count);
        }
        else
        {
            ZenteDex.GameContext.CDTimeline.Get.IsSympathyIcon = true;
            ZenteDex.GameContext.CDTimeline.Get.Sympathy_title = RsString.Get(ZenteDex.GameData.Ref_UIString.Btn_sympathy);
            ZenteDex.GameContext.CDTimeline.Get.Sympathy_ea = RsString.Get(ZenteDex.GameData.Ref_UIString.Title_Quantity_unit_01);
        }

        this.ShowWindow();

        UpdateLayoutScroll(players);

        EventExecuteUpdateInfo();
    }

    /// <summary>
    /// Maps draw data to the slot prefab type that renders it; any other data gives null, which
    /// makes callers stop.
    /// </summary>
    System.Type GetPrefabType(RsUILayoutItem.DrawData drawData)
    {
        if (drawData is RsUILayoutTimelineSympthUserSlot.SlotData)
            return typeof(RsUILayoutTimelineSympthUserSlot);
        else if (drawData is RsUILayoutPagingSlot.SlotData)
            return typeof(RsUILayoutPagingSlot);

        return null;
    }

    /// <summary>
    /// Builds the fixed skeleton: optional top space, the row group, then a separate group holding
    /// one paging slot, so rows attached later stay above the paging slot.
    /// </summary>
    private void InitLayoutScroll()
    {
        LayoutScrollView.ShowPositionToStartPosition();
        if (LayoutScrollView == null)
            return;

        RsUILayoutGroup PagingGroup;

        LayoutScrollView.BeginLayoutScroll(eRsLayoutDir.Vertical);
        {
            if (LayoutScrollView.MainTopSpace > 0)
                LayoutScrollView.AddSpace(1, LayoutScrollView.MainTopSpace);

            VerticalGroup = LayoutScrollView.BeginVertical("TimelineSympathyList_BeginVertical_SLOT");
            {
                if (LayoutScrollView.MainBottomSpace > 0)
                    LayoutScrollView.AddSpace(1, LayoutScrollView.MainBottomSpace);
            }
            LayoutScrollView.EndVertical();

            PagingGroup = LayoutScrollView.BeginVertical("TimelineSympathyList_BeginVertical_PAGING ");
            {
                LayoutScrollView.BeginHorizontal(string.Format("TimelineSympathyList_BeginHorizontal_PAGING"));
                {
                    RsUILayoutItem.DrawData data =  new RsUILayoutPagingSlot.SlotData();
                    System.Type type = GetPrefabType(data);
                    if (type == null)
                        return;

                    LayoutScrollView.AddItem(type,
                                    data);
                }
                LayoutScrollView.EndHorizontal();
            }
            LayoutScrollView.EndVertical();
        }
        LayoutScrollView.EndLayoutScroll();

        // Refreshing and then applying the start position places the new layout at its start.
        LayoutScrollView.RefreshScrollView(true);
        LayoutScrollView.ApplyStartPosition();
    }
    
    private void UpdateLayoutScroll(List<ZenteDex.Network.BriefPlayer> DisplayItems)
    {
        // The event handler is detached while rows are attached and restored at the end, so layout
        // events raised during the rebuild do not reach OnLayoutEvent.
        LayoutScrollView.onLayoutEvent = null;
        if (VerticalGroup == null)
        {
            InitLayoutScroll();
        }

        List<RsUILayoutItem.DrawData> cachedItems = new List<RsUILayoutItem.DrawData>();
        // Null entries and players blocked in either direction according to CDFriend are left out
        // before the rows are counted.
        for (int i = 0; i < DisplayItems.Count; ++i)
        {
            if (DisplayItems[i] == null)
                continue;

            if (ZenteDex.GameContext.CDFriend.Get.IsBlockValrinorFriend(DisplayItems[i].playerId))
                continue;
            if (ZenteDex.GameContext.CDFriend.Get.IsBlockerValrinorFriend(DisplayItems[i].playerId))
                continue;

            cachedItems.Add(new RsUILayoutTimelineSympthUserSlot.SlotData(DisplayItems[i],1));
        }

        int horCount = 0;
        int cachedCount = 0;
        // Rounds the row count up: 7 players at 3 per line gives 7/3 = 2 plus 1 for the remainder,
        // so 3 rows with one player in the last.
        int horCountMax = cachedItems.Count / LayoutScrollView.AutoLayoutItemCountForLine;
        if (cachedItems.Count % LayoutScrollView.AutoLayoutItemCountForLine != 0)
            horCountMax++;
        
        for (int loopHor = 0; loopHor < horCountMax; ++loopHor)
        {
            // Each page adds new rows to the end of VerticalGroup; each row gets optional left and
            // right padding around its items.
            RsUILayoutGroup HorizontalGroup = LayoutScrollView.AttachHorizontal(VerticalGroup, "VerticalGroup_BeginHorizontal.");
            {
                if (LayoutScrollView.MainLeftSpace > 0)
                    LayoutScrollView.AttachSpace(HorizontalGroup, LayoutScrollView.MainLeftSpace, 1);

                for (int loopItem = 0; loopItem < LayoutScrollView.AutoLayoutItemCountForLine; ++loopItem)
                {
                    // The inner loop stops early once every filtered player has been placed, so
                    // the last row may be short.
                    if (cachedItems.Count > cachedCount)
                    {
                        RsUILayoutItem.DrawData drawData = cachedItems[cachedCount];

                        System.Type type = GetPrefabType(drawData);
                        if (type == null)
                            return;

                        RsUILayoutItem item = LayoutScrollView.AttachItem(HorizontalGroup, type, drawData);
                        if (item != null)
                        {
                            LayoutItems.Add(item);
                        }
                        cachedCount++;
                    }
                    else
                    { //모두 출력됨
                        break;
                    }
                }

                if (LayoutScrollView.MainRightSpace > 0)
                    LayoutScrollView.AttachSpace(HorizontalGroup, LayoutScrollView.MainRightSpace, 1);
            }
            horCount++;
        }

        LayoutScrollView.RefreshScrollView(true);
        // Restoring the handler after the refresh lets the paging slot's next draw trigger the
        // following page request.
        LayoutScrollView.onLayoutEvent = OnLayoutEvent;
    }
}
