/*
 * Fills one achievement list slot from the draw data attached to it. On spawn, it looks up the
 * achievement's table row and picks a sub-state: complete, normal, hidden or limited. That
 * sub-state decides which labels, medal icons, reward widgets and progress texts get set. Limited
 * achievements get a remaining-seconds countdown that turns alarm-colored in the last hour and is
 * then refreshed by a coroutine. The reward button asks the achievement window to claim the
 * reward. Indicators are spawned on and removed from Slot_Body through the indicator manager.
 */
using System.Collections;

using UnityEngine;

using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;

public class RsUILayoutAchieveMainSlot : RsUILayoutDrawItem
{
    public class ItemSlotData : RsUILayoutItem.DrawData
    {
        /// <summary>
        /// Stores the given info in place of the default instance created by the field initializer.
        /// </summary>
        public ItemSlotData(CDAchievementInfo dbcAchieveSetInfo)
        {
            m_AchieveSetInfo = dbcAchieveSetInfo;
        }

        /// <summary>
        /// Keeps the field-initialized instance and hands it to RsNetFunction.CopyTo together with
        /// the database record.
        /// </summary>
        public ItemSlotData(RsDBAchievementInfo dbcAchieveSetInfo)
        {
            RsNetFunction.CopyTo(m_AchieveSetInfo, dbcAchieveSetInfo);
        }

        /// <summary>
        /// Starts at 0. UpdateIndicator treats any value other than eRsIndicatorOption.None as a
        /// request to show an indicator.
        /// </summary>
        private eRsIndicatorOption m_IndicatorOption = 0;
        public eRsIndicatorOption IndicatorOption
        {
            get { return m_IndicatorOption; }
            set { m_IndicatorOption = value; }
        }

        private CDAchievementInfo m_AchieveSetInfo = new CDAchievementInfo();
        public CDAchievementInfo AchieveSetInfo { get { return m_AchieveSetInfo; } }
    }

    public RsUILayoutAchieveMainSlot() { }

    /// <summary>
    /// Anchor widget for the indicator: both SpawnIndicator and DespawnIndicator key on it.
    /// </summary>
    public UISprite Slot_Body;

    public UISprite Icon_Medal;
    public UILabel Label_Title;
    public UILabel Label_Info;
    public UISprite Icon_RewardType;
    public UISprite Icon_RewardItem;
    public UISprite Sprite_BG_Price;
    public UILabel Label_PriceValue;
    public UILabel Label_BadgeAmount;
    public UIProgressBar Progress_Status;
    public UILabel Label_Status_Value;
    public UILabel Label_TimeInfo;

    public UILabel Label_Title_Limit;
    public UILabel Label_Info_Limit;


    public UISprite Icon_Medal_Complete;
    public UILabel Label_Title_Complete;
    public UILabel Label_Info_Complete;

    public RsUIButton Btn_GetReward;

    public UILabel Label_Hidden_Title;
    public UILabel Label_Hidden_Reward;


    public GameObject Widget_reward_info;
    public GameObject Sprite_gauge_fg;

    /// <summary>
    /// The alarm color is used while 0 to 3600 seconds remain. The normal color is used otherwise
    /// and again once the countdown expires.
    /// </summary>
    public Color ColorTimeNormal;
    public Color ColorTimeAlarm;

    /// <summary>
    /// Copied from the draw data on spawn and sent by OnClickGetReward. It keeps its last value if
    /// a later spawn carries no info.
    /// </summary>
    private int mAchieveId;
    EventDelegate OnClickDelegate;
    RsUISubState SubState;

    protected override void Awake()
    {
        base.Awake();
        // Cached once here. SetAchieveMainSlot calls SetState on it without a null check, so the
        // component must sit on the same GameObject.
        SubState = gameObject.GetComponent<RsUISubState>();
    }

    /// <summary>
    /// Refreshes the indicator first. Then, only when the draw data's runtime type is exactly
    /// ItemSlotData (a subclass fails the GetType test), it fills the slot and returns UpdateRect;
    /// in every other case it returns None.
    /// </summary>
    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        UpdateIndicator();

        OnClickDelegate = new EventDelegate(OnClickGetReward);

