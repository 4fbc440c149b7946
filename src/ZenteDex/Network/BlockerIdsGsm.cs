/*
 * Gsm_Valrinor message holding a list of string ids in blockerIds.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
	public class BlockerIdsGsm : Gsm_Valrinor
	{
		public List<string> blockerIds;
	}
}
