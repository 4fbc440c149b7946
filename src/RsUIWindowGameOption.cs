/*
 * Settings window bound to the CDSetting context that mirrors the locally stored CDGameOption into
 * swipe toggles and applies each change. init copies the stored values into the toggles and sets
 * up the coupon flag, gift-permission toggles and sub-state; it runs on awake and again on every
 * show. Each toggle handler writes its value back into the in-memory GameOption and applies the
 * effect, and SubmitGameOption saves the options. The gift permission read during init is kept in
 * tempAllowType, and OnHideBefore compares against it to decide whether to send an update to the
 * server. SettingLabel fills the account and version labels according to the network kind.
 */
using System;
using System.Collections;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using UnityEngine;

[ContextLink(typeof(CDSetting))]
public class RsUIWindowGameOption : RsUIWindow
{
	public RsUISwipeToggle Toggle_Sound_FX;
	public RsUISwipeToggle Toggle_Sound_BGM;
	public RsUISwipeToggle Toggle_Push;
	public RsUISwipeToggle Toggle_Push_Night;
	public RsUISwipeToggle Toggle_ShowTitle;
	public RsUISwipeToggle Toggle_Spec_High;
	public RsUISwipeToggle Toggle_HighTexture;
	public RsUISwipeToggle Toggle_DownloadProfileImg;
	public RsUISwipeToggle Toggle_Field_Icon;
	public UILabel Text_UserID;
	public UILabel Text_CurrentVersion;
	public UILabel Text_LatestVersion;
	public RsUIChildWidgetAlign Group_Btn_Align;
	public GameObject Btn_Coupon;
	public UILabel Text_Kakao;
	public UILabel Text_Google;
	public RsUISubState SubState;
	public UILabel Text_LogOut_Leave;
	public UIToggle[] Toggle_AllowGift;
	public RsUIChildWidgetAlign Group_Setting_Frame;
	public GameObject Group_Gift_Option;

	public bool isAndroid;

	public bool isIPhone;

	/// <summary>
	/// Allow_Gift value recorded by the last InitAllowGiftStatus; OnHideBefore sends a server
	/// request only when the current option differs from it.
	/// </summary>
	[NonSerialized]
	private CDGameOption.ALLOW_GIFT tempAllowType;

	private bool ignorePushAlarmForValrinor;

	/// <summary>
	/// True while init pushes stored values into the toggles; SetPushAlarm and SetNightPushAlarm
	/// return early while it is set, so restoring the toggles shows no notice and does not
	/// reschedule notifications.
	/// </summary>
	private bool isInitMode;

	protected override void OnAwakeUI()
	{
		SetContext(CDSetting.Get);
		init();
	}

