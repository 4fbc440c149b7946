/*
 * Request with no fields, asking for the user's daily mission info.
 */
namespace ZenteDex.Network
{
	public class GetTodayMissionReq : Req_Valrinor
	{
		public override string Url
		{
			get
			{
				return "myhome_game://v1/mission/get";
			}
		}
	}
}
