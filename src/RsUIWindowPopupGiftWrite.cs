using UnityEngine;
using ZenteDex.GameContext;
using ZenteDex.GameData;

/// <summary>
/// Gift-writing popup (Gift_Write): the chosen gift from the gift shop, a message, and the send
/// button that buys the gift for the friend whose home is visited. The purchase response closes it.
/// </summary>
public class RsUIWindowPopupGiftWrite : RsUIWindow
{
	public UILabel Label_ItemName;
	public UILabel Label_Price;
	public UISprite Sprite_PriceIcon;
	public UIInput Input_Message;

	private DBC_PresentShopInfo m_PresentData = null;

	public DBC_PresentShopInfo PresentData
	{
		get { return m_PresentData; }
	}

	/// <summary>
	/// Opens the popup for a gift of the gift shop.
	/// </summary>
	public void SetGiftItem(DBC_PresentShopInfo presentData)
	{
		m_PresentData = presentData;

		RsUtil.SetLabelText(Label_ItemName, presentData.Name);
		RsUtil.SetLabelText(Label_Price, presentData.BuyPriceValue.ToString("n0"));
		RsUtil.SetSpriteName(Sprite_PriceIcon, RsUtil.GetPriceIconName((Ref_PriceType)presentData.BuyPriceType));

		if (Input_Message != null)
			Input_Message.value = string.Empty;

		ShowWindow();
	}

	public void OnButton_Send()
	{
		if (m_PresentData == null)
			return;

		string message = (Input_Message != null) ? Input_Message.value : string.Empty;

		RsTask.Get.Request(RsRequest._BuyPresentGoodsReq(m_PresentData.PresentShopId, CDVisitInfo.Get.UserID, message), false, null, 100, 0);
	}

	public void OnButton_Close()
	{
		CloseWindow();
	}
}
