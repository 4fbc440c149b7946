using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using UnityEngine;
using LansaNex;

public class RsSkelAnimControl
{
    const float DIR_CHANGE_MIN_DISTANCE = 0.2f;
    SkeletonAnimation SkelFront;
    SkeletonAnimation SkelBack;

	ISkelAnimOwner SkelAnimOwner;
    SkeletonAnimation[] Skeletons;

    protected bool IsDirtyEffectDatas;
    RsSkelEffectData[] EffectDatas;

    protected bool IsResetAtFrontDir;
    protected bool IsResetAtBackDir;
    protected bool IsWaitSetAniState;
    protected ePlayType WaitPlayType;
    protected bool WaitForce;
    protected bool IsWaitSetLoop;
    protected bool WaitSetLoop;
    protected bool IsWaitSetPause;
    protected bool WaitSetPause;
    protected bool IsWaitResetAtFrontDir;
    protected bool IsWaitResetAtBackDir;
    protected bool IsDebugOn;

    [System.NonSerialized]
    public bool IsIgnoreUnregisterMaterialAtDisable;
    public bool ignoreSound;
    public bool ignoreEffect;
    public Coroutine RandomAnimation_Coroutine;
    public Coroutine WaitComplete_Coroutine;
    public bool hasSeat;

    public delegate void _OnAniComplete();
    public delegate void _OnAniStateChanged(string prevStateName, string newStateName);

    public event _OnAniStateChanged OnAniStateChanged;
    public event _OnAniComplete OnAniComplete;

    public enum ePlayType
    {
        Normal = 0,
        WithRandom = 1,
        CompleteNext = 2,
        AutoSetting = 3,
        ImmediateNext = 4,
    }

    public class AnimationInfo
    {
        public string AniName;
        public float Duration;

        public AnimationInfo(string name, float duration)
        {
            AniName = name;
            Duration = duration;
        }
    }

    Dictionary<string, AnimationInfo> FrontAnimationDic = new Dictionary<string, AnimationInfo>();
    Dictionary<string, AnimationInfo> BackAnimationDic = new Dictionary<string, AnimationInfo>();
    Dictionary<string, bool> AniStateCompleteDic = new Dictionary<string, bool>();
    Dictionary<string, WeakReference> SoundDic = new Dictionary<string, WeakReference>();

    protected bool m_IsDirLeft = true;
    public bool IsDirLeft
	{
		get
		{
			return m_IsDirLeft;
		}
		set
		{
            m_IsDirLeft = value;

			if( SkelAnimOwner != null )
			{
				if( m_IsDirLeft )
                {
                    Vector3 vScale = SkelAnimOwner.GetLocalScale();
                    vScale.x = Mathf.Abs(vScale.x);

					SkelAnimOwner.SetLocalScale(vScale, m_IsDirLeft);
				}
				else
				{
                    Vector3 vScale = SkelAnimOwner.GetLocalScale();
                    vScale.x = -Mathf.Abs(vScale.x);

                    SkelAnimOwner.SetLocalScale(vScale, m_IsDirLeft);
				}
			}
		}
	}

    protected bool m_IsDirFront = true;
    public bool IsDirFront
	{
		get
		{
			return m_IsDirFront;
		}
		set
		{
            m_IsDirFront = value;

            if( SkelBack == null )
                m_IsDirFront = true;

			if( SkelFront != null && SkelFront.gameObject.activeSelf != m_IsDirFront )
			{
				if( SkelAnimOwner.MyObject().activeInHierarchy == true )
				{
                    SkelFront.gameObject.SetActive(m_IsDirFront);
                    if( m_IsDirFront && IsResetAtFrontDir )
                    {
                        SkelFront.Reset();
                        IsResetAtFrontDir = false;
                    }
                    else
                    {
                        SkelFront.ApplySkinEffects();
                    }
				}
			}

			if( SkelBack != null && SkelBack.gameObject.activeSelf == m_IsDirFront )
			{
				if( SkelAnimOwner.MyObject().activeInHierarchy == true )
				{
                    SkelBack.gameObject.SetActive(!m_IsDirFront);
                    if( !m_IsDirFront && IsResetAtBackDir )
                    {
                        SkelBack.Reset();
                        IsResetAtBackDir = false;
                    }
                    else
                    {
                        SkelBack.ApplySkinEffects();
                    }
				}
			}
		}
	}

	public SkeletonAnimation CurrentSkeleton
    {
        get
        {
            if(SkelFront != null && SkelFront.gameObject.activeSelf)
                return SkelFront;
            else if(SkelBack != null && SkelBack.gameObject.activeSelf)
                return SkelBack;
            else if(SkelFront != null && SkelBack == null)
                return SkelFront;
            else if(SkelFront == null && SkelBack != null)
                return SkelBack;
            else
                return SkelFront;
        }
    }

    public void SetLocalScaleByLossyScale(Vector3 lossyScale)
    {
        Vector3 vScale = lossyScale;
        if (IsDirLeft)
            vScale.x = Mathf.Abs(vScale.x);
        else
            vScale.x = -Mathf.Abs(vScale.x);

        SkelAnimOwner.SetLocalScale(vScale, IsDirLeft);
    }

    public Vector3 GetAnimOwnerLossyScale()
    {
        return SkelAnimOwner.GetLossyScale();
    }

	public void SetDir( Vector3 dir )
	{
        if (Mathf.Abs(dir.x) > DIR_CHANGE_MIN_DISTANCE)
        {
            if (dir.x < 0)
            {
                IsDirLeft = true;

            }
            else
            {
                IsDirLeft = false;
            }
        }

        if (Mathf.Abs(dir.y) > DIR_CHANGE_MIN_DISTANCE)
        {
            if (dir.y < 0)
            {
                IsDirFront = true;
            }
            else
            {
                IsDirFront = false;
            }
        }
	}


    public void SetAnimationNameForEditor(string animationName)
    {
    }

    protected string WaitAniStateName = Ref_AnimationLists.Max.ToString();
    protected string m_CurrentAniStateName = RsUtil.Max;
    public string CurrentAniStateName
	{
		get
		{
			return m_CurrentAniStateName;
		}
		protected set
		{
            if(m_CurrentAniStateName != value)
            {
                if(OnAniStateChanged != null)
                    OnAniStateChanged(m_CurrentAniStateName, value);

                m_CurrentAniStateName = value;
            }
		}
	}

	public void InitAnimControl(ISkelAnimOwner ownerAnim, SkeletonAnimation front, SkeletonAnimation back)
	{
		SkelAnimOwner = ownerAnim;
        SkelFront = front;
        SkelBack = back;

		if(SkelFront != null && SkelBack != null)
		{
		    Skeletons = new SkeletonAnimation[] {SkelFront, SkelBack};
		}
		else if(SkelFront != null)
		{
			Skeletons = new SkeletonAnimation[] {SkelFront};
		}
		else if(SkelBack != null)
		{
			Skeletons = new SkeletonAnimation[] {SkelBack};
		}
        else
        {
            Skeletons = new SkeletonAnimation[0];
        }

        for (int i = 0; i < Skeletons.Length; i++)
        {
            if (Skeletons[i] != null)
            {
                Skeletons[i].OnResetBefore += OnResetBefore;
                Skeletons[i].OnResetAfter += OnResetAfter;
                Skeletons[i].OnChangeSkinEffects += OnChangeSkinEffects;

                //초기 리셋
                Skeletons[i].Reset();
            }
        }

        IsDirFront = true;
	}

    public void SetMaterialNull_Is_DrawSkip(bool isDrawSkip)
    {
        for (int i = 0; i < Skeletons.Length; i++)
        {
            if (Skeletons[i] != null)
            {
                Skeletons[i].MaterialNull_Is_DrawSkip = isDrawSkip;
            }
        }
    }

