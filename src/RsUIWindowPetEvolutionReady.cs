/*
 * Shows the evolution preparation screen for the pet held in CDPetData. On show it hands that pet
 * to the CDPetEvolution singleton, binds that singleton as the window context, spawns two models
 * of the pet (current step and the step after), and fills the buff list and material slots from
 * the singleton's lists. The evolve button's enabled state comes from AblePetEvolution; pressing
 * it checks payment, asks for confirmation for cash, then requests evolution to the next step.
 * Hiding despawns both models and drops the pet reference.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using System.Collections.Generic;
using UnityEngine;

[ContextLink(typeof(CDPetEvolution), null)]
public class RsUIWindowPetEvolutionReady : RsUIWindow
{
	public RsObjectHandler PrevPetObjectHandler;

	public RsObjectHandler NextPetObjectHandler;

	public RsUILayoutScrollView BuffItemListLayout;

	public List<RsUIBaseItemSlotInfo> MaterialItemSlotList;

	public Color MaterialEnoughColor;

	public Color MaterialLackColor;

	public UIButton m_PetEvolutionButton;

	private CDPet mPet;

	protected override void OnShowAfter()
	{
		base.OnShowAfter();
		// Init must run before the singleton's lists are read below, since PetBuffItemList and
		// PetEvolutionMaterialItemList are taken from CDPetEvolution.Get and not from mPet.
		mPet = CDPetData.Get.Pet;
		CDPetEvolution.Get.Init(mPet);
		SetContext(CDPetEvolution.Get);
		// These zero defaults, with the check further down, mean no model is spawned when there is
		// no pet or its step is 0.
		int petId = 0;
		int petGrade = 0;
		int evolutionStep = 0;
		if (mPet != null)
		{
			petId = mPet.PetId;
			petGrade = mPet.PetGrade;
			evolutionStep = mPet.PetEvolutionStep;
		}
		if (petId > 0 && evolutionStep > 0)
		{
			if (PrevPetObjectHandler != null)
			{
				PrevPetObjectHandler.DisplayType = RsObjectHandler.eDisplay.Pet;
				PrevPetObjectHandler.DisplayPetID = petId;
				PrevPetObjectHandler.DisplayPetEvolutionLv = evolutionStep;
				PrevPetObjectHandler.SpawnObject();
			}
			if (NextPetObjectHandler != null)
			{
				NextPetObjectHandler.DisplayType = RsObjectHandler.eDisplay.Pet;
				NextPetObjectHandler.DisplayPetID = petId;
				// The preview shows the following step, e.g. a pet at step 2 is shown at step 3
				// here.
				NextPetObjectHandler.DisplayPetEvolutionLv = evolutionStep + 1;
				NextPetObjectHandler.SpawnObject();
			}
		}
		UpdateLayoutScroll(CDPetEvolution.Get.PetBuffItemList);
		UpdateMetarialSlot(CDPetEvolution.Get.PetEvolutionMaterialItemList);
		SetEnablePetEvolutionButton();
	}

	protected override void OnHideAfter()
	{
		base.OnHideAfter();
		if (PrevPetObjectHandler != null)
		{
			PrevPetObjectHandler.DespawnObject();
		}
		if (NextPetObjectHandler != null)
		{
			NextPetObjectHandler.DespawnObject();
		}
		// After hide the info buttons pass a null pet until the window is shown again.
		mPet = null;
	}

	public void UpdateLayoutScroll(List<CDPetData.PetBuffItem> itemIdList)
	{
		if ((bool)BuffItemListLayout && itemIdList != null)
		{
			List<RsUILayoutItem.DrawData> list = new List<RsUILayoutItem.DrawData>();
			for (int i = 0; i < itemIdList.Count; i++)
			{
				// One draw entry per buff, carrying its id, count, added count and new flag.
				list.Add(new RsUILayoutPetBuffSlot.SlotData(itemIdList[i].ItemId, itemIdList[i].ItemCnt, itemIdList[i].ItemAddCnt, itemIdList[i].IsNew));
			}
			BuffItemListLayout.AutoSettingLayout(false, list.Count, list);
		}
	}

	public override void ClearLayoutScrollView(bool withDrawItem = false)
	{
		if ((bool)BuffItemListLayout)
		{
			BuffItemListLayout.ClearLayout(withDrawItem);
		}
	}

	/// <summary>
	/// Driven by the UI slot list, not the material list: with 4 slots and 2 materials, slots 2 and
	/// 3 are hidden; a slot is also hidden if its item id has no DBC_ItemData row. If either list
	/// is null, slots keep their previous state.
	/// </summary>
	private void UpdateMetarialSlot(List<CDPetEvolution.PetEvolutionMaterialItem> materialItemList)
	{
		if (MaterialItemSlotList != null && materialItemList != null)
		{
			for (int i = 0; i < MaterialItemSlotList.Count; i++)
			{
				if (i < materialItemList.Count && DBC_ItemData.GetData(materialItemList[i].ItemId, true) != null)
				{
					RsUtil.SetActive(MaterialItemSlotList[i], true);
					MaterialItemSlotList[i].SetItemSlot(materialItemList[i].ItemId);
					RsUtil.SetActive(MaterialItemSlotList[i].m_ItemCountLabel, true);
					// Shows held over required count, e.g. "3/5".
					RsUtil.SetLabelText(MaterialItemSlotList[i].m_ItemCountLabel, string.Format("{0}/{1}", materialItemList[i].CurrentCount, materialItemList[i].RequireCount));
					RsUtil.SetWidgetColor(MaterialItemSlotList[i].m_ItemBGSprite, (!materialItemList[i].IsEnough) ? MaterialLackColor : MaterialEnoughColor);
				}
				else
				{
					RsUtil.SetActive(MaterialItemSlotList[i], false);
				}
			}
		}
	}

	public void OnBtn_MaterialTooltip(RsUIBaseItemSlotInfo itemSlotInfo, GameObject go)
	{
		// The slot is matched by reference; when it is not found, index is -1 and itemId stays 0.
		// A tooltip appears only when item data is found and go is not null.
		int index = MaterialItemSlotList.FindIndex((RsUIBaseItemSlotInfo info) => info == itemSlotInfo);
		int itemId = 0;
		if (CDPetEvolution.Get.PetEvolutionMaterialItemList != null && 0 <= index && index < CDPetEvolution.Get.PetEvolutionMaterialItemList.Count)
		{
			itemId = CDPetEvolution.Get.PetEvolutionMaterialItemList[index].ItemId;
		}
		DBC_ItemData data = DBC_ItemData.GetData(itemId, true);
		if (data != null && null != go)
		{
			RsUIMode.WindowTooltipString.ShowTooltip(data.Name, default(Vector3), go.transform);
		}
	}

	public void SetEnablePetEvolutionButton()
	{
		if ((bool)m_PetEvolutionButton)
		{
			m_PetEvolutionButton.isEnabled = CDPetEvolution.Get.AblePetEvolution;
		}
	}

	public void OnBtn_PetEvolution()
	{
		Ref_PriceType petEvolutionPriceType = CDPetEvolution.Get.PetEvolutionPriceType;
		int petEvolutionPrice = CDPetEvolution.Get.PetEvolutionPrice;
		bool canPay = RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(petEvolutionPriceType, petEvolutionPrice, true);
		if (canPay)
		{
			// Cash takes an extra confirmation showing the price; if the price name is empty,
			// nothing is requested and no message is shown.
			if (CDPetEvolution.Get.PetEvolutionPriceType == Ref_PriceType.CASH)
			{
				string priceName = RsUtil.GetPriceName(CDPetEvolution.Get.PetEvolutionPriceType);
				if (!string.IsNullOrEmpty(priceName))
				{
					RsString.MsgBox(Ref_MessageBox.Cash_Pay_Ask, delegate(RsUIMessageBox msgBox, Type_MessageBoxResult result)
					{
						if (result == Type_MessageBoxResult.OK)
						{
							// The target step is CDPetEvolution's current step plus one, for the
							// pet with its PetUid.
							RsTask.Get.Request(RsRequest._EvolvePet(CDPetEvolution.Get.PetUid, CDPetEvolution.Get.PetEvolutionStep + 1), false);
						}
					}, petEvolutionPrice, priceName);
				}
			}
			else
			{
				RsTask.Get.Request(RsRequest._EvolvePet(CDPetEvolution.Get.PetUid, CDPetEvolution.Get.PetEvolutionStep + 1), false);
			}
		}
		else
		{
			// When PaymentPrice reports the user cannot pay, only the shortage message is shown.
			RsUtil.ShowNotEnoughValueMsgBox(petEvolutionPriceType);
		}
	}

	public void OnBtn_PrevPetInfo()
	{
		// Differs from OnBtn_NextPetInfo only in the second argument, 0 here and 1 there.
		RsUIMode.WindowPetPopupInfo.SetInfoByEvolution(mPet, 0);
	}

	public void OnBtn_NextPetInfo()
	{
		RsUIMode.WindowPetPopupInfo.SetInfoByEvolution(mPet, 1);
	}
}
