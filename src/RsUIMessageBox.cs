/*
 * Drives one reusable modal box. Each Show overload sets the text, shows and labels the buttons
 * that fit the box kind, and stores the caller's callback. The data-table overloads look up the
 * localized string first, then pass it to one of two id-specific Show methods, and both of those
 * end in ShowMessageBox. Button clicks reach OnButtonOk, OnButtonNo or OnButtonCancel through
 * name-based event delegates. Those handlers and the back-button path all go through SendResult,
 * which invokes the callback, resets the current id, kind and text, and closes the window.
 * SetParent supplies the owner and the panel depths; without it, hiding skips removing the box
 * from the owner's list.
 */
using System;
using UnityEngine;
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.GameContext;

public class RsUIMessageBox : RsUIWindow
{
    /// <summary>
    /// Owner set by SetParent and used by OnHideAfter to unregister this box; it stays null until
    /// SetParent runs.
    /// </summary>
    private RsUIGlobalCommon m_UIProcessCommon = null;
    /// <summary>
    /// After SetParent, holds the depth one past the last panel assigned, not the starting depth.
    /// </summary>
    private int m_KeyDepth = 0;

    public delegate void OnDelegateEvenHandler(RsUIMessageBox msgBox, Type_MessageBoxResult result);
    /// <summary>
    /// Callback for the current showing; SendResult compares it before and after invoking it to
    /// detect a follow-up Show made from inside the callback.
    /// </summary>
    OnDelegateEvenHandler DelegateFunc;

    public UILabel m_MessageText = null;

    public UIButton m_Type1_Button_Ok = null;

    public UIButton m_Type2_Button_Ok = null;
    public UIButton m_Type2_Button_Cancel = null;
    public UIButton m_Type2_Button_Close = null;

    // Text
    string m_strButtonOk;
    string m_strButtonCancel;
    string m_strButtonNo;

    // 현재 메세지 박스의 타입.
    Ref_MessageBox m_CurrentMessageBoxID = Ref_MessageBox.Max;
    Type_MessageBoxKind m_CurrentMessageBoxType;

    // 현재 메세지 박스에 출력하려는 문자열.
    string m_CurrentOutputString = null;

    // 뒤로가기는 무시해야하나?
    bool m_IgnoreBackButton = false;
    /// <summary>
    /// Filled once in OnAwakeUI, inactive children included; ShowMessageBox enables or disables all
    /// of them according to the ignore flag.
    /// </summary>
    RsUIBackButtonHandler[] BackButtonHandlers;

    // Delegate
    EventDelegate onButtonOkDelegate;
    EventDelegate onButtonNoDelegate;
    EventDelegate onButtonCancelDelegate;

    public int KeyDepth
    {
        get
        {
            return m_KeyDepth;
        }
    }

    public Ref_MessageBox CurrentMessageBoxID
    {
        get
        {
            return m_CurrentMessageBoxID;
        }
    }

    public Type_MessageBoxKind CurrentMessageBoxType
    {
        get
        {
            return m_CurrentMessageBoxType;
        }
    }

    /// <summary>
    /// Set by the free-bundle Show overload and reset to Max by the message-box overload and by
    /// SendResult, so at most one of this and CurrentMessageBoxID holds a real id.
    /// </summary>
    public Ref_FreeBundleString CurrentFreeBundleString
    {
        get;
        set;
    }

    public string CurrentOutputString
    {
        get
        {
            return m_CurrentOutputString;
        }
    }

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        // 이 녀석은 메세지 박스의 뒤로가기 버턴 제어 부분.
        BackButtonHandlers = gameObject.GetComponentsInChildren<RsUIBackButtonHandler>(true);

        // Default button captions, used by ShowMessageBox whenever a caller passes a null or empty
        // caption.
        m_strButtonOk = RsString.Get(Ref_FreeBundleString.Button_Ok);
        m_strButtonCancel = RsString.Get(Ref_FreeBundleString.Button_Cancel);
        m_strButtonNo = RsString.Get(Ref_FreeBundleString.Button_No);

        // NGUI resolves these delegates by method name on this component, so renaming OnButtonOk,
        // OnButtonNo or OnButtonCancel breaks the buttons without a compile error.
        onButtonOkDelegate = new EventDelegate();
        onButtonOkDelegate.target = this;
        onButtonOkDelegate.methodName = "OnButtonOk";

        onButtonNoDelegate = new EventDelegate();
        onButtonNoDelegate.target = this;
        onButtonNoDelegate.methodName = "OnButtonNo";

