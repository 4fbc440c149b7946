/*
 * Request for the daily reward counts of the lucky box luckyBoxId.
 */
namespace ZenteDex.Network
{
	public class GetDailyLuckyBoxRewardCountReq : Req_Valrinor
	{
		public int luckyBoxId;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/luckyBox/dailyRewardCount/get";
			}
		}
	}
}
