/*
 * Click handlers for one dress room equipment slot. Each passes the slot's Equip value to the
 * dress room window and then closes the character equip indicator.
 */
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.Network;
using ZenteDex.GameContext;

public class RsUIDressRoomSlotHandler : MonoBehaviour
{
    public RsDBChar.eEquip Equip;

    public void OnClickEquipItemSlot()
    {
        // The second argument tells the window whether the slot was clicked as empty: false here
        // and true in OnClickEmptySlot.
        RsUIMode.WindowDressRoom.SelectEquipSlot(Equip, false);

        CDEditMode.Get.EditCharactrEquip.IndicatorClose();
    }

    public void OnClickEmptySlot()
    {
        RsUIMode.WindowDressRoom.SelectEquipSlot(Equip, true);

        CDEditMode.Get.EditCharactrEquip.IndicatorClose();
    }

    public void OnClickNewEquipItem()
    {
        RsUIMode.WindowDressRoom.SelectNewEquipSlot(Equip);

        CDEditMode.Get.EditCharactrEquip.IndicatorClose();
    }
}
