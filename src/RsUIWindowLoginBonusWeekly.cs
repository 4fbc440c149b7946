/*
 * Shows the weekly login bonus window: a row of per-day reward slots, the player and an NPC model,
 * and an optional result popup. ShowLoginBonus raises the user's isShowLoginBonusWindow flag,
 * which OnHideAfter clears again. OnShowBefore marks each slot complete or normal against dayNum,
 * fills it through SetLoginBonusInfo, spawns both models and disables the close button. Once the
 * show action ends, a coroutine switches today's slot to its receive state after a delay. After a
 * second delay it re-enables closing and can open the result popup, which receives
 * PlayHappyAnimation as its callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZenteDex.GameData;
using ZenteDex.GameContext;

public class RsUIWindowLoginBonusWeekly : RsUIWindow
{
    /// <summary>
    /// Inspector-assigned widgets for one day's slot; element i is filled from entry i of the login
    /// bonus reward list, so the array needs at least as many elements as that list.
    /// </summary>
    [System.Serializable]
    public class DailyReward
    {
        public RsObjectHandler m_ObjectHandler;
        public UISprite m_RewardIcon;
        public UISprite m_RewardIconColorA;
        public UISprite m_RewardIconColorB;
        public UISprite m_RewardNpcIcon;
        public UISprite m_RewardPriceIcon;
        public UILabel m_RewardPriceLabel;
        public UILabel m_RewardAmountLabel;
        public RsUISubState m_SubState;
        public GameObject m_IconGameObject;
        public GameObject m_NpcIconGameObject;
    }

    public RsObjectHandler m_ObjectHandlerPlayer; //오브젝트
    public RsObjectHandler m_ObjectHandlerNpc; //오브젝트

    public float m_SubstateSettingTime = 1.0f; //supstate 바꿔주는 텀
    public float m_EffectWaitTime = 1.5f;

    public UIButton m_CloseButton;// 닫기 버튼

    public DailyReward[] m_DailyRewardList;

    /// <summary>
    /// Taken from LoginBonus.curResult in OnShowBefore; if it is null, the result popup is skipped.
    /// </summary>
    CDLoginBonusRewardResult m_curReward;
    /// <summary>
    /// Assigned only when some reward list index equals dayNum, and never cleared here.
    /// </summary>
    CDLoginBonusRewardInfo m_curInfo;

    /// <summary>
    /// Set by ShowLoginBonus; when false, the coroutine re-enables closing but opens no result
    /// popup.
    /// </summary>
    bool m_bShowResult;

    public void ShowLoginBonus(bool bShowResult = true)
    {
        // Raised before ShowWindow so the flag is already set while the show callbacks run.
        RsGlobalUserMgr.Get.MyData.LoginBonus.isShowLoginBonusWindow = true;
        m_bShowResult = bShowResult;

        ShowWindow();
    }
    protected override void OnShowBefore()
    {
        base.OnShowBefore();

        m_curReward = RsGlobalUserMgr.Get.MyData.LoginBonus.curResult;

        List<CDLoginBonusRewardInfo> dataList = RsGlobalUserMgr.Get.MyData.LoginBonus.rewardList;
        for (int i = 0; i < dataList.Count; ++i)
        {
            // Days before dayNum are already claimed; e.g. with dayNum 3, slots 0 to 2 are
            // Complete and slots 3 onward are Normal, and slot 3 is the one the coroutine later
            // moves to Receive.
            if (i < RsGlobalUserMgr.Get.MyData.LoginBonus.dayNum)
            {
                m_DailyRewardList[i].m_SubState.SetState(eRsUISubState.LoginBonus_Complete, false);
            }
            else
            {
                m_DailyRewardList[i].m_SubState.SetState(eRsUISubState.LoginBonus_Normal, false);
            }

            // The entry at index dayNum is today's reward; its sender NPC is shown beside the
            // player.
            if (i == RsGlobalUserMgr.Get.MyData.LoginBonus.dayNum)
            {
                m_curInfo = dataList[i];
            }
            SetLoginBonusInfo(m_DailyRewardList[i], dataList[i], i);
        }
     
         if (null != m_ObjectHandlerPlayer)
        {
            m_ObjectHandlerPlayer.SettingStartAnimInfo(Ref_AnimationLists.stand01, string.Empty, RsSkelAnimControl.ePlayType.Normal, false, Ref_AnimationLists.Max);
            m_ObjectHandlerPlayer.SpawnObject();
        }

        if (null != m_ObjectHandlerNpc)
        {
            // With no entry at dayNum, the NPC handler keeps whatever DisplayNpcID it already had.
            if (m_curInfo != null )
                m_ObjectHandlerNpc.DisplayNpcID = m_curInfo.senderNpcID;

            m_ObjectHandlerNpc.SettingStartAnimInfo(Ref_AnimationLists.stand01, string.Empty, RsSkelAnimControl.ePlayType.Normal, false, Ref_AnimationLists.Max);
            m_ObjectHandlerNpc.SpawnObject();
        }

        // Closing is blocked until _ShowEffectWaiting has run both delays, so the receive effect
        // can't be cut short.
        RsUtil.SetEnable(m_CloseButton, false);
    }

    protected override void OnShowActionFinish()
    {
        base.OnShowActionFinish();

        // Starting here counts both delays from the moment the window has finished appearing
        // rather than from when it began showing.
        StartCoroutine(_ShowEffectWaiting());
    }

    protected override void OnHideAfter()
    {
        // Despawns the field objects SetLoginBonusInfo may have spawned into slots, along with the
        // two character models.
        if (null != m_DailyRewardList)
        {
            for (int i = 0; i < m_DailyRewardList.Length; i++)
            {
                if (null != m_DailyRewardList[i].m_ObjectHandler)
                {
                    m_DailyRewardList[i].m_ObjectHandler.DespawnObject(false);
                }
            }
        }

        if (null != m_ObjectHandlerPlayer)
        {
            m_ObjectHandlerPlayer.DespawnObject(false);
        }

        if (null != m_ObjectHandlerNpc)
        {
            m_ObjectHandlerNpc.DespawnObject(false);
        }

        RsGlobalUserMgr.Get.MyData.LoginBonus.isShowLoginBonusWindow = false;
    }

    /// <summary>
    /// Resets the slot, then shows exactly one kind of visual. That is an icon for random rewards,
    /// a field object or layered sprite for items, an NPC icon for affection rewards, or the reward
    /// type's large icon otherwise. Last comes the count label, and for currency types a price
    /// icon.
    /// </summary>
    void SetLoginBonusInfo(DailyReward reward, CDLoginBonusRewardInfo info, int dayNum)
    {
        if (reward == null)
        {
            return;
        }
        // Despawning first keeps a slot that is filled again from showing the previous day's
        // object next to the new visual.
        reward.m_ObjectHandler.DespawnObject(false);
        RsUtil.SetActive(reward.m_RewardAmountLabel, false);
        RsUtil.SetActive(reward.m_RewardPriceLabel, false);
        RsUtil.SetActive(reward.m_IconGameObject, false);
        RsUtil.SetActive(reward.m_NpcIconGameObject, false);

        if (info == null)
        {
            return;
        }

        // Random rewards reveal only a fixed icon, so no count label is shown for them.
        if(info.isRandom == true )
        {
            RsUtil.SetActive(reward.m_IconGameObject, true);
            SetSprite(reward.m_RewardIcon, Type_AtlasType.ICONATLAS, info.iconID);
            return;
        }

        int amount = 0;

        if (info.rewardType == Ref_RewardType.ITEM)
        {
            // amount is set before the null check, but the early return leaves both labels hidden
            // when the item is missing.
            DBC_ItemData item = DBC_ItemData.GetData(info.itemID, true);
            amount = info.itemAmount;

            if (item == null)
            {
                return;
            }

            // Placeable items of the cash-money or produce place type are shown as a small 3D
            // object in the slot. Every other item is drawn as a base sprite plus two tinted color
            // layers.
            if (item.ItemType == Ref_ItemType.PLACEITEM &&
                (item.PlaceType == Type_ItemPlaceType.MONEYTYPE_CASH ||
                item.PlaceType == Type_ItemPlaceType.PRODUCETYPE))
            {
                reward.m_ObjectHandler.SpawnFieldObjectInUI(item.ItemId, 0, eNGUIRectKind.Small);
            }
            else
            {
                RsUtil.SetActive(reward.m_IconGameObject, true);
                SetSprite(reward.m_RewardIcon, item.AtlasType, item.IconId);
                SetSprite(reward.m_RewardIconColorA, item.AtlasType, item.IconId_ColorA);
                SetSprite(reward.m_RewardIconColorB, item.AtlasType, item.IconId_ColorB);
                // Each color layer is tinted with the item's skin color A or B.
                RsUtil.SetWidgetColor(reward.m_RewardIconColorA, RsUtil.GetColorById(item.SkinColorAId));
                RsUtil.SetWidgetColor(reward.m_RewardIconColorB, RsUtil.GetColorById(item.SkinColorBId));
            }
        }
        else if(info.rewardType == Ref_RewardType.GOODFEELING)
        {
            amount = info.itemAmount;
            DBC_NpcData data = DBC_NpcData.GetData(info.targetNpcID);
            if(data != null)
            {
                RsUtil.SetActive( reward.m_NpcIconGameObject, true );
                RsUIAtlasManager.Get.SetSpriteInfo(reward.m_RewardNpcIcon, Type_AtlasType.ICONATLAS, data.NpcIcon);
            }

        }
        else
        {
            amount = info.itemAmount;
            // Tint layers are item-only, so they are hidden for reward-type icons.
            RsUtil.SetActive(reward.m_RewardIconColorA, false);
            RsUtil.SetActive(reward.m_RewardIconColorB, false);
            DBC_RewardType data = DBC_RewardType.GetData((int)info.rewardType);
            if (data != null)
            {
                RsUtil.SetActive(reward.m_IconGameObject, true);
                RsUIAtlasManager.Get.SetSpriteInfo(reward.m_RewardIcon, Type_AtlasType.UIATLAS, data.LargeIcon);
            }
        }

        // Heart, gold and cash rewards use the price label with a small currency icon. All other
        // types use the plain amount label.
        if(info.rewardType == Ref_RewardType.HEART ||
            info.rewardType == Ref_RewardType.GOLD ||
            info.rewardType == Ref_RewardType.CASH)
        {
            RsUtil.SetActive(reward.m_RewardPriceIcon, true);

            DBC_RewardType rewardTypeData = DBC_RewardType.GetData((int)info.rewardType);
            if (rewardTypeData != null)
            {
                RsUIAtlasManager.Get.SetSpriteInfo(reward.m_RewardPriceIcon, Type_AtlasType.UIATLAS, rewardTypeData.SmallIcon);
            }

            // A count of 1 shows no number. A count of 1500 is shown as "1,500" under a culture
            // that uses comma grouping.
            if (amount > 1)
            {
                RsUtil.SetActive(reward.m_RewardPriceLabel, true);
                RsUtil.SetLabelText(reward.m_RewardPriceLabel, amount.ToString("n0"));
            }
        }
        else
        {
            if (amount > 1)
            {
                RsUtil.SetActive(reward.m_RewardAmountLabel, true);
                RsUtil.SetLabelText(reward.m_RewardAmountLabel, amount.ToString("n0"));
            }
        }
    }

    /// <summary>
    /// Waits one end of frame plus m_SubstateSettingTime, then sets today's slot to Receive. It
    /// then waits m_EffectWaitTime before enabling closing, so with the defaults that is 1.0 s and
    /// then 1.5 s more, in scaled time.
    /// </summary>
    IEnumerator _ShowEffectWaiting()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(m_SubstateSettingTime);

        int dayNum = RsGlobalUserMgr.Get.MyData.LoginBonus.dayNum;
        // Indexes the slot array directly with dayNum, so dayNum must be a valid slot index here.
        m_DailyRewardList[dayNum].m_SubState.SetState(eRsUISubState.LoginBonus_Receive, false);

        yield return new WaitForSeconds(m_EffectWaitTime);
        RsUtil.SetEnable( m_CloseButton, true );

        // The popup appears only if the caller asked for it and a current result exists.
        if(m_bShowResult && m_curReward != null)
        {
            RsUIWindowLoginBonusResult popup = RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowLoginBonusResult>(eRsWindowType.LoginBonus_Result);
            popup.SetReward(m_curReward, PlayHappyAnimation);
            RsUIWindow.ShowWindow(popup);
        }
    }

    /// <summary>
    /// Plays happy01 on each model whose animation control exists; a model that was not spawned is
    /// skipped.
    /// </summary>
    public void PlayHappyAnimation()
    {
        if (null != m_ObjectHandlerPlayer && null != m_ObjectHandlerPlayer.SkelAnimControl)
        {
            m_ObjectHandlerPlayer.SkelAnimControl.SetAniState(Ref_AnimationLists.happy01, RsSkelAnimControl.ePlayType.AutoSetting, true, false);
        }

        if (null != m_ObjectHandlerNpc && null != m_ObjectHandlerNpc.SkelAnimControl)
        {
            m_ObjectHandlerNpc.SkelAnimControl.SetAniState(Ref_AnimationLists.happy01, RsSkelAnimControl.ePlayType.AutoSetting, true, false);
        }
    }

    /// <summary>
    /// An empty sprite name hides the layer instead of leaving a stale sprite from an earlier fill
    /// visible.
    /// </summary>
    private void SetSprite(UISprite sprite, Type_AtlasType atlastype, string spritename)
    {
        if (null == sprite)
        {
            return;
        }
        if (string.IsNullOrEmpty(spritename))
        {
            RsUtil.SetActive(sprite, false);
        }
        else
        {
            RsUtil.SetActive(sprite, true);
            RsUIAtlasManager.Get.SetSpriteInfo(sprite, atlastype, spritename);
        }
    }
}
