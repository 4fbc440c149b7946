/*
 * Gsm_Valrinor message holding a list of string ids in blockingIds.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
	public class BlockingIdsGsm : Gsm_Valrinor
	{
		public List<string> blockingIds;
	}
}
