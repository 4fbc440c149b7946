/*
 * Request with no fields to open a session, sent on a v2 route.
 */
namespace ZenteDex.Network
{
	public class OpenSessionReq : Req_Valrinor
	{
		public override string Url
		{
			get
			{
				return "myhome_game://v2/session/open";
			}
		}
	}
}
