/*
 * A single name-entry dialog serves four flows: renaming a room, a pet or an avatar, and adding an
 * avatar slot. Each Show method fills the dialog text, and a price for the paid flows. It stores
 * the original name and key, binds OnClose and OnChange to that flow's handlers, and then shows
 * the window, after which OnShowAfter puts the stored name into the input. Both buttons dispatch
 * only through those delegates, so one Show method must run first. Close handlers ask before
 * discarding an edited name, and change handlers validate with ConfirmName before sending a
 * request through RsTask, some only after a payment prompt.
 */
using System;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using UnityEngine;

[ContextLink(typeof(CDRoomNameEdit))]
public class RsUIWindowRoomNameEdit : RsUIWindow
{
	/// <summary>
	/// Read without a null check by ConfirmName, CheckAllSpace and OnChange_Input, while the close
	/// and change handlers test it first.
	/// </summary>
	public UIInput m_Input;

	public UIButton m_ChangeButton;

	/// <summary>
	/// Set to 0 by ShowSetAddAvatar. The room and avatar rename requests send it cast to int, and
	/// the pet request sends it as a long.
	/// </summary>
	private long m_UniqueKey;

	/// <summary>
	/// The name the dialog opened with. Close handlers compare the input with it to decide whether
	/// to ask first, and rename handlers compare with it to skip sending an unchanged name.
	/// </summary>
	private string m_Name;

	/// <summary>
	/// Only ShowSetPetName assigns this and only ChangePetName reads it, so other flows leave the
	/// previous value in place.
	/// </summary>
	private bool m_IsFree;

	/// <summary>
	/// Both delegates are reassigned by every Show method and stay null until the first one runs.
	/// </summary>
	private RsUIWindowRoomNameEdit._OnMsg OnClose;

	private RsUIWindowRoomNameEdit._OnMsg OnChange;

	/// <summary>
	/// True only for the two avatar flows. When false, typing never changes the change button's
	/// enabled state.
	/// </summary>
	private bool IsEnableButtonByChangeInput;

	protected override void OnShowAfter()
	{
		base.OnShowAfter();
		if (null != this.m_Input)
		{
			// Setting both value and defaultText makes the input start out showing the current
			// name.
			this.m_Input.value = this.m_Name;
			this.m_Input.defaultText = this.m_Name;
		}
	}

	/// <summary>
	/// Shared by the unsaved-change prompts and the blank-name failure box. YES closes the window,
	/// and any other result leaves it open.
	/// </summary>
	private void OnMsgBoxResult(RsUIMessageBox msgbox, Type_MessageBoxResult result)
	{
		if (result == Type_MessageBoxResult.YES)
		{
			RsUIWindow.CloseWindow(this);
		}
	}

