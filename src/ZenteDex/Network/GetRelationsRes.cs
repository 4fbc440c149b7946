/*
 * Response with npcs and followInfos FriendInfo lists plus one recommended FriendInfo.
 */
using System.Collections.Generic;
using ZenteDex;

namespace ZenteDex.Network
{
	public class GetRelationsRes : Res_Valrinor
	{
		public List<FriendInfo> npcs;

		public List<FriendInfo> followInfos;

		public FriendInfo recommended;
	}
}
