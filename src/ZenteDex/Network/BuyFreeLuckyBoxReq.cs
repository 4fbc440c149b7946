/*
 * Request body for claiming a free lucky box draw, sent to the fixed luckyBox/buyFree game route.
 */
namespace ZenteDex.Network
{
	public class BuyFreeLuckyBoxReq : Req_Valrinor
	{
		public int luckyBoxId;

		public int channelNumber;

		public int luckyBoxGroupId;

		public int fieldId;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/luckyBox/buyFree";
			}
		}
	}
}
