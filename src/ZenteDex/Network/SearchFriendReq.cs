/*
 * Request carrying a nickname string; Url returns social/searchFriend.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class SearchFriendReq : Req_Valrinor
	{
		public string nickname;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/social/searchFriend";
			}
		}
	}
}
