/*
 * Marketplace sale record: seller, buyer, item, prices, fee, timestamps and three extension
 * strings, with state typed as the nested State enum.
 */
using UnityEngine;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    public class Sale
    {
        public enum State
        {
            /// <summary>
            /// NORMAL is 0, so a new Sale is in NORMAL until its state is set.
            /// </summary>
            NORMAL = 0,
            SOLD = 1,
            END = 2,
            CANCELED = 3,
        }

        public string saleId;
        
        public string sellerId;
        
        public State state;
        
        public string itemCode;
        
        public long itemPrice;
        
        public int itemCount;
        
        /// <summary>
        /// Both price and itemPrice are kept, and this class does not compute one from the other.
        /// </summary>
        public long price;
        
        public long fee;
        
        public string buyerId;
        
        public long regTime;
        
        public long modTime;

        public long    itemId;
        public string extInfo1;

		public string extInfo2;

		public string extInfo3;
    }
}
