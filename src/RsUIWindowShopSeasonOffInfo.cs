/*
 * Shows a season-off sale set: a banner, a list of discounted item slots and a running purchase
 * total, and buys the selected items for cash. ShowSeasonOffInfo resets the selection and fills
 * the layout; slot toggles and the select-all toggle then add set-item indices to
 * SelectItemIdxList and update the totals in the CDShopSeasonOffInfo context. The buy button
 * checks the cash price, asks for confirmation and sends the list of indices.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenteDex.GameContext;
using ZenteDex.GameData;


[ContextLink(typeof(CDShopSeasonOffInfo))]
public class RsUIWindowShopSeasonOffInfo : RsUIWindow
{
	public RsUILayoutScrollView ShopSeasonOffItemLayout = null;
	public UISprite m_IconSprite = null;
	public UIToggle m_SelectAllToggle = null;

	private List<RsUILayoutItem> LayoutItemDatas = new List<RsUILayoutItem>();

	private int SeasonSetId		= 0;
	private int SaleRate		= 0;
	private bool IsSelectAll	= false;
	/// <summary>
	/// SetItemIndex values of the selected slots, sent as-is in the buy request.
	/// </summary>
	private List<int> SelectItemIdxList = new List<int>();

	public RsUIWindowShopSeasonOffInfo() : base()
	{
	}

	protected override void OnShowAfter()
	{
		base.OnShowAfter();
	}

	protected override void OnHideAfter()
	{
		base.OnHideAfter();
		// Selection and layout are kept while the Shop_Main mode is still active.
		if( RsUtil.IsExistModeNow( eRsUIMode.Shop_Main ) == false )
		{
			if( LayoutItemDatas != null )
				LayoutItemDatas.Clear();

			if( ShopSeasonOffItemLayout != null )
			{
				ShopSeasonOffItemLayout.ClearLayout();
			}

			if ( SelectItemIdxList != null )
				SelectItemIdxList.Clear();
		}
	}

	public void ShowSeasonOffInfo( SeasonOffShopInfo SeasonShopSetInfo )
	{
		if ( SeasonShopSetInfo == null ) 
			return;

		if ( null == SelectItemIdxList )
		{
			SelectItemIdxList = new List<int>();
		}

		SeasonSetId = SeasonShopSetInfo.SeasonSetId;
		SaleRate = SeasonShopSetInfo.SaleRate;
		IsSelectAll = false;

		SelectItemIdxList.Clear();

		if( m_SelectAllToggle != null )
		{
			m_SelectAllToggle.value = IsSelectAll;
		}

		string BannerResName = SeasonShopSetInfo.BannerResName;

		// Avatar and furniture sets look the banner name up in the season shop atlas, passing
		// dummyBanner to the lookup; other set types use the raw name.
		switch( SeasonShopSetInfo.SetItemType )
		{
		case ZenteDex.GameData.Type_SetItemType.AVATAR:
			BannerResName = RsUIAtlasManager.Get.GetSpriteName( ZenteDex.GameData.Type_AtlasType.SEASONSHOP, BannerResName, "dummyBanner" );
			break;
		case ZenteDex.GameData.Type_SetItemType.FUNITURE:
			BannerResName = RsUIAtlasManager.Get.GetSpriteName( ZenteDex.GameData.Type_AtlasType.SEASONSHOP, BannerResName, "dummyBanner" );
			break;
		}

		RsUtil.SetSpriteName( m_IconSprite, BannerResName, false);

		if (ShopSeasonOffItemLayout != null)
		{
			ShopSeasonOffItemLayout.ClearLayout();

			List<DBC_SeasonShopSetItem> SeasonShopItemSet = RsNetGameData.Get.GetSeasonShopItemById( SeasonSetId );
			if( SeasonShopItemSet != null )
			{
				List<RsUILayoutItem.DrawData> Datas = new List<RsUILayoutItem.DrawData>();
				
				for (int i = 0; SeasonShopItemSet.Count > i; ++i)
				{
					DBC_SeasonShopSetItem SeasonShopSetItem = SeasonShopItemSet[i];			
					Datas.Add(new RsUILayoutShopSeasonOffItemSlot.ItemSlotData( SeasonShopSetItem, SaleRate ));						
				}

				LayoutItemDatas = ShopSeasonOffItemLayout.AutoSettingLayout( false, Datas.Count, Datas ) ;
			}
		}

		CDShopSeasonOffInfo.Get.SetSeasonOffInfo( SeasonShopSetInfo.Name, SeasonShopSetInfo.Desc, SaleRate );
		// Totals start at zero because no slot is selected yet.
		CDShopSeasonOffInfo.Get.InitSeasonOffBuyInfo(0, 0, 0);
		SetContext( CDShopSeasonOffInfo.Get );
		EventExecuteUpdateInfo();

		this.ShowWindow();
	}

	public void OnToggleSeasonOffItem( bool IsAdd, int SetItemIndex, int OrignPrice, int CurrentPrice )
	{
		if (IsAdd)
			SelectItemIdxList.Add(SetItemIndex);
		else
			SelectItemIdxList.Remove(SetItemIndex);

		CDShopSeasonOffInfo.Get.UpdateSeasonOffBuyInfo( IsAdd, OrignPrice, CurrentPrice );	
		CheckChangeToggleSelectAll();
		EventExecuteUpdateInfo();
	}

	// 전체 선택 여부 체크
	public void CheckChangeToggleSelectAll()
	{
		// When select-all is off, the flag starts true and turns false at the first unchecked
		// slot, so select-all turns on only once every slot is checked (also with no slots). When
		// select-all is on, the flag starts false and any unchecked slot turns select-all off.
		bool IsToggleAllCheck = !IsSelectAll;			
		for (int i = 0; i < LayoutItemDatas.Count; i++)
		{
			RsUILayoutItem layoutItem = LayoutItemDatas[i];
			
			RsUILayoutShopSeasonOffItemSlot.ItemSlotData itemSlot = layoutItem.mDrawData as RsUILayoutShopSeasonOffItemSlot.ItemSlotData;
			if (itemSlot != null)
			{
				if (IsSelectAll && !itemSlot.IsToggle)
				{
					IsToggleAllCheck = true;
					break;
				}
				else if (!IsSelectAll && !itemSlot.IsToggle)
				{
					IsToggleAllCheck = false;
					break;
				}
			}
		}

		if ( IsToggleAllCheck ) 
		{
			IsSelectAll = !IsSelectAll;

			if( m_SelectAllToggle != null )
			{
				m_SelectAllToggle.value = IsSelectAll;
			}
		}
	}

	// 전부 선택하기로
	public void OnToggleSelectAll()
	{
		RsUIMode.WindowShop.IsActiveTab(1);
		IsSelectAll = !IsSelectAll;

		int SumOrginPrice		= 0;
		int SumCurrentPrice		= 0;

		// Totals are rebuilt from scratch: two slots priced 100 and 200, selling for 80 and 160,
		// give InitSeasonOffBuyInfo(2, 300, 240).
		SelectItemIdxList.Clear();
	
		for (int i = 0; i < LayoutItemDatas.Count; i++)
		{
			RsUILayoutItem layoutItem = LayoutItemDatas[i];

			RsUILayoutShopSeasonOffItemSlot.ItemSlotData itemSlot = layoutItem.mDrawData as RsUILayoutShopSeasonOffItemSlot.ItemSlotData;

			if (itemSlot != null)
			{
				itemSlot.IsToggle = IsSelectAll;
				if (IsSelectAll)
				{
					SumOrginPrice		+= itemSlot.ItemData.BuyPriceValue;
					SumCurrentPrice		+= itemSlot.CurrentPrice;
					SelectItemIdxList.Add(itemSlot.SeasonShopSetItem.SetItemIndex);
				}

				RsUILayoutShopSeasonOffItemSlot itemLayout = layoutItem.GetDrawItem<RsUILayoutShopSeasonOffItemSlot>();

				if (itemLayout != null)
				{
					itemLayout.OnToggleSelectAll(IsSelectAll);
				}
			}
		}

		if( IsSelectAll == true )
		{
			CDShopSeasonOffInfo.Get.InitSeasonOffBuyInfo( SelectItemIdxList.Count, SumOrginPrice, SumCurrentPrice );
		}
		else
		{
			CDShopSeasonOffInfo.Get.InitSeasonOffBuyInfo(0, 0, 0);
		}
	}

	public void OnButton_BuySelectItems()
	{
		if( SelectItemIdxList.Count <= 0 )
		{
			RsString.MsgBox( Ref_MessageBox.SeasonShop_CheckBox_Failed );
			return;
		}

		// Price type row 1 supplies only the currency name shown in the confirm message.
		DBC_PriceType SelPriceType = DBC_PriceType.GetData( 1 );
		if( SelPriceType == null ) return;
		
		if( RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice( Ref_PriceType.CASH, CDShopSeasonOffInfo.Get.CurrentPrice ))
		{
			RsString.MsgBox( Ref_MessageBox.Cash_Pay_Ask, _BuySelectItems, CDShopSeasonOffInfo.Get.CurrentPrice, SelPriceType.Name );
		}
		else
		{
			// Keeps the shop tab when the not-enough-cash message leads elsewhere.
			RsUIMode.WindowShop.IsKeepTab = true;
			RsUtil.ShowNotEnoughValueMsgBox( Ref_PriceType.CASH );
		}
	}

	void _BuySelectItems( RsUIMessageBox msgBox, Type_MessageBoxResult result )
	{
		if (result == ZenteDex.GameData.Type_MessageBoxResult.ResultYes)
		{
			RsTask.Get.Request( RsRequest._BuySeasonShopItems( SelectItemIdxList, CDShopSeasonOffInfo.Get.CurrentPrice) );	
		}
	}

	public void MsgBuySelectItem()
	{
		string ItemName = string.Empty;

		// One selected item names that item; any other count names the whole set.
		if(SelectItemIdxList.Count == 1)
		{
			DBC_SeasonShopSetItem ShopSetItem = DBC_SeasonShopSetItem.GetData( SelectItemIdxList[0] );
			if (ShopSetItem != null)
			{
				DBC_ItemData BuyItemData = DBC_ItemData.GetData( ShopSetItem.ItemId );
				if ( BuyItemData != null)
				{
					ItemName = BuyItemData.Name;
				}
			}
		}
		else
		{
			DBC_SeasonShopSetInfo ShopSetInfo = DBC_SeasonShopSetInfo.GetData( SeasonSetId );
			if (ShopSetInfo != null)
			{	
				ItemName = ShopSetInfo.Name;
			}
		}

		RsString.MsgBox( Ref_MessageBox.Shop_Buy_Inven_Success, null, ItemName );
	}
}
