/*
 * Message with two FriendInfo lists, one named npcs and one friendInfos.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
	public class FriendInfosGsm : Gsm_Valrinor
	{
		public List<FriendInfo> npcs;

		public List<FriendInfo> friendInfos;
	}
}
