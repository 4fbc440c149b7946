/*
 * Result of buying a sale: the sale, updated money, a post flag, the received stack or dressroom
 * item, and the market use limit count.
 */
namespace ZenteDex.Network
{
    public class BuySaleRes : Res_Valrinor
    {
		public const long serialVersionUID = 3848345078701434099L;

        public UserMarketSale sale;

		public UserMoney money;

		public bool sendPost;

		public UserStackItem addedStackItem;

        public UserDressroomItem addedDressroomItem;

		public int userMarketUseLimitCount;
    }
}
