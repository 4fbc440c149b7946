/*
 * Runs the settings popup for a single guestbook entry. Init stores the entry and its setting
 * type, shows only the requested Report, Delete and Edit buttons, realigns them and opens the
 * window. Each button asks for confirmation before it sends a request, and the matching OnRes
 * handler then removes the entry from the main guestbook list or returns to the activity view, and
 * closes the popup. Init must run before any button or result handler, because they all read the
 * stored entry.
 */
using UnityEngine;

using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;

public class RsUIWindowGuestBookSetting : RsUIWindow
{
	// 각 설정키를 정렬
	public RsUIButton Button_Report;
	public RsUIButton Button_Delete;
	public RsUIButton Button_Edit;
	/// <summary>
	/// Realigned whenever button visibility changes, so the layout follows the set of buttons that
	/// are active.
	/// </summary>
	public RsUIChildWidgetAlign align;

	private GuestBook currentBookData;
	private GuestBookSettingType settingType;
	/// <summary>
	/// Set only through Init. OnResDelete uses it to choose between reshowing the activity window
	/// and removing the entry from the main list.
	/// </summary>
	private bool isShowActivity;

	private bool isOpenByFriendHome;

	public void Init (GuestBook data, GuestBookSettingType type, bool showReport, bool showDelete, bool showEdit, bool isOpenByActivity = false, bool isOpenByFriendHome = false)
	{
		currentBookData = data;
		settingType = type;

		Button_Report.gameObject.SetActive(showReport);
		Button_Delete.gameObject.SetActive(showDelete);
		Button_Edit.gameObject.SetActive(showEdit);

		this.isShowActivity = isOpenByActivity;

		this.isOpenByFriendHome = isOpenByFriendHome;

		// This realigns a window that is already showing. When Init opens the window itself,
		// OnShowAfter realigns again.
		if (align != null) {
			align.ReAlign ();
		}

		if (!IsShowState) {
			this.ShowWindow ();
		}
	}

	// 원윈도우 show_after
	protected override void OnShowAfter ()
	{
		base.OnShowAfter ();
		if (align != null) {
			align.ReAlign ();
		}
	}

	protected override void OnUpdateUI ()
	{
		base.OnUpdateUI ();
	}

	// 신고
	public void OnClick_Report ()
	{
		RsString.MsgBox (Ref_MessageBox.Guestbook_Report_Ask, (msgBox, result) => 
		{
			if (result == Type_MessageBoxResult.Ok) 
			{
				RsTask.Get.Request (RsRequest.ReportGuestBook(currentBookData.guestBookId));
			}
		});
	}

	// 신고 결과
	public void OnResReport ()
	{
		this.OnResDiscard ();
	}

	// 포기 결과
	public void OnResDiscard ()
	{
		RsString.MsgBox (Ref_MessageBox.Guestbook_Report_Del_Confirm);
		// The popup closes and forgets the entry only if the main list accepts the removal.
		// Otherwise it stays open and keeps currentBookData.
		if (RsUIMode.WindowGuestBookMain.RemoveLayoutItem (currentBookData.guestBookId, currentBookData.type)) {
			currentBookData = null;

			this.CloseWindow ();
		}
	}

	// 삭제
	public void OnClick_Delete ()
	{
		Ref_MessageBox msgBoxType = Ref_MessageBox.Guestbook_Delete_Ask;
		// Normal_With_Comment warns that the replies go as well, and Comment asks about deleting a
		// reply. Every other setting type keeps the plain delete question.
		if (settingType == GuestBookSettingType.Normal_With_Comment) {
			msgBoxType = Ref_MessageBox.Guestbook_Delete_Include_Reply_Ask;
		} else if (settingType == GuestBookSettingType.Comment) {
			msgBoxType = Ref_MessageBox.Guestbook_Delete_Reply_Ask;
		}

		RsString.MsgBox (msgBoxType, (msgBox, result) => 
		{
			if (result == Type_MessageBoxResult.Ok) 
			{
				// Both requests are keyed by the same guestBookId. Only the Comment setting type
				// selects the comment-remove request.
				if (settingType == GuestBookSettingType.Comment) {
					RsTask.Get.Request (RsRequest.GetGuestBook_Comment_Remove(currentBookData.guestBookId));
				} else {
					RsTask.Get.Request (RsRequest.GetGuestBook_Remove(currentBookData.guestBookId));
				}
			}
		});
	}

	// 삭제 결과
	public void OnResDelete ()
	{
		RsString.MsgBox (Ref_MessageBox.Guestbook_Delete_Confirm);
		// When the popup was opened from the activity view, the main list is not touched and the
		// popup always closes.
		if (!isShowActivity) {
			if (RsUIMode.WindowGuestBookMain.RemoveLayoutItem (currentBookData.guestBookId, currentBookData.type)) {
				currentBookData = null;

				this.CloseWindow ();
			}
		} else {
			RsUIMode.WindowGuestBookActivity.SetSubState(eRsUISubState.Window_Show);
			this.CloseWindow();
		}
	}

	public void OnResDeleteComment ()
	{
		if (RsUIMode.WindowGuestBookMain.RemoveComment (currentBookData.guestBookId)) {
			currentBookData = null;

			this.CloseWindow ();
		}
	}

    // 수정
    public void OnClickEdit()
    {
		// The friend-home write window takes only the entry, with no setting type.
		if (!isOpenByFriendHome) {
			RsUIMode.WindowGuestBookWrite.InitModify(currentBookData, settingType);
		} else {
			RsUIMode.WindowGuestBookFriendWrite.InitModify(currentBookData);
		}

        this.CloseWindow();
    }
}
