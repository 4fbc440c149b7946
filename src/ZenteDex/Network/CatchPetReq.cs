/*
 * Request to catch pet petId with buff buffId on channel channelNumber, sent to the pet/catch
 * route.
 */
namespace ZenteDex.Network
{
    public class CatchPetReq : Req_Valrinor
    {
        public int petId;

        public int buffId;

        public int channelNumber;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/pet/catch";
            }
        }
    }
}
