/*
 * Draws one achievement reward slot in a book window and forwards clicks to the achievement
 * window. ItemSlotData reads an achievement's state, reward and step settings once, when it is
 * constructed. On spawn the slot picks a sub-state, shows either a currency badge or an item icon
 * with a count, and shows the like count or the reward count depending on the book type. The
 * achievement id and the rewarded flag are saved on spawn for OnClickRewardItem.
 */
using UnityEngine;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex;



public class RsUILayoutBookNPCRewardSlot : RsUILayoutDrawItem
{
    /// <summary>
    /// NORMAL is not yet completed, COMPLETE can be claimed, and REWARDED has already been claimed.
    /// </summary>
    public enum AchievementState
    {
        NORMAL,
        COMPLETE,
        REWARDED
    }

    public class ItemSlotData : RsUILayoutItem.DrawData
    {
        public int BookType = 0;
        public Ref_RewardType RewType;
        public AchievementState State;
        public int itemId;
        public int itemCnt;
        public int amount;
        public bool isSecret = false;

        public bool BookUseValue = false;
        public int BookUseAmount = 0;

        public int achieveId;

        public UIRect m_Rect;

        /// <summary>
        /// IsEnableComplete is tested before RewardComplete, so an info that reports both ends up
        /// COMPLETE. A null info gives id 0, a secret slot and the NORMAL state.
        /// </summary>
        public ItemSlotData(CDAchievementInfo info, int bookType, UIRect rect)
        {
            achieveId = (info != null) ? info.m_AchievementId : 0;
            m_Rect = rect;
            this.BookType = bookType;
            if (info != null)
            {
                if (info.IsEnableComplete)
                {
                    State = AchievementState.COMPLETE;
                }
                else if (info.RewardComplete)
                {
                    State = AchievementState.REWARDED;
                }
                else
                {
                    State = AchievementState.NORMAL;
                }

                DBC_AchieveInfoTable achieveData = info.AchievementData;
                if (achieveData != null)
                {
                    isSecret = achieveData.IsSecret;
                    RewType = achieveData.RewType;
                    // GOLD, HEART and CASH fill amount, and ITEM fills itemId and itemCnt; any
                    // other reward type leaves these fields at zero.
                    switch (RewType)
                    {
                        case Ref_RewardType.GOLD:
                        case Ref_RewardType.HEART:
                        case Ref_RewardType.CASH:
                            amount = achieveData.RewStatusValue;
                            break;
                        case Ref_RewardType.ITEM:
                            itemId = achieveData.RewItemId;
                            itemCnt = achieveData.RewItemCnt;
                            break;
                    }

                    // BookUseValue and BookUseAmount are set only when the step type row is found;
                    // otherwise they keep false and 0.
                    var stepData = DBC_StepType.GetData((int)(achieveData.StepType));
                    if(stepData != null)
                    {
                        this.BookUseValue = stepData.BookUseValue;
                        this.BookUseAmount = achieveData.Value2;
                    }
                }
            }
            else
            {
                isSecret = true;
                State = AchievementState.NORMAL;
            }
        }

    }
    public RsUISubState SubState;
    public RsUIItemIcon Group_Item_Icon;
    public RsUIChildWidgetAlign Widget_Badge_Amount;
    public UILabel Label_Amount;

    public RsUIChildWidgetAlign Widget_Badge_Price;
    public UISprite Sprite_Price_icon;
    public UILabel Label_Price;

    public GameObject Widget_Like_Count;
    public UILabel Label_Like_value;

    public RsUIChildWidgetAlign Widget_Reward_Count;
    public UILabel Label_Reward_Count;

