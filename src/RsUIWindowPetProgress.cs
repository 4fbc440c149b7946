/*
 * Shows a pet progress popup placed at the equipped pet's talk button position. On show it loads
 * the equipped pet into the shared CDPetProgress context. Each UI update refreshes the time text
 * and pet info.
 */
using UnityEngine;



[ContextLink(typeof(ZenteDex.GameContext.CDPetProgress))]
public class RsUIWindowPetProgress : RsUIWindowFieldPos
{
    public RsUIWindowPetProgress()
    {
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        ZenteDex.GameContext.CDPetProgress.Get.InitPetData(RsGlobalUserMgr.Get.MyData.PetHouse.GetEquipPet());
        SetContext(ZenteDex.GameContext.CDPetProgress.Get);

        if(RsPetManager.Get != null && RsPetManager.MyPetAICtrl != null && RsPetManager.MyPetAICtrl.TalkBtnPos != null)
        {
            SetPosByFieldTrans(RsPetManager.MyPetAICtrl.TalkBtnPos.position, Vector3.zero);
        }
    }

    protected override void OnUpdateUI()
    {
        base.OnUpdateUI();

        ZenteDex.GameContext.CDPetProgress.Get.UpdateTimeText();
        ZenteDex.GameContext.CDPetProgress.Get.UpdatePetInfo();
    }
}
