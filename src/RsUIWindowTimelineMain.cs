/*
 * Drives the timeline window, which shows the articles of all players or only the player's own in
 * one scroll view, with the tab chosen by a toggle. On show, all state is cleared and the active
 * tab's first page of article ids is requested. The paging slot kept at the bottom of the layout
 * raises Item_Created, and that event requests the next page. Id lists go to Timeline_GetArticles,
 * and article batches go to GetShareArticles, which filters them, waits for any shared targets and
 * then has AddArticle sort them newest first and attach slots to the active tab's group. Admin
 * articles are given a first-seen time that is kept in an XML file and used as their sort time.
 * Most methods act on LayoutItemDatas, which follows the toggle, so they must run while the toggle
 * shows the tab they are meant for.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using ZenteDex.Network;
using ZenteDex.GameContext;

/// <summary>
/// Window bound to the CDTimeline context. Each tab has its own vertical group, item list, paging
/// flag and next offset.
/// </summary>
[ContextLink(typeof(ZenteDex.GameContext.CDTimeline))]
public class RsUIWindowTimelineMain : RsUIWindow
{
    public RsUILayoutScrollView ArticleScrollView;
    /// <summary>
    /// Group that holds the all-articles rows. InitLayoutScroll creates it, AddLayoutItem attaches
    /// rows to it, and OnHideAfter sets it to null so that the next toggle rebuilds the layout.
    /// </summary>
    private RsUILayoutGroup VerticalGroupAll;
    /// <summary>
    /// Author-tab counterpart of VerticalGroupAll. It sits below that group in the same scroll view
    /// and only the active one of the two is shown.
    /// </summary>
    private RsUILayoutGroup VerticalGroupAuthor;
    public UIRect ListRect;
    public UIToggle ToggleArticleAll;

    /// <summary>
    /// Layout items created for the all-articles tab. The lookup and update methods below reach
    /// this list and AuthorLayoutItemDatas only through LayoutItemDatas.
    /// </summary>
    private List<RsUILayoutItem> AllLayoutItemDatas = new List<RsUILayoutItem>();
    private List<RsUILayoutItem> AuthorLayoutItemDatas = new List<RsUILayoutItem>();

    private List<GameFeedArticle> mGameArticleList = new List<GameFeedArticle>();

	/// <summary>
	/// Gate for OnLayoutEvent paging. InitLayoutScroll sets it to false while it rebuilds and
	/// restores the previous value afterwards.
	/// </summary>
	private bool bPaging = true;

    /// <summary>
    /// Per-tab "more pages exist" flags. Timeline_GetArticles sets the active tab's flag to false
    /// when an empty id page comes back, and the resets set both back to true.
    /// </summary>
    private bool bPagingAll = true;
    private bool bPagingAuthor = true;

    /// <summary>
    /// Offset of the next page to request for each tab. It is advanced as soon as a request goes
    /// out, not when the reply arrives.
    /// </summary>
    private int NextoffsetAll = 0;
	private int NextoffsetAuthor = 0;

    /// <summary>
    /// Every article that AddArticles accepted, in arrival order.
    /// </summary>
    private List<ZenteDex.Network.Article> mArticles = new List<ZenteDex.Network.Article>();
    /// <summary>
    /// Articles that are the targets of share feeds. GetShareArticle looks them up by id to show
    /// and adjust share counts.
    /// </summary>
    private List<ZenteDex.Network.Article> mShareArticles = new List<ZenteDex.Network.Article>();

    private string AdminArticleInfoXmlFilePath;

    /// <summary>
    /// First-seen records for admin articles, loaded from and saved to the XML file at
    /// AdminArticleInfoXmlFilePath. AddArticle uses a matching record's regTime as the article's
    /// sort time.
    /// </summary>
    List<AdminArticleInfo> AdminReadInfoList = new List<AdminArticleInfo>();

    Dictionary<string, AdminArticleInfo> AdminArticleInfoDic = new Dictionary<string, AdminArticleInfo>();

	/// <summary>
	/// True when the toggle selects the all-articles tab, false for the author tab.
	/// </summary>
	private bool IsArticleAllShow => ToggleArticleAll.value;
	
	/// <summary>
	/// Resolves to the item list of whichever tab the toggle selects at the moment of the call. The
	/// setter replaces that tab's list reference rather than filling it.
	/// </summary>
	private List<RsUILayoutItem> LayoutItemDatas
	{
		get
		{
			if (IsArticleAllShow)
				return AllLayoutItemDatas;
			else
				return AuthorLayoutItemDatas;
		}
		set
		{
			if (IsArticleAllShow)
				AllLayoutItemDatas = value;
			else
				AuthorLayoutItemDatas = value;
		}
	}

    /// <summary>
    /// Binds the window to the CDTimeline context and clears its write and empty flags. It also
    /// works out the admin info file path once, under the documents folder.
    /// </summary>
    protected override void OnAwakeUI()
	{
        base.OnAwakeUI();

        SetContext(CDTimeline.Get);
        CDTimeline.Get.IsWrite = false;
        CDTimeline.Get.IsArticleEmpty = false;

        AdminArticleInfoXmlFilePath = RsUtil.pathForDocumentsFile(Constants.FILE_ARTICLE_INFO);
    }

    /// <summary>
    /// Paging hook that is attached to the scroll view. It only reacts when an item carrying
    /// paging-slot data is created, and InitLayoutScroll always places that slot last in the
    /// layout.
    /// </summary>
    public void	OnLayoutEvent(eRsLayoutEvent layoutEvent, RsUILayoutItem item, RsUILayoutDrawItem drawItem)
	{
		switch( layoutEvent )
		{
			case eRsLayoutEvent.Item_Created:
			{
				RsUILayoutPagingSlot.SlotData slotData = item.GetDrawData<RsUILayoutPagingSlot.SlotData>();
				if (slotData == null) return;

				// Rebuilds set this to false so that creating the paging slot while building does
				// not fire a request.
				if (bPaging == false) return;

				// Only the visible tab pages, and only while its flag says more pages exist. The
				// request starts at that tab's saved offset.
				if (IsArticleAllShow)
				{
					if (bPagingAll) Timeline_GetArticleIds(NextoffsetAll);
				}
				else
				{
					if (bPagingAuthor) Timeline_GetArticleIdsOfAuthor(NextoffsetAuthor);
				}
			}
			break;
		}
		
	}

    /// <summary>
    /// Full reset on every show: article caches, both tabs' items, the manager's articles, flags
    /// and offsets. Then the active tab's first page is requested and the empty layout is built.
    /// </summary>
    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.socialAction_clickTimeline);

        // Loaded before any articles arrive, because AddArticle reads these records to date admin
        // articles.
        LoadAdminArticleInfoList();

        CDTimeline.Get.Refresh = true;
        // Copies the timeline notice count into the main menu's alarm count and clears the
        // new-article counter.
        ZenteDex.GameContext.CDMainMenu.Get.TimelineAlarmCount = CDTimeline.Get.NoticeCount;
        CDTimeline.Get.NewArticleCount = 0;
        mArticles.Clear();
        mShareArticles.Clear();
        AllLayoutItemDatas.Clear();
        AuthorLayoutItemDatas.Clear();
        RsTimelineMgr.Get.ArticleClear();

        bPagingAll = true;
        bPagingAuthor = true;
        NextoffsetAll = 0;
        NextoffsetAuthor = 0;

        if (IsArticleAllShow) {
            Timeline_GetArticleIds (0);
        } else {
            Timeline_GetArticleIdsOfAuthor (0);
        }

        // Builds the two tab groups and the paging slot with no rows. AddLayoutItem later attaches
        // the arriving articles to these groups.
        InitLayoutScroll(null);
		ArticleScrollView.SetOverlaySubState(true);
    }
    /// <summary>
    /// Drops both group references, so a toggle made before the next show rebuilds the layout
    /// through InitLayoutScroll.
    /// </summary>
    protected override void OnHideAfter()
    {
        base.OnHideAfter();
		VerticalGroupAll = null;
		VerticalGroupAuthor = null;

		AllLayoutItemDatas.Clear();
		AuthorLayoutItemDatas.Clear();
        ArticleScrollView.ClearLayout(false);
        RsTimelineMgr.Get.ArticleClear();
    }

    /// <summary>
    /// Same reset and reload as OnShowAfter, without the summary log, the admin file reload or the
    /// overlay state. It also clears the scroll view layout first.
    /// </summary>
    public void RefrestList()
    {
        mArticles.Clear();
        mShareArticles.Clear();
		AllLayoutItemDatas.Clear();
        AuthorLayoutItemDatas.Clear();
		ArticleScrollView.ClearLayout(false);
        RsTimelineMgr.Get.ArticleClear();

		bPagingAll = true;
        bPagingAuthor = true;
        NextoffsetAll = 0;
		NextoffsetAuthor = 0;

        if (IsArticleAllShow) {
            Timeline_GetArticleIds (0);
        } else {
            Timeline_GetArticleIdsOfAuthor (0);
        }

		InitLayoutScroll(null);
	}

	/// <summary>
	/// Records the next offset as this offset plus the server page size, then sends the id request.
	/// For example, with a page size of 20, a request at 0 sets NextoffsetAll to 20 and the next
	/// paging event asks for 20.
	/// </summary>
	public void Timeline_GetArticleIds(int offset)
	{
		NextoffsetAll = offset + RsServerConstants.Get.TIMELINE_BODY_LOADING_COUNT;
		var request = RsRequest._Timeline_GetArticleIds(offset);
        RsTask.Get.Request(request, false, null );
	}

    /// <summary>
    /// Author-tab version of Timeline_GetArticleIds, which advances NextoffsetAuthor in the same
    /// way.
    /// </summary>
    public void Timeline_GetArticleIdsOfAuthor(int offset)
    {
		NextoffsetAuthor = offset + RsServerConstants.Get.TIMELINE_BODY_LOADING_COUNT;
		var request = RsRequest._Timeline_GetArticleIdsOfAuthor(offset);
        RsTask.Get.Request(request, false, null );
    }

    /// <summary>
    /// Takes a page of article ids. A non-empty page requests the articles themselves for the main
    /// list, passing false as the share flag.
    /// </summary>
    public void Timeline_GetArticles(List<string> articleIds)
    {
        if (articleIds != null && articleIds.Count > 0)
        {
            CDTimeline.Get.UIType = CDTimeline.UIArticleType.Main;
            var request = RsRequest._Timeline_GetArticles(articleIds, false);
            RsTask.Get.Request(request, false, null );
        }
        else
        {
            // An empty or null page means the active tab has no more articles. Paging stops for
            // that tab, the empty flag is set only if the tab shows nothing, and the packet wait
            // window is closed.
            if (IsArticleAllShow) {
                bPagingAll = false;
            } else {
                bPagingAuthor = false;
            }

			CDTimeline.Get.IsArticleEmpty = LayoutItemDatas.Count == 0;

            RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false );
        }
    }

    /// <summary>
    /// Entry point for a batch of fetched articles. The work runs as a coroutine, so that it can
    /// wait for shared target articles.
    /// </summary>
    public void GetShareArticles(List<ZenteDex.Network.Article> articles)
    {
        StartCoroutine(AddArticles(articles));
    }

    /// <summary>
    /// Removes reported and discarded articles, records the rest in mArticles, and collects the
    /// target ids of share feeds. If there are targets, it waits for the request that fetches them
    /// before adding the batch.
    /// </summary>
    IEnumerator AddArticles(List<ZenteDex.Network.Article> articles)
    {
        List<string> ShareArticleIds = new List<string>();
        List<ZenteDex.Network.Article> Articles = new List<ZenteDex.Network.Article>();

        for (int i = 0; i < articles.Count; i++)
        {
            ZenteDex.Network.Article article = articles[i];

            if (article.preferenceType == ReadingHistory.PreferenceType.REPORT) continue;
            if (article.preferenceType == ReadingHistory.PreferenceType.DISCARD) continue;

            // For a share game feed, value1 holds the id of the shared article.
            if (article.type == ZenteDex.Network.Article.Type.GAME_FEED && article.gameFeed.type == (int)ZenteDex.GameData.Ref_GameFeed.SHARE)
            {
                ShareArticleIds.Add(article.gameFeed.value1);
            }
            mArticles.Add(article);
            Articles.Add(article);
        }


        if (ShareArticleIds.Count > 0)
        {
            // Runs the target request with the share flag set and waits for it to finish, so the
            // batch is added only once the targets have been fetched. On this path the wait window
            // is not closed here.
            yield return StartCoroutine(RsRequest._Timeline_GetArticles(ShareArticleIds, true));
            AddArticle(Articles);
        }
        else
        {
            AddArticle(Articles);
            RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false );
        }

        yield return null;
    }


    /// <summary>
    /// Linear search of mShareArticles that returns the first article with the id, or null when
    /// none matches.
    /// </summary>
    public ZenteDex.Network.Article GetShareArticle(string articleId) {
        for (int i = 0; i < mShareArticles.Count; i++) {
            ZenteDex.Network.Article article = mShareArticles[i];
            if (article.articleId == articleId) {
                return article;
            }
        }
        return null;
    }

    /// <summary>
    /// Copies an article that already has a slot in the active tab into mShareArticles. Only
    /// article slots are searched, not admin banners, and the search stops at the first match.
    /// </summary>
    public void AddShareTargetArticle( string articleId ) { 
		for (int i = 0; i < LayoutItemDatas.Count; i++)
		{
			RsUILayoutItem item = LayoutItemDatas[i];
            RsUILayoutTimelineArticleSlot.ArticleSlotData articleSlotData = item.mDrawData as RsUILayoutTimelineArticleSlot.ArticleSlotData;
            if (articleSlotData == null) continue;

            if (articleSlotData.mArticle.articleId == articleId) {
                mShareArticles.Add(articleSlotData.mArticle);
                break;
            }


        }
    }

    /// <summary>
    /// Appends every given article to mShareArticles in order, without looking for existing
    /// entries.
    /// </summary>
    public void AddShareArticle(List<ZenteDex.Network.Article> articles) {

        for (int i = 0; i < articles.Count; i++) {
            ZenteDex.Network.Article article = articles[i];
                mShareArticles.Add(article);
        }
    }


    /// <summary>
    /// Adds a batch to the end of the active tab. The first pass gives admin articles a sort time.
    /// The batch is then sorted newest first. The second pass builds slot data for the articles
    /// that were not reported or discarded.
    /// </summary>
    public void AddArticle(List<ZenteDex.Network.Article> articles)
	{
        List<RsUILayoutItem.DrawData> ItemDatas = new List<RsUILayoutItem.DrawData>();
        bool bAdminCheck = false;
        for (int i = 0; i < articles.Count; i++)
        {
            ZenteDex.Network.Article article = articles[i];

            // An admin article that has a stored record takes that record's regTime. An unseen one
            // gets the current server UTC time as a Unix timestamp and a new record. So an admin
            // post first seen now sorts at the top, and keeps that time on later loads.
            if (article.type == ZenteDex.Network.Article.Type.ADMIN_IMAGE ||
                article.type == Article.Type.ADMIN_TEXT ||
                article.type == Article.Type.ADMIN_TARGET)
            {
                bool bNew = true;
                for (int List = 0; List < AdminReadInfoList.Count; List++)
                {
                    AdminArticleInfo info = AdminReadInfoList[List];
                    if (article.articleId == info.articleid) {
                        bNew = false;
                        article.regTime = info.regTime;
                        break;
                    }
                }

                if (bNew == true)
                {
                    bAdminCheck = true;
                    AdminArticleInfo AdminInfo = new AdminArticleInfo();
                    AdminInfo.articleid = article.articleId;
                    AdminInfo.regTime = RsUtil.DateTimeToUnixTimeStamp(RsNetwork.CalculateServerUtcNow);
                    AdminReadInfoList.Add(AdminInfo);
                    article.regTime = AdminInfo.regTime;
                }
            }
        }

        // The file is written once per batch, and only when a new admin record was added.
        if (bAdminCheck == true)
        {
            SaveAdminArticleInfoList();
        }

        // Sorts the caller's list in place, by regTime descending.
        articles = SortArticle(articles);

        for (int i = 0; i < articles.Count; i++)
        {
            ZenteDex.Network.Article article = articles[i];

            if (article.preferenceType == ReadingHistory.PreferenceType.REPORT) continue;
            if (article.preferenceType == ReadingHistory.PreferenceType.DISCARD) continue;

            // Only ADMIN_IMAGE articles become banner slots. ADMIN_TEXT, ADMIN_TARGET and all
            // other types use the regular article slot.
            if (article.type == ZenteDex.Network.Article.Type.ADMIN_IMAGE)
            {
                ItemDatas.Add(new RsUILayoutTimelineAdminBannerSlot.AdminBannerSlot(article, eRsWindowType.TimeLine_main));
            }
            else
            {
                ItemDatas.Add(new RsUILayoutTimelineArticleSlot.ArticleSlotData(article, ListRect, eRsWindowType.TimeLine_main));
            }
        }
        AddLayoutItem(ItemDatas);
    }

    /// <summary>
    /// Inserts one article slot at the top of the active tab while keeping the content the user is
    /// viewing in place.
    /// </summary>
    public void AddArticle(ZenteDex.Network.Article article, bool bRefreshScrollView = true)
    {
        List<RsUILayoutItem.DrawData> ItemDatas = new List<RsUILayoutItem.DrawData>();
        ItemDatas.Add(new RsUILayoutTimelineArticleSlot.ArticleSlotData(article, ListRect, eRsWindowType.TimeLine_main));

        if (bRefreshScrollView)
		{
	        ArticleScrollView.ClearStartPosition();
	        ArticleScrollView.ApplyStartPosition();
        }

		// The growth in the maximum scroll position is added to the old show position. For
		// example, a show position of (0,100) with a maximum grown by (0,300) becomes (0,400), so
		// the visible rows do not jump.
		Vector2 oldMaxPos	= ArticleScrollView.mMaxPosition;
		Vector2 oldShowPos	= ArticleScrollView.GetShowPosition();
		
		AddLayoutItem(ItemDatas, 0, bRefreshScrollView);

		Vector2 deltaMaxPos = ArticleScrollView.mMaxPosition - oldMaxPos;

		ArticleScrollView.SetShowPosition(oldShowPos + deltaMaxPos, Vector2.zero, true);
	}

    /// <summary>
    /// True for the three admin article types, false for every other type.
    /// </summary>
    public bool IsAdmin(Article.Type type)
    {
        if (type == Article.Type.ADMIN_TEXT ||
            type == Article.Type.ADMIN_IMAGE ||
            type == Article.Type.ADMIN_TARGET)
        {
            return true;
        }

        return false;
    }

	/// <summary>
	/// Sorts the given list newest first in place and builds article slot data for the articles
	/// that were not reported or discarded.
	/// </summary>
	private void InitLayoutItem(List<ZenteDex.Network.Article> ArticleList, bool bShowPosSave = false)
	{
		ArticleList = SortArticle(ArticleList);
		
		List<RsUILayoutItem.DrawData> ItemDatas = new List<RsUILayoutItem.DrawData>();
		for (int i = 0; i < ArticleList.Count; i++)
		{
			ZenteDex.Network.Article article = ArticleList[i];

            if (article.preferenceType == ReadingHistory.PreferenceType.REPORT) continue;
            if (article.preferenceType == ReadingHistory.PreferenceType.DISCARD) continue;

            ItemDatas.Add(new RsUILayoutTimelineArticleSlot.ArticleSlotData(article, ListRect, eRsWindowType.TimeLine_main));
		}
	}
	
	/// <summary>
	/// Maps slot data to its prefab component type by testing article, admin banner, comment and
	/// paging data in turn. It returns null for null or unknown data, and every builder stops
	/// building when that happens.
	/// </summary>
	private Type GetPrefabType(RsUILayoutItem.DrawData drawData)
	{
		if (drawData != null)
		{
			RsUILayoutTimelineArticleSlot.ArticleSlotData articleSlotData = drawData as RsUILayoutTimelineArticleSlot.ArticleSlotData;
			if (articleSlotData != null)
				return typeof(RsUILayoutTimelineArticleSlot);
			RsUILayoutTimelineAdminBannerSlot.AdminBannerSlot adminBannerSlot = drawData as RsUILayoutTimelineAdminBannerSlot.AdminBannerSlot;
			if (adminBannerSlot != null)
				return typeof(RsUILayoutTimelineAdminBannerSlot);
			RsUILayoutTimelineCommentSlot.CommentSlotData commentSlotData = drawData as RsUILayoutTimelineCommentSlot.CommentSlotData;
			if (commentSlotData != null)
				return typeof(RsUILayoutTimelineCommentSlot);


			RsUILayoutPagingSlot.SlotData pageMoreSlot	= drawData as RsUILayoutPagingSlot.SlotData;
			if (pageMoreSlot != null)
				return typeof(RsUILayoutPagingSlot);
			
		}
		return null;
	}
	
	/// <summary>
	/// Rebuilds the whole layout in this order: optional top space, the All group, the Author
	/// group, a group with the single paging slot, and optional bottom space. Given rows go only
	/// into the active tab's group and are recorded in its item list. Afterwards only that group is
	/// left active.
	/// </summary>
	private void InitLayoutScroll(List<RsUILayoutItem.DrawData> ItemDatas)
	{
		bool bOldPaging = bPaging;

		bPaging = false;	// PagingSlot 이 부모를 추가하며 Event 가 오는것 무시.
		
		ArticleScrollView.ClearStartPosition( );
		
		if (ArticleScrollView != null)
		{
			ArticleScrollView.BeginLayoutScroll(eRsLayoutDir.Vertical);
			
			if (ArticleScrollView.MainTopSpace > 0)
				ArticleScrollView.AddSpace(1, ArticleScrollView.MainTopSpace);
			
			// Both groups are always created, even when ItemDatas is null, because AddLayoutItem
			// and OnClickArticleListType rely on them existing.
			VerticalGroupAll = ArticleScrollView.BeginVertical("Timeline_BeginVertical All", eRsLayoutAlign.Center);
			
			if (IsArticleAllShow && ItemDatas != null)
			{
				for (int nRow = 0; nRow < ItemDatas.Count; nRow++)
				{
					ArticleScrollView.BeginHorizontal(string.Format("RsUIWindowTimelineMain_BeginHorizontal. Row : {0}", nRow.ToString()), eRsLayoutAlign.TopLeft);
					
					if (ArticleScrollView.MainLeftSpace > 0)
						ArticleScrollView.AddSpace(ArticleScrollView.MainLeftSpace, 1);
					
					RsUILayoutItem.DrawData itemData = ItemDatas[nRow];
					Type prefabType = GetPrefabType(itemData);
					if (prefabType == null)
						return;
					
					RsUILayoutItem layoutItem;
					
					layoutItem = ArticleScrollView.AddItem(prefabType, itemData);
					
					if (layoutItem != null)
						LayoutItemDatas.Add(layoutItem);

					if (ArticleScrollView.MainRightSpace > 0)
						ArticleScrollView.AddSpace(ArticleScrollView.MainRightSpace, 1);
					ArticleScrollView.EndHorizontal();
				}
			}
			ArticleScrollView.EndVertical();
			
			VerticalGroupAuthor = ArticleScrollView.BeginVertical("Timeline_BeginVertical Author", eRsLayoutAlign.Center);
			
			if (!IsArticleAllShow && ItemDatas != null)
			{
				for (int nRow = 0; nRow < ItemDatas.Count; nRow++)
				{
					ArticleScrollView.BeginHorizontal(string.Format("RsUIWindowTimelineMain_BeginHorizontal. Row : {0}", nRow.ToString()), eRsLayoutAlign.TopLeft);
					
					if (ArticleScrollView.MainLeftSpace > 0)
						ArticleScrollView.AddSpace(ArticleScrollView.MainLeftSpace, 1);
					
					RsUILayoutItem.DrawData itemData = ItemDatas[nRow];
					Type prefabType = GetPrefabType(itemData);
					if (prefabType == null)
						return;
					
					RsUILayoutItem layoutItem;
					
					layoutItem = ArticleScrollView.AddItem(prefabType, itemData);
					
					if (layoutItem != null)
						LayoutItemDatas.Add(layoutItem);

					if (ArticleScrollView.MainRightSpace > 0)
						ArticleScrollView.AddSpace(ArticleScrollView.MainRightSpace, 1);
					ArticleScrollView.EndHorizontal();
				}
			}
			ArticleScrollView.EndVertical();
			
			ArticleScrollView.BeginVertical("Timeline_BeginVertical PageMoreSlot", eRsLayoutAlign.Center);
			
			ArticleScrollView.BeginHorizontal(string.Format("Request_BeginHorizontal. PageMoreSlot"), eRsLayoutAlign.TopLeft);
			
			// The paging slot comes after both groups, so it stays at the bottom, and its creation
			// is what OnLayoutEvent treats as a request for more.
			RsUILayoutItem.DrawData PageMoreSlotDrawData = new RsUILayoutPagingSlot.SlotData();
			Type PageMoreSlotPrefabType = GetPrefabType(PageMoreSlotDrawData);
			if (PageMoreSlotPrefabType == null)
				return;
			
			RsUILayoutItem PageMoreSlotLayoutItem = ArticleScrollView.AddItem(PageMoreSlotPrefabType, PageMoreSlotDrawData);
			
			ArticleScrollView.EndHorizontal();
			
			ArticleScrollView.EndVertical();
			
			if (ArticleScrollView.MainBottomSpace > 0)
				ArticleScrollView.AddSpace(1, ArticleScrollView.MainBottomSpace);

			// Only the selected tab's group is shown. The other keeps its rows but is inactive.
			VerticalGroupAll.Active = IsArticleAllShow;
			VerticalGroupAuthor.Active = !IsArticleAllShow;
			
			ArticleScrollView.EndLayoutScroll();
			
			ArticleScrollView.RefreshScrollView();
		}
		
		ArticleScrollView.ApplyStartPosition();

		bPaging = bOldPaging;
	}


	/// <summary>
	/// Attaches each slot data as a new row to the active tab's group, at insertPosition, which is
	/// -1 for the end. Each created item is added to that tab's list. The layout callback is
	/// detached during attaching and reattached afterwards, so items created here do not trigger
	/// paging.
	/// </summary>
	public void AddLayoutItem(List<RsUILayoutItem.DrawData> ItemDatas, int insertPosition = -1, bool bRefreshScrollView = true )
	{
		ArticleScrollView.onLayoutEvent = null;
		for (int nRow = 0; nRow < ItemDatas.Count; nRow++)
		{
			// Each row is wrapped in a horizontal group, with the scroll view's left and right
			// margins as spaces when they are positive.
			RsUILayoutGroup groupVHI = null;
			if (IsArticleAllShow)
			{
				groupVHI = ArticleScrollView.AttachHorizontal(VerticalGroupAll, "Request_BeginHorizontal.", eRsLayoutAlign.TopLeft, insertPosition);
			}
			else
			{
				groupVHI = ArticleScrollView.AttachHorizontal(VerticalGroupAuthor, "Request_BeginHorizontal.", eRsLayoutAlign.TopLeft, insertPosition);
			}
			if (ArticleScrollView.MainLeftSpace > 0)
				ArticleScrollView.AttachSpace(groupVHI, ArticleScrollView.MainLeftSpace, 1);
				
			RsUILayoutItem.DrawData itemData = ItemDatas[nRow];
			Type prefabType = GetPrefabType( itemData );
			if (prefabType == null)
				return;

			RsUILayoutItem layoutItem;
			layoutItem = ArticleScrollView.AttachItem(groupVHI, prefabType, itemData, -1);
			
			if( layoutItem != null ) 
				LayoutItemDatas.Add(layoutItem);
				
			if (ArticleScrollView.MainRightSpace > 0)
				ArticleScrollView.AttachSpace(groupVHI, ArticleScrollView.MainRightSpace, 1);
		}

		ArticleScrollView.RefreshScrollView();
        // The empty flag is cleared when the tab has any items, but this method never sets it back
        // to true.
        if (LayoutItemDatas.Count > 0)
        {
            CDTimeline.Get.IsArticleEmpty = false;
        }

		ArticleScrollView.onLayoutEvent = OnLayoutEvent;
    }

    /// <summary>
    /// Detaches and forgets the first article slot or admin banner in the active tab with this id.
    /// The loop breaks right after removing, so changing the list during the loop is fine. The
    /// empty flag is set when no items are left.
    /// </summary>
    public void RemoveLayoutItem(string removedArticleId)
	{
		for (int i = 0; i < LayoutItemDatas.Count; i++)
		{
			RsUILayoutItem item = LayoutItemDatas[i];
            RsUILayoutTimelineArticleSlot.ArticleSlotData articleSlotData = item.mDrawData as RsUILayoutTimelineArticleSlot.ArticleSlotData;
            if (articleSlotData == null)
            {
                RsUILayoutTimelineAdminBannerSlot.AdminBannerSlot adminSlotData = item.mDrawData as RsUILayoutTimelineAdminBannerSlot.AdminBannerSlot;
                if (adminSlotData != null)
                {
                    if (adminSlotData.mArticle.articleId == removedArticleId)
                    {
                        item.Detach();
                        LayoutItemDatas.Remove(item);
                        break;
                    }
                }
                continue;
            }

            if (articleSlotData.mArticle.articleId == removedArticleId)
			{
				item.Detach();
				LayoutItemDatas.Remove(item);
				break;
			}

        }

        ArticleScrollView.RefreshScrollView();

        if (LayoutItemDatas.Count == 0)
        {
            CDTimeline.Get.IsArticleEmpty = true;
        }

    }

    /// <summary>
    /// Removes every article slot in the active tab written by the blocked player. Matches are
    /// gathered first and then detached, so the list is not changed while it is being scanned.
    /// Admin banners are not checked.
    /// </summary>
    public void RefreshBlockUser(string BlockPlayerId)
    {
        List<RsUILayoutItem> deleteItems = new List<RsUILayoutItem>(); 
        for (int i = 0; i < LayoutItemDatas.Count; i++)
        {
            RsUILayoutItem item = LayoutItemDatas[i];
            RsUILayoutTimelineArticleSlot.ArticleSlotData articleSlotData = item.mDrawData as RsUILayoutTimelineArticleSlot.ArticleSlotData;
            if (articleSlotData == null) continue;

            if (articleSlotData.mArticle.authorId == BlockPlayerId)
            {
                deleteItems.Add(item);
            }
        }
        
        for (int i = 0; i < deleteItems.Count; i++)
        {
            RsUILayoutItem item = deleteItems[i];
            item.Detach();
            LayoutItemDatas.Remove(item);
        }

        // The start position is reset to the top after removal.
        ArticleScrollView.ClearStartPosition();
        ArticleScrollView.ApplyStartPosition();
        ArticleScrollView.RefreshScrollView();



        if (LayoutItemDatas.Count == 0)
        {
            CDTimeline.Get.IsArticleEmpty = true;
        }
    }
    

    /// <summary>
    /// Increments the comment count on the first matching article's model. The on-screen slot is
    /// updated only when a draw item exists for it.
    /// </summary>
    public void AddCommentCount(string articleId)
	{
		for (int i = 0; i < LayoutItemDatas.Count; i++)
		{
			RsUILayoutItem item = LayoutItemDatas[i];
            RsUILayoutTimelineArticleSlot.ArticleSlotData articleSlotData = item.mDrawData as RsUILayoutTimelineArticleSlot.ArticleSlotData;
            if (articleSlotData == null) continue;


            if (articleSlotData.mArticle.articleId == articleId)
			{
                articleSlotData.mArticle.commentCount++;
                RsUILayoutTimelineArticleSlot drawItem = item.GetDrawItem<RsUILayoutTimelineArticleSlot>();
				if( drawItem != null )
				{
					drawItem.UpdateCommentCount(articleSlotData.mArticle.commentCount);
				}
				break;
			}
        }
    }

    /// <summary>
    /// Passes a new love count to the first matching article slot's draw item, if it has one.
    /// Unlike AddCommentCount, the model is not changed.
    /// </summary>
    public void UpdateLoveCount(string articleId, int LoveCount) {
        for (int i = 0; i < LayoutItemDatas.Count; i++)
        {
            RsUILayoutItem item = LayoutItemDatas[i];
            RsUILayoutTimelineArticleSlot.ArticleSlotData articleSlotData = item.mDrawData as RsUILayoutTimelineArticleSlot.ArticleSlotData;
            if (articleSlotData == null) continue;


            if (articleSlotData.mArticle.articleId == articleId)
            {
                RsUILayoutTimelineArticleSlot drawItem = item.GetDrawItem<RsUILayoutTimelineArticleSlot>();
                if (drawItem != null)
                {
                    drawItem.UpdateLoveCount(LoveCount);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Same as the two-argument overload, but it also passes the reader's preference type on to the
    /// slot.
    /// </summary>
    public void UpdateLoveCount(string articleId, int LoveCount, ReadingHistory.PreferenceType preferenceType) {
        for (int i = 0; i < LayoutItemDatas.Count; i++)
        {
            RsUILayoutItem item = LayoutItemDatas[i];
            RsUILayoutTimelineArticleSlot.ArticleSlotData articleSlotData = item.mDrawData as RsUILayoutTimelineArticleSlot.ArticleSlotData;
            if (articleSlotData == null) continue;


            if (articleSlotData.mArticle.articleId == articleId)
            {
                RsUILayoutTimelineArticleSlot drawItem = item.GetDrawItem<RsUILayoutTimelineArticleSlot>();
                if (drawItem != null)
                {
                    drawItem.UpdateLoveCount(LoveCount, preferenceType);
                }
                break;
            }
        }
    }


    /// <summary>
    /// Called when a share article goes away. It looks in the active tab for the share's slot and
    /// the cached target, and returns quietly when either is missing.
    /// </summary>
    public void UpdateRemoveShareArticle(string articleId)
    {
        ZenteDex.Network.Article article = GetLayoutItemArticle(articleId);
        if (article == null) return;

        // Removing a share lowers the target's share count by one. Every type-12 slot in the list
        // that shares the same target then shows that new count.
        if (article.gameFeed != null && article.gameFeed.type == (int)ZenteDex.GameData.Ref_GameFeed.SHARE)
        {
            ZenteDex.Network.Article ShareArticle = GetShareArticle(article.gameFeed.value1);
            if (ShareArticle == null) return;

            // The cached target object is changed in place, so later lookups see the lowered
            // count.
            ShareArticle.shareCount--;

            for (int i = 0; i < LayoutItemDatas.Count; i++)
            {

                RsUILayoutItem item = LayoutItemDatas[i];
                RsUILayoutTimelineArticleSlot.ArticleSlotData articleSlotData = item.mDrawData as RsUILayoutTimelineArticleSlot.ArticleSlotData;
                if (articleSlotData == null) continue;

                if (articleSlotData.mArticle.gameFeed != null && articleSlotData.mArticle.gameFeed.type == (int)ZenteDex.GameData.Ref_GameFeed.SHARE && articleSlotData.mArticle.gameFeed.value1 == ShareArticle.articleId)
                {
                    RsUILayoutTimelineArticleSlot drawItem = item.GetDrawItem<RsUILayoutTimelineArticleSlot>();
                    if (drawItem != null)
                    {
                        drawItem.UpdateShareCount(ShareArticle.shareCount);
                    }

                }

                // The target article's own slot, if it is listed, also gets the new count, both in
                // its model and on screen. The model is written only when a draw item exists.
                if (articleSlotData.mArticle.articleId == ShareArticle.articleId)
                {
                    RsUILayoutTimelineArticleSlot drawItem = item.GetDrawItem<RsUILayoutTimelineArticleSlot>();
                    if (drawItem != null)
                    {
                        articleSlotData.mArticle.shareCount = ShareArticle.shareCount;

                        drawItem.UpdateShareCount(ShareArticle.shareCount);
                    }
                }

            }
        }
    }

    /// <summary>
    /// Updates the profile image on every article slot in the active tab whose author is the
    /// current user. The loop does not stop at the first match.
    /// </summary>
    public void UpdateMyProfileUrl(string ProfileUrl)
    {
        for (int i = 0; i < LayoutItemDatas.Count; i++)
        {

            RsUILayoutItem item = LayoutItemDatas[i];
            RsUILayoutTimelineArticleSlot.ArticleSlotData articleSlotData = item.mDrawData as RsUILayoutTimelineArticleSlot.ArticleSlotData;
            if (articleSlotData == null) continue;

            if (articleSlotData.mArticle.authorId == RsGlobalUserMgr.Get.MyData.Profile.UserID)
            {
                RsUILayoutTimelineArticleSlot drawItem = item.GetDrawItem<RsUILayoutTimelineArticleSlot>();
                if (drawItem != null)
                {
                    drawItem.UpdateMyProfileUrl(ProfileUrl);
                }
            }

        }
    }


    /// <summary>
    /// Hands the new article data to the draw item of the first slot with the same id, if that slot
    /// has one.
    /// </summary>
    public void UpdateArticle(ZenteDex.Network.Article article)
	{
		for (int i = 0; i < LayoutItemDatas.Count; i++)
		{
			RsUILayoutItem item = LayoutItemDatas[i];
            RsUILayoutTimelineArticleSlot.ArticleSlotData articleSlotData = item.mDrawData as RsUILayoutTimelineArticleSlot.ArticleSlotData;
            if (articleSlotData == null) continue;

			if (articleSlotData.mArticle.articleId == article.articleId)
			{
                RsUILayoutTimelineArticleSlot drawItem = item.GetDrawItem<RsUILayoutTimelineArticleSlot>();
				if( drawItem != null )
				{
					drawItem.UpdateArtice(article);
				}
				break;
			}
        }
    }

    /// <summary>
    /// Returns the model of the first article slot in the active tab with the id, or null. Admin
    /// banners are not searched.
    /// </summary>
    private ZenteDex.Network.Article GetLayoutItemArticle(string articleId)
    {
        for (int i = 0; i < LayoutItemDatas.Count; i++)
        {
            RsUILayoutItem item = LayoutItemDatas[i];
            RsUILayoutTimelineArticleSlot.ArticleSlotData articleSlotData = item.mDrawData as RsUILayoutTimelineArticleSlot.ArticleSlotData;
            if (articleSlotData == null) continue;

            if (articleSlotData.mArticle.articleId == articleId)
            {
                return articleSlotData.mArticle;
            }
        }
        return null;
    }
	
	/// <summary>
	/// Sorts in place by regTime, newest first. Equal times compare as 0, so List.Sort's unstable
	/// ordering applies to them. For example, times 5, 9 and 7 become 9, 7 and 5.
	/// </summary>
	private List<ZenteDex.Network.Article> SortArticle(List<ZenteDex.Network.Article> ArticleList)
	{

        ArticleList.Sort((ZenteDex.Network.Article left, ZenteDex.Network.Article right) =>
        {
			if( left.regTime == right.regTime ) return 0;
			if( left.regTime < right.regTime ) return 1;
			return -1;
		} );
		
		return ArticleList;
	}

	/// <summary>
	/// Toggle handler. If the layout is gone after a hide, it is rebuilt empty first. Nothing
	/// happens when the All group's active state already matches the toggle.
	/// </summary>
	public void OnClickArticleListType(UIToggle toggle)
	{
		if (VerticalGroupAll == null)
			InitLayoutScroll(null);
		
		if (VerticalGroupAll.Active == toggle.value)
			return;
		
		// The callback is cleared here and reattached by AddLayoutItem once the new tab's data
		// arrives. On the cached path below it is reattached here.
		ArticleScrollView.onLayoutEvent = null;
		VerticalGroupAll.Active = IsArticleAllShow;
		VerticalGroupAuthor.Active = !IsArticleAllShow;

        // An offset is reset only for a tab with no items, which refetches. A tab that keeps
        // its items continues paging from its saved offset on its next scroll-end event.
        if (VerticalGroupAll.mChildRect.Count == 0) NextoffsetAll = 0;
        if (VerticalGroupAuthor.mChildRect.Count == 0) NextoffsetAuthor = 0;

        ArticleScrollView.ClearStartPosition();
        ArticleScrollView.ApplyStartPosition();

        // A tab with no rows clears the article caches and its own item list, then requests its
        // first page.
        if (VerticalGroupAll.Active && VerticalGroupAll.mChildRect.Count == 0)
        {
            mArticles.Clear();
            mShareArticles.Clear();
            AllLayoutItemDatas.Clear();
            Timeline_GetArticleIds(0);
        }
        else if (VerticalGroupAuthor.Active && VerticalGroupAuthor.mChildRect.Count == 0)
        {
			mArticles.Clear();
			mShareArticles.Clear();
            AuthorLayoutItemDatas.Clear();
			Timeline_GetArticleIdsOfAuthor(0);
		}
		else
		{
			// Cached path: the tab still has its rows, so it only refreshes, recomputes the empty
			// flag from the tab's items, and reattaches paging.
			ArticleScrollView.RefreshScrollView();

			CDTimeline.Get.IsArticleEmpty = LayoutItemDatas.Count == 0;
			ArticleScrollView.onLayoutEvent = OnLayoutEvent;
		}
	}

	/// <summary>
	/// Opens the write window in user-article mode.
	/// </summary>
	public void OnButton_Write()
	{
		RsUIMode.WindowTimelineWrite.SetWriteUserArticle();
	}


    /// <summary>
    /// Writes the whole admin first-seen list to the XML file, replacing its previous content.
    /// </summary>
    public void  SaveAdminArticleInfoList()
    {
        AdminArticleReadInfo readinfo = new AdminArticleReadInfo();
        readinfo.Admininfolist = AdminReadInfoList;
        RsNetConstants.SaveXml(AdminArticleInfoXmlFilePath, readinfo);
    }

    /// <summary>
    /// Empties both admin collections and, when the file exists and parses, takes the stored list
    /// as the new list. A missing or unreadable file leaves the list empty.
    /// </summary>
    public void LoadAdminArticleInfoList()
    {
        AdminReadInfoList.Clear();
        AdminArticleInfoDic.Clear();

        if (System.IO.File.Exists(AdminArticleInfoXmlFilePath))
        {
            AdminArticleReadInfo readInfo = RsNetConstants.LoadXml<AdminArticleReadInfo>(AdminArticleInfoXmlFilePath);
            if (readInfo != null)
            {
                AdminReadInfoList = readInfo.Admininfolist;
            }
        }
        return;
    }

    /// <summary>
    /// Runs only while the window is shown. For any network kind other than Valrinor, it rebuilds
    /// the list from the timeline manager's articles through SetArticleList.
    /// </summary>
    public  void RsfreshList(bool bShowPosSave = false)
    {

        if (IsShowWindow == false) return;

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
        }
        else
        {
            SetArticleList(RsTimelineMgr.Get.ArticleList, false);
        }
    }

    /// <summary>
    /// Lets the scroll view lay out one prefab per item automatically. The returned items replace
    /// the active tab's list through the LayoutItemDatas setter.
    /// </summary>
    private void UpdateLayoutScrollView(List<RsUILayoutItem.DrawData> ItemDatas)
    {
        ArticleScrollView.AutolayoutItemPrefabNum = 1;

        if (ArticleScrollView != null) LayoutItemDatas = ArticleScrollView.AutoSettingLayout(false, ItemDatas.Count, ItemDatas);

        EventExecuteUpdateInfo();
    }



    /// <summary>
    /// Builds a flat list in which each article slot is followed by one slot per comment. On the
    /// author tab, only articles whose nickname equals the player's own nickname are kept.
    /// </summary>
    private void SetArticleList(List<GameFeedArticle> ArticleList, bool bShowPosSave = false)
    {
        List<RsUILayoutItem.DrawData> ItemDatas = new List<RsUILayoutItem.DrawData>();

        for (int i = 0; i < ArticleList.Count; i++)
        {
            GameFeedArticle article = ArticleList[i];

            if (!ToggleArticleAll.value)
            {
                if (!article.nickname.Equals(RsGlobalUserMgr.Get.MyData.Profile.NickName))
                {
                    continue;
                }
            }

            ItemDatas.Add(new RsUILayoutTimelineArticleSlot.ArticleSlotData(article, ListRect, true));

            if (article.Comments != null && article.Comments.Count > 0)
            {
                for (int j = 0; j < article.Comments.Count; j++)
                {
                    ArticleComment comment = article.Comments[j];
                    ItemDatas.Add(new RsUILayoutTimelineCommentSlot.CommentSlotData(comment, ListRect));
                }
            }
        }

        UpdateLayoutScroll(ItemDatas, bShowPosSave);
    }


    /// <summary>
    /// Rebuilds the scroll view as a single vertical group with one row per slot data. With
    /// bShowPosSave, the current position becomes the start position; otherwise it is reset to the
    /// top.
    /// </summary>
    private void UpdateLayoutScroll(List<RsUILayoutItem.DrawData> ItemDatas, bool bShowPosSave = false)
	{
		if (bShowPosSave)
		{
			ArticleScrollView.ShowPositionToStartPosition( );
		}
		else
		{
			ArticleScrollView.ClearStartPosition( );
		}

		if( ArticleScrollView != null ) 
		{
			ArticleScrollView.BeginLayoutScroll(eRsLayoutDir.Vertical);

            if (ArticleScrollView.MainTopSpace > 0)
                ArticleScrollView.AddSpace(1, ArticleScrollView.MainTopSpace);

			RsUILayoutGroup VG1	= ArticleScrollView.BeginVertical("Timeline_BeginVertical", eRsLayoutAlign.Center);
		
			int nRow = 0;
			for( int i = 0; i < ItemDatas.Count; i++ )
			{
				ArticleScrollView.BeginHorizontal( string.Format("Request_BeginHorizontal. Row : {0}", nRow.ToString()), eRsLayoutAlign.TopLeft);

                if (ArticleScrollView.MainLeftSpace > 0)
                    ArticleScrollView.AddSpace(ArticleScrollView.MainLeftSpace, 1);

                RsUILayoutItem.DrawData	itemData	= ItemDatas[i];
				Type	prefabType	= GetPrefabType( itemData );
				if( prefabType == null )
					return;

				RsUILayoutItem	layoutItem;

				layoutItem		= ArticleScrollView.AddItem( prefabType, itemData );

                if (ArticleScrollView.MainRightSpace > 0)
                    ArticleScrollView.AddSpace(ArticleScrollView.MainRightSpace, 1);

                ArticleScrollView.EndHorizontal();

				nRow		+= 1;
			}

            if (ArticleScrollView.MainBottomSpace > 0)
                ArticleScrollView.AddSpace(1, ArticleScrollView.MainBottomSpace);

            ArticleScrollView.EndVertical();	

			ArticleScrollView.EndLayoutScroll();	
			
			ArticleScrollView.RefreshScrollView();
		}

		ArticleScrollView.ApplyStartPosition( );
	}



    /// <summary>
    /// Sorts feed articles in place by modDate, newest first.
    /// </summary>
    private List<GameFeedArticle> SortArticle(List<GameFeedArticle> ArticleList)
    {
        ArticleList.Sort((GameFeedArticle left, GameFeedArticle right) =>
        {
            if (left.modDate == right.modDate) return 0;
            if (left.modDate < right.modDate) return 1;
            return -1;
        });

        return ArticleList;
    }

}
