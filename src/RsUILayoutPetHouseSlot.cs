/*
 * Shows one pet house slot in one of four states: an equipped pet, an unequipped pet, a temporary
 * pet awaiting storage, or empty. Spawning reads the slot's pet and, for a pet that is not
 * temporary, spawns its model through the handler for the equipped or unequipped group. SetPetInfo
 * then fills that group's labels and icons. Despawning releases both handlers' objects. The
 * storage button sends the current taming result's temporary pet to the pet inventory.
 */
using UnityEngine;
using ZenteDex.GameContext;
using ZenteDex.GameData;

public class RsUILayoutPetHouseSlot : RsUILayoutDrawItem
{
    /// <summary>
    /// The together widgets show equipped pets, and the inven widgets show pets that are not
    /// equipped.
    /// </summary>
    public UIWidget m_togetherWidget;

    public UILabel m_togetherNameLabel;

    public UILabel m_togetherEvolutionLabel;

    public UISprite m_togetherGradeIcon;

    public UISprite m_togetherCheckIcon;

    public UISprite m_togetherLockIcon;

    public RsUIChildWidgetAlign m_togetherAlign;

    public RsObjectHandler m_togetherPetObjHandler;
    

    public UIWidget m_invenWidget;

    public UILabel m_invenNameLabel;

    public UILabel m_invenEvolutionLabel;

    public UISprite m_invenGradeIcon;

    public UISprite m_invenLockIcon;

    public RsUIChildWidgetAlign m_invenAlign;

    public RsObjectHandler m_invenPetObjHandler;

    public UIWidget m_storageWidget;

    public UIWidget m_emptySlotWidget;

    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem ownerItem)
    {
        base.OnSpawnedDrawItem(ownerItem);

        if (ownerItem.mDrawData != null &&
            ownerItem.mDrawData.GetType() == typeof(SlotData))
        {
            var data = ownerItem.mDrawData as SlotData;

            var pet = data.pet;

            // Temporary pets get no model and only the storage widget.
            if(pet != null && !pet.IsTemp)
            {
                RsObjectHandler handler = pet.IsEquip ? m_togetherPetObjHandler : m_invenPetObjHandler;

		        if (handler != null)
                {
			        // The layout parent's UIRect is set as the handler's first clipping rect
			        // before spawning.
			        handler.ClippingRectFirst = ownerItem.mLayout.transform.parent.GetComponent<UIRect>();

			        handler.DisplayType = RsObjectHandler.eDisplay.Pet;
			        handler.DisplayPetID = pet.PetId;
			        handler.DisplayPetEvolutionLv = pet.PetEvolutionStep;

			        handler.SpawnObject();
		        }
            }

            SetPetInfo(pet);
        }

        return eRsLayoutSpawnResult.None;
    }

    public void SetPetInfo(CDPet pet)
    {
        if (pet != null && !pet.IsTemp)
        {
            // Each widget is chosen from the equipped or unequipped group; only the equipped group
            // has a check icon.
            UILabel nameLabel =       pet.IsEquip ? m_togetherNameLabel :       m_invenNameLabel;
            UILabel evolutionLabel =  pet.IsEquip ? m_togetherEvolutionLabel :  m_invenEvolutionLabel;
            UISprite gradeIcon =      pet.IsEquip ? m_togetherGradeIcon :       m_invenGradeIcon;
            UISprite checkIcon =      pet.IsEquip ? m_togetherCheckIcon :       null;
            UISprite lockIcon =       pet.IsEquip ? m_togetherLockIcon :        m_invenLockIcon;
            RsUIChildWidgetAlign align = pet.IsEquip ? m_togetherAlign :        m_invenAlign;

            nameLabel.text = pet.PetName;

            // A step of 2 shows "+2"; at step 0 the label is hidden and its text is left
            // unchanged.
            if (pet.PetEvolutionStep > 0)
            {
                evolutionLabel.text = string.Format("+{0}", pet.PetEvolutionStep);
            }
            evolutionLabel.gameObject.SetActive(pet.PetEvolutionStep > 0);

            // The grade is padded to two digits, so grade 3 selects icon_pet_grade_03.
            RsUIAtlasManager.Get.SetSpriteInfo(gradeIcon, Type_AtlasType.UIATLAS, string.Format("icon_pet_grade_{0:00}", pet.PetGrade));

            // The check icon marks an unlocked pet, and the lock icon marks a locked one.
            RsUtil.SetActive(checkIcon, !pet.IsLocked);
            RsUtil.SetActive(lockIcon, pet.IsLocked);

            align.ReAlign();
        }

        // Exactly one of the four widgets stays active: empty for null, storage for a temporary
        // pet, otherwise together or inven depending on IsEquip.
        RsUtil.SetActive(m_togetherWidget.gameObject, pet != null && !pet.IsTemp && pet.IsEquip == true);
        RsUtil.SetActive(m_invenWidget.gameObject, pet != null && !pet.IsTemp && pet.IsEquip == false);
        RsUtil.SetActive(m_storageWidget.gameObject, pet != null && pet.IsTemp);
        RsUtil.SetActive(m_emptySlotWidget.gameObject, pet == null);

        EventExecuteUpdateInfo();
    }

    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();
		
		// Both handlers are released whichever one was used, since the pet's equip state may have
		// changed since spawning.
		if (m_togetherPetObjHandler != null)
		{
			m_togetherPetObjHandler.DespawnObject();
		}
		
		if (m_invenPetObjHandler != null)
		{
			m_invenPetObjHandler.DespawnObject();
		}
    }

    public void OnButton_Storage()
    {
        // Acts on the temporary pet held by the taming state, not on this slot's pet, and sends
        // that pet's UID.
        if ( CDPetTaming.Get.tempPet != null )
        {
            RsRequest._SendToPetInventory(CDPetTaming.Get.tempPet.PetUid, false);
        }
    }
    
    public class SlotData : RsUILayoutItem.DrawData
    {
        private CDPet m_pet;

        public SlotData(CDPet pet)
        {
            SetPet(pet);
        }

        public void SetPet(CDPet pet)
        {
            m_pet = pet;
        }

        public CDPet pet
        {
            get
            {
                return m_pet;
            }
        }
    }
}
