using UnityEngine;
using ZenteDex.GameContext;

/// <summary>
/// Main menu of the room HUD (Room_Hud_Menu): the menu buttons with their alarm badges, the
/// inventory tooltip, and the friend-event and temporary-pet tooltips.
/// </summary>
[ContextLinkAttribute(typeof(CDMainMenu))]
public class RsUIWindowMainMenu : RsUIWindow
{
	public RsUISubState SubState;

	public GameObject FriendEventTooltip;
	public GameObject TempPetEventTooltip;

	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();

		if (SubState == null)
			SubState = GetComponent<RsUISubState>();

		SetContext(CDMainMenu.Get);
	}

	protected override void OnShowActionFinish()
	{
		base.OnShowActionFinish();

		EventExecuteUpdateInfo();
	}

	/// <summary>
	/// Shows the inventory tooltip over the menu button when the inventory is short of room,
	/// and hides it otherwise.
	/// </summary>
	public void InventoryTooltipSubState(bool isLackInventory)
	{
		if (SubState == null)
			return;

		SubState.SetState(isLackInventory ? eRsUISubState.Menu_Inven_Tooltip_Show : eRsUISubState.Menu_Inven_Tooltip_Hide, false);
	}

	/// <summary>
	/// Shows the friend-event tooltip while a friend promotion runs.
	/// </summary>
	public void ShowFriendEventTooltip()
	{
		if (FriendEventTooltip != null)
			FriendEventTooltip.SetActive(CDMainMenu.Get.IsFriendPromotion);
	}

	/// <summary>
	/// Shows the temporary-pet tooltip while the pet house keeps a tamed pet that is not yet kept.
	/// </summary>
	public void ShowTempPetEventTooltip()
	{
		if (TempPetEventTooltip == null)
			return;

		CDPetHouse petHouse = RsGlobalUserMgr.Get.MyData.PetHouse;
		TempPetEventTooltip.SetActive(petHouse != null && petHouse.IsHaveTempPet);
	}
}
