/*
 * The request maps item ids to counts to add. The response returns the whole updated inventory.
 */
using System.Collections.Generic;

namespace ZenteDex.Network {
    public class REQ_ITEM_ADD : Req_Base {
        public Dictionary<int, int> AddItemDict = new Dictionary<int, int>();
    }

    public class RES_ITEM_ADD : Res_Base {
        public RsDBInventory Inventory;
    }
}
