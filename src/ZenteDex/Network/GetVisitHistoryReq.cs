/*
 * Paged request with int offset and limit plus a playerId string; Url returns
 * social/visit/historys/get.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class GetVisitHistoryReq : Req_Valrinor
	{
		public int offset;

		public int limit;

		public string playerId;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/social/visit/historys/get";
			}
		}
	}
}
