/*
 * Request to change the user's pet house to nextPetHouseId through the pet/expendPetHouse route.
 */
namespace ZenteDex.Network
{
    public class ExpendPetHouseReq : Req_Valrinor
    {
        public int nextPetHouseId;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/pet/expendPetHouse";
            }
        }
    }
}
