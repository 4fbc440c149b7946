/*
 * Plays a loading animation while a progress percent climbs from 0 to 100 over AnimTime seconds,
 * and passes each new value to the CDCraftingLoading context. One of the four Show methods resets
 * the flags, sets up the context and picks the character animation; OnUpdateUI then adds progress
 * every frame. Taps during a crafting show add a bonus step until a cap is reached. At 100 the
 * percent holds and a packet wait window for the loading lock stays up until IsProcessEnd turns
 * true; after that the next addition completes the progress. A nested helper plays a short timed
 * sequence of sub-states after each tap when touch buffs are active.
 */
using System.Collections.Generic;
using ZenteDex.GameContext;
using ZenteDex.Network;
using ZenteDex.GameData;
using UnityEngine;

[ContextLink(typeof(CDCraftingLoading))]
public class RsUIWindowCraftingLoading : RsUIWindow
{
    private const float DEFAULT_TOUCH_BONUS = 0.005f; // 터치시 0.005초 증가. 서버 상수가 온것이 없으면 default 로 적용시킨다.
    /// <summary>
    /// Default cap, in seconds, on the total touch bonus. CurrentTouchBonus stops growing once it
    /// reaches this cap.
    /// </summary>
    private const float DEFAULT_TOUCH_MAX_BONUS = 5f;

    public RsUICommonItemInfo m_MainGetItemSlot;

    private float AnimTime;

    /// <summary>
    /// Seconds added per tap. InitCraftingTouch recomputes it at the start of every crafting show.
    /// </summary>
    private float TouchBonus = DEFAULT_TOUCH_BONUS;
    private float TouchMaxBonus = DEFAULT_TOUCH_MAX_BONUS;

    /// <summary>
    /// TouchBonus turned into percent of progress for the current AnimTime; OnHideAfter sets it
    /// back to 0.
    /// </summary>
    private float TouchBonusPercent;
    /// <summary>
    /// Seconds granted by taps so far. It is checked before each grant, so the last grant can pass
    /// TouchMaxBonus by up to one TouchBonus.
    /// </summary>
    private float CurrentTouchBonus;

    /// <summary>
    /// Progress in percent. It is clamped at 100 while IsProcessEnd is false and is set to exactly
    /// 100 on completion.
    /// </summary>
    private float PercentValue;

    private float addVal;

    /// <summary>
    /// Once true, AddPercentValue leaves the progress unchanged.
    /// </summary>
    public bool IsComplete;
    public bool IsProcessEnd;

    public bool IsCloseWindow;

    //염색 관련 변수
    [RsEnumString(typeof(Ref_AnimationLists), true, 61, anyDefValue: 1010)]
    public string DyeAnimName = Ref_AnimationLists.craft_alchemy.ToString();    // 기본 Anim 이름
    public string DyeAnimAttachedSkin;       // 기본 Anim이 그려진 스킨 이름
    /// <summary>
    /// Seconds used as AnimTime for the dye show.
    /// </summary>
    public int DyeAnimTime = 5;                    // 기본 Anim Time

    public RsObjectHandler CharacterHandler;


    //NPC 등장 연출 Anim
    [RsEnumString(typeof(Ref_AnimationLists), true, 13, anyDefValue: 1010)]
    public string SummonNPCAnimName = Ref_AnimationLists.happy01.ToString(); 
    public RsObjectHandler SummonNPCHandler;

    //제작타임 연출 Anim
    private bool IsTouchAnim = false;
    private DBC_CraftingData CurrentCraftingData;
    private DBC_CraftingAnimData CurrentCraftingAnimData;
   

    //제작타임 연출시 터치 스테이트 관련
    public RsUISubState TouchSubState;
    public float TouchSubStateDuration = .5f;
    /// <summary>
    /// True only when buffs raise a touch value above its base. It gates both the sub-state
    /// sequence and the tap effect.
    /// </summary>
    private bool EnableTouchBuff;
    public RsUIEffectHandler TouchEffectHandler;
    private CraftingLoadingTouchStateCtrl TouchStateCtrl;

