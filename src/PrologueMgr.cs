using UnityEngine;
using System;
using System.Collections.Generic;
using ZenteDex.GameData;

//.................................................................
/**
@brief		프롤로그에 관여하는 RsSkelAnimControl과 연동시켜주기 위한 컴포넌트
*/
public class RsPrologueAnim : MonoBehaviour, ISkelAnimOwner
{
	/// <summary>
	/// Each renderer here gets its own RsSkelAnimControl, in array order; element 0 is the one that
	/// receives completion callbacks and slot lookups.
	/// </summary>
	public SkeletonAnimation[]		SkelAnimList;

	bool							m_isInit = false;
	List<RsSkelAnimControl>			m_SkelAnimControlList = new List<RsSkelAnimControl>();



	//----------------------------------------------------------------------------
	/**
	@brief		프로퍼티
	*/
	public bool		IsAllowWaitState							{ get { return true; } }



	//----------------------------------------------------------------------------
	/**
	@name		ISkelAnimOwner Interface
	@brief		스켈레톤 애니메이션 제어를 위한 인터페이스
	*/
	public RsSkelAnimControl		GetSkelAnimControl()			{ return (0 < m_SkelAnimControlList.Count) ? m_SkelAnimControlList[0] : null; }
	public GameObject				MyObject()						{ return this.gameObject; }
	public MonoBehaviour			MyMonoBehaviour()				{ return this; }
	public Vector3					GetLossyScale()					{ return this.gameObject.transform.lossyScale; }
	public Vector3					GetLocalScale()					{ return this.gameObject.transform.localScale; }
	public void						SetLocalScale(Vector3 scale, bool isDirLeft) { this.gameObject.transform.localScale = scale; }
	public bool						IsCashingMode					{ get{ return false; } } // 캐싱 사용 여부
	public bool						IsCashingClearAtReset			{ get{ return false; } } // 캐싱모드일때 리셋시마다 캐싱들 초기화할 것인지 여부 옵션
	public int						CashingKind						{ get{ return 0; } } 	 // 캐싱의 Kind.
	public int						CashingInstID					{ get{ return 0; } }	 // 데코 ID or 서번트 ID
	public void						OnSkelAnimEvent(eSkelAnimEvent animEvent, string prevStateName, string nextStateName) {}// 각 상태에서의 이벤트 처리


	//----------------------------------------------------------------------------
	/**
	@brief
	*/
	public void					InitAnimControl()
	{
		// Guarded so repeated calls from Awake and PlayPrologueStep do not stack up duplicate
		// controls.
		if(true == m_isInit)
			return;

		m_SkelAnimControlList.Clear();
		if (SkelAnimList != null)
		{
			for (int i = 0; i < SkelAnimList.Length; ++i)
			{
				RsSkelAnimControl pSkelAnimControl = new RsSkelAnimControl();
				pSkelAnimControl.InitAnimControl(this, SkelAnimList[i], null);
				m_SkelAnimControlList.Add(pSkelAnimControl);
			}
		}

		m_isInit = true;
	}
	
	//----------------------------------------------------------------------------
	void		Awake()
	{
		InitAnimControl();

		for (int i= 0; i < m_SkelAnimControlList.Count; ++i)
			m_SkelAnimControlList[i].OnAwake();

		// Skeleton depths start at 1000 so that renderer orders and skeleton orders added on top
		// stay above other field renderers.
		int depth = 1000;
		SetSpriteDepth(RsSortingLayer.Field, ref depth);
	}


	//----------------------------------------------------------------------------
	void OnEnable()
	{
		for (int i = 0; i < m_SkelAnimControlList.Count; ++i)
			m_SkelAnimControlList[i].OnEnable();
	}


	//----------------------------------------------------------------------------
	void OnDestroy()
	{
		for (int i = 0; i < m_SkelAnimControlList.Count; ++i)
			m_SkelAnimControlList[i].OnDestroy();
	}


	//----------------------------------------------------------------------------
	void OnDisable()
	{
		for (int i = 0; i < m_SkelAnimControlList.Count; ++i)
			m_SkelAnimControlList[i].OnDisable();
	}


