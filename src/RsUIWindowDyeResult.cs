/*
 * Shows the outcome of a dye and lets the player equip the dyed item, share it to the game feed,
 * or go back to dyeing. OpenDyeResultUI stores the item and its color ids in fields, and the share
 * and item info buttons read them later. OnClickOk goes straight to OpenDyeMain, or first sends an
 * equip request whose success handler updates the equipped items and then calls OpenDyeMain
 * itself. OpenDyeMain reopens the main dye window with the previously chosen dye, with any
 * remaining dye, or ends dye mode if none is left.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 염색 결과보기 UI.<br/>
/// UI Type : Ref_WindowType.TOP
/// </summary>
[ContextLink(typeof(CDDye))]
public class RsUIWindowDyeResult : RsUIWindow
{
	public RsUIBaseItemSlotInfo ResultItem;
	public RsUICustomColorInfo CustomColor;

	#region Local Variables - Net-Process
	/// <summary>
	/// The id fields are set when the window opens and are read only by OnButton_Share.
	/// </summary>
	private int ItemID;
	private int ColorId;
	private int SkinColorAId;
	private int SkinColorBId;

	/// <summary>
	/// The dyed item, used by the equip request, the item info button and OpenDyeMain.
	/// </summary>
	private CDInventoryUniqItem mUniqItem;
	#endregion  // Local Variables - Net-Process

	public UIToggle ToggleEquip;

	#region Event Functions
	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();

		// 로컬 컨텍스트 설정.
		SetContext(CDDye.Get);
	}

	protected override void OnShowAfter()
	{
		base.OnShowAfter();
	}
	#endregion  // Event Functions

	#region Public Methods
	public void OpenDyeResultUI(CDInventoryUniqItem Item, int colorid)
	{
		ShowWindow();

		// 나를 꾸민 캐릭터 정보를 hide
		RsObjectHandler.UniqueRoomCharHandler.IsObjectActive = false;

		if (RsFriendAvatarManager.GET != null)
			RsFriendAvatarManager.GET.SetActiveAll(false);

		var context = CDDye.Get;
		// Sharing is offered each time a result is shown.
		context.IsBtnShare = true;

		if (null != Item && null != Item.ItemData)
			context.ResultItemName = Item.ItemData.Name;

		mUniqItem = Item;

		ItemID = Item.Item_ID;
		ColorId = colorid;
		// The item passed in has already had its new color id written by the dye handlers, so
		// these hold the colors after dyeing.
		SkinColorAId = Item.SkinColorIdA;
		SkinColorBId = Item.SkinColorIdB;

		ResultItem.SetItemSlot(Item);
		// The toggle is reset to off on every open, so equipping needs an explicit choice each
		// time.
		context.IsEquipItem = CheckEquipItem(Item);
		if (ToggleEquip != null)
			ToggleEquip.Set(false);

		EventExecuteUpdateInfo();
	}

	private bool CheckEquipItem(CDInventoryUniqItem UniqItem)
	{
		// The item can be equipped only when it is not already worn, fits the body type, and is
		// unbound or bound to the current avatar. An AvatarId of 5 with current avatar 3 gives
		// false.
		if (RsGlobalUserMgr.Get.MyData.Char.IsEquipItem(UniqItem) == true)
			return false;

		if (RsGlobalUserMgr.Get.MyData.Char.IsReqBodyType(UniqItem) == false)
			return false;

		if (UniqItem.AvatarId > 0)
		{
			if (RsGlobalUserMgr.Get.MyData.Avatar.AvatarId != UniqItem.AvatarId)
				return false;
		}

		return true;
	}

	public void OnClickOk()
	{
		// Equipping needs both the eligibility flag and the toggle. The equip response then calls
		// OpenDyeMain, so both branches end there on success.
		if (CDDye.Get.IsEquipItem == true &&
			ToggleEquip.value == true)
		{
			RsTask.Get.Request(_CharItemEquip());
		}
		else
		{
			OpenDyeMain();
		}
	}

	private void OpenDyeMain()
	{
		// The dye picked earlier may have run out. In that case any other dye item of the
		// color-potion kind is searched for.
		CDInventoryStackItem SelectStackItem = RsGlobalUserMgr.Get.MyData.Inventory.GetStackItem(RsUIMode.WindowDyeMain.SelectDyeItem_ClientKey);
		if (SelectStackItem == null)
		{
			List<CDInventoryStackItem> Dyeitems = RsGlobalUserMgr.Get.MyData.Inventory.UpdateInventoryByItemUseAloneType(Type_ItemUseAloneType.COLORPOTION);
			if (Dyeitems.Count > 0)
			{
				RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.Dye_Main, true);
				// With no dye to focus, the main window opens with only the target item and an
				// extra true argument.
				RsUIMode.WindowDyeMain.OpenDyeItemUI(null, mUniqItem, true);
			}
			else
			{
				RsString.MsgBox(Ref_MessageBox.Dressroom_Exit_Move_To_Dye_Failed);
				// With no dye left at all, a message is shown and dye mode ends.
				RsUIMode.End(eRsUIMode.Dye, RsUIMode.eOption.useWindowTask);
			}
		}
		else
		{
			// 염색 화면 이동.
			RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.Dye_Main, true);
			RsUIMode.WindowDyeMain.OpenDyeItemUI(null, mUniqItem);
			RsUIMode.WindowDyeMain.FocusDyeItem(SelectStackItem);
		}
	}

	public void OnClickItemInfo()
	{
		RsUIMode.WindowItemInfo.ShowItemInfo(mUniqItem, false);
	}

	public void OnButton_Share()
	{
		GameFeed_DyeColor FeedColorInfo = new GameFeed_DyeColor();
		FeedColorInfo.ColorId = ColorId;
		FeedColorInfo.SkinColorAId = SkinColorAId;
		FeedColorInfo.SkinColorBId = SkinColorBId;

		// The shared feed entry carries the color ids captured when the window opened.
		RsUIMode.WindowTimelineWrite.SetGameFeedWrite_Dye(Ref_GameFeed.DYE, ItemID, FeedColorInfo, false);
	}
	#endregion  // Public Methods


	#region Net-Process
	//-------------------------------------------------------------------------------------------------
	//***********************************************************
	// >> 아이템 장착버튼 클릭
	//***********************************************************
	// > Request Param
	// chagedEquipments			List<ChangingEquipmentInfo> - 변경할 장비 목록

	// > Response Param
	// chagedEquipments			List<ChangingEquipmentInfo> - 변경된 장비 목록
	private IEnumerator _CharItemEquip()
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

		CharChangeEquipReq req = new CharChangeEquipReq();
		req.chagedEquipments = new List<ChangingEquipmentInfo>();
		req.chagedEquipments.Clear();

		// Finds the item now worn in the same slot. A missing item leaves its key at 0.
		CDEquipItem oldEquipItem = RsGlobalUserMgr.Get.MyData.Char.GetEquipItemType(mUniqItem);
		long oldItemUniqueKey = 0;
		long newItemUniqueKey = 0;
		if (oldEquipItem != null)		oldItemUniqueKey = oldEquipItem.Item_UniqueKey;
		if (mUniqItem != null)			newItemUniqueKey = mUniqItem.Item_UniqueKey;

		// A change is requested only when the keys differ. If the item is already worn, an empty
		// list is still sent.
		if (oldItemUniqueKey != newItemUniqueKey)
		{
			ChangingEquipmentInfo changeEquipment = new ChangingEquipmentInfo();
			changeEquipment.oldItemId = oldItemUniqueKey;
			changeEquipment.newItemId = newItemUniqueKey;

			req.chagedEquipments.Add(changeEquipment);
		}

		yield return RsNetwork.Get.RequestValrinor<CharChangeEquipRes>(req, Res_CharItemEquip_Valrinor);

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}
	public eCommonResponse Res_CharItemEquip_Valrinor(Ref_CmdResult cmdResult, CharChangeEquipRes res, System.EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}

		if (res.chagedEquipments != null)
		{
			for (int i = 0; i < res.chagedEquipments.Count; ++i)
			{
				ChangingEquipmentInfo changed = res.chagedEquipments[i];
				long oldItemUniqueKey = changed.oldItemId;
				long newItemUniqueKey = changed.newItemId;
				// For each change, the old item is unequipped and its avatar binding cleared to 0.
				// The new item is then bound to the current avatar and copied into a fresh equip
				// entry.
				RsGlobalUserMgr.Get.MyData.Char.RemoveEquipByUniqueKey(oldItemUniqueKey);

				RsGlobalUserMgr.Get.MyData.Inventory.SetUniqItemAvatarId(oldItemUniqueKey, 0);
				RsGlobalUserMgr.Get.MyData.Inventory.SetUniqItemAvatarId(newItemUniqueKey, RsGlobalUserMgr.Get.MyData.Avatar.AvatarId);

				CDInventoryUniqItem changeUniqItem = RsGlobalUserMgr.Get.MyData.Inventory.GetUniqItemByUniqueKey(newItemUniqueKey);
				if (changeUniqItem != null)
				{
					// 아이템 착용.
					CDEquipItem item = new CDEquipItem();
					RsNetFunction.CopyTo(item, changeUniqItem);

					// The slot comes from GetItemEquipType, and the character display is rebuilt
					// once per change.
					RsGlobalUserMgr.Get.MyData.Char.AddEquip(GetItemEquipType(changeUniqItem), item);
				}

				RsObjectHandler.InitObjectAll(RsObjectHandler.eDisplay.MyChar);
			}
			RsString.MsgBox(Ref_MessageBox.Dye_Change_Clothes, null, mUniqItem.ItemData.Name);
		}
		// Runs on success even when the list is null. On failure the handler returns before this,
		// so the dye window is not reopened.
		OpenDyeMain();
		return eCommonResponse.PassThrough;
	}
	public RsDBChar.eEquip GetItemEquipType(CDInventoryUniqItem item)
	{
		// Only HAIR and EYE get their own slots. CLOTHES and any other skin type map to Clothes.
		switch (item.ItemData.SkinType)
		{
			case Type_ItemCharSkinType.HAIR:		//헤어
				return RsDBChar.eEquip.Hair;

			case Type_ItemCharSkinType.EYE:		//눈
				return RsDBChar.eEquip.Eye;

			case Type_ItemCharSkinType.CLOTHES:
				{
					return RsDBChar.eEquip.Clothes;
				}

			default:
				return RsDBChar.eEquip.Clothes;
		}
	}
	#endregion  // Net-Process
}
