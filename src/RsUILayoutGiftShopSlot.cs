/*
 * Shows one present-shop entry: the item icon, name, description, quantity, deco points, end date,
 * tag or sale badge, and price with its currency icon. OnSpawnedDrawItem passes the
 * DBC_PresentShopInfo and clipping rect from GiftShopSlotData to SetSlotInfo. SetSlotInfo adds
 * item data from DBC_ItemData and price data from DBC_PriceType and RsBillingMgr. The gift button
 * hands the entry to the gift-writing popup, and the item click opens item info only when
 * ShowDetailPopUp is set.
 */
using UnityEngine;
using System;

using ZenteDex.GameData;
using ZenteDex.Network;

// 선물 슬롯.
public class RsUILayoutGiftShopSlot : RsUILayoutDrawItem
{
	public RsUIShopSlotInfo	m_ShopSlotInfo			= null;
	public RsUIItemIcon		m_ItemIcon				= null;
	public UILabel			m_PresentItemName		= null;
	public UILabel			m_PresentItemValue		= null;
	public UILabel			m_PresentDesc			= null;
	public GameObject		m_Deco					= null;
	public UILabel			m_DecoPoint				= null;
	public GameObject		m_EndData				= null;
	public UILabel			m_EnddataLabel			= null;
	public UILabel			m_TagLabel				= null;
	public UISprite			m_TagBg					= null;
	/// <summary>
	/// Background colors applied to m_TagBg for the NEW, EVENT, HOT and PREMIUM tags.
	/// </summary>
	public Color			m_TagColorNew;
	public Color			m_TagColorEvent;
	public Color			m_TagColorHot;
	public Color			m_TagColorPremium;
	
	public GameObject        m_Sale                  = null;
	public UILabel           m_SaleLabel             = null;  
	                                    
	public UILabel			m_PriceLabel			= null;
	public UILabel			m_PriceSaleLabel		= null;
	public GameObject        m_PriceSale             = null;
	public UISprite			m_PriceIcon				= null;
	
	// 구매할 아이템의 구매 정보.
	public class GiftShopSlotData : RsUILayoutItem.DrawData
	{		
		public GiftShopSlotData( DBC_PresentShopInfo Data, UIRect ClippingRect )
		{
			m_PresentData = Data;
			mRect = ClippingRect;
		}
		
		DBC_PresentShopInfo	m_PresentData = null;
		public DBC_PresentShopInfo PresentData
		{
			get
			{
				return m_PresentData;
			}
		}

		UIRect				mRect;
		public UIRect	Rect
		{
			get	{	return mRect;	}
		}
	}

