/*
 * Request carrying objectPlayerId; Url returns social/follow.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class FollowReq : Req_Valrinor
	{
		public string objectPlayerId;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/social/follow";
			}
		}
	}
}
