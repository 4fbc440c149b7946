/*
 * Drives the item-information popup, a window bound to the shared CDItemInfo context. The public
 * ShowItemInfo overloads, ShowFoodInfo and SetShowItemInfo record which stack item, unique item or
 * field object is being shown, together with optional sell and use callbacks. They then all funnel
 * into the private ShowItemInfo, which fills CDItemInfo and rebuilds the crafting, color,
 * food-eater and NPC-invite scroll lists from it before opening the window. Button handlers read
 * the same recorded selection to sell, use, buy, favorite or manage placed food, and they send
 * coroutine requests whose response handlers update the inventory and close or refresh the popups.
 * OnUpdateUI keeps buff and invite cooldown labels current while the window is open.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[ContextLink(typeof(CDItemInfo))]
public class RsUIWindowItemInfo : RsUIWindow
{
    public RsUIChildWidgetAlign m_RootAlign;
    public RsUIChildWidgetAlign m_SkinColorAlign;
    public RsUIChildWidgetAlign m_TopInfoAlign;
    public RsUISubState m_SubState;
    public RsUILayoutScrollView ColorListLayout;
    public RsUICustomColorInfo m_DyeCustomColor;
    public RsUICustomColorInfo m_ClothCustomColor;
    public RsUIItemBuffSlot[] m_BuffSlots;
    public GameObject m_ShowColorPopupTransform;
    public UILabel m_InviteNPCReleaseTimeLabel;
    public UILabel m_InviteResetPriceLabel;
    /// <summary>
    /// Last reset price written to m_InviteResetPriceLabel. OnShowBefore sets it to 0, and
    /// InviteReleaseCoolTime rewrites the label only when the current price differs from it.
    /// </summary>
    private int m_InviteNpcResetPrice;
    /// <summary>
    /// Data contexts for m_BuffSlots, created in OnAwakeUI with the same length and paired with it
    /// by index.
    /// </summary>
    private CDItemInfoBuffSlot[] m_CDBuffSlots;
    /// <summary>
    /// Collected from child components in OnAwakeUI. Slots beyond the context's bonus list are
    /// cleared on each show.
    /// </summary>
    private RsUIFoodEmptyBonusSlot[] m_FoodEmtpyBonusSlots;
    /// <summary>
    /// At most one of these three selection fields is set by each public ShowItemInfo overload. The
    /// sell, use and food handlers branch on whichever one is non-null.
    /// </summary>
    private CDInventoryStackItem m_CurrentStackItem;
    private CDInventoryUniqItem m_CurrentUniqItem;
    private CDFieldObject m_CurrentFieldObject;
    /// <summary>
    /// Optional callbacks supplied by the caller of ShowItemInfo. When they are set, they replace
    /// the default sell and use handling in OnButton_ItemSell and OnButton_ItemUse.
    /// </summary>
    private _OnButtonSell onButtonSell;
    private _OnButtonUse onButtonUse;
    /// <summary>
    /// Read only by OnButton_ItemSell to detect a post item. The overload that takes a bare item id
    /// sets it, and OnHideBefore resets it.
    /// </summary>
    private eItemState ItemState;
    private bool IsFieldObject;
    public UISprite m_ItemIconSprite;
    public RsObjectHandler m_ObjectHandler;
    public RsUILayoutScrollView CraftingSelectLayout;
    public RsUILayoutScrollView FoodEatFriendsLayout;
    public RsUILayoutScrollView NpcInviteLayout;
    public UIScrollBar m_ShortCutScrollBar;
    public RsUIToggledObjects FavoriteToggle;

    /// <summary>
    /// The unique item currently shown. It is null whenever a stack item, a field object or a bare
    /// item id was passed last.
    /// </summary>
    public CDInventoryUniqItem CurrentUniqItem
    {
        get
        {
            return this.m_CurrentUniqItem;
        }
    }

    /// <summary>
    /// The placed field object currently shown. It is null unless a CDFieldObject overload or
    /// ShowFoodInfo was used last.
    /// </summary>
    public CDFieldObject CurrentFieldObject
    {
        get
        {
            return this.m_CurrentFieldObject;
        }
    }

    /// <summary>
    /// Wraps each color row in a dye-color slot draw data and lays the list out. A null layout or a
    /// null list leaves the current contents untouched.
    /// </summary>
    public void UpdateLayoutScroll_Color(List<DBC_ColorListData> DisplayItems)
    {
        if ((this.ColorListLayout != null) && (DisplayItems != null))
        {
            List<RsUILayoutItem.DrawData> itemDrawDatas = new List<RsUILayoutItem.DrawData>();
            for (int i = 0; i < DisplayItems.Count; i++)
            {
                itemDrawDatas.Add(new RsUILayoutItemInfoDyeColorSlot.ItemSlotData(DisplayItems[i]));
            }
            this.ColorListLayout.AutoSettingLayout(false, itemDrawDatas.Count, itemDrawDatas);
        }
    }

    /// <summary>
    /// Builds crafting-detail slot draw data, passing null as the second argument to each one.
    /// ShowItemInfo calls this with CDItemInfo.Get.ItemCraftingSlotList after the context has been
    /// filled.
    /// </summary>
    public void UpdateLayoutScroll(List<CDCraftingDetailSlot> DisplayItems)
    {
        if ((this.CraftingSelectLayout != null) && (DisplayItems != null))
        {
            List<RsUILayoutItem.DrawData> itemDrawDatas = new List<RsUILayoutItem.DrawData>();
            for (int i = 0; i < DisplayItems.Count; i++)
            {
                itemDrawDatas.Add(new RsUILayoutCraftingDetailSlot.ItemSlotData(DisplayItems[i], null));
            }
            this.CraftingSelectLayout.AutoSettingLayout(false, itemDrawDatas.Count, itemDrawDatas);
        }
    }

    /// <summary>
    /// Unlike the other list builders, an empty or null list clears the layout here. This keeps
    /// eater portraits from a previously shown plate from staying on screen.
    /// </summary>
    public void UpdateLayoutScroll_FoodEater(List<CDProfileImageSlot> DisplayItems)
    {
        if (this.FoodEatFriendsLayout != null)
        {
            if ((DisplayItems != null) && (DisplayItems.Count > 0))
            {
                List<RsUILayoutItem.DrawData> itemDrawDatas = new List<RsUILayoutItem.DrawData>();
                for (int i = 0; i < DisplayItems.Count; i++)
                {
                    itemDrawDatas.Add(new RsUILayoutFoodEatFriendSlot.SlotData(DisplayItems[i]));
                }
                this.FoodEatFriendsLayout.AutoSettingLayout(false, itemDrawDatas.Count, itemDrawDatas);
            }
            else
            {
                this.FoodEatFriendsLayout.ClearLayout(false);
            }
        }
    }

    /// <summary>
    /// A null or empty list returns without clearing, so the layout keeps whatever it drew before.
    /// SetSubState only calls this when the list is non-empty.
    /// </summary>
    public void UpdateLayoutScroll_NpcInvite(List<CDInviteNPCSlot> DisplayItems)
    {
        if (((this.NpcInviteLayout != null) && (DisplayItems != null)) && (DisplayItems.Count > 0))
        {
            List<RsUILayoutItem.DrawData> itemDrawDatas = new List<RsUILayoutItem.DrawData>();
            for (int i = 0; i < DisplayItems.Count; i++)
            {
                itemDrawDatas.Add(new RsUILayoutInviteNpcSlot.NpcSlotData(DisplayItems[i]));
            }
            this.NpcInviteLayout.AutoSettingLayout(false, itemDrawDatas.Count, itemDrawDatas);
        }
    }

    /// <summary>
    /// Allocates one CDItemInfoBuffSlot per buff widget. ShowItemInfo later binds m_BuffSlots[i] to
    /// m_CDBuffSlots[i], so both arrays must keep equal lengths.
    /// </summary>
    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();
        this.m_CDBuffSlots = new CDItemInfoBuffSlot[this.m_BuffSlots.Length];
        for (int i = 0; i < this.m_BuffSlots.Length; i++)
        {
            this.m_CDBuffSlots[i] = new CDItemInfoBuffSlot();
        }
        // Unity's GetComponentsInChildren without includeInactive skips inactive objects, so only
        // bonus slots that are active at awake time are collected.
        this.m_FoodEmtpyBonusSlots = base.gameObject.GetComponentsInChildren<RsUIFoodEmptyBonusSlot>();
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();
    }

    protected override void OnShowBefore()
    {
        base.OnShowBefore();
        // Clearing the cached price forces InviteReleaseCoolTime to rewrite the price label on the
        // first update after each show, unless the price is 0.
        this.m_InviteNpcResetPrice = 0;
    }

    /// <summary>
    /// Resets state that would otherwise carry into the next show. ItemState returns to None and
    /// shop edit mode is switched off on the shared context.
    /// </summary>
    protected override void OnHideBefore()
    {
        base.OnHideBefore();
        this.ItemState = eItemState.None;
        CDItemInfo.Get.IsShopEditMode = false;
        if (this.FoodEatFriendsLayout != null)
        {
            // Eater slots load profile textures, so each one is told to release them when the
            // window hides.
            List<RsUILayoutFoodEatFriendSlot> list = this.FoodEatFriendsLayout.FindDrawItems<RsUILayoutFoodEatFriendSlot>(false, false);
            for (int i = 0; i < list.Count; i++)
            {
                RsUILayoutFoodEatFriendSlot slot = list[i];
                if (slot != null)
                {
                    slot.ReleaseLoadedTexture();
                }
            }
        }
    }

    /// <summary>
    /// Clears the color, crafting and food-eater layouts. withDrawItem is passed straight to each
    /// layout's ClearLayout.
    /// </summary>
    public override void ClearLayoutScrollView(bool withDrawItem)
    {
        if (this.ColorListLayout != null)
        {
            this.ColorListLayout.ClearLayout(withDrawItem);
        }
        if (this.CraftingSelectLayout != null)
        {
            this.CraftingSelectLayout.ClearLayout(withDrawItem);
        }
        if (this.FoodEatFriendsLayout != null)
        {
            this.FoodEatFriendsLayout.ClearLayout(withDrawItem);
        }
    }

    /// <summary>
    /// Runs every UI update while the window is active. The buff countdown is refreshed only when
    /// the shown item uses a buff, and the invite cooldown labels are refreshed each time.
    /// </summary>
    protected override void OnUpdateUI()
    {
        base.OnUpdateUI();
        if (CDItemInfo.Get.IsUseBuff)
        {
            CDItemInfo.Get.UpdateBuffTimeLabel();
        }
        this.InviteReleaseCoolTime();
    }

    /// <summary>
    /// Shows an inventory stack item as owned (IsMine true) with its count. This is the only path
    /// that forwards IsShowFavorite, so the favorite toggle can only appear through this overload.
    /// </summary>
    public void ShowItemInfo(CDInventoryStackItem slotInfo, _OnButtonSell sellFunc = null, _OnButtonUse useFunc = null, bool IsShowFavorite = false)
    {
        if (slotInfo != null)
        {
            this.IsFieldObject = false;
            this.m_CurrentStackItem = slotInfo;
            this.m_CurrentUniqItem = null;
            this.m_CurrentFieldObject = null;
            this.onButtonSell = sellFunc;
            this.onButtonUse = useFunc;
            // RsTimeSystem.MinValue is passed as the buff end time because stack items carry no
            // buff expiry.
            this.ShowItemInfo(slotInfo.Item_ID, slotInfo.ItemState, this.IsFieldObject, true, slotInfo.Item_Count, RsTimeSystem.MinValue, 0, 0, false, true, true, false, IsShowFavorite);
        }
    }

    /// <summary>
    /// Same as the stack overload above, but it never shows the favorite toggle. After the context
    /// is filled, it overrides the use button caption with the given string.
    /// </summary>
    public void ShowItemInfo(CDInventoryStackItem slotInfo, Ref_UIString str, _OnButtonSell sellFunc = null, _OnButtonUse useFunc = null)
    {
        if (slotInfo != null)
        {
            this.IsFieldObject = false;
            this.m_CurrentStackItem = slotInfo;
            this.m_CurrentUniqItem = null;
            this.m_CurrentFieldObject = null;
            this.onButtonSell = sellFunc;
            this.onButtonUse = useFunc;
            this.ShowItemInfo(slotInfo.Item_ID, slotInfo.ItemState, this.IsFieldObject, true, slotInfo.Item_Count, RsTimeSystem.MinValue, 0, 0, false, true, true, false, false);
            // This must run after ShowItemInfo, because filling the context there could otherwise
            // replace the caption.
            CDItemInfo.Get.ButtonUsingText = RsString.Get(str);
        }
    }

    /// <summary>
    /// Shows an owned unique item and forwards its BuffEndTime. The private ShowItemInfo also picks
    /// up its skin colors because m_CurrentUniqItem is set.
    /// </summary>
    public void ShowItemInfo(CDInventoryUniqItem slotInfo, _OnButtonSell sellFunc = null, _OnButtonUse useFunc = null)
    {
        if (slotInfo != null)
        {
            this.IsFieldObject = false;
            this.m_CurrentStackItem = null;
            this.m_CurrentUniqItem = slotInfo;
            this.m_CurrentFieldObject = null;
            this.onButtonSell = sellFunc;
            this.onButtonUse = useFunc;
            this.ShowItemInfo(slotInfo.Item_ID, slotInfo.ItemState, this.IsFieldObject, true, slotInfo.Item_Count, slotInfo.BuffEndTime, 0, 0, false, true, true, false, false);
        }
    }

    /// <summary>
    /// Unique-item variant that also replaces the use button caption once the context is filled.
    /// </summary>
    public void ShowItemInfo(CDInventoryUniqItem slotInfo, Ref_UIString str, _OnButtonSell sellFunc = null, _OnButtonUse useFunc = null)
    {
        if (slotInfo != null)
        {
            this.IsFieldObject = false;
            this.m_CurrentStackItem = null;
            this.m_CurrentUniqItem = slotInfo;
            this.m_CurrentFieldObject = null;
            this.onButtonSell = sellFunc;
            this.onButtonUse = useFunc;
            this.ShowItemInfo(slotInfo.Item_ID, slotInfo.ItemState, this.IsFieldObject, true, slotInfo.Item_Count, slotInfo.BuffEndTime, 0, 0, false, true, true, false, false);
            CDItemInfo.Get.ButtonUsingText = RsString.Get(str);
        }
    }

    /// <summary>
    /// Shows an item that only has an id, with no inventory entry. Every selection field is cleared
    /// and the use callback is dropped. ItemState is set to IsPost, which lets OnButton_ItemSell
    /// pass key 0 to the sell callback. The item is shown as not owned, with count 1 and a default
    /// DateTime buff end.
    /// </summary>
    public void ShowItemInfo(int Item_ID, Ref_UIString str, _OnButtonSell sellFunc = null)
    {
        this.IsFieldObject = false;
        this.m_CurrentStackItem = null;
        this.m_CurrentUniqItem = null;
        this.m_CurrentFieldObject = null;
        this.onButtonUse = null;
        this.onButtonSell = sellFunc;
        this.ItemState = eItemState.None;
        this.ItemState |= eItemState.IsPost;
        this.ShowItemInfo(Item_ID, this.ItemState, this.IsFieldObject, false, 1, new DateTime(), 0, 0, false, true, true, false, false);
        CDItemInfo.Get.ButtonUsingText = RsString.Get(str);
    }

    /// <summary>
    /// Shows a placed object from the field as owned. It passes the remaining food count, and the
    /// caller controls which of the sell, use and food buttons appear.
    /// </summary>
    public void ShowItemInfo(CDFieldObject slotInfo, _OnButtonSell sellFunc = null, _OnButtonUse useFunc = null, bool showSellButton = true, bool showUseButton = true, bool showFoodButton = false)
    {
        if (slotInfo != null)
        {
            this.IsFieldObject = true;
            this.m_CurrentStackItem = null;
            this.m_CurrentUniqItem = null;
            this.m_CurrentFieldObject = slotInfo;
            this.onButtonSell = sellFunc;
            this.onButtonUse = useFunc;
            this.ShowItemInfo(slotInfo.Item_ID, eItemState.None, this.IsFieldObject, true, 1, RsTimeSystem.MinValue, 0, slotInfo.RemainCount, false, showSellButton, showUseButton, showFoodButton, false);
        }
    }

    /// <summary>
    /// Shop-edit view of a field object. It sets IsShopEditMode on the context before showing,
    /// passes IsFieldObject false and IsMine false, and drops both callbacks. OnHideBefore turns
    /// shop edit mode back off.
    /// </summary>
    public void ShowItemInfo(CDFieldObject slotInfo, bool IsShopEdit)
    {
        if (slotInfo != null)
        {
            this.IsFieldObject = false;
            CDItemInfo.Get.IsShopEditMode = IsShopEdit;
            this.m_CurrentStackItem = null;
            this.m_CurrentUniqItem = null;
            this.m_CurrentFieldObject = slotInfo;
            this.onButtonSell = null;
            this.onButtonUse = null;
            this.ShowItemInfo(slotInfo.Item_ID, eItemState.None, this.IsFieldObject, false, 1, RsTimeSystem.MinValue, 0, slotInfo.RemainCount, false, true, true, false, false);
        }
    }

    /// <summary>
    /// Field-object variant that also fills the food-eater list. haveEatingUser is true when at
    /// least one eater slot exists; for example, two eaters give true and zero eaters give false.
    /// </summary>
    public void ShowItemInfo(CDFieldObject slotInfo, Ref_UIString str, _OnButtonSell sellFunc = null, _OnButtonUse useFunc = null)
    {
        if (slotInfo != null)
        {
            this.IsFieldObject = true;
            this.m_CurrentStackItem = null;
            this.m_CurrentUniqItem = null;
            this.m_CurrentFieldObject = slotInfo;
            this.onButtonSell = sellFunc;
            this.onButtonUse = useFunc;
            bool haveEatingUser = (slotInfo.EatingUserSlotList.Count > 0) ? true : false;
            // The eater layout is rebuilt before the context is shown. An empty list clears stale
            // portraits from the previous plate.
            this.UpdateLayoutScroll_FoodEater(slotInfo.EatingUserSlotList);
            this.ShowItemInfo(slotInfo.Item_ID, eItemState.None, this.IsFieldObject, true, 1, RsTimeSystem.MinValue, 0, slotInfo.RemainCount, haveEatingUser, true, true, false, false);
            CDItemInfo.Get.ButtonUsingText = RsString.Get(str);
        }
    }

    /// <summary>
    /// Shows a unique item with no callbacks, and lets the caller decide ownership through IsMine.
    /// </summary>
    public void ShowItemInfo(CDInventoryUniqItem slotInfo, bool IsMine)
    {
        if (slotInfo != null)
        {
            this.IsFieldObject = false;
            this.m_CurrentStackItem = null;
            this.m_CurrentUniqItem = slotInfo;
            this.m_CurrentFieldObject = null;
            this.onButtonSell = null;
            this.onButtonUse = null;
            this.ShowItemInfo(slotInfo.Item_ID, slotInfo.ItemState, this.IsFieldObject, IsMine, slotInfo.Item_Count, slotInfo.BuffEndTime, 0, 0, false, true, true, false, false);
        }
    }

    /// <summary>
    /// Food-plate view. Sell and use buttons are hidden and the food button is shown, which
    /// SetSubState uses to decide whether the NPC invite list can open.
    /// </summary>
    public void ShowFoodInfo(CDFieldObject slotInfo, bool IsMine)
    {
        if (slotInfo != null)
        {
            this.IsFieldObject = true;
            this.m_CurrentStackItem = null;
            this.m_CurrentUniqItem = null;
            this.m_CurrentFieldObject = slotInfo;
            this.onButtonSell = null;
            this.onButtonUse = null;
            bool haveEatingUser = (slotInfo.EatingUserSlotList.Count > 0) ? true : false;
            this.UpdateLayoutScroll_FoodEater(slotInfo.EatingUserSlotList);
            this.ShowItemInfo(slotInfo.Item_ID, eItemState.None, this.IsFieldObject, IsMine, 1, RsTimeSystem.MinValue, 0, slotInfo.RemainCount, haveEatingUser, false, false, true, false);
        }
    }

    /// <summary>
    /// Public entry point for callers that only have an id and flags. It clears the stack and
    /// unique selections but keeps m_CurrentFieldObject and the existing callbacks, then forwards
    /// every argument with IsShowFavorite false.
    /// </summary>
    public void SetShowItemInfo(int Item_ID, eItemState Item_State = eItemState.None, bool IsFieldObject = false, bool IsMine = false, int Item_Count = 1, DateTime Item_BuffEndTime = new DateTime(), int GoodsId = 0, int remainFoodCount = 0, bool haveEatingUser = false, bool showSellButton = true, bool showUseButton = true, bool showFoodButton = false)
    {
        this.m_CurrentStackItem = null;
        this.m_CurrentUniqItem = null;
        this.ShowItemInfo(Item_ID, Item_State, IsFieldObject, IsMine, Item_Count, Item_BuffEndTime, GoodsId, remainFoodCount, haveEatingUser, showSellButton, showUseButton, showFoodButton, false);
    }

    /// <summary>
    /// Redraws the open food window when the given player id matches any current eater. It stops at
    /// the first match and reshows the plate through ShowFoodInfo as owned, which also rebuilds the
    /// eater list.
    /// </summary>
    public void RefreshFoodEaterInfo(string blockPlayerID)
    {
        if (((this.m_CurrentFieldObject != null) && this.IsShowWindow) && (this.m_CurrentFieldObject.EatingUserSlotList != null))
        {
            for (int i = 0; i < this.m_CurrentFieldObject.EatingUserSlotList.Count; i++)
            {
                CDProfileImageSlot slot = this.m_CurrentFieldObject.EatingUserSlotList[i];
                if (slot.PlayerID == blockPlayerID)
                {
                    this.ShowFoodInfo(this.m_CurrentFieldObject, true);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Shared body of every show path. It binds the window and each buff widget to its context
    /// first, because CDItemInfo.ShowItemInfo receives m_BuffSlots and fills them. After that it
    /// reads the lists that call produced to rebuild the icon, crafting, bonus, color and
    /// custom-color displays. The window then opens, and the sub-state is chosen afterwards so the
    /// NPC list reflects the freshly filled context.
    /// </summary>
    private void ShowItemInfo(int Item_ID, eItemState Item_State, bool IsFieldObject = false, bool IsMine = false, int Item_Count = 1, DateTime Item_BuffEndTime = new DateTime(), int GoodsId = 0, int remainFoodCount = 0, bool haveEatingUser = false, bool showSellButton = true, bool showUseButton = true, bool showFoodButton = false, bool IsShowFavorite = false)
    {
        base.SetContext(CDItemInfo.Get);
        for (int i = 0; i < this.m_BuffSlots.Length; i++)
        {
            this.m_BuffSlots[i].SetContext(this.m_CDBuffSlots[i]);
        }
        // Only unique items carry their own skin color pair. Every other kind passes 0 and 0.
        if (this.m_CurrentUniqItem != null)
        {
            CDItemInfo.Get.ShowItemInfo(this.m_BuffSlots, Item_ID, Item_State, IsMine, Item_Count, Item_BuffEndTime, GoodsId, IsFieldObject, remainFoodCount, haveEatingUser, this.m_CurrentUniqItem.SkinColorIdA, this.m_CurrentUniqItem.SkinColorIdB, showSellButton, showUseButton, showFoodButton);
        }
        else
        {
            CDItemInfo.Get.ShowItemInfo(this.m_BuffSlots, Item_ID, Item_State, IsMine, Item_Count, Item_BuffEndTime, GoodsId, IsFieldObject, remainFoodCount, haveEatingUser, 0, 0, showSellButton, showUseButton, showFoodButton);
        }
        this.SetItemIcon(Item_ID);
        this.UpdateLayoutScroll(CDItemInfo.Get.ItemCraftingSlotList);
        if (this.m_FoodEmtpyBonusSlots != null)
        {
            // Pairs bonus widgets with the context's list by index. For example, with 4 widgets
            // and 2 entries, widgets 0 and 1 are filled and widgets 2 and 3 are cleared.
            for (int i = 0; i < this.m_FoodEmtpyBonusSlots.Length; i++)
            {
                if (i < CDItemInfo.Get.FoodEmptyBonusSlotList.Count)
                {
                    this.m_FoodEmtpyBonusSlots[i].SettingSlot(CDItemInfo.Get.FoodEmptyBonusSlotList[i]);
                }
                else
                {
                    this.m_FoodEmtpyBonusSlots[i].ClearSlot();
                }
            }
        }
        // Only a field object can carry a password. For every other selection, isHavePassword
        // stays false.
        bool isHavePassword = false;
        if (this.m_CurrentFieldObject != null)
        {
            isHavePassword = this.m_CurrentFieldObject.isHavePassword;
        }
        // IsLockFood and IsUnlockFood are never both true. Both are false when eating is not shown
        // or when edit mode is active. Otherwise the password flag picks exactly one of them.
        CDItemInfo.Get.IsLockFood = (CDItemInfo.Get.IsShowEat && isHavePassword) && !CDEditMode.Get.IsEditMode;
        CDItemInfo.Get.IsUnlockFood = (CDItemInfo.Get.IsShowEat && !isHavePassword) && !CDEditMode.Get.IsEditMode;
        this.UpdateLayoutScroll_Color(CDItemInfo.Get.ItemColorSlotList);
        if (this.m_DyeCustomColor != null)
        {
            this.m_DyeCustomColor.SetCustomColor(CDItemInfo.Get.DyeCustomColorListData);
        }
        if (this.m_ClothCustomColor != null)
        {
            this.m_ClothCustomColor.SetCustomColor(CDItemInfo.Get.ClothCustomColorListData);
        }
        if (this.FavoriteToggle != null)
        {
            // The toggle appears only for non-unique items and only when the caller asked for it.
            // Its state comes from the locally loaded favorite list, keyed by the item id as a
            // string.
            bool isShowFavorite = !CDItemInfo.Get.CurrentItemData.IsUnique && IsShowFavorite;
            RsUtil.SetActive(this.FavoriteToggle, isShowFavorite);
            if (isShowFavorite)
            {
                this.FavoriteToggle.SetActive(RsNetworkEtcData.Get.HasLoadedValue(eEtcDataType.FavoriteItem, CDItemInfo.Get.CurrentItemData.ItemId.ToString()), false);
            }
        }
        base.ShowWindow();
        // The equality check matches only when IsGetItem is the sole flag set. The shortcut scroll
        // bar then returns to its start.
        if ((Item_State == eItemState.IsGetItem) && (this.m_ShortCutScrollBar != null))
        {
            this.m_ShortCutScrollBar.value = 0f;
        }
        this.SetSubState();
        this.EventExecuteUpdateInfo();
    }

    /// <summary>
    /// Picks the window's sub-state. The NPC invite list opens only when the food button is shown,
    /// food remains, at least one invitable NPC exists and no invite cooldown is running. If a
    /// cooldown is running, the list is hidden and the cooldown labels are filled at once. Every
    /// other case falls back to Window_Show.
    /// </summary>
    public void SetSubState()
    {
        if (CDItemInfo.Get.IsShowFoodButton && (CDItemInfo.Get.RemainFoodCount > 0))
        {
            List<CDInviteNPCSlot> inviteNpcList = CDInviteNPC.Get.GetInviteNpcList();
            bool hasInviteNpc = (inviteNpcList != null) && (inviteNpcList.Count > 0);
            if (hasInviteNpc)
            {
                if (!CDInviteNPC.Get.isRemainCoolTime)
                {
                    this.UpdateLayoutScroll_NpcInvite(inviteNpcList);
                    this.m_SubState.SetState(eRsUISubState.NPC_List_Open, false);
                }
                else
                {
                    this.m_SubState.SetState(eRsUISubState.NPC_List_Hide, false);
                    this.InviteReleaseCoolTime();
                }
            }
            else
            {
                this.m_SubState.SetState(eRsUISubState.Window_Show, false);
            }
        }
        else
        {
            this.m_SubState.SetState(eRsUISubState.Window_Show, false);
        }
    }

    /// <summary>
    /// Looks up the item's table row and lets RsUtil.SetTk2dSprite set the icon on the object
    /// handler and sprite. Nothing changes when the handler or the row is missing, and the out flag
    /// is discarded.
    /// </summary>
    public void SetItemIcon(int Item_ID)
    {
        if (this.m_ObjectHandler != null)
        {
            DBC_ItemData data = DBC_ItemData.GetData(Item_ID, true);
            if (data != null)
            {
                bool isShowItemIcon;
                RsUtil.SetTk2dSprite(this.m_ObjectHandler, data, this.m_ItemIconSprite, out isShowItemIcon);
            }
        }
    }

    /// <summary>
    /// Closes only when the window is showing, so calling it on a hidden window has no effect.
    /// </summary>
    public void CloseItemInfoWindow()
    {
        if (this.IsShowWindow)
        {
            base.CloseWindow();
        }
    }

    /// <summary>
    /// Buys the current goods after checking the price with PaymentPrice. A price type whose Value
    /// is 1 first asks for confirmation and sends the request from Res_ItemBuying. Any other type
    /// sends the buy request at once. If the check fails, a not-enough message box is shown
    /// instead.
    /// </summary>
    public void OnButton_ItemBuying()
    {
        if (CDItemInfo.Get.PriceTypeData != null)
        {
            if (CDItemInfo.Get.PriceTypeData.Value == 1)
            {
                if (RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice((Ref_PriceType)CDItemInfo.Get.PriceTypeData.Value, CDItemInfo.Get.PriceValue, true))
                {
                    RsString.MsgBox(Ref_MessageBox.Cash_Pay_Ask, new Action<RsUIMessageBox, Type_MessageBoxResult>(this.Res_ItemBuying), new object[] { CDItemInfo.Get.PriceValue, CDItemInfo.Get.PriceTypeData.Name });
                }
                else
                {
                    // When the shop is open, the shop window is asked to keep its current tab, so
                    // the not-enough flow returns to the same tab.
                    if (RsUtil.IsExistModeNow(new eRsUIMode[] { eRsUIMode.Shop_Main }))
                    {
                        RsUIMode.WindowShop.IsKeepTab = true;
                    }
                    RsUtil.ShowNotEnoughValueMsgBox((Ref_PriceType)CDItemInfo.Get.PriceTypeData.Value);
                }
            }
            else if (RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice((Ref_PriceType)CDItemInfo.Get.PriceTypeData.Value, CDItemInfo.Get.PriceValue, true))
            {
                RsTask.Get.Request(RsRequest._Item_Buying(CDItemInfo.Get.CurrentBuyPlaceType, CDItemInfo.Get.CurrentGoodsId, 0, 0, 0, 0), false, null, 100, 0);
            }
            else
            {
                RsUtil.ShowNotEnoughValueMsgBox((Ref_PriceType)CDItemInfo.Get.PriceTypeData.Value);
            }
        }
    }

    /// <summary>
    /// Opens the preview window for the item data currently held by the context, if there is any.
    /// </summary>
    public void OnButton_ShowPreviewWindow()
    {
        if (CDItemInfo.Get.CurrentItemData != null)
        {
            RsUIMode.WindowItemPreview.ShowPreviewWindow(CDItemInfo.Get.CurrentItemData);
        }
    }

    /// <summary>
    /// Callback for the confirmation box in OnButton_ItemBuying. It sends the same buy request with
    /// the goods id and place type read again from the context.
    /// </summary>
    private void Res_ItemBuying(RsUIMessageBox msgBox, Type_MessageBoxResult result)
    {
        if (result == Type_MessageBoxResult.Result_OK)
        {
            RsTask.Get.Request(RsRequest._Item_Buying(CDItemInfo.Get.CurrentBuyPlaceType, CDItemInfo.Get.CurrentGoodsId, 0, 0, 0, 0), false, null, 100, 0);
        }
    }

    /// <summary>
    /// Sell only works while the current field is MyHome or Room. When a sell callback was given,
    /// it receives the key of whichever selection is set, checked in the order stack, unique, field
    /// object, then post with key 0. The callback's bool result is ignored. Without a callback, the
    /// sell window opens with the item id and count; a field object always counts as 1, and an
    /// empty selection returns without doing anything.
    /// </summary>
    public void OnButton_ItemSell()
    {
        if ((ObjectManager.instance.CurFieldType == FieldType.MyHome) || (ObjectManager.instance.CurFieldType == FieldType.Room))
        {
            CDInventoryStackItem curStackItem = this.m_CurrentStackItem;
            CDInventoryUniqItem curUniqItem = this.m_CurrentUniqItem;
            CDFieldObject curFieldObj = this.m_CurrentFieldObject;
            if (this.onButtonSell != null)
            {
                _OnButtonSell onButtonSell = this.onButtonSell;
                if (curStackItem != null)
                {
                    onButtonSell(curStackItem.Item_ClientKey);
                }
                else if (curUniqItem != null)
                {
                    onButtonSell(curUniqItem.Item_UniqueKey);
                }
                else if (curFieldObj != null)
                {
                    onButtonSell(curFieldObj.FieldObject_ClientKey);
                }
                else if ((this.ItemState & eItemState.IsPost) == eItemState.IsPost)
                {
                    onButtonSell(0L);
                }
            }
            else
            {
                int itemId = 0;
                int itemCount = 1;
                if (curStackItem != null)
                {
                    itemId = curStackItem.Item_ID;
                    itemCount = curStackItem.Item_Count;
                }
                else if (curUniqItem != null)
                {
                    itemId = curUniqItem.Item_ID;
                    itemCount = curUniqItem.Item_Count;
                }
                else
                {
                    if (curFieldObj == null)
                    {
                        return;
                    }
                    itemId = curFieldObj.Item_ID;
                }
                RsUIMode.WindowItemSell.ShowItemSellWindow(itemId, itemCount);
            }
        }
    }

    /// <summary>
    /// Replaces the selection with a stack item and clears the unique item, so _Item_Sell sees
    /// exactly one of them set.
    /// </summary>
    public void SetCurrentStackItem(CDInventoryStackItem stackItem)
    {
        this.m_CurrentStackItem = stackItem;
        this.m_CurrentUniqItem = null;
    }

    /// <summary>
    /// Coroutine that sends a sell request for exactly one selected item. It ends silently when
    /// neither is set and reports an exception when both are set, and both checks run before the
    /// packet-wait lock is taken. Unique items are sold by unique key. Stack items are sold by item
    /// id with ItemSellCount, so selling 3 of item 10 adds the pair 10 to 3. The request shape
    /// depends on RsNetwork.Kind.
    /// </summary>
    public IEnumerator _Item_Sell(int ItemSellCount = 1)
    {
        if ((this.m_CurrentStackItem == null) && (this.m_CurrentUniqItem == null))
        {
            yield break;
        }
        if ((this.m_CurrentStackItem != null) && (this.m_CurrentUniqItem != null))
        {
            RsUtil.Fabric_Exception("Item_Sell : CurrentStackItem and CurrentUniqItem set at a time", "ItemInfo._Item_Sell", 2);
            yield break;
        }
        // The wait lock is released only after the yielded request finishes, after the response
        // handler has run.
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true, false);
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            SellItemReq request = new SellItemReq();
            if (this.m_CurrentUniqItem != null)
            {
                request.sellUniqItems = new List<long>();
                request.sellUniqItems.Add(this.m_CurrentUniqItem.Item_UniqueKey);
            }
            if (this.m_CurrentStackItem != null)
            {
                request.sellStackItems = new Dictionary<int, int>();
                request.sellStackItems.Add(this.m_CurrentStackItem.Item_ID, ItemSellCount);
            }
            yield return RsNetwork.Get.RequestValrinor<SellItemRes>(request, new RsValrinorEvent<SellItemRes, EventArgs>(this.Res_ItemSell_Valrinor), 0f, true, 0f, true, true);
        }
        else
        {
            Req_ItemSell request = new Req_ItemSell();
            if (this.m_CurrentUniqItem != null)
            {
                request.sellUniqItems.Add(this.m_CurrentUniqItem.Item_UniqueKey, this.m_CurrentUniqItem.Item_ID);
            }
            if (this.m_CurrentStackItem != null)
            {
                request.sellStackItems.Add(this.m_CurrentStackItem.Item_ID, ItemSellCount);
            }
            yield return RsNetwork.Get.Request<Res_ItemSell>(request, new RsCommandEvent<Res_ItemSell, EventArgs>(this.Res_ItemSell_Client), 0f);
        }
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false);
    }

    /// <summary>
    /// Response handler for the Valrinor sell request. Connection failures and timeouts return
    /// PassThrough without touching state, and other failures return NextExecute. On success it
    /// applies the new money, removes the sold items, refreshes the inventory, and decides whether
    /// the info popups stay open.
    /// </summary>
    public eCommonResponse Res_ItemSell_Valrinor(Ref_CmdResult cmdResult, SellItemRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (((cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED) || (cmdResult == Ref_CmdResult.SERVER_TIMEOUT)) || (cmdResult == Ref_CmdResult.CONNECT_ERROR))
        {
            return eCommonResponse.PassThrough;
        }
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }
        // The adjustment is taken before SetByDB overwrites the profile money. HUD display setup
        // is opened here and closed by SettingEnd at the end of the method.
        UserMoney adjustValue = RsGlobalUserMgr.Get.MyData.Profile.GetAdjustValue(res.money);
        CDHudDisplay.SettingBegin(adjustValue, true);
        RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.money);
        RsGlobalUserMgr.Get.MyData.Inventory.UpateRemoveStackItems(res.sellStackItems);
        RsGlobalUserMgr.Get.MyData.Inventory.UpateRemoveUniqueItems(res.sellUniqItems, RsGlobalUserMgr.Get.MyData.Char.EquipItems);
        RsUIMode.WindowInventory.UpdateSlotInfo(true);
        // Sold unique items and field objects no longer exist, so their popups close. A stack item
        // keeps its popup only if an entry with its client key still exists, and in that case the
        // displayed count is updated.
        bool isShowWindow = true;
        if ((this.m_CurrentUniqItem != null) || (this.m_CurrentFieldObject != null))
        {
            isShowWindow = false;
        }
        else if (this.m_CurrentStackItem != null)
        {
            if (RsGlobalUserMgr.Get.MyData.Inventory.GetStackItem(this.m_CurrentStackItem.Item_ClientKey) == null)
            {
                isShowWindow = false;
            }
            else
            {
                CDItemInfo.Get.UpdateItemSlotCount(this.m_CurrentStackItem.Item_Count);
            }
        }
        if (!isShowWindow)
        {
            if (RsUIGlobalWindowMgr.Get.IsShowWindow(eRsWindowType.invenroty_popup_info))
            {
                RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.invenroty_popup_info, false, null);
            }
            if (RsUIGlobalWindowMgr.Get.IsShowWindow(eRsWindowType.invenroty_popup_recipe))
            {
                RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.invenroty_popup_recipe, false, null);
            }
            if (RsUIGlobalWindowMgr.Get.IsShowWindow(eRsWindowType.Treasurebox))
            {
                RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.Treasurebox, false, null);
            }
        }
        // The sell window shows the result and is then closed. If the dress room is open, its list
        // is rebuilt so sold clothing disappears.
        RsUIMode.WindowItemSell.DisplayResultObj(adjustValue, res.money);
        RsUIWindow.CloseWindow(RsUIMode.WindowItemSell);
        if (RsUIMode.WindowDressRoom.isActiveAndEnabled)
        {
            RsUIMode.WindowDressRoom.UpdateDressItemList();
        }
        RsGlobalUserMgr.Get.MyData.LateUpdateInfo();
        CDHudDisplay.SettingEnd();
        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Response handler for the client-protocol sell request. It follows the same failure rules as
    /// the Valrinor handler. On success the HUD is told which currencies changed, using a strictly
    /// positive check for each: gold, free plus paid cash, and hearts. The amounts are then added
    /// to the profile and the sold items are removed.
    /// </summary>
    public eCommonResponse Res_ItemSell_Client(Ref_CmdResult cmdResult, Res_ItemSell res, EventArgs args)
    {
        if (((cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED) || (cmdResult == Ref_CmdResult.SERVER_TIMEOUT)) || (cmdResult == Ref_CmdResult.CONNECT_ERROR))
        {
            return eCommonResponse.PassThrough;
        }
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }
        CDHudDisplay.SettingBegin(false, res.addGold > 0L, (res.addFreeCash + res.addPayCash) > 0, res.addHeart > 0, true);
        RsGlobalUserMgr.Get.MyData.Profile.AddPrice(res.addGold, res.addFreeCash, res.addPayCash, res.addHeart);
        RsGlobalUserMgr.Get.MyData.Inventory.UpdateRemoveItems(res.sellStackItems, res.sellUniqItems, RsGlobalUserMgr.Get.MyData.Char.EquipItems);
        RsUIMode.WindowInventory.UpdateSlotInfo(true);
        bool isShowWindow = true;
        if ((this.m_CurrentUniqItem != null) || (this.m_CurrentFieldObject != null))
        {
            isShowWindow = false;
        }
        else if (this.m_CurrentStackItem != null)
        {
            if (RsGlobalUserMgr.Get.MyData.Inventory.GetStackItem(this.m_CurrentStackItem.Item_ClientKey) == null)
            {
                isShowWindow = false;
            }
            else
            {
                CDItemInfo.Get.UpdateItemSlotCount(this.m_CurrentStackItem.Item_Count);
            }
        }
        // This path hides only the info popup, and it always hides the sell popup after showing
        // the result.
        if (!isShowWindow)
        {
            RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.invenroty_popup_info, false, null);
        }
        RsUIMode.WindowItemSell.DisplayResultObj(res.addGold, res.addFreeCash, res.addPayCash, res.addHeart, RsGlobalUserMgr.Get.MyData.Profile.GetCurrentMoney());
        CDHudDisplay.SettingEnd();
        RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.invenroty_popup_sell, false, null);
        if (RsUIMode.WindowDressRoom.isActiveAndEnabled)
        {
            RsUIMode.WindowDressRoom.UpdateDressItemList();
        }
        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Use works only while ObjectManager's room edit mode flag is set. The selection is copied to
    /// locals first so that callbacks and branches keep it even after the window closes. A use
    /// callback closes the window and receives the selected key. Otherwise stack items dispatch on
    /// item type, placeable field objects enter edit mode, and unique clothing is equipped or
    /// unequipped in the dress room.
    /// </summary>
    public void OnButton_ItemUse()
    {
        if (ObjectManager.instance.UseRoomEditMode)
        {
            CDInventoryStackItem curStackItem = this.m_CurrentStackItem;
            CDInventoryUniqItem curUniqItem = this.m_CurrentUniqItem;
            CDFieldObject curFieldObj = this.m_CurrentFieldObject;
            if (this.onButtonUse != null)
            {
                _OnButtonUse onButtonUse = this.onButtonUse;
                RsUIWindow.CloseWindow(this);
                if (curStackItem != null)
                {
                    onButtonUse(curStackItem.Item_ClientKey);
                }
                else if (curUniqItem != null)
                {
                    onButtonUse(curUniqItem.Item_UniqueKey);
                }
                else if (curFieldObj != null)
                {
                    onButtonUse(curFieldObj.FieldObject_ClientKey);
                }
            }
            else if (curStackItem != null)
            {
                switch (curStackItem.ItemData.ItemType)
                {
                    // Placing an item inside a room requires RsUtil.IsPossiblePlaceInRoom. If that
                    // fails, a message box is shown and the window stays open.
                    case Ref_ItemType.PLACEITEM:
                        if (ObjectManager.instance.InRoom && !RsUtil.IsPossiblePlaceInRoom(curStackItem.ItemData))
                        {
                            RsString.MsgBox(Ref_MessageBox.BuyRoom_DontEditObjError, null, new object[0]);
                        }
                        else
                        {
                            RsUIWindow.CloseWindow(this);
                            ObjectManager.instance.SetEditMode(curStackItem, curFieldObj, true, true);
                        }
                        return;

                    // Use items are blocked inside a room. A NONE use type asks for confirmation
                    // and then sends the generic use request. Each other listed use type closes
                    // this window and opens its own screen. A use type not listed here returns
                    // without any effect.
                    case Ref_ItemType.USEITEM:
                        if (ObjectManager.instance.InRoom)
                        {
                            RsString.MsgBox(Ref_MessageBox.BuyRoom_UseItem_Failed, null, new object[0]);
                        }
                        else if (curStackItem.ItemData.UseAloneType == Type_ItemUseAloneType.NONE)
                        {
                            RsString.MsgBox(Ref_MessageBox.Item_Use_Ask, new Action<RsUIMessageBox, Type_MessageBoxResult>(this.Res_ItemUse), new object[0]);
                        }
                        else if (curStackItem.ItemData.UseAloneType == Type_ItemUseAloneType.COLORPOTION)
                        {
                            RsUIWindow.CloseWindow(this);
                            RsUIMode.WindowDyeMain.OpenDyeItemUI(curStackItem, null, false);
                        }
                        else if (curStackItem.ItemData.UseAloneType == Type_ItemUseAloneType.AMPLEPOTION)
                        {
                            RsUIWindow.CloseWindow(this);
                            RsGetItemMgr.OnClickQuickMove(eQuickMove.FarmAmpoule, curStackItem.ItemData);
                        }
                        else if (curStackItem.ItemData.UseAloneType == Type_ItemUseAloneType.TICKET)
                        {
                            RsUIWindow.CloseWindow(this);
                            RsLuckyBoxMgr.ShowLuckyBoxGroup = 1;
                            RsUIMode.Begin(eRsUIMode.LuckyBox_Main, RsUIMode.eOption.useWindowTask);
                        }
                        else if (curStackItem.ItemData.UseAloneType == Type_ItemUseAloneType.USETOME)
                        {
                            RsUIWindow.CloseWindow(this);
                            this.Res_PerfumeUse(curStackItem.ItemData);
                        }
                        else if (curStackItem.ItemData.UseAloneType == Type_ItemUseAloneType.PETFOOD)
                        {
                            if (RsPetManager.MyPetAICtrl != null)
                            {
                                RsUIWindow.CloseWindow(this);
                                CameraCtrl.instance.MoveTweenToTarget(RsPetManager.MyPetAICtrl.PetHandler.gameObject, 0.4f);
                                RsUIMode.WindowPetCare.FocusItemId = curStackItem.ItemData.ItemId;
                                RsUIMode.Begin(eRsUIMode.Pet_Care, RsUIMode.eOption.useWindowTask);
                            }
                            else
                            {
                                RsString.MsgBox(Ref_MessageBox.Pet_empty, null, new object[0]);
                            }
                        }
                        return;
                }
                // Every stack item type other than PLACEITEM and USEITEM goes through the generic
                // confirmed use request.
                RsString.MsgBox(Ref_MessageBox.Item_Use_Ask, new Action<RsUIMessageBox, Type_MessageBoxResult>(this.Res_ItemUse), new object[0]);
            }
            else if ((curFieldObj != null) && (curFieldObj.ItemData.ItemType == Ref_ItemType.PLACEITEM))
            {
                RsUIWindow.CloseWindow(this);
                ObjectManager.instance.SetEditMode(curStackItem, curFieldObj, true, true);
            }
            else if ((curUniqItem != null) && (curUniqItem.ItemData.ItemType == Ref_ItemType.CLOTHITEM))
            {
                RsUIWindow.CloseWindow(this);
                // IsEquip decides the direction. An equipped item is cleared, and an unequipped
                // one is equipped with RsDBChar.eEquip.Max passed as the slot argument.
                bool isUse = (curUniqItem.ItemState & eItemState.IsEquip) == eItemState.IsEquip;
                if (isUse)
                {
                    RsUIMode.WindowDressRoom.EquipItemClear(curUniqItem, true);
                }
                else
                {
                    RsUIMode.WindowDressRoom.ItemEquip(curUniqItem, RsDBChar.eEquip.Max, false);
                }
            }
        }
    }

    /// <summary>
    /// Message box callback. Only OK queues the _Item_Use coroutine.
    /// </summary>
    private void Res_ItemUse(RsUIMessageBox msgBox, Type_MessageBoxResult result)
    {
        if (result == Type_MessageBoxResult.Result_OK)
        {
            RsTask.Get.Request(this._Item_Use(), false, null, 100, 0);
        }
    }

    /// <summary>
    /// Sends the use request only when RsNetwork.Kind is Client; for any other kind the coroutine
    /// ends without doing anything. A unique item is sent as its key paired with its id, and a
    /// stack item as its id with quantity 1.
    /// </summary>
    private IEnumerator _Item_Use()
    {
        if (RsNetwork.Kind == eRsNetworkKind.Client)
        {
            RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true, false);
            REQ_ITEM_USE request = new REQ_ITEM_USE();
            if (this.m_CurrentUniqItem != null)
            {
                request.UseUniqItemDict.Add(this.m_CurrentUniqItem.Item_UniqueKey, this.m_CurrentUniqItem.Item_ID);
            }
            if (this.m_CurrentStackItem != null)
            {
                request.UseItemDict.Add(this.m_CurrentStackItem.Item_ID, 1);
            }
            yield return RsNetwork.Get.Request<RES_ITEM_USE>(request, new RsCommandEvent<RES_ITEM_USE, EventArgs>(this.Res_ItemUse), 0f);
            RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false);
        }
    }

    /// <summary>
    /// Use response. After the same failure checks as the sell handlers, it applies the used items
    /// and refreshes the inventory. The info popup closes for unique or field selections, and for
    /// stack items once the remaining count by item id reaches 0. Otherwise the shown count is
    /// updated.
    /// </summary>
    public eCommonResponse Res_ItemUse(Ref_CmdResult cmdResult, RES_ITEM_USE res, EventArgs args)
    {
        if (((cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED) || (cmdResult == Ref_CmdResult.SERVER_TIMEOUT)) || (cmdResult == Ref_CmdResult.CONNECT_ERROR))
        {
            return eCommonResponse.PassThrough;
        }
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }
        RsGlobalUserMgr.Get.MyData.Inventory.UpdateUseItems(res.UseItemDict, res.UseUniqItemDict, RsGlobalUserMgr.Get.MyData.Char.EquipItems);
        RsUIMode.WindowInventory.UpdateSlotInfo(false);
        if ((this.m_CurrentUniqItem != null) || (this.m_CurrentFieldObject != null))
        {
            RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.invenroty_popup_info, false, null);
        }
        else if (this.m_CurrentStackItem != null)
        {
            int inventCount = RsGlobalUserMgr.Get.MyData.Inventory.GetStackItemCount(this.m_CurrentStackItem.Item_ID);
            if (inventCount <= 0)
            {
                RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.invenroty_popup_info, false, null);
            }
            else
            {
                CDItemInfo.Get.UpdateItemSlotCount(this.m_CurrentStackItem.Item_Count);
            }
        }
        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Applies a perfume-type item. If a perfume of the same buff group is active, a confirmation
    /// offers to replace it. On OK the old slot is marked RemoveByClient and both ids are sent. If
    /// all slots are full, the change window opens. Otherwise the request carries 0 as the item to
    /// replace.
    /// </summary>
    private void Res_PerfumeUse(DBC_ItemData usedItemData)
    {
        if (usedItemData != null)
        {
            CDPerfumeSlot sameGroupPerfume = null;
            if (RsGlobalUserMgr.Get.MyData.Perfume.IsSameGroup(usedItemData.BuffItemGroupId, ref sameGroupPerfume))
            {
                RsString.MsgBox(Ref_MessageBox.UseItemChange_Confirm, delegate (RsUIMessageBox msgBox, Type_MessageBoxResult result) {
                    if (result == Type_MessageBoxResult.Result_OK)
                    {
                        sameGroupPerfume.CurrentStatus = CDPerfumeSlot.eStatus.RemoveByClient;
                        RsTask.Get.Request(RsRequest._UsePerfume(usedItemData.ItemId, sameGroupPerfume.ItemId), false, null, 100, 0);
                    }
                }, new object[] { sameGroupPerfume.ItemData.Name, usedItemData.Name });
            }
            else if (RsGlobalUserMgr.Get.MyData.Perfume.IsFullSlot())
            {
                RsUIMode.WindowPerfumeChange.SetInfo(usedItemData);
            }
            else
            {
                RsTask.Get.Request(RsRequest._UsePerfume(usedItemData.ItemId, 0), false, null, 100, 0);
            }
        }
    }

    /// <summary>
    /// Shows the color popup at m_ShowColorPopupTransform. For a unique item, its own skin colors
    /// take precedence over the item data defaults, and when both pairs are zero the popup still
    /// opens with 0 and 0. Non-unique items open the popup only when the item data has a non-zero
    /// color.
    /// </summary>
    public void OnButton_ItemColorPopup()
    {
        if (this.m_CurrentUniqItem != null)
        {
            if (this.m_ShowColorPopupTransform != null)
            {
                int skinAColor = 0;
                int skinBColor = 0;
                if ((this.m_CurrentUniqItem.SkinColorIdA != 0) || (this.m_CurrentUniqItem.SkinColorIdB != 0))
                {
                    skinAColor = this.m_CurrentUniqItem.SkinColorIdA;
                    skinBColor = this.m_CurrentUniqItem.SkinColorIdB;
                }
                else if ((CDItemInfo.Get.CurrentItemData.SkinColorAId != 0) || (CDItemInfo.Get.CurrentItemData.SkinColorBId != 0))
                {
                    skinAColor = CDItemInfo.Get.CurrentItemData.SkinColorAId;
                    skinBColor = CDItemInfo.Get.CurrentItemData.SkinColorBId;
                }
                RsUIMode.WindowColorInfo.SetPopupColorInfo(this.m_ShowColorPopupTransform.transform.position, skinAColor, skinBColor);
            }
        }
        else if (this.m_ShowColorPopupTransform != null)
        {
            if ((CDItemInfo.Get.CurrentItemData.SkinColorAId != 0) || (CDItemInfo.Get.CurrentItemData.SkinColorBId != 0))
            {
                RsUIMode.WindowColorInfo.SetPopupColorInfo(this.m_ShowColorPopupTransform.transform.position, CDItemInfo.Get.CurrentItemData.SkinColorAId, CDItemInfo.Get.CurrentItemData.SkinColorBId);
            }
        }
    }

    /// <summary>
    /// Puts the plate away with true as the second argument and closes the window without asking
    /// for confirmation.
    /// </summary>
    public void OnButton_FoodEmpty()
    {
        if (this.m_CurrentFieldObject != null)
        {
            CDFieldObject curFieldObj = this.m_CurrentFieldObject;
            RsRequest.Do_PutAwayPlate(curFieldObj, true);
            base.CloseWindow();
        }
    }

    /// <summary>
    /// Asks before clearing the plate. The message receives the price-type name and a count equal
    /// to eaters × FOOD_BALLOON_HEART_REWARD_COUNT; for example, 3 eaters with a constant of 2 show
    /// 6. On OK the plate is put away with false and the window closes.
    /// </summary>
    public void OnButton_FoodRemove()
    {
        if (this.m_CurrentFieldObject != null)
        {
            DBC_PriceType data = DBC_PriceType.GetData(2, true);
            if (data != null)
            {
                int friendCount = (this.m_CurrentFieldObject.EatingUserSlotList != null) ? (this.m_CurrentFieldObject.EatingUserSlotList.Count * RsServerConstants.Get.FOOD_BALLOON_HEART_REWARD_COUNT) : 0;
                RsString.MsgBox(Ref_MessageBox.Food_Clear_Ask, delegate (RsUIMessageBox msgBox, Type_MessageBoxResult result) {
                    if (result == Type_MessageBoxResult.Result_OK)
                    {
                        // The selection is read again when the box is answered, not when it
                        // opened.
                        CDFieldObject curFieldObj = this.m_CurrentFieldObject;
                        RsRequest.Do_PutAwayPlate(curFieldObj, false);
                        base.CloseWindow();
                    }
                }, new object[] { data.Name, friendCount });
            }
        }
    }

    /// <summary>
    /// Opens a game-feed post about the current plate, passing its item id and remaining count.
    /// </summary>
    public void OnButton_FoodFeed()
    {
        RsUIMode.WindowTimelineWrite.SetGameFeedWrite_Food(Ref_GameFeed.FOOD, this.m_CurrentFieldObject.Item_ID, this.m_CurrentFieldObject.RemainCount, false);
    }

    /// <summary>
    /// Asks before inviting the NPC. The request is sent, and the window closed, only on OK with a
    /// positive id and a field object still selected when the answer arrives.
    /// </summary>
    public void InviteNpcFood(int npcId)
    {
        RsString.MsgBox(Ref_MessageBox.InviteNpcFood_Invite_Confirm, delegate (RsUIMessageBox msgBox, Type_MessageBoxResult result) {
            if (((result == Type_MessageBoxResult.Result_OK) && (npcId > 0)) && (this.m_CurrentFieldObject != null))
            {
                RsTask.Get.Request(RsRequest._InviteNpcFood(npcId, this.m_CurrentFieldObject), false, null, 100, 0);
                base.CloseWindow();
            }
        }, new object[0]);
    }

    /// <summary>
    /// Called every update and from SetSubState. While a cooldown runs, the remaining-time text is
    /// rewritten each time, but the price label only when the price changes. For example, a reset
    /// price that goes from 0 to 50 writes "50" once.
    /// </summary>
    public void InviteReleaseCoolTime()
    {
        if (CDInviteNPC.Get.isRemainCoolTime)
        {
            this.m_InviteNPCReleaseTimeLabel.text = CDInviteNPC.Get.RemainTimeText;
            int RemainPrice = CDInviteNPC.Get.GetResetCoolTimePrice;
            if ((this.m_InviteResetPriceLabel != null) && (RemainPrice != this.m_InviteNpcResetPrice))
            {
                this.m_InviteNpcResetPrice = RemainPrice;
                this.m_InviteResetPriceLabel.text = this.m_InviteNpcResetPrice.ToString();
            }
        }
    }

    /// <summary>
    /// Buying out the invite cooldown checks the current reset price against cash through
    /// PaymentPrice. The confirmation message shows the cached m_InviteNpcResetPrice, the value
    /// last written to the label. On OK the cooldown purchase request is queued, and when the check
    /// fails the not-enough box is shown.
    /// </summary>
    public void OnButton_ResetReleaseCoolTime()
    {
        if (CDInviteNPC.Get.isRemainCoolTime)
        {
            DBC_PriceType data = DBC_PriceType.GetData(1, true);
            if (data != null)
            {
                if (RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(Ref_PriceType.CASH, CDInviteNPC.Get.GetResetCoolTimePrice, true))
                {
                    RsString.MsgBox(Ref_MessageBox.InviteNpcFood_Pass_Confirm, delegate (RsUIMessageBox msgBox, Type_MessageBoxResult result) {
                        if (result == Type_MessageBoxResult.Result_OK)
                        {
                            RsTask.Get.Request(RsRequest._BuyInviteNpcFoodCoolTime(), false, null, 100, 0);
                        }
                    }, new object[] { this.m_InviteNpcResetPrice, data.Name });
                }
                else
                {
                    RsUtil.ShowNotEnoughValueMsgBox(Ref_PriceType.CASH);
                }
            }
        }
    }

    /// <summary>
    /// Toggles the item's favorite flag based on whether its id string is already in the loaded
    /// favorite data. The _SetFavorite wait lock is taken here and released in OnResSetFavorite
    /// once either request calls back.
    /// </summary>
    public void OnButton_SetFavorite()
    {
        string StrItemID = CDItemInfo.Get.CurrentItemData.ItemId.ToString();
        bool IsFavorite = RsNetworkEtcData.Get.HasLoadedValue(eEtcDataType.FavoriteItem, StrItemID);
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._SetFavorite, true, false);
        if (IsFavorite)
        {
            RsNetworkEtcData.Get.RequestRemoveEtcData(eEtcDataType.FavoriteItem, StrItemID, new Action(this.OnResRemoveFavorite));
        }
        else
        {
            RsNetworkEtcData.Get.RequestSetEtcData(eEtcDataType.FavoriteItem, StrItemID, string.Empty, new Action(this.OnResAddFavorite));
        }
    }

    private void OnResAddFavorite()
    {
        this.OnResSetFavorite(Ref_MessageBox.Inventory_Favorite_On, true);
    }

    private void OnResRemoveFavorite()
    {
        this.OnResSetFavorite(Ref_MessageBox.Inventory_Favorite_Off, false);
    }

    /// <summary>
    /// Shared completion for adding and removing a favorite. It releases the lock, shows the
    /// message, sets the toggle to the new state, and refreshes the inventory slots if that window
    /// is open.
    /// </summary>
    private void OnResSetFavorite(Ref_MessageBox msg, bool IsFavorite)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._SetFavorite, false, false);
        RsString.MsgBox(msg, null, new object[0]);
        if (this.FavoriteToggle != null)
        {
            this.FavoriteToggle.SetActive(IsFavorite, false);
        }
        if (RsUIMode.WindowInventory.IsShowWindow)
        {
            RsUIMode.WindowInventory.UpdateSlotInfo(true);
        }
    }

    /// <summary>
    /// Opens the password keypad for the current plate. Nothing happens when no field object is
    /// selected.
    /// </summary>
    public void OnButton_SetPassword()
    {
        if (this.m_CurrentFieldObject != null)
        {
            RsUIMode.WindowFoodPasswordKeypad.ShowPasswordKeyPadInvenInfo(this.m_CurrentFieldObject);
        }
    }

    /// <summary>
    /// Opens the unlock window for the current plate, with false as its second argument.
    /// </summary>
    public void OnButton_ReleasePassword()
    {
        if (this.m_CurrentFieldObject != null)
        {
            RsUIMode.WindowFoodPasswordUnlock.ShowFoodPasswordUnlock(this.m_CurrentFieldObject, false);
        }
    }

    /// <summary>
    /// Dye preview is offered only for items whose use type is COLORPOTION.
    /// </summary>
    public void OnButton_DyePreview()
    {
        if ((CDItemInfo.Get.CurrentItemData != null) && (CDItemInfo.Get.CurrentItemData.UseAloneType == Type_ItemUseAloneType.COLORPOTION))
        {
            RsUIMode.WindowDyePreview.ShowDyePreview(CDItemInfo.Get.CurrentItemData);
        }
    }

    /// <summary>
    /// Receives the selected key: a stack client key, a unique key, a field object client key, or 0
    /// for a post item. The bool result is ignored in this class.
    /// </summary>
    public delegate bool _OnButtonSell(long itemClientKey);

    /// <summary>
    /// Receives the same kinds of keys as _OnButtonSell, without the post case. It is called after
    /// this window has closed, and its result is not used.
    /// </summary>
    public delegate bool _OnButtonUse(long itemClientKey);
}
