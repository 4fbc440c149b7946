/*
 * Response holding a single FriendInfo.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class RecommendFollowRes : Res_Valrinor
	{
		public FriendInfo friendInfo;
	}
}
