/*
 * Previews character skin items on a front and a back character model and steps through them slot
 * by slot, for seven slots: eye, hair, clothes and four accessory slots. SetItemListByShopCategory
 * fills two catalogs from an item source chosen by shop category. GetCharSkinByGender turns those
 * catalogs into one playlist per slot, keeping only items whose required body types include the
 * edited character's ID, and shuffles them when random play is on. A timer in OnUpdateUI, the
 * previous and rewind buttons and the accessory popups move a per-slot index through the
 * playlists; UpdateSlot writes the picked item into the shared CDEditMode equipment, and
 * UpdateCharacterEquip rebuilds both models from it. Catalogs must be filled before playlists are
 * built, and playlists must be cleared before a rebuild, because building only appends.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ZenteDex;
using ZenteDex.Network;

using ZenteDex.GameContext;
using ZenteDex.GameData;
using EZData;


/// <summary>
/// The window's data context is a CDEnumCharAccCheat, created in OnAwakeUI. It holds four accessory
/// slot models that receive the accessory part types and the part name selected for each accessory
/// popup.
/// </summary>
[ContextLink(typeof(CDEnumCharAccCheat))]
public class RsUIWindowCharCheatViewer : RsUIWindow
{
    #region prifate
    /// <summary>
    /// Item icon slots indexed by Play_SkinType. UpdateSlot writes the current item of a slot into
    /// the entry at that index, so the list needs at least seven entries.
    /// </summary>
    public   List<RsUIBaseItemSlotInfo>     m_baseItemSlots         = new List<RsUIBaseItemSlotInfo>();   
    /// <summary>
    /// Per-slot position labels, indexed by Play_SkinType and written by UpdateCountLabel as
    /// "position / count".
    /// </summary>
    public   List<UILabel>                  m_pageValueLabels       = new List<UILabel>();
    /// <summary>
    /// OnAwakeUI wires the first seven entries to OnButton_Previous, each with its own index as the
    /// argument, so this list must hold seven buttons in Play_SkinType order.
    /// </summary>
    public   List<UIButton>                 m_previousButtons       = new List<UIButton>();
    /// <summary>
    /// Wired like the previous buttons, but to OnButton_Rewind.
    /// </summary>
    public   List<UIButton>                 m_rewindButtons         = new List<UIButton>();
    /// <summary>
    /// Per-slot play switches. The timer advances only slots whose toggle is on, and PlayAll and
    /// StopAll set all seven at once.
    /// </summary>
    public   List<UIToggle>                 m_playToggle            = new List<UIToggle>();

    /// <summary>
    /// Holders of the front and back preview models. Both are re-initialised from the shared edit
    /// equipment on every refresh, and UpdateCharacterEquip uses them without a null check.
    /// </summary>
    public   RsObjectHandler                m_charFrontObj          = null;
    public   RsObjectHandler                m_charBackObj           = null;

    /// <summary>
    /// Category toggles indexed by Shop_Category. Each one is wired with its index to
    /// OnToggle_ShopCategory, so there must be one toggle for every category before Max.
    /// </summary>
    public   List<UIToggle>                 m_shopCategoryToggle    = new List<UIToggle>();

    /// <summary>
    /// Part popups for the four accessory slots. Closing one with a changed selection rebuilds that
    /// slot's playlist through SelectedPopupItem.
    /// </summary>
    public   RsUIPopupList                  m_accPart01PopupList    = null;
    public   RsUIPopupList                  m_accPart02PopupList    = null;
    public   RsUIPopupList                  m_accPart03PopupList    = null;
    public   RsUIPopupList                  m_accPart04PopupList    = null;

    /// <summary>
    /// Shows m_speedValue and is refreshed only when the speed buttons change it.
    /// </summary>
    public   UILabel                        m_speedLabel            = null;
    public   UIToggle                       m_playAllToggle         = null;
    public   UILabel                        m_playStateLabel        = null;
    public RsUISwipeToggle                  m_genderSwipeToggle     = null;

    /// <summary>
    /// When true, playlists are shuffled as they are built. Flipping it in OnButton_Random rebuilds
    /// every playlist at once.
    /// </summary>
    private bool isRandomPlaying = false;

    /// <summary>
    /// Seconds between timer steps; the buttons never take it below 1. A larger value means slower
    /// playback: with 3, the playing slots advance once every three seconds.
    /// </summary>
    private int m_speedValue = 1;
    #endregion 

    /// <summary>
    /// Item source used to fill the catalogs. The values are also indexes into
    /// m_shopCategoryToggle.
    /// </summary>
    private enum Shop_Category
    {
        All,
        Shop,
        NPC_Shop,
        LuckyBox,

        Max
    }
    
    /// <summary>
    /// Preview slots. Each value is an index into the per-slot UI lists and into m_currIndex, and
    /// Max (7) doubles as the "all slots" argument of PreviousSlot and RewindSlot.
    /// </summary>
    private enum Play_SkinType 
    {
        Eye,
        Hair,
        Clothes,
        Acc01,
        Acc02,
        Acc03,
        Acc04,

        Max
    }
    /// <summary>
    /// Catalog of eye, hair and clothes items from the current shop category, keyed by skin type
    /// and not yet filtered by body type.
    /// </summary>
    private Dictionary<Type_ItemCharSkinType, List<DBC_ItemData>>       m_charSkinAllItems              = new Dictionary<Type_ItemCharSkinType, List<DBC_ItemData>>();          // Key - 아이템 타입 ,       Value - 해당 아이템 타입의 아이템 리스트?
    /// <summary>
    /// Catalog of accessory items keyed by accessory part type. An accessory playlist is drawn from
    /// the list of the part chosen in that slot's popup.
    /// </summary>
    private Dictionary<Ref_AccPartType, List<DBC_ItemData>>             m_charAccSkinAllItems           = new Dictionary<Ref_AccPartType, List<DBC_ItemData>>();                // Key - 악세서리 타입
    /// <summary>
    /// Per-slot playlists, filtered to the edited character's body type and possibly shuffled. The
    /// lists are cleared in place and refilled, and a shuffle replaces the list stored under the
    /// key.
    /// </summary>
    private Dictionary<Play_SkinType, List<DBC_ItemData>>               m_playSkinTypeDic               = new Dictionary<Play_SkinType, List<DBC_ItemData>>();

    /// <summary>
    /// Cached character components of the two models, used to flip their facing. SetDefaultChar
    /// refreshes them, and OnButton_CharFilip looks them up when they are null.
    /// </summary>
    private RsObjectChar                                                m_frontChar                     = null;
    private RsObjectChar                                                m_backChar                      = null;

    private CDEnumCharAccCheat                                          m_charAccCheat                  = null;
    /// <summary>
    /// Current position in each slot's playlist, with one entry per Play_SkinType. A value of -1
    /// means nothing has been shown yet, so the first timer step shows item 0. Once playback passes
    /// the end, the value is held at the playlist count.
    /// </summary>
    private List<int>                                                   m_currIndex                     = new List<int> { 0, 0, 0, 0, 0, 0, 0 };

    /// <summary>
    /// Seconds gathered since the last timer step.
    /// </summary>
    private float                                                       m_deltaTime                     = 0f;


    /// <summary>
    /// Runs before the window is shown. It binds the context, hooks the accessory popups and loads
    /// part types into the accessory slot models, then wires the buttons and toggles with their
    /// slot or category index.
    /// </summary>
    override protected void OnAwakeUI()
    {
        base.OnAwakeUI();


        // The context must exist before UpdateAccList, which writes into its accessory slots.
        m_charAccCheat = new CDEnumCharAccCheat();
        this.SetContext(m_charAccCheat);

        // Each handler fires when its popup closes with a changed selection.
        m_accPart01PopupList.OnPopupItemSelectChangedAtClose += OnPart01PopupItemSelectChangedAtClose;
        m_accPart02PopupList.OnPopupItemSelectChangedAtClose += OnPart02PopupItemSelectChangedAtClose;
        m_accPart03PopupList.OnPopupItemSelectChangedAtClose += OnPart03PopupItemSelectChangedAtClose;
        m_accPart04PopupList.OnPopupItemSelectChangedAtClose += OnPart04PopupItemSelectChangedAtClose;


        UpdateAccList();

        // Seven is the Play_SkinType count. Each button's delegate carries its index, so a single
        // handler serves every slot.
        for(int index = 0; index < 7; index++)
        {
            // The previous and rewind delegates for this index share this one int parameter
            // object.
            EventDelegate.Parameter param = new EventDelegate.Parameter();
            param.value = index;
            param.expectedType = typeof(int);

            EventDelegate eventDelegate_Previous = new EventDelegate(this, "OnButton_Previous");
            eventDelegate_Previous.parameters[0] = param;
            EventDelegate.Add(m_previousButtons[index].onClick, eventDelegate_Previous);
            eventDelegate_Previous.Clear();

            EventDelegate eventDelegate_Rewind = new EventDelegate(this, "OnButton_Rewind");
            eventDelegate_Rewind.parameters[0] = param;
            EventDelegate.Add(m_rewindButtons[index].onClick, eventDelegate_Rewind);
        }

        // Category toggles receive their Shop_Category index the same way.
        for(int index = 0; index < (int)Shop_Category.Max; index++)
        {
            EventDelegate.Parameter param       = new EventDelegate.Parameter();
            param.value                         = index;
            param.expectedType                  = typeof(int);

            EventDelegate eventDelegate_Toggle  = new EventDelegate(this, "OnToggle_ShopCategory");
            eventDelegate_Toggle.parameters[0]  = param;
            EventDelegate.Add(m_shopCategoryToggle[index].onChange, eventDelegate_Toggle);
        }
    }

    /// <summary>
    /// Runs each time the window opens. It switches the UI mode, rebuilds the catalogs from every
    /// item, sets the edit mode to the viewer kind and starts from the player's own character.
    /// </summary>
    override protected void OnShowBefore()
    {
        base.OnShowBefore();

        RsUIMode.Begin(eRsUIMode.Cheat_Chr_Viewer, RsUIMode.eOption.useWindowTask);
        // Runs before SetDefaultChar, whose playlist rebuild reads these catalogs.
        SetItemListByShopCategory(Shop_Category.All);

        CDEditMode.Get.CurrentEditKind = CDEditMode.eKind.CharCheatView;

        if (m_charFrontObj != null)
        {
            m_charFrontObj.SettingStartAnimInfo(Ref_AnimationLists.idle01, string.Empty, RsSkelAnimControl.ePlayType.Normal, true, Ref_AnimationLists.Max);
        }

        if(m_charBackObj != null)
        {
            m_charBackObj.SettingStartAnimInfo(Ref_AnimationLists.idle01, string.Empty, RsSkelAnimControl.ePlayType.Normal, false, Ref_AnimationLists.Max);
        }

        // Loads the player's character ID as the body type. This also refreshes the models and
        // rebuilds all playlists for that ID.
        SetDefaultChar(RsGlobalUserMgr.Get.MyData.Char.Char_ID);
        // Runs after SetDefaultChar, so this is the value the toggle keeps: true only for
        // character ID 200.
        m_genderSwipeToggle.value = RsGlobalUserMgr.Get.MyData.Char.Char_ID == 200 ? true : false;
        isRandomPlaying = false;
        UpdatePlayStateLabel();

        // Only the play-all toggle is reset here; the per-slot toggles are switched off by StopAll
        // when the window hides.
        m_playAllToggle.value = false;
    }

    /// <summary>
    /// Clears the edit mode and stops all slots before leaving the UI mode entered in OnShowBefore.
    /// </summary>
    protected override void OnHideBefore()
    {
        base.OnHideBefore();

        CDEditMode.Get.CurrentEditKind = CDEditMode.eKind.None;
        StopAll();

        RsUIMode.End(eRsUIMode.Cheat_Chr_Viewer, RsUIMode.eOption.useWindowTask);
    }

    /// <summary>
    /// Timer: gathers frame time and, once it reaches m_speedValue seconds, resets and advances
    /// every playing slot by one item.
    /// </summary>
    override protected void OnUpdateUI()
    {
        base.OnUpdateUI();

        m_deltaTime += Time.deltaTime;

        if(m_deltaTime >= m_speedValue)
        {
            // Resets to zero instead of subtracting the interval, so leftover time is dropped.
            // With speed 1 and a frame that ends at 1.02 s, the next step comes a full second
            // later.
            m_deltaTime = 0f;
            UpdateNextItem();  
        }
    }

    /// <summary>
    /// Advances each slot whose play toggle is on by one playlist position and shows that item.
    /// Slots stop at their last item instead of wrapping.
    /// </summary>
    private void UpdateNextItem()
    {
        for (int playSkinType = 0; playSkinType < (int)Play_SkinType.Max; playSkinType++)
        {
            if (m_playToggle[playSkinType].value)
            {
                List<DBC_ItemData> dbcItemDatas = null;
                // Missing or empty playlists are skipped, so their index stays where it was.
                if (m_playSkinTypeDic.TryGetValue((Play_SkinType)playSkinType, out dbcItemDatas) && dbcItemDatas.Count > 0)
                {
                    // 슬롯별 현재 아이템 순서
                    m_currIndex[playSkinType] = ++m_currIndex[playSkinType];

                    // 현재 아이템 순서 out of length 체크
                    if (dbcItemDatas.Count > m_currIndex[playSkinType])
                    {
                        // With three items, the index goes -1, 0, 1, 2 over successive steps,
                        // showing each item in turn.
                        UpdateSlot((Play_SkinType)playSkinType, dbcItemDatas[m_currIndex[playSkinType]]);
                        UpdateCountLabel((Play_SkinType)playSkinType);
                    }
                    else
                    {
                        // Past the end, the index is held at the count (3 for three items). The
                        // slot keeps showing its last item, and PreviousSlot steps back from there
                        // to index 2.
                        m_currIndex[playSkinType] = dbcItemDatas.Count;
                    }
                }
            }
        }

        // Runs on every step, even when no slot is playing, and re-initialises both models from
        // the shared equipment.
        UpdateCharacterEquip();
    }

    /// <summary>
    /// Shows the 1-based position against the playlist size. A missing playlist counts as 0, and
    /// index -1 shows "0 / N" before the first step.
    /// </summary>
    private void UpdateCountLabel(Play_SkinType playSkinType)
    {
        List<DBC_ItemData> dbcItemDatas = null;

        int count = 0;
        if (m_playSkinTypeDic.TryGetValue(playSkinType, out dbcItemDatas))
        {
            count = dbcItemDatas.Count;
        }
        RsUtil.SetLabelText(m_pageValueLabels[(int)playSkinType], string.Format("{0} / {1}", m_currIndex[(int)playSkinType] + 1, count));
    }
    /// <summary>
    /// Rebuilds both catalogs from the chosen source, then rebuilds every playlist for the current
    /// character, which also resets all positions to -1.
    /// </summary>
    private void SetItemListByShopCategory(Shop_Category shopCategory)
    {
        m_charSkinAllItems.Clear();
        m_charAccSkinAllItems.Clear();

        switch (shopCategory)
        {
            case Shop_Category.All:
                {
                    // For the All category, every item row is classified directly.
                    List<DBC_ItemData> dbcItemDatas = DBC_ItemData.GetAll();
                    if(dbcItemDatas != null)
                    {
                        for (int index = 0; index < dbcItemDatas.Count; index++)
                        {
                            DBC_ItemData dbcItemData = dbcItemDatas[index];
                            if(dbcItemData != null)
                            {
                                ClassificationCharItemBySkinTyp(dbcItemData);
                            }
                            
                        }
                    }
                }
                break;

            case Shop_Category.Shop:
                {
                    List<DBC_ShopSetItem> dbcShopItemDatas = DBC_ShopSetItem.GetAll();
                    if(dbcShopItemDatas != null)
                    {
                        for (int index = 0; index < dbcShopItemDatas.Count; index++)
                        {
                            DBC_ShopSetItem dbcShopItemData = dbcShopItemDatas[index];
                            if(dbcShopItemData != null)
                            {
                                // Entries that resolve to no item row are skipped. An item listed
                                // twice is passed twice, and classification decides what happens
                                // to the duplicate.
                                DBC_ItemData itemData = DBC_ItemData.GetData(dbcShopItemData.ItemId, true);
                                if(itemData != null)
                                {
                                    ClassificationCharItemBySkinTyp(itemData);
                                }
                                
                            }
                            
                        }
                    }
                }
                break;

            case Shop_Category.NPC_Shop:
                {
                    List<DBC_ShopGoods> dbcShopItemDatas = DBC_ShopGoods.GetAll();
                    if(dbcShopItemDatas != null)
                    {
                        for (int index = 0; index < dbcShopItemDatas.Count; index++)
                        {
                            DBC_ShopGoods dbcShopItemData = dbcShopItemDatas[index];
                            if(dbcShopItemData != null)
                            {
                                DBC_ItemData itemData = DBC_ItemData.GetData(dbcShopItemData.ItemId, true);
                                if(itemData != null)
                                {
                                    ClassificationCharItemBySkinTyp(itemData);
                                }                            
                            }
                        }
                    }
                }
                break;

            case Shop_Category.LuckyBox:
                {
                    // Lucky box goods are resolved to item rows the same way as the two shop
                    // tables.
                    List<DBC_LBGoods> dbcLBItemDatas = DBC_LBGoods.GetAll();
                    if (dbcLBItemDatas != null)
                    {
                        for (int index = 0; index < dbcLBItemDatas.Count; index++)
                        {
                            DBC_LBGoods dbcLBItemData = dbcLBItemDatas[index];
                            if (dbcLBItemData != null)
                            {
                                DBC_ItemData itemData = DBC_ItemData.GetData(dbcLBItemData.ItemId, true);
                                if (itemData != null)
                                {
                                    ClassificationCharItemBySkinTyp(itemData);
                                }
                            }
                        }
                    }
                }
                break;
        }

        // The catalogs were just replaced, so playlists built from the old ones must be rebuilt.
        GetCharSkinByGender();
    }
    /// <summary>
    /// Sorts one item into a catalog. Rows that are null, test data or not shown are dropped. Eye,
    /// hair and clothes go in by skin type, accessories by part type, and any other skin type is
    /// ignored.
    /// </summary>
    private void ClassificationCharItemBySkinTyp(DBC_ItemData dbcItemData)
    {
        if(dbcItemData == null)
        {
            return;
        }

        if(dbcItemData.IsTestData)
        {
            return;
        }

        if(dbcItemData.IsShow == false)
        {
            return;
        }

        switch (dbcItemData.SkinType)
        {
            case Type_ItemCharSkinType.EYE:
            case Type_ItemCharSkinType.HAIR:
            case Type_ItemCharSkinType.CLOTHES:
                {
                    List<DBC_ItemData> dbcItemDatas = null;
                    if (m_charSkinAllItems.TryGetValue(dbcItemData.SkinType, out dbcItemDatas))
                    {
                        if(dbcItemData.SkinType == Type_ItemCharSkinType.EYE) // 확실하게 들어가 줘야 하는 데이터
                        {
                            dbcItemDatas.Add(dbcItemData);
                        }
                        else // 들어가 있는 데이터면 패스
                        {
                            // Hair or clothes sharing an icon ID with an item already kept are
                            // dropped, so the first one met in source order wins.
                            if(IsContainsDataByIconID(dbcItemDatas, dbcItemData.IconId) == false)
                            {
                                dbcItemDatas.Add(dbcItemData);
                            }
                        }
                        
                    }
                    else
                    {
                        // The first item of a skin type creates its list.
                        dbcItemDatas = new List<DBC_ItemData>();
                        dbcItemDatas.Add(dbcItemData);

                        m_charSkinAllItems.Add(dbcItemData.SkinType, dbcItemDatas);
                    }
                }
                break;

            case Type_ItemCharSkinType.ZACC:
                {
                    List<DBC_ItemData> dbcItemDatas = null;
                    if(m_charAccSkinAllItems.TryGetValue(dbcItemData.AccPartType, out dbcItemDatas))
                    {
                        // Accessories are deduplicated by icon ID only within their own part type,
                        // so two parts can hold items with the same icon.
                        if (IsContainsDataByIconID(dbcItemDatas, dbcItemData.IconId) == false)
                        {
                            dbcItemDatas.Add(dbcItemData);
                        }
                    }
                    else
                    {
                        dbcItemDatas = new List<DBC_ItemData>();
                        dbcItemDatas.Add(dbcItemData);

                        m_charAccSkinAllItems.Add(dbcItemData.AccPartType, dbcItemDatas);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Returns true when any non-null item in the list has the given icon ID, compared by ordinal
    /// string equality. A null list also returns true, so callers treat it as a duplicate and add
    /// nothing.
    /// </summary>
    private bool IsContainsDataByIconID(List<DBC_ItemData> itemList, string addIconID)
    {
        if(itemList != null)
        {
            for(int index = 0; index < itemList.Count; index++)
            {
                DBC_ItemData dbcItemData = itemList[index];
                if(dbcItemData != null)
                {
                    if(dbcItemData.IconId == addIconID)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        return true;
    }

   /// <summary>
   /// Puts one playlist item on a slot. It maps the slot to its equip position, shows the item's
   /// icon with count 1, and adds the item with its two skin colour IDs to the shared edit
   /// equipment under that position. The models change only when the caller later runs
   /// UpdateCharacterEquip.
   /// </summary>
   private void UpdateSlot(Play_SkinType skinType, DBC_ItemData dbcItemData)
    {
        // Max would remain only for a slot with no case, and the seven values before Max all have
        // one.
        RsDBChar.eEquip RsEquip = RsDBChar.eEquip.Max;
        switch(skinType)
        {
            case Play_SkinType.Eye:
                RsEquip = RsDBChar.eEquip.Eye;
                break;

            case Play_SkinType.Hair:
                RsEquip = RsDBChar.eEquip.Hair;
                break;

            case Play_SkinType.Clothes:
                RsEquip = RsDBChar.eEquip.Clothes;
                break;

            case Play_SkinType.Acc01:
                RsEquip = RsDBChar.eEquip.Accessory1;
                break;

            case Play_SkinType.Acc02:
                RsEquip = RsDBChar.eEquip.Accessory2;
                break;

            case Play_SkinType.Acc03:
                RsEquip = RsDBChar.eEquip.Accessory3;
                break;

            case Play_SkinType.Acc04:
                RsEquip = RsDBChar.eEquip.Accessory4;
                break;
        }

        // The icon slot is picked by the slot's index, following the Play_SkinType order of
        // m_baseItemSlots.
        m_baseItemSlots[(int)skinType].SetItemSlot(dbcItemData.ItemId, 1, null);
        
        CDEquipItem equipItem = new CDEquipItem();
        equipItem.SetByDB(dbcItemData.ItemId, dbcItemData.SkinColorAId, dbcItemData.SkinColorBId);

        CDEditMode.Get.EditCharactrEquip.AddEquip(RsEquip, equipItem);
        UpdateCountLabel(skinType);
    }

    /// <summary>
    /// Refills one slot's playlist. An accessory slot is rebuilt by replaying its popup's current
    /// selection through the close handler, and nothing happens if the popup has no selection.
    /// Other slots append each catalog item of the skin type whose required body types include the
    /// edited character ID, then shuffle when random play is on. The list is appended to, not
    /// cleared, so callers must clear it first.
    /// </summary>
    private void GetCharItemDataBySkinType(Type_ItemCharSkinType charSkinType, Play_SkinType playSkinType)
    {
        // Body types are compared with this character ID by their integer value.
        int curCharID = CDEditMode.Get.EditCharactrEquip.Char_ID;

        if(charSkinType == Type_ItemCharSkinType.ZACC)
        {
            switch(playSkinType)
            {
                case Play_SkinType.Acc01:
                    // The replay goes through the same checks as a user pick, including the rule
                    // that a part name can sit in only one accessory slot.
                    if(m_accPart01PopupList.CurrentSelectedItem != null)
                    {
                        OnPart01PopupItemSelectChangedAtClose(m_accPart01PopupList.CurrentSelectedItem);
                    }                   
                    break;

                case Play_SkinType.Acc02:
                    if (m_accPart02PopupList.CurrentSelectedItem != null)
                    {
                        OnPart02PopupItemSelectChangedAtClose(m_accPart02PopupList.CurrentSelectedItem);
                    }
                    break;

                case Play_SkinType.Acc03:
                    if (m_accPart03PopupList.CurrentSelectedItem != null)
                    {
                        OnPart03PopupItemSelectChangedAtClose(m_accPart03PopupList.CurrentSelectedItem);
                    }
                    break;

                case Play_SkinType.Acc04:
                    if (m_accPart04PopupList.CurrentSelectedItem != null)
                    {
                        OnPart04PopupItemSelectChangedAtClose(m_accPart04PopupList.CurrentSelectedItem);
                    }
                    break;
            }
        }
        else
        {
            List<DBC_ItemData> dbcItemDatas = null;
            if (m_charSkinAllItems.TryGetValue(charSkinType, out dbcItemDatas))
            {
                for (int index = 0; index < dbcItemDatas.Count; index++)
                {
                    DBC_ItemData dbcItemData = dbcItemDatas[index];
                    if(dbcItemData != null)
                    {
                        // An item that lists the character's body type twice is added twice.
                        foreach (Ref_CharData bodyType in dbcItemData.ReqBodyTypeArray)
                        {
                            if ((int)bodyType == curCharID)
                            {
                                List<DBC_ItemData> addDbcItemDatas = null;
                                if (m_playSkinTypeDic.TryGetValue(playSkinType, out addDbcItemDatas))
                                {
                                    addDbcItemDatas.Add(dbcItemData);
                                }
                                else
                                {
                                    addDbcItemDatas = new List<DBC_ItemData>();
                                    addDbcItemDatas.Add(dbcItemData);
                                    m_playSkinTypeDic.Add(playSkinType, addDbcItemDatas);
                                }
                            }
                        }
                    }
                }

                // Shuffle: items move one at a time from a random place in the remaining list to a
                // new list, so each item ends up there exactly once. The emptied original is then
                // replaced in the dictionary by the new list.
                if (isRandomPlaying)
                {
                    List<DBC_ItemData> randomDbcItemDatas = new List<DBC_ItemData>();

                    List<DBC_ItemData> originDbcItemDatas = null;
                    if (m_playSkinTypeDic.TryGetValue(playSkinType, out originDbcItemDatas))
                    {
                        int loopCount = originDbcItemDatas.Count;
                        for (int index = 0; index < loopCount; index++)
                        {
                            // The upper bound is the shrinking remaining count, and RemoveAt needs
                            // the result to be below it. With 3 items, the draws come from 3, then
                            // 2, then 1 remaining.
                            int randomIndex = RsNetRandom.CreateRandomNumber(0, originDbcItemDatas.Count);
                            randomDbcItemDatas.Add(originDbcItemDatas[randomIndex]);
                            originDbcItemDatas.RemoveAt(randomIndex);
                        }
                        // The dictionary now holds a new list object; the old list left behind is
                        // empty.
                        m_playSkinTypeDic[playSkinType] = randomDbcItemDatas;
                    }
                }
            }
        }

        // Also runs for accessory slots, after the popup replay has refilled them.
        UpdateCountLabel(playSkinType);
    }

    /// <summary>
    /// Rebuilds every playlist for the current edited character. It clears each existing list in
    /// place, resets all positions to -1 and refills the slots in Play_SkinType order.
    /// </summary>
    private void GetCharSkinByGender()
    {
        var enumerator = m_playSkinTypeDic.GetEnumerator();
        while(enumerator.MoveNext())
        {
            List<DBC_ItemData> dbcItemDatas = enumerator.Current.Value;
            dbcItemDatas.Clear();
        }

        // Setting -1 makes the next timer step land on item 0.
        for(int index = 0; index < (int)Play_SkinType.Max; index++)
        {
            m_currIndex[index] = -1;
        }

        GetCharItemDataBySkinType(Type_ItemCharSkinType.EYE,    Play_SkinType.Eye);
        GetCharItemDataBySkinType(Type_ItemCharSkinType.HAIR,   Play_SkinType.Hair);
        GetCharItemDataBySkinType(Type_ItemCharSkinType.CLOTHES, Play_SkinType.Clothes);

        // Accessory slots refill from their popup selections, which read m_charAccSkinAllItems, so
        // the catalogs must already be filled.
        GetCharItemDataBySkinType(Type_ItemCharSkinType.ZACC, Play_SkinType.Acc01);
        GetCharItemDataBySkinType(Type_ItemCharSkinType.ZACC, Play_SkinType.Acc02);
        GetCharItemDataBySkinType(Type_ItemCharSkinType.ZACC, Play_SkinType.Acc03);
        GetCharItemDataBySkinType(Type_ItemCharSkinType.ZACC, Play_SkinType.Acc04);        
    }

    /// <summary>
    /// Switches between character IDs 200 and 100; any ID other than 200 becomes 200.
    /// </summary>
    private void ChangeGender()
    {
        SetDefaultChar(CDEditMode.Get.EditCharactrEquip.Char_ID == 200 ? 100 : 200);
    }

    /// <summary>
    /// Sets the edited body type, refreshes both models and rebuilds the playlists, then updates
    /// the gender toggle and re-reads the character components.
    /// </summary>
    private void SetDefaultChar(int charID)
    {
        CDEditMode.Get.EditCharactrEquip.SetBodyType(charID);
        UpdateCharacterEquip();
        GetCharSkinByGender();

        // The toggle is false for ID 200 and true for any other ID.
        m_genderSwipeToggle.value = charID == 200 ? false : true;

        if (m_charFrontObj != null)
        {
            // Looked up after UpdateCharacterEquip has re-initialised the models.
            m_frontChar = m_charFrontObj.GetComponentInChildren<RsObjectChar>();
        }

        if (m_charBackObj != null)
        {
            m_backChar = m_charBackObj.GetComponentInChildren<RsObjectChar>();
        }
    }

    /// <summary>
    /// Re-initialises both models from the shared equipment, sets each IsEquip flag and plays the
    /// change animation. Both model holders must be set, because this method does not check them
    /// for null.
    /// </summary>
    private void UpdateCharacterEquip()
    {
        m_charFrontObj.InitCustomObject(CDEditMode.Get.EditCharactrEquip);
        m_charBackObj.InitCustomObject(CDEditMode.Get.EditCharactrEquip);

        // Each flag is true exactly when EquipItems has a key for that position.
        CDEditMode.Get.EditCharactrEquip.IsEquipEye = CDEditMode.Get.EditCharactrEquip.EquipItems.ContainsKey(RsDBChar.eEquip.Eye) == true ? true : false;
        CDEditMode.Get.EditCharactrEquip.IsEquipHair = CDEditMode.Get.EditCharactrEquip.EquipItems.ContainsKey(RsDBChar.eEquip.Hair) == true ? true : false;
        CDEditMode.Get.EditCharactrEquip.IsEquipDress = CDEditMode.Get.EditCharactrEquip.EquipItems.ContainsKey(RsDBChar.eEquip.Clothes) == true ? true : false;
        CDEditMode.Get.EditCharactrEquip.IsEquipAcc1 = CDEditMode.Get.EditCharactrEquip.EquipItems.ContainsKey(RsDBChar.eEquip.Accessory1) == true ? true : false;
        CDEditMode.Get.EditCharactrEquip.IsEquipAcc2 = CDEditMode.Get.EditCharactrEquip.EquipItems.ContainsKey(RsDBChar.eEquip.Accessory2) == true ? true : false;
        CDEditMode.Get.EditCharactrEquip.IsEquipAcc3 = CDEditMode.Get.EditCharactrEquip.EquipItems.ContainsKey(RsDBChar.eEquip.Accessory3) == true ? true : false;
        CDEditMode.Get.EditCharactrEquip.IsEquipAcc4 = CDEditMode.Get.EditCharactrEquip.EquipItems.ContainsKey(RsDBChar.eEquip.Accessory4) == true ? true : false;

        PlayCharAnimation();
    }

    private void PlayCharAnimation()
    {
        // With no equipment at all, no animation is started.
        if( CDEditMode.Get.EditCharactrEquip.EquipItems.Count > 0)
        {
            if (m_charFrontObj != null)
            {
                // The front model plays the change-cloth animation while the back one idles.
                m_charFrontObj.SettingStartAnimInfo(Ref_AnimationLists.change_cloth01, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, true, Ref_AnimationLists.Max);
            }

            if (m_charBackObj != null)
            {
                m_charBackObj.SettingStartAnimInfo(Ref_AnimationLists.idle01, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, true, Ref_AnimationLists.Max);
            }
        }
    }

    /// <summary>
    /// Only switches the toggles on; items start to advance at the next timer step.
    /// </summary>
    private void PlayAll()
    {
        for (int playSkinType = 0; playSkinType < (int)Play_SkinType.Max; playSkinType++)
        {
            m_playToggle[playSkinType].value = true;
        }
    }

    private void StopAll()
    {
        for (int playSkinType = 0; playSkinType < (int)Play_SkinType.Max; playSkinType++)
        {
            m_playToggle[playSkinType].value = false;
        }
    }

    /// <summary>
    /// Label text only; the timer reads m_speedValue directly.
    /// </summary>
    private void UpdateSpeedValueLabel()
    {
        m_speedLabel.text = string.Format("Speed : {0}", m_speedValue);
    }

    private void UpdatePlayStateLabel()
    {
        // Shows "Sequence" when random play is on and "Random" when it is off.
        m_playStateLabel.text = isRandomPlaying == true ? "Sequence" : "Random";
    }

    /// <summary>
    /// Every accessory part type goes into all four slot models. If the table returns null, the
    /// slots are left as they were.
    /// </summary>
    private void UpdateAccList()
    {
        var accPartDatas = DBC_AccPartType.GetAll();
        if (accPartDatas != null)
        {
            m_charAccCheat.m_accSlot01.SetAccPartTypes(accPartDatas);
            m_charAccCheat.m_accSlot02.SetAccPartTypes(accPartDatas);
            m_charAccCheat.m_accSlot03.SetAccPartTypes(accPartDatas);
            m_charAccCheat.m_accSlot04.SetAccPartTypes(accPartDatas);
        }
    }

    /// <summary>
    /// Handles an accessory popup pick. A part name already chosen in any of the other three
    /// accessory slots is rejected. Otherwise the name is recorded, the slot's playlist is emptied,
    /// its position is reset to -1, and it is refilled from that part's catalog list filtered by
    /// character ID, with a shuffle when random play is on.
    /// </summary>
    private void SelectedPopupItem(CDEnumCharAccList cdCharAccList, EZData.Context selectContext, Play_SkinType playSkinType)
    {
        if (cdCharAccList != null)
        {
            // The selected context is expected to be a CDEnumCharAccData.
            CDEnumCharAccData accData = selectContext as CDEnumCharAccData;
            bool canChange = true;
            switch(playSkinType)
            {
                case Play_SkinType.Acc01:
                    // A slot is not compared with its own name, so picking the part it already has
                    // is accepted and rebuilds its list.
                    if(m_charAccCheat.accSlot02CurrentName.Equals(accData.Name) || m_charAccCheat.accSlot03CurrentName.Equals(accData.Name) || m_charAccCheat.accSlot04CurrentName.Equals(accData.Name))
                    {
                        canChange = false;
                    }
                    break;

                case Play_SkinType.Acc02:
                    if (m_charAccCheat.accSlot01CurrentName.Equals(accData.Name) || m_charAccCheat.accSlot03CurrentName.Equals(accData.Name) || m_charAccCheat.accSlot04CurrentName.Equals(accData.Name))
                    {
                        canChange = false;
                    }
                    break;

                case Play_SkinType.Acc03:
                    if (m_charAccCheat.accSlot01CurrentName.Equals(accData.Name) || m_charAccCheat.accSlot02CurrentName.Equals(accData.Name) || m_charAccCheat.accSlot04CurrentName.Equals(accData.Name))
                    {
                        canChange = false;
                    }
                    break;

                case Play_SkinType.Acc04:
                    if (m_charAccCheat.accSlot01CurrentName.Equals(accData.Name) || m_charAccCheat.accSlot02CurrentName.Equals(accData.Name) || m_charAccCheat.accSlot03CurrentName.Equals(accData.Name))
                    {
                        canChange = false;
                    }
                    break;
            }

            // A rejected pick leaves the slot's name, playlist and position untouched.
            if(canChange)
            {
                cdCharAccList.CurrSelectName = accData.Name;

                List<DBC_ItemData> previousDbcItemDatas = null;
                if (m_playSkinTypeDic.TryGetValue(playSkinType, out previousDbcItemDatas))
                {
                    previousDbcItemDatas.Clear();
                }
                m_currIndex[(int)playSkinType] = -1;


                List<DBC_ItemData> dbcItemDatas = null;

                // The part type comes from the selection's stored part value. If the catalog has
                // no items of that part, the playlist stays empty and the label is not refreshed.
                if (m_charAccSkinAllItems.TryGetValue((Ref_AccPartType)accData.m_dbcAccPartType.Value, out dbcItemDatas))
                {
                    int curCharID = CDEditMode.Get.EditCharactrEquip.Char_ID;
                    for (int index = 0; index < dbcItemDatas.Count; index++)
                    {
                        DBC_ItemData dbcItemData = dbcItemDatas[index];
                        if (dbcItemData != null)
                        {
                            List<DBC_ItemData> addDbcItemDatas = null;
                            foreach (Ref_CharData bodyType in dbcItemData.ReqBodyTypeArray)
                            {
                                if ((int)bodyType == curCharID)
                                {
                                    if (m_playSkinTypeDic.TryGetValue(playSkinType, out addDbcItemDatas))
                                    {
                                        // These items are added to the slot list, which is emptied
                                        // above when a part is accepted.
                                        addDbcItemDatas.Add(dbcItemData);
                                    }
                                    else
                                    {
                                        addDbcItemDatas = new List<DBC_ItemData>();
                                        addDbcItemDatas.Add(dbcItemData);
                                        m_playSkinTypeDic.Add(playSkinType, addDbcItemDatas);
                                    }
                                }
                            }
                        }
                    }

                    // Same draw-without-replacement shuffle as in GetCharItemDataBySkinType.
                    if (isRandomPlaying)
                    {
                        List<DBC_ItemData> randomDbcItemDatas = new List<DBC_ItemData>();

                        List<DBC_ItemData> originDbcItemDatas = null;
                        if (m_playSkinTypeDic.TryGetValue(playSkinType, out originDbcItemDatas))
                        {
                            int loopCount = originDbcItemDatas.Count;
                            for (int index = 0; index < loopCount; index++)
                            {
                                int randomIndex = RsNetRandom.CreateRandomNumber(0, originDbcItemDatas.Count);
                                randomDbcItemDatas.Add(originDbcItemDatas[randomIndex]);
                                originDbcItemDatas.RemoveAt(randomIndex);
                            }
                            m_playSkinTypeDic[playSkinType] = randomDbcItemDatas;
                        }
                    }

                    UpdateCountLabel(playSkinType);
                }
            }           
        }
    }
    /// <summary>
    /// Close handler for accessory popup 1; a null selection is ignored. The other three handlers
    /// differ only in their slot.
    /// </summary>
    public void OnPart01PopupItemSelectChangedAtClose(EZData.Context selectContext)
    {
        if (selectContext != null)
        {
            SelectedPopupItem(m_charAccCheat.m_accSlot01, selectContext, Play_SkinType.Acc01);
        }
    }

    public void OnPart02PopupItemSelectChangedAtClose(EZData.Context selectContext)
    {
        if (selectContext != null)
        {
            SelectedPopupItem(m_charAccCheat.m_accSlot02, selectContext, Play_SkinType.Acc02);
        }
    }

    public void OnPart03PopupItemSelectChangedAtClose(EZData.Context selectContext)
    {
        if (selectContext != null)
        {
            SelectedPopupItem(m_charAccCheat.m_accSlot03, selectContext, Play_SkinType.Acc03);
        }
    }

    public void OnPart04PopupItemSelectChangedAtClose(EZData.Context selectContext)
    {
        if (selectContext != null)
        {
            SelectedPopupItem(m_charAccCheat.m_accSlot04, selectContext, Play_SkinType.Acc04);
        }
    }

    /// <summary>
    /// Steps back one item. The default Max steps all slots, whether or not they are playing; 0 to
    /// 6 steps a single slot; any other value returns at once. Models are refreshed at the end.
    /// </summary>
    private void PreviousSlot(int playSkinType = (int)Play_SkinType.Max)
    {
        if (playSkinType < 0 || playSkinType > (int)Play_SkinType.Max)
        {
            return;
        }

        if (playSkinType == (int)Play_SkinType.Max) // 전체 slot previous 해주는
        {
            for (int index = 0; index < (int)Play_SkinType.Max; index++)
            {
                m_currIndex[index] = --m_currIndex[index];
                // Example: index 3 in a three-item list (held after the end) becomes 2 and shows
                // the last item.
                if (m_currIndex[index] >= 0)
                {
                    List<DBC_ItemData> dbcItemDatas = null;
                    // If this check fails, the index is still lowered but nothing is shown.
                    if (m_playSkinTypeDic.TryGetValue((Play_SkinType)index, out dbcItemDatas) && dbcItemDatas.Count > 0)
                    {
                        UpdateSlot((Play_SkinType)index, dbcItemDatas[m_currIndex[index]]);
                        UpdateCountLabel((Play_SkinType)index);
                    }
                }
                else
                {
                    // A position that drops below 0 is pinned at 0 without showing item 0;
                    // starting from -1, it goes to -2 and then to 0.
                    m_currIndex[index] = 0;
                }   
            }
        }
        else // 해당 슬롯만 previous 해주는
        {
            // A single slot moves back only from positions above 0; at 0 or -1, it is set to 0 and
            // nothing is shown.
            if (m_currIndex[playSkinType] > 0)
            {
                m_currIndex[playSkinType] = --m_currIndex[playSkinType];

                List<DBC_ItemData> dbcItemDatas = null;
                if (m_playSkinTypeDic.TryGetValue((Play_SkinType)playSkinType, out dbcItemDatas) && dbcItemDatas.Count > 0)
                {
                    UpdateSlot((Play_SkinType)playSkinType, dbcItemDatas[m_currIndex[playSkinType]]);
                    UpdateCountLabel((Play_SkinType)playSkinType);
                }
            }
            else
            {
                m_currIndex[playSkinType] = 0;
            }
        }

        UpdateCharacterEquip();
    }

    /// <summary>
    /// Jumps to the first item: all slots for the default Max, one slot for 0 to 6, and nothing for
    /// other values. UpdateSlot refreshes each label, and the models are refreshed at the end.
    /// </summary>
    private void RewindSlot(int playSkinType = (int)Play_SkinType.Max)
    {
        if (playSkinType < 0 || playSkinType > (int)Play_SkinType.Max)
        {
            return;
        }

        if (playSkinType == (int)Play_SkinType.Max) // 전체 slot rewind 해주는
        {
            for (int index = 0; index < (int)Play_SkinType.Max; index++)
            {
                // After a rewind, the next timer step for a playing slot moves to item 1.
                m_currIndex[index] = 0;
                List<DBC_ItemData> dbcItemDatas = null;
                if (m_playSkinTypeDic.TryGetValue((Play_SkinType)index, out dbcItemDatas) && dbcItemDatas.Count > 0)
                {
                    UpdateSlot((Play_SkinType)index, dbcItemDatas[m_currIndex[index]]);
                }
            }
        }
        else // 해당 슬롯만 rewind 해주는
        {
            m_currIndex[playSkinType] = 0;
            List<DBC_ItemData> dbcItemDatas = null;
            if (m_playSkinTypeDic.TryGetValue((Play_SkinType)playSkinType, out dbcItemDatas) && dbcItemDatas.Count > 0)
            {
                UpdateSlot((Play_SkinType)playSkinType, dbcItemDatas[m_currIndex[playSkinType]]);
            }
        }

        UpdateCharacterEquip();
    }

    //-----------------------------------------------------------------------------------
    // 아래 함수들부터는 Unity 컴포넌트 관련 Callback 함수들임(일부 제외)
    public void SetGender()
    {
        // Flips the edited character between IDs 100 and 200.
        ChangeGender();
    }

    public void OnButton_PlayAll()
    {          
        // Reads the play-all toggle as it is when this runs: true stops every slot, false starts
        // every slot.
        if (m_playAllToggle.value)
        {
            StopAll();
        }
        else
        {
            PlayAll();
        }
    }

    public void OnButton_Random()
    {
        // Flipping the mode rebuilds every playlist, so all slots restart from -1 in either
        // shuffled or catalog order.
        isRandomPlaying = !isRandomPlaying;
        GetCharSkinByGender();
        UpdatePlayStateLabel();
    }

    public void OnButton_SpeedUp()
    {
        // No upper bound; each press lengthens the step interval by one second.
        m_speedValue++;

        UpdateSpeedValueLabel();
    }

    public void OnButton_SpeedDown()
    {
        // Keeps the interval at 1 second or more.
        if (m_speedValue <= 1)
        {
            return;
        }

        m_speedValue--;
        UpdateSpeedValueLabel();
    }

    /// <summary>
    /// Receives the slot index wired in OnAwakeUI.
    /// </summary>
    public void OnButton_Previous(int playSkin)
    {
        PreviousSlot(playSkin);
    }

    public void OnButton_PreviousAll()
    {
        // Uses PreviousSlot's default, Max, to step all slots.
        PreviousSlot();
    }

    public void OnButton_Rewind(int playSkin)
    {
        RewindSlot(playSkin);
    }

    public void OnButton_RewindAll()
    {
        // Uses RewindSlot's default, Max, to rewind all slots.
        RewindSlot();
    }

    /// <summary>
    /// Mirrors both models by inverting their facing flag. The components are looked up on first
    /// use if SetDefaultChar has not cached them.
    /// </summary>
    public void OnButton_CharFilip()
    {
        if (m_frontChar == null)
        {
            m_frontChar = m_charFrontObj.GetComponentInChildren<RsObjectChar>();
        }
        m_frontChar.SkelAnimControl.IsDirLeft = !m_frontChar.SkelAnimControl.IsDirLeft;


        if (m_backChar == null)
        {
            m_backChar = m_charBackObj.GetComponentInChildren<RsObjectChar>();
        }
        m_backChar.SkelAnimControl.IsDirLeft = !m_backChar.SkelAnimControl.IsDirLeft;
    }

    public void OnToggle_ShopCategory(int shopCategory)
    {
        // The index comes from the wiring in OnAwakeUI; out-of-range values return.
        if(shopCategory < 0 || shopCategory >= (int)Shop_Category.Max)
        {
            return;
        }

        // Only a toggle that is now on triggers a rebuild, so a toggle being switched off does
        // nothing.
        if (m_shopCategoryToggle[shopCategory].value == true)
        {
            SetItemListByShopCategory((Shop_Category)shopCategory);            
        }
    }
}
