/*
 * Works out and shows how the player's buffs would change if one equipped perfume slot were
 * swapped for a new perfume item. SetInfo records the new item, builds a baseline list from
 * equipped items, current perfume slots and the equipped pet, then selects the first slot. Each
 * slot click rebuilds that list with the chosen slot replaced by the new item and diffs it against
 * the baseline. Diff entries carry the signed difference in ChangeValue and are sorted before
 * being written into list item views that were collected once at awake. OnChangeBtn closes the
 * window, marks the chosen slot as removed on the client and sends the use request naming both
 * items.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;


[ContextLink(typeof(CDPerfumeChange))]
public class RsUIWindowPerfumeChange : RsUIWindow
{
	public UIToggle[] SlotToggles;
    /// <summary>
    /// Item id of the perfume being applied; set by SetInfo and sent by OnChangeBtn.
    /// </summary>
    private int NewItemId;
    public RsUIListView BuffListView;
	/// <summary>
	/// Collected once in OnAwakeUI; SetBuffInfo writes list entry i into ItemBuffs[i].
	/// </summary>
	private RsUIListViewItemBuff[] ItemBuffs;

    /// <summary>
    /// Index into SlotToggles of the slot to replace; -1 until a slot is clicked.
    /// </summary>
    private int SelectedIndex = -1;

  
    /// <summary>
    /// Baseline, candidate and diff lists are reused and cleared at the start of each rebuild.
    /// </summary>
    List<BuffValueInfo> DefaultBuffList = new List<BuffValueInfo>();
    List<BuffValueInfo> ChangeBuffList = new List<BuffValueInfo>();
    List<BuffValueInfo> CompareBuffList = new List<BuffValueInfo>();

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

		if(BuffListView != null)
		{
			// Passing true also finds inactive children, so item views hidden at awake are still
			// collected.
			ItemBuffs = BuffListView.GetComponentsInChildren<RsUIListViewItemBuff>(true);
		}
        SetContext(CDPerfumeChange.Get);        
        
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();
        // Ends the mode only if it is still the current one, so hiding does not end a mode entered
        // since.
        if (RsUIMode.Current == eRsUIMode.Perfume_Change)
        {
            RsUIMode.End(eRsUIMode.Perfume_Change);
        }
    }

    private void SetSlotToggle(int index, bool notify)
    {
        if (index >= 0 && index < SlotToggles.Length)
        {
            SlotToggles[index].Set(notify, true);
        }
    }   

    private void ResetSlotToggle()
    {
        for (int i = 0; i < SlotToggles.Length; i++)
        {
            SetSlotToggle(i, false);
        }
    }

    /// <summary>
    /// Builds the baseline from the current equipment, every perfume slot and the equipped pet. It
    /// must run before CompareBuffValue, which walks DefaultBuffList.
    /// </summary>
    private void DefaultBuffValue()
    {
        DefaultBuffList.Clear();
        System.Collections.IDictionaryEnumerator enumerator = RsGlobalUserMgr.Get.MyData.Char.EquipItems.GetEnumerator();

        while (enumerator.MoveNext())
        {            
            var equipItem = enumerator.Value as ZenteDex.GameContext.CDEquipItem;
            RsUtil.AddBuffValueInfo(ref DefaultBuffList, DBC_ItemData.GetData(equipItem.Item_ID));            
        }

        foreach (CDPerfumeSlot perfumeSlot in RsGlobalUserMgr.Get.MyData.Perfume.PerfumeSlots)
        {
            RsUtil.AddBuffValueInfo(ref DefaultBuffList, perfumeSlot.ItemData);
        }

        RsUtil.AddBuffValueInfo(ref DefaultBuffList, RsGlobalUserMgr.Get.MyData.PetHouse.EquipPet);

        SetBuffInfo(DefaultBuffList);        
    }

    

    /// <summary>
    /// Builds the candidate list with the same sources, except the selected perfume slot is
    /// replaced by the new item. SelectedIndex must be a valid slot index here or RemoveAt throws.
    /// </summary>
    public void EditBuffValue()
    {
        ChangeBuffList.Clear();
        // Works on a new list so that removing and adding entries leaves the player's real slot
        // list untouched.
        List<CDPerfumeSlot> PerfumeSlots = new List<CDPerfumeSlot>(RsGlobalUserMgr.Get.MyData.Perfume.PerfumeSlots);
        PerfumeSlots.RemoveAt(SelectedIndex);
        // The new item goes to the end rather than to the removed position; only the set of slots
        // feeds the sums.
        PerfumeSlots.Add(new CDPerfumeSlot(NewItemId));
              
        System.Collections.IDictionaryEnumerator enumerator = RsGlobalUserMgr.Get.MyData.Char.EquipItems.GetEnumerator();
        while (enumerator.MoveNext())
        {          
            var equipItem = enumerator.Value as ZenteDex.GameContext.CDEquipItem;
            RsUtil.AddBuffValueInfo(ref ChangeBuffList, DBC_ItemData.GetData(equipItem.Item_ID));            
        }
        for (int i = 0; i < PerfumeSlots.Count; i++)
        {
            CDPerfumeSlot perfumeSlot = PerfumeSlots[i];                
            RsUtil.AddBuffValueInfo(ref ChangeBuffList, perfumeSlot.ItemData);
        }

        RsUtil.AddBuffValueInfo(ref ChangeBuffList, RsGlobalUserMgr.Get.MyData.PetHouse.EquipPet);

        CompareBuffValue();
    }

    /// <summary>
    /// Diffs candidate against baseline in two passes: baseline entries become changed or removed
    /// entries, then candidate entries with no baseline match become added entries.
    /// </summary>
    private void CompareBuffValue()
    {
        CompareBuffList.Clear();

        for (int i = 0; i < DefaultBuffList.Count; i++)
        {         
            BuffValueInfo DefaultBuff= DefaultBuffList[i]; 
            
            BuffValueInfo findChangeBuff = null;
            // Buffs of the item-id type match only when both description and value agree; others
            // match on description alone.
            if (DefaultBuff.UsedItemIdType())
            {
                findChangeBuff = ChangeBuffList.Find((d) => { return d.BuffDesc == DefaultBuff.BuffDesc && d.GetValue() == DefaultBuff.GetValue(); });
            }
            else
            {
                findChangeBuff = ChangeBuffList.Find((d) => { return d.BuffDesc == DefaultBuff.BuffDesc; });
            }

            if (findChangeBuff != null)
            {
                var compareBuff = new BuffValueInfo();
                compareBuff.BuffDesc = DefaultBuff.BuffDesc;
                compareBuff.DefaultValue = findChangeBuff.DefaultValue;
                // Example: baseline 10 and candidate 15 give DefaultValue 15 and ChangeValue 5; a
                // match with equal values still gets an entry with ChangeValue 0.
                compareBuff.ChangeValue = findChangeBuff.DefaultValue - DefaultBuff.DefaultValue;
                compareBuff.ItemId = findChangeBuff.ItemId;
                CompareBuffList.Add(compareBuff);
            }
            else
            {
                var compareBuff = new BuffValueInfo();
                compareBuff.BuffDesc = DefaultBuff.BuffDesc;
                compareBuff.DefaultValue = 0;
                // Buff lost in the swap: baseline 8 gives ChangeValue -8 and a shown value of 0.
                compareBuff.ChangeValue = 0 - DefaultBuff.DefaultValue;
                compareBuff.ItemId = DefaultBuff.ItemId;
                compareBuff.CurBuffValueStatus = compareBuff.UsedItemIdType() ? BuffValueInfo.eBuffValueStatus.SameBuffNameRemove_ItemId : BuffValueInfo.eBuffValueStatus.SameBuffNameRemove;
                CompareBuffList.Add(compareBuff);
            }
        }

        for (int i = 0; i < ChangeBuffList.Count; i++)
        {
            BuffValueInfo ChangeBuff = ChangeBuffList[i];

            bool isChanged = false;
            if (ChangeBuff.UsedItemIdType())
            {
                isChanged = DefaultBuffList.Find((d) => { return d.BuffDesc == ChangeBuff.BuffDesc && d.GetValue() == ChangeBuff.GetValue(); }) == null;
            }
            else
            {
                isChanged = DefaultBuffList.Find((d) => { return d.BuffDesc == ChangeBuff.BuffDesc; }) == null;
            }

            if (isChanged)
            {
                var compareBuff = new BuffValueInfo();
                compareBuff.BuffDesc = ChangeBuff.BuffDesc;
                compareBuff.DefaultValue = ChangeBuff.DefaultValue;
                // Buff gained only through the new item: its whole value counts as the change.
                compareBuff.ChangeValue = ChangeBuff.DefaultValue;
                compareBuff.ItemId = ChangeBuff.ItemId;
                compareBuff.CurBuffValueStatus = compareBuff.UsedItemIdType() ? BuffValueInfo.eBuffValueStatus.SameBuffNameAdd_ItemId : BuffValueInfo.eBuffValueStatus.SameBuffNameAdd;

                CompareBuffList.Add(compareBuff);
            }
        }


        SetBuffInfo(CompareBuffList);
    }



    /// <summary>
    /// Clears every item view first so rows from an earlier list do not linger. The list is sorted
    /// in place, so DefaultBuffList's order changes too. There must be at least as many item views
    /// as buffs.
    /// </summary>
    private void SetBuffInfo(List<BuffValueInfo> Buffs)
    {
		for (int i = 0; i < ItemBuffs.Length; i++)
		{
            ItemBuffs[i].Empty();
		}

        // Sorts by ChangeValue from high to low, so gains come first and losses last; equal values
        // keep no set order.
        Buffs.Sort((left, right) =>
        {
            if (left.ChangeValue > right.ChangeValue)
            {
                return -1;
            }
            if (left.ChangeValue < right.ChangeValue)
            {
                return 1;
            }
            return 0;
        });


        for (int i = 0; i < Buffs.Count; i++)
        {
            ItemBuffs[i].SetBuffInfo(Buffs[i]);         
        }

        if (BuffListView != null && BuffListView.isActiveAndEnabled)
        {
			BuffListView.RealItemCount = Buffs.Count;
        }
    }    
    
    /// <summary>
    /// Null input returns before any state changes. The baseline is built before the first slot is
    /// selected, because selecting it triggers the comparison.
    /// </summary>
    public void SetInfo(DBC_ItemData dbcItemData)
    {
        if (dbcItemData == null)
        {
            return;
        }
        
        CDPerfumeChange.Get.InitChangeData(dbcItemData);
        
        ResetSlotToggle();
        NewItemId = dbcItemData.ItemId;

        DefaultBuffValue();
        if (SlotToggles.Length > 0)
        {
            SetSlotToggle(0, true);
            // Called directly so the diff for slot 0 is computed even if setting the toggle raises
            // no event.
            OnIconClick(SlotToggles[0]);
        }

        if (RsUIMode.Current != eRsUIMode.Perfume_Change)
        {
            RsUIMode.Begin(eRsUIMode.Perfume_Change);
        }
        else
        {
            ShowWindow();
        }
    }

    public void OnIconClick(UIToggle toggle)
    {
        if (toggle != null)
        {
            // IndexOf gives -1 for a toggle that is not in SlotToggles.
            SelectedIndex = Array.IndexOf(SlotToggles, toggle);
            var perfumeSlot = RsGlobalUserMgr.Get.MyData.Perfume.GetPerfumeSlot(SelectedIndex); 
            if(perfumeSlot != null)
            {
                CDPerfumeChange.Get.SetSelectedData(perfumeSlot.ItemData);                
                EditBuffValue();
            }
            else
            {
                // Empty slot: nothing is replaced, so the plain baseline is shown.
                DefaultBuffValue();
            }
        }
    }

    public void OnChangeBtn()
    {
        RsUIWindow.CloseWindow(this);
        var Data = RsGlobalUserMgr.Get.ClientData.MyData.Perfume.GetPerfumeSlot(SelectedIndex);
        if (Data != null)
        {
            // The slot is marked as removed before the request is sent.
            Data.CurrentStatus = CDPerfumeSlot.eStatus.RemoveByClient;


            RsTask.Get.Request(RsRequest._UsePerfume(NewItemId, Data.ItemId));
        }
    }


}
