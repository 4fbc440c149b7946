/*
 * Message carrying a list of GuestBook entries.
 */
using System.Collections.Generic;
using ZenteDex;

namespace ZenteDex.Network
{
	public class GuestBookInfoGsm : Gsm_Valrinor
	{
		public List<GuestBook> recentGuestBooks;
	}
}
