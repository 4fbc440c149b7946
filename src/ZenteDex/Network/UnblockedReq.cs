/*
 * Request carrying byPlayerId; Url returns social/unblocked.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class UnblockedReq : Req_Valrinor
	{
		public string byPlayerId;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/social/unblocked";
			}
		}
	}
}
