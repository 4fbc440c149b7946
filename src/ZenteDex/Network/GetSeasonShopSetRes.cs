/*
 * Response holding a list of SeasonShopSet entries.
 */
using System.Collections.Generic;
using ZenteDex;

namespace ZenteDex.Network
{
	public class GetSeasonShopSetRes : Res_Valrinor
	{
		public List<SeasonShopSet> seasonShopSetList;
	}
}
