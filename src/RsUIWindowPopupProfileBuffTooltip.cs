/*
 * Lists the buff effects of the player's equipped items, perfume slots and equipped pet in a
 * scroll view. Every show rebuilds BuffValueInfoList from those three sources, turns each entry
 * into a description and value slot, lays the slots out and sets the IsBuffEmpty flag on
 * CDEditMode.
 */
using System.Collections.Generic;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

[ContextLink(typeof(CDEditMode))]
public class RsUIWindowPopupProfileBuffTooltip : RsUIWindow
{
    public RsUILayoutScrollView LayoutScroll;

    List<RsUILayoutItem> LayoutItemList;
    List<RsUILayoutItem.DrawData> ItemSlotDatas = new List<RsUILayoutItem.DrawData>();
    private List<BuffValueInfo> BuffValueInfoList = new List<BuffValueInfo>();


    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        SetContext(CDEditMode.Get);
    }



    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        // SetBuffInfo must run first, since the layout step only draws what ItemSlotDatas already
        // holds.
        SetBuffInfo();
        UpdateLayoutScrollView();
    }

    public void UpdateLayoutScrollView()
    {
        if (LayoutScroll != null)
        {
            LayoutItemList = LayoutScroll.AutoSettingLayout(false, ItemSlotDatas.Count, ItemSlotDatas);
            LayoutScroll.RefreshScrollView();
        }
    }


    public void SetBuffInfo()
    {
        // Cleared so buffs from an earlier show are not counted twice.
        BuffValueInfoList.Clear();

        // 장비 버프 정보
        System.Collections.IDictionaryEnumerator iter = RsGlobalUserMgr.Get.MyData.Char.EquipItems.GetEnumerator();
        while (iter.MoveNext())
        {
            var equipItem = iter.Value as CDEquipItem;
            RsUtil.AddBuffValueInfo(ref BuffValueInfoList, DBC_ItemData.GetData(equipItem.Item_ID));
        }

        // 향수 버프 정보
        foreach (var perfumeSlot in RsGlobalUserMgr.Get.MyData.Perfume.PerfumeSlots)
        {
            
            RsUtil.AddBuffValueInfo(ref BuffValueInfoList, perfumeSlot.ItemData);
        }

        // 펫 버프 정보
        RsUtil.AddBuffValueInfo(ref BuffValueInfoList, RsGlobalUserMgr.Get.MyData.PetHouse.EquipPet);

        UpdateBuffList();
    }
#region 버프 효과 및 Layout

    void UpdateBuffList()
    {
        // Old slot data is cleared before the list is emptied; the cast holds because only
        // ItemSlotData is ever added.
        for (int i = 0; i < ItemSlotDatas.Count; ++i)
        {
            var itemSlot = ItemSlotDatas[i] as RsUILayoutBuffSlot.ItemSlotData;
            itemSlot.Clear();
        }
        ItemSlotDatas.Clear();

        for (int i = 0; i < BuffValueInfoList.Count; ++i)
        {
            var buffValueInfo = BuffValueInfoList[i];

            var buffDescData = DBC_BuffDesc.GetData((int)buffValueInfo.BuffDesc);
            // An entry whose description or format row is missing produces no slot.
            var formatData = buffDescData != null ? DBC_ValueFormatType.GetData((int)buffDescData.ValueFormat) : null;

            if (buffDescData != null && formatData != null)
            {
                string desc = string.Empty;
                string value = string.Empty;
                // With ValueInDesc the formatted value is inserted into the Desc format string and
                // the value column stays empty; otherwise the raw Desc and the formatted value are
                // shown separately.
                if (buffDescData.ValueInDesc == true)
                {
                    desc = string.Format(buffDescData.Desc, RsUtil.GetBuffValueFormat(formatData, buffValueInfo.GetValue()));

                }
                else
                {
                    desc = buffDescData.Desc;
                    value = RsUtil.GetBuffValueFormat(formatData, buffValueInfo.GetValue());

                }
                ItemSlotDatas.Add(new RsUILayoutBuffSlot.ItemSlotData(desc, value));
            }
        }

        // True when no slot was produced, which includes buffs whose data rows were missing.
        CDEditMode.Get.EditCharactrEquip.IsBuffEmpty = ItemSlotDatas.Count > 0 ? false : true;
    }
#endregion
}
