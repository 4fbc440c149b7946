/*
 * Runs the achievement window. It builds an achievements list and an earned-titles list from the
 * player's achievement dictionary, and it sends completion and title-use requests. On show it
 * picks the starting tab. If fewer than 10 entries are held, it requests the achievement map;
 * otherwise it rechecks collection achievements and calls UpdateAchieveList. UpdateAchieveList
 * filters entries by time window and data visibility, and UpdateLayoutScrollAchieve orders them,
 * moves rewarded ones into the title list and counts medals. focusAchieveId and showTitleTabFirst
 * are set before opening, steer the starting tab and the highlighted slot, and are reset on hide.
 */
using Facebook.Unity;
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


/// <summary>
/// 업적 & 칭호 대응을 위한 코드!
/// </summary>


[ContextLinkAttribute(typeof(ZenteDex.GameContext.CDAchievement))]
public class RsUIWindowAchievement : RsUIWindow
{

    // <0> _ComPoent

    public RsUILayoutScrollView AchieveScrollView;
    /// <summary>
    /// Holds rewarded achievements, shown as titles that can be used.
    /// </summary>
    public RsUILayoutScrollView AchieveTitleScrollView;

    /// <summary>
    /// Shown only when the filtered title list comes out empty.
    /// </summary>
    public UISprite Sprite_NoAchieve;

    public RsUISubState UISubState;

    /// <summary>
    /// Filter_Achievement applies only to entries not yet rewarded; Filter_Title applies only to
    /// rewarded entries in the title list.
    /// </summary>
    public RsAchievementFilter Filter_Achievement = new RsAchievementFilter();
    public RsAchievementFilter Filter_Title = new RsAchievementFilter();

    /// <summary>
    /// Medal labels for grades 2, 1 and 0, filled from counts taken before Filter_Title is applied.
    /// </summary>
    public UILabel Label_Cnt_Gold;
    public UILabel Label_Cnt_Silver;
    public UILabel Label_Cnt_Bronze;


    public UIToggle Toggle_Achievement;
    public UIToggle Toggle_TitleNames;

    /// <summary>
    /// Visible only while a Google game login is active.
    /// </summary>
    public RsUIButton Btn_Google;



    // <1> _Use


    [HideInInspector]
    public int SelectAchieveTitleId = 0;





    /// <summary>
    /// Cleared at the start of each UpdateLayoutScrollAchieve pass that has both a scroll view and
    /// a non-null list.
    /// </summary>
    [HideInInspector]
    public List<EventDelegate> eventTitleButtonChange = new List<EventDelegate>();

    /// <summary>
    /// Both slot lists are rebuilt from scratch on every UpdateLayoutScrollAchieve pass;
    /// ItemDatasTitle holds only title slot data, which EventExecuteTitleButtonChange relies on
    /// when it casts.
    /// </summary>
    private List<RsUILayoutItem.DrawData> ItemDatas = new List<RsUILayoutItem.DrawData>();
    private List<RsUILayoutItem.DrawData> ItemDatasTitle = new List<RsUILayoutItem.DrawData>();


