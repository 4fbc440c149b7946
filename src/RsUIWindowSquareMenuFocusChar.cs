/*
 * Shows a pop-up menu over a character on the square and keeps it over that character's
 * speech-balloon point on screen, sharing its state with the CDSquareMenuFocusChar context. That
 * state covers whether the menu body shows, whether moving is allowed, and which object icon to
 * draw. Open stores the target and flags, then ShowWindow runs OnShowBefore, which places the
 * window, decides whether moving is allowed and, for the 4B variant, looks up the icon of the
 * touched object. Update follows the balloon every frame, and a drag or zoom closes the window.
 * Hiding drops the target and resets IsMenuShow to true.
 */
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.GameContext;

[ContextLink(typeof(CDSquareMenuFocusChar))]
public class RsUIWindowSquareMenuFocusChar : RsUIWindow
{
	public RsObjectHandler PlayerHandler;
	public string playerID;
	public RsUITweenAnimPlayer Widget_Emoji;
	public enum eSquareMenuType
	{
		Menu_Focus_Char,
		Menu_Focus_Char_4B
	}
	public eSquareMenuType SquareMenuType=eSquareMenuType.Menu_Focus_Char;
	/// <summary>
	/// Recorded once per show; OnClickMove compares it with the live balloon position to tell
	/// whether the character moved while the menu was open.
	/// </summary>
	Vector3 FirstBalloonPosition;
	/// <summary>
	/// Only OnShowBefore sets this, so once the character leaves the shown spot, every later Update
	/// sees a difference until the window is shown again.
	/// </summary>
	Vector3 lastBalloonPosition;
	public bool bMoveTargetChar = false;
	bool _isUniqueFriendChar=false;

	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();
		SetContext(CDSquareMenuFocusChar.Get);
		CDSquareMenuFocusChar.Get.IsMenuShow = true;
	}
	/// <summary>
	/// For a unique friend character the menu body is hidden and the emoji widget enabled before
	/// showing; OnShowAfter repeats this after the show.
	/// </summary>
	public void Open(RsObjectHandler _PlayerHandler, bool MoveTargetChar = false, bool isUniqueFriendChar=false)
	{
		PlayerHandler = _PlayerHandler;
		bMoveTargetChar = MoveTargetChar;
		_isUniqueFriendChar = isUniqueFriendChar;
		if (_isUniqueFriendChar)
		{
			CDSquareMenuFocusChar.Get.IsMenuShow = false;
			if (Widget_Emoji != null)
				Widget_Emoji.SelfEnable();
		}
        ShowWindow();
	}
	protected override void OnShowBefore()
	{
		base.OnShowBefore();
		if (PlayerHandler != null)
		{
			FirstBalloonPosition = PlayerHandler.CharObj.BalloonPosition;
			//UI의 위치를 말풍선 위치로 이동시킨다.
			lastBalloonPosition = PlayerHandler.CharObj.BalloonPosition;
			transform.position = RsCamera.FieldPos_To_UIPos(lastBalloonPosition);
		}
		playerID = RsSquareMgr.Get.GetPlayerID(PlayerHandler);
		//이동타일 선택 유무
		if (!bMoveTargetChar)
			CDSquareMenuFocusChar.Get.IsCharMove = RsInputManager.instance.IsMovelastselectTileCoord;
		else
			CDSquareMenuFocusChar.Get.IsCharMove = true;
		//오브젝트
		if (SquareMenuType == eSquareMenuType.Menu_Focus_Char_4B && RsInputManager.instance.SquareObjectDepthChecker != null)
		{
			RsFieldActionCtrl actionCtrl = null;
			var FieldObj = RsInputManager.instance.SquareObjectDepthChecker as RsFieldObject;
			if (FieldObj != null)
			{
				if (FieldObj.ActionCtrls != null && FieldObj.ActionCtrls.Length > 0)
					actionCtrl = FieldObj.ActionCtrls[0];
			}
			else
			{
				var TouchTrigger = RsInputManager.instance.SquareObjectDepthChecker as RsFieldTouchTrigger;
				if (TouchTrigger != null)
					actionCtrl = TouchTrigger.mActionCtrl;
			}
			// Returning here, or finding no icon row, leaves the previous ObjectIconType and
			// ObjectIconName in the shared context.
			if (actionCtrl == null)
				return;
			DBC_SquareObjectIcon ObjectIcon = DBC_SquareObjectIcon.GetData((int)actionCtrl.SquareObjectIcon);
			if (ObjectIcon != null)
			{
				CDSquareMenuFocusChar.Get.ObjectIconType = ObjectIcon.AtlasType;
				CDSquareMenuFocusChar.Get.ObjectIconName = ObjectIcon.IconSpriteName;
			}
		}
	}
	protected override void OnShowAfter()
	{
		base.OnShowAfter();
		if (_isUniqueFriendChar)
		{
            OnClickEmotion();
			CDSquareMenuFocusChar.Get.IsMenuShow = false;
            if (Widget_Emoji != null)
                Widget_Emoji.SelfEnable();
		}
	}
	protected override void OnHideAfter()
	{
		base.OnHideAfter();
		PlayerHandler = null;
		// Restored so the next opening starts with the menu body visible unless Open hides it
		// again.
		CDSquareMenuFocusChar.Get.IsMenuShow = true;
	}
	//=============================
	// Event Handler
	//=============================
	#region Event Handler
	protected void OnEnable()
	{
		// Subscribed while enabled and removed in OnDisable, so a disabled window gets no drag or
		// zoom callbacks.
		RsInputManager.OnInputEvent += OnInputEvent;
		CameraCtrl.OnZoomEvent += OnZoomEvent;
	}

	protected void OnDisable()
	{
		RsInputManager.OnInputEvent -= OnInputEvent;
		CameraCtrl.OnZoomEvent -= OnZoomEvent;
	}

	public void OnInputEvent(eRsInputEvent inputEvent, object obj)
	{
		// Only a drag closes the menu; every other input event is ignored.
		switch(inputEvent)
		{
		case eRsInputEvent.ON_DRAG:
			CloseWindow();
			break;
		}
	}

	public void OnZoomEvent()
	{
		CloseWindow();
	}
	#endregion

	#region Event Click

	//프로필 보기
	public void OnClickProfile()
	{
		// 친구 프로필 정보 요청
		if (playerID != string.Empty)
			RsTask.Get.Request(RsRequest._GetUserProfile(playerID));

		CloseWindow();
	}
	//캐릭터 이모티콘 보기
	public void OnClickEmotion()
	{
		CDSquareMenuFocusChar.Get.IsMenuShow = false;
	}
	//이동하기
	public void OnClickMove()
	{
		if (!CDSquareMenuFocusChar.Get.IsCharMove)
			return;
		CloseWindow();
		RsObjectHandler Me = RsObjectHandler.UniqueRoomCharHandler;

		// Goes to the other character's current coordinate if the window was opened for that or
		// the balloon moved since showing; otherwise goes to the tile the player last selected.
		if (bMoveTargetChar || FirstBalloonPosition != PlayerHandler.CharObj.BalloonPosition)
		{       //캐릭터가 움직였다면
				//상대편 캐릭터로 이동
			if (PlayerHandler != null)
				Me.Move(PlayerHandler.CharObj.MyCoord);
		}
		else
		{
			RsObjectHandler.eMoveResult result = Me.Move(RsInputManager.instance.lastselectTileCoord);
		}
	}

	public void OnClickObject()
	{
		if (RsInputManager.instance.SquareObjectDepthChecker != null)
		{
			// Releases the touched object with false before closing.
			RsInputManager.instance.SquareObjectDepthChecker.OnReleaseObject(false);
		}
		CloseWindow();
	}
	#endregion Event Click

	private void Update()
	{
		if (PlayerHandler != null)
		{
			if (PlayerHandler.CharObj == null)
				return;
			if (lastBalloonPosition != PlayerHandler.CharObj.BalloonPosition)
			{
				// The plain variant follows the character on screen and allows moving again; the
				// 4B variant closes and reopens with MoveTargetChar true, which reruns
				// OnShowBefore and resets both stored balloon positions.
				if (SquareMenuType == eSquareMenuType.Menu_Focus_Char)
				{
					transform.position = RsCamera.FieldPos_To_UIPos(PlayerHandler.CharObj.BalloonPosition);
					//캐릭터가 움직였다면 다시 이동 가능하도록 조절
					if (!CDSquareMenuFocusChar.Get.IsCharMove)
						CDSquareMenuFocusChar.Get.IsCharMove = true;
				}
				else
				{
					CloseWindow();
					RsUIMode.WindowSquareMenuFocusChar.Open(PlayerHandler, true);
				}
			}
		}
	}

}
