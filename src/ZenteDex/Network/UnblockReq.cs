/*
 * Request carrying objectPlayerId; Url returns social/unblock.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class UnblockReq : Req_Valrinor
	{
		public string objectPlayerId;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/social/unblock";
			}
		}
	}
}
