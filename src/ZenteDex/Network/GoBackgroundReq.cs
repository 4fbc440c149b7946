/*
 * Request with no fields; Url returns session/goBackground.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class GoBackgroundReq : Req_Valrinor
	{
		public override string Url
		{
			get
			{
				return "myhome_game://v1/session/goBackground";
			}
		}
	}
}
