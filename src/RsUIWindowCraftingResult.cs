/*
 * Shows the outcome of a crafting request and, as the window hides, hands its rewards to
 * RsUIPanelResultObjMgr. A SetCraftingResultWindow overload switches the UI mode from
 * Craft_Loading to Craft_Result, opens any level-up window, and fills CDCraftingResult with the
 * response and the slots found in OnAwakeUI. After showing, OnUpdateUI realigns the slot,
 * background and main widgets on successive frames.
 */
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using System;
using System.Collections.Generic;
using UnityEngine;

[ContextLink(typeof(CDCraftingResult))]
public class RsUIWindowCraftingResult : RsUIWindow
{
    /// <summary>
    /// Used as ordered stages rather than combined flags: ReAlign moves Slot to BG to Main to End,
    /// one step per OnUpdateUI call, and End means no realignment is pending.
    /// </summary>
    [FlagsAttribute]
    public enum eAlignState : int
    {
        Slot = 1,
        BG = 2,
        Main = 4,
        End = 8,
    }
    public RsUICommonItemInfo m_MainGetItemSlot;
    public UIWidget m_RareGetItemWidget;
    /// <summary>
    /// Filled in OnAwakeUI; stays null when m_RareGetItemWidget is unset, and is then passed as
    /// null to SetCraftingResultContext.
    /// </summary>
    RsUICommonItemInfo[] m_RareGetItemSlots;

    public RsUIChildWidgetAlign m_MainAlign;
    public RsUIChildWidgetAlign m_BGAlign;
    public RsUIChildWidgetAlign m_SlotAlign;

    eAlignState m_AlignState = eAlignState.End;

