/*
 * Shows a sell popup for one item type where the player picks a quantity with a slider or plus and
 * minus buttons, with the count and price held in the CDPopupItemSell context. A
 * ShowItemSellWindow overload may register one of three sell callbacks before the shared overload
 * fills the slider and context and shows the window. OnButton_ItemSell runs the first registered
 * callback or, with none, sends the default sell request. OnHideBefore clears all callbacks so a
 * later show starts without one.
 */
using System;
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;

[ContextLink(typeof(CDPopupItemSell))]
public class RsUIWindowPopupItemSell : RsUIWindow
{
	public RsUIBaseItemSlotInfo m_BaseItemInfo;
	public RsObjectHandler m_ItemObjectHandler;
	public UISlider m_CountSlider;
	public UIWidget m_SliderWidget;
	public UISprite m_PriceTypeIconSprite;

	private DBC_ItemData m_dbcItemData;
	private DBC_PriceType m_dbcPriceType;

	// UI 창에서 결과 처리 또는, 개별 요청인 경우 사용할 함수 포인터를 연결해준다.
	// 보통의 Sell의 경우에는 요청 네트워크 패킷을 직접 함으로, 개별 처리를 해준다.
	public delegate bool _OnButtonSell();
	private _OnButtonSell			onButtonSell;

	public delegate bool _OnButtonSellByKey(long ItemClientKey);
	private _OnButtonSellByKey		onButtonSellbyKey;
	/// <summary>
	/// Only the key overload sets this, so it keeps its last value between shows.
	/// </summary>
	private long m_ItemKey			= 0;

