/*
 * Item-use packet pair. Unique items are keyed by long unique key and stackable items by int id,
 * each mapped to a count. The response repeats both maps.
 */
using System.Collections.Generic;

namespace ZenteDex.Network {
    public class REQ_ITEM_USE : Req_Base {
        public Dictionary<long, int> UseUniqItemDict = new Dictionary<long, int>();
        public Dictionary<int, int> UseItemDict = new Dictionary<int, int>();
    }

    public class RES_ITEM_USE : Res_Base {
        public Dictionary<long, int> UseUniqItemDict = new Dictionary<long, int>();
        public Dictionary<int, int> UseItemDict = new Dictionary<int, int>();
    }
}
