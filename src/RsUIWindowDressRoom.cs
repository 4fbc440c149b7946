/*
 * Runs a dress-room window where the player previews outfit changes, marks owned skin items for
 * sale, changes body type, body color and face skin, or sets up an avatar preset. All edits go to
 * copies held by CDEditMode, while RsGlobalUserMgr.Get.MyData keeps the real state, and button
 * states, buff deltas and rollbacks come from comparing the two. CurSceneType selects which of
 * three flows confirm, rollback and pricing follow. Confirming runs a coroutine that sends the
 * differences, and the response handlers write the server result into MyData and refresh the
 * views. Both slot layouts store their items in m_DressItemDatas.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;


[ContextLink(typeof(CDEditMode))]
public class RsUIWindowDressRoom : RsUIWindow
{
    /// <summary>
    /// Root of the preview character. Character is searched for beneath it, and InitCustomObject on
    /// it redraws the look of the edit copy.
    /// </summary>
    public RsObjectHandler ObjectHandler;                        // 캐릭터 Object
    public RsUILayoutScrollView SlotLayout;                        // 인벤토리 Slot Layout
    public RsUIButton btn_edit;                                    // 캐릭터편집 버튼
    public RsUIButton btn_dress;                                // 치장실 버튼
    /// <summary>
    /// These handlers apply the UI sub-state for the character-edit side and the dress side after a
    /// confirm popup moves the window between scenes.
    /// </summary>
    [HideInInspector] public RsUISubStateHandler SubStateHandlerEdit;
    [HideInInspector] public RsUISubStateHandler SubStateHandlerDress;
    /// <summary>
    /// Disabled when the player leaves the dress-room scene through the confirm popup, whichever
    /// answer they give.
    /// </summary>
    [HideInInspector] public RsUITweenAnimPlayer BuffTweenAnimPlayer;

    /// <summary>
    /// Modes of this window. DRESS_ROOM edits equipped skin items and pending sales. CHARACTER_EDIT
    /// edits body type, body color and face skin for a price. AVATAR_PRESET starts from default
    /// parts and prices the next avatar inventory expansion.
    /// </summary>
    public enum DressRoomSceneType
    {
        DRESS_ROOM,
        CHARACTER_EDIT,
        AVATAR_PRESET,
    }

    private RsObjectChar m_Character;
    /// <summary>
    /// Caches the RsObjectChar found under ObjectHandler on first read. Setting it to null, as the
    /// body-type changes below do, makes the next read search the children again, so the rotation
    /// buttons act on the model that is there now.
    /// </summary>
    private RsObjectChar Character
    {
        get
        {
            if (m_Character == null && ObjectHandler != null)
            {
                m_Character = ObjectHandler.GetComponentInChildren<RsObjectChar>();
            }
            return m_Character;
        }
        set
        {
            m_Character = value;
        }
    }

    /// <summary>
    /// Indexed by (int)RsDBChar.eEquip in PreviewCharAddEquip, so the array order must follow that
    /// enum. OnShowAfter empties every entry before rollback refills the ones the real character
    /// wears.
    /// </summary>
    public RsUIBaseItemSlotInfo[] EquipSlotInfo;            // 장착 슬롯 정보 저장
    /// <summary>
    /// Holds the layout items of whichever slot layout was filled last: dress items or
    /// character-part items. SelectEquipSlot, FocusDressItem and SettingIndicator walk it to find a
    /// slot to scroll to or mark.
    /// </summary>
    List<RsUILayoutItem> m_DressItemDatas = new List<RsUILayoutItem>();  // 아이템 슬롯 리스트
    // 보유 아이템, 장착 아이템, 판매 아이템 정보
    private CDInventoryUniqItem m_CurrentUniqItem;                // 현재 선택된 아이템 정보
    /// <summary>
    /// DefaultBuffList holds buffs of the real equipment, EditItemBuffList those of the edit copy,
    /// and CompareBuffList the per-buff difference shown in the list view. Each is cleared and
    /// rebuilt on every pass.
    /// </summary>
    protected List<BuffValueInfo> DefaultBuffList = new List<BuffValueInfo>();
    protected List<BuffValueInfo> EditItemBuffList = new List<BuffValueInfo>();
    protected List<BuffValueInfo> CompareBuffList = new List<BuffValueInfo>();

    /// <summary>
    /// Rebuilt by SetByUniqueItem with one list per skin tab plus ALL. It holds only items that are
    /// not equipped in the edit copy, not queued for sale, and belong to the current avatar or to
    /// none.
    /// </summary>
    protected Dictionary<Type_ItemCharSkinType, List<CDInventoryUniqItem>> SkinItemDic = new Dictionary<Type_ItemCharSkinType, List<CDInventoryUniqItem>>();
    /// <summary>
    /// Tab currently listed. SelectSkinType saves the scroll offset for this value before replacing
    /// it.
    /// </summary>
    private Type_ItemCharSkinType CurListItemCharSkinType = Type_ItemCharSkinType.ALL;
    /// <summary>
    /// Refilled by SetByUniqueItem with the inventory items whose unique key matches something
    /// equipped in the edit copy.
    /// </summary>
    private List<CDInventoryUniqItem> CurEquipItem = new List<CDInventoryUniqItem>();
    /// <summary>
    /// Items marked for sale in this session. They are hidden from the list, credited to
    /// EditProfile, sent with the next equip request, and cleared on dress-room rollback or after a
    /// successful response. Any entry makes UpdateButtonState() report a pending change.
    /// </summary>
    private List<CDInventoryUniqItem> SellItemList = new List<CDInventoryUniqItem>();
    /// <summary>
    /// Indices 0 to 3 are the clothes, hair, eye and accessory tabs, as EquipItemClear and
    /// SelectEquipSlot switch them. OnHideBefore turns index 4 on and the others off.
    /// </summary>
    public UIToggle[] ToggleDressSkinType;
    /// <summary>
    /// Saved scroll offsets, one per dress tab and one per character-part tab. They are kept while
    /// the window is open and reset to zero in OnHideBefore.
    /// </summary>
    private Vector2 ScrollPositionAll = Vector2.zero;
    private Vector2 ScrollPositionEye = Vector2.zero;
    private Vector2 ScrollPositionHair = Vector2.zero;
    private Vector2 ScrollPositionAcc = Vector2.zero;
    private Vector2 ScrollPositionCloth = Vector2.zero;

    // variables for character edit
    public UIToggle ToggleEditBodyType;
    public UIToggle ToggleEditSkinType;
    public UIToggle ToggleEditFaceType;
    public RsUILayoutScrollView CharacterEditSlotLayout;            // 캐릭터 변경 Slot Layout
    /// <summary>
    /// Part tab currently shown in the character-edit layout. SelectPartType compares against it
    /// and saves its scroll offset before switching.
    /// </summary>
    private Type_CharPartType CurListCharPartType = Type_CharPartType.BODYTYPE;
    /// <summary>
    /// Part IDs offered per tab, rebuilt by UpdateCharEditItemList. Body types are always listed;
    /// colors and face skins only for the edit copy's Char_ID.
    /// </summary>
    private List<int> CharPartBodyTypeList = new List<int>();
    private List<int> CharPartBodyColorList = new List<int>();
    private List<int> CharPartFaceSkinList = new List<int>();
    private Vector2 ScrollPositionBodyType = Vector2.zero;
    private Vector2 ScrollPositionBodyColor = Vector2.zero;
    private Vector2 ScrollPositionSkin = Vector2.zero;

    /// <summary>
    /// Part ID of the current pick in the open tab. PartItemEquipSelect sets it from the edit copy
    /// before the list is drawn, and SelectPartItem replaces it on a click.
    /// </summary>
    public int nSelectCharPartId = 0;
    /// <summary>
    /// Set once a tab has been opened, after which UpdateCharEditItemList no longer raises that
    /// tab's new-tag. Nothing in this class clears them.
    /// </summary>
    private bool bTagTouchBody = false;
    private bool bTagTouchSkin = false;
    private bool bTagTouchFace = false;

    public Color BuffPlusColor;
    public Color BuffMinusColor;
    public Color BuffZeroColor;

    public Color BuffBgPlusColor;
    public Color BuffBgMinusColor;
    public Color BuffBgZeroColor;

    public RsUIListView m_BuffListView;
    /// <summary>
    /// Buff rows found under m_BuffListView in OnAwakeUI, inactive ones included. SetBuffInfo
    /// empties them all and then fills them by index.
    /// </summary>
    RsUIListViewItemBuff[] m_ItemBuffs;
    /// <summary>
    /// Set when the player agrees to save before opening the appearance window.
    /// _CharPreviewItemEquip opens that window once the request returns and then clears the flag.
    /// </summary>
    bool IsMoveDyeWindow = false;

    /// <summary>
    /// Shown while the player must pick one of four full accessory slots. SetAccTargetClose toggles
    /// it together with all four accessory indicators.
    /// </summary>
    public GameObject AccTargetClose;

    public RsUICustomColorInfo HairCustomColor;  // 헤어컬러용.

    /// <summary>
    /// Not reset on hide. A window hidden while in AVATAR_PRESET therefore shows again in that mode
    /// and skips the dress-room reset in OnShowAfter.
    /// </summary>
    DressRoomSceneType CurSceneType = DressRoomSceneType.DRESS_ROOM;
    RsUISubState SubState;

    /// <summary>
    /// Indicator targets set by the FocusIndicator methods. A FocusItemType of Max means no type
    /// filter, and a set type wins over the ID list in SettingIndicator.
    /// </summary>
    private List<int> FocusItemIDList = new List<int>();                // 포커스 아이템 IDList
    private Ref_ItemType FocusItemType = Ref_ItemType.Max;            // 포커스 아이템 Type
    private eRsIndicatorOption FocusIndicatorOption;                // 포커스 옵션

    //-----------------------------------------------------------------------------------------------
    // SlotLayout Update
    public void UpdateLayoutScroll(List<CDInventoryUniqItem> DisplayItems, bool bShowPosSave = true)
    {
        // Builds one draw entry per item and then pads with empty entries up to the inventory's
        // MaxUniqueSlotCount, so the grid also shows free capacity. With a maximum of 40 and 33
        // items, 7 empty slots are added, for 40 in all. With more items than the maximum, no
        // padding is added. A null list or a missing layout leaves the current layout as it is.
        if (SlotLayout != null && DisplayItems != null)
        {
            List<RsUILayoutItem.DrawData> DrawDataList = new List<RsUILayoutItem.DrawData>();
            for (int i = 0; i < DisplayItems.Count; i++)
            {
                DrawDataList.Add(new RsUILayoutDressRoomSlot.ItemSlotData(DisplayItems[i]));
            }

            int EmptycCount = RsGlobalUserMgr.Get.MyData.Inventory.MaxUniqueSlotCount - DisplayItems.Count;
            if (EmptycCount > 0)
            {
                for (int i = 0; i < EmptycCount; i++)
                {
                    DrawDataList.Add(new RsUILayoutDressRoomSlot.ItemSlotData(true));
                }
            }

            // The returned items replace m_DressItemDatas. SettingIndicator has to run after this
            // so that it marks the new entries rather than the old ones.
            m_DressItemDatas = SlotLayout.AutoSettingLayout(bShowPosSave, DrawDataList.Count, DrawDataList);

            // 인디케이터 세팅.
            SettingIndicator();
        }
    }

    //--------------------------------------------------------------------------------
    // Init
    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        if (m_BuffListView != null)
        {
            m_ItemBuffs = m_BuffListView.GetComponentsInChildren<RsUIListViewItemBuff>(true);
        }

        // Looked up once and used by SetScene to switch into the avatar-preset sub-state.
        if (SubState == null)
        {
            SubState = GetComponent<RsUISubState>();
        }

        SetContext(CDEditMode.Get);
    }

    protected override void OnShowBefore()
    {
        base.OnShowBefore();

        // In avatar-preset mode the sub-state name is set before the window shows. OnShowAfter
        // then returns early, so the preset view is not overwritten by the dress-room reset.
        if (CurSceneType == DressRoomSceneType.AVATAR_PRESET)
        {
            CustomSubState = eRsUISubState.Avatar_Preset.ToString();
        }
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        // The order below matters. The scene is set to DRESS_ROOM before RollBack reads it. The
        // edit copy is initialised from MyData before RollBack rebuilds equipment from it.
        // DefaultBuffValue fills the real buff list before EditEquipBuffValue compares against it.
        if (CurSceneType == DressRoomSceneType.AVATAR_PRESET)
            return;

        SetSceneType(DressRoomSceneType.DRESS_ROOM);
        IsMoveDyeWindow = false;

        // Hides the shared room character and friend avatars while this window is open.
        // OnHideBefore shows them again unless the appearance window is being shown.
        RsObjectHandler.UniqueRoomCharHandler.IsObjectActive = false;
        if( RsFriendAvatarManager.GET != null)
            RsFriendAvatarManager.GET.SetActiveAll(false);

        // 최초 진입시에는 무조건 서있는모션
        if (ObjectHandler != null)
            ObjectHandler.SettingStartAnimInfo(Ref_AnimationLists.stand01, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, false, Ref_AnimationLists.Max);

        // Starts with confirm and rollback on and the scene buttons off. RollBack below ends with
        // UpdateButtonState(false), which overwrites this outside the tutorial.
        UpdateButtonState(true);
        // 슬롯 정보 초기화
        for (int i = 0; i < EquipSlotInfo.Length; i++)
        {
            EquipSlotInfo[i].EmptySlot();
        }
        // 기존 데이타 복사
        CDEditMode.Get.Init(RsGlobalUserMgr.Get.MyData, CDEditMode.eKind.DressRoom, Ref_ItemType.CLOTHITEM);
        // 현재 스킨타입 (전체)
        CurListItemCharSkinType = Type_ItemCharSkinType.ALL;
        // 롤백
        RollBack();
        // 캐릭터 변경 데이터.
        UpdateCharEditItemList();
        DefaultBuffValue();
        EditEquipBuffValue();
        // Fills the character-change price fields of the edit copy from the change data table.
        CharacterEditSetPrice();

        // Closes any accessory target picker left open and clears the four accessory indicators.
        SetAccTargetClose(false);

        // Closes the edit copy's indicator.
        CDEditMode.Get.EditCharactrEquip.IndicatorClose();
    }

    protected override void OnHideBefore()
    {
        base.OnHideBefore();

        // Focus requests apply to one opening only. Clearing them here stops a later
        // SettingIndicator from marking stale targets.
        FocusItemIDList.Clear();
        FocusItemType = Ref_ItemType.Max;
        // Ends the DressRoom edit session that OnShowAfter started with Init.
        CDEditMode.Get.End(CDEditMode.eKind.DressRoom);

        // 외모 자랑창 제외
        if (RsUIMode.WindowDyeMain.IsShowWindow == false)
        {
            // These stay hidden while the appearance window is shown.
            RsObjectHandler.UniqueRoomCharHandler.IsObjectActive = true;
            if (RsFriendAvatarManager.GET != null)
                RsFriendAvatarManager.GET.SetActiveAll(true);
        }
        // Resets the scroll memories so the next opening starts every tab at the top. The layouts
        // are reset too, because on the next show SelectSkinType first saves the layout's current
        // offset into the ALL tab.
        ScrollPositionAll = Vector2.zero;
        ScrollPositionEye = Vector2.zero;
        ScrollPositionHair = Vector2.zero;
        ScrollPositionCloth = Vector2.zero;
        ScrollPositionAcc = Vector2.zero;
        ScrollPositionBodyType = Vector2.zero;
        ScrollPositionBodyColor = Vector2.zero;
        ScrollPositionSkin = Vector2.zero;
        SlotLayout.SetShowPosition(Vector2.zero);
        CharacterEditSlotLayout.SetShowPosition(Vector2.zero);
        // 치장실 탭
        ToggleDressSkinType[0].Set(false, true);
        ToggleDressSkinType[1].Set(false, true);
        ToggleDressSkinType[2].Set(false, true);
        ToggleDressSkinType[3].Set(false, true);
        ToggleDressSkinType[4].Set(true, true);
        // 캐릭터 변경 탭
        if (CurSceneType != DressRoomSceneType.AVATAR_PRESET)
        {
            ToggleEditBodyType.Set(true, true);
            ToggleEditSkinType.Set(false, true);
            ToggleEditFaceType.Set(false, true);
        }
    }

    public override void ClearLayoutScrollView(bool withDrawItem)
    {
        // Both layouts are cleared because m_DressItemDatas may hold items from either one.
        m_DressItemDatas.Clear();

        if (SlotLayout != null)
        {
            SlotLayout.ClearLayout(withDrawItem);
        }

        if (CharacterEditSlotLayout != null)
        {
            CharacterEditSlotLayout.ClearLayout(withDrawItem);
        }
    }
    #region DressRoom

    // 버튼 상태 업데이트
    private void UpdateButtonState(bool bCharItemChange)
    {
        // During the tutorial the buttons and the confirm and rollback flags are left unchanged.
        if (Constants.IsStartTutorial)
        {
            return;
        }

        // While a change is pending, the scene buttons are disabled, so the player cannot switch
        // between dress room and character edit with unsaved edits. The confirm popup is then the
        // only way between the scenes.
        btn_edit.enabled = !bCharItemChange;
        btn_dress.enabled = !bCharItemChange;

        // Avatar preset keeps confirm enabled whatever the change state, because confirming there
        // is the step that opens the avatar naming window.
        CDEditMode.Get.EditCharactrEquip.IsEnabledConfirm = (CurSceneType == DressRoomSceneType.AVATAR_PRESET ? true : bCharItemChange);
        CDEditMode.Get.EditCharactrEquip.IsEnabledRollback = bCharItemChange;
    }

    // 슬롯 리스트 세팅
    private void SetByUniqueItem(List<CDInventoryUniqItem> UniqueItems)
    {
        // Sorts inventory items into tab lists. An item is dropped if its unique key matches any
        // equipment in the edit copy, if it is in SellItemList, or if it is tied to another avatar
        // (AvatarId above 0 and not the current one). Items with AvatarId 0 stay. The items that
        // remain go to ALL and to their skin-type list; skin types outside the four tabs appear
        // only under ALL.
        SkinItemDic.Clear();

        List<CDInventoryUniqItem> AllSkinList = new List<CDInventoryUniqItem>();
        List<CDInventoryUniqItem> ClothSkinList = new List<CDInventoryUniqItem>();
        List<CDInventoryUniqItem> EyeSkinList = new List<CDInventoryUniqItem>();
        List<CDInventoryUniqItem> HairSkinList = new List<CDInventoryUniqItem>();
        List<CDInventoryUniqItem> ACCSkinList = new List<CDInventoryUniqItem>();
        CurEquipItem.Clear();

        // The enumerator is Reset for each item, so the equipment dictionary is scanned from its
        // start every time.
        IDictionaryEnumerator IDE = CDEditMode.Get.EditCharactrEquip.EquipItems.GetEnumerator();


        int AvatarId = RsGlobalUserMgr.Get.MyData.Avatar.AvatarId;
        for (int i = 0; i < UniqueItems.Count; ++i)
        {
            DBC_ItemData UniqueItem = DBC_ItemData.GetData(UniqueItems[i].Item_ID);

            bool bIsEquipItem = false;
            IDE.Reset();
            while (IDE.MoveNext())
            {
                CDEquipItem EquipItem = IDE.Value as CDEquipItem;

                // 장착아템이면.
                if (UniqueItems[i].Item_UniqueKey == EquipItem.Item_UniqueKey)
                {
                    // A matching item is recorded as equipped and, after the scan, skipped for
                    // every tab list.
                    CurEquipItem.Add(UniqueItems[i]);
                    bIsEquipItem = true;
                }
            }

            // 장착아이템이면.
            if (bIsEquipItem)
                continue;

            bool bIsSellItem = false;
            for (int j = 0; j < SellItemList.Count; ++j)
            {
                // 판매아이템이면.
                if (UniqueItems[i].Item_UniqueKey == SellItemList[j].Item_UniqueKey)
                {
                    bIsSellItem = true;
                }
            }

            // 판매아이템이면.
            if (bIsSellItem)
                continue;

            // 이전 아바타 데이터 제외
            if (UniqueItems[i].AvatarId != AvatarId && UniqueItems[i].AvatarId > 0)
                continue;

            AllSkinList.Add(UniqueItems[i]);

            switch (UniqueItem.SkinType)
            {
                case Type_ItemCharSkinType.EYE:            //눈
                    EyeSkinList.Add(UniqueItems[i]);
                    break;
                case Type_ItemCharSkinType.HAIR:        //헤어
                    HairSkinList.Add(UniqueItems[i]);
                    break;
                case Type_ItemCharSkinType.CLOTHES:        //옷
                    ClothSkinList.Add(UniqueItems[i]);
                    break;
                case Type_ItemCharSkinType.ZACC:        //악세사리
                    ACCSkinList.Add(UniqueItems[i]);
                    break;
            }
        }

        SkinItemDic.Add(Type_ItemCharSkinType.EYE, EyeSkinList);
        SkinItemDic.Add(Type_ItemCharSkinType.HAIR, HairSkinList);
        SkinItemDic.Add(Type_ItemCharSkinType.CLOTHES, ClothSkinList);
        SkinItemDic.Add(Type_ItemCharSkinType.ZACC, ACCSkinList);
        SkinItemDic.Add(Type_ItemCharSkinType.ALL, AllSkinList);

        // Passes the listed items and the dress-room expansion ID to the edit inventory's slot
        // count. Equipped and queued-for-sale items are not in this list.
        CDEditMode.Get.EditInventory.SetUniqueSlotCountInfo(AllSkinList, RsGlobalUserMgr.Get.MyData.Inventory.DressRoomExpandDataID);
    }

    public void UpdateCharacterEquip()
    {
        // Redraws the preview from the edit copy, then sets one presence flag per equip slot from
        // the edit copy's equipment dictionary.
        ObjectHandler.InitCustomObject(CDEditMode.Get.EditCharactrEquip);

        // 인디케이팅 정보.
        CDEditMode.Get.EditCharactrEquip.IsEquipEye = CDEditMode.Get.EditCharactrEquip.EquipItems.ContainsKey(RsDBChar.eEquip.Eye) ? true : false;
        CDEditMode.Get.EditCharactrEquip.IsEquipHair = CDEditMode.Get.EditCharactrEquip.EquipItems.ContainsKey(RsDBChar.eEquip.Hair) ? true : false;
        CDEditMode.Get.EditCharactrEquip.IsEquipDress = CDEditMode.Get.EditCharactrEquip.EquipItems.ContainsKey(RsDBChar.eEquip.Clothes) ? true : false;
        CDEditMode.Get.EditCharactrEquip.IsEquipAcc1 = CDEditMode.Get.EditCharactrEquip.EquipItems.ContainsKey(RsDBChar.eEquip.Accessory1) ? true : false;
        CDEditMode.Get.EditCharactrEquip.IsEquipAcc2 = CDEditMode.Get.EditCharactrEquip.EquipItems.ContainsKey(RsDBChar.eEquip.Accessory2) ? true : false;
        CDEditMode.Get.EditCharactrEquip.IsEquipAcc3 = CDEditMode.Get.EditCharactrEquip.EquipItems.ContainsKey(RsDBChar.eEquip.Accessory3) ? true : false;
        CDEditMode.Get.EditCharactrEquip.IsEquipAcc4 = CDEditMode.Get.EditCharactrEquip.EquipItems.ContainsKey(RsDBChar.eEquip.Accessory4) ? true : false;
    }

    public void UpdateCharacterEffectBuff()
    {
        // 이펙트 세팅.
        List<int> ItemIdList = new List<int>();

        // 편집리스트에서 아이템 ID 추가.
        CDEditMode.Get.EditCharactrEquip.GetEffectBuffItemIDList(ref ItemIdList);
        // 유저가 착용중인 향수 아이템 ID 추가.
        RsGlobalUserMgr.Get.MyData.Perfume.GetEffectBuffItemIDList(ref ItemIdList);
        // 이펙트 업데이트.
        ObjectHandler.UpdateEffectBuff(ItemIdList);
    }

    public void UpdateDressItemList()
    {
        List<CDInventoryUniqItem> UniqueItems = RsGlobalUserMgr.Get.MyData.Inventory.SortByIndexUniqItems(RsGlobalUserMgr.Get.MyData.Char.Char_ID);    // 인벤토리 내의 고유 아이템을 myChar 기준으로 index 를 섞어주어 리턴한다
        // The lists are rebuilt before SelectSkinType, so the tab redraw reads the fresh
        // SkinItemDic.
        SetByUniqueItem(UniqueItems);

        SelectSkinType(CurListItemCharSkinType);
    }
    
    public void SelectSkinType(Type_ItemCharSkinType SkinType)
    {
        // 스크롤 위치 저장.
        switch (CurListItemCharSkinType)
        {
            case Type_ItemCharSkinType.CLOTHES: ScrollPositionCloth = SlotLayout.GetShowPosition(); break;
            case Type_ItemCharSkinType.EYE: ScrollPositionEye = SlotLayout.GetShowPosition(); break;
            case Type_ItemCharSkinType.HAIR: ScrollPositionHair = SlotLayout.GetShowPosition(); break;
            case Type_ItemCharSkinType.ZACC: ScrollPositionAcc = SlotLayout.GetShowPosition(); break;
            case Type_ItemCharSkinType.ALL: ScrollPositionAll = SlotLayout.GetShowPosition(); break;
        }

        CurListItemCharSkinType = SkinType;

        // 스크롤 위치 복구.
        switch (SkinType)
        {
            case Type_ItemCharSkinType.CLOTHES: SlotLayout.SetShowPosition(ScrollPositionCloth); break;
            case Type_ItemCharSkinType.EYE: SlotLayout.SetShowPosition(ScrollPositionEye); break;
            case Type_ItemCharSkinType.HAIR: SlotLayout.SetShowPosition(ScrollPositionHair); break;
            case Type_ItemCharSkinType.ZACC: SlotLayout.SetShowPosition(ScrollPositionAcc); break;
            case Type_ItemCharSkinType.ALL: SlotLayout.SetShowPosition(ScrollPositionAll); break;
        }

        List<CDInventoryUniqItem> List = null;
        SkinItemDic.TryGetValue(SkinType, out List);

        UpdateLayoutScroll(List);
    }

    public void OnClickSceneCharacter()
    {
        SetScene(DressRoomSceneType.CHARACTER_EDIT);
    }

    public void OnClickSceneDressRoom()
    {
        SetScene(DressRoomSceneType.DRESS_ROOM);
    }

    public void SetSceneType(DressRoomSceneType type)
    {
        CurSceneType = type;
    }

    public void SetScene(DressRoomSceneType type)
    {
        // The scene is recorded first because the refresh calls below, such as UpdatePrice and
        // RefreshGuideText, branch on CurSceneType.
        SetSceneType(type);

        switch (type)
        {
            case DressRoomSceneType.DRESS_ROOM:
                // Returning to the dress room redraws the edit copy, relists items and recomputes
                // the aggregate new-tag flag.
                UpdateCharacterEquip();
                UpdateDressItemList();
                UpdateCharEditTagState();
                break;
            case DressRoomSceneType.CHARACTER_EDIT:
                {
                    // Passing true redraws the body-type list even when that tab is already
                    // current.
                    SelectPartType(Type_CharPartType.BODYTYPE, true);
                    RefreshGuideText();
                    UpdatePrice();
                }
                break;
            case DressRoomSceneType.AVATAR_PRESET:
                {
                    // Starts from the preset body's default parts, prices the next avatar
                    // expansion and disables the scene buttons. Confirm stays on through the
                    // AVATAR_PRESET rule in UpdateButtonState.
                    DefaultAvatarPreset(Type_CharPartType.BODYTYPE);
                    UpdatePrice();
                    UpdateButtonState(false);

                    if (SubState != null)
                    {
                        SubState.SetState(eRsUISubState.Avatar_Preset);
                    }
                }
                break;
        }
    }

    public void OnClickChangePopUp()
    {
        OpenComfirmPopup();
    }

    // 닫기 버튼을 클릭 했을때
    public void OnClickClose()
    {
        OpenComfirmPopup(true);
    }

    // 외모 자랑하기
    public void OnClickOpenDye()
    {
        // With pending changes the player chooses. Yes saves through the equip request and sets
        // IsMoveDyeWindow, so the appearance window opens after the request returns. No opens it
        // without saving. Any other answer does nothing.
        if (CDEditMode.Get.EditCharactrEquip.IsEnabledConfirm)
        {
            RsString.MsgBox(Ref_MessageBox.Dressroom_Exit_Confirm, delegate (RsUIMessageBox msgBox, Type_MessageBoxResult result) {
                if (result == Type_MessageBoxResult.Yes)
                {
                    IsMoveDyeWindow = true;
                    OnCharPreviewItemEquip();
                }
                else if(result == Type_MessageBoxResult.No)
                {
                    OpenDyeUI();
                }
            });
        }
        else
        {
            OpenDyeUI();
        }
    }

    private void OpenDyeUI()
    {
        // Opens the dye item window only if the inventory holds color potions, and this window
        // closes first. If there are none, a failure message shows and this window stays open.
        List<CDInventoryStackItem> Items = RsGlobalUserMgr.Get.MyData.Inventory.UpdateInventoryByItemUseAloneType(Type_ItemUseAloneType.COLORPOTION);

        if (Items.Count > 0)
        {
            CloseWindow(this);
            
            // 컬러염색제 아이템 리스트 창
            RsUIMode.WindowDyeMain.OpenDyeItemUI(null);
        }
        else
        {
            RsString.MsgBox(Ref_MessageBox.Dressroom_Exit_Move_To_Dye_Failed);
        }
    }

    // 선택된 아이템 리스트 안에 있는 아이템을 입혀보고, 사설물품 판매 보유량을 돈으로 치환하는 컨펌창을 띄운다.
    private void OpenComfirmPopup(bool bClose = false)
    {
        // Only pending changes (IsEnabledConfirm) lead to a prompt. Without them, a close request
        // ends the mode and a scene toggle does nothing.
        if (CDEditMode.Get.EditCharactrEquip.IsEnabledConfirm)
        {
            switch (CurSceneType)
            {
                case DressRoomSceneType.DRESS_ROOM:
                    // Moving from the dress room to character edit. Yes saves the previewed
                    // equipment and sales first, and the edit sub-state is applied after the
                    // request. No leaves them unsent. Either way the scene becomes CHARACTER_EDIT,
                    // and a close request ends the mode.
                    RsString.MsgBox(Ref_MessageBox.Dressroom_Exit_Confirm, delegate (RsUIMessageBox msgBox, Type_MessageBoxResult result) {
                        if (result == Type_MessageBoxResult.Yes)
                        {
                            BuffTweenAnimPlayer.SelfDisable();
                            OnCharPreviewItemEquip(SubStateHandlerEdit);
                            SetSceneType(DressRoomSceneType.CHARACTER_EDIT);
                            if (bClose)
                            {
                                RsUIMode.End( eRsUIMode.Room_Dress, RsUIMode.eOption.useWindowTask );
                            }
                        }
                        else if (result == Type_MessageBoxResult.No)
                        {
                            SetSceneType(DressRoomSceneType.CHARACTER_EDIT);
                            BuffTweenAnimPlayer.SelfDisable();
                            SubStateHandlerEdit.OnSettingSubState();
                            if (bClose)
                            {
                                RsUIMode.End( eRsUIMode.Room_Dress, RsUIMode.eOption.useWindowTask );
                            }
                        }
                    });
                    break;
                case DressRoomSceneType.CHARACTER_EDIT:
                    // Yes sets DRESS_ROOM before RollBack, so the dress-room rollback runs and
                    // rebuilds the edit copy from MyData. Other answers keep the player in
                    // character edit.
                    RsString.MsgBox(Ref_MessageBox.Dressroom_Change_Exit_Confirm, delegate (RsUIMessageBox msgBox, Type_MessageBoxResult result) {
                        if (result == Type_MessageBoxResult.Yes)
                        {
                            SetSceneType(DressRoomSceneType.DRESS_ROOM);
                            RollBack();
                            SubStateHandlerDress.OnSettingSubState();
                            if (bClose)
                            {
                                RsUIMode.End( eRsUIMode.Room_Dress, RsUIMode.eOption.useWindowTask );
                            }
                        }
                    });
                    break;
                case DressRoomSceneType.AVATAR_PRESET:                    
                    // 아바타 모드일 경우 치장실에서 나갈때 미리보기 해제
                    if (bClose && ObjectManager.instance.CurFieldType == FieldType.MyHome)
                    {
                        RollBackDressRoom();
                    }
                    else
                    {
                        SetSceneType(DressRoomSceneType.DRESS_ROOM);
                        RsUIMode.End( eRsUIMode.Room_Dress, RsUIMode.eOption.useWindowTask );
                    }
                    RsUIWindow.ShowWindow(RsUIMode.WindowAvatarPreset);
                    break;
            }
        }
        else if (bClose)
        {
            RsUIMode.End( eRsUIMode.Room_Dress, RsUIMode.eOption.useWindowTask );
        }
    }

    public void OnClickCharRotCW()
    {
        // Four facings come from two flags, and each click flips exactly one of them. Clockwise
        // runs left-front, left-back, not-left-back, not-left-front, then left-front again, where
        // "back" means IsDirFront is false.
        if (Character != null)
        {
            if (Character.SkelAnimControl.IsDirLeft)
            {
                if (Character.SkelAnimControl.IsDirFront)
                {
                    Character.SkelAnimControl.IsDirFront = false;
                }
                else
                {
                    Character.SkelAnimControl.IsDirLeft = false;
                }
            }
            else
            {
                if (Character.SkelAnimControl.IsDirFront)
                {
                    Character.SkelAnimControl.IsDirLeft = true;
                }
                else
                {
                    Character.SkelAnimControl.IsDirFront = true;
                }
            }
        }
    }

    public void OnClickCharRotCCW()
    {
        // Walks the same four facings in reverse: left-front, not-left-front, not-left-back,
        // left-back, then left-front.
        if (Character != null)
        {
            if (Character.SkelAnimControl.IsDirLeft)
            {
                if (Character.SkelAnimControl.IsDirFront)
                {
                    Character.SkelAnimControl.IsDirLeft = false;
                }
                else
                {
                    Character.SkelAnimControl.IsDirFront = true;
                }
            }
            else
            {
                if (Character.SkelAnimControl.IsDirFront)
                {
                    Character.SkelAnimControl.IsDirFront = false;
                }
                else
                {
                    Character.SkelAnimControl.IsDirLeft = true;
                }
            }
        }
    }

    public void OnClickRollBack()
    {
        // Avatar preset uses its own revert prompt text. Nothing is asked while rollback is
        // disabled, that is, while the last button update saw no change.
        Ref_MessageBox Msg = Ref_MessageBox.Dressroom_Revert;
        if (CurSceneType == DressRoomSceneType.AVATAR_PRESET)
            Msg = Ref_MessageBox.AvatarInventory_Expand_Revert;

        if (CDEditMode.Get.EditCharactrEquip.IsEnabledRollback)
        {
            RsString.MsgBox(Msg, delegate (RsUIMessageBox msgBox, Type_MessageBoxResult result) {
                if (result == Type_MessageBoxResult.Yes)
                {
                    RollBack();
                }
            });
        }
    }

    private void RollBack()
    {
        // Each scene rebuilds the edit copy from MyData. The dress room also drops pending sales
        // and, if there were any, re-inits EditProfile from the real profile, which undoes the
        // credited sale prices; it then relists items and recomputes buffs. Character edit also
        // restores the real Char_ID and part lists. Avatar preset restores the preset defaults for
        // the current tab. Every case ends with UpdateButtonState(false).
        switch (CurSceneType)
        {
            case DressRoomSceneType.DRESS_ROOM:
                RollBackCharacter();
                UpdateCharacterEquip();

                // Re-initialising the edit profile is done only when sales were queued, because
                // only sales change it in the dress room.
                if(SellItemList.Count > 0)
                {
                    SellItemList.Clear();
                    CDEditMode.Get.EditProfile.Init(RsGlobalUserMgr.Get.MyData.Profile);
                }

                UpdateDressItemList();
                EditEquipBuffValue();
                UpdateCharEditTagState();
                UpdateButtonState(false);
                break;
            case DressRoomSceneType.CHARACTER_EDIT:
                RollBackCharacter();
                UpdateCharacterEquip();
                CharacterEditRollBack();
                UpdateCharEditTagState();
                UpdateButtonState(false);
                break;
            case DressRoomSceneType.AVATAR_PRESET:
                DefaultAvatarPreset(CurListCharPartType);
                UpdateCharEditTagState();
                UpdateButtonState(false);
                break;
        }
    }

    public void RollBackCharacter()
    {
        // Re-adds every real equip with bUpdate false, so slot views and hair color update per
        // item while the list and button refresh is skipped. One redraw follows the loop, and
        // callers refresh flags and lists themselves.
        CDEditMode.Get.EditCharactrEquip.Init(RsGlobalUserMgr.Get.MyData.Char);
        CDEditMode.Get.EditCharactrEquip.ClearEquip();
        IDictionaryEnumerator IDE = RsGlobalUserMgr.Get.MyData.Char.EquipItems.GetEnumerator();
        while (IDE.MoveNext())
        {
            CDEquipItem EquipItem = IDE.Value as CDEquipItem;
            PreviewCharAddEquip((RsDBChar.eEquip)IDE.Key, EquipItem, false);
        }
        ObjectHandler.InitCustomObject(CDEditMode.Get.EditCharactrEquip);
    }

    public void PreviewCharAddEquip(RsDBChar.eEquip equip, CDEquipItem EquipItem, bool bUpdate = true)
    {
        // Both the slot view and the edit copy are updated. For hair, color A is used if its color
        // data has custom colors; otherwise color B goes through the same test. An ID of 0 skips
        // the lookup. If neither qualifies, HairCustomColor receives null.
        EquipSlotInfo[(int)equip].SetItemSlot(EquipItem, 1);
        if (equip == RsDBChar.eEquip.Hair)
        {
            DBC_ColorListData CustomColorIf = null;

            if (EquipItem.SkinColorIdA != 0)
            {
                DBC_ColorListData DataID = DBC_ColorListData.GetData(EquipItem.SkinColorIdA);

                if (DataID != null && DataID.CustomColorsCnt > 0)
                {
                    CustomColorIf = DataID;
                }
            }

            if (CustomColorIf == null)
            {
                if (EquipItem.SkinColorIdB != 0)
                {
                    DBC_ColorListData DataID = DBC_ColorListData.GetData(EquipItem.SkinColorIdB);

                    if (DataID != null && DataID.CustomColorsCnt > 0)
                    {
                        CustomColorIf = DataID;
                    }
                }
            }

            if (HairCustomColor != null)
                HairCustomColor.SetCustomColor(CustomColorIf);
        }

        CDEditMode.Get.EditCharactrEquip.AddEquip(equip, EquipItem);

        // bUpdate false lets a caller add several items and refresh once. With true, flags, button
        // state and the list refresh now, and the list drops the newly equipped item.
        if (bUpdate)
        {
            UpdateCharacterEquip();
            UpdateButtonState();
            UpdateDressItemList();
        }
    }

    public bool EquipItemClear(RsDBChar.eEquip ClearEquip)
    {
        CDEquipItem EquipItem = null;
        // Looks up the edit copy's item in the slot and unequips it through the item overload,
        // with the equip item passed as the inventory item. An empty slot returns false.
        if (CDEditMode.Get.EditCharactrEquip.EquipItems.TryGetValue(ClearEquip, out EquipItem))
        {
            return EquipItemClear(EquipItem);
        }
        return false;
    }

    public bool EquipItemClear(CDInventoryUniqItem ClearItem, bool bInvelCheck = true)
    {
        // Items with UseSlot false do not take an inventory slot, so only slot-using items are
        // blocked when the dress-room inventory is full. bInvelCheck false skips the check, as
        // AddItemSell does when the item goes to sale rather than back to the inventory.
        bool bNoneSkinItem = true;
        if (ClearItem != null && ClearItem.ItemData != null && false == ClearItem.ItemData.UseSlot)
        {
            bNoneSkinItem = false;
        }   
        
        if (bNoneSkinItem && bInvelCheck && CDEditMode.Get.EditInventory.IsDressRoomInvenFull)
        {
            RsString.MsgBox(Ref_MessageBox.SkinItem_Change_Failed_Inventory_IsFull);
            return false;
        }

        // Matches by unique key. A key that is not equipped in the edit copy returns false and
        // changes nothing.
        IDictionaryEnumerator IDE = CDEditMode.Get.EditCharactrEquip.EquipItems.GetEnumerator();
        while (IDE.MoveNext())
        {
            CDEquipItem EquipItem = IDE.Value as CDEquipItem;
            if (EquipItem.Item_UniqueKey == ClearItem.Item_UniqueKey)
            {
                CDEditMode.Get.EditCharactrEquip.RemoveEquip((RsDBChar.eEquip)IDE.Key);
                UpdateCharacterEquip();
                UpdateButtonState();

                // With a filtered tab open, the list switches to the removed item's tab, so the
                // item shows where it reappears. The ALL tab keeps showing everything.
                if (CurListItemCharSkinType != Type_ItemCharSkinType.ALL)
                {
                    CurListItemCharSkinType = EquipItem.ItemData.SkinType;
                    switch (CurListItemCharSkinType)
                    {
                        case Type_ItemCharSkinType.CLOTHES:
                            ToggleDressSkinType[0].Set(true, true);
                            break;
                        case Type_ItemCharSkinType.HAIR:
                            ToggleDressSkinType[1].Set(true, true);
                            break;
                        case Type_ItemCharSkinType.EYE:
                            ToggleDressSkinType[2].Set(true, true);
                            break;
                        case Type_ItemCharSkinType.ZACC:
                            ToggleDressSkinType[3].Set(true, true);
                            break;
                    }
                }
                UpdateDressItemList();
                EditEquipBuffValue();
                // Runs after UpdateDressItemList, so the returned item already has a layout entry
                // to scroll to.
                FocusDressItem(EquipItem);
                return true;
            }
        }
        return false;
    }

    public void OnCharPreviewItemEquip(RsUISubStateHandler SubStateHandler = null)
    {
        // Ignored while more than one finger touches the screen. SubStateHandler is used only by
        // the dress-room path, after its request completes.
        if (Input.touchCount > 1)
        {
            return;
        }

        switch (CurSceneType)
        {
            case DressRoomSceneType.DRESS_ROOM:
                // The request runs as a coroutine through RsTask; the local state changes only in
                // the response handlers.
                RsTask.Get.Request(_CharPreviewItemEquip(SubStateHandler));
                break;
            case DressRoomSceneType.CHARACTER_EDIT:
                {
                    Ref_PriceType Pay = CDEditMode.Get.EditCharactrEquip.ChangeBuyPriceType;
                    // The charge is the buy price minus the sale amount. A price of 500 with a
                    // sale amount of 100 gives a charge of 400. A false result from PaymentPrice
                    // shows the not-enough message; otherwise a prompt names the amount and the
                    // currency, and its Yes starts the purchase.
                    int value = CDEditMode.Get.EditCharactrEquip.ChangeBuyPriceValue - CDEditMode.Get.EditCharactrEquip.ChangeSalePriceValue;
                    if (RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(Pay, value, true) == false)
                    {
                        RsUtil.ShowNotEnoughValueMsgBox(Pay);
                    }
                    else
                    {
                        DBC_PriceType data = DBC_PriceType.GetData((int)CDEditMode.Get.EditCharactrEquip.ChangeBuyPriceType);

                        RsString.MsgBox(Ref_MessageBox.Cash_Pay_Ask, CharacterEditItemApply, value, data.Name);
                    }
                }
                break;
            case DressRoomSceneType.AVATAR_PRESET:
                // The next expansion row is the current ID plus one. When it exists and has data,
                // the naming window opens with that row's default slot name.
                int ExpandId = CDAvatarPreset.Get.AvatarExpandId;
                if (RsNetGameData.Get.IsNextAvatarExpandData(ExpandId))
                {
                    DBC_AvatarInventoryExpandData data = DBC_AvatarInventoryExpandData.GetData(ExpandId + 1);
                    if (data != null)
                    {
                        RsUIMode.WindowRoomNameEdit.ShowSetAddAvatar(data.SlotDefaultName);
                    }
                }
                break;
        }
    }

    private IEnumerator _CharPreviewItemEquip(RsUISubStateHandler SubStateHandler = null)
    {
        // The wait window shows during the request and hides after the yield returns, whatever the
        // server answered. IsMoveDyeWindow and the sub-state handler are also handled after either
        // result.
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true, false); 

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            CharChangeEquipReq req = new CharChangeEquipReq();
            req.chagedEquipments = new List<ChangingEquipmentInfo>();

            req.chagedEquipments.Clear();

            // Walks every equip slot except Max and sends only slots whose unique key differs,
            // using 0 for an empty side. Hair empty before and key 55 now gives old 0, new 55,
            // slot 0. Accessory2 going from key 8 to key 9 gives old 8, new 9, slot 2.
            RsDBChar.eEquip[] equipValues = (RsDBChar.eEquip[]) Enum.GetValues(typeof(RsDBChar.eEquip));
            for(int i =0; i < equipValues.Length; i++)
            {
                if (equipValues[i] == RsDBChar.eEquip.Max)
                {
                    continue;
                }

                CDEquipItem oldItem = null;
                RsGlobalUserMgr.Get.MyData.Char.EquipItems.TryGetValue(equipValues[i], out oldItem);

                CDEquipItem newItem = null;
                CDEditMode.Get.EditCharactrEquip.EquipItems.TryGetValue(equipValues[i], out newItem);

                long oldItemUniqueKey = 0;
                long newItemUniqueKey = 0;

                if (oldItem != null)
                {
                    oldItemUniqueKey = oldItem.Item_UniqueKey;
                }
                if (newItem != null)
                {
                    newItemUniqueKey = newItem.Item_UniqueKey;
                }

                if (oldItemUniqueKey != newItemUniqueKey)
                {
                    ChangingEquipmentInfo info = new ChangingEquipmentInfo();
                    info.oldItemId = oldItemUniqueKey;
                    info.newItemId = newItemUniqueKey;

                    if (equipValues[i] == RsDBChar.eEquip.Accessory1)
                    {
                        info.newSlot = 1;
                    }
                    else if (equipValues[i] == RsDBChar.eEquip.Accessory2)
                    {
                        info.newSlot = 2;
                    }
                    else if (equipValues[i] == RsDBChar.eEquip.Accessory3)
                    {
                        info.newSlot = 3;
                    }
                    else if (equipValues[i] == RsDBChar.eEquip.Accessory4)
                    {
                        info.newSlot = 4;
                    }
                    else
                    {
                        info.newSlot = 0;
                    }

                    req.chagedEquipments.Add(info);
                }                
            }

            // The sell ID list is created only when there is something to sell; otherwise it stays
            // unset in the request.
            if (SellItemList.Count > 0)
            {
                req.sellDressroomItemIds = new List<long>();
            }

            for (int i = 0; i < SellItemList.Count; i++)
            {
                req.sellDressroomItemIds.Add(SellItemList[i].Item_UniqueKey);
            }

            yield return RsNetwork.Get.RequestValrinor<CharChangeEquipRes>(req, Res_CharPreviewItemEquip_Valrinor);
        }
        else
        {
            // This protocol sends the full set of equipped unique keys rather than differences,
            // plus the sold items as unique key to item ID.
            Req_CharEquipChange req = new Req_CharEquipChange();

            req.charEquipChangeList.Clear();

            IDictionaryEnumerator IDE = CDEditMode.Get.EditCharactrEquip.EquipItems.GetEnumerator();
            while (IDE.MoveNext())
            {
                CDEquipItem EquipItem = IDE.Value as CDEquipItem;
                req.charEquipChangeList.Add(EquipItem.Item_UniqueKey);
            }

            for (int i = 0; i < SellItemList.Count; ++i)
            {
                req.sellUniqItems.Add(SellItemList[i].Item_UniqueKey, SellItemList[i].Item_ID);
            }

            yield return RsNetwork.Get.Request<Res_CharEquipChange>(req, Res_CharPreviewItemEquip_Client);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false);

        if (IsMoveDyeWindow)
        {
            OpenDyeUI();

            IsMoveDyeWindow = false;
        }

        if (SubStateHandler != null)
        {
            SubStateHandler.OnSettingSubState();
        }

        yield break;
    }

    public eCommonResponse Res_CharPreviewItemEquip_Valrinor(Ref_CmdResult cmdResult, CharChangeEquipRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        // On failure it returns NextExecute without touching local state, so the edit copy and
        // SellItemList stay as they were.
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        // Decoration info from the server goes into ServerDecoInfo while in a room, and through
        // SetDecoPoint elsewhere.
        if (ObjectManager.instance.InRoom)
        {
            RsGlobalUserMgr.Get.MyData.Profile.ServerDecoInfo = res.decoInfo;
        }
        else
        {
            RsGlobalUserMgr.Get.MyData.Profile.SetDecoPoint(res.decoInfo);
        }

        RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.money);


        if (res.chagedEquipments != null)
        {
            //리스트에서 아바타를 초기화
            for (int i = 0; i < res.chagedEquipments.Count; i++)
            {
                var changeItem = res.chagedEquipments[i];
                long oldItemId = changeItem.oldItemId;
                RsGlobalUserMgr.Get.MyData.Char.RemoveEquipByUniqueKey(oldItemId);
                RsGlobalUserMgr.Get.MyData.Inventory.SetUniqItemAvatarId(oldItemId, 0);
            }

            for (int i = 0; i < res.chagedEquipments.Count; i++)
            {
                var changeItem = res.chagedEquipments[i];
                long oldItemId = changeItem.oldItemId;
                long newItemId = changeItem.newItemId;

                // New items are linked to the current avatar, and the server's slot number becomes
                // AccessorySlot, from which GetItemEquipType picks Accessory1 to 4. A new key of 0
                // finds no item and adds nothing.
                RsGlobalUserMgr.Get.MyData.Inventory.SetUniqItemAvatarId(newItemId, RsGlobalUserMgr.Get.MyData.Avatar.AvatarId);
                CDInventoryUniqItem item = RsGlobalUserMgr.Get.MyData.Inventory.GetUniqItemByUniqueKey(newItemId);

                if (item != null)
                {
                    item.AccessorySlot = (Type_AccessorySlot)changeItem.newSlot;

                    CDEquipItem equipItem = new CDEquipItem();
                    RsNetFunction.CopyTo(equipItem, item);

                    RsGlobalUserMgr.Get.MyData.Char.AddEquip(GetItemEquipType(item), equipItem);
                }
            }

        }


        SellItemList.Clear();

        // Sold IDs are removed from both the real and the edit inventory, each checked against its
        // own equipment.
        RsGlobalUserMgr.Get.MyData.Inventory.UpateRemoveUniqueItems(res.sellDressroomItemIds, RsGlobalUserMgr.Get.MyData.Char.EquipItems);
        CDEditMode.Get.EditInventory.UpateRemoveUniqueItems(res.sellDressroomItemIds, CDEditMode.Get.EditCharactrEquip.EquipItems);
        UpdateDressItemList();


        RsObjectHandler.InitObjectAll(RsObjectHandler.eDisplay.MyChar);
      
        // The real buffs are recomputed before the edit comparison, which now runs against the
        // saved equipment.
        UpdateButtonState();
        DefaultBuffValue();
        EditEquipBuffValue();

        RsGlobalUserMgr.Get.MyData.LateUpdateInfo();


        // The appearance window's character is redrawn from the saved equipment when that window
        // is currently shown.
        if (RsUIMode.WindowDyeMain.IsShowWindow)
        {
            RsUIMode.WindowDyeMain.ObjectHandler.InitCustomObject(RsGlobalUserMgr.Get.MyData.Char);
        }

        return eCommonResponse.PassThrough;
    }

    public eCommonResponse Res_CharPreviewItemEquip_Client(Ref_CmdResult cmdResult, Res_CharEquipChange res, EventArgs args)
    {
        // On failure nothing local changes, as in the Valrinor handler.
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        // Full replacement. Every item that is equipped now loses its avatar link, the equipment
        // is cleared, and each unique key the server returns is equipped again and linked to the
        // current avatar.
        List<CDEquipItem> EquipItems = RsGlobalUserMgr.Get.MyData.Char.EquipItems.Values.ToList<CDEquipItem>();
        for (int i = 0; i < EquipItems.Count; i++)
        {
            CDEquipItem EquipItem = EquipItems[i];
            CDInventoryUniqItem UniqItem = RsGlobalUserMgr.Get.MyData.Inventory.GetUniqItemByUniqueKey(EquipItem.Item_UniqueKey);
            if (UniqItem != null)
            {
                UniqItem.AvatarId = 0;
            }

        }


        RsGlobalUserMgr.Get.MyData.Char.ClearEquip();
        for (int i = 0; i < res.charEquipChangeList.Count; ++i)
        {
            CDInventoryUniqItem InUniqItem = RsGlobalUserMgr.Get.MyData.Inventory.GetUniqItemByUniqueKey(res.charEquipChangeList[i]);
            CDEquipItem EquipItem = new CDEquipItem();
            RsNetFunction.CopyTo(EquipItem, InUniqItem);
            RsGlobalUserMgr.Get.MyData.Char.AddEquip(GetItemEquipType(InUniqItem), EquipItem);

            if (InUniqItem != null)
            {
                InUniqItem.AvatarId = RsGlobalUserMgr.Get.MyData.Avatar.AvatarId;
            }
        }

        SellItemList.Clear();
        // Currency gained from the sales comes from the response and is added to the real profile.
        RsGlobalUserMgr.Get.MyData.Profile.AddPrice(res.addGold, res.addCashFree, res.addCashPay, res.addHeart);

        Dictionary<int, int> AllRemoveItemCount = new Dictionary<int, int>();
        // One count dictionary is passed to both inventory updates, each checked against its own
        // equipment.
        RsGlobalUserMgr.Get.MyData.Inventory.UpdateRemoveItems(AllRemoveItemCount, res.sellUniqItems, RsGlobalUserMgr.Get.MyData.Char.EquipItems);
        CDEditMode.Get.EditInventory.UpdateRemoveItems(AllRemoveItemCount, res.sellUniqItems, CDEditMode.Get.EditCharactrEquip.EquipItems);

        RsObjectHandler.InitObjectAll(RsObjectHandler.eDisplay.MyChar);
        UpdateButtonState();
        DefaultBuffValue();
        EditEquipBuffValue();

        RsGlobalUserMgr.Get.MyData.LateUpdateInfo();

        return eCommonResponse.PassThrough;
    }

    public RsDBChar.eEquip GetItemEquipType(CDInventoryUniqItem item)
    {
        // Maps a skin type to its equip slot. Accessories use AccessorySlot, with an unset or
        // unknown slot mapping to Accessory1. Any other skin type falls back to Clothes.
        switch (item.ItemData.SkinType)
        {
            case Type_ItemCharSkinType.HAIR:
                return RsDBChar.eEquip.Hair;
            case Type_ItemCharSkinType.EYE:
                return RsDBChar.eEquip.Eye;
            case Type_ItemCharSkinType.CLOTHES:
                return RsDBChar.eEquip.Clothes;

            case Type_ItemCharSkinType.ZACC:
                switch (item.AccessorySlot)
                {
                    case Type_AccessorySlot.ACC_SLOT_1:
                        return RsDBChar.eEquip.Accessory1;
                    case Type_AccessorySlot.ACC_SLOT_2:
                        return RsDBChar.eEquip.Accessory2;
                    case Type_AccessorySlot.ACC_SLOT_3:
                        return RsDBChar.eEquip.Accessory3;
                    case Type_AccessorySlot.ACC_SLOT_4:
                        return RsDBChar.eEquip.Accessory4;
                    default:
                        return RsDBChar.eEquip.Accessory1;
                }
        }
        return RsDBChar.eEquip.Clothes;
    }

    public void SelectEquipSlot(RsDBChar.eEquip equip, bool bSlotEmpty)
    {
        // For a filled slot, the item info popup opens for the edit copy's item. The list is then
        // steered to the slot's skin type: in the ALL tab it scrolls to the first listed item of
        // that type, in another tab it switches to that type's tab and toggle. A slot outside the
        // seven mapped below leaves the type at ALL.
        if (bSlotEmpty == false)
        {
            CDEquipItem EquipItem = null;
            if (CDEditMode.Get.EditCharactrEquip.EquipItems.TryGetValue(equip, out EquipItem))
            {
                // 인벤토리 갱신 용으로
                EquipItem.ItemState = eItemState.None;
                EquipItem.ItemState = eItemState.IsEquip;

                ShowItemInfo(EquipItem);
            }
        }

        Type_ItemCharSkinType SkinType = Type_ItemCharSkinType.ALL;
        switch (equip)
        {
            case RsDBChar.eEquip.Clothes:
                SkinType = Type_ItemCharSkinType.CLOTHES;
                break;
            case RsDBChar.eEquip.Eye:
                SkinType = Type_ItemCharSkinType.EYE;
                break;
            case RsDBChar.eEquip.Hair:
                SkinType = Type_ItemCharSkinType.HAIR;
                break;

            case RsDBChar.eEquip.Accessory1:
            case RsDBChar.eEquip.Accessory2:
            case RsDBChar.eEquip.Accessory3:
            case RsDBChar.eEquip.Accessory4:
                SkinType = Type_ItemCharSkinType.ZACC;
                break;
        }

        // 리스트에 전부 표시라면.
        if (CurListItemCharSkinType == Type_ItemCharSkinType.ALL)
        {
            for (int i = 0; i < m_DressItemDatas.Count; ++i)
            {
                RsUILayoutItem LayoutItem = m_DressItemDatas[i];
                RsUILayoutDressRoomSlot.ItemSlotData SlotData = (RsUILayoutDressRoomSlot.ItemSlotData)LayoutItem.mDrawData;

                // Empty padding slots have no item and are skipped.
                if (SlotData.IsEmpty)
                {
                    continue;
                }

                if (SkinType == SlotData.ItemData.SkinType)
                {
                    SlotLayout.FocusLayoutRect(LayoutItem, eRsLayoutAlign.Center);
                    break;
                }
            }
        }

        // 스킨 카테고리 다른 탭에 있을경우.
        if (CurListItemCharSkinType != Type_ItemCharSkinType.ALL && SkinType != CurListItemCharSkinType)
        {
            SelectSkinType(SkinType);

            switch (SkinType)
            {
                case Type_ItemCharSkinType.CLOTHES:
                    ToggleDressSkinType[0].Set(true, true);
                    break;
                case Type_ItemCharSkinType.HAIR:
                    ToggleDressSkinType[1].Set(true, true);
                    break;
                case Type_ItemCharSkinType.EYE:
                    ToggleDressSkinType[2].Set(true, true);
                    break;
                case Type_ItemCharSkinType.ZACC:
                    ToggleDressSkinType[3].Set(true, true);
                    break;
            }
        }
    }

    private void FocusDressItem( CDInventoryUniqItem FocusItem)
    {
        // Scrolls to the first non-empty slot with the same unique key. With no match the scroll
        // is left as it is.
        for (int i = 0; i < m_DressItemDatas.Count; ++i)
        {
            RsUILayoutItem LayoutItem1 = m_DressItemDatas[i];
            RsUILayoutDressRoomSlot.ItemSlotData SlotData = (RsUILayoutDressRoomSlot.ItemSlotData)LayoutItem1.mDrawData;

            if (SlotData.IsEmpty)
            {
                continue;
            }

            if (FocusItem.Item_UniqueKey == SlotData.Item.Item_UniqueKey)
            {
                SlotLayout.FocusLayoutRect(LayoutItem1, eRsLayoutAlign.Center);
                break;
            }
        }
    }


    public void ShowItemInfo(CDInventoryUniqItem ItemInfo)
    {
        // Adds IsWear when the item's required body types include the real character's Char_ID.
        // The flag is only OR-ed in, so a value set earlier stays. The item is then kept as
        // m_CurrentUniqItem for the sell callback.
        DBC_ItemData UniqueItem = ItemInfo.ItemData;
        Ref_CharData[] WearCharData = UniqueItem.ReqBodyTypeArray;
        for (int index = 0; index < WearCharData.Length; ++index)
        {
            // 착용가능 체형과 유저의 체형을 검사해서 값이 같으면 착용가능상태이다.
            if ((int)WearCharData[index] == RsGlobalUserMgr.Get.MyData.Char.Char_ID)
            {
                ItemInfo.ItemState |= eItemState.IsWear;
                break;
            }
        }

        m_CurrentUniqItem = ItemInfo;
        RsUIMode.WindowItemInfo.ShowItemInfo(ItemInfo, Click_InfoItem_Sell, null);
    }

    public bool Click_InfoItem_Sell(long item_UniqueKey)
    {
        // Looks the key up in the real inventory, then requires both item data and sell price
        // data. Missing data returns false, and no window opens. The sell window offers one unit
        // and calls AddItemSell when it completes.
        int ItemID = RsGlobalUserMgr.Get.MyData.Inventory.GetUniqItemByUniqueKey(item_UniqueKey).Item_ID;

        DBC_ItemData ItemData = DBC_ItemData.GetData(ItemID);
        if (ItemData == null)
        {
            return false;
        }

        DBC_PriceType Price = DBC_PriceType.GetData((int)ItemData.SellPriceType);
        if (Price == null)
        {
            return false;
        }

        RsUIMode.WindowItemSell.ShowItemSellWindow(AddItemSell, m_CurrentUniqItem.Item_ID, 1);
        return true;
    }

    void ClickPopSell(RsUIMessageBox msgBox, Type_MessageBoxResult result)
    {
        // Message-box callback in which only Yes queues the item for sale.
        switch (result)
        {
            case Type_MessageBoxResult.Yes:
                {
                    AddItemSell();
                }
                break;
            default:
                return;
        }
    }

    private bool AddItemSell()
    {
        // An equipped item is unequipped first, without the full-inventory check. The item is then
        // queued, hidden from the list, and its sell price is credited to EditProfile as a
        // preview; only gold, cash (as free cash) and heart prices are credited. Nothing is sent
        // until confirm, and rollback undoes the credit.
        if (CDEditMode.Get.EditCharactrEquip.IsEquipItem(m_CurrentUniqItem))
        {
            EquipItemClear(m_CurrentUniqItem, false);
        }

        SellItemList.Add(m_CurrentUniqItem);
        UpdateDressItemList();
        switch (m_CurrentUniqItem.ItemData.SellPriceType)
        {
            case Ref_PriceType.GOLD:
                CDEditMode.Get.EditProfile.AddGold(m_CurrentUniqItem.ItemData.SellPriceValue);
                break;
            case Ref_PriceType.CASH:
                CDEditMode.Get.EditProfile.AddCashFree(m_CurrentUniqItem.ItemData.SellPriceValue);
                break;
            case Ref_PriceType.HEART:
                CDEditMode.Get.EditProfile.AddHeart(m_CurrentUniqItem.ItemData.SellPriceValue);
                break;
        }

        UpdateButtonState(true);

        // Closes the item info and sell popups once the item is queued.
        RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.invenroty_popup_info, false);
        RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.invenroty_popup_sell, false);
        return true;
    }

    #endregion DressRoom

    #region Equip
    public void SetIndicator(CDInventoryUniqItem DragItem)
    {
        // Marks the slot a dragged item would go to. For accessories with all four slots full, the
        // first slot holding the same AccPartType is marked, or all four if none matches.
        // Otherwise the first filled slot of the same part type is marked, or else every empty
        // slot. If Acc1 holds a different part type and Acc2 to Acc4 are empty, Acc2, Acc3 and
        // Acc4 are marked.
        switch (DragItem.ItemData.SkinType)
        {
            case Type_ItemCharSkinType.HAIR:
                CDEditMode.Get.EditCharactrEquip.IsIndicatorHair = true;
                break;
            case Type_ItemCharSkinType.EYE:
                CDEditMode.Get.EditCharactrEquip.IsIndicatorEye = true;
                break;
            case Type_ItemCharSkinType.CLOTHES:
                CDEditMode.Get.EditCharactrEquip.IsIndicatorDress = true;
                break;
            case Type_ItemCharSkinType.ZACC:
                {
                    CDEquipItem EquipItem1 = null;
                    CDEquipItem EquipItem2 = null;
                    CDEquipItem EquipItem3 = null;
                    CDEquipItem EquipItem4 = null;
                    CDEditMode.Get.EditCharactrEquip.EquipItems.TryGetValue(RsDBChar.eEquip.Accessory1, out EquipItem1);
                    CDEditMode.Get.EditCharactrEquip.EquipItems.TryGetValue(RsDBChar.eEquip.Accessory2, out EquipItem2);
                    CDEditMode.Get.EditCharactrEquip.EquipItems.TryGetValue(RsDBChar.eEquip.Accessory3, out EquipItem3);
                    CDEditMode.Get.EditCharactrEquip.EquipItems.TryGetValue(RsDBChar.eEquip.Accessory4, out EquipItem4);

                    if (EquipItem1 != null && EquipItem2 != null && EquipItem3 != null && EquipItem4 != null)
                    {
                        if (EquipItem1.ItemData.AccPartType == DragItem.ItemData.AccPartType)
                        {
                            CDEditMode.Get.EditCharactrEquip.IsIndicatorAcc1 = true;
                        }
                        else if (EquipItem2.ItemData.AccPartType == DragItem.ItemData.AccPartType)
                        {
                            CDEditMode.Get.EditCharactrEquip.IsIndicatorAcc2 = true;
                        }
                        else if (EquipItem3.ItemData.AccPartType == DragItem.ItemData.AccPartType)
                        {
                            CDEditMode.Get.EditCharactrEquip.IsIndicatorAcc3 = true;
                        }
                        else if (EquipItem4.ItemData.AccPartType == DragItem.ItemData.AccPartType)
                        {
                            CDEditMode.Get.EditCharactrEquip.IsIndicatorAcc4 = true;
                        }
                        else
                        {
                            CDEditMode.Get.EditCharactrEquip.IsIndicatorAcc1 = true;
                            CDEditMode.Get.EditCharactrEquip.IsIndicatorAcc2 = true;
                            CDEditMode.Get.EditCharactrEquip.IsIndicatorAcc3 = true;
                            CDEditMode.Get.EditCharactrEquip.IsIndicatorAcc4 = true;
                        }
                    }
                    else if (EquipItem1 != null && EquipItem1.ItemData.AccPartType == DragItem.ItemData.AccPartType)
                    {
                        CDEditMode.Get.EditCharactrEquip.IsIndicatorAcc1 = true;
                    }
                    else if (EquipItem2 != null && EquipItem2.ItemData.AccPartType == DragItem.ItemData.AccPartType)
                    {
                        CDEditMode.Get.EditCharactrEquip.IsIndicatorAcc2 = true;
                    }
                    else if (EquipItem3 != null && EquipItem3.ItemData.AccPartType == DragItem.ItemData.AccPartType)
                    {
                        CDEditMode.Get.EditCharactrEquip.IsIndicatorAcc3 = true;
                    }
                    else if (EquipItem4 != null && EquipItem4.ItemData.AccPartType == DragItem.ItemData.AccPartType)
                    {
                        CDEditMode.Get.EditCharactrEquip.IsIndicatorAcc4 = true;
                    }
                    else
                    {
                        if (EquipItem1 == null)
                        {
                            CDEditMode.Get.EditCharactrEquip.IsIndicatorAcc1 = true;
                        }

                        if (EquipItem2 == null)
                        {
                            CDEditMode.Get.EditCharactrEquip.IsIndicatorAcc2 = true;
                        }

                        if (EquipItem3 == null)
                        {
                            CDEditMode.Get.EditCharactrEquip.IsIndicatorAcc3 = true;
                        }

                        if (EquipItem4 == null)
                        {
                            CDEditMode.Get.EditCharactrEquip.IsIndicatorAcc4 = true;
                        }
                    }
                }
                break;

        }
    }


    public void SelectNewEquipSlot(RsDBChar.eEquip Equip)
    {
        // Called once the player picks a target while all four accessory slots are full. It equips
        // m_CurrentUniqItem there and hides the picker.
        ItemEquip(m_CurrentUniqItem, Equip);
        SetAccTargetClose(false);
    }

    public void OnClickAccTargetClose()
    {
        SetAccTargetClose(false);
    }

    private void SetAccTargetClose(bool b)
    {
        // The picker object and all four accessory indicators get the same value, so closing the
        // picker also clears them.
        RsUtil.SetActive(AccTargetClose, b);

        CDEditMode.Get.EditCharactrEquip.IsIndicatorAcc1 = b;
        CDEditMode.Get.EditCharactrEquip.IsIndicatorAcc2 = b;
        CDEditMode.Get.EditCharactrEquip.IsIndicatorAcc3 = b;
        CDEditMode.Get.EditCharactrEquip.IsIndicatorAcc4 = b;
    }


    public void ItemEquip(CDInventoryUniqItem inventoryItem, RsDBChar.eEquip Equip, bool bDrag = false)
    {
        // Works out the target slot, replaces what is there and previews. AccessorySlot is reset
        // to NONE first and set again only for accessory targets. An Equip of Max, or a drag,
        // means the slot is chosen by skin type. Otherwise Equip is taken as the accessory slot,
        // and anything but Accessory1 to 3 becomes Accessory4.
        if (inventoryItem != null)
        {
            RsDBChar.eEquip EquipSlot = RsDBChar.eEquip.Max;
            inventoryItem.AccessorySlot = Type_AccessorySlot.NONE;
            if (Equip == RsDBChar.eEquip.Max || bDrag)
            {
                switch (inventoryItem.ItemData.SkinType)
                {
                    case Type_ItemCharSkinType.HAIR:
                        EquipSlot = RsDBChar.eEquip.Hair;
                        break;
                    case Type_ItemCharSkinType.EYE:
                        EquipSlot = RsDBChar.eEquip.Eye;
                        break;
                    case Type_ItemCharSkinType.CLOTHES:
                        EquipSlot = RsDBChar.eEquip.Clothes;
                        break;
                    case Type_ItemCharSkinType.ZACC:
                        {
                            CDEquipItem EquipItem1 = null;
                            CDEquipItem EquipItem2 = null;
                            CDEquipItem EquipItem3 = null;
                            CDEquipItem EquipItem4 = null;
                            CDEditMode.Get.EditCharactrEquip.EquipItems.TryGetValue(RsDBChar.eEquip.Accessory1, out EquipItem1);
                            CDEditMode.Get.EditCharactrEquip.EquipItems.TryGetValue(RsDBChar.eEquip.Accessory2, out EquipItem2);
                            CDEditMode.Get.EditCharactrEquip.EquipItems.TryGetValue(RsDBChar.eEquip.Accessory3, out EquipItem3);
                            CDEditMode.Get.EditCharactrEquip.EquipItems.TryGetValue(RsDBChar.eEquip.Accessory4, out EquipItem4);

                            // With no accessory worn, a drag uses the slot it was dropped on and a
                            // tap takes Accessory1.
                            if (EquipItem1 == null && EquipItem2 == null && EquipItem3 == null && EquipItem4 == null)
                            {
                                if (bDrag)
                                {
                                    EquipSlot = Equip;
                                    switch (Equip)
                                    {
                                        case RsDBChar.eEquip.Accessory1:
                                            inventoryItem.AccessorySlot = Type_AccessorySlot.ACC_SLOT_1;
                                            break;
                                        case RsDBChar.eEquip.Accessory2:
                                            inventoryItem.AccessorySlot = Type_AccessorySlot.ACC_SLOT_2;
                                            break;
                                        case RsDBChar.eEquip.Accessory3:
                                            inventoryItem.AccessorySlot = Type_AccessorySlot.ACC_SLOT_3;
                                            break;
                                        case RsDBChar.eEquip.Accessory4:
                                            inventoryItem.AccessorySlot = Type_AccessorySlot.ACC_SLOT_4;
                                            break;
                                    }
                                }
                                else
                                {
                                    EquipSlot = RsDBChar.eEquip.Accessory1;
                                    inventoryItem.AccessorySlot = Type_AccessorySlot.ACC_SLOT_1;
                                }
                            }
                            else if (EquipItem1 != null && EquipItem1.ItemData.AccPartType == inventoryItem.ItemData.AccPartType)
                            {
                                EquipSlot = RsDBChar.eEquip.Accessory1;
                                inventoryItem.AccessorySlot = Type_AccessorySlot.ACC_SLOT_1;
                            }
                            else if (EquipItem2 != null && EquipItem2.ItemData.AccPartType == inventoryItem.ItemData.AccPartType)
                            {
                                EquipSlot = RsDBChar.eEquip.Accessory2;
                                inventoryItem.AccessorySlot = Type_AccessorySlot.ACC_SLOT_2;
                            }
                            else if (EquipItem3 != null && EquipItem3.ItemData.AccPartType == inventoryItem.ItemData.AccPartType)
                            {
                                EquipSlot = RsDBChar.eEquip.Accessory3;
                                inventoryItem.AccessorySlot = Type_AccessorySlot.ACC_SLOT_3;
                            }
                            else if (EquipItem4 != null && EquipItem4.ItemData.AccPartType == inventoryItem.ItemData.AccPartType)
                            {
                                EquipSlot = RsDBChar.eEquip.Accessory4;
                                inventoryItem.AccessorySlot = Type_AccessorySlot.ACC_SLOT_4;
                            }
                            else
                            {
                                // All four full and no part-type match: a drag retries with bDrag
                                // false, which takes the explicit branch and uses the dropped
                                // slot; a tap opens the target picker, and SelectNewEquipSlot
                                // finishes later. Otherwise the lowest empty slot is used, so with
                                // Acc1 and Acc3 worn a tap lands in Accessory2.
                                if (EquipItem1 != null && EquipItem2 != null && EquipItem3 != null && EquipItem4 != null)
                                {
                                    if (bDrag)
                                    {
                                        ItemEquip(inventoryItem, Equip, false);
                                    }
                                    else
                                    {
                                        SetAccTargetClose(true);
                                    }
                                    return;
                                }
                                else if (EquipItem1 == null)
                                {
                                    EquipSlot = RsDBChar.eEquip.Accessory1;
                                    inventoryItem.AccessorySlot = Type_AccessorySlot.ACC_SLOT_1;
                                }
                                else if (EquipItem2 == null)
                                {
                                    EquipSlot = RsDBChar.eEquip.Accessory2;
                                    inventoryItem.AccessorySlot = Type_AccessorySlot.ACC_SLOT_2;
                                }
                                else if (EquipItem3 == null)
                                {
                                    EquipSlot = RsDBChar.eEquip.Accessory3;
                                    inventoryItem.AccessorySlot = Type_AccessorySlot.ACC_SLOT_3;
                                }
                                else if (EquipItem4 == null)
                                {
                                    EquipSlot = RsDBChar.eEquip.Accessory4;
                                    inventoryItem.AccessorySlot = Type_AccessorySlot.ACC_SLOT_4;
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            else
            {
                if (Equip == RsDBChar.eEquip.Accessory1)
                {
                    EquipSlot = RsDBChar.eEquip.Accessory1;
                    inventoryItem.AccessorySlot = Type_AccessorySlot.ACC_SLOT_1;
                }
                else if (Equip == RsDBChar.eEquip.Accessory2)
                {
                    EquipSlot = RsDBChar.eEquip.Accessory2;
                    inventoryItem.AccessorySlot = Type_AccessorySlot.ACC_SLOT_2;
                }
                else if (Equip == RsDBChar.eEquip.Accessory3)
                {
                    EquipSlot = RsDBChar.eEquip.Accessory3;
                    inventoryItem.AccessorySlot = Type_AccessorySlot.ACC_SLOT_3;
                }
                else
                {
                    EquipSlot = RsDBChar.eEquip.Accessory4;
                    inventoryItem.AccessorySlot = Type_AccessorySlot.ACC_SLOT_4;
                }
            }

            CDEquipItem OldEquip = null;            
            // Putting an item into the slot that already holds the same unique key does nothing.
            // Otherwise the old item is removed before the new one is added.
            if (CDEditMode.Get.EditCharactrEquip.EquipItems.TryGetValue(EquipSlot, out OldEquip))
            {
                if (OldEquip.Item_UniqueKey == inventoryItem.Item_UniqueKey)
                {
                    return;
                }
                CDEditMode.Get.EditCharactrEquip.RemoveEquip(EquipSlot);
            }

            // A new CDEquipItem is filled from the inventory item by RsNetFunction.CopyTo and
            // previewed in the chosen slot.
            OldEquip = new CDEquipItem();
            RsNetFunction.CopyTo(OldEquip, inventoryItem);
            PreviewCharAddEquip(EquipSlot, OldEquip);

            // 해당 장비 애니메이션 셋팅.
            if (ObjectHandler != null)
                ObjectHandler.SettingStartAnimInfo(OldEquip.ItemData.AnimName, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, true, string.Empty);

            EditEquipBuffValue();
        }
    }

    public void OnItemSlotClick(CDInventoryUniqItem inventoryItem)
    {
    }

    private void UpdateButtonState()
    {
        // Pending sales count as a change. Otherwise any difference in the number of filled slots,
        // in which slots are filled, or in the unique key in a slot enables confirm and rollback.
        // Real hair key 10 against edit hair key 12 gives true; identical slots and keys give
        // false.
        if (SellItemList.Count > 0)
        {
            UpdateButtonState(true);
            return;
        }

        if (RsGlobalUserMgr.Get.MyData.Char.EquipItems.Count != CDEditMode.Get.EditCharactrEquip.EquipItems.Count)
        {
            UpdateButtonState(true);
            return;
        }

        IDictionaryEnumerator IDE = RsGlobalUserMgr.Get.MyData.Char.EquipItems.GetEnumerator();
        while (IDE.MoveNext())
        {
            CDEquipItem EquipItem = IDE.Value as CDEquipItem;
            if (CDEditMode.Get.EditCharactrEquip.EquipItems.ContainsKey((RsDBChar.eEquip)IDE.Key))
            {
                CDEquipItem CurEquipItem = null;
                CDEditMode.Get.EditCharactrEquip.EquipItems.TryGetValue((RsDBChar.eEquip)IDE.Key, out CurEquipItem);
                if (EquipItem.Item_UniqueKey != CurEquipItem.Item_UniqueKey)
                {
                    UpdateButtonState(true);
                    return;
                }
            }
            else
            {
                UpdateButtonState(true);
                return;
            }
        }
        UpdateButtonState(false);
    }
    #endregion Equip

    #region Character

    public void ShowCharEditUI()
    {
        // Discards the edits for the current scene before opening the body-type tab.
        RollBack();

        SelectPartType(Type_CharPartType.BODYTYPE,true);
        ToggleEditBodyType.Set(true, true);
    }

    // 외모자랑창에서 돌아옴
    public void RollBackDressRoom()
    {
        // Switches to the dress room before RollBack so that the dress-room rollback runs.
        SetSceneType(DressRoomSceneType.DRESS_ROOM);

        // 입었던 옷의 스킨 정보를 보여주도록 한다
        RollBack();                
        SubStateHandlerDress.OnSettingSubState();               
    }

    public void UpdatePreviewChar(bool changedCharId = false)
    {
        // changedCharId clears the cached model, so the next rotation finds the new RsObjectChar.
        // The edit copy is then rebuilt from MyData, and both buff lists are recomputed.
        if(changedCharId)
        {
            Character = null;
        }

        RollBackCharacter();
        UpdateCharacterEquip();
        UpdateDressItemList();
        DefaultBuffValue();
        EditEquipBuffValue();
    }

#region CharacterEdit

    private void CharacterEditSetPrice()
    {
        // Fills the edit copy's price fields and currency icon from change data row 1. The icon
        // stays as before if the currency has no price-type row.
        DBC_CharChangeData data = DBC_CharChangeData.GetData(1);
        CDEditMode.Get.EditCharactrEquip.IsSale = data.IsSale;
        CDEditMode.Get.EditCharactrEquip.ChangeBuyPriceType = data.BuyPriceType;
        CDEditMode.Get.EditCharactrEquip.ChangeBuyPriceValue = data.BuyPriceValue;
        // The sale amount truncates toward zero. A price of 999 with SaleValue 15 gives 149.85, so
        // 149 off.
        CDEditMode.Get.EditCharactrEquip.ChangeSalePriceValue = (int)(data.BuyPriceValue * (data.SaleValue / 100.0f));
        CDEditMode.Get.EditCharactrEquip.ChangeSaleValue = data.SaleValue;

        DBC_PriceType PriceType = DBC_PriceType.GetData((int)data.BuyPriceType);

        if (PriceType != null)
        {
            CDEditMode.Get.EditCharactrEquip.ChangePriceIcon = PriceType.SmallIcon;
        }
    }

    private void AvatarPresetSetPrice()
    {
        // The price comes from the next expansion row, and the sale fields are zeroed whenever
        // that row's ID is valid. If there is no next expansion, the previous price fields stay.
        int ExpandId = CDAvatarPreset.Get.AvatarExpandId;
        if (RsNetGameData.Get.IsNextAvatarExpandData(ExpandId))
        {
            DBC_AvatarInventoryExpandData data = DBC_AvatarInventoryExpandData.GetData(ExpandId + 1);
            if (data != null)
            {
                CDEditMode.Get.EditCharactrEquip.ChangeBuyPriceType = data.BuyPriceType;
                CDEditMode.Get.EditCharactrEquip.ChangeBuyPriceValue = data.BuyPriceValue;

                DBC_PriceType PriceType = DBC_PriceType.GetData((int)data.BuyPriceType);

                if (PriceType != null)
                {
                    CDEditMode.Get.EditCharactrEquip.ChangePriceIcon = PriceType.SmallIcon;
                }
            }
            CDEditMode.Get.EditCharactrEquip.IsSale = false;
            CDEditMode.Get.EditCharactrEquip.ChangeSalePriceValue = 0;
            CDEditMode.Get.EditCharactrEquip.ChangeSaleValue = 0;
        }
    }

    private void UpdatePrice()
    {
        switch (CurSceneType)
        {
            // 캐릭터 변경 & 외관 변경
            case DressRoomSceneType.CHARACTER_EDIT:
                CharacterEditSetPrice();
                break;
            // 아바타 확장
            case DressRoomSceneType.AVATAR_PRESET:
                AvatarPresetSetPrice();
                break;
        }
    }

    public void UpdateCharEditItemList()
    {
        // Rebuilds the part lists from the part table sorted by SortIndex, keeping only dress-room
        // parts. A tab's new-tag flag is raised when one of its parts has an icon tag and the tab
        // has not been opened yet.
        CharPartBodyTypeList.Clear();
        CharPartBodyColorList.Clear();
        CharPartFaceSkinList.Clear();

        CDEditMode.Get.EditCharactrEquip.IsTagEditBody = false;
        CDEditMode.Get.EditCharactrEquip.IsTagEditSkin = false;
        CDEditMode.Get.EditCharactrEquip.IsTagEditFace = false;

        List<DBC_CharPartData> DataAll = DBC_CharPartData.GetAll();
        DataAll.Sort(delegate (DBC_CharPartData left, DBC_CharPartData right)
        {
            return left.SortIndex.CompareTo(right.SortIndex);
        });


        for (int i = 0; i < DataAll.Count; ++i)
        {
            if (false == DataAll[i].IsDressroom)
            {
                continue;
            }


            // Body types are kept for any character, colors and face skins only when ReqBodyType
            // equals the edit copy's Char_ID. After a different body type is picked, the new
            // body's colors replace the old ones.
            if ((int)DataAll[i].ReqBodyType == CDEditMode.Get.EditCharactrEquip.Char_ID || DataAll[i].CharPartType == Type_CharPartType.BODYTYPE)
            {
                switch (DataAll[i].CharPartType)
                {
                    case Type_CharPartType.BODYTYPE:
                        CharPartBodyTypeList.Add(DataAll[i].CharPartId);

                        if (DataAll[i].IconTagType != Ref_IconTagType.None && !bTagTouchBody)
                        {
                            CDEditMode.Get.EditCharactrEquip.IsTagEditBody = true;
                        }
                        break;
                    case Type_CharPartType.BODYCOLOR:
                        CharPartBodyColorList.Add(DataAll[i].CharPartId);

                        if (DataAll[i].IconTagType != Ref_IconTagType.None && !bTagTouchSkin)
                        {
                            CDEditMode.Get.EditCharactrEquip.IsTagEditSkin = true;
                        }

                        break;
                    case Type_CharPartType.FACESKIN:
                        CharPartFaceSkinList.Add(DataAll[i].CharPartId);

                        if (DataAll[i].IconTagType != Ref_IconTagType.None && !bTagTouchFace)
                        {
                            CDEditMode.Get.EditCharactrEquip.IsTagEditFace = true;
                        }
                        break;
                }
            }
        }
        UpdateCharEditTagState();
    }

    public void UpdateCharEditTagState()
    {
        // The character-edit button shows its tag while any of the three tabs has its tag on.
        if (CDEditMode.Get.EditCharactrEquip.IsTagEditBody ||
            CDEditMode.Get.EditCharactrEquip.IsTagEditSkin ||
            CDEditMode.Get.EditCharactrEquip.IsTagEditFace)
        {
            CDEditMode.Get.EditCharactrEquip.IsTagCharEditBt = true;
        }
        else
        {
            CDEditMode.Get.EditCharactrEquip.IsTagCharEditBt = false;
        }
    }

    public void SelectPartType(Type_CharPartType PartType, bool bReSet = false)
    {
        // The same tab without bReSet returns early and keeps the current list. Otherwise the old
        // tab's scroll is saved and the new tab's offset is applied before the list rebuild. The
        // tab is then marked as opened and its tag cleared; the button's aggregate flag is left
        // for UpdateCharEditTagState.
        if (PartType == CurListCharPartType && bReSet == false)
            return;

        switch (CurListCharPartType)
        {
            case Type_CharPartType.BODYTYPE: ScrollPositionBodyType = CharacterEditSlotLayout.GetShowPosition(); break;
            case Type_CharPartType.BODYCOLOR: ScrollPositionBodyColor = CharacterEditSlotLayout.GetShowPosition(); break;
            case Type_CharPartType.FACESKIN: ScrollPositionSkin = CharacterEditSlotLayout.GetShowPosition(); break;
        }

        CurListCharPartType = PartType;

        switch (CurListCharPartType)
        {
            case Type_CharPartType.BODYTYPE:
                CharacterEditSlotLayout.SetShowPosition(ScrollPositionBodyType); 
                UpdateLayoutScroll(CharPartBodyTypeList);
                bTagTouchBody = true;
                CDEditMode.Get.EditCharactrEquip.IsTagEditBody = false;
                break;
            case Type_CharPartType.BODYCOLOR:
                CharacterEditSlotLayout.SetShowPosition(ScrollPositionBodyColor);
                UpdateLayoutScroll(CharPartBodyColorList);
                bTagTouchSkin = true;
                CDEditMode.Get.EditCharactrEquip.IsTagEditSkin = false;
                break;
            case Type_CharPartType.FACESKIN:
                CharacterEditSlotLayout.SetShowPosition(ScrollPositionSkin);
                UpdateLayoutScroll(CharPartFaceSkinList);
                bTagTouchFace = true;
                CDEditMode.Get.EditCharactrEquip.IsTagEditFace = false;
                break;
        }
    }

    public void UpdateLayoutScroll(List<int> DisplayItems)
    {
        if (CharacterEditSlotLayout != null && DisplayItems != null)
        {
            // Runs before the slot data is built, so nSelectCharPartId already reflects the edit
            // copy for this tab when the slots are created.
            PartItemEquipSelect();

            List<RsUILayoutItem.DrawData> DrawDataList = new List<RsUILayoutItem.DrawData>();
            for (int i = 0; i < DisplayItems.Count; i++)
            {
                DrawDataList.Add(new RsUILayoutCharacterChangeSlot.ItemSlotData(DisplayItems[i]));
            }

            // Overwrites m_DressItemDatas with character-part items. The dress list refills it the
            // next time the item overload runs.
            m_DressItemDatas = CharacterEditSlotLayout.AutoSettingLayout(true, DrawDataList.Count, DrawDataList);
        }
    }
    
    private void PartItemEquipSelect()
    {
        // A tab outside the three below leaves the selection at 0.
        nSelectCharPartId = 0;
        switch (CurListCharPartType)
        {
            case Type_CharPartType.BODYTYPE:
                nSelectCharPartId = CDEditMode.Get.EditCharactrEquip.Char_ID;
                break;
            case Type_CharPartType.BODYCOLOR:
                nSelectCharPartId = CDEditMode.Get.EditCharactrEquip.BodyColorDataID;
                break;
            case Type_CharPartType.FACESKIN:
                nSelectCharPartId = CDEditMode.Get.EditCharactrEquip.FaceSkinDataID;
                break;
        }
    }

    public void OnClickItemPartBodytype()
    {
        SelectPartType(Type_CharPartType.BODYTYPE);
    }

    public void OnClickItemPartBodyColor()
    {
        SelectPartType(Type_CharPartType.BODYCOLOR);
    }

    public void OnClickItemPartFaceSkin()
    {
        SelectPartType(Type_CharPartType.FACESKIN);
    }

    private void SetDefaultChar(int CharId)
    {
        // Clears the model cache, sets every part to the body type's defaults from the character
        // table, strips all equipment and redraws.
        Character = null;
        DBC_CharData Data = DBC_CharData.GetData(CharId);
        CDEditMode.Get.EditCharactrEquip.EyeColorDataID = Data.DefaultEyeColorPartId;
        CDEditMode.Get.EditCharactrEquip.HairSkinDataID = Data.DefaultHairSkinPartId;
        CDEditMode.Get.EditCharactrEquip.HairColorDataID = Data.DefaultHairColorPartId;
        CDEditMode.Get.EditCharactrEquip.ClothSkinDataID = Data.DefaultClothSkinPartId;
        CDEditMode.Get.EditCharactrEquip.BodyColorDataID = Data.DefaultBodyColorPartId;
        CDEditMode.Get.EditCharactrEquip.FaceSkinDataID = Data.DefaultFaceSkinPartId;

        CDEditMode.Get.EditCharactrEquip.ClearEquip();

        UpdateCharacterEquip();
    }

    public void SelectPartItem(DBC_CharPartData CharPartData)
    {
        // Picking a body type sets Char_ID. In character edit, a part whose DefaultCharId is the
        // real character's restores the real look and equipment, and any other starts from
        // defaults. Avatar preset always uses defaults. The lists are rebuilt because colors and
        // face skins depend on Char_ID. Color and face picks only set their ID and redraw.
        nSelectCharPartId = CharPartData.CharPartId;

        if (CharPartData.CharPartType == Type_CharPartType.BODYTYPE)
        {
            CDEditMode.Get.EditCharactrEquip.Char_ID = CharPartData.CharPartId;
            if (CurSceneType == DressRoomSceneType.CHARACTER_EDIT)
            {
                if (RsGlobalUserMgr.Get.MyData.Char.Char_ID == CharPartData.DefaultCharId)
                    RollBackCharacter();
                else
                    SetDefaultChar(CDEditMode.Get.EditCharactrEquip.Char_ID);
            }
            else if (CurSceneType == DressRoomSceneType.AVATAR_PRESET)
            {
                SetDefaultChar(CDEditMode.Get.EditCharactrEquip.Char_ID);
            }
            UpdateCharEditItemList();
        }
        else if (CharPartData.CharPartType == Type_CharPartType.BODYCOLOR)
        {
            CDEditMode.Get.EditCharactrEquip.BodyColorDataID = CharPartData.CharPartId;
            ObjectHandler.InitCustomObject(CDEditMode.Get.EditCharactrEquip);
        }
        else if (CharPartData.CharPartType == Type_CharPartType.FACESKIN)
        {
            CDEditMode.Get.EditCharactrEquip.FaceSkinDataID = CharPartData.CharPartId;
            ObjectHandler.InitCustomObject(CDEditMode.Get.EditCharactrEquip);
        }

        // Compares the result with the reference look to set the button state.
        CharacterEditChangeInfoCheck();
    }

    private void RefreshGuideText()
    {
        // The character-edit guide depends on whether the edit body type equals the real one. The
        // dress room leaves the guide untouched.
        switch (CurSceneType)
        {
            case DressRoomSceneType.CHARACTER_EDIT:
                if (CDEditMode.Get.EditCharactrEquip.Char_ID == RsGlobalUserMgr.Get.MyData.Char.Char_ID)
                {
                    CDEditMode.Get.EditCharactrEquip.ChangeGuide = RsString.Get(Ref_GameString.Dressroom_ChangeChar_Desc);
                }
                else
                {
                    CDEditMode.Get.EditCharactrEquip.ChangeGuide = RsString.Get(Ref_GameString.Dressroom_ChangeBody_Desc);
                }
                break;
            case DressRoomSceneType.AVATAR_PRESET:
                CDEditMode.Get.EditCharactrEquip.ChangeGuide = RsString.Get(Ref_GameString.AddAvatar_Select_Desc);
                break;
        }
    }

    public void DefaultAvatarPreset(Type_CharPartType charPartType)
    {
        // When the edit copy holds a different Char_ID, the model cache is cleared before the
        // preset body type is set. The part list is then rebuilt for that body, and the requested
        // tab is redrawn with a reset.
        if (CDEditMode.Get.EditCharactrEquip.Char_ID != 100)
        {
            Character = null;
            UpdateCharEditItemList();
            CDEditMode.Get.EditCharactrEquip.Char_ID = 100;  // 18세로
        }
        SetDefaultChar(CDEditMode.Get.EditCharactrEquip.Char_ID);

        RefreshGuideText();

        UpdateCharEditItemList();

        SelectPartType(charPartType,true);
    }

    public void CharacterEditRollBack()
    {
        // Same pattern as DefaultAvatarPreset, but the target is the real character's Char_ID. The
        // current part tab is redrawn with a reset.
        if (CDEditMode.Get.EditCharactrEquip.Char_ID != RsGlobalUserMgr.Get.MyData.Char.Char_ID)
        {
            Character = null;
            UpdateCharEditItemList();
            CDEditMode.Get.EditCharactrEquip.Char_ID = RsGlobalUserMgr.Get.MyData.Char.Char_ID;  // 원래 캐릭터로
        }

        RefreshGuideText();

        UpdateCharEditItemList();

        SelectPartType(CurListCharPartType, true);
    }

    public void CharacterEditItemApply(RsUIMessageBox msgBox, Type_MessageBoxResult result)
    {
        // Message-box callback for the payment prompt; only Yes starts the change request.
        switch (result)
        {
            case Type_MessageBoxResult.Yes:
                RsTask.Get.Request(_CharacterEditChangeBuy());
                break;
            default:
                return;
        }
    }

    private IEnumerator _CharacterEditChangeBuy()
    {
        // The wait window shows during the request and hides after it returns, in both protocols.
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true, false); 

        // 플젝2에는 아바타기능이 없으미... 호환성을 유지하기 위해서 플젝2일경우 기존 게임서버로 처리를 하도록한다.
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            CharChangePartReq req = new CharChangePartReq();
            req.charPartChangeInfos = new Dictionary<int, int>();

            // Every part except Max is compared between the edit copy and the real character. If
            // only the face skin changed, from 7 to 9, a single FACESKIN entry with 9 is sent.
            // With no differences the request carries an empty dictionary.
            Type_CharPartType[] values = (Type_CharPartType[])Enum.GetValues(typeof(Type_CharPartType));
            foreach (Type_CharPartType CharPart in values)
            {
                if (CharPart == Type_CharPartType.Max)
                {
                    continue;
                }

                int EditId = CDEditMode.Get.EditCharactrEquip.GetCharPartID(CharPart);
                int OriginId = RsGlobalUserMgr.Get.MyData.Char.GetCharPartID(CharPart);
                if (EditId != OriginId)
                {
                    // The Valrinor request keys parts by their int value, and the other request keys
                    // them by the enum. Only parts that differ from the real character are sent.
                    req.charPartChangeInfos.Add((int)CharPart, EditId);
                }
            }

            yield return RsNetwork.Get.RequestValrinor<CharChangePartRes>(req, Res_CharacterEditChangeBuy_Valrinor);
        }
        else
        {
            Req_CharPartChange req = new Req_CharPartChange();
            req.charPartChangeInfos.Clear();

            req.priceType = CDEditMode.Get.EditCharactrEquip.ChangeBuyPriceType;
            // The non-Valrinor path sends the discounted price itself. Its response handler then
            // deducts res.priceType and res.priceValue locally.
            req.priceValue = CDEditMode.Get.EditCharactrEquip.ChangeBuyPriceValue - CDEditMode.Get.EditCharactrEquip.ChangeSalePriceValue;

            Type_CharPartType[] values = (Type_CharPartType[])Enum.GetValues(typeof(Type_CharPartType));
            foreach (Type_CharPartType CharPart in values)
            {
                if (CharPart == Type_CharPartType.Max)
                {
                    continue;
                }

                int EditId = CDEditMode.Get.EditCharactrEquip.GetCharPartID(CharPart);
                int OriginId = RsGlobalUserMgr.Get.MyData.Char.GetCharPartID(CharPart);
                if (EditId != OriginId)
                {
                    req.charPartChangeInfos.Add(CharPart, EditId);
                }
            }

            yield return RsNetwork.Get.Request<Res_CharPartChange>(req, Res_CharacterEditChangeBuy_Client);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false); 
    }


    public eCommonResponse Res_CharacterEditChangeBuy_Valrinor(Ref_CmdResult cmdResult, CharChangePartRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            // On failure the edit copy keeps the unpaid choices and nothing local changes.
            return eCommonResponse.NextExecute;
        }

        // Each changed part is written to both the real character and the avatar record. A
        // body-type change unlinks every equipped item from the avatar and strips the equipment
        // from both the real and the edit copies.
        bool setAvatarDefaultEqip = false;
        IDictionaryEnumerator changedCharParts = res.charPartChangeInfos.GetEnumerator();
        while (changedCharParts.MoveNext())
        {
            RsGlobalUserMgr.Get.MyData.Char.SetCharPartID((Type_CharPartType)changedCharParts.Key, (int)changedCharParts.Value);

            //아바타 정보 셋팅
            RsGlobalUserMgr.Get.MyData.Avatar.SetPartId((Type_CharPartType)changedCharParts.Key, (int)changedCharParts.Value);

            if ((Type_CharPartType)changedCharParts.Key == Type_CharPartType.BODYTYPE)
            {
                setAvatarDefaultEqip = true;
            }
        }
        if (setAvatarDefaultEqip)
        {
            List<CDEquipItem> equipItems = RsGlobalUserMgr.Get.MyData.Char.EquipItems.Values.ToList<CDEquipItem>();
            for (int i = 0; i < equipItems.Count; i++)
            {
                CDEquipItem item = equipItems[i];
                RsGlobalUserMgr.Get.MyData.Inventory.SetUniqItemAvatarId(item.Item_UniqueKey, 0);
            }
            CDEditMode.Get.EditCharactrEquip.ClearEquip();
            RsGlobalUserMgr.Get.MyData.Char.ClearEquip();
        }

        //아바타와 연결된 char 이 변경된경우에는 기본장비를 장착하도록 설정
        CDAvatar currentAvatar = CDAvatarPreset.Get.GetAvatar(RsGlobalUserMgr.Get.MyData.Avatar.AvatarId);
        // If CDAvatarPreset holds an avatar for the current AvatarId, it is copied onto
        // MyData.Avatar.
        if (currentAvatar != null)
        {
            currentAvatar.CopyTo(RsGlobalUserMgr.Get.MyData.Avatar);
        }

        // The response carries the new balance, which replaces both the real profile and the edit
        // profile.
        RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.money);
        CDEditMode.Get.EditProfile.SetByDB(res.money);
        RsGlobalUserMgr.Get.MyData.LateUpdateInfo();

        RsObjectHandler.InitObjectAll(RsObjectHandler.eDisplay.MyChar);
        RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.Field, "RsUIWindowDressRoom.CharChange");
        // Parts were just aligned in both copies, so confirm and rollback are turned off. Only
        // this protocol's handler follows up with the nickname prompt.
        UpdateButtonState(false);
        RsString.MsgBox(Ref_MessageBox.Esthetic_Change_Success);

        SelectPartType(CurListCharPartType, false);

        RsString.MsgBox(Ref_MessageBox.Change_Nickname_Suggest, delegate (RsUIMessageBox msgBox, Type_MessageBoxResult result) {
            if (result == Type_MessageBoxResult.Yes)
            {
                RsUIWindow.ShowWindow(RsUIMode.WindowNickNameChange);
            }
        });
        return eCommonResponse.PassThrough;
    }


    public eCommonResponse Res_CharacterEditChangeBuy_Client(Ref_CmdResult cmdResult, Res_CharPartChange res, EventArgs args)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        // Same part, avatar and equipment updates as the Valrinor handler. This handler charges
        // the price locally instead of taking a balance, and shows no nickname prompt.
        bool setAvatarDefaultEqip = false;
        IDictionaryEnumerator changedCharParts = res.charPartChangeInfos.GetEnumerator();
        while (changedCharParts.MoveNext())
        {
            RsGlobalUserMgr.Get.MyData.Char.SetCharPartID((Type_CharPartType)changedCharParts.Key, (int)changedCharParts.Value);

            //아바타 정보 셋팅
            RsGlobalUserMgr.Get.MyData.Avatar.SetPartId((Type_CharPartType)changedCharParts.Key, (int)changedCharParts.Value);

            if ((Type_CharPartType)changedCharParts.Key == Type_CharPartType.BODYTYPE)
            {
                setAvatarDefaultEqip = true;
            }
        }
        if (setAvatarDefaultEqip)
        {
            List<CDEquipItem> equipItems = RsGlobalUserMgr.Get.MyData.Char.EquipItems.Values.ToList<CDEquipItem>();
            for (int i = 0; i < equipItems.Count; i++)
            {
                CDEquipItem item = equipItems[i];
                RsGlobalUserMgr.Get.MyData.Inventory.SetUniqItemAvatarId(item.Item_UniqueKey, 0);
            }
            CDEditMode.Get.EditCharactrEquip.ClearEquip();
            RsGlobalUserMgr.Get.MyData.Char.ClearEquip();
        }

        //아바타와 연결된 char 이 변경된경우에는 기본장비를 장착하도록 설정
        CDAvatar currentAvatar = CDAvatarPreset.Get.GetAvatar(RsGlobalUserMgr.Get.MyData.Avatar.AvatarId);
        if (currentAvatar != null)
        {
            currentAvatar.CopyTo(RsGlobalUserMgr.Get.MyData.Avatar);
        }

        // The non-Valrinor response carries a price, so both the real profile and the edit copy are
        // charged here. The Valrinor handler instead takes the balance from res.money.
        RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(res.priceType, res.priceValue, false);
        CDEditMode.Get.EditProfile.PaymentPrice(res.priceType, res.priceValue, false);

        RsObjectHandler.InitObjectAll(RsObjectHandler.eDisplay.MyChar);
        RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.Field, "RsUIWindowDressRoom.CharChange");
        UpdateButtonState(false);
        RsString.MsgBox(Ref_MessageBox.Esthetic_Change_Success);

        SelectPartType(CurListCharPartType, false);

        return eCommonResponse.PassThrough;
    }

    private void CharacterEditChangeInfoCheck()
    {
        // Compares the edit copy's body type, body color and face skin against a reference: the
        // real character, or in avatar preset the defaults of the preset body type. Any difference
        // enables rollback and disables the scene buttons. With the body type unchanged, a body
        // color moving from 3 to 4 is enough.
        RefreshGuideText();

        int charId = RsGlobalUserMgr.Get.MyData.Char.Char_ID;
        int bodyId = RsGlobalUserMgr.Get.MyData.Char.BodyColorDataID;
        int faceId = RsGlobalUserMgr.Get.MyData.Char.FaceSkinDataID;

        if(CurSceneType == DressRoomSceneType.AVATAR_PRESET)
        {
            charId = 100;
            DBC_CharData Data = DBC_CharData.GetData(charId);
            // If the preset body type has no character row, the reference colors fall back to the
            // real character's.
            if (Data != null)
            {
                bodyId = Data.DefaultBodyColorPartId;
                faceId = Data.DefaultFaceSkinPartId;
            }     
        }

        if (CDEditMode.Get.EditCharactrEquip.Char_ID != charId
            || CDEditMode.Get.EditCharactrEquip.BodyColorDataID != bodyId
            || CDEditMode.Get.EditCharactrEquip.FaceSkinDataID != faceId)
        {
            UpdateButtonState(true);
        }
        else
        {
            UpdateButtonState(false);
        }
    }
    #endregion CharacterEdit
    #endregion Character

    #region Buff
    private void DefaultBuffValue()
    {
        // Real buffs come from the real equipment, the worn perfumes and the equipped pet. The
        // list is shown directly, and EditEquipBuffValue replaces it with the comparison whenever
        // it runs after this.
        DefaultBuffList.Clear();

        IDictionaryEnumerator IDE = RsGlobalUserMgr.Get.MyData.Char.EquipItems.GetEnumerator();
        while (IDE.MoveNext())
        {
            CDEquipItem EquipItem = IDE.Value as CDEquipItem;
            RsUtil.AddBuffValueInfo(ref DefaultBuffList, DBC_ItemData.GetData(EquipItem.Item_ID));
        }

        foreach (CDPerfumeSlot Perfume in RsGlobalUserMgr.Get.MyData.Perfume.PerfumeSlots)
        {
            RsUtil.AddBuffValueInfo(ref DefaultBuffList, Perfume.ItemData);            
        }

        RsUtil.AddBuffValueInfo(ref DefaultBuffList, RsGlobalUserMgr.Get.MyData.PetHouse.EquipPet);

        SetBuffInfo(DefaultBuffList);
    }

    public void EditEquipBuffValue()
    {
        // Same sources, but with the edit copy's equipment. Perfume and pet come from the real
        // data because this window does not edit them.
        EditItemBuffList.Clear();
        IDictionaryEnumerator IDE = CDEditMode.Get.EditCharactrEquip.EquipItems.GetEnumerator();
        while (IDE.MoveNext())
        {
            CDEquipItem EquipItem = IDE.Value as CDEquipItem;
            RsUtil.AddBuffValueInfo(ref EditItemBuffList, DBC_ItemData.GetData(EquipItem.Item_ID));
        }

        foreach (CDPerfumeSlot Perfume in RsGlobalUserMgr.Get.MyData.Perfume.PerfumeSlots)
        {
            RsUtil.AddBuffValueInfo(ref EditItemBuffList, Perfume.ItemData);
        }

        RsUtil.AddBuffValueInfo(ref EditItemBuffList, RsGlobalUserMgr.Get.MyData.PetHouse.EquipPet);

        CompareBuffValue();
    }

    private void CompareBuffValue()
    {
        // A buff whose UsedItemIdType is true matches only on both BuffDesc and value; others
        // match on BuffDesc alone. A matched buff shows the edit value and a change of edit minus
        // real, with status None. A real buff with no match shows 0, a negative change and
        // Decreased.
        CompareBuffList.Clear();

        for (int i = 0; i < DefaultBuffList.Count; ++i)
        {
            BuffValueInfo DefaultBuff = DefaultBuffList[i];
            BuffValueInfo EditBuff = null;
            if (DefaultBuff.UsedItemIdType())
            {
                EditBuff = EditItemBuffList.Find(d => { return d.BuffDesc == DefaultBuff.BuffDesc && d.GetValue() == DefaultBuff.GetValue(); });
            }
            else
            {
                EditBuff = EditItemBuffList.Find(d => { return d.BuffDesc == DefaultBuff.BuffDesc; });
            }

            if (EditBuff != null)
            {
                BuffValueInfo Value = new BuffValueInfo();
                Value.BuffDesc = DefaultBuff.BuffDesc;
                Value.DefaultValue = EditBuff.DefaultValue;
                Value.ItemId = EditBuff.ItemId;
                if (DefaultBuff.DefaultValue == EditBuff.DefaultValue)
                {
                    Value.ChangeValue = 0;
                }
                else
                {
                    // With real speed 10 and edit speed 15, the change is +5. Equal values give 0.
                    Value.ChangeValue = EditBuff.DefaultValue - DefaultBuff.DefaultValue;
                }                

                Value.UpdateStatus(BuffValueInfo.eBuffValueStatus.None);
                CompareBuffList.Add(Value);
            }
            else
            {
                BuffValueInfo Value = new BuffValueInfo();
                Value.BuffDesc = DefaultBuff.BuffDesc;
                Value.DefaultValue = 0;
                // A lost luck buff of 3 shows as -3.
                Value.ChangeValue = -DefaultBuff.DefaultValue;
                Value.ItemId = DefaultBuff.ItemId;

                Value.UpdateStatus(BuffValueInfo.eBuffValueStatus.Decreased);
                CompareBuffList.Add(Value);
            }
        }

        for (int i = 0; i < EditItemBuffList.Count; ++i)
        {
            BuffValueInfo EditBuff = EditItemBuffList[i];
            bool bIsSame = false;
            if(EditBuff.UsedItemIdType())
            {
                // bIsSame is true when no real buff matches, so true adds the buff as newly
                // gained, with its full value as an Increased change, such as a new charm buff of
                // 4 showing +4.
                bIsSame = DefaultBuffList.Find(d => { return d.BuffDesc == EditBuff.BuffDesc && d.GetValue() == EditBuff.GetValue(); }) == null;
            }
            else
            {
                bIsSame = DefaultBuffList.Find(d => { return d.BuffDesc == EditBuff.BuffDesc; }) == null;
            }
            
            if (bIsSame)
            {
                BuffValueInfo Value = new BuffValueInfo();
                Value.BuffDesc = EditBuff.BuffDesc;
                Value.DefaultValue = EditBuff.DefaultValue;
                Value.ChangeValue = EditBuff.DefaultValue;
                Value.ItemId = EditBuff.ItemId;

                Value.UpdateStatus(BuffValueInfo.eBuffValueStatus.Increased);
                CompareBuffList.Add(Value);
            }
        }

        SetBuffInfo(CompareBuffList);
    }

    private void SetBuffInfo(List<BuffValueInfo> Buffs)
    {
        // Empties every row, sorts the given list in place by ChangeValue from largest to
        // smallest, then fills rows by index. The +5, -3, +4 example shows as +5, +4, -3. Sorting
        // in place also reorders DefaultBuffList when it is passed in.
        CDEditMode.Get.EditCharactrEquip.IsBuffEmpty = (Buffs.Count > 0) ? false : true;
        foreach (RsUIListViewItemBuff RealBuff in m_ItemBuffs)
        {
            RealBuff.Empty();
        }

        Buffs.Sort(delegate (BuffValueInfo left, BuffValueInfo right)
        {
            if (left.ChangeValue > right.ChangeValue)
            {
                return -1;
            }
            else if (left.ChangeValue < right.ChangeValue)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        });

        for (int i = 0; i < Buffs.Count; ++i)
        {
            m_ItemBuffs[i].SetBuffInfo(Buffs[i]);
        }

        // The view's item count is updated only while the list view is active and enabled.
        if (m_BuffListView != null && m_BuffListView.isActiveAndEnabled == true)
        {
            m_BuffListView.RealItemCount = Buffs.Count;
        }
    }
    #endregion Buff

    #region DressRoom Extend
    public void OnClickDressRoomSlotExtend()
    {
        RsUIMode.WindowPopupExtend.ShowDressRoomExtendWindow();

    }

    public bool DressRoomSlotExtend()
    {
        // Returns whatever ShowDressRoomExtendWindow returns.
        return RsUIMode.WindowPopupExtend.ShowDressRoomExtendWindow();
    }
    #endregion DressRoom Extend

    #region Share
    public void OnClickShare()
    {
        RsUIMode.WindowTimelineWrite.SetGameFeedWrite_Avatar(Ref_GameFeed.AVATAR);
    }
    #endregion Share

    #region Indicator
    //--------------------------------------------------------------------
    // Indicator.
    public void FocusIndicatorByItemID(int itemID, eRsIndicatorOption option)
    {
        // The single-ID form replaces the list's contents. Every form sets the type to Max, so the
        // ID list applies.
        FocusItemIDList.Clear();
        FocusItemIDList.Add(itemID);
        FocusIndicatorOption = option;
        FocusItemType = Ref_ItemType.Max;
    }

    public void FocusIndicatorByItemID(List<int> itemIDList, eRsIndicatorOption option)
    {
        // Keeps the caller's list object itself, so the Clear calls in this class, including the
        // one in OnHideBefore, empty that same list.
        FocusItemIDList = itemIDList;
        FocusIndicatorOption = option;
        FocusItemType = Ref_ItemType.Max;
    }

    public void FocusIndicatorByItemType(Ref_ItemType itemType, eRsIndicatorOption option)
    {
        // Focusing by type clears the IDs; in SettingIndicator a set type is checked first.
        FocusItemIDList.Clear();
        FocusIndicatorOption = option;
        FocusItemType = itemType;
    }

    // 레이아웃이 업데이트 될때마다 인디케이팅 처리.
    private void SettingIndicator()
    {
        // Runs after each dress list rebuild. Every slot's option is reset to None and set again
        // for matches, so old marks do not linger. Matches are by ItemType when a focus type is
        // set, and by item ID otherwise. Drawn slots then refresh their indicator, and the list
        // scrolls to the first match.
        if ((FocusItemIDList != null && FocusItemIDList.Count > 0) || FocusItemType != Ref_ItemType.Max)
        {
            // 인디케이팅 아이템 리스트.
            List<RsUILayoutItem> IndicatorItem = new List<RsUILayoutItem>();

            // 인디케이팅 옵션 설정.
            for (int i = 0; i < m_DressItemDatas.Count; ++i)
            {
                RsUILayoutItem Item = m_DressItemDatas[i];
                RsUILayoutDressRoomSlot.ItemSlotData SlotData = Item.GetDrawData<RsUILayoutDressRoomSlot.ItemSlotData>();
                
                // Entries without dress-slot draw data are skipped, and empty padding slots have
                // no item data to match.
                if(SlotData != null)
                {
                    SlotData.IndicatorOption = eRsIndicatorOption.None;

                    if (SlotData.ItemData != null)
                    {
                        if (FocusItemType != Ref_ItemType.Max)
                        {
                            if (SlotData.ItemData.ItemType == FocusItemType)
                            {
                                SlotData.IndicatorOption = FocusIndicatorOption;
                                IndicatorItem.Add(Item);
                            }
                        }
                        else if (FocusItemIDList != null && FocusItemIDList.Count > 0)
                        {
                            for (int j = 0; j < FocusItemIDList.Count; j++)
                            {
                                int ItemID = FocusItemIDList[j];
                                if (SlotData.ItemData.ItemId == ItemID)
                                {
                                    SlotData.IndicatorOption = FocusIndicatorOption;
                                    IndicatorItem.Add(Item);
                                }
                            }
                        }
                    }
                }
            }

            // 인디케이팅 옵션 갱신.
            List<RsUILayoutItem> Items = SlotLayout.GetLayoutItems();
            for (int i = 0; i < Items.Count; ++i)
            {
                RsUILayoutItem LayoutItem = Items[i];
                RsUILayoutDressRoomSlot UISlot = LayoutItem.GetDrawItem<RsUILayoutDressRoomSlot>();

                if(UISlot != null)
                {
                    UISlot.UpdateIndicator();
                }
            }

            // 리스트 포커싱.
            if (IndicatorItem.Count > 0)
            {
                // One match is centred, while several use the Big alignment, with 0.0f passed as
                // the last argument.
                SlotLayout.FocusLayoutRect(IndicatorItem[0], (IndicatorItem.Count > 1) ? eRsLayoutAlign.Big : eRsLayoutAlign.Center, 0.0f);
            }
        }
    }
    #endregion Indicator
}
