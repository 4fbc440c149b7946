/*
 * Base class for NGUI windows that switches them between hidden, shown and the animated
 * ShowAction/HideAction phases between them, all through the CurUIState setter. A state change
 * runs event lists and virtual hooks, sets RsUISubState children, and starts either an Animator
 * cross-fade or tween-player coroutines that later set the final Show or Hide state. While static
 * batch mode is on, show and hide requests are only recorded in two shared dictionaries and are
 * not applied. The class also attaches the window to a camera and can move it back inside the
 * camera's view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unity adds a UIPanel and an RsUIWindowAutoAnchorToCamera whenever this component is added, and
/// basePanel and AttachToCamera look them up on the same GameObject.
/// </summary>
[RequireComponent(typeof(UIPanel), typeof(RsUIWindowAutoAnchorToCamera))]
public class RsUIWindow : NguiDataContext
{
	/// <summary>
	/// ShowAction and HideAction are animated phases that finish by setting Show and Hide. Max is
	/// never assigned by this class.
	/// </summary>
	public enum UIState
	{
		None,
		ShowAction,
		Show,
		HideAction,
		Hide,
		Max
	}

	/// <summary>
	/// Signature of OnWindowStateChanged, which is raised with the previous and new state just
	/// after m_CurUIState changes, and only for windows whose MyWindowType is not None.
	/// </summary>
	public delegate void WindowStateDelegate(RsUIWindow window, eRsWindowType winType, UIState prevState, UIState newState);

	public enum eUIAnimationType
	{
		None,
		Animator,
		TweenPlayer
	}

	/// <summary>
	/// Each bit picks how the matching action plays. When set, the executeOrder groups play one
	/// after another through _OnTweenPlayActionPriority. When clear, all groups start at once
	/// through _OnTweenPlayAction.
	/// </summary>
	[Flags]
	public enum eUITweenOption
	{
		UseExecuteOrder_ShowAction = 1,
		UseExecuteOrder_HideAction = 2,
	}

	/// <summary>
	/// Per-window opt-in. While the static batch mode is on, a state set on a window with this true
	/// is only recorded in mShowBatchWindows or mHideBatchWindows and is not applied.
	/// </summary>
	public bool ApplyShowHideBatchProcessing = true;

	[NonSerialized]
	public eRsWindowType MyWindowType;

	[NonSerialized]
	public eRsUILimitOption MyLimitOption;

	[NonSerialized]
	public eRsPerformanceOption MyPerformanceOption;

	[NonSerialized]
	public bool UseAutoDestroyWhenHide;

	public static string mBatchProcessKeyName;

	public static bool mUseShowHideBatchProcessing = false;

	public static bool mUseShowHideBatchCoroutine = false;

	/// <summary>
	/// Windows asked to show during batch mode, keyed by GetInstanceID, so a window appears at most
	/// once. The setter moves a window between this and mHideBatchWindows, so a window is never in
	/// both.
	/// </summary>
	public static Dictionary<int, RsUIWindow> mShowBatchWindows = new Dictionary<int, RsUIWindow>();

	public static Dictionary<int, RsUIWindow> mHideBatchWindows = new Dictionary<int, RsUIWindow>();

	[NonSerialized]
	public long MyShowBatchingNumber;

	public static long mUIStartBatchingNumber = 0L;

	public static long mUICompleteBatchingNumber = 0L;

	/// <summary>
	/// Holds the window whose event list EventExecute is running, so EventDelegate callbacks can
	/// find the window that fired them. It is null outside that call.
	/// </summary>
	public static RsUIWindow mCurrent;

	private UIPanel mBasePanel;

	protected Transform mMyTransform;

	[NonSerialized]
	[HideInInspector]
	public int TotalDrawCallCount;

	private bool mCloseLock;

	/// <summary>
	/// Holds the camera found by BaseCamera through a WeakReference, so it is looked up again once
	/// the reference has no target.
	/// </summary>
	private WeakReference mBaseCamera;

	protected Animator mAnimator;

	protected RsAnimControl mRsAnimCtrl;

	/// <summary>
	/// True only when Awake found an enabled Animator with a controller. When false, the Animator
	/// branches of the setter skip the cross-fade and set the final state straight away.
	/// </summary>
	protected bool mDefaultAnimationReady;

	/// <summary>
	/// Indexed by the eAni_* constants, so the order must stay Hide, Show, HideAction, ShowAction
	/// to match eAni_Hide=0 through eAni_ShowAction=3.
	/// </summary>
	public static int[] defaultHash = new int[4]
	{
		Animator.StringToHash("UI.Hide"),
		Animator.StringToHash("UI.Show"),
		Animator.StringToHash("UI.HideAction"),
		Animator.StringToHash("UI.ShowAction")
	};

	/// <summary>
	/// Viewport corners (0,0), (0,1), (1,1) and (1,0), which SetRestrictInCamera turns into world
	/// points to get the camera's visible rectangle.
	/// </summary>
	protected static Vector3[] tempViewLocalPos = new Vector3[4]
	{
		new Vector3(0f, 0f, 0f),
		new Vector3(0f, 1f, 0f),
		new Vector3(1f, 1f, 0f),
		new Vector3(1f, 0f, 0f)
	};

	public eUIAnimationType AnimationType = eUIAnimationType.TweenPlayer;

	/// <summary>
	/// Event lists fired by the setter. Show-before runs before activation and show-after runs
	/// after it. Show-action-finish runs when ShowAction ends in Show. Hide-action-start runs when
	/// HideAction begins. Hide-before and hide-after run around deactivation. Update-info runs
	/// after show-after, on the ShowAction path only.
	/// </summary>
	[HideInInspector]
	public List<EventDelegate> eventShowBefore = new List<EventDelegate>();

	[HideInInspector]
	public List<EventDelegate> eventShowAfter = new List<EventDelegate>();

	[HideInInspector]
	public List<EventDelegate> eventShowActionFinish = new List<EventDelegate>();

	[HideInInspector]
	public List<EventDelegate> eventHideActionStart = new List<EventDelegate>();

	[HideInInspector]
	public List<EventDelegate> eventHideBefore = new List<EventDelegate>();

	[HideInInspector]
	public List<EventDelegate> eventHideAfter = new List<EventDelegate>();

	[HideInInspector]
	public List<EventDelegate> eventUpdateInfo = new List<EventDelegate>();

	/// <summary>
	/// By default the show action plays its groups in sequence and the hide action plays all groups
	/// at once.
	/// </summary>
	[RsBitMask(typeof(eUITweenOption))]
	public eUITweenOption TweenOption = eUITweenOption.UseExecuteOrder_ShowAction;

	private RsUITweenAnimPlayer[] mTweenPlayers;

	/// <summary>
	/// Keyed by executeOrder and sorted by Int_Comparer. mTweenPlayerReverseDic holds the same list
	/// objects sorted by Int_Reverse_Comparer. Show actions walk this dictionary and hide actions
	/// walk the reverse one.
	/// </summary>
	private SortedDictionary<int, List<RsUITweenAnimPlayer>> mTweenPlayerPiriorityDic;

	private SortedDictionary<int, List<RsUITweenAnimPlayer>> mTweenPlayerReverseDic;

	public const int eLayer_UI = 0;

	/// <summary>
	/// eAni_* values index defaultHash.
	/// </summary>
	public const int eAni_Hide = 0;

	public const int eAni_Show = 1;

	public const int eAni_HideAction = 2;

	public const int eAni_ShowAction = 3;

	public const int eAni_Max = 4;

	/// <summary>
	/// Filled in Awake with every RsUISubState below this object, including inactive ones. Backup
	/// and revert rely on its order staying the same.
	/// </summary>
	protected RsUISubState[] mSubStates;

	/// <summary>
	/// Last custom name that at least one sub-state accepted. The setter compares it with
	/// CustomSubState to skip reapplying the same name.
	/// </summary>
	private string mLastSubStateName;

	private string mCustomSubStateName;

	private string mLastSubStateNameByUIMode;

	private string mCustomSubStateNameByUIMode;

	/// <summary>
	/// When true, Show to ShowAction and Hide to HideAction are allowed through the setter, and
	/// ShowAction skips the tween preview branch.
	/// </summary>
	public bool UseForceActionMode;

	/// <summary>
	/// Snapshot that BackupSubStateByShowAction takes and RevertSubStateByShowAction restores
	/// around the ShowAction tween preview.
	/// </summary>
	private string backupCustomSubState = string.Empty;

	private string backupCustomSubStateByUIMode = string.Empty;

	private List<string> backupSubStateNames = new List<string>();

	private UIState m_CurUIState;

	private UIState m_NextUIState;

	protected bool IsDebugTween;

	/// <summary>
	/// Caches the transform on first access.
	/// </summary>
	public Transform MyTransform
	{
		get
		{
			if (mMyTransform == null)
			{
				mMyTransform = base.transform;
			}
			return mMyTransform;
		}
	}

	/// <summary>
	/// Update calls CalculateTotalDrawCall once while this is set and then clears it.
	/// </summary>
	public bool IsDirtyTotalDrawCallCount
	{
		get;
		set;
	}

	public UIPanel basePanel
	{
		get
		{
			if (mBasePanel == null)
			{
				mBasePanel = base.gameObject.GetComponent<UIPanel>();
			}
			return mBasePanel;
		}
	}

	/// <summary>
	/// Searches the parents for a Camera when no reference is held or its target is gone. If no
	/// camera is found, WeakReference(null) is stored, its Target is null, and the next call
	/// searches again and returns null until then.
	/// </summary>
	public Camera BaseCamera
	{
		get
		{
			if (mBaseCamera == null || mBaseCamera.Target == null)
			{
				Camera componentInParent = base.gameObject.GetComponentInParent<Camera>();
				mBaseCamera = new WeakReference(componentInParent);
			}
			return (mBaseCamera != null && mBaseCamera.Target != null) ? (mBaseCamera.Target as Camera) : null;
		}
	}

	/// <summary>
	/// Only CloseWindow and the hide branch of ToggleWindow check this. ForceCloseWindow and direct
	/// CurUIState sets ignore it.
	/// </summary>
	public bool WindowCloseLock
	{
		get
		{
			return mCloseLock;
		}
		set
		{
			mCloseLock = value;
		}
	}

	/// <summary>
	/// Static, so a single subscriber list receives changes from all windows.
	/// </summary>
	public static event WindowStateDelegate OnWindowStateChanged;

	public bool IsHaveAnimation
	{
		get
		{
			return AnimationType != eUIAnimationType.None;
		}
	}

	/// <summary>
	/// Cross-fades on layer 0 starting at normalized time 0. It does nothing without an Animator.
	/// The setter passes 0 so the switch happens at once.
	/// </summary>
	public void Animation_CrossFade(int hash, float blendingTime = 0.09f)
	{
		if (mAnimator != null)
		{
			mAnimator.CrossFade(hash, blendingTime, 0, 0f);
		}
	}
	public void Animation_CrossFade(string name, float blendingTime = 0.09f)
	{
		if (mAnimator != null)
		{
			mAnimator.CrossFade(name, blendingTime, 0, 0f);
		}
	}

	public string CustomSubState
	{
		get
		{
			return mCustomSubStateName;
		}
		set
		{
			mCustomSubStateName = value;
		}
	}

	public string CustomSubStateByUIMode
	{
		get
		{
			return mCustomSubStateNameByUIMode;
		}
		set
		{
			mCustomSubStateNameByUIMode = value;
		}
	}

	public UIState CurUIState
	{
		get
		{
			return m_CurUIState;
		}
		set
		{
			// The limit check comes first. When RsUIGlobalWindowMgr reports MyLimitOption as
			// active, a show request goes to Call_CheckLimitOption_Window and the state stays as
			// it is, even in batch mode.
			if (value == UIState.Show || value == UIState.ShowAction)
			{
				if (RsUIGlobalWindowMgr.IsCheckLimitOption(MyLimitOption))
				{
					RsUIGlobalWindowMgr.Call_CheckLimitOption_Window(MyLimitOption, MyWindowType);
					return;
				}
			}
			// In batch mode the request is only recorded: m_CurUIState, the events and the
			// animations are left untouched. Hide and HideAction both go to the hide dictionary,
			// and None or Max records nothing.
			if (mUseShowHideBatchProcessing && ApplyShowHideBatchProcessing)
			{
				if (value == UIState.Show || value == UIState.ShowAction)
				{
					if (!mShowBatchWindows.ContainsKey(GetInstanceID()))
					{
						mShowBatchWindows.Add(GetInstanceID(), this);
					}
					if (mHideBatchWindows.ContainsKey(GetInstanceID()))
					{
						mHideBatchWindows.Remove(GetInstanceID());
					}
				}
				else if (value == UIState.Hide || value == UIState.HideAction)
				{
					if (!mHideBatchWindows.ContainsKey(GetInstanceID()))
					{
						mHideBatchWindows.Add(GetInstanceID(), this);
					}
					if (mShowBatchWindows.ContainsKey(GetInstanceID()))
					{
						mShowBatchWindows.Remove(GetInstanceID());
					}
				}
			}
			else if (m_CurUIState != value)
			{
				// Blocks Show to ShowAction and Hide to HideAction unless UseForceActionMode is
				// on. For example, ShowWindow on a window already in Show lands in the custom
				// sub-state branch below instead.
				if (UseForceActionMode || ((m_CurUIState != UIState.Show || value != UIState.ShowAction) && (m_CurUIState != UIState.Hide || value != UIState.HideAction)))
				{
					UIState curUIState = m_CurUIState;
					// The new state is stored before the case runs so that nested sets see it. For
					// example, with no tween players ShowAction stores ShowAction,
					// OnTweenPlayShowAction returns false, and the nested set to Show then runs
					// the finish branch with ShowAction as its previous state.
					m_CurUIState = value;
					if (MyWindowType != eRsWindowType.None && OnWindowStateChanged != null)
					{
						OnWindowStateChanged(this, MyWindowType, curUIState, m_CurUIState);
					}
					switch (value)
					{
					case UIState.Hide:
						// When the hide comes from HideAction, including the set made by the hide
						// coroutine, the hide tweens are snapped to their end first.
						if (curUIState == UIState.HideAction)
						{
							OnTweenPlayHideAction(true);
						}
						// On an inactive object only the state value changes: no events, no
						// tweens, no deactivation.
						if (base.gameObject.activeSelf)
						{
							EventExecute(eventHideBefore);
							OnHideBefore();
							OnTweenPlay(value, false);
							if (AnimationType == eUIAnimationType.Animator && mAnimator != null && mDefaultAnimationReady)
							{
								Animation_CrossFade(defaultHash[0], 0f);
							}
							LogTween("{0}.StopAllCoroutines !!!!", base.gameObject.name);
							// Stops any tween sequence still running on this component before the
							// object is deactivated.
							StopAllCoroutines();
							base.gameObject.SetActive(false);
							EventExecute(eventHideAfter);
							OnHideAfter();
							// Auto-destroy is asked of the manager only after all the hide-after
							// handlers have run.
							if (UseAutoDestroyWhenHide)
							{
								RsUIGlobalWindowMgr.Get.DestroyWindow(MyWindowType);
							}
						}
						break;
					case UIState.ShowAction:
						// The show events and activation run only when coming from a hidden or
						// None state. A forced ShowAction from Show skips them and just replays
						// the animation.
						if (curUIState != UIState.ShowAction && curUIState != UIState.Show)
						{
							EventExecute(eventShowBefore);
							OnShowBefore();
							base.gameObject.SetActive(true);
							// Without tween players in charge, or in forced mode, sub-states are
							// set non-instant and the after-events fire right away.
							if (AnimationType != eUIAnimationType.TweenPlayer || UseForceActionMode)
							{
								SettingSubState_WindowShow(false);
								EventExecute(eventShowAfter);
								OnShowAfter();
								EventExecuteUpdateInfo();
							}
							else
							{
								// Tween preview: the custom names and sub-state names are backed
								// up, the sub-states are set instantly and the tweens are snapped
								// to their show end, so the after-handlers run on the shown
								// layout. The tweens are then snapped to the hide end and the
								// sub-states restored, so the animated show starts from the hidden
								// pose.
								BackupSubStateByShowAction();
								SettingSubState_WindowShow(true);
								OnTweenPlayShowAction(true);
								EventExecute(eventShowAfter);
								OnShowAfter();
								EventExecuteUpdateInfo();
								OnTweenPlayHideAction(true);
								RevertSubStateByShowAction();
								SettingSubState_WindowShow(false);
							}
						}
						// Each path ends in Show. It happens immediately when no Animator is
						// ready, no tween players exist or the type is None. Otherwise it comes
						// later, from the tween coroutine or from OnAnimationStart seeing the Show
						// hash.
						switch (AnimationType)
						{
						case eUIAnimationType.Animator:
							OnTweenPlay(value, false);
							if (mAnimator != null && mDefaultAnimationReady)
							{
								Animation_CrossFade(defaultHash[3], 0f);
							}
							else
							{
								CurUIState = UIState.Show;
							}
							break;
						case eUIAnimationType.TweenPlayer:
							if (!OnTweenPlayShowAction(false))
							{
								CurUIState = UIState.Show;
							}
							break;
						default:
							CurUIState = UIState.Show;
							break;
						}
						break;
					case UIState.HideAction:
						// HideAction plays only on an active object. An inactive one goes straight
						// to Hide, which then only changes the state value.
						if (base.gameObject.activeSelf)
						{
							EventExecute(eventHideActionStart);
							OnHideActionStart();
							// Hide sub-states are set instantly at the start of the action, and
							// the last applied custom names are cleared.
							SettingSubState_WindowHide(true);
							switch (AnimationType)
							{
							case eUIAnimationType.Animator:
								OnTweenPlay(value, false);
								if (mAnimator != null && mDefaultAnimationReady)
								{
									Animation_CrossFade(defaultHash[2], 0f);
								}
								else
								{
									CurUIState = UIState.Hide;
								}
								break;
							case eUIAnimationType.TweenPlayer:
								if (!OnTweenPlayHideAction(false))
								{
									CurUIState = UIState.Hide;
								}
								break;
							default:
								CurUIState = UIState.Hide;
								break;
							}
						}
						else
						{
							CurUIState = UIState.Hide;
						}
						break;
					case UIState.Show:
						// From a hidden state, Show runs the whole show sequence with no action.
						// Coming from ShowAction, it completes the action: the tweens are snapped
						// to the ShowAction end and eventShowActionFinish fires.
						if (curUIState != UIState.ShowAction && curUIState != UIState.Show)
						{
							EventExecute(eventShowBefore);
							OnShowBefore();
							base.gameObject.SetActive(true);
							SettingSubState_WindowShow();
							EventExecute(eventShowAfter);
							OnShowAfter();
						}
						else if (curUIState == UIState.ShowAction)
						{
							OnTweenPlayShowAction(true);
							EventExecute(eventShowActionFinish);
							OnShowActionFinish();
						}
						OnTweenPlay(value, false);
						if (AnimationType == eUIAnimationType.Animator && mAnimator != null && mDefaultAnimationReady)
						{
							Animation_CrossFade(defaultHash[1], 0f);
						}
						break;
					}
				}
				else if (!string.IsNullOrEmpty(CustomSubState) || !string.IsNullOrEmpty(CustomSubStateByUIMode))
				{
					if (value == UIState.Show || value == UIState.ShowAction)
					{
						if (mLastSubStateName != CustomSubState || mLastSubStateNameByUIMode != CustomSubStateByUIMode)
						{
							SettingSubState_WindowShow();
						}
					}
				}
			}
		}
	}

	public UIState NextUIState
	{
		get
		{
			return m_NextUIState;
		}
		set
		{
			m_NextUIState = value;
		}
	}

	public bool IsShowState
	{
		get
		{
			// Same test as IsShowWindow, but reads the field directly.
			return (m_CurUIState == UIState.Show || m_CurUIState == UIState.ShowAction) ? true : false;
		}
	}

    private void EventExecute(List<EventDelegate> events)
    {
        // mCurrent points at this window only while the list executes.
        mCurrent = this;
        EventDelegate.Execute(events);
        mCurrent = null;
    }

    protected void EventExecuteUpdateInfo()
    {
        EventExecute(eventUpdateInfo);
    }

    /// <summary>
    /// Snaps the tweens to the ShowAction end, then sets Show. From a hidden state this runs the
    /// show sequence without animation, and from ShowAction it runs the finish branch.
    /// </summary>
    protected void ForceShowWindow()
	{
		OnTweenPlayShowAction(true);
		CurUIState = UIState.Show;
	}

	/// <summary>
	/// Ignores WindowCloseLock and skips the hide animation by snapping the tweens to the
	/// HideAction end before Hide.
	/// </summary>
	protected void ForceCloseWindow()
	{
		OnTweenPlayHideAction(true);
		CurUIState = UIState.Hide;
	}

	/// <summary>
	/// May be blocked by the limit check, recorded by batch mode, or refused when already in Show.
	/// </summary>
	protected void ShowWindow()
    {
        CurUIState = UIState.ShowAction;
	}

	protected void CloseWindow()
	{
		if (!WindowCloseLock)
		{
			CurUIState = UIState.HideAction;
		}
	}

	protected void ToggleWindow()
	{
		// None, Hide and HideAction lead to ShowAction. Show and ShowAction lead to HideAction
		// unless WindowCloseLock is set. Max does nothing.
		if (CurUIState == UIState.None || CurUIState == UIState.Hide || CurUIState == UIState.HideAction)
		{
			CurUIState = UIState.ShowAction;
		}
		else if ((CurUIState == UIState.None || CurUIState == UIState.Show || CurUIState == UIState.ShowAction) && !WindowCloseLock)
		{
			CurUIState = UIState.HideAction;
		}
	}

	/// <summary>
	/// A null camera keeps the current parent but still refreshes anchors. The window's own anchor
	/// is updated before the child UIRects, so the children anchor against its new placement.
	/// </summary>
	public void AttachToCamera(Camera targetCamera)
	{
		if (targetCamera != null)
		{
			base.transform.parent = targetCamera.transform;
			base.transform.localPosition = Vector3.zero;
			base.transform.localScale = Vector3.one;
			base.transform.localRotation = Quaternion.identity;
		}
		RsUIWindowAutoAnchorToCamera autoAnchor = base.gameObject.GetComponent<RsUIWindowAutoAnchorToCamera>();
		if (autoAnchor != null)
		{
			autoAnchor.UpdateAnchor();
		}
		UIRect[] childRects = base.gameObject.GetComponentsInChildren<UIRect>();
		for (int i = 0; i < childRects.Length; i++)
		{
			childRects[i].UpdateAnchorsByRsUIWindow();
		}
	}

	/// <summary>
	/// Bypasses the setter: no limit check, no batching, no events, no OnWindowStateChanged and no
	/// auto-destroy. The tweens are snapped to the hide end and the object is deactivated.
	/// </summary>
	public void HideForAccess()
	{
		OnTweenPlayHideAction(true);
		m_CurUIState = UIState.Hide;
		OnTweenPlay(UIState.Hide, true);
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// The static helpers do nothing when given null and otherwise forward to the instance methods.
	/// </summary>
	public static void ShowWindow(RsUIWindow window)
	{
		if (window != null)
		{
			window.ShowWindow();
		}
	}

	public static void CloseWindow(RsUIWindow window)
	{
		if (window != null)
		{
			window.CloseWindow();
		}
	}

	public static void ForceShowWindow(RsUIWindow window)
	{
		if (window != null)
		{
			window.ForceShowWindow();
		}
	}

	public static void ForceCloseWindow(RsUIWindow window)
	{
		if (window != null)
		{
			window.ForceCloseWindow();
		}
	}

	public static void ToggleWindow(RsUIWindow window)
	{
		if (window != null)
		{
			window.ToggleWindow();
		}
	}

	public bool IsShowWindow
	{
		get
		{
			// True for Show and ShowAction.
			if (CurUIState == UIState.ShowAction || CurUIState == UIState.Show)
			{
				return true;
			}
			return false;
		}
	}

	private void Awake()
	{
		// Sub-states are collected first, so they exist before OnAwakeUI runs.
		CollectSubStates();
		mAnimator = base.gameObject.GetComponent<Animator>();
		// The Animator path is used only for an enabled Animator with a controller. An
		// RsAnimControl is added if missing, and the four default hashes are registered with it.
		if (mAnimator != null && mAnimator.runtimeAnimatorController != null && mAnimator.enabled)
		{
			mRsAnimCtrl = base.gameObject.GetComponent<RsAnimControl>();
			if (mRsAnimCtrl == null)
			{
				mRsAnimCtrl = base.gameObject.AddComponent<RsAnimControl>();
			}
			if (mRsAnimCtrl != null)
			{
				mDefaultAnimationReady = true;
				mRsAnimCtrl.useLookWeight = false;
				mRsAnimCtrl.RegisterHash(defaultHash[0]);
				mRsAnimCtrl.RegisterHash(defaultHash[1]);
				mRsAnimCtrl.RegisterHash(defaultHash[2]);
				mRsAnimCtrl.RegisterHash(defaultHash[3]);
			}
		}
		// Tween players are grouped before OnAwakeUI, so subclasses see filled collections.
		CollectTweenPlayers();
		OnAwakeUI();
	}

	private void Start()
	{
		OnStartUI();
	}

	private void OnDestroy()
	{
		OnDestroyUI();
	}

	private void CollectSubStates()
	{
		mSubStates = base.gameObject.GetComponentsInChildren<RsUISubState>(true);
	}

	private void BackupSubStateByShowAction()
	{
		// Records the two custom names and each sub-state's LastSubStateName by index, to be
		// restored in order.
		backupCustomSubState = CustomSubState;
		backupCustomSubStateByUIMode = CustomSubStateByUIMode;
		backupSubStateNames.Clear();
		if (mSubStates != null && mSubStates.Length > 0)
		{
			for (int i = 0; i < mSubStates.Length; i++)
			{
				backupSubStateNames.Add(mSubStates[i].LastSubStateName);
			}
		}
	}

	private void RevertSubStateByShowAction()
	{
		// The sub-state names are restored only when the counts match, since names are paired by
		// index. The custom names are restored in any case, so the following
		// SettingSubState_WindowShow(false) applies them again after the preview cleared them.
		if (mSubStates != null && mSubStates.Length > 0 && backupSubStateNames.Count > 0 && mSubStates.Length == backupSubStateNames.Count)
		{
			for (int i = 0; i < mSubStates.Length; i++)
			{
				if (!mSubStates[i].IgnoreWindowShowHideAction)
				{
					mSubStates[i].SetState(backupSubStateNames[i], true);
				}
			}
		}
		CustomSubState = backupCustomSubState;
		CustomSubStateByUIMode = backupCustomSubStateByUIMode;
	}

	/// <summary>
	/// For each sub-state not ignoring window actions: try CustomSubState first, then
	/// CustomSubStateByUIMode, then the sub-state's own show default. acceptedCustomCount and
	/// acceptedByUIModeCount count how many accepted each custom name.
	/// </summary>
	private void SettingSubState_WindowShow(bool instant = false)
	{
		// With no sub-states, nothing is set, the custom names stay pending and the last names are
		// unchanged.
		if (mSubStates != null && mSubStates.Length > 0)
		{
			int acceptedCustomCount = 0;
			int acceptedByUIModeCount = 0;
			for (int i = 0; i < mSubStates.Length; i++)
			{
				if (mSubStates[i].IgnoreWindowShowHideAction)
				{
					continue;
				}
				if (string.IsNullOrEmpty(CustomSubState))
				{
					if (string.IsNullOrEmpty(CustomSubStateByUIMode))
					{
						mSubStates[i].SetStateByWindowShow(instant);
					}
					else if (!mSubStates[i].SetState(CustomSubStateByUIMode))
					{
						mSubStates[i].SetStateByWindowShow(instant);
					}
					else
					{
						acceptedByUIModeCount++;
					}
					continue;
				}
				if (!mSubStates[i].SetState(CustomSubState))
				{
					if (string.IsNullOrEmpty(CustomSubStateByUIMode))
					{
						mSubStates[i].SetStateByWindowShow(instant);
					}
					else if (!mSubStates[i].SetState(CustomSubStateByUIMode))
					{
						mSubStates[i].SetStateByWindowShow(instant);
					}
					else
					{
						acceptedByUIModeCount++;
					}
				}
				else
				{
					acceptedCustomCount++;
				}
			}
			// A last name is recorded only when at least one sub-state accepted it. For example,
			// if "Big" is accepted by 2 of 3 sub-states, mLastSubStateName becomes "Big". If none
			// accept it, the previous value is kept, and an empty custom name clears it.
			if (!string.IsNullOrEmpty(CustomSubStateByUIMode))
			{
				if (acceptedByUIModeCount > 0)
				{
					mLastSubStateNameByUIMode = CustomSubStateByUIMode;
				}
			}
			else
			{
				mLastSubStateNameByUIMode = string.Empty;
			}
			if (!string.IsNullOrEmpty(CustomSubState))
			{
				if (acceptedCustomCount > 0)
				{
					mLastSubStateName = CustomSubState;
				}
			}
			else
			{
				mLastSubStateName = string.Empty;
			}
			// The custom names are used up, so they apply to one show only.
			CustomSubStateByUIMode = string.Empty;
			CustomSubState = string.Empty;
		}
	}

	private void SettingSubState_WindowHide(bool instant)
	{
		if (mSubStates != null)
		{
			for (int i = 0; i < mSubStates.Length; i++)
			{
				if (!mSubStates[i].IgnoreWindowShowHideAction)
				{
					mSubStates[i].SetStateByWindowHide(instant);
				}
			}
		}
		// Clearing these makes the setter treat the next custom name as new, even when it matches
		// the one used before the hide.
		mLastSubStateNameByUIMode = string.Empty;
		mLastSubStateName = string.Empty;
	}

	private void CollectTweenPlayers()
	{
		// mTweenPlayers keeps every player, but only players with IsHaveWidgetTween are grouped.
		// Each new list is added to both dictionaries, so the two share the same list objects.
		mTweenPlayers = base.gameObject.GetComponentsInChildren<RsUITweenAnimPlayer>(true);
		if (mTweenPlayerPiriorityDic == null)
		{
			mTweenPlayerPiriorityDic = new SortedDictionary<int, List<RsUITweenAnimPlayer>>(Int_Comparer.Instance);
		}
		if (mTweenPlayerReverseDic == null)
		{
			mTweenPlayerReverseDic = new SortedDictionary<int, List<RsUITweenAnimPlayer>>(Int_Reverse_Comparer.Instance);
		}
		mTweenPlayerPiriorityDic.Clear();
		mTweenPlayerReverseDic.Clear();
		for (int i = 0; i < mTweenPlayers.Length; i++)
		{
			if (mTweenPlayers[i].IsHaveWidgetTween)
			{
				List<RsUITweenAnimPlayer> value = null;
				if (!mTweenPlayerPiriorityDic.TryGetValue(mTweenPlayers[i].executeOrder, out value))
				{
					value = new List<RsUITweenAnimPlayer>();
					mTweenPlayerPiriorityDic.Add(mTweenPlayers[i].executeOrder, value);
					mTweenPlayerReverseDic.Add(mTweenPlayers[i].executeOrder, value);
				}
				value.Add(mTweenPlayers[i]);
			}
		}
	}

	public float WidgetShowActionTotalDuration
	{
		get
		{
			// Adds up the longest player duration of each executeOrder group. For example, groups
			// {0.2, 0.5} and {0.3} give 0.5 + 0.3 = 0.8, which matches the total wait of the
			// sequenced show coroutine.
			float totalDuration = 0f;
			IDictionaryEnumerator enumerator = mTweenPlayerPiriorityDic.GetEnumerator();
			while (enumerator.MoveNext())
			{
				List<RsUITweenAnimPlayer> list = enumerator.Value as List<RsUITweenAnimPlayer>;
				if (list != null)
				{
					float groupDuration = 0f;
					for (int i = 0; i < list.Count; i++)
					{
						RsUITweenAnimPlayer tweenPlayer = list[i];
						groupDuration = Mathf.Max(groupDuration, tweenPlayer.WidgetShowActionTotalDuration);
					}
					totalDuration += groupDuration;
				}
			}
			return totalDuration;
		}
	}

	public float WidgetHideActionTotalDuration
	{
		get
		{
			float totalDuration = 0f;
			// Walks the show dictionary, but a sum does not depend on group order, so this equals
			// the sequenced hide time.
			IDictionaryEnumerator enumerator = mTweenPlayerPiriorityDic.GetEnumerator();
			while (enumerator.MoveNext())
			{
				List<RsUITweenAnimPlayer> list = enumerator.Value as List<RsUITweenAnimPlayer>;
				if (list != null)
				{
					float groupDuration = 0f;
					for (int i = 0; i < list.Count; i++)
					{
						RsUITweenAnimPlayer tweenPlayer = list[i];
						groupDuration = Mathf.Max(groupDuration, tweenPlayer.WidgetHideActionTotalDuration);
					}
					totalDuration += groupDuration;
				}
			}
			return totalDuration;
		}
	}

	protected virtual void OnAnimationEnd(RsAnimChangeInfo Info)
	{
	}

	protected virtual void OnAnimationStart(RsAnimChangeInfo Info)
	{
		// On layer 0 in Animator mode, the start of the UI.Show or UI.Hide state completes the
		// action by setting Show or Hide.
		if (Info.layerIndex == 0 && AnimationType == eUIAnimationType.Animator)
		{
			if (Info.startHash == defaultHash[1])
			{
				CurUIState = UIState.Show;
			}
			else if (Info.startHash == defaultHash[0])
			{
				CurUIState = UIState.Hide;
			}
		}
	}

	private void Update()
	{
		if (IsDirtyTotalDrawCallCount)
		{
			CalculateTotalDrawCall();
			IsDirtyTotalDrawCallCount = false;
		}
		OnUpdateUI();
	}

	/// <summary>
	/// Empty hooks for subclasses. OnAwakeUI runs at the end of Awake, and the show and hide hooks
	/// run right after their matching event lists.
	/// </summary>
	protected virtual void OnStartUI()
	{
	}

	protected virtual void OnAwakeUI()
	{
	}

	protected virtual void OnDestroyUI()
	{
	}

	protected virtual void OnUpdateUI()
	{
	}

	protected virtual void OnHideBefore()
	{
	}

	protected virtual void OnHideAfter()
	{
	}

	protected virtual void OnHideActionStart()
	{
	}

	protected virtual void OnShowBefore()
	{
	}

	protected virtual void OnShowAfter()
	{
	}

	protected virtual void OnShowActionFinish()
	{
	}

	public virtual void OnShowBatchProcessing(string keyName, RsUIModeArgs args)
	{
	}

	public virtual void OnListViewItemChanged(RsUIListViewItem item)
	{
	}

	public virtual void ClearLayoutScrollView(bool withDrawData)
	{
	}

	public static void StopShowHideBatchProcessing()
	{
		// Turns batch mode off but keeps the recorded dictionaries. ClearShowHideBatchProcessing
		// also empties them.
		mBatchProcessKeyName = string.Empty;
		mUseShowHideBatchProcessing = false;
	}

	public static void ClearShowHideBatchProcessing()
	{
		mBatchProcessKeyName = string.Empty;
		mUseShowHideBatchProcessing = false;
		mShowBatchWindows.Clear();
		mHideBatchWindows.Clear();
	}

	public static bool BeginShowHideBatchProcessing(string keyName)
	{
		// Batches do not nest: a second Begin returns false, and the first key stays in charge. A
		// successful Begin empties both dictionaries.
		if (!mUseShowHideBatchProcessing)
		{
			mBatchProcessKeyName = keyName;
			mUseShowHideBatchProcessing = true;
			mShowBatchWindows.Clear();
			mHideBatchWindows.Clear();
			return true;
		}
		return false;
	}

	public static bool EndShowHideBatchProcessing(string keyName)
	{
		// Only the key that began the batch can end it. Ending turns off the flag and leaves both
		// dictionaries as they are.
		if (keyName == mBatchProcessKeyName && mUseShowHideBatchProcessing)
		{
			mUseShowHideBatchProcessing = false;
			return true;
		}
		return false;
	}

	public void OnTweenPlay(UIState uiState, bool immediate)
	{
		// Every collected player is called, including those without widget tweens. None and Max do
		// nothing.
		if (mTweenPlayers != null)
		{
			switch (uiState)
			{
			case UIState.Hide:
				foreach (RsUITweenAnimPlayer tweenPlayer in mTweenPlayers)
				{
					tweenPlayer.Play_Window_Hide(immediate);
				}
				break;
			case UIState.HideAction:
				foreach (RsUITweenAnimPlayer tweenPlayer in mTweenPlayers)
				{
					tweenPlayer.Play_Window_HideAction(immediate);
				}
				break;
			case UIState.Show:
				foreach (RsUITweenAnimPlayer tweenPlayer in mTweenPlayers)
				{
					tweenPlayer.Play_Window_Show(immediate);
				}
				break;
			case UIState.ShowAction:
				foreach (RsUITweenAnimPlayer tweenPlayer in mTweenPlayers)
				{
					tweenPlayer.Play_Window_ShowAction(immediate);
				}
				break;
			}
		}
	}

	public bool OnTweenPlayHideAction(bool immediate = false)
	{
		// Returns true only when a coroutine was started, so the caller waits for it to set Hide.
		// False means there are no players or the tweens were snapped immediately.
		if (mTweenPlayers == null || mTweenPlayers.Length <= 0)
		{
			return false;
		}
		if (immediate)
		{
			foreach (RsUITweenAnimPlayer tweenPlayer in mTweenPlayers)
			{
				tweenPlayer.Play_Window_HideAction(immediate);
			}
			return false;
		}
		LogTween("{0}.StopAllCoroutines !!!!", base.gameObject.name);
		StopAllCoroutines();
		if ((TweenOption & eUITweenOption.UseExecuteOrder_HideAction) == eUITweenOption.UseExecuteOrder_HideAction)
		{
			// Hide walks the reverse-sorted dictionary.
			StartCoroutine(_OnTweenPlayActionPriority(UIState.HideAction, mTweenPlayerReverseDic));
		}
		else
		{
			StartCoroutine(_OnTweenPlayAction(UIState.HideAction, mTweenPlayerReverseDic));
		}
		return true;
	}

	public bool OnTweenPlayShowAction(bool immediate = false)
	{
		// Returns true only when a coroutine was started that will later set Show. On false, the
		// setter sets Show itself.
		if (mTweenPlayers == null || mTweenPlayers.Length <= 0)
		{
			return false;
		}
		if (immediate)
		{
			foreach (RsUITweenAnimPlayer tweenPlayer in mTweenPlayers)
			{
				tweenPlayer.Play_Window_ShowAction(immediate);
			}
			return false;
		}
		LogTween("{0}.StopAllCoroutines !!!!", base.gameObject.name);
		StopAllCoroutines();
		if ((TweenOption & eUITweenOption.UseExecuteOrder_ShowAction) == eUITweenOption.UseExecuteOrder_ShowAction)
		{
			StartCoroutine(_OnTweenPlayActionPriority(UIState.ShowAction, mTweenPlayerPiriorityDic));
		}
		else
		{
			StartCoroutine(_OnTweenPlayAction(UIState.ShowAction, mTweenPlayerPiriorityDic));
		}
		return true;
	}

	private void LogTween(string format, params object[] args)
	{
		if (IsDebugTween)
		{
		}
	}

	private IEnumerator _OnTweenPlayActionPriority(UIState uiState, SortedDictionary<int, List<RsUITweenAnimPlayer>> dic)
	{
		LogTween("{0}._OnTweenPlayActionPriority Start!!!", base.gameObject.name);
		IDictionaryEnumerator enumerator = dic.GetEnumerator();
		// Each group starts and then waits for its longest duration before the next group starts.
		// For example, groups lasting 0.5 and 0.3 start at 0s and 0.5s, and the final state is set
		// at 0.8s. A group with no duration does not yield, so with no groups the final state is
		// set inside StartCoroutine.
		while (enumerator.MoveNext())
		{
			float maxDuration = 0f;
			List<RsUITweenAnimPlayer> playerList = enumerator.Value as List<RsUITweenAnimPlayer>;
			switch (uiState)
			{
			case UIState.HideAction:
				for (int j = 0; j < playerList.Count; j++)
				{
					RsUITweenAnimPlayer tweenPlayer = playerList[j];
					tweenPlayer.Play_Window_HideAction(false);
					maxDuration = Mathf.Max(maxDuration, tweenPlayer.WidgetHideActionTotalDuration);
				}
				LogTween("{0}._OnTweenPlayActionPriority Play_Window_HideAction!!!!!!", base.gameObject.name);
				break;
			default:
				yield break;
			case UIState.ShowAction:
				for (int i = 0; i < playerList.Count; i++)
				{
					RsUITweenAnimPlayer tweenPlayer = playerList[i];
					tweenPlayer.Play_Window_ShowAction(false);
					maxDuration = Mathf.Max(maxDuration, tweenPlayer.WidgetShowActionTotalDuration);
				}
				LogTween("{0}._OnTweenPlayActionPriority Play_Window_ShowAction!!!!!!", base.gameObject.name);
				break;
			}
			if (maxDuration > 0f)
			{
				yield return new WaitForSeconds(maxDuration);
			}
		}
		// The final state goes through the setter, so the Hide or Show case of the setter runs its
		// completion work.
		switch (uiState)
		{
		case UIState.HideAction:
			CurUIState = UIState.Hide;
			break;
		default:
			yield break;
		case UIState.ShowAction:
			CurUIState = UIState.Show;
			break;
		}
		LogTween("{0}._OnTweenPlayActionPriority Finish!!!", base.gameObject.name);
	}

	private IEnumerator _OnTweenPlayAction(UIState uiState, SortedDictionary<int, List<RsUITweenAnimPlayer>> dic)
	{
		LogTween("{0}._OnTweenPlayAction Start!!!", base.gameObject.name);
		float maxDuration = 0f;
		IDictionaryEnumerator enumerator = dic.GetEnumerator();
		// All groups start in the same frame, then a single wait covers the longest duration
		// overall. For example, 0.5 and 0.3 end with the final state at 0.5s.
		while (enumerator.MoveNext())
		{
			List<RsUITweenAnimPlayer> list = enumerator.Value as List<RsUITweenAnimPlayer>;
			switch (uiState)
			{
			case UIState.HideAction:
				for (int j = 0; j < list.Count; j++)
				{
					RsUITweenAnimPlayer tweenPlayer = list[j];
					tweenPlayer.Play_Window_HideAction(false);
					maxDuration = Mathf.Max(maxDuration, tweenPlayer.WidgetHideActionTotalDuration);
				}
				LogTween("{0}._OnTweenPlayAction Play_Window_HideAction!!!!!!", base.gameObject.name);
				continue;
			default:
				yield break;
			case UIState.ShowAction:
				for (int i = 0; i < list.Count; i++)
				{
					RsUITweenAnimPlayer tweenPlayer = list[i];
					tweenPlayer.Play_Window_ShowAction(false);
					maxDuration = Mathf.Max(maxDuration, tweenPlayer.WidgetShowActionTotalDuration);
				}
				LogTween("{0}._OnTweenPlayAction Play_Window_ShowAction!!!!!!", base.gameObject.name);
				continue;
			}
		}
		if (maxDuration > 0f)
		{
			yield return new WaitForSeconds(maxDuration);
		}
		switch (uiState)
		{
		case UIState.HideAction:
			CurUIState = UIState.Hide;
			break;
		default:
			yield break;
		case UIState.ShowAction:
			CurUIState = UIState.Show;
			break;
		}
		LogTween("{0}._OnTweenPlayAction Finish!!!", base.gameObject.name);
	}

	public void CalculateTotalDrawCall()
	{
	}

	public void SetRestrictInCamera()
    {
		// Constrains this window's own transform and ignores the root widget when measuring
		// bounds.
		SetRestrictInCamera(this.transform, true);
    }

	public virtual void SetRestrictInCamera(Transform targetTrans, bool ignoreRoot)
	{
		// Does nothing when no parent camera is found.
		Camera baseCamera = BaseCamera;
		if (baseCamera != null)
		{
			// The bounds start as a zero-size box at the first corner, so Encapsulate grows from a
			// real corner and not from the origin. z is flattened to 0 so only x and y matter.
			Vector3 firstCorner = baseCamera.ViewportToWorldPoint(tempViewLocalPos[0]);
			firstCorner.z = 0f;
			Bounds bounds = new Bounds(firstCorner, Vector3.zero);
			for (int i = 0; i < 4; i++)
			{
				Vector3 corner = baseCamera.ViewportToWorldPoint(tempViewLocalPos[i]);
				corner.z = 0f;
				bounds.Encapsulate(corner);
			}
			Bounds widgetBounds;
			if (ignoreRoot)
			{
				widgetBounds = NGUIMath.CalculateRelativeWidgetBoundsIgnoreRoot(targetTrans, targetTrans, false);
			}
			else
			{
				widgetBounds = NGUIMath.CalculateRelativeWidgetBounds(targetTrans, targetTrans, false, true);
			}
			// The widget bounds are relative to targetTrans and are taken to world space through
			// targetTrans.
			Vector3 worldMin = targetTrans.localToWorldMatrix.MultiplyPoint(widgetBounds.min);
			Vector3 worldMax = targetTrans.localToWorldMatrix.MultiplyPoint(widgetBounds.max);
			Vector2 minimum = new Vector2(worldMin.x, worldMin.y);
			Vector2 maximum = new Vector2(worldMax.x, worldMax.y);
			Vector2 cameraMin = new Vector2(bounds.min.x, bounds.min.y);
			Vector2 cameraMax = new Vector2(bounds.max.x, bounds.max.y);
			// ConstrainRect returns the shift that moves the widget rectangle inside the camera
			// rectangle. The position changes only when that shift is not zero.
			Vector3 offset = NGUIMath.ConstrainRect(minimum, maximum, cameraMin, cameraMax);
			if (offset.sqrMagnitude > 0f)
			{
				targetTrans.position += offset;
			}
		}
	}
}
