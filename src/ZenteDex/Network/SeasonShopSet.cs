/*
 * Season shop set entry: set id, item type, sale rate, icon tag and sort index.
 */
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.Network;

namespace ZenteDex.Network
{
    public class SeasonShopSet
    {
        public int seasonSetId;
        public int setItemType;
        public int saleRate;
        public int iconTag;
        public int sortIndex;
    }
}
