/*
 * Defines the stored form of inventory entries: RsDBItem carries an item ID and a stack count, and
 * RsDBUniqItem adds a unique key, two skin color IDs, a buff end time and the AvatarId it is
 * equipped to. Both constructors go through Init, and the unique variant's Init calls the base
 * Init, so its stack count is 1. GetDBCItemData caches the table row and reloads it whenever
 * Item_ID no longer matches it.
 */
using System;

namespace ZenteDex.Network
{
    [Version(1)]
    public class RsDBItem : RsDBVersion, System.ICloneable
    {
        SafeInt m_Item_ID = new SafeInt();
        public int Item_ID
        {
            get { return m_Item_ID.Get(); }
            set { m_Item_ID.Set(value); }
        }

        SafeInt m_ItemCount = new SafeInt();
        public int ItemStackCount
        {
            get { return m_ItemCount.Get(); }
            set { m_ItemCount.Set(value); }
        }

        // 0: 정상 착용 가능 상태
        // 0!=: 정상 착용 불가능 상태(자세한 정보는 eItemState에서 확인)
        public eItemState ItemState;

        protected ZenteDex.GameData.DBC_ItemData mDbcItemData;

        public RsDBItem() { Init(0, 1); }
        public RsDBItem(int itemID, int itemCount = 1) { Init(itemID, itemCount); }

        protected void Init(int itemID, int itemCount = 1)
        {
            Item_ID = itemID;
            m_ItemCount.Set(itemCount);
        }

        public ZenteDex.GameData.DBC_ItemData GetDBCItemData()
        {
            // The cached row is reloaded when its ItemId differs, so changing Item_ID after
            // construction still yields the matching row; a null lookup is retried on every call.
            if (mDbcItemData == null || mDbcItemData.ItemId != Item_ID)
            {
                mDbcItemData = ZenteDex.GameData.DBC_ItemData.GetData(Item_ID, true);
            }

            return mDbcItemData;
        }

        public object Clone()
        {
            return (RsDBItem)this.MemberwiseClone();
        }
    }
    [Version(1)]
    public class RsDBUniqItem : RsDBItem, System.ICloneable
    {
        SafeInt64 m_Item_UniqueKey = new SafeInt64();
        public long Item_UniqueKey
        {
            get { return m_Item_UniqueKey.Get(); }
            set { m_Item_UniqueKey.Set(value); }
        }

        public DateTime BuffEndTime;

        SafeInt m_SkinColorIdA = new SafeInt();
        public int SkinColorIdA
        {
            get { return m_SkinColorIdA.Get(); }
            set { m_SkinColorIdA.Set(value); }
        }

        SafeInt m_SkinColorIdB = new SafeInt();
        public int SkinColorIdB
        {
            get { return m_SkinColorIdB.Get(); }
            set { m_SkinColorIdB.Set(value); }
        }

        public int AvatarId = 0; // 장착된 캐릭터 ID, 미장착 상태면 0

        /// <summary>
        /// Resolves to this class's private Init rather than the base one, giving key 0, item ID 0
        /// and a stack count of 1 from the base default.
        /// </summary>
        public RsDBUniqItem() { Init(0, 0); }
        public RsDBUniqItem(long uniqueKey, int itemID, int SkinColorIdA = 0, int SkinColorIdB = 0) { Init(uniqueKey, itemID, SkinColorIdA, SkinColorIdB); }

        public object Clone()
        {
            return (RsDBUniqItem)this.MemberwiseClone();
        }

        private void Init(long uniqueKey, int itemID, int SkinColorIdA = 0, int SkinColorIdB = 0)
        {
            base.Init(itemID);
            Item_UniqueKey = uniqueKey;
            
            // A non-zero color argument wins over the table default, so SkinColorIdA 0 takes
            // itemData.SkinColorAId. With item ID 0 or no table row, the colors are not set here.
            if (itemID > 0)
            {
                var itemData = ZenteDex.GameData.DBC_ItemData.GetData(itemID, true);
                if (itemData != null)
                {
                    this.SkinColorIdA = (SkinColorIdA != 0) ? SkinColorIdA : itemData.SkinColorAId;
                    this.SkinColorIdB = (SkinColorIdB != 0) ? SkinColorIdB : itemData.SkinColorBId;
                }                
            }
        }
        public void SetBuffEndTime(int BuffTimeTotalSeconds)
        {
            // TimeSpan(0, 0, 0, n) is n seconds, so 3600 ends one hour after RsTimeSystem.UtcNow.
            // The OR keeps any other state flags that are already set.
            BuffEndTime = RsTimeSystem.UtcNow + new TimeSpan(0, 0, 0, BuffTimeTotalSeconds);
            ItemState = ItemState | eItemState.IsUseItem;
        }
    }
}
