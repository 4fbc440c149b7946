/*
 * Tooltip that shows farm or pet-food details through the shared CDFarmData context. Both show
 * methods attach the tooltip to a followed transform, fill CDFarmData, and then open the window.
 * OnShowAfter then binds that context, refreshes the bound widgets and keeps the tooltip inside
 * the camera view.
 */
using UnityEngine;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;

[ContextLinkAttribute( typeof( CDFarmData ) )]
public class RsUIWindowFarmingInfo : RsUIWindowToolTip
{
	protected override void OnShowAfter()
	{
		base.OnShowAfter();
		
		SetContext( CDFarmData.Get );
		EventExecuteUpdateInfo();
		SetRestrictInCamera();
	}
	
	
	public void ShowFarmingInfo( DBC_FarmData dbcFarmData, Transform followTrans, eRsUITooltipOption option, UIWidget.Pivot pivot )
	{
		SetFollowTrans( followTrans, option, pivot );
		CDFarmData.Get.InitFarmData( dbcFarmData );
		ShowWindow();
	}
	
	public void ShowPetFoodInfo( DBC_ItemData dbcItemData, Transform followTrans, eRsUITooltipOption option, UIWidget.Pivot pivot )
	{
		if( dbcItemData == null )
		{
			return;
		}
		
		// The pet-food entry is keyed by the item's UseAloneValue. If it is missing, nothing is
		// shown and the follow target is left unchanged.
		DBC_PetFoodType petFoodType = DBC_PetFoodType.GetData( dbcItemData.UseAloneValue, true );
		if( petFoodType == null )
		{
			return;
		}
		
		
		SetFollowTrans( followTrans, option, pivot );
		
		// The owned count is read at show time and passed along with the experience and cooldown
		// values of the food type.
		int ownCnt = RsGlobalUserMgr.Get.MyData.GetItemCurrentCount( dbcItemData.ItemId, false, false, false );
		
		CDFarmData.Get.InitData( dbcItemData.Name, dbcItemData.Desc, petFoodType.PetEatAddExp, petFoodType.PetEatCoolTime, ownCnt );
		ShowWindow();
	}
}