    /// <summary>
    /// Set by SetCraftingResultWindow; when true, OnButton_Close skips the crafting step check.
    /// </summary>
    bool IsLevelUp = false;

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        if (m_RareGetItemWidget != null)
        {
            // The true argument includes inactive children, so slots hidden in the prefab are
            // found too.
            m_RareGetItemSlots = m_RareGetItemWidget.GetComponentsInChildren<RsUICommonItemInfo>(true);
        }
    }
    

    protected override void OnShowAfter()
    {
        base.OnShowAfter();
        m_AlignState = eAlignState.Slot;
    }

    void ReAlign()
    {
        // Only one branch runs per call, so Slot, BG and Main are realigned on three consecutive
        // frames. If the align for the current stage is null, no branch matches and the state
        // stays put, so the later stages are not realigned.
        if (m_SlotAlign != null && m_AlignState == eAlignState.Slot)
        {
            m_SlotAlign.ReAlign();
            m_AlignState = eAlignState.BG;
        }
        else if (m_BGAlign != null && m_AlignState == eAlignState.BG)
        {
            m_BGAlign.ReAlign();
            m_AlignState = eAlignState.Main;
        }
        else if (m_MainAlign != null && m_AlignState == eAlignState.Main)
        {
            m_MainAlign.ReAlign();
            m_AlignState = eAlignState.End;
        }
    }

    protected override void OnHideBefore()
    {
        base.OnHideBefore();
    }

    protected override void OnHideActionStart()
    {
        base.OnHideActionStart();

        if (RsUIPanelResultObjMgr.Get != null)
        {
            // Passed by ref to every AddItem and AddExp call below, so each reward takes the next
            // running index: main item, then experience, then each rare item in list order.
            int itemIndex = 0;
            if (CDCraftingResult.Get.GetMainItemId != 0)
            {
                int itemId = CDCraftingResult.Get.GetMainItemId;
                int itemAmount = CDCraftingResult.Get.GetMainItemCount;
                // Rewards start from the main slot's position, or from the window itself when that
                // slot is unassigned; experience and rare items use the same fallback.
                RsUIPanelResultObjMgr.Get.AddItem(itemId, itemAmount, ref itemIndex, false, m_MainGetItemSlot != null ? m_MainGetItemSlot.transform.position : this.transform.position);

            }

            if (CDCraftingResult.Get.GetCurrentAddExp != 0)
            {
                long itemAmount = CDCraftingResult.Get.GetCurrentAddExp;
                RsUIPanelResultObjMgr.Get.AddExp(itemAmount, RsGlobalUserMgr.Get.MyData.LevelInfo.UserExp, ref itemIndex, false, m_MainGetItemSlot != null ? m_MainGetItemSlot.transform.position : this.transform.position);
            }
        
            if (CDCraftingResult.Get.RareGetItemInfoList != null && CDCraftingResult.Get.RareGetItemInfoList.Count > 0)
            {
                for (int i = 0; i < CDCraftingResult.Get.RareGetItemInfoList.Count; i++)
                {
                    CDCommonItemInfo itemData = CDCraftingResult.Get.RareGetItemInfoList[i];
                    RsUIPanelResultObjMgr.Get.AddItem(itemData.ItemId, itemData.ItemCount, ref itemIndex, false, m_MainGetItemSlot != null ? m_MainGetItemSlot.transform.position : this.transform.position);
                }
            }
        }

        CDHudDisplay.SettingEnd();
    }

    protected override void OnUpdateUI()
    {
        base.OnUpdateUI();

        if (m_AlignState != eAlignState.End)
        {
            ReAlign();
        }
    }

    public void SetCraftingResultWindow(RES_CRAFTING_MAKEITEM res_client, ResLevelUpInfo res_levelupInfo)
    {
        // The mode change from Craft_Loading to Craft_Result happens inside a named show/hide
        // batch, closed under the same name with the Craft_Result mode arguments.
        RsUIGlobalWindowMgr.Get.BeginShowHideBatchProcessing("CraftingResultProcess");
        RsUIMode.End(eRsUIMode.Craft_Loading, RsUIMode.eOption.None);
        RsUIMode.Begin(eRsUIMode.Craft_Result, RsUIMode.eOption.useWindowTask);
        RsUIGlobalWindowMgr.Get.EndShowHideBatchProcessing("CraftingResultProcess", new RsUIModeArgs(eRsUIMode.Craft_Result, eRsUIMode.None), true);

        IsLevelUp = false;
        if (res_levelupInfo != null && res_levelupInfo.IsLevelUp)
        {
            IsLevelUp = true;
            CDLevelUpResult.Get.ShowWindowByCraftingResult_Client(res_levelupInfo);
        }

        CDCraftingResult.Get.IsBtnShare = true;
        if (res_client != null)
        {
            int count = RsUIMode.WindowCraftingMake.GetCurrentMakeCount();
            CDCraftingResult.Get.SetCraftingResultContext(res_client, m_MainGetItemSlot, m_RareGetItemSlots, count);
        }
        SetContext(CDCraftingResult.Get);
    }

    public void SetCraftingResultWindow(CraftItemRes res_Valrinor, List<LevelUpInfo> res_levelupInfos)
    {
        RsUIGlobalWindowMgr.Get.BeginShowHideBatchProcessing("CraftingResultProcess");
        RsUIMode.End(eRsUIMode.Craft_Loading, RsUIMode.eOption.None);
        RsUIMode.Begin(eRsUIMode.Craft_Result, RsUIMode.eOption.useWindowTask);
        RsUIGlobalWindowMgr.Get.EndShowHideBatchProcessing("CraftingResultProcess", new RsUIModeArgs(eRsUIMode.Craft_Result, eRsUIMode.None), true);

        IsLevelUp = false;
        // Unlike the other overload, any non-null list counts as a level-up, even an empty one.
        if (res_levelupInfos != null)
        {
            IsLevelUp = true;
            CDLevelUpResult.Get.ShowWindowByCraftingResult_Valrinor(res_levelupInfos);
        }

        CDCraftingResult.Get.IsBtnShare = true;
        if (res_Valrinor != null)
        {
            int count = RsUIMode.WindowCraftingMake.GetCurrentMakeCount();
            CDCraftingResult.Get.SetCraftingResultContext(res_Valrinor, m_MainGetItemSlot, m_RareGetItemSlots, count);
        }
        SetContext(CDCraftingResult.Get);
    }
    #region 버튼
    public void OnButton_Close()
    {
        RsUIMode.EndList(RsUIMode.eOption.None, eRsUIMode.Craft_Result);

        if (IsLevelUp == false)
        {
            RsCraftingStepMgr.Get.CheckStepAfterCrafting();
        }
    }

    public void OnButton_Share()
    {
        // One CRAFTING entry per rare item; with no rare items the list is empty and only the main
        // item id is passed with it.
        List<ContentInfo> selectedContentInfoList = new List<ContentInfo>();

        for (int i = 0; i < CDCraftingResult.Get.RareGetItemInfoList.Count; i++)
        {
            CDCommonItemInfo cdCommonItemInfo = CDCraftingResult.Get.RareGetItemInfoList[i];

            ContentInfo contentInfo = new ContentInfo();
            contentInfo.Type = Ref_OpenContentType.CRAFTING;
            contentInfo.ID = cdCommonItemInfo.ItemId;
            selectedContentInfoList.Add(contentInfo);
        }

        RsUIMode.WindowTimelineWrite.SetGameFeedWrite_Craft(ZenteDex.GameData.Ref_GameFeed.CRAFT, CDCraftingResult.Get.MainGetItemInfo.ItemId, selectedContentInfoList);
    }
    #endregion
}
