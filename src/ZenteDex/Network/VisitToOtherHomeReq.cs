/*
 * Request with a targetUserId string; Url returns social/visit.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class VisitToOtherHomeReq : Req_Valrinor
	{
		public string targetUserId;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/social/visit";
			}
		}
	}
}
