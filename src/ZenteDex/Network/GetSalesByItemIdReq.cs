/*
 * Paged request for market sales of one itemId, with offset and limit for paging plus an itemCount
 * value.
 */
namespace ZenteDex.Network
{
    public class GetSalesByItemIdReq : Req_Valrinor
    {
        public int itemId;

        public int offset;

        public int limit;

        public int itemCount;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/market/getSalesByItemId";
            }
        }
    }
}