        if (owner.mDrawData != null && owner.mDrawData.GetType() == typeof(ItemSlotData))
        {
            ItemSlotData slotData = owner.mDrawData as ItemSlotData;
            if (slotData.AchieveSetInfo != null)
            {
                mAchieveId = slotData.AchieveSetInfo.m_AchievementId;
                SetAchieveMainSlot(slotData.AchieveSetInfo);
            }
            // Runs even when AchieveSetInfo is null and nothing was filled.
            EventExecuteUpdateInfo();

            return eRsLayoutSpawnResult.UpdateRect;
        }

        return eRsLayoutSpawnResult.None;
    }

    /// <summary>
    /// Tracks whether this slot last asked for an indicator. UpdateIndicator sets it, and despawn
    /// clears it.
    /// </summary>
    public bool isShowIndicator = false;
    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();
        // The indicator is removed here only when the owner still holds ItemSlotData.
        if (this.OwnerItem != null)
        {
            ItemSlotData itemSlotData = this.OwnerItem.GetDrawData<ItemSlotData>();
            if (itemSlotData != null)
            {
                isShowIndicator = false;
                DespawnIndicator();
            }
        }
    }

    /// <summary>
    /// The sub-state comes from flags checked in order. A completed but unclaimed achievement wins
    /// first. Otherwise, secret gives Hidden both with and without a time limit, and a non-secret
    /// one gives Limited or Normal. Example: IsEnableComplete true, RewardComplete false and
    /// IsSecret true still shows Complete, with the full name and icon.
    /// </summary>
    public void SetAchieveMainSlot(CDAchievementInfo info)
    {
        DBC_AchieveInfoTable achieveInfo = DBC_AchieveInfoTable.GetData(info.m_AchievementId, true);
        // Returns without touching any widget, so a recycled slot keeps whatever it showed before.
        if (achieveInfo == null) { return; }

        if (info.IsEnableComplete && !info.RewardComplete)
        {
            SubState.SetState(eRsUISubState.Achievement_Complete);
            SetComplete(achieveInfo);

            // The Contains check keeps repeated fills from adding the delegate twice, which would
            // run OnClickGetReward twice per click.
            if (!Btn_GetReward.onClick.Contains(OnClickDelegate))
                Btn_GetReward.onClick.Add(OnClickDelegate);
        }
        else
        {
            bool isShowStatus = true;

            if (!info.IsUseTimeLimit)
            {
                // Set to Normal first; the secret branch below replaces it with Hidden. The time
                // label is cleared only on this path.
                SubState.SetState(eRsUISubState.Achievement_Normal);
                Label_TimeInfo.text = string.Empty;

                if (!achieveInfo.IsSecret)
                {
                    SetNormal(achieveInfo);
                    isShowStatus = true;
                }
                else
                {
                    SubState.SetState(eRsUISubState.Achievement_Hidden);
                    SetSecret();
                    isShowStatus = false;
                }
            }
            else
            {
                if (achieveInfo.IsSecret)
                {
                    SubState.SetState(eRsUISubState.Achievement_Hidden);
                    SetSecret();
                    isShowStatus = false;
                }
                else
                {
                    SubState.SetState(eRsUISubState.Achievement_Limited);

                    // Valrinor takes the end time from the server as a Unix stamp and compares it
                    // with server UTC; other networks parse the table string against the local
                    // clock.
                    if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
                    {
                        SetTimeLimit_Valrinor(achieveInfo, info);
                    }
                    else
                    {
                        SetTimeLimit(achieveInfo);
                    }

                    isShowStatus = true;
                }
            }

            // Hidden achievements show an empty bar and "?". With comma grouping, 12345 of 50000
            // reads "12,345 / 50,000". The Complete branch sets neither the bar nor the label.
            if (isShowStatus)
            {
                Progress_Status.value = info.GetProgressValue();
                Label_Status_Value.text = string.Format("{0:#,0} / {1:#,0}", info.ProgressValue, info.CompleteValue);
            }
            else
            {
                Progress_Status.value = 0.0f;
                Label_Status_Value.text = string.Format("{0}", "?");
            }
        }
    }



    /// <summary>
    /// Swaps only the medal icon and status text; the titles and reward widgets are left unchanged.
    /// </summary>
    private void SetSecret()
    {
        Icon_Medal.spriteName = "icon_medal_hidden";
        Label_Status_Value.text = "?";
    }

    private void SetNormal(DBC_AchieveInfoTable info)
    {
        Icon_Medal.spriteName = info.IconId;
        Label_Title.text = info.AchieveName;
        Label_Info.text = info.AchieveDescription;
        SetReward(info);
    }

    private void SetComplete(DBC_AchieveInfoTable info)
    {
        Icon_Medal_Complete.spriteName = info.IconId;
        Label_Title_Complete.text = info.AchieveName;
        Label_Info_Complete.text = info.AchieveDescription;
        SetReward(info);
    }

    /// <summary>
    /// Parses LimitTimeEnd with Convert.ToDateTime under the current culture, subtracts the local
    /// DateTime.Now, and truncates to whole seconds. Example: an end 30 minutes away gives 1800,
    /// which is inside 0 to 3600, so the label turns alarm-colored and a countdown starts. 7200
    /// stays normal with no countdown, and -5 shows the expired text.
    /// </summary>
    private void SetTimeLimit(DBC_AchieveInfoTable info)
    {
        Label_Title_Limit.text = info.AchieveName;
        Label_Info_Limit.text = info.AchieveDescription;

        System.DateTime endTime = System.Convert.ToDateTime(info.LimitTimeEnd);
        System.TimeSpan ts = (endTime - System.DateTime.Now);
        int timeRemain = (int)(ts.TotalSeconds);

        Label_TimeInfo.text = RsUtil.GetLabelTime(timeRemain);

        if (0 <= timeRemain && timeRemain <= 3600)
        {
            Label_TimeInfo.color = ColorTimeAlarm;
            // The coroutine measures against server UTC, so the local end time is converted to UTC
            // first.
            StartCoroutine(UpdateExpireTime(endTime.ToUniversalTime()));
        }
        else
        {
            Label_TimeInfo.color = ColorTimeNormal;

            if (0 > timeRemain)
                Label_TimeInfo.text = RsString.Get(Ref_GameString.Time_Expired);
        }

        SetReward(info);
    }

    private void SetTimeLimit_Valrinor(DBC_AchieveInfoTable info, CDAchievementInfo cdInfo)
    {
        Label_Title_Limit.text = info.AchieveName;
        Label_Info_Limit.text = info.AchieveDescription;

        System.DateTime endTime = RsUtil.UnixTimeStampToDateTime(cdInfo.mEndLimitTime);
        System.TimeSpan ts = endTime - RsNetwork.CalculateServerUtcNow;
        int timeRemain = (int)(ts.TotalSeconds);

        Label_TimeInfo.text = RsUtil.GetLabelTime(timeRemain);

        if (0 <= timeRemain && timeRemain <= 3600)
        {
            Label_TimeInfo.color = ColorTimeAlarm;
            // Passed as is, since it was already compared with server UTC above.
            StartCoroutine(UpdateExpireTime(endTime));
        }
        else
        {
            Label_TimeInfo.color = ColorTimeNormal;

            if (0 > timeRemain)
                Label_TimeInfo.text = RsString.Get(Ref_GameString.Time_Expired);
        }

        SetReward(info);
    }

    /// <summary>
    /// For gold, heart and cash, it shows the price amount with its background, sets both icons
    /// from the reward type and hides the badge. For ITEM, it hides the price background and loads
    /// the item's icon. Any other reward type leaves the icons and badge unchanged.
    /// </summary>
    private void SetReward(DBC_AchieveInfoTable info)
    {
        Label_PriceValue.text = string.Format("{0:#,0}", info.RewStatusValue);
        Sprite_BG_Price.gameObject.SetActive(true);

        switch (info.RewType)
        {
            case Ref_RewardType.GOLD:
            case Ref_RewardType.HEART:
            case Ref_RewardType.CASH:
                Label_BadgeAmount.gameObject.SetActive(false);
                RsUtil.SetRewardIcon(Icon_RewardItem, info.RewType, false);
                RsUtil.SetRewardIcon(Icon_RewardType, info.RewType);
                break;

            case Ref_RewardType.ITEM:
                Sprite_BG_Price.gameObject.SetActive(false);
                DBC_ItemData dbItemData = DBC_ItemData.GetData(info.RewItemId, true);
                if (dbItemData != null)
                {
                    RsUIAtlasManager.Get.SetSpriteInfo(Icon_RewardItem, dbItemData.AtlasType, dbItemData.IconId);

                    // A count of 3 shows the badge "3"; a count of 1 or less hides it.
                    if (info.RewItemCnt > 1)
                    {
                        Label_BadgeAmount.gameObject.SetActive(true);
                        Label_BadgeAmount.text = info.RewItemCnt + "";
                    }
                    else
                    {
                        Label_BadgeAmount.gameObject.SetActive(false);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Polls every 0.1 s until the remaining whole seconds reach 0. On the pass that reaches 0 or
    /// below, it switches to the normal color and the expired text, and the loop ends. When the
    /// label's width changes, it calls EventExecuteUpdateInfo, because the time text can change
    /// length as it counts down.
    /// </summary>
    IEnumerator UpdateExpireTime(System.DateTime EndData)
    {
        int intRtn = 1;

        float sizeX = Label_TimeInfo.localSize.x;

        while (intRtn > 0)
        {
            System.TimeSpan ts = EndData - RsNetwork.CalculateServerUtcNow;
            intRtn = (int)(ts.TotalSeconds);

            if (intRtn > 0)
            {
                Label_TimeInfo.text = RsUtil.GetLabelTime(intRtn);
                if (sizeX != Label_TimeInfo.localSize.x)
                {
                    sizeX = Label_TimeInfo.localSize.x;
                    EventExecuteUpdateInfo();
                }
            }
            else
            {
                Label_TimeInfo.color = ColorTimeNormal;
                Label_TimeInfo.text = RsString.Get(Ref_GameString.Time_Expired);
            }

            yield return new WaitForSeconds(0.1f);
        }

        yield return null;
    }

    /// <summary>
    /// Asks the achievement window to complete mAchieveId unless the slot's data already marks the
    /// reward complete. It assumes the draw data is an ItemSlotData.
    /// </summary>
    public void OnClickGetReward()
    {
        ItemSlotData slotData = OwnerDrawData as ItemSlotData;
        if (!slotData.AchieveSetInfo.RewardComplete)
            RsUIMode.WindowAchievementMain.SetAchieveComplete(mAchieveId);
    }

    /// <summary>
    /// Shows the indicator when the owner holds ItemSlotData with an option other than None,
    /// passing the optional extra options through. Every other case despawns it and clears
    /// isShowIndicator.
    /// </summary>
    public void UpdateIndicator(TIndicatorOption IndiOption = null)
    {
        if (OwnerItem != null)
        {
            ItemSlotData itemSlotData = OwnerItem.GetDrawData<ItemSlotData>();
            if (itemSlotData != null && itemSlotData.IndicatorOption != eRsIndicatorOption.None)
            {
                SpawnIndicator(itemSlotData.IndicatorOption, IndiOption);
                isShowIndicator = true;
            }
            else
            {
                isShowIndicator = false;
                DespawnIndicator();
            }
        }
        else
        {
            isShowIndicator = false;
            DespawnIndicator();
        }
    }

    /// <summary>
    /// Does nothing when no indicator manager exists. A null IndiOption selects the overload
    /// without extra options.
    /// </summary>
    public void SpawnIndicator(eRsIndicatorOption option, TIndicatorOption IndiOption = null)
    {
        if (RsUIPanelIndicatorMgr.Get != null)
        {
            if (IndiOption == null)
            {
                RsUIPanelIndicatorMgr.Get.SpawnIndicator(Slot_Body, option);
            }
            else
            {
                RsUIPanelIndicatorMgr.Get.SpawnIndicator(Slot_Body, option, IndiOption);
            }
        }
    }

    public void DespawnIndicator()
    {
        if (RsUIPanelIndicatorMgr.Get != null)
            RsUIPanelIndicatorMgr.Get.DeSpawnIndicator(Slot_Body);
    }

}
