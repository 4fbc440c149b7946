/*
 * Holds an int-to-int dictionary, itemEntryMap, next to a serialVersionUID constant.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
	public class ItemEntry
	{
		public const long serialVersionUID = 4091622583363252436L;
		public Dictionary<int, int> itemEntryMap;
	}
}