    public void InitSkelMeshCashingInfo()
    {
        if (SkelFront != null)
        {
            SkelFront.SetMeshCashingInfo(SkelAnimOwner.IsCashingMode, SkelAnimOwner.CashingKind * 10, SkelAnimOwner.CashingInstID);
        }

        if (SkelBack != null)
        {
            SkelBack.SetMeshCashingInfo(SkelAnimOwner.IsCashingMode, SkelAnimOwner.CashingKind * 10 + 1, SkelAnimOwner.CashingInstID);
        }
    }

    public void OnResetBefore(SkeletonAnimation skeleton, LansaNex.AnimationState state)
    {
        if (SkelAnimOwner.IsCashingClearAtReset)
        {
            skeleton.ClearMeshCashingInfo();
        }
    }

    public void OnResetAfter(SkeletonAnimation skeleton, LansaNex.AnimationState state)
    {
        if (state != null)
        {
            state.Start += OnAnimationStart;
            state.End += OnAnimationEnd;
            state.Event += OnAnimationEvent;
            state.Complete += OnAnimationComplete;

            Dictionary<string, AnimationInfo> animationDic = null;
            if (skeleton == SkelFront)
            {
                animationDic = FrontAnimationDic;
            }
            else if (skeleton == SkelBack)
            {
                animationDic = BackAnimationDic;
            }

            if (animationDic != null)
            {
                animationDic.Clear();
                for (int i = 0; i < state.Data.SkeletonData.Animations.Count; i++)
                {
                    var _anim = state.Data.SkeletonData.Animations[i];
                    animationDic.Add(_anim.Name, new AnimationInfo(_anim.Name, _anim.Duration));
                }
            }
        }
    }

    public void OnChangeSkinEffects(SkeletonRenderer skeleton, List<RsSkinEffectInfo> skinEffectInfos)
    {
        if(skeleton == SkelFront && SkelFront != null && SkelFront.gameObject.activeSelf)
        {
            ApplySkinEffectInfos(skinEffectInfos);
        }
        else if (skeleton == SkelBack && SkelBack != null && SkelBack.gameObject.activeSelf)
        {
            ApplySkinEffectInfos(skinEffectInfos);
        }
    }

    public float GetDuration(string aniName)
    {
        float duration = 0f;

        if (FrontAnimationDic != null)
        {
            AnimationInfo animationInfo = null;
            if (FrontAnimationDic.TryGetValue(aniName, out animationInfo))
                duration = Mathf.Max(duration, animationInfo.Duration);
        }

        if (BackAnimationDic != null)
        {
            AnimationInfo animationInfo = null;
            if (BackAnimationDic.TryGetValue(aniName, out animationInfo))
                duration = Mathf.Max(duration, animationInfo.Duration);
        }

        return duration;
    }

    public enum eHaveAniResult
    {
        None = 0,
        Front = 0x0001,
        Back = 0x0002,
        Both = Front | Back,
    }

    //앞 or 뒤에 애니메이션이 있는지 갯수 찾음. 갯수가 만약 0이면 원래 기본 애니메이션 stand01 강제로 바꿔서 해라~
    public eHaveAniResult HaveAniResult(string aniName)
    {
        eHaveAniResult haveResult = eHaveAniResult.None;

        // 컨테이너에서 검색
        AnimationInfo animationInfo = null;
        if (FrontAnimationDic.TryGetValue(aniName, out animationInfo))
            haveResult = eHaveAniResult.Front;

        animationInfo = null;
        if (BackAnimationDic.TryGetValue(aniName, out animationInfo))
        {
            if (haveResult == eHaveAniResult.Front)
                haveResult = eHaveAniResult.Both;
            else
                haveResult = eHaveAniResult.Back;
        }

        return haveResult;
    }

    public void OnAwake()
    {
    }

	public void OnEnable()
	{
		if(IsWaitSetAniState == true)
		{
			IsWaitSetAniState = false;
			SetAniState(WaitAniStateName, WaitPlayType, true, WaitForce);
		}

        if(IsWaitSetLoop == true)
        {
            IsWaitSetLoop = false;
            SetLoop(WaitSetLoop);
        }

        if(IsWaitSetPause == true)
        {
            IsWaitSetPause = false;
            SetPause(WaitSetPause);
        }

        if(SkelFront != null)
        {
            if(IsResetAtFrontDir == true && IsDirFront == true)
            {
                SkelFront.Reset();
                IsResetAtFrontDir = false;
            }
            else
            {
                SkelFront.RegisterSpriteCollection();
            }
        }

        if(SkelBack != null)
        {
            if(IsResetAtBackDir == true && IsDirFront == false)
            {
                SkelBack.Reset();
                IsResetAtBackDir = false;
            }
            else
            {
                SkelBack.RegisterSpriteCollection();
            }
        }

        ShowAllEffect(true);
	}

    public void OnDisable()
    {
        RandomAnimation_Coroutine = null;
        WaitComplete_Coroutine = null;

        if (RsTk2dMaterialMgr.IsAllowUnRegister && !IsIgnoreUnregisterMaterialAtDisable)
        {
            if(SkelBack != null)
            {
                SkelBack.ClearMaterials();
                SkelBack.UnRegisterSpriteCollection();
            }

            if(SkelFront != null)
            {
                SkelFront.ClearMaterials();
                SkelFront.UnRegisterSpriteCollection();
            }
        }

        ShowAllEffect(false);
    }

    public void OnSpawned()
    {
        ignoreEffect = false;
        ignoreSound = false;
    }

    public void OnDespawned()
    {
        StopAnimationCoroutine();

        if(SkelBack != null)
        {
            SkelBack.ClearMaterials();
            SkelBack.UnRegisterSpriteCollection();
        }

        if(SkelFront != null)
        {
            SkelFront.ClearMaterials();
            SkelFront.UnRegisterSpriteCollection();
        }

        DespawnAllEffect(RsSkelEffectInfo.eKind.All);
        DespawnAllSound();
        DestroyEffectDatas();

        IsWaitSetAniState = false;
        IsIgnoreUnregisterMaterialAtDisable = false;
        LastApplySkinEffectsUniqueKeys.Clear();
    }

    public void OnDestroy()
    {
        RandomAnimation_Coroutine = null;
        WaitComplete_Coroutine = null;
        StopAnimationCoroutine();

        if (SkelBack != null)
        {
            SkelBack.UnRegisterSpriteCollection();
        }

        if (SkelFront != null)
        {
            SkelFront.UnRegisterSpriteCollection();
        }

        DespawnAllEffect(RsSkelEffectInfo.eKind.All);
        DespawnAllSound();
        DestroyEffectDatas();

        IsWaitSetAniState = false;
        LastApplySkinEffectsUniqueKeys.Clear();
    }

    public void SetSpawnType(eRsSpawnType spawnType)
    {
        for (int i = 0; i < Skeletons.Length; i++)
        {
            if (Skeletons[i] != null) Skeletons[i].SetSpawnType(spawnType);
        }
    }

    protected void OnAnimationStart(LansaNex.AnimationState animationState, int trackIndex)
    {
        DespawnAllEffect(RsSkelEffectInfo.eKind.Normal);
        DespawnAllSound();
    }

    protected void OnAnimationEnd(LansaNex.AnimationState animationState, int trackIndex)
    {
        DespawnAllEffect(RsSkelEffectInfo.eKind.Normal);
        DespawnAllSound();
    }