	//----------------------------------------------------------------------------
	void Start()
	{
	}


	//----------------------------------------------------------------------------
	void Update()
	{
		for (int i = 0; i < m_SkelAnimControlList.Count; ++i)
			m_SkelAnimControlList[i].UpdateEffectTransform();
	}


	//----------------------------------------------------------------------------
	/**
	@brief		스켈레톤 애니메이션 상태를 설정한다.
	@param		aniStateName	애니메이션 상태값
	*/
	public void					SetAniState(string aniStateName)
	{
		for(int i = 0; i < m_SkelAnimControlList.Count; ++i)
			m_SkelAnimControlList[i].SetAniState(aniStateName, RsSkelAnimControl.ePlayType.AutoSetting, true, true, string.Empty, true);
	}


	//----------------------------------------------------------------------------
	/**
	@brief		스켈레톤 애니메이션 종료 이벤트 등록
	@param		fn		종료시 호출할 함수
	*/
	public void					SetEventAniComplete(RsSkelAnimControl._OnAniComplete fn)
	{
		// Only the first control is hooked, so a step advances on the first skeleton's completion,
		// not on the longest one.
		RsSkelAnimControl sac = GetSkelAnimControl();
		if(null != sac)
			sac.OnAniComplete += fn;
	}

	//----------------------------------------------------------------------------
	public void				RemoveEventAniComplete(RsSkelAnimControl._OnAniComplete fn)
	{
		RsSkelAnimControl sac = GetSkelAnimControl();
		if (null != sac)
			sac.OnAniComplete -= fn;
	}


	//----------------------------------------------------------------------------
	/**
	@brief		사용하는 스프라이트들의 정렬순서값을 처리한다.
	@param		sortinglayerName	정렬 Layer명
	@param		depth				기본 정렬순서값
	@remark		Skel의 경우 depth 값은 Sorting Order에만 적용이 되며 Prefab내 Renderer + Skel Value 조합으로 넘 커진 depth Skel이
				넘 낮아진 다른 Renderer 아래로 들어가는 문제가 발생할 수 있으니 유의해야 한다.
				Skel depth의 경우 1000단위로 설정하는 것을 권장한다.
	*/
	public void					SetSpriteDepth(string sortinglayerName, ref int depth)
	{
		// Example with depth 1000 and two renderers: they get orders 1001 and 1002, StartSkelDepth
		// becomes 1003, and the caller's depth returns as 1004.
		SkeletonRenderer[]		trs = GetComponentsInChildren<SkeletonRenderer>(true);
		int						StartIndex = depth;

		depth++;

		for (int i = 0; i < trs.Length; ++i)
		{
			foreach (Renderer r in trs[i].GetComponents<Renderer>())
			{
				r.sortingLayerName = sortinglayerName;
				r.sortingOrder = depth++;
			}
		}

		// The skeleton controls are given the base index and the first order after the plain
		// renderers, so their slots sort above them.
		int StartSkelDepth = depth;
		depth++;

		for (int i = 0; i < m_SkelAnimControlList.Count; ++i)
			m_SkelAnimControlList[i].SetSpriteDepth(sortinglayerName, StartIndex, StartSkelDepth);
	}

	//----------------------------------------------------------------------------
	public void					SetSpriteZPos(string sortinglayerName, int depth, ref Vector3 zPos)
	{
		// Unlike SetSpriteDepth, every renderer shares one order and depth is not advanced;
		// separation is left to zPos.
		SkeletonRenderer[]		trs = GetComponentsInChildren<SkeletonRenderer>(true);

		for (int i = 0; i < trs.Length; ++i)
		{
			foreach (Renderer r in trs[i].GetComponents<Renderer>())
			{
				r.sortingLayerName = sortinglayerName;
				r.sortingOrder = depth;
			}
		}

		for (int i = 0; i < m_SkelAnimControlList.Count; ++i)
			m_SkelAnimControlList[i].SetSpriteZPos(sortinglayerName, depth, ref zPos);
	}
        
