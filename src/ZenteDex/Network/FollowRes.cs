/*
 * Response with a success flag, a FriendInfo, and an ErrorReason that reads none when left at its
 * default.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class FollowRes : Res_Valrinor
	{
		public enum ErrorReason
		{
			none,
			exceedFollowCount,
			alreadyBlocked,
			notExisted
		}

		public bool success;

		public FollowRes.ErrorReason reason;

		public FriendInfo friendInfo;
	}
}
