/*
 * Shows the window for sending a pet. ShowWindowPetSend checks the pet and its table row, spawns
 * the model, and fills the name and the normal and bonus reward icons before showing the window.
 * Showing also enters Pet_Send mode. m_pet and m_dbcPetData keep the shown pet for the buttons.
 * Sending issues the request, then ends only Pet_Send or also Pet_Taming, depending on whether the
 * pet is the pet house's temporary pet. The item buttons map fixed slots to reward ids and show
 * the item name as a tooltip.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using System.Collections.Generic;
using UnityEngine;



public class RsUIWindowPetSend : RsUIWindow
{
    public RsObjectHandler m_petObjHandler;

    public List<UIWidget> m_rewardItemsWidget;
    public List<RsUIItemIcon> m_rewardItems;
    public List<RsUIItemIcon> m_bonusRewardItems;
    public UIWidget m_bonusWidget;

    public UILabel m_petNameLabel;
    public List<UILabel> m_rewardCountLabel;

    /// <summary>
    /// Set only by ShowWindowPetSend after its null checks. Until then the buttons do nothing.
    /// </summary>
    CDPet m_pet;
    DBC_PetData m_dbcPetData;

    #region Framework
    public RsUIWindowPetSend()
    {
    }

    protected override void OnShowBefore()
    {
        base.OnShowBefore();

        // The UI mode is entered before the base class shows the window.
        RsUIMode.Begin(eRsUIMode.Pet_Send, RsUIMode.eOption.useWindowTask);
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();
        if (m_petObjHandler != null)
        {
            m_petObjHandler.DespawnObject();
        }
    }
    #endregion

    public void ShowWindowPetSend(CDPet pet)
    {
        if (pet == null)
        {
            return;
        }

        DBC_PetData dbcPetData = pet.PetData;
        if(dbcPetData == null)
        {
            return;
        }

        // 펫 스파인 설정
        if(m_petObjHandler != null)
        {
            // The display type is switched only when the handler is not already showing a pet.
            if(m_petObjHandler.DisplayIsPet == false)
            {
                m_petObjHandler.SetDisplayType(RsObjectHandler.eDisplay.Pet);
            }

            m_petObjHandler.DisplayPetID = pet.PetId;
            m_petObjHandler.DisplayPetEvolutionLv = pet.PetEvolutionStep;
            m_petObjHandler.SpawnObject();
        }

        // Stored only after both checks pass, so an early return keeps any previous pet.
        m_pet = pet;
        m_dbcPetData = dbcPetData;

        // 펫명 설정
        m_petNameLabel.text = pet.PetName;

        // 아이템 설정

        // 일반 보상 아이템 설정
        int[] rewardItemIds = dbcPetData.PetRewItemIdListArray;
        int[] rewardItemValue = dbcPetData.PetRewItemValueListArray;
        // Loops over the widget count and uses the same index for m_rewardItems and
        // m_rewardCountLabel. With 5 widgets and 3 ids, slots 0 to 2 are filled and slots 3 and 4
        // are hidden.
        for (int i = 0; i < m_rewardItemsWidget.Count; ++i)
        {
            if(i < rewardItemIds.Length)
            {
                DBC_ItemData dbcItemData = DBC_ItemData.GetData(rewardItemIds[i], true);
                if (dbcItemData != null)
                {
                    m_rewardItems[i].SetItem(dbcItemData.ItemId, Ref_IconDataType.ITEM);
                }
            }

            RsUtil.SetActive(m_rewardItemsWidget[i].gameObject, (i < rewardItemIds.Length));


            if (i < rewardItemValue.Length)
            {
                int value = rewardItemValue[i];
                // Counts of 1 or less hide the label. For example, a value of 3 shows "3" and a
                // value of 1 shows no number.
                if(value > 1)
                {
                    m_rewardCountLabel[i].text = value.ToString();
                }
                RsUtil.SetActive(m_rewardCountLabel[i].gameObject, (value > 1));
            }
        }

        // 보너스 보상 아이템 설정
        int[] rareItemIds = dbcPetData.PetRewRareItemIdListArray;
        // Bonus icons are touched only when rare ids exist. Otherwise the whole bonus widget is
        // hidden below.
        if(rareItemIds.Length > 0)
        {
            for (int i = 0; i < m_bonusRewardItems.Count; ++i)
            {
                if(i < rareItemIds.Length)
                {
                    DBC_ItemData dbcItemData = DBC_ItemData.GetData(rareItemIds[i], true);
                    if (dbcItemData != null)
                    {
                        m_bonusRewardItems[i].SetItem(dbcItemData.ItemId, Ref_IconDataType.ITEM);
                    }
                }

                RsUtil.SetActive(m_bonusRewardItems[i].gameObject, (i < rareItemIds.Length));
            }
        }

        RsUtil.SetActive(m_bonusWidget.gameObject, (rareItemIds.Length > 0));

        ShowWindow();
    }

    #region ButtonEvent

    public void OnButton_Send()
    {
        if (m_pet != null)
        {
            if(m_pet.IsLocked == true)
            {
                // 잠겨있으면 반출 불가.
                return;
            }

            bool isPetActiveSend = false;
            if(RsGlobalUserMgr.Get.MyData.PetHouse.IsHaveTempPet == true)
            {
                // Checked before the request is sent, comparing by PetUid.
                isPetActiveSend = m_pet.PetUid == RsGlobalUserMgr.Get.MyData.PetHouse.TempPet.PetUid;
            }

            RsRequest._SendToStarPetCenter(m_pet.PetUid);

            if (isPetActiveSend)
            {
                // Sending the temporary pet ends Pet_Send and Pet_Taming together. Any other pet
                // ends only Pet_Send.
                RsUIMode.EndList(RsUIMode.eOption.None, new eRsUIMode[] {eRsUIMode.Pet_Send, eRsUIMode.Pet_Taming });
            }
            else
            {
                RsUIMode.End(eRsUIMode.Pet_Send, RsUIMode.eOption.useWindowTask);
            }
        }
    }

    // 팝업뷰를 띄운다.
    public void OnButton_PetInfo()
    {
        if(m_pet != null)
        {
            RsUIMode.WindowPetPopupInfo.SetInfo(m_pet);
        }
    }

    #endregion //ButtonEvent

#region ShowItemInfo

    protected void ShowItemInfo(int itemId, Transform iconPosition)
    {
        if (itemId > 0)
        {
            DBC_ItemData dbcData = DBC_ItemData.GetData(itemId, true);
            if (dbcData != null)
            {
                RsUIMode.WindowTooltipString.ShowTooltip(dbcData.Name, Vector3.zero, iconPosition, UIWidget.Pivot.Center, true, false);
            }
        }
    }
    
    /// <summary>
    /// Returns -1 with no pet data or an index outside the normal reward ids. ShowItemInfo ignores
    /// ids of 0 or less.
    /// </summary>
    protected int GetNormalItemId(int index)
    {
        if (m_dbcPetData == null)
        {
            return -1;
        }

        if(index < 0 || m_dbcPetData.PetRewItemIdListArray.Length <= index)
        {
            return -1;
        }

        return m_dbcPetData.PetRewItemIdListArray[index];
    }

    protected int GetRareItemId(int index)
    {
        if (m_dbcPetData == null)
        {
            return -1;
        }

        if (index < 0 || m_dbcPetData.PetRewRareItemIdListArray.Length <= index)
        {
            return -1;
        }

        return m_dbcPetData.PetRewRareItemIdListArray[index];
    }

    public void OnButton_ItemInfo_01()
    {
        // Buttons 01 to 05 map to normal reward slots 0 to 4, and the bonus buttons map to rare
        // slots 0 and 1.
        ShowItemInfo(GetNormalItemId(0), m_rewardItems[0].transform);
    }

    public void OnButton_ItemInfo_02()
    {
        ShowItemInfo(GetNormalItemId(1), m_rewardItems[1].transform);
    }

    public void OnButton_ItemInfo_03()
    {
        ShowItemInfo(GetNormalItemId(2), m_rewardItems[2].transform);
    }

    public void OnButton_ItemInfo_04()
    {
        ShowItemInfo(GetNormalItemId(3), m_rewardItems[3].transform);
    }

    public void OnButton_ItemInfo_05()
    {
        ShowItemInfo(GetNormalItemId(4), m_rewardItems[4].transform);
    }

    public void OnButton_BonusItemInfo_01()
    {
        ShowItemInfo(GetRareItemId(0), m_bonusRewardItems[0].transform);
    }

    public void OnButton_BonusItemInfo_02()
    {
        ShowItemInfo(GetRareItemId(1), m_bonusRewardItems[1].transform);
    }

#endregion //ShowItemInfo
}