	//----------------------------------------------------------------------------
	/**
	@brief		Tinting 색상을 설정한다.
	@param		색상값
	*/
	public void					SetSpriteVisibleColor(Color newVisibleColor)
	{
		for (int i = 0; i < m_SkelAnimControlList.Count; ++i)
			m_SkelAnimControlList[i].SetTintColor(newVisibleColor);
	}


	//----------------------------------------------------------------------------
	/**
	@brief		Animation Slot으로 사용된 값으로 위치값을 반환한다.
	@param		slotName	이벤트 명
	@param		aniName		애니메이션 명
	*/
	public Vector3				GetSlotPosition(string slotName, string aniName)
	{
		RsSkelAnimControl	skelAnimControl = GetSkelAnimControl();
		
		if(null != skelAnimControl)
		{
			Vector3		posValue = Vector3.zero;
			Quaternion	posRot = Quaternion.identity;

			// Returns Vector3.zero both when there is no control and when the slot is not found,
			// so callers cannot tell those apart from a real origin.
			if(true == skelAnimControl.GetEffectTransform(slotName, LansaNex.Event.eAttachType.Slot, ref posValue, ref posRot, aniName))
				return posValue;
		}

		return Vector3.zero;
	}


}//end of RsPrologueAnim




//.................................................................
/**
@brief	프롤로그 등등 정착장에서 제어를 하는가?
*/
public class RsPrologueMgr : MonoBehaviour
{
	static RsPrologueMgr            m_instance = null;
    /// <summary>
    /// Cleared on quit so that a late access to Get during shutdown does not instantiate a new
    /// manager.
    /// </summary>
    static bool					    m_IsAllowMake = true;
	public static bool				isPrologueLoadingWaiting = false;

    public Camera					m_tk2dCamera;						/// 동적 Layer 깊이를 위한 tk2dCamera
    public Camera					m_uiCamera;							/// Prologue UI 표시를 위한 UICamera
    public RsUIWindowPrefab			m_PrologueWindowPrefab;				/// Prologue UI 표시용 윈도우 프리팹

    public int						m_CreateAccountStepNumber;			/// 계정생성으로 넘어가는 스탭넘버, m_StepList 배열의 인덱스
    public RsPrologueStep[]			m_StepList;							/// 프롤로그의 제어내용이 모여있는 배열

    public string					m_CharPosSlotName = string.Empty;	/// 현재 프롤로그의 가장 메인되는 케릭터가 출력될 슬롯명 (CharcaterANI 의 Attach 노드에 들어가 있는 Slot 이름임)
    public string					m_NpcPosSlotName = string.Empty;	/// 현재 프롤로그의 가장 메인되는 NPC가 출력될 슬롯명

    
    [NonSerialized]
    public bool                     IsSkipAll = false;  // 오프닝 넘어가기 눌러 버린 후에, 그다음에 나오는 튜토리얼 FadeBlack 에서 오프닝넘어가기 버튼 보이지 않게 하기 위한 flag.

    public bool						m_UseSkip = true;	/// 터치 인식 두번째 실행시 실행되는 스킵 코드 처리 여부 적용
    public float					m_SkipTimeScale = 2.0f;

    public string					m_FadeSUIEventHandler = "sui_Sprite_Fade";  //로딩씬으로 넘어가기 위해서 꺼야 하는 UISpriteAnimation 처리되는 Fade

	bool							m_pause = false;

    //	Prologue Step 제어에 필요한 기본적인 정보를 저장하는 부분
    int								m_nStep = 0;						/// 현재 스탭 번호
    RsPrologueStep					m_curStep = null;					/// 현재 Prologue 스탭의 정보
    RsPrologueAnim					m_curAnim = null;					/// 현재 Prologue 스탭에서 출력되는 에니메이션 정보
    bool							m_isAnimPlaying;					/// 현재 Prologue 스탭에서 출력되는 에니메이션 재생 여부
    float							m_fPlayTime = 0f;					/// 현재 Prologue 스탭까지 재생된 시간
    bool							m_isLoaded = false;					/// 프롤로그 아이템 로드 여부
    List<RsPrologueAnim>			m_PrologueAnimList = new List<RsPrologueAnim>();

