/*
 * Shows the buffs of one perfume slot and lets the player remove that perfume after a
 * confirmation. SetInfo selects the slot in the perfume data, syncs the toggles, rebuilds the buff
 * rows from the slot's item data and lays them out in the scroll view. While enabled, the window
 * listens for clicks and drags anywhere and closes when one lands outside it, unless the
 * confirmation box is open. OnUpdateUI refreshes the perfume time text on every update.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;


public class RsUIWindowPerfumeRemove : RsUIWindow
{

	public RsUILayoutScrollView LayoutScroll;
    public UIToggle[] SlotToggles;

    List<RsUILayoutItem.DrawData> ItemSlotDatas = new List<RsUILayoutItem.DrawData>();
    List<RsUILayoutItem> LayoutItemList;

    /// <summary>
    /// True while the removal confirmation box is open; it stops outside clicks from closing the
    /// window.
    /// </summary>
    bool IsShowMsg;

    protected void OnEnable()
    {
        UICamera.onClickEvent += this.OnClickEvent;
        UICamera.onDragEvent += this.OnDragEvent;
    }
    /// <summary>
    /// Unsubscribes from the handlers OnEnable added, so a disabled window gets no more global
    /// input.
    /// </summary>
    protected void OnDisable()
    {
        UICamera.onDragEvent -= this.OnDragEvent;
        UICamera.onClickEvent -= this.OnClickEvent;
    }

    protected void OnClickEvent(GameObject go)
    {
        // GetComponentInParent walks up from the touched object, so any object outside this
        // window's hierarchy counts as outside.
        if (go.GetComponentInParent<RsUIWindow>() != this)
        {
            OnCloseEvent();
        }
    }
    protected void OnDragEvent(GameObject go, Vector2 delta)
    {
        if (go.GetComponentInParent<RsUIWindow>() != this)
        {
            OnCloseEvent();
        }
    }

    private void OnCloseEvent()
    {
        if (IsShowMsg)
            return;

        // Skips windows that are already hiding or hidden, so repeated outside input does not
        // close twice.
        if (CurUIState != UIState.HideAction && CurUIState != UIState.Hide)
        {
            CloseWindow();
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

    public void SetInfo(int index)
    {
        IsShowMsg = false;
        RsGlobalUserMgr.Get.ClientData.MyData.Perfume.SelectSlot(index);
        ResetSlotToggle();
        SetSlotToggle(index, true);        
        SetBuffListInfo(index);
        UpdateLayoutScrollView();
    }
    
    public void SetBuffListInfo(int slotIndex)
    {
        for(int i = 0; i < ItemSlotDatas.Count; i++)
        {
            RsUILayoutBuffSlot.ItemSlotData slotData = ItemSlotDatas[i] as RsUILayoutBuffSlot.ItemSlotData;
            // Every entry was added as ItemSlotData below, so the cast holds; each one is cleared
            // before the list is dropped.
            slotData.Clear();
        }
        ItemSlotDatas.Clear();        

        var slot = RsGlobalUserMgr.Get.MyData.Perfume.GetPerfumeSlot(slotIndex);
        // On an empty slot or missing item data the list stays empty, and the scroll view then
        // lays out zero rows.
        if (slot == null)
        {
            return;
        }

        var perfumeItemInfo = slot.ItemData;
        if (perfumeItemInfo == null)
        {
            return ;
        }
        
        for (int i = 0; i < perfumeItemInfo.BuffDescArray.Length; i++)
        {
            Ref_BuffDesc refBuffDesc = perfumeItemInfo.BuffDescArray[i];
            int value = 0;
            if (i >= 0 && i < perfumeItemInfo.BuffDescValueArray.Length)
            {
                // If the value array is shorter than the description array, the missing value
                // counts as 0.
                value = perfumeItemInfo.BuffDescValueArray[i];
            }

            DBC_BuffDesc dbcBuffData = DBC_BuffDesc.GetData((int)refBuffDesc);
            DBC_ValueFormatType dbcFormatData = dbcBuffData != null ? DBC_ValueFormatType.GetData((int)dbcBuffData.ValueFormat) : null;
            if (dbcBuffData != null && dbcFormatData != null)
            {
                string buffDesc = string.Empty;
                string buffValue = string.Empty;
                // When the value belongs inside the text, it is formatted into Desc and the value
                // column stays empty; otherwise the two are kept apart.
                if (dbcBuffData.ValueInDesc)
                {
                    buffDesc = string.Format(dbcBuffData.Desc, RsUtil.GetBuffValueFormat(dbcFormatData, value));
                }
                else
                {
                    buffDesc = dbcBuffData.Desc;
                    buffValue = RsUtil.GetBuffValueFormat(dbcFormatData, value);
                }

                RsUILayoutBuffSlot.ItemSlotData itemData = new RsUILayoutBuffSlot.ItemSlotData(buffDesc, buffValue);
                ItemSlotDatas.Add(itemData);
            }
        }
    }

    public void UpdateLayoutScrollView()
    {
        if(LayoutScroll != null)
        {
            LayoutItemList = LayoutScroll.AutoSettingLayout(false, ItemSlotDatas.Count, ItemSlotDatas);
            LayoutScroll.RefreshScrollView();
        
        }
    }




    public void OnIconClick(UIToggle toggle)
    {
        if (toggle != null)
        {
            int index = Array.IndexOf(SlotToggles, toggle);
            SetInfo(index);
        }
    }

    public void OnRemoveBtn()
    {
        IsShowMsg = true;
        // The OK result closes the window and requests removal of the slot chosen through
        // SelectSlot in SetInfo. Any result clears IsShowMsg so outside clicks close the window
        // again.
        RsString.MsgBox(Ref_MessageBox.UseItemRemove_Confirm, (msgBox, result) =>
        {
            if (result == Type_MessageBoxResult.MBR_OK) //확인버튼누르면 패킷요청            
            {
                RsUIWindow.CloseWindow(this);
                var slot = RsGlobalUserMgr.Get.ClientData.MyData.Perfume.GetCurrentSlot();
                if(slot != null)
                {
                    RsTask.Get.Request(RsRequest._RemovePerfume(slot.ItemId));
                }
            }
            IsShowMsg = false;
        }, RsGlobalUserMgr.Get.ClientData.MyData.Perfume.SelectedPerfumeName);
    }

    protected override void OnUpdateUI()
    {
        base.OnUpdateUI();

        RsGlobalUserMgr.Get.MyData.Perfume.UpdateTimeText();
    }


}
