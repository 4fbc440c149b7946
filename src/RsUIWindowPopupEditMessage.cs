/*
 * Edits either the player's today message or a greeting message for a friend script type and
 * parameter. The two public Show methods set the mode, and the type and parameter for greetings,
 * before ShowWindow. OnShowBefore then sets the character limit, return key, line count and title
 * for that mode. OnShowAfter loads the saved text and snapshots it. Submit sends the matching edit
 * request unless an NG word is found. Close asks for confirmation when the text differs from the
 * snapshot.
 */
using System;

public class RsUIWindowPopupEditMessage : RsUIWindow
{
	public int m_MaxLineToday = 4;

	public int m_MaxLineGreeting = 1;

	public UIInput m_Input;

	public UIInput.OnReturnKey m_ReturnKeyToday;

	public UIInput.OnReturnKey m_ReturnKeyGreeting = UIInput.OnReturnKey.Submit;

	public UILabel m_MessageLengthLabel;

	public UILabel m_Title;

	/// <summary>
	/// Stays at FSGETHEART until ShowPopupEditGreetingMessage sets another type; it is not reset by
	/// ShowPopupEditTodayMessage.
	/// </summary>
	private ZenteDex.GameData.Type_FriendScriptType m_type = ZenteDex.GameData.Type_FriendScriptType.FSGETHEART;

	private bool m_isToday;

	private int m_param;

	/// <summary>
	/// Text as loaded by SetMessagePopup, compared on close to detect unsaved edits.
	/// </summary>
	private string m_prevEditMessage = string.Empty;

	private string sp = " ×÷!@#$%^&*()-_=+\\|[]{};':\",.<>/?`~☆♡♧♤※○●□■◇￡￥€¤¡¿《》";

	public void ShowPopupEditTodayMessage()
	{
		m_isToday = true;
		ShowWindow(this);
	}

	public void ShowPopupEditGreetingMessage(ZenteDex.GameData.Type_FriendScriptType type, int param)
	{
		m_isToday = false;
		m_type = type;
		m_param = param;
		ShowWindow(this);
	}

	protected override void OnShowBefore()
	{
		base.OnShowBefore();
		SetInputCharacterLimit();
		if (null != m_Input)
		{
			// Greeting mode uses Submit on the return key by default, and today mode uses
			// m_ReturnKeyToday; line limits are 4 and 1.
			m_Input.onReturnKey = ((!m_isToday) ? m_ReturnKeyGreeting : m_ReturnKeyToday);
			if (null != m_Input.label)
			{
				m_Input.label.maxLineCount = (m_isToday ? m_MaxLineToday : m_MaxLineGreeting);
			}
			m_Input.defaultText = RsString.Get(ZenteDex.GameData.Ref_GameString.Guestbook_Write_Default);
		}
		if (m_isToday)
		{
			RsUtil.SetLabelText(m_Title, RsString.Get(ZenteDex.GameData.Ref_GameString.Title_Greeting));
		}
		else if (m_type == ZenteDex.GameData.Type_FriendScriptType.FSGETHEART)
		{
			// Greeting titles depend on the script type: heart, eat, or the generic greeting title
			// for any other type.
			RsUtil.SetLabelText(m_Title, RsString.Get(ZenteDex.GameData.Ref_GameString.Title_Greeting_Heart));
		}
		else if (m_type == ZenteDex.GameData.Type_FriendScriptType.FSEATFOOD)
		{
			RsUtil.SetLabelText(m_Title, RsString.Get(ZenteDex.GameData.Ref_GameString.Title_Greeting_Eat));
		}
		else
		{
			RsUtil.SetLabelText(m_Title, RsString.Get(ZenteDex.GameData.Ref_GameString.Title_Greeting));
		}
	}

	protected override void OnShowAfter()
	{
		base.OnShowAfter();
		SetMessagePopup();
	}

