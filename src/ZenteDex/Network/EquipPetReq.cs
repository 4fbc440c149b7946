/*
 * Request to equip or unequip the pet petUid, chosen by the isEquip flag.
 */
namespace ZenteDex.Network
{
    public class EquipPetReq : Req_Valrinor
    {
        public long petUid;

        public bool isEquip;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/pet/equip";
            }
        }
    }
}
