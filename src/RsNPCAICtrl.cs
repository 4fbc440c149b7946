/*
 * Drives one NPC's scripted behaviour and its on-screen UI. A chain of AI steps comes from an
 * RsNPCAIDataGroup, a floating talk button and popup follow the NPC, and a separate summon mode
 * runs timed actions and wandering. StartNPCAI launches PlayNPCAI, which runs each step by its
 * type (spawn wait, move to a tile, move beside a placed item, or talk) and then follows the
 * step's next ID until an ID of zero despawns the NPC. Touches, talk-button clicks and popup
 * replies redirect that chain through fields the coroutine polls. Summoned NPCs instead cycle
 * through SetSummonNPCAction, animation-complete callbacks and PlayRandomAction. Despawn stops
 * this component's coroutines and returns the handler to the pool, and DeSpwanSelf adds quest and
 * spawn-list cleanup on top.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameData;
using UnityEngine;

public class RsNPCAICtrl : MonoBehaviour
{
    /// <summary>
    /// Cached manager behind MyNPCManager; PlayNPCAI also assigns it directly when the property
    /// yields null.
    /// </summary>
    protected RsNPCManager mNPCManager;
    public RsObjectHandler objHandler;

    /// <summary>
    /// Quest-spawned NPCs take the quest branch of OnClickNPC and are removed from the manager's
    /// quest list in DeSpwanSelf.
    /// </summary>
    public bool isSpwanByQuest = false;
    public int mQuestId = 0;
    public int StartAIID = 0;
    /// <summary>
    /// Copied into isStart when PlayNPCAI's loops finish.
    /// </summary>
    public bool isLoop;
    public List<String> AIGroupNames = new List<string>();

    /// <summary>
    /// World-space anchor that the talk button and talk popup are placed over, converted through
    /// CalcWorldToNgui.
    /// </summary>
    public GameObject TalkBtnPos;
    public GameObject ActionPos;

    public RsNPCAIDataGroup cAIDataGroup;

    /// <summary>
    /// Set from the current step before waiting for a reply, and cleared by Update whenever the
    /// popup reports a reply.
    /// </summary>
    float talk_restTime = 0f;

    public RsSkelAnimWanderInfo WanderInfo = null;
    /// <summary>
    /// Reset on every enable; while false, PlayNPCAI runs and quest NPCs open quest info on touch.
    /// </summary>
    bool StartedExit = false;
    /// <summary>
    /// Inner-loop flag of PlayNPCAI; StopNPCAI clears it so the chain ends.
    /// </summary>
    private bool goNextAI = true;

    public bool isSpwanBySummon = false;
    public bool isOwnFriend = false;

    public Int64 SummonBaseObjectKey = 0;

    /// <summary>
    /// Handle of the running PlayNPCAI, so that StopNPCAI can stop that coroutine alone.
    /// </summary>
    Coroutine AI_Coroutine = null;
    /// <summary>
    /// The AI step currently being executed; OnClickNPC reads its touch-link IDs, and it is null
    /// before start and after the chain ends.
    /// </summary>
    RsNPCAIData cAIData = null;

    /// <summary>
    /// ID of the talking step that showed the button, used by OnTalkButtonClick to find the text to
    /// ask.
    /// </summary>
    int AIID_ForTalk;
    eRsNPCAItype CurrentAIType;
    public bool isStart = false;
    /// <summary>
    /// While true, Update keeps the talk popup positioned over the NPC each frame.
    /// </summary>
    bool isShowPopupNPCTalk = false;
    /// <summary>
    /// While true, Update keeps the talk button positioned over the NPC each frame.
    /// </summary>
    bool isShowTalkButton = false;

    GameObject TalkButtonObj;
    /// <summary>
    /// UI-space position captured when the button was shown; OnTalkButtonClick opens the popup
    /// there.
    /// </summary>
    Vector3 TalkBtnPos_UI;
    GameObject Prefab_TalkButton;
    RsUIButton talkButton;
    string m_Name = "Panel_NPC_Talk_Btn";
    /// <summary>
    /// Set by OnTalkButtonClick and polled by CheckTalkButtonClick; PlayNPCAI resets it after each
    /// talking step.
    /// </summary>
    bool isTalkButtonClick;

    /// <summary>
    /// Callback fired once by Despawn; OnDisable and OnDestroy drop it without firing.
    /// </summary>
    public _OnInviteNPCDespawn m_onInviteNPCDespwan;
    /// <summary>
    /// Timer started by StartInviteNPCDespawn, stopped by Despawn, OnDisable and OnDestroy.
    /// </summary>
    private Coroutine m_inviteNPCDespawn;


    public RsNPCManager MyNPCManager
    {
        get
        {
            if (mNPCManager == null)
            {
                // Outside play mode there is no runtime singleton, so the manager is searched on
                // parents first and then among all loaded instances, taking the first one found.
                if (!Application.isPlaying)
                {
                    mNPCManager = gameObject.GetComponentInParent<RsNPCManager>();

                    if (mNPCManager == null)
                    {
                        var Managers = Resources.FindObjectsOfTypeAll<RsNPCManager>();

                        if (Managers != null && Managers.Length > 0)
                        {
                            mNPCManager = Managers[0];
                        }
                    }
                }
                else
                {
                    // In play mode the shared instance is used; once the field is non-null it is
                    // never looked up again.
                    mNPCManager = RsNPCManager.Get;
                }
            }
            return mNPCManager;
        }
    }

    public string NPCName
    {
        get
        {
            // Any failure in the table lookup, such as a missing handler or row, is swallowed and
            // gives an empty name.
            try
            {
                string junkName = DBC_NpcData.GetData(objHandler.DisplayNpcID).NpcName;

                if (string.IsNullOrEmpty(junkName))
                {
                    junkName = string.Empty;
                }
                return junkName;
            }
            catch (Exception)
            {
                
            }
            return string.Empty;
        }
    }

    int[] warpKeys = new int[] { 2, 4, 5, 6, 7, 8, 9 };

    private void OnEnable()
    {
        // Re-read on each enable because pooled NPC objects are reused.
        objHandler = GetComponent<RsObjectHandler>();
        StartedExit = false;
    }

    /// <summary>
    /// Handles a tap on the NPC by spawn kind, in order of precedence: quest, then summon, then
    /// scripted AI.
    /// </summary>
    public void OnClickNPC()
    {
        if (isSpwanByQuest)
        {
            if (StartedExit == false)
            {
                if (mQuestId != 0)
                {
                    RsUIMode.WindowQuestMain.SetQuestInfo(mQuestId);
                }
            }
        }
        else if (isSpwanBySummon)
        {
            // Summoned NPCs drop their wandering and any pending action coroutines before
            // reacting, so a queued idle action cannot override the touch reaction.
            if(WanderInfo != null)
            {
                WanderInfo.StopWandering();
            }
            StopAllCoroutines();

            StartCoroutine(SetSummonNPCAction(Type_SummonNpcActionType.TOUCH));
        }
        else
        {
            if (cAIData == null)
            {
                return;
            }

            // A touch redirects the chain only if the current step defines a touch link. Move
            // steps use the move link and every other step type uses the target link, and the new
            // chain restarts from that ID.
            if (CurrentAIType == eRsNPCAItype.MoveToPoints)
            {
                if (cAIData.Move_TouchLinkAIID != 0)
                {
                    StopNPCAI();
                    StartNPCAI(cAIDataGroup, cAIData.Move_TouchLinkAIID);
                }
            }
            else
            {
                if (cAIData.Totarget_TouchLinkAIID != 0)
                {
                    StopNPCAI();
                    StartNPCAI(cAIDataGroup, cAIData.Totarget_TouchLinkAIID);
                }
            }
        }
    }

    /// <summary>
    /// Clears the coroutine handle and cancels the invite-despawn timer without invoking its
    /// callback.
    /// </summary>
    private void OnDisable()
    {
        AI_Coroutine = null;

        if (m_inviteNPCDespawn != null)
        {
            StopCoroutine(m_inviteNPCDespawn);
            m_inviteNPCDespawn = null;
        }
        if (m_onInviteNPCDespwan != null)
        {
            m_onInviteNPCDespwan = null;
        }
    }

    private void OnDestroy()
    {
        AI_Coroutine = null;

        if (m_inviteNPCDespawn != null)
        {
            StopCoroutine(m_inviteNPCDespawn);
            m_inviteNPCDespawn = null;
        }
        if (m_onInviteNPCDespwan != null)
        {
            m_onInviteNPCDespwan = null;
        }
        // Stops the remaining coroutines as well, including any summon action in progress.
        this.StopAllCoroutines();
    }

    /// <summary>
    /// Records the group for later touch links and talk lookups; without a handler no coroutine
    /// starts.
    /// </summary>
    public void StartNPCAI(RsNPCAIDataGroup MyAIDataGroup, int mStartAIId)
    {
        cAIDataGroup = MyAIDataGroup;

        if (objHandler != null)
        {
            AI_Coroutine = StartCoroutine(PlayNPCAI(MyAIDataGroup, mStartAIId));
        }
    }

    /// <summary>
    /// Ends the AI chain: the cleared flags stop both loops, movement halts, and the talk popup and
    /// button are removed.
    /// </summary>
    public void StopNPCAI()
    {
        RsObjectHandler mChar = RsObjectHandler.UniqueRoomCharHandler;

        if (objHandler != null)
        {
            isStart = false;
            goNextAI = false;

            if (AI_Coroutine != null)
            {
                StopCoroutine(AI_Coroutine);
            }
            objHandler.StopMoveNPC();
            RsUIMode.WindowPopupNPCTalk.Close();
            isShowPopupNPCTalk = false;

            RemoveTalkButton();
        }
    }

    /// <summary>
    /// Runs the AI chain. Each pass of the inner loop applies the step's camera setting, performs
    /// the step by type, waits 0.5 s, then picks the next step ID, and an ID of 0 despawns the NPC
    /// and ends both loops.
    /// </summary>
    IEnumerator PlayNPCAI(RsNPCAIDataGroup MyAIDataGroup, int mStartAIId)
    {
        if (StartedExit == false)
        {
            isStart = true;

            if (MyNPCManager == null)
            {
                mNPCManager = RsNPCManager.Get;
            }
            cAIData = MyAIDataGroup.GetNPCAIData(mStartAIId);

            if (cAIData != null)
            {
                // Records whether a MoveToTarget step found its item, which selects
                // NoTarget_NextAIID when it did not.
                bool hasItem = false;

                while (isStart)
                {
                    goNextAI = true;

                    while (goNextAI == true)
                    {
                        if (CameraCtrl.instance != null)
                        {
                            bool attachCamera = cAIData.isAttatchCamera;

                            // Following is turned off while crafting, room edit or skin edit mode
                            // is active.
                            if (attachCamera)
                            {
                                if ((RsUIMode.WindowCraftingDetail != null &&
                                    RsUIMode.WindowCraftingDetail.isCraftingMode == true) || ObjectManager.instance.isEditMode == true || ObjectManager.instance.isSkinEditMode)
                                {
                                    attachCamera = false;
                                }
                            }

                            if (attachCamera)
                            {
                                // During a cut scene the camera is left exactly as it was, neither
                                // attached nor reset.
                                if (!RsUIGlobalWindowMgr.Get.IsShowWindow(eRsWindowType.Cut_Scene_main))
                                {
                                    CameraCtrl.instance.followTarget = MyNPCManager.GetCurrentNPC();
                                    CameraCtrl.instance.startFollowTarget = true;
                                    CameraCtrl.instance.mOffset = new Vector2(cAIData.CameraOffset_X, cAIData.CameraOffset_Y);
                                    // A zoom of 0 in the data keeps the current maximum zoom.
                                    if (cAIData.ZoomFactor != 0)
                                        CameraCtrl.instance.followTargetZoomfactorMax = cAIData.ZoomFactor;
                                }
                            }
                            else
                            {
                                // Steps without camera attachment detach the camera and restore
                                // zero offset and the 0.77 zoom maximum.
                                CameraCtrl.instance.followTarget = null;
                                CameraCtrl.instance.startFollowTarget = false;
                                CameraCtrl.instance.mOffset = Vector2.zero;
                                CameraCtrl.instance.followTargetZoomfactorMax = 0.77f;
                            }
                        }

                        CurrentAIType = cAIData.AIType;
                        // Move_ArriveRestTime is also the wait for spawn steps and the talk-button
                        // timeout for talking steps.
                        float delay = cAIData.Move_ArriveRestTime;

                        if (CurrentAIType == eRsNPCAItype.NPCSpwan)
                        {
                            isShowTalkButton = false;
                            yield return new WaitForSeconds(delay);
                        }
                        else if (CurrentAIType == eRsNPCAItype.MoveToPoints)
                        {
                            isShowTalkButton = false;
                            TileCoord coord = cAIData.Move_Point_TileCoord;
                            // Waits for the whole walk to finish before showing arrival text and
                            // idling for the delay.
                            yield return StartCoroutine(objHandler.MoveNPC(coord));
                            if (cAIData.Move_ArriveText != string.Empty)
                            {
                                RsUIMode.WindowPopupNPCTalk.TalkArrive(NPCName, cAIData, CalcWorldToNgui(TalkBtnPos));
                                isShowPopupNPCTalk = true;
                            }
                            PlayRandomAnim(cAIData.Move_Anim_Names);
                            yield return new WaitForSeconds(delay);
                            RsUIMode.WindowPopupNPCTalk.Close();
                            isShowPopupNPCTalk = false;
                        }
                        else if (CurrentAIType == eRsNPCAItype.MoveToTarget)
                        {
                            // A target step with item ID 0 does nothing, and hasItem keeps
                            // whatever value it had.
                            if (cAIData.ToTarget_Obj_ItemID != 0)
                            {
                                isShowTalkButton = false;
                                List<RsPlacementObject> mPlacementByItems = ObjectManager.instance.GetFurnituresByItemId(cAIData.ToTarget_Obj_ItemID);
                                if (mPlacementByItems.Count > 0)
                                {
                                    hasItem = true;
                                    // One placed item is picked at random, and the NPC tries three
                                    // neighbouring tiles in turn. For an item at (4,6) these are
                                    // (5,6), (4,7) and (3,5), and each walkable one is visited
                                    // with its own arrival text, animation and delay.
                                    int randomId = UnityEngine.Random.Range(0, mPlacementByItems.Count);
                                    TileCoord tCoord = mPlacementByItems[randomId].MyCoord;
                                    TileCoord[] coords = new TileCoord[] { new TileCoord(tCoord.x + 1, tCoord.y), new TileCoord(tCoord.x, tCoord.y + 1), new TileCoord(tCoord.x - 1, tCoord.y - 1) };
                                    for (int i = 0; i < coords.Length; i++)
                                    {
                                        if (RsFieldTileMgr.Get.PathFinder.IsWalkable(objHandler.CharObj.MyWalkableKind, coords[i]))
                                        {
                                            yield return StartCoroutine(objHandler.MoveNPC(coords[i]));
                                            if (cAIData.Move_ArriveText != string.Empty)
                                            {
                                                RsUIMode.WindowPopupNPCTalk.TalkArrive(NPCName, cAIData, CalcWorldToNgui(TalkBtnPos));
                                                isShowPopupNPCTalk = true;
                                            }
                                            PlayRandomAnim(cAIData.Move_Anim_Names);
                                            yield return new WaitForSeconds(delay);
                                            RsUIMode.WindowPopupNPCTalk.Close();
                                            isShowPopupNPCTalk = false;
                                        }
                                    }
                                }
                                else
                                {
                                    hasItem = false;
                                }
                            }
                        }
                        else if (CurrentAIType == eRsNPCAItype.Talking)
                        {
                            // Shows a button that counts down over the delay; the step then waits
                            // up to that delay for a click.
                            isShowTalkButton = ShowTalkButton(delay);
                            AIID_ForTalk = cAIData.AIID;
                            PlayRandomAnim(cAIData.Move_Anim_Names);

                            yield return StartCoroutine(CheckTalkButtonClick(delay));
                            // A click opens the ask popup, so the step waits up to Talk_RestTime
                            // for a reply; without a click the button is removed.
                            if (isTalkButtonClick)
                            {
                                isShowPopupNPCTalk = true;
                                talk_restTime = cAIData.Talk_RestTime;
                                yield return StartCoroutine(CheckReplyTalk(talk_restTime));
                            }
                            else
                            {
                                isShowTalkButton = false;
                                RemoveTalkButton();
                            }
                            isTalkButtonClick = false;
                        }

                        yield return new WaitForSeconds(0.5f);
                        if (cAIData != null)
                        {
                            int nextAIID = cAIData.Move_NextAIID;
                            if (CurrentAIType == eRsNPCAItype.Talking)
                            {
                                // A reply chooses the next step from the popup and clears its
                                // reply state; no reply closes the popup and uses
                                // Talk_NoReplyAIID.
                                if (RsUIMode.WindowPopupNPCTalk.GetReplyState())
                                {
                                    nextAIID = RsUIMode.WindowPopupNPCTalk.GetReplyAIID();
                                    RsUIMode.WindowPopupNPCTalk.SetReplyState(false);
                                }
                                else
                                {
                                    RsUIMode.WindowPopupNPCTalk.Close();
                                    nextAIID = cAIData.Talk_NoReplyAIID;
                                    isShowPopupNPCTalk = false;
                                }
                            }
                            else if (CurrentAIType == eRsNPCAItype.MoveToTarget)
                            {
                                if (!hasItem)
                                {
                                    nextAIID = cAIData.NoTarget_NextAIID;
                                }
                                hasItem = false;
                            }

                            if (nextAIID != 0)
                            {
                                // The next step is looked up in the same group the chain started
                                // from.
                                cAIData = null;
                                cAIData = MyAIDataGroup.GetNPCAIData(nextAIID);
                                goNextAI = true;
                            }
                            else
                            {
                                // A next ID of 0 ends the chain and removes the NPC.
                                cAIData = null;
                                goNextAI = false;
                                isStart = false;
                                isShowPopupNPCTalk = false;
                                DeSpwanSelf();
                            }
                        }
                    }
                }

                isStart = isLoop;
            }
        }
        else
        {
            // With an exit already started, no AI runs.
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Stops wandering and any running AI chain, then walks the quest NPC out and despawns it.
    /// </summary>
    public void PlayQuestNPCOutAI(RsNPCAIData outAI)
    {
        if (WanderInfo != null)
        {
            if (WanderInfo.IsWanderMode)
            {
                WanderInfo.StopWandering();
            }
        }
        if (isStart == true)
        {
            StopNPCAI();
        }

        StartCoroutine(StartQuestNPCOutAI(outAI));
    }

    IEnumerator StartQuestNPCOutAI(RsNPCAIData outAI)
    {
        TileCoord myCoord = objHandler.CharObj.MyCoord;
        TileCoord safeCoord = myCoord;
        // Searches for a walkable tile near the current one (with the arguments 0 and 20); if none
        // is found, the fixed tile (3,5) is used instead.
        if (!RsFieldTileMgr.Get.GetNearWalkableTileCoord(eRsWalkableKind.CharObject, myCoord, myCoord, 0, 20, out safeCoord))
        {
            safeCoord = new TileCoord(3, 5);
        }
        yield return StartCoroutine(objHandler.MoveNPC(safeCoord));
        yield return new WaitForSeconds(0.5f);

        // Holds the exit walk until the quest main window is no longer shown.
        while (RsUIGlobalWindowMgr.Get.IsShowWindow(eRsWindowType.Quest_main))
        {
            yield return new WaitForEndOfFrame();
        }
        if (objHandler != null)
        {
            TileCoord targetCoord = outAI.Move_Point_TileCoord;
            yield return StartCoroutine(objHandler.MoveNPC(targetCoord));
                
            cAIData = null;
            goNextAI = false;
            isStart = false;
            DeSpwanSelf();
        }
    }

    /// <summary>
    /// Plays one random non-empty animation name from the list; an empty list plays nothing, and a
    /// null list or any failure is swallowed.
    /// </summary>
    void PlayRandomAnim(List<string> NpcAnim)
    {
        try
        {
            int count = NpcAnim.Count;
            // The integer overload of Random.Range excludes the maximum, so the index is
            // 0..count-1.
            int animIndex = UnityEngine.Random.Range(0, count);
            if (NpcAnim.Count > 0)
            {
                if (NpcAnim[animIndex].Length != 0)
                {
                    objHandler.SettingStartAnimInfo(NpcAnim[animIndex]);
                }
            }
        }
        catch (Exception)
        {
            
        }
    }

    /// <summary>
    /// Polls once per frame until the NPC's tile equals the target.
    /// </summary>
    IEnumerator WaitForMoveToPoint(TileCoord target)
    {
        bool isArrive = false;
        while (isArrive == false)
        {
            if (objHandler.CharObj.MyCoord.Equals(target))
            {
                isArrive = true;
            }
            else
            {
                yield return new WaitForEndOfFrame();
            }
        }
    }

    /// <summary>
    /// Loads the button prefab, places it over the NPC, registers it with the manager and starts
    /// its countdown at delayTime. It always returns true.
    /// </summary>
    public bool ShowTalkButton(float delayTime)
    {
        Prefab_TalkButton = (GameObject)RsUtil.ResourcesLoad(m_Name, eBundleNameType.UI);

        TalkBtnPos_UI = CalcWorldToNgui(TalkBtnPos);
        TalkButtonObj = AddTalkButton(TalkBtnPos_UI);

        RsNPCManager.Get.SpawnedTalkBtn = TalkButtonObj;

        RsUIProgressTimer time = TalkButtonObj.GetComponentInChildren<RsUIProgressTimer>();
        time.MaxTime = delayTime;
        time.StartTimer();
        return true;
    }

    /// <summary>
    /// Reuses and reactivates the existing button if there is one, otherwise creates a child of the
    /// room-top window's parent. It then positions the button and hooks OnTalkButtonClick to its
    /// click by method name.
    /// </summary>
    public GameObject AddTalkButton(Vector3 pos)
    {
        GameObject buttonObject = null;
        if (TalkButtonObj == null)
        {
            // 대화 버튼
            buttonObject = NGUITools.AddChild(RsUIMode.WindowRoomTop.gameObject.transform.parent.gameObject, Prefab_TalkButton);
        }
        else
        {
            buttonObject = TalkButtonObj;
            buttonObject.SetActive(true);
        }
        
        talkButton = buttonObject.GetComponentInChildren<RsUIButton>();
        buttonObject.transform.position = pos;

        EventDelegate dele = new EventDelegate(this, "OnTalkButtonClick");

        EventDelegate.Add(talkButton.onClick, dele);
        return buttonObject;
    }

    /// <summary>
    /// Destroys the button object; the field keeps its reference, which Unity's null check treats
    /// as null once the object is destroyed.
    /// </summary>
    public void RemoveTalkButton()
    {
        if(TalkButtonObj != null)
        {
            NGUITools.Destroy(TalkButtonObj);
        }
    }

    /// <summary>
    /// Builds an NGUI delegate parameter that points at a member named "_value" on this component,
    /// with the given expected type.
    /// </summary>
    private EventDelegate.Parameter MakeParameter(object _value, Type _type)
    {
        EventDelegate.Parameter param = new EventDelegate.Parameter();

        param.obj = this;
        param.field = "_value";
        param.expectedType = _type;

        return param;
    }

    /// <summary>
    /// Ignored while a panorama is shown; otherwise opens the ask popup for the stored talking step
    /// and flags the click for CheckTalkButtonClick.
    /// </summary>
    public void OnTalkButtonClick()
    {
        if (RsPanoramaManager.GET.onPanorama)
            return;

        if (AIID_ForTalk != 0)
        {
            // Indexes the group dictionary directly, so AIID_ForTalk must be a key in it.
            RsUIMode.WindowPopupNPCTalk.TalkAsk(NPCName, cAIDataGroup.NpcAIDataDic[AIID_ForTalk], TalkBtnPos_UI);
            RemoveTalkButton();
        }
        isTalkButtonClick = true;
    }

    /// <summary>
    /// Checks once per second, so it ends within about a second of a click or the timeout. With
    /// delay 5 it gives up at the first check after 5 s, about 6 s in.
    /// </summary>
    IEnumerator CheckTalkButtonClick(float delay)
    {
        float startTime = Time.time;
        while (isTalkButtonClick == false)
        {
            yield return new WaitForSeconds(1f);
            if (isTalkButtonClick || startTime + delay < Time.time)
            {
                yield return new WaitForEndOfFrame();
                break;
            }
        }
    }

    /// <summary>
    /// Same one-second polling as CheckTalkButtonClick, but waiting for the popup to report a
    /// reply.
    /// </summary>
    IEnumerator CheckReplyTalk(float delay)
    {
        float startTime = Time.time;
        while (RsUIMode.WindowPopupNPCTalk.GetReplyState() == false)
        {
            yield return new WaitForSeconds(1f);
            
            if (RsUIMode.WindowPopupNPCTalk.GetReplyState() || startTime + delay < Time.time)
            {
                yield return new WaitForEndOfFrame();
                break;
            }
        }
    }

    /// <summary>
    /// Projects a world object through the Character-layer camera into viewport space, then out
    /// through the UI camera, with z flattened to 0. A null object gives the zero vector.
    /// </summary>
    public Vector3 CalcWorldToNgui(GameObject gameObj)
    {
        Vector3 Position = new Vector3();
        if (gameObj != null)
        {
            Camera cam = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("Character")); 
            Camera myCamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("UI")); 
            Position = myCamera.ViewportToWorldPoint(cam.WorldToViewportPoint(gameObj.transform.position));
            Position.z = 0;
        }
        return Position;
    }

    public void ResetTalkUI()
    {
        isShowTalkButton = false;
    }

    /// <summary>
    /// Keeps the popup and talk button tracking the moving NPC every frame while they are shown.
    /// </summary>
    private void Update()
    {
        if (isShowPopupNPCTalk && RsUIMode.WindowPopupNPCTalk.IsShowWindow)
        {
            Vector3 buttonPos = CalcWorldToNgui(TalkBtnPos);
            RsUIMode.WindowPopupNPCTalk.SetPosition(buttonPos);
        }

        if(isShowTalkButton)
        {
            Vector3 Pos = CalcWorldToNgui(TalkBtnPos);
            if(TalkButtonObj != null)
            {
                TalkButtonObj.transform.position = Pos;
            }
        }
        
        if(RsUIMode.WindowPopupNPCTalk.GetReplyState())
        {
            talk_restTime = 0;
        }
    }

    /// <summary>
    /// Removes a quest NPC from the manager's quest list and, if doNext, starts the next quest
    /// NPC's AI. It then despawns this NPC and drops it from the spawned list.
    /// </summary>
    public void DeSpwanSelf(bool doNext = true)
    {
        if (isSpwanByQuest && MyNPCManager.SpawnedQuestNPCList.ContainsValue(this))
        {
            MyNPCManager.SpawnedQuestNPCList.RemoveAt(MyNPCManager.SpawnedQuestNPCList.IndexOfValue(this));
            if (doNext)
            {
                // Runs on the manager because Despawn below stops every coroutine on this
                // component.
                MyNPCManager.StartCoroutine(MyNPCManager.PlayNextQuestNPCAI());
            }
        }
        RemoveTalkButton();
        Despawn();

        if (RsNPCManager.Get.SpawnedNPCList.Contains(this))
        {
            RsNPCManager.Get.SpawnedNPCList.Remove(this);
        }
        // Refreshes the summon balloons after the spawned list has changed.
        RsUIPanelFieldBalloon.Get.UpdateSummonNPCBalloon();
    }

    /// <summary>
    /// Despawns and returns the handler to the pool, without list cleanup, the invite callback or
    /// the state reset of Despawn.
    /// </summary>
    public void DeSpwanSelf_Tutorial()
    {
        objHandler.DespawnObject(false);
        StopAllCoroutines();
        ObjectPoolManager.instance.DespawnNPC(objHandler);
    }

    public delegate void _OnInviteNPCDespawn();
    /// <summary>
    /// Cancels the invite timer, fires the invite callback once, stops all coroutines, despawns and
    /// pools the handler, and clears the summon state so that the pooled object starts fresh.
    /// </summary>
    public void Despawn()
    {
        if (m_inviteNPCDespawn != null)
        {
            StopCoroutine(m_inviteNPCDespawn);
            m_inviteNPCDespawn = null;
        }
        if (m_onInviteNPCDespwan != null)
        {
            m_onInviteNPCDespwan.Invoke();
            m_onInviteNPCDespwan = null;
        }

        StopAllCoroutines();

        if (objHandler != null)
        {
            objHandler.DespawnObject(false);
        }
        ObjectPoolManager.instance.DespawnNPC(objHandler);
        isSpwanBySummon = false;
        isOwnFriend = false;
        SummonBaseObjectKey = 0;
    }  

    /// <summary>
    /// After five seconds the NPC despawns through DeSpwanSelf(false), which fires the callback via
    /// Despawn.
    /// </summary>
    public void StartInviteNPCDespawn(_OnInviteNPCDespawn onInviteNPCDespawn)
    {
        m_inviteNPCDespawn = StartCoroutine(InviteNPCDespawnWaitForSeconds());

        m_onInviteNPCDespwan = onInviteNPCDespawn;
    }

    IEnumerator InviteNPCDespawnWaitForSeconds()
    {
        yield return new WaitForSeconds(5f);

        DeSpwanSelf(false);
    }

    public Type_SummonNpcActionType currentActionType;

    public void StartRandomAction()
    {
        StartCoroutine(PlayRandomAction());
    }

    /// <summary>
    /// After a random wait of 10 to 20 seconds, stops wandering and plays an idle action, using the
    /// friend variant when isOwnFriend is set.
    /// </summary>
    IEnumerator PlayRandomAction()
    {
        int randomDelay = RsNetRandom.CreateRandomNumber(10, 20);

        yield return new WaitForSeconds(randomDelay);

        try
        {
            if (WanderInfo != null)
            {
                WanderInfo.StopWandering();
            }

            if (isOwnFriend == false)
            {
                StartCoroutine(SetSummonNPCAction(Type_SummonNpcActionType.IDLE));
            }
            else
            {
                StartCoroutine(SetSummonNPCAction(Type_SummonNpcActionType.FRIENDIDLE));
            }
        }
        catch (Exception)
        {
               
        }
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Plays one summon action after an optional delay. Listed action types first walk the NPC near
    /// the player's character, then a random script row for this NPC and action sets the dialog and
    /// animation. Completion is handled by OnAnimationComplete.
    /// </summary>
    public IEnumerator SetSummonNPCAction(Type_SummonNpcActionType actionType, float delay = 0f)
    {
        yield return new WaitForSeconds(delay);

            currentActionType = actionType;

            bool MoveDirect = false;
            switch (actionType)
            {
                case Type_SummonNpcActionType.BYE:
                case Type_SummonNpcActionType.GATHERING:
                case Type_SummonNpcActionType.FARMING:
                case Type_SummonNpcActionType.FURNITURE:
                case Type_SummonNpcActionType.CRAFT:
                case Type_SummonNpcActionType.SIT1:
                case Type_SummonNpcActionType.LIE1:
                    // These actions walk the NPC next to the player's character before animating.
                    MoveDirect = true;
                    break;
            }

            if (MoveDirect == true)
            {
                if (WanderInfo != null)
                {
                    WanderInfo.StopWandering();
                }
                RsObjectHandler myChar = RsObjectHandler.GetUniqueRoomChar(RsObjectHandler.eDisplay.MyChar);

                TileCoord ourMyCoord = new TileCoord();
                TileCoord ourFriendCoord = new TileCoord();
                // If a coordinate can't be read, it stays at the default TileCoord.
                try
                {
                    if(myChar != null && myChar.CharObj != null)
                    {
                        ourMyCoord = myChar.CharObj.MyCoord;
                    }

                    if (objHandler != null && objHandler.CharObj != null)
                    {
                        ourFriendCoord = objHandler.CharObj.MyCoord;
                    }
                }
                catch (Exception)
                {
                    
                }

                TileCoord friendTargetCoord;

                // Looks for a walkable tile near the player's character and this NPC (with the
                // arguments 3 and 30); if none is found, the action plays in place.
                if (objHandler != null && RsFieldTileMgr.Get != null && RsFieldTileMgr.Get.GetNearWalkableTileCoord(eRsWalkableKind.CharObject, ourMyCoord, ourFriendCoord, 3, 30, out friendTargetCoord))
                {
                    yield return StartCoroutine(objHandler.MoveNPC(friendTargetCoord, true));
                }
            }

            yield return new WaitForEndOfFrame();

            if (objHandler != null)
            {
                List<DBC_SummonNpcScript> scriptList = DBC_SummonNpcScript.GetAll();

                List<DBC_SummonNpcScript> refinedList = new List<DBC_SummonNpcScript>();

                for (int i = 0; i < scriptList.Count; i++)
                {
                    // Keeps only the script rows for this NPC's display ID and the requested
                    // action.
                    if (scriptList[i].NpcId == objHandler.DisplayNpcID && scriptList[i].ActionType == actionType)
                    {
                        refinedList.Add(scriptList[i]);
                    }
                }

                DBC_SummonNpcScript tempData = refinedList.Count > 0 ? refinedList[RsNetRandom.CreateRandomNumber(0, refinedList.Count)] : null;

                if (tempData != null)
                {
                    // For SIT2 the dialog is not shown here but when the sit-start animation state
                    // begins, through OnAniStateChanged.
                    if (actionType == Type_SummonNpcActionType.SIT2)
                    {
                        // Each handler is removed before it is added, so repeated actions never
                        // subscribe it twice.
                        objHandler.SkelAnimControl.OnAniComplete -= OnAnimationComplete;
                        objHandler.SkelAnimControl.OnAniComplete += OnAnimationComplete;
                        objHandler.SkelAnimControl.OnAniStateChanged -= OnAniStateChanged;
                        objHandler.SkelAnimControl.OnAniStateChanged += OnAniStateChanged;
                    }
                    else
                    {
                        if (actionType == Type_SummonNpcActionType.BYE && objHandler != null && objHandler.CharObj != null)
                        {
                            // A BYE action clears the NPC's click handler so it can't be touched
                            // while leaving.
                            objHandler.CharObj.OnClickNPC = null;
                        }

                        objHandler.StopMoveNPC();
                        objHandler.SetDialogText(RsObjectHandler.eDialogKind.Normal, RsString.GetWithFormat(tempData.Desc), tempData.RemoveTime);
                        objHandler.SkelAnimControl.SetAniState(tempData.AnimName);

                        objHandler.SkelAnimControl.OnAniComplete -= OnAnimationComplete;
                        objHandler.SkelAnimControl.OnAniComplete += OnAnimationComplete;
                    }
                }
                else
                {
                    // Without a matching script, the completion path runs at once so that
                    // wandering and the next random action still resume.
                    OnAnimationComplete();
                }
            }

            yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Halts movement, drops the move-complete hook and stops all coroutines on this component.
    /// </summary>
    public void StopSummonNPCAI()
    {
        objHandler.StopMoveNPC();
        
        objHandler.OnMoveComplete -= OnMoveComplete;
        StopAllCoroutines();
    }

    void OnAniStateChanged(string prevStateName, string newStateName)
    {
        // Shows the SIT2 dialog only when the sit-chair start state begins.
        if (newStateName == Ref_AnimationLists.sitchairstart01.ToString())
        {
            DBC_SummonNpcScript tempData = RsNetGameData.Get.GetSummonNPCScript(objHandler.DisplayNpcID, Type_SummonNpcActionType.SIT2);
            objHandler.SetDialogText(RsObjectHandler.eDialogKind.Normal, RsString.GetWithFormat(tempData.Desc), tempData.RemoveTime);
        }
    }

    /// <summary>
    /// Ends the current summon action. BYE despawns the NPC; any other action releases the VISIT
    /// camera or the SIT2 state hook, resumes wandering and schedules the next random action.
    /// Exceptions are swallowed.
    /// </summary>
    public void OnAnimationComplete()
    {
        try
        {
            if (objHandler == null)
            {
                return;
            }

            if (currentActionType == Type_SummonNpcActionType.BYE)
            {
                if (objHandler != null && objHandler.SkelAnimControl != null)
                {
                    objHandler.SkelAnimControl.OnAniComplete -= OnAnimationComplete;
                }
                StopAllCoroutines();
                Despawn();
            }
            else
            {
                if (currentActionType == Type_SummonNpcActionType.VISIT)
                {
                    CameraCtrl.instance.followTarget = null;
                    CameraCtrl.instance.startFollowTarget = false;
                }
                else if (currentActionType == Type_SummonNpcActionType.SIT2)
                {
                    objHandler.SkelAnimControl.OnAniStateChanged-= OnAniStateChanged;
                }

                // With no wander component yet, one is set up and wandering is started; otherwise
                // the existing one restarts.
                if(WanderInfo == null)
                {
                    if(objHandler.CharObj != null)
                    {
                        WanderInfo = objHandler.CharObj.gameObject.AddComponent<RsSkelAnimWanderInfo>();
                        StartNPCWandering();
                    }
                }
                else
                {
                    WanderInfo.StartWandering(true);
                }

                StartRandomAction();
                if (objHandler != null && objHandler.SkelAnimControl != null)
                {
                    objHandler.SkelAnimControl.OnAniComplete -= OnAnimationComplete;
                }
            }

            // Max marks that no action is in progress.
            currentActionType = Type_SummonNpcActionType.Max;
        }
        catch (Exception)
        {
            
        }
    }

    /// <summary>
    /// Pairs with OnMoveComplete, which removes itself after the first move completes, so each call
    /// covers a single move.
    /// </summary>
    public void SetOnMoveComplete()
    {
        objHandler.OnMoveComplete += OnMoveComplete;
    }

    /// <summary>
    /// After a move completes, resumes wandering and schedules the next random action, then
    /// unsubscribes.
    /// </summary>
    public void OnMoveComplete(RsObjectHandler OwnerHandler)
    {
        if (WanderInfo != null)
        {
            WanderInfo.StartWandering(true);
        }
        StartRandomAction();
        OwnerHandler.OnMoveComplete -= OnMoveComplete;
    }

    /// <summary>
    /// Adds a wander component to the character object, starts it and moves the handler's hierarchy
    /// onto the Character layer. Without a character object, the handler's GameObject is destroyed
    /// instead.
    /// </summary>
    public void StartNPCWandering()
    {
        if(objHandler.CharObj != null)
        {
            WanderInfo = objHandler.CharObj.gameObject.AddComponent<RsSkelAnimWanderInfo>();
            WanderInfo.StartWandering(true);
            RsUtil.SetLayerRecursively(objHandler.gameObject, RsGameLayer.Character);
        }
        else
        {
            Destroy(objHandler.gameObject);
        }
    }
}
