/*
 * Represents one slot in the shop NPC list: a goods id, a purchase state and the time its stock
 * wait ends. The goods' static data is looked up on first use and cached until ShopGoodsID
 * changes. CheckStockTime turns a WaitStock slot into AvailablePurchase once StockEndTime has
 * passed.
 */
using ZenteDex.GameData;
using System;

namespace ZenteDex.Network
{
    [Version(1)]
    public class RsDBShopNpcItem : RsDBVersion, ICloneable
    {
        SafeInt m_ShopGoodsID = new SafeInt();
        public eShopNpcItemState ShopNpcItemState;
        protected bool mDbcInit = false;
        protected DBC_ShopGoods mDbcShopGoodsData;

        //상점판매NPC(Firework) STOCK 판매을 대기하는 아이템의 재시작 시간
        public DateTime StockEndTime = DateTime.MinValue;

        public RsDBShopNpcItem()
        {
            Init(0, eShopNpcItemState.None);
        }

        public RsDBShopNpcItem(int shopGoodsId, eShopNpcItemState shopNpcItemState)
        {
            Init(shopGoodsId, shopNpcItemState);
        }

        /// <summary>
        /// Reads ItemId from the cached goods data for the current ShopGoodsID.
        /// </summary>
        public int Item_ID
        {
            get
            {
                return GetShopGoodsData().ItemId;
            }
        }

        /// <summary>
        /// Clearing mDbcInit in the setter is what forces GetShopGoodsData to look the new id up
        /// again.
        /// </summary>
        public int ShopGoodsID { get { return m_ShopGoodsID.Get(); } set { m_ShopGoodsID.Set(value); mDbcInit = false; } }

        public DBC_ShopGoods GetShopGoodsData()
        {
            // The lookup is cached even when it is null, and is redone after ShopGoodsID
            // changes; that includes the reset to 0 when a slot is replaced.
            if (!mDbcInit)
            {
                mDbcShopGoodsData = DBC_ShopGoods.GetData(ShopGoodsID);
                mDbcInit = true;
            }

            return mDbcShopGoodsData;
        }

        public object Clone()
        {
            RsDBShopNpcItem result = (RsDBShopNpcItem)this.MemberwiseClone();
            return result;
        }

        public void SetStockEndTime(int StockTime)
        {
            // StockTime is in seconds: 3600 ends the wait one hour from now in UTC.
            StockEndTime = RsTimeSystem.UtcNow + new TimeSpan(0, 0, 0, StockTime);
        }

        public void CheckStockTime()
        {
            // Only WaitStock slots change; with StockEndTime still MinValue, a waiting slot
            // becomes purchasable on the first check.
            if ((ShopNpcItemState == eShopNpcItemState.WaitStock) &&
                (StockEndTime <= RsTimeSystem.UtcNow))
            {
                ShopNpcItemState = eShopNpcItemState.AvailablePurchase;
            }
        }

        protected void Init(int shopGoodsId, eShopNpcItemState shopNpcItemState)
        {
            ShopGoodsID = shopGoodsId;
            ShopNpcItemState = shopNpcItemState;
        }
    }
}
