using System;
using UnityEngine;

using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;


public class RsUISubStateHandler : MonoBehaviour
{
  public enum eHandlerType
  {
    SetSubState,
    WindowShow_SubStateChange,
    ToggleSubState,
  }

  public eHandlerType HandlerType = eHandlerType.SetSubState;

  public RsUISubState SubState;

  [RsEnumStringAttribute(typeof(eRsUISubState), true)]
  public string SubStateName;

  public float WaitSeconds = 0.0f;

  public bool IgnoreOnClick = false;

  protected string[] SubStateToggleNames;

  /// <summary>
  /// 기본적으로 Parent에서 참조를 확인하나, 부모가 없을 경우 인스펙터에서 참조하여 사용
  /// </summary>
  void Awake()
  {
    // An inspector reference takes priority. Otherwise the nearest RsUISubState up the hierarchy
    // is used. The toggle names are captured once, at Awake.
    if (SubState == null)
    {
      SubState = gameObject.GetComponentInParent<RsUISubState>();
    }

    if (SubState != null)
    {
      SubStateToggleNames = SubState.SubStateNames;
    }
  }

  /// <summary>
  /// 버튼 입력 시 시스템 유틸리티를 통한 참조나 부모, 자기 자신의 컴퍼넌트를 통해서 
  /// SubState를 처리한다
  /// </summary>
  public void OnClick()
  {
    bool ignoreClick = IgnoreOnClick;
    if (Constants.IsStartTutorial && RsTutorialManager.GET != null)
    {
      if (RsTutorialManager.GET.OnCameraMoving || Input.touchCount > 1)
      {
        // The tutorial decides whether this click is ignored, so the inspector value of
        // IgnoreOnClick only applies outside the tutorial.
        ignoreClick = true;
      }
      else if (Constants.TUTO_Target_ButtonName.Equals(gameObject.name) || RsTutorialManager.GET.Click_Target_Button_Name.Equals(gameObject.name))
      {
        ignoreClick = false;
      }
      else
      {
        ignoreClick = true;
      }
    }

    if (!ignoreClick)
    {
      OnSettingSubState();
    }
  }

  /// <summary>
  /// In toggle mode this advances SubStateName to the next name after the current one, wrapping
  /// around. For example, with names [A, B, C] and current C, the result is A. An unknown current
  /// name is treated as index 0, so it yields B.
  /// </summary>
  public void OnSettingSubState()
  {
    // ToggleSubState 일 경우에만 처리
    if (HandlerType == eHandlerType.ToggleSubState && SubState != null)
    {
      if (SubStateToggleNames != null && SubStateToggleNames.Length > 0)
      {
        string currentSubStateName = string.Empty;

        if (string.IsNullOrEmpty(SubState.LastSubStateName))
        {
          // With no state set yet, the serialized SubStateName is the starting point for the
          // toggle.
          currentSubStateName = SubStateName;
        }
        else
        {
          bool done = false;

          for (int i = 0; i < SubStateToggleNames.Length; ++i)
          {
            if (SubState.LastSubStateName == SubStateToggleNames[i])
            {
              done = true;
              break;
            }
          }

          if (done)
          {
            currentSubStateName = SubState.LastSubStateName;
          }
          else
          {
            currentSubStateName = SubStateName;
          }
        }


        int curindex = 0;
        for (int i = 0; i < SubStateToggleNames.Length; ++i)
        {
          if (currentSubStateName == SubStateToggleNames[i])
          {
            curindex = i;
            break;
          }
        }

        curindex += 1;

        if (curindex >= SubStateToggleNames.Length)
        {
          curindex = 0;
        }

        SubStateName = SubStateToggleNames[curindex];
      }
      else
      {
        // SubStateToggleNames 가 없는 건 비정상이오
      }
    }
    else
    {
      // ToggleSubState 로 처리하는 경우가 아닌 경우는 기존방식 그대로
    }

    // ToggleSubState 로 처리하는 경우는 기존방식
    if (HandlerType == eHandlerType.SetSubState || HandlerType == eHandlerType.ToggleSubState)
    {
      if (WaitSeconds <= 0.0f)
      {
        Do_SetState();
      }
      else
      {
        // Invoke is called by method name, so renaming Do_SetState silently breaks the delay. The
        // name is read when the call fires, not when it is scheduled.
        Invoke("Do_SetState", WaitSeconds);
      }
    }
    else if (HandlerType == eHandlerType.WindowShow_SubStateChange && SubState != null)
    {
      RsUIWindow window = SubState.GetComponent<RsUIWindow>();
      if (window != null)
      {
        // This only stores the sub-state on the window for its next show. The window is not shown
        // here.
        window.CustomSubState = SubStateName;
      }
    }
  }

  /// <summary>
  /// 자신 혹은 부모가 가진 SubState를 조작하는 함수
  /// </summary>
  protected void Do_SetState()
  {
    if (SubState != null)
    {
      SubState.SetState(SubStateName, false);
    }
  }
}
