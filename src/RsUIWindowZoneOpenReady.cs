/*
 * Runs the zone-opening confirmation window. ShowZoneOpenReady stores the zone ID and starts the
 * ZoneOpen mode, OnShowBefore loads that zone into the shared CDUIZoneOpen context and focuses the
 * camera on it, and OnShowAfter binds the context and lists the required material items. Each open
 * button checks the context's conditions and then sends an open request with a chosen currency.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;

[ContextLink(typeof(CDUIZoneOpen))]
public class RsUIWindowZoneOpenReady : RsUIWindow
{
	public RsUILayoutScrollView		   LayoutScroll;
	public RsUIChildWidgetAlign       TopAlign;

	public RsUIOpenConditionItem[]	  OpenConditionItems;

	protected int mCurrentZoneID = 0;
	
	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();

		// The true argument also collects inactive condition items.
		OpenConditionItems = this.gameObject.GetComponentsInChildren<RsUIOpenConditionItem>(true);
	}
	
	protected override void OnShowBefore()
	{
		base.OnShowBefore();

		// Relies on mCurrentZoneID having been set by ShowZoneOpenReady before the window shows.
		CDUIZoneOpen.Get.InitZoneOpen( DBC_ZoneList.GetData(mCurrentZoneID) );

        

        if (RsFieldTileMgr.Get != null)
        {
            RsFieldZone CurrentZone = null;
            RsFieldTileMgr.Get.GetFieldZone(CDUIZoneOpen.Get.Zone_ID, out CurrentZone);
            if (CurrentZone != null && CurrentZone.gameObject != null && CameraCtrl.instance != null)
            {
                CameraCtrl.instance.FocusTarget(CurrentZone.gameObject);
            }
        }
    }

	protected override void OnShowAfter()
	{
		base.OnShowAfter();

		SetContext( CDUIZoneOpen.Get );

		if( LayoutScroll != null )
		{
			List<RsUILayoutItem.DrawData>	sotreSlots = new List<RsUILayoutItem.DrawData>();
			// Builds one material slot per required item in the context's collection.
			foreach(CDItemMaterialSlot element in CDUIZoneOpen.Get.ReqItemCollection.Items)
			{
				CDItemMaterialSlot	  prevMaterialSlot = element;
				RsUILayoutMaterialItemSlot.ItemSlotData	  newSlotData = new RsUILayoutMaterialItemSlot.ItemSlotData(prevMaterialSlot);
				sotreSlots.Add(newSlotData);
			}
						
			LayoutScroll.AutoSettingLayout (false, sotreSlots.Count, sotreSlots);
		}

		if( TopAlign != null )
		{
			TopAlign.ReAlign ();
		}


		RsFieldZone CZinfo = null;
		RsFieldTileMgr.Get.GetFieldZone(11,out CZinfo);
	}
	
	public void ShowZoneOpenReady(int zoneID)
	{
		if( RsUIMode.IsCanBegin(eRsUIMode.ZoneOpen) )
		{
			// The ID must be stored before Begin, since showing the window reads it.
			mCurrentZoneID = zoneID;
			RsUIMode.Begin(eRsUIMode.ZoneOpen, RsUIMode.eOption.useWindowTask);
		}
	}
	
	public void OnButton_OpenWithGold()
	{
		if (!CDUIZoneOpen.Get.IsOpenConditionOk)
		{
			RsString.MsgBox(Ref_MessageBox.Zone_Open_Failed);
		}
		else if (!CDUIZoneOpen.Get.IsReqItemAllOk)
		{
			RsString.MsgBox(Ref_MessageBox.Zone_Open_Failed_No_Item);
		}
		else
		{
			RsRequest.Do_OpenZone(CDUIZoneOpen.Get.Zone_ID, Ref_PriceType.GOLD, CDUIZoneOpen.Get.GoldValue);
		}
	}
	
	/// <summary>
	/// Unlike the gold, heart and action point paths, paying with cash skips the required-item
	/// check.
	/// </summary>
	public void OnButton_OpenWithCash()
	{
		if (!CDUIZoneOpen.Get.IsOpenConditionOk)
		{
			RsString.MsgBox(Ref_MessageBox.Zone_Open_Failed);
		}
		else
		{
			RsRequest.Do_OpenZone(CDUIZoneOpen.Get.Zone_ID, Ref_PriceType.CASH, CDUIZoneOpen.Get.CashValue);
		}
	}
	
	public void OnButton_OpenWithHeart()
	{
		if (!CDUIZoneOpen.Get.IsOpenConditionOk)
		{
			RsString.MsgBox(Ref_MessageBox.Zone_Open_Failed);
		}
		else if (!CDUIZoneOpen.Get.IsReqItemAllOk)
		{
			RsString.MsgBox(Ref_MessageBox.Zone_Open_Failed_No_Item);
		}
		else
		{
			RsRequest.Do_OpenZone(CDUIZoneOpen.Get.Zone_ID, Ref_PriceType.HEART, CDUIZoneOpen.Get.HeartValue);
		}
	}
	
	public void OnButton_OpenWithActionPoint()
	{
		if (!CDUIZoneOpen.Get.IsOpenConditionOk)
		{
			RsString.MsgBox(Ref_MessageBox.Zone_Open_Failed);
		}
		else if (!CDUIZoneOpen.Get.IsReqItemAllOk)
		{
			RsString.MsgBox(Ref_MessageBox.Zone_Open_Failed_No_Item);
		}
		else
		{
			RsRequest.Do_OpenZone(CDUIZoneOpen.Get.Zone_ID, Ref_PriceType.ACTIONPOINT, CDUIZoneOpen.Get.ActionPointValue);
		}
	}

	/// <summary>
	/// Finds the item's index in ReqItemIdArray and returns the value at the same index. For
	/// example, IDs {500, 700} with values {3, 8} return 8 for 700. The result is 0 when no zone is
	/// set, the data is missing, or the item isn't required.
	/// </summary>
	public int CurrentZoneOpenRequireCount(int CurrentTargetItemId)
	{
		if(0 != mCurrentZoneID)
		{
			DBC_ZoneList data = DBC_ZoneList.GetData(mCurrentZoneID);
			
			if(data != null)
			{
				for(int i = 0; i < data.ReqItemIdArray.Length; i ++)
				{
					if(CurrentTargetItemId == data.ReqItemIdArray[i])
					{
						if(data.ReqItemValueArray.Length > i)
						{
							return data.ReqItemValueArray[i];
						}
					}
				}
			}
		}

		return 0;
	}
}
