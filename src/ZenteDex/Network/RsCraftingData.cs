/*
 * Crafting packet pair. The request names a crafting id and a count. The response returns level,
 * profile and inventory changes, base item counts, rare items by id, and the experience gained
 * with its buff part.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZenteDex.Network {
	public class REQ_CRAFTING_MAKEITEM : Req_Base {
		public int MakeCraftingID;
		public int MakeItemCount;
	}

	public class RES_CRAFTING_MAKEITEM : Res_Base {
		public bool IsUserLevelUp;
		public int CraftingID;
		public RsDBLevelInfo LevelInfo;
		public RsDBProfile Profile;
		public RsPacketInventoryModifiedInfo InventoryModifiedInfo = new RsPacketInventoryModifiedInfo();
		public List<int> AddBaseItemCounts = new List<int>();
		public Dictionary<int, int> GetRareItems = new Dictionary<int, int>();
		public int AddUserExp = 0;
		public int AddUserBuffExp = 0;
	}
}
