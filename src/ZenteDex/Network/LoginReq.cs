/*
 * Request with game version, OS name and version and device token; unlike Login2Req it has no
 * deviceId.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class LoginReq : Req_Valrinor
	{
		public string gameVer;

		public string os;

		public string osVer;

		public string deviceToken;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/session/login";
			}
		}
	}
}
