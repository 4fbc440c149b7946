/*
 * Response holding a list of FriendInfo entries.
 */
using System.Collections.Generic;
using ZenteDex;

namespace ZenteDex.Network
{
	public class GetFollowInfosRes : Res_Valrinor
	{
		public List<FriendInfo> friendInfos;
	}
}