    bool							m_isTouchBlocked = false;			/// 터치 영역을 못누르게 한다.
    bool							m_isSkip = false;					/// 가속 처리 여부

    Dictionary<string, RsPrologueAnim> m_pool = new Dictionary<string, RsPrologueAnim>();

    Vector3							m_posChar = Vector3.zero;			/// 로딩 UI에 출력될 케릭터 위치
    Vector3							m_posNpc = Vector3.zero;			/// 로딩 UI에 출력될 NPC 위치


    /// Prologue UI 표시용 윈도우 인스턴스 (Prefab가 프롤로그와 별도라서 수동 로딩)
    RsUIWindowPrologue				m_PrologueWindow = null;

	void OnApplicationQuit()
	{
		m_IsAllowMake = false;
		// Resets Time.timeScale, because a held speed-up would otherwise outlive this object.
		SetSkip(false);

		if(m_instance == this)
			m_instance = null;
	}

	void OnDestroy()
	{
		SetSkip(false);

		if(m_instance == this)
			m_instance = null;
	}

    public static bool                  IsInstancing                               { get { return m_instance != null ? true : false; } }
    /// <summary>
    /// Lazily instantiates the prefab and keeps it across scene loads; returns null after
    /// OnApplicationQuit.
    /// </summary>
    public static RsPrologueMgr			Get														
	{
		get
		{
			if(null == m_instance && m_IsAllowMake)
			{
				GameObject prefab = (GameObject)RsUtil.ResourcesLoad("Singleton/PrologueManager", eBundleNameType.Singleton_Prologue);
				GameObject objdata = GameObject.Instantiate(prefab);
				DontDestroyOnLoad(objdata);
				m_instance = objdata.GetComponent<RsPrologueMgr>();
			}

			return m_instance;
		}
	}
	

    /// <summary>
    /// True only while a manager exists and the global status is one of the two prologue states.
    /// </summary>
    public static bool isPrologue
    { get {
        if (!RsPrologueMgr.IsInstancing)
            return false;

        if (RsGlobalGameStatusMgr.IsInstancing)
        {
            eRsGameStatus cStatus = RsGlobalGameStatusMgr.Get.CurrentStatus;
            return cStatus == eRsGameStatus.Prologue || cStatus == eRsGameStatus.Prologue_AfterCreateAccount;
        }

        return false;
    } }


    public string NickName { get; set; }

    public static RsUIWindowPrologue	WindowPrologue											{ get { if (RsPrologueMgr.IsInstancing) return Get.m_PrologueWindow; else return null; } }

    //----------------------------------------------------------------------------
    /**
	@brief		프롤로그 탐색하면서 메모리 로드하기
    */
    public void LoadPrologue()
	{
		// Loading runs once; later calls reuse the instances built here.
		if(m_isLoaded == true)
			return;

		m_PrologueAnimList.Clear();

		if (m_StepList != null)
		{
			for (int i = 0; i < m_StepList.Length; ++i)
			{
				// A null step adds no anim, which shifts m_PrologueAnimList out of line with
				// m_StepList, since PlayPrologueStep indexes both by the same step number.
				if (m_StepList[i] != null)
				{
					GameObject objdata = GameObject.Instantiate(m_StepList[i].m_PrologueAnim.gameObject);
					Transform trans = objdata.transform;
					trans.parent = (null != m_tk2dCamera) ? m_tk2dCamera.transform : null;
					trans.localPosition = Vector3.zero;
					trans.localScale = Vector3.one;

					RsPrologueAnim anim = objdata.GetComponent<RsPrologueAnim>();
					m_PrologueAnimList.Add(anim);

					// Instances start hidden; PlayPrologueStep shows only the current one.
					RsUtil.SetActive(objdata, false);
				}
			}
		}

		if (null != m_uiCamera && null != m_PrologueWindowPrefab)
			m_PrologueWindow = m_PrologueWindowPrefab.GetWindow<RsUIWindowPrologue>(m_uiCamera);

		m_isLoaded = true;
	}

