using UnityEngine;
using ZenteDex.GameContext;
using ZenteDex.GameData;

/// <summary>
/// Result window of an expansion (Inventory_Expand_Result): inventory or dressroom slots, a bought
/// room, the avatar storage, or the pet house. Each Open call fills CDInvenExpandResult for one kind
/// and shows the window.
/// </summary>
[ContextLinkAttribute(typeof(CDInvenExpandResult))]
public class RsUIWindowInvenExpandResult : RsUIWindow
{
	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();

		SetContext(CDInvenExpandResult.Get);
	}

	public void OnButton_Close()
	{
		CloseWindow();
	}

	private void ResetKind()
	{
		CDInvenExpandResult cd = CDInvenExpandResult.Get;
		cd.IsDefault = false;
		cd.IsInventory = false;
		cd.IsRoom = false;
		cd.IsPetHouse = false;
		cd.IsAvatarStorage = false;
		cd.ExpandValue = 0;
	}

	/// <summary>
	/// Inventory (isInventory) or dressroom slots; expandDataID is the expansion now owned.
	/// </summary>
	public void Open(bool isInventory, int expandDataID)
	{
		ResetKind();

		CDInvenExpandResult cd = CDInvenExpandResult.Get;
		cd.IsDefault = true;
		cd.IsInventory = isInventory;

		if (isInventory)
		{
			DBC_InventoryExpandData data = DBC_InventoryExpandData.GetData(expandDataID, true);
			if (data != null)
				cd.ExpandValue = data.AddCnt;
		}
		else
		{
			DBC_DressroomExpandData data = DBC_DressroomExpandData.GetData(expandDataID, true);
			if (data != null)
				cd.ExpandValue = data.AddCnt;
		}

		ShowWindow();
	}

	/// <summary>
	/// A bought room: its name and icon.
	/// </summary>
	public void OpenRoom(int fieldId)
	{
		ResetKind();

		CDInvenExpandResult cd = CDInvenExpandResult.Get;
		cd.IsRoom = true;

		DBC_FieldList field = DBC_FieldList.GetData(fieldId, true);
		if (field != null)
		{
			cd.RoomName = field.Name;
			cd.RoomIconAtlas = field.FieldAtlasType;
			cd.RoomIconName = field.FieldIcon;
		}

		ShowWindow();
	}

	/// <summary>
	/// The avatar storage grew by one expansion: the slots added since the previous one.
	/// </summary>
	public void OpenAvatarStorage()
	{
		ResetKind();

		CDInvenExpandResult cd = CDInvenExpandResult.Get;
		cd.IsAvatarStorage = true;

		int expandId = CDAvatarPreset.Get.AvatarExpandId;
		DBC_AvatarInventoryExpandData curData = DBC_AvatarInventoryExpandData.GetData(expandId, true);
		DBC_AvatarInventoryExpandData prevData = DBC_AvatarInventoryExpandData.GetData(expandId - 1, false);
		if (curData != null)
			cd.ExpandValue = curData.MaxCnt - (prevData != null ? prevData.MaxCnt : 0);

		ShowWindow();
	}

	/// <summary>
	/// The pet house went from beforePetHouseId to afterPetHouseId: the slots added.
	/// </summary>
	public void OpenPetHouse(int beforePetHouseId, int afterPetHouseId)
	{
		ResetKind();

		CDInvenExpandResult cd = CDInvenExpandResult.Get;
		cd.IsPetHouse = true;

		DBC_PetHouseExpend beforeData = DBC_PetHouseExpend.GetData(beforePetHouseId, false);
		DBC_PetHouseExpend afterData = DBC_PetHouseExpend.GetData(afterPetHouseId, true);
		if (afterData != null)
			cd.ExpandValue = afterData.PetHouseSlotNum - (beforeData != null ? beforeData.PetHouseSlotNum : 0);

		ShowWindow();
	}
}
