/*
 * Request with no fields, asking for the user's pet info from pet/getUserPetInfo.
 */
namespace ZenteDex.Network
{
    public class GetUserPetInfoReq : Req_Valrinor
    {
        public override string Url
        {
            get
            {
                return "myhome_game://v1/pet/getUserPetInfo";
            }
        }
    }
}
