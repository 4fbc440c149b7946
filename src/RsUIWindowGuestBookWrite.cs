/*
 * Drives the guestbook compose window in the modes held in EditType: writing a new entry, writing
 * a reply, and modifying an entry or a reply. InitMine, InitComment or InitModify sets the mode,
 * title, notice toggle and starting text. OnChangeInput keeps the remaining-character count in the
 * shared CDGuestBookWrite context and enables Send only for non-blank text. OnSubmit routes to
 * DoSubmit, OnModifyContent or OnSubmitComment, and each of these builds a GuestBookJson from the
 * user's profile and avatar and sends a request unless the text holds a filtered word. The
 * Complete handlers patch the server's entry, update the main guestbook window and close;
 * OnHideAfter resets mode, target and text.
 */
using UnityEngine;
using System;

using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;

[ContextLink(typeof(ZenteDex.GameContext.CDGuestBookWrite))]						// 타입 내용뷰어 타입 연결
public class RsUIWindowGuestBookWrite : RsUIWindow
{
	public UILabel Label_Title;
	public UIToggle Toggle_Notice;
	public UIInput Input_Message;

	public UILabel Label_TextCount;
	public RsUIButton Button_Send;

	private string ownerNickName = string.Empty;
	/// <summary>
	/// Holds the id of the entry being replied to or modified. OnHideAfter resets it to empty, and
	/// OnSubmitComment returns early while it is empty.
	/// </summary>
	private string Target_GuestBookId = string.Empty;
	/// <summary>
	/// It becomes NONE after hiding. OnSubmit matches no branch for NONE, so a submit in that state
	/// does nothing.
	/// </summary>
	public GuestBookEditType EditType;

	private GuestBook Modify_Target_GuestBook;

	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();

		// 2023-02-21 방명록 최대 글자 치수
		Input_Message.characterLimit = RsServerConstants.Get.GUESTBOOK_BODY_TEXT_MAX;
		// The counter starts at the full limit. For example, with a limit of 200 it shows 200
		// before anything is typed.
		CDGuestBookWrite.Get.RemainText = RsServerConstants.Get.GUESTBOOK_BODY_TEXT_MAX;

		if (Label_Title != null) {
			// The component is destroyed because every Init sets the title text itself through
			// RsUtil.SetLabelText.
			RsUIString str = Label_Title.GetComponent<RsUIString> ();
			Destroy (str);
		}

