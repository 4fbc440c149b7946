/*
 * Runs the animated lucky box opening that sits between the purchase and the result screen.
 * OnShowLuckyBoxOpen clears the skip flag, queues _LuckyBoxProcess on RsTask and starts _PlaySound
 * as a coroutine. The process waits WaitStarting seconds, then for each result shows the
 * capsule-open window and then the item-show window, holding each one with a force-wait timer and
 * an auto-next timer. OnButton_Next and OnButton_Skip only set flags that the process polls each
 * frame. Every path ends in ShowLuckyBoxResult, and hiding this window stops any looping sounds
 * that _PlaySound kept.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZenteDex.GameData;

public class RsUIWindowLuckyBoxLoading : RsUIWindow
{
	/// <summary>
	/// Steps of the per-result loop: Start or Next shows the capsule window, Open moves on to the
	/// show window, and Show ends the current result.
	/// </summary>
	private enum Phase
	{
		Start = 0,
		Open,
		Show,
		Next,
	}

	/// <summary>
	/// One staged sound: SoundDelay counts seconds from the start of _PlaySound, and isBGM picks
	/// PlayBGM over Play.
	/// </summary>
	[System.Serializable]
	public class LuckyBoxBGMSound
	{
		public AudioSource	SoudnPrefab;
		public float		SoundDelay = 0.0f;

		[HideInInspector]
		public AudioSource m_instance	= null;
		[HideInInspector]
		public float	   m_timer	= 0.0f;
		[HideInInspector]
		public bool        m_play   = false;
		
		public bool         isBGM   = true;
	}

	public RsUIEffectHandler[]		m_Eff_Good_feelings;

	public GameObject				m_CountRootObj;
	public UILabel					m_CountLabel;

	/// <summary>
	/// Seconds. A force wait is the least time before Next is honoured; an auto-next is when the
	/// step moves on with no input.
	/// </summary>
	public float WaitStarting		= 4.0f;
	public float OpenForceWait		= 1.4f;
	public float OpenAutoNext		= 60.0f;
	public float ShowForceWait		= 0.8f;
	public float ShowAutoNext		= 2.5f;

	public LuckyBoxBGMSound[]		m_LuckyBoxBGMSounds = null;

	bool m_bSkip;
	bool m_bNext;
	protected System.WeakReference mWeaksoundInst;

	
	/// <summary>
	/// The getter returns null once the weakly held source is gone; the setter clears the reference
	/// on null and otherwise replaces it only when given a different source.
	/// </summary>
	protected AudioSource soundInst
	{
		get { return (mWeaksoundInst != null && mWeaksoundInst.Target != null) ? mWeaksoundInst.Target as AudioSource : null; }
		set
		{
			if (value != null)
			{
				if (mWeaksoundInst == null || soundInst != value)
				{
					mWeaksoundInst = new System.WeakReference(value);
				}
				else
				{
					AudioSource _sound = mWeaksoundInst.Target as AudioSource;
					if (_sound != value)
						mWeaksoundInst = new System.WeakReference(value);
				}
			}
			else
			{
				mWeaksoundInst = null;
			}
		}
    }


    public void OnShowGoodFeelingEffect()
    { 
        // The effects are spawned only when the manager reports a super-rare result; OnShowAfter
        // despawns them again.
        if (false == RsLuckyBoxMgr.Get.HasSuperRareResult)
            return;

        if (m_Eff_Good_feelings != null)
        {
            for (int idx = 0; idx < m_Eff_Good_feelings.Length; idx++)
            {
                m_Eff_Good_feelings[idx].Effect_Spawn();
            }
        }
    }

	protected override void OnShowBefore()
	{
		base.OnShowBefore();

		if (RsLuckyBoxMgr.Get.UseTenLuckyBox == true)
		{
			RsUtil.SetActive(m_CountRootObj, true);
			RsUtil.SetLabelText(m_CountLabel, RsLuckyBoxMgr.Get.LBGoodsResultCount.ToString());
		}
		else
		{
			RsUtil.SetActive(m_CountRootObj, false);
		}
	}

	protected override void OnShowAfter()
	{
		base.OnShowAfter();

		if (m_Eff_Good_feelings != null)
		{
			for (int idx = 0; idx < m_Eff_Good_feelings.Length; idx++)
			{
				m_Eff_Good_feelings[idx].Effect_Despawn();
			}
		}
	}

	protected override void OnHideBefore()
	{
		base.OnHideBefore();

		StopSoundAll();
	}

	public void OnShowLuckyBoxOpen()
	{
		// Cleared first so that a skip pressed in an earlier run does not end this one at once.
		m_bSkip = false;
		RsTask.Get.AddTaskAtNext(new RsTask_Enumerator(_LuckyBoxProcess(), 100, 0));
		StartCoroutine(_PlaySound());
	}

	IEnumerator _PlaySound()
	{
		StopSoundAll();

		if (m_LuckyBoxBGMSounds == null)
			yield break;

		for (int idx = 0; idx < m_LuckyBoxBGMSounds.Length; idx++)
		{
			m_LuckyBoxBGMSounds[idx].m_timer = Time.realtimeSinceStartup;
		}

		float fspendtime = 0.0f;
		int   ncnt = m_LuckyBoxBGMSounds.Length;

		// ncnt drops by one for each entry started, so the loop yields every frame until all
		// entries have played; with delays 0 and 1.5 it ends about 1.5 s in.
		while (0.0f < ncnt)
		{
			for (int idx = 0; idx < m_LuckyBoxBGMSounds.Length; idx++)
			{
				fspendtime = Time.realtimeSinceStartup - m_LuckyBoxBGMSounds[idx].m_timer;
				if (m_LuckyBoxBGMSounds[idx].SoundDelay <= fspendtime && m_LuckyBoxBGMSounds[idx].m_play == false)
				{
					AudioSource sound = null;

					if (m_LuckyBoxBGMSounds[idx].isBGM)
					{
						sound = RsSoundMgr.Get.PlayBGM(m_LuckyBoxBGMSounds[idx].SoudnPrefab);
					}
					else
					{
						sound = RsSoundMgr.Get.Play(m_LuckyBoxBGMSounds[idx].SoudnPrefab);
					}

					if (sound.loop==true)
					{
						m_LuckyBoxBGMSounds[idx].m_instance	= sound;
					}

					m_LuckyBoxBGMSounds[idx].m_play = true;	

					ncnt--;
				}
			}
			yield return true;
		}

	}

	void StopSoundAll()
	{
		if (m_LuckyBoxBGMSounds == null)
			return;

		for (int idx = 0; idx < m_LuckyBoxBGMSounds.Length; idx++)
		{
			m_LuckyBoxBGMSounds[idx].m_timer	= 0.0f;
			m_LuckyBoxBGMSounds[idx].m_play		= false;

			if (null != m_LuckyBoxBGMSounds[idx].m_instance)
			{
				if (null != RsSoundMgr.Get)
				{
					RsSoundMgr.Get.Stop(m_LuckyBoxBGMSounds[idx].m_instance.transform);
				}
				m_LuckyBoxBGMSounds[idx].m_instance = null;
			}
		}

	}

	IEnumerator _LuckyBoxProcess()
	{
		Phase phase = Phase.Start;

		RsUIWindowLuckyBoxOpen boxOpenWindow = RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowLuckyBoxOpen>(eRsWindowType.LuckyBox_Progress_Open);
		RsUIWindowLuckyBoxShow boxResultWindow = RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowLuckyBoxShow>(eRsWindowType.LuckyBox_Show);

		var fWait = WaitStarting;
		while (0.0f < fWait)
		{
			// A skip during the starting wait goes straight to the results.
			if (m_bSkip)
			{
				ShowLuckyBoxResult();
				yield break;
			}

			fWait -= RealTime.deltaTime;
			yield return null;
		}

		// If either step window is missing, the animated steps are left out and the results are
		// shown directly.
		if (null == boxOpenWindow || null == boxResultWindow)
		{
			ShowLuckyBoxResult();
			yield break;
		}

		float			fForceWait	= 0.0f;
		float			fAutoNext	= 0.0f;
		RsUIWindow		window		= null;

		int				capsuleOpenCnt = 0;

		List<DBC_LBGoods>				results = RsLuckyBoxMgr.Get.GetResultList();
		for (int idx = 0; (idx < results.Count); idx++)
		{
			DBC_LBGoods dbcGoods = results[idx];
			for (;;)
			{
				if (phase == Phase.Start || phase == Phase.Next)
				{
					window			= boxOpenWindow;
					fForceWait		= this.OpenForceWait;
					fAutoNext		= this.OpenAutoNext;

					phase = Phase.Open;

					boxOpenWindow.SetCapsule(dbcGoods);
				}
				else
				if (phase == Phase.Open)
				{
					window			= boxResultWindow;
					fForceWait		= this.ShowForceWait; 
					fAutoNext		= this.ShowAutoNext;

					phase	= Phase.Show;
					boxResultWindow.ShowWindowLuckyboxShow(dbcGoods);

					// With ten results, the label reads 9 after the first item is shown and 0
					// after the last.
					capsuleOpenCnt++;

					// 10연차일 경우 카운트 다운
					if (RsLuckyBoxMgr.Get.UseTenLuckyBox == true)
					{
						if (null != m_CountLabel)
						{
							RsUtil.SetActiveWithTweenPlayer(m_CountLabel.gameObject, false, true);
							RsUtil.SetActiveWithTweenPlayer(m_CountLabel.gameObject, true);
						}

						RsUtil.SetLabelText(m_CountLabel, string.Format("{0}", (RsLuckyBoxMgr.Get.LBGoodsResultCount - capsuleOpenCnt).ToString()));
					}
				}
				else
				if (phase == Phase.Show)
				{
					phase = Phase.Next;
					break;
				}

				m_bNext = false;
				for (;;)
				{
					if (m_bSkip)
					{
						ShowLuckyBoxResult();
						yield break;
					}
					// m_bNext is cleared on every frame it is not acted on, so a press during the
					// force wait is dropped. With 1.4 and 60, a press at 1.0 s is ignored, a press
					// at 2.0 s advances, and with no press the step advances at 60 s.
					if ( (true == m_bNext && fForceWait <= 0.0f) || fAutoNext <= 0.0f)
						break;
					m_bNext = false;
					fForceWait -= RealTime.deltaTime;
					fAutoNext -= RealTime.deltaTime;
					
					yield return null;
				}
				
				// The current step window closes before the next step shows its own window.
				RsUIWindow.CloseWindow(window);
				yield return null;
			}
		}

		yield return new WaitForSeconds(0.1f);
		ShowLuckyBoxResult();
	}

	public void OnButton_Skip()
	{ 
		m_bSkip = true;
	}

	public void OnButton_Next()
	{
		m_bNext = true;
	}

	void ShowLuckyBoxResult()
	{
		RsUIWindowLuckyBoxResult resultWindow = RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowLuckyBoxResult>(eRsWindowType.LuckyBox_Result);
		RsUIWindow.ShowWindow(resultWindow);

		RsUIWindowLuckyBoxOpen progressWindow = RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowLuckyBoxOpen>(eRsWindowType.LuckyBox_Progress_Open);
		RsUIWindow.CloseWindow(progressWindow);

		RsUIWindowLuckyBoxShow progressShowWindow = RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowLuckyBoxShow>(eRsWindowType.LuckyBox_Show);
		RsUIWindow.CloseWindow(progressShowWindow);

		RsUIWindow.CloseWindow(this);
	}

}