	public void SetMessagePopup()
	{
		if (m_Input != null)
		{
			string savedMessage = string.Empty;
			if (m_isToday)
			{
				savedMessage = RsGlobalUserMgr.Get.MyData.Profile.TodayMessage;
			}
			else
			{
				savedMessage = RsGlobalUserMgr.Get.MyData.Greeting.GetGreetingMessage(m_type, m_param);
			}
			if (string.IsNullOrEmpty(savedMessage))
			{
				// An empty saved today message shows the default description as real input text.
				// That text also becomes the snapshot, so closing without typing asks nothing.
				m_Input.value = (m_isToday ? RsString.Get(ZenteDex.GameData.Ref_UIString.Dsc_today_message) : string.Empty);
			}
			else
			{
				m_Input.value = savedMessage;
			}
			m_Input.UpdateLabel();
			m_Input.isSelected = true;
			// Snapshot taken after UpdateLabel so it equals the value the user starts from.
			m_prevEditMessage = m_Input.value;
		}
		OnChange_EditMessage();
	}

	public void OnChange_EditMessage()
	{
		if (m_MessageLengthLabel != null && m_Input != null)
		{
			// The remaining count is clamped at 0, so typing five characters past the server
			// maximum shows 0 rather than -5.
			int remainLength = RsServerConstants.Get.USER_GREETING_TEXT_MAX - m_Input.value.Length;
			remainLength = Math.Max(remainLength, 0);
			m_MessageLengthLabel.text = remainLength.ToString();
		}
	}

	public void OnButton_EditMessage()
	{
		// Text containing an NG word is dropped silently, with no message and no request.
		if (null == m_Input || RsNGWordMgr.Get.IsContainNGWord(m_Input.value))
		{
			return;
		}
		if (m_isToday)
		{
			RsTask.Get.Request(RsRequest._Edit_TodayMessage(m_Input.value));
		}
		else
		{
			// The request carries m_param + 1, while GetGreetingMessage and SetGreetingMessage use
			// m_param unchanged.
			RsTask.Get.Request(RsRequest._Greeting_SetMessage(m_type, m_param + 1, m_Input.value));
		}
	}

	private bool IsCheckAllowChar(string message)
	{
		for (int i = 0; i < message.Length; i++)
		{
			char c = message[i];
			int charCode = Convert.ToInt32(c);
			if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z'))
			{
				continue;
			}
			if (44032 <= charCode && charCode <= 55215)
			{
				continue;
			}
			string charText = message[i].ToString();
			if (sp.Contains(charText))
			{
				continue;
			}
			return false;
		}
		return true;
	}

	private void SetInputCharacterLimit()
	{
		if (!(null == m_Input))
		{
			if (m_isToday)
			{
				m_Input.characterLimit = RsServerConstants.Get.USER_GREETING_TEXT_MAX;
			}
			else
			{
				// Greeting messages are capped at 30 characters; today messages use the server's
				// greeting maximum.
				m_Input.characterLimit = 30;
			}
		}
	}

	public void SetGreetingMessage()
	{
		if (!m_isToday)
		{
			// Only greeting mode stores the text in the local greeting data; today mode is a no-op
			// here.
			RsGlobalUserMgr.Get.MyData.Greeting.SetGreetingMessage(m_type, m_Input.value, m_param);
		}
	}

	public void OnButton_Close()
	{
		bool canClose = true;
		// When the text changed, closing waits for the confirmation box, and OnMsgBoxResult closes
		// the window.
		if (null != m_Input && m_prevEditMessage != m_Input.value)
		{
			canClose = false;
			RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Greeting_Close_Ask, OnMsgBoxResult);
		}
		if (canClose)
		{
			RsUIWindow.CloseWindow(this);
		}
	}

	private void OnMsgBoxResult(RsUIMessageBox msgbox, ZenteDex.GameData.Type_MessageBoxResult result)
	{
		// Only OK closes the window; Cancel and any other result keep it open with the edited
		// text.
		switch (result)
		{
		case ZenteDex.GameData.Type_MessageBoxResult.OK:
			RsUIWindow.CloseWindow(this);
			break;
		case ZenteDex.GameData.Type_MessageBoxResult.CANCEL:
			break;
		}
	}
}
