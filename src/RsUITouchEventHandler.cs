/*
 * Turns OnPress messages into short-touch and long-touch callbacks. OnPress records the press
 * time, Update measures how long the press has lasted, and release fires the short callback only
 * if the long threshold was never reached. InitTouchEvent registers the callbacks and timings;
 * until it is called, nothing fires. An optional timer UI from ObjectManager appears after the
 * timer delay and closes when the long touch starts or the press ends.
 */
using ZenteDex;
using ZenteDex.GameContext;

using UnityEngine;


public class RsUITouchEventHandler : MonoBehaviour
{
  public delegate void _LongTouchEventFunc();
  public delegate void _TouchEventFunc();

  private _TouchEventFunc TouchEventFunc;
  private _LongTouchEventFunc LongTouchEventFunc;

  private bool UseTouchEvent = false;
  private bool UseLongTouchEvent = false;

  private bool IsTouchNow = false;
  private bool IsLongPressNow = false;

  private bool IsShowTimerUI = false;

  private float PressTime = 0;
  private float ShowTimerUI_Duration = 0.5f;
  private float LongTouch_Duration = 1;

  private bool Consistently_LongTouchEvent = true;
  private float Consistently_Call_Delay = 0.1f;

  /// <summary>
  /// Looks up the BoxCollider2D on first use; with none present it returns the zero vector, which
  /// then becomes the timer UI position.
  /// </summary>
  private Vector3 ButtonColliderCenter
  {
    get
    {
      if (m_ButtonCollider != null)
      {
        return m_ButtonCollider.bounds.center;
      }
      else
      {
        m_ButtonCollider = GetComponent<BoxCollider2D>();
        if (m_ButtonCollider != null)
        {
          return m_ButtonCollider.bounds.center;
        }

        return Vector3.zero;
      }
    }
  }

  private BoxCollider2D m_ButtonCollider;

  public void InitTouchEvent(_TouchEventFunc touchFunc, _LongTouchEventFunc longtouchFunc, bool consistently_LongTouchEvent = true, bool isShowTimer = false, float showTimerUI_Duration = 0.5f, float longtouchDuration = 1)
  {
    TouchEventFunc = touchFunc;
    LongTouchEventFunc = longtouchFunc;
    LongTouch_Duration = longtouchDuration;
    Consistently_LongTouchEvent = consistently_LongTouchEvent;
    IsShowTimerUI = isShowTimer;
    ShowTimerUI_Duration = showTimerUI_Duration;

    UseTouchEvent = (TouchEventFunc == null) ? false : true;
    UseLongTouchEvent = (LongTouchEventFunc == null) ? false : true;
  }

  void Update()
  {
    CheckTouch();
  }

  void OnPress(bool bPress)
  {
    if (bPress)
    {
      IsTouchNow = bPress;
      PressTime = Time.time;
    }
    else
    {
      if (IsTouchNow)
      {
        OnTouchProcess();
      }
      else
      {

      }

      // Release always resets the state. A long touch that already fired does not also fire the
      // short callback, because IsTouchNow was cleared when the threshold passed.
      TouchCancel();
    }
  }

  private void CheckTouch()
  {
    if (TouchEventFunc != null || LongTouchEventFunc != null)
    {
      bool validTimer = IsTouchNow || IsLongPressNow;
      if (validTimer)
      {
        float t = Time.time - PressTime;
        if (IsTouchNow && t >= ShowTimerUI_Duration && IsShowTimerUI)
        {
          if (ObjectManager.instance.isShowTimer == false)
          {
            ObjectManager.instance.showTimer(gameObject.layer, ButtonColliderCenter, ShowTimerUI_Duration, LongTouch_Duration);
          }
        }

        // Example with the defaults: pressed at 2.0 s, the timer UI appears from 2.5 s and the
        // long touch fires once Time.time passes 3.0 s.
        if (validTimer && t > LongTouch_Duration)
        {
          IsTouchNow = false;
          IsLongPressNow = true;

          if (IsShowTimerUI)
          {
            if (ObjectManager.instance.isShowTimer == true)
            {
              ObjectManager.instance.closeTimer();
            }
          }

          // In repeat mode IsLongPressNow stays true, so the callback fires on every Update until
          // release. Otherwise it fires once, and clearing the flag stops the timer check.
          if (Consistently_LongTouchEvent && UseLongTouchEvent && IsLongPressNow)
          {
            OnLongTouchProcess();
          }
          else if (!Consistently_LongTouchEvent && UseLongTouchEvent && IsLongPressNow)
          {
            OnLongTouchProcess();
            IsLongPressNow = false;
          }
        }
      }
    }
  }

  private void TouchCancel()
  {
    PressTime = 0;

    IsTouchNow = false;
    IsLongPressNow = false;

    if (IsShowTimerUI)
    {
      if (ObjectManager.instance.isShowTimer == true)
      {
        ObjectManager.instance.closeTimer();
      }
    }
  }

  /// 짧게 터치시
  private void OnTouchProcess()
  {
    if (TouchEventFunc != null)
    {
      TouchEventFunc();
    }
  }

  /// 길게 터치시
  private void OnLongTouchProcess()
  {
    if (LongTouchEventFunc != null)
    {
      LongTouchEventFunc();
    }
  }
}
