/*
 * Top HUD of the room edit mode: it shows the profile image and the anchors of the heart, gold and
 * cash counters, and it opens the cash shop on the matching tab, the profile window and the
 * perfume-slot windows. OnShowAfter writes the user's profile URL into CDEditMode and sets that as
 * the window context. OnAwakeUI builds a PerfumeNoticeCtrl bound to the notice widget. Each
 * OnUpdateUI tick then advances it, and AddPerfumeNotice queues entries into it. The controller
 * shows one notice at a time through SHOW, WAIT and CLOSE phases timed against Time.time. It then
 * pops the next notice or reports to the user's perfume data.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.GameContext;


[ContextLinkAttribute(typeof(CDEditMode))]
public class RsUIWindowRoomTop : RsUIWindow
{
	public UITexture m_MainProfile = null;
	public GameObject m_EditHeartStart = null;
	public GameObject m_EditGoldStart = null;
	public GameObject m_EditCashStart = null;
	public GameObject[] m_PerfumeSlotBtns = null;
	public RsUIPerfumeNotice m_UIPerfumeNotice = null;
	/// <summary>
	/// Reassigned from GetComponent in OnShowAfter, so SetSubState uses the component found at the
	/// last show.
	/// </summary>
	public RsUISubState       SubState ;

	public RsUIUrlImageLoader	m_UrlLoader = null ;

	/// <summary>
	/// 경험치부족 또는 업그레이드 알림창 보여주는 시간
	/// </summary>
	public float m_PerfumeNoticeTime = 2.0f;

	private PerfumeNoticeCtrl m_PerfumeNoticeCtrl = null;

	/// <summary>
	/// Each of the three anchors falls back to the window's own position when its object is not
	/// assigned.
	/// </summary>
	public Vector3 EditHeartWorldPos
	{
		get
		{
			if(m_EditHeartStart != null)
				return m_EditHeartStart.transform.position;

			return MyTransform.position;
		}
	}

	public Vector3 EditGoldWorldPos
	{
		get
		{
			if(m_EditGoldStart != null)
				return m_EditGoldStart.transform.position;

			return MyTransform.position;
		}
	}

	public Vector3 EditCashWorldPos
	{
		get
		{
			if(m_EditCashStart != null)
				return m_EditCashStart.transform.position;

			return MyTransform.position;
		}
	}

	public void SetProfileImageToUrl(string Url)
	{
		// The URL is stored even when empty; only the widget's visibility changes here, and the
		// texture is assigned by SetProfileImageToTexture.
		CDEditMode.Get.MainProfileUrl = Url;

		if (m_MainProfile != null)
		{
			if (!string.IsNullOrEmpty(Url))
			{
				RsUtil.SetActive(m_MainProfile, true);
			}
			else
			{
				RsUtil.SetActive(m_MainProfile, false);
			}
		}
	}

	public void SetProfileImageToTexture(Texture2D tex)
	{
		if (m_MainProfile != null)
		{
			if (tex != null)
			{
				RsUtil.SetActive(m_MainProfile, true);
				m_MainProfile.mainTexture = tex;
			}
			else
			{
				RsUtil.SetActive(m_MainProfile, false);
			}
		}
	}


	public void	ReLoadUrlImageLoader()
	{
		// Reloads from the URL last stored in CDEditMode, not from the user profile.
		RsUtil.SetProfileImage( CDEditMode.Get.MainProfileUrl , m_UrlLoader , null ) ;		
	}



	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();

		// The controller is created once. Init, which creates the queue and takes its timings from
		// the widget, runs only when m_UIPerfumeNotice is assigned; the wait time comes from
		// m_PerfumeNoticeTime as it was at awake.
		if (m_PerfumeNoticeCtrl == null)
		{
			m_PerfumeNoticeCtrl = new PerfumeNoticeCtrl();
		}

		if (m_UIPerfumeNotice != null)
			m_PerfumeNoticeCtrl.Init(m_UIPerfumeNotice, m_PerfumeNoticeTime);
	}


    protected override void OnShowBefore()
    {
        base.OnShowBefore();

    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();


        string      Url = RsGlobalUserMgr.Get.MyData.Profile.GetMainProfileUrl();


        // The URL is written to CDEditMode before the window context is set to that same object.
        CDEditMode.Get.MainProfileUrl = Url;

		SetContext (CDEditMode.Get);


        SubState = GetComponent<RsUISubState>();


    }


    protected override void OnShowActionFinish()
    {
        base.OnShowActionFinish();
    }

    protected override void OnHideBefore()
    {
        base.OnHideBefore();

    }
    protected override void OnHideAfter()
    {
        base.OnHideAfter();
    }

    public void OnToggle_RandomCharMoveProcess()
    {

    }

    public void OnButton_MyProfile()
    {
		// The profile window is blocked while the current field is the Square.
		if (ObjectManager.instance != null && ObjectManager.instance.CurFieldType == FieldType.Square)
			return;

		RsUIWindow.ShowWindow(RsUIMode.WindowProfile);
	}


	public void		OnButton_MoveCashShop_Gold()
	{
		RsUIMode.WindowShopCash.SetCashShopTab( Type_ShopTapType.GOLD ) ;

		RsUIMode.Begin(eRsUIMode.Shop_Cash, RsUIMode.eOption.useWindowTask);
	}

	public void		OnButton_MoveCashShop_Heart()
	{
		RsUIMode.WindowShopCash.SetCashShopTab( Type_ShopTapType.HEART ) ;

		RsUIMode.Begin(eRsUIMode.Shop_Cash, RsUIMode.eOption.useWindowTask);
	}

	public void		OnButton_MoveCashShop_Cash()
	{
		RsUIMode.WindowShopCash.SetCashShopTab( Type_ShopTapType.CASH ) ;

		RsUIMode.Begin(eRsUIMode.Shop_Cash, RsUIMode.eOption.useWindowTask);
	}

	public void OnButton_PerfumeSlot(GameObject go)
	{
		if (go != null)
		{
			// IndexOf gives -1 for a button that is not in m_PerfumeSlotBtns, and that -1 is
			// passed on to SetInfo.
			int index = System.Array.IndexOf<GameObject>(m_PerfumeSlotBtns, go);
			RsUIMode.WindowPerfumeRemove.SetInfo(index);
		}
	}

    public void OnButton_DecoDetail()
    {
        if (ObjectManager.instance.InRoom == true)
            return;

        RsUIWindow Window = RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindow>(eRsWindowType.Room_Hud_ToolTip_Deco);

        if (null != Window)
            RsUIWindow.ToggleWindow(Window);
    }

    public void SetSubState(eRsUISubState mState)
    {
        SubState.SetState(mState, false);
    }

	protected override void OnUpdateUI()
	{
		base.OnUpdateUI();
		if (m_PerfumeNoticeCtrl != null)
		{
			m_PerfumeNoticeCtrl.UpdateCtrl();
		}
	}

	public void AddPerfumeNotice(int itemId, int slotIndex)
	{
		if (m_PerfumeNoticeCtrl != null)
			m_PerfumeNoticeCtrl.Add(itemId, slotIndex);

		// The removal window is closed after queuing the notice so the notice is not hidden behind
		// it.
		if (RsUIMode.WindowPerfumeRemove.IsShowWindow == true)
		{
			// 호출 후 창 닫기
			RsUIWindow.CloseWindow(RsUIMode.WindowPerfumeRemove);
		}
	}

	public bool IsUpdatePerfumeNotice()
	{
		if (m_PerfumeNoticeCtrl != null)
		{
			return m_PerfumeNoticeCtrl.IsUpdate;
		}
		return false;
	}


	/// <summary>
	/// 경험치부족 또는 업그레이드 알림창 contrall 제어 class
	/// </summary>
	private class PerfumeNoticeCtrl
	{
		private enum NoticeStatus
		{
			NONE, SHOW, WAIT, CLOSE
		}
		/// <summary>
		/// MemberwiseClone copies both ints, so Current does not share the entry removed from the
		/// queue.
		/// </summary>
		private class NoticeData : System.ICloneable
		{
			public int ItemId = 0;
			public int SlotIndex = 0;

			public NoticeData(int itemId, int slotIndex)
			{
				this.ItemId = itemId;
				this.SlotIndex = slotIndex;
			}
			public object Clone()
			{
				NoticeData data = (NoticeData)this.MemberwiseClone();
				return data;
			}
		}

		private NoticeStatus CurrentStatus = NoticeStatus.NONE;

		private List<NoticeData> NoticeItems = null;
		private System.Action<int, int> ShowFunc = null;
		private System.Action CloseFunc = null;
		private NoticeData Current = null;

		private float Duration = 2.0f;
		private float ShowDuration = 0;
		private float CloseDuration = 0;
		/// <summary>
		/// Time.time at which the current phase began, or 0 when idle; Add treats Current null with
		/// UpdateTime 0 as idle.
		/// </summary>
		private float UpdateTime = 0;

		// 업데이트 가능한게 남았는지
		public bool IsUpdate
		{
			get
			{
				if (NoticeItems != null)
				{
					// True while notices are queued, one is waiting to show, or a phase is still
					// running.
					return (NoticeItems.Count > 0 || Current != null || UpdateTime > 0);
				}
				return false;
			}
		}

		public void Init(RsUIPerfumeNotice UIPerfumeNotice, float duration)
		{
			if (NoticeItems == null)
			{
				NoticeItems = new List<NoticeData>();
			}
			NoticeItems.Clear();
			ShowFunc = UIPerfumeNotice.ShowUI;
			CloseFunc = UIPerfumeNotice.CloseUI;
			Duration = duration;
			ShowDuration = UIPerfumeNotice.ShowDuration;
			CloseDuration = UIPerfumeNotice.CloseDuration;
		}

		public void Add(int itemId, int slotIndex)
		{
			// A notice is skipped only if its ItemId is already in the queue; one being shown does
			// not block a new one.
			if (NoticeItems.Find(d => d.ItemId == itemId) == null)
			{
				NoticeItems.Add(new NoticeData(itemId, slotIndex));
				// When a notice is running, the next pop happens in UpdateClose once it finishes.
				if (Current == null && UpdateTime == 0)
				{
					// 현재 업데이트 중이지 않으면
					Pop();
				}
			}
		}

		private void Pop()
		{
			if (NoticeItems.Count > 0)
			{
				Current = (NoticeData)NoticeItems[0].Clone();
				NoticeItems.RemoveAt(0);
			}
		}

		public void UpdateCtrl()
		{
			if (Current != null)
			{
				// Until the asset-bundle status is reached, Current stays set, so the show is
				// retried every frame.
				if (RsGlobalGameStatusMgr.Get.CurrentStatusIsAssetBundleAfter == false)
				{
					return;
				}
				if (ShowFunc != null)
				{
					ShowFunc(Current.ItemId, Current.SlotIndex);
				}
				Current = null;
				// Example: shown at t=10 with ShowDuration 0.5, Duration 2 and CloseDuration 0.3,
				// the notice enters WAIT on the first frame at or after 10.5, CLOSE at or after
				// 12.5, and closes at or after 12.8.
				UpdateTime = UnityEngine.Time.time;
				CurrentStatus = NoticeStatus.SHOW;
			}
			switch (CurrentStatus)
			{
				case NoticeStatus.SHOW:
					UpdateShow();
					break;
				case NoticeStatus.WAIT:
					UpdateWait();
					break;
				case NoticeStatus.CLOSE:
					UpdateClose();
					break;
			}
		}

		private void UpdateShow()
		{
			if (UpdateTime > 0 && (UnityEngine.Time.time - UpdateTime) >= ShowDuration)
			{
				UpdateTime = UnityEngine.Time.time;
				CurrentStatus = NoticeStatus.WAIT;
			}
		}

		private void UpdateWait()
		{
			if(UpdateTime > 0 && (UnityEngine.Time.time - UpdateTime) >= Duration)
			{
				UpdateTime = UnityEngine.Time.time;
				CurrentStatus = NoticeStatus.CLOSE;
			}
		}

		private void UpdateClose()
		{
			if(UpdateTime > 0 && (UnityEngine.Time.time - UpdateTime) >= CloseDuration)
			{
				// Resetting to 0 marks the controller idle. If a notice is popped, the next
				// UpdateCtrl shows it. Otherwise IsUpdate is false here, since the queue is empty,
				// Current is null and UpdateTime is 0.
				UpdateTime = 0;
				CurrentStatus = NoticeStatus.NONE;
				if (CloseFunc != null)
				{
					CloseFunc();
				}

				if (NoticeItems.Count > 0)
				{
					Pop();
				}
				else
				{
					RsGlobalUserMgr.Get.MyData.Perfume.UpdateShowPerfume(IsUpdate);
				}
			}
		}

	}
}
