/*
 * Controls the flip, info, confirm and cancel buttons around an object being placed from the shop.
 * ShowCircleUI starts shop edit mode and hands the goods to the bottom window's SetShopEditBottom.
 * Only if that succeeds does it set the buttons and enter Shop_Edit mode. HideCircleUI ends edit
 * mode and clears the placed objects. Confirm runs a price check, and its callback saves positions
 * and sends one buy request covering every placed copy.
 */
using UnityEngine;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;

public class RsUIWindowShopEditCircle : RsUIWindow
{
	public RsUIButton FlipButton;
	public RsUIButton InfoButton;
	public RsUIButton ConfirmButton;
	public RsUIButton CancelButton;

	/// <summary>
	/// True from a successful ShowCircleUI until HideCircleUI; while it is set, OnUpdateUI moves
	/// the circle with the edited object.
	/// </summary>
	bool isShow = false;
	[HideInInspector]
	public bool IsShopEdit = false;
	// 확장을 위해 사용 - 다른 곳에서는 참조 금지
	DBC_ShopGoods ShopGoodsData = null;
	Goods_BuyPlaceType BuyPlaceType;
	#region Function
	/// <summary>
	/// 원형 UI 보여 주기
	/// </summary>
	public void ShowCircleUI( DBC_ShopGoods ShopGoodsData, Goods_BuyPlaceType BuyPlaceType, bool isFirstSetting = true )
	{
		if( ShopGoodsData == null)
		{
			RsDebug.LogWarning( "ShopGoodsData is null !!" );
			return;
		}
		// Edit mode must be set up before SetShopEditBottom, which uses it for placement and may
		// end it on failure.
		CDEditMode.Get.Init( RsGlobalUserMgr.Get.MyData, CDEditMode.eKind.ShopEdit, new Ref_ItemType[] { Ref_ItemType.PLACEITEM } );
		this.BuyPlaceType = BuyPlaceType;
		this.ShopGoodsData = ShopGoodsData;
		isShow = true;
		IsShopEdit = true;
		if( RsUIMode.WindowShopEditBottom.SetShopEditBottom( ShopGoodsData ) )
		{
			
			// In the tutorial all four buttons are disabled; otherwise only wall furniture blocks
			// flipping.
			if( Constants.IsStartTutorial )
			{
				FlipButton.isEnabled = false;
				InfoButton.isEnabled = false;
				ConfirmButton.isEnabled = false;
				CancelButton.isEnabled = false;
			}
			else
			{
				InfoButton.isEnabled = true;
				ConfirmButton.isEnabled = true;
				CancelButton.isEnabled = true;
				if (null != ObjectManager.instance.attachObject )
				{
					if( ObjectManager.instance.attachObject.ObjectKind == eRsFieldObjectKind.Furniture_Wall )
					{
					    FlipButton.isEnabled = false;
					}
					else
					{
					    FlipButton.isEnabled = true;
					}
                }
            }
            // Confirm is disabled once the deco penalty rate has reached its maximum.
            IsCheckDecoPenaltyRateMax();


			// Room characters and friend avatars are hidden while editing; OnHideAfter shows them
			// again.
			RsObjectHandler.UniqueRoomCharHandler.IsObjectActive = false;
			if (RsFriendAvatarManager.GET != null)
				RsFriendAvatarManager.GET.SetActiveAll(false);

			RsUIMode.Begin( eRsUIMode.Shop_Edit, RsUIMode.eOption.useWindowTask );
		}
		else
		{
			// A failed setup leaves the flags cleared, so the circle neither shows nor follows
			// objects.
			isShow = false;
			IsShopEdit = false;
		}
	}
	public bool IsCheckDecoPenaltyRateMax()
	{
		if( RsGlobalUserMgr.Get.MyData.Profile.DecoPenaltyRate >= RsGlobalUserMgr.Get.MyData.Profile.DecoPenaltyRateMax )
		{
			ConfirmButton.isEnabled = false;
			return false;
		}
		return true;
	}

