/*
 * Request to swap zones between the home field and the room field roomFieldSeq.
 */
namespace ZenteDex.Network
{
    public class SwapZoneReq : Req_Valrinor
    {
        public int roomFieldSeq;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/field/zone/swap";
            }
        }
    }
}
