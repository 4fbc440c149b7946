/*
 * Draws one avatar preset slot in a layout list and handles its buttons. A SlotData with no avatar
 * is a locked slot, which shows the price of the next inventory expansion. A SlotData with an
 * avatar is drawn by building a CDChar from the avatar and from the user's unique items tagged
 * with its id. That CDChar then feeds the buff rows, the character view, the name and the use
 * buttons. Every spawn first runs Clear, which empties BuffToolTips and despawns the shown
 * character, and despawn releases the character again. BuffToolTips is filled during spawn and
 * read by the buff icon buttons through ShowBuffIconToolTip, which uses the same index into
 * AvataBuffInfos.
 */
using System;
using System.Collections;
using UnityEngine;
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using System.Collections.Generic;

public class RsUILayoutAvatarPresetSlot : RsUILayoutDrawItem
{
    ////////////////////////////////////////////////////////////////////////////////////
    public GameObject SlotPreset;
    public GameObject SlotLock;
    /// <summary>
    /// Holds the 3D view of the avatar's character; it is despawned in Clear before every redraw
    /// and again in OnDespawnedDrawItem, so a reused slot never keeps the previous avatar.
    /// </summary>
    public RsObjectHandler CharOjbectHandler;

    public UILabel Label_Name;

    public RsUIButton Btn_UnequipAll;

    public RsUIButton Btn_Use;
    public RsUIButton Btn_InUse;
    public GameObject Icon_Use;

    public UISprite Icon_Price;
    public UILabel Label_PriceValue;

    [System.Serializable]
    public class AvataBuffInfo
    {
        public GameObject BuffOn;
        public GameObject BuffOff;
        public UISprite Icon_Buff;
        public UILabel Label_Value;
    }
    /// <summary>
    /// Rows are filled in index order from the collected buffs; rows past the number of buffs are
    /// switched to their off state.
    /// </summary>
    public AvataBuffInfo[] AvataBuffInfos;

    /// <summary>
    /// Tooltip texts gathered during spawn, one per buff row whose description and value format
    /// both resolve; emptied by Clear at the start of each spawn.
    /// </summary>
    private List<string> BuffToolTips = new List<string>();

    ////////////////////////////////////////////////////////////////////////////////////
    public class SlotData : RsUILayoutItem.DrawData
    {
        public CDAvatar Avatar = null;

        public bool IsLock { get { return (Avatar == null); } }

        public static SlotData CreateAvatarSlot(CDAvatar avatar)
        {
            SlotData data = new SlotData();
            data.Avatar = avatar;
            return data;
        }
        public static SlotData CreateExpandSlot()
        {
            return new SlotData();
        }
    }

    private SlotData MySlotData
    {
        get
        {
            return this.GetDrawData<SlotData>();
        }
    }

    /// <summary>
    /// Always returns None; with no slot data the slot is only cleared and nothing else is set.
    /// </summary>
    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        // Runs before any drawing so that tooltips and the character object left over from an
        // earlier use of this pooled item are removed first.
        Clear();

