using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;

using UnityEngine;


public class RsUIWindowHandler : MonoBehaviour 
{
  public float WaitSeconds = 0.0f;

	/// 처음 시작시 미리 지정된 윈도우
	[HideInInspector]
	public string windowName = string.Empty;

	/// 윈도우 표시 시 함께 전달할 SubState
	public string CustomSubState = string.Empty;

	/// 현재 오브젝트의 WindowType의 Show/Hide를 호출 (windowname 참조)
	public void CurrentType_Show()
	{
		eRsWindowType tmpType = RsUIUtils.eRsWindowType_GetValue(windowName);

		// The limit check runs only if the manager already exists. Hide skips the check entirely.
		if (RsUIGlobalWindowMgr.IsInstancing && RsUIGlobalWindowMgr.Get.IsCheckLimitOption(tmpType, true) )
		{
			return;
		}

    if (WaitSeconds <= 0.0f)
    {
      Do_CurrentType_Show();
    }
    else
    {
      // Invoke uses the method name, so the Do_ methods must keep their names. A delayed call runs
      // on this object, which must still be active when it fires.
      Invoke("Do_CurrentType_Show", WaitSeconds);
    }
  }
  /// <summary>
  /// windowName 윈도우를 표시하는 함수
  /// </summary>
  protected void Do_CurrentType_Show()
  {
    RsUIGlobalWindowMgr.Get.ShowWindow(windowName, true, CustomSubState);
  }

  /// 현재 오브젝트의 WindowType의 Show/Hide를 호출 (windowname 참조)
  public void CurrentType_Hide()
	{
    if (WaitSeconds <= 0.0f)
    {
      Do_CurrentType_Hide();
    }
    else
    {
      Invoke("Do_CurrentType_Hide", WaitSeconds);
    }
  }
  /// <summary>
  /// windowName 윈도우를 숨기는 함수
  /// </summary>
  protected void Do_CurrentType_Hide()
  {
    RsUIGlobalWindowMgr.Get.ShowWindow(windowName, false, CustomSubState);
  }

  /// 현재 오브젝트의 WindowType의 Toggle을 호출 (windowname 참조)
  public void CurrentType_Toggle()
	{
		eRsWindowType tmpType = RsUIUtils.eRsWindowType_GetValue(windowName);

		// 경우에따라 윈도우잠금 유무를 판단하여 예외처리
		if (!RsUIGlobalWindowMgr.Get.IsShowWindow(tmpType))
		{
			if (RsUIGlobalWindowMgr.Get.IsCheckLimitOption(tmpType, true))
			{
				return;
			}
		}

    if (WaitSeconds <= 0.0f)
    {
      Do_CurrentType_Toggle();
    }
    else
    {
      Invoke("Do_CurrentType_Toggle", WaitSeconds);
    }
  }
  /// <summary>
  /// windowName 윈도우를 토글하는 함수
  /// </summary>
  protected void Do_CurrentType_Toggle()
  {
    RsUIGlobalWindowMgr.Get.ToggleWindow(windowName, CustomSubState);
  }

  /// 부모 윈도우의 Show/Hide를 호출
  public void ParentWindow_Show()
	{
    if (WaitSeconds <= 0.0f)
    {
      Do_ParentWindow_Show();
    }
    else
    {
      Invoke("Do_ParentWindow_Show", WaitSeconds);
    }
  }
  /// <summary>
  /// 부모 윈도우를 표시하는 함수
  /// </summary>
  protected void Do_ParentWindow_Show()
  {
    // The parent window is looked up when the call runs, so after a delay it reflects the
    // hierarchy at that moment.
    RsUIWindow window = gameObject.GetComponentInParent<RsUIWindow>();
    if (window != null)
    {
      RsUIGlobalWindowMgr.Get.ShowWindow(window.MyWindowType, true, CustomSubState);
    }
  }
  
  /// 부모 윈도우의 Show/Hide를 호출
  public void ParentWindow_Hide()
	{
    if (WaitSeconds <= 0.0f)
    {
      Do_ParentWindow_Hide();
    }
    else
    {
      Invoke("Do_ParentWindow_Hide", WaitSeconds);
    }
  }
  /// <summary>
  /// 부모 윈도우를 숨기는 함수
  /// </summary>
  protected void Do_ParentWindow_Hide()
  {
    RsUIWindow window = gameObject.GetComponentInParent<RsUIWindow>();
    if (window != null)
    {
      RsUIGlobalWindowMgr.Get.ShowWindow(window.MyWindowType, false, CustomSubState);
    }
  }

  /// 부모 윈도우의 Toggle을 호출
  public void ParentWindow_Toggle()
	{
    if (WaitSeconds <= 0.0f)
    {
      Do_ParentWindow_Toggle();
    }
    else
    {
      Invoke("Do_ParentWindow_Toggle", WaitSeconds);
    }
  }

  /// <summary>
  /// 부모 윈도우를 토글하는 함수
  /// </summary>
  protected void Do_ParentWindow_Toggle()
  {
    RsUIWindow window = gameObject.GetComponentInParent<RsUIWindow>();
    if (window != null)
    {
      RsUIGlobalWindowMgr.Get.ToggleWindow(window.MyWindowType, CustomSubState);
    }
  }
}
