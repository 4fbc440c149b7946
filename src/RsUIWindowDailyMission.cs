/*
 * Shows the daily mission board: a scroll list ordered completed, in progress, then rewarded, a
 * row of total rewards, and a countdown to expiry. Refresh rebuilds everything, reading mission
 * steps from CDDailyMissionMain on the Valrinor network and generating demo missions elsewhere,
 * then UpdateMissionList fills the scroll view and reward slots. Step reward claims are sent
 * through OnClickStepRewardComplete, which keeps the reward infos for PlayRewardAction, and
 * EventExecuteSlotStateChange marks a mission rewarded, redraws its slot and updates the user's
 * badge counters. The useShotCut flag, set when a mission shortcut is followed, keeps the list
 * when the window hides and changes how the scroll position is restored.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.Network;

using ZenteDex.GameContext;
using System;

[global::ContextLink(typeof(CDDailyMissionMain))]
public partial class RsUIWindowDailyMission : RsUIWindow
{
    public RsUILayoutScrollView MissionScrollView;
    public UIRect scrollRect;

    public RsUIChildWidgetAlign Align_RewardItems;
    /// <summary>
    /// Slot layout assumed by SetTotalRewardData: 0 experience, 1 heart, 2 cash, 3 gold, 4 to 6
    /// items, so at least seven entries are needed once item rewards appear.
    /// </summary>
    public RsUIRewardInfoSetter[] RewardItems;
    
    
    public RsUIChildWidgetAlign Align_RemainEndTime;
    /// <summary>
    /// Set by initData_Valrinor or initDemoData and compared each frame with the server UTC time in
    /// Update.
    /// </summary>
    DateTime ExpireTime;

    /// <summary>
    /// True after a shortcut is taken from this window; OnShowAfter resets it only after Refresh,
    /// so the refresh on return still sees it set.
    /// </summary>
    bool useShotCut;

    /// <summary>
    /// Slot data in display order; UpdateLayoutScroll appends to it, so callers clear it first, and
    /// EventExecuteSlotStateChange replaces single entries.
    /// </summary>
    List<RsUILayoutItem.DrawData> ItemDatas = new List<RsUILayoutItem.DrawData>();
    List<CDDailyMission> MissionDataList = new List<CDDailyMission>();
    List<RsUILayoutItem> layoutItems = new List<RsUILayoutItem>();

    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        SetContext(CDDailyMissionMain.Get);

        Refresh();

        useShotCut = false;
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();

        // After a shortcut the list data and layout are kept, so the scroll view is intact when
        // the window returns.
        if(!useShotCut)
        {
            layoutItems.Clear();
            ItemDatas.Clear();

            if (null != MissionScrollView)
            {
                MissionScrollView.ClearLayout();
            }
        }
    }

    public void Close()
    {
        this.CloseWindow();
    }

    public void Refresh()
    {
        // These start from empty, but MissionDataList is not cleared here: the Valrinor path
        // clears it itself while the demo path reuses it.
        layoutItems.Clear();
        ItemDatas.Clear();

        if (null != MissionScrollView)
        {
            MissionScrollView.ClearLayout();
        }

        init();

        if(RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            initData_Valrinor();
        }
        else
        {
            initDemoData();

            // Outside the Valrinor network the badge count toggles between 0 and 99 on each refresh.
            if (RsGlobalUserMgr.Get.MyData.DailyMissionCount > 0)
            {
                RsGlobalUserMgr.Get.MyData.DailyMissionCount = 0;
                RsGlobalUserMgr.Get.MyData.DailyMissionCountShow = false;
            }
            else
            {
                RsGlobalUserMgr.Get.MyData.DailyMissionCount = 99;
                RsGlobalUserMgr.Get.MyData.DailyMissionCountShow = true;
            }
        }

        UpdateMissionList();

    }

    void init()
    {
        if(RsNetwork.Kind != eRsNetworkKind.Valrinor)
            CDDailyMissionMain.Get.IsEnableComplete = false;
    }
    #region Valrinor
    void initData_Valrinor()
    {
        CDDailyMissionMain.Get.IsLimitTime = true;

        ItemDatas.Clear();
        MissionDataList.Clear();

        if (MissionDataList.Count > 1)
            return;

        // One CDDailyMission per stored step, in the dictionary's value order; UpdateLayoutScroll
        // sorts them later.
        List<UserDailyMissionStep> uStepList = new List<UserDailyMissionStep>(CDDailyMissionMain.Get.CurrentDailyMissionInfo.userDailyMissionSteps.Values);

        for (int i = 0; i < uStepList.Count; i++)
        {
            CDDailyMission missionInfo = new CDDailyMission();
            missionInfo.SetByDB(uStepList[i]);

            MissionDataList.Add(missionInfo);
        }

        ExpireTime = CDDailyMissionMain.Get.expireTime;      
    }
    #endregion
    #region DemoData
    /// <summary>
    /// Reward type cursor for demo missions; as a field it keeps its position across refreshes.
    /// </summary>
    int j = (int)Ref_RewardType.EXP;
    void initDemoData()
    {
        CDDailyMissionMain.Get.IsLimitTime = true;
        CDDailyMissionMain.Get.IsEnableComplete = true;

        ItemDatas.Clear();

        // Once more than one mission is present, a later refresh returns here and keeps the
        // existing demo missions, total rewards and expiry time.
        if (MissionDataList.Count > 1)
            return;

        // Ten demo missions with progress 1 to 10 out of 10, so only the last (i = 9, progress 10)
        // starts as COMPLETEDEFFECT and the rest are PROGRESSING.
        for (int i = 0; i < 10; i++)
        {
            CDDailyMission DemoData = new CDDailyMission();
            DemoData.mission_icon_itemId = 4533 + i;
            DemoData.mission_Title = String.Format("데모 데이터 {0} 타이틀", i);
            DemoData.mission_Desc = String.Format("데모 데이터 {0} 설명", i);
            DemoData.stepType = (i + 1);
            DemoData.progressId = 1000 * (i + 1);
            DemoData.progressValue = 1 + i;
            DemoData.targetValue = 10;
            DemoData.CurrentState = (DemoData.progressValue == DemoData.targetValue) ? DailyMissionState.COMPLETEDEFFECT : DailyMissionState.PROGRESSING;
            
            // The cursor advances one reward type per mission; on reaching ITEM the mission gets
            // three item rewards and the cursor returns to EXP, otherwise it gets one reward of
            // type j worth 1000 + j * 100, e.g. 1300 for j = 3.
            j++;
            if (j == (int)Ref_RewardType.ITEM)
            {
                for (int k = 0; k < 3; k++)
                {
                    Reward rewardItem = new Reward();
                    rewardItem = new Reward();
                    rewardItem.rewardType = j;
                    rewardItem.statusValue = 1000 + (j * 100);
                    rewardItem.itemId = 12102 + k;
                    rewardItem.itemCnt = 10 + k;
                    DemoData.givenRewards.Add(rewardItem);
                }

                j = (int)Ref_RewardType.EXP;
            }
            else
            {
                Reward rewards = new Reward();
                rewards = new Reward();
                rewards.rewardType = j;
                rewards.statusValue = 1000 + (j * 100);
                DemoData.givenRewards.Add(rewards);
            }

            MissionDataList.Add(DemoData);
        }

        //만료시간은 ui에서 체크하도록....................
        ExpireTime = DateTime.Today.AddDays(1);       //컨텐츠 오픈 시점을 포함 하므로 하루만 더해준다.

        // One total reward for each type value from GOLD up to but not including ITEM, then three
        // item rewards below.
        for (int i =(int)Ref_RewardType.GOLD; i < (int)Ref_RewardType.ITEM; i++)
        {
            Reward demoReward = new Reward();
            demoReward.rewardType = i;
            demoReward.statusValue = 1000 + i * 100;

            CDDailyMissionMain.Get.TotalRewards.Add(demoReward);
        }

        for (int i = 0; i < 3; i++)
        {
            Reward demoReward = new Reward();
            demoReward.rewardType = (int)Ref_RewardType.ITEM;
            demoReward.itemId = 4261 + i;
            demoReward.itemCnt = 10;
            CDDailyMissionMain.Get.TotalRewards.Add(demoReward);
        }
    }
    #endregion
    void Update()
    {
        // Runs every frame while the time limit is active; once server time passes ExpireTime the
        // text becomes the expired string and IsLimitTime is cleared, which also stops this
        // update.
        if (CDDailyMissionMain.Get.IsLimitTime)
        {
            if (RsNetwork.CalculateServerUtcNow <= ExpireTime)
            {
                CDDailyMissionMain.Get.MissionRemainTime = RsUtil.GetRemainTime(ExpireTime);
            }
            else
            {
                CDDailyMissionMain.Get.MissionRemainTime = RsString.Get(Ref_GameString.Time_Expired);
                CDDailyMissionMain.Get.IsLimitTime = false;
            }

            Align_RemainEndTime.ReAlign();
        }
    }

    public void UpdateMissionList()
    {
        EventExecuteUpdateInfo();

        UpdateLayoutScroll(MissionDataList);
        
        SetTotalRewardData(CDDailyMissionMain.Get.TotalRewards);
        CheckTotalRewardEffect();
    }

    #region ScrollView
    /// <summary>
    /// ScrollView 정렬하는 부분
    /// 완료된 미션은 보상 받기전까지
    /// 왼쪽
    /// 진행중인 미션은 가운데
    /// 보상 다 받은 미션은 오른쪽
    /// </summary>
    public void UpdateLayoutScroll(List<CDDailyMission> items)
    {
        // Missions in any state other than the four handled below are left out of the list.
        if (MissionScrollView == null) return;
        if (items == null) return;

        List<CDDailyMission> DONE_List = new List<CDDailyMission>(); //완료
        List<CDDailyMission> PROGRESS_List = new List<CDDailyMission>(); //진행
        List<CDDailyMission> REWARDED_List = new List<CDDailyMission>(); //보상받음

        for (int i = 0; i < items.Count; i++)
        {
            CDDailyMission missionData = items[i];

            switch (missionData.CurrentState)
            {
                case DailyMissionState.COMPLETED:
                case DailyMissionState.COMPLETEDEFFECT:
                    DONE_List.Add(missionData);
                    break;
                case DailyMissionState.REWARDED:
                    REWARDED_List.Add(missionData);
                    break;
                case DailyMissionState.PROGRESSING:
                    PROGRESS_List.Add(missionData);
                    break;
            }
        }

        // Each group is ordered by ascending boardId; List.Sort is not stable, so missions with
        // equal boardId may come in any order.
        DONE_List.Sort(SortMethod);
        PROGRESS_List.Sort(SortMethod);
        REWARDED_List.Sort(SortMethod);

        for (int i = 0; i < DONE_List.Count; i++)
        {
            CDDailyMission missionData = DONE_List[i];
            var tempSlot = new RsUILayoutDailyMissionSlot.ItemSlotData(missionData, scrollRect);
            ItemDatas.Add(tempSlot);
        }

        for (int i = 0; i < PROGRESS_List.Count; i++)
        {
            CDDailyMission missionData = PROGRESS_List[i];
            var tempSlot = new RsUILayoutDailyMissionSlot.ItemSlotData(missionData, scrollRect);
            ItemDatas.Add(tempSlot);
        }

        for (int i = 0; i < REWARDED_List.Count; i++)
        {
            CDDailyMission missionData = REWARDED_List[i];
            var tempSlot = new RsUILayoutDailyMissionSlot.ItemSlotData(missionData, scrollRect);
            ItemDatas.Add(tempSlot);
        }

        //숏컷으로 들어온 경우 미션 갱신받는 곳으로 가지 않게 하기위해...
        bool Enable_AutoMovePositionByRefreshAll = (useShotCut && Constants.DAILYMISSON_ISUPDATED == false);

        layoutItems = MissionScrollView.AutoSettingLayout(Enable_AutoMovePositionByRefreshAll, ItemDatas.Count, ItemDatas);

        // Otherwise the view jumps to the start and the pending update flag is consumed.
        if (useShotCut == false || Constants.DAILYMISSON_ISUPDATED)
        {
            MissionScrollView.SetShowPosition(Vector2.zero);
            Constants.DAILYMISSON_ISUPDATED = false;
        }
    }


    /// <summary>
    /// Comparison for List.Sort: a boardId of 3 against 5 gives -1, so lower boards come first, and
    /// equal boards give 0.
    /// </summary>
    int SortMethod(CDDailyMission left, CDDailyMission right)
    {
        //이 부분이 정렬하는 방식
        //값이 작을수록 앞에 나온다!
        // 같은 값일 경우는 아무 처리도 없다
        if (left.boardId < right.boardId)
        {
            return -1;
        }
        else if (left.boardId > right.boardId)
        {
            return 1;
        }

        return 0;
    }
    #endregion

    #region TotalReward
    public void SetTotalRewardData(List<Reward> givenRewards)
    {
        // hasReward marks slots filled during this call; all are reset first so slots left from a
        // previous call are hidden at the end.
        foreach (var item in RewardItems)
        {
            item.hasReward = false;
        }

        for (int i = 0; i < givenRewards.Count; i++)
        {
            Reward r = givenRewards[i];

            switch (r.rewardType)
            {
                // A second reward of the same fixed type overwrites the slot's amount instead of
                // adding to it.
                case (int)Ref_RewardType.EXP:
                    RewardItems[0].SetActive(true);
                    RewardItems[0].hasReward = true;
                    RewardItems[0].SetAmount(r.statusValue.ToString());
                    break;

                case (int)Ref_RewardType.HEART:
                    RewardItems[1].SetActive(true);
                    RewardItems[1].hasReward = true;
                    RewardItems[1].SetAmount(r.statusValue.ToString());
                    break;
                case (int)Ref_RewardType.CASH:
                    RewardItems[2].SetActive(true);
                    RewardItems[2].hasReward = true;
                    RewardItems[2].SetAmount(r.statusValue.ToString());
                    break;
                case (int)Ref_RewardType.GOLD:
                    RewardItems[3].SetActive(true);
                    RewardItems[3].hasReward = true;
                    RewardItems[3].SetAmount(r.statusValue.ToString());
                    break;
                case (int)Ref_RewardType.ITEM:
                    // Item rewards fill slots 4, 5 and 6 in turn; a fourth item reward finds no
                    // free slot and is not shown.
                    for (int j = 4; j <= 6; j++)
                    {
                        // Takes the first slot not yet filled during this call.
                        if (RewardItems[j].hasReward == false)
                        {
                            RewardItems[j].SetActive(true);
                            RewardItems[j].hasReward = true;
                            RewardItems[j].itemId = r.itemId;
                            RewardItems[j].SetItem(r.itemId, Ref_IconDataType.ITEM);
                            RewardItems[j].SetAmount(r.itemCnt.ToString());
                            break;
                        }
                    }
                    break;

                default:
                    break;
            }
        }

        foreach (var item in RewardItems)
        {
            if (item.hasReward == false)
            {
                item.SetActive(false);
            }
        }

        if (Align_RewardItems != null)
        {
            Align_RewardItems.ReAlign();
        }
    }

    public void CheckTotalRewardEffect()
    {
        for (int i = 0; i < RewardItems.Length; i++)
        {
            // Every slot's effect group follows IsEnableComplete, which
            // EventExecuteSlotStateChange sets once every mission is rewarded.
            RewardItems[i].SetActive_EffectGroup(CDDailyMissionMain.Get.IsEnableComplete);
        }
    }
    #endregion

    #region Shortcut
    public void OnClickShortCut(int missionId, int progressValue, int targetValue)
    {
        SetShortCut(missionId, progressValue, targetValue);
    }

    void SetShortCut(int missionId, int progressValue, int targetValue)
    {
        // Set before navigating, so OnHideAfter keeps the list and the next show restores the
        // scroll position as a shortcut return.
        useShotCut = true;
        // The mission row's StepType selects a step-type row whose ShortcutType decides where to
        // go; UPGRADESHORTCUT and ZONEOPENUI act only for one step type each, and EXTERNALLINK
        // does nothing.
        var insInfo = DBC_DailyMissionInfoTable.GetData(missionId, false);
        var insStepType = DBC_StepType.GetData((int)insInfo.StepType, true);

        switch (insStepType.ShortcutType)
        {
            case Type_ShortcutType.ITEMSHORTCUT:
                RsUIMode.WindowQuestStepShortcut.OpenStepShortCut_Mission(insInfo,
                                                                         insStepType.ShortcutType, progressValue, targetValue);
                break;
            case Type_ShortcutType.OPENUI:
                RsUtil.ShortCutUILink(insStepType.UILink);
                break;
            case Type_ShortcutType.UPGRADESHORTCUT:
                if (insStepType.StepType == (int)Ref_StepType.GET_VALRINOR)
                    RsUIMode.WindowQuestStepShortcut.OpenStepShortCut_Mission(insInfo,
                                                                             insStepType.ShortcutType, progressValue, targetValue);
                break;
            case Type_ShortcutType.ZONEOPENUI:
                if (insStepType.StepType == (int)Ref_StepType.OPEN_RAID)
                    RsUIMode.WindowZoneOpenReady.ShowZoneOpenReady(insInfo.Value1);
                break;
            case Type_ShortcutType.EXTERNALLINK:
                break;
            case Type_ShortcutType.FARMINNSHORTCUT:
                RsUIMode.WindowQuestStepShortcut.OpenStepShortCut_Mission(insInfo,
                                                                         insStepType.ShortcutType, progressValue, targetValue);
                break;
            case Type_ShortcutType.GAMEFEEDUI:
                // For GAMEFEEDUI the mission's Value1 holds a step type that picks the wardrobe or
                // screenshot UI; other values do nothing.
                switch (insInfo.Value1)
                {
                    case (int)Ref_StepType.OUTFIT_FACTION:
                        RsUtil.ShortCutUILink(Ref_UiLinkType.WARDROBE);
                        break;
                    case (int)Ref_StepType.SUBMIT_GALLERY:
                        RsUtil.ShortCutUILink(Ref_UiLinkType.SCREENSHOT);
                        break;
                }
                break;

            case Type_ShortcutType.MOVEFIELD:
                // Value7 is opened as a URL when it starts with http, otherwise handed to
                // RsDeepLinkUrl as a deep link.
                if (insInfo.Value7.StartsWith("http"))
                {
                    Application.OpenURL(insInfo.Value7);
                }
                else if (RsDeepLinkUrl.MyHomeDeppLinkUrl(insInfo.Value7) == false)
                {
                    return;
                }
                break;
            default:
                break;
        }
    }
    #endregion

    #region Complete Reward Action
    //스텝 보상받기 신청 서버 통신
    int tempMissionId;
    /// <summary>
    /// Reward infos kept between the step reward request and PlayRewardAction.
    /// </summary>
    List<RewardActionInfo> tempInfos = new List<RewardActionInfo>();

    public void OnClickStepRewardComplete(List<RewardActionInfo> infos, int myMissionId, long missionTime)
    {
        tempMissionId = myMissionId;
        tempInfos.Clear();
        // The field now refers to the caller's list rather than a copy.
        tempInfos = infos;
        RsTask.Get.Request(RsRequest._GetDailyMission_EachReward(myMissionId, missionTime));

    }

    //스텝 보상받기
    public void PlayRewardAction()
    {
        // Does nothing when no reward infos are stored.
        if (tempInfos == null || tempInfos.Count < 1)
            return;

        for (int i = 0; i < tempInfos.Count; i++)
        {
            RewardActionInfo rewardInfo = tempInfos[i];

            // Reset per reward, so each reward is added with index 0.
            int index = 0;

            // Each reward starts at its own object's position, or at this window when none is
            // given.
            Vector3 pos = rewardInfo.Obj_position != null ? rewardInfo.Obj_position.transform.position : this.transform.position;

            switch (rewardInfo.rewardType)
            {
                case Ref_RewardType.EXP:
                    CDHudDisplay.SettingBegin(exp: true);
                    RsUIPanelResultObjMgr.Get.AddExp(rewardInfo.itemAmount, RsGlobalUserMgr.Get.MyData.LevelInfo.UserExp, ref index, false, pos);

                    break;
                case Ref_RewardType.GOLD:
                    CDHudDisplay.SettingBegin(gold: true);
                    // Gold, cash and heart are added to the local profile before AddPrice, so the
                    // total passed in already includes the reward; gold and cash totals are cast
                    // to int.
                    RsGlobalUserMgr.Get.MyData.Profile.AddGold(rewardInfo.itemAmount);
                    RsUIPanelResultObjMgr.Get.AddPrice(ZenteDex.GameData.Ref_PriceType.GOLD, rewardInfo.itemAmount, (int)RsGlobalUserMgr.Get.MyData.Profile.Gold, ref index, false, pos);

                    break;
                case Ref_RewardType.CASH:
                    CDHudDisplay.SettingBegin(cash: true);
                    RsGlobalUserMgr.Get.MyData.Profile.AddCashFree(rewardInfo.itemAmount);
                    RsUIPanelResultObjMgr.Get.AddPrice(ZenteDex.GameData.Ref_PriceType.CASH, rewardInfo.itemAmount, (int)RsGlobalUserMgr.Get.MyData.Profile.Cash, ref index, false, pos);

                    break;
                case Ref_RewardType.HEART:
                    CDHudDisplay.SettingBegin(heart: true);
                    RsGlobalUserMgr.Get.MyData.Profile.AddHeart(rewardInfo.itemAmount);
                    RsUIPanelResultObjMgr.Get.AddPrice(ZenteDex.GameData.Ref_PriceType.HEART, rewardInfo.itemAmount, RsGlobalUserMgr.Get.MyData.Profile.Heart, ref index, false, pos);

                    break;
                case Ref_RewardType.ITEM:
                    CDHudDisplay.SettingBegin(item: true);
                    RsUIPanelResultObjMgr.Get.AddItem(rewardInfo.itemid, rewardInfo.itemAmount, ref index, false, pos);
                    break;
                default:
                    break;
            }
        }

        // Called once after all rewards, closing the SettingBegin calls made per reward type.
        CDHudDisplay.SettingEnd();
    }
    #endregion



    public void OnClickGetResult()
    {
        // While the time limit is active the total reward is requested; after expiry a message box
        // is shown, and only OK requests the daily mission data again.
        if (CDDailyMissionMain.Get.IsLimitTime)
        {
            RsTask.Get.Request(RsRequest._GetDailyMission_TotalReward());
        }
        else
        {
            //시간초과
            RsString.MsgBox(Ref_MessageBox.MissionBoard_GetRewFail_TimeOut, 
                                                (msgBox, result) => {
                                                                        if(result == Type_MessageBoxResult.OK)
                                                                        {
                                                                            RsTask.Get.Request(RsRequest._GetDailyMission());
                                                                        }
                                                                                                                
                                                                    });
        }
    }


    #region Event
    /// <summary>
    /// 일일미션 보상 버튼의 클릭과 동시에 발생하는 애니메이션이 끝날 시
    /// </summary>
    public void EventExecuteSlotStateChange(int missionId)
    {
        int progressCount = 0;
        int completeCount = 0;
        int rewardCount = 0;

        //필요한 데이터를 갱신한다.
        CDDailyMission TargetMission = null;

        for (int i = 0; i < MissionDataList.Count; i++)
        {
            UserDailyMissionStep sTargetMission;
            // Only the mission with this id and a stored step is changed: the step's state is set
            // to REWARDED and applied through SetByDB, and the user's mission count drops by one
            // when above zero.
            if(MissionDataList[i].missionId == missionId && CDDailyMissionMain.Get.CurrentDailyMissionInfo.userDailyMissionSteps.TryGetValue(missionId,out sTargetMission) == true)
            {
                sTargetMission.state = (int)DailyMissionState.REWARDED;

                MissionDataList[i].SetByDB(sTargetMission);
                TargetMission = MissionDataList[i];

                if (RsGlobalUserMgr.Get.MyData.DailyMissionCount > 0)
                    RsGlobalUserMgr.Get.MyData.DailyMissionCount--;
            }

            // Counts use the updated states; COMPLETEDEFFECT falls in none of the three groups.
            switch (MissionDataList[i].CurrentState)
            {
                case DailyMissionState.PROGRESSING: progressCount++; break;
                case DailyMissionState.COMPLETED: completeCount++; break;
                case DailyMissionState.REWARDED: rewardCount++; break;
            }
        }

        if (TargetMission != null)
        {
            //itemDatas는 슬롯 정보들만 가지고 있으므로 일부만 갱신해도 문제가 되진 않지만..... 집중도 저하 우려....
            for (int i = 0; i < ItemDatas.Count; i++)
            {
                RsUILayoutDailyMissionSlot.ItemSlotData tempItem = ItemDatas[i] as RsUILayoutDailyMissionSlot.ItemSlotData;
                if (tempItem.MissionData.missionId == missionId)
                {
                    ItemDatas[i] = new RsUILayoutDailyMissionSlot.ItemSlotData(TargetMission, scrollRect);
                    break;
                }
            }
        }

        for (int i = 0; i < layoutItems.Count; i++)
        {
            var item = layoutItems[i];

            RsUILayoutDrawItem drawItem = item.GetDrawItem();

            if (drawItem != null)
            {
                RsUILayoutDailyMissionSlot dailyMissionInfo = drawItem as RsUILayoutDailyMissionSlot;

                // Only the visible slot for this mission is marked dirty and redrawn; its mission
                // is put into COMPLETEDEFFECT before UpdateLayout.
                if (dailyMissionInfo != null && dailyMissionInfo.myMissionId == missionId)
                {
                    //슬롯 상태값을 갱신해주고 다시 세팅할 수 있도록 처리

                    item.IsDirtyViewRect = true;
                    TargetMission.CurrentState = DailyMissionState.COMPLETEDEFFECT;

                    dailyMissionInfo.UpdateLayout(item);
                    break;
                }
            }
        }

        MissionScrollView.RefreshScrollView(true);
        // When every mission is rewarded the whole board is marked complete (state 1) and the
        // total reward effects are switched on.
        if (rewardCount == MissionDataList.Count)
        {
            CDDailyMissionMain.Get.CurrentDailyMissionInfo.userDailyMission.state = 1;
            CDDailyMissionMain.Get.IsEnableComplete = true;

            CheckTotalRewardEffect();
        }

        // The badge count becomes the number of missions still in progress, overwriting the
        // decrement above.
        RsGlobalUserMgr.Get.MyData.DailyMissionCount = progressCount;
        // The completion icon shows when nothing is in progress or any mission is completed: 0 in
        // progress gives the icon and hides the count, while 3 in progress and 0 completed hides
        // the icon and shows the count. The same value marks the list as updated for the next
        // shortcut return.
        RsGlobalUserMgr.Get.MyData.DailyMissionCompleteIconShow = progressCount <= 0 || completeCount > 0;
        Constants.DAILYMISSON_ISUPDATED = RsGlobalUserMgr.Get.MyData.DailyMissionCompleteIconShow;

        if (RsGlobalUserMgr.Get.MyData.DailyMissionCompleteIconShow)
            RsGlobalUserMgr.Get.MyData.DailyMissionCountShow = false;
        else
            RsGlobalUserMgr.Get.MyData.DailyMissionCountShow = progressCount > 0;
    }
    #endregion
}