	public void DeleteCurrentAttachObject()
	{
		CDShopEditBottom.Get.ClearAllBuyItem();
	}
	/// <summary>
	/// Cancels pending edits, releases the wandering lock taken in OnShowBefore, ends edit mode and
	/// removes placed objects.
	/// </summary>
	public void HideCircleUI()
	{
		ObjectManager.instance.EditCancel();
		ObjectManager.instance.AllEditComplete();
		isShow = false;
		IsShopEdit = false;
		ObjectManager.instance.SetWanderingLock(eRsWanderingLock.ShopEdit, false);
		CDEditMode.Get.End( CDEditMode.eKind.ShopEdit );	// 에디트 모드를 종료
		DeleteCurrentAttachObject();
	}
	#endregion

	#region Unity
	protected override void OnShowBefore()
	{
		base.OnShowBefore();
		ObjectManager.instance.SetWanderingLock(eRsWanderingLock.ShopEdit, true);
	}
	protected override void OnShowAfter()
	{
		base.OnShowAfter();
		RsUIMode.WindowRoomEditDecoPenalty.ShowTalk(false);
	}
	protected override void OnHideAfter()
	{
		base.OnHideAfter();
		RsObjectHandler.UniqueRoomCharHandler.IsObjectActive = true;
		if (RsFriendAvatarManager.GET != null)
			RsFriendAvatarManager.GET.SetActiveAll(true);
	}
	protected override void OnUpdateUI()
	{
		base.OnUpdateUI();
		if( isShow && ObjectManager.instance!=null && ObjectManager.instance.isEditMode )
		{
			ObjectManager.instance.MoveCircleUI(gameObject);
		}
	}
	#endregion

	#region ClickEvent
	/// <summary>
	/// 정보
	/// </summary>
	public void OnButton_ShowItemInfo()
	{
		if (ObjectManager.instance.attachObject != null)
		{
			RsUIMode.WindowItemInfo.ShowItemInfo(ObjectManager.instance.attachObject.contextData, true);
		}
	}
	/// <summary>
	/// 취소
	/// </summary>
	public void OnButton_Cancel()
	{
		HideCircleUI();
		RsUIMode.WindowShop.IsUpdateTab = false;
		RsUIMode.End( eRsUIMode.Shop_Edit, RsUIMode.eOption.useWindowTask );
		RsFieldDepthChecker.SettingDepth( RsFieldDepthChecker.eSettingDepthOption.Field, "RsUIWindowShopEditCircle.OnButton_Cancel" );
	}
	/// <summary>
	/// 돌리기
	/// </summary>
	public void OnButton_Flip()
	{
		ObjectManager.instance.FlipAttatchObject();
	}
	/// <summary>
	/// 확정
	/// </summary>
	public void OnButton_Purchase()
	{
		// Nothing happens when no copies count; otherwise OnPurchaseProcess is passed as the
		// callback of the price check for that count.
		int BuyGoodsCount = CDShopEditBottom.Get.GetContinuousBuyGoodsCount( ShopGoodsData );
		if( BuyGoodsCount == 0 )
		{
			return;
		}
		RsUtil.CheckShopItemPrice( ShopGoodsData, BuyGoodsCount, true, new System.Action( OnPurchaseProcess ) );
	}

	private void OnPurchaseProcess()
	{
		// Positions are saved first, then every placed copy is sent in a single buy request.
		ObjectManager.instance.SaveEditPosition( false );
		var ContinuousBuyGoods = CDShopEditBottom.Get.GetContinuousBuyGoods( ShopGoodsData );
		if( null == ContinuousBuyGoods )
		{
			return;
		}
		// During the tutorial, farm purchases add to the tutorial farm count and record the
		// attached object's tile.
		if( Constants.IsStartTutorial && ShopGoodsData.ItemId == Constants.Farm_Id )
		{					// 튜토리얼 관련 설정
			RsTutorialManager.GET.BuyFarmCount += ContinuousBuyGoods.Count;
			if( ObjectManager.instance.attachObject != null )
			{
				RsTutorialManager.GET.Field_FarmCoords.Add( ObjectManager.instance.attachObject.MyCoord );
			}
		}
		RsTask.Get.Request( RsRequest._Continuorus_Buy_Goods( ShopGoodsData.ShopID, ShopGoodsData.ItemId, ContinuousBuyGoods ) );
	}
	#endregion
}
