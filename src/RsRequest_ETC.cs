/*
 * Wraps several user requests to the game server as coroutines: nickname change, coupon use, NPC
 * affection fetch, greeting messages, NPC food invitation, cooldown purchase, collection book
 * items and room purchase. Most coroutines show a wait window or input lock under an eRsLock key,
 * choose a packet format by RsNetwork.Kind (Valrinor or Client), yield on the RsNetwork request
 * with a static callback, then release the same lock key. Callbacks return NextExecute for
 * failures they leave unhandled and PassThrough once handled. On success they write into
 * RsGlobalUserMgr.Get.MyData and refresh the matching window. Food invitation passes field object
 * keys from request to callback through static ResEatFood fields.
 */
using System.Collections;
using ZenteDex.GameContext;
using ZenteDex.Network;
using ZenteDex.GameData;
using UnityEngine;


public static partial class RsRequest
{
    /// <summary>
    /// 닉네임 변경 요청
    /// </summary>
    /// <param name="nickName"></param>
    /// <param name="cash"></param>
    /// <returns></returns>
	public static IEnumerator _ChangeNickName(string nickName, int cash = 0)
    {

		// The wait window is switched on and off under the same _ChangeNickName key around
		// whichever request runs. If Kind is neither Valrinor nor Client, it goes on and straight
		// off with no request.
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._ChangeNickName, true);


        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            // Only the nickname goes into the Valrinor packet. The cash argument is sent only by
            // the Client packet below.
            ChangeNicknameReq req = new ChangeNicknameReq();
            req.nickname = nickName;

