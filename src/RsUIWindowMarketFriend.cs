/*
 * Builds the slot list of a visited friend's market each time the window is about to show. It adds
 * one slot for each of the friend's sales, then one empty slot for each free slot the friend's
 * data reports, and lays them out in the scroll view. Hiding the window clears the scroll view.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.GameContext;
using ZenteDex.Network;

/// <summary>
/// Market stall of a visited friend (Market_Friend): the friend's sales, then the empty slots of
/// the friend's market.
/// </summary>
public class RsUIWindowMarketFriend : RsUIWindow
{
	public RsUILayoutScrollView m_MarketScrollView;

	private List<RsUILayoutMarketFriendSlot.MarketSlotData> m_SlotDatas = new List<RsUILayoutMarketFriendSlot.MarketSlotData>();

	protected override void OnShowBefore()
	{
		base.OnShowBefore();

		SetMarketFriendList();
	}

	protected override void OnHideAfter()
	{
		base.OnHideAfter();

		if (m_MarketScrollView != null)
			m_MarketScrollView.ClearLayout(false);
	}

	public void SetMarketFriendList()
	{
		m_SlotDatas.Clear();

		CDFriendHome friendData = RsGlobalUserMgr.Get.FriendData;
		// With no friend data the list stays empty but is still laid out.
		if (friendData != null)
		{
			if (friendData.ValrinorFriendSales != null)
			{
				for (int i = 0; i < friendData.ValrinorFriendSales.Count; i++)
				{
					m_SlotDatas.Add(new RsUILayoutMarketFriendSlot.MarketSlotData(friendData.ValrinorFriendSales[i]));
				}
			}

			int emptyCount = friendData.GetEmptyMyMarketSlot();
			for (int i = 0; i < emptyCount; i++)
			{
				m_SlotDatas.Add(new RsUILayoutMarketFriendSlot.MarketSlotData(eMarketSlotState.None));
			}
		}

		if (m_MarketScrollView != null)
			m_MarketScrollView.AutoSettingLayout(true, m_SlotDatas.Count, m_SlotDatas);
	}

	public void OnButton_Close()
	{
		RsUIMode.End(eRsUIMode.Market_Friend, RsUIMode.eOption.useWindowTask);
	}
}