    //----------------------------------------------------------------------------
    private void Release()
    {
        m_curStep = null;
        m_curAnim = null;

        for (int i = 0; i < m_PrologueAnimList.Count; ++i)
        {
            RsPrologueAnim anim = m_PrologueAnimList[i];

            if (null != anim)
                GameObject.Destroy(anim.gameObject);
        }

        m_PrologueAnimList.Clear();
    }

    //----------------------------------------------------------------------------
    public static void SafeDestroy()
    {
        if( null != RsPrologueMgr.m_instance )
        {
            RsPrologueMgr.m_instance.Release();
            GameObject.Destroy(m_instance.gameObject);
        }
    }

    //----------------------------------------------------------------------------
    /**
	@brief		프롤로그 화면의 준비가 끝나면 LateUpdate에서 호출된다.
    */    
    void LateUpdate()
    {
        if(null == m_curStep)
            return;

        if(m_pause == true)
            return;

        UpdateSkip();
        
        // While blocked, play time accumulates only for the timing checks below; touch input is
        // ignored until the block lifts.
        if (m_isTouchBlocked)
        {
            m_fPlayTime += Time.deltaTime;

            if (m_curStep.HasNextEventFlag(RsPrologueStep.eNextEvent.Touch))
            {
                switch (m_curStep.m_TouchBlockType)
                {
                case RsPrologueStep.eTouchBlock.AnimationEnd:
                    if (!m_isAnimPlaying)
                    {
                        m_isTouchBlocked = false;
                        UpdateTouchBlockUI();
                    }
                    break;
                case RsPrologueStep.eTouchBlock.CustomTime:
                    if (m_curStep.m_CustomTouchBlockTime <= m_fPlayTime)
                    {
                        m_isTouchBlocked = false;
                        UpdateTouchBlockUI();
                    }
                    break;
                default:
                    m_isTouchBlocked = false;
                    UpdateTouchBlockUI();
                    break;
                }
            }
        }

        // The block can lift earlier in this same frame, so a press in that frame already
        // advances.
        if (m_isTouchBlocked == false && Input.GetMouseButtonDown(0) && m_curStep.HasNextEventFlag(RsPrologueStep.eNextEvent.Touch))
        {
            PlayNextPrologueStep();
        }
    }

    //----------------------------------------------------------------------------
    /**
	@brief		첫번째 스탭을 재생합니다.
    */    
    public void PlayPrologue()
    {
        LoadPrologue();
        PlayPrologueStep(0);

        // 오프닝 넘어가기로 넘어 왔는데 오프닝을 계속 보게 된다. 이건 튜토리얼이 끝났을 때 오프닝 넘어가기 끄기를 하기 위한 코드
        if (null != WindowPrologue)
        {
            WindowPrologue.ResetEventObject();
        }
    }

    //----------------------------------------------------------------------------
    public void PlayLoadingHome()
    {
        LoadPrologue();

        if (null == m_StepList)
                return;

        // Starts from the first step flagged as loading; if none is flagged, nothing plays.
        for (int i = 0; i < m_StepList.Length; ++i)             // loading 체크된 step 부터 실행한다.
        {
            if (null != m_StepList[i] && true == m_StepList[i].m_isLoading)
            {
                StartCoroutine(_PlayLoadingHomeProcess( i ));
                break;
            }
        }
    }

