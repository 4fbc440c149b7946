/*
 * Request holding the store fields named as in IapConfirmReq, without its shopType and cashId; Url
 * returns shop/iap/retryConfirm.
 */
namespace ZenteDex.Network
{
	public class IapRetryConfirmReq : Req_Valrinor
	{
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
				return "myhome_game://v1/shop/iap/retryConfirm";
			}
		}
	}
}
