/*
 * Market sale with seller, buyer, item, price and count, plus a dressroom item id and two skin
 * colors; its state is a plain int.
 */
using UnityEngine;

namespace ZenteDex.Network
{
    public class UserMarketSale
    { 
        public string saleId;

        public string sellerId;

        public int state;

        public int itemId;

        public long itemPrice;

        public int itemCount;

        public string buyerId;

        public long dressroomItemId;

        public int skinColorIdA;

        public int skinColorIdB;
    }
}