	private System.Collections.IEnumerator _PlayLoadingHomeProcess(int nstep)
	{
        // 튜토리얼 끝에서 인트로 로딩으로 넘어가려고 한다면
		RsUISpineEventHandler	handler = RsUISpineEventHandler.GetHandler(m_FadeSUIEventHandler);
		
		if(null != handler)
		{
			// 페이드아웃효과 바로 보이게 하자.
			yield return new WaitForSeconds(0.1f);
			// The fade is shown before the other handlers are hidden so the screen is covered
			// while they switch off.
			RsUtil.SetActiveWithTweenPlayerInChildren(handler.targetObject, true);
			yield return true;

			// 모든 UISpriteAnimation, UISpineEventHandler 의 targetObject를 inactive 하자. (튜토리얼에 의해서 이상하게 켜진것이 보이면 안됨)
			// .UISpriteAnimation 은 targetObject에 붙어 있지 안흐타. .UISpineEventHandler 의 targetObject 속성의 최하에 붙어 있다 (hi, hub 에서 확인)
			// 애니메이션이 동작되고 있는 동안 프레임 실행 속도가 느려진다. 이를 방지하자.
			List<RsUISpineEventHandler>	schList = RsUISpineEventHandler.GetHandlerAll();

			if(null != schList)
			{
				for(int i = 0 ; i < schList.Count ; ++ i)
				{
					// Only handlers whose name contains "sui_" are hidden, and the fade handler
					// itself is kept.
					if(null != schList[i] && handler != schList[i] && schList[i].name.Contains("sui_"))
					{
					   if(null != schList[i].targetObject)
							RsUtil.SetActiveWithTweenPlayerInChildren(schList[i].targetObject, false);
						else
							RsUtil.SetActiveWithTweenPlayerInChildren(schList[i].gameObject, false);
					}
				}
			}

			// 페이드 아웃을 보여주자
			yield return new WaitForSeconds(2.0f);
			
			// FadeSpriteAnimation 다시 보이지 않도록 꺼 버리자.
			RsUtil.SetActiveWithTweenPlayerInChildren(handler.targetObject, false);

            PlayPrologueStep(nstep);
		}
		else
			PlayPrologueStep(nstep);

	}

    //----------------------------------------------------------------------------
    /**
	@brief		다음 스탭을 재생합니다.
	@remark		마지막 스탭이라면 계정생성UI로 넘어가도록 합니다
    */    
    public void PlayNextPrologueStep()
    {
        // Account creation only happens from the plain Prologue status; after account creation the
        // same step simply moves on to the next one.
        if (m_nStep == m_CreateAccountStepNumber && RsGlobalGameStatusMgr.Get.CurrentStatus == eRsGameStatus.Prologue)
        {
            if (null != m_tk2dCamera)
                m_tk2dCamera.enabled = false;

            HidePrologue();

            RsUIWindow.CloseWindow(WindowPrologue);

            RsUIMode.Init(eRsUIMode.AccountCreate);
            RsUIMode.Begin(eRsUIMode.AccountCreate, RsUIMode.eOption.useWindowTask);
        }
        else
            PlayPrologueStep(m_nStep + 1);
    }

    //----------------------------------------------------------------------------
    /**
	@brief		지정한 스탭을 재생합니다.
	@param		stepNum		스탭번호
    */    
    void PlayPrologueStep(int stepNum)
    {
        // Saved first because HidePrologue resets the speed-up; it is restored below so a held
        // press keeps its speed across steps.
        bool isSkip = m_isSkip;

        HidePrologue();
        // An out-of-range step leaves everything hidden with no current step, which stops
        // LateUpdate from doing anything.
        if (stepNum < 0 || m_StepList.Length <= stepNum)
            return;

        if (null != m_tk2dCamera)
            m_tk2dCamera.enabled = true;

        m_nStep = stepNum;
        RsPrologueStep step = m_StepList[stepNum];
        RsPrologueAnim anim = m_PrologueAnimList[stepNum];

        if (null == step)
            return;

        m_curAnim = anim;
        m_fPlayTime = 0;

        if (null != m_curAnim)
        {
            RsUtil.SetActive(m_curAnim, true);
            m_isAnimPlaying = true;

            // Runs before SetAniState and the completion hook, because until this call the anim
            // may have no controls to receive them.
            m_curAnim.InitAnimControl();
        }

        if (step.m_isLoading)
        {
            if (null != m_curAnim)
            {
                m_posChar = m_curAnim.GetSlotPosition(m_CharPosSlotName, step.m_AnimName);
                m_posNpc = m_curAnim.GetSlotPosition(m_NpcPosSlotName, step.m_AnimName);
            }

            if (null != WindowPrologue)
            {
                RsUtil.SetActive(WindowPrologue.m_SkipBtnObject, false);
                WindowPrologue.BeginLoading(step, m_posChar, m_posNpc);
            }
        }

		if(null != m_curAnim)
		{
		    m_curAnim.SetAniState(step.m_AnimName);
			// HidePrologue removes this handler, so each step subscribes once and the handler does
			// not pile up.
			m_curAnim.SetEventAniComplete(this.OnAniComplete);
		}

        if (step.HasNextEventFlag(RsPrologueStep.eNextEvent.Touch))
            m_isTouchBlocked = true;

        SetSkip(isSkip);
        // Assigned last so LateUpdate and OnAniComplete never see a half-set step.
        m_curStep = step;

        UpdateTouchBlockUI();
    }