    protected void OnAnimationEvent(LansaNex.AnimationState animationState, int trackIndex, LansaNex.Event e)
    {
        ExecuteEventAction(animationState, trackIndex, e);
    }

    protected void OnAnimationComplete(LansaNex.AnimationState animationState, int trackIndex, int loopCount)
    {
        if(OnAniComplete != null)
            OnAniComplete();

        for (int i = 0; i < Skeletons.Length; i++)
        {
            if (Skeletons[i] != null && Skeletons[i].state == animationState)
            {
                AniStateCompleteDic[animationState.GetCurrent(trackIndex).Animation.Name] = true;
                break;
            }
        }
    }

    public void SetLoop(bool isloop)
    {
        if(SkelAnimOwner.MyObject().activeInHierarchy == false)
        {
            if( SkelAnimOwner.IsAllowWaitState == true )
            {
                IsWaitSetLoop = true;
                WaitSetLoop = isloop;
            }
        }
        else
        {
            for (int i = 0; i < Skeletons.Length; i++)
            {
                if (Skeletons[i] != null)
                {
                    Skeletons[i].loop = isloop;
                }
            }
        }
    }

    public void SetPause(bool pause)
    {
        if(SkelAnimOwner.MyObject().activeInHierarchy == false)
        {
            if( SkelAnimOwner.IsAllowWaitState == true )
            {
                IsWaitSetPause = true;
                WaitSetPause = pause;
            }
        }
        else
        {
            StopAnimationCoroutine();

            for (int i = 0; i < Skeletons.Length; i++)
            {
                if (Skeletons[i] != null)
                {
                    Skeletons[i].SetTimeScale(pause == true ? 0f : 1f);
                }
            }
        }
    }

    protected void SetToSetupPose()
    {
        for (int i = 0; i < Skeletons.Length; i++)
        {
            if (Skeletons[i] != null && Skeletons[i].skeleton != null)
            {
                Skeletons[i].skeleton.SetToSetupPose();
            }
        }
    }

    protected void SetBonesToSetupPose()
    {
        for (int i = 0; i < Skeletons.Length; i++)
        {
            if (Skeletons[i] != null && Skeletons[i].skeleton != null)
            {
                Skeletons[i].skeleton.SetBonesToSetupPose();
            }
        }
    }

    public void SkeletonLateUpdate()
    {
        for (int i = 0; i < Skeletons.Length; i++)
        {
            if (Skeletons[i] != null) Skeletons[i].LateUpdate();
        }
    }

    public void ResetSkeleton()
    {
        if (SkelFront != null) SkelFront.Reset();
        if (SkelBack != null) SkelBack.Reset();
    }

    public void StopAnimationCoroutine()
    {
        if(RandomAnimation_Coroutine != null && SkelAnimOwner != null && SkelAnimOwner.MyMonoBehaviour() != null)
            SkelAnimOwner.MyMonoBehaviour().StopCoroutine(RandomAnimation_Coroutine);
        
        RandomAnimation_Coroutine = null;

        if(WaitComplete_Coroutine != null && SkelAnimOwner != null && SkelAnimOwner.MyMonoBehaviour() != null)
            SkelAnimOwner.MyMonoBehaviour().StopCoroutine(WaitComplete_Coroutine);
        
        WaitComplete_Coroutine = null;
    }

    public void SetAniState(Ref_AnimationLists aniState, ePlayType playType = ePlayType.AutoSetting, bool initAniCoroutine = true, bool force = false, Ref_AnimationLists customPrevAniState = Ref_AnimationLists.Max, bool allowLateUpdate = true)
    {
        SetAniState(RsEnum.Ref_AnimationLists_GetName(aniState), playType, initAniCoroutine, force, RsEnum.Ref_AnimationLists_GetName(customPrevAniState), allowLateUpdate);
    }

    public void SetAniState(string aniStateName, ePlayType playType = ePlayType.AutoSetting, bool initAniCoroutine = true, bool force = false, string customPrevAniStateName = "", bool allowLateUpdate = true)
    {
        if (Constants.IsStartTutorial)
        {
            if (aniStateName.Equals(Ref_AnimationLists.sitchairstart01.ToString()) &&
                RsTutorialManager.GET != null &&
                RsTutorialManager.GET.CharSeat_Complete == false)
            {
                hasSeat = true;
                RsTutorialManager.GET.CharSeat_Complete = true;
            }
        }

        if (aniStateName == Ref_AnimationLists.Max.ToString())
            return;

        if (SkelAnimOwner.MyObject().activeInHierarchy == false)
        {
            if (SkelAnimOwner.IsAllowWaitState == true)
            {
                IsWaitSetAniState = true;
                WaitAniStateName = aniStateName;
                WaitPlayType = playType;
                WaitForce = force;
            }
            return;
        }

        if (playType == ePlayType.ImmediateNext)
        {
            DBC_AnimationLists dbcCheck = DBC_AnimationLists.GetData(aniStateName);
            if (dbcCheck != null)
            {
                if (dbcCheck.AnimLoopType == false)
                {
                    DBC_AnimationLists dbc = DBC_AnimationLists.GetData(dbcCheck.DefaultNextAnim);
                    if (dbc != null)
                    {
                        aniStateName = dbcCheck.DefaultNextAnim;
                    }
                }
            }
        }

        string checkAttachedSkin = string.Empty;
        AniStateToAttachedSkin.TryGetValue(aniStateName, out checkAttachedSkin);

        if (CurrentAttachedSkin != checkAttachedSkin)
        {
            IsResetAtFrontDir = true;
            IsResetAtBackDir = true;
            SetPartsSkin(SkeletonRenderer.eParts.attached, checkAttachedSkin, true, false);
            CurrentAttachedSkin = checkAttachedSkin;
        }

        if (aniStateName != CurrentAniStateName || force == true)
        {
            eHaveAniResult haveResult = HaveAniResult(aniStateName);
            if (haveResult == eHaveAniResult.None)
            {
                aniStateName = Ref_AnimationLists.stand01.ToString();
            }

            DBC_AnimationLists dbcAnimation = DBC_AnimationLists.GetData(aniStateName, true);
            if (dbcAnimation != null)
            {
                if (IsDirFront == true && dbcAnimation.ExistFrontAnim == false && dbcAnimation.ExistBackAnim == true)
                {
                    // 앞모습, 뒷모습 텍스쳐가 없는 캐릭터는 앞이나 뒷모습을 강제로 셋팅해줌.
                    IsDirFront = false;
                }
                else if (IsDirFront == false && dbcAnimation.ExistFrontAnim == true && dbcAnimation.ExistBackAnim == false)
                {
                    IsDirFront = true;
                }

                SetLoop(dbcAnimation.AnimLoopType);

                string prevAniStateName = CurrentAniStateName;
                if (!string.IsNullOrEmpty(customPrevAniStateName) && customPrevAniStateName != RsUtil.Max)
                {
                    prevAniStateName = customPrevAniStateName;
                }

                CurrentAniStateName = aniStateName;
                AniStateCompleteDic[aniStateName] = false;

                SetToSetupPose();
                for (int i = 0; i < Skeletons.Length; i++)
                {
                    if (Skeletons[i] != null)
                    {
                        Skeletons[i].SetAnimationName(aniStateName, 1f);

                        //ani setting => skel.Update(0), skel.LateUpdate() 이 과정에서 trs base pos가 계속 변해서 본 캐싱위해 별도로 업데이트
                        Skeletons[i].UpdateCashingInfo(0f);
                    }
                }

#if true //ani setting => skel.Update(0), skel.LateUpdate() 이 과정에서 이펙트, 사운드 처리가 되지 않도록 임시로 스위치 조작
                var prevEffect = ignoreEffect;
                var prevSound = ignoreSound;
                ignoreEffect = true;
                ignoreSound = true;
#endif
                for (int i = 0; i < Skeletons.Length; i++)
                {
                    if (Skeletons[i] != null)
                    {
                        Skeletons[i].Update(0f);
                        if (allowLateUpdate)
                            Skeletons[i].LateUpdate();
                    }
                }

#if true //ani setting => skel.Update(0), skel.LateUpdate() 이 과정에서 이펙트, 사운드 처리가 되지 않도록 임시로 스위치 조작
                ignoreEffect = prevEffect;
                ignoreSound = prevSound;
#endif

                if (playType == ePlayType.AutoSetting)
                {
                    if (dbcAnimation.AnimLoopType == true)
                    {
                        playType = ePlayType.WithRandom;
                    }
                    else
                    {
                        playType = ePlayType.CompleteNext;
                    }
                }

                if (playType == ePlayType.WithRandom)
                {
                    StopAnimationCoroutine();
                    if (dbcAnimation.RndAnimListsArray.Length > 0)
                        RandomAnimation_Coroutine = SkelAnimOwner.MyMonoBehaviour().StartCoroutine(_RandomAnimation(dbcAnimation));
                }
                else if (playType == ePlayType.CompleteNext)
                {
                    StopAnimationCoroutine();
                    WaitComplete_Coroutine = SkelAnimOwner.MyMonoBehaviour().StartCoroutine(_WaitComplete(prevAniStateName, aniStateName, ePlayType.AutoSetting));
                }
                else if (initAniCoroutine == true)
                {
                    StopAnimationCoroutine();
                }
            }
        }
    }