        SlotData slotData = this.MySlotData;
        if (slotData != null)
        {
            RsUtil.SetActive(this.SlotPreset, (slotData.IsLock == false));
            RsUtil.SetActive(this.SlotLock, (slotData.IsLock == true));

            if (slotData.IsLock == true)
            {
                // has next?
                int curExpandId = CDAvatarPreset.Get.AvatarExpandId;

                // The locked slot advertises the step after the current one, so the price comes
                // from the expansion row with id curExpandId + 1; for example, a current id of 3
                // reads row 4. If there is no next step, the price widgets are left as they were.
                if (RsNetGameData.Get.IsNextAvatarExpandData(curExpandId) == true)
                {
                    // next expand data
                    DBC_AvatarInventoryExpandData nextExpandData = DBC_AvatarInventoryExpandData.GetData(curExpandId + 1);
                    if (nextExpandData != null)
                    {
                        
                        // expand price type
                        DBC_PriceType priceType = DBC_PriceType.GetData((int)nextExpandData.BuyPriceType);
                        // Without a matching price type row the price icon is not changed, but the
                        // value label is still written below.
                        if (priceType != null)
                            RsUIAtlasManager.Get.SetSpriteInfo(this.Icon_Price, priceType.AtlasType, priceType.SmallIcon);

                        // expand price
                        RsUtil.SetLabelText(this.Label_PriceValue, nextExpandData.BuyPriceValue.ToString("N0"));

                        // 2017.05.22
                        // popup 으로 이동 했다가 다시 열릴때
                        // 가격 리스트가 초기화 되어 버려서 최신 가격 갱신을 시도 합니다.
                        this.EventExecuteUpdateInfo();
                    }
                }

            }
            else
            {
                CDAvatar avatar = slotData.Avatar;
                if (avatar != null)
                {
                    // Gathers the user's unique items assigned to this avatar by comparing
                    // AvatarId; if the user data, inventory or item list is null, the list stays
                    // empty and the character is built with no items.
                    List<CDInventoryUniqItem> list = new List<CDInventoryUniqItem>();
                    if (RsGlobalUserMgr.Get.MyData != null &&
                        RsGlobalUserMgr.Get.MyData.Inventory != null &&
                        RsGlobalUserMgr.Get.MyData.Inventory.UniqueItemList != null)
                    {
                        List<CDInventoryUniqItem> allList = RsGlobalUserMgr.Get.MyData.Inventory.UniqueItemList;
                        for (int i = 0; i < allList.Count; ++i)
                        {
                            if (allList[i].AvatarId == avatar.AvatarId)
                            {
                                list.Add(allList[i]);
                            }
                        }
                    }


                    // avatar player
                    CDChar avatarPlayer = new CDChar();
                    // Builds the character from the avatar record and its items; EquipItems read
                    // below comes from this call.
                    avatarPlayer.SetByDB(avatar, list);

                    // buff
                    {
                        // AddBuffValueInfo takes the list by ref and adds the buff values of each
                        // equipped item's data row, so infos ends up holding the avatar's buffs
                        // from all its equipped items.
                        List<BuffValueInfo> infos = new List<BuffValueInfo>();
                        {
                            // EquipItems is walked through the non-generic IDictionary enumerator,
                            // and each entry's value is cast to CDEquipItem.
                            var ie = (avatarPlayer.EquipItems as IDictionary).GetEnumerator();
                            while (ie.MoveNext())
                            {
                                CDEquipItem equipItem = ie.Value as CDEquipItem;
                                RsUtil.AddBuffValueInfo(ref infos, DBC_ItemData.GetData(equipItem.Item_ID));
                            }
                        }

                        // Pairs display rows with buffs by index; with five rows and two buffs,
                        // rows 0 and 1 are switched on and rows 2 to 4 are switched off.
                        for (int i = 0; i < this.AvataBuffInfos.Length; ++i)
                        {
                            if (i < infos.Count)
                            {
                                RsUtil.SetActive(this.AvataBuffInfos[i].BuffOn, true);
                                RsUtil.SetActive(this.AvataBuffInfos[i].BuffOff, false);

                                DBC_BuffDesc buffDesc = DBC_BuffDesc.GetData((int)infos[i].BuffDesc);
                                // If the buff description is missing or has no icon name, the row
                                // stays switched on but its icon, label and tooltip are not set.
                                if (buffDesc != null && string.IsNullOrEmpty(buffDesc.BuffIconSpriteName) == false)
                                {
                                    RsUIAtlasManager.Get.SetSpriteInfo(this.AvataBuffInfos[i].Icon_Buff, buffDesc.BuffIconAtlasType, buffDesc.BuffIconSpriteName);

                                    DBC_ValueFormatType valueFormat = DBC_ValueFormatType.GetData((int)buffDesc.ValueFormat);
                                    if (valueFormat != null)
                                    {
                                        // When the value belongs inside the description, it is
                                        // formatted into the tooltip text and the row label is
                                        // cleared; otherwise the raw tooltip text is stored and
                                        // the formatted value is shown on the label.
                                        if (buffDesc.ValueInDesc == true)
                                        {
                                            this.BuffToolTips.Add(string.Format(buffDesc.ToolTipDesc, RsUtil.GetBuffValueFormat(valueFormat, infos[i].GetValue())));
                                            RsUtil.SetLabelText(this.AvataBuffInfos[i].Label_Value, string.Empty);
                                        }
                                        else
                                        {
                                            this.BuffToolTips.Add(buffDesc.ToolTipDesc);
                                            RsUtil.SetLabelText(this.AvataBuffInfos[i].Label_Value, RsUtil.GetBuffValueFormat(valueFormat, infos[i].GetValue()));
                                        }
                                        
                                    }
                                }
                            }
                            else
                            {
                                RsUtil.SetActive(this.AvataBuffInfos[i].BuffOn, false);
                                RsUtil.SetActive(this.AvataBuffInfos[i].BuffOff, true);
                            }
                        }
                    }


                    // object handler
                    if (this.CharOjbectHandler != null)
                    {
                        // Clips the character view to the UIRect on the parent of the owner's
                        // layout, so the model is cut at the list's visible area.
                        this.CharOjbectHandler.ClippingRectFirst = owner.mLayout.transform.parent.GetComponent<UIRect>();
                        this.CharOjbectHandler.DisplayType = RsObjectHandler.eDisplay.CustomCharWithID;
                        this.CharOjbectHandler.InitCustomObject(avatarPlayer);
                    }

                    // name
                    RsUtil.SetLabelText(this.Label_Name, avatar.AvatarName);

                    // unequip all
                    RsUtil.SetEnable(this.Btn_UnequipAll, (avatarPlayer.EquipItems.Count > 0));

                    // use
                    bool isUse = avatar.IsUse;
                    // Btn_Use is shown for an avatar that is not in use, while Btn_InUse and
                    // Icon_Use are shown for the one that is.
                    RsUtil.SetActive(this.Btn_Use, (isUse == false));
                    RsUtil.SetActive(this.Btn_InUse, (isUse == true));
                    RsUtil.SetActive(this.Icon_Use, (isUse == true));

                    // 2017.01.17 popup 타이밍 문제로 강제 처리.
                    if (this.Btn_UnequipAll != null)
                        this.Btn_UnequipAll.SetState(avatarPlayer.EquipItems.Count > 0 ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
                }
            }
        }

        return eRsLayoutSpawnResult.None;
    }

