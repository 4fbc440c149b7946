/*
 * Shows the currently active request event buffs as text in a fixed set of tooltip rows. On awake,
 * each row widget's child label is cached in row order. Each time the window is about to show, the
 * active buffs are formatted in a fixed order into the first rows, and the remaining rows are
 * hidden.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RsUIWindowRequestEventTooltip : RsUIWindow
{
    private enum eEventBuffType
    {
        CoolTime,
        RequestCount,
        RewardGold,
        RewardExp,
        RewardNpcGF,
    }

    /// <summary>
    /// Rows in display order; buffs beyond this count are dropped by the bounds checks.
    /// </summary>
    public UIWidget[] ItemArray;

    /// <summary>
    /// Filled once in OnAwakeUI with one entry per row, so label i belongs to ItemArray[i].
    /// </summary>
    private List<UILabel> LabelList = new List<UILabel>();

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        foreach (UIWidget item in ItemArray)
        {
            LabelList.Add(item.GetComponentInChildren<UILabel>());
        }
    }

    protected override void OnShowBefore()
    {
        base.OnShowBefore();
        UpdateInfo();
    }

    /// <summary>
    /// Out-of-range indices are ignored instead of throwing.
    /// </summary>
    public void SetEnableItem(int index, bool enable)
    {
        if (index >= 0 && index < ItemArray.Length)
        {
            ItemArray[index].gameObject.SetActive(enable);
        }
    }

    public void SetLabelText(int index, string text)
    {
        if(index >= 0 && index < LabelList.Count)
        {
            LabelList[index].text = text;
        }
    }

    public void UpdateInfo()
    {
        List<string> list = new List<string>();

        if (ZenteDex.GameContext.CDRequest.Get.IsEventCoolTimeBuff)
        {
            // Cooltime and request count rates are shown as a reduction percentage: a rate of 0.8
            // gives (1 - 0.8) * 100 = 20.
            list.Add(string.Format(RsString.Get(ZenteDex.GameData.Ref_GameString.Request_Buff_Cooltime), (1f - ZenteDex.GameContext.CDRequest.Get.CoolTimeBuffRate) * 100f));
        }
        if(ZenteDex.GameContext.CDRequest.Get.IsEventRequestCountBuff)
        {
            list.Add(string.Format(RsString.Get(ZenteDex.GameData.Ref_GameString.Request_Buff_Cnt), (1f - ZenteDex.GameContext.CDRequest.Get.RequestCountBuffRate) * 100f));
        }
        if (ZenteDex.GameContext.CDRequest.Get.IsEventRewardGoldBuff)
        {
            // Gold, experience and NPC GF rates go into the format string unchanged.
            list.Add(string.Format(RsString.Get(ZenteDex.GameData.Ref_GameString.Request_Buff_Gold), ZenteDex.GameContext.CDRequest.Get.RewardGoldBuffRate));
        }
        if (ZenteDex.GameContext.CDRequest.Get.IsEventRewardExpBuff)
        {
            list.Add(string.Format(RsString.Get(ZenteDex.GameData.Ref_GameString.Request_Buff_EXP), ZenteDex.GameContext.CDRequest.Get.RewardExpBuffRate));
        }
        if (ZenteDex.GameContext.CDRequest.Get.IsEventRewardNpcGFBuff)
        {
            list.Add(string.Format(RsString.Get(ZenteDex.GameData.Ref_GameString.Request_Buff_GFPoint), ZenteDex.GameContext.CDRequest.Get.RewardNpcGfBuffRate));
        }

        // The index carries over into the second loop, so with 2 active buffs and 5 rows, rows 0-1
        // are filled and rows 2-4 are hidden.
        int index = 0;
        for(;index < list.Count; ++index)
        {
            SetEnableItem(index, true);
            SetLabelText(index, list[index]);
        }

        for(; index < LabelList.Count; ++index)
        {
            SetEnableItem(index, false);
        }
    }
}
