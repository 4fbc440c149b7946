/// <summary>
/// A coupon entry popup. The submit button is enabled only while the input holds at least 10
/// characters. Submit rejects codes that are empty, contain spaces or non-ASCII-alphanumeric
/// characters, or are shorter than 10. A valid code is sent as a use-coupon request only when the
/// network kind is Valrinor. The response handler maps error codes to messages and closes the
/// window on success.
/// </summary>
public class RsUIWindowPopupCouponInput : RsUIWindow
{
	public UIInput CouponInput;

	public UIButton btnSubmit;

	private string CouponCode;

	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();
		if (CouponInput != null)
		{
			CouponInput.defaultText = RsString.Get(ZenteDex.GameData.Ref_UIString.Dsc_Coupon_Input);
		}
	}

	protected override void OnShowAfter()
	{
		base.OnShowAfter();
		// Each time the window opens, the input is cleared and the button starts disabled until
		// OnChange_Input sees 10 or more characters.
		RsUtil.SetEnable(btnSubmit, false);
		CouponInput.value = string.Empty;
	}

	protected override void OnShowActionFinish()
	{
		base.OnShowActionFinish();
		EventExecuteUpdateInfo();
	}

	public void OnChange_Input()
	{
		if (CouponInput.value.Length < 10)
		{
			RsUtil.SetEnable(btnSubmit, false);
		}
		else
		{
			RsUtil.SetEnable(btnSubmit, true);
		}
	}

	public void ShowCouponInputWindow()
	{
		this.ShowWindow();
	}

	public void OnButton_Submit()
	{
		CouponCode = string.Empty;
		if (CouponInput != null)
		{
			CouponCode = CouponInput.value;
		}
		if (string.IsNullOrEmpty(CouponCode) || CouponCode.Contains(" "))
		{
			RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Coupon_Failure_Invalid);
		}
		else if (!IsCheckAllowChar(CouponCode) || CouponCode.Length < 10)
		{
			RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Coupon_Failure_Invalid);
		}
		else if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			// The button stays disabled while the request is pending; OnResSubmitCoupon_Valrinor
			// turns it back on unless the code succeeded. For any other network kind, a valid code
			// produces no request and no message.
			RsUtil.SetEnable(btnSubmit, false);
			RsTask.Get.Request(RsRequest._UseCoupon(CouponCode));
		}
	}

	/// <summary>
	/// Accepts only 0-9, A-Z and a-z, so "AB12-CD34EF" fails at '-'. An empty string passes, which
	/// is why emptiness is checked before this call.
	/// </summary>
	private bool IsCheckAllowChar(string code)
	{
		for (int i = 0; i < code.Length; i++)
		{
			char c = code[i];
			if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z'))
			{
				continue;
			}
			return false;
		}
		return true;
	}

	public void OnResSubmitCoupon_Valrinor(ZenteDex.Network.UseCouponRes res)
	{
		// Success shows a message and returns after closing, skipping the re-enable below. Codes
		// 700001 to 700003 get their own messages, and any other code is reported as invalid.
		switch (res.errorCode)
		{
		case 0:
			RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Coupon_Success);
			this.CloseWindow();
			return;
		case 700001:
			RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Coupon_Failure_Expired);
			break;
		case 700002:
			RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Coupon_Failure_Duplicated);
			break;
		case 700003:
			RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Coupon_Failure_Reuse);
			break;
		default:
			RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Coupon_Failure_Invalid);
			break;
		}
		RsUtil.SetEnable(btnSubmit, true);
	}
}
