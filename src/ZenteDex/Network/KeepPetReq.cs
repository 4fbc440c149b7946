/*
 * Request to keep the pet petUid, with an isEquip flag, through pet/keep.
 */
namespace ZenteDex.Network
{
    public class KeepPetReq : Req_Valrinor
    {
        public long petUid;

        public bool isEquip;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/pet/keep";
            }
        }
    }
}
