/*
 * Drives the login scene. Awake counts and registers this object as the current start and
 * initializes global services. The Start coroutine then waits a frame, creates the login window,
 * selects the logo sub-state and sets the game status to Login. SetSubState switches between the
 * waiting panel and the login window, and shows the window either instantly or with its normal
 * transition.
 */
using UnityEngine;
using System.Collections;

public class RsStartLogin : RsStartBase
{

    public Camera           LoginCamera;
    public RsUIWindowPrefab LoginWindowPrefab;
    public UIPanel          WaitingLogPanel;       // 초기 시작 후 로딩이 완료되면 보인다..

    RsUIWindowLoginMain     LoginWindow = null;


    /// <summary>
    /// Returns null when the current start object is not a login start.
    /// </summary>
    public static RsStartLogin Get
    {
        get { return RsStartBase.CurrentStart as RsStartLogin; }
    }

    public override void Awake()
    {
        base.Awake();

        RsAppsFlyer.Init();

        // 글로벌 커먼은 여기서 초기화 해주자..
        RsUIGlobalCommon.Get.Init();

        RsLocalNotificationMgr.Get.RemoveNotificationAll();

    }


    public IEnumerator Start()
    {
        // Update 한번 지난 다음..
        yield return null;


        // Login화면의 윈도우를 생성한다..
        if (LoginCamera != null)
        {
            LoginWindow = LoginWindowPrefab.GetWindow<RsUIWindowLoginMain>(LoginCamera);
            yield return null;
        }
        else
        {
            RsDebug.Fabric_Critical_Exception("Login Camera is null");
        }

        // Runs even when the camera is missing; SetSubState then only hides the waiting panel,
        // because LoginWindow stays null.
        SetSubState(eRsUISubState.Login_Logo);

        RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.Login;
    }

    public void SetSubState(eRsUISubState subState, bool instant = false)
    {
        // None means no sub-state: show the waiting panel and close the login window if it is
        // showing.
        if (subState == eRsUISubState.None)
        {
            RsUtil.SetActive(WaitingLogPanel, true);

            if (LoginWindow != null)
            {
                if (LoginWindow.IsShowState == true)
                {
                    RsUIWindow.CloseWindow(LoginWindow);
                }
            }
            else
            {
            }
        }
        else
        {
            RsUtil.SetActive(WaitingLogPanel, false);

            if (LoginWindow != null)
            {
                LoginWindow.SetTargetSubState(subState);

                if( LoginWindow.IsShowState == false )
                {
					if (instant)
					{
						RsUIWindow.ForceShowWindow(LoginWindow);
					}
					else
					{
						RsUIWindow.ShowWindow(LoginWindow);
					}
                }
                
            }
            else
            {
            }
        }
    }

}
