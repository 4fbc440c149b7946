/*
 * Lets the player enter a new nickname, checks it locally, confirms the price in two dialogs and
 * sends a change request, then applies the server's reply. When the window is shown, it reads the
 * nickname-change price row and writes the price icon, sale flag and price into the
 * CDNickNameChange context. The dialogs and the request reuse that context. On a successful reply,
 * the handlers update the stored profile and call ChangeNickName, which refreshes the room display
 * and closes the window.
 */
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using System;
using UnityEngine;

[ContextLink(typeof(CDNickNameChange))]
public class RsUIWindowNickNameChange : RsUIWindow
{
	public UIInput NickNameInput;
	public UIButton btnChange;
	/// <summary>
	/// Holds the submitted name from the button press until a reply handler applies it, so it must
	/// not change while a request is pending.
	/// </summary>
	string NickName;

	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();
		SetContext(CDNickNameChange.Get);

		if (NickNameInput != null) // 닉네임 입력칸의 기본 문구.
		{
			NickNameInput.defaultText = RsString.Get(Ref_UIString.Dsc_Input_NewName);
		}
	}

	protected override void OnShowAfter()
	{
		base.OnShowAfter();

		// Each showing starts with empty input and a disabled button, so text from an earlier
		// opening cannot be submitted; OnChange_Input enables the button again.
		RsUtil.SetEnable(btnChange, false);
		NickNameInput.value = string.Empty;

		DBC_CharChangeData charChangeData = DBC_CharChangeData.GetData((int)Type_CharChangeSetType.CHANGENICKNAME, true);

		if (charChangeData != null)
		{
			var paymentdata = DBC_PriceType.GetData((int)charChangeData.BuyPriceType, true);

			if (paymentdata != null)
			{
				CDNickNameChange.Get.PriceIconName = paymentdata.SmallIcon;
				CDNickNameChange.Get.PriceIconAtlas = paymentdata.AtlasType;
			}

			CDNickNameChange.Get.IsSale = charChangeData.IsSale;

			if (charChangeData.IsSale)
			{
				// Sale price example: BuyPriceValue 300 and SaleValue 20 give 300 * 80 / 100f =
				// 240. Max(0, ...) keeps the price at zero or above when SaleValue exceeds 100.
				CDNickNameChange.Get.PriceValue = Mathf.Max(0, (int)(charChangeData.BuyPriceValue * (100 - charChangeData.SaleValue) / 100f));
				// PrevPriceValue and SaleValue are written only when the item is on sale;
				// otherwise they keep whatever values they held before.
				CDNickNameChange.Get.PrevPriceValue = charChangeData.BuyPriceValue;
				CDNickNameChange.Get.SaleValue = charChangeData.SaleValue;
			}
			else
			{
				CDNickNameChange.Get.PriceValue = charChangeData.BuyPriceValue;
			}
		}
	}

	protected override void OnShowActionFinish()
	{
		base.OnShowActionFinish();

		EventExecuteUpdateInfo();
	}

	public void OnChange_Input()
	{
		// # Decription(서버에 문의): 글자수 최소 2~10
		if (NickNameInput.value.Length < 2 || NickNameInput.value.Length > 10)
			RsUtil.SetEnable(btnChange, false);
		else
			RsUtil.SetEnable(btnChange, true);
	}

	public void OnButton_NickNameChange()
	{
		// Resetting first means a null input field leaves an empty name, which the blank check
		// below rejects.
		NickName = string.Empty;

		if (NickNameInput != null)
			NickName = NickNameInput.value;

		// #Description(1001): 닉네임에 공백이 포함되는지 체크.
		if (string.IsNullOrEmpty(NickName) || NickName.Contains(" "))
		{
			RsString.MsgBox(Ref_MessageBox.Change_Nickname_Failed_Nick_Blank);
			return;
		}

		// # Description(1001): 특수문자는 들어갈 수 없어요(" ","~" 특수문자 사용유무).
		if (IsCheckAllowChar(NickName) == false || NickName.Length < 2)
		{
			// Reached when a character falls outside the ranges of IsCheckAllowChar or the name is
			// shorter than 2. The upper limit of 10 is enforced only by OnChange_Input disabling
			// the button.
			RsString.MsgBox(Ref_MessageBox.Change_Nickname_Failed_Nick_Letter);
			return;
		}

		RsString.MsgBox(Ref_MessageBox.Change_Nickname_Confirm, (msgBox, result) =>
		{
			if (result == Type_MessageBoxResult.Yes)
			{
				DBC_CharChangeData charChangeData = DBC_CharChangeData.GetData((int)Type_CharChangeSetType.CHANGENICKNAME, true);

				if (charChangeData != null)
				{
					DBC_PriceType dbcpricetype = DBC_PriceType.GetData((int)charChangeData.BuyPriceType, true);

					// If PaymentPrice returns false for the context price, the not-enough-value
					// message replaces the final check.
					if (RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(charChangeData.BuyPriceType, CDNickNameChange.Get.PriceValue, true))
					{
						// The final dialog gets the nickname and price as its format arguments.
						RsString.MsgBox(Ref_MessageBox.Change_Nickname_FinalCheck, (_msgBox, _result) =>
						{
							if (_result == Type_MessageBoxResult.Yes)
							{
								if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
								{
									// On the Valrinor network kind the request sends a price of 0;
									// other kinds send the context price.
									RsTask.Get.Request(RsRequest._ChangeNickName(NickName, 0));
								}
								else
								{
									RsTask.Get.Request(RsRequest._ChangeNickName(NickName, CDNickNameChange.Get.PriceValue));
								}
							}

						}, NickName, CDNickNameChange.Get.PriceValue);
					}
					else
					{
						RsUtil.ShowNotEnoughValueMsgBox(charChangeData.BuyPriceType);
					}
				}
			}
		});
	}

	// # Decription(서버에 문의): 허용되지 않는 문자열인지 체크.
	bool IsCheckAllowChar(string name)
	{
		// Returns false at the first character outside the allowed ranges. An empty string returns
		// true, so callers must check for emptiness separately.
		for (int i = 0; i < name.Length; i++)
		{
			char nameChar = name[i];

			// # 1. 숫자이거나
			if (nameChar >= 0x0030 && nameChar <= 0x0039)
				continue;

			// # 2. 대문자 영문이거나
			if (nameChar >= 0x0041 && nameChar <= 0x005a)
				continue;

			// # 3. 소문자 영문이거나
			if (nameChar >= 0x0061 && nameChar <= 0x007a)
				continue;

			// For example, '中' is U+4E2D, which lies inside 0x4E00–0x9FD5 and passes.
			int nameCharId = Convert.ToInt32(nameChar);

			// # 4. 한자이거나
			if (0x4E00 <= nameCharId && nameCharId <= 0x9FD5)
				continue;

			return false;
		}

		return true;
	}

	/// <summary>
	/// Applies a confirmed change locally. In edit mode it subtracts the price from the edit
	/// profile's cash. It then realigns the name, sets the room character's title to NickName and
	/// closes the window. Both reply handlers call it.
	/// </summary>
	void ChangeNickName()
	{
		// # Edit 모드일 때 닉네임 변경 비용을 Edit 모드의 캐시에서 차감한다.
		if (CDEditMode.Get != null && CDEditMode.Get.IsEditMode)
			CDEditMode.Get.EditProfile.Cash -= CDNickNameChange.Get.PriceValue;

		// #Description: Room 버튼 뭉치 옆에 닉네임을 바꾸고 Align 재정렬.
		RsUIMode.WindowProfile.ReAlignName();

		//#Description: Room의 캐릭터 이름 바꿔주기.
		RsObjectHandler characterObject = RsObjectHandler.GetUniqueRoomChar(RsObjectHandler.eDisplay.MyChar);

		// If there is no unique room character of the player, the title update is skipped.
		if (characterObject != null)
			characterObject.SetTitle(NickName, RsGlobalUserMgr.Get.MyData.Profile.Title);

		// # UI Keep Tracing 에서 닉네임 변경 버튼을 눌렀을 때, 창을 None 으로 놔두면 오류가 발생하는데, 이로 인해서인지 몰라도 종료버튼이 작동이 안된다.
		this.CloseWindow();
	}

	public void OnResChangeNickname_Valrinor(ChangeNicknameRes res)
	{
		// Codes not matched below show no message and leave the window open.
		int errorCode = res.errorCode;

		if (errorCode == (int)eResultCode.RES_SUCCESS_OK)
		{
			RsString.MsgBox(Ref_MessageBox.Change_Nickname_Reboot, (msgBox, result) => 
			{
				this.CloseWindow();
			});

			// The profile takes the reply's money and the stored name before ChangeNickName
			// refreshes the display.
			RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.money);
			RsGlobalUserMgr.Get.MyData.Profile.NickName = NickName;

			ChangeNickName();
		}
		else if (errorCode == (int)eResultCode.GS_WORD_NOTALLOW_FULLMATCH)
		{
			// #Description (100012) : 입력하신 닉네임에 사용할 수 없는 금칙어(%s)가 포함되어있어요.
			RsString.MsgBox(Ref_MessageBox.Make_Account_Failed_Nick_Equal, null, res.bannedWord);
		}
		else if (errorCode == (int)eResultCode.GS_WORD_NOTALLOW_INCLUDE)
		{
			// #Description (100011) : 입력하신 닉네임에 사용할 수 없는 금칙어(%s)가 포함되어있어요.
			RsString.MsgBox(Ref_MessageBox.Make_Account_Failed_Nick_Included, null, res.bannedWord);
		}
		else if (errorCode == (int)eResultCode.GS_NAME_ALREADY_EXIST)
		{
			RsString.MsgBox(Ref_MessageBox.Make_Account_Failed_Nick_Occupied);
		}
		else if (errorCode == (int)eResultCode.GS_ACCOUNT_NO_MONEY)
		{
			RsUtil.ShowNotEnoughValueMsgBox(Ref_PriceType.CASH);
		}
		else if (errorCode == (int)eResultCode.RES_FAIL_INTERNAL_ERROR)
		{
			RsString.MsgBox(Ref_MessageBox.Make_Account_Failed_Nick_Letter);
		}
	}
	/// <summary>
	/// Applies the change without reading anything from the reply.
	/// </summary>
	public void OnResChangeNicname_Client(RES_CHANGE_NICKNAME res)
	{
		ChangeNickName();
	}
}