    public void SetAnimationPartsSkin(SkeletonRenderer.eParts partsEnum, string skinName)
    {
        if (partsEnum == SkeletonRenderer.eParts.attached && string.IsNullOrEmpty(CurrentAttachedSkin))
            return;

        SetPartsSkin(partsEnum, skinName, true, true);
    }

    IEnumerator _RandomAnimation(DBC_AnimationLists dbcAnimation)
    {
        while (true)
        {
            float waitSeconds = Mathf.Lerp(dbcAnimation.RndMinTime, dbcAnimation.RndMaxTime, RsNetRandom.CreateRandomNumber(0, 10000) / 10000f);
            if (waitSeconds > 0)
                yield return new WaitForSeconds(waitSeconds);

            int haveCount = 0;
            for (int i = 0; i < dbcAnimation.RndAnimListsArray.Length; i++)
            {
                if (HaveAniResult(dbcAnimation.RndAnimListsArray[i]) != eHaveAniResult.None)
                {
                    haveCount++;
                }
            }

            if (haveCount > 0)
            {
                string selectAnimState = string.Empty;
                int selectNum = RsNetRandom.CreateRandomNumber(0, haveCount);
                int haveNum = 0;
                for (int i = 0; i < dbcAnimation.RndAnimListsArray.Length; i++)
                {
                    if (HaveAniResult(dbcAnimation.RndAnimListsArray[i]) != eHaveAniResult.None)
                    {
                        if (haveNum == selectNum)
                        {
                            selectAnimState = dbcAnimation.RndAnimListsArray[i];
                            break;
                        }
                        else
                        {
                            haveNum++;
                        }
                    }
                }

                if (HaveAniResult(selectAnimState) != eHaveAniResult.None)
                {
                    SkelAnimOwner.OnSkelAnimEvent(eSkelAnimEvent.WithRandom, CurrentAniStateName, selectAnimState);
                    yield return SkelAnimOwner.MyMonoBehaviour().StartCoroutine(SetAniStateWaitComplete(selectAnimState, CurrentAniStateName, false));
                }
            }
        }
    }

    IEnumerator _WaitComplete(string prevAniStateName, string aniStateName, ePlayType nextPlayType = ePlayType.WithRandom)
    {
        while (!IsAniStateComplete(aniStateName))
        {
            yield return null;
        }

        string nextAniStateName = RsNetGameData.Get.GetNextAnimation(prevAniStateName, aniStateName);
        if (nextAniStateName == RsUtil.Max || string.IsNullOrEmpty(nextAniStateName))
        {
            DBC_AnimationLists dbcAnimation = DBC_AnimationLists.GetData(aniStateName, true);
            if (dbcAnimation != null)
            {
                nextAniStateName = dbcAnimation.DefaultNextAnim;
            }
        }

        if (nextAniStateName != RsUtil.Max && !string.IsNullOrEmpty(nextAniStateName))
        {
            SkelAnimOwner.OnSkelAnimEvent(eSkelAnimEvent.CompleteNext, aniStateName, nextAniStateName);
            SetAniState(nextAniStateName, nextPlayType, true, false);
        }
    }

    bool IsAniStateComplete(string aniStateName)
    {
        if (AniStateCompleteDic.ContainsKey(aniStateName) == true)
        {
            return AniStateCompleteDic[aniStateName];
        }
        return true;
    }

    public IEnumerator SetAniStateWaitComplete(string aniStateName)
    {
        SetAniState(aniStateName, ePlayType.Normal, false, false);

        while (!IsAniStateComplete(aniStateName))
        {
            yield return null;
        }

        string nextAniStateName = RsUtil.Max;
        DBC_AnimationLists dbcAnimation = DBC_AnimationLists.GetData(aniStateName);
        if (dbcAnimation != null)
        {
            nextAniStateName = dbcAnimation.DefaultNextAnim;
        }

        if (nextAniStateName != RsUtil.Max)
        {
            SkelAnimOwner.OnSkelAnimEvent(eSkelAnimEvent.CompleteNext, CurrentAniStateName, nextAniStateName);
            SetAniState(nextAniStateName, ePlayType.AutoSetting, false, false);
        }
    }

    public IEnumerator SetAniStateWaitComplete(string aniStateName, string nextAniStateName, bool initAniCoroutine)
    {
        if (initAniCoroutine == true)
        {
            StopAnimationCoroutine();
        }

        SetAniState(aniStateName, ePlayType.Normal, false, false);

        while (!IsAniStateComplete(aniStateName))
        {
            yield return null;
        }

        SkelAnimOwner.OnSkelAnimEvent(eSkelAnimEvent.CompleteNext, CurrentAniStateName, nextAniStateName);
        SetAniState(nextAniStateName, ePlayType.AutoSetting, false, false);
    }

    public bool IsMatchingOrRandomAnimation(Ref_AnimationLists checkAniState)
    {
        return IsMatchingOrRandomAnimation(RsEnum.Ref_AnimationLists_GetName(checkAniState));
    }

    public bool IsMatchingOrRandomAnimation(string checkAniStateName)
    {
        if (CurrentAniStateName == checkAniStateName)
            return true;

        DBC_AnimationLists dbcAnimation = DBC_AnimationLists.GetData(checkAniStateName, true);
        if (dbcAnimation != null && dbcAnimation.RndAnimListsArray != null)
        {
            for (int i = 0; i < dbcAnimation.RndAnimListsArray.Length; i++)
            {
                if (dbcAnimation.RndAnimListsArray[i].Equals(CurrentAniStateName))
                    return true;
            }
        }
        return false;
    }

    #region Event

    public delegate void _EventNotify(LansaNex.Event e);
    Dictionary<LansaNex.Event.eEventType, List<_EventNotify>> AniEventActionDic = new Dictionary<LansaNex.Event.eEventType, List<_EventNotify>>();

    public void ClearEventAction()
    {
        AniEventActionDic.Clear();
    }

    public void ClearEventAction(LansaNex.Event.eEventType eventType)
    {
        if (AniEventActionDic.ContainsKey(eventType) == true)
            AniEventActionDic.Remove(eventType);
    }

