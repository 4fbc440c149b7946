/*
 * Shows the player's gift-sending history as a paged vertical list. Opening the window rebuilds an
 * empty scroll layout and requests the first page at offset 0. Each response passed to
 * AddHistoryData appends one row per history entry through UpdateLayoutScroll and turns paging on.
 * When a history row raises a refresh event while paging is on, OnLayoutEvent advances offset by
 * limit and requests the next page. It clears bPaging first, so only one page is awaited at a
 * time. An empty response stops paging and, if no row was ever shown, marks the gift-history
 * context empty with a platform-specific message.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ContextLink(typeof(ZenteDex.GameContext.CDGiftHistory))]
public class RsUIWindowGiftHistory : RsUIWindow
{
	public RsUILayoutScrollView	LayoutScrollView;

	/// <summary>
	/// Layout items created for history rows; a count of zero in AddHistoryData means no page has
	/// produced a row during this showing.
	/// </summary>
	List<RsUILayoutItem>		m_ItemDatas = new List<RsUILayoutItem>();

	RsUILayoutGroup				VerticalGroup;

	/// <summary>
	/// Page size and running start index sent with each history request; with limit 20 the requests
	/// go out at offsets 0, 20, 40 and so on.
	/// </summary>
	public int					limit = 20;
	public int					offset = 0;

	/// <summary>
	/// True only between a non-empty page arriving and the next page being requested; OnLayoutEvent
	/// requests nothing while it is false.
	/// </summary>
	bool						bPaging;

	public UIRect				ClippingRect;

	public RsUIWindowGiftHistory()
	{
	}

	protected override void OnShowBefore()
	{
		base.OnShowBefore();

		SetContext(ZenteDex.GameContext.CDGiftHistory.Get);

		// The handler is detached here and re-attached only at the end of UpdateLayoutScroll, so
		// no page request can fire before the first page has been laid out.
		LayoutScrollView.onLayoutEvent = null;

		InitLayoutScroll();

		this.offset = 0;


		// The first page always starts from offset 0, whatever offset an earlier showing had
		// reached.
		RsTask.Get.Request(RsRequest._GetPresentHistoryReq(this.offset, limit));
	}

	protected override void OnShowAfter()
	{
		base.OnShowAfter();
	}

	protected override void OnHideAfter()
	{
		base.OnHideAfter();

		// Clearing the rows makes the next showing treat its first page as the first ever, which
		// the empty check in AddHistoryData relies on.
		m_ItemDatas.Clear();

		if (LayoutScrollView != null)
		{
			LayoutScrollView.ClearLayout();
		}
	}

	public void OnLayoutEvent(eRsLayoutEvent layoutEvent
							, RsUILayoutItem item
							, RsUILayoutDrawItem drawItem)
	{
		// Only refresh events of history rows can trigger paging; the paging slot carries
		// RsUILayoutPagingSlot data, not GiftHistorySlotData, so it returns below.
		if (layoutEvent != eRsLayoutEvent.OnRefresh)
		{
			return;
		}

		RsUILayoutGiftHistorySlot.GiftHistorySlotData giftPlayerSlotData;
		giftPlayerSlotData = item.GetDrawData<RsUILayoutGiftHistorySlot.GiftHistorySlotData>();
		if (giftPlayerSlotData == null)
		{
			return;
		}

		if (bPaging)
		{
			// Example: after the first page arrives, offset 0 becomes 20 with limit 20, and
			// clearing bPaging keeps later row refreshes from requesting again until
			// AddHistoryData sets it.
			this.offset = this.offset + this.limit;
			bPaging = false;

			RsTask.Get.Request(RsRequest._GetPresentHistoryReq(this.offset, this.limit), true);
		}
	}

	/// <summary>
	/// Builds the skeleton once per showing: top space, the VerticalGroup that later receives
	/// history rows, bottom space, then a separate section holding one paging slot item placed
	/// after the rows' group.
	/// </summary>
	void InitLayoutScroll()
	{
		LayoutScrollView.ShowPositionToStartPosition();

		if (LayoutScrollView != null)
		{
			LayoutScrollView.BeginLayoutScroll(eRsLayoutDir.Vertical
											, true
											, null);

			if (LayoutScrollView.MainTopSpace > 0)
			{
				LayoutScrollView.AddSpace(eRsLayoutDir.Vertical, LayoutScrollView.MainTopSpace);
			}

			VerticalGroup = LayoutScrollView.BeginVertical("RsUIWindowGiftHistory_Slot_BeginVertical");

			if (LayoutScrollView.MainBottomSpace > 0)
			{
				LayoutScrollView.AddSpace(eRsLayoutDir.Vertical, LayoutScrollView.MainBottomSpace);
			}

			LayoutScrollView.EndVertical();

			LayoutScrollView.BeginVertical("RsUIWindowGiftHistory_BeginVertical PageMoreSlot");
			LayoutScrollView.BeginHorizontal(string.Format("RsUIWindowGiftHistory_PageMoreSlot_BeginHorizontal. "));

			RsUILayoutPagingSlot.SlotData	pagingSlotData;
			pagingSlotData = new RsUILayoutPagingSlot.SlotData();

			Type type_prefab;
			type_prefab = GetPrefabType(pagingSlotData);
			if (type_prefab == null)
			{
				return;
			}

			LayoutScrollView.AddItem(type_prefab, pagingSlotData);

			LayoutScrollView.EndHorizontal();
			LayoutScrollView.EndVertical();

			LayoutScrollView.EndLayoutScroll();

			LayoutScrollView.RefreshScrollView();
		}

		LayoutScrollView.ApplyStartPosition();
	}

	/// <summary>
	/// Maps draw data to the slot prefab type that renders it; any other data type, or null, yields
	/// null.
	/// </summary>
	private Type GetPrefabType(RsUILayoutItem.DrawData drawData)
	{
		if (drawData != null)
		{
			RsUILayoutGiftHistorySlot.GiftHistorySlotData giftPlayerSlotData = drawData as RsUILayoutGiftHistorySlot.GiftHistorySlotData;
			if (giftPlayerSlotData != null)
			{
				return typeof(RsUILayoutGiftHistorySlot);
			}
			RsUILayoutPagingSlot.SlotData pagingSlotData = drawData as RsUILayoutPagingSlot.SlotData;
			if (pagingSlotData != null)
			{
				return typeof(RsUILayoutPagingSlot);
			}
		}

		return null;
	}

	public void AddHistoryData(ZenteDex.Network.GetPresentHistoryRes data)
	{
		if (!IsShowWindow)
		{
			this.ShowWindow();
		}

		// A missing or empty page ends paging; the context is marked empty only when no earlier
		// page produced rows.
		if (data.histories == null || data.histories.Count == 0)
		{
			bPaging = false;//더이상 나올거 없음.

			if (m_ItemDatas.Count == 0)
			{
				ZenteDex.GameContext.CDGiftHistory.Get.IsGiftHistoryEmpty = true;

				// iPhone builds get a separate empty-gift message string.
				if (Application.platform == RuntimePlatform.IPhonePlayer)
					ZenteDex.GameContext.CDGiftHistory.Get.EmptyMessage = RsString.Get(ZenteDex.GameData.Ref_UIString.Dsc_Gift_none_message_IOS);
				else
					ZenteDex.GameContext.CDGiftHistory.Get.EmptyMessage = RsString.Get(ZenteDex.GameData.Ref_UIString.Dsc_Gift_none_message);
				
			}
			return;
		}
		else
		{
			bPaging = true;
			ZenteDex.GameContext.CDGiftHistory.Get.IsGiftHistoryEmpty = false;
			UpdateLayoutScroll(data);
		}
	}

	/// <summary>
	/// Turns one response into rows, attaching each into VerticalGroup inside its own horizontal
	/// group padded by the optional left and right spaces, and keeps the created items in
	/// m_ItemDatas.
	/// </summary>
	public void UpdateLayoutScroll(ZenteDex.Network.GetPresentHistoryRes data)
	{
		// The handler stays off while rows are attached and the view refreshed, so those refreshes
		// cannot start another page request.
		LayoutScrollView.onLayoutEvent = null;

		List<RsUILayoutItem.DrawData> itemDatas;
		itemDatas = new List<RsUILayoutItem.DrawData>();

		for (int i = 0; i < data.histories.Count; ++i)
		{
			ZenteDex.Network.UserBriefProfile profile = null;

			// If the id is absent, TryGetValue leaves profile null and the slot is built with that
			// null.
			data.receiverProfileInfo.TryGetValue(data.histories[i].receiverId, out profile); //현재 방식에서는 무저건 찾아올거임, 누구에게 선물했는지. 만약 탈퇴회원이었다면, 비어있는 값으로 옴.

			RsUILayoutGiftHistorySlot.GiftHistorySlotData giftPlayerSlotData
			= new RsUILayoutGiftHistorySlot.GiftHistorySlotData(data.histories[i]
																, profile
																, ClippingRect);

			itemDatas.Add(giftPlayerSlotData);
		}

		//----
		//make layoutSlot

		for (int i = 0; i < itemDatas.Count; ++i)
		{
			RsUILayoutItem.DrawData drawData;

			//-------------------------------
			//디자인에 따라 그룹을 줄수도 있다.
			RsUILayoutGroup itemGroup;

			itemGroup = LayoutScrollView.AttachHorizontal(VerticalGroup, "RsUIWindowGiftHistory VerticalGroup_BeginHorizontal.");

			if (LayoutScrollView.MainLeftSpace > 0)
			{
				LayoutScrollView.AttachSpace(itemGroup, LayoutScrollView.MainLeftSpace, eRsLayoutDir.Horizontal);
			}

			drawData = itemDatas[i];

			Type type_prefab = GetPrefabType(drawData);
			if (type_prefab == null)
			{
				return;
			}

			var item = LayoutScrollView.AttachItem(itemGroup
								, type_prefab
								, drawData);

			if (item != null)
			{
				m_ItemDatas.Add(item);
			}

			if (LayoutScrollView.MainRightSpace > 0)
			{
				LayoutScrollView.AttachSpace(itemGroup, LayoutScrollView.MainRightSpace, eRsLayoutDir.Horizontal);
			}

		}

		LayoutScrollView.RefreshScrollView();

		// Re-attaching after the refresh lets later refreshes of rows trigger the next page.
		LayoutScrollView.onLayoutEvent = new RsUILayout.LayoutEventFunc(OnLayoutEvent);
	}
}