	private void init()
	{
		// Set before any toggle is touched so that the onChange calls below already see init mode.
		isInitMode = true;
		CDGameOption gameOption = RsGlobalLocalDBMgr.Get.GameOption;
		if (Toggle_Sound_FX != null)
		{
			Toggle_Sound_FX.value = gameOption.Sound_FX_ON;
			if (!gameOption.Sound_FX_ON)
			{
				// When the stored value is off, onChange is run explicitly so the handler applies
				// the off state, for example stopping FX sounds; the toggle and the stored value
				// then match, so handlers that compare them show no notice.
				EventDelegate.Execute(Toggle_Sound_FX.onChange);
			}
		}
		if (Toggle_Sound_BGM != null)
		{
			Toggle_Sound_BGM.value = gameOption.Sound_BGM_ON;
			if (!gameOption.Sound_BGM_ON)
			{
				EventDelegate.Execute(Toggle_Sound_BGM.onChange);
			}
		}
		if (Toggle_Push != null)
		{
			Toggle_Push.value = gameOption.Push_Alarm_ON;
			if (!gameOption.Push_Alarm_ON)
			{
				EventDelegate.Execute(Toggle_Push.onChange);
			}
		}
		if (Toggle_Push_Night != null)
		{
			Toggle_Push_Night.value = gameOption.Push_Night_ON;
			if (!gameOption.Push_Night_ON)
			{
				EventDelegate.Execute(Toggle_Push_Night.onChange);
			}
		}
		if (Toggle_ShowTitle != null)
		{
			Toggle_ShowTitle.value = gameOption.Title_Show;
			if (!gameOption.Title_Show)
			{
				EventDelegate.Execute(Toggle_ShowTitle.onChange);
			}
		}
		if (Toggle_Spec_High != null)
		{
			Toggle_Spec_High.value = gameOption.High_Spec_ON;
			if (!gameOption.High_Spec_ON)
			{
				EventDelegate.Execute(Toggle_Spec_High.onChange);
			}
		}
		if (Toggle_HighTexture != null)
		{
			Toggle_HighTexture.value = gameOption.Set_High_Texture;
			if (!gameOption.Set_High_Texture)
			{
				EventDelegate.Execute(Toggle_HighTexture.onChange);
			}
		}
		if (Toggle_DownloadProfileImg != null)
		{
			Toggle_DownloadProfileImg.value = gameOption.DownloadProfileImg_ON;
			if (!gameOption.DownloadProfileImg_ON)
			{
				EventDelegate.Execute(Toggle_DownloadProfileImg.onChange);
			}
		}
		if (Toggle_Field_Icon != null)
		{
			Toggle_Field_Icon.value = gameOption.Field_Icon_ON;
			if (!gameOption.Field_Icon_ON)
			{
				EventDelegate.Execute(Toggle_Field_Icon.onChange);
			}
		}
		// On iPhone the server's COUPON_BTN_STATUS decides visibility unless IsAppReview is true;
		// on every other platform the coupon is shown.
		if(Application.platform == RuntimePlatform.IPhonePlayer) ZenteDex.GameContext.CDSetting.Get.ShowCoupon = RsPlatformMgr.Get.IsAppReview == true ? false : RsServerConstants.Get.COUPON_BTN_STATUS; // 애플검수때 일단 쿠폰버튼 숨김
		else ZenteDex.GameContext.CDSetting.Get.ShowCoupon = true;
		if (Group_Btn_Align != null)
		{
			// Runs after ShowCoupon has been updated.
			Group_Btn_Align.ReAlign();
		}
		InitAllowGiftStatus(gameOption.Allow_Gift);
		// With no SubState init ends here, but isInitMode must be cleared first, or the push
		// handlers would keep ignoring every change.
		if (!(SubState != null))
		{
			isInitMode = false;
			return;
		}
		// A Client network kind uses a local settings state; any other kind uses a server state
		// with a platform variant, and on Android or iPhone the gift option group is shown
		// according to that platform's server constant.
		if (RsNetwork.Kind == eRsNetworkKind.Client)
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				SubState.SetState(eRsUISubState.Setting_Local_AOS);
			}
			else
			{
				SubState.SetState(eRsUISubState.Setting_Local);
			}
		}
		else
		{
			SubState.SetState(eRsUISubState.Setting_Server);
			if (Application.platform == RuntimePlatform.Android)
			{
				SubState.SetState(eRsUISubState.Setting_Server_AOS);
				RsUtil.SetActive(Group_Gift_Option, RsServerConstants.Get.PRESENT_OPTION_ISSHOW_AOS);
				Group_Setting_Frame.ReAlign();
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				SubState.SetState(eRsUISubState.Setting_Server);
				RsUtil.SetActive(Group_Gift_Option, RsServerConstants.Get.PRESENT_OPTION_ISSHOW_IOS);
				Group_Setting_Frame.ReAlign();
			}
		}
		isInitMode = false;
	}

	public void SettingGoogleLoginButton()
	{
		if (RsPlatformMgr.Get.IsGoogleGameLogin)
		{
			RsUtil.SetLabelText(Text_Google, RsString.Get(Ref_GameString.Btn_Google_Logout));
		}
		else
		{
			RsUtil.SetLabelText(Text_Google, RsString.Get(Ref_GameString.Btn_Google_Login));
		}
	}

	/// <summary>
	/// Maps the enum to a toggle index, Allow_All to 0, Allow_Friend to 1 and Deny to 2, and sets
	/// only the matching toggle on; the value is recorded in tempAllowType only when the toggle
	/// array exists.
	/// </summary>
	private void InitAllowGiftStatus(CDGameOption.ALLOW_GIFT status)
	{
		if (Toggle_AllowGift == null)
		{
			return;
		}
		tempAllowType = status;
		switch (status)
		{
		case CDGameOption.ALLOW_GIFT.Allow_All:
			if (Toggle_AllowGift[0] != null)
			{
				Toggle_AllowGift[0].value = true;
			}
			break;
		case CDGameOption.ALLOW_GIFT.Allow_Friend:
			if (Toggle_AllowGift[1] != null)
			{
				Toggle_AllowGift[1].value = true;
			}
			break;
		case CDGameOption.ALLOW_GIFT.Deny:
			if (Toggle_AllowGift[2] != null)
			{
				Toggle_AllowGift[2].value = true;
			}
			break;
		}
	}

	/// <summary>
	/// Finds the toggle whose GameObject name equals the clicked object's name and casts its index
	/// to ALLOW_GIFT, so index 2 gives the enum value 2; if none matches, Allow_All is stored. Only
	/// the in-memory option changes here.
	/// </summary>
	public void SetAllowGift(GameObject obj)
	{
		if (Toggle_AllowGift == null)
		{
			return;
		}
		CDGameOption.ALLOW_GIFT allowGift = CDGameOption.ALLOW_GIFT.Allow_All;
		for (int i = 0; i < Toggle_AllowGift.Length; i++)
		{
			if (!(Toggle_AllowGift[i] == null) && obj.name == Toggle_AllowGift[i].name)
			{
				allowGift = (CDGameOption.ALLOW_GIFT)i;
				break;
			}
		}
		RsGlobalLocalDBMgr.Get.GameOption.Allow_Gift = allowGift;
	}

	public void SubmitGameOption()
	{
		// The toggle handlers change only the in-memory GameOption; this call is what persists
		// them locally.
		RsGlobalLocalDBMgr.Get.SaveOption();
	}

	protected override void OnShowAfter()
	{
		base.OnShowAfter();
		// Re-running init on each show resyncs the toggles with the current options and takes a
		// fresh tempAllowType snapshot for OnHideBefore.
		init();
		SettingLabel();
	}

	protected override void OnHideBefore()
	{
		base.OnHideBefore();
		if (tempAllowType != RsGlobalLocalDBMgr.Get.GameOption.Allow_Gift)
		{
			// Deny is sent as -1 and every other value as its enum integer, e.g. Allow_All as
			// (int)Allow_All; the profile field is set before the EditAllowGift request is queued.
			RsGlobalUserMgr.Get.MyData.Profile.PresentAllowType = ((RsGlobalLocalDBMgr.Get.GameOption.Allow_Gift == CDGameOption.ALLOW_GIFT.Deny) ? (-1) : ((int)RsGlobalLocalDBMgr.Get.GameOption.Allow_Gift));
			RsTask.Get.Request(RsRequest.EditAllowGift());
		}
	}

	public void SettingLabel()
	{
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			// Runs before KakaoUserId is read.
			RsPlatformMgr.Get.CheckKakaoUserID();
			RsUtil.SetLabelText(Text_UserID, RsPlatformMgr.Get.KakaoUserId.ToString());
			if (RsPlatformMgr.Get.IsIdpKakao2)
			{
				RsUtil.SetLabelText(Text_Kakao, RsString.Get(Ref_GameString.Btn_Kakao_Logout));
			}
			else
			{
				RsUtil.SetLabelText(Text_Kakao, RsString.Get(Ref_GameString.Btn_Kakao_Login));
			}
			// Always true here because the outer branch already checked Valrinor, so the Unknown
			// branch is never reached.
			if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
			{
				if (Valrinor.SDK.NZApplication.configuration != null)
				{
					RsUtil.SetLabelText(Text_CurrentVersion, $"{Valrinor.SDK.NZApplication.configuration.appVersion}");
				}
				else
				{
					// A null configuration puts a text message in the label instead of reading
					// appVersion.
					RsUtil.SetLabelText(Text_CurrentVersion, "configuration is null");
				}
				string appLatestVersion = RsPlatformMgr.Get.AppLatestVersion;
				RsUtil.SetLabelText(Text_LatestVersion, appLatestVersion);
				if (RsPlatformMgr.Get.IsIdpKakao2)
				{
					RsUtil.SetLabelText(Text_LogOut_Leave, RsString.Get(Ref_UIString.Btn_Account_Revoke));
				}
				else
				{
					RsUtil.SetLabelText(Text_LogOut_Leave, RsString.Get(Ref_GameString.Btn_Kakao_Logout));
				}
			}
			else
			{
				RsUtil.SetLabelText(Text_CurrentVersion, "Unknown");
				RsUtil.SetLabelText(Text_LatestVersion, "Unknown");
				RsUtil.SetLabelText(Text_LogOut_Leave, RsString.Get(Ref_GameString.Btn_Kakao_Logout));
			}
			// The Google login label is refreshed only on Android.
			if (Application.platform == RuntimePlatform.Android)
			{
				SettingGoogleLoginButton();
			}
		}
		else
		{
			RsUtil.SetLabelText(Text_UserID, string.Empty);
			RsUtil.SetLabelText(Text_Kakao, RsString.Get(Ref_GameString.Btn_Kakao_Logout));
			RsUtil.SetLabelText(Text_CurrentVersion, "Local Build");
			RsUtil.SetLabelText(Text_LatestVersion, "Local Build");
			RsUtil.SetLabelText(Text_LogOut_Leave, RsString.Get(Ref_GameString.Btn_Kakao_Logout));
		}
	}

	public void OnClickBlockFriends()
	{
	}

	public void OnClickNotice()
	{
		RsPlatformMgr.Get.ShowNoticeView();
	}

	public void OnClickCoupon()
	{
		RsUIMode.WindowPopupCouponInput.ShowCouponInputWindow();
	}

	public void OnClickCS()
	{
		RsPlatformMgr.Get.ShowCSView();
	}

	public void OnClickLogOut()
	{
		// For Valrinor with a Kakao login this asks before logging out; without one the same button
		// opens account connect. Other network kinds log out at once through the game status.
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			if (RsPlatformMgr.Get.IsIdpKakao2)
			{
				RsString.MsgBox(Ref_MessageBox.Option_Logout_Ask, delegate(RsUIMessageBox msgBox, Type_MessageBoxResult result)
				{
					if (result == Type_MessageBoxResult.OK)
					{
						RsPlatformMgr.Get.DoLogout();
					}
				});
			}
			else
			{
				RsPlatformMgr.Get.DoAccountConnect();
			}
		}
		else
		{
			RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.LogOut;
		}
	}

	public void OnClickSignOut()
	{
		if (RsPlatformMgr.Get.IsIdpKakao2)
		{
			RsString.MsgBox(Ref_MessageBox.Option_Deactivate_Ask, delegate(RsUIMessageBox msgBox, Type_MessageBoxResult result)
			{
				if (result == Type_MessageBoxResult.OK)
				{
					RsRequest.Do_Leave();
				}
			});
		}
		else
		{
			RsString.MsgBox(Ref_MessageBox.Option_Logout_Ask, delegate(RsUIMessageBox msgBox, Type_MessageBoxResult result)
			{
				if (result == Type_MessageBoxResult.OK)
				{
					RsPlatformMgr.Get.DoLogout();
				}
			});
		}
	}

	public void OnClickGoogleLogin()
	{
		// The same button logs in or out depending on the current state; both callbacks refresh
		// the button label afterwards.
		if (!RsPlatformMgr.Get.IsGoogleGameLogin)
		{
			RsPlatformMgr.Get.DoGoogleLogin(Success_Google_Login);
		}
		else
		{
			RsPlatformMgr.Get.DoGoogleLogout(Success_Google_Logout);
		}
	}

	public void OnClickKakaoPlus()
	{
		RsPlatformMgr.Get.AddKakaoPlusFriend();
	}

	public void SetSoundFX(RsUISwipeToggle toggle)
	{
		// A notice appears only when the toggle differs from the stored value, so the replay from
		// init stays silent, while the sound flag and stopping FX are applied on every call.
		if (RsGlobalLocalDBMgr.Get.GameOption.Sound_FX_ON != toggle.value)
		{
			RsString.Notice(RsString.Get((!toggle.value) ? Ref_MessageBox.Option_Sound_Off : Ref_MessageBox.Option_Sound_On));
		}
		RsGlobalLocalDBMgr.Get.GameOption.Sound_FX_ON = toggle.value;
		RsUIRootSplash.SetUseSound(RsGlobalLocalDBMgr.Get.GameOption.Sound_FX_ON);
		if (!toggle.value)
		{
			RsSoundMgr.Get.StopFXSounds();
		}
	}

	public void SetSoundBGM(RsUISwipeToggle toggle)
	{
		if (RsGlobalLocalDBMgr.Get.GameOption.Sound_BGM_ON != toggle.value)
		{
			RsString.Notice(RsString.Get((!toggle.value) ? Ref_MessageBox.Option_BGM_Off : Ref_MessageBox.Option_BGM_On));
		}
		RsGlobalLocalDBMgr.Get.GameOption.Sound_BGM_ON = toggle.value;
		// Starts or stops background music on every call, including the replay from init when BGM
		// is stored as off.
		if (toggle.value)
		{
			RsBGMPlay.Get.Play();
		}
		else
		{
			RsBGMPlay.Get.StopBGM();
		}
	}

	public void SetPushAlarm(RsUISwipeToggle toggle)
	{
		if (isInitMode)
		{
			return;
		}
		// Acts only on a real change; SetPushAlarm is called after the new value is stored in the
		// option.
		if (RsGlobalLocalDBMgr.Get.GameOption.Push_Alarm_ON != toggle.value)
		{
			RsString.Notice(RsString.Get((!toggle.value) ? Ref_MessageBox.Option_Push_Off : Ref_MessageBox.Option_Push_On));
			RsGlobalLocalDBMgr.Get.GameOption.Push_Alarm_ON = toggle.value;
			RsLocalNotificationMgr.Get.SetPushAlarm();
		}
	}

	private IEnumerator _SetPushAlarm(bool enablePush)
	{
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			yield break;
		}
		yield break;
	}

	public void SetNightPushAlarm(RsUISwipeToggle toggle)
	{
		if (isInitMode)
		{
			return;
		}
		// Same pattern as SetPushAlarm for the night push option.
		if (RsGlobalLocalDBMgr.Get.GameOption.Push_Night_ON != toggle.value)
		{
			RsString.Notice(RsString.Get((!toggle.value) ? Ref_MessageBox.Option_NightPush_Off : Ref_MessageBox.Option_NightPush_On));
			RsGlobalLocalDBMgr.Get.GameOption.Push_Night_ON = toggle.value;
			RsLocalNotificationMgr.Get.SetPushAlarm();
		}
	}

	private IEnumerator _SetNightPushAlarm(bool enablePush)
	{
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			yield break;
		}
		yield break;
	}

	public void SetShowTitle(RsUISwipeToggle toggle)
	{
		if (RsGlobalLocalDBMgr.Get.GameOption.Title_Show != toggle.value)
		{
			RsString.Notice(RsString.Get((!toggle.value) ? Ref_MessageBox.Option_Name_Off : Ref_MessageBox.Option_Name_On));
		}
		RsGlobalLocalDBMgr.Get.GameOption.Title_Show = toggle.value;
		// Applies title visibility to all objects on every call, not only when the value changes.
		RsObjectHandler.SetActiveTitleAll(RsGlobalLocalDBMgr.Get.GameOption.Title_Show);
	}

	public void SetHighSpecMode(RsUISwipeToggle toggle)
	{
		// Returns when the value is unchanged, so the replay from init does nothing here.
		if (RsGlobalLocalDBMgr.Get.GameOption.High_Spec_ON == toggle.value)
		{
			return;
		}
		RsGlobalLocalDBMgr.Get.GameOption.High_Spec_ON = toggle.value;
		// Off selects Constants.FpsLow and on selects Constants.FpsHigh for the target frame rate.
		Application.targetFrameRate = ((!RsGlobalLocalDBMgr.Get.GameOption.High_Spec_ON) ? Constants.FpsLow : Constants.FpsHigh);
		if (RsGlobalLocalDBMgr.Get.GameOption.High_Spec_ON)
		{
			RsFriendAvatarManager.GET.SetAllWandering(true);
			if (ObjectManager.instance != null)
			{
				ObjectManager.instance.SetWanderingLock(eRsWanderingLock.LowSpec, false);
			}
			RsString.MsgBox(Ref_MessageBox.Option_IsHighFrame_True);
		}
		else
		{
			RsFriendAvatarManager.GET.SetAllWandering(false);
			if (ObjectManager.instance != null)
			{
				ObjectManager.instance.SetWanderingLock(eRsWanderingLock.LowSpec, true);
			}
			RsString.MsgBox(Ref_MessageBox.Option_IsHighFrame_False);
		}
	}

	public void SetHighTexture(RsUISwipeToggle toggle)
	{
		// The new value is stored only after OK, which also flags the patcher and switches the
		// game status to ReLogin.
		if (RsGlobalLocalDBMgr.Get.GameOption.Set_High_Texture != toggle.value)
		{
			Ref_MessageBox msgId = ((!toggle.value) ? Ref_MessageBox.Option_IsHighTexture_False : Ref_MessageBox.Option_IsHighTexture_True);
			RsString.MsgBox(msgId, delegate(RsUIMessageBox msgBox, Type_MessageBoxResult result)
			{
				if (result == Type_MessageBoxResult.OK)
				{
					RsGlobalLocalDBMgr.Get.GameOption.Set_High_Texture = toggle.value;
					RsPatcher.Instance.isSwitch_High_Texture = true;
					RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.ReLogin;
				}
				else
				{
					// On cancel the toggle is flipped back and onChange runs again; the toggle now
					// equals the stored value, so that second call opens no dialog. For example,
					// stored true, user picks false, cancel: the toggle returns to true and
					// nothing further happens.
					toggle.value = !toggle.value;
					EventDelegate.Execute(toggle.onChange);
				}
			});
		}
	}

	public void SetDownloadProfileImg(RsUISwipeToggle toggle)
	{
		if (RsGlobalLocalDBMgr.Get.GameOption.DownloadProfileImg_ON != toggle.value)
		{
			RsGlobalLocalDBMgr.Get.GameOption.DownloadProfileImg_ON = toggle.value;
			// Stored before the reload so the room top loaders see the new setting.
			RsUIMode.WindowRoomTop.ReLoadUrlImageLoader();
			RsString.Notice(RsString.Get((!RsGlobalLocalDBMgr.Get.GameOption.DownloadProfileImg_ON) ? Ref_MessageBox.Option_Profile_Off : Ref_MessageBox.Option_Profile_On));
		}
	}

	public void SetFieldIcon(RsUISwipeToggle toggle)
	{
		if (RsGlobalLocalDBMgr.Get.GameOption.Field_Icon_ON != toggle.value)
		{
			RsGlobalLocalDBMgr.Get.GameOption.Field_Icon_ON = toggle.value;
			RsString.Notice(RsString.Get((!RsGlobalLocalDBMgr.Get.GameOption.Field_Icon_ON) ? Ref_MessageBox.Option_Indicator_Off : Ref_MessageBox.Option_Indicator_On));
			// When ObjectManager.instance is null, both flags fall back to false.
			bool isEditMode = (null != ObjectManager.instance) ? ObjectManager.instance.isEditMode : false;
			bool isFriendHome = (null != ObjectManager.instance) ? ObjectManager.instance.isFriendHome : false;
			// Turning icons off removes the four balloon types; turning them on rebuilds only the
			// UI link and summon NPC balloons for the current field.
			if (!RsGlobalLocalDBMgr.Get.GameOption.Field_Icon_ON)
			{
				RsUIPanelFieldBalloon.Get.RemoveBalloon(Ref_BalloonIconType.CRAFTING);
				RsUIPanelFieldBalloon.Get.RemoveBalloon(Ref_BalloonIconType.UI_LINK);
				RsUIPanelFieldBalloon.Get.RemoveBalloon(Ref_BalloonIconType.SUMMONNPC);
				RsUIPanelFieldBalloon.Get.RemoveBalloon(Ref_BalloonIconType.UNSUMMONNPC);
			}
			else
			{
				RsUIPanelFieldBalloon.Get.SettingUILinkBalloon(RsGlobalUserMgr.Get.MyData.Home.CurrentField, isEditMode);
				RsUIPanelFieldBalloon.Get.SettingSummonNPCBalloon(RsGlobalUserMgr.Get.MyData.Home.CurrentField, isEditMode);
			}
			// Upgrade balloons are refreshed in both cases, with the flag true when in edit mode
			// or in a friend's home.
			RsUIPanelFieldBalloon.Get.SettingUpgradeObjectBalloon(RsGlobalUserMgr.Get.MyData.Home.CurrentField, isEditMode || isFriendHome);
		}
	}

	private void Success_Google_Login()
	{
		SettingGoogleLoginButton();
	}

	private void Success_Google_Logout()
	{
		// Refreshes the label before showing the success message.
		SettingGoogleLoginButton();
		RsString.MsgBox(Ref_MessageBox.Option_Google_Logout_Success);
	}

	public void OnClickAccountSetting()
	{
		RsPlatformMgr.Get.ShowAccountSettingView();
	}
}