    public void AddEventAction(LansaNex.Event.eEventType eventType, _EventNotify action)
    {
        List<_EventNotify> listAction = null;
        if (AniEventActionDic.TryGetValue(eventType, out listAction) == false)
        {
            listAction = new List<_EventNotify>();
            AniEventActionDic.Add(eventType, listAction);
        }
        listAction.Add(action);
    }

    public void ExecuteEventAction(LansaNex.AnimationState aniState, int trackIndex, LansaNex.Event e)
    {
        List<_EventNotify> listAction = null;
        if (AniEventActionDic.Count > 0 && AniEventActionDic.TryGetValue(e.EventType, out listAction) == true)
        {
            for (int i = 0; i < listAction.Count; i++)
            {
                _EventNotify action = listAction[i];
                action(e);
            }
        }

        string currentAnimationName = string.Empty;
        TrackEntry trackEntry = aniState.GetCurrent(trackIndex);
        float animationDuration = -1f;

        if (trackEntry != null && trackEntry.Animation != null)
        {
            currentAnimationName = trackEntry.Animation.Name;
            animationDuration = trackEntry.Animation.Duration;
        }

        if (e.EventType == LansaNex.Event.eEventType.eff_)
        {
            if (!ignoreEffect || animationDuration == 0)
            {
                if (e.IsAddPrefab == true)
                {
                    AddEffect(e.PrefabName, e.UniqueKey, currentAnimationName, e.AttachType, e.AttachTargetName, RsSkelEffectInfo.eKind.Normal);
                }
                else
                {
                    RemoveEffectInfo(e.PrefabName, e.UniqueKey);
                }
            }
        }
        else if (e.EventType == LansaNex.Event.eEventType.sfx_)
        {
            if (ignoreSound == false)
            {
                if (RsSoundMgr.IsInstancing)
                {
                    if (e.IsAddPrefab == true)
                    {
                        AudioSource audioSource = RsSoundMgr.Get.Play(e.PrefabName);
                        if (audioSource != null)
                        {
                            StopSoundSource(e.PrefabName);
                            SoundDic[e.PrefabName] = new WeakReference(audioSource);
                        }
                    }
                    else
                    {
                        StopSoundSource(e.PrefabName);
                    }
                }
            }
        }
        else if (e.EventType == LansaNex.Event.eEventType.sui_)
        {
            RsUISpineEventHandler uiHandler = RsUISpineEventHandler.GetHandler(e.PrefabName);
            if (null != uiHandler)
            {
                if (null != uiHandler.targetObject)
                {
                    RsUtil.SetActiveWithTweenPlayerInChildren(uiHandler.targetObject, e.IsAddPrefab);
                }
                else
                {
                    RsUtil.SetActiveWithTweenPlayerInChildren(uiHandler.gameObject, e.IsAddPrefab);
                }

                if (!string.IsNullOrEmpty(e.CustomString0))
                {
                    uiHandler.SetText(e.CustomString0);
                }
            }
        }
    }
    #endregion

    private void AddEffect(string prefabName, string uniqueKey, string currentAniName, LansaNex.Event.eAttachType attachType, string attachTargetName, RsSkelEffectInfo.eKind kind)
    {
        RsSkelEffectInfo info = GetEffectInfo(prefabName, uniqueKey);
        if (info == null)
        {
            Vector3 pos = new Vector3();
            Quaternion rot = new Quaternion();

            GetEffectTransform(attachTargetName, attachType, ref pos, ref rot, currentAniName);

            Vector3 lossyScale = SkelAnimOwner.MyObject().transform.lossyScale;
            bool isMirror = lossyScale.x < 0;
            bool isRealMirror = false;

            string effectName;
            if (isMirror)
            {
                builder.Remove(0, builder.Length);
                builder.Append(prefabName);
                builder.Append("_r");
                effectName = builder.ToString();

                if (RsEffect.IsHaveEffect(effectName))
                {
                    isRealMirror = true;
                }
                else
                {
                    effectName = prefabName;
                }
            }
            else
            {
                effectName = prefabName;
            }

            Vector3 scale = new Vector3(Mathf.Abs(lossyScale.x), Mathf.Abs(lossyScale.y), Mathf.Abs(lossyScale.z));

            RsEffectControl effectCtrl = RsEffect.Spawn(effectName, pos, rot, scale, false);
            if (effectCtrl != null)
            {
                effectCtrl.SettingLayer(SkelAnimOwner.MyObject());

                if ((attachType & LansaNex.Event.eAttachType.DrawBack) == LansaNex.Event.eAttachType.DrawBack)
                {
                    effectCtrl.SettingSortingOrder(EffectSortingLayerName, EffectSortingOrderBack);
                }
                else
                {
                    effectCtrl.SettingSortingOrder(EffectSortingLayerName, EffectSortingOrderFront);
                }

                if (effectCtrl.IsLoopEffect || (attachType & LansaNex.Event.eAttachType.FollowPos) != 0 || (attachType & LansaNex.Event.eAttachType.FollowRot) != 0)
                {
                    AddEffectInfo(prefabName, uniqueKey, effectCtrl, attachType, attachTargetName, kind, isRealMirror);
                }
            }
        }
    }

    List<long> LastApplySkinEffectsUniqueKeys = new List<long>();

    public void ApplySkinEffectInfos(List<RsSkinEffectInfo> skinEffectInfos)
    {
        // 복장의 상점 이펙트 변경 및 해제 기능. 유니크 키로 검사.
        bool needApply = false;
        if (LastApplySkinEffectsUniqueKeys.Count != skinEffectInfos.Count)
        {
            needApply = true;
        }
        else
        {
            for (int i = 0; i < LastApplySkinEffectsUniqueKeys.Count; i++)
            {
                if (LastApplySkinEffectsUniqueKeys[i] != skinEffectInfos[i].UniqueKey)
                {
                    needApply = true;
                    break;
                }
            }
        }
        if (needApply == false)
        {
            return;
        }

        DespawnAllEffect(RsSkelEffectInfo.eKind.Skin);
        LastApplySkinEffectsUniqueKeys.Clear();
        for (int i = 0; i < skinEffectInfos.Count; i++)
        {
            RsSkinEffectInfo data = skinEffectInfos[i];
            if (data == null)
            {
                continue;
            }
            AddEffect(data.EffectPrefabName, data.UniqueKey.ToString(), "SkinEffectInfo", data.AttachType, data.AttachTargetName, RsSkelEffectInfo.eKind.Skin);
            LastApplySkinEffectsUniqueKeys.Add(data.UniqueKey);
        }
    }

    static StringBuilder builder = new StringBuilder();

    static long BuffTypeUniqueKey = 17000;
    public void AddBuffEffectInfo(string prefabName, string attachTargetName, bool useFollow, bool useRot)
    {
        if (string.IsNullOrEmpty(prefabName) == false)
        {
            BuffTypeUniqueKey++;
            string uniqueKey = BuffTypeUniqueKey.ToString();
            LansaNex.Event.eAttachType attachType = LansaNex.Event.eAttachType.Bone;
            if (useFollow)
            {
                attachType = attachType | LansaNex.Event.eAttachType.FollowPos;
            }
            if (useRot)
            {
                attachType = attachType | LansaNex.Event.eAttachType.FollowRot;
            }
            if (string.IsNullOrEmpty(attachTargetName))
            {
                attachTargetName = "root";
            }
            AddEffect(prefabName, uniqueKey, "BuffEffectInfo", attachType, attachTargetName, RsSkelEffectInfo.eKind.Buff);
        }
    }

