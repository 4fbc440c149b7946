/*
 * Login screen window that applies sub-states and handles a name-based login for non-live servers.
 * A sub-state requested before the window is shown is stored in TargetSubState and applied once
 * the show action finishes. Every sub-state change hides the guest button group and the local
 * login button.
 */
using UnityEngine;
using Valrinor.Internal;

public class RsUIWindowLoginMain : RsUIWindow
{
    public UIInput InputName;
    public RsUISubState SubState;

    public GameObject GuestLoginButtonGroup = null;

    protected string TargetSubState = string.Empty;

    public UIButton m_btnLocal;

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        RsUtil.SetActive(GuestLoginButtonGroup, false);
    }

    protected override void OnDestroyUI()
    {
        base.OnDestroyUI();
    }

    /// <summary>
    /// While shown the state applies at once; otherwise only the last requested name is kept for
    /// OnShowActionFinish.
    /// </summary>
    public void SetTargetSubState(eRsUISubState state)
    {
        if (CurUIState == UIState.Show)
            SetSubState(state.ToString());
        else
            TargetSubState = state.ToString();
    }

    void SetSubState(string stateName)
    {
        if (SubState != null)
            SubState.SetState(stateName);

        // Both branches hide the guest group, so it ends up hidden for every state name.
        if ( stateName != RsUIUtils.eRsUISubState_GetName( eRsUISubState.Login_Logo ) )
        {
            RsUtil.SetActiveWithTweenPlayer( GuestLoginButtonGroup, false );

        }
        else
        {
            RsUtil.SetActiveWithTweenPlayer( GuestLoginButtonGroup, false );
        }
        RsUtil.SetActive(m_btnLocal, false);
    }

    protected override void OnShowActionFinish()
    {
        base.OnShowActionFinish();

        SetSubState(TargetSubState);
    }

    #region Button Callback
    public void OnButton_LoginToServer()
    {
        // Live-server configuration refuses this login with a warning and nothing else.
        if (Valrinor.Internal.NZCore.instance.configuration.serverType == Valrinor.SDK.NZConfiguration.NZServerType.Live)
        {
            Debug.LogWarning("*** can not use editor to login live server ***");
            return;
        }

        if (InputName != null)
        {
            // A non-empty name becomes the network user ID before the platform start flow runs; an
            // empty one only shows a notice.
            if (InputName.value.Length > 0)
            {
                RsNetwork.Get.UserID = InputName.value;
                RsPlatformMgr.Get.DoPlatformStart(false);
            }
            else
            {
                RsString.Notice("Input UserName");
            }
        }
    }

    public void OnButton_LoginToLocal()
    {
    }

    public void OnButton_LoginKakao()
    {
    }

    public void OnButton_LoginGuest()
    {
    }



    /// <summary>
    /// Only changes the global game status.
    /// </summary>
    public void OnButton_LoginWelvevio()
    {
        //위이국 로그인 호출
        RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.Login_Welvevio;

    }

    #endregion //Button Callback
}
