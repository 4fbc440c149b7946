/*
 * Lists debug log lines in a scrollable layout while the window is shown. On show it rebuilds the
 * layout from RsDebug.LogDict and registers AddLog as the RsDebug callback, so later logs are
 * appended one at a time. On hide it clears the stored items and the layout.
 */
using System.Collections.Generic;
using UnityEngine;

public class RsUIWindowConsoleLog : RsUIWindow
{
    public RsUILayoutScrollView LogSlotLayout;

    protected List<RsUILayoutItem.DrawData> ItemDatas = new List<RsUILayoutItem.DrawData>();
    protected RsUILayoutGroup mainLayouGroup;

    public delegate void _OnAddConsoleLog();
    public _OnAddConsoleLog OnAddConsoleLog;

    /// <summary>
    /// Does nothing while the window is hidden. It attaches to mainLayouGroup from the last
    /// UpdateLayoutScrollLog call, which OnShowAfter runs before it registers this callback.
    /// </summary>
    public void AddLog(eRsDebug debugType, string strLog)
    {
        if (IsShowWindow)
        {
            RsUILayoutLogSlot.ItemSlotData slot = new RsUILayoutLogSlot.ItemSlotData(strLog);
            ItemDatas.Add(slot);
            LogSlotLayout.AttachItem(mainLayouGroup, typeof(RsUILayoutLogSlot), slot);
            LogSlotLayout.RefreshScrollView(true, false);
        }
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        UpdateLayoutScrollLog(RsDebug.LogDict, true);
        RsDebug.OnAddConsoleLog = AddLog;
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();

        ItemDatas.Clear();
        if (LogSlotLayout != null)
        {
            LogSlotLayout.ClearLayout(false);
        }
    }

    /// <summary>
    /// Replaces ItemDatas with one entry per dictionary value, in enumeration order. It then
    /// rebuilds one vertical group and scrolls so the last added item is bottom-aligned. A null
    /// layout or dictionary leaves everything unchanged.
    /// </summary>
    public void UpdateLayoutScrollLog(Dictionary<int, string> DisplayItems, bool bShowPosSave = true)
    {
        if (LogSlotLayout != null && DisplayItems != null)
        {
            ItemDatas.Clear();

            var Enumerator = DisplayItems.GetEnumerator();
            while (Enumerator.MoveNext())
            {
                string value = Enumerator.Current.Value;

                ItemDatas.Add(new RsUILayoutLogSlot.ItemSlotData(value));
            }

            mainLayouGroup = LogSlotLayout.BeginLayoutScroll(eRsLayoutDir.Vertical);
            RsUILayoutItem lastItem = null;
            for (int i = 0; i < ItemDatas.Count; ++i)
            {
                RsUILayoutItem.DrawData itemData = ItemDatas[i];
                lastItem = LogSlotLayout.AddItem(typeof(RsUILayoutLogSlot), itemData);
            }
            LogSlotLayout.EndLayoutScroll();
            LogSlotLayout.RefreshScrollView(true, false);

            LogSlotLayout.FocusLayoutRect(lastItem, eRsLayoutAlign.Bottom);
        }
    }
}
