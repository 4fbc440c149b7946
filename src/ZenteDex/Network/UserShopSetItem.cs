/*
 * Shop set item holding the same data as ShopSetItem, with camelCase field names.
 */
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

namespace ZenteDex.Network
{
    public class UserShopSetItem
    {
        public int shopSetItemIndex;
        public int shopSetId;
        public int itemId;
        public int itemValue;
    }
}
