/*
 * Response holding a list of UserProfile entries.
 */
using System.Collections.Generic;
using ZenteDex;

namespace ZenteDex.Network
{
	public class SearchFriendRes : Res_Valrinor
	{
		public List<UserProfile> userProfiles;
	}
}