    /// <summary>
    /// Releases the character object when the item leaves the list; base handling runs first.
    /// </summary>
    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();

        if (this.CharOjbectHandler != null)
            this.CharOjbectHandler.DespawnObject();
    }

    /// <summary>
    /// Called at the start of every spawn; it empties the tooltip list and despawns the character
    /// object if a handler is assigned.
    /// </summary>
    private void Clear()
    {
        this.BuffToolTips.Clear();
        if (this.CharOjbectHandler != null)
            this.CharOjbectHandler.DespawnObject();
    }

    /// <summary>
    /// True only when this slot holds an avatar with the given id; a locked slot always returns
    /// false.
    /// </summary>
    public bool IsEquals(int avatarId)
    {
        SlotData slotData = this.MySlotData;
        if (slotData != null && slotData.Avatar != null)
        {
            return (slotData.Avatar.AvatarId == avatarId);
        }
        return false;
    }

    /// <summary>
    /// The index must be valid for both the tooltip list and the row array; the tooltip is anchored
    /// at that row's buff icon with its top pivot.
    /// </summary>
    public void ShowBuffIconToolTip(int index)
    {
        if (index >= 0 &&
            index < this.BuffToolTips.Count &&
            index < this.AvataBuffInfos.Length)
            RsUIMode.WindowTooltipString.ShowTooltip(this.BuffToolTips[index], Vector3.zero, this.AvataBuffInfos[index].Icon_Buff.transform, UIWidget.Pivot.Top);
    }

    /// <summary>
    /// Counts the unique items assigned to this avatar whose item data has UseSlot set.
    /// OnBtn_UnequipAll compares this count with the remaining unique slot count. For a locked
    /// slot, or when any part of the user inventory chain is null, the count is 0.
    /// </summary>
    private int GetUnquipCount()
    {
        int count = 0;
        SlotData mySlotData = this.MySlotData;
        if (mySlotData != null)
        {
            CDAvatar avatar = mySlotData.Avatar;
            if (avatar != null)
            {
                List<CDInventoryUniqItem> list = new List<CDInventoryUniqItem>();
                if (RsGlobalUserMgr.Get.MyData != null &&
                    RsGlobalUserMgr.Get.MyData.Inventory != null &&
                    RsGlobalUserMgr.Get.MyData.Inventory.UniqueItemList != null)
                {
                    list = RsGlobalUserMgr.Get.MyData.Inventory.UniqueItemList;
                    for (int i = 0; i < list.Count; ++i)
                    {
                        if (list[i].AvatarId == avatar.AvatarId &&
                            list[i].ItemData != null &&
                            list[i].ItemData.UseSlot == true)
                        {
                            ++count;
                        }
                    }
                }
            }
        }

        return count;
    }


    ////////////////////////////////////////////////////////////////////////////////// button click event
    public void OnBtn_BuffIcon_1() { this.ShowBuffIconToolTip(0); }
    public void OnBtn_BuffIcon_2() { this.ShowBuffIconToolTip(1); }
    public void OnBtn_BuffIcon_3() { this.ShowBuffIconToolTip(2); }
    public void OnBtn_BuffIcon_4() { this.ShowBuffIconToolTip(3); }
    public void OnBtn_BuffIcon_5() { this.ShowBuffIconToolTip(4); }

    
    /// <summary>
    /// Opens the avatar name editor with the avatar's id and current name; does nothing for a
    /// locked slot.
    /// </summary>
    public void OnBtn_EditName() 
    {
        SlotData mySlotData = this.MySlotData;
        if (mySlotData != null)
        {
            CDAvatar avatar = mySlotData.Avatar;
            if (avatar != null)
            {
                RsUIMode.WindowRoomNameEdit.ShowSetAvatarName(avatar.AvatarId, avatar.AvatarName);
            }
        }
    }

    /// <summary>
    /// Asks for confirmation, passing the avatar name as the message argument. The check runs
    /// inside the callback, so the count and the free slots are read when the user answers. For
    /// example, with 4 counted items and 3 remaining slots, a failure message is shown and no
    /// request is sent.
    /// </summary>
    public void OnBtn_UnequipAll()
    {
        SlotData mySlotData = this.MySlotData;
        if (mySlotData != null)
        {
            CDAvatar avatar = mySlotData.Avatar;
            if (avatar != null)
            {
                RsString.MsgBox(Ref_MessageBox.AvatarInventory_Undress_Ask, (msgBox, result) =>
                {
                    if (result == Type_MessageBoxResult.OkYes)
                    {
                        if (GetUnquipCount() > CDEditMode.Get.EditInventory.RemainUniqueSlotCount)
                        {
                            RsString.MsgBox(Ref_MessageBox.AvatarInventory_Undress_Fail);
                            return;
                        }
                        // 2017.01.17 while remove 문제 수정 위해 3번째 인자 nullptr 제거.
                        RsTask.Get.Request(RsRequest._UnequipAllAvatarEquipedItem(avatar.AvatarId));
                    }
                }
                , avatar.AvatarName);
            }
        }
    }

    /// <summary>
    /// Sends a character change request for this slot's avatar; a locked slot sends nothing.
    /// </summary>
    public void OnBtn_Use()
    {
        SlotData mySlotData = this.MySlotData;
        if (mySlotData != null)
        {
            CDAvatar avatar = mySlotData.Avatar;
            if (avatar != null)
            {
                // 2017.01.17 while remove 문제 수정 위해 3번째 인자 nullptr 제거.
                RsTask.Get.Request(RsRequest._CharChange(avatar.AvatarId));
            }

        }
    }

    /// <summary>
    /// Closes the preset window and sets the dress room scene to the avatar preset scene before the
    /// mode starts. The Room_Dress mode is begun only when the current field is not MyHome.
    /// </summary>
    public void OnBtn_Expand()
    {
        RsUIWindow.CloseWindow(RsUIMode.WindowAvatarPreset);
        RsUIMode.WindowDressRoom.SetScene(RsUIWindowDressRoom.DressRoomSceneType.AVATAR_PRESET);
        if (ObjectManager.instance.CurFieldType != FieldType.MyHome)
            RsUIMode.Begin(eRsUIMode.Room_Dress, RsUIMode.eOption.useWindowTask);
    }
}