        onButtonCancelDelegate = new EventDelegate();
        onButtonCancelDelegate.target = this;
        onButtonCancelDelegate.methodName = "OnButtonCancel";
    }

    protected override void OnStartUI()
    {
        transform.localScale = new Vector3(1f, 1f, 1f);
    }

    void Spawned()
    {
    }

    /// <summary>
    /// Gives each UIPanel on this object its own consecutive depth starting at finalDepth and
    /// returns the next free depth. For example, finalDepth 10 with two panels gives depths 10 and
    /// 11 and returns 12; with no panels it returns finalDepth unchanged.
    /// </summary>
    public int SetParent(RsUIGlobalCommon common, int finalDepth)
    {
        m_KeyDepth = finalDepth;
        UIPanel[] panels = gameObject.GetComponents<UIPanel>();
        for (int i = 0; i < panels.Length; ++i)
        {
            panels[i].depth = m_KeyDepth;
            m_KeyDepth++;
        }

        m_UIProcessCommon = common;

        return m_KeyDepth;
    }

    /// <summary>
    /// The message text is looked up and formatted here with insertParams, so the inner Show
    /// receives no insert parameters and shows the resolved text as is.
    /// </summary>
    public bool Show(DBC_MessageBox dbcMsgBox, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun = null, params object[] insertParams)
    {
        if (dbcMsgBox == null)
            return false;

        return Show((Ref_MessageBox)dbcMsgBox.String_ID, (Type_MessageBoxKind)dbcMsgBox.MessageBoxKind,
            RsString.Get((Ref_MessageBox)dbcMsgBox.String_ID, insertParams), null,
            dbcMsgBox.TextOkYes, dbcMsgBox.TextNo, dbcMsgBox.TextCancel,
            dbcMsgBox.IgnoreBackButton, ReceiveFun);
    }

    /// <summary>
    /// Same as the overload above, with addString appended directly after the resolved text.
    /// </summary>
    public bool Show(DBC_MessageBox dbcMsgBox, string addString, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun = null, params object[] insertParams)
    {
        if (dbcMsgBox == null)
            return false;

        return Show((Ref_MessageBox)dbcMsgBox.String_ID, (Type_MessageBoxKind)dbcMsgBox.MessageBoxKind,
            RsString.Get((Ref_MessageBox)dbcMsgBox.String_ID, insertParams), addString,
            dbcMsgBox.TextOkYes, dbcMsgBox.TextNo, dbcMsgBox.TextCancel,
            dbcMsgBox.IgnoreBackButton, ReceiveFun);
    }

    /// <summary>
    /// Free-bundle variant: records the id in CurrentFreeBundleString and sets CurrentMessageBoxID
    /// to Max.
    /// </summary>
    public bool Show(DBC_FreeBundleString dbcMsgBox, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun = null, params object[] insertParams)
    {
        if (dbcMsgBox == null)
            return false;
        return Show((Ref_FreeBundleString)dbcMsgBox.String_ID, (Type_MessageBoxKind)dbcMsgBox.MessageBoxType,
            RsString.Get((Ref_FreeBundleString)dbcMsgBox.String_ID, insertParams), null,
            dbcMsgBox.TextOkYes, dbcMsgBox.TextNo, dbcMsgBox.TextCancel,
            dbcMsgBox.IgnoreBackButton, ReceiveFun);
    }

    public bool Show(DBC_FreeBundleString dbcMsgBox, string addString, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun = null, params object[] insertParams)
    {
        if (dbcMsgBox == null)
            return false;

        return Show((Ref_FreeBundleString)dbcMsgBox.String_ID, (Type_MessageBoxKind)dbcMsgBox.MessageBoxType,
            RsString.Get((Ref_FreeBundleString)dbcMsgBox.String_ID, insertParams), addString,
            dbcMsgBox.TextOkYes, dbcMsgBox.TextNo, dbcMsgBox.TextCancel,
            dbcMsgBox.IgnoreBackButton, ReceiveFun);
    }

    /// <summary>
    /// Only activates the object and replaces the callback; the text, buttons, back-button handlers
    /// and window registration are left as they were.
    /// </summary>
    public bool Show(Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun)
    {
        gameObject.SetActive(true);
        DelegateFunc = new OnDelegateEvenHandler(ReceiveFun.Invoke);
        return true;
    }

    /// <summary>
    /// Listeners and caption are replaced only when activating; a hidden button keeps its earlier
    /// onClick entries and label.
    /// </summary>
    void SetButtonActive(UIButton button, bool active, EventDelegate del = null, string childlabelText = "")
    {
        RsUtil.SetActive(button, active);
        if (active)
        {
            button.onClick.Clear();
            button.onClick.Add(del);
            RsUtil.SetChildLabelText(button.gameObject, childlabelText);
        }
    }

    /// <summary>
    /// Records the id, kind and text of the current showing and clears the free-bundle id before
    /// building the label.
    /// </summary>
    public bool Show(Ref_MessageBox refGameString, Type_MessageBoxKind messageBoxType, string outputString, string addString,
        string okyesText, string noText, string cancelText, bool ignoreBackButton, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun,
        params object[] insertParams)
    {
        m_IgnoreBackButton = ignoreBackButton;
        m_CurrentOutputString = outputString;
        m_CurrentMessageBoxID = refGameString;
        m_CurrentMessageBoxType = messageBoxType;
        CurrentFreeBundleString = Ref_FreeBundleString.Max;

        if (m_MessageText != null)
        {
            // With insert parameters the raw text is formatted through RsString against the id;
            // otherwise it is shown unchanged.
            if (insertParams != null && insertParams.Length > 0)
            {
                m_MessageText.text = RsString.GetWithFormat(refGameString, outputString, insertParams);
            }
            else
            {
                m_MessageText.text = outputString;
            }

            // Appended with no separator, so "Saved" and " (2)" become "Saved (2)".
            if (!string.IsNullOrEmpty(addString))
            {
                m_MessageText.text = string.Format("{0}{1}", m_MessageText.text, addString);
            }
        }

        return ShowMessageBox(ignoreBackButton, okyesText, noText, cancelText, ReceiveFun);
    }

    /// <summary>
    /// Mirrors the Ref_MessageBox overload but formats against the free-bundle id and sets the
    /// message-box id to Max.
    /// </summary>
    public bool Show(Ref_FreeBundleString refGameString, Type_MessageBoxKind messageBoxType, string outputString, string addString,
        string okyesText, string noText, string cancelText, bool ignoreBackButton, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun,
        params object[] insertParams)
    {
        m_IgnoreBackButton = ignoreBackButton;
        m_CurrentOutputString = outputString;
        m_CurrentMessageBoxID = Ref_MessageBox.Max;
        m_CurrentMessageBoxType = messageBoxType;
        CurrentFreeBundleString = refGameString;

        if (m_MessageText != null)
        {
            if (insertParams != null && insertParams.Length > 0)
            {
                m_MessageText.text = RsString.GetWithFormat(refGameString, outputString, insertParams);
            }
            else
            {
                m_MessageText.text = outputString;
            }

            if (!string.IsNullOrEmpty(addString))
            {
                m_MessageText.text = string.Format("{0}{1}", m_MessageText.text, addString);
            }
        }

        return ShowMessageBox(ignoreBackButton, okyesText, noText, cancelText, ReceiveFun);
    }

    /// <summary>
    /// Registers the window, labels and wires the buttons for the current kind, then stores the
    /// callback as a new delegate, or null when none is given. It returns false for None and
    /// InputOkCancel before the callback is stored, so any callback from an earlier showing stays
    /// in place.
    /// </summary>
    protected bool ShowMessageBox(bool ignoreBackButton, string okyesText, string noText, string cancelText, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun)
    {
        if (BackButtonHandlers != null)
        {
            for (int i = 0; i < BackButtonHandlers.Length; ++i)
            {
                BackButtonHandlers[i].enabled = !ignoreBackButton;
            }
        }

        HideForAccess();
        // 메세지 박스가 보여질 때.
        // Message 박스 자체는 RsUIWindow.ShowWindow()로 띄우면
        // System 맨리저와 RsUIManager에 에서 Update()를 돌면서
        // Input 이 막혀 있는 상태에서도 입력이 들어와 반응 하게 된다.
        RsUIWindow.ShowWindow(this);

        // Null or empty captions fall back to the localized defaults loaded in OnAwakeUI.
        string okyesString = !string.IsNullOrEmpty(okyesText) ? okyesText : m_strButtonOk;
        string noString = !string.IsNullOrEmpty(noText) ? noText : m_strButtonNo;
        string cancelString = !string.IsNullOrEmpty(cancelText) ? cancelText : m_strButtonCancel;
        // Reads m_CurrentMessageBoxType, which both id-specific Show overloads set before calling
        // here.
        switch (m_CurrentMessageBoxType)
        {
            case Type_MessageBoxKind.None:
                {
                    return false;
                }
            case Type_MessageBoxKind.Ok:
                {
                    SetButtonActive(m_Type1_Button_Ok, true, onButtonOkDelegate, okyesString);
                    SetButtonActive(m_Type2_Button_Ok, false);
                    SetButtonActive(m_Type2_Button_Close, false);
                    SetButtonActive(m_Type2_Button_Cancel, false);
                }
                break;

            // Cancel reuses the single-button slot but wires it to OnButtonCancel with the cancel
            // caption.
            case Type_MessageBoxKind.Cancel:
                {
                    SetButtonActive(m_Type1_Button_Ok, true, onButtonCancelDelegate, cancelString);
                    SetButtonActive(m_Type2_Button_Ok, false);
                    SetButtonActive(m_Type2_Button_Close, false);
                    SetButtonActive(m_Type2_Button_Cancel, false);
                }
                break;

            case Type_MessageBoxKind.OkCancel:
                {
                    SetButtonActive(m_Type1_Button_Ok, false);
                    SetButtonActive(m_Type2_Button_Ok, true, onButtonOkDelegate, okyesString);
                    SetButtonActive(m_Type2_Button_Close, false);
                    SetButtonActive(m_Type2_Button_Cancel, true, onButtonCancelDelegate, cancelString);
                }
                break;

            case Type_MessageBoxKind.YesNoCancel:
                {
                    SetButtonActive(m_Type1_Button_Ok, false);
                    // Left 가 Yes
                    SetButtonActive(m_Type2_Button_Ok, true, onButtonOkDelegate, okyesString);
                    // Center 가 No
                    SetButtonActive(m_Type2_Button_Cancel, true, onButtonNoDelegate, noString);
                    // Right 가 Cancel
                    SetButtonActive(m_Type2_Button_Close, true, onButtonCancelDelegate, cancelString);
                }
                break;

            case Type_MessageBoxKind.InputOkCancel:
                RsDebug.Fabric_Critical_Exception("RsUIMessageBox.Type is {0}. Disabled Type.", m_CurrentMessageBoxType);
                return false;

            // Any other kind leaves all four buttons in whatever state the previous showing left
            // them.
            default:
                break;
        }

        // 버턴이벤트 발생 대리자
        DelegateFunc = ReceiveFun != null ? new OnDelegateEvenHandler(ReceiveFun.Invoke) : null;

        EventExecuteUpdateInfo();

        return true;
    }

    public void OnButtonOk()
    {
        SendResult(Type_MessageBoxResult.OkYes);
    }

    public void OnButtonNo()
    {
        SendResult(Type_MessageBoxResult.No);
    }

    public void OnButtonCancel()
    {
        SendResult(Type_MessageBoxResult.Cancel);
    }

    public void CloseMsgBox()
    {
        RsUIWindow.CloseWindow(this);
    }

    /// <summary>
    /// Unregisters from the owner given to SetParent; a box that was never passed to SetParent
    /// skips this step.
    /// </summary>
    protected override void OnHideAfter()
    {
        base.OnHideAfter();

        if (m_UIProcessCommon != null)
        {
            // 리스트에서 제거.
            m_UIProcessCommon.RemoveMsgBox(this);
        }

    }

    /// <summary>
    /// The callback runs first. It is cleared only if the callback did not install a new one, which
    /// lets a handler reuse this box for a follow-up Show. When it was cleared, the state is reset
    /// and the box is closed after that.
    /// </summary>
    void SendResult(Type_MessageBoxResult result)
    {
        // 리턴 이벤트를 전달후 NullReference.
        OnDelegateEvenHandler nullDelegate = DelegateFunc;
        // With no callback stored, the method goes straight on to the reset and close.
        if (DelegateFunc != null)
        {
            DelegateFunc(this, result);
        }

        // Delegate equality compares target and method, and Show always wraps ReceiveFun.Invoke.
        // So a follow-up Show with the same Action instance counts as unchanged and this box still
        // closes, while a different Action keeps it open.
        if (nullDelegate == DelegateFunc)
        {
            DelegateFunc = null;
        }
        else
        {
            return;
        }

        // Max values mark that no box is currently showing.
        m_CurrentMessageBoxID = Ref_MessageBox.Max;
        m_CurrentMessageBoxType = Type_MessageBoxKind.Max;
        m_CurrentOutputString = string.Empty;
        CurrentFreeBundleString = Ref_FreeBundleString.Max;


        CloseMsgBox();
    }

    /// <summary>
    /// Returns true when the back press is consumed: always when back is ignored, and for each
    /// listed kind. An Ok box consumes the press without sending a result or closing. Any other
    /// kind, such as None or Max after a reset, returns false.
    /// </summary>
    public bool ExecuteBackButton()
    {
        // 무시하지 말아라 메세지.
        if (m_IgnoreBackButton != true)
        {
            switch (m_CurrentMessageBoxType)
            {
                case Type_MessageBoxKind.Ok:
                    return true;
                case Type_MessageBoxKind.Cancel:
                    // 결과 값을 보내온다.
                    SendResult(Type_MessageBoxResult.Cancel);
                    return true;
                case Type_MessageBoxKind.OkCancel:
                    // 결과 값을 보내온다.
                    SendResult(Type_MessageBoxResult.Cancel);
                    return true;
                case Type_MessageBoxKind.YesNoCancel:
                    // 결과 값을 보내온다.
                    SendResult(Type_MessageBoxResult.Cancel);
                    return true;
                case Type_MessageBoxKind.InputOkCancel:
                    // 결과 값을 보내온다.
                    SendResult(Type_MessageBoxResult.Cancel);
                    return true;

                default:
                    break;
            }
        
            
            
            return false;
        }
        return true;
    }
}