	public delegate bool _OnButtonSellByType(SELL_TYPE SellType);
	private _OnButtonSellByType		onButtonSellbyType;
	private SELL_TYPE m_SellType	=  SELL_TYPE.ITEM;

	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();
	}

	protected override void OnShowAfter()
	{
		base.OnShowAfter();

		// During the tutorial the thumb's collider is off, so the thumb can't be dragged.
		if( Constants.IsStartTutorial)
		{
			m_CountSlider.thumb.GetComponent<Collider2D>().enabled		= false;
		}
		else
		{
			m_CountSlider.thumb.GetComponent<Collider2D>().enabled		= true;
		}
	}

	protected override void OnHideBefore()
	{
		base.OnHideBefore();

		if( onButtonSell != null )
		{
			onButtonSell				= null;
		}

		if( onButtonSellbyKey != null )
		{
			onButtonSellbyKey			= null;
		}

		if( onButtonSellbyType != null )
		{
			onButtonSellbyType			= null;
		}
	}

	// UI 창에서 결과 처리 또는, 개별 요청인 경우를 연결해준다.
	public void ShowItemSellWindow( _OnButtonSell SellFunc, int ItemId, int ItemCount = 1 )
	{
		onButtonSell					= SellFunc;
		ShowItemSellWindow( ItemId, ItemCount );
	}

	public void ShowItemSellWindow( _OnButtonSellByKey SellFunc, long ItemKey, int ItemId, int ItemCount = 1 )
	{
		m_ItemKey						= ItemKey;
		onButtonSellbyKey				= SellFunc ;
		ShowItemSellWindow( ItemId, ItemCount );
	}

	public void ShowItemSellWindow( _OnButtonSellByType SellFunc, SELL_TYPE SellType, int ItemId, int ItemCount = 1 )
	{
		m_SellType						= SellType;
		onButtonSellbyType				= SellFunc;
		ShowItemSellWindow( ItemId, ItemCount );
	}

	public void ShowItemSellWindow( int ItemId, int ItemCount = 1 )
	{
		// If either lookup finds nothing, the method returns before the slider, context or window
		// are touched.
		m_dbcItemData					= DBC_ItemData.GetData( ItemId, true );
		if( m_dbcItemData == null )
			return;

		m_dbcPriceType					= DBC_PriceType.GetData( (int)m_dbcItemData.SellPriceType, true );
		if( m_dbcPriceType == null )
			return;

		if( m_CountSlider != null )
		{
			// The slider restarts at its left end, which reads as a count of 1, with one snap
			// position per item.
			m_CountSlider.value			= 0f;
			m_CountSlider.numberOfSteps	= ItemCount;
		}

		RsUtil.SetActive( m_SliderWidget, ItemCount > 1 );

		RsUIAtlasManager.Get.SetSpriteInfo( m_PriceTypeIconSprite, m_dbcPriceType.AtlasType, m_dbcPriceType.SmallIcon );

		SetItemInfo( m_dbcItemData );

		// The context gets the maximum count and unit price before it is bound and the window is
		// shown.
		CDPopupItemSell.Get.SetItemSellWindow( ItemCount, m_dbcItemData.SellPriceValue );

		SetContext( CDPopupItemSell.Get );

		ShowWindow();

		EventExecuteUpdateInfo();
	}

	private void SetItemInfo( DBC_ItemData ItemData )
	{
		if( m_BaseItemInfo != null )
		{
			if ( ItemData != null && ItemData.ItemId != 0 )
			{
				m_BaseItemInfo.SetItemSlot( ItemData , 1 , 0, 0, false );
				
				bool _IsLocal = false;
				if ( m_ItemObjectHandler != null && m_BaseItemInfo.m_ItemIconSprite != null )
				{
					RsUtil.SetTk2dSprite( m_ItemObjectHandler, ItemData, m_BaseItemInfo.m_ItemIconSprite, out _IsLocal );
				}				
			}
		}
	}

	/// <summary>
	/// Maps the slider position to a count from 1 to numberOfSteps. With 5 steps the slider snaps
	/// to 0, 0.25, 0.5, 0.75 and 1. The ends give 1 and 5, and 0.5 gives (int)(0.5 × 5) = 2, plus
	/// 1, so 3; likewise 0.25 gives 2 and 0.75 gives 4.
	/// </summary>
	public int GetCurrentSellCount()
	{
		if( m_CountSlider == null )
			return 1;

		if( m_CountSlider.value == 0 )
			return 1;

		if( m_CountSlider.value == 1 )
			return m_CountSlider.numberOfSteps;

		int _Count	= (int)( m_CountSlider.value * m_CountSlider.numberOfSteps );
		return _Count + 1;
	}

	public void OnCharge_ItemCount()
	{
		CDPopupItemSell.Get.UpdatePrice( GetCurrentSellCount() );
	}

	public void OnButton_AddCountValue()
	{
		if( m_CountSlider == null )
			return;

		// The count comes from the context, not the slider, and is capped at ItemMaxCount. The
		// slider moves one snap step of 1/(numberOfSteps − 1), which is 0.25 for 5 items, and
		// stops at 1.
		int _currItemCount			= Mathf.Min( CDPopupItemSell.Get.ItemCount + 1, CDPopupItemSell.Get.ItemMaxCount );
		float _rightValue			= 1f / ( m_CountSlider.numberOfSteps - 1 );		
		m_CountSlider.value			= Mathf.Min( 1f , m_CountSlider.value + _rightValue );

		CDPopupItemSell.Get.UpdatePrice( _currItemCount);
	}

	public void OnButton_MinusCountValue()
	{
		if( m_CountSlider == null )
			return;
		
		// Mirror of the add button: the count stays at least 1 and the slider at least 0.
		int _currItemCount			= Mathf.Max( CDPopupItemSell.Get.ItemCount - 1, 1);
		float _rightValue			= 1f / ( m_CountSlider.numberOfSteps - 1 );		
		m_CountSlider.value			= Mathf.Max( 0f , m_CountSlider.value - _rightValue);

		CDPopupItemSell.Get.UpdatePrice( _currItemCount );
	}

	/// <summary>
	/// Only the first set callback runs, in the order plain, by key, by type, and its return value
	/// is ignored. With none set, the request uses the context's ItemCount rather than a fresh
	/// slider reading.
	/// </summary>
	public void OnButton_ItemSell()
	{		
		// UI 창에서 결과 처리 또는, 개별 요청인 경우를 나누어준다.
		
		if( onButtonSell != null )
		{
			onButtonSell();
		}
		else if ( onButtonSellbyKey != null )
		{
			// Key기반으로 판매하는 경우도 있기 때문에 이를 추가해준다.
			// Sell함수 내에서 실패 및 성공을 처리한다.
			onButtonSellbyKey( m_ItemKey );
		}
		else if ( onButtonSellbyType != null )
		{	// SELL_TYPE

			// Key기반으로 판매하는 경우도 있기 때문에 이를 추가해준다.
			// Sell함수 내에서 실패 및 성공을 처리한다.
			onButtonSellbyType( m_SellType );
		}
		else
		{			
			RsTask.Get.Request( RsUIMode.WindowItemInfo._Item_Sell( CDPopupItemSell.Get.ItemCount ), false );	// 기존데로
		}
	}	
	
	/// <summary>
	/// Anything but YES does nothing; YES sends the same default sell request.
	/// </summary>
	private void Res_ItemSell( RsUIMessageBox msgBox , Type_MessageBoxResult result )
	{
		if ( result != Type_MessageBoxResult.YES )
		{
			return;
		}
		
		RsTask.Get.Request( RsUIMode.WindowItemInfo._Item_Sell( CDPopupItemSell.Get.ItemCount ), false );
	}

	public void DisplayResultObj( UserMoney ajustMoney , UserMoney currentMoney )
	{
		DisplayResultObj( ajustMoney.gold , ajustMoney.cashFree , ajustMoney.cashPay , ajustMoney.heart, currentMoney );
	}

	public void DisplayResultObj( long gold ,  int cashFree , int cashPay , int heart, UserMoney currentMoney )
	{		
		if ( RsUIPanelResultObjMgr.Get != null )
		{			
			long _AjustResult		= 0;
			long _OwnerResult		= 0;
			// CASH shows the free cash gained and REALCASH the paid cash gained, and both compare
			// it with the free plus paid balance. Any other currency returns with nothing shown.
			switch ( m_dbcItemData.SellPriceType )
			{	// 가격 타입
			case Ref_PriceType.GOLD :
				{
					_AjustResult	= gold;
					_OwnerResult	= currentMoney.gold;
				} break;
				
			case Ref_PriceType.CASH :
				{
					_AjustResult	= cashFree;
					_OwnerResult	= currentMoney.cashFree + currentMoney.cashPay;
				} break;
				
			case Ref_PriceType.REALCASH :
				{
					_AjustResult	= cashPay;	// 자신의 돈이 변경 (표시상)
					_OwnerResult	= currentMoney.cashFree + currentMoney.cashPay;
				} break;

			case Ref_PriceType.HEART :
				{
					_AjustResult	= heart;
					_OwnerResult	= currentMoney.heart;
				} break;

			default :
				return;
			}

			//1.54CL장기가격Setting.xls 요청건
			int _AjustInt = 0;
			
			// The display takes an int, so amounts at or above Int32.MaxValue show as
			// Int32.MaxValue; for example, 3,000,000,000 becomes 2,147,483,647.
			if (_AjustResult < Int32.MaxValue)
				_AjustInt = (int)_AjustResult;
			else
				_AjustInt = Int32.MaxValue;
			
			int _Idx	= 0;	// DisplayObj Idx
			// The price effect starts at the currency icon, or at this window if no icon is
			// assigned.
			RsUIPanelResultObjMgr.Get.AddPrice( m_dbcItemData.SellPriceType , _AjustInt , _OwnerResult , ref _Idx , false, (m_PriceTypeIconSprite != null)? m_PriceTypeIconSprite.transform.position: transform.position );
		}
	}
}
