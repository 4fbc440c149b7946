/*
 * Drives the NPC shop window: it asks for the goods list when shown, fills a scroll view with
 * goods slots, and refreshes the NPC's talk animation and the shop object's animation in the room.
 * Shop state lives in the shared CDShopNpc context: its IsUpdateList flag, set at show time,
 * decides whether opening the window redraws from data already held. The window also runs a timed
 * stock-delivery animation on a progress bar, locking input until it ends. It can focus one goods
 * slot, by shop ID, on the next layout pass.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;

[ContextLink(typeof(CDShopNpc))]
public class RsUIWindowShopNpc : RsUIWindow
{
	public RsUILayoutScrollView ShopItemLayout = null;                      // 구입 목록 View
	public RsObjectHandler m_ObjectHandler = null;                          // NPC Talk

	/// <summary>
	/// Layout items returned by the last block layout pass; cleared on hide once Shop_NPC mode is
	/// no longer active.
	/// </summary>
	List<RsUILayoutItem> ItemDatas = new List<RsUILayoutItem>();

	public RsUISubState StockSubState = null;

	public UIProgressBar m_StockProgressbar = null;

	private RsObjectChar m_Character;                                       // Character
	private int FocusShopID = 0;
	private eRsIndicatorOption FocusIndicatorOption = eRsIndicatorOption.None;

	public RsPlacementObject ShopNpcObject = null;

	/// <summary>
	/// Seconds the stock progress bar takes to drain from full to empty.
	/// </summary>
	const int StockProgressTime = 2;
	private float PercentValue = 0f;
	private bool IsEndStockProgress = false;
	private bool IsStockProgress = false;
	/// <summary>
	/// True until the first open has run WindowOpenProcess, which moves that work from OnShowAfter
	/// to OnShowActionFinish for the first show only.
	/// </summary>
	private bool FirstOpen = true;

	public RsUIWindowShopNpc() : base()
	{
	}

	private RsObjectChar Character
	{
		get 
		{
			// Resolves the character once, from the handler's children, and keeps it for later
			// reads.
			if( (m_Character == null) && (m_ObjectHandler != null) )
			{
				m_Character = m_ObjectHandler.GetComponentInChildren<RsObjectChar>();
			}

			return m_Character;			
		}

		set 
		{
			m_Character = value;
		}
	}

	protected override void OnAwakeUI()
	{
		if( m_ObjectHandler != null )
		{
			m_ObjectHandler.DisplayType = RsObjectHandler.eDisplay.CustomCharWithID;
		}

		CDShopNpc.Get.SetForceUpdateGoodsInfo();
	}

	protected override void OnShowBefore()
	{
		base.OnShowBefore();

		// A Client build always requests the list and marks an update as pending; other builds
		// request it only when the context reports that an update is due.
		if( RsNetwork.Kind == eRsNetworkKind.Client)
		{
			RsTask.Get.Request( RsRequest._GetShopNpc_GoodsList() );
			CDShopNpc.Get.IsUpdateList = true;
		}
		else
		{
			CDShopNpc.Get.IsUpdateList = CheckShopNpcGoodsList();			
		}		
	}

	protected override void OnHideAfter()
	{
		base.OnHideAfter();

		if( RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			CDShopNpc.Get.ShopNpcEtcData.CheckShopNpcSetEtcData();
		}

		// Slot data is kept while Shop_NPC mode is still active, so hiding within the mode does
		// not rebuild the layout.
		if( RsUtil.IsExistModeNow( eRsUIMode.Shop_NPC ) == false )
		{
			ItemDatas.Clear();

			if( ShopItemLayout != null )
			{
				ShopItemLayout.ClearLayout();
			}
		}
	}

	void WindowOpenProcess()
	{
		// Redraws from held data only when no goods-list request was started at show time.
		if( CDShopNpc.Get.IsUpdateList == false )
		{
			UpdateShopNpcWindow();
		}

		// Opening the window marks the pending shop notices as seen: Valrinor builds clear the
		// context's extra data, and other builds clear and save the local record.
		if( RsNetwork.Kind == eRsNetworkKind.Valrinor )
		{
			CDShopNpc.Get.ShopNpcEtcData.ClearShopNpcEtc();
		}
		else
		{
		    RsGlobalLocalDBMgr.Get.ShopNpcLocal.ClearShopNpcLocal();
		    RsGlobalLocalDBMgr.Get.SaveShopNpcLocalInfo();
		}

		SetNewGoodsStocked(false);
	}

	protected override void OnShowAfter()
	{
		base.OnShowAfter();

		// Later opens run the open work right away; the first open waits for the show action to
		// finish.
		if( FirstOpen == false )
		{
			WindowOpenProcess();
		}
		SetStockSubState();
	}

	protected override void OnShowActionFinish()
	{
		base.OnShowActionFinish();

		if( FirstOpen == true )
		{
			WindowOpenProcess();
			FirstOpen = false;
		}
	}

	public void FocusSlotByShopGoodsId( int ShopID, eRsIndicatorOption option )
	{
		FocusShopID = ShopID;
		FocusIndicatorOption = option;
	}

	public void SetNewGoodsStocked( bool IsNewGoodsStocked )
	{
		CDShopNpc.Get.IsNewGoodsStocked = IsNewGoodsStocked;
		CDShopNpc.Get.SetShopNpcAnimObject ();
	}

	public void SetShopNpcAnimObject( RsPlacementObject rsPlacementObject = null )
	{
		if ( null == ObjectManager.instance )
			return;

		if ( rsPlacementObject != null ) 
		{
			ShopNpcObject = rsPlacementObject;
		}
	
		// A friend's home always shows the plain stand animation; otherwise the new-stock flag
		// picks state02 over state01.
		if ( ObjectManager.instance.isFriendHome )
		{
			ChangeAnimObject (ZenteDex.GameData.Ref_AnimationLists.so_state01_stand01);
		}
		else if ( CDShopNpc.Get.IsNewGoodsStocked )
		{
			ChangeAnimObject (ZenteDex.GameData.Ref_AnimationLists.so_state02_stand01);
		}
		else
		{
			ChangeAnimObject (ZenteDex.GameData.Ref_AnimationLists.so_state01_stand01);
		}
	}

	public void ChangeAnimObject(ZenteDex.GameData.Ref_AnimationLists anim)
	{
		// With no cached object, it scans the furniture for the first one whose field action opens
		// Shop_NPC UI mode and caches it for later calls.
		if ( null == ShopNpcObject )
		{
			for ( int i = 0; i < ObjectManager.instance.furnitures.Count; ++i )
			{
				RsPlacementObject rsPlacementObject = ObjectManager.instance.furnitures[i];
				RsFieldActionCtrl rsFieldActionCtrl = rsPlacementObject.GetComponentInChildren<RsFieldActionCtrl> ();

				if ( rsFieldActionCtrl != null && ( rsFieldActionCtrl.ActionType == RsFieldActionCtrl.eActionType.UI_BeginMode ) )
				{
					if ( rsFieldActionCtrl.UIMode == eRsUIMode.Shop_NPC.ToString() )
					{
						ShopNpcObject = rsPlacementObject;
						break;
					}
				}
			}
		}

		if ( null != ShopNpcObject )
		{
			ShopNpcObject.SetAniState( anim, RsSkelAnimControl.ePlayType.AutoSetting, false );
		}
	}

	protected override void OnUpdateUI()
	{
		base.OnUpdateUI();

		if ((IsStockProgress == true) && (m_StockProgressbar != null))
		{
			// The bar loses 100 / StockProgressTime = 50 percent per second; at about 60 frames a
			// second that is near 0.83 per frame, so it empties in about two seconds.
			PercentValue += (100.0f / StockProgressTime) * Time.smoothDeltaTime;
			m_StockProgressbar.value = (1.0f - PercentValue / 100.0f);	

			Mathf.Max(m_StockProgressbar.value, 0);
			// Reaching zero ends the drain and releases the wait loop in _UpdateStockProcess.
			if (m_StockProgressbar.value == 0)
			{
				IsStockProgress = false;
				IsEndStockProgress = true;
			}							
		}
	}

	bool CheckShopNpcGoodsList()
	{
		// Returns whether a request was sent, which becomes the context's IsUpdateList flag.
		if( CDShopNpc.Get.CheckIsUpdateNow() == true )
		{
			RsTask.Get.Request( RsRequest._GetShopNpc_GoodsList() );
			return true;
		}
		return false;
	}

	public void UpdateShopNpcWindow(bool IsIndicator = true)
	{
		
		UpdateLayoutScroll( IsIndicator );
		UpdateShopNpcScript();
	}

	public void UpdateShopNpcScript()
	{
		CDShopNpc.Get.SetShopNpc();
		SetContext( CDShopNpc.Get );
		SetNpcCharacter ();
	}

	public void OnButton_ForceUpdateGoods()
	{
		// Refresh is refused with a message when the context says the goods can't be changed now.
		if( CDShopNpc.Get.IsChangePossibleNpcItem() == false )
		{
			RsString.MsgBox( Ref_MessageBox.Npcshop_Refresh_Failed );
			return;
		}

		bool ret = RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice( CDShopNpc.Get.ForceUpdateGoodsPriceType, RsServerConstants.Get.SHOPNPC_GOODSLIST_IMMEDIATELY_UPDATE_PRICE, true );
		// The confirm dialog appears only when PaymentPrice returns true; a Yes sends a goods-list
		// request with its flag set to true.
		if (ret == true)
		{
			RsString.MsgBox( Ref_MessageBox.Npcshop_Refresh_Ask, Res_ForceUpdateGoods );
		}
		else
		{
			RsUtil.ShowNotEnoughValueMsgBox( CDShopNpc.Get.ForceUpdateGoodsPriceType );
		}
	}

	void Res_ForceUpdateGoods( RsUIMessageBox msgBox, Type_MessageBoxResult result )
	{
		if (result == ZenteDex.GameData.Type_MessageBoxResult.ResultYes)
		{
			RsTask.Get.Request( RsRequest._GetShopNpc_GoodsList(true));			
		}
	}

	public void SetNpcCharacter()
	{
		if (m_ObjectHandler != null && CDShopNpc.Get.NpcData != null && CDShopNpc.Get.ShopScriptData != null)
		{			
			// Picks one of the script's NPC animations at random; the index is used only while it
			// is below the array length.
			int RondomAnimNum = RsNetRandom.CreateRandomNumber(0, CDShopNpc.Get.ShopScriptData.NpcAnimArray.Length);
			
			if (CDShopNpc.Get.ShopScriptData.NpcAnimArray.Length > RondomAnimNum)
			{
				string Anim_AniName = CDShopNpc.Get.ShopScriptData.NpcAnimArray[RondomAnimNum];
				
				RsUtil.SetCharacterAnim( m_ObjectHandler, eRsCharKind.Npc, CDShopNpc.Get.NpcData.NpcId,  Anim_AniName);
			}
		}
	}

	public void UpdateLayoutScroll( bool IsIndicator = true )
	{
		if( ShopItemLayout != null )
		{
			Dictionary< int, CDShopNpcItem > ShopNpcGoodList = CDShopNpc.Get.GetShopNpcGoods();	// NPC샵에 등록된 아이템 가져오기			

			// Without goods data the existing layout stays as it is.
			if( ShopNpcGoodList == null ) return;

			List<RsUILayoutShopNpcSlot.ItemSlotData> ItemDatasEx = new List<RsUILayoutShopNpcSlot.ItemSlotData>();

			foreach (KeyValuePair<int, CDShopNpcItem> iter in ShopNpcGoodList)
			{
				// DBC 서버데이터에서 Sort 기준으로 정렬하기 때문에 클라이언트에서 정렬하지 않는다.
				ItemDatasEx.Add( new RsUILayoutShopNpcSlot.ItemSlotData( iter.Value, ShopItemLayout.AutoLayoutItemCountForLine, 10) );
			}

            ItemDatas = ShopItemLayout.SetBlockLayoutView( 
                typeof(RsUILayoutShopNpcSlot), typeof(RsUILayoutEmptySlot),
                ItemDatasEx,
                ShopItemLayout.AutoLayoutItemCountForLine, eRsLayoutDir.Vertical, eRsLayoutAlign.TopLeft );

            // 포커스 처리
			CheckFocusShopId( ShopItemLayout, IsIndicator );
		}
	}

	void CheckFocusShopId( RsUILayoutScrollView LayoutScrollView, bool IsIndicator )
	{
		// A shop ID of zero or below means nothing to focus, and slot indicators are left
		// unchanged.
		if (FocusShopID > 0)
		{
			List<RsUILayoutItem> ItemLayoutList = new List<RsUILayoutItem>();

			List<RsUILayoutItem> LayoutItemDatas = LayoutScrollView.GetLayoutItems();
			for (int i = 0; i < LayoutItemDatas.Count; i++)
			{
				RsUILayoutItem layoutItem = LayoutItemDatas[i];

				RsUILayoutShopNpcSlot.ItemSlotData itemSlot = layoutItem.mDrawData as RsUILayoutShopNpcSlot.ItemSlotData;

				if (itemSlot != null && itemSlot.ShopGoodsData != null)
				{
					if( itemSlot.ShopGoodsData.ShopID == FocusShopID )
					{
						// The matching slot gets the stored indicator only when IsIndicator is
						// true, and every other slot is reset to None.
						if( IsIndicator == true )
						{
							itemSlot.IndicatorOption = FocusIndicatorOption;
						}
						else
						{
							itemSlot.IndicatorOption = eRsIndicatorOption.None;
						}
						
						ItemLayoutList.Add(layoutItem);
					}
					else
					{
						itemSlot.IndicatorOption = eRsIndicatorOption.None;
					}
				}
			}

			//20150611 탑레프트에서 포커스에 맞추어 표시되게 변경, 20150618 인터페이스를 직접하지 않고 타입을 보낸다.
			if (ItemLayoutList.Count > 0)
				LayoutScrollView.FocusLayoutRect(ItemLayoutList[0], (ItemLayoutList.Count == 1) ? eRsLayoutAlign.Center : eRsLayoutAlign.TopLeft);

			//20150611 상품선택시 인디케이터를 보여주기위해 소켓을 업데이트 하는 부분을 변경, UpdateIndicator()를 호출해줌
			for (int i = 0; i < LayoutItemDatas.Count; i++)
			{
				RsUILayoutItem layoutItem = LayoutItemDatas[i];

				RsUILayoutShopNpcSlot itemLayout = layoutItem.GetDrawItem<RsUILayoutShopNpcSlot>();

				if (itemLayout != null)
				{
					itemLayout.UpdateIndicator();
				}
			}			


			// Focus is used once: it is reset after each pass, so a later redraw does not focus
			// again.
			FocusShopID = 0;
			FocusIndicatorOption = eRsIndicatorOption.None;
		}
	}

	public void UpdateStockProcess()
	{
		StartCoroutine( _UpdateStockProcess() );		
	}

	IEnumerator _UpdateStockProcess()
	{
		// Back button and global input stay blocked until the whole delivery sequence and redraw
		// finish.
		RsUIBackButtonHandler.BlockExecuteBackButtonHandler = true;
		RsUIGlobalCommon.Get.GlobalInputLock( eRsLock.ShopNpcUpdateStockProcess );

		// Without a progress bar the animation is skipped and the window is redrawn right away.
		if( m_StockProgressbar != null )
		{
			PercentValue = 0;
			m_StockProgressbar.value = 1.0f;
			IsEndStockProgress = false;
			SetStockSubState( true );
			// The short wait lets the delivery-on sub state show before OnUpdateUI starts draining
			// the bar.
			yield return new WaitForSeconds(0.05f);
			IsStockProgress = true;
			while(IsEndStockProgress == false)
			{
				yield return null;
			}
			SetStockSubState();
		}

		UpdateShopNpcWindow();

		RsUIBackButtonHandler.BlockExecuteBackButtonHandler = false;
		RsUIGlobalCommon.Get.GlobalInputLock( eRsLock.ShopNpcUpdateStockProcess, false, false );
		yield return null;
	}

	/// <summary>
	/// Called with no argument, it shows the delivery-off state.
	/// </summary>
	public void SetStockSubState( bool IsActive = false )
	{
		if( StockSubState != null )
		{
			if( IsActive == true )
			{
				StockSubState.SetState( eRsUISubState.Shop_NPC_Delivery_On );
			}
			else
			{
				StockSubState.SetState( eRsUISubState.Shop_NPC_Delivery_Off );
			}
		}
	}

}