    void StopSoundSource(string prefabName)
    {
        WeakReference wrSoundSource = null;
        if (SoundDic.TryGetValue(prefabName, out wrSoundSource) == true)
        {
            if (wrSoundSource != null && wrSoundSource.Target != null)
            {
                AudioSource audioSource = wrSoundSource.Target as AudioSource;
                if (audioSource != null)
                {
                    if (audioSource.isPlaying)
                        audioSource.Stop();

                    SoundDic.Remove(prefabName);
                }
            }
            else
            {
                SoundDic.Remove(prefabName);
            }
        }
    }

    public bool GetEffectTransform(string attachTargetName, LansaNex.Event.eAttachType attachType, ref Vector3 pos, ref Quaternion rot, string aniName)
    {
        pos = SkelAnimOwner.MyObject().transform.position;
        rot = SkelAnimOwner.MyObject().transform.rotation;

        // 둘다 not 연산자를 써서 비트연산자 &되어있지만 이해하기 편한 if문
        bool isUsePos = !((attachType & (LansaNex.Event.eAttachType.UsePos | LansaNex.Event.eAttachType.FollowPos)) == 0);
        bool isUseRot = !((attachType & (LansaNex.Event.eAttachType.UseRot | LansaNex.Event.eAttachType.FollowRot)) == 0);

        if ((attachType & LansaNex.Event.eAttachType.Bone) == LansaNex.Event.eAttachType.Bone)
        {
            Vector3 checkPos = new Vector3();
            Quaternion checkRot = new Quaternion();

            if (GetBoneTransform(attachTargetName, ref checkPos, ref checkRot))
            {
                if (isUsePos)
                {
                    pos = checkPos;
                }

                if (isUseRot)
                {
                    rot = checkRot;
                }
            }
            else
            {
                return false;
            }
        }
        else if ((attachType & LansaNex.Event.eAttachType.Slot) == LansaNex.Event.eAttachType.Slot)
        {
            Vector3 checkPos = new Vector3();
            Quaternion checkRot = new Quaternion();

            if (GetSlotTransform(attachTargetName, ref checkPos, ref checkRot))
            {
                if (isUsePos)
                {
                    pos = checkPos;
                }

                if (isUseRot)
                {
                    rot = checkRot;
                }
            }
            else
            {
                return false;
            }
        }
        return true;
    }

    public void DespawnAllEffect(RsSkelEffectInfo.eKind kind)
    {
        if (EffectDatas != null)
        {
            for (int i = 0; i < EffectDatas.Length; i++)
            {
                RsSkelEffectData data = EffectDatas[i];
                if (data != null && data.UniqueInfos != null)
                {
                    for (int j = 0; j < data.UniqueInfos.Length; j++)
                    {
                        RsSkelEffectInfo info = data.UniqueInfos[j];
                        if (info != null && info.effectControl != null && (info.effectKind & kind) != 0)
                        {
                            info.Despawn();
                        }
                    }
                }
            }
        }
    }

    public void ShowAllEffect(bool isShow)
    {
        if (EffectDatas != null)
        {
            for (int i = 0; i < EffectDatas.Length; i++)
            {
                RsSkelEffectData data = EffectDatas[i];
                if (data != null && data.UniqueInfos != null)
                {
                    for (int j = 0; j < data.UniqueInfos.Length; j++)
                    {
                        RsSkelEffectInfo info = data.UniqueInfos[j];
                        if (info != null)
                        {
                            if (isShow)
                                info.OnEnable();
                            else
                                info.OnDisable();
                        }
                    }
                }
            }
        }
    }

    public void DespawnAllSound()
    {
        if (SoundDic.Count > 0)
        {
            IDictionaryEnumerator ite = SoundDic.GetEnumerator();
            while (ite.MoveNext())
            {
                WeakReference wrSoundSource = ite.Value as WeakReference;
                if (wrSoundSource != null && wrSoundSource.Target != null)
                {
                    AudioSource audioSource = wrSoundSource.Target as AudioSource;
                    if (audioSource != null && audioSource.isPlaying)
                        audioSource.Stop();
                }
            }
            SoundDic.Clear();
        }
    }

    #region RsSkelEffectData

    RsSkelEffectData GetEffectData(string prefabName)
    {
        if (EffectDatas != null)
        {
            for (int i = 0; i < EffectDatas.Length; i++)
            {
                if (EffectDatas[i] != null && EffectDatas[i].PrefabName == prefabName)
                    return EffectDatas[i];
            }
        }
        return null;
    }

    RsSkelEffectInfo GetEffectInfo(string prefabName, string uniqueKey)
    {
        RsSkelEffectData data = GetEffectData(prefabName);
        if (data != null)
        {
            RsSkelEffectInfo info = data.GetEffectInfo(uniqueKey);
            if (info != null && info.effectControl != null)
                return info;
        }

        return null;
    }

    void AddEffectInfo(string prefabName, string uniqueKey, RsEffectControl effectCtrl, LansaNex.Event.eAttachType attachType, string attachTargetName, RsSkelEffectInfo.eKind kind, bool isRealMirror)
    {
        RsSkelEffectData data = GetEffectData(prefabName);
        if (data == null)
        {
            int resize = EffectDatas != null ? EffectDatas.Length : 0;
            RsSkelEffectData[] newEffectDatas = new RsSkelEffectData[resize + 1];
            if (EffectDatas != null)
            {
                for (int i = 0; i < EffectDatas.Length; i++)
                    newEffectDatas[i] = EffectDatas[i];
            }

            data = new RsSkelEffectData();
            data.PrefabName = prefabName;
            newEffectDatas[resize] = data;

            EffectDatas = newEffectDatas; // new DataInfo가 아니라 참조만 넘겨줌
        }

        var info = data.GetEffectInfo(uniqueKey);
        if (info == null)
        {
            // new info
            info = data.AddEffectInfo(uniqueKey, effectCtrl, attachType, attachTargetName, kind, isRealMirror);
        }
        else
        {
            // dirty info
            info.Despawn();

            info.effectControl = effectCtrl;
            effectCtrl.MyOwner = info;
            info.attachType = attachType;
            info.attachTargetName = attachTargetName;
            info.isRealMirror = isRealMirror;
        }

        IsDirtyEffectDatas = true;
    }

    void RemoveEffectInfo(string prefabName, string uniqueKey)
    {
        RsSkelEffectData data = GetEffectData(prefabName);
        if (data != null)
        {
            RsSkelEffectInfo info = GetEffectInfo(prefabName, uniqueKey);
            if(info != null)
            {
                info.Despawn();
            }
        }
    }

    void DestroyEffectDatas()
    {
        if (EffectDatas == null)
            return;

        for (int i = 0; i < EffectDatas.Length; i++)
        {
            EffectDatas[i].UniqueInfos = null;
        }
        EffectDatas = null;
    }
    #endregion

    bool GetBoneTransform(string boneName, ref Vector3 pos, ref Quaternion rot)
    {
        SkeletonAnimation currSkel = CurrentSkeleton;

        if (currSkel != null && currSkel.skeleton != null)
        {
            Transform trSkel = currSkel.transform;

            LansaNex.Bone bone = currSkel.skeleton.FindBone(boneName);
            if (bone == null && SkelFront != null && SkelFront.skeleton != null)
            {
                bone = SkelFront.skeleton.FindBone(boneName);
            }
            if (bone == null && SkelBack != null && SkelBack.skeleton != null)
            {
                bone = SkelBack.skeleton.FindBone(boneName);
            }

            if (bone != null)
            {
                pos = trSkel.TransformPoint(new Vector3(bone.WorldX, bone.WorldY, 0));
                float flipBonesCompensatingScaleX = currSkel.skeleton.FlipX ? -1 : 1;
                Vector3 flipOrientedRot = trSkel.TransformDirection(rot * Vector3.right);
                flipOrientedRot *= flipBonesCompensatingScaleX;
                rot = Quaternion.LookRotation(trSkel.forward, flipOrientedRot);
                return true;
            }
        }
        return false;
    }

