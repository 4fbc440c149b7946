public static partial class RsRequest
{
    #region GuestBook

    /// <summary>
    /// On SUCCESS the modified guestbook data goes to the guestbook write window and the handler
    /// returns PassThrough. Any other result returns NextExecute and leaves the window as it was.
    /// </summary>
    static ZenteDex.Network.eCommonResponse OnResGuestBook_Modify_Valrinor(ZenteDex.GameData.Ref_CmdResult cmdResult, ZenteDex.Network.ModifyGuestBookRes data, System.EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != ZenteDex.GameData.Ref_CmdResult.SUCCESS)
        {
            return ZenteDex.Network.eCommonResponse.NextExecute;
        }

        RsUIMode.WindowGuestBookWrite.OnModifyGuestbookComplete(data);
        return ZenteDex.Network.eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Works like OnResGuestBook_Modify_Valrinor, but the result goes to the friend guestbook write
    /// window.
    /// </summary>
    static ZenteDex.Network.eCommonResponse OnResGuestBook_Modify_Friend_Valrinor(ZenteDex.GameData.Ref_CmdResult cmdResult, ZenteDex.Network.ModifyGuestBookRes data, System.EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != ZenteDex.GameData.Ref_CmdResult.SUCCESS)
        {
            return ZenteDex.Network.eCommonResponse.NextExecute;
        }

        RsUIMode.WindowGuestBookFriendWrite.OnModifyGuestbookComplete(data);
        return ZenteDex.Network.eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Clears every guestbook entry by sending lastBookId as the request's guestBookId. The packet
    /// wait window is opened before the request and closed once the yield returns, so the two
    /// SetActivePacketWaitWindow calls must stay around the request.
    /// </summary>
    public static System.Collections.IEnumerator SetGuestBook_RemoveAll(string lastBookId)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce , true, false );

        ZenteDex.Network.RemoveAllGuestBookReq req = new ZenteDex.Network.RemoveAllGuestBookReq();
        req.guestBookId = lastBookId;

        // The coroutine waits here until the response has gone through
        // OnResGuestBook_RemoveAll_Valrinor.
        yield return RsNetwork.Get.RequestValrinor<ZenteDex.Network.RemoveAllGuestBookRes>(req, OnResGuestBook_RemoveAll_Valrinor);

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce , false, false );
    }

    /// <summary>
    /// On success this only tells the main guestbook window that everything was removed, and the
    /// response body is not read. Any other result returns NextExecute without touching the UI.
    /// </summary>
    static ZenteDex.Network.eCommonResponse OnResGuestBook_RemoveAll_Valrinor(ZenteDex.GameData.Ref_CmdResult cmdResult, ZenteDex.Network.RemoveAllGuestBookRes data, System.EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != ZenteDex.GameData.Ref_CmdResult.SUCCESS)
        {
            return ZenteDex.Network.eCommonResponse.NextExecute;
        }

        RsUIMode.WindowGuestBookMain.OnResRemoveAll();
        return ZenteDex.Network.eCommonResponse.PassThrough;
    }

    #endregion

    #region Achievement

    // ŔŻŔúŔÇ ľ÷Ŕűµż ¸®˝şĆ®¸¦ °»˝ĹÇŃ´Ů.
    public static System.Collections.IEnumerator GetAchievementMap(bool needCheckCollection = false)
    {
        // Fetches the full achievement list. Both branches send the same empty GetAchievementReq
        // and differ only in the response handler.
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce , true, false );

        ZenteDex.Network.GetAchievementReq req = new ZenteDex.Network.GetAchievementReq();


        // When needCheckCollection is false, OnResGetAchievementMap handles the response. When it
        // is true, OnResGetAchievementMap_CheckCollection handles it.
        if(!needCheckCollection)
            yield return RsNetwork.Get.RequestValrinor<ZenteDex.Network.GetAchievementRes>(req, OnResGetAchievementMap);
        else
            yield return RsNetwork.Get.RequestValrinor<ZenteDex.Network.GetAchievementRes>(req, OnResGetAchievementMap_CheckCollection);

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce , false, false );
    }

    /// <summary>
    /// Stores the server's achievement data, runs the collection achievement check and refreshes
    /// the achievement window's list. A failed result returns NextExecute before any state changes.
    /// </summary>
    static ZenteDex.Network.eCommonResponse OnResGetAchievementMap(ZenteDex.GameData.Ref_CmdResult cmdResult, ZenteDex.Network.GetAchievementRes data, System.EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != ZenteDex.GameData.Ref_CmdResult.SUCCESS)
        {
            return ZenteDex.Network.eCommonResponse.NextExecute;
        }

        RsGlobalUserMgr.Get.MyData.Achievement.SetByValrinor(data);

        // The flag is set to false before CheckCollectionAchievement runs, so each check starts
        // from false. The list refresh comes last so the window shows the data stored just above.
        Constants.Success_Update_Collection_Achieve = false;
        RsGlobalUserMgr.Get.MyData.CheckCollectionAchievement();
        RsUIMode.WindowAchievementMain.UpdateAchieveList();

        return ZenteDex.Network.eCommonResponse.PassThrough;
    }

    /// <summary>
    /// ˝ş˝ş·Î ÇŘÄż ľ÷ŔűŔ» ÇŃąř żĎ·áŔüż¬ÇŃ°ćżěżˇ ÄÝ·ŰĽÇŔ» ĽŇŔ¸·ÎĂĽĹ©ÇŘ ąÝżµ˝ĂĹ°±â°čÇąŔÖŔ˝
    /// comp ľČÇŃ»óĹÂŔĚ¸é ąŮ·Î żÍĽ­ ˛řĽö ŔÖ´Ů.
    /// </summary>
    public static System.Collections.IEnumerator GetAchievementMapForCollection()
    {
        // Sends the same GetAchievementReq as GetAchievementMap. Its handler passes true to
        // CheckCollectionAchievement and does not refresh the achievement window.
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce , true, false );

        ZenteDex.Network.GetAchievementReq req = new ZenteDex.Network.GetAchievementReq();


        yield return RsNetwork.Get.RequestValrinor<ZenteDex.Network.GetAchievementRes>(req, OnResGetAchievementMapForCollection);


        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce , false, false );
    }

    /// <summary>
    /// Follows the same steps as OnResGetAchievementMap, minus the window refresh, and passes true
    /// to the collection check.
    /// </summary>
    static ZenteDex.Network.eCommonResponse OnResGetAchievementMapForCollection(ZenteDex.GameData.Ref_CmdResult cmdResult, ZenteDex.Network.GetAchievementRes data, System.EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != ZenteDex.GameData.Ref_CmdResult.SUCCESS)
        {
            return ZenteDex.Network.eCommonResponse.NextExecute;
        }

        RsGlobalUserMgr.Get.MyData.Achievement.SetByValrinor(data);

        Constants.Success_Update_Collection_Achieve = false;
        RsGlobalUserMgr.Get.MyData.CheckCollectionAchievement(true);

        return ZenteDex.Network.eCommonResponse.PassThrough;
    }

    // ľ÷Ŕű żĎ·á żäĂ»
    public static System.Collections.IEnumerator Req_AchieveComplete(int achieveID)
    {
        // Records the id before sending so that OnResAchieveComplete can put it in its failure
        // log. The field holds one id, the one from the most recent call.
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce , true, false );
        completeId_temp = achieveID;

        ZenteDex.Network.FinishAchievementReq req = new ZenteDex.Network.FinishAchievementReq();
        req.achieveId = achieveID;

        // After this yield the coroutine goes on to RefreshRewardView for the same id. The
        // coroutine itself does not check whether the handler succeeded.
        yield return RsNetwork.Get.RequestValrinor<ZenteDex.Network.FinishAchievementRes>(req, OnResAchieveComplete);

        // żĎ·á Ăł¸®¸¦ ÇĎ°í ŔŻŔúżˇĽ­ ŔŻŔúŔÇ ľ÷Ŕűµż »óĹÂ¸¦ °ł˝ĹÇĎµµ·Ď ÇŃ´Ů.

        RsUIMode.WindowGuideBookDetail.RefreshRewardView(achieveID);

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce , false, false );
    }

    /// <summary>
    /// On failure, the Valrinor backend logs the recorded achievement id and the result code, and
    /// the handler returns NextExecute. On success it shows the reward HUD, applies the reward,
    /// overwrites the user's exp and level with the response values and notifies the achievement
    /// window.
    /// </summary>
    static ZenteDex.Network.eCommonResponse OnResAchieveComplete(ZenteDex.GameData.Ref_CmdResult cmdResult, ZenteDex.Network.FinishAchievementRes data, System.EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != ZenteDex.GameData.Ref_CmdResult.SUCCESS)
        {
            if(RsNetwork.Kind == eRsNetworkKind.Valrinor)
            {
                // Crash logging runs only on the Valrinor backend, where the id recorded in the
                // request coroutine is available.
                RsUtil.Fabric_Log(string.Format("Achievement Info : id = {0} / " , completeId_temp));
                // The result code goes in as text through cmdResult.ToString().
                RsUtil.Fabric_Exception("OnResAchieveComplete Fail", cmdResult.ToString(), 2);
            }

            return ZenteDex.Network.eCommonResponse.NextExecute;
        }

        // Any exception from the HUD, reward or UI steps is logged on Valrinor and then returns
        // PassThrough, the same as a clean success. Steps after the one that threw are skipped.
        try
        {
            // A null response skips every update and still returns PassThrough.
            if (data != null)
            {
                // şłĽö ÇĄ˝ĂżëŔ¸·Î ”éľîłŞ´Â HUD ÇĄ˝Ă˝ĂĹ˛´Ů.
                CDHudDisplay.SettingBegin(data.givenReward.reward);

                // ľ÷Ŕű żĎ·áČÄ żäĂ»ŔÇ °á°ú·Î ŔŻŔúŔÇ »óĹÂ°ˇ Ĺ©°Ô ąŮ˛î°í
                if (RsGlobalUserMgr.Get != null && RsGlobalUserMgr.Get.MyData != null) 
                {
                    // The reward is applied first, and then exp and level are set directly from
                    // the response. Whatever the reward step did to those two values is replaced
                    // by the server's numbers.
                    RsGlobalUserMgr.Get.MyData.SetByReward_Valrinor(data.givenReward);
                    {
                        if(data != null)
                        {
                            RsGlobalUserMgr.Get.MyData.LevelInfo.UserExp = data.userExp;
                            RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel = data.userLevel;
                        }
                    }
                }

                // The achievement window is notified only after the user data above has been
                // updated.
                RsUIMode.WindowAchievementMain.OnRes_AchieveComplete_Valrinor();
            }
        }
        catch (System.Exception e)
        {
            if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
            {
                RsUtil.Fabric_Exception("OnResAchieveComplete Exception", e.ToString(), 2);
            }

            return ZenteDex.Network.eCommonResponse.PassThrough;
        }

        return ZenteDex.Network.eCommonResponse.PassThrough;
    }

    //ÄŞČŁ ŔÎŔç ľ÷Ŕű ąöĆ°
    public static System.Collections.IEnumerator Req_UseAchieveTitle(int achieveID)
    {
        // Sets the displayed title to the given achievement. On Valrinor the whole profile is
        // resent. On the other backend a dedicated title request carries both the id and the title
        // text.
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true, false);

        // Valrinor has no separate title request. The whole profile is resent with the current
        // nickname, gender, birthday, message and birthday visibility, so only the title changes.
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            // Valrinor
            ZenteDex.GameContext.CDProfile _my_profile = RsGlobalUserMgr.Get.MyData.Profile;

            ZenteDex.Network.SetProfileReq req_Valrinor = new ZenteDex.Network.SetProfileReq();
            req_Valrinor.nickname = _my_profile.NickName;
            req_Valrinor.gender = _my_profile.Gender;
            // The profile stores Birthday as a DateTime, and the request takes it as a Unix
            // timestamp.
            req_Valrinor.birthday = RsUtil.DateTimeToUnixTimeStamp(_my_profile.Birthday);
            // The handler treats titleId 0 as no title and shows an empty string, so sending 0
            // clears the title.
            req_Valrinor.titleId = achieveID;
            req_Valrinor.todayWords = _my_profile.TodayMessage;
            req_Valrinor.showBirthDay = _my_profile.ShowBirthday;

            yield return RsNetwork.Get.RequestValrinor<ZenteDex.Network.SetProfileRes>(req_Valrinor, Res_UseAchieveTitle_Valrinor);
        }
        else
        {
            // The other backend sends the title text along with the id. Its handler copies both
            // back from the response.
            ZenteDex.Network.REQ_ACHIEVEMENT_USETITLE request = new ZenteDex.Network.REQ_ACHIEVEMENT_USETITLE();
            request.Achive_ID = achieveID;

            // Only a positive id is looked up in DBC_AchieveInfoTable. For example, achieveID 0
            // sends Text_Title as an empty string, while achieveID 12 sends that row's TitleName.
            if (0 < achieveID)
            {
                request.Text_Title = ZenteDex.GameData.DBC_AchieveInfoTable.GetData(achieveID).TitleName;
            }
            else
            {
                request.Text_Title = string.Empty;
            }

            // This branch uses Request rather than RequestValrinor, and its handler takes three
            // parameters with no subInfo.
            yield return RsNetwork.Get.Request<ZenteDex.Network.RES_ACHIEVEMENT_USETITLE>(request, Res_UseAchieveTitle);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false);
    }

    /// <summary>
    /// Copies the title id and text from the response into the profile. It then refreshes the
    /// profile popup, the achievement window's title button and the room character's label, in that
    /// order.
    /// </summary>
    static ZenteDex.Network.eCommonResponse Res_UseAchieveTitle(ZenteDex.GameData.Ref_CmdResult cmdResult, ZenteDex.Network.RES_ACHIEVEMENT_USETITLE res, System.EventArgs args)
    {
        if (cmdResult != ZenteDex.GameData.Ref_CmdResult.SUCCESS)
        {
            return ZenteDex.Network.eCommonResponse.NextExecute;
        }

        RsGlobalUserMgr.Get.MyData.Profile.TitleID = res.Achive_ID;
        RsGlobalUserMgr.Get.MyData.Profile.Title = res.Text_Title;

        ZenteDex.GameContext.CDPopupProfile.Get.SetProfilePopup();
        RsUIMode.WindowAchievementMain.EventExecuteTitleButtonChange();

        // ŔŰŔ§”µ µżŔĎ CharHandler UI °ÔĽÓ°»˝Ĺ
        if(RsObjectHandler.UniqueRoomCharHandler != null)
        {
            // The label is rebuilt from the profile's nickname and the new title. It is skipped
            // when no room character handler exists.
            RsObjectHandler.UniqueRoomCharHandler.SetTitle(RsGlobalUserMgr.Get.MyData.Profile.NickName, RsGlobalUserMgr.Get.MyData.Profile.Title);
        }

        return ZenteDex.Network.eCommonResponse.PassThrough;
    }

    /// <summary>
    /// The Valrinor response carries only titleId, so the text is resolved locally. For example,
    /// titleId 0 gives an empty string and any other id gives DBC_AchieveInfoTable's TitleName for
    /// it. The UI refresh steps match Res_UseAchieveTitle.
    /// </summary>
    static ZenteDex.Network.eCommonResponse Res_UseAchieveTitle_Valrinor(ZenteDex.GameData.Ref_CmdResult cmdResult, ZenteDex.Network.SetProfileRes res, System.EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != ZenteDex.GameData.Ref_CmdResult.SUCCESS)
        {
            return ZenteDex.Network.eCommonResponse.NextExecute;
        }

        RsGlobalUserMgr.Get.MyData.Profile.TitleID  = res.profile.titleId;
        RsGlobalUserMgr.Get.MyData.Profile.Title    = (res.profile.titleId == 0 ? string.Empty : ZenteDex.GameData.DBC_AchieveInfoTable.GetData(res.profile.titleId).TitleName);

        ZenteDex.GameContext.CDPopupProfile.Get.SetProfilePopup();
        RsUIMode.WindowAchievementMain.EventExecuteTitleButtonChange();

        // ŔŰŔ§”µ µżŔĎ CharHandler UI °ÔĽÓ°»˝Ĺ
        if(RsObjectHandler.UniqueRoomCharHandler != null)
        {
            RsObjectHandler.UniqueRoomCharHandler.SetTitle(RsGlobalUserMgr.Get.MyData.Profile.NickName, RsGlobalUserMgr.Get.MyData.Profile.Title);
        }

        return ZenteDex.Network.eCommonResponse.PassThrough;
    }

    #endregion

    #region TutorialSave

    /// <summary>
    /// Saves tutorial progress at savePointId. If the gather tool menu is open, it is closed first.
    /// </summary>
    public static System.Collections.IEnumerator Req_TutorialSave(int savePointId)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true, false);

        if (RsUIGlobalWindowMgr.Get.IsShowWindow(eRsWindowType.Farming_GatherTool))
        {
            RsUIWindow.CloseWindow(RsUIMode.WindowMenuGatherTool);
        }

        // Set to false before the request goes out, so the flag reads false while the save is
        // pending.
        RsTutorialManager.GET.IsSaveComplete = false;

        ZenteDex.Network.SaveTutorialReq req = new ZenteDex.Network.SaveTutorialReq();
        req.savePointId = savePointId;

        yield return RsNetwork.Get.RequestValrinor<ZenteDex.Network.SaveTutorialRes>(req, OnRes_TutorialSave);

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false);
    }

    /// <summary>
    /// ALREADY_COMPLETED_TUTORIAL is checked before the generic failure test. It returns
    /// PassThrough instead of NextExecute and stores nothing.
    /// </summary>
    private static ZenteDex.Network.eCommonResponse OnRes_TutorialSave(ZenteDex.GameData.Ref_CmdResult cmdResult, ZenteDex.Network.SaveTutorialRes data, System.EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult == ZenteDex.GameData.Ref_CmdResult.ALREADY_COMPLETED_TUTORIAL)
        {
            return ZenteDex.Network.eCommonResponse.PassThrough;
        }

        if (cmdResult != ZenteDex.GameData.Ref_CmdResult.SUCCESS)
        {
            return ZenteDex.Network.eCommonResponse.NextExecute;
        }

        try
        {
            // The action log is written only when the save point's row exists, belongs to tutorial
            // 1 and RsPlatformMgr.IsInstancing is true. For example, a save point of tutorial 2 is
            // only stored.
            ZenteDex.GameData.DBC_TutorialSavePoint tut_data = ZenteDex.GameData.DBC_TutorialSavePoint.GetData(data.savePointId);

            if (tut_data != null && tut_data.TutorialId == 1 && RsPlatformMgr.IsInstancing)
            {
                RsPlatformMgr.Get.Write_ActionLog_TutorialComplete(data.savePointId);
            }

            // The tutorial state is stored after the optional log. If the lookup or the log
            // throws, this line is skipped.
            RsGlobalUserMgr.Get.MyData.Tutorial.SetByValrinor(data);
        }
        catch (System.Exception)
        {
            // Any exception is swallowed and reported as PassThrough, the same as success.
            return ZenteDex.Network.eCommonResponse.PassThrough;
        }

        return ZenteDex.Network.eCommonResponse.PassThrough;
    }

    #endregion

    #region TutorialReward
    /// <summary>
    /// The parameter names differ from the fields they fill: savePointId goes into tutorialId and
    /// rewardId into tutorialStep.
    /// </summary>
    public static System.Collections.IEnumerator Req_TutorialReward(int savePointId, int rewardId)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true, false);

        ZenteDex.Network.RewardTutorialReq req = new ZenteDex.Network.RewardTutorialReq();
        req.tutorialId = savePointId;
        req.tutorialStep = rewardId;

        yield return RsNetwork.Get.RequestValrinor<ZenteDex.Network.RewardTutorialRes>(req, OnRes_TutorialReward);

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false, false);
    }

    /// <summary>
    /// This handler only maps the result code. No local state changes here on success or failure.
    /// </summary>
    static ZenteDex.Network.eCommonResponse OnRes_TutorialReward(ZenteDex.GameData.Ref_CmdResult cmdResult, ZenteDex.Network.RewardTutorialRes data, System.EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != ZenteDex.GameData.Ref_CmdResult.SUCCESS)
        {
            return ZenteDex.Network.eCommonResponse.NextExecute;
        }

        return ZenteDex.Network.eCommonResponse.PassThrough;
    }

    #endregion


    /// <summary>
    /// Buys a lucky box on Valrinor by ticket, for free or with money, tagging the request with the
    /// current channel, field and shown lucky box group.
    /// </summary>
    public static System.Collections.IEnumerator _Buy_LuckyBox(RsLuckyBoxData data, bool bUseTicket, bool bBuyTen)
    {
        // A null box leaves before the wait window is opened, so nothing needs closing.
        if(null == data)
        {
            yield break;
        }

        int nChannel = 0;
        int nField = 0;

        // In a Square the channel and field come from RsSquareMgr. Elsewhere the channel is 0 and
        // the field is the home's current field. ChangeMPointToItem repeats this rule.
        if (ObjectManager.instance.CurFieldType == FieldType.Square)
        {
            nChannel = RsSquareMgr.Get.m_CurChannelID;
            nField = RsSquareMgr.Get.mSquare_ID;
        }
        else
        {
            nChannel = 0;
            nField = RsGlobalUserMgr.Get.MyData.Home.CurrentFieldID;
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce , true, false );

        // Off Valrinor no request is built and SetDummyResult supplies the result.
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            if(bUseTicket)
            {
                ZenteDex.Network.BuyLuckyBoxTicketReq req = new ZenteDex.Network.BuyLuckyBoxTicketReq();
                req.luckyBoxId = data.LBId;
                req.ticketItemId = data.ticketId;
                req.luckyBoxGroupId = RsLuckyBoxMgr.ShowLuckyBoxGroup;
                req.fieldId = nField;
                req.channelNumber = nChannel;

                // A ten-buy with a ticket sends TicketLBMaxCount rather than 10. A single buy
                // sends 1.
                req.count = bBuyTen ? ZenteDex.GameContext.CDLuckyBoxInfo.Get.TicketLBMaxCount : 1;

                yield return RsNetwork.Get.RequestValrinor<ZenteDex.Network.BuyLuckyBoxTicketRes>(req, Res_Buy_LuckyBox_Ticket);
            }
            else
            {
                // The free request has no count field, so bBuyTen makes no difference for a FREE
                // box.
                if (data.priceType == ZenteDex.GameData.Type_LBBuyPriceType.FREE)
                {
                    ZenteDex.Network.BuyFreeLuckyBoxReq req = new ZenteDex.Network.BuyFreeLuckyBoxReq();
                    req.luckyBoxId = data.LBId;
                    req.luckyBoxGroupId = RsLuckyBoxMgr.ShowLuckyBoxGroup;
                    req.fieldId = nField;
                    req.channelNumber = nChannel;

                    yield return RsNetwork.Get.RequestValrinor<ZenteDex.Network.BuyFreeLuckyBoxRes>(req, Res_Buy_LuckyBox_Free);
                }
                else
                {
                    ZenteDex.Network.BuyLuckyBoxMoneyReq req = new ZenteDex.Network.BuyLuckyBoxMoneyReq();
                    req.luckyBoxId = data.LBId;
                    req.luckyBoxGroupId = RsLuckyBoxMgr.ShowLuckyBoxGroup;
                    req.fieldId = nField;
                    // A money purchase sends a fixed count: 10 when bBuyTen is true, otherwise 1.
                    req.count = bBuyTen ? 10 : 1;
                    req.channelNumber = nChannel;

                    yield return RsNetwork.Get.RequestValrinor<ZenteDex.Network.BuyLuckyBoxMoneyRes>(req, Res_Buy_LuckyBox_Goods);
                }
            }
        }
        else
        {
            // Off the Valrinor backend, no request is sent and a dummy result is shown locally.
            RsLuckyBoxMgr.Get.SetDummyResult();
        }

        // Reached on every path that passed the null check, so the wait window opened above is
        // always closed.
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce , false, false );
    }

    /// <summary>
    /// There are three outcomes. An expired box shows the time-over message and returns
    /// PassThrough. SUCCESS updates the user and shows the rewards. Every other result returns
    /// NextExecute.
    /// </summary>
    public static ZenteDex.Network.eCommonResponse Res_Buy_LuckyBox_Ticket(ZenteDex.GameData.Ref_CmdResult cmdResult , ZenteDex.Network.BuyLuckyBoxTicketRes res , System.EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
    {
        // Item °ü·Ă şńÁ¤»ó Ref_CmdResult.ALREADY_EXIST_ITEM żäĂ»ŔĚ ˝ÇĆĐ IEnumeratorżˇĽ­ Notice Ăł¸®°ˇ µÇ±â ¶õ¶§Ą®żˇ À§ şÎşĐŔ» Ŕ¸ąć ČŁĂâ Ăł¸®ÇÔ

        if (cmdResult == ZenteDex.GameData.Ref_CmdResult.INVALID_LUCKYBOX_ACTIVELTIME)
        {
            // ˝Ă°Ł ¸¸·áµÇ¸éżř ±âş» °ŞŔ¸·Î
            RsLuckyBoxMgr.Get.ShowTimeoverMsgBox();
            return ZenteDex.Network.eCommonResponse.PassThrough;
        }
        else if (cmdResult == ZenteDex.GameData.Ref_CmdResult.SUCCESS)
        {
            // ŔŻŔúżˇ Çŕżîąé˝ş ľ÷µĄŔĚĆ®(żäĂ»ŔÇ Çŕżîąé˝ş percentOfMPointsBoxRewards żˇĽ­ »ĚľĆ łŞżČ)
            //LuckyBoxDB µżŔűŔ¸·Î Ăł¸®«ŔżŔĂł¸®-> ĽłŔĚ¸¸łŞĽÓŔżĂł¸®(żäĂ»ŔÇ Çŕżîąé˝ş”ö¸ŁŔç ĽłŔĚ¸¸łŞĽÓ ş°µµ Ăł¸®ÇĘżä.)
            RsGlobalUserMgr.Get.MyData.UpdateByLuckyboxTicket_Valrinor(res);
            // The order is fixed: user data from the response first, then the reward id list with
            // false, then a general UI refresh.
            RsLuckyBoxMgr.Get.SetBuyResult(res.rewardIds, false);
            RsUtil.UpdateUIByChange();
            return ZenteDex.Network.eCommonResponse.PassThrough;
        }
        else
        {
            return ZenteDex.Network.eCommonResponse.NextExecute;
        }
    }

    /// <summary>
    /// Follows the same three outcomes as the ticket handler. A free purchase returns a single
    /// rewardId, and the handler also stores the response's user lucky box info for the selected
    /// box.
    /// </summary>
    public static ZenteDex.Network.eCommonResponse Res_Buy_LuckyBox_Free(ZenteDex.GameData.Ref_CmdResult cmdResult , ZenteDex.Network.BuyFreeLuckyBoxRes res , System.EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
    {
        //şńÁ¤»ó Ref_CmdResult.ALREADY_EXIST_ITEM żäĂ»ŔĚ ˝ÇĆĐ IEnumeratorżˇĽ­ Notice Ăł¸®°ˇ µÇ±â ¶õ¶§Ą®żˇ À§ şÎşĐŔ» Ŕ¸ąć ČŁĂâ Ăł¸®ÇÔ

        if (cmdResult == ZenteDex.GameData.Ref_CmdResult.INVALID_LUCKYBOX_ACTIVELTIME)
        {
            // ˝Ă°Ł ¸¸·áµÇ¸éżř ±âş» °ŞŔ¸·Î
            RsLuckyBoxMgr.Get.ShowTimeoverMsgBox();
            return ZenteDex.Network.eCommonResponse.PassThrough;
        }
        else if (cmdResult == ZenteDex.GameData.Ref_CmdResult.SUCCESS)
        {
            // ˝ş˝ş·Î ąŢľĆżÂ .percentOfMPointsBoxRewards(Ľ­ąö ŔúŔĺ żÍ Ĺ¬¶óżˇĽ­ ˝Ě ąĎÁř°Ş, łŞČÖľÖ ŔĎ°ćżěżˇĽ­ ˝Ě)°ćżěżˇ¸¸ żäĂ» ş¸łŔ šŢŔ¸¸é Çŕżî¸Ú´ĎÁř ¸Ůàü±â binary.job&ľ÷żˇĽ­ ¸ÕŔú ĂĽĹ©ÇŘľßÇÔ..
            RsGlobalUserMgr.Get.MyData.UpdateByLuckyboxFree_Valrinor(res);
            // This SetBuyResult overload takes one reward id, unlike the list used by the ticket
            // and money handlers.
            RsLuckyBoxMgr.Get.SetBuyResult(res.rewardId);
            RsLuckyBoxMgr.Get.SetSelectedUserLuckyBoxInfo(res.userLuckyBoxInfo);
            RsUtil.UpdateUIByChange();
            return ZenteDex.Network.eCommonResponse.PassThrough;
        }

        else
        {
            return ZenteDex.Network.eCommonResponse.NextExecute;
        }
    }

    /// <summary>
    /// Follows the same three outcomes and the same update order as Res_Buy_LuckyBox_Ticket, but
    /// the user data comes from the money purchase response.
    /// </summary>
    public static ZenteDex.Network.eCommonResponse Res_Buy_LuckyBox_Goods(ZenteDex.GameData.Ref_CmdResult cmdResult , ZenteDex.Network.BuyLuckyBoxMoneyRes res , System.EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
    {
        //şńÁ¤»ó Ref_CmdResult.ALREADY_EXIST_ITEM żäĂ»ŔĚ ˝ÇĆĐ IEnumeratorżˇĽ­ Notice Ăł¸®°ˇ µÇ±â ¶õ¶§Ą®żˇ À§ şÎşĐŔ» Ŕ¸ąć ČŁĂâ Ăł¸®ÇÔ

        if (cmdResult == ZenteDex.GameData.Ref_CmdResult.INVALID_LUCKYBOX_ACTIVELTIME)
        {
            // ˝Ă°Ł ¸¸·áµÇ¸éżř ±âş» °ŞŔ¸·Î
            RsLuckyBoxMgr.Get.ShowTimeoverMsgBox();
            return ZenteDex.Network.eCommonResponse.PassThrough;
        }
        else if (cmdResult == ZenteDex.GameData.Ref_CmdResult.SUCCESS)
        {
            // ŔŻŔúżˇ Çŕżîąé˝ş ľ÷µĄŔĚĆ®(żäĂ»ŔÇ Çŕżîąé˝ş percentOfMPointsBoxRewards żˇĽ­ »ĚľĆ łŞżČ)
            //LuckyBoxDB µżŔűŔ¸·Î Ăł¸®«ŔżŔĂł¸®-> ĽłŔĚ¸¸łŞĽÓŔżĂł¸®(żäĂ»ŔÇ Çŕżîąé˝ş”ö¸ŁŔç ĽłŔĚ¸¸łŞĽÓ ş°µµ Ăł¸®ÇĘżä.)
            RsGlobalUserMgr.Get.MyData.UpdateByLuckyboxGoods_Valrinor(res);
            RsLuckyBoxMgr.Get.SetBuyResult(res.rewardIds, false);
            RsUtil.UpdateUIByChange();
            return ZenteDex.Network.eCommonResponse.PassThrough;
        }
        else
        {
            return ZenteDex.Network.eCommonResponse.NextExecute;
        }
    }

    /// <summary>
    /// Fetches per-reward daily counts for one lucky box. Off Valrinor only the wait window is
    /// toggled and no request is sent.
    /// </summary>
    public static System.Collections.IEnumerator _Daily_LuckyBoxRewardCount(int lbid)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce , true, false );

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            ZenteDex.Network.GetDailyLuckyBoxRewardCountReq req = new ZenteDex.Network.GetDailyLuckyBoxRewardCountReq();
            req.luckyBoxId = lbid;

            yield return RsNetwork.Get.RequestValrinor<ZenteDex.Network.GetDailyLuckyBoxRewardCountRes>(req, Res__Daily_LuckyBoxRewardCount);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce , false, false );
    }

    /// <summary>
    /// On success the counts are stored and then the lucky box info popup re-lays its scroll list,
    /// so the list is drawn from the new counts. Any other result returns NextExecute.
    /// </summary>
    public static ZenteDex.Network.eCommonResponse Res__Daily_LuckyBoxRewardCount(ZenteDex.GameData.Ref_CmdResult cmdResult , ZenteDex.Network.GetDailyLuckyBoxRewardCountRes res, System.EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
    {      
        if (cmdResult == ZenteDex.GameData.Ref_CmdResult.SUCCESS)
        {
            RsLuckyBoxMgr.Get.SetLuckyBoxDailyReward(res.rewardCounts);
            RsUIWindowLuckyBoxInfo info = RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowLuckyBoxInfo>(eRsWindowType.LuckyBox_Popup_Info);
            info.UpdateLayoutScroll();
            return ZenteDex.Network.eCommonResponse.PassThrough;
        }
        else
        {
            return ZenteDex.Network.eCommonResponse.NextExecute;
        }
    }

    //Ćů¸łĆ®->ľĆŔĚĹŰ şŻČŻ
    public static void ChangeMPointToItem(int luckyBoxId, int luckyBoxRewardId)
    {
        // Exchanges M points for one lucky box reward item, using the same Square or home channel
        // and field rule as _Buy_LuckyBox.
        int nChannel = 0;
        int nField = 0;

        if (ObjectManager.instance.CurFieldType == FieldType.Square)
        {
            nChannel = RsSquareMgr.Get.m_CurChannelID;
            nField = RsSquareMgr.Get.mSquare_ID;
        }
        else
        {
            nChannel = 0;
            nField = RsGlobalUserMgr.Get.MyData.Home.CurrentFieldID;
        }

        // Both response handlers build their one-element result list from this field, so it is set
        // before the request starts.
        m_luckyBoxRewardId = luckyBoxRewardId;
        // RsTask runs the coroutine, so this method returns before the request completes.
        RsTask.Get.Request(_ChangeMPointToItem(luckyBoxId, luckyBoxRewardId, nChannel, RsLuckyBoxMgr.ShowLuckyBoxGroup, nField));
    }

    //Ćů¸łĆ®->ľĆŔĚĹŰ кҚČ Ó®ۚŘӘŰ°łŞԴ¹ŞԴ
    public static System.Collections.IEnumerator _ChangeMPointToItem(int luckyBoxId, int luckyBoxRewardId, int channelNumber, int luckyBoxGroupId, int fieldId)
    {
        // ÁßşąŔ¸·Î żäĂ»µÉ Ľö ŔÖ±â ¶§ą®żˇ żäĂ» µéľîżÂ °ÍżˇĽ­ó˝ŔŰŔ¸·Î şýąŮ·Î
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce , true, false );

        // Valrinor sends BuyLuckyBoxGoodsReq. The other backend sends REQ_CHANGEMPOINTTOITEM with
        // the same five values under m_ prefixed field names.
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            ZenteDex.Network.BuyLuckyBoxGoodsReq req = new ZenteDex.Network.BuyLuckyBoxGoodsReq();
            req.luckyBoxId = luckyBoxId;
            req.luckyBoxRewardId = luckyBoxRewardId;
            req.channelNumber = channelNumber;
            req.luckyBoxGroupId = luckyBoxGroupId;
            req.fieldId = fieldId ;

            yield return RsNetwork.Get.RequestValrinor<ZenteDex.Network.BuyLuckyBoxGoodsRes>(req, Res_ChangeMPointToItem_Valrinor);
        }
        else
        {
            ZenteDex.Network.REQ_CHANGEMPOINTTOITEM req = new ZenteDex.Network.REQ_CHANGEMPOINTTOITEM();
            req.m_luckyBoxId = luckyBoxId;
            req.m_luckyBoxRewardId = luckyBoxRewardId;
            req.m_channelNumer = channelNumber;
            req.m_luckyBoxGroupId = luckyBoxGroupId;
            req.m_fieldId = fieldId;

            // This backend uses Request with a three-parameter handler,
            // Res_ChangeMPointToItem_Client.
            yield return RsNetwork.Get.Request<ZenteDex.Network.RES_CHANGEMPOINTTOITEM>(req, Res_ChangeMPointToItem_Client);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce , false, false );
    }

    /// <summary>
    /// On success it closes the M-point change and info windows if they exist, updates the user
    /// data from the response, and then shows the exchanged reward. Any other result returns
    /// NextExecute.
    /// </summary>
    public static ZenteDex.Network.eCommonResponse Res_ChangeMPointToItem_Valrinor(ZenteDex.GameData.Ref_CmdResult cmdResult , ZenteDex.Network.BuyLuckyBoxGoodsRes res , System.EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult == ZenteDex.GameData.Ref_CmdResult.SUCCESS)
        {
            //LuckyBoxDB µżŔűŔ¸·Î Ăł¸®«ŔżŔĂł¸®-> ĽłŔĚ¸¸łŞĽÓŔżĂł¸®(żäĂ»ŔÇ Çŕżîąé˝ş”ö¸ŁŔç ĽłŔĚ¸¸łŞĽÓ ş°µµ Ăł¸®ÇĘżä.)
            if (RsUIMode.WindowLuckyBoxMPointChange != null)
            {
                RsUIWindow.CloseWindow(RsUIMode.WindowLuckyBoxMPointChange);
            }

            if (RsUIMode.WindowLuckyBoxMPointInfo != null)
            {
                RsUIWindow.CloseWindow(RsUIMode.WindowLuckyBoxMPointInfo);
            }

            RsGlobalUserMgr.Get.MyData.UpdateByLuckyBoxMPoint_Valrinor(res);

            // The list always holds exactly one id, the stored m_luckyBoxRewardId. For example,
            // luckyBoxRewardId 7 gives [7]. The true passed to SetBuyResult differs from the false
            // used by the purchase handlers.
            System.Collections.Generic.List<int> rewardDBIdList = new System.Collections.Generic.List<int>();
            rewardDBIdList.Add(m_luckyBoxRewardId);
            RsLuckyBoxMgr.Get.SetBuyResult(rewardDBIdList, true);

            return ZenteDex.Network.eCommonResponse.PassThrough;
        }
        else
        {
            return ZenteDex.Network.eCommonResponse.NextExecute;
        }
    }

    /// <summary>
    /// The other backend returns DB records instead. The profile is replaced first, then the
    /// inventory is updated from the modified info together with the postbox and equipped items.
    /// The window closing and result steps match the Valrinor handler.
    /// </summary>
    public static ZenteDex.Network.eCommonResponse Res_ChangeMPointToItem_Client(ZenteDex.GameData.Ref_CmdResult cmdResult , ZenteDex.Network.RES_CHANGEMPOINTTOITEM res , System.EventArgs args)
    {
        if (cmdResult == ZenteDex.GameData.Ref_CmdResult.SUCCESS)
        {
            // łŞČÖľÖŔÇ ¸ŢŔĎ ąÝżµ(Item, Profile:»çżëµČ ĆůĆ÷)
            RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.m_dbProfile);
            RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(res.m_modifiedInfo,
                RsGlobalUserMgr.Get.MyData.PostBox,
                RsGlobalUserMgr.Get.MyData.Char.EquipItems);

            if (RsUIMode.WindowLuckyBoxMPointChange != null)
            {
                RsUIWindow.CloseWindow(RsUIMode.WindowLuckyBoxMPointChange);
            }

            if (RsUIMode.WindowLuckyBoxMPointInfo != null)
            {
                RsUIWindow.CloseWindow(RsUIMode.WindowLuckyBoxMPointInfo);
            }

			System.Collections.Generic.List<int> rewardDBIdList = new System.Collections.Generic.List<int>();
			rewardDBIdList.Add(m_luckyBoxRewardId);
            RsLuckyBoxMgr.Get.SetBuyResult(rewardDBIdList, true);

            return ZenteDex.Network.eCommonResponse.PassThrough;
        }
        else
        {
            return ZenteDex.Network.eCommonResponse.NextExecute;
        } 
    }

    //°łŔÎ ĽłÁ¤(°Ë»ö şń˝Ă±â, ĽżÇÁĆňĆĽ ÇŃ±Ű żë·® ÁŮŔÔ±«¸˛)
    public static System.Collections.IEnumerator EditAllowGift()
    {
        // Sends the profile's current PresentAllowType, so the profile must already hold the new
        // setting when this runs. No wait window is shown, and off Valrinor nothing is sent.
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            ZenteDex.Network.SetPresentAllowTypeReq req = new ZenteDex.Network.SetPresentAllowTypeReq();
            req.presentAllowType = RsGlobalUserMgr.Get.MyData.Profile.PresentAllowType;

            yield return RsNetwork.Get.RequestValrinor<ZenteDex.Network.Res_Valrinor>(req, OnResAllowGift_Valrinor);
        }
    }

    /// <summary>
    /// This handler only maps the result code and changes no local state.
    /// </summary>
    static ZenteDex.Network.eCommonResponse OnResAllowGift_Valrinor(ZenteDex.GameData.Ref_CmdResult cmdResult, ZenteDex.Network.Res_Valrinor data, System.EventArgs args, ZenteDex.Network.Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != ZenteDex.GameData.Ref_CmdResult.SUCCESS)
        {
            return ZenteDex.Network.eCommonResponse.NextExecute;
        }

        return ZenteDex.Network.eCommonResponse.PassThrough;
    }
}
