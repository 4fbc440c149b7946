/*
 * Finishes a field object's upgrade and shows the result. Request_ItemUpgradeResult stores the
 * object and craft type and queues _UpgradeItemResult, which sends a Valrinor or client completion
 * request according to the network kind. Each response handler closes the finished-upgrade
 * balloon, updates the player's data, fills the main slot through the CDItemUpgradeResult context,
 * enters Upgrade_Result mode and then refreshes the listed widgets. On show the scroll layout is
 * filled with the crafting entries the upgrade opened, and the share button posts those entries to
 * the game feed.
 */
using UnityEngine;
using System;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using System.Collections;
using System.Collections.Generic;

[ContextLink(typeof(CDItemUpgradeResult))] // 필요한 사용 context object.

public class RsUIWindowItemUpgradeResult : RsUIWindow
{
    public RsUILayoutScrollView ItemUpgradeResultLayout;
    public RsUICommonItemInfo m_MainUpgradeItemSlot;
    public RsUIChildWidgetAlign m_MainAlign;
    public UIWidget[]  m_UpdateAnchorList;	//해제하면 갱신 시켜준다.
    public UIWidget[]  m_UpdateActiveList;	//해제 또는 체결을 할 때.

    /// <summary>
    /// Set by Request_ItemUpgradeResult and read by the request coroutine and both response
    /// handlers; currentCraftingType goes with it into SetItemUpgradeResultUI.
    /// </summary>
    RsPlacementObject currentObject = null;
    Ref_CraftType currentCraftingType;

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();
        // The share flag is set on every show, before the layout is filled from the opened
        // crafting list.
        CDItemUpgradeResult.Get.IsBtnShare = true;
        UpdateLayoutScroll(CDItemUpgradeResult.Get.OpenCraftingList);
        EventExecuteUpdateInfo();
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();