    bool GetSlotTransform(string slotName, ref Vector3 pos, ref Quaternion rot)
    {
        SkeletonAnimation currSkel = CurrentSkeleton;

        if (currSkel != null && currSkel.skeleton != null)
        {
            Transform trSkel = currSkel.transform;

            LansaNex.Slot slot = currSkel.skeleton.FindSlot(slotName);
            if (slot == null && SkelFront != null && SkelFront.skeleton != null)
            {
                slot = SkelFront.skeleton.FindSlot(slotName);
            }
            if (slot == null && SkelBack != null && SkelBack.skeleton != null)
            {
                slot = SkelBack.skeleton.FindSlot(slotName);
            }

            if (slot != null)
            {
                pos = trSkel.TransformPoint(currSkel.GetSlotCenter(slot));
                float flipBonesCompensatingScaleX = currSkel.skeleton.FlipX ? -1 : 1;
                Vector3 flipOrientedRot = trSkel.TransformDirection(rot * Vector3.right);
                flipOrientedRot *= flipBonesCompensatingScaleX;
                rot = Quaternion.LookRotation(trSkel.forward, flipOrientedRot);
                return true;
            }
        }
        return false;
    }

    Vector3 lastOwnerPosition = new Vector3();
    public void UpdateEffectTransform()
    {
        if (EffectDatas != null)
        {
            bool isOwnerPosDirty = false;
            if (IsDirtyEffectDatas)
            {
                isOwnerPosDirty = true;
                IsDirtyEffectDatas = false;
            }
            else
            {
                bool existFollowEffect = false;
                for (int i = 0; i < EffectDatas.Length; i++)
                {
                    RsSkelEffectData data = EffectDatas[i];
                    if (data != null && data.UniqueInfos != null)
                    {
                        for (int j = 0; j < data.UniqueInfos.Length; j++)
                        {
                            RsSkelEffectInfo info = data.UniqueInfos[j];
                            if (info != null && info.effectControl != null)
                            {
                                if (LansaNex.Event.IsFollow(info.attachType))
                                {
                                    existFollowEffect = true;
                                }
                            }
                        }
                    }
                }

                if (existFollowEffect == true)
                {
                    Vector3 currentOwnerPosition = SkelAnimOwner.MyObject().transform.position;
                    if (Mathf.Abs(lastOwnerPosition.x - currentOwnerPosition.x) > float.Epsilon
                            || Mathf.Abs(lastOwnerPosition.y - currentOwnerPosition.y) > float.Epsilon
                            || Mathf.Abs(lastOwnerPosition.z - currentOwnerPosition.z) > float.Epsilon)
                    {
                        lastOwnerPosition = currentOwnerPosition;
                        isOwnerPosDirty = true;
                    }
                }
            }

            if (isOwnerPosDirty == false)
                return;

            for (int i = 0; i < EffectDatas.Length; i++)
            {
                RsSkelEffectData data = EffectDatas[i];
                if (data != null && data.UniqueInfos != null)
                {
                    for (int j = 0; j < data.UniqueInfos.Length; j++)
                    {
                        RsSkelEffectInfo info = data.UniqueInfos[j];
                        if (info != null)
                        {
                            info.UpdateTransform(this);
                        }
                    }
                }
            }
        }
        IsDirtyEffectDatas = false;
    }

    public void UpdateEffectMirror()
    {
        if (EffectDatas == null)
        {
            return;
        }
        IsDirtyEffectDatas = true;

        Vector3 lossyScale = SkelAnimOwner.MyObject().transform.lossyScale;
        bool isMirror = lossyScale.x < 0;
        bool isRealMirror = false;

        for (int i = 0; i < EffectDatas.Length; i++)
        {
            RsSkelEffectData EffectData = EffectDatas[i];
            if (EffectData != null && EffectData.UniqueInfos != null)
            {
                string effectName = null;

                if (isMirror)
                {
                    builder.Remove(0, builder.Length);
                    builder.Append(EffectData.PrefabName);
                    builder.Append("_r");
                    effectName = builder.ToString();

                    if (RsEffect.IsHaveEffect(effectName))
                    {
                        isRealMirror = true;
                    }
                    else
                    {
                        effectName = EffectData.PrefabName;
                        isRealMirror = false;
                    }
                }
                else
                {
                    effectName = EffectData.PrefabName;
                    isRealMirror = false;
                }

                //포지션과 회전값만 따라가는 이펙트들만 대상으로
                for (int j = 0; j < EffectData.UniqueInfos.Length; j++)
                {
                    RsSkelEffectInfo info = EffectData.UniqueInfos[j];
                    if (info != null && info.effectControl != null)
                    {
                        if (LansaNex.Event.IsFollow(info.attachType))
                        {
                            if (isRealMirror != info.isRealMirror)
                            {
                                info.Despawn();
                                AddEffect(EffectData.PrefabName, info.UniqueKey, strUpdateMirror, info.attachType, info.attachTargetName, info.effectKind);
                            }
                        }
                    }
                }
            }
        }
    }

    const string strUpdateMirror = "UpdateMirror";

