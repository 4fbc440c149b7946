/*
 * Runs a window for writing a new entry in a friend's guest book, or for editing an existing
 * entry, and sends the result to the server. InitByFriendId or InitModify must run first, because
 * each sets EditType and fills the input. OnSubmit then branches on EditType into DoSubmit or
 * OnModifyContent. Both build a GuestBookJson from the player's own profile and avatar, and they
 * queue a request only when the text passes the NG-word check. Server replies arrive through
 * OnRegistGuestbookComplete and OnModifyGuestbookComplete, which show a message, update the guest
 * book main window and close this one. A small task class at the end opens the window for the
 * current friend.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;

/// <summary>
/// ゲストブック・クライアント生成
/// </summary>
[ContextLink(typeof(CDGuestBookWrite))]
public class RsUIWindowGuestBookFriendWrite : RsUIWindow
{
    // ------------------------------
    //  コンポーネント
    // ------------------------------
    public UILabel Label_Title;
    /// <summary>
    /// Marks the entry as private. The send path reads its value to choose PRIVATE or GENERAL, and
    /// in modify mode it is locked to the entry's existing type.
    /// </summary>
    public UIToggle Toggle_Secret;
    public UIInput Input_Message;               // メッセージ文言
    public UILabel Label_TextCount;             // 文言残りカウント
    public RsUIButton Button_Send;              // 送信ボタン

    // ------------------------------
    //  メンバ変数
    // ------------------------------
    public GuestBookEditType EditType;

    /// <summary>
    /// Only ever holds its initial empty value, because nothing in this class assigns it.
    /// </summary>
    private string ownerNickName = string.Empty;
    /// <summary>
    /// Set only by InitModify, and used as the id in the modify request, so it stays empty until an
    /// entry has been opened for editing.
    /// </summary>
    private string Target_GuestBookId = string.Empty;
    private GuestBook Modify_Target_GuestBook;

    // ------------------------------
    //  メンバ関数
    // ------------------------------
    public RsUIWindowGuestBookFriendWrite()
        : base()
    {
    }

    /// <summary>
    /// ウィンドウ初期化前
    /// </summary>
    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        // 文字数が変更されている可能性があるので、ここで補正を入れる
        Input_Message.characterLimit = RsServerConstants.Get.TIMELINE_BODY_TEXT_MAX;

        // Binds the window to the shared CDGuestBookWrite context, whose TitleText and RemainText
        // values are updated throughout the class.
        SetContext((CDGuestBookWrite.Get));             // コンテキスト固定
    }

    /// <summary>
    /// ウィンドウ更新前処理
    /// </summary>
    protected override void OnShowBefore()
    {
        base.OnShowBefore();
    }

    /// <summary>
    /// ウィンドウ更新後の処理
    /// </summary>
    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        // 情報更新
        EventExecuteUpdateInfo();

        // 残り文字数設定
        CDGuestBookWrite.Get.RemainText = RsServerConstants.Get.GUESTBOOK_BODY_TEXT_MAX;
        Input_Message.isSelected = true;
        // Send stays disabled until OnChangeInput sees at least one non-blank character.
        Button_Send.isEnabled = false;
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();
    }

    public void InitByFriendId (string friendId = "", string friendName = "")
    {
        // With no explicit id, the window can only open while visiting a friend's home, where the
        // host can be taken from FriendData. The default argument "" equals string.Empty, so
        // calling with no arguments reaches this check.
        if (friendId == string.Empty && ObjectManager.instance.CurFieldType != FieldType.FriendHome)
        {
            return;
        }

        if (!this.IsShowWindow)
        {
            this.ShowWindow();
        }

        if(friendId != string.Empty)
        {
            // The main guest book window's hostId is shared state that DoSubmit and the
            // blocked-user check in OnSubmit read later.
            RsUIMode.WindowGuestBookMain.hostId = friendId;
        }
        else
        {
            if (ObjectManager.instance.isFriendHome)
            {
                RsUIMode.WindowGuestBookMain.hostId = RsGlobalUserMgr.Get.FriendData.Profile.UserID;
            }
        }

        EditType = GuestBookEditType.WRITE;

        if(this.Toggle_Secret != null)
        {
            // Re-enables clicks on the toggle, because InitModify locks it.
            this.Toggle_Secret.ignoreOnClick = false;
            this.Toggle_Secret.value = false;
        }
        if (this.Input_Message != null)
        {
            this.Input_Message.defaultText = RsString.Get(Ref_UIString.Dsc_today_message);
            this.Input_Message.value = string.Empty;
            // Replaces the limit set in OnAwakeUI with the guest book limit, so the field matches
            // the RemainText calculation in OnChangeInput.
            this.Input_Message.characterLimit = RsServerConstants.Get.GUESTBOOK_BODY_TEXT_MAX;
            this.Input_Message.UpdateLabel();
        }

        if(!RsUIMode.WindowGuestBookMain.IsMyGuestBook())
        {

            if (friendName != string.Empty)
            {
                // The title names the book's owner. It uses the passed name when there is one, and
                // the visited friend's nickname when there is not.
                CDGuestBookWrite.Get.TitleText = string.Format(RsString.Get(Ref_UIString.Title_Guestbook_Other), friendName);
            }
            else
            {
                CDGuestBookWrite.Get.TitleText = string.Format(RsString.Get(Ref_UIString.Title_Guestbook_Other), RsGlobalUserMgr.Get.FriendData.Profile.NickName);
            }
        }
    }

    public void InitModify (GuestBook book)
    {
        // Editing is allowed only inside a friend's home, so elsewhere the call does nothing and
        // the window does not open.
        if (ObjectManager.instance.CurFieldType != FieldType.FriendHome)
        {
            return;
        }

        if (!this.IsShowWindow)
        {
            this.ShowWindow();
        }

        RsUtil.SetLabelText(Label_Title, RsString.Get(Ref_GameString.Title_Guestbook_Modify));
        CDGuestBookWrite.Get.TitleText = string.Format(RsString.Get(Ref_GameString.Title_Guestbook_Modify));

        Target_GuestBookId = book.guestBookId;
        Modify_Target_GuestBook = book;

        EditType = GuestBookEditType.MODIFY;

        if(this.Toggle_Secret != null)
        {
            // In modify mode the toggle is shown but locked, so an entry's private or general type
            // cannot change while it is being edited.
            this.Toggle_Secret.gameObject.SetActive(true);
            if (book.type == GuestBook.Type.PRIVATE)
            {
                Toggle_Secret.ignoreOnClick = true;
                Toggle_Secret.value = true;
            }
            else
            {
                Toggle_Secret.ignoreOnClick = true;
                Toggle_Secret.value = false;
            }

        }
        // The stored content is JSON, and only its content field goes into the input. A parse
        // failure is caught and leaves the input value as it was.
        if(book.content != null && book.content.Length > 0)
        {
            try
            {
                GuestBookJson data = RsNetFunction.ToObject<GuestBookJson>(book.content);
                this.Input_Message.value = data.content;
            }
            catch (Exception)
            {
            }
        }
        Input_Message.UpdateLabel();
    }

    /// <summary>閉じるボタンが押された </summary>
    public void OnClose()
    {
        // NGUI's label shows the placeholder text when the input is empty, so matching that text,
        // or an empty label, counts as nothing typed. In that case the window closes without
        // asking.
        string text = Input_Message.label.text;
        if (!text.Equals(RsString.Get(Ref_UIString.Dsc_today_message)) && text.Length > 0)
        {
            //「変更途中で閉じてもよいか」
            Ref_MessageBox msgBoxType = (EditType == GuestBookEditType.MODIFY) ? Ref_MessageBox.Close_Confirm_FriendGuestbook_Modify : Ref_MessageBox.Close_Confirm_FriendGuestbook;
            RsString.MsgBox(msgBoxType, delegate (RsUIMessageBox msgBox, Type_MessageBoxResult result)
            {
                if (result == Type_MessageBoxResult.OK)
                {
                    this.CloseWindow();
                }
            });
        }
        else
        {
            CloseWindow();
        }
    }

    /// <summary>送信ボタンが押された </summary>
    public void OnSubmit()
    {
        if (EditType == GuestBookEditType.WRITE)
        {
            // If the host has blocked the player, nothing is sent. Pressing OK on the notice
            // returns the player to their own room.
            if(CDFriend.Get.IsBlockerValrinorFriend(RsUIMode.WindowGuestBookMain.hostId) == true)
            {
                // ブロックされているユーザーの部屋に訪問している状態で作成しようとした場合
                RsString.MsgBox(Ref_MessageBox.Blocked_User_Visit_Failed, delegate (RsUIMessageBox msgBox, Type_MessageBoxResult result)
                {
                    if (result == Type_MessageBoxResult.OK)
                    {
                        RsUIMode.WindowFriendRoomTop.OnMyRoom();
                    }
                });
            }
            else
            {
                if (Toggle_Secret.value == true)
                {
                    DoSubmit(GuestBook.Type.PRIVATE);
                }
                else
                {
                    DoSubmit(GuestBook.Type.GENERAL);
                }
            }
        }
        else if (EditType == GuestBookEditType.MODIFY)
        {
            OnModifyContent();
        }
    }

    /// <summary>
    /// The log entry is written before the NG-word check, so it is recorded even when nothing is
    /// sent. Text containing an NG word produces no request and no message.
    /// </summary>
    private void DoSubmit (GuestBook.Type type)
    {
        // ログ書き込み
        RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.guestBook_writeContentToFriendGuestBook, null);

        string text = Input_Message.value;

        GuestBookJson json = new GuestBookJson();
        json.userId = RsGlobalUserMgr.Get.MyData.Profile.UserID;
        json.nickName = RsGlobalUserMgr.Get.MyData.Profile.NickName;
        json.profileUrl = RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrl;
        json.level = RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel;
        json.avatarJson = GetAvatarJsonString();
        json.content = text;

        // NGチェック
        if (!RsNGWordMgr.Get.IsContainNGWord(text))
        {
            // Sends the main window's host and own ids, the entry JSON, and the enum name
            // ("PRIVATE" or "GENERAL") as the type string. The reply comes back through
            // OnRegistGuestbookComplete.
            var request = RsRequest.GetGuestBook_Write(RsUIMode.WindowGuestBookMain.hostId, RsUIMode.WindowGuestBookMain.myId, json, type.ToString());
            RsTask.Get.Request(request);
        }
    }

    /// <summary>ゲストブック登録が終了した</summary>
    public void OnRegistGuestbookComplete(Ref_CmdResult cmdResult, GuestBook guestBook)
    {
        if (cmdResult == Ref_CmdResult.SUCCESS)
        {
            RsString.MsgBox(Ref_MessageBox.Guestbook_Write_Success);

            // On success the main window reloads its list before this window closes. On failure
            // the window stays open with the text kept, so the player can retry.
            RsUIMode.WindowGuestBookMain.OnRefresh();
            CloseWindow();
        }
        else
        {
            RsString.MsgBox(Ref_MessageBox.Guestbook_Write_Failed);
        }
    }

    public void OnModifyContent()
    {
        // ログ書き込み
        RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.guestBook_writeContentToFriendGuestBook, null);

        string text = this.Input_Message.value;
        // Empty text is not sent. Whitespace-only text still goes on to the NG-word check.
        if (string.IsNullOrEmpty(text))
        {
            return;
        }

        GuestBookJson json = new GuestBookJson();
        json.userId = RsGlobalUserMgr.Get.MyData.Profile.UserID;
        json.nickName = RsGlobalUserMgr.Get.MyData.Profile.NickName;
        json.level = RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel;
        json.profileUrl = RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrl;
        json.avatarJson = GetAvatarJsonString();
        json.content = text;

        // NGチェック
        if (!RsNGWordMgr.Get.IsContainNGWord(text))
        {
            // Uses the id saved by InitModify. The reply comes back through
            // OnModifyGuestbookComplete.
            var request = RsRequest.GuestBook_Modify(Target_GuestBookId, json);
            RsTask.Get.Request(request);
        }
    }

    public void OnModifyGuestbookComplete(ModifyGuestBookRes data)
    {
        if (data.errCode == 0)
        {
            GuestBook book = data.guestBook;
            RsString.MsgBox(Ref_MessageBox.Guestbook_Write_Success);

            // Fills a missing nickname or a zero level from the player's own profile before the
            // entry goes to the main window, so the updated row can display both.
            if (book.nickname == null)
            {
                book.nickname = RsGlobalUserMgr.Get.MyData.Profile.NickName;
            }

            if (book.level == 0)
            {
                book.level = RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel;
            }

            RsUIMode.WindowGuestBookMain.ModifyGuestbook(book);
            CloseWindow();
        }
        else
        {
            RsString.MsgBox(Ref_MessageBox.Guestbook_Modify_Fail);

            // On failure the main window reloads from the server instead of applying a local
            // change, and this window closes either way.
            RsUIMode.WindowGuestBookMain.OnRefresh();
            CloseWindow();
        }
    }

    public void OnClickToggle()
    {
        // In write mode a click only flips the toggle. In modify mode the toggle is locked, so a
        // click just shows an explanatory message.
        if (EditType == GuestBookEditType.MODIFY)
        {
            RsString.MsgBox(Ref_MessageBox.Guestbook_Modify_Type, delegate (RsUIMessageBox msgBox, Type_MessageBoxResult result)
            {
                if (result == Type_MessageBoxResult.OK)
                {
                }
            });
        }
    }

    /// <summary>全文入力・編集イベント </summary>
    public void OnChangeInput(UIInput label)
    {
        // Subtracts the current length from the limit and then floors the result at 0. For
        // example, with a limit of 100, "  hi " gives 95, and since the trimmed text "hi" has
        // length 2, Send is enabled.
        CDGuestBookWrite.Get.RemainText = RsServerConstants.Get.GUESTBOOK_BODY_TEXT_MAX - label.value.Length;
        CDGuestBookWrite.Get.RemainText = Math.Max(0, CDGuestBookWrite.Get.RemainText);

        if (CDGuestBookWrite.Get.RemainText < 0 || CDGuestBookWrite.Get.RemainText > RsServerConstants.Get.GUESTBOOK_BODY_TEXT_MAX)
        {
            Button_Send.isEnabled = false;
        }
        else if (CDGuestBookWrite.Get.RemainText >= 0 && CDGuestBookWrite.Get.RemainText <= RsServerConstants.Get.GUESTBOOK_BODY_TEXT_MAX)
        {
            // Blank input leaves Send disabled. For example, "   " trims to length 0.
            string text = label.value.Trim();
            if (text.Length < 1)
            {
                Button_Send.isEnabled = false;
            }
            else
            {
                Button_Send.isEnabled = true;
            }
        }
        EventExecuteUpdateInfo();
    }

    private string GetAvatarJsonString()
    {
        CDChar data = RsGlobalUserMgr.Get.MyData.Char;
        GameFeed_Avatar avatar = data.GetGameFeedAvatar();
        // Serialises the player's current avatar for the avatarJson field that both the write path
        // and the modify path send.
        return RsNetFunction.ToJson(avatar, false);
    }
}

/// <summary>
/// A queued task that opens the write window addressed to the friend whose home is loaded in
/// FriendData.
/// </summary>
public class RsTask_OpenFriendGuestbookWrite : RsTask_Base
{
    public RsTask_OpenFriendGuestbookWrite()
        : base()
    {
    }

    public override IEnumerator _DoTask(RsProgressPrint print)
    {
        RsUIMode.WindowGuestBookFriendWrite.InitByFriendId(RsGlobalUserMgr.Get.FriendData.Profile.UserID, RsGlobalUserMgr.Get.FriendData.Profile.NickName);
        // Yields once, so the task finishes after the end of the frame in which the window was
        // opened.
        yield return new WaitForEndOfFrame();
    }

    public override string DebugString()
    {
        return string.Format("RsTask_OpenFriendGuestbookWrite()");
    }
}
