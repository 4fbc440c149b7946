/*
 * Records which item skin is placed in a zone, with the zone key and item id kept behind SafeInt
 * wrappers. ItemData loads the item's static data lazily and reloads it whenever Item_ID no longer
 * matches the cached entry.
 */
using ZenteDex.GameData;
using System;

namespace ZenteDex.Network
{
    // 아이템 스킨
    public class RsDBSkinItem : RsDBVersion, ICloneable
    {
        SafeInt m_Zone_UniqueKey = new SafeInt();
        SafeInt m_Item_ID = new SafeInt();

        public int Zone_UniqueKey { get { return m_Zone_UniqueKey.Get(); } set { m_Zone_UniqueKey.Set(value); } }
        public int Item_ID { get { return m_Item_ID.Get(); } set { m_Item_ID.Set(value); } }

        public Type_ItemPlaceSkinType placeSkinType;

        protected DBC_ItemData mItemData;
        public DBC_ItemData ItemData
        {
            get
            {
                // An Item_ID of 0 or below clears the cache instead of looking anything up, so
                // ItemData is null for an empty skin.
                if (mItemData == null || mItemData.ItemId != Item_ID)
                {
                    if (Item_ID > 0)
                        mItemData = DBC_ItemData.GetData(Item_ID);
                    else
                        mItemData = null;
                }

                return mItemData;
            }
        }

        public RsDBSkinItem()
        {
            // Max serves as the placement type when none is given.
            placeSkinType = Type_ItemPlaceSkinType.Max;
        }
        public RsDBSkinItem(Type_ItemPlaceSkinType skinType)
        {
            placeSkinType = skinType;
        }

        public object Clone()
        {
            RsDBSkinItem result = (RsDBSkinItem)this.MemberwiseClone();

            return result;
        }

        public override string ToString()
        {
            // Uses an empty name when the item has no data.
            return string.Format(@"[RsDBSkinItem] Zone_UniqueKey : {0}, Item_Name : {1}, Item_ID : {2}"
                                , Zone_UniqueKey, (ItemData != null ? ItemData.Name : string.Empty), Item_ID);
        }
    }
}
