/*
 * Shows the pet house: the equipped pet's model and buff items, and a scroll list of the other
 * pets padded with empty slots up to the house capacity. UpdateInfo rebuilds mPetSlotDatas and
 * pushes it to the scroll view, while UpdatePetInfo patches a single slot in place. While the
 * equipped pet is angry, a coroutine hosted on the model handler replays an angry animation every
 * 8 seconds. Tapping a slot or the equipped pet opens the pet tooltip, and the evolution button
 * prepares CDPetData before opening the evolution ready mode.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[ContextLink(typeof(CDPet), null)]
public class RsUIWindowPetHouse : RsUIWindow
{
	public UIButton ExtendButton;

	public RsUILayoutScrollView LayoutScroll;

	public RsObjectHandler PetObjectHandler;

	public List<RsUIBaseItemSlotInfo> PetBuffItems;

	/// <summary>
	/// Built by UpdateInfo and handed to the scroll view by UpdateLayoutScrollView; cleared at the
	/// start of each UpdateInfo.
	/// </summary>
	private List<RsUILayoutItem.DrawData> mPetSlotDatas = new List<RsUILayoutItem.DrawData>();

	private List<RsUILayoutItem> LayoutItemList;

	private Coroutine PetAngryCoroutine;

	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();
		if ((bool)LayoutScroll)
		{
			// Registered once at awake so slot clicks reach OnLayoutEvent.
			LayoutScroll.onLayoutEvent = OnLayoutEvent;
		}
	}

	public void OnLayoutEvent(eRsLayoutEvent layoutEvent, RsUILayoutItem item, RsUILayoutDrawItem drawItem)
	{
		if (layoutEvent == eRsLayoutEvent.ClickDrawItem)
		{
			RsUILayoutPetHouseSlot.SlotData drawData = drawItem.GetDrawData<RsUILayoutPetHouseSlot.SlotData>();
			// Empty slots carry a null pet, so tapping them shows no tooltip.
			if (drawData != null && drawData.pet != null)
			{
				RsUIMode.WindowPetHouseTooltip.ShowTooltipInfo(drawData.pet, drawItem.transform, eRsUITooltipOption.TouchHider | eRsUITooltipOption.Pivot | eRsUITooltipOption.RestrictInCamera, UIWidget.Pivot.Center, eRsUIPetTooltipOption.Tooltip_Equip);
			}
		}
	}

	protected override void OnShowAfter()
	{
		base.OnShowAfter();
		UpdateInfo();
		UpdateLayoutScrollView();
		SetExtendButtonEnable();
		// Stops the room character's movement while the house is open.
		RsObjectHandler.UniqueRoomCharHandler.StopMove();
	}

	protected override void OnShowActionFinish()
	{
		base.OnShowActionFinish();
		SetExtendButtonEnable();
	}

	protected override void OnHideAfter()
	{
		base.OnHideAfter();
		if ((bool)PetObjectHandler)
		{
			if (PetAngryCoroutine != null)
			{
				// The coroutine runs on PetObjectHandler, so it has to be stopped there rather
				// than on this window.
				PetObjectHandler.StopCoroutine(PetAngryCoroutine);
			}
			PetObjectHandler.DespawnObject();
		}
	}

	public void UpdateInfo()
	{
		mPetSlotDatas.Clear();
		CDPetHouse petHouse = RsGlobalUserMgr.Get.MyData.PetHouse;
		if (petHouse != null)
		{
			if ((bool)PetObjectHandler)
			{
				CDPet equipPet = petHouse.GetEquipPet();
				if (equipPet != null)
				{
					SetContext(equipPet);
					PetObjectHandler.DisplayType = RsObjectHandler.eDisplay.Pet;
					PetObjectHandler.DisplayPetID = equipPet.PetId;
					PetObjectHandler.DisplayPetEvolutionLv = equipPet.PetEvolutionStep;
					PetObjectHandler.SpawnObject();
					CheckPlayPetAngry(equipPet);
					// Evolution is offered only at max level and below max evolution.
					petHouse.EnableEvolution = equipPet.IsMaxLv && !equipPet.IsMaxEvolution;
					for (int i = 0; i < PetBuffItems.Count; i++)
					{
						// Slot i shows buff i; slots beyond the buff count are emptied.
						if (i < petHouse.PetBuffItemList.Count)
						{
							PetBuffItems[i].SetItemSlot(petHouse.PetBuffItemList[i].ItemId, petHouse.PetBuffItemList[i].ItemCnt);
						}
						else
						{
							PetBuffItems[i].EmptySlot();
						}
					}
				}
				else
				{
					// With no equipped pet, the display ids are zeroed and the model removed.
					PetObjectHandler.DisplayPetID = 0;
					PetObjectHandler.DisplayPetEvolutionLv = 0;
					PetObjectHandler.DespawnObject();
				}
			}
			List<CDPet> housePets = new List<CDPet>();
			if (petHouse != null && petHouse.PetList != null)
			{
				for (int j = 0; j < petHouse.PetList.Count; j++)
				{
					if (!petHouse.PetList[j].IsEquip && !petHouse.PetList[j].IsTemp)
					{
						housePets.Add(petHouse.PetList[j]);
					}
				}
			}
			// Passing right before left sorts descending, so locked pets come first; List.Sort is
			// unstable, so order among pets with the same lock state is not kept.
			housePets.Sort((CDPet left, CDPet right) => right.IsLocked.CompareTo(left.IsLocked));
			for (int k = 0; k < housePets.Count; k++)
			{
				// Pets without PetData are dropped and do not take up a slot.
				if (housePets[k].PetData != null)
				{
					mPetSlotDatas.Add(new RsUILayoutPetHouseSlot.SlotData(housePets[k]));
				}
			}
			// E.g. capacity 10 with 7 pets adds 3 empty slots; if pets exceed capacity, the count
			// is negative and none are added.
			int emptySlotCount = petHouse.PetHouseSlotCount - mPetSlotDatas.Count;
			for (int l = 0; l < emptySlotCount; l++)
			{
				mPetSlotDatas.Add(new RsUILayoutPetHouseSlot.SlotData(null));
			}
			// OnShowAfter calls this again right after UpdateInfo.
			UpdateLayoutScrollView();
		}
		// Runs even when there is no pet house.
		EventExecuteUpdateInfo();
	}

	private void CheckPlayPetAngry(CDPet pet)
	{
		if (PetObjectHandler != null && PetObjectHandler.SkelAnimControl != null)
		{
			if (PetAngryCoroutine != null)
			{
				PetObjectHandler.StopCoroutine(PetAngryCoroutine);
			}
			PetAngryCoroutine = PetObjectHandler.StartCoroutine(_PlayPetAngry(pet));
		}
	}

	private IEnumerator _PlayPetAngry(CDPet pet)
	{
		// IsAngry is rechecked every 8 seconds, so the first angry animation comes after one wait;
		// once it is false the handle is cleared.
		while (pet != null && pet.IsAngry)
		{
			yield return new WaitForSeconds(8f);
			PetObjectHandler.SkelAnimControl.SetAniState(Ref_AnimationLists.Pet_angry01, RsSkelAnimControl.ePlayType.AutoSetting, false, false);
		}
		PetAngryCoroutine = null;
	}

	public void UpdateLayoutScrollView()
	{
		if ((bool)LayoutScroll)
		{
			LayoutItemList = LayoutScroll.AutoSettingLayout(false, mPetSlotDatas.Count, mPetSlotDatas);
			LayoutScroll.RefreshScrollView(true, false);
		}
	}

	public void SetExtendButtonEnable()
	{
		if ((bool)ExtendButton)
		{
			// Enabled only when expansion data exists beyond the current petHouseId.
			ExtendButton.isEnabled = RsNetGameData.Get.IsNextPetHouseExpandData(RsGlobalUserMgr.Get.MyData.PetHouse.petHouseId);
		}
	}

	public void UpdatePetInfo(CDPet pet)
	{
		// Matches slots by PetUid and updates both the slot data and its visible draw item,
		// without rebuilding the list.
		List<RsUILayoutItem> layoutItems = LayoutScroll.GetLayoutItems();
		for (int i = 0; i < layoutItems.Count; i++)
		{
			RsUILayoutItem layoutItem = layoutItems[i];
			if (layoutItem != null && layoutItem.mDrawData != null)
			{
				RsUILayoutPetHouseSlot.SlotData slotData = layoutItem.mDrawData as RsUILayoutPetHouseSlot.SlotData;
				CDPet slotPet = slotData.pet;
				if (slotPet != null && slotPet.PetUid == pet.PetUid)
				{
					slotData.SetPet(pet);
					RsUILayoutPetHouseSlot drawItem = layoutItem.GetDrawItem<RsUILayoutPetHouseSlot>();
					if ((bool)drawItem)
					{
						drawItem.SetPetInfo(pet);
					}
				}
			}
		}
		EventExecuteUpdateInfo();
	}

	public void OnButton_ShowExtendWindow()
	{
		RsUIMode.WindowPopupExtend.ShowPetHouseExtendWindow();
	}

	public void OnButton_EquipPetTooltip(GameObject button)
	{
		CDPetHouse petHouse = RsGlobalUserMgr.Get.MyData.PetHouse;
		if (petHouse != null && petHouse.IsEquipPet)
		{
			RsUIMode.WindowPetHouseTooltip.ShowTooltipInfo(petHouse.GetEquipPet(), button.transform, eRsUITooltipOption.TouchHider | eRsUITooltipOption.Pivot | eRsUITooltipOption.RestrictInCamera, UIWidget.Pivot.Center, eRsUIPetTooltipOption.Tooltip_House);
		}
	}

	public void OnButton_RenamePet()
	{
		CDPet equipPet = RsGlobalUserMgr.Get.MyData.PetHouse.GetEquipPet();
		if (equipPet != null)
		{
			// A free rename is flagged when FreeChangeNameTime is 0.
			bool changeName = equipPet.FreeChangeNameTime == 0;
			RsUIMode.WindowRoomNameEdit.ShowSetPetName(equipPet.PetUid, changeName, equipPet.PetName);
		}
	}

	public void OnButton_Evolution()
	{
		CDPet equipPet = RsGlobalUserMgr.Get.MyData.PetHouse.GetEquipPet();
		if (equipPet != null && equipPet.IsMaxLv)
		{
			// Must precede Begin, because the ready window reads CDPetData.Get.Pet when it shows.
			CDPetData.Get.InitPetData(equipPet);
			RsUIMode.Begin(eRsUIMode.Pet_Evolution_Ready, RsUIMode.eOption.useWindowTask);
		}
		else
		{
			RsString.MsgBox(Ref_MessageBox.Pet_NotEnough_EvoLv_Noti);
		}
	}
}