	// 선물하기 슬롯 슬롯의 데이터를 관리함.
	private void SetSlotInfo( DBC_PresentShopInfo Data, UIRect ClippingRect ) 
	{
		// If the item row is missing, the icon, name, description, quantity and deco fields keep
		// their old values, while the end date, tag and price are still updated.
		DBC_ItemData itemData = DBC_ItemData.GetData(Data.PresentItemId);
		if( itemData != null )
		{
			m_ItemIcon.SetItem( itemData.ItemId, ClippingRect );//ItemId는 변하지 않음
			RsUtil.SetLabelText(m_PresentItemName, Data.Name );
			RsUtil.SetLabelText(m_PresentDesc, Data.Desc );

			// The quantity shows only above 1. For example, 3 shows "3", while 1 or 0 hides the
			// label.
			if( Data.PresentItemValue > 1 )
			{
				RsUtil.SetActive( m_PresentItemValue, true );
				RsUtil.SetLabelText( m_PresentItemValue, Data.PresentItemValue.ToString() );
			}
			else
			{
				RsUtil.SetActive( m_PresentItemValue, false );
			}

			// UI상단에 표시할 데코량이 0 이 아니면,
			if( itemData.DecoPoint != 0 )
			{
				RsUtil.SetActive( m_Deco, true );
				RsUtil.SetLabelText( m_DecoPoint, itemData.DecoPoint.ToString() );
			}
			else
			{
				RsUtil.SetActive( m_Deco, false );
			}
		}

		// An empty EndDate hides the date. Otherwise the string is parsed with Convert.ToDateTime
		// and shown as the month, the Time_Month text, a space, the day and the Time_Day text.
		if( Data.EndDate.Length > 0 )
		{
			RsUtil.SetActive( m_EndData, true );	
			DateTime enddata = System.Convert.ToDateTime(Data.EndDate);
			RsUtil.SetLabelText( m_EnddataLabel, string.Format("{0}{1} {2}{3}"
			                                                   , enddata.Month
			                                                   , RsString.Get( Ref_GameString.Time_Month)
			                                                   , enddata.Day
			                                                   , RsString.Get( Ref_GameString.Time_Day)) );
		}
		else
		{
			RsUtil.SetActive( m_EndData, false );
		}

				
		// IconTag 0 hides both the tag and the sale badge. SALE shows the sale badge instead of
		// the tag label, so a SaleRate of 20 shows "20%".
		if( Data.IconTag != 0 )
		{
			RsUtil.SetActive( m_TagLabel, true );		
			RsUtil.SetActive( m_Sale, false );
			switch((Ref_IconTagType)Data.IconTag)
			{
			case Ref_IconTagType.NEW :			RsUtil.SetLabelText(m_TagLabel, "NEW");			m_TagBg.color = m_TagColorNew;		break;
			case Ref_IconTagType.EVENT :		RsUtil.SetLabelText(m_TagLabel, "EVENT");		m_TagBg.color = m_TagColorEvent;	break;
			case Ref_IconTagType.HOT :			RsUtil.SetLabelText(m_TagLabel, "HOT");			m_TagBg.color = m_TagColorHot;		break;						
			case Ref_IconTagType.PREMIUM :		RsUtil.SetLabelText(m_TagLabel, "PREMIUM");		m_TagBg.color = m_TagColorPremium;	break;
			case Ref_IconTagType.SALE :
				RsUtil.SetActive( m_TagLabel, false );	
				RsUtil.SetActive( m_Sale, true );
				RsUtil.SetLabelText( m_SaleLabel, string.Format("{0}%", Data.SaleRate.ToString()));
				break;
			}
		}
		else
		{
			RsUtil.SetActive( m_TagLabel, false );
			RsUtil.SetActive( m_Sale, false );
		}

		BillingPriceData billingdata = null;
		DBC_PriceType price = DBC_PriceType.GetData( Data.BuyPriceType );
		// Only price type 98 takes its icon from billing data. The sprite name is the price type's
		// SmallIcon with the currency code appended. Without billing data, the icon is not
		// changed.
		if(Data.BuyPriceType == 98)
		{
			string countrycode = string.Empty;
			billingdata = RsBillingMgr.Get.GetBillingPriceData(Data.PresentItemId);
			if(billingdata != null)
			{
				countrycode = price.SmallIcon + billingdata.currencyCode;
				RsUIAtlasManager.Get.SetSpriteInfo(m_PriceIcon, price.AtlasType, countrycode);
			}
		}
		else
		{
			RsUIAtlasManager.Get.SetSpriteInfo(m_PriceIcon, price.AtlasType, price.SmallIcon);
		}

		// KRW billing prices are shown as the store price with group separators, for example 3300
		// as "3,300", and no original price. All other cases show BuyPriceValue, with
		// OriginalValue shown as well when SaleRate is above 0.
		if(billingdata != null && "KRW" == billingdata.currencyCode.ToUpper())
		{
			RsUtil.SetActive( m_PriceSale, false );
			RsUtil.SetLabelText( m_PriceLabel, string.Format("{0:#,0}", billingdata.price) );
		}
		else
		{
			if( Data.SaleRate > 0 )
			{
				RsUtil.SetActive( m_PriceSale, true );
				RsUtil.SetLabelText( m_PriceSaleLabel, string.Format("{0:#,0}", Data.OriginalValue) );
			}
			else
			{
				RsUtil.SetActive( m_PriceSale, false );
			}
			RsUtil.SetLabelText( m_PriceLabel, string.Format("{0:#,0}", Data.BuyPriceValue) ); 
		}
	}
	
	public override eRsLayoutSpawnResult OnSpawnedDrawItem( RsUILayoutItem owner )
	{
		base.OnSpawnedDrawItem( owner );
		
		// 그려질 데이터가 존재하는가?
		if ( owner.mDrawData != null && owner.mDrawData.GetType() == typeof( GiftShopSlotData ) )
		{
			GiftShopSlotData	drawData	= ( owner.mDrawData as GiftShopSlotData );
			
			// Entries with no PresentData leave the slot as it was.
			if( drawData.PresentData != null )
			{
				SetSlotInfo( drawData.PresentData, drawData.Rect );
			}
		}
		
		return eRsLayoutSpawnResult.None;
	}
	
	public override void OnDespawnedDrawItem()
	{
		base.OnDespawnedDrawItem();
	}

	// 선물하기를 팝업창을 호출.
	public void OnDrawGiftClick()
	{
		if( OwnerDrawData != null && OwnerDrawData.GetType() == typeof( GiftShopSlotData ) )
		{
			GiftShopSlotData	drawData	= ( OwnerDrawData as GiftShopSlotData );
			
			if( drawData.PresentData != null )
			{
				// Hands the whole shop entry to the gift-writing popup.
				RsUIMode.WindowPopupGiftWrite.SetGiftItem(drawData.PresentData);
			}
		}
	}
	
	public void OnDrawItemClick()
	{
		if( OwnerDrawData != null && OwnerDrawData.GetType() == typeof( GiftShopSlotData ) )
		{
			GiftShopSlotData	drawData	= ( OwnerDrawData as GiftShopSlotData );
			
			if( drawData != null && drawData.PresentData.ShowDetailPopUp == true )
			{
                // The item info window is shown before its contents are set.
                RsUIWindow.ShowWindow(RsUIMode.WindowItemInfo);
				RsUIMode.WindowItemInfo.SetShowItemInfo( drawData.PresentData.PresentItemId, eItemState.None, false, false, 1, default(DateTime), 0, 0, false, true, true);
			}
		}
	}
}
