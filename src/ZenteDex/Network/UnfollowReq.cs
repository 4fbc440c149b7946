/*
 * Request carrying objectPlayerId; Url returns social/unfollow.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class UnfollowReq : Req_Valrinor
	{
		public string objectPlayerId;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/social/unfollow";
			}
		}
	}
}
