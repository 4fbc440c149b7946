/*
 * Shows a detail popup for one pet. SetInfo or SetInfoByEvolution loads the pet into the shared
 * CDPetData singleton, binds it as the window context and shows the window. OnShowAfter then
 * spawns the pet model, starts a repeating angry animation and fills the buff item list.
 * mAddEvolutionStep links the entry methods to the show and hide handlers: a positive value raises
 * the displayed evolution level, and on hide it triggers Reflash and is reset. The buttons lead to
 * evolution mode, to equip or storage requests behind confirmation boxes, and to renaming.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[ContextLink(typeof(CDPetData))]
public class RsUIWindowPetPopupInfo : RsUIWindow
{
    public RsObjectHandler PetObjectHandler;
    public RsUILayoutScrollView BuffItemListLayout;

    public RsUIButton PetEvolutionBtn;

    // 진화 준비 윈도우에서 설정하는 진화단계 추가값
    private int mAddEvolutionStep;

    /// <summary>
    /// Handle of the angry loop, which runs on PetObjectHandler. It is kept so a restart or a hide
    /// can stop the previous loop, and the loop clears it itself when it ends.
    /// </summary>
    private Coroutine PetAngryCoroutine;


    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        CDPet cdPet = CDPetData.Get.Pet;

        // 펫 애니메이션 재생
        if (PetObjectHandler != null)
        {
            if (cdPet != null && cdPet.PetData != null)
            {
                PetObjectHandler.DisplayType = RsObjectHandler.eDisplay.Pet;
                PetObjectHandler.DisplayPetID = cdPet.PetId;
                // The preview offset is added to the real step. For example, step 2 with a preview
                // of 1 spawns the level 3 model.
                PetObjectHandler.DisplayPetEvolutionLv = cdPet.PetEvolutionStep + mAddEvolutionStep;
                PetObjectHandler.SpawnObject();

                CheckPlayPetAngry(cdPet);
            }
            else
            {
                PetObjectHandler.DespawnObject();
            }
        }

        UpdateLayoutScroll(CDPetData.Get.PetBuffItemList);
        EventExecuteUpdateInfo();
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();

        if(PetObjectHandler != null)
        {
            // 펫 화난표시 중지
            if(PetAngryCoroutine != null)
            {
                // Stopped through PetObjectHandler because the coroutine was started on that
                // component, not on this window.
                PetObjectHandler.StopCoroutine(PetAngryCoroutine);
            }

            PetObjectHandler.DespawnObject();
        }

        // Only a window opened through SetInfoByEvolution with a positive step reaches this
        // branch. The counter then returns to zero so a later show does not keep the offset.
        if(mAddEvolutionStep > 0)
        {
            CDPetData.Get.Reflash();
            mAddEvolutionStep = 0;
        }
    }

    // 펫이 화난 경우, 주기적으로 ANGRY 애니에 반응하도록 함
    private void CheckPlayPetAngry(CDPet pet)
    {

        // The loop plays its animation through SkelAnimControl, so without it no loop is started.
        if(PetObjectHandler != null && PetObjectHandler.SkelAnimControl != null)
        {
            // Stops any earlier loop first, so at most one angry loop runs per handler.
            if(PetAngryCoroutine != null)
            {
                PetObjectHandler.StopCoroutine(PetAngryCoroutine);
            }

            PetAngryCoroutine = PetObjectHandler.StartCoroutine(_PlayPetAngry(pet));
        }
    }

    private IEnumerator _PlayPetAngry(CDPet pet)
    {
        // IsAngry is checked before each 8 second wait, not after it. A pet angry for 20 seconds
        // plays the animation at 8, 16 and 24 seconds, and the loop then exits on the check at 24.
        // A pet that is not angry at the start exits at once.
        while (pet != null && pet.IsAngry)
        {
            yield return new WaitForSeconds(8f);

            PetObjectHandler.SkelAnimControl.SetAniState(Ref_AnimationLists.Pet_angry01,
                                                         RsSkelAnimControl.ePlayType.AutoSetting,
                                                         false,
                                                         false,
                                                         Ref_AnimationLists.Max,
                                                         true);
        }

        // Cleared once the loop finishes, so a later hide or restart does not try to stop a
        // finished coroutine.
        PetAngryCoroutine = null;
    }



    /// <summary>
    /// Builds one slot per buff entry from its ItemId and ItemCnt. If either the layout or the list
    /// is null, the current layout is left unchanged.
    /// </summary>
    public void UpdateLayoutScroll(List<CDPetData.PetBuffItem> petBuffItemList)
    {
        if(BuffItemListLayout != null && petBuffItemList != null)
        {
            List<RsUILayoutItem.DrawData> buffItemList = new List<RsUILayoutItem.DrawData>();

            for (int i = 0; i < petBuffItemList.Count; i++)
            {
                buffItemList.Add(new RsUILayoutPetBuffSlot.SlotData(petBuffItemList[i].ItemId, petBuffItemList[i].ItemCnt, 0, false));
            }

            BuffItemListLayout.AutoSettingLayout(false, buffItemList.Count, buffItemList);
        }
    }

    public override void ClearLayoutScrollView(bool withDrawItem)
    {
        if (BuffItemListLayout != null)
        {
            BuffItemListLayout.ClearLayout(withDrawItem);
        }
    }

    protected override void OnUpdateUI()
    {
        base.OnUpdateUI();
    }


    #region Base

    /// <summary>
    /// The pet is loaded into CDPetData before SetContext, so the binding sees the new pet.
    /// mAddEvolutionStep is reset before ShowWindow, so a preview offset from an earlier call is
    /// not shown.
    /// </summary>
    public void SetInfo(CDPet cdPet)
    {
        CDPetData.Get.InitPetData(cdPet);
        SetContext(CDPetData.Get);

        mAddEvolutionStep = 0;

        ShowWindow();
    }

    // 진화 테스트를 위한 기능
    public void SetInfoByEvolution(CDPet cdPet, int addEvolutionStep)
    {
        CDPetData.Get.InitPetDataByEvolution(cdPet, addEvolutionStep);
        SetContext(CDPetData.Get);

        // The offset is stored so OnShowAfter adds it to the model level and OnHideAfter knows to
        // call Reflash.
        mAddEvolutionStep = addEvolutionStep;

        ShowWindow();
    }

    /// <summary>
    /// A missing pet or a pet already at max evolution returns without feedback. A pet at max level
    /// opens the evolution ready mode. Any other pet gets a message box instead.
    /// </summary>
    public void OnEvolution()
    {
        CDPet cdPet = CDPetData.Get.Pet;

        if (cdPet == null || cdPet.IsMaxEvolution)
            return;


        if (cdPet.IsMaxLv)
        {
            // 진화할 수 있는 레벨
            RsUIMode.Begin(eRsUIMode.Pet_Evolution_Ready, RsUIMode.eOption.useWindowTask);
        }
        else
        {
            // 아직 진화할 수 없음
            RsString.MsgBox(Ref_MessageBox.Pet_NotEnough_EvoLv_Noti);
        }

    }

    public void OnEquip()
    {
        RsString.MsgBox(Ref_MessageBox.Pet_House_TogetherConfirm, (msgBox, result) =>
        {
            if (result == Type_MessageBoxResult.Ok)
            {
                // The pet is read from CDPetData when the box is confirmed, not when the button is
                // clicked.
                SetEquip(CDPetData.Get.Pet);
            }
        });
    }

    private void SetEquip(CDPet cdPet)
    {
        if (cdPet == null) return;

        // Sends _EquipPet with true for the pet's uid. Storage below uses the same request with
        // false.
        RsTask.Get.Request(RsRequest._EquipPet(cdPet.PetUid, true), false, null, 100, 0);
    }

    public void OnStorage()
    {
        RsString.MsgBox(Ref_MessageBox.Pet_House_StoreConfirm, (msgBox, result) =>
        {
            if (result == Type_MessageBoxResult.Ok)
            {
                SetStorage(CDPetData.Get.Pet);
            }
        });
    }

    /// <summary>
    /// The pet is stored only when the pet house reports enough inventory. A full house with no
    /// further expansion shows the max message. Otherwise the next expansion row (petHouseId + 1)
    /// is offered with its price, and accepting opens the expand window.
    /// </summary>
    private void SetStorage(CDPet cdPet)
    {
        if (cdPet == null) return;

        if (RsGlobalUserMgr.Get.MyData.PetHouse.EnoughtInventoryType == Type_EnoughInventory.EnoughInventory)
        {
            RsTask.Get.Request(RsRequest._EquipPet(cdPet.PetUid, false), false, null, 100, 0);
        }
        else
        {
            // 한계치를 넘음
            if(false == RsNetGameData.Get.IsNextPetHouseExpandData(RsGlobalUserMgr.Get.MyData.PetHouse.petHouseId))
            {
                RsString.MsgBox(Ref_MessageBox.Pet_HouseFull_Max);
                return;
            }

            // 펫하우스 확장할 하나 더 넣어줄 것인지 선택하도록함.
            DBC_PetHouseExpend nextExpendData = DBC_PetHouseExpend.GetData(RsGlobalUserMgr.Get.MyData.PetHouse.petHouseId + 1, false);

            // If the next expansion row is missing or its price type has no name, nothing is shown
            // and nothing is sent.
            if(nextExpendData != null)
            {
                string priceName = RsUtil.GetPriceName(nextExpendData.PetHouseBuyPriceType);

                if (string.IsNullOrEmpty(priceName) == false)
                {
                    // The message box is filled with the expansion price value and the price name.
                    RsString.MsgBox(Ref_MessageBox.Pet_HouseFull_NotMax, (msgBox, result) =>
                    {
                        if (result == Type_MessageBoxResult.Ok)
                        {
                            RsUIMode.WindowPopupExtend.ShowPetHouseExtendWindow();
                        }
                    }, nextExpendData.PetHouseBuyPriceValue, priceName);
                }
            }
        }
    }

    public void OnRenamePet()
    {
        CDPet cdPet = CDPetData.Get.Pet;
        if (cdPet == null)
            return;

        // A FreeChangeNameTime of exactly 0 is treated as a free rename. Any other value is passed
        // as not free.
        bool bFree = cdPet.FreeChangeNameTime == 0;
        RsUIMode.WindowRoomNameEdit.ShowSetPetName(cdPet.PetUid, bFree, cdPet.PetName);
    }

    public void OnEndRenamePet(string changedPetName)
    {
        // Refreshes the shown info once the rename window reports back.
        EventExecuteUpdateInfo();
    }

    #endregion //Base

}
