/*
 * Request with no fields, asking for the lucky box list and user state.
 */
namespace ZenteDex.Network
{
	public class GetLuckyBoxReq : Req_Valrinor
	{
		public override string Url
		{
			get
			{
				return "myhome_game://v1/luckyBox/get/luckybox";
			}
		}
	}
}
