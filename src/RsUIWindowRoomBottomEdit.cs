using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;

/// <summary>
/// Bottom bar of the room edit mode (Room_Hud_BottomEdit): the edit inventory the player drags
/// furniture out of, the notice bars, and the confirm button. It moves objects between the edit
/// field and the edit inventory of CDEditMode, and on completion sends the whole edit to the
/// server in one FieldEditReq.
/// </summary>
[ContextLinkAttribute(typeof(CDEditMode))]
public class RsUIWindowRoomBottomEdit : RsUIWindow
{
	public RsUISubState SubState;
	public RsUILayoutScrollView ItemLayoutScrollView;
	public UIButton Button_Confirm;

	public RsUITweenAnimPlayer NoticeBar_BG;
	public RsUITweenAnimPlayer NoticeBar_Edit;
	public RsUITweenAnimPlayer NoticeBar_SkinEdit;
	public RsUITweenAnimPlayer EditUI_AnimPlayer;

	/// <summary>
	/// Set while an inventory slot is dragged onto the field.
	/// </summary>
	public bool OnItemDrag;

	/// <summary>
	/// Set while the same furniture is placed again and again from one inventory slot.
	/// </summary>
	public bool IsSettingSameFieldObject;

	/// <summary>
	/// Set when the zone editor collected every object of a zone into the inventory.
	/// </summary>
	public bool UseCollectAll;

	/// <summary>
	/// Set when the edit went over to the zone editor; the zone editor clears it on show.
	/// </summary>
	public bool ChangeZoneEdit;

	private long m_FocusedFieldObjectClientKey = 0;
	private bool m_IsShowEditUI = true;
	private bool m_IsSkinInven = false;
	private Type_ItemPlaceSkinType m_SkinKind = Type_ItemPlaceSkinType.Max;

	private RsUILayoutInventorySlot.ItemSlotData[] m_SlotDatas = new RsUILayoutInventorySlot.ItemSlotData[0];
	private List<RsUILayoutItem> m_ItemDatas = new List<RsUILayoutItem>();

	public long FocusedFieldObjectClientKey
	{
		get { return m_FocusedFieldObjectClientKey; }
	}

	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();

		if (SubState == null)
			SubState = GetComponent<RsUISubState>();