	/// <summary>
	/// Rejects an empty name or input made only of spaces. A message box opens only when a stringID
	/// other than the Max default is given. The space test reads m_Input.value, and every caller
	/// passes m_Input.value, so both tests see the same text. For example, "   " fails and "a b"
	/// passes.
	/// </summary>
	private bool ConfirmName(string name, Ref_MessageBox stringID = Ref_MessageBox.Max)
	{
		if (string.IsNullOrEmpty(name) || this.CheckAllSpace(this.m_Input.value))
		{
			if (stringID != Ref_MessageBox.Max)
			{
				RsString.MsgBox(stringID, new Action<RsUIMessageBox, Type_MessageBoxResult>(this.OnMsgBoxResult), new object[0]);
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// Returns true for an empty string and whenever every character is ' '. Tabs or other
	/// whitespace count as non-space, so "\t" returns false.
	/// </summary>
	private bool CheckAllSpace(string text)
	{
		string value = this.m_Input.value;
		for (int i = 0; i < value.Length; i++)
		{
			char c = value[i];
			if (c != ' ')
			{
				return false;
			}
		}
		return true;
	}

	public void OnChange_Input()
	{
		if (this.IsEnableButtonByChangeInput)
		{
			// The Length test and the Max message id mean no box pops up while typing. For
			// example, "  " disables the button and "Bob" enables it.
			if (this.m_Input.value.Length > 0 && this.ConfirmName(this.m_Input.value, Ref_MessageBox.Max))
			{
				RsUtil.SetEnable(this.m_ChangeButton, true);
			}
			else
			{
				RsUtil.SetEnable(this.m_ChangeButton, false);
			}
		}
	}

	/// <summary>
	/// There is no price line here, and the change button is not toggled by typing.
	/// </summary>
	public void ShowSetRoomName(long uniqueKey, string name)
	{
		base.SetContext(CDRoomNameEdit.Get);
		CDRoomNameEdit.Get.Init(RsString.Get(Ref_GameString.BuyRoom_NameChange_Title, new object[0]), RsString.Get(Ref_GameString.BuyRoom_NameChange_Desc, new object[0]), RsString.Get(Ref_UIString.Btn_Name_Change));
		this.m_Name = name;
		this.m_UniqueKey = uniqueKey;
		this.OnClose = new RsUIWindowRoomNameEdit._OnMsg(this.CloseRoomName);
		this.OnChange = new RsUIWindowRoomNameEdit._OnMsg(this.ChangeRoomName);
		this.IsEnableButtonByChangeInput = false;
		RsUIWindow.ShowWindow(this);
	}

	public void ShowSetPetName(long uniqueKey, bool isFree, string name)
	{
		base.SetContext(CDRoomNameEdit.Get);
		string icon = string.Empty;
		// Only the small icon of price type 1 is used, and it stays empty if that row is missing.
		DBC_PriceType dBC_PriceType = DBC_PriceType.GetData(1, true);
		if (dBC_PriceType != null)
		{
			icon = dBC_PriceType.SmallIcon;
		}
		// Formatted with "N0", so a price of 1200 shows as "1,200" under a culture that uses
		// commas. A free change shows the free-cash string instead.
		string price  = (!isFree) ? RsServerConstants.Get.PET_CHANGE_NAME_CASH_PRICE.ToString("N0") : RsString.Get(Ref_GameString.Pay_0Cash, new object[0]);
		CDRoomNameEdit.Get.InitViewPrice(RsString.Get(Ref_GameString.Pet_NameChange_Title, new object[0]), RsString.Get(Ref_GameString.Pet_NameChange_Desc, new object[0]), RsString.Get(Ref_UIString.Btn_Name_Change), icon, price);
		this.m_Name = name;
		this.m_UniqueKey = uniqueKey;
		this.m_IsFree = isFree;
		this.OnClose = new RsUIWindowRoomNameEdit._OnMsg(this.ClosePetName);
		this.OnChange = new RsUIWindowRoomNameEdit._OnMsg(this.ChangePetName);
		this.IsEnableButtonByChangeInput = false;
		RsUIWindow.ShowWindow(this);
	}

	public void ShowSetAvatarName(long uniqueKey, string name)
	{
		base.SetContext(CDRoomNameEdit.Get);
		CDRoomNameEdit.Get.Init(RsString.Get(Ref_GameString.ChangeAvatar_PopUp_Name, new object[0]), RsString.Get(Ref_GameString.AddAvatar_PopUp_Desc, new object[0]), RsString.Get(Ref_UIString.Btn_Name_Change));
		this.m_Name = name;
		this.m_UniqueKey = uniqueKey;
		this.OnClose = new RsUIWindowRoomNameEdit._OnMsg(this.CloseAvatarName);
		this.OnChange = new RsUIWindowRoomNameEdit._OnMsg(this.ChangeAvatarName);
		this.IsEnableButtonByChangeInput = true;
		RsUIWindow.ShowWindow(this);
	}

	public void ShowSetAddAvatar(string name)
	{
		base.SetContext(CDRoomNameEdit.Get);
		string icon = string.Empty;
		// The price type and value both come from CDEditMode's EditCharactrEquip, which
		// ChangeAddAvatar reads again at click time.
		DBC_PriceType dBC_PriceType = DBC_PriceType.GetData((int)CDEditMode.Get.EditCharactrEquip.ChangeBuyPriceType, true);
		if (dBC_PriceType != null)
		{
			icon = dBC_PriceType.SmallIcon;
		}
		string price = CDEditMode.Get.EditCharactrEquip.ChangeBuyPriceValue.ToString("N0");
		CDRoomNameEdit.Get.InitViewPrice(RsString.Get(Ref_GameString.AddAvatar_PopUp_Name, new object[0]), RsString.Get(Ref_GameString.AddAvatar_PopUp_Desc, new object[0]), RsString.Get(Ref_GameString.AddAvatar_PopUp_AddBtn, new object[0]), icon, price);
		this.m_Name = name;
		// The key is reset to 0, and ChangeAddAvatar never reads it.
		this.m_UniqueKey = 0L;
		this.OnClose = new RsUIWindowRoomNameEdit._OnMsg(this.CloseAddAvatar);
		this.OnChange = new RsUIWindowRoomNameEdit._OnMsg(this.ChangeAddAvatar);
		this.IsEnableButtonByChangeInput = true;
		RsUIWindow.ShowWindow(this);
	}

	public void OnClick_Close()
	{
		if (this.OnClose != null)
		{
			// A click before any Show method has bound a handler does nothing.
			this.OnClose();
		}
	}

	private void CloseRoomName()
	{
		bool canClose = true;
		// An edited name opens a prompt, and the window then closes only if the prompt returns YES
		// through OnMsgBoxResult. An unchanged name closes at once. The other three close handlers
		// follow the same steps with the same message id.
		if (null != this.m_Input && this.m_Name != this.m_Input.value)
		{
			canClose = false;
			RsString.MsgBox(Ref_MessageBox.BuyRoom_ChangeName_Modify_Ask, new Action<RsUIMessageBox, Type_MessageBoxResult>(this.OnMsgBoxResult), new object[0]);
		}
		if (canClose)
		{
			RsUIWindow.CloseWindow(this);
		}
	}

	private void ClosePetName()
	{
		bool canClose = true;
		if (null != this.m_Input && this.m_Name != this.m_Input.value)
		{
			canClose = false;
			RsString.MsgBox(Ref_MessageBox.BuyRoom_ChangeName_Modify_Ask, new Action<RsUIMessageBox, Type_MessageBoxResult>(this.OnMsgBoxResult), new object[0]);
		}
		if (canClose)
		{
			RsUIWindow.CloseWindow(this);
		}
	}

	private void CloseAvatarName()
	{
		bool canClose = true;
		if (null != this.m_Input && this.m_Name != this.m_Input.value)
		{
			canClose = false;
			RsString.MsgBox(Ref_MessageBox.BuyRoom_ChangeName_Modify_Ask, new Action<RsUIMessageBox, Type_MessageBoxResult>(this.OnMsgBoxResult), new object[0]);
		}
		if (canClose)
		{
			RsUIWindow.CloseWindow(this);
		}
	}

	private void CloseAddAvatar()
	{
		bool canClose = true;
		if (null != this.m_Input && this.m_Name != this.m_Input.value)
		{
			canClose = false;
			RsString.MsgBox(Ref_MessageBox.BuyRoom_ChangeName_Modify_Ask, new Action<RsUIMessageBox, Type_MessageBoxResult>(this.OnMsgBoxResult), new object[0]);
		}
		if (canClose)
		{
			RsUIWindow.CloseWindow(this);
		}
	}

	public void OnClick_Change()
	{
		// Runs the change handler that the last Show method bound.
		if (this.OnChange != null)
		{
			this.OnChange();
		}
	}

	public void ChangeRoomName()
	{
		if (null == this.m_Input)
		{
			return;
		}
		// The request is sent only for a changed name that passes ConfirmName. A blank name opens
		// the failure box instead.
		if (this.m_Name != this.m_Input.value && this.ConfirmName(this.m_Input.value, Ref_MessageBox.BuyRoom_ChangeName_Failed_Blank))
		{
			var request = RsRequest._Room_SetName((int)this.m_UniqueKey, this.m_Input.value);
			RsTask.Get.Request(request, false, null, 100, 0);
		}
		// The window closes here in every case but a null input, even after ConfirmName has opened
		// the blank-name box.
		RsUIWindow.CloseWindow(this);
	}

	public void ChangePetName()
	{
		if (null == this.m_Input)
		{
			return;
		}
		// canClose stays true only when no confirmation dialog was opened. Once a dialog opens, the
		// window stays open behind it.
		bool canClose = true;
		// An unchanged name sends nothing and closes the window, because canClose is still true.
		if (this.m_Name != this.m_Input.value && this.ConfirmName(this.m_Input.value, Ref_MessageBox.BuyRoom_ChangeName_Failed_Blank))
		{
			canClose = false;
			if (this.m_IsFree)
			{
				RsString.MsgBox(Ref_MessageBox.Pet_FreeNameChangeConfirm, delegate(RsUIMessageBox msgBox, Type_MessageBoxResult result)
				{
					if (result == Type_MessageBoxResult.YES)
					{
						// The lambda reads m_Input.value when YES is pressed, while the message
						// argument below captured the text at click time.
						var request = RsRequest._ChangePetName(this.m_UniqueKey, true, this.m_Input.value);
						RsTask.Get.Request(request, false, null, 100, 0);
					}
				}, new object[]
				{
					this.m_Input.value
				});
			}
			else
			{
				// This reads the server price again, so the affordability check and the message
				// use the same number.
				int price = RsServerConstants.Get.PET_CHANGE_NAME_CASH_PRICE;
				// A false result leads to the not-enough-cash notice instead of a confirmation.
				if (RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(Ref_PriceType.CASH, price, true))
				{
					RsString.MsgBox(Ref_MessageBox.Pet_NameChangeConfirm, delegate(RsUIMessageBox msgBox, Type_MessageBoxResult result)
					{
						if (result == Type_MessageBoxResult.YES)
						{
							var request = RsRequest._ChangePetName(this.m_UniqueKey, false, this.m_Input.value);
							RsTask.Get.Request(request, false, null, 100, 0);
						}
					}, new object[]
					{
						this.m_Input.value,
						price
					});
				}
				else
				{
					RsUtil.ShowNotEnoughValueMsgBox(Ref_PriceType.CASH);
				}
			}
		}
		if (canClose)
		{
			RsUIWindow.CloseWindow(this);
		}
	}

	public void ChangeAvatarName()
	{
		if (null == this.m_Input)
		{
			return;
		}
		// Follows the same steps as ChangeRoomName, but sends an avatar rename request.
		if (this.m_Name != this.m_Input.value && this.ConfirmName(this.m_Input.value, Ref_MessageBox.BuyRoom_ChangeName_Failed_Blank))
		{
			var request = RsRequest._AvatarNameChange((int)this.m_UniqueKey, this.m_Input.value);
			RsTask.Get.Request(request, false, null, 100, 0);
		}
		RsUIWindow.CloseWindow(this);
	}

	public void ChangeAddAvatar()
	{
		if (null == this.m_Input)
		{
			return;
		}
		bool canClose = true;
		// Unlike the rename flows, this does not compare with m_Name, so an unchanged default name
		// still goes on to purchase.
		if (this.ConfirmName(this.m_Input.value, Ref_MessageBox.BuyRoom_ChangeName_Failed_Blank))
		{
			canClose = false;
			Ref_PriceType changeBuyPriceType = CDEditMode.Get.EditCharactrEquip.ChangeBuyPriceType;
			int buyPrice = CDEditMode.Get.EditCharactrEquip.ChangeBuyPriceValue;
			// If the player can't pay, a not-enough notice for the configured price type appears
			// and the window stays open.
			if (RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(changeBuyPriceType, buyPrice, true))
			{
				// Only cash purchases ask for confirmation, with the price and the price-type name
				// as message arguments.
				if (changeBuyPriceType == Ref_PriceType.CASH)
				{
					DBC_PriceType dBC_PriceType = DBC_PriceType.GetData((int)changeBuyPriceType, true);
					// If there is no price-type row, nothing is sent and the window stays open,
					// because canClose is already false.
					if (dBC_PriceType != null)
					{
						RsString.MsgBox(Ref_MessageBox.Cash_Pay_Ask, delegate(RsUIMessageBox msgBox, Type_MessageBoxResult result)
						{
							if (result == Type_MessageBoxResult.YES)
							{
								// CreateEditAvatar receives the input text as it is when YES is
								// pressed.
								var request = RsRequest._AvatarSlotExpand(CDEditMode.Get.CreateEditAvatar(this.m_Input.value));
								RsTask.Get.Request(request, false, null, 100, 0);
							}
						}, new object[]
						{
							buyPrice,
							dBC_PriceType.Name
						});
					}
				}
				else
				{
					// Other price types send the slot-expand request straight away, with no
					// prompt.
					var request = RsRequest._AvatarSlotExpand(CDEditMode.Get.CreateEditAvatar(this.m_Input.value));
					RsTask.Get.Request(request, false, null, 100, 0);
				}
			}
			else
			{
				RsUtil.ShowNotEnoughValueMsgBox(changeBuyPriceType);
			}
		}
		if (canClose)
		{
			RsUIWindow.CloseWindow(this);
		}
	}

	public RsUIWindowRoomNameEdit()
	{
	}

	/// <summary>
	/// Parameterless callback type used for OnClose and OnChange.
	/// </summary>
	private delegate void _OnMsg();
}
