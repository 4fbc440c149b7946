/*
 * Shows the window after a pet is caught. ShowPetCatch copies the pet house's temporary pet into
 * CDPetTaming, enters Pet_Taming mode if needed and shows the window. OnShowBefore then binds that
 * context, spawns the caught pet's model and fills the scroll view with the owned pets, equipped
 * ones first. It adds one extra slot showing the caught pet for each free house slot and centers
 * the view on the first slot holding it. Clicking a slot opens a tooltip, and the buttons expand
 * the house, keep, send or inspect the caught pet. OnHideAfter clears the layout and removes the
 * model.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ZenteDex.GameContext;

[ContextLink(typeof(CDPetTaming))]
public class RsUIWindowPetCatchSuccess : RsUIWindow {
	
	public RsUILayoutScrollView m_petLayoutScroll;
	public RsObjectHandler m_petObjHandler;
	public RsUIChildWidgetAlign m_buttonsAlign;

	public void ShowPetCatch()
	{
		// Each missing link from user manager to temporary pet is reported and returns without
		// showing the window.
		if (RsGlobalUserMgr.Get != null)
		{
			if (RsGlobalUserMgr.Get.MyData != null)
			{
				if (RsGlobalUserMgr.Get.MyData.PetHouse != null)
				{
					if (RsGlobalUserMgr.Get.MyData.PetHouse.TempPet != null)
					{
						CDPetTaming.Get.SetTempPet(RsGlobalUserMgr.Get.MyData.PetHouse.TempPet);
					}
					else
					{
						RsUtil.Fabric_Exception("RsUIWindowPetCatchSuccess.ShowPetCatch [RsGlobalUserMgr.Get.MyData.PetHouse.TempPet is null]");
						return;
					}
				}
				else
				{
					RsUtil.Fabric_Exception("RsUIWindowPetCatchSuccess.ShowPetCatch [RsGlobalUserMgr.Get.MyData.PetHouse is null]");
					return;
				}
			}
			else
			{
				RsUtil.Fabric_Exception("RsUIWindowPetCatchSuccess.ShowPetCatch [RsGlobalUserMgr.Get.MyData is null]");
				return;
			}
		}
		else
		{
			RsUtil.Fabric_Exception("RsUIWindowPetCatchSuccess.ShowPetCacth [RsGlobalUserMgr.Get is null]");
			return;
		}
		
		// Begins Pet_Taming only when another mode is current, so a repeated call does not begin
		// it again.
		if (RsUIMode.Current != eRsUIMode.Pet_Taming)
		{
			RsUIMode.Begin(eRsUIMode.Pet_Taming, RsUIMode.eOption.useWindowTask );
		}
		
		this.ShowWindow();
	}
	
	#region place_methods_here
	
	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();
		if(m_petLayoutScroll != null)
			m_petLayoutScroll.onLayoutEvent	= OnLayoutEvent;
	}

	protected override void OnShowBefore()
	{
		base.OnShowBefore();

		// Bound before the model spawns, which reads the caught pet's id and evolution step from
		// CDPetTaming.
		SetContext(CDPetTaming.Get);
		if (m_petObjHandler != null)
		{
			m_petObjHandler.DisplayType = RsObjectHandler.eDisplay.Pet;
			m_petObjHandler.DisplayPetID = CDPetTaming.Get.petID;
			m_petObjHandler.DisplayPetEvolutionLv = CDPetTaming.Get.petEvolutionSetp;
			m_petObjHandler.SpawnObject();
		}
		
		UpdateScrollView();
	}
	
	protected override void OnHideAfter()
	{
		base.OnHideAfter();
		
		if (m_petLayoutScroll != null)
		{
			m_petLayoutScroll.ClearLayout();
		}

		if (m_petObjHandler != null)
		{
			m_petObjHandler.DespawnObject();
		}
	}
	
	public void OnLayoutEvent( eRsLayoutEvent layoutEvent, RsUILayoutItem layoutItem, RsUILayoutDrawItem drawItem )
	{
		switch (layoutEvent) 
		{
		case eRsLayoutEvent.ClickDrawItem:
		{
			RsUILayoutPetHouseSlot.SlotData SlotData = drawItem.GetDrawData<RsUILayoutPetHouseSlot.SlotData >();
			
			if (SlotData != null && SlotData.pet != null)
			{
				//펫 선택팝업 보여준다.
				eRsUIPetTooltipOption option;
				// An equipped pet offers moving to the house when a slot is free and sending
				// otherwise; an unequipped pet offers equipping.
				if (SlotData.pet.IsEquip)
				{
					if (RsGlobalUserMgr.Get.MyData.PetHouse.PetHouseSlotCount - RsGlobalUserMgr.Get.MyData.PetHouse.CurPetHouseSlotCount > 0)
					{
						option = eRsUIPetTooltipOption.Tooltip_House;
					}
					else
					{
						option = eRsUIPetTooltipOption.Tooltip_Send;
					}
				}
				else
				{
					option = eRsUIPetTooltipOption.Tooltip_Equip;
				}
				
				RsUIMode.WindowPetHouseTooltip.ShowTooltipInfo(SlotData.pet, drawItem.transform, eRsUITooltipOption.TouchHider | eRsUITooltipOption.Pivot | eRsUITooltipOption.RestrictInCamera
				                                               , UIWidget.Pivot.Center, option );
			}
		}
			break;
		default:
			break;
		}
	}
	
	public void UpdateScrollView()
	{
		if(m_petLayoutScroll != null)
		{
			RsUILayoutItem focusItem = null;
			
			CDPetHouse petHouse = RsGlobalUserMgr.Get.MyData.PetHouse;
			List<CDPet> petList =  petHouse.PetList;
			if (petList != null)
			{
				// Equipped pets come first; all others compare equal, and List.Sort does not keep
				// their existing order.
				petList.Sort(
					delegate(CDPet left, CDPet right)
					{
					if (left.IsEquip && !right.IsEquip)
					{
						return -1;
					}
					else if (right.IsEquip && !left.IsEquip)
					{
						return 1;
					}
					
					return 0;
					}
					);
				
				List<RsUILayoutItem.DrawData> drawDataList = new List<RsUILayoutItem.DrawData>();
				for (int i =0; i < petList.Count; i++)
				{
					RsUILayoutItem.DrawData drawData = new RsUILayoutPetHouseSlot.SlotData(petList[i]);
					drawDataList.Add(drawData);
				}
				
				// Example: a house of 5 slots with 3 used adds 2 slots showing the caught pet; 0
				// or fewer spare slots add none.
				int petSlotSpare = petHouse.PetHouseSlotCount - petHouse.CurPetHouseSlotCount;
				
				//포획한 펫 표시용
				for (int i = 0; i < petSlotSpare; ++i)
				{
					drawDataList.Add(new RsUILayoutPetHouseSlot.SlotData (CDPetTaming.Get.tempPet));
				}
				
				m_petLayoutScroll.AutoSettingLayout(false, drawDataList.Count, drawDataList);
				
				m_petLayoutScroll.RefreshScrollView(true);
				
				List<RsUILayoutItem> scrollItemList = m_petLayoutScroll.GetLayoutItems();
				// Focuses the first slot holding the caught pet, centered; focusItem stays null if
				// none matches.
				for (int i = 0; i < scrollItemList.Count; i++)
				{
					RsUILayoutItem item = scrollItemList[i];
					if (item != null && item.mDrawData != null)
					{
						RsUILayoutPetHouseSlot.SlotData drawdata = item.mDrawData as RsUILayoutPetHouseSlot.SlotData;
						if (drawdata.pet.PetUid == CDPetTaming.Get.tempPet.PetUid)
						{
							focusItem = item;
							break;
						}
					}
				}
				m_petLayoutScroll.FocusLayoutRect(focusItem, eRsLayoutAlign.Center);
			}
		}
		
		UpdateSlotExpend();
		UpdateButtons();
		
	}
	
	
	public void UpdateSlotExpend()
	{
		// IsMaxSlotCount is true when no further expansion exists for the current house id.
		CDPetTaming.Get.IsMaxSlotCount = !RsNetGameData.Get.IsNextPetHouseExpandData(RsGlobalUserMgr.Get.MyData.PetHouse.petHouseId);
		CDPetTaming.Get.PetSlotCount = RsGlobalUserMgr.Get.MyData.PetHouse.CurPetHouseSlotCount;
		CDPetTaming.Get.PetSlotMaxCount = RsGlobalUserMgr.Get.MyData.PetHouse.PetHouseSlotCount;
	}
	
	/// <summary>
	/// The equip flag is refreshed and the buttons realigned only when the align component exists.
	/// </summary>
	public void UpdateButtons()
	{
		if (m_buttonsAlign != null)
		{
			CDPetTaming.Get.IsEquipPet = RsGlobalUserMgr.Get.MyData.PetHouse.IsEquipPet;
			m_buttonsAlign.ReAlign();
		}
	}
	
	/// <summary>
	/// Updates every slot whose pet has the given uid, both its draw data and, when drawn, its
	/// visible slot; several slots can match, since the spare slots all hold the caught pet.
	/// </summary>
	public void UpdatePetInfo(CDPet pet)
	{
		List<RsUILayoutItem> scrollItemList = m_petLayoutScroll.GetLayoutItems();
		for (int i = 0; i < scrollItemList.Count; i++)
		{
			RsUILayoutItem item = scrollItemList[i];
			if (item != null && item.mDrawData != null)
			{
				RsUILayoutPetHouseSlot.SlotData drawdata = item.mDrawData as RsUILayoutPetHouseSlot.SlotData;
				CDPet cPet = drawdata.pet;
				if (cPet != null)
				{
					if (cPet.PetUid == pet.PetUid)
					{
						drawdata.SetPet(pet);
						
						RsUILayoutPetHouseSlot slot = item.GetDrawItem<RsUILayoutPetHouseSlot>();
						if (slot != null)
						{
							slot.SetPetInfo(pet);
						}
					}
				}
			}
		}
	}
	
	public void OnButton_ExpandPetInven()
	{
		RsUIMode.WindowPopupExtend.ShowPetHouseExtendWindow();
	}
	
	public void OnButton_Together()
	{
		RsRequest._SendToPetInventory(CDPetTaming.Get.petUId, true);
	}
	
	public void OnButton_SendCenter()
	{
		RsUIMode.WindowPetSend.ShowWindowPetSend(CDPetTaming.Get.tempPet);
	}
	
	public void OnButton_TempPetInfo()
	{
		if (CDPetTaming.Get.tempPet != null)
		{
			RsUIMode.WindowPetPopupInfo.SetInfo(CDPetTaming.Get.tempPet);
		}
	}
	#endregion
}