    /// <summary>
    /// Reset to DespawnByTouch at the start of each CheckfocusAchieveId call, given to the matching
    /// slot, then set to None once focus is applied.
    /// </summary>
    private eRsIndicatorOption FocusIndicatorOption = eRsIndicatorOption.DespawnByTouch;



    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        // Starts from the profile's current title; SetUseAchieveTitle later overwrites it with the
        // requested id.
        SelectAchieveTitleId = RsGlobalUserMgr.Get.MyData.Profile.TitleID;
    }



    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        // showTitleTabFirst has to be set by ShowTitleNamesTab or SetAchieveShortCut before the
        // window shows, because OnHideBefore clears it again.
        if (showTitleTabFirst == true)
        {
            Toggle_Achievement.Set(false, true);
            Toggle_TitleNames.Set(true, true);
        }
        else
        {
            Toggle_Achievement.Set(true, true);
            Toggle_TitleNames.Set(false, true);
        }


        // Runs on every show, so a listener is added to the Google button each time the window
        // opens.
        CheckGoogleLogin();


        // Fewer than 10 held entries counts as not loaded, so the map is requested and no list is
        // built here. Otherwise the flag is reset before CheckCollectionAchievement, and the list
        // is rebuilt afterwards so it shows any change that check makes.
        if (RsGlobalUserMgr.Get.MyData.Achievement.AchievementInfoDict.Count < 10)
            RsTask.Get.Request(RsRequest.GetAchievementMap());
        else
        {
            Constants.Success_Update_Collection_Achieve = false;
            RsGlobalUserMgr.Get.MyData.CheckCollectionAchievement();

            UpdateAchieveList();
        }
    }

    #region Google
    /// <summary>
    /// 구글 업적 리스트로 보내는 버튼 활성화 및 이벤트 추가
    /// </summary>
    private void CheckGoogleLogin()
    {
        if (Btn_Google != null)
        {
            // The listener below is attached even when the button is hidden.
            Btn_Google.gameObject.SetActive(RsPlatformMgr.Get.IsGoogleGameLogin);

            // The delegate is bound by method name, so renaming OnClickGoogleAchievementList
            // breaks the button silently.
            EventDelegate tmpEvent = new EventDelegate(this, "OnClickGoogleAchievementList");
            EventDelegate.Add(Btn_Google.onClick, tmpEvent);
        }
    }

    public void OnClickGoogleAchievementList()
    {
        RsPlatformMgr.Get.Google_Achivements_ShowPopup();
    }
    #endregion

    #region Check Achievement Method
    private IEnumerator Req_AchieveCheck(int achieveId)
    {
        // The wait window stays up from before the request until after the yield returns, so the
        // UI stays locked while the request is in flight.
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

        REQ_ACHIEVEMENT_CHECK req = new REQ_ACHIEVEMENT_CHECK();
        req.Achive_ID = achieveId;

        yield return RsNetwork.Get.Request<RES_ACHIEVEMENT_CHECK>(req, Res_AchieveCheck);

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
    }

    /// <summary>
    /// AchieveCheckUserRes_OK
    /// 업적 달성 체크 res
    /// </summary>
    /// <param name="cmdResult">Command result</param>
    /// <param name="res">Response</param>
    public eCommonResponse Res_AchieveCheck(Ref_CmdResult cmdResult, RES_ACHIEVEMENT_CHECK res, EventArgs args)
    {
        // Failure hands the result to the next handler; success stops there, and the response body
        // is not read.
        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

        return eCommonResponse.PassThrough;
    }
    #endregion




    /// <summary>
    /// Used only on the Client network kind, through SetAchieveComplete.
    /// </summary>
    private IEnumerator Req_AchieveComplete(int achieveID)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

        REQ_ACHIEVEMENT_COMPLETE req = new REQ_ACHIEVEMENT_COMPLETE();
        req.Achive_ID = achieveID;

        yield return RsNetwork.Get.Request<RES_ACHIEVEMENT_COMPLETE>(req, Res_AchieveComplete);

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
    }



    /// <summary>
    /// After Complete Achieve
    /// - self, achieveResult
    /// </summary>
    public eCommonResponse Res_AchieveComplete(Ref_CmdResult cmdResult, RES_ACHIEVEMENT_COMPLETE res, EventArgs args)
    {
        // On failure no player data is touched.
        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;


        CDAchievementInfo _achieveInfo;
        // If the id is missing, only the flag update is skipped; profile, level, inventory and
        // achievement changes below still apply.
        if (RsGlobalUserMgr.Get.MyData.Achievement.AchievementInfoDict.TryGetValue(res.CompleteID, out _achieveInfo) == true)
        {
            // With IsEnableComplete false and RewardComplete true, the next rebuild moves this
            // entry out of the achievements list and into the title list.
            _achieveInfo.IsEnableComplete = false;
            _achieveInfo.RewardComplete = true;
        }

        RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.Profile);

        RsGlobalUserMgr.Get.MyData.LevelInfo.SetByDB(res.LevelInfo);

        RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(res.InventoryModifiedInfo, RsGlobalUserMgr.Get.MyData.PostBox, RsGlobalUserMgr.Get.MyData.Char.EquipItems);

        // Applied before the rebuild below so that the lists read the changed achievement data.
        RsGlobalUserMgr.Get.MyData.Achievement.SetAchievementInfo(res.ChangeAchievementDict, false);


        // <Result Popup> //
        RsUIMode.WindowAchievementResult.SetResultPopup(res.CompleteID);
        // </Result Popup> //
        
        // insert popup
        RsUIWindow.ShowWindow(RsUIMode.WindowAchievementResult);


        // Runs after every data update and after the result window opens, so both lists show the
        // reward just claimed.
        UpdateAchieveList();


        return eCommonResponse.PassThrough;
    }



    public void SetAchieveComplete(int achieveID)
    {
        // Only the Valrinor and Client network kinds send a request. Any other kind does nothing.
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            // Valrinor
            completeId_temp = achieveID;
            // On Valrinor the id is kept in completeId_temp because OnRes_AchieveComplete_Valrinor
            // receives no id of its own.
            RsTask.Get.Request(RsRequest.Req_AchieveComplete(achieveID));
        }
        else if (RsNetwork.Kind == eRsNetworkKind.Client)
        {
            // Client
            RsTask.Get.Request(Req_AchieveComplete(achieveID));
        }
    }

    /// <summary>
    /// Valrinor
    /// </summary>
    private int completeId_temp = 0;
    /// <summary>
    /// Unlike the Client path, this applies no profile, level or inventory data; it only flips the
    /// local flags. StepInfo.IsComplete is also set here, and CheckPrecedeAchieve reads it. If
    /// completeId_temp is not in the dictionary, nothing happens and the id is kept.
    /// </summary>
    public void OnRes_AchieveComplete_Valrinor()
    {
        CDAchievementInfo _achieveInfo;
        if (RsGlobalUserMgr.Get.MyData.Achievement.AchievementInfoDict.TryGetValue(completeId_temp, out _achieveInfo) == true)
        {
            _achieveInfo.IsEnableComplete = false;
            _achieveInfo.RewardComplete = true;
            _achieveInfo.StepInfo.IsComplete = true;


            RsUIMode.WindowAchievementResult.SetResultPopup(completeId_temp);
            RsUIWindow.ShowWindow(RsUIMode.WindowAchievementResult);

            UpdateAchieveList();

            // Cleared only after a successful lookup.
            completeId_temp = 0;
        }
    }



    /// <summary>
    /// Set before the request is sent, so it holds the requested title id whatever the response
    /// turns out to be.
    /// </summary>
    public void SetUseAchieveTitle(int achieveID)
    {
        SelectAchieveTitleId = achieveID;

        RsTask.Get.Request(RsRequest.Req_UseAchieveTitle(achieveID));
    }



    /// <summary>
    /// Refresh Contents
    /// </summary>
    public void UpdateAchieveList()
    {
        // Keyed by SortIndex, so values come out in ascending SortIndex order. Two visible entries
        // that share a SortIndex make Add throw ArgumentException, so SortIndex must be unique
        // among visible entries.
        SortedDictionary<int, CDAchievementInfo> sortList = new SortedDictionary<int, CDAchievementInfo>();


        IDictionaryEnumerator itr = RsGlobalUserMgr.Get.MyData.Achievement.AchievementInfoDict.GetEnumerator();

        while (itr.MoveNext())
        {
            CDAchievementInfo achieveInfo = itr.Value as CDAchievementInfo;

            // Entries with no AchievementData are never shown.
            if (achieveInfo.AchievementData != null)
            {
                // <1> //
                bool canView = false;

                // Completable and rewarded entries are always visible. Entries that are neither
                // are checked against their time window only when mStartLimitTime is positive.
                if (achieveInfo.IsEnableComplete == false && achieveInfo.RewardComplete == false)
                {
                    // 1. 달성열린업적
                    // 2. 달성하지못한 업적

                    if (achieveInfo.mStartLimitTime > 0)
                    {
                        //  01-2> Limit Time
                        // 서버의 시간

                        DateTime nowTime = RsNetwork.CalculateServerUtcNow;


                        // Both bounds are inclusive Unix timestamps. With start 100 and end 200, a
                        // server time of 200 is visible and 201 is hidden. An entry with a
                        // positive start but an end of 0 gets an end before its start, so it is
                        // never visible.
                        DateTime startTime = RsUtil.UnixTimeStampToDateTime(achieveInfo.mStartLimitTime);
                        DateTime endTime = RsUtil.UnixTimeStampToDateTime(achieveInfo.mEndLimitTime);

                        if (nowTime >= startTime && nowTime <= endTime)
                        {
                            //  <start, end>   지금 진행중
                            canView = true;
                        }
                        else
                        {
                            // 시간제한걸림
                            // <end, now>
                            // <now, start>


                            canView = false;
                        }
                    }
                    else
                    {
                        //  01-1> No Limit Time

                        canView = true;
                    }
                }
                else
                {
                    // 1. 달성하였지만 보상 받지 않은 업적
                    // 2. 보상까지 완료한 업적

                    canView = true;
                }

                // This check runs last and overrides every earlier outcome, including for
                // completable and rewarded entries.
                if (RsUtil.IsDBCShow(true, achieveInfo.AchievementData.IsTestData) == false)
                {
                    // Release
                    canView = false;
                }

                // <2> //
                if (canView == true)
                    sortList.Add(achieveInfo.AchievementData.SortIndex, achieveInfo);

                // </2> //
            }
        }

        // Grouping below keeps this SortIndex order within each group, except the in-progress
        // group, which is re-sorted by progress.
        UpdateLayoutScrollAchieve(new List<CDAchievementInfo>(sortList.Values));

        // Focus is handled last because it searches the layout items built just above.
        EventExecuteUpdateInfo();
        EventExecuteTitleButtonChange();

        CheckfocusAchieveId();
    }


    /// <summary>
    /// 업적
    /// </summary>
    /// <param name="DisplayItems"></param>
    public void UpdateLayoutScrollAchieve(List<CDAchievementInfo> DisplayItems)
    {
        // If either is null, nothing changes, including the counters and labels.
        if (AchieveScrollView != null && DisplayItems != null)
        {
            cnt_gold = 0;
            cnt_sliver = 0;
            cnt_bronze = 0;

            eventTitleButtonChange.Clear();


            // 완료 가능한 업적을 가장 앞으로 보낸다.

            List<CDAchievementInfo> _depths_0 = new List<CDAchievementInfo>(); // 완료 가능 업적
            List<CDAchievementInfo> _depths_1 = new List<CDAchievementInfo>(); // 진행 중인 일반 업적
            List<CDAchievementInfo> _depths_2 = new List<CDAchievementInfo>(); //    진행 X 일반 업적



            // 완료가 가능한 업적
            for (int i = 0; i < DisplayItems.Count; i++)
            {
                // Completable entries come first, including secret ones.
                if (DisplayItems[i].IsEnableComplete == true)
                {
                    _depths_0.Add(DisplayItems[i]);
                    continue;
                }
             }

            for (int i = 0; i < DisplayItems.Count; i++)
            {
                // Non-secret entries that are not completable are split by whether any progress is
                // recorded; secret ones are added later.
                if (DisplayItems[i].AchievementData.IsSecret == false && DisplayItems[i].IsEnableComplete == false)
                {
                    // 진행중인 업적과 아닌 업적을 리스트 분류 

                    if (DisplayItems[i].ProgressValue > 0)
                    {
                        _depths_1.Add(DisplayItems[i]);
                    }
                    else
                    {
                        _depths_2.Add(DisplayItems[i]);
                    }
                }
            }


            
            // 진행 중인 업적은 진행률이 높은 순으로 재배치

            _depths_1.Sort(delegate (CDAchievementInfo left, CDAchievementInfo right)
            {
                // Orders by ProgressValue over CompleteValue in descending order; the times-100
                // scale does not change the order. List.Sort is not stable, so entries with equal
                // progress may lose their SortIndex order.
                float leftProgress = (left.ProgressValue / left.CompleteValue) * 100;
                float rightProgress = (right.ProgressValue / right.CompleteValue) * 100;

                if (leftProgress > rightProgress) return -1;
                else if (leftProgress < rightProgress) return 1;

                return 0;
            });


            // 정렬한 업적 리스트로 화면에 출력할 업적 리스트 재배치

            for (int i = 0; i < _depths_1.Count; i++)
            {
                // Resulting order is completable, then in progress by progress, then not started,
                // then secret entries appended next.
                _depths_0.Add(_depths_1[i]);
            }

            

            for (int i = 0; i < _depths_2.Count; i++)
            {
                _depths_0.Add(_depths_2[i]);
            }



            // 시크릿 업적만 추출하여 맨 뒤에 붙여준다.
            for (int i = 0; i < DisplayItems.Count; i++)
            {
                CDAchievementInfo info = DisplayItems[i];

                // Secret entries that are not completable always go last, whatever their progress.
                if (info.AchievementData.IsSecret == true && info.IsEnableComplete == false)
                {
                    _depths_0.Add(info);
                    continue;
                }
             }

             

            ItemDatas.Clear();
            ItemDatasTitle.Clear();

            List<CDAchievementInfo> completeInfos = new List<CDAchievementInfo>();
            for (int i = 0; i < _depths_0.Count; i++)
            {
                CDAchievementInfo info = _depths_0[i];

                // Rewarded entries skip Filter_Achievement and never reach the achievements list,
                // whatever group they came from.
                if (info.RewardComplete == true)
                {
                    completeInfos.Add(info);
                    continue;
                }

                if (Filter_Achievement.CheckFilter(info) == false)
                    continue;

                RsUILayoutAchieveMainSlot.ItemSlotData itemData = new RsUILayoutAchieveMainSlot.ItemSlotData(info);
                ItemDatas.Add(itemData);
            }


            // 보상 받은 업적은 정렬 후 칭호 리스트에 추가해준다.

            completeInfos.Sort( delegate(CDAchievementInfo left, CDAchievementInfo right)
            {
                // Higher grade first, then lower SortIndex. Example: grade 2 with SortIndex 7
                // comes before grade 1 with SortIndex 3, and within grade 2, SortIndex 3 comes
                // before 7.
                int leftGrade = left.AchievementData.Grade;
                int rightGrade = right.AchievementData.Grade;
                if (leftGrade > rightGrade) return -1;
                else if (leftGrade < rightGrade) return 1;

                int leftSortIndex = left.AchievementData.SortIndex;
                int rightSortIndex = right.AchievementData.SortIndex;

                if (leftSortIndex < rightSortIndex) return -1;
                else if (leftSortIndex > rightSortIndex) return 1;
                
                return 0;
            });


            for (int i = 0; i < completeInfos.Count; i++)
            {
                // Every rewarded entry is counted before Filter_Title, so the medal labels show
                // totals whatever filter is set. Grades other than 0, 1 and 2 are counted nowhere.
                CDAchievementInfo info = completeInfos[i];

                // 데이터 세팅
                if (info.AchievementData.Grade == 2)
                    cnt_gold++;
                else if (info.AchievementData.Grade == 1)
                    cnt_sliver++;
                else if (info.AchievementData.Grade == 0)
                    cnt_bronze++;


                if (Filter_Title.CheckFilter(info) == false)
                    continue;


                // 타이틀
                RsUILayoutTitleNameSlot.ItemSlotData sltData = new RsUILayoutTitleNameSlot.ItemSlotData(info);
                ItemDatasTitle.Add(sltData);
            }

            // Depends on the filtered title list, so the sprite also shows when filters hide every
            // title.
            if (ItemDatasTitle.Count > 0)
                Sprite_NoAchieve.gameObject.SetActive(false);
            else
                Sprite_NoAchieve.gameObject.SetActive(true);


            Label_Cnt_Gold.text = String.Format("{0}", cnt_gold);
            Label_Cnt_Silver.text = String.Format("{0}", cnt_sliver);
            Label_Cnt_Bronze.text = String.Format("{0}", cnt_bronze);


            AchieveScrollView.AutoSettingLayout(false, ItemDatas.Count, ItemDatas);
            AchieveTitleScrollView.AutoSettingLayout(false, ItemDatasTitle.Count, ItemDatasTitle);

            // Both views scroll back to the start after a rebuild; CheckfocusAchieveId may then
            // move one of them to a focused slot.
            AchieveScrollView.SetShowPosition(Vector2.zero);
            AchieveTitleScrollView.SetShowPosition(Vector2.zero);
        }
    }



    /// <summary>
    /// True only when a sub-state component is set and its last sub-state name equals the
    /// AchievementOpen name string.
    /// </summary>
    public bool IsListOpenState()
    {
        if (UISubState != null)
        {
            if (UISubState.LastSubStateName == eRsUISubState.AchievementOpen.ToString())
            {
                return true;
            }
        }


        return false;
    }



    private int cnt_gold = 0;
    private int cnt_sliver = 0;
    private int cnt_bronze = 0;




    /// <summary>
    /// A ReqAchieveId below 1 means no prerequisite, so the result is true. Otherwise the result is
    /// true only when the prerequisite is held and its step is complete; a prerequisite missing
    /// from the dictionary gives false.
    /// </summary>
    private bool CheckPrecedeAchieve(CDAchievementInfo item)
    {
        int PrecedeAchieveId = item.AchievementData.ReqAchieveId;
        if (PrecedeAchieveId < 1)
            return true;


        CDAchievementInfo _achieveInfo;
        if (RsGlobalUserMgr.Get.MyData.Achievement.AchievementInfoDict.TryGetValue(PrecedeAchieveId, out _achieveInfo) == true)
        {
            if (_achieveInfo.StepInfo.IsComplete == true)
                return true;
            else
                return false;
        }


        return false;
    }



    /// <summary>
    /// 칭호버튼
    /// use, unuse 이벤트 발생
    /// </summary>
    public void EventExecuteTitleButtonChange()
    {
        // Refreshes the in-use state of each title slot, then lays the title view out again so the
        // change is drawn.
        for (int i = 0; i < ItemDatasTitle.Count; i++)
        {
            RsUILayoutItem.DrawData item = ItemDatasTitle[i];
            RsUILayoutTitleNameSlot.ItemSlotData slot = item as RsUILayoutTitleNameSlot.ItemSlotData;
            slot.CheckUsingTitle();
        }

        AchieveTitleScrollView.AutoSettingLayout(true, ItemDatasTitle.Count, ItemDatasTitle);
    }





    private bool showTitleTabFirst = false;
    /// <summary>
    /// Opens on the title tab only when the player owns at least one title; call it before the
    /// window shows.
    /// </summary>
    public void ShowTitleNamesTab()
    {
        if (RsGlobalUserMgr.Get.MyData.Achievement.IsHasTitle() == true)
        {
            showTitleTabFirst = true;
        }
        else
        {
            showTitleTabFirst = false;
        }
    }





    protected override void OnHideBefore()
    {
        base.OnHideBefore();

        // Clearing these makes the next opening default to the achievements tab with no focus,
        // unless set again.
        showTitleTabFirst = false;

        focusAchieveId = 0;

        EventDelegate.Execute(Toggle_Achievement.onChange);
    }



    /// <summary>
    /// Common
    /// UIWindow Window off때 Layout Clear 상속함수
    /// </summary>
    public override void ClearLayoutScrollView(bool withDrawItem)
    {
        // Each view is cleared only when assigned, so either may be left unset.
        if (AchieveTitleScrollView != null)
            AchieveTitleScrollView.ClearLayout(withDrawItem);

        if (AchieveScrollView != null)
            AchieveScrollView.ClearLayout(withDrawItem);
    }



    private int focusAchieveId = 0;


    /// <summary>
    /// Unrewarded entries open the achievements tab and rewarded ones open the title tab; either
    /// way that tab's filter is narrowed to collection only. The id is then focused when the list
    /// rebuilds during show.
    /// </summary>
    public void SetAchieveShortCut(int achieveId, bool isRewarded)
    {
        if (isRewarded == false)
        {
            Filter_Achievement.SetShortCut();
        }
        else
        {
            Filter_Title.SetShortCut();
        }

        showTitleTabFirst = isRewarded;
        focusAchieveId = achieveId;

        RsUIMode.Begin(eRsUIMode.Achievement);
    }



    /// <summary>
    /// Does nothing unless focusAchieveId is positive, and consumes the id on each call that uses
    /// it. The view is picked by showTitleTabFirst. The matching slot gets FocusIndicatorOption and
    /// every other slot gets None; drawn slots then refresh with IndiOption, which is null from
    /// UpdateAchieveList.
    /// </summary>
    private void CheckfocusAchieveId(TIndicatorOption IndiOption = null)
    {
        FocusIndicatorOption = eRsIndicatorOption.DespawnByTouch;

        RsUILayoutScrollView focusScrollView = null;
        List<RsUILayoutItem> focusItemList = new List<RsUILayoutItem>();

        if (focusAchieveId > 0)
        {
            if (showTitleTabFirst == true)
            {
                focusScrollView = AchieveTitleScrollView;

                // Items whose draw data is of another slot type are skipped and keep their
                // indicator.
                List<RsUILayoutItem> completeInfos = focusScrollView.GetLayoutItems();
                for (int i = 0; i < completeInfos.Count; i++)
                {
                    RsUILayoutItem item = completeInfos[i];
                    RsUILayoutTitleNameSlot.ItemSlotData itemData = item.mDrawData as RsUILayoutTitleNameSlot.ItemSlotData;

                    if (itemData != null)
                    {
                        if (itemData.AchieveSetInfo.m_AchievementId == focusAchieveId)
                        {
                            itemData.IndicatorOption = FocusIndicatorOption;

                            focusItemList.Add(item);
                        }
                        else
                        {
                            itemData.IndicatorOption = eRsIndicatorOption.None;
                        }
                    }
                }


                // Runs as a second pass so that every option is set before any drawn slot
                // refreshes; items with no drawn slot are skipped.
                for (int i = 0; i < completeInfos.Count; i++)
                {
                    RsUILayoutItem item = completeInfos[i];
                    RsUILayoutTitleNameSlot TitleSlot = item.GetDrawItem<RsUILayoutTitleNameSlot>();

                    if (TitleSlot != null)
                        TitleSlot.UpdateIndicator(IndiOption);
                }
            }
            else
            {
                focusScrollView = AchieveScrollView;

                List<RsUILayoutItem> completeInfos = focusScrollView.GetLayoutItems();
                for (int i = 0; i < completeInfos.Count; i++)
                {
                    RsUILayoutItem item = completeInfos[i];
                    RsUILayoutAchieveMainSlot.ItemSlotData itemData = item.mDrawData as RsUILayoutAchieveMainSlot.ItemSlotData;

                    if (itemData != null)
                    {
                        if (itemData.AchieveSetInfo.m_AchievementId == focusAchieveId)
                        {
                            itemData.IndicatorOption = FocusIndicatorOption;

                            focusItemList.Add(item);
                        }
                        else
                        {
                            itemData.IndicatorOption = eRsIndicatorOption.None;
                        }
                    }
                }


                for (int i = 0; i < completeInfos.Count; i++)
                {
                    RsUILayoutItem item = completeInfos[i];
                    RsUILayoutAchieveMainSlot TitleSlot = item.GetDrawItem<RsUILayoutAchieveMainSlot>();

                    if (TitleSlot != null)
                        TitleSlot.UpdateIndicator(IndiOption);
                }
            }


            // If the id matched no slot, for example because a filter hid it, no scroll happens
            // but the id is still cleared below.
            if (focusItemList.Count > 0)
                focusScrollView.FocusLayoutRect(focusItemList[0]);


            focusAchieveId = 0;
            FocusIndicatorOption = eRsIndicatorOption.None;
        }
    }



    // info / 업적해금됐을때 돌아와서 들어오자마자 보이게 처리함

    public void Refresh()
    {
        // Focus is cleared first so that a filter refresh never re-applies a shortcut focus.
        focusAchieveId = 0;
        
        if (AchieveTitleScrollView != null)
            AchieveTitleScrollView.ClearLayout(false);

        if (AchieveScrollView != null)
            AchieveScrollView.ClearLayout(false);

        
         UpdateAchieveList();
    }



    // Filters
    public void OnClick_Achieve_Quest()
    {
        // Each filter handler sets its flag to the opposite of the toggle's current value (value
        // true gives false), then rebuilds both lists.
        Filter_Achievement.Check_Toggle_Quest = !Filter_Achievement.Btn_Toggle_Quest.value;
        Refresh();
    }

    public void OnClick_Achieve_NPC()
    {
        Filter_Achievement.Check_Toggle_NPC = !Filter_Achievement.Btn_Toggle_NPC.value;
        Refresh();
    }

    public void OnClick_Achieve_Collection()
    {
        Filter_Achievement.Check_Toggle_Collection = !Filter_Achievement.Btn_Toggle_Collection.value;
        Refresh();
    }

    public void OnClick_Achieve_Mission()
    {
        Filter_Achievement.Check_Toggle_Mission = !Filter_Achievement.Btn_Toggle_Mission.value;
        Refresh();
    }


    public void OnClick_Title_Quest()
    {
        Filter_Title.Check_Toggle_Quest = !Filter_Title.Btn_Toggle_Quest.value;
        Refresh();
    }

    public void OnClick_Title_NPC()
    {
        Filter_Title.Check_Toggle_NPC = !Filter_Title.Btn_Toggle_NPC.value;
        Refresh();
    }

    public void OnClick_Title_Collection()
    {
        Filter_Title.Check_Toggle_Collection = !Filter_Title.Btn_Toggle_Collection.value;
        Refresh();
    }

    public void OnClick_Title_Mission()
    {
        Filter_Title.Check_Toggle_Mission = !Filter_Title.Btn_Toggle_Mission.value;
        Refresh();
    }
}


