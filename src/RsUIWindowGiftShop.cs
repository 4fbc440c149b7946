/*
 * Lists the purchasable gift items in a scroll layout. Showing the window queues a
 * billing-initialisation retry for present purchases and clears the visit gift tag.
 * UpdateLayoutScroll rebuilds the list from the present-shop table, keeping only visible entries
 * of the billing manager's present sale group, sorted by SortIndex, and only those on tab 401.
 */
using System.Collections.Generic;

public class RsUIWindowGiftShop : RsUIWindow
{
	public RsUILayoutScrollView	m_SlotLayout;

	List<RsUILayoutItem>		m_ItemDatas = new List<RsUILayoutItem>();
	List<ZenteDex.GameData.DBC_PresentShopInfo>		m_dbcPresentShoplist = new List<ZenteDex.GameData.DBC_PresentShopInfo>();

	public UIRect	ClippingRect;

	public RsUIWindowGiftShop()
	{
	}

	protected override void OnShowAfter()
	{
		base.OnShowAfter();

		RsTask.Get.AddTaskAtNext(new RsTask_BillingInitRetry(eBillingPurhcaseType.Present));
		ZenteDex.GameContext.CDVisitInfo.Get.IsGiftTag = false;
	}

	protected override void OnHideAfter()
	{
		base.OnHideAfter();

		m_ItemDatas.Clear();

		if (m_SlotLayout != null)
		{
			m_SlotLayout.ClearLayout();
		}
	}

	public void UpdateLayoutScroll()
	{
		if (m_SlotLayout == null)
		{
			return;
		}

		m_dbcPresentShoplist.Clear();

		var presentShoplist = ZenteDex.GameData.DBC_PresentShopInfo.GetAll();
		for (int i = 0; i < presentShoplist.Count; i++)
		{
			var data = presentShoplist[i];

			if(!RsUtil.IsDBCShow(data.IsShow, data.IsTestData) )
				continue;

			if(RsBillingMgr.Get.PRESENT_SALE_GROUP != data.SaleGroup)
				continue;

			// Entries with price type 98 are listed only when the billing manager has price data
			// for their item; all other price types are listed directly.
			if (data.BuyPriceType == 98)
			{
				if (RsBillingMgr.Get.GetBillingPriceData(data.PresentItemId) != null)
				{
					m_dbcPresentShoplist.Add(data);
				}
			}
			else
			{
				m_dbcPresentShoplist.Add(data);			
			}
		}

		// Ascending SortIndex; List.Sort is not stable, so entries with equal SortIndex may come
		// out in any order.
		m_dbcPresentShoplist.Sort((left, right) => 
		{
			if(left.SortIndex == right.SortIndex)
				return 0;

			if(left.SortIndex > right.SortIndex)
				return 1;
			
			return -1;
		});

		List<RsUILayoutItem.DrawData> itemDatas;
		itemDatas = new List<RsUILayoutItem.DrawData>();

		int gift_tab_id = 401;
		for (int i = 0; i < m_dbcPresentShoplist.Count; ++i)
		{
			if( m_dbcPresentShoplist[i].TabId != gift_tab_id )
				continue;

			RsUILayoutGiftShopSlot.GiftShopSlotData giftShopSlotData
				= new RsUILayoutGiftShopSlot.GiftShopSlotData(m_dbcPresentShoplist[i]
																, ClippingRect);

			itemDatas.Add(giftShopSlotData);
		}

		// The items returned by the layout replace the list rather than being appended to it.
		m_ItemDatas = m_SlotLayout.AutoSettingLayout(false, itemDatas.Count, itemDatas);  
	}

	public void OnButton_ShowTermsWebPage()
	{
		RsPlatformMgr.Get.ShowTermsWebPage();
	}
}
