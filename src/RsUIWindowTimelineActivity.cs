/*
 * Shows a paged timeline of player notices. OnShowAfter asks for offset 0; each server reply
 * reaches AddPlayerNotice, which builds the scroll skeleton on the first page, appends
 * timeline-group notices as rows and keeps a newest-first cache. A paging slot sits below the
 * rows, and when it renders while bPaging is true, OnLayoutEvent requests the page at Nextoffset.
 * CDTimeline.IsNoticeEmpyt is kept true exactly when no notice row exists.
 */
using UnityEngine;
using ZenteDex.GameData;
using System;
using System.Collections.Generic;
using ZenteDex.GameContext;
using ZenteDex.Network;

[ContextLink(typeof(CDTimeline))]
public class RsUIWindowTimelineActivity : RsUIWindow
{
	public RsUILayoutScrollView LayoutScrollView;
	RsUILayoutGroup VerticalGroup;
	/// <summary>
	/// Holds only the notice rows added by AddLayoutItem, not the paging slot; a count of zero is
	/// how AddPlayerNotice detects the first page.
	/// </summary>
	private List<RsUILayoutItem> LayoutItems = new List<RsUILayoutItem>();
	/// <summary>
	/// Collects every notice received, including groups that never get a row.
	/// </summary>
	private List<PlayerNotice> mPlayerNotices = new List<PlayerNotice>();

	/// <summary>
	/// Start of the next page: with a loading count of 20, a request at 0 sets 20 and the next one
	/// sets 40.
	/// </summary>
	private int Nextoffset;
	private bool bPaging;

	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();
		SetContext(CDTimeline.Get);
		LayoutScrollView.onLayoutEvent = OnLayoutEvent;

