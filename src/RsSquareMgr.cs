/*
 * Keeps the local client's presence in a chat-server square channel in step with that channel:
 * entering and leaving, building and removing other players' avatars, and applying the server's
 * per-player events to them. Entry goes through Square_Change_New, which clears the old players
 * and queues a loading coroutine. That coroutine queues field setup, then _Square_PlayerMake, then
 * _Square_CameraInit, and the last of these clears bSquareFieldLoading. All player state lives in
 * ChannelPlayerInfos, keyed by player ID; join responses and Join/Leave events fill it, and
 * DestroyAllPlayer empties it. Recv_ChatCsm decodes a batch of messages by type and hands each to
 * its Recv_ handler. The _Send and ModifyPlayer request methods only send while
 * IsChatServerConnecting is set.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;

/// <summary>
/// Square Chat(Network)의 상태에 따라 대응하여 처리하는 클래스입니다.
/// 캐릭터의 생성에서 관리, 인터렉션 등의 처리를 다룹니다.
/// </summary>
public class RsSquareMgr : MonoBehaviour
{
    /// <summary>
    /// Read right after _GetChatStatusReq completes in ChannelJoin and ChannelReJoin. When true, a
    /// join request is sent; when false, Square_Change_New(null) loads the square offline.
    /// </summary>
    public bool IsChatServerLive;                                    // 채팅 서버 가능 유무
    /// <summary>
    /// Set to true when Square_Change_New receives a join response, and to false on the offline
    /// path and in SquareLeave. Every send method, _ChannelLeave and the periodic position sync in
    /// Update check this flag before doing any network work.
    /// </summary>
    public bool IsChatServerConnecting;                             // 채팅 서버에 연결되었는지 유무
    
    /// <summary>
    /// Single instance, created on demand by Get and kept across scene loads.
    /// </summary>
    private static RsSquareMgr m_Instance;
    /// <summary>
    /// Armed on each square entry in Square_Change_New and cleared after the local player's first
    /// chat message writes the square_chat summary log. As a result, that log is written at most
    /// once per entry.
    /// </summary>
    private bool bSummaryLogChat;

    // MyChar 네트웍 동기화 처리
    private System.DateTime SyncLocationReqTime;

    /// <summary>
    /// Entry for the local player, set in _Square_PlayerMake when the join list contains the own
    /// user ID. DestroyAllPlayer clears the dictionary but not this field, so the reference
    /// survives until the next join replaces it.
    /// </summary>
    private ChannelPlayerInfo MyPlayerInfo;
    /// <summary>
    /// The local character's spawn options as they were before IgnoreDialogIdea was ORed in on
    /// entry; SquareLeave writes them back.
    /// </summary>
    private RsObjectHandler.eOption MySpawnOption;

    /// <summary>
    /// Name colour for friends: normalised RGB (255, 238, 78) at full alpha, used in place of white
    /// wherever a title is set.
    /// </summary>
    private Color SquareFriendNameColor = new Color(255.0f / 255.0f, 238.0f / 255.0f, 78.0f / 255.0f, 255.0f / 255.0f);
    /// <summary>
    /// Get only creates a new instance while this is true; otherwise it returns whatever m_Instance
    /// holds, which may be null.
    /// </summary>
    private static bool m_IsAllowMake = true;

    /// <summary>
    /// Cached square field ID, where -1 means "not yet resolved". ChannelJoin and ChannelReJoin
    /// read this field directly, so their comparisons only see the real ID once mSquare_ID has run
    /// at least once.
    /// </summary>
    private static int Square_ID = -1;
    #region Public Property
    /// <summary>
    /// Lets callers test for the manager without Get creating one as a side effect.
    /// </summary>
    public static bool IsInstancing
    {
        get
        {
            return (m_Instance != null) ? true : false;
        }
    }

    /// <summary>
    /// Lazily creates a GameObject named "RsSquareMgr" with this component attached. The object is
    /// marked DontDestroyOnLoad so that channel state and player objects survive scene changes.
    /// </summary>
    public static RsSquareMgr Get
    {
        get
        {
            if (m_Instance == null && m_IsAllowMake)
            {
                GameObject _go = new GameObject();
				_go.name = "RsSquareMgr";
                m_Instance = _go.AddComponent<RsSquareMgr>();
                // 씬 변경시 파괴되지 않도록 우선 처리함.
                DontDestroyOnLoad(_go);
            }

            return m_Instance;
        }
    }

    /// <summary>
    /// Resolves the square's field ID on first use by scanning DBC_FieldList.
    /// </summary>
    public int mSquare_ID
    {
        get
        {
            // While no matching row exists, Square_ID stays -1 and every access repeats the full
            // scan.
            if (Square_ID == -1)
            {
                List<DBC_FieldList> Fields = DBC_FieldList.GetAll();
                for (int i = 0; i < Fields.Count; ++i)
                {
                    // DBC 컬럼 isFirstSquare 
                    DBC_FieldList _data = Fields[i];
                    // The first row in list order that is of Square type and flagged isFirstSquare
                    // wins. Its name is also pushed to the HUD as a side effect of the lookup.
                    if (_data != null && _data.FieldType == Type_FieldType.Square && _data.isFirstSquare == true)
                    {
                        Square_ID = _data.FieldId;
                        CDHudDisplay.Get.SquareFieldName = _data.Name;
                        break;
                    }
                }
            }
            return Square_ID;
        }
    }

    /// <summary>
    /// Spawn tile computed just before a join or rejoin request and sent with it.
    /// </summary>
    private TileCoord Spawncoord = new TileCoord();
    /// <summary>
    /// Zero means the client is not in a channel. _ChannelReJoin uses that value to choose a fresh
    /// join over a rejoin, and Square_Change_New sends a leave request for this ID when a response
    /// names a different channel.
    /// </summary>
    public int m_CurChannelID = 0;
    /// <summary>
    /// Overwritten from maxChannelMemberSize on every join response.
    /// </summary>
    public int m_ChannelMaxSize = 100;
    /// <summary>
    /// Set at the start of Square_Change_New and cleared in _Square_CameraInit. While it is set,
    /// both Square_Change_New and GoMyHome refuse to start.
    /// </summary>
    public bool bSquareFieldLoading = false;
    /// <summary>
    /// Set in GoMyHome and cleared in _GoMyHome_CameraInit; it guards against overlapping
    /// transitions in the same way as bSquareFieldLoading.
    /// </summary>
    public bool bMyHomeFieldLoading = false;
    #endregion

    /// <summary>
    /// 플레이어 정보(딕셔너리에 "플레이어ID":player 주소(ChannelPlayerInfo)로 한다)
    /// </summary>
    public Dictionary<string, ChannelPlayerInfo> ChannelPlayerInfos = new Dictionary<string, ChannelPlayerInfo>();

    /// <summary>
    /// The null check is needed because Dictionary.TryGetValue throws on a null key.
    /// </summary>
    public ChannelPlayerInfo GetChannelPlayer(string playerID)
    {
        if (playerID == null)
            return null;

        ChannelPlayerInfo _info = null;
        ChannelPlayerInfos.TryGetValue(playerID, out _info);
        return _info;
    }

    /// <summary>
    /// ChannelPlayerInfos 에서 플레이어 유무 여부
    /// </summary>
    RsObjectHandler GetRsObjectHandler(string playerID)
    {
        // Returns null both when the ID has no entry and when the entry exists but has no handler,
        // for example because MakeSquareChar returned null.
        ChannelPlayerInfo _info = null;
        ChannelPlayerInfos.TryGetValue(playerID, out _info);

        if (_info != null)
            return _info.ObjectHandler;
        return null;
    }

    /// <summary>
    /// Reverse lookup by reference equality that walks every entry. Returns the key of the first
    /// match in enumeration order, or an empty string when no entry holds this handler.
    /// </summary>
    public string GetPlayerID(RsObjectHandler handler)
    {
        IDictionaryEnumerator enumerator = ChannelPlayerInfos.GetEnumerator();
        while (enumerator.MoveNext())
        {
            ChannelPlayerInfo info = enumerator.Value as ChannelPlayerInfo;
            if (info.ObjectHandler == handler)
                return enumerator.Key as string;
        }
        return string.Empty;
    }

    #region Transition Square_Change_New - Enter
    /// <summary>
    /// join2Req에 대한 응답이 처리된 후 차후 처리 및 로딩 처리를 시작하는 함수
    /// </summary>
	public void Square_Change_New(ChannelJoin2Res res)
    {
        // Refuses to start while either transition is in flight. Each flag that is set is reported
        // through Fabric_Exception, and the method returns without changing any state.
        if (bMyHomeFieldLoading     ||
            bSquareFieldLoading)
        {
            if (bMyHomeFieldLoading)
                RsUtil.Fabric_Exception("RsSquareMgr.Square_Change_New", "bMyHomeFieldLoading = true", 2);
            if (bSquareFieldLoading)
                RsUtil.Fabric_Exception("RsSquareMgr.Square_Change_New", "bSquareFieldLoading = true", 2);
            return;
        }

        // Set before any teardown so that a second call during loading is rejected.
        // _Square_CameraInit, the last task queued by both loading coroutines, clears it again.
        bSquareFieldLoading = true;

        // Logs the entry and arms the one-time chat log that Recv_Message2Csm and AddMessage write
        // on the local player's first message.
        RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.square_enter);
        bSummaryLogChat = true;

        // NPCs, remote avatars and other players' pets are removed before loading; the local pet
        // is kept because isDespawnMyPet is false. Because DestroyAllPlayer empties
        // ChannelPlayerInfos, _Square_PlayerMake later rebuilds every player from the response.
        RsGlobalUserMgr.Get.DespawnEveryNPCs();

        DestroyAllPlayer();
        RsPetManager.Get.DespawnAll(isDespawnMyPet: false);

        // 다른 채널에 입장하고 있다면 이전 채널에서 나가도록 한다
        if (m_CurChannelID != 0 && res != null && m_CurChannelID != res.channelId)
        {
            // Example: the client is in channel 3 and the response is for channel 5, so a leave
            // request for channel 3 is sent. With m_CurChannelID at 0, or with the same channel
            // ID, no leave is sent.
            RsTask.Get.Request(RsRequest._ChannelLeaveReq_New(m_CurChannelID, false));
        }

        #region Field Loading
        List<RsTask_Base> tasks = new List<RsTask_Base>();

        // A null response means the chat server is unavailable, and the square is loaded with no
        // network players.
        if (res != null)
        {
            IsChatServerConnecting = true;

            // True when the field is already the square and the response names the current
            // channel, as after a reconnect to the same channel. In that case the field is kept
            // and only the players are rebuilt.
            bool bReJoinChannel = 
                ObjectManager.instance.CurFieldType == FieldType.Square && 
                m_CurChannelID == res.channelId;
                
            if (bReJoinChannel)
            {
                // On a rejoin the loading coroutine is queued directly and the method returns, so
                // no loading window is shown.
                RsTask.Get.AddTaskAtNext(new RsTask_Enumerator(_Loading_Square_New(res, bReJoinChannel), 100, 10000));
                return;
            }
            else
                tasks.Add(new RsTask_Enumerator(_Loading_Square_New(res, bReJoinChannel), 100, 10000));
        }
        else
        {
			IsChatServerConnecting = false;

            tasks.Add(new RsTask_Enumerator(_Loading_Square(), 100, 10000));
		}

        // The loading window runs the listed tasks. Tasks that those tasks queue with
        // AddTaskAtNext run under the task manager, and the window closes once the task manager
        // reports completion.
        RsUIGlobalCommon.Get.Loading(eRsSceneType.None, eRsLoadingOption.MainLoadingWindow | eRsLoadingOption.Tip_Random, null, tasks);
        #endregion

    }

    /// <summary>
    /// Square 필드 로딩
    /// </summary>
    IEnumerator _Loading_Square()
    {
        // Offline load: keeping the connecting flag false suppresses every send and the Update
        // position sync. The HUD and chat show "---" because there is no channel ID.
        IsChatServerConnecting = false;

        CDHudDisplay.Get.IsSquare = true;
        CDHudDisplay.Get.ChannelID = "---";

        CDSquareChat.Get.ChannelID = "---";

        // The current field must be switched to the square before CurrentField is read below.
        RsGlobalUserMgr.Get.MyData.Home.SetCurrentFieldID(mSquare_ID);

        // 2014.2.6 서버 혼자일때는 스퀘어 컨텍스트로 동작하게 해야한다.
        //오브젝트 매니저 필드 세팅
        ObjectManager.instance.CurFieldType = FieldType.Square;

        // 2014.1.29 카메라 IsCulling, Fx등도 모두 초기화해야한다.
        if (RsUIMode.Default != eRsUIMode.Square)
        {
			// The square UI mode is initialised only when it is not already the default, so that a
			// repeated entry does not restart it.
			RsUIMode.Init(eRsUIMode.Square);
            RsUIMode.Begin(eRsUIMode.Square, RsUIMode.eOption.useWindowTask);
        }

        // 2014.1.29 표준으로 처리되어 있는 현재 남아있을 필드데이터 구성 및 초기화 과정을 명확히 하고 
        // 이에 따른 타일매니저나 포커싱 카메라 타일을 구성해야 이후 플레이어에 대한 스폰도 가능 할 것이다.
        CDField field = RsGlobalUserMgr.Get.MyData.Home.CurrentField;
        // With no current field, the environment and field rebuild is skipped, but the camera and
        // pet tasks are still queued.
        if (field != null)
        {
            // The object manager is reset before tk2d materials are unloaded; the rebuild tasks
            // queued below then set up the field from scratch.
            ObjectManager.instance.ResetField();
            RsTk2dMaterialMgr.Get.UnLoadProcess(false);

            // 2014.01.14 채팅서버 혼용중일시 광장에 진입시 에셋번들 기준으로만 해당 리소스를 찾도록 하는 처리가 필요하다.
            eRsSettingFieldOption _Bitmask = eRsSettingFieldOption.CharIsShow |
                eRsSettingFieldOption.CharIsFirstSet |
                eRsSettingFieldOption.CallGC |
                eRsSettingFieldOption.SquareVisit |
                eRsSettingFieldOption.DestroyAllCommonMesh |
                eRsSettingFieldOption.DestoryAllDespawned;
                
            // Both setup tasks receive the same option mask. SquareVisit and the two Destroy
            // options are not used in the home path in _GoMyHome.
            RsTask.Get.AddTaskAtNext( new RsTask_SettingFieldEnviroment(field, false, _Bitmask) );
            RsTask.Get.AddTaskAtNext( new RsTask_SettingField(field, _Bitmask) );
        }

        // _Square_CameraInit clears bSquareFieldLoading and resets the sync timer, which ends the
        // offline transition. The two pet tasks follow it.
        RsTask.Get.AddTaskAtNext(new RsTask_Enumerator(_Square_CameraInit()));
        RsTask.Get.AddTaskAtNext(new RsTask_Enumerator(RsPetManager.Get.initSquare()));
        RsTask.Get.AddTaskAtNext(new RsTask_Enumerator(RsPetManager.Get.InitPosition_Pet()));

        // 로딩 Close는 Task 매니저의 Task의 완료를 받아서 닫기를 시도하게 한다.
        yield return null;
    }

    /// <summary>
    /// 광장날개 : 스퀘어에 자신과 타인에 대한 
    /// </summary>
	IEnumerator _Loading_Square_New(ChannelJoin2Res res, bool bReJoinChannel)
    {
        // The join wait window stays up while this coroutine queues its work and is hidden at its
        // end.
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._ChannelJoinReq, true, false);

        // The chat UI and this manager both cache the channel capacity sent by the server.
        CDSquareChat.Get.ChannelMaxCount = res.maxChannelMemberSize;
        m_ChannelMaxSize = res.maxChannelMemberSize;

        // DBC_FieldList 로 id 하나라 동일할때 처리
        RsGlobalUserMgr.Get.MyData.Home.SetCurrentFieldID(mSquare_ID);

        // 이후 전투 몬스터 필드는 Boss,Wave 형태로 따로 관리 탄다.
        if (!bReJoinChannel)
        {
            // Everything in this block is skipped on a rejoin, because the field, UI mode and
            // channel ID already match the response.
            RsUIPanelFieldBalloon.Get.RemoveBalloon(Ref_BalloonIconType.SHORTCUT);

            //실제 Square 채널 리소스와 연관되는 정보 초기화
            RsUIMode.WindowSquareChatlist.ClearChatList();

            // 채팅의 Send를 처리하고 리스폰스가 도착할때 해당 값들을 세팅해준다. (게임서버 미등록이더라도 필드 존재 실존은 가능하다.
            //오브젝트 매니저 필드 세팅
            ObjectManager.instance.CurFieldType = FieldType.Square;
            // DepthTrigger에서 FieldType.Square이면 CurFieldObjectMode = eMode.Square로 변경된다

            CDSquareChat.Get.ChannelID = res.channelId.ToString();
            // Only set on a fresh join; on a rejoin it already equals res.channelId.
            m_CurChannelID = res.channelId;

            CDHudDisplay.Get.IsSquare = true;
            CDHudDisplay.Get.ChannelID = res.channelId.ToString();

            // 2014.1.29 카메라 IsCulling, Fx등도 모두 초기화해야한다.
            if (RsUIMode.Default != eRsUIMode.Square)
            {
                RsUIMode.Init(eRsUIMode.Square);
                RsUIMode.Begin(eRsUIMode.Square, RsUIMode.eOption.useWindowTask);
            }

            // The same field rebuild as in the offline path, with the same option mask.
            CDField field = RsGlobalUserMgr.Get.MyData.Home.CurrentField;
            if (field != null)
            {
                ObjectManager.instance.ResetField();
                RsTk2dMaterialMgr.Get.UnLoadProcess(false);

                // 2014.01.14 채팅서버 혼용중일시 광장에 진입시 에셋번들 기준으로만 해당 리소스를 찾도록 하는 처리가 필요하다.
                eRsSettingFieldOption _Bitmask = eRsSettingFieldOption.CharIsShow |
                    eRsSettingFieldOption.CharIsFirstSet |
                    eRsSettingFieldOption.CallGC |
                    eRsSettingFieldOption.SquareVisit |
                    eRsSettingFieldOption.DestroyAllCommonMesh |
                    eRsSettingFieldOption.DestoryAllDespawned;

                RsTask.Get.AddTaskAtNext(new RsTask_SettingFieldEnviroment(field, false, _Bitmask));
                RsTask.Get.AddTaskAtNext(new RsTask_SettingField(field, _Bitmask));
            }
        }

        // Players are made before the camera is initialised, so that the camera can focus the
        // local character that _Square_PlayerMake assigns to MyPlayerInfo.
        RsTask.Get.AddTaskAtNext(new RsTask_Enumerator(_Square_PlayerMake(res, bReJoinChannel)));
        RsTask.Get.AddTaskAtNext(new RsTask_Enumerator(_Square_CameraInit()));

        // Hides the wait window shown at the start of this coroutine.
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._ChannelJoinReq, false, false);
        yield return null;
    }
    #endregion

    #region Transition Square_Change_New - Make
    /// <summary>
    /// Builds ChannelPlayerInfos from the join response. Null and blocked entries are skipped, the
    /// local player reuses UniqueRoomCharHandler, and everyone else gets an avatar from
    /// MakeSquareChar. It then reattaches players to the shared action objects named in
    /// channelObject and refreshes the chat user count.
    /// </summary>
    IEnumerator _Square_PlayerMake(ChannelJoin2Res res, bool bReJoinChannel)
    {
        //광장에 있는 Player 에 대한 초기화
        if (res.playerInfos != null)
        {
            for (int i = 0; i < res.playerInfos.Count; i++)
            {
				if (res.playerInfos[i] == null)
                    continue;

                // Blocked players never get an entry, so every later event from them finds no
                // player and is ignored.
                if (CDFriend.Get.IsBlockValrinorFriend(res.playerInfos[i].playerId))
                    continue;

                // If an ID appears twice in the list, only its first occurrence is used.
                if (!ChannelPlayerInfos.ContainsKey(res.playerInfos[i].playerId))
                {
					ChannelPlayerInfo info = new ChannelPlayerInfo(res.playerInfos[i], res.playerInfos[i].location);

                    // The local player is not rebuilt as a square avatar. Its entry points at the
                    // room character so that code looking up the owner finds the same handler.
                    if (RsGlobalUserMgr.Get.MyData.Profile.UserID == res.playerInfos[i].playerId)
                    {
                        // QuestDialogTalk등에서 Owner Object의 참조 기준이 되기에 해당 정보를 다시 Handler에 주입하도록 한다.
                        info.ObjectHandler = RsObjectHandler.UniqueRoomCharHandler;
                        // The original options are saved first so that SquareLeave can undo the
                        // added IgnoreDialogIdea flag.
                        MySpawnOption = info.ObjectHandler.SpawnOption;
                        info.ObjectHandler.SpawnOption |= RsObjectHandler.eOption.IgnoreDialogIdea;

                        // 자신의 유일 캐릭터와 하나일 경우 처리한다.
                        MyPlayerInfo = info;
                        // bMyChar makes DestroyAllPlayer, DestroyPlayer, Recv_Move2Csm and
                        // Recv_CheckOut2Csm skip this entry, and lets the chat summary log fire
                        // for it.
                        MyPlayerInfo.bMyChar = true;
                        if (MyPlayerInfo.ObjectHandler != null)
                        {
                            // The dedicated myLocation is preferred; the player's own list entry's
                            // location is the fallback.
                            if (res.myLocation != null)
                            {
                                TileCoord _Coord = new TileCoord(res.myLocation.locationX,
                                    res.myLocation.locationY);

                                MyPlayerInfo.ObjectHandler.CharObj.SetPositionByTileCoord(_Coord, false);       // 자신의 위치는 2013.07.01 각 리스폰스에 존재한다. 
                            }
                            else
                            {
                                TileCoord _Coord = new TileCoord(res.playerInfos[i].location.locationX,
                                    res.playerInfos[i].location.locationY);

                                MyPlayerInfo.ObjectHandler.CharObj.SetPositionByTileCoord(_Coord, false);       // 자신의 위치는 2013.07.01 각 리스폰스에 존재한다. 

                            }
                        }

                        #region MyPet
                        // The local pet is spawned only when one is equipped in the local pet
                        // house, not from the server's pet data.
                        if (RsGlobalUserMgr.Get.MyData.PetHouse.IsEquipPet)
                        {
                            RsPetManager.Get.SpawnMyPet();
                        }
                        #endregion
                    }
                    else
                    {
                        //# Avatar 기본 처리
                        info.ObjectHandler = MakeSquareChar(info);
                    }

                    // The entry is added even when MakeSquareChar returned null, so handlers that
                    // act on a player check ObjectHandler for null.
                    ChannelPlayerInfos.Add(res.playerInfos[i].playerId, info);
                }
            }
        }

        // 각 FieldShareActionCtrl 에 대한 동적인 서버의 오브젝트 ID 요청에 대한 대상ID 스트링 정보가 존재할 경우
        if (res.channelObject != null && res.channelObject.Count > 0)
        {
            // Each entry maps an object ID key to the player ID currently attached to that object.
            // Only players with a built handler are reattached.
            IDictionaryEnumerator enumerator = res.channelObject.GetEnumerator();
            while (enumerator.MoveNext())
            {
                string targetPlayerId = (string)enumerator.Value;
                if (targetPlayerId != null)
                {
                    RsObjectHandler handler = GetRsObjectHandler(targetPlayerId);
                    if (handler != null)
                    {
                        // The key is converted with Convert.ToInt32; for example, a key of "12"
                        // selects action controller 12.
                        int objectId = System.Convert.ToInt32(enumerator.Key);

                        RsFieldSharedActionCtrl actionCtrl = RsFieldSharedActionCtrl.GetActionCtrl(objectId);
                        if (actionCtrl != null)
                            actionCtrl.DoAttach(handler, RsSkelAnimControl.ePlayType.ImmediateNext);
                    }
                }
            }
        }

        // UI가 정상적으로 초기화되지 못했으므로 UI 갱신 이벤트가 발생하지 못하였으니 강제로 초기화 해준다.
        CDSquareChat.Get.UserCount = ChannelPlayerInfos.Count;

        // The chat UI count is set from the rebuilt dictionary, which includes the local player's
        // entry.
        yield return null;
    }

    /// <summary>
    /// Final step of a square load. It resets the camera, focuses the local character instantly
    /// when one exists, re-sorts dynamic depth, restarts the 60-second sync timer and releases the
    /// loading lock.
    /// </summary>
    IEnumerator _Square_CameraInit()
    {
        CameraCtrl.instance.init();

        if (MyPlayerInfo != null && MyPlayerInfo.ObjectHandler != null)
            CameraCtrl.instance.FocusTargetInstant(MyPlayerInfo.ObjectHandler.CharObj.gameObject);

        RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.DynamicObject);

        // 2014.1.13 좌표 통신이 60초를 초과하여도 최종처리된 지점의 서버 및 클라이언트 시간을 기록하여 비교한다.
        ResetSyncLocationTime();

        // 광장 진입 필드로딩 종료
        bSquareFieldLoading = false;
        yield return null;
    }
    #endregion

    /// <summary>
    /// MyPlayerHandler는 자기자신의 로컬정보를 처리하므로 파괴 하지 않는다.
    /// </summary>
    public void DestroyAllPlayer()
    {
        // Despawns and destroys every remote avatar; the local player's object is left alone and
        // only its dictionary entry is dropped.
        IDictionaryEnumerator enumerator = ChannelPlayerInfos.GetEnumerator();
        while (enumerator.MoveNext())
        {
            ChannelPlayerInfo _info = enumerator.Value as ChannelPlayerInfo;

            if (_info.bMyChar)
                continue;

            //캐릭터GO Destroy
            if (_info != null && _info.ObjectHandler != null)
            {
                _info.ObjectHandler.DespawnObject();
                Destroy(_info.ObjectHandler.gameObject);
            }
        }

        // Clearing happens after the loop because removing entries while enumerating would
        // invalidate the enumerator.
        ChannelPlayerInfos.Clear();

        // Children under this manager are also destroyed; MakeSquareChar parents avatars here.
        // Destroy is deferred to the end of the frame, so childCount does not shrink during the
        // loop, and SetActive(false) hides each child immediately.
        if (this.transform.childCount > 0)
        {
            for (int i = 0; i < this.transform.childCount; i++)
            {
                this.transform.GetChild(i).gameObject.SetActive(false);
                Destroy(this.transform.GetChild(i).gameObject);
            }
        }

        //2014.1.16 UI 초기화 버튼을 우로 밀어낸다.
        CDSquareChat.Get.UserCount = ChannelPlayerInfos.Count;
    }

    /// <summary>
    /// Removes one remote player, their avatar and their pet. The local entry is never removed, and
    /// an unknown ID only refreshes the user count.
    /// </summary>
    public void DestroyPlayer(string PlayerID)
    {
        ChannelPlayerInfo _info = GetChannelPlayer(PlayerID);
        if (_info != null)
        {
			if (_info.bMyChar)
				return;

            // 같은 input인 경우 기존행동이 중단되지 않도록 체크가 필요할 수 있다.
            if (_info.ObjectHandler != null)
            {
                _info.ObjectHandler.DespawnObject();
                Destroy(_info.ObjectHandler.gameObject);
            }
            // The entry is removed before the pet despawn, so the dictionary no longer lists the
            // player by the time the pet is released.
            ChannelPlayerInfos.Remove(PlayerID);

            RsPetManager.Get.Despawn(PlayerID);
        }

        //2014.1.16 UI 초기화 버튼을 우로 밀어낸다.
        CDSquareChat.Get.UserCount = ChannelPlayerInfos.Count;
    }

	/// <summary>
	/// Leaves the square locally without any network request. It zeroes the channel ID, so the next
	/// _ChannelReJoin does a fresh join, drops all players and NPCs, and puts back the local
	/// character's saved spawn options.
	/// </summary>
	public void SquareLeave()
    {
        m_CurChannelID = 0;

        IsChatServerConnecting = false;

		CDHudDisplay.Get.IsSquare = false;

        RsGlobalUserMgr.Get.DespawnEveryNPCs();

        DestroyAllPlayer();

        // IgnoreNetBalloon은 광장 전용 케릭터 무한 현상을 막는 임시처리혀이므로.. BugFix(17562) 추가
        RsObjectHandler.UniqueRoomCharHandler.SpawnOption = MySpawnOption;

        // Returns the user's data to its own current field after the square field was selected on
        // entry.
        RsGlobalUserMgr.Get.MyData.Home.SettingCurrentField();
    }

    /// <summary>
    /// 마이홈으로 
    /// </summary>
	public void GoMyHome()
    {
        // 마이홈으로 출발시 로딩 처리를 한 번만 하도록 한다.
        if (bMyHomeFieldLoading     ||
            bSquareFieldLoading)
        {
            // Rejects a second transition while either loading flag is set, reporting each flag
            // that is set.
            if (bMyHomeFieldLoading)
                RsUtil.Fabric_Exception("RsSquareMgr.GoMyHome", "bMyHomeFieldLoading = true", 2);
            if (bSquareFieldLoading)
                RsUtil.Fabric_Exception("RsSquareMgr.GoMyHome", "bSquareFieldLoading = true", 2);
            return;
        }

        // Cleared in _GoMyHome_CameraInit, the last task queued by _GoMyHome.
        bMyHomeFieldLoading = true;

        List<RsTask_Base> tasks = new List<RsTask_Base>();
        // Runs under the main loading window in the same way as a square entry.
        tasks.Add(new RsTask_Enumerator(_GoMyHome(), 100, 10000));
        RsUIGlobalCommon.Get.Loading(eRsSceneType.None, eRsLoadingOption.MainLoadingWindow | eRsLoadingOption.Tip_Random, null, tasks);
    }
	
	/// <summary>
	/// Switches from the square to the home field. The field type is set before SquareLeave, then
	/// stale friend avatars are checked, the UI is switched to room mode, and the home field
	/// rebuild is queued.
	/// </summary>
	IEnumerator _GoMyHome()
    {
        // Set first so that the rest of the teardown and setup already sees the home field type.
        ObjectManager.instance.CurFieldType = FieldType.MyHome;

        SquareLeave();

        // 그만 사용하는 아바타에 대한 정리
        if (RsFriendAvatarManager.GET != null)
            RsFriendAvatarManager.GET.CheckLastAvatars();

        // 2014.1.29 카메라 IsCulling, Fx등도 모두 초기화해야한다.
        RsUIMode.Init(eRsUIMode.Room);
        // Unlike the square path, room mode is always reinitialised, without checking the current
        // default.
        RsUIMode.Begin(eRsUIMode.Room, RsUIMode.eOption.useWindowTask);

        // 2014.1.29 표준으로 처리되어 있는 현재 남아있을 필드데이터 구성 및 초기화 과정을 명확히 하고 
        // 이에 따른 타일매니저나 포커싱 카메라 타일을 구성해야 이후 플레이어에 대한 스폰도 가능 할 것이다.
        CDField field = RsGlobalUserMgr.Get.MyData.Home.CurrentField;
        if (field != null)
        {
            ObjectManager.instance.ResetField();
            RsTk2dMaterialMgr.Get.UnLoadProcess(false);

            // The home mask adds DynamicIsFirstSet and leaves out SquareVisit and the two Destroy
            // options used for the square.
            eRsSettingFieldOption _Bitmask = eRsSettingFieldOption.CharIsShow | 
                                                 eRsSettingFieldOption.CharIsFirstSet | 
                                                 eRsSettingFieldOption.DynamicIsFirstSet |
                                                 eRsSettingFieldOption.CallGC;

            // 2014.01.14 채팅서버 혼용중일시 광장에 진입시 에셋번들 기준으로만 해당 리소스를 찾도록 하는 처리가 필요하다.
            RsTask.Get.AddTaskAtNext( new RsTask_SettingFieldEnviroment(field, false, _Bitmask) );
            RsTask.Get.AddTaskAtNext( new RsTask_SettingField(field, _Bitmask) );
        }

        // Home pet setup runs before the camera task, which clears bMyHomeFieldLoading.
        RsTask.Get.AddTaskAtNext(new RsTask_Enumerator(RsPetManager.Get.initMyHome()));
        RsTask.Get.AddTaskAtNext(new RsTask_Enumerator(_GoMyHome_CameraInit()));
        yield return null;
    }

    /// <summary>
    /// Uses FocusTarget rather than FocusTargetInstant and assumes the room character exists. It
    /// then releases the home loading lock.
    /// </summary>
    IEnumerator _GoMyHome_CameraInit()
    {
        CameraCtrl.instance.init();
        CameraCtrl.instance.FocusTarget(RsObjectHandler.UniqueRoomCharHandler.CharObj.gameObject);

        bMyHomeFieldLoading = false;
        yield return null;
    }

    /// <summary>
    /// 2014.1.13 좌표 통신이 60초를 초과하여도 최종처리된 지점의 서버 및 클라이언트 시간을 기록하여 비교한다.
    /// </summary>
    void Update()
    {
        // Position sync only runs while the client is connected and standing on the square field.
        if (IsChatServerConnecting)
            if (ObjectManager.instance != null && ObjectManager.instance.CurFieldType == FieldType.Square)
            {
				// 2014.08.12 오래된 코드: 1분 간격으로 정보를 체크하는 것으로 결정함 (과거엔 5초)
                if ((RsNetwork.CalculateServerLocalNow - SyncLocationReqTime).TotalSeconds > 60)
                {
                    // The timer is reset before the request is sent, so the next sync is at least
                    // 60 seconds away whether or not this one succeeds. Example: if the timer was
                    // last reset at 10:00:00 server-local time, at 10:01:01 the difference of 61
                    // seconds exceeds 60 and a sync is sent.
                    ResetSyncLocationTime();

                    if ( MyPlayerInfo != null && MyPlayerInfo.ObjectHandler != null )
                    {
                        // The tile is derived from the character's current world position rather
                        // than MyCoord, so it reflects where a move in progress has reached.
                        TileCoord Coord = MyPlayerInfo.ObjectHandler.CharObj.MyTileMgr.GetTileCoordByWorldPos(MyPlayerInfo.ObjectHandler.CharObj.GetPosition(), true);
                        RsTask.Get.Request(RsRequest._SyncLocationReq_new(m_CurChannelID, Coord.x, Coord.y), true, null, 100, 0);
                    }
                }
            }
    }

    /// <summary>
    /// Also called on join, rejoin, camera init, each sent move and application pause. As a result,
    /// Update only sends a sync after 60 seconds with none of these.
    /// </summary>
    void ResetSyncLocationTime()
    {
        SyncLocationReqTime = RsNetwork.CalculateServerLocalNow;
    }

    #region Avatar Change Functions
    /// <summary>
    /// 채팅 서버에 존재하는 캐릭터에 대한 핸들러 제작 및 초기값 세팅
    /// </summary>
	public RsObjectHandler MakeSquareChar(ChannelPlayerInfo info)
    {
        // Builds a remote player's avatar on a new GameObject named after their nickname. If the
        // player data or avatar is missing, the object is destroyed and null is returned before
        // any setup.
        GameObject csObj = new GameObject();
		csObj.name = info._PlayerInfo.nickname;

        RsObjectHandler csHandler = csObj.AddComponent<RsObjectHandler>();
        // Display type is set before the avatar is built from a temporary CDChar made from the
        // network avatar data.
        csHandler.SetDisplayType(RsObjectHandler.eDisplay.SquareChar);

        if (info.SquarePlayerData == null || info.SquarePlayerData.avatar == null)
        {
            Destroy(csObj);
            return null;
        }
        
        // Friends get the yellow name colour; everyone else gets white.
        Color color = (info.bFriend ? SquareFriendNameColor : Color.white);

        CDChar tmp = new CDChar();
        tmp.SetByDB(info.SquarePlayerData.avatar);

		csHandler.InitCustomObject(tmp);
        csHandler.SetTitle(csObj.name, info.SquarePlayerData.title, color);

        csHandler.CustomChar_NickName = csObj.name;
        csHandler.CustomChar_Title = info.SquarePlayerData.title;

		// Both flags are cleared so that the avatar is not spawned or despawned by active-state
		// changes; DestroyAllPlayer and DestroyPlayer despawn it explicitly.
		csHandler.SpawnAtActive = false;
		csHandler.DespawnAtInActive = false;

        // Default tile (0,0), used for the pet if no location overrides it below.
        TileCoord Coord = new TileCoord();
        if (csHandler.CharObj != null)
        {
            // The click callback is bound to this handler so that tapping the avatar goes through
            // ObjectClick.
            csHandler.CharObj.OnClickPlayer = new RsObjectChar._OnClickPlayer(csHandler.ObjectClick);

            // Without a path, the avatar is placed on its last reported tile.
            if (info._PlayerLocation.path == null)
            {
                Coord = new TileCoord(info._PlayerLocation.locationX,
                    info._PlayerLocation.locationY);
                csHandler.CharObj.MyCoord = Coord;
                csHandler.CharObj.SetPositionByTileCoord(Coord, false);
            }
            else
            {
                // The path is JSON from the sender's _SendActionMove. An empty or unparsable path
                // falls back to the reported tile.
                MovePathData MovePathData = RsNetFunction.ToObject<MovePathData>(info._PlayerLocation.path);
                if (MovePathData != null && MovePathData.MovePaths != null && MovePathData.MovePaths.Count > 0)
                {
                    info.MovePaths = MovePathData.MovePaths;

					// Elapsed time since the sender started moving lets a late joiner resume the
					// move partway. Example: a move started 2.5 s ago gives MoveTime 2.5.
					TimeSpan t = RsNetwork.CalculateServerUtcNow - MovePathData.StartDateTime;
					float MoveTime = (float)t.TotalSeconds;

                    csHandler.CharObj.MoveByPath(info.MovePaths, MoveTime);

                    // Coord becomes the tile of the node under the last key in the path
                    // dictionary's enumeration order.
                    List<int> Paths = new List<int>(info.MovePaths.Keys);
                    if (Paths.Count > 0)
                    {
                        RsNode _path = RsFieldTileMgr.Get.PathFinder.GetNode(Paths[Paths.Count - 1]);
                        Coord = RsFieldTileMgr.Get.GetTileCoordByWorldPos(new Vector3(_path.position.x, _path.position.y, csHandler.transform.position.z), false);
                    }
                }
                else
                {
                    Coord = new TileCoord(info._PlayerLocation.locationX,
                        info._PlayerLocation.locationY);
                    csHandler.CharObj.MyCoord = Coord;
                    csHandler.CharObj.SetPositionByTileCoord(Coord, false);
                }
            }

            // Layer is applied to the whole hierarchy so that every part of the avatar renders on
            // the character layer.
            RsUtil.SetLayerRecursively(csObj, RsGameLayer.Character);
        }
        else
        {
            Destroy(csObj);
        }
	
		// 풍선은 초기 상태값이 없을 경우 정의하지 않아 TitleChange나 Balloon Change등의 이벤트로 활성화하고 활성화 후에는 비활성화 하지 않는다 (Ballon 미리체크 할 수 있도록 2015.02.05 정의)
		if (info.bFriend && csHandler.OuterBallon == null)
			csHandler.SpawnOuterBallon(info.SquarePlayerData.ProfileUrl);

        // Avatars are parented to the manager so that DestroyAllPlayer can also clean them up
        // through its children.
        if (csHandler != null)
			csHandler.transform.parent = this.transform;

        // 향수 적용 (핸들러 제작시 향수로 인한 각질에 대한 체크가 이루어진다.)
        List<int> _ItemIds = new List<int>();
        // The buff list starts with the avatar's own effect-buff items; perfume items are appended
        // only when their item data counts as an effect buff.
        tmp.GetEffectBuffItemIDList(ref _ItemIds);
        for (int i = 0; i < info.SquarePlayerData.PerfumeItems.Count; ++i)
        {
            int itemid = info.SquarePlayerData.PerfumeItems[i];
            if (RsUtil.IsEffectBuffItem(DBC_ItemData.GetData(itemid)))
                _ItemIds.Add(itemid);
        }
        csHandler.UpdateEffectBuff(_ItemIds);

		// pet 정보 추가
		UserSimplePetInfo petInfo = info.SquarePlayerData.petInfo;

		// The pet spawns on the player's reported location tile whenever a location exists, even
		// when the avatar itself is following a path.
		if ( petInfo.isEquip == true )
		{
            if (info != null && info._PlayerLocation != null)
                Coord = new TileCoord(info._PlayerLocation.locationX, info._PlayerLocation.locationY);

			// 펫이 merged / nonMerged일 경우에 별도의 체크가 이루어져야함..
			RsPetManager.Get.Spawn(info._PlayerInfo.playerId, petInfo.PetId, petInfo.EvolutionLv, csHandler, Coord);
		}
		
        return csHandler;
    }


    /// <summary>
    /// Recomputes whether the player is a friend, then spawns or removes the outer balloon and
    /// recolours the title to match. Nothing happens for an unknown player, and only the flag
    /// changes when there is no handler.
    /// </summary>
    public void UpdateFriendInfo(string playerId)
    {
        ChannelPlayerInfo info = null;
        ChannelPlayerInfos.TryGetValue(playerId, out info);

        if (info != null && playerId != null)
        {
            info.bFriend = CDFriend.Get.IsValrinorFriend(playerId);

            if (info.ObjectHandler == null)
                return;

            // The balloon is created only once; an existing one is kept.
            if (info.bFriend)
            {
                if (info.ObjectHandler.OuterBallon == null)
                    info.ObjectHandler.SpawnOuterBallon(info.SquarePlayerData.ProfileUrl);
            }
            else
            {
                // DestroyImmediate is used so that the balloon is gone at once and the null
                // assignment matches the object's real state within the same frame.
                if (info.ObjectHandler.OuterBallon != null)
                {
                    info.ObjectHandler.OuterBallon.SetActive(false);
                    DestroyImmediate(info.ObjectHandler.OuterBallon);
                    info.ObjectHandler.OuterBallon = null;
                }
            }

            // Title text is rebuilt from the stored nickname and title with the new colour.
            Color color = (info.bFriend ? SquareFriendNameColor : Color.white);
            info.ObjectHandler.SetTitle(info._PlayerInfo.nickname, info.SquarePlayerData.title, color);
        }
    }

    /// <summary>
    /// join2Req에 대한 응답이 처리된 후 차후 처리 및 로딩 처리를 시작하는 함수
    /// </summary>
	public void UpdateChannelPlayers_New(GetChannelInfo2Res res)
    {
        // Reconciles the dictionary with a full channel list: the list's own ID is skipped, new
        // non-blocked players are built and added, and every stored ID missing from the list is
        // destroyed. Example: stored {A, B, C} and a list of {A, C, D} add D and remove B.
        for (int i = 0; i < res.playerInfos.Count; i++)
        {
            // 자기자신 체크
            if (RsGlobalUserMgr.Get.MyData.Profile.UserID == res.playerInfos[i].playerId)
                continue;

            // Blocking is checked only for players not yet stored; existing entries stay.
            if (Get.GetChannelPlayer(res.playerInfos[i].playerId) == null)
            {
                if ( CDFriend.Get.IsBlockValrinorFriend(res.playerInfos[i].playerId) )
                    continue;

				ChannelPlayerInfo info = new ChannelPlayerInfo(res.playerInfos[i], res.playerInfos[i].location);
                info.ObjectHandler = MakeSquareChar(info);
                ChannelPlayerInfos.Add(res.playerInfos[i].playerId, info);
            }
        }
        
        // 제거는 기존 것을 기준으로 확인한 후 ChannelPlayerInfos 검색으로 처리
		List<string> DestroyPlayerID = new List<string>();
		// IDs to remove are collected first and removed afterwards, because DestroyPlayer removes
		// from the dictionary and would invalidate this enumerator.
		IDictionaryEnumerator enumerator = ChannelPlayerInfos.GetEnumerator();
		while (enumerator.MoveNext())
		{
			string PlayerID = (string)enumerator.Key;
			bool bAdd = true;
			// A stored ID is kept if any list entry has the same player ID.
			for (int i = 0; i < res.playerInfos.Count; i++)
			{
				if (res.playerInfos[i].playerId == PlayerID)
				{
					bAdd = false;
				}
			}

			if (bAdd)
				DestroyPlayerID.Add(PlayerID);
		}

		// The local entry may be collected when the list omits it, but DestroyPlayer returns early
		// for bMyChar.
		if (DestroyPlayerID.Count > 0)
		{
            for (int i = 0; i < DestroyPlayerID.Count; i++)
            {
                DestroyPlayer( DestroyPlayerID[i] );
            }
		}

		//2014.1.16 UI 초기화 버튼을 우로 밀어낸다.
		CDSquareChat.Get.UserCount = ChannelPlayerInfos.Count;
    }
    #endregion

    /// <summary>
    /// Picks a spawn tile for moving from field CurID to NextID. Every table row for that pair is
    /// collected, one is chosen at random, and a random tile is drawn inside its rectangle. With no
    /// matching row, the result is (0,0).
    /// </summary>
    TileCoord GetFieldSpawn(int CurID, int NextID)
    {
        TileCoord SpawnCoord = new TileCoord(0, 0);

		List<DBC_FieldSpawnTileCoord> SpawnPoints = new List<DBC_FieldSpawnTileCoord>();
		List<DBC_FieldSpawnTileCoord> SpawnAll = DBC_FieldSpawnTileCoord.GetAll();
		for (int i = 0; i < SpawnAll.Count; i++)
		{
			DBC_FieldSpawnTileCoord Spawn = SpawnAll[i];
			if (Spawn == null)
				continue;

			if (Spawn.FromFieldId == CurID && Spawn.ToFieldId == NextID)
				SpawnPoints.Add(Spawn);
		}

		if (SpawnPoints.Count == 0)
			return SpawnCoord;

		int nIndex = UnityEngine.Random.Range(0, SpawnPoints.Count);
		DBC_FieldSpawnTileCoord SpawnData = SpawnPoints[nIndex];
		// The integer Random.Range excludes its upper bound; for example, StartPosTileX 10 with
		// width 4 gives x from 10 to 13.
		SpawnCoord.x = UnityEngine.Random.Range(SpawnData.StartPosTileX, SpawnData.StartPosTileX + SpawnData.StartPosWidth);
		SpawnCoord.y = UnityEngine.Random.Range(SpawnData.StartPosTileY, SpawnData.StartPosTileY + SpawnData.StartPosHeight);

        return SpawnCoord;
    }

    /// <summary>
    /// Clears the recent guest book entries before opening the guest book mode; the main-button
    /// initialisation only runs when the mode actually began.
    /// </summary>
    public void OnChatBallonDialogClick()
    {
        //2014.1.14 이전 상수값을 가지고 있다면 처리 diary 리셋한다.
        CDGuestBook.Get.recentGuestBooks.Clear();
        if (RsUIMode.Begin(eRsUIMode.Guestbook, RsUIMode.eOption.useWindowTask))
        {
            RsUIMode.WindowGuestBookMain.InitByMainButton();
        }
    }

    #region Recv Protocol - Emotion
    /// <summary>
    /// Plays a received emotion on the sender's avatar: any movement is stopped, the emotion's
    /// animation plays, and its icon is shown with an unbounded duration. The chat list always gets
    /// the entry; the pet action window gets it only while shown. Unknown senders or emotion IDs
    /// are ignored.
    /// </summary>
    public void Recv_Emotion2Csm(Emotion2Csm res)
    {
        ChannelPlayerInfo info = GetChannelPlayer(res.senderId);
        if (info != null && info.ObjectHandler != null)
        {
            DBC_UserEmotion _Emotion = DBC_UserEmotion.GetData(System.Convert.ToInt32(res.emotionId), true);
            if (_Emotion != null)
            {
                if (info.ObjectHandler.CharObj != null)
                {
					info.ObjectHandler.CharObj.StopMoveCoroutine();

					info.ObjectHandler.CharObj.SkelAnimControl.SetAniState(_Emotion.AnimName, RsSkelAnimControl.ePlayType.AutoSetting, true, false);
                    // float.MaxValue keeps the icon up until something else replaces it.
                    info.ObjectHandler.SetDialogEmotion(RsObjectHandler.eDialogKind.Emotion, _Emotion.MediumIcon, float.MaxValue);
                }

				RsUIMode.WindowSquareChatlist.AddChatMessage_New(res, _Emotion, info._PlayerInfo.nickname);
                if (RsUIMode.WindowPetAction.IsShowWindow)
                {
                    RsUIMode.WindowPetAction.AddChatMessage_New(res, _Emotion, info._PlayerInfo.nickname);
                }
            }
        }
    }

    /// <summary>
    /// Join2Req에 대한 응답
    /// 광장 처리는 기존함수 체크하면서 진행
    /// </summary>
	public void Recv_Join2Csm(Join2Csm res)
    {
        // The server echoes the local player's own join, and blocked players are never shown, so
        // both are dropped.
        if (res.senderId == RsGlobalUserMgr.Get.MyData.Profile.UserID)
            return;

        if (CDFriend.Get.IsBlockValrinorFriend(res.senderId))
        {
            return;
        }

        // A sender with neither a handler nor an entry is new and gets a fresh avatar. Otherwise
        // the existing entry's player data is refreshed from the join payload.
        RsObjectHandler handler = GetRsObjectHandler(res.senderId);
        if (handler == null &&
            !ChannelPlayerInfos.ContainsKey(res.senderId))
        {
            //collection에 없는 중복 캐릭터로 생각이 되며 추가 생성을 못하도록 막아야 할 수 도 있다.
            ChannelPlayerInfo info = new ChannelPlayerInfo(res.player, res.player.location);
            info.ObjectHandler = MakeSquareChar(info);
            ChannelPlayerInfos.Add(res.senderId, info);
        }
        else
        {
            ChannelPlayerInfo info = GetChannelPlayer(res.senderId);

            object properValue;
            // The player's data is stored under their own ID in properties. A missing key leaves
            // properValue null, which Convert.ToString turns into an empty string, and the update
            // below runs only if parsing yields data.
            res.player.properties.TryGetValue(res.player.playerId, out properValue);

            Square_PlayerData sqpdata = RsNetFunction.ToObject<Square_PlayerData>(Convert.ToString(properValue));
            if (sqpdata != null && info != null)
            {
                info.SquarePlayerData = sqpdata;

                #region Petinfo 변경 네트워킹 처리... 처리하지 못하는 케이스가 있다...
                // (CheckIn 상태인 홈에서 Pet이 존재하는 지역으로 오는 케이스를 확인 해보기 바람)
                UserSimplePetInfo petInfo = info.SquarePlayerData.petInfo;

                // An existing pet is re-skinned in place; otherwise, a new pet is spawned on the
                // avatar's current tile when an avatar exists. An unequipped pet is despawned.
                if (petInfo.isEquip == true)
                {
                    RsPetAICtrl PetAICtrl = RsPetManager.Get.GetPetAICtrl(info._PlayerInfo.playerId);

                    if (PetAICtrl != null && PetAICtrl.PetHandler != null)
                    {
                        PetAICtrl.PetHandler.DisplayPetID = sqpdata.petInfo.PetId;
                        PetAICtrl.PetHandler.DisplayPetEvolutionLv = sqpdata.petInfo.EvolutionLv;
                        PetAICtrl.PetHandler.InitPetObject();
                    }
                    else if (info.ObjectHandler != null)
                    {
                        RsPetManager.Get.Spawn(res.player.playerId, sqpdata.petInfo.PetId, sqpdata.petInfo.EvolutionLv, info.ObjectHandler, info.ObjectHandler.CharObj.MyCoord);
                    }
                }
                else
                {
                    RsPetManager.Get.Despawn(info._PlayerInfo.playerId, false);
                }
                #endregion

                // The avatar is rebuilt from the new data only when a handler exists.
                if (handler != null)
                {
                    CDChar tmp = new CDChar();
                    tmp.SetByDB(info.SquarePlayerData.avatar);

                    handler.InitCustomObject(tmp);
                }
            }
        }

        //2014.1.15 값이 디렉토리에 존재하되 Gameobject Hierarchy에는 존재하지 않을 경우 체크가 필요하다.

        // 항상 가장 최신의 상황을 유지해야하므로 Join2Req(처음 입장때와 같은 처리에서 처리함 (FiledEnvObject가 포함한 리스폰될때 Static 폭포가 덮어지는 경우 처리에 대한 항목이라 depth 재정렬 함)
        RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.DynamicObject);

        // Count is refreshed after every join, whether a new player was added or not.
        CDSquareChat.Get.UserCount = ChannelPlayerInfos.Count;
    }
	/// <summary>
	/// A null message is ignored; otherwise the sender's avatar and pet are removed through
	/// DestroyPlayer.
	/// </summary>
	public void Recv_Leave2Csm(Leave2Csm res)
    {
        if (res != null)
        {
            DestroyPlayer(res.senderId);
        }
    }
	/// <summary>
	/// Attaches the sender to the shared field object named by objectId. Any path movement is
	/// stopped first so that the attach animation is not overridden. Unlike check-out, this also
	/// applies to the local entry.
	/// </summary>
	public void Recv_CheckIn2Csm(CheckIn2Csm res)
    {
        ChannelPlayerInfo info = GetChannelPlayer(res.senderId);
        if (info != null && info.ObjectHandler != null)
        {
            int objectId = System.Convert.ToInt32(res.objectId);
            RsFieldSharedActionCtrl actionCtrl = RsFieldSharedActionCtrl.GetActionCtrl(objectId);
            info.ObjectHandler.CharObj.StopByPath();
            if (actionCtrl != null)
                actionCtrl.DoAttachAction(info.ObjectHandler);
        }
    }

	/// <summary>
	/// Only remote avatars that are currently in a furniture action are returned to the stand01
	/// animation; any other state is left as is.
	/// </summary>
	public void Recv_CheckOut2Csm(CheckOut2Csm res)
    {
        ChannelPlayerInfo info = GetChannelPlayer(res.senderId);
        if (info != null && !info.bMyChar && info.ObjectHandler != null)
        {
            if (info.ObjectHandler.CharObj != null)
            {
				if (info.ObjectHandler.CharObj.CurrentStatus == RsFieldDepthTrigger.eStatus.FurnitureAction)
					info.ObjectHandler.SettingStartAnimInfo(Ref_AnimationLists.stand01, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, false, Ref_AnimationLists.Max);
            }
        }
    }

	/// <summary>
	/// Shows a chat bubble for the sender and stores the message ID. An avatar standing still also
	/// plays a keyword or talk animation. The message is then added to the chat list, and to the
	/// pet action window while that is shown.
	/// </summary>
	public void Recv_Message2Csm(Message2Csm res)
    {
        ChannelPlayerInfo info = GetChannelPlayer(res.senderId);
        if (info != null && info.ObjectHandler != null)
        {
            info.lastmessageId = res.messageId;

            // Bubble time by length: up to 20 characters gives 3, 21 to 40 gives 4, and over 40
            // gives 5.
            int nTime = 3;
            if (res.message.Length > 40)
                nTime = 5;
			else if (res.message.Length > 20)
				nTime = 4;

			// Messages over 60 characters are cut to their first 57 plus "...", giving 60 in
			// total. For example, a 70-character message shows 57 characters with the ellipsis for
			// 5 units.
			if (res.message.Length > 60)
			{
                string Message = string.Format("{0}...", res.message.Substring(0, 57));

                info.ObjectHandler.SetDialogText(RsObjectHandler.eDialogKind.Normal, Message, nTime);
            }
			else
			{
                info.ObjectHandler.SetDialogText(RsObjectHandler.eDialogKind.Normal, res.message, nTime);
            }

            // 채팅 단어로 해당 애니매이션 표시하도록 한다...
            if (info.ObjectHandler.CharObj != null && info.ObjectHandler.CharObj.CurrentStatus == RsFieldDepthTrigger.eStatus.Stand)
            {
                // Starting at -1 means that a keyword not found, where IndexOf returns -1, never
                // wins. Among matches, the keyword whose first occurrence starts latest in the
                // message wins, and ties keep the earlier table row. Example: in "hi wow", "hi" is
                // at 0 and "wow" at 3, so wow's animation plays.
                int Index = -1;
                string AnimName = string.Empty;

                List<DBC_EmotionChatData> _ChatDatas = DBC_EmotionChatData.GetAll();
                for (int idx = 0; idx < _ChatDatas.Count; ++idx)
                {
                    DBC_EmotionChatData _Data = _ChatDatas[idx];
                    if (_Data == null)
                        continue;

                    int _index = res.message.IndexOf(_Data.ChatWord);

                    // 신뢰성 없는 문자열 1줄에서 '사람'과 '사람람'이 있을 경우 비교문은 항상 '사람람'의 애니매이션이 나온다.
                    if (_index > Index)
                    {
                        Index = _index;
                        AnimName = _Data.Animname;
                    }
                }

                // With no keyword match, talk01 or talk02 is chosen with equal odds, because
                // Range(0, 2) yields 0 or 1.
                if (AnimName != string.Empty)
                {
                    info.ObjectHandler.SettingStartAnimInfo(AnimName, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, false, string.Empty);
                }
				else
				{
					if (UnityEngine.Random.Range(0, 2) == 0)
						info.ObjectHandler.SettingStartAnimInfo(Ref_AnimationLists.talk01, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, false, Ref_AnimationLists.Max);
					else
						info.ObjectHandler.SettingStartAnimInfo(Ref_AnimationLists.talk02, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, false, Ref_AnimationLists.Max);
				}
            }

			// The chat list entry is added with a false flag; AddMessage adds the same kind of
			// entry with true.
			RsUIMode.WindowSquareChatlist.AddChatMessage_New(res, info, false);
            if (RsUIMode.WindowPetAction.IsShowWindow)
            {
                RsUIMode.WindowPetAction.AddChatMessage_New(res, info, false);
            }

            // Only the local player's first message after entry writes the square_chat log.
            if (bSummaryLogChat && info.bMyChar) // 광장 채팅
            {
                RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.square_chat);
                bSummaryLogChat = false;
            }
        }
    }

	/// <summary>
	/// Applies a remote move. A parsed path is replayed from its start with zero elapsed time, and
	/// pet paths go to the sender's pet AI. A location without a usable path moves the avatar
	/// straight to the reported tile. The local entry is skipped.
	/// </summary>
	public void Recv_Move2Csm(Move2Csm res)
    {
        ChannelPlayerInfo info = GetChannelPlayer(res.senderId);
        if (info != null && !info.bMyChar && info.ObjectHandler != null)
        {
            if (res.location != null)
            {
                if (res.location.path != null)
                {
                    // Unlike MakeSquareChar, the StartDateTime in the data is not used here.
                    MovePathData MovePathData = RsNetFunction.ToObject<MovePathData>(res.location.path);
                    if (MovePathData != null && MovePathData.MovePaths != null && MovePathData.MovePaths.Count > 0)
                    {
                        info.MovePaths = MovePathData.MovePaths;

						// Time Sync 처리는 불필요한 듯 하나, 이동 명령을 내린 시각의 정보는 충분히 의미없는 정보이며,
						// 만일 처리해야 한다면, "각 단계별"의 이동 시간을 통신에 추가하여,
						// 각 노드별 이동 시간 (최초 이동명령 시각 + 몇초후에 중간에 있는 노드로 이동) 등을 처리해야 한다.
                        info.ObjectHandler.CharObj.MoveByPath(info.MovePaths, null, 0.0f);

                        // 펫 MovePath 처리가 존재할 경우 펫 동작 실행
                        if ( MovePathData.MovePetPaths != null &&
                             MovePathData.MovePetPaths.Count > 0 )
                        {
                            // The pet's current path is stopped before the new one is set, so that
                            // two paths never run together.
                            RsPetAICtrl PetAICtrl = RsPetManager.Get.GetPetAICtrl(info._PlayerInfo.playerId);
                            if ( PetAICtrl != null )
                            {
                                PetAICtrl.StopMoveByPath();
                                PetAICtrl.SetSquarePaths(MovePathData.MovePetPaths, MovePathData.targetPostion);
                            }
                        }
                    }
                    else
                    {
                        info.ObjectHandler.Move(new TileCoord(res.location.locationX, res.location.locationY), null, 0.0f);
                    }

                }
                else
                {
                    info.ObjectHandler.Move(new TileCoord(res.location.locationX, res.location.locationY), null, 0.0f);
                }
            }
        }
    }


    /// <summary>
    /// Reports whether two avatars differ. Either side being null counts as unchanged. The scalar
    /// fields are compared first, then the equip count, then equip slots 0 through 6: a slot
    /// present on only one side, or differing in ID, CA or CB, counts as changed.
    /// </summary>
    public bool IsModefiedAvatar(GameFeed_Avatar lhs, GameFeed_Avatar rhs)
    {
        if (lhs == null || rhs == null)
            return false;

        if (lhs.CI != rhs.CI)
            return true;

        if (lhs.EC != rhs.EC)
            return true;

        if (lhs.HS != rhs.HS)
            return true;

        if (lhs.HC != rhs.HC)
            return true;

        if (lhs.CS != rhs.CS)
            return true;

        if (lhs.BC != rhs.BC)
            return true;

        if (lhs.FS != rhs.FS)
            return true;

        // Slot indexes outside 0 to 6 are only covered by this count comparison.
        if (lhs.Equips.Count != rhs.Equips.Count)
            return true;

        GameFeed_Equip lhsEquip = null;
        GameFeed_Equip rhsEquip = null;
        for (int i = 0; i < 7; ++i)
        {
            RsDBChar.eEquip _equip = (RsDBChar.eEquip)i;
            bool lhsTryGet = lhs.Equips.TryGetValue(_equip, out lhsEquip);
            bool rhsTryGet = rhs.Equips.TryGetValue(_equip, out rhsEquip);

            if (lhsTryGet != rhsTryGet)
                return true;

            // TryGetValue resets its out value to null on a miss, so the values left over from the
            // previous slot never leak into this comparison.
            if (lhsEquip != null && rhsEquip != null)
            {
                if (lhsEquip.ID != rhsEquip.ID)
                    return true;
                if (lhsEquip.CA != rhsEquip.CA)
                    return true;
                if (lhsEquip.CB != rhsEquip.CB)
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Applies a remote player's profile change. Unknown players or unparsable data end the call
    /// early. The avatar is rebuilt only when IsModefiedAvatar reports a change, keeping any
    /// shared-object attachment across the rebuild, and then the pet is updated.
    /// </summary>
    public void Recv_ModifyPlayer2Csm(ModifyPlayer2Csm Csm)
    {
        if (Csm.player != null && Csm.player.properties != null)
        {
            ChannelPlayerInfo _redInfo = GetChannelPlayer(Csm.player.playerId);
            if (_redInfo == null)
                return;

            object properValue;
            Csm.player.properties.TryGetValue(Csm.player.playerId, out properValue);

            Square_PlayerData sqpdata = RsNetFunction.ToObject<Square_PlayerData>(Convert.ToString(properValue));
            if (sqpdata == null)
                return;

            #region avatar
            // 아바타 변경처리( sqpdata.avatar 수신값 null 처리 ) - 서버에서 null 처리 하니까 빼는거 같다..
            if (IsModefiedAvatar(_redInfo.SquarePlayerData.avatar, sqpdata.avatar))
            {
                #region FieldSharedActionCtrl Save
                // The attached action controller's index is saved before the rebuild, because
                // rebuilding the handler drops the attachment.
                int actionCtrlIndex = -1;
                if (_redInfo.ObjectHandler != null)
                {
                    RsFieldSharedActionCtrl actionCtrl = _redInfo.ObjectHandler.DoAttachTargetCtrl as RsFieldSharedActionCtrl;
                    if (actionCtrl != null)
                        actionCtrlIndex = actionCtrl.Index;
                }
                #endregion

                Color color = (_redInfo.bFriend ? SquareFriendNameColor : Color.white);

                CDChar tmp = new CDChar();
                tmp.SetByDB(sqpdata.avatar);

                // The title uses the stored title; of the incoming data, only the avatar and
                // petInfo are copied into the stored entry.
                _redInfo.ObjectHandler.InitCustomObject(tmp);
                _redInfo.ObjectHandler.SetTitle(_redInfo._PlayerInfo.nickname, _redInfo.SquarePlayerData.title, color);

                // 2015.06.16 이벤트 재등록 처리가 필요했음.
                _redInfo.ObjectHandler.CharObj.OnClickPlayer = new RsObjectChar._OnClickPlayer(_redInfo.ObjectHandler.ObjectClick);

                // 시스템 특성상 각질 및 이벤트는 모델 전체가 제작된 이후 처리가 되므로 차후 처리되어야 한다.
                _redInfo.SquarePlayerData.avatar = sqpdata.avatar;

                #region FieldSharedActionCtrl Restore
                // The controller's stale AttachedHandler is cleared and the avatar's path is
                // stopped before reattaching, so that the rebuilt handler is attached fresh.
                if (actionCtrlIndex != -1)
                {
                    RsFieldSharedActionCtrl actionCtrl = RsFieldSharedActionCtrl.GetActionCtrl(actionCtrlIndex);

                    // 2014.05.30 handler의 경우 DespawnProcess 에서 DoAttach를 초기화 하는데 대상이되는 RedInfo.CharObj 의 초기화 순서때문에 복구가 되지 않는다.
                    if (actionCtrl.AttachedHandler != null)
                        actionCtrl.AttachedHandler = null;

                    _redInfo.ObjectHandler.CharObj.StopByPath();

                    if (actionCtrl != null)
                        actionCtrl.DoAttachAction(_redInfo.ObjectHandler, RsSkelAnimControl.ePlayType.ImmediateNext);
                }
                #endregion
            }
            #endregion

            #region petInfo
            // 펫 변경 처리
            if (sqpdata.petInfo != null)
            {
                // The stored petInfo is replaced only when a pet is equipped. An unequipped pet is
                // despawned, and the stored petInfo is left unchanged.
                if ( sqpdata.petInfo.isEquip == true)
                {
                    _redInfo.SquarePlayerData.petInfo = sqpdata.petInfo;

                    RsPetAICtrl PetAICtrl = RsPetManager.Get.GetPetAICtrl(Csm.player.playerId);

                    if (PetAICtrl != null && PetAICtrl.PetHandler != null)
                    {
                        PetAICtrl.PetHandler.DisplayPetID = sqpdata.petInfo.PetId;
                        PetAICtrl.PetHandler.DisplayPetEvolutionLv = sqpdata.petInfo.EvolutionLv;
                        PetAICtrl.PetHandler.InitPetObject();
                    }
                    else if (_redInfo.ObjectHandler != null)
                    {
						RsPetManager.Get.Spawn( Csm.player.playerId, sqpdata.petInfo.PetId, sqpdata.petInfo.EvolutionLv, _redInfo.ObjectHandler, _redInfo.ObjectHandler.CharObj.MyCoord);
                    }
                }
                else
                {
                    RsPetManager.Get.Despawn(Csm.player.playerId, false);
                }
            }
            #endregion
        }
    }
    #endregion

    /// <summary>
    /// 2014.4.10 체크인/체크아웃 및 광장 기타 네트워크에 관여되는 곳에 대한 관리는 Square Mgr로 변경(PlayBattle Mgr에서만 사용하기로 결정됨)
    /// </summary>
    public void Recv_ChatCsm(List<ChatMessage2> messages)
    {
        // Decodes each chat message's JSON by type and dispatches it to the matching handler, in
        // list order; message types without a case are ignored.
        if (messages == null)
            return;

        for (int i = 0; i < messages.Count; i++)
        {
            ChatMessage2 message = messages[i];
            switch (message.type)
            {
                #region Move
                case ChatMessage2.MessageType.Move:
                    Move2Csm move = RsNetFunction.ToObject<Move2Csm>(message.jsonCsm);
					Recv_Move2Csm(move);
                    break;
                #endregion
                #region Join
                case ChatMessage2.MessageType.Join:
                    Join2Csm join = RsNetFunction.ToObject<Join2Csm>(message.jsonCsm);
					Recv_Join2Csm(join);
                    break;
                #endregion
                #region Leave
                case ChatMessage2.MessageType.Leave:
                    Leave2Csm leave = RsNetFunction.ToObject<Leave2Csm>(message.jsonCsm);
					Recv_Leave2Csm(leave);
                    break;
                #endregion
                #region Message
                case ChatMessage2.MessageType.Message:
                    Message2Csm messagecsm = RsNetFunction.ToObject<Message2Csm>(message.jsonCsm);
					Recv_Message2Csm(messagecsm);
                    break;
                #endregion
                #region PlayerNotice
                // Player notices have no dedicated handler. The text goes to the chat list and is
                // also shown as a toast when the notice asks for one.
                case ChatMessage2.MessageType.PlayerNotice:
                    PlayerNotice2Csm playerNoticeCsm = RsNetFunction.ToObject<PlayerNotice2Csm>(message.jsonCsm);
                    if (playerNoticeCsm != null)
                    {
                        RsUIMode.WindowSquareChatlist.AddChatMessage(playerNoticeCsm.message);
                        if (playerNoticeCsm.toast == true)
                        {
                            RsString.Notice(playerNoticeCsm.message);
                        }
                    }
                    break;
                #endregion
                #region Emotion
                case ChatMessage2.MessageType.Emotion:
                    Emotion2Csm emotionCsm = RsNetFunction.ToObject<Emotion2Csm>(message.jsonCsm);
					Recv_Emotion2Csm(emotionCsm);
                    break;
                #endregion
                #region CheckIn
                case ChatMessage2.MessageType.CheckIn:
                    CheckIn2Csm checkinCsm = RsNetFunction.ToObject<CheckIn2Csm>(message.jsonCsm);
					Recv_CheckIn2Csm(checkinCsm);
                    break;
                #endregion
                #region CheckOut
                case ChatMessage2.MessageType.CheckOut:
                    CheckOut2Csm checkOutCsm = RsNetFunction.ToObject<CheckOut2Csm>(message.jsonCsm);
					Recv_CheckOut2Csm(checkOutCsm);
                    break;
                #endregion
                #region ModifyPlayer
                case ChatMessage2.MessageType.ModifyPlayer:
                    ModifyPlayer2Csm modifyCSM = RsNetFunction.ToObject<ModifyPlayer2Csm>(message.jsonCsm);
					Recv_ModifyPlayer2Csm(modifyCSM);
                    break;
                #endregion
            }
        }
    }

    /// <summary>
    /// 2014.4.10 AddMessage가 SendCsm 호출을 책임지도록 하고 실제 PlayBattleMgr의 Recv에서 Message만 호출하도록 잠정 결정했어용
    /// </summary>
    public void AddMessage(List<ChatMessage2> messages)
    {
        // Handles only Message entries: it stores the message ID and adds the message to the chat
        // list and the pet action window with a true flag. Unlike Recv_Message2Csm, it shows no
        // bubble and plays no animation.
        if (messages == null)
            return;

        for (int i = 0; i < messages.Count; i++)
        {
            ChatMessage2 message = messages[i];
            if (message != null && message.type == ChatMessage2.MessageType.Message)
            {
                #region Message
                Message2Csm messagecsm = RsNetFunction.ToObject<Message2Csm>(message.jsonCsm);
                // Messages from senders without an entry or handler are dropped.
                ChannelPlayerInfo info = Get.GetChannelPlayer(messagecsm.senderId);
                if (info != null && info.ObjectHandler != null)
                {
                    info.lastmessageId = messagecsm.messageId;
                    RsUIMode.WindowSquareChatlist.AddChatMessage_New(messagecsm, info, true);
                    if (RsUIMode.WindowPetAction.IsShowWindow)
                    {
                        RsUIMode.WindowPetAction.AddChatMessage_New(messagecsm, info, true);
                    }

                    if (bSummaryLogChat && info.bMyChar) // 광장 채팅
                    {
                        RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.square_chat);
                        bSummaryLogChat = false;
                    }
                }
                #endregion
            }
        }
    }
    #region ChannelJoin
	/// <summary>
	/// 채널 재입장 또는 채팅이 처음 Connect되었을 때 처리하는 함수 (Connect 이벤트 후 무조건 이벤트가 일어나고 여기서 다시 입장 재입장에 대한 판단을 할 수 있도록)
	/// 2014.06.19 재접속처리 등을 위해 보관
	/// </summary>
	public void _ChannelReJoin()
	{
        // 최초 접속 입장이 아닌 이전 접속 채널에 속한 경우 기존 접속 위치에 위치할 수 있도록 중계 처리 구문을 주입한다.
		if (m_CurChannelID == 0)
			_ChannelJoin(m_CurChannelID, false);
		else
		{
			// A non-zero channel means a previous channel exists, so the client rejoins it; with
			// 0, a fresh join runs without the entry check. The sync timer is reset before the
			// request starts.
			ResetSyncLocationTime();
			StartCoroutine(ChannelReJoin());
		}
	}

    /// <summary>
    /// Refreshes the chat server status first. If the server is live, a rejoin request is sent with
    /// a spawn tile; otherwise the square is loaded offline.
    /// </summary>
    IEnumerator ChannelReJoin()
    {
        // 채팅 체크 : 채팅서버가 다운되어있는지 한번 더 갱신된 상태 값을 세팅한다.
        yield return StartCoroutine(RsRequest._GetChatStatusReq());

        if (IsChatServerLive)
        {
            if (RsGlobalUserMgr.Get.MyData.Home.CurrentFieldID == Square_ID)
            {
                // When already on the square, the client rejoins at the room character's current
                // tile.
                Spawncoord = RsObjectHandler.UniqueRoomCharHandler.CharObj.MyCoord;                
            }
			else
            {
                // Coming from another field, the spawn tile is drawn from the spawn table for that
                // field-to-square transition.
                Spawncoord = GetFieldSpawn(RsGlobalUserMgr.Get.MyData.Home.CurrentFieldID, mSquare_ID);
            }
            // The coroutine waits for the rejoin request to finish before ending.
            yield return StartCoroutine(RsRequest._ChannelReJoinReq_New(m_CurChannelID, Spawncoord.x, Spawncoord.y));
        }
        else
        {
            Square_Change_New(null);
        }

        yield return null;
    }
    #endregion

    #region ChannelJoin
    /// <summary>
    /// 채팅 메시지는 Send 하기 이전 Request를 수행하고 광장에 있는지 유무에 따라 다르게 처리한다.
    /// </summary>
	public void _ChannelJoin(int nChannel = 0, bool IsEnterCheck = true)
	{
        // The sync timer is reset before the join starts, so that the position sync does not fire
        // during the join.
        ResetSyncLocationTime();
        StartCoroutine(ChannelJoin(nChannel, IsEnterCheck));
	}

	/// <summary>
	/// With IsEnterCheck, a failed level, object or device check shows its message box and ends the
	/// coroutine without any request. Without it, the checks are skipped. Otherwise, the chat
	/// server status is refreshed, a spawn tile is chosen as in ChannelReJoin, and a join request
	/// for nChannel is sent, or the square is loaded offline when the server is down.
	/// </summary>
	IEnumerator ChannelJoin(int nChannel, bool IsEnterCheck)
	{
		if (IsEnterCheck)
		{
			if (IsSquareEnterCheck(mSquare_ID))
			{
                // 채팅 체크 : 채팅서버가 다운되어있는지 한번 더 갱신된 상태 값을 세팅한다.
                yield return StartCoroutine(RsRequest._GetChatStatusReq());

				if (IsChatServerLive)
				{
                    if (RsGlobalUserMgr.Get.MyData.Home.CurrentFieldID == Square_ID)
                    {
						// When the room character or its CharObj is missing, the spawn table is
						// used instead of the character's tile.
						if (RsObjectHandler.UniqueRoomCharHandler != null && 
							RsObjectHandler.UniqueRoomCharHandler.CharObj != null)
						{         
							Spawncoord = RsObjectHandler.UniqueRoomCharHandler.CharObj.MyCoord;                
						}
						else
						{
                            Spawncoord = GetFieldSpawn(RsGlobalUserMgr.Get.MyData.Home.CurrentFieldID, mSquare_ID);
						}
                     }
                    else
                    {
                        Spawncoord = GetFieldSpawn(RsGlobalUserMgr.Get.MyData.Home.CurrentFieldID, mSquare_ID);
                    }
                    // The join response is expected to lead to Square_Change_New with that
                    // response, which builds the channel.
                    yield return StartCoroutine(RsRequest._ChannelJoinReq_New(nChannel, Spawncoord.x, Spawncoord.y));
				}
				else
				{
					Square_Change_New(null);
				}
			}
		}
		else
		{
            // 채팅 체크 : 채팅서버가 다운되어있는지 한번 더 갱신된 상태 값을 세팅한다.
            yield return StartCoroutine(RsRequest._GetChatStatusReq());

			if (IsChatServerLive)
			{
                if (RsGlobalUserMgr.Get.MyData.Home.CurrentFieldID == Square_ID)
				{
					Spawncoord = RsObjectHandler.UniqueRoomCharHandler.CharObj.MyCoord;                
				}
				else
                {
                    Spawncoord = GetFieldSpawn(RsGlobalUserMgr.Get.MyData.Home.CurrentFieldID, mSquare_ID);
                }
                yield return StartCoroutine(RsRequest._ChannelJoinReq_New(nChannel, Spawncoord.x, Spawncoord.y));
			}
			else
			{
				Square_Change_New(null);
			}
		}
		yield return null;
    }
    #endregion

    #region ChannelLeave
	/// <summary>
	/// While connected, the client either sends a leave request or, with a visit target, leaves and
	/// then visits that player. When not connected, it goes straight home with no request.
	/// </summary>
	public void _ChannelLeave(int channelId, string VisitPlayerID = "")
    {
        if (IsChatServerConnecting)
        {
			if (VisitPlayerID != string.Empty)
			{
                StartCoroutine(ChannelLeaveToUserVisit(VisitPlayerID));
			}
			else
			{
                RsTask.Get.Request(RsRequest._ChannelLeaveReq_New(channelId), false, null, 100, 10000);
			}
        }
		else
		{
			GoMyHome();
		}
    }

    /// <summary>
    /// The leave request must complete before SquareLeave tears down local state, and only then is
    /// the visit request sent.
    /// </summary>
    IEnumerator ChannelLeaveToUserVisit(string VisitPlayerID)
    {
		yield return StartCoroutine(RsRequest._ChannelLeaveReq_New(Get.m_CurChannelID, false));

		SquareLeave();
        yield return StartCoroutine(RsRequest._User_Visit(VisitPlayerID));
    }
    #endregion

    #region SendCsm 
    /// <summary>
    /// 채팅 서버에 Move 움직이경우 보내기 : Move 이벤트는 신뢰성 없는 이벤트를 쓰므로 Task 따로 구성 앗!!!!!  _SendActionMove는 RsObjectChar.Move->ActionMove만 호출하므로 Task 등록이 불필요하다!!!
    /// </summary>
	public void _SendActionMove(TileCoord coord, Dictionary<int, List<int>> MovePaths, Dictionary<int, List<int>> PetMovePaths = null)
    {
        // 스퀘어 펫 MovePaths == null 조취한다.		
        Vector2 vPos = RsFieldTileMgr.Get.GetWorldPosByTileCoord(coord, eRsFieldZValue.Zero);
        // Packs the move as JSON: the node paths, the optional pet paths, a server UTC start time
        // that receivers use to resume a move already in progress, and the target's world
        // position.
        MovePathData movePathdata = new MovePathData();
        movePathdata.MovePaths = MovePaths;

        if (PetMovePaths != null)
            movePathdata.MovePetPaths = PetMovePaths;
		movePathdata.StartDateTime = RsNetwork.CalculateServerUtcNow;
        movePathdata.targetPostion = vPos;

        // The JSON is built even while offline, but it is only sent when the client is connected.
        string json = RsNetFunction.ToJson(movePathdata, false);

        if (IsChatServerConnecting)
            RsTask.Get.Request(RsRequest._SendActionReq_New(m_CurChannelID, coord, SendActionType.Move, string.Empty, json, string.Empty), true, null, 100, 0);

        // Any move resets the sync timer, even while offline, so that Update does not repeat a
        // position the move already reported.
        ResetSyncLocationTime();
    }

    /// <summary>
    /// 채팅 서버에 던지는 체크인만 처리 : 오브젝트ID 기존/WindowSquareMenuFocusCharObject.cs FocusObjectClick
    /// </summary>
    public void _SendActionCheck(TileCoord coord, int objectId, SendActionType type)
    {
        // Records which shared object the local player checked into: the object ID for CheckIn and
        // -1 for any other type. DressChange_ModifyPlayer2Req uses this to reattach the character
        // after a dress change.
        if (IsChatServerConnecting)
        {
            if (type == SendActionType.CheckIn)
                FieldActionCtrlIndex = objectId;
            else
                FieldActionCtrlIndex = -1;

            RsTask.Get.Request(RsRequest._SendActionReq_New(m_CurChannelID, coord, type, objectId.ToString(), string.Empty, string.Empty), true, null, 100, 0);
        }
    }
    /// <summary>
    /// -1 means the local player is not checked into a shared object.
    /// </summary>
    private int FieldActionCtrlIndex = -1;

	/// <summary>
	/// 채팅 서버에 Emotion 던질 경우
	/// </summary>
	public void _SendActionEmotion(SendActionType type, string emotionid, string targetPlayerId)
	{
		// Emotions send a (0,0) tile, with the emotion ID in the object field and the target
		// player ID in the last field.
		if (IsChatServerConnecting)
		{
			RsTask.Get.Request(RsRequest._SendActionReq_New(m_CurChannelID, new TileCoord(0, 0), type, emotionid, string.Empty, targetPlayerId), true, null, 100, 0);
		}
	}

	/// <summary>
	/// 채팅 서버에 Message 던질 경우
	/// </summary>
    public void _SendMessageReq(SendMessageType type, string message)
    {
        // Sent only while connected; the message itself comes back through Recv_ChatCsm or
        // AddMessage.
        if (IsChatServerConnecting)
        {
            RsTask.Get.Request(RsRequest._SendMessageReq_New(m_CurChannelID, type, message), true, null, 100, 0);
        }
    }

    /// <summary>
    /// Requests the messages with IDs in the range BeginID to EndID for the current channel.
    /// </summary>
    public void _GetMessageReq(long BeginID, long EndID)
    {
        if (IsChatServerConnecting)
        {
            RsTask.Get.Request(RsRequest._GetMessageReq_New(m_CurChannelID, BeginID, EndID), true, null, 100, 0);
        }
    }
    #endregion

    /// <summary>
    /// Sends the local player's new pet state with their current tile. It writes a fresh petInfo
    /// into the stored player data and sends the whole record, or builds a full record from the
    /// profile when no stored data exists. Nothing is sent when offline.
    /// </summary>
    public void _PetChange_ModifyPlayer2Req( int PetId, int EvolutionLv, bool isEquip )
    {
        if ( IsChatServerConnecting )
        {            
            TileCoord Coord = new TileCoord(0, 0);
            if (MyPlayerInfo != null && MyPlayerInfo.ObjectHandler != null)
                Coord = MyPlayerInfo.ObjectHandler.CharObj.MyTileMgr.GetTileCoordByWorldPos(MyPlayerInfo.ObjectHandler.CharObj.GetPosition(), true);

            string pstr = string.Empty;
            if ( MyPlayerInfo != null && MyPlayerInfo.SquarePlayerData != null )                
            {
                // The stored data is changed locally before the request, without waiting for the
                // server.
                MyPlayerInfo.SquarePlayerData.petInfo = new UserSimplePetInfo();

                MyPlayerInfo.SquarePlayerData.petInfo.isEquip = isEquip;
                MyPlayerInfo.SquarePlayerData.petInfo.PetId = PetId;
                MyPlayerInfo.SquarePlayerData.petInfo.EvolutionLv = EvolutionLv;

                pstr = RsNetFunction.ToJson(MyPlayerInfo.SquarePlayerData, false);
            }
            else
            {
                Square_PlayerData mydatae = new Square_PlayerData();
                mydatae.avatar = RsGlobalUserMgr.Get.MyData.Char.GetGameFeedAvatar();
                mydatae.title = RsGlobalUserMgr.Get.MyData.Profile.Title;
                mydatae.level = RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel;
                mydatae.ProfileUrl = RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrl;
                mydatae.PerfumeItems = RsGlobalUserMgr.Get.MyData.Perfume.GetItemIDList();
                mydatae.petInfo = new UserSimplePetInfo();
                mydatae.petInfo.isEquip = isEquip;
                mydatae.petInfo.PetId = PetId;
                mydatae.petInfo.EvolutionLv = EvolutionLv;
                pstr = RsNetFunction.ToJson(mydatae, false);
            }
            // The request is queued with the default task options, unlike the move and message
            // sends, which pass explicit options.
            RsTask.Get.Request(RsRequest._ModifyPlayer2Req(m_CurChannelID, Coord, pstr));            
        }
    }

    /// <summary>
    /// 채팅서버에 Avatar정보를 보내서 정보를 교환한다.
    /// </summary>
    public void DressChange_ModifyPlayer2Req()
    {
        // Sends the local player's current avatar to the channel. If the player is checked into a
        // shared object, the character is reattached first so that it keeps its pose after the
        // dress change.
        if (IsChatServerConnecting)
        {
            TileCoord Coord = new TileCoord(0, 0);
            if (MyPlayerInfo != null && MyPlayerInfo.ObjectHandler != null)
            {
                Coord = MyPlayerInfo.ObjectHandler.CharObj.MyTileMgr.GetTileCoordByWorldPos(MyPlayerInfo.ObjectHandler.CharObj.GetPosition(), true);
                
                // Only a positive record from _SendActionCheck, that is, a CheckIn, triggers the
                // reattach.
                if (FieldActionCtrlIndex != -1)
                {
                    RsFieldSharedActionCtrl actionCtrl = RsFieldSharedActionCtrl.GetActionCtrl(FieldActionCtrlIndex);

                    MyPlayerInfo.ObjectHandler.CharObj.StopByPath();

                    if (actionCtrl != null)
                        actionCtrl.DoAttachAction(MyPlayerInfo.ObjectHandler);
                }
            }

            string pstr = string.Empty;
            if (MyPlayerInfo != null && MyPlayerInfo.SquarePlayerData != null)
            {
                // Only the avatar is refreshed in the stored data; title, level and pet stay as
                // previously stored.
                MyPlayerInfo.SquarePlayerData.avatar = RsGlobalUserMgr.Get.MyData.Char.GetGameFeedAvatar();
                pstr = RsNetFunction.ToJson(MyPlayerInfo.SquarePlayerData, false);
            }
            else
            {
                Square_PlayerData mydatae = new Square_PlayerData();
                mydatae.avatar = RsGlobalUserMgr.Get.MyData.Char.GetGameFeedAvatar();
                mydatae.title = RsGlobalUserMgr.Get.MyData.Profile.Title;
                mydatae.level = RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel;
                mydatae.ProfileUrl = RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrl;
                mydatae.PerfumeItems = RsGlobalUserMgr.Get.MyData.Perfume.GetItemIDList();
                mydatae.petInfo = new UserSimplePetInfo();
                // With no equipped pet, the record says so with zero ID and level.
                CDPet pet = RsGlobalUserMgr.Get.MyData.PetHouse.GetEquipPet();
                if (pet == null)
                {
                    mydatae.petInfo.isEquip = false;
                    mydatae.petInfo.PetId = 0;
                    mydatae.petInfo.EvolutionLv = 0;
                }
                else
                {
                    mydatae.petInfo.isEquip = true;
                    mydatae.petInfo.PetId = pet.PetId;
                    mydatae.petInfo.EvolutionLv = pet.PetEvolutionStep;
                }

                pstr = RsNetFunction.ToJson(mydatae, false);
            }
            // The coordinate is (0,0) when there is no local character.
            RsTask.Get.Request(RsRequest._ModifyPlayer2Req(m_CurChannelID, Coord, pstr));
        }
    }

    // 광장 진입시 조건 체크 : 조건 자리표시자 IsSquareEnterCheck(FieldList.ReqUserLv, FieldList.ReqMyhomeObjectIdListArray)
    private bool IsSquareEnterCheck(int Square_ID)
    {
        // Checks, in order, the square's level requirement, required home objects and device type.
        // The first failed check shows its message box and returns false. A missing field row lets
        // the player enter.
        DBC_FieldList _Data = DBC_FieldList.GetData(Square_ID);

        if (_Data != null)
        {
            // Zero means there is no level requirement. Example: ReqUserLv 10 with user level 8
            // fails.
            if (_Data.ReqUserLv != 0 && _Data.ReqUserLv > RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel)
            {
                RsString.MsgBox(Ref_MessageBox.Suqare01_Not_Enough_Level);
                return false;
            }

            // Each required item ID must have at least one placed object in the current field.
            foreach (int id in _Data.ReqMyhomeObjectIdListArray)
            {
                List<CDFieldObject> objects = RsGlobalUserMgr.Get.MyData.Home.CurrentField.GetFieldObjectsByItemId(id);
                if (objects.Count == 0)
                {
                    RsString.MsgBox(Ref_MessageBox.Suqare01_Not_Enough_Objects);
                    return false;
                }
            }

            // A device for which IsIdpDevice is true may not enter the square.
            if (RsPlatformMgr.Get.IsIdpDevice)
            {
                RsString.MsgBox(Ref_MessageBox.Suqare01_Not_Enter_GuestUser);
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Called on both pause and resume. The sync timer is reset so that the time spent away does
    /// not trigger an immediate sync, and the character focus menus are closed.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        ResetSyncLocationTime();
        if (RsUIMode.WindowSquareMenuFocusChar.IsShowWindow)
        {
            RsUIWindow.CloseWindow(RsUIMode.WindowSquareMenuFocusChar);
        }

        if (RsUIMode.WindowSquareMenuFocusCharObject.IsShowWindow)
        {
            RsUIWindow.CloseWindow(RsUIMode.WindowSquareMenuFocusCharObject);
        }
    }

    /// <summary>
    /// Closes both character focus menus when a drag starts, so that they do not stay open over a
    /// moving view.
    /// </summary>
    public void OnDrag()
    {
        if (RsUIMode.WindowSquareMenuFocusChar.IsShowWindow)
        {
            RsUIWindow.CloseWindow(RsUIMode.WindowSquareMenuFocusChar);
        }

        if (RsUIMode.WindowSquareMenuFocusCharObject.IsShowWindow)
        {
            RsUIWindow.CloseWindow(RsUIMode.WindowSquareMenuFocusCharObject);
        }
    }
}
