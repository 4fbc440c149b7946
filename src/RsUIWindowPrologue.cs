/*
 * Drives the prologue loading screen. BeginLoading places the player and NPC figures, queues a
 * fixed chain of loading tasks ending in the main room scene, and turns on the loading state.
 * While loading, OnUpdateUI and taps on the dialogue both call OnClick_LoadingDialogue. That
 * starts a coroutine which cycles the NPC through the opening tip strings. Progress from the task
 * group reaches the shared loading context through SetProgressBar.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[ContextLinkAttribute(typeof(CDLoading))]
public class RsUIWindowPrologue : RsUIWindow
{
    public GameObject[] m_EventObjectList;
    public RsObjectHandler m_CharStare;
    public RsObjectHandler m_CharLoading;
    public RsObjectHandler m_NpcLoading;
    public GameObject m_NpcTalkObject;
    public UILabel m_NpcNameLabel;
    public UILabel m_NpcTalkLabel;
    public GameObject m_TouchObject;
    public GameObject m_SkipBtnObject;

    private RsProgressPrint m_ProgressPrint = null;
    public float m_fForceWaitingLoadTime = 10f; // 강제로 가짜 로딩 진행 시간
    private int m_nNpckID = 0;
    private int m_nNpcTalkNum = 0;
    /// <summary>
    /// Not read or filled in the code shown; the tip lines come from CDLoading's TipStringOpening1
    /// instead.
    /// </summary>
    private List<DBC_LoadingData> m_dbcNpcTalkList = new List<DBC_LoadingData>();
    private bool m_isLoading = false;
    private TypewriterEffect m_TypewriterEffect;

    /// <summary>
    /// Guard flag held true while changeLoadingString runs, so a tap or timer tick during the swap
    /// starts no second coroutine.
    /// </summary>
    private bool m_isChangingLoadingString = false;
    public float m_fChangeLoadingStringTime = 7f;
    private float m_fAutoChangeTimer = 0f;

    #region ICS_Loading
    public void SetCharacterObjectHandler()
    {
        if (null != m_CharStare)
        {
            m_CharStare.InitCustomObject(CDAccountCreate.Get);
            m_CharStare.SettingStartAnimInfo(Ref_AnimationLists.stare01);
        }
    }

    /// <summary>
    /// step may be null: the NPC id then falls back to 0 and neither figure is positioned or
    /// animated. m_isLoading must be set before OnClick_LoadingDialogue, because that method
    /// returns at once when the flag is false.
    /// </summary>
    public void BeginLoading(RsPrologueStep step, Vector3 posChar, Vector3 posNpc)
    {
        m_isLoading = true;

        RsNetworkTypeChecker.Get.Start();
        m_nNpcTalkNum = 0;

        m_nNpckID = (step != null) ? step.m_NpcID : 0;

        OnClick_LoadingDialogue();
        
        if (step != null)
        {
            // Start Animation setting
            if (null != m_CharLoading)
            {
                // posChar and posNpc are field coordinates; they are converted to UI space because
                // the figures sit in the UI layer.
                m_CharLoading.transform.position = RsCamera.FieldPos_To_UIPos(posChar);
                m_CharLoading.InitCustomObject(CDAccountCreate.Get);
                m_CharLoading.SettingStartAnimInfo(Ref_AnimationLists.walk01);
            }

            if (null != m_NpcLoading)
            {
                m_NpcLoading.transform.position = RsCamera.FieldPos_To_UIPos(posNpc);
                m_NpcLoading.DisplayNpcID = step.m_NpcID;
                m_NpcLoading.SettingStartAnimInfo(Ref_AnimationLists.walk01);
            }
        }
        
        if (null == m_ProgressPrint)
        {
            // Built once and reused on later calls. SetProgressBar receives its rate and writes it
            // into CDLoading as a percentage.
            m_ProgressPrint = new RsProgressPrint(SetProgressBar);
        }

        m_ProgressPrint.Output(1f);

        // Tasks run in list order: a first fake progress step, game data preload, eight window
        // groups built one by one, a second fake step lasting m_fForceWaitingLoadTime, the main
        // room scene load, and finally the prologue end.
        List<RsTask_Base> taskList = new List<RsTask_Base>();

        // Timeouts are in milliseconds, as the 5000 marked "5 sec" shows.
        int waitTimeout = 5000; // 5 sec
        taskList.Add(new RsTask_FakeProgressPrint(1f, waitTimeout));

        waitTimeout = 1000; // 1 sec
        taskList.Add(new RsTask_PreLoadingGameData(waitTimeout));

        waitTimeout = 5000; // 5 sec
        taskList.Add(new RsTask_MakeWindowGroup(waitTimeout, eRsWindowGroup.Room));

        waitTimeout = 5000; // 5 sec
        taskList.Add(new RsTask_MakeWindowGroup(waitTimeout, eRsWindowGroup.Craft));

        waitTimeout = 5000; // 5 sec
        taskList.Add(new RsTask_MakeWindowGroup(waitTimeout, eRsWindowGroup.Farming));

        waitTimeout = 5000; // 5 sec
        taskList.Add(new RsTask_MakeWindowGroup(waitTimeout, eRsWindowGroup.Popup));

        waitTimeout = 5000; // 5 sec
        taskList.Add(new RsTask_MakeWindowGroup(waitTimeout, eRsWindowGroup.Dye));

        waitTimeout = 5000; // 5 sec
        taskList.Add(new RsTask_MakeWindowGroup(waitTimeout, eRsWindowGroup.ZoneOpen));

        waitTimeout = 5000; // 5 sec
        taskList.Add(new RsTask_MakeWindowGroup(waitTimeout, eRsWindowGroup.Request));

        waitTimeout = 5000; // 5 sec
        taskList.Add(new RsTask_MakeWindowGroup(waitTimeout, eRsWindowGroup.Quest));

        waitTimeout = 5000; // 5 sec
        taskList.Add(new RsTask_FakeProgressPrint(m_fForceWaitingLoadTime, waitTimeout));
        taskList.Add(new RsTask_LoadingScene(eRsSceneType.MainRoom.ToString()));
        taskList.Add(new RsTask_EndPrologue());

        RsGlobalTimeMgr.Get.PauseBySystemMenu = false;

        if (RsTask.Get.BeginTaskGroup("RsUIWindowSynopsis.LoadingScene", m_ProgressPrint) == true)
        {
            // ------------------------------------------------------
            // 그룹 생성 처음의 경우
            RsTask.Get.AddTaskAtLastList(taskList);
            RsTask.Get.PlayTaskGroup("RsUIWindowSynopsis.LoadingScene");
        }
        else
        {
            // ------------------------------------------------------
            // 이미 그룹이 있다면
            RsTask.Get.AddTaskAtNextList(taskList);
            RsTask.Get.ApplyProgressPrint(m_ProgressPrint);
        }
    }

    public void SetActiveTouchObject(bool state)
    {
        RsUtil.SetActive(m_TouchObject, state);
        if( null != m_TouchObject )
        {
            // The true argument includes inactive children, so tween players under a hidden touch
            // object are still switched along with it.
            RsUITweenAnimPlayer[] tPlayers = m_TouchObject.GetComponentsInChildren<RsUITweenAnimPlayer>(true);
            for (int i=0; i<tPlayers.Length; ++i)
            {
                if( tPlayers[i] != null )
                {
                    tPlayers[i].SetActiveWithTween(state, false);
                }
            }
        }
    }


    public void ResetEventObject()
    {
        if (null != m_EventObjectList)
        {
            foreach (GameObject obj in m_EventObjectList)
            {
                if (null != obj)
                {
                    obj.SetActive(false);
                }
            }
        }
    }
    #endregion ~ICS_Loading

    #region UIEvents
    /// <summary>
    /// Resetting m_fAutoChangeTimer here means a manual tap also restarts the automatic countdown
    /// in OnUpdateUI.
    /// </summary>
    public void OnClick_LoadingDialogue()
    {
        if(!m_isLoading)
        {
            return;
        }

        if (m_isChangingLoadingString == true)
        {
            return;
        }

        m_fAutoChangeTimer = 0f;
        m_isChangingLoadingString = true;
        StartCoroutine(changeLoadingString());
    }

    public void OnClick_SkipAll()
    {
        RsPrologueMgr.Get.SkipPrologue();
    }
    #endregion ~UIEvents

    #region Private
    /// <summary>
    /// Hides the visible bubble and waits 0.2 s for its tween, then shows the next tip and advances
    /// the index with wraparound. With three tips the order is 0, 1, 2, 0. The guard flag is
    /// cleared only after a further 0.2 s.
    /// </summary>
    private IEnumerator changeLoadingString()
    {
        if (null == m_NpcTalkObject)
        {
            yield break;
        }

        if (m_NpcTalkObject.activeSelf)
        {
            RsUtil.SetActiveWithTweenPlayer(m_NpcTalkObject, false);
            yield return new WaitForSeconds(0.2f);
        }

        // With no tip strings, nothing is shown, but the flag is still cleared after the final
        // wait.
        if (null != CDLoading.Get.TipStringOpening1 && CDLoading.Get.TipStringOpening1.Count > 0)
        {
            if (null != m_TypewriterEffect)
            {
                m_TypewriterEffect.ResetToBeginning();
            }

            DBC_NpcData tNPCData = DBC_NpcData.GetData(m_nNpckID);
            if (null != tNPCData)
            {
                RsUtil.SetLabelText(m_NpcNameLabel, tNPCData.NpcName);
            }

            RsUtil.SetLabelText(m_NpcTalkLabel, RsString.GetWithFormat(this, CDLoading.Get.TipStringOpening1[m_nNpcTalkNum], string.Empty));
            RsUtil.SetActiveWithTweenPlayer(m_NpcTalkObject, true);

            ++m_nNpcTalkNum;
            // Wraps the index back to 0 after the last tip, so the list repeats for as long as
            // loading lasts.
            if (CDLoading.Get.TipStringOpening1.Count <= m_nNpcTalkNum)
            {
                m_nNpcTalkNum = 0;
            }
        }

        yield return new WaitForSeconds(0.2f);
        m_isChangingLoadingString = false;
    }

    /// <summary>
    /// rate is a fraction; 0.5 becomes CurPercent 50 against a fixed MaxPercent of 100. IgnoreTip
    /// is not used.
    /// </summary>
    private void SetProgressBar(float rate, bool IgnoreTip)
    {
        CDLoading.Get.CurPercent = rate * 100f;
        CDLoading.Get.MaxPercent = 100f;
    }

	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();

        SetContext(CDLoading.Get);
        // Loading stays off until BeginLoading, so taps and timer ticks do nothing before then.
        m_isLoading = false;

        // m_NpcTalkLabel must be assigned here; the typewriter component may be missing, and
        // changeLoadingString checks for that.
        m_TypewriterEffect = m_NpcTalkLabel.GetComponent<TypewriterEffect>();
	}

    protected override void OnUpdateUI()
    {
        base.OnUpdateUI();

        if (m_isLoading)
        {
            m_fAutoChangeTimer += Time.deltaTime;
            // With the default 7 s, a new tip appears about every 7 s with no taps. The timer is
            // reset only inside OnClick_LoadingDialogue.
            if (m_fChangeLoadingStringTime <= m_fAutoChangeTimer && !m_isChangingLoadingString)
            {
                OnClick_LoadingDialogue();
            }
        }
    }

	protected override void OnHideAfter()
	{
		base.OnHideAfter();

        // The network type checker is started only in BeginLoading, so it is stopped only when
        // loading actually began.
        if (m_isLoading)
        {
            RsNetworkTypeChecker.Get.Stop();
        }
	}
    #endregion ~Private
}