    //----------------------------------------------------------------------------
    void HidePrologue()
    {
        if (null != m_curAnim)
		{
            RsUtil.SetActive(m_curAnim, false);
			m_curAnim.RemoveEventAniComplete(this.OnAniComplete);
		}

        m_curAnim = null;
        m_curStep = null;

        m_isTouchBlocked = false;

        SetSkip(false);
        UpdateTouchBlockUI();
    }

    //----------------------------------------------------------------------------
    /**
	@brief		창에 터치 블럭을 표시합니다
    */    
    void UpdateTouchBlockUI()
    {
        if (null != WindowPrologue)
        {
            if ( null == m_curStep || !m_curStep.HasNextEventFlag(RsPrologueStep.eNextEvent.Touch) )
                WindowPrologue.SetActiveTouchObject(false);
            else
                // 터치블록에서 빠져나갔을때 Active 처리해줌
                WindowPrologue.SetActiveTouchObject(!m_isTouchBlocked);
        }
    }

    //----------------------------------------------------------------------------
    /**
	@brief		에니메이션 재생 종료시에 호출됩니다.
    */    
    void OnAniComplete()
    {
        // Guards against a second completion event, for example from a looping animation,
        // advancing more than once.
        if (m_isAnimPlaying)
        {
            m_isAnimPlaying = false;

            if (m_curStep.HasNextEventFlag(RsPrologueStep.eNextEvent.AnimationEnd))
                PlayNextPrologueStep();
        }
    }

    //----------------------------------------------------------------------------
    /**
	@brief		가속 처리 여부
	@param		isSkip	가속처리시 true
    */    
    void SetSkip(bool isSkip)
    {
		// While the skip confirmation is open the time scale must stay 0, so changes here are
		// ignored.
		if(m_pause == true)
			return;

        if (m_UseSkip == false)
        {
            Time.timeScale = 1;
        }
        else
        {
            m_isSkip = isSkip;
            // Example: with m_SkipTimeScale 2, a held press plays the animations at double speed.
            Time.timeScale = isSkip ? m_SkipTimeScale : 1.0f;   // 2배 스킵시 티겟 동작 안됨. 배수 가변으로 하자
        }
    }

    
    /// 스킵을 위한 마우스 누름 처리 시간
    bool pressed = false;
    float pressTime;
    /// <summary>
    /// 스킵을 위한 마우스 누름 판정 처리
    /// </summary>
    void UpdateSkip()
    {
        bool isDown = true;

        if (null == m_curStep)
            return;

        if (m_curStep.m_isLoading)
            return;

        // True while the primary button or touch is held.
        bool hasPressed = isDown == Input.GetMouseButton(0);

        if (m_isSkip == false)
        {
            if (pressed == false)
            {
                if (hasPressed)
                {
                    pressTime = Time.realtimeSinceStartup;
                    pressed = true;
                }
            }
            else
            {
                if ( hasPressed == false )
                    pressed = false;
                else if (m_isSkip == false && 0.15f < (Time.realtimeSinceStartup - pressTime))
                    SetSkip(true);
            }
        }
        else
        {
            if (hasPressed == false)
            {
                pressed = false;
                SetSkip(false);
            }
            else
                SetSkip(true);
        }
    }

