/*
 * Response with a FriendInfo, an int todayVisitCount and a list of UserDressroomItem.
 */
using System.Collections.Generic;
using ZenteDex;

namespace ZenteDex.Network
{
	public class GetFriendInfoRes : Res_Valrinor
	{
		public FriendInfo friendInfo;

		public int todayVisitCount;

		public List<UserDressroomItem> equipedDressroomItems;
	}
}
