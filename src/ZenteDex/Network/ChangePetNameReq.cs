/*
 * Request to rename the pet identified by petUid to petName, with an isFree flag sent alongside.
 */
namespace ZenteDex.Network
{
    public class ChangePetNameReq : Req_Valrinor
    {
        public long petUid;

        public bool isFree;

        public string petName;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/pet/changeName";
            }
        }
    }
}
