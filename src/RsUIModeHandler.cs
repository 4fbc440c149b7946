/*
 * Lets a UI element drive one UI mode chosen by name. Awake turns modeName into an eRsUIMode once.
 * InitMode, BeginMode, EndMode, ForceEndMode and SecondMode each run now, or after WaitSeconds
 * through Invoke by name. BeginMode and EndMode first pass a tutorial input gate. BeginMode and
 * SecondMode also refuse the None mode and modes blocked by the window manager's limit check.
 */
using UnityEngine;

public class RsUIModeHandler : MonoBehaviour
{
    //
    // 이제 스트링 추가 구문으로 디버그 UI에서 추가할 수 있습니다.
    // 관련하여 이런저런 툴에서도 버튼에 스트링만 입력하면 등록할 수 있어서
    // 더 이상 코드에서 이넘으로 만드실 필요가 없슴미다.
    //
    protected eRsUIMode mode = eRsUIMode.None; // 지정된 모드

    /// <summary>
    /// This is read only in Awake, so changing it later does not change mode.
    /// </summary>
    public string modeName = "None";
    public float WaitSeconds = 0.0f;

    public void Awake()
    {
        // Null or empty names fall back to "None", which gives eRsUIMode.None.
        if (string.IsNullOrEmpty(modeName))
            modeName = "None";

        mode = RsUIUtils.eRsUIMode_GetValue(modeName);
    }

    public void InitMode()
    {
        if (WaitSeconds <= 0.0f)
        {
            Do_InitMode();
        }
        else
        {
            Invoke("Do_InitMode", WaitSeconds);
        }
    }

    protected void Do_InitMode()
    {
        // InitMode initializes the mode before beginning it. The other entry points only begin,
        // end or reopen it.
        RsUIMode.Init(mode);
        RsUIMode.Begin(mode, RsUIMode.eOption.useWindowTask);
    }

    public void BeginMode()
    {
        // When checkInput is true the click is ignored.
        bool checkInput = false;

        // During a tutorial, a click is ignored while the camera moves or more than one finger
        // touches. It is accepted only when this object's name equals one of the two tutorial
        // target button names. Example: target "BtnA" and this object "BtnB" means the click is
        // ignored.
        if (Constants.IsStartTutorial && RsTutorialManager.GET != null)
        {
			if(RsTutorialManager.GET.OnCameraMoving || Input.touchCount > 1)
			{
				checkInput = true;
			}
			else
			{
				if(Constants.TUTO_Target_ButtonName.Equals(gameObject.name) || RsTutorialManager.GET.Click_Target_Button_Name.Equals(gameObject.name))
				{
					checkInput = false;
				}
				else
				{
					checkInput = true;
				}
			}
        }

        if (!checkInput)
        {
            // BeginMode is a no-op when the name did not resolve to a real mode.
            if (mode == eRsUIMode.None)
            {
                return;
            }

            // 윈도우 매니저 비주얼락
            if( RsUIGlobalWindowMgr.Get.IsCheckLimitOption( mode , true ) )
                return;

            if (WaitSeconds <= 0.0f)
            {
                Do_BeginMode();
            }
            else
            {
                Invoke("Do_BeginMode", WaitSeconds);
            }
        }
    }

    protected void Do_BeginMode()
    {
        RsUIMode.Begin(mode, RsUIMode.eOption.useWindowTask);
    }

    public void EndMode()
    {
        bool checkInput = false;

        // This is the same tutorial gate as in BeginMode. EndMode has no None or limit check after
        // it.
        if (Constants.IsStartTutorial && RsTutorialManager.GET != null)
        {
			if(RsTutorialManager.GET.OnCameraMoving || Input.touchCount > 1)
			{
				checkInput = true;
			}
			else
			{
				if(Constants.TUTO_Target_ButtonName.Equals(gameObject.name) || RsTutorialManager.GET.Click_Target_Button_Name.Equals(gameObject.name))
				{
					checkInput = false;
				}
				else
				{
					checkInput = true;
				}
			}
        }

        if (!checkInput)
        {
            if (WaitSeconds <= 0.0f)
            {
                Do_EndMode();
            }
            else
            {
                Invoke("Do_EndMode", WaitSeconds);
            }
        }
    }

    protected void Do_EndMode()
    {
        RsUIMode.End(mode, RsUIMode.eOption.useWindowTask);
    }

    public void ForceEndMode()
    {
        if (WaitSeconds <= 0.0f)
        {
            Do_ForceEndMode();
        }
        else
        {
            Invoke("Do_ForceEndMode", WaitSeconds);
        }
    }

    protected void Do_ForceEndMode()
    {
        // ForceEnd takes no mode and skips the tutorial gate.
        RsUIMode.ForceEnd();
    }

    // 두번 열때!
    public void SecondMode()
    {
        // SecondMode has no tutorial gate but keeps BeginMode's None and limit checks.
        if (mode == eRsUIMode.None)
        {
            return;
        }

        if (RsUIGlobalWindowMgr.Get.IsCheckLimitOption(mode, true))
            return;

        if (WaitSeconds <= 0.0f)
        {
            Do_SecondMode();
        }
        else
        {
            Invoke("Do_SecondMode", WaitSeconds);
        }
    }

    protected void Do_SecondMode()
    {
        RsUIMode.SecondMode(mode, RsUIMode.eOption.useWindowTask);
    }
}
