/*
 * Request naming a player by objectPlayerId with an addOrSubtract flag; Url returns
 * social/setFavoriteFollowing.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class SetFavoriteFollowingReq : Req_Valrinor
	{
		public string objectPlayerId;

		public bool addOrSubtract;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/social/setFavoriteFollowing";
			}
		}
	}
}