    // 로딩 ------------------------------------------------------------------------------
    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();
        // The null check keeps repeated awake calls from replacing the controller and its queue.
        if (TouchStateCtrl == null)
        {
            TouchStateCtrl = new CraftingLoadingTouchStateCtrl();
            TouchStateCtrl.Init(TouchSubStateDuration, TouchSubState);
        }
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();
        // 초기화
        IsTouchAnim = false;
        CurrentCraftingData = null;
        CurrentCraftingAnimData = null;
        CurrentTouchBonus = 0f;
        TouchBonusPercent = 0f;
        if (TouchStateCtrl != null)
            TouchStateCtrl.Reset();
        EnableTouchBuff = false;
    }

    /// <summary>
    /// Example on the Valrinor path with base values 0.005 and 5: a BN_CRAFTTOUCHBONUS buff of 1
    /// adds 0.01, giving 0.015, and a 20 percentage buff makes it 0.015*120/100 = 0.018. A
    /// BN_CRAFTTOUCHMAX buff of 2 is added without scaling, giving 7, and a 10 percentage buff
    /// makes it 7.7.
    /// </summary>
    private void InitCraftingTouch()
    {
        float touchTime = DEFAULT_TOUCH_BONUS;
        float touchMaxTime = DEFAULT_TOUCH_MAX_BONUS;

        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            touchTime = RsServerConstants.Get.CRAFTING_TOUCH_BONUS_TIME;
            touchMaxTime = RsServerConstants.Get.CRAFTING_TOUCH_MAX_BONUS_TIME;
        }

        float addTouchValue = RsGlobalUserMgr.Get.MyData.GetBuffValue(Ref_BuffDesc.BN_CRAFTTOUCHBONUS) * 0.01f;

        // Mathf.Max keeps negative buffs from making taps take progress away.
        TouchBonus = Mathf.Max(0, touchTime + addTouchValue); // 0.005초.
        TouchBonus = Mathf.Max(0, TouchBonus * (100 + RsGlobalUserMgr.Get.MyData.GetBuffValue(Ref_BuffDesc.BN_CRAFTTOUCHBONUS_PERCENTAGE)) / 100);

        TouchMaxBonus = Mathf.Max(0, touchMaxTime + RsGlobalUserMgr.Get.MyData.GetBuffValue(Ref_BuffDesc.BN_CRAFTTOUCHMAX)); // 5초.
        TouchMaxBonus = Mathf.Max(0, TouchMaxBonus * (100 + RsGlobalUserMgr.Get.MyData.GetBuffValue(Ref_BuffDesc.BN_CRAFTTOUCHMAX_PERCENTAGE)) / 100);

        // Compared against the unbuffed base, so buffs that only cancel out leave the buff visuals
        // off.
        EnableTouchBuff = (TouchBonus > touchTime || TouchMaxBonus > touchMaxTime);

    }

    // 제작 로딩 연출 시작
    public void ShowCraftingLoadingWindow(DBC_CraftingData dbcCraftingData)
    {
        // Null input returns before any state changes, so the window keeps its earlier state.
        if (dbcCraftingData == null)
            return;

        // Must run before TouchBonusPercent is computed below, because that value uses TouchBonus.
        InitCraftingTouch();

        if (SummonNPCHandler != null)
            SummonNPCHandler.gameObject.SetActive(false);

        IsTouchAnim = true;
        CurrentCraftingData = dbcCraftingData;

        SetContext(CDCraftingLoading.Get);

        CDCraftingLoading.Get.SetCraftingLoadingWindow(dbcCraftingData, m_MainGetItemSlot);
       
        RsUIMode.Begin(eRsUIMode.Craft_Loading);

        AnimTime = dbcCraftingData.AnimTime;

        // Example: AnimTime 10 gives 10 percent per second, times TouchBonus 0.005 gives 0.05
        // percent per tap.
        TouchBonusPercent = ((100 / AnimTime) * TouchBonus);
        IsComplete = false;
        IsProcessEnd = false;
        IsCloseWindow = false; 

        PercentValue = 0;

        string animName = dbcCraftingData.AnimName;
        string attachedSkin = dbcCraftingData.AnimAttachedSkin;
        // Recipe crafting takes the item from the crafting data; otherwise the item comes from the
        // detail context.
        int targetItemID = CDCraftingMake.Get.IsRecipeCrafting ? dbcCraftingData.CraftObjItemId : CDCraftingDetail.Get.CraftingItemId;

        // When the id is 0, no animation data is loaded and only the crafting data's own names are
        // used.
        if (targetItemID != 0)
        {
            var dbcAnim = DBC_CraftingAnimData.GetData(targetItemID);
            // Returning here skips SetCharInfo and CheckShowSummonNPC, but the flags and touch
            // values are already set, so progress and taps still work.
            if (dbcAnim == null)
                return;

            CurrentCraftingAnimData = dbcAnim;

            // Only an empty string falls back to the animation data; a null name is kept as null.
            if (animName == string.Empty)
                animName = dbcAnim.AnimName;

            if (attachedSkin == string.Empty)
                attachedSkin = dbcAnim.AnimAttachedSkin;

            // NPC 등장에서만 쓰이는 NPC 기쁜 Anim의 Name
            SummonNPCAnimName = dbcAnim.NpcCheerAnimName;
        }

        SetCharInfo(animName, attachedSkin);

        CheckShowSummonNPC();
    }

    // 구역 해금 연출 시작
    public void ShowZoneOpenLoadingWindow(DBC_ZoneList dbcZoneList)
    {
        if (dbcZoneList == null)
            return;

        if (SummonNPCHandler != null)
            SummonNPCHandler.gameObject.SetActive(false);

        SetContext(CDCraftingLoading.Get);

        CDCraftingLoading.Get.SetZoneOpenLoadingWindow(dbcZoneList, m_MainGetItemSlot);

        RsUIMode.Begin(eRsUIMode.Craft_Loading);

        // The zone, dye and room shows leave IsTouchAnim as it is. After a hide reset it is false,
        // so taps add no progress.
        AnimTime = dbcZoneList.AnimTime;
        IsComplete = false;
        IsProcessEnd = false;
        IsCloseWindow = false;
        
        PercentValue = 0;

        SetCharInfo(dbcZoneList.AnimName, dbcZoneList.AnimAttachedSkin);

        
    }

    /// <summary>
    /// 아이템 염색 연출 시작.
    /// </summary>
    /// <param name="dbcItemdata"></param>
    public void ShowDyeItemLoadingWindow(DBC_ItemData dbcItemdata)
    {
        if (dbcItemdata == null)
            return;

        if (SummonNPCHandler != null)
            SummonNPCHandler.gameObject.SetActive(false);

        // Loads the character from the equipment held by the edit-mode context before the dye
        // animation is set on it.
        CharacterHandler.InitCustomObject(CDEditMode.Get.EditCharactrEquip);

        SetContext(CDCraftingLoading.Get);

        CDCraftingLoading.Get.SetDyeItemLoadingWindow(dbcItemdata, m_MainGetItemSlot);

        RsUIMode.Begin(eRsUIMode.Craft_Loading);

        AnimTime = DyeAnimTime;
        IsComplete = false;
        IsProcessEnd = false;
        IsCloseWindow = false;
        
        PercentValue = 0;

        SetCharInfo(DyeAnimName, DyeAnimAttachedSkin);
    }

    /// <summary>
    /// 방 개/확장 연출.
    /// </summary>
    /// <param name="dbcField"></param>
    public void ShowRoomUpgradeLoadingWindow(DBC_FieldList dbcField)
    {
        if (dbcField == null)
            return;

        if (SummonNPCHandler != null)
            SummonNPCHandler.gameObject.SetActive(false);

        SetContext(CDCraftingLoading.Get);

        CDCraftingLoading.Get.SetRoomUpgradeLoadingWindow(dbcField, m_MainGetItemSlot);

        RsUIMode.Begin(eRsUIMode.Craft_Loading);

        AnimTime = dbcField.AnimTime;
        IsComplete = false;
        IsProcessEnd = false;
        IsCloseWindow = false;

        PercentValue = 0;

        SetCharInfo(dbcField.AnimName, dbcField.AnimAttachedSkin);
    }


    /// <summary>
    /// Does nothing when no CharacterHandler is assigned.
    /// </summary>
    public void SetCharInfo(string animName, string attachedSkin)
    {
        if (CharacterHandler != null)
            CharacterHandler.SettingStartAnimInfo(animName, attachedSkin, RsSkelAnimControl.ePlayType.AutoSetting, true);
    }

    // 터치 로딩 연출 ------------------------------------------------------------------------------

    protected override void OnUpdateUI()
    {
        base.OnUpdateUI();

        // True only on the frame the primary button goes down, so holding the button counts as one
        // tap.
        bool isMouseDown = Input.GetMouseButtonDown(0);

        if (isMouseDown)
            TouchAnimEvent();

        if(EnableTouchBuff && TouchStateCtrl != null)
            TouchStateCtrl.UpdateCtrl(isMouseDown);

        // exp control start
        addVal = (100 / AnimTime);
        // Example: AnimTime 5 gives 20 percent per second; at 0.016 s per frame that is 0.32 per
        // frame, reaching 100 after about 5 seconds.
        AddPercentValue(addVal * Time.smoothDeltaTime);
    }

    /// <summary>
    /// Both the per-frame update and the tap bonus go through this method, so they share the same
    /// clamp and completion rules.
    /// </summary>
    private void AddPercentValue(float addValue)
    {
        if (!IsComplete)
        {
            PercentValue += addValue;

            if (!IsProcessEnd) // 일반 Anim 처리시.. 
            {
                // 1인 경우 100에서 fix 시킴. 아직 tcp fix가 안되었으나 테이블상 100보다 작을수 있는 경우이므로..
                PercentValue = Mathf.Min(PercentValue, 100);

                // The check on the wait window opens it once at 100 instead of on every frame.
                if (PercentValue == 100 && !RsUIGlobalCommon.Get.IsPacketWaitWindow(eRsLock._Wait_LoadingUI))
                    RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._Wait_LoadingUI, true, false);
            }

            // Once IsProcessEnd is true the clamp no longer applies. Example: at 100, a frame adds
            // 0.32, giving 100.32, which sets IsComplete and pins the value back to 100.
            if (IsProcessEnd && PercentValue > 100) // IsProcess가 끝나고, 100이 넘기면
            {
                IsComplete = true;
                PercentValue = 100;
            }

            // The context receives every value up to and including the final 100; after that
            // nothing more is sent.
            CDCraftingLoading.Get.SetPercentValue(PercentValue);
        }
    }

    // Mouse down 시점에서 해당 event를 수행한다.
    public void TouchAnimEvent()
    {
        // Only ShowCraftingLoadingWindow sets this flag, so taps have an effect only in crafting
        // shows.
        if (IsTouchAnim)
        {
            if (CurrentCraftingData != null)
            {
                string animName = CurrentCraftingData.AnimName;
                string attachedSkin = CurrentCraftingData.AnimAttachedSkin;

                if (attachedSkin == string.Empty)
                {
                    if (CurrentCraftingAnimData != null)
                        attachedSkin = CurrentCraftingAnimData.AnimAttachedSkin;
                }

                // If the crafting data has its own animation name, only its touch list is used.
                // Otherwise the list comes from the animation data.
                if (!string.IsNullOrEmpty(animName))
                {
                    if (CurrentCraftingData.TouchAnimNamesArray != null
                        && CurrentCraftingData.TouchAnimNamesArray.Length > 0)
                    {
                        animName = CurrentCraftingData.TouchAnimNamesArray[RsNetRandom.CreateRandomNumber(0, CurrentCraftingData.TouchAnimNamesArray.Length)];
                        SetCharInfo(animName, attachedSkin);
                    }
                }
                else
                {
                    if (CurrentCraftingAnimData != null
                        && CurrentCraftingAnimData.TouchAnimNamesArray != null    
                        && CurrentCraftingAnimData.TouchAnimNamesArray.Length > 0)
                    {
                        animName = CurrentCraftingAnimData.TouchAnimNamesArray[RsNetRandom.CreateRandomNumber(0, CurrentCraftingAnimData.TouchAnimNamesArray.Length)];
                        SetCharInfo(animName, attachedSkin);
                    }
                }

            }

            // Example: with 0.005 per tap and a 5 second cap, 1000 taps grant progress. Later taps
            // still switch the animation but add nothing.
            if (TouchBonusPercent > 0 && CurrentTouchBonus < TouchMaxBonus)
            {
                CurrentTouchBonus += TouchBonus;
                AddPercentValue(TouchBonusPercent);

                if (EnableTouchBuff && TouchEffectHandler != null)
                {
                    TouchEffectHandler.Effect_Spawn();
                }
            }
        }
    }

    #region NPC 등장 연출

    /// <summary>
    /// Shows the cheer NPC only in MyHome with at least one spawned summon NPC. It copies a random
    /// one's display id and plays SummonNPCAnimName on it; in every other case the handler is
    /// hidden.
    /// </summary>
    public void CheckShowSummonNPC()
    {
        if(RsNPCManager.Get == null || Constants.IsStartTutorial)
        {
            SummonNPCHandler.gameObject.SetActive(false);
            return;
        }

        var spawnedSummonNPCs = RsNPCManager.Get.SpawnedSummonNPCList;
        int cntOfNPC = spawnedSummonNPCs.Count;
        if (ObjectManager.instance.CurFieldType == FieldType.MyHome && cntOfNPC > 0)
        {
            SummonNPCHandler.gameObject.SetActive(true);

            // The list copy gives index access for the random pick.
            List<RsNPCAICtrl> npclist = new List<RsNPCAICtrl>(RsNPCManager.Get.SpawnedSummonNPCList.Values);
            int randIdx = RsNetRandom.CreateRandomNumber(0, cntOfNPC);
            RsNPCAICtrl randNPC = npclist[randIdx];

            if (randNPC != null)
            {
                SummonNPCHandler.DisplayNpcID = randNPC.objHandler.DisplayNpcID;
                if (SummonNPCHandler.SkelAnimControl != null)
                    SummonNPCHandler.SkelAnimControl.SetAniState(SummonNPCAnimName, RsSkelAnimControl.ePlayType.AutoSetting, true);
            }
        }
        else
        {
            SummonNPCHandler.gameObject.SetActive(false);
        }
    }

    #endregion

    /// <summary>
    /// A tap queues two sub-states: the progress-bar touch state is applied at once, and the
    /// window-show state follows Duration seconds later. A new tap clears the queue and starts the
    /// sequence over.
    /// </summary>
    private class CraftingLoadingTouchStateCtrl
    {
        private float PopTime = 0f;
        private float Duration;
        private RsUISubState SubState;
        private List<eRsUISubState> SubStateList = new List<eRsUISubState>();

        public void Reset()
        {
            PopTime = 0f;
            SubStateList.Clear();
        }

        public void Init(float duration, RsUISubState subState)
        {
            Reset();
            Duration = duration;
            SubState = subState;
        }

        private void SetState(eRsUISubState state)
        {
            if (SubState != null)
                SubState.SetState(state);
        }

        /// <summary>
        /// Called every frame so the timer is checked even when there is no tap.
        /// </summary>
        public void UpdateCtrl(bool isMouseDown)
        {
            if(isMouseDown)
            {
                SubStateList.Clear();
                SubStateList.Add(eRsUISubState.Craft_Progressbar_Touch);
                SubStateList.Add(eRsUISubState.Window_Show);
                Pop();
            }

            UpdatePop();
        }

        private void UpdatePop()
        {
            // A PopTime of 0 means no step is pending. The Count check stops the timer once the
            // queue is empty, even though PopTime keeps its last value.
            if(PopTime > 0 && SubStateList.Count > 0)
            {
                if(Time.time - PopTime >= Duration)
                {
                    PopTime = 0f;
                    Pop();
                }
            }
        }

        /// <summary>
        /// Applies the head of the queue and restarts the timer for the next step.
        /// </summary>
        private void Pop()
        {
            if(SubStateList.Count > 0)
            {
                SetState(SubStateList[0]);
                SubStateList.RemoveAt(0);
                PopTime = Time.time;
            }
        }

    }
}
