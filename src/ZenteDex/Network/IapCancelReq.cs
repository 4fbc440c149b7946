/*
 * Request with developerPayload and reasonMsg strings; Url returns shop/iap/cancel.
 */
namespace ZenteDex.Network
{
	public class IapCancelReq : Req_Valrinor
	{
		public string developerPayload;

		public string reasonMsg;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/shop/iap/cancel";
			}
		}
	}
}
