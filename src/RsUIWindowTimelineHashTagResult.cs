/*
 * Shows a paged list of articles found by a hashtag search. Open clears the list, builds the
 * skeleton, stores the tag in CDTimeline.SelectTag and asks for article ids from offset 0.
 * Timeline_TagGetArticles turns a page of ids into an article request, and AddArticle filters,
 * sorts and appends the reply. The layout callback is attached only after rows are added, so the
 * paging slot's render asks for the next id page. An empty first result shows a no-result message
 * and closes the window, and rows by a blocked author can be removed later.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;

[ContextLink(typeof(CDTimeline))]
public class RsUIWindowTimelineHashTagResult : RsUIWindow
{
	public RsUILayoutScrollView LayoutScrollView;
	RsUILayoutGroup VerticalGroup;
	List<RsUILayoutItem> LayoutItems = new List<RsUILayoutItem>();
	int Nextoffset;
	/// <summary>
	/// Set true on every id request; only an empty id or article reply turns it off.
	/// </summary>
	bool bPaging = true;
	public UIRect ListRect;
	UIPanel[] Panels;

	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();
		SetContext(CDTimeline.Get);
	}

	#region Event Render
	public void OnLayoutEvent(eRsLayoutEvent layoutEvent, RsUILayoutItem item, RsUILayoutDrawItem drawItem)
	{
		switch (layoutEvent)
		{
			case eRsLayoutEvent.OnRenderAfter:

				RsUILayoutPagingSlot.SlotData pagingData = item.GetDrawData<RsUILayoutPagingSlot.SlotData>();
				if (pagingData == null)
					return;
				if (bPaging)
				{
					Timeline_TagGetArticleIds(Nextoffset);
				}
				break;
		}
	}
	#endregion
	protected override void OnShowAfter()
	{
		base.OnShowAfter();
	}

	protected override void OnHideAfter()
	{
		base.OnHideAfter();
		LayoutItems.Clear();
		LayoutScrollView.ClearLayout();
		LayoutScrollView.onLayoutEvent = null;
	}

	public void Open(string Tag)
	{
		if (RsUIMode.WindowTimelinePost.IsShowWindow)
			RsUIMode.WindowTimelinePost.RevertPanelDepth();

		LayoutItems.Clear();
		LayoutScrollView.ClearLayout();
		// The callback stays detached during the reset and skeleton build so renders there can't
		// request pages; AddLayoutItem attaches it again.
		LayoutScrollView.onLayoutEvent = null;

		InitLayoutScroll();

		CDTimeline.Get.SelectTag = Tag;
		Timeline_TagGetArticleIds(0);
	}

	public void Timeline_TagGetArticleIds(int offset)
	{
		string tag = CDTimeline.Get.SelectTag;
		// Every '#' is removed before the request: "#cat" becomes "cat".
		tag = tag.Replace("#", string.Empty);
		bPaging = true;
		// With a loading count of 20, offset 0 sets 20 and the following request sets 40.
		Nextoffset = offset + RsServerConstants.Get.TIMELINE_BODY_LOADING_COUNT;
		RsTask.Get.Request(RsRequest._Timeline_GetArticleIdsByHashTagReq(tag, offset));
	}

	public void Timeline_TagGetArticles(List<string> articleIds)
	{
		if (articleIds != null && articleIds.Count > 0)
		{
			CDTimeline.Get.UIType = CDTimeline.UIArticleType.Tag;
			RsTask.Get.Request(RsRequest._Timeline_GetArticles(articleIds));
		}
		else
		{
			// With no ids, paging stops, the callback is detached and the wait window is switched
			// off here, since no article request is sent.
			bPaging = false;
			LayoutScrollView.onLayoutEvent = null;
			RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
			//검색 결과가 없습니다.
			RsString.MsgBox(Ref_MessageBox.Timeline_Search_No_ResultBox);
		}
	}

	public void AddArticle(List<Article> articles)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
		if (!IsShowWindow)
			ShowWindow();

		if (articles.Count == 0)
			bPaging = false;

		//게시글이 없다고 나오는 문제.. 다 가려진 글일 경우
		if (LayoutItems.Count == 0 && articles.Count == 0)
		{
			RsString.MsgBox(Ref_MessageBox.Timeline_Search_No_ResultBox);
			CloseWindow();
			return;
		}
		List<RsUILayoutItem.DrawData> ItemDatas = new List<RsUILayoutItem.DrawData>();
		// The sort is newest first by regTime within this page only; each page is appended after
		// the rows already shown.
		articles = SortArticle(articles);
		for (int i = 0; i < articles.Count; i++)
		{
			Article article = articles[i];
			// Friends-only articles by other users appear only when the author is a mutual
			// follower; reported and discarded articles are always skipped.
			if (article.openLevel == Article.OPEN_LEVEL_FRIEND && article.authorId != RsGlobalUserMgr.Get.MyData.Profile.UserID)
			{
				ValrinorFriendInfo info = CDFriend.Get.GetValrinorFriendInfo(article.authorId);
				if (info == null)
					continue;
				if (!info.IsBothFollow)
					continue;
			}
			if(article.preferenceType == ReadingHistory.PreferenceType.REPORT)
				continue;
			if (article.preferenceType == ReadingHistory.PreferenceType.DISCARD)
				continue;
			ItemDatas.Add(new RsUILayoutTimelineArticleSlot.ArticleSlotData(article, ListRect, eRsWindowType.TimeLine_HashTagResult));
		}

		// Catches a first page whose articles were all filtered out; a later page that is fully
		// filtered attaches nothing and just reattaches the callback.
		if (LayoutItems.Count == 0 && ItemDatas.Count == 0)
		{
			RsString.MsgBox(Ref_MessageBox.Timeline_Search_No_ResultBox);
			CloseWindow();
			return;
		}
		AddLayoutItem(ItemDatas);
	}
	
	private List<Article> SortArticle(List<Article> ArticleList)
	{
		//시간순으로 정렬(최신순)
		ArticleList.Sort((left, right) =>
		{
			if (left.regTime == right.regTime)
				return 0;
			if (left.regTime < right.regTime)
				return 1;
			return -1;
		});
		return ArticleList;
	}
	#region 스크롤 초기화
	private void InitLayoutScroll()
	{
		// The start position is cleared here and applied at the end of the method, after the
		// skeleton is built.
		LayoutScrollView.ClearStartPosition();
		if (LayoutScrollView != null)
		{
			LayoutScrollView.BeginLayoutScroll(eRsLayoutDir.Vertical, true);
			if (LayoutScrollView.MainTopSpace > 0)
				LayoutScrollView.AddSpace(1, LayoutScrollView.MainTopSpace);

			VerticalGroup = LayoutScrollView.BeginVertical("Timeline_Post_BeginVertical", eRsLayoutAlign.Center);
			LayoutScrollView.EndVertical();
			LayoutScrollView.BeginVertical("Timeline_BeginVertical PageMoreSlot", eRsLayoutAlign.Center);
			LayoutScrollView.BeginHorizontal(string.Format("Post_BeginHorizontal. PageMoreSlot"));
            RsUILayoutItem.DrawData drawItemData = new RsUILayoutPagingSlot.SlotData();
            System.Type itemType = GetPrefabType(drawItemData);
            if (itemType == null)
                return;
            LayoutScrollView.AddItem(itemType, drawItemData);
			LayoutScrollView.EndHorizontal();
			LayoutScrollView.EndVertical();
			if (LayoutScrollView.MainBottomSpace > 0)
				LayoutScrollView.AddSpace(1, LayoutScrollView.MainBottomSpace);

			LayoutScrollView.EndLayoutScroll();
		}

		LayoutScrollView.ApplyStartPosition();
		LayoutScrollView.RefreshScrollView(true);
	}
	#endregion 스크롤 초기화
	#region 스크롤 리스트 추가
	public void AddLayoutItem(List<RsUILayoutItem.DrawData> ItemDatas)
	{
		// Detached while rows attach and reattached after the refresh, so the paging slot can
		// request the next page only after this page is on screen.
		LayoutScrollView.onLayoutEvent = null;

		for (int i = 0; i < ItemDatas.Count; i++)
		{
			RsUILayoutGroup horizontalGroup = LayoutScrollView.AttachHorizontal(VerticalGroup, "VerticalGroup_BeginHorizontal.");
			if (LayoutScrollView.MainLeftSpace > 0)
				LayoutScrollView.AttachSpace(horizontalGroup, LayoutScrollView.MainLeftSpace);

			RsUILayoutItem.DrawData drawItemData = ItemDatas[i];

            System.Type itemType = GetPrefabType(drawItemData);
            if (itemType == null)
                return;
            RsUILayoutItem layoutItem = LayoutScrollView.AttachItem(horizontalGroup, itemType, drawItemData);
			if (layoutItem != null)
				LayoutItems.Add(layoutItem);
			if (LayoutScrollView.MainRightSpace > 0)
				LayoutScrollView.AttachSpace(horizontalGroup, LayoutScrollView.MainRightSpace);
		}
		LayoutScrollView.RefreshScrollView(true);
		LayoutScrollView.onLayoutEvent = OnLayoutEvent;
	}
	#endregion
	/// <summary>
	/// Stops at the first row written by the local user and updates only that row's profile image.
	/// </summary>
	public void UpdateMyProfileUrl(string ProfileUrl)
	{
		for (int i = 0; i < LayoutItems.Count; i++)
		{
			RsUILayoutItem layoutItem = LayoutItems[i];
			RsUILayoutTimelineArticleSlot.ArticleSlotData articleData = layoutItem.mDrawData as RsUILayoutTimelineArticleSlot.ArticleSlotData;
			if (articleData == null)
				continue;
			if (articleData.mArticle.authorId == RsGlobalUserMgr.Get.MyData.Profile.UserID)
			{
				RsUILayoutTimelineArticleSlot articleSlot = layoutItem.GetDrawItem<RsUILayoutTimelineArticleSlot>();
				if (articleSlot != null)
					articleSlot.UpdateMyProfileUrl(ProfileUrl);
				break;
			}
		}
	}
	System.Type GetPrefabType(RsUILayoutItem.DrawData drawData)
	{
		if (drawData != null)
		{
			RsUILayoutTimelineArticleSlot.ArticleSlotData articleSlotData = drawData as RsUILayoutTimelineArticleSlot.ArticleSlotData;
			if (articleSlotData != null)
				return typeof(RsUILayoutTimelineArticleSlot);
            RsUILayoutPagingSlot.SlotData pagingData = drawData as RsUILayoutPagingSlot.SlotData;
            if (pagingData != null)
                return typeof(RsUILayoutPagingSlot);
		}
		return null;
	}
	public void RefreshBlockUser(string BlockPlayerId)
	{
		// Matching rows are gathered first and removed afterwards, so LayoutItems isn't changed
		// while it is being walked.
		List<RsUILayoutItem> removelist = new List<RsUILayoutItem>();
		for (int i = 0; i < LayoutItems.Count; i++)
		{
			RsUILayoutItem layoutItem = LayoutItems[i];
			RsUILayoutTimelineArticleSlot.ArticleSlotData articleData = layoutItem.mDrawData as RsUILayoutTimelineArticleSlot.ArticleSlotData;
			if (articleData == null)
				continue;
			if (articleData.mArticle.authorId == BlockPlayerId)
			{
				removelist.Add(layoutItem);
			}
		}

		for (int i = 0; i < removelist.Count; i++)
		{
			RsUILayoutItem layoutItem = removelist[i];
			layoutItem.Detach();
			LayoutItems.Remove(layoutItem);
		}
		LayoutScrollView.ClearStartPosition();
		LayoutScrollView.ApplyStartPosition();
		LayoutScrollView.RefreshScrollView(true);
		// IsArticleEmpty is set only when no rows remain; it is never reset to false here.
		if (LayoutItems.Count == 0)
			CDTimeline.Get.IsArticleEmpty = true;
	}
}
