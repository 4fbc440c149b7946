/*
 * Request to confirm the exploration result of the pet petUid at the pet/confirmExplore route.
 */
namespace ZenteDex.Network
{
    public class ConfirmExplorePetReq : Req_Valrinor
    {
        public long petUid;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/pet/confirmExplore";
            }
        }
    }
}
