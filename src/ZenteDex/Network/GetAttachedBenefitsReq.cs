/*
 * Batch form of the single claim request, with messageIds, itemIds and amounts as arrays in place
 * of the single messageId, itemId and amount.
 */
namespace ZenteDex.Network
{
    public class GetAttachedBenefitsReq : Req_Valrinor
    {
        public string[] messageIds;

        public int[] itemIds;

        public int[] amounts;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/messageBox/getAttachedBenefits";
            }
        }
    }
}