    /// <summary>
    /// Saved from the draw data on spawn so the click handler can use them.
    /// </summary>
    private int achieveId;
    private bool isRewarded; 

    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        // The exact type check rejects any other draw data type, including subclasses; this also
        // means itemData is non-null below.
        if ((owner.mDrawData != null) && (owner.mDrawData.GetType() == typeof(ItemSlotData)))
        {
            ItemSlotData itemData = owner.mDrawData as ItemSlotData;
            achieveId = itemData.achieveId;  
            bool isView = false;
            if (itemData != null)
            {
                // A NORMAL secret achievement shows the lock sub-state and hides its reward; every
                // other case shows the reward.
                switch (itemData.State)
                {
                    case AchievementState.NORMAL:
                        isRewarded = false;
                        if (itemData.isSecret != true)
                        {
                            isView = true;
                            SubState.SetState(global::eRsUISubState.Window_Show);
                        }
                        else
                        {
                            isView = false;
                            SubState.SetState(global::eRsUISubState.Book_Reward_Lock);
                        }
                        break;  
                    case AchievementState.COMPLETE:
                        isRewarded = false;
                        isView = true;
                        SubState.SetState(global::eRsUISubState.Book_Reward_Open);
                        break;
                    case AchievementState.REWARDED:
                        isRewarded = true;
                        isView = true;
                        SubState.SetState(global::eRsUISubState.Book_Reward_Complete);
                        break;
                }

                if (isView)
                {
                    Ref_RewardType rewType = itemData.RewType;
                    if (rewType == Ref_RewardType.GOLD ||
                        rewType == Ref_RewardType.HEART ||
                        rewType == Ref_RewardType.CASH)
                    {
                        // The "#,0" format inserts group separators using the current culture, so
                        // 12345 becomes "12,345" under an English culture.
                        Label_Price.text = string.Format("{0:#,0}", itemData.amount);
                        RsUtil.SetActive(Widget_Badge_Price, true);
                        RsUtil.SetActive(Widget_Badge_Amount, false);

                        RsUtil.SetRewardIcon(Group_Item_Icon.Icon, rewType);
                        RsUtil.SetRewardIcon(Sprite_Price_icon, rewType, true);

                        this.Widget_Badge_Price.ReAlign();
                    }
                    else if (rewType == Ref_RewardType.ITEM)
                    {
                        RsUtil.SetActive(Widget_Badge_Price, false);
                        DBC_ItemData item_data = DBC_ItemData.GetData(itemData.itemId);
                        if (item_data != null)
                        {
                            Group_Item_Icon.SetItem(item_data.ItemId, itemData.m_Rect);
                            // The count badge appears only for counts above one: a count of 1
                            // hides the badge, and a count of 1500 shows "1,500".
                            if (itemData.itemCnt > 1)
                            {
                                RsUtil.SetActive(Widget_Badge_Amount, true);
                                Label_Amount.gameObject.SetActive(true);
                                Label_Amount.text = string.Format("{0:#,0}", itemData.itemCnt);
                            }
                            else
                            {
                                RsUtil.SetActive(Widget_Badge_Amount, false);
                                Label_Amount.gameObject.SetActive(false);
                            }

                        }
                        // Realigns the badge even when the item data row was not found.
                        this.Widget_Badge_Amount.ReAlign();
                    }

                }
                else
                {
                    // Hidden rewards show neither badge nor count.
                    RsUtil.SetActive(Widget_Badge_Price, false);
                    RsUtil.SetActive(Widget_Badge_Amount, false);
                    Label_Amount.gameObject.SetActive(false);
                }

                // BOOK books show the like count and RANK books show the reward count, each only
                // when the step type uses a value; for other book types neither widget is changed.
                if (itemData.BookType == (int)UIWindowBook.eBOOK_TYPE.BOOK)
                {
                    RsUtil.SetActive(Widget_Reward_Count, false);
                    if (itemData.BookUseValue == true)
                    {
                        RsUtil.SetActive(Widget_Like_Count, true);
                        Label_Like_value.text = string.Format("{0}", itemData.BookUseAmount);
                    }
                    else
                    {
                        RsUtil.SetActive(Widget_Like_Count, false);
                    }
                }
                else if (itemData.BookType == (int)UIWindowBook.eBOOK_TYPE.RANK)
                {
                    RsUtil.SetActive(Widget_Like_Count, false);
                    if (itemData.BookUseValue == true)
                    {
                        RsUtil.SetActive(Widget_Reward_Count, true);
                        Label_Reward_Count.text = string.Format("{0}", itemData.BookUseAmount);
                        this.Widget_Reward_Count.ReAlign();
                    }
                    else
                    {
                        RsUtil.SetActive(Widget_Reward_Count, false);
                    }
                }
            }
        }

        return eRsLayoutSpawnResult.None;
    }

    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();
    }

    /// <summary>
    /// Passes the achievement id and the rewarded flag saved at spawn to the achievement window's
    /// shortcut.
    /// </summary>
    public void OnClickRewardItem()
    {
        RsUIMode.WindowAchievementMain.SetAchieveShortCut(achieveId, isRewarded);
    }
}