			yield return RsNetwork.Get.RequestValrinor<ChangeNicknameRes>(req, OnResChangeNickName_Valrinor);
        }
        else if (RsNetwork.Kind == eRsNetworkKind.Client)
        {
            REQ_CHANGE_NICKNAME req = new REQ_CHANGE_NICKNAME();
            req.m_NickName = nickName;
            req.m_Cash = cash;

			yield return RsNetwork.Get.Request<RES_CHANGE_NICKNAME>(req, OnResChangeNickName_Client);
        }

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._ChangeNickName, false);
	}

    private static eCommonResponse OnResChangeNickName_Valrinor(Ref_CmdResult cmdResult, ChangeNicknameRes data, System.EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        // Any non-SUCCESS result returns NextExecute without notifying the nickname window. The
        // window receives the response only on success.
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        RsUIMode.WindowNickNameChange.OnResChangeNickname_Valrinor(data);

        return eCommonResponse.PassThrough;
    }

    private static eCommonResponse OnResChangeNickName_Client(Ref_CmdResult cmdResult, RES_CHANGE_NICKNAME data, System.EventArgs args)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}

        // The Client response carries a DB profile, so the local profile is overwritten before the
        // window is told. The Valrinor callback makes no profile update here.
        RsGlobalUserMgr.Get.MyData.Profile.SetByDB(data.m_DbProfile);
        RsUIMode.WindowNickNameChange.OnResChangeNicname_Client(data);

		return eCommonResponse.PassThrough;
	}


    /// <summary>
    /// 쿠폰 사용 요청
    /// </summary>
    /// <param name="couponCode"></param>
    /// <returns></returns>
    public static IEnumerator _UseCoupon(string couponCode)
    {
        // Uses the CheckOnce lock key, which is also used by the NPC affection and collection book
        // requests. Only Valrinor sends a request; for any other kind the wait window is switched
        // on and straight off.
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            UseCouponReq req = new UseCouponReq();
            req.code = couponCode;

            yield return RsNetwork.Get.RequestValrinor<UseCouponRes>(req, OnResUseCoupon_Valrinor);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
    }

    private static ZenteDex.Network.eCommonResponse OnResUseCoupon_Valrinor(Ref_CmdResult cmdResult,
                                            ZenteDex.Network.UseCouponRes data, System.EventArgs args,
                                            ZenteDex.Network.Res_ValrinorSubInfo subInfo)
    {
        // On failure no popup method is called. On success the whole response goes to the coupon
        // input popup.
        if (cmdResult != ZenteDex.GameData.Ref_CmdResult.SUCCESS)
        {
            return ZenteDex.Network.eCommonResponse.NextExecute;
        }

        RsUIMode.WindowPopupCouponInput.OnResSubmitCoupon_Valrinor(data);

        return ZenteDex.Network.eCommonResponse.PassThrough;
    }


    public static IEnumerator _GetNPCGFinfo()
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            // The request is sent exactly as constructed, with no fields set.
            GetGFInfosReq req = new ZenteDex.Network.GetGFInfosReq();

            yield return RsNetwork.Get.RequestValrinor<ZenteDex.Network.GetGFInfosRes>(req, OnResGetNPCGFinfo_Valrinor);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
    }

	private static ZenteDex.Network.eCommonResponse OnResGetNPCGFinfo_Valrinor(Ref_CmdResult cmdResult,
																		   ZenteDex.Network.GetGFInfosRes data, System.EventArgs args,
																		   ZenteDex.Network.Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != ZenteDex.GameData.Ref_CmdResult.SUCCESS)
		{
			return ZenteDex.Network.eCommonResponse.NextExecute;
		}

        // The server's list of NPC affection exps replaces the local GFInfo through SetByValrinor,
        // and the guide book main window is then refreshed.
        RsGlobalUserMgr.Get.MyData.GFInfo.SetByValrinor(data.npcGoodFeelExps);
		RsUIMode.WindowGuideBookMain.Refresh();

		return ZenteDex.Network.eCommonResponse.PassThrough;
	}


    /// <summary>
    /// 메시지 랜덤설정
    /// </summary>
    /// <returns></returns>
    public static IEnumerator _Greeting_SetRandomMessage()
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._Greeting, true);

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            // The request below reads Greeting's HeartMessage and FoodMessage properties. They are
            // therefore read only after this call has produced the new random messages.
            RsGlobalUserMgr.Get.MyData.Greeting.SetRandomMessage();

            ZenteDex.Network.SetGreetingsReq req = new ZenteDex.Network.SetGreetingsReq();
            req.playerId = RsNetwork.Get.UserID;

            ZenteDex.Network.UserGreeting heart = new ZenteDex.Network.UserGreeting();
            ZenteDex.Network.UserGreeting food = new ZenteDex.Network.UserGreeting();

            // Each greeting type becomes one UserGreeting holding three texts. typeValue is the
            // Type_FriendScriptType enum cast to int; here FSGETHEART is paired with
            // HeartMessage01 to 03.
            heart.typeValue = (int)ZenteDex.GameData.Type_FriendScriptType.FSGETHEART;
            heart.greeting1 = RsGlobalUserMgr.Get.MyData.Greeting.HeartMessage01;
            heart.greeting2 = RsGlobalUserMgr.Get.MyData.Greeting.HeartMessage02;
            heart.greeting3 = RsGlobalUserMgr.Get.MyData.Greeting.HeartMessage03;

            food.typeValue = (int)ZenteDex.GameData.Type_FriendScriptType.FSEATFOOD;
            food.greeting1 = RsGlobalUserMgr.Get.MyData.Greeting.FoodMessage01;
            food.greeting2 = RsGlobalUserMgr.Get.MyData.Greeting.FoodMessage02;
            food.greeting3 = RsGlobalUserMgr.Get.MyData.Greeting.FoodMessage03;

            // The list always holds exactly two entries, heart first and food second.
            req.greetings = new System.Collections.Generic.List<ZenteDex.Network.UserGreeting>();
            req.greetings.Add(heart);
            req.greetings.Add(food);

            yield return RsNetwork.Get.RequestValrinor<ZenteDex.Network.SetGreetingsRes>(req, Res_Greeting_SetRandomMessage);
        }
        else
        {
            // Without a Valrinor server, the random messages are generated and committed
            // immediately, with no round trip.
            RsGlobalUserMgr.Get.MyData.Greeting.SetRandomMessage();
            RsGlobalUserMgr.Get.MyData.Greeting.SetRandomMessageResult();
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._Greeting, false);
    }

    public static ZenteDex.Network.eCommonResponse Res_Greeting_SetRandomMessage(ZenteDex.GameData.Ref_CmdResult cmdResult,
                                                                        ZenteDex.Network.SetGreetingsRes res, System.EventArgs args,
                                                                        ZenteDex.Network.Res_ValrinorSubInfo subInfo)
    {
        // SetRandomMessageResult runs only when the server accepts the set. On failure it is not
        // called and NextExecute is returned.
        if (cmdResult == ZenteDex.GameData.Ref_CmdResult.SUCCESS)
        {
            RsGlobalUserMgr.Get.MyData.Greeting.SetRandomMessageResult();
            return ZenteDex.Network.eCommonResponse.PassThrough;
        }

        return ZenteDex.Network.eCommonResponse.NextExecute;
    }

    
    /// <summary>
    /// 메시지 요청
    /// </summary>
    /// <returns></returns>
    public static IEnumerator _Greeting_GetMessage()
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._Greeting, true);

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            // isNeedReqGreeting chooses between fetching from the server and opening the
            // Profile_Greeting window with the data already held. If the fetch fails, the window
            // is not opened.
            if (RsGlobalUserMgr.Get.MyData.Greeting.isNeedReqGreeting)
            {
                ZenteDex.Network.GetGreetingsReq req = new ZenteDex.Network.GetGreetingsReq();
                req.playerId = RsNetwork.Get.UserID;

                yield return RsNetwork.Get.RequestValrinor<ZenteDex.Network.GetGreetingsRes>(req, Res_Greeting_GetMessage);
            }
            else
            {
                RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.Profile_Greeting, true);
            }
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._Greeting, false);
    }

    public static ZenteDex.Network.eCommonResponse Res_Greeting_GetMessage(ZenteDex.GameData.Ref_CmdResult cmdResult,
                                                                        ZenteDex.Network.GetGreetingsRes res, System.EventArgs args,
                                                                        ZenteDex.Network.Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult == ZenteDex.GameData.Ref_CmdResult.SUCCESS)
        {
            // The response is stored in MyData.Greeting before the window opens, so the two
            // greeting paths open the same window.
            RsGlobalUserMgr.Get.MyData.Greeting.SetGreetingMessage(res);
            RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.Profile_Greeting, true);
            return ZenteDex.Network.eCommonResponse.PassThrough;
        }

        return ZenteDex.Network.eCommonResponse.NextExecute;
    }


    /// <summary>
    /// 메시지 설정
    /// </summary>
    /// <returns></returns>
    public static IEnumerator _Greeting_SetMessage(ZenteDex.GameData.Type_FriendScriptType type, int index, string message)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._Greeting, true);

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            // type, index and message go into one SetGreetingReq, with the enum cast to int. Only
            // Valrinor sends it; other kinds only toggle the wait window.
            ZenteDex.Network.SetGreetingReq req = new ZenteDex.Network.SetGreetingReq();
            req.playerId = RsNetwork.Get.UserID;
            req.greetingType = (int)type;
            req.index = index;
            req.greeting = message;

            yield return RsNetwork.Get.RequestValrinor<ZenteDex.Network.SetGreetingRes>(req, Res_Greeting_SetMessage);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._Greeting, false);
    }

    public static ZenteDex.Network.eCommonResponse Res_Greeting_SetMessage(ZenteDex.GameData.Ref_CmdResult cmdResult, 
                                                                        ZenteDex.Network.SetGreetingRes res, System.EventArgs args,
                                                                        ZenteDex.Network.Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult == ZenteDex.GameData.Ref_CmdResult.SUCCESS)
        {
            // On success the Profile_Message window, if present, is updated and closed. If
            // GetWindow returns null nothing else happens, and the result still counts as handled.
            RsUIWindowPopupEditMessage uiMessage = RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowPopupEditMessage>(eRsWindowType.Profile_Message);
            if (null != uiMessage)
            {
                uiMessage.SetGreetingMessage();
                RsUIWindow.CloseWindow(uiMessage);
            }
            return ZenteDex.Network.eCommonResponse.PassThrough;
        }

        return ZenteDex.Network.eCommonResponse.NextExecute;
    }


    /// <summary>
    /// 먹이 주기 요청
    /// </summary>
    /// <param name="npcId"></param>
    /// <param name="fieldObject"></param>
    /// <returns></returns>
    public static IEnumerator _InviteNpcFood(int npcId, CDFieldObject fieldObject)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._InviteNPCFood, true);

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            InviteNpcFoodReq req = new InviteNpcFoodReq();
            req.npcId = npcId;
            req.fieldObjectId = fieldObject.FieldObject_UniqueKey;

            // Both keys of the field object are kept in the static ResEatFood fields because the
            // callback receives only the response. The callback uses the unique key to find the
            // CDFieldObject and the result entry, and the client key to find the placed furniture.
            // The fields hold one set of keys at a time.
            ResEatFood_FieldObject_UniqueKey = fieldObject.FieldObject_UniqueKey;
            ResEatFood_FieldObject_ClientKey = fieldObject.FieldObject_ClientKey;

            yield return RsNetwork.Get.RequestValrinor<InviteNpcFoodRes>(req, OnResInviteNPCFood_Valrinor);
        }
        else if (RsNetwork.Kind == eRsNetworkKind.Client)
        {
            // The Client packet sends the same NPC id and unique key under its own field names.
            REQ_INVITENPCFOOD req = new REQ_INVITENPCFOOD();
            req.m_npcID = npcId;
            req.m_fieldObject_UniqueKey = fieldObject.FieldObject_UniqueKey;

            ResEatFood_FieldObject_UniqueKey = fieldObject.FieldObject_UniqueKey;
            ResEatFood_FieldObject_ClientKey = fieldObject.FieldObject_ClientKey;

            yield return RsNetwork.Get.Request<RES_INVITENPCFOOD>(req, OnResInviteNPCFood_Client);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._InviteNPCFood, false);
    }

    private static eCommonResponse OnResInviteNPCFood_Client(Ref_CmdResult cmdResult, RES_INVITENPCFOOD data, System.EventArgs args)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        // 타이머 설정
        CDInviteNPC.Get.InitTimer(data.m_releaseTime);

        // 결과창
        if (data.m_modifiedInfo != null)
        {
            // A reward entry is queued under the stored unique key only when m_modifiedInfo is
            // present. PlayDisplayResultIno, called with the same key, plays it when the NPC spawn
            // callback fires.
            RsDisplayResultInfo displayResultInfo = new RsDisplayResultInfo();
            displayResultInfo.SetReward(data);
            AddDisplayResultInfo(ResEatFood_FieldObject_UniqueKey, displayResultInfo);
        }

        // Affection exp is added to the local total for m_npcID. The Valrinor path instead
        // replaces affection data with the server's list.
        RsGlobalUserMgr.Get.MyData.GFInfo.AddGFExp(data.m_npcID, data.m_gfExp);

        if (null != RsGlobalUserMgr.Get && null != RsGlobalUserMgr.Get.MyData
            && null != RsGlobalUserMgr.Get.MyData.Home)
        {
            // The field object is looked up again by unique key rather than reusing the object
            // passed to the request. Its remaining count is overwritten and pushed to
            // ObjectManager, so the placed object gets the new context.
            CDFieldObject fieldObject = RsGlobalUserMgr.Get.MyData.Home.GetFieldObjectByFieldObjectUniqueKey(ResEatFood_FieldObject_UniqueKey);
            if (null != fieldObject)
            {
                fieldObject.RemainCount = data.m_remainCount;

                if (null != ObjectManager.instance)
                {
                    ObjectManager.instance.ApplyContextDataByFieldObjectUniqueKey(ResEatFood_FieldObject_UniqueKey, fieldObject);
                }
            }
        }

        // 남은 카운트 변경
        if (null != RsUIPanelFieldBalloon.Get && null != ObjectManager.instance && ObjectManager.instance.isFriendHome == false)
        {
            // Field balloons for the current field are rebuilt only when the balloon panel and
            // ObjectManager exist and the player is not in a friend's home.
            RsUIPanelFieldBalloon.Get.SettingFieldObjectBalloon(RsGlobalUserMgr.Get.MyData.Home.CurrentField, ObjectManager.instance.isFriendHome, ObjectManager.instance.isEditMode);
        }

        // An m_npcID of -1 or below skips the script lookup and the spawn.
        if (data.m_npcID > -1)
        { 
            // The invite script row is chosen by NPC id and that NPC's affection level, read after
            // the exp added above. A null row skips the spawn.
            DBC_NpcInviteScriptTable db = CDInviteNPC.Get.GetNpcInviteScripte(data.m_npcID, RsGlobalUserMgr.Get.MyData.GFInfo.GetGFLevelByNPCId(data.m_npcID));
            if(null != db)
            {
                RsPlacementObject placementObject = ObjectManager.instance.GetFurnitureByClientKey(ResEatFood_FieldObject_ClientKey);
                RsObjectHandler retNPCHandler = null;
                RsNPCManager.Get.SpawnNPC(data.m_npcID, db.AnimName, RsString.GetWithFormat(db.NpcScript), placementObject, ref retNPCHandler,
                    delegate
                    {
                        // Here the popup is anchored to the furniture's grid center. Unlike the
                        // Valrinor path, placementObject is not null-checked before it is used.
                        PlayDisplayResultIno(ResEatFood_FieldObject_UniqueKey, true, placementObject.GridCenterPosition);
                    });
            }
        }

		return ZenteDex.Network.eCommonResponse.PassThrough;
    }


    private static ZenteDex.Network.eCommonResponse OnResInviteNPCFood_Valrinor(ZenteDex.GameData.Ref_CmdResult cmdResult,
                                                                    ZenteDex.Network.InviteNpcFoodRes data, System.EventArgs args,
                                                                    ZenteDex.Network.Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult == ZenteDex.GameData.Ref_CmdResult.SUCCESS)
        {
            // npc stays -1 unless userInviteNpcFood is present. Without it, the timer reset and
            // the spawn at the end are both skipped.
            int npc = -1;

            if (data.userInviteNpcFood != null)
            {
                // 타이머 설정
                CDInviteNPC.Get.InitTimer(data.userInviteNpcFood.releaseCoolTime);
                npc = data.userInviteNpcFood.npcId;
            }

            // 결과창
            if (data.modifiedInventoryStackItems != null)
            {
                // The reward display entry is built and the inventory updated only when
                // modifiedInventoryStackItems is present.
                RsDisplayResultInfo displayResultInfo = new RsDisplayResultInfo();
                displayResultInfo.SetReward(data);
                AddDisplayResultInfo(ResEatFood_FieldObject_UniqueKey, displayResultInfo);

                RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(data.modifiedInventoryStackItems);
            }

            if (data.modifiedNpcGfInfos != null)
            {
                // Affection data is replaced with the server's modified list rather than added to.
                RsGlobalUserMgr.Get.MyData.GFInfo.SetByValrinor(data.modifiedNpcGfInfos);
            }

            if (null != RsGlobalUserMgr.Get && null != RsGlobalUserMgr.Get.MyData
                && null != RsGlobalUserMgr.Get.MyData.Home)
            {
                CDFieldObject fieldObject = RsGlobalUserMgr.Get.MyData.Home.GetFieldObjectByFieldObjectUniqueKey(ResEatFood_FieldObject_UniqueKey);
                if (null != fieldObject)
                {
                    // When a newly eaten piece is reported, SetFoodInfo records its eater id and
                    // order number with the remaining count, passing empty strings for the two
                    // text arguments. Otherwise only RemainCount changes.
                    if (data.newAtePiece != null)
                    {
                        fieldObject.SetFoodInfo(data.newAtePiece.eaterId, string.Empty, string.Empty, data.remainCount, data.newAtePiece.orderNo);
                    }
                    else
                    {
                        fieldObject.RemainCount = data.remainCount;
                    }

                    if (null != ObjectManager.instance)
                    {
                        ObjectManager.instance.ApplyContextDataByFieldObjectUniqueKey(ResEatFood_FieldObject_UniqueKey, fieldObject);
                    }
                }
            }

            // 남은 카운트 변경
            if (null != RsUIPanelFieldBalloon.Get && null != ObjectManager.instance && ObjectManager.instance.isFriendHome == false)
            {
                RsUIPanelFieldBalloon.Get.SettingFieldObjectBalloon(RsGlobalUserMgr.Get.MyData.Home.CurrentField, ObjectManager.instance.isFriendHome, ObjectManager.instance.isEditMode);
            }

            if (npc > -1)
            {
                DBC_NpcInviteScriptTable db = CDInviteNPC.Get.GetNpcInviteScripte(npc, RsGlobalUserMgr.Get.MyData.GFInfo.GetGFLevelByNPCId(npc));
                if (null != db)
                {
                    RsPlacementObject placementObject = ObjectManager.instance.GetFurnitureByClientKey(ResEatFood_FieldObject_ClientKey);
                    // Spawning is skipped when no furniture is found for the stored client key.
                    if (null != placementObject)
                    {
                        RsObjectHandler npcHandler = null;
                        RsNPCManager.Get.SpawnNPC(npc, db.AnimName, RsString.GetWithFormat(db.NpcScript), placementObject, ref npcHandler,
                                                  delegate 
                                                  {
                                                      // The delegate captures the variable npcHandler, not
                                                      // its value at this point. When it runs, it reads
                                                      // the handler SpawnNPC assigned through ref and
                                                      // places the result popup at that NPC's position.
                                                      PlayDisplayResultIno(ResEatFood_FieldObject_UniqueKey, true, npcHandler.CharObj.GetPosition());
                                                  });

                        // NPC Spawn 후 Depth 설정
                        RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.Field | RsFieldDepthChecker.eSettingDepthOption.CalculateLayerKind);
                    }
                }
            }

            return ZenteDex.Network.eCommonResponse.PassThrough;
        }
        else
        {
            // NOT_REMAINED_COUNT and NO_REMAINED_FOOD count as handled. A message box is shown,
            // the object's remaining count is forced to 0, its balloon is refreshed, and
            // PassThrough is returned. Any other failure returns NextExecute.
            if(cmdResult == Ref_CmdResult.NOT_REMAINED_COUNT || cmdResult == Ref_CmdResult.NO_REMAINED_FOOD)
            {
                RsString.MsgBox(Ref_MessageBox.InviteNpcFood_Invite_Failed);

                if (null != RsGlobalUserMgr.Get && null != RsGlobalUserMgr.Get.MyData
                    && null != RsGlobalUserMgr.Get.MyData.Home)
                {
                    CDFieldObject fieldObject = RsGlobalUserMgr.Get.MyData.Home.GetFieldObjectByFieldObjectUniqueKey(ResEatFood_FieldObject_UniqueKey);
                    if (null != fieldObject)
                    {
                        fieldObject.RemainCount = 0;

                        if (null != ObjectManager.instance)
                        {
                            ObjectManager.instance.ApplyContextDataByFieldObjectUniqueKey(ResEatFood_FieldObject_UniqueKey, fieldObject);
                        }
                    }
                }

                // 남은 카운트 변경
                if (null != RsUIPanelFieldBalloon.Get && null != ObjectManager.instance && ObjectManager.instance.isFriendHome == false)
                {
                    RsUIPanelFieldBalloon.Get.SettingFieldObjectBalloon(RsGlobalUserMgr.Get.MyData.Home.CurrentField, ObjectManager.instance.isFriendHome, ObjectManager.instance.isEditMode);
                }

                return ZenteDex.Network.eCommonResponse.PassThrough;
            }

            return ZenteDex.Network.eCommonResponse.NextExecute;
        }
    }


    /// <summary>
    /// 재초대 대기시간을 DC로 되돌리기 요청
    /// </summary>
    /// <returns></returns>
    public static IEnumerator _BuyInviteNpcFoodCoolTime()
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._BuyInviteNPCFood, true);

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            ZenteDex.Network.BuyInviteNpcFoodCoolTimeReq req = new ZenteDex.Network.BuyInviteNpcFoodCoolTimeReq();
            // The client's current UTC time from RsTimeSystem is sent as a Unix timestamp.
            req.clientCurrentTime = RsUtil.DateTimeToUnixTimeStamp(ZenteDex.Network.RsTimeSystem.UtcNow);

            yield return RsNetwork.Get.RequestValrinor<ZenteDex.Network.BuyInviteNpcFoodCoolTimeRes>(req, OnResBuyInviteNpcFoodCoolTime_Valrinor);
        }
        else if (RsNetwork.Kind == eRsNetworkKind.Client)
        {
            // The Client kind sends no packet here. It only waits one frame before the wait window
            // is cleared.
            yield return null;
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._BuyInviteNPCFood, false);
    }

    private static ZenteDex.Network.eCommonResponse OnResBuyInviteNpcFoodCoolTime_Valrinor(ZenteDex.GameData.Ref_CmdResult cmdResult,
                                                                            ZenteDex.Network.BuyInviteNpcFoodCoolTimeRes data, System.EventArgs args,
                                                                            ZenteDex.Network.Res_ValrinorSubInfo subInfo)
    {
        // On success the profile money is set from data.money and the invite timer restarts from
        // the returned releaseCoolTime. The item info window's sub state is then reset so it shows
        // both.
        if (cmdResult == ZenteDex.GameData.Ref_CmdResult.SUCCESS)
        {
            // 대시 갱신
            RsGlobalUserMgr.Get.MyData.Profile.SetByDB(data.money);

            // 타이머 설정
            CDInviteNPC.Get.InitTimer(data.userInviteNpcFood.releaseCoolTime);

            // UI Refresh
            RsUIMode.WindowItemInfo.SetSubState();

            return ZenteDex.Network.eCommonResponse.PassThrough;
        }

        return ZenteDex.Network.eCommonResponse.NextExecute;
    }

    /// <summary>
    /// 도감아이템 요청
    /// </summary>
    /// <param name="isLogin">로그인시 코드인지 체크</param>
    /// <returns></returns>
    public static IEnumerator GetUserCollectionBookItems(bool isLogin)
	{
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
            // The wait window is shown only on the Valrinor path. The Client path just waits one
            // frame.
            RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

			ZenteDex.Network.GetUserCollectionBookItemReq req = new ZenteDex.Network.GetUserCollectionBookItemReq();
            // isLogin picks the callback. The login callback stores the items and initialises
            // totals without touching any window. The other callback also refreshes the guide book
            // windows.
            if (isLogin)
            {
                yield return RsNetwork.Get.RequestValrinor<ZenteDex.Network.GetUserCollectionBookItemRes>(req, OnResUserCollectionBookItems_Login);
            }
            else
            {
                yield return RsNetwork.Get.RequestValrinor<ZenteDex.Network.GetUserCollectionBookItemRes>(req, OnResUserCollectionBookItems);
            }

			RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
		}
		else if (RsNetwork.Kind == eRsNetworkKind.Client)
		{
			yield return null;
		}
	}

    private static ZenteDex.Network.eCommonResponse OnResUserCollectionBookItems_Login(ZenteDex.GameData.Ref_CmdResult cmdResult,
                                                                        ZenteDex.Network.GetUserCollectionBookItemRes data, System.EventArgs args,
                                                                        ZenteDex.Network.Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        // InitTotalCollectionItem is called only after SetUserCollectionItemData has stored the
        // new items.
        RsGlobalUserMgr.Get.MyData.SetUserCollectionItemData(data.userCollectionBookItems);
        RsGlobalUserMgr.Get.MyData.InitTotalCollectionItem();

        return eCommonResponse.PassThrough;
    }

    private static ZenteDex.Network.eCommonResponse OnResUserCollectionBookItems(ZenteDex.GameData.Ref_CmdResult cmdResult,
                                                                    ZenteDex.Network.GetUserCollectionBookItemRes data, System.EventArgs args,
                                                                    ZenteDex.Network.Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        RsGlobalUserMgr.Get.MyData.SetUserCollectionItemData(data.userCollectionBookItems);
        RsUIMode.WindowGuideBookMain.OnResGetUserCollectionBookItems();
		// The detail window is refreshed only when it is showing and in COLLECTION view. Other
		// views are left as they are.
		if (RsUIMode.WindowGuideBookDetail.IsShowWindow && RsUIMode.WindowGuideBookDetail.ViewType == BookDetailType.COLLECTION)
		{
			RsUIMode.WindowGuideBookDetail.RefreshCollection();
		}

        return eCommonResponse.PassThrough;
    }
    #region 등록하기시 성공체크, 도감 아이템 최신정보 얻어오기
    private static ZenteDex.Network.eCommonResponse OnResGetAchievementMap_CheckCollection(ZenteDex.GameData.Ref_CmdResult cmdResult,
                                                                ZenteDex.Network.GetAchievementRes data, System.EventArgs args,
                                                                ZenteDex.Network.Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != ZenteDex.GameData.Ref_CmdResult.SUCCESS)
        {
            return ZenteDex.Network.eCommonResponse.NextExecute;
        }
       
        // On success the achievement data is stored and
        // Constants.Success_Update_Collection_Achieve is cleared. A collection book fetch is then
        // queued on RsTask with isLogin true, so it goes through the login callback, which updates
        // data but no guide book window.
        RsGlobalUserMgr.Get.MyData.Achievement.SetByValrinor(data);
        Constants.Success_Update_Collection_Achieve = false;
        RsTask.Get.Request(GetUserCollectionBookItems(true));

        return eCommonResponse.PassThrough;
    }
    #endregion
    /// <summary>
    /// 방 구입
    /// </summary>
    /// <param name="dbcShopGoods"></param>
    /// <param name="dbcField"></param>
    /// <returns></returns>
    public static IEnumerator _Room_Buy(DBC_ShopGoods dbcShopGoods, DBC_FieldList dbcField)
	{
		// Returns with no message when edit mode is on or either table row is null.
		if (true == CDEditMode.Get.IsEditMode ||
			null == dbcShopGoods   ||
			null == dbcField)
		{
			yield break;
		}


		// 방을 더 이상 구매가 불가능 한지 체크
		int nHav = RsGlobalUserMgr.Get.MyData.Home.GetFieldHavCount(dbcField.FieldId);
		// nHav is both the number of owned rooms of this field and the index of the next price.
		// For example, owning 2 with LimitCnt 3 passes the check and reads price entry 2, the
		// third room's price. Owning 3 stops here with BuyRoom_NomoreBuyError.
		int nMax = dbcField.LimitCnt;

		if (nMax <= nHav)
		{
			RsString.MsgBox(Ref_MessageBox.BuyRoom_NomoreBuyError);
			yield break;
		}
		
		if (false == RsUtil.IsOpenRoomFieldZone(dbcField.FieldId))
		{
			RsString.MsgBox(Ref_MessageBox.BuyRoom_DontBuyError);
			yield break;
		}

		// 구입 할 가격이 충분한지 체크
		{
			Ref_PriceType priceType = dbcField.BuyPriceTypeListArray[nHav];
			int priceValue = dbcField.BuyPriceValueListArray[nHav];

			// PaymentPrice is called with true as its third argument. A false return shows the
			// not-enough message for that price type and ends before any lock is taken.
			if (false == RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(priceType, priceValue, true))
			{
				RsUtil.ShowNotEnoughValueMsgBox(priceType);
				yield break;
			}
		}


		// The input lock is taken only after every check, so each early exit above leaves input
		// unlocked. It is released after the request whichever branch ran.
		RsUIGlobalCommon.Get.GlobalInputLock(eRsLock._RoomBuy, true);


		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			// nHav is read again just before the request is built, and totalFieldPrice is taken
			// from the price list at that index.
			nHav = RsGlobalUserMgr.Get.MyData.Home.GetFieldHavCount(dbcField.FieldId);

			// Valrinor Only
			ZenteDex.Network.BuyFieldReq req = new ZenteDex.Network.BuyFieldReq();
			req.shopId = dbcShopGoods.ShopID;
				req.fieldId = dbcField.FieldId;
			req.totalFieldPrice = dbcField.BuyPriceValueListArray[nHav];

			yield return RsNetwork.Get.RequestValrinor<ZenteDex.Network.BuyFieldRes>(req, OnRes_RoomBuy_Valrinor);
		}
		else
		{
			// Every kind other than Valrinor uses the Client packet here. It carries only the
			// field id; neither shop id nor price is sent.
			REQ_ROOM_ADD req = new REQ_ROOM_ADD();
			req.m_fieldID = dbcField.FieldId;

			yield return RsNetwork.Get.Request<RES_ROOM_ADD>(req, OnRes_RoomBuy_Client);
		}


		RsUIGlobalCommon.Get.GlobalInputLock(eRsLock._RoomBuy, false);
	}
}
