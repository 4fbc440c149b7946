/*
 * Runs the popup that buys the next dress room inventory expansion. It works out the next
 * expansion id from the user's current one and passes it to the linked context. When the button is
 * pressed, it checks the price; cash prices first ask for confirmation. It then sends the expand
 * request. On success, the returned id is written back to both inventories and the slot counts are
 * refreshed.
 */
using System;
using System.Collections;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;



[ContextLink(typeof(CDDressRoomInventoryExtend))]
public class RsUIWindowDressRoomInventoryExtend : RsUIWindow
{
	/// <summary>
	/// Holds one above the user's current expansion id, for example 3 becomes 4.
	/// </summary>
	int ExpandDataID=0;
	
	

	protected override void OnAwakeUI()
	{   
		SetContext(CDDressRoomInventoryExtend.Get);
	}

	protected override void OnShowBefore()
	{
		base.OnShowBefore();
	}

	protected override void OnShowAfter()
	{
		base.OnShowAfter();
		// The window closes at once if the context has no extension set.
		if( CDDressRoomInventoryExtend.Get.IsSetExtend == false )
		{
			CloseWindow();
			return;
		}
	}

	public void SetInventoryExtendWindow()
	{
		ExpandDataID = RsGlobalUserMgr.Get.MyData.Inventory.DressRoomExpandDataID + 1;

		if ( CDDressRoomInventoryExtend.Get != null )
			CDDressRoomInventoryExtend.Get.SetDressRoomExtendContext( ExpandDataID );
	}

	public void OnButton_DressRoomInventoryExtend()
	{
		Ref_PriceType priceType = CDDressRoomInventoryExtend.Get.CurrPriceType;
		// The boolean result decides whether to go on; if it is false, a not-enough-value message
		// names the price type.
		bool isEnough = RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(priceType, CDDressRoomInventoryExtend.Get.ExtendPrice, true);
		if(false == isEnough)
		{
			RsUtil.ShowNotEnoughValueMsgBox(priceType);
			return;
		}

		if (priceType == Ref_PriceType.CASH)
		{
			// The price type row supplies the currency name for the confirmation text; with no
			// row, nothing happens.
			var findData = DBC_PriceType.GetData((int)priceType);
			if (findData == null)
				return;

			RsString.MsgBox(Ref_MessageBox.Cash_Pay_Ask, Res_Inven_Extend, CDDressRoomInventoryExtend.Get.ExtendPrice, findData.Name);
		}
		else
		{
			RsTask.Get.Request(_DressRoom_Inven_Extend());
		}
	}

	void Res_Inven_Extend(RsUIMessageBox msgBox, Type_MessageBoxResult result)
	{
		if (result != Type_MessageBoxResult.OK) // OK
		{
			return;
		}

		RsTask.Get.Request(_DressRoom_Inven_Extend());
	}

	IEnumerator _DressRoom_Inven_Extend()
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

		Req_DressroomInvenExpand req = new Req_DressroomInvenExpand();
		// The id is recomputed in case the user's expansion id changed after the window was set,
		// so a stale 4 becomes 5 when the current id is 4.
		if (ExpandDataID != RsGlobalUserMgr.Get.MyData.Inventory.DressRoomExpandDataID + 1)
		{
			ExpandDataID = RsGlobalUserMgr.Get.MyData.Inventory.DressRoomExpandDataID + 1;
		}
		
		req.expandId = ExpandDataID;


		yield return RsNetwork.Get.Request<Res_DressroomInvenExpand>(req, Res_DressRoomInventoryExtend);
		// Hides the packet wait window shown before the request.
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}

	public eCommonResponse Res_DressRoomInventoryExtend(Ref_CmdResult cmdResult, Res_DressroomInvenExpand res, EventArgs args)
	{
		// Connection failures pass through untouched, and other failed results return NextExecute
		// without updating anything.
		if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED
			|| cmdResult == Ref_CmdResult.SERVER_TIMEOUT
			|| cmdResult == Ref_CmdResult.CONNECT_ERROR)
		{
			return eCommonResponse.PassThrough;
		}

		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}

		RsGlobalUserMgr.Get.MyData.Inventory.DressRoomExpandDataID = res.expandId;

		// The edit-mode inventory gets the same id so both copies agree before slot counts are
		// rebuilt from the equipped items.
		CDEditMode.Get.EditInventory.DressRoomExpandDataID = res.expandId;
	
		RsGlobalUserMgr.Get.MyData.Inventory.UpdateUniqueSlotCountInfo(RsGlobalUserMgr.Get.MyData.Char.EquipItems);

		RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.DressRoom_invenroty_popup_expand, false);

		return eCommonResponse.PassThrough;
	}
}
