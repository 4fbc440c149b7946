/*
 * Paged request with int offset and limit; Url returns shop/get/presentHistories.
 */
namespace ZenteDex.Network
{
	public class GetPresentHistoryReq : Req_Valrinor
	{
		public int offset;

		public int limit;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/shop/get/presentHistories";
			}
		}
	}
}