		SetContext(CDEditMode.Get);
	}

	protected override void OnShowBefore()
	{
		base.OnShowBefore();

		OnItemDrag = false;
		IsSettingSameFieldObject = false;
		UseCollectAll = false;
		m_FocusedFieldObjectClientKey = 0;
		m_IsShowEditUI = true;

		CDEditMode.Get.Init(RsGlobalUserMgr.Get.MyData, CDEditMode.eKind.RoomEdit, Ref_ItemType.PLACEITEM);
		ObjectManager.instance.SettingRoom(CDEditMode.Get.EditField, true, false, true);
		UpdateInventoryUI(false);
	}

	protected override void OnHideAfter()
	{
		base.OnHideAfter();

		if (ItemLayoutScrollView != null)
			ItemLayoutScrollView.ClearLayout(false);
		m_ItemDatas.Clear();
	}

	public void SetSubState(eRsUISubState state)
	{
		if (SubState != null)
			SubState.SetState(state, false);
	}

	public void SetFocusedItemClientKey(long fieldObjectClientKey)
	{
		m_FocusedFieldObjectClientKey = fieldObjectClientKey;
	}

	//------------------------------------------------------------------
	// inventory
	//------------------------------------------------------------------

	/// <summary>
	/// The edit inventory's furniture (not the skins).
	/// </summary>
	public void UpdateInventoryUI(bool saveScrollPos)
	{
		m_IsSkinInven = false;

		CDInventoryStackItem[] items = CDEditMode.Get.EditInventory.GetDisplayStackItems(CDEditMode.eKind.RoomEdit);
		SetSlots(items, InvenType.Edit_Inven, saveScrollPos);
	}

	/// <summary>
	/// The edit inventory's skins of one kind (Max: every kind).
	/// </summary>
	public void UpdateInventoryUIOnlySkinItem(bool saveScrollPos, Type_ItemPlaceSkinType skinKind, bool loadAllSkins)
	{
		m_IsSkinInven = true;
		m_SkinKind = skinKind;

		CDInventoryStackItem[] items = CDEditMode.Get.EditInventory.GetDisplaySkinStackItems(skinKind, loadAllSkins);
		SetSlots(items, InvenType.Edit_Inven, saveScrollPos);
	}

	/// <summary>
	/// Redraws the skin slots after a skin changed on the field.
	/// </summary>
	public void SetCurrentSkinsInvenSlot()
	{
		if (m_IsSkinInven)
			UpdateInventoryUIOnlySkinItem(true, m_SkinKind, true);
	}

	/// <summary>
	/// Shows only the skins of one kind: the ceiling or the floor.
	/// </summary>
	public void SetScrollBySkinKind(Type_ItemPlaceSkinType skinKind)
	{
		UpdateInventoryUIOnlySkinItem(false, skinKind, false);
	}

	public void ShowBottomInven()
	{
		if (IsShowWindow == false)
			ShowWindow();
		showEditUI(true);
	}

	private void SetSlots(CDInventoryStackItem[] items, InvenType invenType, bool saveScrollPos)
	{
		int count = items != null ? items.Length : 0;
		m_SlotDatas = new RsUILayoutInventorySlot.ItemSlotData[count];
		for (int i = 0; i < count; i++)
			m_SlotDatas[i] = new RsUILayoutInventorySlot.ItemSlotData(items[i], invenType, false);

		if (ItemLayoutScrollView != null)
		{
			ItemLayoutScrollView.ClearLayout(false);
			m_ItemDatas = ItemLayoutScrollView.AutoSettingLayoutArray(saveScrollPos, m_SlotDatas.Length, m_SlotDatas);
		}
	}

	public void hideEditUI()
	{
		if (m_IsShowEditUI)
		{
			m_IsShowEditUI = false;
			if (EditUI_AnimPlayer != null)
				EditUI_AnimPlayer.SelfDisable();
		}
	}

	public void showEditUI(bool show)
	{
		if (show == false)
		{
			hideEditUI();
			return;
		}

		if (m_IsShowEditUI == false)
		{
			m_IsShowEditUI = true;
			if (EditUI_AnimPlayer != null)
				EditUI_AnimPlayer.SelfEnable();
		}
	}

	//------------------------------------------------------------------
	// edit of the field
	//------------------------------------------------------------------

	/// <summary>
	/// ObjectManager turned the edit of one object on: the object becomes the focused one.
	/// </summary>
	public bool SetEditModeValue(CDInventoryStackItem cdInvenItem, CDFieldObject cdFieldObject, bool callFocusEdit)
	{
		if (cdFieldObject == null)
			return false;

		m_FocusedFieldObjectClientKey = cdFieldObject.FieldObject_ClientKey;

		if (callFocusEdit)
			SetSubState(eRsUISubState.FocusEdit);

		return true;
	}

	/// <summary>
	/// An inventory slot was dragged onto the field: a new field object of that item is made at the
	/// tile, taken out of the edit inventory and attached for placing.
	/// </summary>
	public bool OnEdit_InvenToFieldObjectStart(long itemClientKey, TileCoord coord)
	{
		CDInventoryStackItem stackItem = CDEditMode.Get.EditInventory.GetStackItem(itemClientKey);
		if (stackItem == null || stackItem.ItemData == null)
			return false;

		CDFieldObject fieldObject = CDEditMode.Get.EditField.AddFieldObject(stackItem.Item_ID, 0, false, coord.x, coord.y);
		if (fieldObject == null)
			return false;

		CDEditMode.Get.EditInventory.EditMode_RemoveItem(itemClientKey);
		CDEditMode.Get.IsCanRevert = true;

		ObjectManager.instance.AddFurniture(fieldObject, true);
		ObjectManager.instance.tempObjectClientKey = fieldObject.FieldObject_ClientKey;
		ObjectManager.instance.SetEditMode(stackItem, fieldObject, true, false);

		OnItemDrag = true;
		UpdateInventoryUI(true);
		return true;
	}

	/// <summary>
	/// After placing an object: if more of the same item are left in the inventory, the next one
	/// is taken out at once (repeated placing).
	/// </summary>
	public bool OnEdit_InvenToSameFieldObject(int itemID)
	{
		CDInventoryStackItem stackItem = CDEditMode.Get.EditInventory.GetStackItem(itemID);
		if (stackItem == null || stackItem.Item_Count <= 0 || stackItem.ItemData == null || stackItem.ItemData.IsUnique)
		{
			IsSettingSameFieldObject = false;
			return false;
		}

		RsPlacementObject placed = ObjectManager.instance.GetFurnitureByClientKey(ObjectManager.instance.tempObjectClientKey, false);
		TileCoord coord = placed != null ? placed.MyCoord : new TileCoord(0, 0);

		IsSettingSameFieldObject = OnEdit_InvenToFieldObjectStart(stackItem.Item_ClientKey, coord);
		return IsSettingSameFieldObject;
	}

	/// <summary>
	/// An object was moved: its new place goes into the edit field.
	/// </summary>
	public void OnEdit_FieldObjectMove(long fieldObjectClientKey, CDFieldObject fieldObject)
	{
		if (fieldObject == null)
			return;

		CDFieldObject editObject = CDEditMode.Get.EditField.GetFieldObjectByClientKey(fieldObjectClientKey);
		if (editObject != null && editObject != fieldObject)
		{
			editObject.baseTileCoord_X = fieldObject.baseTileCoord_X;
			editObject.baseTileCoord_Y = fieldObject.baseTileCoord_Y;
			editObject.isFlip = fieldObject.isFlip;
		}

		CDEditMode.Get.IsCanRevert = true;
		CDEditMode.Get.EditMode_CalculateDecoPoint();
		m_FocusedFieldObjectClientKey = 0;
	}

	/// <summary>
	/// An object goes back into the edit inventory. isAutoSave: it had been taken from the
	/// inventory in this edit, so it simply goes back.
	/// </summary>
	public bool OnEdit_FieldObjectToInven(long fieldObjectClientKey, bool isAutoSave)
	{
		CDFieldObject fieldObject = CDEditMode.Get.EditField.GetFieldObjectByClientKey(fieldObjectClientKey);
		if (fieldObject == null)
			return false;

		if (isAutoSave == false && CDEditMode.Get.EditInventory.IsCheck_InventorySlot(fieldObject.ItemData, 1) == false)
		{
			RsString.MsgBox(Ref_MessageBox.EditeMode_SelecetAll_Fail);
			return false;
		}

		CDEditMode.Get.EditInventory.EditMode_AddItem(fieldObject.ItemData, fieldObject.Item_UniqueKey);

		List<CDFieldObject> childObjects = CDEditMode.Get.EditField.GetChildFieldObject(fieldObject);
		for (int i = 0; i < childObjects.Count; i++)
		{
			CDFieldObject child = childObjects[i];
			child.Parent_ClientKey = 0;
			child.Parent_UniqueKey = 0;
			if (fieldObject.isFlip)
				child.isFlip = !child.isFlip;
			child.baseTileCoord_X = fieldObject.baseTileCoord_X + child.baseTileCoord_X;
			child.baseTileCoord_Y = fieldObject.baseTileCoord_Y + child.baseTileCoord_Y;
			ObjectManager.instance.ApplyContextDataByClientKey(child.FieldObject_ClientKey, child, false);
		}

		CDEditMode.Get.EditField.RemoveFieldObject(fieldObject);
		CDEditMode.Get.IsCanRevert = true;
		CDEditMode.Get.EditMode_CalculateDecoPoint();
		ObjectManager.instance.RemoveFurniture(fieldObjectClientKey, true);

		if (m_FocusedFieldObjectClientKey == fieldObjectClientKey)
			m_FocusedFieldObjectClientKey = 0;

		UpdateInventoryUI(true);
		return true;
	}

	public void ShowItemInfo(long fieldObjectClientKey)
	{
		CDFieldObject fieldObject = CDEditMode.Get.EditField.GetFieldObjectByClientKey(fieldObjectClientKey);
		if (fieldObject == null)
			return;

		RsUIMode.WindowItemInfo.ShowItemInfo(fieldObject, null, null, false, false, false);
	}

	/// <summary>
	/// Sells the object in the edit: it leaves the field and its price goes to the edit profile.
	/// </summary>
	public void Call_Room_Popup_Sell(long fieldObjectClientKey)
	{
		CDFieldObject fieldObject = CDEditMode.Get.EditField.GetFieldObjectByClientKey(fieldObjectClientKey);
		if (fieldObject == null)
			return;

		if (CDEditMode.Get.EditField.EditMode_SellFieldObject(fieldObject, CDEditMode.Get.EditProfile))
		{
			CDEditMode.Get.IsCanRevert = true;
			CDEditMode.Get.EditMode_CalculateDecoPoint();
			ObjectManager.instance.RemoveFurniture(fieldObjectClientKey, true);
			ObjectManager.instance.ClearAttatchObject();
			if (ObjectManager.instance.EditArea != null)
				ObjectManager.instance.EditArea.SetActive(false);
			m_FocusedFieldObjectClientKey = 0;
			SetSubState(eRsUISubState.Window_Show);
		}
	}

	/// <summary>
	/// Puts the room back as it was before the edit.
	/// </summary>
	public void CallPopup_RollBack()
	{
		if (CDEditMode.Get.IsCanRevert == false)
			return;

		CDEditMode.Get.Init(RsGlobalUserMgr.Get.MyData, CDEditMode.Get.CurrentEditKind, CDEditMode.Get.EditItemTypes);
		ObjectManager.instance.SettingRoom(CDEditMode.Get.EditField, true, false, true);
		m_FocusedFieldObjectClientKey = 0;
		SetSubState(eRsUISubState.Window_Show);
		UpdateInventoryUI(false);
	}

	//------------------------------------------------------------------
	// completion
	//------------------------------------------------------------------

	private static UserFieldObjectEx ToUserFieldObjectEx(CDFieldObject fieldObject)
	{
		UserFieldObjectEx ex = new UserFieldObjectEx();
		ex.clientKey = fieldObject.FieldObject_ClientKey;
		ex.clientParentKey = fieldObject.Parent_ClientKey;
		ex.fieldObject = new UserFieldObject();
		ex.fieldObject.id = fieldObject.FieldObject_UniqueKey;
		ex.fieldObject.parentId = fieldObject.Parent_UniqueKey;
		ex.fieldObject.itemId = fieldObject.Item_ID;
		ex.fieldObject.isFlip = fieldObject.isFlip;
		ex.fieldObject.posX = fieldObject.baseTileCoord_X;
		ex.fieldObject.posY = fieldObject.baseTileCoord_Y;
		return ex;
	}

	/// <summary>
	/// Sends the edit (new, moved, stored and sold objects, sold inventory items) and leaves the
	/// edit mode. With nothing changed only the mode ends.
	/// </summary>
	public IEnumerator OnEdit_Complete()
	{
		ObjectManager.instance.SaveEditPosition(true);

		Dictionary<long, CDFieldObject> newDic = new Dictionary<long, CDFieldObject>();
		Dictionary<long, CDFieldObject> removeDic = new Dictionary<long, CDFieldObject>();
		Dictionary<long, CDFieldObject> sellDic = new Dictionary<long, CDFieldObject>();
		Dictionary<long, CDFieldObject> modifiedDic = new Dictionary<long, CDFieldObject>();

		if (CDEditMode.Get.IsCanRevert && CDEditMode.Get.EditField.GetEditMode_ModifiedInfo(ref newDic, ref removeDic, ref sellDic, ref modifiedDic))
		{
			Dictionary<int, int> stackItems = new Dictionary<int, int>();
			Dictionary<long, CDInventoryUniqItem> newUniq = new Dictionary<long, CDInventoryUniqItem>();
			Dictionary<long, CDInventoryUniqItem> removeUniq = new Dictionary<long, CDInventoryUniqItem>();
			Dictionary<int, int> sellStack = new Dictionary<int, int>();
			Dictionary<long, CDInventoryUniqItem> sellUniq = new Dictionary<long, CDInventoryUniqItem>();
			CDEditMode.Get.EditInventory.GetEditMode_ModifiedInfo(ref stackItems, ref newUniq, ref removeUniq, ref sellStack, ref sellUniq);

			FieldEditReq req = new FieldEditReq();
			req.fieldSeq = RsGlobalUserMgr.Get.MyData.Home.CurrentField.Field_UniqueKey;
			req.deployNewFieldObjects = new List<UserFieldObjectEx>();
			req.moveFieldObjects = new List<UserFieldObjectEx>();
			req.storeFieldObjectIds = new List<long>();
			req.sellFieldObjectIds = new List<long>();
			req.sellInventoryStackItems = sellStack;

			foreach (KeyValuePair<long, CDFieldObject> pair in newDic)
				req.deployNewFieldObjects.Add(ToUserFieldObjectEx(pair.Value));
			foreach (KeyValuePair<long, CDFieldObject> pair in modifiedDic)
				req.moveFieldObjects.Add(ToUserFieldObjectEx(pair.Value));
			foreach (KeyValuePair<long, CDFieldObject> pair in removeDic)
				req.storeFieldObjectIds.Add(pair.Value.FieldObject_UniqueKey);
			foreach (KeyValuePair<long, CDFieldObject> pair in sellDic)
				req.sellFieldObjectIds.Add(pair.Value.FieldObject_UniqueKey);

			RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);
			yield return RsNetwork.Get.RequestValrinor<FieldEditRes>(req, OnRes_FieldEdit);
			RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
		}
		else
		{
			EndEdit();
		}
	}

	private eCommonResponse OnRes_FieldEdit(Ref_CmdResult cmdResult, FieldEditRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		if (cmdResult != Ref_CmdResult.SUCCESS)
			return eCommonResponse.NextExecute;

		CDUser user = RsGlobalUserMgr.Get.MyData;
		if (res.money != null)
			user.Profile.SetByDB(res.money);
		if (res.stackItemInventory != null)
			user.Inventory.SetByModifiedInfo(res.stackItemInventory);
		if (res.fieldObjects != null)
			user.Home.CurrentField.SetByModifiedInfo(res.fieldObjects);
		user.LateUpdateInfo();

		EndEdit();
		return eCommonResponse.PassThrough;
	}

	private void EndEdit()
	{
		UseCollectAll = false;
		IsSettingSameFieldObject = false;
		m_FocusedFieldObjectClientKey = 0;

		ObjectManager.instance.EditModeComplete();
		CDEditMode.Get.End(CDEditMode.eKind.RoomEdit);
		RsUIMode.End(eRsUIMode.RoomEdit, RsUIMode.eOption.useWindowTask);
		ObjectManager.instance.SettingRoom(RsGlobalUserMgr.Get.MyData.Home.CurrentField, false, false, false);
	}
}
