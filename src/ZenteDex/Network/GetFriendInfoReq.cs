/*
 * Request naming one player by objectPlayerId; Url returns social/getFriendInfo.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class GetFriendInfoReq : Req_Valrinor
	{
		public string objectPlayerId;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/social/getFriendInfo";
			}
		}
	}
}
