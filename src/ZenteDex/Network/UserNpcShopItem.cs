/*
 * A shop id with the time of the previous purchase.
 */
using UnityEngine;

namespace ZenteDex.Network
{
    public class UserNpcShopItem
    {
        public int shopId;
        public long prevBuyTime;
    }
}
