/*
 * Shows the achievement-complete popup and turns the achievement table row into reward fields on
 * the shared CDAchieveResult context. The caller stores the achievement ID with SetResultPopup;
 * OnShowAfter then binds the context and fills it through SetResultPopupData. When the popup
 * starts hiding, the reward is played as a fly-out from the matching reward sprite and the HUD
 * display is closed. Share posts a game feed entry for the same stored ID.
 */
using UnityEngine;
using ZenteDex.GameContext;
using ZenteDex.GameData;

[ContextLink(typeof(CDAchieveResult))]
public class RsUIWindowAchieveCompletePopup : RsUIWindow
{
    public UIRect ItemRect;
    public RsUIItemIcon ItemIcon;
    
    public UISprite Sprite_Reward_Item;
    public UISprite Sprite_Reward_Gold;
    public UISprite Sprite_Reward_Cash;
    public UISprite SPrite_Reward_Heart;
    
    /// <summary>
    /// Set by SetResultPopup before the window is shown; both the data fill and the share button
    /// read it.
    /// </summary>
    int mAchieveID;

    protected override void OnShowAfter()
    {
        base.OnShowAfter();


        // The context is bound before it is filled, so EventExecuteUpdateInfo refreshes against
        // CDAchieveResult.
        SetContext(CDAchieveResult.Get);

        SetResultPopupData(mAchieveID);

    }

    protected override void OnHideActionStart()
    {
        base.OnHideActionStart();


        // 보상, 보여준다.
        if (RsUIPanelResultObjMgr.Get != null)
        {
            // The reward is read back from the context's table rather than from mAchieveID.
            DBC_AchieveInfoTable i_RefStatus = CDAchieveResult.Get.AchieveInfoTable;
            if (i_RefStatus != null)
            {
                // Index passed by reference to the result-object manager, starting from 0 for this
                // single reward.
                int objIndex = 0;
                
                switch (i_RefStatus.RewType)
                {
                    case Ref_RewardType.GOLD:
                        // Each reward starts from its sprite's position, falling back to the
                        // window's own position when that sprite is not assigned; a reward type
                        // outside these four spawns nothing.
                        RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.GOLD, i_RefStatus.RewStatusValue, RsGlobalUserMgr.Get.MyData.Profile.Gold, ref objIndex, false, Sprite_Reward_Gold != null ? Sprite_Reward_Gold.transform.position : transform.position);
                        break;
                    case Ref_RewardType.CASH:
                        RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.CASH, i_RefStatus.RewStatusValue, RsGlobalUserMgr.Get.MyData.Profile.Cash, ref objIndex, false, Sprite_Reward_Cash != null ? Sprite_Reward_Cash.transform.position : transform.position);
                        break;
                    case Ref_RewardType.HEART:
                        RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.HEART, i_RefStatus.RewStatusValue, RsGlobalUserMgr.Get.MyData.Profile.Heart, ref objIndex, false, SPrite_Reward_Heart != null ? SPrite_Reward_Heart.transform.position : transform.position);
                        break;
                    case Ref_RewardType.ITEM:
                        RsUIPanelResultObjMgr.Get.AddItem(i_RefStatus.RewItemId, i_RefStatus.RewItemCnt, ref objIndex, false, Sprite_Reward_Item != null ? Sprite_Reward_Item.transform.position : transform.position);
                        break;
                }
           }

        }

        // Runs whether or not a reward animation was spawned.
        CDHudDisplay.SettingEnd();
    }

    public void OnClickShare()
    {
        RsUIMode.WindowTimelineWrite.SetGameFeedWrite_Achieve(Ref_GameFeed.ACHIEVEMENT, mAchieveID);
    }

    public void SetResultPopup(int achieveId)
    {
        mAchieveID = achieveId;
    }

    public void SetResultPopupData(int achieveId)
    {
        DBC_AchieveInfoTable i_achieveTable = DBC_AchieveInfoTable.GetData(achieveId);

        CDAchieveResult i_Ref_Status = CDAchieveResult.Get;
        // The context is reset before filling, so rewards from an earlier achievement do not carry
        // over.
        i_Ref_Status.init();

        i_Ref_Status.AchieveID          = achieveId;
        i_Ref_Status.AchieveTitle       = i_achieveTable.AchieveName;
        i_Ref_Status.GradeIconName      = i_achieveTable.IconId;

        if (i_achieveTable.RewType == Ref_RewardType.ITEM)
        {
            SetRewItem(i_achieveTable.RewItemId, i_achieveTable.RewItemCnt);
        }
        else
        {
            // Gold, cash and heart rewards go into their own fields; any other non-item type
            // leaves all reward fields as init set them.
            IsRewTypeStatusValue(i_achieveTable.RewType, i_achieveTable.RewStatusValue);
        }

        CDAchieveResult.Get.IsBtnShare = true;

        EventExecuteUpdateInfo();
    }

    bool IsRewTypeStatusValue(Ref_RewardType RewardType, int StatusValue)
    {
        switch(RewardType)
        {
            case Ref_RewardType.GOLD:
                CDAchieveResult.Get.RewGold = StatusValue;
                return true;
            case Ref_RewardType.CASH:
                CDAchieveResult.Get.RewCash = StatusValue;
                return true;
            case Ref_RewardType.HEART:
                CDAchieveResult.Get.RewHeart = StatusValue;
                return true;
        }

        return false;
    }

    void SetRewItem(int ItemId, int ItemCnt)
    {
        ItemIcon.SetItem(ItemId, ItemRect);

        DBC_ItemData i_data = DBC_ItemData.GetData(ItemId);
        // The item reward is written only while RewItemId is 0, so a value already set since the
        // last init is kept; the icon is updated either way.
        if (CDAchieveResult.Get.RewItemId == 0)
        {
            CDAchieveResult.Get.RewItemId = ItemId;
            CDAchieveResult.Get.RewItemCnt = ItemCnt;
        }
    }



}
