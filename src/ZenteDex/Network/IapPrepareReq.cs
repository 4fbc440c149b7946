/*
 * Request with shopType, cashId, a currency string with a double price, device IP, and a target
 * player id with present message; Url returns shop/iap/prepare.
 */
namespace ZenteDex.Network
{
	public class IapPrepareReq : Req_Valrinor
	{
		public int shopType;

		public int cashId;

		public string currency;

		public double price;

		public string deviceIp;

		public string targetPlayerId;

		public string presentMessage;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/shop/iap/prepare";
			}
		}
	}
}