    /// <summary>
    /// 오프닝 넘어가기 발동 기능
    /// </summary>
    public void SkipPrologue()
    {
        // Setting the pause first makes SetSkip ignore calls until the message box answers.
        m_pause = true;
        Time.timeScale = 0f; // 멈춰 놓는다.

        if (RsGlobalTimeMgr.IsInstancing)
            RsGlobalTimeMgr.Get.PauseBySystemMenu = true;

        RsString.MsgBox(Ref_MessageBox.Opening_Skip_Confirm, OnRes_SkipMsgBox);


    }

    private void OnRes_SkipMsgBox(RsUIMessageBox msgbox, Type_MessageBoxResult res)
    {
        if (res == Type_MessageBoxResult.YES)
        {
            IsSkipAll = true;
            
            // 프롤로그에서 넘어가기 누른 경우, 튜토리얼에서 사용하는 오프닝도 넘어가기 하려고 계정생성 시도 부분으로 넘어가는 것처럼 처리
            if (RsGlobalGameStatusMgr.Get.CurrentStatus == eRsGameStatus.Prologue)
            {
                if (null != m_tk2dCamera)
                    m_tk2dCamera.enabled = false;

                HidePrologue();
                RsUIWindow.CloseWindow(WindowPrologue);

                RsUIMode.Init(eRsUIMode.AccountCreate);
                RsUIMode.Begin(eRsUIMode.AccountCreate, RsUIMode.eOption.useWindowTask);
            }
            else
            {
                ///	로딩게이지를 틔울 것이 아니라 바로 넘어 간다.
                PlayLoadingHome();
            }

			// 넘어가기 버튼을 가린다.
			if(null != WindowPrologue.m_SkipBtnObject)
				RsUtil.SetActive(WindowPrologue.m_SkipBtnObject, false);


            RsPlatformMgr.Get.Write_ActionLog(RsPlatformMgr.eActionLog.opening, null, null, null);
        }

        // Runs for both YES and NO, and restores normal speed even if a speed-up was active.
        m_pause = false;
        Time.timeScale = 1;

        if (RsGlobalTimeMgr.IsInstancing)
            RsGlobalTimeMgr.Get.PauseBySystemMenu = false;
    }
}


//============================================================================
/**
@brief								프롤로그 각 씬의 에니메이션의 정보를 저장함.
*/
[Serializable]
public class RsPrologueStep
{
    public RsPrologueAnim	m_PrologueAnim;		/// 출력할 프롤로그 에니메이션
    public string			m_AnimName;			/// 출력할 프롤로그의 에니메이션 이름
    public eTouchBlock		m_TouchBlockType;	/// 터치가 막히는 시작처리 조건
    [RsBitMask(typeof(eNextEvent))]
    public eNextEvent		m_NextType = eNextEvent.AnimationEnd;	/// 다음 스탭으로 넘어가는 조건

    public float			m_CustomTouchBlockTime;	/// 터치가 막히는 동작처리 조건이 강제 시간일 경우 막히는 시간

    /// 로딩을 진행할 것인가?
    public bool				m_isLoading;
    /// LoadingUI에 NPC를 출력하기 위한 NPC의 ID
    public int				m_NpcID = 3;

    /// 다음 스탭 이벤트 조건 포함 여부 체크
    public bool HasNextEventFlag(eNextEvent nextFlag)   { return RsUtil.HasBitFlag((int)m_NextType, (int)nextFlag); }

    //----------------------------------------------------------------------------
    /**
	@brief	다음 스탭으로 넘어갈 수 있도록 해주는 이벤트 조건
    */
    [Flags]
    public enum eNextEvent
    {
        AnimationEnd = 0x01,	/// 출력중인 에니메이션이 종료될때 다음 스탭으로 넘어갑니다.
        Touch = 0x02,			/// 터치가 감지될 때 다음 스탭으로 넘어갑니다.
    }

    //----------------------------------------------------------------------------
    /**
	@brief	터치가 중지되는 조건
    */
    public enum eTouchBlock
    {
        None = 0,				/// 터치를 제어하지 않음
        AnimationEnd,			/// 에니메이션 종료시에 터치가 활성화됨
        CustomTime,				/// 스탭시작->터치시간 만큼 지난 경우 터치가 활성화됨
    }
}
