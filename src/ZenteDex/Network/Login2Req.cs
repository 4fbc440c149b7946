/*
 * Request with game version, OS name and version, device token and device id strings; Url returns
 * session/login2.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class Login2Req : Req_Valrinor
	{
		public string gameVer;

		public string os;

		public string osVer;

		public string deviceToken;

		public string deviceId;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/session/login2";
			}
		}
	}
}
