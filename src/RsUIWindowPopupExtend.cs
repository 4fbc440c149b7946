/*
 * Shows a popup for extending capacity in five modes (inventory, market, dress room, pet house and
 * mine slot) and sends the matching extend request once the user pays. Each Show method fills the
 * shared CDPopupExtend context, stores the request coroutine factory for its mode, and opens or
 * closes the window based on IsSetExtend. The price buttons all go through Extend, which checks
 * payment and asks for confirmation first when paying with cash.
 */
using UnityEngine;
using System.Collections;
using ZenteDex.GameData;
using ZenteDex.GameContext;

[ContextLink(typeof(CDPopupExtend))]
public class RsUIWindowPopupExtend : RsUIWindow
{
	/// <summary>
	/// Returns an enumerator, so each call builds a new coroutine that RsTask runs.
	/// </summary>
	public delegate IEnumerator _OnButtonExtend();
	/// <summary>
	/// The request for the current mode: set by every Show method and cleared on hide.
	/// </summary>
	private _OnButtonExtend onButtonExtendPacketProcess = null;
	
	// 초기화 프로세스
	protected override void OnAwakeUI()
	{
	
	}
	
	protected override void OnShowBefore()
	{
		base.OnShowBefore();
		

	}
	
	protected override void OnShowAfter()
	{
		base.OnShowAfter();
		
	}
	
	protected override void OnHideBefore()
	{
		base.OnHideBefore();
		
		// With this cleared, a confirmation answered after hiding sends nothing, because
		// _OnButtonExtendPacketProcess skips a null delegate.
		onButtonExtendPacketProcess = null;
	}


	public bool ShowInventoryExtendWindow(string NoticeMessage = null)
	{
		// 상자 확장
		CDPopupExtend.Get.SetInventoryExtendContext(RsGlobalUserMgr.Get.MyData.Inventory.InventorySlotExpandID, NoticeMessage);
		// Order matters: the context is filled before the window binds to it and before
		// IsSetExtend is read.
		SetContext(CDPopupExtend.Get);

		onButtonExtendPacketProcess = RsRequest._Inven_Extend;
		if (CDPopupExtend.Get.IsSetExtend == false) {
			CloseWindow();
		} else {
			ShowWindow();
		}
		// Tells the caller whether the popup actually opened; the market variant returns nothing.
		return CDPopupExtend.Get.IsSetExtend;
	}
	
	public void ShowMarketExtendWindow(string NoticeMessage = null)
	{
		// 경매장 확장
		CDPopupExtend.Get.SetMarketExtendContext(NoticeMessage);
		SetContext(CDPopupExtend.Get);

		onButtonExtendPacketProcess = RsRequest._Market_Open_Slot;
		if (CDPopupExtend.Get.IsSetExtend == false) {
			CloseWindow();
		} else {
			ShowWindow();
		}
	}
	
	public bool ShowDressRoomExtendWindow(string NoticeMessage = null)
	{
		// 드레스룸 확장
		CDPopupExtend.Get.SetDressRoomExtendContext(NoticeMessage);
		SetContext(CDPopupExtend.Get);

		onButtonExtendPacketProcess = RsRequest._DressRoom_Inven_Extend;
		if (CDPopupExtend.Get.IsSetExtend == false) {
			CloseWindow();
		} else {
			ShowWindow();
		}
		return CDPopupExtend.Get.IsSetExtend;
	}

	public bool ShowPetHouseExtendWindow(string NoticeMessage = null)
	{
		// 펫 하우스 확장
		CDPopupExtend.Get.SetPetHouseExtendContext(NoticeMessage);
		SetContext(CDPopupExtend.Get);
		
		onButtonExtendPacketProcess = RsRequest._ExpendPetHouse;
		if (CDPopupExtend.Get.IsSetExtend == false) {
			CloseWindow();
		} else {
			ShowWindow();
		}
		return CDPopupExtend.Get.IsSetExtend;
	}

    public bool ShowMineSlotExtendWindow(_OnButtonExtend onButtonExpand, string NoticeMessage = null)
    {
        CDPopupExtend.Get.SetMineSlotExtendContext(NoticeMessage);
        SetContext(CDPopupExtend.Get);

        // Unlike the other modes, the caller supplies the request here, so it may be null, in
        // which case paying sends nothing.
        onButtonExtendPacketProcess = onButtonExpand;
        if (CDPopupExtend.Get.IsSetExtend == false)
        {
            CloseWindow();
        }
        else
        {
            ShowWindow();
        }
        return CDPopupExtend.Get.IsSetExtend;
    }

	// 확장 버튼
	public void OnButton_Extend()
	{
		Extend(CDPopupExtend.Get.CurrPriceType, CDPopupExtend.Get.ExtendPrice);
	}
	
	// 확장 골드
	public void OnButton_ExtendGold()
	{
		Extend(Ref_PriceType.GOLD, CDPopupExtend.Get.GoldPrice);
	}
	
	// 확장 캐시
	public void OnButton_ExtendCash()
	{
		Extend(Ref_PriceType.CASH, CDPopupExtend.Get.CashPrice);
	}
	
	// 확장 하트
	public void OnButton_ExtendHeart()
	{
		Extend(Ref_PriceType.HEART, CDPopupExtend.Get.HeartPrice);
	}
	
	public void Extend(Ref_PriceType priceType, int extendPrice)
	{
		bool canPayExtendPrice = RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(priceType, extendPrice, true);
		if (canPayExtendPrice == true)
		{
			// Stores the chosen currency in the context, so OnButton_Extend later uses it.
			if (CDPopupExtend.Get.CurrPriceType != priceType) CDPopupExtend.Get.CurrPriceType = priceType;

			// Only cash needs a confirmation box, and its request is sent from Res_Extend. Gold
			// and heart send it at once.
			if (priceType == Ref_PriceType.CASH)
			{
				DBC_PriceType dbPriceType = DBC_PriceType.GetData((int)priceType, true);
				// Without price-type data, Extend returns without asking or sending anything.
				if (dbPriceType == null) return;
				
                RsString.MsgBox(Ref_MessageBox.Cash_Pay_Ask, Res_Extend, extendPrice, dbPriceType.Name);
			}
			else
			{
				_OnButtonExtendPacketProcess();
			}
		}
		else
		{
			// Payment failed, so only a shortfall notice for that currency is shown.
			RsUtil.ShowNotEnoughValueMsgBox(priceType);
		}
	}
	
	private void Res_Extend(RsUIMessageBox msgBox, Type_MessageBoxResult result)
	{
		// Only YES sends the request. Any other answer just lets the box close.
		switch (result)
		{
			case Type_MessageBoxResult.YES :
			{
				_OnButtonExtendPacketProcess();
			}
			break;
		}
	}
	
	private void _OnButtonExtendPacketProcess()
	{
		// Each call builds a new enumerator, so repeated presses each submit their own request.
		if(onButtonExtendPacketProcess != null) 
			RsTask.Get.Request(onButtonExtendPacketProcess(), false, null, 100, 0);
	}
}
