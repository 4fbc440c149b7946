/*
 * Request for a shopId and fieldId with a long total price; Url returns shop/buy/field.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class BuyFieldReq : Req_Valrinor
	{
		public int shopId;

		public int fieldId;

		public long totalFieldPrice;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/shop/buy/field";
			}
		}
	}
}
