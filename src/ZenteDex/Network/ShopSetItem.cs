/*
 * Shop set item with PascalCase fields; UserShopSetItem holds the same data in camelCase.
 */
using UnityEngine;

namespace ZenteDex.Network
{
    public class ShopSetItem
    {
        public int ShopSetItemIndex;
        public int ShopSetId;
        public int ItemId;
        public int ItemValue;
    }
}
