/*
 * Drives the bottom bar of shop edit mode, where the player picks how many copies of one shop item
 * to place and buy. SetShopEditBottom caps the count using the item limit, the deco penalty and
 * room deco points. It then places the first objects, reusing saved harvest tiles when there are
 * any, and sizes the slider. After that, OnChange_Slider adds or removes placed objects one step
 * at a time as the slider moves. The placed objects and counts live in the CDShopEditBottom
 * context, while m_CurrentAttachObject holds the newest object. CheckContinueShopEditBuy decides
 * whether the circle UI can open again for one more unit, and shows the reason when it cannot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using System.Linq;

[ContextLink( typeof( CDShopEditBottom ) )]
public class RsUIWindowShopEditBottom : RsUIWindow
{
	public RsUIShopSlotInfo m_ShopSlotInfo;
	public UISlider m_CountSlider;

	// 확장을 위해 사용 - 다른 곳에서는 참조 금지
	private DBC_ShopGoods m_ShopGoodsData;
	/// <summary>
	/// Newest object placed for this purchase; OnChange_Slider compares its tile with the saved
	/// harvest tiles and checks whether its spot is usable.
	/// </summary>
	RsPlacementObject m_CurrentAttachObject;

	/// <summary>
	/// Slider distance of one unit, 1/(steps-1); with 5 steps it is 0.25, so count 3 sits at 0.5.
	/// </summary>
	private float SliderValuePerCount;
	// 슬라이더 이외 조작에 대한 예외 케이스 처리
	private bool IsOnlyValueChange = false;

	/// <summary>
	/// Written by RsUtil.FindObjectPlacementTileCoord inside AddAttachObject; when it is false
	/// after an add, OnChange_Slider stops adding and snaps the slider back.
	/// </summary>
	private bool IsFindNearCoord = true;
	protected override void OnShowAfter()
	{
		base.OnShowAfter();
	}
	protected override void OnUpdateUI()
	{
		base.OnUpdateUI();
		CDShopEditBottom.Get.CheckButton();
	}
	/// <summary>
	/// Returns false, leaving the slider and placed objects untouched, when the goods or item data
	/// is missing or a deco check fails; the deco failures also end edit mode.
	/// </summary>
	public bool SetShopEditBottom( DBC_ShopGoods ShopGoodsData )
	{
		if( null == ShopGoodsData )
		{
			return false;
		}
		DBC_ItemData ItemData = DBC_ItemData.GetData( ShopGoodsData.ItemId );
		if( null == ItemData )
			return false;
		if( m_ShopSlotInfo != null )
		{
			m_ShopSlotInfo.SetShopSlot( ItemData, ShopGoodsData.ItemValue, false, ShopGoodsData.BuyMethodType );
		}
		// LimitCount is the size of the item's share group, or 1 with no group, and the free limit
		// is split among the group. Example: limit 10, owned 4 and a group of 3 give (10-4)/3 = 2;
		// without a group the result is 6. Both paths floor at 1, even when the owned count
		// already meets the limit.
		int LimitCount = ItemData.LimitShareGroupId != 0 ? RsNetGameData.Get.GetLimitShareGroupCount( ItemData.LimitShareGroupId, ItemData.ItemId ) : 1;
		int LimitValueCount = RsGlobalUserMgr.Get.MyData.GetItemLimitCount( ItemData.LimitCntLevelArray, ItemData.LimitCntArray );
		int CurrentValueCount = RsGlobalUserMgr.Get.MyData.GetItemCurrentCount( ItemData.ItemId );
		int IntMaxCount = 0;
		if( 1 < LimitCount )  // 가지고 있는 개체수 추가
		{
			IntMaxCount = Mathf.Max( ( LimitValueCount - CurrentValueCount ) / LimitCount, 1 );
		}
		else
		{
			IntMaxCount = Mathf.Max( LimitValueCount - CurrentValueCount, 1 );
		}
		// Deco Penalty Check
		float CurrentDecoPenaltyRate = 0.0f;
		// Always computed, but it only caps the count when the deco penalty is in use; a result of
		// 0 or less then aborts with a message.
		int DecoPenaltyPossibleMaxCount = CDEditMode.Get.GetCalculateDecoPenaltyPossibleCount( ShopGoodsData.ItemId, ref CurrentDecoPenaltyRate, IntMaxCount );
		if( ObjectManager.instance.UseDecoPenalty )
		{
			if( 0 >= DecoPenaltyPossibleMaxCount )
			{
				RsString.MsgBox( Ref_MessageBox.Item_Put_Deco_Penalty_Failed, null );
				CDEditMode.Get.End( CDEditMode.eKind.ShopEdit );	// 에디트 모드를 종료
				return false;
			}
			IntMaxCount = Mathf.Min( IntMaxCount, DecoPenaltyPossibleMaxCount );
		}
		// Room Deco Point Check
		int RoomDecoPointPossibleMaxCount = 0;
		// Only items with a negative DecoPoint use up room deco points, so only they are capped
		// here.
		if( 0 > ItemData.DecoPoint )
		{
			int DisplayDecoPoint = RsGlobalUserMgr.Get.MyData.Profile.DisplayDecoPoint;
			int AbsMaxDecoPoint = RsGlobalUserMgr.Get.MyData.Profile.AbsMaxDecoPoint;
			int BeforeDecoPoint = 0;
			int BeforeFieldObject = 0;
			int BeforePlaceObject = 0;
			int AfterDecoPoint = 0;
			CDEditMode.Get.GetCalculateDecoPoint( 0, ref BeforeDecoPoint, ref BeforeFieldObject, ref BeforePlaceObject, ref AfterDecoPoint );
			// 이미 초과
			if( BeforeDecoPoint - AfterDecoPoint < 0 )
			{
				RsString.MsgBox( Ref_MessageBox.Item_Put_Deco_Failed, null );
				CDEditMode.Get.End( CDEditMode.eKind.ShopEdit );	// 에디트 모드를 종료
				return false;
			}
			// 여유 공간 체크 하기
			do
			{
				// Counts how many copies fit while the balance stays at zero or above. Starting at
				// 5 with DecoPoint -2 gives 3, then 1, then -1, so 2 copies fit.
				BeforeDecoPoint += ItemData.DecoPoint;
				if( BeforeDecoPoint >= 0 )
				{
					RoomDecoPointPossibleMaxCount++;
				}
			}while( BeforeDecoPoint >= 0 );
			IntMaxCount = Mathf.Min( IntMaxCount, RoomDecoPointPossibleMaxCount );
		}
		// Stored before placing because StartCheckPrevHarvestInfo and AddAttachObject both read
		// it.
		m_ShopGoodsData = ShopGoodsData;
		// Objects from an earlier round are removed so that placement below starts from zero.
		CDShopEditBottom.Get.ClearAllBuyItem();

		// Objects are placed before the slider is set up; StartCount is how many were actually
		// placed.
		int StartCount = StartCheckPrevHarvestInfo( IntMaxCount );
		if( m_CountSlider != null )
		{
			// One step per unit. With IntMaxCount 5 and StartCount 3, the value is (3-1)*0.25 =
			// 0.5. A one-unit max puts the slider at 1.
			m_CountSlider.numberOfSteps = IntMaxCount;
			SliderValuePerCount = 1.0f / ( m_CountSlider.numberOfSteps - 1 );
			if( StartCount > 1 )
			{
				m_CountSlider.value = ( StartCount - 1 ) * SliderValuePerCount;
			}
			else
			{
				m_CountSlider.value = ( ( IntMaxCount > 1 ) ? 0 : 1 );
			}
		}
		UpdateEditInfo( StartCount );
		CDShopEditBottom.Get.SetByShopGoods( ShopGoodsData, IntMaxCount, StartCount );
		SetContext( CDShopEditBottom.Get );
		return true;
	}

	/// <summary>
	/// Places the starting objects. With saved harvest entries for the item, one object goes to
	/// each saved tile, up to MaxBuyCount. The first entry whose tile cannot be used clears the
	/// saved info and ends the run, yet it is still counted, because AddAttachObject already placed
	/// that object elsewhere. With no entries, one object goes to the default spot. Example: 4
	/// entries and a max of 2 return 2.
	/// </summary>
	private int StartCheckPrevHarvestInfo( int MaxBuyCount )
	{
		if( m_ShopGoodsData == null )
		{
			return 1;
		}
		var PlantInfoList = CDShopEditBottom.Get.GetPrevHarvestInfoByItemId( m_ShopGoodsData.ItemId );
		if( null != PlantInfoList && PlantInfoList.Count > 0 )
		{
			int LimitCount = Mathf.Min( PlantInfoList.Count, MaxBuyCount );
			bool IsAddFieldObject = false;
			int Increment = 0;
			var PlantInfoListEnumerator = PlantInfoList.GetEnumerator();
			while( PlantInfoListEnumerator.MoveNext() )
			{
				KeyValuePair<long, RsRequest.RsHarvestEntity> entity = PlantInfoListEnumerator.Current;
				IsAddFieldObject = AddAttachObject(true, true, entity.Value.baseTileCoord_X, entity.Value.baseTileCoord_Y );
				Increment += 1;
				if( !IsAddFieldObject )
				{
					CDShopEditBottom.Get.ClearHarvestItem( m_ShopGoodsData.ItemId );
					break;
				}
				if( Increment >= LimitCount )
				{
					break;
				}
			}
			return Increment;
		}
		else
		{
			AddAttachObject(true, false, 0, 0 );
			return 1;
		}
	}

	/// <summary>
	/// Returns the Idx-th saved entry in the dictionary's key order, or null when Idx is past the
	/// end or the key there is 0.
	/// </summary>
	private RsRequest.RsHarvestEntity GetPrevHarverstInfoByIdx( int Idx )
	{
		var PlantInfoList = CDShopEditBottom.Get.GetPrevHarvestInfoByItemId( m_ShopGoodsData.ItemId );
		if( null != PlantInfoList )
		{
			if( PlantInfoList.Count > Idx )
			{
				var ItemKeyValue = PlantInfoList.Keys.ElementAt(Idx);
				if( ItemKeyValue != 0 )
				{
					return PlantInfoList[ItemKeyValue];
				}
			}
		}
		return null;
	}
	/// <summary>
	/// Turns the slider value back into a count: 0 is 1, 1 is the step count, and any other value
	/// is truncated value*steps plus 1. With 5 steps, 0.25 gives 2, 0.5 gives (int)2.5+1 = 3, and
	/// 0.75 gives 4, which matches (count-1)*0.25.
	/// </summary>
	public int GetCurrentBuyCount()
	{
		if( null == m_CountSlider )
			return 1;
		if( m_CountSlider.value == 0 )
		{
			return 1;
		}
		else if( m_CountSlider.value == 1 )
		{
			return m_CountSlider.numberOfSteps;
		}
		int CurrentCount = (int)( m_CountSlider.value * m_CountSlider.numberOfSteps );
		return ( CurrentCount + 1 );
	}
	/// <summary>
	/// Inverse of GetCurrentBuyCount, with the ends pinned to exactly 0 and 1. Returns true only
	/// when the value really changed; OnChange_Slider uses this to decide whether to return with
	/// IsOnlyValueChange still set.
	/// </summary>
	public bool SetSliderValueByCount( int Count )
	{
		if( null == m_CountSlider )
		{
			return false;
		}
		float ConstValue = m_CountSlider.value;

		if( Count == 1 )
		{
			m_CountSlider.value = 0;
		}
		else if( Count == CDShopEditBottom.Get.SliderMaxCount )
		{
			m_CountSlider.value = 1;
		}
		else
		{
			m_CountSlider.value = ( Count - 1 ) * SliderValuePerCount;
		}
		return ( ConstValue != m_CountSlider.value );
	}
	public void UpdateShopInfo()
	{
		int CurrentCount = GetCurrentBuyCount();
		UpdateEditInfo( CurrentCount );
		CDShopEditBottom.Get.UpdateShopEditBottomInfo( CurrentCount );
	}
	/// <summary>
	/// Previews the purchase: the edit profile balance for the item's price type becomes the real
	/// balance minus the total for Count. Other price types leave the edit profile as it is.
	/// </summary>
	public void UpdateEditInfo( int Count )
	{
		if( m_ShopSlotInfo != null )
		{
			m_ShopSlotInfo.UpdatePriceValue( Count );
		}
		// 인테리어 포인트 계산
		CDEditMode.Get.EditMode_CalculateDecoPoint();

		int TotalPrice = m_ShopSlotInfo != null ? m_ShopSlotInfo.GetTotalPrice( Count ) : 0;	// 가격 계산
		switch( m_ShopSlotInfo.GetPriceType() )	// 가격 타입 체크
		{
			case Ref_PriceType.GOLD:
				CDEditMode.Get.EditProfile.Gold = RsGlobalUserMgr.Get.MyData.Profile.Gold - TotalPrice;
				break;

			case Ref_PriceType.CASH:
				CDEditMode.Get.EditProfile.Cash = RsGlobalUserMgr.Get.MyData.Profile.Cash - TotalPrice;
				break;

			case Ref_PriceType.HEART:
				CDEditMode.Get.EditProfile.Heart = RsGlobalUserMgr.Get.MyData.Profile.Heart - TotalPrice;
				break;
		}
	}

	/// <summary>
	/// Moves the slider one step up, capped at 1; no object is added here directly.
	/// </summary>
	public void OnButton_AddCount()
	{
		if( null == m_CountSlider )
		{
			return;
		}
		int CurrentCount = Mathf.Min( CDShopEditBottom.Get.CurrentBuyCount + 1, CDShopEditBottom.Get.SliderMaxCount );
		m_CountSlider.value = Mathf.Min( 1.0f, m_CountSlider.value + SliderValuePerCount );
	}
	/// <summary>
	/// Moves the slider one step down, floored at 0; no object is removed here directly.
	/// </summary>
	public void OnButton_MinusCount()
	{
		if( null == m_CountSlider )
		{
			return;
		}
		int CurrentCount = Mathf.Max( CDShopEditBottom.Get.CurrentBuyCount - 1, 1 );
		m_CountSlider.value = Mathf.Max( 0.0f, m_CountSlider.value - SliderValuePerCount );
	}
	/// <summary>
	/// Brings the placed objects in line with the slider. A higher count adds objects one at a
	/// time, a lower count removes the newest ones through SetPrevBuyItem, and every path that goes
	/// on finishes with UpdateShopInfo.
	/// </summary>
	public void OnChange_Slider()
	{
		// 슬라이더 이외 컨트롤에 대한 예외처리
		if( IsOnlyValueChange )
		{
			// A change made by SetSliderValueByCount below only refreshes prices and is not taken
			// as a request for more objects.
			IsOnlyValueChange = false;
			UpdateShopInfo();
			return;
		}
		// 경우에 따른 데이터 처리
		if( CDShopEditBottom.Get.SliderMaxCount == 1 )
		{
			if( null == m_CountSlider )
			{
				return;
			}
			// With a one-unit max the slider is held at the far end, which GetCurrentBuyCount
			// reads as 1.
			m_CountSlider.value = 1.0f;
			return;
		}
		int OldEditCount = CDShopEditBottom.Get.CurrentBuyCount;
		int CurrentSliderCount = GetCurrentBuyCount();
		if( OldEditCount < CurrentSliderCount )
		{
			// When the last spot was marked unusable, nothing is added and the slider returns to
			// the old count in the else branch.
			if( EditAreaCtrl.instance.isItemOnImpossible == false )
			{
				bool IsCheckPrevCoordInfo = false;
				RsRequest.RsHarvestEntity PrevHarverstInfo = null;
				RsRequest.RsHarvestEntity CurrentHarverstInfo = null;
				for( int i = 0; i < (CurrentSliderCount - OldEditCount); i++ )
				{
					IsCheckPrevCoordInfo = false;
					// A saved tile is reused only if the previous object sits on the previous
					// saved tile, so the saved layout is followed in order and dropped once it
					// diverges.
					PrevHarverstInfo = GetPrevHarverstInfoByIdx(OldEditCount + i - 1);
					if( null != PrevHarverstInfo && null != m_CurrentAttachObject )
					{
						IsCheckPrevCoordInfo = ( PrevHarverstInfo.baseTileCoord_X == m_CurrentAttachObject.MyCoord.x
												 && PrevHarverstInfo.baseTileCoord_Y == m_CurrentAttachObject.MyCoord.y );
					}
					CurrentHarverstInfo = GetPrevHarverstInfoByIdx(OldEditCount + i);
					if( false != IsCheckPrevCoordInfo && null != CurrentHarverstInfo )
                    {
						AddAttachObject( false, true, CurrentHarverstInfo.baseTileCoord_X, CurrentHarverstInfo.baseTileCoord_Y );
                    }
                    else
                    {
						AddAttachObject( false, false, 0, 0 );
                    }
					// No free tile was found near the newest object: record whether its spot is
					// usable, snap the slider to the count just reached and stop adding.
					if( !IsFindNearCoord )
					{
						if( null != m_CurrentAttachObject )
							EditAreaCtrl.instance.isItemOnImpossible = !RsFieldTileMgr.Get.CheckFieldObjectMove(m_CurrentAttachObject, false);
						else
						{
							RsDebug.LogWarning( "RsPlacementObject is null !!" );
						}
						// Set before the slider change so a following OnChange_Slider call only
						// refreshes prices; it is cleared again when the value did not change.
						IsOnlyValueChange = true;
						if( SetSliderValueByCount( OldEditCount + i + 1 ) )	// 다시 셋팅 됐으면.. Slider Value가 변경되었으면
						{
							return;
						}
						else
						{
							IsOnlyValueChange = false;
						}
						break;
					}
				}
			}
			else
			{
				SetSliderValueByCount( OldEditCount );
			}
		}
		else if( OldEditCount > CurrentSliderCount )
		{
			// One SetPrevBuyItem per removed unit, after which the manager's attached object is
			// taken as the newest remaining one.
			for( int i = 0; i < (OldEditCount - CurrentSliderCount); i++ )
			{
				CDShopEditBottom.Get.SetPrevBuyItem();
				m_CurrentAttachObject = ObjectManager.instance.attachObject;
			}
		}
		UpdateShopInfo();
	}

	// 에디트 오브젝트 추가 하기
	public bool AddAttachObject( bool IsStart = false, bool IsSetPrevCoord = false, int CoordX = 0, int CoordY = 0 )
	{
		// Returns true only when the requested saved tile was accepted; when it is false, an
		// object is still placed and registered.
		bool isPossibleSetPrev = false;
		if( m_ShopGoodsData == null )
		{
			RsDebug.LogWarning( "CDShopEditBottom.m_ShopGoodsData is null !!" );
			return false;
		}
		// Starting placements skip the cap; later ones stop once CurrentBuyCount reaches
		// SliderMaxCount.
		if( IsStart || CDShopEditBottom.Get.CurrentBuyCount < CDShopEditBottom.Get.SliderMaxCount )
		{
			// A new object starts at the tile under the camera, and
			// RsUtil.FindObjectPlacementTileCoord then moves it to a usable tile and sets
			// IsFindNearCoord.
			TileCoord ScreenCenterCoordinate = RsFieldTileMgr.Get.GetTileCoordByWorldPos( CameraCtrl.instance.m_tk2dCamera.transform.position );
			ZenteDex.GameContext.CDFieldObject oCDFieldObject = CDEditMode.Get.EditField.AddFieldObject( m_ShopGoodsData.ItemId, 0, false, ScreenCenterCoordinate.x, ScreenCenterCoordinate.y );
			if( null != oCDFieldObject )
			{
				ObjectManager.instance.AddFurniture( oCDFieldObject, true );
				m_CurrentAttachObject = ObjectManager.instance.GetFurnitureByClientKey( oCDFieldObject.FieldObject_ClientKey );
				ScreenCenterCoordinate = RsUtil.FindObjectPlacementTileCoord( CDEditMode.Get.EditField, m_CurrentAttachObject, false, ref IsFindNearCoord );
				if( null != m_CurrentAttachObject )
				{
					if( IsSetPrevCoord )
					{
						// The saved tile replaces the found one only if the object can move there.
						if( m_CurrentAttachObject.CheckFieldObjectMove( new TileCoord(CoordX, CoordY), false ) )
						{
							isPossibleSetPrev = true;
							ScreenCenterCoordinate.x = CoordX;
							ScreenCenterCoordinate.y = CoordY;
						}
					}
					// 데이터 숨기지 않고 에디트 모드로 에디트 오브젝트에 셋팅한다.
					// 0번 커서 위치에 배치할 오브젝트
					m_CurrentAttachObject.MyCoord = ScreenCenterCoordinate;
					m_CurrentAttachObject.transform.position = RsFieldTileMgr.Get.GetWorldPosByTileCoord( ScreenCenterCoordinate, eRsFieldZValue.Object );
				}
			}
			if( null != m_CurrentAttachObject )
			{
				m_CurrentAttachObject.EditModeOn();
			}
			// Registers the object with the context as one unit of this purchase.
			CDShopEditBottom.Get.AddBuyItem( m_CurrentAttachObject );
		}
		return isPossibleSetPrev;
	}

	/// <summary>
	/// Checks whether one more unit of shopId can be bought: the limit for one unit, room deco
	/// points for items with a negative DecoPoint, the deco penalty when it is in use, and payment.
	/// Returns true only when all pass and the circle UI is opened again. On failure after a buy,
	/// the shop modes close and a message shows for the first failing check, in that order.
	/// </summary>
	public bool CheckContinueShopEditBuy( int shopId, bool IsAfterBuy = false )
	{
		Goods_BuyPlaceType BuyPlaceType = Goods_BuyPlaceType.NormalShop_Edit;

		bool BuyPossible = false;
		bool IsEnoughLimitCount_Possible = false;
		bool IsEnoughDecoPoint_Possible = false;
		bool IsDecoPenalty_Impossible = false;
		bool IsPayment_Possible = false;
		Ref_PriceType	MessageType = Ref_PriceType.Max;

		DBC_ShopGoods ShopGoodsData = DBC_ShopGoods.GetData(shopId);

		if( null != ShopGoodsData )
		{
			int ItemId = ShopGoodsData.ItemId;

			IsEnoughLimitCount_Possible = RsGlobalUserMgr.Get.MyData.IsEnoughLimitCount(ItemId, 1);

			DBC_ItemData ItemData = DBC_ItemData.GetData(ItemId);

			if( ItemData != null )
			{
				if( ItemData.DecoPoint < 0 )
				{
					if( RsGlobalUserMgr.Get.MyData.GetCalculateDecoPoint( ItemData.ItemId ) >= 0 )
					{
						IsEnoughDecoPoint_Possible = true;
					}
				}
				else
				{
					IsEnoughDecoPoint_Possible = true;
				}
				IsPayment_Possible = RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(ItemData.BuyPriceType, ItemData.BuyPriceValue, true);
				MessageType = ItemData.BuyPriceType;
				if( ObjectManager.instance.UseDecoPenalty )
                {
					IsDecoPenalty_Impossible = RsGlobalUserMgr.Get.MyData.IsCheckDecoPenalty( ItemData.ItemId );
				}
			}
		}

		BuyPossible = IsEnoughLimitCount_Possible && IsEnoughDecoPoint_Possible && !IsDecoPenalty_Impossible && IsPayment_Possible;

		if( BuyPossible )
		{
			if( null == ShopGoodsData )
			{
				return false;
			}
			if( IsAfterBuy )
			{
				// After a buy, the reopen is queued as a task through _ShowCircleUI instead of
				// running inline.
				RsTask.Get.AddTaskAtNext( new RsTask_Enumerator( _ShowCircleUI( ShopGoodsData, BuyPlaceType, false ), 100, 0 ) );
			}
			else
			{
				RsUIMode.WindowShopEditCircle.ShowCircleUI( ShopGoodsData, BuyPlaceType, false );
			}
			return true;
		}
		else 
		{
			if( IsAfterBuy )
			{
				RsUIMode.EndList( RsUIMode.eOption.useWindowTask, new eRsUIMode[2]{
						eRsUIMode.Shop_Edit, eRsUIMode.Shop_Main,
						} 
				);
				if( !IsEnoughLimitCount_Possible )
				{
					// The generic failure message replaces the limit message only for a shared
					// limit group where the user is still under the item's own limit.
					bool IsLimitShare = true;
					if( null != ShopGoodsData )
					{
						int ItemId = ShopGoodsData.ItemId;
						DBC_ItemData ItemData = DBC_ItemData.GetData(ItemId);
						if( ItemData != null )
						{
							int LimitCount = RsNetGameData.Get.GetLimitShareGroupCount( ItemData.LimitShareGroupId, ItemId );
							if( 1 < LimitCount )
							{
								int LimitValueCount = RsGlobalUserMgr.Get.MyData.GetItemLimitCount( ItemData.LimitCntLevelArray, ItemData.LimitCntArray );
								int CurrentValueCount = RsGlobalUserMgr.Get.MyData.GetItemCurrentCount( ItemId );
								if( CurrentValueCount < LimitValueCount )
								{
									IsLimitShare = false;
								}
							}
						}
					}
					if( IsLimitShare )
					{
						RsString.MsgBox( Ref_MessageBox.Shop_Buy_Edit_Limit_Failed, null );
					}
					else
					{
						RsString.MsgBox( Ref_MessageBox.Shop_Buy_Failed, null );
					}
				}
				else if( !IsEnoughDecoPoint_Possible )
				{
					RsString.MsgBox( Ref_MessageBox.Shop_Buy_Edit_Deco_Failed, null );
				}
				else if( IsDecoPenalty_Impossible )
				{
					RsString.MsgBox( Ref_MessageBox.Item_Put_Deco_Penalty_Failed, null );
				}
				else if( !IsPayment_Possible && MessageType != Ref_PriceType.Max )
				{
					// 돈이 모자랍니다 메시지 출력
					RsUtil.ShowNotEnoughValueMsgBox( MessageType );
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Wraps ShowCircleUI in an enumerator so RsTask can run it; it finishes in a single step.
	/// </summary>
	private System.Collections.IEnumerator _ShowCircleUI( DBC_ShopGoods ShopGoodsData, Goods_BuyPlaceType BuyPlaceType, bool isFirstSetting )
	{
		RsUIMode.WindowShopEditCircle.ShowCircleUI( ShopGoodsData, BuyPlaceType, isFirstSetting );
		yield break;
	}
}
