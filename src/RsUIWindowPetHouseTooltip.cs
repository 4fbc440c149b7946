/*
 * Tooltip for one pet with equip, store, send, info and lock actions. ShowTooltipInfo stores the
 * pet, sets flags on the CDPetHouseTooltip singleton that choose the visible buttons and the lock
 * label, then shows the window. While enabled it listens to global clicks and drags and closes
 * when they land outside this window. The confirm-based actions capture the pet before opening a
 * message box.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using UnityEngine;

[ContextLink(typeof(CDPetHouseTooltip), null)]
public class RsUIWindowPetHouseTooltip : RsUIWindowToolTip
{
	public RsUIChildWidgetAlign m_align;

	private CDPet mPet;

	/// <summary>
	/// Subscribed and unsubscribed in pairs so the handlers only fire while the tooltip is enabled.
	/// </summary>
	protected void OnEnable()
	{
		UICamera.onClickEvent += OnClickEvent;
		UICamera.onDragEvent += OnDragEvent;
	}

	protected void OnDisable()
	{
		UICamera.onDragEvent -= OnDragEvent;
		UICamera.onClickEvent -= OnClickEvent;
	}

	protected void OnClickEvent(GameObject go)
	{
		// Closes when the nearest RsUIWindow above the touched object is not this tooltip.
		if (go.GetComponentInParent<RsUIWindow>() != this)
		{
			OnCloseEvent();
		}
	}

	protected void OnDragEvent(GameObject go, Vector2 delta)
	{
		if (go.GetComponentInParent<RsUIWindow>() != this)
		{
			OnCloseEvent();
		}
	}

	private void OnCloseEvent()
	{
		// Skips closing when it is already hiding or hidden.
		if (base.CurUIState != RsUIWindow.UIState.HideAction && base.CurUIState != RsUIWindow.UIState.Hide)
		{
			CloseWindow();
		}
	}

	protected override void OnShowAfter()
	{
		base.OnShowAfter();
		SetRestrictInCamera();
		m_align.ReAlign();
	}

	protected override void OnHideBefore()
	{
		base.OnHideBefore();
		mPet = null;
	}

	public void ShowTooltipInfo(CDPet cdPet, Transform followTrans, eRsUITooltipOption option, UIWidget.Pivot pivot, eRsUIPetTooltipOption petOption)
	{
		SetContext(CDPetHouseTooltip.Get);
		SetFollowTrans(followTrans, option, pivot);
		bool isShowHouse = false;
		bool isShowEquip = false;
		// The pet house list passes Tooltip_Equip and the equipped pet button passes
		// Tooltip_House; any other value shows neither button.
		switch (petOption)
		{
		case eRsUIPetTooltipOption.Tooltip_Equip:
			isShowEquip = true;
			break;
		case eRsUIPetTooltipOption.Tooltip_House:
			isShowHouse = true;
			break;
		}
		mPet = cdPet;
		CDPetHouseTooltip.Get.IsShowEquip = isShowEquip;
		CDPetHouseTooltip.Get.IsShowHouse = isShowHouse;
		CDPetHouseTooltip.Get.IsShowSend = true;
		CDPetHouseTooltip.Get.IsShowInfo = true;
		CDPetHouseTooltip.Get.IsLock = cdPet.IsLocked;
		// The label names the action: an unlocked pet gets the lock-on text, a locked pet gets the
		// lock-off text.
		CDPetHouseTooltip.Get.LockText = ((!cdPet.IsLocked) ? RsString.Get(Ref_GameString.PetHouse_LockOn_Btn) : RsString.Get(Ref_GameString.PetHouse_LockOff_Btn));
		ShowWindow();
	}

	public void CloseTooltoip()
	{
		CloseWindow();
	}

	public void OnButton_Equip()
	{
		// Captured because tapping the message box lies outside this window, which closes the
		// tooltip and clears mPet before OK is pressed.
		CDPet pet = mPet;
		RsString.MsgBox(Ref_MessageBox.Pet_House_TogetherConfirm, delegate(RsUIMessageBox msgBox, Type_MessageBoxResult result)
		{
			if (result == Type_MessageBoxResult.OK)
			{
				SetEquip(pet);
			}
		});
	}

	private void SetEquip(CDPet pet)
	{
		if (pet != null)
		{
			RsTask.Get.Request(RsRequest._EquipPet(pet.PetUid, true), false);
		}
		CloseTooltoip();
	}

	public void OnButton_Send()
	{
		if (mPet != null)
		{
			CDPet pet = mPet;
			// Locked pets cannot be sent; the tap does nothing.
			if (!pet.IsLocked)
			{
				CloseTooltoip();
				RsUIMode.WindowPetSend.ShowWindowPetSend(pet);
			}
		}
	}

	public void OnButton_Storage()
	{
		CDPet pet = mPet;
		RsString.MsgBox(Ref_MessageBox.Pet_House_StoreConfirm, delegate(RsUIMessageBox msgBox, Type_MessageBoxResult result)
		{
			if (result == Type_MessageBoxResult.OK)
			{
				SetStorage(pet);
			}
		});
	}

	private void SetStorage(CDPet pet)
	{
		if (pet != null)
		{
			// With enough room the pet is unequipped. Otherwise the full message is shown if no
			// expansion remains, or else an offer to expand at the next level's price. The tooltip
			// closes in every case with a pet.
			if (RsGlobalUserMgr.Get.MyData.PetHouse.EnoughtInventoryType == Type_EnoughInventory.EnoughInventory)
			{
				RsTask.Get.Request(RsRequest._EquipPet(pet.PetUid, false), false);
			}
			else if (!RsNetGameData.Get.IsNextPetHouseExpandData(RsGlobalUserMgr.Get.MyData.PetHouse.petHouseId))
			{
				RsString.MsgBox(Ref_MessageBox.Pet_HouseFull_Max);
			}
			else
			{
				DBC_PetHouseExpend data = DBC_PetHouseExpend.GetData(RsGlobalUserMgr.Get.MyData.PetHouse.petHouseId + 1, false);
				if (data != null)
				{
					string priceName = RsUtil.GetPriceName(data.PetHouseBuyPriceType);
					if (!string.IsNullOrEmpty(priceName))
					{
						RsString.MsgBox(Ref_MessageBox.Pet_HouseFull_NotMax, delegate(RsUIMessageBox msgBox, Type_MessageBoxResult result)
						{
							if (result == Type_MessageBoxResult.OK)
							{
								RsUIMode.WindowPopupExtend.ShowPetHouseExtendWindow();
							}
						}, data.PetHouseBuyPriceValue, priceName);
					}
				}
			}
			CloseTooltoip();
		}
	}

	public void OnButton_Info()
	{
		if (mPet != null)
		{
			RsUIMode.WindowPetPopupInfo.SetInfo(mPet);
		}
	}

	public void OnButton_Lock()
	{
		if (mPet != null)
		{
			// Toggles the lock: an unlocked pet gets a lock request, a locked one an unlock
			// request.
			RsTask.Get.Request((!mPet.IsLocked) ? RsRequest._LockPet(mPet.PetUid) : RsRequest._UnLockPet(mPet.PetUid), false);
			CloseTooltoip();
		}
	}
}