		this.SetContext(CDGuestBookWrite.Get);
	}

	protected override void OnShowBefore ()
	{
		base.OnShowBefore ();
	}

	protected override void OnShowAfter ()
	{
		base.OnShowAfter();
		this.EventExecuteUpdateInfo ();

		// 2023-01-20 남은 텍스트 수치 리셋
		CDGuestBookWrite.Get.RemainText = RsServerConstants.Get.GUESTBOOK_BODY_TEXT_MAX;
		// Send starts disabled and is enabled only by OnChangeInput once the input holds non-blank
		// text.
		this.Button_Send.isEnabled = false;
		this.Input_Message.isSelected = true;

		// 2023-01-29 룸탑 숨김
		if(RsUIMode.WindowRoomTop != null)
		{
			RsUIMode.WindowRoomTop.SetSubState(eRsUISubState.Hud_Top_Disable);
		}
	}

	protected override void OnHideAfter()
	{
		base.OnHideAfter();

		// Clears the mode, target and text, so the next Init starts from an empty input.
		EditType = GuestBookEditType.NONE;
		Target_GuestBookId = string.Empty;
		Input_Message.value = string.Empty;
		Input_Message.UpdateLabel ();

		// 2023-01-29 룸탑 보여줌
		if(RsUIMode.WindowRoomTop != null)
		{
			RsUIMode.WindowRoomTop.SetSubState(eRsUISubState.Window_Show);
		}
	}

	public void InitMine()
    {
		if (!IsShowWindow) {
			this.ShowWindow ();
		}

		if (Toggle_Notice != null) {
			Toggle_Notice.gameObject.SetActive (true);
			Toggle_Notice.ignoreOnClick = false;
			// A new post starts unchecked and clickable, so by default it is submitted as GENERAL.
			Toggle_Notice.value = false;
		}
		RsUtil.SetLabelText(Label_Title, RsString.Get(Ref_GameString.Title_Guestbook_Me));

		EditType = GuestBookEditType.WRITE;

		if (Input_Message != null) {
			Input_Message.characterLimit = RsServerConstants.Get.GUESTBOOK_BODY_TEXT_MAX;
			Input_Message.defaultText = RsString.Get(Ref_UIString.Dsc_today_message);
			Input_Message.value = string.Empty;
			Input_Message.UpdateLabel ();
		}
	}

	/// <summary>
	/// Unlike InitMine and InitModify, this does not show the window. It only sets the reply mode,
	/// the target and the title.
	/// </summary>
	public void InitComment (string id)
	{
		EditType = GuestBookEditType.COMMENT;
		Target_GuestBookId = id;

		Toggle_Notice.gameObject.SetActive (false);
		RsUtil.SetLabelText (Label_Title, RsString.Get (Ref_GameString.Title_Guestbook_Reply));

		if (Input_Message != null) {
			Input_Message.defaultText = RsString.Get (Ref_UIString.Dsc_today_message);
			Input_Message.value = string.Empty;
			Input_Message.UpdateLabel ();
		}
	}

	public void InitModify (GuestBook book, GuestBookSettingType settingType)
	{
		if (!IsShowWindow) {
			this.ShowWindow ();
		}

		RsUtil.SetLabelText(Label_Title, RsString.Get(Ref_GameString.Title_Guestbook_Modify));

		Target_GuestBookId = book.guestBookId;
		Modify_Target_GuestBook = book;

		// The Comment setting type selects MODIFY_COMMENT. Every other setting type selects
		// MODIFY.
		if (settingType == GuestBookSettingType.Comment) {
			EditType = GuestBookEditType.MODIFY_COMMENT;
			if (Toggle_Notice != null) {
				Toggle_Notice.gameObject.SetActive (false);
			}
			
			if (!string.IsNullOrEmpty (book.content)) {
				// The stored text is JSON. If parsing throws, the exception is swallowed and the
				// input keeps whatever value it already had.
				try {
					GuestBookJson jsonData = book.comment.ToObject<GuestBookJson>();

					this.Input_Message.value = jsonData.content;
				} catch (Exception) {

				}
			}
		} else {
			EditType = GuestBookEditType.MODIFY;

			if (Toggle_Notice != null) {
				Toggle_Notice.gameObject.SetActive (true);
				if (book.type == GuestBook.Type.NOTICE) {
					// In modify mode the toggle is locked in both branches and only mirrors the
					// entry's current type. Clicking it just shows the message from OnClickToggle.
					Toggle_Notice.ignoreOnClick = true;
					Toggle_Notice.value = true;
				} else {
					Toggle_Notice.ignoreOnClick = true;
					Toggle_Notice.value = false;
				}
			}



			if (!string.IsNullOrEmpty (book.content)) {
				try {
					GuestBookJson jsonData = book.content.ToObject<GuestBookJson>();

					this.Input_Message.value = jsonData.content;
				} catch (Exception) {

				}
			}
		}
		Input_Message.UpdateLabel ();
	}

	public void OnClose()
	{
		string text = Input_Message.value;
		// Confirmation is asked only for non-empty text that differs from the placeholder string.
		// Empty input closes at once.
		if (!text.Equals (RsString.Get (Ref_UIString.Dsc_today_message)) && text.Length > 0) {
			Ref_MessageBox msg = (EditType == GuestBookEditType.MODIFY || EditType == GuestBookEditType.MODIFY_COMMENT) ? Ref_MessageBox.Guestbook_Modify_Cancel_Ask : Ref_MessageBox.Guestbook_Write_Cancel_AsK;
			RsString.MsgBox (msg, (msgbox, result) => 
			{
				if (result == Type_MessageBoxResult.Ok) 
				{
					this.CloseWindow();
				}
			});
		} else {
			this.CloseWindow();
		}
	}

	public void OnSubmit()
	{
		// 내 방명록에 글을 쓸 경우
		if (EditType == GuestBookEditType.WRITE) 
		{
			if (Toggle_Notice.value) 
			{
				Ref_MessageBox msg = Ref_MessageBox.Guestbook_Notice_Ask;
				if (RsUIMode.WindowGuestBookMain.hasNotice) {
					msg = Ref_MessageBox.Guestbook_Notice_Change_Ask;
				} else {
					msg = Ref_MessageBox.Guestbook_Notice_Ask;
				}
				
				RsString.MsgBox (msg, (msgBox, result) => 
				{
					if (result == Type_MessageBoxResult.Ok) 
					{
						// An existing notice must first be removed from the main list. If
						// RemoveNotice returns false, no request is sent and the window stays
						// open.
						if (RsUIMode.WindowGuestBookMain.hasNotice) 
						{
							if (RsUIMode.WindowGuestBookMain.RemoveNotice ()) 
							{
								this.DoSubmit (GuestBook.Type.NOTICE);
							}
						}
						else
						{
							this.DoSubmit (GuestBook.Type.NOTICE);
						}
					}
				});
			} 
			else 
			{
				this.DoSubmit (GuestBook.Type.GENERAL);
			}
		}
		// 글을 수정할 경우
		else if (EditType == GuestBookEditType.MODIFY) 
		{
			this.OnModifyContent ();
		}
		// 코멘트를 쓰거나 수정할 경우
		else if (EditType == GuestBookEditType.COMMENT || EditType == GuestBookEditType.MODIFY_COMMENT) 
		{
			this.OnSubmitComment ();
		}
	}

	/// <summary>
	/// The summary log is written before the empty-content check, so it is recorded even when
	/// nothing is sent.
	/// </summary>
	private void DoSubmit (GuestBook.Type type)
	{
		RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.guestBook_writeContentToMyGuestBook, null);

		string content = Input_Message.value;
		if (string.IsNullOrEmpty(content))
			return;

		GuestBookJson param = new GuestBookJson();
		param.userId = RsGlobalUserMgr.Get.MyData.Profile.UserID;
		param.nickName = RsGlobalUserMgr.Get.MyData.Profile.NickName;
		param.level = RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel;
		param.profileUrl = RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrl;
        param.avatarJson = GetAvatarJsonString();
		param.content = content;

		// When the text contains a filtered word, no request is made and this method shows no
		// message.
		if (!RsNGWordMgr.Get.IsContainNGWord (content)) {
			// The host and writer ids come from the main guestbook window. The type is sent as its
			// enum name, for example "NOTICE".
			RsTask.Get.Request (RsRequest.GetGuestBook_Write (RsUIMode.WindowGuestBookMain.hostId, RsUIMode.WindowGuestBookMain.myId, param, type.ToString()));
		}
	}

	public void OnRegistGuestbookComplete (Ref_CmdResult cmdResult, GuestBook guestBook)
	{
		if (cmdResult == Ref_CmdResult.SUCCESS) {
			RsString.MsgBox (Ref_MessageBox.Guestbook_Write_Success);

			// A null nickname or a level of 0 in the reply counts as missing, and is filled from
			// the local profile before the entry is added.
			if (guestBook.nickname == null) {
				guestBook.nickname = RsGlobalUserMgr.Get.MyData.Profile.NickName;
			}

			if (guestBook.level == 0) {
				guestBook.level = RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel;
			}

			RsUIMode.WindowGuestBookMain.AddOneGuestBookData (guestBook);
			this.CloseWindow ();
		} else {
			RsString.MsgBox (Ref_MessageBox.Guestbook_Write_Failed);
		}
	}

	public void OnSubmitComment()
	{
		RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.guestBook_writeCommentToMyGuestBook, null);

		string id = Target_GuestBookId;
		string content = Input_Message.value;
		if (string.IsNullOrEmpty(id) || string.IsNullOrEmpty(content))
			return;

		GuestBookJson param = new GuestBookJson();
		param.userId = RsGlobalUserMgr.Get.MyData.Profile.UserID;
		param.nickName = RsGlobalUserMgr.Get.MyData.Profile.NickName;
		param.level = RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel;
		param.profileUrl = RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrl;
        param.avatarJson = GetAvatarJsonString();
        param.content = content;

		// Replies are sent only on the Valrinor network kind; on any other kind submit does
		// nothing.
		if (!RsNGWordMgr.Get.IsContainNGWord (content) && RsNetwork.Kind == eRsNetworkKind.Valrinor) {
			// Writing and modifying a reply send the same payload and differ only in the request
			// chosen here.
			if (EditType == GuestBookEditType.COMMENT) {
				RsTask.Get.Request (RsRequest.GetGuestBook_Comment_Write (id, param));
			} else if (EditType == GuestBookEditType.MODIFY_COMMENT) {
				RsTask.Get.Request (RsRequest.GetGuestBook_Comment_Modify(id, param));
			}
		}
	}

	public void OnRegistGuestbookCommentComplete (WriteGuestBookCommentRes data)
	{
		// An errCode of 0 means success. Any other code shows the failure message, reloads the
		// main window and still closes this one.
		if (data.errCode == 0) {
			GuestBook guestBook = data.guestBook;
			RsString.MsgBox (Ref_MessageBox.Guestbook_Write_Success);

			if (guestBook.nickname == null) {
				guestBook.nickname = RsGlobalUserMgr.Get.MyData.Profile.NickName;
			}

			if (guestBook.level == 0) {
				guestBook.level = RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel;
			}

			RsUIMode.WindowGuestBookMain.OnRegistGuestbookCommentComplete (guestBook);
			this.CloseWindow ();
		} else {
			RsString.MsgBox (Ref_MessageBox.Guestbook_Write_Failed);
			RsUIMode.WindowGuestBookMain.OnRefresh ();
			this.CloseWindow ();
		}
	}

	public void OnModifyGuestbookCommentComplete (ModifyGuestBookCommentRes data)
	{
		if (data.errCode == 0) {
			GuestBook guestBook = data.guestBook;
			RsString.MsgBox (Ref_MessageBox.Guestbook_Write_Success);

			if (guestBook.nickname == null) {
				guestBook.nickname = RsGlobalUserMgr.Get.MyData.Profile.NickName;
			}

			if (guestBook.level == 0) {
				guestBook.level = RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel;
			}

			// A modified reply goes through the same main-window callback as a new reply.
			RsUIMode.WindowGuestBookMain.OnRegistGuestbookCommentComplete (guestBook);
			this.CloseWindow ();
		} else {
			RsString.MsgBox (Ref_MessageBox.Guestbook_Modify_Fail);
			RsUIMode.WindowGuestBookMain.OnRefresh ();
			this.CloseWindow ();
		}
	}

	public void OnModifyContent()
	{
		RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.guestBook_writeContentToMyGuestBook, null);

		string id = Target_GuestBookId;
		string content = Input_Message.value;
		if (string.IsNullOrEmpty(content))
			return;

		GuestBookJson param = new GuestBookJson();
		param.userId = RsGlobalUserMgr.Get.MyData.Profile.UserID;
		param.nickName = RsGlobalUserMgr.Get.MyData.Profile.NickName;
		param.level = RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel;
		param.profileUrl = RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrl;
        param.avatarJson = GetAvatarJsonString();
		param.content = content;

		if (!RsNGWordMgr.Get.IsContainNGWord (content)) {
			RsTask.Get.Request (RsRequest.GuestBook_Modify (id, param));
		}
	}

	public void OnModifyGuestbookComplete (ModifyGuestBookRes data)
	{
		if (data.errCode == 0) {
			GuestBook guestBook = data.guestBook;
			RsString.MsgBox (Ref_MessageBox.Guestbook_Write_Success);

			if (guestBook.nickname == null) {
				guestBook.nickname = RsGlobalUserMgr.Get.MyData.Profile.NickName;
			}

			if (guestBook.level == 0) {
				guestBook.level = RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel;
			}

			// The main window receives the patched entry returned by the server through
			// ModifyGuestbook.
			RsUIMode.WindowGuestBookMain.ModifyGuestbook (guestBook);
			this.CloseWindow ();
		} else {
			RsString.MsgBox (Ref_MessageBox.Guestbook_Modify_Fail);
			RsUIMode.WindowGuestBookMain.OnRefresh ();
			this.CloseWindow ();
		}
	}

	public void OnClickToggle ()
	{
		if (EditType == GuestBookEditType.MODIFY) {
			// The callback is empty, so this only informs the user; the toggle value does not
			// change because ignoreOnClick is set.
			RsString.MsgBox (Ref_MessageBox.Guestbook_Modify_Type, (msgBox, result) => 
			{
			});
		}
	}

	public void OnChangeInput (UIInput label)
	{		
		// Remaining equals the limit minus the typed length. For example, a limit of 200 with 205
		// characters gives -5, and the next line clamps that to 0.
		CDGuestBookWrite.Get.RemainText = RsServerConstants.Get.GUESTBOOK_BODY_TEXT_MAX - label.value.Length;

		// 2023-02-21 남은 텍스트가 음수 이하라면 0으로 리셋
		CDGuestBookWrite.Get.RemainText = Math.Max(0, CDGuestBookWrite.Get.RemainText);

		// 2023-02-21 남은 텍스트가 최대 글자를 초과했다면 버튼 비활성화
		if(CDGuestBookWrite.Get.RemainText < 0 || CDGuestBookWrite.Get.RemainText > RsServerConstants.Get.GUESTBOOK_BODY_TEXT_MAX)
		{
			Button_Send.isEnabled = false;
		}
		// 2023-02-21 남은 텍스트가 최대 글자를 초과하지 않는다면 버튼을 활성화
		else if(CDGuestBookWrite.Get.RemainText >= 0 && CDGuestBookWrite.Get.RemainText <= RsServerConstants.Get.GUESTBOOK_BODY_TEXT_MAX)
		{
			// Trimming keeps Send disabled for input made only of whitespace. For example, "   "
			// trims to a length of 0.
			string text = label.value.Trim ();

			if ((text.Length < 1)) 
			{
				Button_Send.isEnabled = false;
			} 
			else
			{
				Button_Send.isEnabled = true;
			}
		}

		// Pushes the updated RemainText from the context to the bound UI.
		this.EventExecuteUpdateInfo ();
	}

    /// <summary>
    /// Serializes the current user's game-feed avatar to a JSON string for the avatarJson field of
    /// every outgoing payload.
    /// </summary>
    string GetAvatarJsonString()
    {
        CDChar charData = RsGlobalUserMgr.Get.MyData.Char;
        GameFeed_Avatar avatar = charData.GetGameFeedAvatar();
        string avatarJsonString = avatar.ToJson(false);

        return avatarJsonString;
    }
}
