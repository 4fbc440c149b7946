/*
 * Request with shopType and cashId, the store transaction id and its long time, device IP,
 * payload, and purchase data, signature, receipt and order token strings; Url returns
 * shop/iap/confirm.
 */
namespace ZenteDex.Network
{
	public class IapConfirmReq : Req_Valrinor
	{
		public int shopType;

		public int cashId;

		public string storeTxId;

		public long storeTxTime;

		public string deviceIp;

		public string developerPayload;

		public string purchaseData;

		public string dataSignature;

		public string receiptData;

		public string orderToken;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/shop/iap/confirm";
			}
		}
	}
}
