/*
 * Drives the upgrade window for a placed field object. OpenItemUpgradeUI remembers the object,
 * fills the top info and material slots through the CDItemUpgrade context and, unless only
 * refreshing, enters Upgrade_Ready mode. OnButton_Start_Upgrade checks the price, asks for
 * confirmation when it is cash, and queues _UpgradeItem, which sends a Valrinor or a client
 * request depending on the network kind. Both response handlers update the player's data, refresh
 * the object's upgrade balloon and return to Room mode. IsHideWindow and currentObject let the
 * window rebuild itself when it is shown again after a hide.
 */
using UnityEngine;
using System;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using System.Collections;
using System.Collections.Generic;

[ContextLink(typeof(CDItemUpgrade))] // 필요한 사용 context object.

public class RsUIWindowItemUpgrade : RsUIWindow
{
    public RsUICommonItemInfo m_TopDataInfo;

    /// <summary>
    /// Filled once in OnAwakeUI from the child slots and handed to CDItemUpgrade each time the
    /// window is filled or refreshed.
    /// </summary>
    private RsUIItemMaterialSlot[] m_ItemMaterialSlots;

    CDFieldObject currentObject = null;

    public GameObject[] OddPosition;
    public GameObject[] EvenPosition;
    
    /// <summary>
    /// Set when the window hides and cleared after a successful OpenItemUpgradeUI, so OnShowAfter
    /// only rebuilds after a hide.
    /// </summary>
    bool IsHideWindow = false;

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        m_ItemMaterialSlots = GetComponentsInChildren<RsUIItemMaterialSlot>();
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();
        // Rebuilds with IsOnlyUpdate true, so showing again refreshes the contents without
        // beginning Upgrade_Ready a second time.
        if ( IsHideWindow && currentObject != null ) {
            OpenItemUpgradeUI(currentObject, true);
        }
    }
    protected override void OnHideAfter()
    {
        // The room character and friend avatars are turned back on only when neither Craft_Select
        // nor Upgrade_Ready is the current mode.
        if ( !RsUtil.IsExistModeNow(eRsUIMode.Craft_Select, eRsUIMode.Upgrade_Ready) ) {
            RsObjectHandler.UniqueRoomCharHandler.IsObjectActive = true;
            if ( null != RsFriendAvatarManager.GET ) {
                RsFriendAvatarManager.GET.SetActiveAll(true);
            }
        }

        IsHideWindow = true;
    }

    public void UpdateUIByItemChange()
    {
        CDItemUpgrade.Get.UpdateUIByItemChange(m_ItemMaterialSlots);
    }

    public void OpenItemUpgradeUI(CDFieldObject CraftingObject, bool IsOnlyUpdate = false)
    {
        if ( null != CraftingObject ) {
            // Stored before the upgradeable check, so a non-upgradeable object still becomes
            // currentObject even though nothing is filled in.
            currentObject = CraftingObject;
            if ( null != CraftingObject.ItemData ) {
                if ( false == CraftingObject.ItemData.Upgradeable ) {
                    return;
                }
                CDItemUpgrade.Get.SetItemUpgradeUI(CraftingObject, m_TopDataInfo, m_ItemMaterialSlots);
                SetContext(CDItemUpgrade.Get);

                if ( !IsOnlyUpdate ) {
                    RsUIMode.Begin(eRsUIMode.Upgrade_Ready, RsUIMode.eOption.useWindowTask);
                }
                
                this.IsHideWindow = false;
            }
        }
    }

    /// <summary>
    /// Returns how many of the given material the next grade needs. The first matching index in
    /// ReqItemIdArray picks the value at that index in ReqItemValueArray: with ids {101, 205} and
    /// values {3, 7}, item 205 gives 7. Returns 0 when there is no next grade, no id list or no
    /// match.
    /// </summary>
    public int CurrentUpgradeOpenRequireCount(int CurrentTargetItemId)
    {
        if ( null != CDItemUpgrade.Get.NextItemData && null != CDItemUpgrade.Get.NextItemData.ReqItemIdArray ) {
            for ( int i = 0; i < CDItemUpgrade.Get.NextItemData.ReqItemIdArray.Length; i++ ) {
                if ( CurrentTargetItemId == CDItemUpgrade.Get.NextItemData.ReqItemIdArray[i] && 
                    CDItemUpgrade.Get.NextItemData.ReqItemValueArray.Length > i ) {
                    return CDItemUpgrade.Get.NextItemData.ReqItemValueArray[i];
                }
            }
        }
        return 0;
    }

	public void OnButton_Impossible_Upgrade()
	{
		// Missing materials are reported first; the decoration point message appears only when
		// materials are enough.
		if( !CDItemUpgrade.Get.EnoughMaterial )
		{
		RsString.MsgBox(Ref_MessageBox.ItemUpgrade_Failed);	
		}
		else if( !CDItemUpgrade.Get.IsRangeDecoPoint )
		{
			RsString.MsgBox(Ref_MessageBox.Item_Upgrade_Deco_Failed);
		}
	}

    public void OnButton_Start_Upgrade()
    {
        if ( null == currentObject ) {
            return;
        }

        if ( null == CDItemUpgrade.Get.NextItemData ) {
            return;
        }

        var priceType = CDItemUpgrade.Get.NextItemData.BuyPriceType;
	    // Only a true result from PaymentPrice lets the upgrade go on; otherwise the shortage
	    // message for this price type is shown.
	    bool IsPaymentPrice = RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(priceType, CDItemUpgrade.Get.NextItemData.BuyPriceValue, true);
	    if( IsPaymentPrice )
        {
            // Cash prices need the player's confirmation through Msg_UpgradeItem; nothing is sent
            // if the cash price type has no table entry.
            if ( Ref_PriceType.CASH == priceType ) {    // 캐쉬를 때면 물어 보고 때자.
                var dbcCashPriceType = ZenteDex.GameData.DBC_PriceType.GetData((int)priceType, true);
                if ( null == dbcCashPriceType ) return;

                RsString.MsgBox(Ref_MessageBox.Cash_Pay_Ask, Msg_UpgradeItem, CDItemUpgrade.Get.NextItemData.BuyPriceValue, dbcCashPriceType.Name);
            } else {
                RsTask.Get.Request(_UpgradeItem(), false);
            }
        }
	    else
	    {
		RsUtil.ShowNotEnoughValueMsgBox(priceType);
	    }
    }

    void Msg_UpgradeItem(RsUIMessageBox msgBox, Type_MessageBoxResult result)
    {
	    if(result != Type_MessageBoxResult.OK)
	    {
            return;
	    }
	    RsTask.Get.Request(_UpgradeItem(), false);
    }
    IEnumerator _UpgradeItem()
    {
        if ( RsNetwork.Kind == eRsNetworkKind.Valrinor ) {
            var dbcItemData = currentObject.ItemData;
            if ( dbcItemData != null ) {
                BeginUpgradeFieldObjectReq req = new BeginUpgradeFieldObjectReq();
                req.fieldObjectId = currentObject.FieldObject_UniqueKey;
                // Targets the same group's item one grade higher, so a grade 2 object asks for the
                // group's grade 3 item.
                req.targetItemId = RsNetGameData.Get.GetNextGradeItemID(dbcItemData.ItemGroupId, dbcItemData.Grade + 1);
                yield return RsNetwork.Get.RequestValrinor<BeginUpgradeFieldObjectRes>(req, Res_ItemUpgrade_Valrinor);
            }
        } else {
            // The client request names the object by its unique key together with the field
            // currently open.
            var req = new ZenteDex.Network.REQ_ITEM_UPGRADE();

            req.FieldObject_Uniquekey = currentObject.FieldObject_UniqueKey;
            req.Field_ID = RsGlobalUserMgr.Get.MyData.Home.CurrentField.Field_ID;

            yield return RsNetwork.Get.Request<ZenteDex.Network.RES_ITEM_UPGRADE>(req, Res_ItemUpgrade_Client);
        }
    }

    public eCommonResponse Res_ItemUpgrade_Valrinor(ZenteDex.GameData.Ref_CmdResult cmdResult, BeginUpgradeFieldObjectRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        // Any failure is left to the next handler and the player's data stays untouched.
        if ( Ref_CmdResult.SUCCESS != cmdResult ) {
            return eCommonResponse.NextExecute;
        }

        RsGlobalUserMgr.Get.MyData.UpdateByItemUpgrade(res);

        if ( null != RsUIPanelFieldBalloon.Get ) {
            RsUIPanelFieldBalloon.Get.SettingUpgradeProgressBalloon(currentObject, false, true);
        }

        RsUIMode.Begin(eRsUIMode.Room, RsUIMode.eOption.useWindowTask);

        return eCommonResponse.PassThrough;
    }

    public eCommonResponse Res_ItemUpgrade_Client(ZenteDex.GameData.Ref_CmdResult cmdResult, ZenteDex.Network.RES_ITEM_UPGRADE res, EventArgs args)
    {
        // Connection failures and timeouts return PassThrough, while other failures go on to the
        // next handler.
        if ( Ref_CmdResult.SERVER_CONNECT_FAILED == cmdResult || Ref_CmdResult.SERVER_TIMEOUT == cmdResult || Ref_CmdResult.CONNECT_ERROR == cmdResult ) {
            return eCommonResponse.PassThrough;
        }

        if ( Ref_CmdResult.SUCCESS != cmdResult ) {
            return eCommonResponse.NextExecute;
        }

        RsGlobalUserMgr.Get.MyData.UpdateByItemUpgrade(res);

        if ( null != currentObject ) {
            // Only this path sets the object's upgrade end time, taken from the response's
            // GrowthTime.
            currentObject.SetUpgradeEndTime(res.GrowthTime);
            if ( null != RsUIPanelFieldBalloon.Get ) {
                RsUIPanelFieldBalloon.Get.SettingUpgradeProgressBalloon(currentObject, false, true);
            }
        }

        RsUIMode.Begin(eRsUIMode.Room, RsUIMode.eOption.useWindowTask);

        return eCommonResponse.PassThrough;
    }
}
