/*
 * Shows the level-up result. SetLevelUpResultWindow has two overloads for two response types, and
 * both write the level and reward into CDLevelUpResult and bind it. The LevelUpInfo overload also
 * writes level, exp, gold, heart and mPoint into user data, and keeps the info so its cash values
 * can be applied when the window hides. ShowLevelUpResultWindow fills the newly opened contents,
 * starts a repeating character animation, shows the window and requests the shop list. Closing
 * through the button cancels the animation loop.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;


/// <summary>
/// UI윈도우 - 레벨업 결과
/// </summary>
[ContextLink(typeof(CDLevelUpResult))]
public class RsUIWindowLevelUpResult : RsUIWindow
{
	//=============================================================================
	#region 멤버

	public RsObjectHandler m_ObjectHandler;

    public RsUILayoutScrollView OpenContentsLayout;

    public UISprite RewardIcon;

    public UIWidget[] ContentsWidgets;

    public UILabel m_txtLevel;
    public UILabel m_txtReward;

    /// <summary>
    /// Contents unlocked at the new level. The list is filled by ref in SetOpenContents.
    /// </summary>
    private List<ContentInfo> OpenContents = new List<ContentInfo>();
    /// <summary>
    /// Set only by the LevelUpInfo overload and cleared at hide start, so a later show through the
    /// other overload does not reapply old cash.
    /// </summary>
    private LevelUpInfo mLevelUpInfo = null;

    #endregion 멤버


    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();
    }


	protected override void OnShowAfter()
	{
        base.OnShowAfter();

        // Both labels read the context values written by SetLevelUpResultWindow, which must run
        // before the window is shown.
        RsUtil.SetLabelText(m_txtLevel, CDLevelUpResult.Get.LevelValue.ToString());
        RsUtil.SetLabelText(m_txtReward, CDLevelUpResult.Get.RewardValue.ToString());
	}


    protected override void OnHideActionStart()
    {
        base.OnHideActionStart();

        // HUD changes made during hide are wrapped between SettingBegin and SettingEnd.
        CDHudDisplay.SettingBegin(false, false, true, false, true);

        if (null != RsUIPanelResultObjMgr.Get)
        {
            if(mLevelUpInfo != null)
            {
                // Cash is applied here at hide, not where gold, heart and mPoint are applied.
                // AddPrice on the next line reads Profile.Cash.
                RsGlobalUserMgr.Get.MyData.Profile.Cash_Free = mLevelUpInfo.userMoney.cashFree;
                RsGlobalUserMgr.Get.MyData.Profile.Cash_Pay = mLevelUpInfo.userMoney.cashPay;
            }
            
            int unuse = 0;
            // The cash reward effect starts from the reward icon if there is one, and from the
            // window otherwise.
            RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.CASH, CDLevelUpResult.Get.RewardValue, RsGlobalUserMgr.Get.MyData.Profile.Cash, ref unuse, false, (RewardIcon != null) ? RewardIcon.transform.position : transform.position);
        }

        CDHudDisplay.SettingEnd();

        mLevelUpInfo = null;
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();

        if (OpenContentsLayout != null)
        {
            OpenContentsLayout.ClearLayout();
        }
    }

    /// <summary>
    /// 레벨업 결과 윈도우 셋팅
    /// </summary>
    /// <param name="levelUpInfo"></param>
    public void SetLevelUpResultWindow(ResLevelUpInfo levelUpInfo)
    {
        CDLevelUpResult.Get.LevelValue = levelUpInfo.Level;
        CDLevelUpResult.Get.SetLevelUpResultRewardValue(levelUpInfo.LevelUpRewardValue);
        SetContext(CDLevelUpResult.Get);
    }

    public void SetLevelUpResultWindow(LevelUpInfo levelUpInfo)
    {
        // Promotions are set and the previous level info is saved before SetByDB writes the new
        // level and exp.
        RsCashPromotionMgr.Get.SetPromotion_Valrinor(levelUpInfo.userPopupPromotions);

        CDCraftingResult.Get.SavePrevLevelInfo();

        mLevelUpInfo = levelUpInfo;

        RsGlobalUserMgr.Get.MyData.LevelInfo.SetByDB(levelUpInfo.level, levelUpInfo.exp);
        RsGlobalUserMgr.Get.MyData.Profile.Gold = levelUpInfo.userMoney.gold;
        RsGlobalUserMgr.Get.MyData.Profile.Heart = levelUpInfo.userMoney.heart;
        RsGlobalUserMgr.Get.MyData.Profile.MPoint = levelUpInfo.userMoney.mPoint;
        // LateUpdateInfo runs only after every profile field has been written.
        RsGlobalUserMgr.Get.MyData.LateUpdateInfo();

        CDLevelUpResult.Get.LevelValue = levelUpInfo.level;
        CDLevelUpResult.Get.SetLevelUpResultRewardValue(levelUpInfo.reward);
        SetContext(CDLevelUpResult.Get);
    }

    /// <summary>
    ///  레벨업 컨텐츠 오픈 텍스트 처리
    /// </summary>
    public void SetOpenContents()
    {
        // Uses LevelValue from the context, so it must run after SetLevelUpResultWindow.
        RsUtil.FindOpenContents(Ref_OpenType.USERLEVEL, ref OpenContents, CDLevelUpResult.Get.LevelValue);
        UpdateOpenContentsLayout();
    }

    // 오픈 컨텐츠들의 버튼 상태 설정
    public void UpdateOpenContentsLayout()
    {
        if(ContentsWidgets != null)
        {
            foreach (var widget in ContentsWidgets)
            {
                // The content widgets are all shown together, and only when at least one content
                // opens at this level.
                RsUtil.SetActive(widget, OpenContents.Count > 0);
            }
        }
        

        // 오픈 레벨 컨텐츠들의 레이아웃 처리
        if (OpenContentsLayout != null)
        {
            List<RsUILayoutItem.DrawData> drawDatas = new List<RsUILayoutItem.DrawData>();
            for (int ii = 0; ii < OpenContents.Count; ii++)
            {
                ContentInfo content = OpenContents[ii];
                drawDatas.Add(new RsUILayoutOpenContentsSlot.ItemSlotData(content));
            }

            OpenContentsLayout.AutoSettingLayout(false, drawDatas.Count, drawDatas);
        }
    }

    /// <summary>
    /// 레벨 이펙트 연출 
    /// </summary>
    public void SetAnimation()
    {
		if ( null != m_ObjectHandler ) {
			// Plays the "happy01" animation. InvokeRepeating calls this every five seconds.
			m_ObjectHandler.SettingStartAnimInfo( "happy01", string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, false, string.Empty ); }
    }

    /// <summary>
    /// 레벨업 결과 윈도우 보여줌.
    /// </summary>
    public void ShowLevelUpResultWindow()
    {
        SetOpenContents();
        // The repeat starts at once with a five-second period and runs until CancelInvoke in the
        // close button handler.
        InvokeRepeating("SetAnimation", 0.0f, 5.0f);
        ShowWindow();
        RsGlobalUserMgr.Get.MyData.LevelInfo.LateUpdateLevelInfo();
        RsTask.Get.Request( RsRequest._GetShopNpc_GoodsList( false, true, false ) );
        CDLevelUpResult.Get.IsBtnShare = true;
        // The share-feed button flag follows IsIdpKakao2.
        CDLevelUpResult.Get.IsShowKakaoShare = RsPlatformMgr.Get.IsIdpKakao2;
    }

    /// <summary>
    /// 레벨업 결과 윈도우 해제
    /// </summary>
	public void OnButton_CloseLevelUpResultWindow()
	{
		// Stops the SetAnimation repeat before the window closes.
		CancelInvoke ();
		CloseWindow();
        
		// When the crafting-ready mode is present, the crafting steps continue after this window.
		if(RsUtil.IsExistModeNow(eRsUIMode.Craft_Ready))
		{
			RsCraftingStepMgr.Get.CheckStepAfterCrafting();
        }
    }

	/// <summary>
	/// OK opens the settings mode; any other result does nothing.
	/// </summary>
	void Res_CheckGuestMode( RsUIMessageBox msgBox, Type_MessageBoxResult result ) {
		switch ( result ) {
		case Type_MessageBoxResult.OkYes:
			RsUIMode.Begin( eRsUIMode.Setting_main, RsUIMode.eOption.useWindowTask ); break; } }


    /// <summary>
    /// A coroutine wrapper: it shows the window and then yields one frame.
    /// </summary>
    public IEnumerator Task_ShowLevelUpResultWindow()
    {
        ShowLevelUpResultWindow();
        yield return null;
    }

	public void OnButton_Share() {
		// Writes a game feed entry for the user's current level.
		RsUIMode.WindowTimelineWrite.SetGameFeedWrite_Levelup(Ref_GameFeed.LEVELUP, RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel);
	}

	/// <summary>
	/// 카카오 소식 버튼
	/// </summary>
	public void OnButton_ShareKakaoFeed()
    {
        RsUIMode.WindowKakaoShare.ShowLevelUpPostFeed();
    }
}