    public void SetLook(ICharLook look)
    {
        IsResetAtFrontDir = true;
        IsResetAtBackDir = true;

        //펫의 에볼루션 스킨 처리
        if (look.GetCharKind() == eRsCharKind.Pet)
        {
            DBC_PetData data = DBC_PetData.GetData(look.GetCharID());
            int petSkinID = 0;
            if (data != null)
            {
                switch (look.GetCharEolutionLv())
                {
                    case 2:
                        petSkinID = data.PetE2SkinId;
                        break;
                    case 3:
                        petSkinID = data.PetE3SkinId;
                        break;
                    case 4:
                        petSkinID = data.PetE4SkinId;
                        break;
                    case 5:
                        petSkinID = data.PetE5SkinId;
                        break;
                    default:
                        petSkinID = data.PetE1SkinId;
                        break;
                }
            }

            DBC_PetSkinInfo skinData = DBC_PetSkinInfo.GetData(petSkinID);
            if (skinData != null)
            {
                for (int i = 0; i < Skeletons.Length; i++)
                {
                    if (Skeletons[i] != null)
                    {
                        Skeletons[i].SetPartsSkin(SkeletonRenderer.eParts.PETSKINHEAD, skinData.PetSkinHeadSkinName, true);
                        Skeletons[i].SetPartsSkin(SkeletonRenderer.eParts.PETSKINHEADACC01, skinData.PetSkinHeadAcc01, true);
                        Skeletons[i].SetPartsSkin(SkeletonRenderer.eParts.PETSKINHEADADD01, skinData.PetSkinHeadAdd01, true);
                        Skeletons[i].SetPartsSkin(SkeletonRenderer.eParts.PETSKINHEADADD01ACC01, skinData.PetSkinHeadAdd01Acc01, true);
                        Skeletons[i].SetPartsSkin(SkeletonRenderer.eParts.PETSKINHEADADD02, skinData.PetSkinHeadAdd02, true);
                        Skeletons[i].SetPartsSkin(SkeletonRenderer.eParts.PETSKINHEADADD02ACC01, skinData.PetSkinHeadAdd02Acc01, true);

                        Skeletons[i].SetPartsSkin(SkeletonRenderer.eParts.PETSKINBODY, skinData.PetSkinBody, true);
                        Skeletons[i].SetPartsSkin(SkeletonRenderer.eParts.PETSKINBODYACC01, skinData.PetSkinBodyAcc01, true);
                        Skeletons[i].SetPartsSkin(SkeletonRenderer.eParts.PETSKINBODYADD01, skinData.PetSkinBodyAdd01, true);
                        Skeletons[i].SetPartsSkin(SkeletonRenderer.eParts.PETSKINBODYADD01ACC01, skinData.PetSkinBodyAdd01Acc01, true);
                        Skeletons[i].SetPartsSkin(SkeletonRenderer.eParts.PETSKINBODYADD02, skinData.PetSkinBodyAdd02, true);
                        Skeletons[i].SetPartsSkin(SkeletonRenderer.eParts.PETSKINBODYADD02ACC01, skinData.PetSkinBodyAdd02Acc01, true);
                    }
                }
            }
        }
        else
        {
            SetLookColor(look);

            if (look.UsePartsSkin())
            {
                for (int i = 0; i < Skeletons.Length; i++)
                {
                    if (Skeletons[i] != null)
                    {
                        Skeletons[i].SetPartsSkin(SkeletonRenderer.eParts.hair, look.GetSkinName(SkeletonRenderer.eParts.hair), false);
                        Skeletons[i].SetPartsSkin(SkeletonRenderer.eParts.face, look.GetSkinName(SkeletonRenderer.eParts.face), false);
                        Skeletons[i].SetPartsSkin(SkeletonRenderer.eParts.clothes, look.GetSkinName(SkeletonRenderer.eParts.clothes), true);
                        Skeletons[i].SetPartsSkin(SkeletonRenderer.eParts.accessory1, look.GetSkinName(SkeletonRenderer.eParts.accessory1), true, look.GetSkinItemID(SkeletonRenderer.eParts.accessory1));
                        Skeletons[i].SetPartsSkin(SkeletonRenderer.eParts.accessory2, look.GetSkinName(SkeletonRenderer.eParts.accessory2), true, look.GetSkinItemID(SkeletonRenderer.eParts.accessory2));
                        Skeletons[i].SetPartsSkin(SkeletonRenderer.eParts.accessory3, look.GetSkinName(SkeletonRenderer.eParts.accessory3), true, look.GetSkinItemID(SkeletonRenderer.eParts.accessory3));
                        Skeletons[i].SetPartsSkin(SkeletonRenderer.eParts.accessory4, look.GetSkinName(SkeletonRenderer.eParts.accessory4), true, look.GetSkinItemID(SkeletonRenderer.eParts.accessory4));
                    }
                }
            }
        }
    }

    public void SetLookColor(ICharLook look)
    {
        if (look.UseDyeingColor())
        {
            //염색 정보를 뷰로 넘김
            RsDyeingPartsInfo[] infos = look.GetDyeingPartsInfos();
            for (int i = 0; i < Skeletons.Length; i++)
            {
                if (Skeletons[i] != null)
                {
                    //파츠별 염색 정보를 넘김
                    for (int j = 0; j < infos.Length; j++)
                    {
                        Skeletons[i].SettingDyeingPartsInfo((SkeletonRenderer.eDyeingPartKind)j, infos[j].colorKind, infos[j].compareColor, infos[j].applyKind, infos[j].customIndex);
                    }

                    //염색 정보세팅 후 색상등급처리
                    Skeletons[i].SettingLayerColor();
                }
            }
        }
    }

    public void SetPartsSkin(SkeletonRenderer.eParts partsEnum, string skinName, bool reset, bool logError)
    {
        for (int i = 0; i < Skeletons.Length; i++)
        {
            if (Skeletons[i] != null)
            {
                Skeletons[i].SetPartsSkin(partsEnum, skinName, reset, 0, logError);
            }
        }
    }

    string CurrentAttachedSkin = string.Empty;
    Dictionary<string, string> AniStateToAttachedSkin = new Dictionary<string, string>();

    public void ClearAttachedSkinAtAniState()
    {
        AniStateToAttachedSkin.Clear();
    }

    public void SetAttachedSkinAtAniState(Ref_AnimationLists aniState, string attachedSkinName)
    {
        SetAttachedSkinAtAniState(RsEnum.Ref_AnimationLists_GetName(aniState), attachedSkinName);
    }

    public void SetAttachedSkinAtAniState(string aniStateName, string attachedSkinName)
    {
        if (string.IsNullOrEmpty(aniStateName))
            return;

        if (string.IsNullOrEmpty(attachedSkinName))
        {
            if (AniStateToAttachedSkin.ContainsKey(aniStateName))
                AniStateToAttachedSkin.Remove(aniStateName);
        }
        else
        {
            AniStateToAttachedSkin[aniStateName] = attachedSkinName;
        }
    }

    string EffectSortingLayerName = "Field";
    int EffectSortingOrderFront = 5;
    int EffectSortingOrderBack = 5;

    public void SetSpriteDepth(string sortinglayerName, int backDepth, int frontDepth)
    {
        EffectSortingLayerName = sortinglayerName;
        if (this.EffectDatas != null)
        {
            for (int i = 0; i < this.EffectDatas.Length; i++)
            {
                RsSkelEffectData data = this.EffectDatas[i];
                if (data != null && data.UniqueInfos != null)
                {
                    for (int j = 0; j < data.UniqueInfos.Length; j++)
                    {
                        RsSkelEffectInfo info = data.UniqueInfos[j];
                        if (info != null && info.effectControl != null)
                        {
                            if ((info.attachType & LansaNex.Event.eAttachType.DrawBack) == LansaNex.Event.eAttachType.DrawBack)
                            {
                                info.effectControl.SettingSortingOrder(sortinglayerName, backDepth);
                            }
                            else
                            {
                                info.effectControl.SettingSortingOrder(sortinglayerName, frontDepth);
                            }
                        }
                    }
                }
            }
        }

        EffectSortingOrderBack = backDepth;
        EffectSortingOrderFront = frontDepth;
    }

    public void SetSpriteZPos(string sortinglayerName, int sortingOrder, ref Vector3 zPos)
    {
        EffectSortingLayerName = sortinglayerName;
        if (this.EffectDatas != null)
        {
            for (int i = 0; i < this.EffectDatas.Length; i++)
            {
                RsSkelEffectData data = this.EffectDatas[i];
                if (data != null && data.UniqueInfos != null)
                {
                    for (int j = 0; j < data.UniqueInfos.Length; j++)
                    {
                        RsSkelEffectInfo info = data.UniqueInfos[j];
                        if (info != null && info.effectControl != null)
                        {
                            info.effectControl.SettingSpriteZPos(sortinglayerName, sortingOrder, ref zPos);
                        }
                    }
                }
            }
        }

        EffectSortingOrderBack = sortingOrder;
        EffectSortingOrderFront = sortingOrder;
    }

    public void SetTintColor(Color tintColor)
    {
        for (int i = 0; i < Skeletons.Length; i++)
        {
            if (Skeletons[i] != null)
            {
                Skeletons[i].TintColor = tintColor;
            }
        }
    }

    public void SetLayerRecursively(int layer)
    {
        if (EffectDatas != null)
        {
            for (int i = 0; i < EffectDatas.Length; i++)
            {
                RsSkelEffectData data = EffectDatas[i];
                if (data != null && data.UniqueInfos != null)
                {
                    for (int j = 0; j < data.UniqueInfos.Length; j++)
                    {
                        RsSkelEffectInfo info = data.UniqueInfos[j];
                        if (info != null)
                        {
                            info.SetLayerRecursively(layer);
                        }
                    }
                }
            }
        }
    }
}
