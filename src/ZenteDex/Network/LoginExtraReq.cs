/*
 * Request with no fields; Url returns session/loginExtra.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class LoginExtraReq : Req_Valrinor
	{
		public override string Url
		{
			get
			{
				return "myhome_game://v1/session/loginExtra";
			}
		}
	}
}
