/*
 * Lists the inventory items that can be exchanged, filtered by tab, in a scroll layout. Each tab
 * handler gets UpdateSelectTabByType as its callback in OnAwakeUI, and that callback rebuilds the
 * list only when the tab actually changes. m_CurrentTabType is not reset on hide, so reopening the
 * window shows the last tab.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using System.Collections.Generic;
using UnityEngine;

public class RsUIWindowExchangeItemSelect : RsUIWindow
{
	public RsUISelectTabHandler[] TabHandlers;

	public RsUILayoutScrollView ExchangeItemLayout;

	/// <summary>
	/// Max is the filter used for any tab other than clothing or place items.
	/// </summary>
	private Ref_ItemType m_CurrentTabType = Ref_ItemType.Max;

	private List<RsUILayoutItem> m_items = new List<RsUILayoutItem>();

	public void ShowExchangeItemSelect()
	{
		RsUIWindow.ShowWindow(this);
	}

	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();
		if (TabHandlers != null)
		{
			for (int i = 0; i < TabHandlers.Length; i++)
			{
				if (null != TabHandlers[i])
				{
					TabHandlers[i].SetUpdateFunc(UpdateSelectTabByType);
				}
			}
		}
	}

	protected override void OnShowAfter()
	{
		base.OnShowAfter();
		UpdateLayoutScroll(m_CurrentTabType);
	}

	protected override void OnHideAfter()
	{
		base.OnHideAfter();
		m_items.Clear();
		if (ExchangeItemLayout != null)
		{
			ExchangeItemLayout.ClearLayout();
		}
	}

	public void UpdateLayoutScroll(Ref_ItemType tabType = Ref_ItemType.Max)
	{
		if (null == ExchangeItemLayout)
		{
			return;
		}
		// Only CLOTHITEM and PLACEITEM pass through as filters; any other value becomes Max.
		if (tabType != Ref_ItemType.CLOTHITEM && tabType != Ref_ItemType.PLACEITEM)
		{
			tabType = Ref_ItemType.Max;
		}
		// A null list from CDExchangeItem clears both the stored items and the layout.
		List<RsUILayoutItem.DrawData> list = CDExchangeItem.Get.CaculateInventoryExchangeItemList(tabType);
		if (list != null)
		{
			m_items = ExchangeItemLayout.AutoSettingLayout(false, list.Count, list);
		}
		else
		{
			m_items.Clear();
			ExchangeItemLayout.ClearLayout();
		}
	}

	public void UpdateSelectTabByType(Ref_ItemType ItemType)
	{
		if (m_CurrentTabType != ItemType)
		{
			m_CurrentTabType = ItemType;
			UpdateLayoutScroll(m_CurrentTabType);
		}
	}
}
