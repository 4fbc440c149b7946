/*
 * Window listing rooms under two tabs: Buy, built from shop goods, and Manage, built from the
 * user's own rooms of field type Room. OnAwakeUI picks the starting tab, OnShowAfter subscribes to
 * drag events and builds the current tab, and OnHideAfter clears the layouts and unsubscribes.
 * m_items holds the layout items of whichever tab was built last. The refresh and tween helpers
 * walk that list and act only on items of the current tab's slot type. A static set of new-tag
 * keys is shared by all instances and is emptied after a Manage display, on the next tab change or
 * hide.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ZenteDex.GameContext;
using ZenteDex.GameData;

//============================================================
// 룸 리스트 (RsUIWindowRoomList)
//============================================================
public class RsUIWindowRoomList : RsUIWindow
{
	/// <summary>
	/// Static, so the value chosen with the location toggle is shared by every instance. The slots
	/// are refreshed after it changes.
	/// </summary>
	public static bool ON_LocationView = true;

	public GameObject BuyRoomRoot;
	public GameObject HavRoomRoot;
	public GameObject HavRoomNone;
	public GameObject NewTagRootOff;
	public GameObject NewTagRootOn;
	public RsUILayoutScrollView BuyRoomLayout;
	public RsUILayoutScrollView HavRoomLayout;
	public RsUISwipeToggle ToggleViewLocation;

	private eRoomListTabType m_CurrentTabType;
	private RsUIToggledObjects[] m_toggles;
	private List<RsUILayoutItem> m_items = new List<RsUILayoutItem>();
	/// <summary>
	/// Set when the Manage tab is built while new tags exist. The next tab build or hide then
	/// empties the tag set, so tags stay visible for one Manage display.
	/// </summary>
	private bool m_bClearNewTags = false;
	/// <summary>
	/// Static, so AddNewTag and HasNewTag work without a window instance.
	/// </summary>
	private static HashSet<int> m_NewTagList = new HashSet<int>();
	private int FocusIndicatorId;
	private eRsIndicatorOption FocusIndicatorOption;

	public RsUIWindowRoomList()
	{

	}

	public static bool HasNewTag(int uniqueKey)
	{
		return m_NewTagList.Contains(uniqueKey);
	}

	/// <summary>
	/// A key already present leaves the set unchanged. Adding a key does not refresh the tag roots;
	/// that happens only when UpdateTagInfo runs.
	/// </summary>
	public static void AddNewTag(int uniqueKey)
	{
		if (m_NewTagList.Contains(uniqueKey) == false)
			m_NewTagList.Add(uniqueKey);
	}

	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();

		// Collected once here; SetToggleButtons and the start-tab setup below both depend on this
		// array.
		m_toggles = GetComponentsInChildren<RsUIToggledObjects>();

		UpdateTagInfo();

		// Starts on Manage when the user already owns a room, and on Buy otherwise.
		m_CurrentTabType = RsGlobalUserMgr.Get.MyData.Home.HasRoom() ? eRoomListTabType.Manage : eRoomListTabType.Buy;

		foreach (RsUIToggledObjects toggle in m_toggles)
		{
			RsUIRoomListTabHandler handler = toggle.GetComponent<RsUIRoomListTabHandler>();
			if (null != handler)
			{
				UIToggle toggler = toggle.GetComponent<UIToggle>();
				// Only toggles that carry a tab handler are touched, and the one matching the
				// start tab begins active.
				toggler.startsActive = (m_CurrentTabType == handler.m_TabType);
			}
		}
	}

	protected override void OnShowAfter()
	{
		base.OnShowAfter();

		if (null != BuyRoomLayout)
		{
			// Subscribed on every show and removed in OnHideAfter, so handlers do not pile up
			// across repeated shows.
			BuyRoomLayout.onDragStarted += OnLayoutScrollView_DragStart;
			BuyRoomLayout.onDragFinished += OnLayoutScrollView_DragFinish;
		}

		if (null != HavRoomLayout)
		{
			HavRoomLayout.onDragStarted += OnLayoutScrollView_DragStart;
			HavRoomLayout.onDragFinished += OnLayoutScrollView_DragFinish;
		}

		UpdateLayoutScroll(m_CurrentTabType);
	}

	protected override void OnHideAfter()
	{
		base.OnHideAfter();
		m_items.Clear();

		if (null != BuyRoomLayout)
		{
			BuyRoomLayout.ClearLayout(false);
		}

		if (null != HavRoomLayout)
		{
			HavRoomLayout.ClearLayout(false);
		}

		// Emptying the tag set on hide completes a clear requested during the last Manage display.
		if (m_bClearNewTags == true)
		{
			m_bClearNewTags = false;
			m_NewTagList.Clear();
			UpdateTagInfo();
		}

		if (null != BuyRoomLayout)
		{
			BuyRoomLayout.onDragStarted -= OnLayoutScrollView_DragStart;
			BuyRoomLayout.onDragFinished -= OnLayoutScrollView_DragFinish;
		}

		if (null != HavRoomLayout)
		{
			HavRoomLayout.onDragStarted -= OnLayoutScrollView_DragStart;
			HavRoomLayout.onDragFinished -= OnLayoutScrollView_DragFinish;
		}
	}

	public void FocusIndicatorByLuckyBoxID(int LuckyBoxId, eRsIndicatorOption option)
	{
		FocusIndicatorId = LuckyBoxId;
		FocusIndicatorOption = option;
		return;
	}

	/// <summary>
	/// Does nothing unless Buy is the current tab. Items whose draw data is not buy slot data are
	/// skipped.
	/// </summary>
	public void RefreshBuyInfos()
	{
		if (m_items == null)
			return;

		if (m_CurrentTabType != eRoomListTabType.Buy)
			return;

		UpdateTagInfo();

		for (int i = 0; i < m_items.Count; ++i)
		{
			RsUILayoutItem item = m_items[i];
			RsUILayoutRoomBuy.ItemSlotData data = item.GetDrawData<RsUILayoutRoomBuy.ItemSlotData>();
			if (data != null)
			{
				RsUILayoutRoomBuy buy = item.GetDrawItem<RsUILayoutRoomBuy>();
				if (null != buy)
				{
					buy.RefreshBuyInfo();
				}
			}
		}
	}

	/// <summary>
	/// Counterpart of RefreshBuyInfos for the Manage tab. It does not touch the tag roots.
	/// </summary>
	public void RefreshHavInfos()
	{

		if (m_items == null)
			return;

		if (m_CurrentTabType != eRoomListTabType.Manage)
			return;

		for (int i = 0; i < m_items.Count; ++i)
		{
			RsUILayoutItem item = m_items[i];
			RsUILayoutRoomHav.ItemSlotData data = item.GetDrawData<RsUILayoutRoomHav.ItemSlotData>();
			if (data != null)
			{
				RsUILayoutRoomHav hav = item.GetDrawItem<RsUILayoutRoomHav>();
				if (null != hav)
				{
					hav.RefreshSlotInfo();
				}
			}
		}
	}

	/// <summary>
	/// The pending clear runs before the new tab is built, so tags from the previous Manage display
	/// are dropped first. The flag is set again only after Manage is built, so HasNewTag still
	/// answers true for remaining keys while this Manage display lasts.
	/// </summary>
	private void UpdateLayoutScroll(eRoomListTabType tabType)
	{
		RsUtil.SetActive(BuyRoomRoot, eRoomListTabType.Buy == tabType);
		RsUtil.SetActive(HavRoomRoot, eRoomListTabType.Manage == tabType);

		if (m_bClearNewTags == true)
		{
			m_bClearNewTags = false;
			m_NewTagList.Clear();
			UpdateTagInfo();
		}

		if (tabType == eRoomListTabType.Buy)
		{
			UpdateLayoutScroll_Buy();
		}
		else if (tabType == eRoomListTabType.Manage)
		{
			UpdateLayoutScroll_Hav();
			m_bClearNewTags = (0 < m_NewTagList.Count);
		}
	}

	private void UpdateLayoutScroll_Buy()
	{
		if (null == BuyRoomLayout)
			return;

		List<DBC_ShopGoods> shopDatas = RsNetGameData.Get.GetRoomShopGoodsData();

		List<RsUILayoutItem.DrawData> drawDatas = new List<RsUILayoutItem.DrawData>();
		for (int i = 0; i < shopDatas.Count; ++i)
		{
			DBC_ShopGoods data = shopDatas[i];

			// Only goods whose TabID equals 501 are listed.
			if (data.TabID != 501)
				continue;

			drawDatas.Add(new RsUILayoutRoomBuy.ItemSlotData(data));
		}

		// AutoSettingLayout's returned items replace m_items, and then the new items' tweens
		// restart.
		m_items = BuyRoomLayout.AutoSettingLayout(false, drawDatas.Count, drawDatas);
		ResetTweenerToBeginning();
	}

	private void UpdateLayoutScroll_Hav()
	{
		if (null == HavRoomLayout)
			return;


		List<CDRoomInfo> roomInfoDatas = new List<CDRoomInfo>();

		IDictionaryEnumerator myListEnum = RsGlobalUserMgr.Get.MyData.Home.RoomDic.GetEnumerator();

		while (myListEnum.MoveNext())
		{
			CDRoomInfo room = myListEnum.Value as CDRoomInfo;

			// Entries of other field types are skipped, so a home without a Room-type entry shows
			// the empty state.
			if (room.FieldType != Type_FieldType.Room)
				continue;

			roomInfoDatas.Add(room);
		}
		bool room_Enable = 0 < roomInfoDatas.Count;
		if (room_Enable == true)
		{
			List<RsUILayoutItem.DrawData> drawDatas = new List<RsUILayoutItem.DrawData>();
			// Sorts by FieldId, then by Field_UniqueKey. For example, (2,7), (1,9), (1,3) becomes
			// (1,3), (1,9), (2,7).
			roomInfoDatas.Sort(delegate(CDRoomInfo lhs, CDRoomInfo rhs)
			{
				int first = lhs.FieldData.FieldId.CompareTo(rhs.FieldData.FieldId);
				if (first != 0) return first;
				return lhs.Field_UniqueKey.CompareTo(rhs.Field_UniqueKey);
			});
			for (int i = 0; i < roomInfoDatas.Count; ++i)
			{
				CDRoomInfo data = roomInfoDatas[i];

				drawDatas.Add(new RsUILayoutRoomHav.ItemSlotData(data));
			}
			m_items = HavRoomLayout.AutoSettingLayout(false, drawDatas.Count, drawDatas);
			ResetTweenerToBeginning();
		}
		else
		{
			// With no rooms, both the item list and the layout are emptied, and the line below
			// shows HavRoomNone.
			m_items.Clear();
			HavRoomLayout.ClearLayout(false);
		}
		RsUtil.SetActive(HavRoomNone, !room_Enable);
	}

    /// <summary>
    /// Selecting the current tab again is ignored. Otherwise the toggles are switched, with
    /// instants passed through, and the tab's list is rebuilt.
    /// </summary>
    public void UpdateRequestSelectTabByType(eRoomListTabType tabType, bool instants = false)
	{
		if (m_CurrentTabType == tabType)
			return;

		m_CurrentTabType = tabType;
		SetToggleButtons(tabType, instants);
		UpdateLayoutScroll(tabType);
	}

	private void SetToggleButtons(eRoomListTabType tabType, bool instants = false)
	{
		foreach (RsUIToggledObjects toggle in m_toggles)
		{
			RsUIRoomListTabHandler handler = toggle.GetComponent<RsUIRoomListTabHandler>();
			if (null != handler)
			{
				toggle.SetActive(tabType == handler.m_TabType, instants);
			}
		}
	}

	public void UpdateTagInfo()
	{
		// Both roots follow the same condition: shown while the set is non-empty and hidden when
		// it is empty.
		RsUtil.SetActive(NewTagRootOn, (0 < m_NewTagList.Count));
		RsUtil.SetActive(NewTagRootOff, (0 < m_NewTagList.Count));
	}

	/// <summary>
	/// Both refresh methods are called, but each one acts only when its own tab is current.
	/// </summary>
	public void OnValueChange_LocationToggle()
	{
		if (null != ToggleViewLocation)
		{
			ON_LocationView = ToggleViewLocation.value;

			this.RefreshBuyInfos();
			this.RefreshHavInfos();
		}
	}

	/// <summary>
	/// Stopping the slot tweens while dragging and restarting them when the drag ends keeps them
	/// from running during the drag.
	/// </summary>
	private void OnLayoutScrollView_DragStart()
	{
		StopTweenerAll();
	}

	private void OnLayoutScrollView_DragFinish()
	{
		ResetTweenerToBeginning();
	}

	/// <summary>
	/// Treats m_items by the current tab's slot type. Items of the other type are skipped.
	/// </summary>
	private void StopTweenerAll()
	{
		if (m_items == null)
			return;

		for (int i = 0; i < m_items.Count; ++i)
		{
			RsUILayoutItem item = m_items[i];
			if (m_CurrentTabType == eRoomListTabType.Buy)
			{
				RsUILayoutRoomBuy.ItemSlotData data = item.GetDrawData<RsUILayoutRoomBuy.ItemSlotData>();
				if (data != null)
				{
					RsUILayoutRoomBuy buy = item.GetDrawItem<RsUILayoutRoomBuy>();
					if (null != buy)
					{
						buy.StopTweener();
					}
				}
			}
			else if (m_CurrentTabType == eRoomListTabType.Manage)
			{
				RsUILayoutRoomHav.ItemSlotData data = item.GetDrawData<RsUILayoutRoomHav.ItemSlotData>();
				if (data != null)
				{
					RsUILayoutRoomHav hav = item.GetDrawItem<RsUILayoutRoomHav>();
					if (null != hav)
					{
						hav.StopTweener();
					}
				}
			}
		}
	}

	private void ResetTweenerToBeginning()
	{
		if (m_items == null)
			return;

		for (int i = 0; i < m_items.Count; ++i)
		{
			RsUILayoutItem item = m_items[i];
			if (m_CurrentTabType == eRoomListTabType.Buy)
			{
				RsUILayoutRoomBuy.ItemSlotData data = item.GetDrawData<RsUILayoutRoomBuy.ItemSlotData>();
				if (data != null)
				{
					RsUILayoutRoomBuy buy = item.GetDrawItem<RsUILayoutRoomBuy>();
					if (null != buy)
					{
						buy.ResetTweenerToBeginning();
					}
				}
			}
			else if (m_CurrentTabType == eRoomListTabType.Manage)
			{
				RsUILayoutRoomHav.ItemSlotData data = item.GetDrawData<RsUILayoutRoomHav.ItemSlotData>();
				if (data != null)
				{
					RsUILayoutRoomHav hav = item.GetDrawItem<RsUILayoutRoomHav>();
					if (null != hav)
					{
						hav.ResetTweenerToBeginning();
					}
				}
			}
		}
	}
}