		CDTimeline.Get.IsNoticeEmpyt = false;
	}

	//=========================
	//Render
	//=========================
	#region Event Render
	public void OnLayoutEvent(eRsLayoutEvent layoutEvent, RsUILayoutItem item, RsUILayoutDrawItem drawItem)
	{
		switch (layoutEvent)
		{
			case eRsLayoutEvent.OnRenderAfter:
				// Only the paging slot carries this data type, so renders of notice rows return
				// here.
				RsUILayoutPagingSlot.SlotData pagingData = item.GetDrawData<RsUILayoutPagingSlot.SlotData>();
				if (pagingData == null)
					return;
				if(bPaging)
				{
					Timeline_GetPlayerNotices(Nextoffset);
				}
				break;
		}
	}
	#endregion

	protected override void OnShowAfter()
	{
		base.OnShowAfter();
		Timeline_GetPlayerNotices(0);
	}

	protected override void OnHideAfter()
	{
		base.OnHideAfter();
		LayoutItems.Clear();
		LayoutScrollView.ClearLayout();
	}

	//새로고침
	public void Timeline_GetPlayerNotices(int offset)
	{
		Nextoffset = offset + RsServerConstants.Get.TIMELINE_BODY_LOADING_COUNT;
		RsTask.Get.Request(RsRequest._Timeline_GetPlayerNotices(offset));
	}

	//시스템 알림 리스트 보기
	public void AddPlayerNotice(List<PlayerNotice> Notices)
	{
		//레이아웃 셋팅
		if (!IsShowWindow)
			ShowWindow();
		//게시글 탐색 종료
		if (Notices.Count == 0)
			bPaging = false;
		//시스템 알림 리스트 
		// 처음 상태일 경우(시스템 알림 데이터가 없을 경우)
		if (LayoutItems.Count == 0)
		{
			// The first page builds the scroll layout and turns paging on unless it is empty;
			// later pages only append.
			InitLayoutScroll();
			bPaging = Notices.Count > 0;
		}

		//현재 캐싱한 게시글 하단에 새로운 게시글을 추가(Notice 보이기)
		for (int i = 0; i < Notices.Count; i++)
		{
			PlayerNotice notice = Notices[i];
			mPlayerNotices.Add(notice);
		}

		//시간순으로 리스트업
		mPlayerNotices = SortPlayerNotice(mPlayerNotices);
		AddLayoutItem(Notices);

		CDTimeline.Get.IsNoticeEmpyt = LayoutItems.Count == 0;
	}

	/// <summary>
	/// Removes the first row whose notice has this sequence number; the view refresh and the empty
	/// flag still run when nothing matches.
	/// </summary>
	public void RemoveLayoutItem(long removednoticeSeq)
	{
		for (int i = 0; i < LayoutItems.Count; i++)
		{
			RsUILayoutItem layoutItem = LayoutItems[i];
			RsUILayoutTimelinePlayerNoticeSlot.SlotData noticeData = layoutItem.mDrawData as RsUILayoutTimelinePlayerNoticeSlot.SlotData;
			if (noticeData == null)
				continue;
			if (noticeData.Notice.noticeSeq == removednoticeSeq)
			{
				layoutItem.Detach();
				LayoutItems.Remove(layoutItem);
				break;
			}
		}
		LayoutScrollView.RefreshScrollView(true);
		CDTimeline.Get.IsNoticeEmpyt = LayoutItems.Count == 0;
	}
	//================================
	//스크롤
	//================================
	private void InitLayoutScroll()
	{
		// Builds the skeleton: optional top space, the vertical group stored in VerticalGroup that
		// notice rows attach to, then a separate group holding the paging slot so it stays below
		// the rows.
		LayoutScrollView.ShowPositionToStartPosition();
		if(LayoutScrollView!=null)
		{
			LayoutScrollView.BeginLayoutScroll(eRsLayoutDir.Vertical, true);
			if(LayoutScrollView.MainTopSpace>0)
				LayoutScrollView.AddSpace(1, LayoutScrollView.MainTopSpace);
			VerticalGroup = LayoutScrollView.BeginVertical("TimelineActivity_Slot_BeginVertical", eRsLayoutAlign.Center);
			if (LayoutScrollView.MainBottomSpace > 0)
				LayoutScrollView.AddSpace(1, LayoutScrollView.MainBottomSpace);
			LayoutScrollView.EndVertical();
			LayoutScrollView.BeginVertical("Timeline_BeginVertical PageMoreSlot", eRsLayoutAlign.Center);
			LayoutScrollView.BeginHorizontal(string.Format("TimelineActivity_PageMoreSlot_BeginHorizontal. "));
            RsUILayoutItem.DrawData drawItemData = new RsUILayoutPagingSlot.SlotData();
            System.Type itemType = GetPrefabType(drawItemData);
            if (itemType == null)
                return;
			LayoutScrollView.AddItem(itemType, drawItemData);
			LayoutScrollView.EndHorizontal();
			LayoutScrollView.EndVertical();
			LayoutScrollView.EndLayoutScroll();
			LayoutScrollView.RefreshScrollView(true);
		}
		LayoutScrollView.ApplyStartPosition();
    }

	public void AddLayoutItem(List<PlayerNotice> Notices)
	{
		if (Notices == null || Notices.Count == 0)
            return;
		// Paging is off while rows attach so renders caused by the refresh don't request pages;
		// the earlier value is restored at the end.
		bool tmpPaging = bPaging;
		bPaging = false;
		List<RsUILayoutItem.DrawData> ItemDatas = new List<RsUILayoutItem.DrawData>();
		for (int i = 0; i < Notices.Count; i++)
		{
			PlayerNotice notice = Notices[i];
			//로비에 보여줘야 할 시스템 타입을 판단
			if (notice.noticeGroup != PlayerNotice.NoticeGroup.TIMELINE)
				continue;
			ItemDatas.Add(new RsUILayoutTimelinePlayerNoticeSlot.SlotData(notice));
		}

		for (int i = 0; i < ItemDatas.Count; i++)
		{
			// Each notice gets its own horizontal row, with optional left and right margins around
			// the slot.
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
		bPaging = tmpPaging;
	}

	System.Type GetPrefabType(RsUILayoutItem.DrawData drawData)
	{
		if (drawData != null)
		{
			RsUILayoutTimelinePlayerNoticeSlot.SlotData playerNoticeData = drawData as RsUILayoutTimelinePlayerNoticeSlot.SlotData;
			if (playerNoticeData != null)
				return typeof(RsUILayoutTimelinePlayerNoticeSlot);

            RsUILayoutPagingSlot.SlotData pagingData = drawData as RsUILayoutPagingSlot.SlotData;
            if (pagingData != null)
                return typeof(RsUILayoutPagingSlot);
		}
		return null;
	}
	//시간순으로 정렬(최신순)
	private List<PlayerNotice> SortPlayerNotice(List<PlayerNotice> PlayerNotices)
	{
		// Newest first: modTime values 100, 300 and 200 sort to 300, 200, 100; equal times compare
		// as 0.
		PlayerNotices.Sort((left, right) =>
		{
			if (left.modTime == right.modTime)
				return 0;
			if (left.modTime < right.modTime)
				return 1;
			return -1;
		});
		return PlayerNotices;
	}
}
