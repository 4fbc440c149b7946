/*
 * Lets the player pick a dye potion from the inventory and a clothing item to dye, previews the
 * dye on a character model, and passes the pair to a separate confirmation window. OpenDyeItemUI
 * records the potion and target, and OnShowAfter then builds the merged potion list and the
 * per-category clothing lists. It then re-applies both selections through SetDyeItem and
 * SelectItem. SelectItem checks the pair with CheckCorrectDyeSetting, rebuilds the preview
 * equipment in CDEditMode.Get.EditCharactrEquip and pushes it to ObjectHandler. Update then steps
 * through the potion's colours, and each DyeSkinColorID assignment writes the colour onto the
 * previewed item. Display state is written to fields of the CDDye context.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;

[ContextLink(typeof(CDDye))]
public class RsUIWindowDyeMain : RsUIWindow
{
    /// <summary>
    /// Renders the preview character; InitCustomObject is fed either the player's real character or
    /// the edited equipment set.
    /// </summary>
    public RsObjectHandler ObjectHandler;
    /// <summary>
    /// Cached preview character, looked up again from ObjectHandler on every rotation click.
    /// </summary>
    RsObjectChar Character;
    public RsUILayoutScrollView ItemSlotLayout;
    public UIProgressBar m_ItemSlotProgressBar;

    public RsUILayoutScrollView DyeItemSlotLayout;
    /// <summary>
    /// Category tab currently listed; its scroll position is saved into ScrollPosDict before
    /// another tab is shown.
    /// </summary>
    Type_ItemCharSkinType CurListItemCharSkinType;

    /// <summary>
    /// Layout items returned by AutoSettingLayout for the target list; FocusTargetItem searches
    /// them by unique key.
    /// </summary>
    List<RsUILayoutItem> TargetItemDatas = new List<RsUILayoutItem>();
    /// <summary>
    /// Layout items for the potion list; FocusDyeItem searches them by client key.
    /// </summary>
    List<RsUILayoutItem> DyeItemDatas = new List<RsUILayoutItem>();
    public RsUIChildWidgetAlign ChildWidgetAlign;

    /// <summary>
    /// One entry per potion Item_ID, with the counts of all inventory stacks of that id summed.
    /// </summary>
    List<CDInventoryStackItem> DyeItemList = new List<CDInventoryStackItem>();
    /// <summary>
    /// Cloth items keyed by skin type; the ALL key holds every cloth item, including those whose
    /// skin type has no key of its own.
    /// </summary>
    Dictionary<Type_ItemCharSkinType, List<CDInventoryUniqItem>> DyeableItemDict = new Dictionary<Type_ItemCharSkinType, List<CDInventoryUniqItem>>();

    CDInventoryStackItem m_DyeStackItem;
    /// <summary>
    /// Yields 0 while no potion is selected.
    /// </summary>
    public long SelectDyeItem_ClientKey { get { if (m_DyeStackItem != null) return m_DyeStackItem.Item_ClientKey; return 0; } }
    public DBC_ItemData DyeStackItemData { get { if (m_DyeStackItem != null) return m_DyeStackItem.ItemData; return null; } }

    CDInventoryUniqItem m_TargetItem;
    /// <summary>
    /// Yields 0 while no target is selected.
    /// </summary>
    public long SelectItem_UniqueKey { get { if (m_TargetItem != null) return m_TargetItem.Item_UniqueKey; return 0; } }
    public DBC_ItemData TargetItemData { get { if (m_TargetItem != null) return m_TargetItem.ItemData; return null; } }

    public UIToggle ToggleColorPart00;
    public UIToggle ToggleColorPart01;

    public RsUIToggledObjects ToggleObjectColorPart00;
    public RsUIToggledObjects ToggleObjectColorPart01;
    public RsUIToggledObjects ToggleObjectColorPart02;

    public RsUICustomColorInfo Part00_NormalCustomColor;
    public RsUICustomColorInfo Part00_SelectCustomColor;
    public RsUICustomColorInfo Part01_NormalCustomColor;
    public RsUICustomColorInfo Part01_SelectCustomColor;
    
    public DBC_ColorListData TargetCustomColorData;
    /// <summary>
    /// Colour entry of the selected potion that carries custom colours, or null if it has none;
    /// SetNewCustomColor hands it to the part widgets.
    /// </summary>
    public DBC_ColorListData NewCustomColorData = null;

    /// <summary> 현제 염색중인 스킨컬러의 A 부분인지 B 부분인지 선택하는 변수 </summary>
    [HideInInspector]
    public bool IsDyeSkinColorA = false;
    /// <summary>
    /// Colour id currently applied to the previewed item.
    /// </summary>
    private int m_DyeSkinColorID;
    /// <summary>
    /// The setter calls UpdateEquipItemDye on every assignment, even when the value is unchanged,
    /// so each assignment recolours the preview at once.
    /// </summary>
    public int DyeSkinColorID { get { return m_DyeSkinColorID; } set { m_DyeSkinColorID = value; UpdateEquipItemDye(); } }

    /// <summary>
    /// Seeds a zero scroll position for each of the four category keys; Dictionary.Add throws on a
    /// key that already exists, so this must run once per instance.
    /// </summary>
    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();
        SetContext(CDDye.Get);

        // ScrollPosDict Init
        ScrollPosDict.Add(Type_ItemCharSkinType.EYE, Vector2.zero);
        ScrollPosDict.Add(Type_ItemCharSkinType.HAIR, Vector2.zero);
        ScrollPosDict.Add(Type_ItemCharSkinType.CLOTHES, Vector2.zero);
        ScrollPosDict.Add(Type_ItemCharSkinType.ALL, Vector2.zero);
    }

    /// <summary>
    /// Runs on each show: hides the room character and friend avatars, resets the tabs and CDDye to
    /// a "no target" state, rebuilds both lists, then re-applies the selections that OpenDyeItemUI
    /// stored.
    /// </summary>
    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        // Hidden while this window shows; OnHideAfter turns it back on.
        RsObjectHandler.UniqueRoomCharHandler.IsObjectActive = false;
        if (RsFriendAvatarManager.GET != null)
        {
            RsFriendAvatarManager.GET.SetActiveAll(false);
        }

        // Turns the first category toggle on and the other three off; ToggleDressSkinType must
        // hold at least four toggles.
        ToggleDressSkinType[0].Set(true, true);
        ToggleDressSkinType[1].Set(false, true);
        ToggleDressSkinType[2].Set(false, true);
        ToggleDressSkinType[3].Set(false, true);

        if (Character == null)
        {
            Character = GetComponentInChildren<RsObjectChar>();
        }
        // The preview starts from the player's real equipment before any target is applied.
        ObjectHandler.InitCustomObject(RsGlobalUserMgr.Get.MyData.Char);
        CDDye.Get.TargetItemName = string.Empty;
        CDDye.Get.IsTargetItemNull = true;
        CDDye.Get.IsColorPartIVisible = false;
        CDDye.Get.MsgWarning = RsString.Get(Ref_UIString.Dsc_Select_dye_Target);

        // The potion list must exist before its layout is built, and both layouts must exist
        // before the Focus calls below can find their items.
        MakeDyeItemlist();
        UpdateLayoutScrollDyeItem(m_bDyeShowPosSave);

        // When no target was passed in, SetByUniqueItem picks a default one, so SelectItem below
        // usually has an item.
        SetByUniqueItem(SortDyeAbleItem());

        FocusDyeItem(m_DyeStackItem);
        // With a null potion this takes the NotCorrectSettingProcess path; otherwise it fills the
        // colour list and calls SelectItem itself.
        SetDyeItem(m_DyeStackItem);
        SelectItem(m_TargetItem);

        EventExecuteUpdateInfo();
    }

    /// <summary>
    /// Drops both selections so the next show starts empty unless OpenDyeItemUI sets them again.
    /// </summary>
    protected override void OnHideAfter()
    {
        base.OnHideAfter();

        ToggleObjectColorPart00.SetActive(false, false);
        ToggleObjectColorPart01.SetActive(false, false);
        ToggleObjectColorPart02.SetActive(false, false);

        m_DyeStackItem = null;
        m_TargetItem = null;

        ToggleDressSkinType[0].Set(true, true);
        ToggleDressSkinType[1].Set(false, true);
        ToggleDressSkinType[2].Set(false, true);
        ToggleDressSkinType[3].Set(false, true);

        // Room character and friend avatars come back only when neither the dress room nor the
        // crafting loading window is showing.
        if (!RsUIMode.WindowDressRoom.IsShowWindow && !RsUIMode.WindowCraftingLoading.IsShowWindow)
        {
            RsObjectHandler.UniqueRoomCharHandler.IsObjectActive = true;
            if (RsFriendAvatarManager.GET != null)
            {
                RsFriendAvatarManager.GET.SetActiveAll(true);
            }
        }
    }

    /// <summary>
    /// Empties both cached layout lists along with their scroll views; withDrawItem is passed
    /// straight to each layout.
    /// </summary>
    public override void ClearLayoutScrollView(bool withDrawItem)
    {
        TargetItemDatas.Clear();
        if (ItemSlotLayout != null)
            ItemSlotLayout.ClearLayout(withDrawItem);

        DyeItemDatas.Clear();
        if (DyeItemSlotLayout != null)
            DyeItemSlotLayout.ClearLayout(withDrawItem);
    }

    /// <summary>
    /// Forgets the target and closes the dye colour tooltip window; this window itself stays open.
    /// </summary>
    public void OnClickExit()
    {
        m_TargetItem = null;
        RsUIWindow.CloseWindow(RsUIMode.WindowTooltipDyeColor);
    }

    /// <summary>
    /// Passed as the first argument of AutoSettingLayout when the potion list is next built in
    /// OnShowAfter.
    /// </summary>
    bool m_bDyeShowPosSave = false;

    /// <summary>
    /// Enters the dye UI mode and records the potion, the optional target and the scroll flag that
    /// OnShowAfter reads.
    /// </summary>
    public void OpenDyeItemUI(CDInventoryStackItem StackItem, CDInventoryUniqItem TargetItem = null, bool bDyeShowPosSave = false)
    {
        RsUIMode.Begin(eRsUIMode.Dye, RsUIMode.eOption.useWindowTask);
        m_DyeStackItem = StackItem;
        m_TargetItem = TargetItem;
        m_bDyeShowPosSave = bDyeShowPosSave;

        ObjectHandler.InitCustomObject(RsGlobalUserMgr.Get.MyData.Char);
    }

    /// <summary>
    /// Rebuilds the category lists from the current inventory, keeping the current target if one is
    /// set.
    /// </summary>
    public void UpdateUniqueItem()
    {
        SetByUniqueItem(SortDyeAbleItem());
    }

    /// <summary>
    /// Makes StackItem the selected potion, fills the potion icons and the preview colour list,
    /// then re-selects the current target against it.
    /// </summary>
    public void SetDyeItem(CDInventoryStackItem StackItem)
    {
        m_DyeStackItem = StackItem;

        // Without a potion, the target's saved colours are restored and the preview falls back to
        // the undyed setup.
        if (m_DyeStackItem == null)
        {
            CDDye.Get.IsDyeItemNull = true;
            InitTargetItemSkinColor();

            NotCorrectSettingProcess();
            
            return;
        }

        // Marks a fresh potion choice so the next CheckCorrectDyeSetting shows a message box if
        // the pair does not match.
        IsChooseDyeItem = true;
        CDDye.Get.IsDyeItemNull = false;
        CDDye.Get.DyeItemName = m_DyeStackItem.ItemData.Name;
        // Each icon falls back to "dummy_item_icon" when the atlas lookup fails.
        CDDye.Get.DyeItemIcon = RsUIAtlasManager.Get.GetSpriteName(m_DyeStackItem.ItemData.AtlasType, m_DyeStackItem.ItemData.IconId.ToString(), "dummy_item_icon");
        CDDye.Get.DyeItemIconA = RsUIAtlasManager.Get.GetSpriteName(m_DyeStackItem.ItemData.AtlasType, m_DyeStackItem.ItemData.IconId_ColorA.ToString(), "dummy_item_icon"); ;
        CDDye.Get.DyeItemIconColor = RsUtil.GetColorById(m_DyeStackItem.ItemData.SkinColorAId);
        
        // For a custom colour id, a second ready icon is shown, tinted with the colour at index 1
        // of the same id.
        if (RsUtil.IsCustomColorId(m_DyeStackItem.ItemData.SkinColorAId))
        {
            CDDye.Get.IsShowDyeReadyIconB = true;
            CDDye.Get.DyeItemIconB = RsUIAtlasManager.Get.GetSpriteName(m_DyeStackItem.ItemData.AtlasType, m_DyeStackItem.ItemData.IconId_ColorB.ToString(), "dummy_item_icon"); ;
            CDDye.Get.DyeItemIconColorB = RsUtil.GetColorById(m_DyeStackItem.ItemData.SkinColorAId, 1);
        }
        else
            CDDye.Get.IsShowDyeReadyIconB = false;

        // Builds one Color per id in DyeColorIdListArray. Each id found in the table is also
        // assigned to DyeSkinColorID, which recolours the preview. The first entry with custom
        // colours stops the loop and empties the list, so Update has nothing to cycle and that
        // entry stays applied. Example: for ids a, b, c where only b has custom colours, a is
        // added, then b is applied, the list is cleared and c is never read.
        NewCustomColorData = null;
        DyeColorList.Clear();
        for (int i = 0; i < m_DyeStackItem.ItemData.DyeColorIdListArray.Length; i++)
        {
            DBC_ColorListData ColorID = DBC_ColorListData.GetData(m_DyeStackItem.ItemData.DyeColorIdListArray[i]);
            if (ColorID != null)
            {
                //chek Custom Color
                DyeSkinColorID = ColorID.ColorId;
                if (ColorID.CustomColorsCnt > 0)
                {
                    NewCustomColorData = ColorID;
                    DyeColorList.Clear();
                    break;
                }
            }

            // An id with no table entry gets a white placeholder so the indices stay aligned.
            Color color = (ColorID != null) ? new Color(ColorID.ColorR / 255.0f, ColorID.ColorG / 255.0f, ColorID.ColorB / 255.0f, ColorID.ColorA / 255.0f) : Color.white;
            DyeColorList.Add(color);
        }
      
        // Restarts the cycle at the first colour; because Update compares with '>', the next frame
        // already shows it.
        nColorIndex = 0;
        ChangelastTime = Time.time;    // 시간 초기화

        // Re-applies the current target so the compatibility check and the preview use the new
        // potion.
        SelectItem(m_TargetItem);
    }

    /// <summary>
    /// Falls back to an undyed preview: hides the colour part widgets, clears the part flags and
    /// re-equips the target with its own colours. If the player's body type cannot wear the target,
    /// the first body type the item requires is used instead. With no target, the preview is the
    /// real character.
    /// </summary>
    void NotCorrectSettingProcess()
    {
        ToggleObjectColorPart00.SetActive(false, false);
        ToggleObjectColorPart01.SetActive(false, false);
        ToggleObjectColorPart02.SetActive(false, false);

        CDDye.Get.IsColorPartIVisible = false;
        CDDye.Get.IsColorA = false;
        CDDye.Get.IsColorB = false;

        CDEditMode.Get.EditCharactrEquip.Clear();

        if (m_TargetItem != null)
        {
            if(RsGlobalUserMgr.Get.MyData.Char.IsReqBodyType(m_TargetItem) == true)
            {
                CDEditMode.Get.EditCharactrEquip.Init(RsGlobalUserMgr.Get.MyData.Char);
            }
            else
            {
                CDEditMode.Get.EditCharactrEquip.SetBodyType((int)m_TargetItem.ItemData.ReqBodyTypeArray[0]);
            }
        }
        else
        {
            CDEditMode.Get.EditCharactrEquip.Init(RsGlobalUserMgr.Get.MyData.Char);
        }
        CDEditMode.Get.EditCharactrEquip.ItemEquip(m_TargetItem);

        // The rebuilt equipment must be pushed to ObjectHandler before the info and slot views are
        // refreshed.
        UpdateCharacterEquip();
        EventExecuteUpdateInfo();
        UpdateDyeInfoLayoutItem();
    }

    /// <summary>
    /// Refreshes every drawn slot in both lists with the current potion and target data; either
    /// argument is null when nothing is selected.
    /// </summary>
    void UpdateDyeInfoLayoutItem()
    {
        if (DyeItemSlotLayout != null)
        {
            var layoutItems = DyeItemSlotLayout.GetLayoutItems();
            for (int i = 0; i < layoutItems.Count; i++)
            {
                var layoutItem = layoutItems[i];

                RsUILayoutInventorySlot itemSlot = layoutItem.GetDrawItem<RsUILayoutInventorySlot>();
                if (itemSlot != null)
                {
                    itemSlot.UpdateDyeInfo(DyeStackItemData, TargetItemData);
                }
            }
        }
        if (ItemSlotLayout != null)
        {
            var layoutItems = ItemSlotLayout.GetLayoutItems();
            for (int i = 0; i < layoutItems.Count; i++)
            {
                var layoutItem = layoutItems[i];

                RsUILayoutInventorySlot itemSlot = layoutItem.GetDrawItem<RsUILayoutInventorySlot>();
                if (itemSlot != null)
                {
                    itemSlot.UpdateDyeInfo(DyeStackItemData, TargetItemData);
                }
            }
        }
    }

    /// <summary> CDDyeItem 들을 리스트로 추린다 </summary>
    void MakeDyeItemlist()
    {
        // Merges stacks by Item_ID: two stacks of one potion holding 3 and 5 become one entry of
        // 8. bExisting stays true only when no entry with that id is in the list yet.
        DyeItemList.Clear();

        List<CDInventoryStackItem> StackItems = RsGlobalUserMgr.Get.MyData.Inventory.StackItemList;
        for (int i = 0; i < StackItems.Count; i++)
        {
            CDInventoryStackItem item = StackItems[i];
            if (item.ItemData.UseAloneType == Type_ItemUseAloneType.COLORPOTION)
            {
                bool bExisting = true;
                for (int j = 0; j < DyeItemList.Count; j++)
                {
                    CDInventoryStackItem dyeItem = DyeItemList[j];
                    if (item.Item_ID == dyeItem.Item_ID)
                    {
                        bExisting = false;
                        dyeItem.Item_Count += item.Item_Count;
                        break;
                    }
                }

                if (bExisting == true)
                {
                    CDInventoryStackItem dyeItem = new CDInventoryStackItem();
                    // The list holds new objects, so the += above changes these copies and not the
                    // inventory's stacks.
                    RsNetFunction.CopyTo(dyeItem, item);
                    DyeItemList.Add(dyeItem);
                }
            }
        }
        // Ascending by the item table's SortIndex.
        DyeItemList.Sort((CDInventoryStackItem left, CDInventoryStackItem right) => left.ItemData.SortIndex.CompareTo(right.ItemData.SortIndex));
    }

    
    /// <summary>
    /// Splits the sorted unique items into category lists; only CLOTHITEM items are kept. When no
    /// target is set, the first item in sorted order that fits the player's body type becomes the
    /// target and is equipped on the preview.
    /// </summary>
    void SetByUniqueItem(List<CDInventoryUniqItem> UniqueItems)
    {
        DyeableItemDict.Clear();

        List<CDInventoryUniqItem> dyeableItemAll = new List<CDInventoryUniqItem>();
        List<CDInventoryUniqItem> dyeableItemClothes = new List<CDInventoryUniqItem>();
        List<CDInventoryUniqItem> dyeableItemEye = new List<CDInventoryUniqItem>();
        List<CDInventoryUniqItem> dyeableItemHair = new List<CDInventoryUniqItem>();
        for (int i = 0; i < UniqueItems.Count; i++)
        {
            DBC_ItemData itemData = DBC_ItemData.GetData(UniqueItems[i].Item_ID);
            if (itemData.ItemType != Ref_ItemType.CLOTHITEM)
                continue;

            dyeableItemAll.Add(UniqueItems[i]);
            switch (itemData.SkinType)
            {
                case Type_ItemCharSkinType.EYE:
                    dyeableItemEye.Add(UniqueItems[i]);
                    break;
                case Type_ItemCharSkinType.HAIR:
                    dyeableItemHair.Add(UniqueItems[i]);
                    break;
                case Type_ItemCharSkinType.CLOTHES:
                    dyeableItemClothes.Add(UniqueItems[i]);
                    break;
            }
        }
        DyeableItemDict.Add(Type_ItemCharSkinType.ALL, dyeableItemAll);
        DyeableItemDict.Add(Type_ItemCharSkinType.EYE, dyeableItemEye);
        DyeableItemDict.Add(Type_ItemCharSkinType.HAIR, dyeableItemHair);
        DyeableItemDict.Add(Type_ItemCharSkinType.CLOTHES, dyeableItemClothes);

        if (m_TargetItem == null)
        {
            // The input is sorted with equipped items first, so an equipped item that fits is
            // preferred as the default target.
            for (int i = 0; i < dyeableItemAll.Count; i++)
            {
                CDInventoryUniqItem uniqItem = dyeableItemAll[i];
                if (RsGlobalUserMgr.Get.MyData.Char.IsReqBodyType(uniqItem) == true)
                {
                    m_TargetItem = uniqItem;
                    CDEditMode.Get.EditCharactrEquip.ItemEquip(m_TargetItem);
                    break;
                }
            }
        }

        SelectSkinType(Type_ItemCharSkinType.ALL);
    }

    /// <summary>
    /// Saves the scroll position of the tab being left, restores the one stored for SkinType, and
    /// lists that category. The indexer assignment adds a missing key instead of throwing, and
    /// TryGetValue leaves a zero position for an unknown key.
    /// </summary>
    public void SelectSkinType(Type_ItemCharSkinType SkinType)
    {
        ScrollPosDict[CurListItemCharSkinType] = ItemSlotLayout.GetShowPosition();

        CurListItemCharSkinType = SkinType;

        Vector2 vScrollPos = Vector2.zero;
        ScrollPosDict.TryGetValue(CurListItemCharSkinType, out vScrollPos);
        ItemSlotLayout.SetShowPosition(vScrollPos);

        List<CDInventoryUniqItem> _DisplayTarget = null;
        DyeableItemDict.TryGetValue(SkinType, out _DisplayTarget);

        if (_DisplayTarget != null)
        {
            UpdateLayoutScrollUniqItem(_DisplayTarget);
        }
    }

    /// <summary>
    /// Orders the inventory's unique items with equipped items first, then by SortIndex, e.g. an
    /// equipped item with SortIndex 9 comes before an unequipped one with SortIndex 1.
    /// </summary>
    public List<CDInventoryUniqItem> SortDyeAbleItem()
    {
        List<CDInventoryUniqItem> DyeableItem = RsGlobalUserMgr.Get.MyData.Inventory.UniqItems();
        DyeableItem.Sort(
        (CDInventoryUniqItem left, CDInventoryUniqItem right) =>
        {
            bool LeftisEquip = RsGlobalUserMgr.Get.MyData.Char.IsEquipItem(left);
            bool RightisEquip = RsGlobalUserMgr.Get.MyData.Char.IsEquipItem(right);

            if (LeftisEquip == RightisEquip)
                return left.ItemData.SortIndex.CompareTo(right.ItemData.SortIndex);
            else
            {
                if (LeftisEquip)
                    return -1;
                else if (RightisEquip)
                    return 1;
                else
                    return left.ItemData.SortIndex.CompareTo(right.ItemData.SortIndex);
            }
        });
        return DyeableItem;
    }

    /// <summary> 표시하려는 UniqItem들을 LayoutScrollView에 등록 </summary>
    public void UpdateLayoutScrollUniqItem(List<CDInventoryUniqItem> DisplayItems)
    {
        // Slots are created with the Tradeable indicator option; the layout is built with the
        // first flag set to true, then scrolled to the current target.
        if (ItemSlotLayout != null && DisplayItems != null)
        {
            List<RsUILayoutItem.DrawData> listItemSlotDatas = new List<RsUILayoutItem.DrawData>();
            for (int i = 0; i < DisplayItems.Count; i++)
            {
                RsUILayoutInventorySlot.ItemSlotData slotData = new RsUILayoutInventorySlot.ItemSlotData(DisplayItems[i], InvenType.Main_Inven, option: eRsIndicatorOption.Tradeable);
                listItemSlotDatas.Add(slotData);
            }

            TargetItemDatas = ItemSlotLayout.AutoSettingLayout(true, listItemSlotDatas.Count, listItemSlotDatas);
            FocusTargetItem(m_TargetItem);
        }
    }

    /// <summary> 표시하려는 DyeItem들을 LayoutScrollView에 등록 </summary>
    public void UpdateLayoutScrollDyeItem(bool bDyeShowPosSave)
    {
        // Unlike the target list, the first layout flag here comes from the caller, which is the
        // flag stored by OpenDyeItemUI.
        if (DyeItemSlotLayout != null && DyeItemList != null)
        {
            List<RsUILayoutItem.DrawData> listItemSlotDatas = new List<RsUILayoutItem.DrawData>();
            for (int i = 0; i < DyeItemList.Count; i++)
            {
                RsUILayoutInventorySlot.ItemSlotData slotData = new RsUILayoutInventorySlot.ItemSlotData(DyeItemList[i], InvenType.Main_Inven);
                listItemSlotDatas.Add(slotData);
            }
            DyeItemDatas = DyeItemSlotLayout.AutoSettingLayout(bDyeShowPosSave, listItemSlotDatas.Count, listItemSlotDatas);
        }
    }

    /// <summary> 주어진 StackItem이 포커스 되도록 스크롤 뷰를 움직인다. </summary>
    public void FocusDyeItem(CDInventoryStackItem StackItem)
    {
        if (StackItem == null)
            return;

        for (int i = 0; i < DyeItemDatas.Count; i++)
        {
            RsUILayoutItem layoutItem = DyeItemDatas[i];
            RsUILayoutInventorySlot.ItemSlotData slotData = layoutItem.mDrawData as RsUILayoutInventorySlot.ItemSlotData;
            if (slotData != null)
            {
                if (slotData.Item.Item_ClientKey == StackItem.Item_ClientKey)
                {
                    DyeItemSlotLayout.FocusLayoutRect(layoutItem, eRsLayoutAlign.Center);
                    break;
                }
            }
        }
    }

    /// <summary> 주어진 uniqueItem이 포커스 되도록 스크롤 뷰를 움직인다. </summary>
    public void FocusTargetItem(CDInventoryUniqItem TargetItem)
    {
        if (TargetItem == null)
            return;

        for (int i = 0; i < TargetItemDatas.Count; i++)
        {
            RsUILayoutItem layoutItem = TargetItemDatas[i];
            RsUILayoutInventorySlot.ItemSlotData slotData = layoutItem.mDrawData as RsUILayoutInventorySlot.ItemSlotData;
            if (slotData != null)
            {
                if (slotData.UniqItem.Item_UniqueKey == TargetItem.Item_UniqueKey)
                {
                    ItemSlotLayout.FocusLayoutRect(layoutItem, eRsLayoutAlign.Center);
                    break;
                }
            }
        }
    }

    /// <summary> 염색가능한 uniqueItem 을 선택한다. </summary>
    public void SelectItem(CDInventoryUniqItem UniqueItem)
    {
        if (UniqueItem == null)
        {
            return;
        }

        // Restores the previous target's saved colours in the edit equipment before it is
        // replaced.
        if (m_TargetItem != null)
        {
            InitTargetItemSkinColor();
            m_TargetItem = null;
        }

        // The target is a copy, so dyeing the preview leaves the inventory item untouched.
        m_TargetItem = new CDInventoryUniqItem();
        RsNetFunction.CopyTo(m_TargetItem, UniqueItem);
        
        if(m_DyeStackItem == null || (!m_TargetItem.ItemData.IsSkinColorA && !m_TargetItem.ItemData.IsSkinColorB))
        {
            CDDye.Get.IsColorPartIVisible = false;
            CDDye.Get.TargetItemName = m_TargetItem.ItemData.Name;
            CDDye.Get.IsColorA = m_TargetItem.ItemData.IsSkinColorA;
            CDDye.Get.IsColorB = m_TargetItem.ItemData.IsSkinColorB;

            CDEditMode.Get.EditCharactrEquip.Clear();

            if (RsGlobalUserMgr.Get.MyData.Char.IsReqBodyType(m_TargetItem) == true)
            {
                CDEditMode.Get.EditCharactrEquip.Init(RsGlobalUserMgr.Get.MyData.Char);
            }
            else
            {
                CDEditMode.Get.EditCharactrEquip.SetBodyType((int)m_TargetItem.ItemData.ReqBodyTypeArray[0]);
            }
            CDEditMode.Get.EditCharactrEquip.ItemEquip(m_TargetItem);

            // Called only for its warning and flag updates; the result is not needed on this path.
            CheckCorrectDyeSetting();

            ToggleObjectColorPart00.SetActive(false, false);
            ToggleObjectColorPart01.SetActive(false, false);
            ToggleObjectColorPart02.SetActive(false, false);

            UpdateCharacterEquip();
            EventExecuteUpdateInfo();
        }
        else
        {
            CDDye.Get.IsColorPartIVisible = CheckCorrectDyeSetting();
            if(!CDDye.Get.IsColorPartIVisible)
            {
                NotCorrectSettingProcess();
                return;
            }

            CDDye.Get.TargetItemName = m_TargetItem.ItemData.Name;
            CDDye.Get.IsColorA = m_TargetItem.ItemData.IsSkinColorA;
            CDDye.Get.IsColorB = m_TargetItem.ItemData.IsSkinColorB;

            // A hair item whose current dye colour has exactly two custom colours is handled as a
            // single part, so part A's toggle is used instead of part B's.
            if (m_TargetItem.ItemData.IsSkinColorB == true && m_TargetItem.ItemData.SkinType == Type_ItemCharSkinType.HAIR)
            {
                DBC_ColorListData TempCustomColor = DBC_ColorListData.GetData(m_DyeSkinColorID);
                if (TempCustomColor != null)
                {
                    if (TempCustomColor.CustomColorsCnt == 2)
                    {
                        CDDye.Get.IsColorB = false;
                    }
                }
            }

            if (!CDDye.Get.IsColorB)
            {
                ToggleColorPart00.Set(true, true);
                ToggleObjectColorPart00.SetActive(true, false);
            }
            else
            {
                ToggleColorPart01.Set(true, true);
                ToggleObjectColorPart01.SetActive(true, false);
            }

            // Target's current colours: a custom id shows its first custom colour for both parts;
            // otherwise both ints are converted directly.
            if (RsUtil.IsCustomColorId(m_TargetItem.SkinColorIdA))
            {
                DBC_ColorListData TargetPartColor = DBC_ColorListData.GetData(m_TargetItem.SkinColorIdA, false);
                if (TargetPartColor != null)
                {
                    Color newColor = Color.white;
                    if (RsUtil.SetCustomColorByIdx(TargetPartColor, 0, ref newColor))
                    {
                        CDDye.Get.ColorA = newColor;
                        CDDye.Get.ColorB = newColor;
                    }
                }
            }
            else
            {
                CDDye.Get.ColorA = RsUtil.Int32ToColor(m_TargetItem.SkinColorIdA);
                CDDye.Get.ColorB = RsUtil.Int32ToColor(m_TargetItem.SkinColorIdB);
            }

            // Reads which part widget is active, so it must run after the toggles above are set.
            SetNewCustomColor();

            IsDyeSkinColorA = true;
            CDDye.Get.DyeablePartColor = CDDye.Get.ColorA;

            CDEditMode.Get.EditCharactrEquip.Clear();

            if (RsGlobalUserMgr.Get.MyData.Char.IsReqBodyType(m_TargetItem) == true)
            {
                CDEditMode.Get.EditCharactrEquip.Init(RsGlobalUserMgr.Get.MyData.Char);
            }
            else
            {
                CDEditMode.Get.EditCharactrEquip.SetBodyType((int)m_TargetItem.ItemData.ReqBodyTypeArray[0]);
            }
            // The current dye colour goes onto part A of the equipped copy, since IsDyeSkinColorA
            // was just set to true.
            CDEquipItem tempItem = CDEditMode.Get.EditCharactrEquip.ItemEquip(m_TargetItem);
            if(tempItem != null)
            {
                if(IsDyeSkinColorA)
                    tempItem.SkinColorIdA = DyeSkinColorID;
                else
                    tempItem.SkinColorIdB = DyeSkinColorID;
            }

            OnTogglePartA();

            UpdateCharacterEquip();
            EventExecuteUpdateInfo();
        }
        UpdateDyeInfoLayoutItem();
    }

    /// <summary>
    /// Decides whether the potion can dye the target, sets the warning text and IsTargetItemNull,
    /// and returns the result. An item with no dyeable part fails. With both set, the target's skin
    /// type must match the potion's cloth, hair or eye flag; any other skin type fails. With either
    /// missing, the check passes. IsChooseDyeItem is reset on every call, so the message box
    /// appears only on the first check after a potion is chosen.
    /// </summary>
    bool CheckCorrectDyeSetting()
    {
        bool bPossible = false;

        if (m_TargetItem != null && m_TargetItem.ItemData != null && m_TargetItem.ItemData.IsSkinColorA == false && m_TargetItem.ItemData.IsSkinColorB == false)
        {
            bPossible = false;
            CDDye.Get.MsgWarning = RsString.Get(Ref_GameString.Dsc_Dye_Cannot_Select);
            CDDye.Get.IsTargetItemNull = true;
        }
        else if (m_TargetItem != null && m_TargetItem.ItemData != null && m_DyeStackItem != null && m_DyeStackItem.ItemData != null)
        {
            switch (m_TargetItem.ItemData.SkinType)
            {
                case Type_ItemCharSkinType.CLOTHES:
                    bPossible = m_DyeStackItem.ItemData.IsDyeingCloth;
                    break;
                case Type_ItemCharSkinType.HAIR:
                    bPossible = m_DyeStackItem.ItemData.IsDyeingHair;
                    break;
                case Type_ItemCharSkinType.EYE:
                    bPossible = m_DyeStackItem.ItemData.IsDyeingEye;
                    break;
            }

            if (!bPossible)
            {
                CDDye.Get.MsgWarning = RsString.Get(Ref_GameString.CustomDying_CanNotTypeTooltip);
            }
            if (IsChooseDyeItem && !bPossible)
            {
                RsString.MsgBox(Ref_MessageBox.CustomDying_CanNotApplyTooltip);
            }
            if (bPossible == true)
            {
                CDDye.Get.IsTargetItemNull = false;
                CDDye.Get.MsgWarning = string.Empty;
            }
            else
            {
                // A mismatch found right after choosing a potion keeps the target shown; any later
                // mismatch marks the target as null, which stops Update's colour cycle.
                CDDye.Get.IsTargetItemNull = !IsChooseDyeItem;
            }
        }
        else
        {
            bPossible = true;
            CDDye.Get.IsTargetItemNull = false;
            CDDye.Get.MsgWarning = string.Empty;
        }
        IsChooseDyeItem = false;

        return bPossible;
    }

    /// <summary> 캐릭터의 장착(염색 여부)을 다시 설정한다. </summary>
    public void UpdateCharacterEquip()
    {
        // Rebuilds the preview character from the edited equipment set.
        ObjectHandler.InitCustomObject(CDEditMode.Get.EditCharactrEquip);
    }

    /// <summary> 캐릭터 의상에 염색 색상을 적용한다. </summary>
    public void UpdateEquipItemDye()
    {
        if (m_TargetItem == null)
        {
            return;
        }

        RsDBChar.eEquip CodyItemindex = GetItemEquipType(m_TargetItem);
        CDEquipItem EquipItemData = null;
        if (CDEditMode.Get.EditCharactrEquip.EquipItems.TryGetValue(CodyItemindex, out EquipItemData))
        {
            if (EquipItemData.ItemData.IsSkinColorA || EquipItemData.ItemData.IsSkinColorB)
            {
                if (IsDyeSkinColorA)
                {
                    EquipItemData.SkinColorIdA = DyeSkinColorID;
                    CDDye.Get.ColorA = RsUtil.GetColorById(DyeSkinColorID);
                }
                else
                {
                    EquipItemData.SkinColorIdB = DyeSkinColorID;
                    CDDye.Get.ColorB = RsUtil.GetColorById(DyeSkinColorID);
                }
            }
            ObjectHandler.UpdateCharColor();
        }
    }

    /// <summary>
    /// Reloads the target's saved colour ids from the inventory item with the same unique key into
    /// the edited equipment slot. It then points m_TargetItem at that slot's object, so later dye
    /// writes go to the previewed item. If the item is not in the inventory or the slot is empty,
    /// nothing changes.
    /// </summary>
    public void InitTargetItemSkinColor()
    {
        if (m_TargetItem == null)
        {
            return;
        }

        RsDBChar.eEquip CodyItemindex = GetItemEquipType(m_TargetItem);

        CDInventoryUniqItem TempUniqItem = null;
        CDEquipItem EquipItemData = null;

        TempUniqItem = RsGlobalUserMgr.Get.MyData.Inventory.GetUniqItemByUniqueKey(m_TargetItem.Item_UniqueKey);

        if (TempUniqItem != null)
        {
            if (CDEditMode.Get.EditCharactrEquip.EquipItems.TryGetValue(CodyItemindex, out EquipItemData))
            {
                EquipItemData.SkinColorIdA = TempUniqItem.SkinColorIdA;
                EquipItemData.SkinColorIdB = TempUniqItem.SkinColorIdB;

                m_TargetItem = EquipItemData;

                CDDye.Get.ColorA = RsUtil.GetColorById(m_TargetItem.SkinColorIdA);
                CDDye.Get.ColorB = RsUtil.GetColorById(m_TargetItem.SkinColorIdB);
            }
        }
    }

    /// <summary>
    /// Maps a skin type to its equipment slot; any type other than hair, eye or clothes, such as
    /// ALL, falls back to the clothes slot.
    /// </summary>
    public RsDBChar.eEquip GetItemEquipType(CDInventoryUniqItem item)
    {
        switch (item.ItemData.SkinType)
        {
            case Type_ItemCharSkinType.HAIR:
                return RsDBChar.eEquip.Hair;
            case Type_ItemCharSkinType.EYE:
                return RsDBChar.eEquip.Eye;
            case Type_ItemCharSkinType.CLOTHES:
                return RsDBChar.eEquip.Clothes;
        }
        return RsDBChar.eEquip.Clothes;
    }

    /// <summary>
    /// Switches dyeing to part A: the saved colours are restored first so the other part loses any
    /// previewed dye, then the current colour is applied.
    /// </summary>
    public void OnTogglePartA()
    {
        IsDyeSkinColorA = true;
        InitTargetItemSkinColor();
        CDDye.Get.DyeablePartColor = CDDye.Get.ColorA;
        UpdateEquipItemDye();
    }

    /// <summary>
    /// Same as OnTogglePartA but for part B.
    /// </summary>
    public void OnTogglePartB()
    {
        IsDyeSkinColorA = false;
        InitTargetItemSkinColor();
        CDDye.Get.DyeablePartColor = CDDye.Get.ColorB;
        UpdateEquipItemDye();
    }

    public void OnClickDye()
    {
        // The confirmation window receives the potion and the copy of the target held here.
        RsUIMode.WindowDyeReady.OpenDyeReadyUI(m_DyeStackItem, m_TargetItem);                                                                                                      
    }

    public void Close()
    {
        this.CloseWindow();
    }

    /// <summary>
    /// Steps the facing with the two flags (IsDirLeft, IsDirFront): (true,true) → (true,false) →
    /// (false,false) → (false,true) → (true,true).
    /// </summary>
    public void OnClickCharRotCW()
    {
        if (ObjectHandler != null)
        {
            Character = ObjectHandler.GetComponentInChildren<RsObjectChar>();
        }

        if (Character != null)
        {
            if (Character.SkelAnimControl.IsDirLeft == true)
            {  
                if (Character.SkelAnimControl.IsDirFront == true)
                    Character.SkelAnimControl.IsDirFront = false;
                else
                    Character.SkelAnimControl.IsDirLeft = false;
            }
            else
            {
                if (Character.SkelAnimControl.IsDirFront == true)
                    Character.SkelAnimControl.IsDirLeft = true;
                else
                    Character.SkelAnimControl.IsDirFront = true;
            }
        }
    }
    /// <summary>
    /// Reverse of OnClickCharRotCW: (true,true) → (false,true) → (false,false) → (true,false) →
    /// (true,true).
    /// </summary>
    public void OnClickCharRotCCW()
    {
        if (ObjectHandler != null)
        {
            Character = ObjectHandler.GetComponentInChildren<RsObjectChar>();
        }

        if (Character != null)
        {
            if (Character.SkelAnimControl.IsDirLeft == true)
            {
                if (Character.SkelAnimControl.IsDirFront == true)
                    Character.SkelAnimControl.IsDirLeft = false;
                else
                    Character.SkelAnimControl.IsDirFront = true;
            }
            else
            {
                if (Character.SkelAnimControl.IsDirFront == true)
                    Character.SkelAnimControl.IsDirFront = false;
                else
                    Character.SkelAnimControl.IsDirLeft = true;
            }
        }
    }

    /// <summary>
    /// Seconds each preview colour stays before the next one is shown.
    /// </summary>
    public float ChangeTime = 1.0f;
    /// <summary>
    /// Holds the Time.time at which the next colour may be shown; 0 means show at once.
    /// </summary>
    float ChangelastTime = 0.0f;
    private int nColorIndex = 0;
    /// <summary>
    /// Cycles the potion's colours on the preview once every ChangeTime seconds. It pauses while
    /// the confirmation window shows, when the target is marked null, or when there is no potion or
    /// no list colour.
    /// </summary>
    private void Update()
    {
        if (RsUIMode.WindowDyeReady.IsShowWindow)
            return;

        if (CDDye.Get.IsTargetItemNull)
            return;

        if (m_DyeStackItem == null || DyeColorList.Count == 0)
        {
            return;
        }

        if (ChangelastTime != 0 && ChangelastTime > Time.time)
            return;

        // Wraps the index, e.g. with 3 colours it runs 0, 1, 2, then 3 % 3 gives 0.
        nColorIndex = nColorIndex % DyeColorList.Count;

        // DyeColorList holds one entry per array element, so the same index picks the matching id;
        // the assignment recolours the preview before the list colour overrides the CDDye display
        // value below.
        DyeSkinColorID = m_DyeStackItem.ItemData.DyeColorIdListArray[nColorIndex];

        if (IsDyeSkinColorA)
        {
            CDDye.Get.ColorA = DyeColorList[nColorIndex];
        }
        else
        {
            CDDye.Get.ColorB = DyeColorList[nColorIndex];
        }

        // Schedules the next switch; the index is advanced only after the current colour is
        // applied.
        ChangelastTime = Time.time + ChangeTime; //시간 저장
        nColorIndex++;
    }

    /// <summary>
    /// Category tab toggles; OnShowAfter and OnHideAfter use indices 0 to 3.
    /// </summary>
    public UIToggle[] ToggleDressSkinType;
    /// <summary>
    /// Saved scroll position per category tab, seeded in OnAwakeUI.
    /// </summary>
    Dictionary<Type_ItemCharSkinType, Vector2> ScrollPosDict = new Dictionary<Type_ItemCharSkinType, Vector2>();


    /// <summary>
    /// Preview colours of the selected potion, filled by SetDyeItem; empty when the potion has a
    /// custom colour entry.
    /// </summary>
    private List<Color> DyeColorList = new List<Color>();

    /// <summary>
    /// True only between choosing a potion and the next CheckCorrectDyeSetting call.
    /// </summary>
    bool IsChooseDyeItem = false;

    /// <summary>
    /// Passes the current custom colour entry, possibly null, to the normal and selected widgets of
    /// whichever part is active; part 00 takes precedence over part 01.
    /// </summary>
    private void SetNewCustomColor()
    {
        if(ToggleObjectColorPart00.isActiveAndEnabled)
        {
            if (Part00_NormalCustomColor != null)
                Part00_NormalCustomColor.SetCustomColor(NewCustomColorData);

            if (Part00_SelectCustomColor != null)
                Part00_SelectCustomColor.SetCustomColor(NewCustomColorData);

        }
        else if (ToggleObjectColorPart01.isActiveAndEnabled)
        {
            if (Part01_NormalCustomColor != null)
                Part01_NormalCustomColor.SetCustomColor(NewCustomColorData);

            if (Part01_SelectCustomColor != null)
                Part01_SelectCustomColor.SetCustomColor(NewCustomColorData);
        }
    }
}
