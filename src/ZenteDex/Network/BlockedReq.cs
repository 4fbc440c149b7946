/*
 * Request carrying a byPlayerId string; Url returns the fixed social/blocked address.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class BlockedReq : Req_Valrinor
	{
		public string byPlayerId;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/social/blocked";
			}
		}
	}
}
