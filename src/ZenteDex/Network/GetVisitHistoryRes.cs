/*
 * Response returning int offset and limit with a list of UserVisitHistoryEx.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
	public class GetVisitHistoryRes : Res_Valrinor
	{
		public int offset;

		public int limit;

		public List<UserVisitHistoryEx> historys;
	}
}