/// <summary>
/// Serializable so that each filter's toggles and flags can be set on the window in the inspector.
/// </summary>
[Serializable]
public class RsAchievementFilter
{
    public UIToggle Btn_Toggle_Quest;
    public UIToggle Btn_Toggle_NPC;
    public UIToggle Btn_Toggle_Collection;
    public UIToggle Btn_Toggle_Mission;

    /// <summary>
    /// Every flag starts true, so all four types show until a toggle or SetShortCut changes them.
    /// </summary>
    public bool Check_Toggle_Quest = true;
    public bool Check_Toggle_NPC = true;
    public bool Check_Toggle_Collection = true;
    public bool Check_Toggle_Mission = true;



    public void SetShortCut()
    {
        // Leaves only collection entries visible and pushes the flags onto the four toggles so
        // they match.
        Check_Toggle_Quest = false;
        Check_Toggle_NPC = false;
        Check_Toggle_Collection = true;
        Check_Toggle_Mission = false;

        Btn_Toggle_Quest.Set(Check_Toggle_Quest, true);
        Btn_Toggle_NPC.Set(Check_Toggle_NPC, true);
        Btn_Toggle_Collection.Set(Check_Toggle_Collection, true);
        Btn_Toggle_Mission.Set(Check_Toggle_Mission, true);
    }



    public bool CheckFilter(CDAchievementInfo AchieveInfo)
    {
        Type_AchieveFilterType type = AchieveInfo.AchievementData.AchieveFilterType;

        // Passes only when the type is one of these four and its flag is on; any other type always
        // fails.
        if ((type == Type_AchieveFilterType.AT_QUEST && Check_Toggle_Quest == true) ||
            (type == Type_AchieveFilterType.AT_NPC && Check_Toggle_NPC == true) ||
            (type == Type_AchieveFilterType.AT_COLLECTION && Check_Toggle_Collection == true) ||
            (type == Type_AchieveFilterType.AT_MISSION && Check_Toggle_Mission == true))
        {
                return true;
        }


        return false;
    }
}