        // Layout items are cleared on hide, so each show rebuilds them from OpenCraftingList.
        if ( null != ItemUpgradeResultLayout ) {
            ItemUpgradeResultLayout.ClearLayout(false);
        }
    }

    protected override void OnUpdateUI()
    {
        base.OnUpdateUI();
    }

    // 결과 창에서 확인 버튼
    public void OnButton_Close()
    {
        RsUIMode.End(eRsUIMode.Upgrade_Result, RsUIMode.eOption.useWindowTask);
    }

    public void OnButton_Share()
    {
        // One feed entry per opened crafting slot, using its first item id; slots with no item ids
        // are skipped, so three slots with one empty give two entries.
        var feedContentInfo = new List<ContentInfo>();
        for ( int i = 0; i < CDItemUpgradeResult.Get.OpenCraftingList.Count; i++ ) {
            var slot = CDItemUpgradeResult.Get.OpenCraftingList[i];
            if ( slot.dbcCraftingData.GetItemIdArray.Length > 0 ) {
                var data = new ContentInfo();
                data.Type = Ref_OpenContentType.UPGRADE;
                data.ID = slot.dbcCraftingData.GetItemIdArray[0];
                feedContentInfo.Add(data);
            }
        }
        RsUIMode.WindowTimelineWrite.SetGameFeedWrite_Upgrade(Ref_GameFeed.UPGRADE, CDItemUpgradeResult.Get.MainUpgradeItemSlot.ItemId, feedContentInfo, false);
    }

    public void UpdateLayoutScroll(List<CDCraftingDetailSlot> DisplayItems)
    {
        // Does nothing when the layout or the list is missing; an empty list still reaches
        // AutoSettingLayout with a count of zero.
        if ( null != ItemUpgradeResultLayout && null != DisplayItems ) {
            List<RsUILayoutItem.DrawData> list = new List<RsUILayoutItem.DrawData>();
            for ( int i = 0; i < DisplayItems.Count; i++ ) {
                list.Add(new RsUILayoutCraftingDetailSlot.ItemSlotData(DisplayItems[i]));
            }
            ItemUpgradeResultLayout.AutoSettingLayout(false, list.Count, list);
        }
    }

    public void Request_ItemUpgradeResult(RsPlacementObject CurrentObject, Ref_CraftType CraftingType, bool IsPass = false)
    {
        // Both fields are stored before the null check, so a null object also clears the previous
        // target.
        currentObject = CurrentObject;

        currentCraftingType = CraftingType;

        if ( null == currentObject ) {
            return;
        }

        // Target is the same group's item one grade up, e.g. grade 3 for a grade 2 object; only
        // the Valrinor request sends it.
        var targetItemId = RsNetGameData.Get.GetNextGradeItemID(CurrentObject.dbcItemData.ItemGroupId, CurrentObject.dbcItemData.Grade + 1);
        RsTask.Get.Request(_UpgradeItemResult(IsPass, targetItemId), false);
    }

    IEnumerator _UpgradeItemResult(bool IsPass, int targetItemId)
    {
        if ( RsNetwork.Kind == eRsNetworkKind.Valrinor ) {
            CompleteUpgradeFieldObjectReq req = new CompleteUpgradeFieldObjectReq();
            req.fieldObjectId = currentObject.contextData.FieldObject_UniqueKey;
            req.isPass = IsPass;
            req.targetItemId = targetItemId;
            yield return RsNetwork.Get.RequestValrinor<CompleteUpgradeFieldObjectRes>(req, Res_ItemUpgradeResult_Valrinor);
        } else {
            var req = new ZenteDex.Network.REQ_ITEM_UPGRADE_RESULT();

            req.FieldObject_Uniquekey = currentObject.contextData.FieldObject_UniqueKey;
            // The client request names the object and its zone and carries IsPass, but not the
            // target item.
            req.Zone_UniqueKey = currentObject.contextData.Zone_UniqueKey;
            req.IsPass = IsPass;

            yield return RsNetwork.Get.Request<ZenteDex.Network.RES_ITEM_UPGRADE_RESULT>(req, Res_ItemUpgradeResult_Client);
        }
    }

    public eCommonResponse Res_ItemUpgradeResult_Valrinor(Ref_CmdResult cmdResult, CompleteUpgradeFieldObjectRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        // A price shortage shows the cash shortage message and stops here; other failures go on to
        // the next handler.
        if ( Ref_CmdResult.NOT_ENOUGH_PRICE == cmdResult ) {
            RsUtil.ShowNotEnoughValueMsgBox(Ref_PriceType.CASH);
            return eCommonResponse.PassThrough;
        }
        if ( Ref_CmdResult.SUCCESS != cmdResult ) {
            return eCommonResponse.NextExecute;
        }

        if ( null != currentObject && null != RsUIPanelFieldBalloon.Get ) {
            // The finished-upgrade balloon is closed before the player's data is updated.
            RsUIPanelFieldBalloon.Get.CloseBalloon(Ref_BalloonIconType.UPGRADEFINISH, currentObject.FieldObject_ClientKey);
        }

        RsGlobalUserMgr.Get.MyData.UpdateByItemUpgradeResult(res);

        // The result is built from the field object looked up by the id the server returned, not
        // from currentObject.
        var CurrentObjectInfo = RsGlobalUserMgr.Get.MyData.Home.CurrentField.GetFieldObjectByFieldObjectUniqueKey(res.updatedFieldObject.id);

        CDItemUpgradeResult.Get.SetItemUpgradeResultUI(CurrentObjectInfo, currentCraftingType, m_MainUpgradeItemSlot);
        SetContext(CDItemUpgradeResult.Get);

        // The result mode is entered first, then anchors and widget visibility are refreshed.
        RsUIMode.Begin(eRsUIMode.Upgrade_Result, RsUIMode.eOption.useWindowTask);

        if ( null != m_UpdateAnchorList ) {
            foreach ( var widget in m_UpdateAnchorList ) {
                if ( null != widget ) {
                    widget.UpdateAnchors();
                }
            }
        }

        if ( null != m_UpdateActiveList ) {
            foreach ( var widget in m_UpdateActiveList ) {
                if ( null != widget ) {
                    // These widgets are shown only when the upgrade opened new crafting.
                    RsUtil.SetActive(widget, CDItemUpgradeResult.Get.IsOpenCraftingByUpgrade);
                }
            }
        }

        EventExecuteUpdateInfo();

        return eCommonResponse.PassThrough;
    }

    public eCommonResponse Res_ItemUpgradeResult_Client(ZenteDex.GameData.Ref_CmdResult cmdResult, ZenteDex.Network.RES_ITEM_UPGRADE_RESULT res, EventArgs args)
    {
        // Same error handling as the Valrinor response, except that a price shortage here goes on
        // to the next handler like any other failure.
        if ( Ref_CmdResult.SERVER_CONNECT_FAILED == cmdResult || Ref_CmdResult.SERVER_TIMEOUT == cmdResult || Ref_CmdResult.CONNECT_ERROR == cmdResult ) {
            return eCommonResponse.PassThrough;
        }

        if ( Ref_CmdResult.SUCCESS != cmdResult ) {
            return eCommonResponse.NextExecute;
        }

        if ( null != currentObject && null != RsUIPanelFieldBalloon.Get ) {
            RsUIPanelFieldBalloon.Get.CloseBalloon(Ref_BalloonIconType.UPGRADEFINISH, currentObject.FieldObject_ClientKey);
        }

        RsGlobalUserMgr.Get.MyData.UpdateByItemUpgradeResult(res);

        // As in the Valrinor handler, the object is looked up by the key carried in the response.
        var CurrentObjectInfo = RsGlobalUserMgr.Get.MyData.Home.CurrentField.GetFieldObjectByFieldObjectUniqueKey(res.FieldObject_Uniquekey);
        
        CDItemUpgradeResult.Get.SetItemUpgradeResultUI(CurrentObjectInfo, currentCraftingType, m_MainUpgradeItemSlot);
        SetContext(CDItemUpgradeResult.Get);

        RsUIMode.Begin(eRsUIMode.Upgrade_Result, RsUIMode.eOption.useWindowTask);

        if ( null != m_UpdateAnchorList ) {
            foreach ( var widget in m_UpdateAnchorList ) {
                if ( null != widget ) {
                    widget.UpdateAnchors();
                }
            }
        }

        if ( null != m_UpdateActiveList ) {
            foreach ( var widget in m_UpdateActiveList ) {
                if ( null != widget ) {
                    RsUtil.SetActive(widget, CDItemUpgradeResult.Get.IsOpenCraftingByUpgrade);
                }
            }
        }

        // Refreshes the bound info after the context and widgets are set, as OnShowAfter does on
        // show.
        EventExecuteUpdateInfo();

        return eCommonResponse.PassThrough;
    }
}
