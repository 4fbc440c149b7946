/*
 * Models inventory items for the game context. The base class holds the item id, name, state,
 * empty flag and a count kept in a bindable PropertySafeInt, and it looks up the item's table row
 * on first use. Stack and unique subclasses fill themselves from server records through SetByDB.
 * Clone and CopyTo both hand the field copying to RsNetFunction.CopyTo, using an instance of the
 * subclass that is being copied. Unique items also hold two skin color ids whose setters call an
 * overridable hook, OnChangeSkinColorID.
 */
using EZData;
using ZenteDex.Network;
using System;

namespace ZenteDex.GameContext
{
    /// <summary>
    /// 인벤토리 아이템 기본 정보
    /// </summary>
    public class CDInventoryItem : Context, ICloneable, RsNetFunction.IRsCopy
    {
        public long Item_ClientKey;
        public int Item_ID;
        private string m_ItemName = null;
        /// <summary>
        /// Cache for ItemData, filled on the first read. Later changes to Item_ID do not clear it,
        /// so the cache keeps the row it loaded first.
        /// </summary>
        private GameData.DBC_ItemData m_ItemData = null;
        public Network.eItemState ItemState = Network.eItemState.None;
        public bool IsEmpty = false;

        /// <summary>
        /// The count starts at 1 until a setter or SetByDB replaces it.
        /// </summary>
        PropertySafeInt              m_ItemCountProperty = new PropertySafeInt(1);

        public string ItemName
        {
            get
            {
                return m_ItemName;
            }
            set
            {
                m_ItemName = value;
            }
        }

        public GameData.DBC_ItemData ItemData
        {
            get
            {
                if (m_ItemData == null)
                {
                    // The table lookup runs only while the cache is null, so a null result is
                    // looked up again on the next read.
                    m_ItemData = GameData.DBC_ItemData.GetData(Item_ID, true);
                }
                return m_ItemData;
            }
        }

        public PropertySafeInt ItemCountProperty
        {
            get
            {
                return m_ItemCountProperty;
            }
        }

        /// <summary>
        /// Reads and writes go through ItemCountProperty, so anything bound to that property sees
        /// the same value.
        /// </summary>
        public int Item_Count
        {
            get
            {
                return ItemCountProperty.GetValue();
            }
            set
            {
                ItemCountProperty.SetValue(value);
            }
        }

        /// <summary>
        /// Creates an instance of this exact class and copies this object's fields into it.
        /// Subclasses override this so the clone keeps their type and extra fields.
        /// </summary>
        public virtual object Clone()
        {
            CDInventoryItem cloned = new CDInventoryItem();
            RsNetFunction.CopyTo(cloned, this);
            return cloned;
        }
        public virtual void CopyTo(object destObject)
        {
            // destInfoObject is null when destObject is not a CDInventoryItem, and that null is
            // passed on unchanged.
            var destInfoObject = destObject as CDInventoryItem;
            RsNetFunction.CopyTo(destInfoObject, this);
        }
    }

    /// <summary>
    /// 인벤토리 Stack 아이템
    /// </summary>
    public class CDInventoryStackItem : CDInventoryItem
    {
        // 기본 정렬 정보
        public int Item_TypeSortIndex;
        public int Item_SortIndex;

        // 아이템 사이즈
        public int Height_Idx;
        public int Width_Idx;

        /// <summary>
        /// Sets only the id and the count from the server record. The sort and size fields keep
        /// whatever values they already had.
        /// </summary>
        public void SetByDB(UserStackItem stackItemVO)
        {
            Item_ID = stackItemVO.itemId;
            Item_Count = stackItemVO.count;
        }

        public override object Clone()
        {
            CDInventoryStackItem cloned = new CDInventoryStackItem();
            RsNetFunction.CopyTo(cloned, this);
            return cloned;
        }
        public override void CopyTo(object destObject)
        {
            var destInfoObject = destObject as CDInventoryStackItem;
            RsNetFunction.CopyTo(destInfoObject, this);
        }
    }

    /// <summary>
    /// 인벤토리 Unique 아이템
    /// </summary>
    public class CDInventoryUniqItem : CDInventoryItem
    {
        public long Item_UniqueKey;
        public long FieldObject_UniqueKey;
        public DateTime BuffEndTime; // 수량형 아이템을 제외한 Unique 아이템은 BuffEndTime으로 체크를 하기때문에 그 값을 가지고 있다.

        //Unique 아이템의 경우만 파츠정보가 들어온다.
        readonly PropertyInt _privateSkinColorIdAProperty = new PropertyInt();
        readonly PropertyInt _privateSkinColorIdBProperty = new PropertyInt();
        public Type_AccessorySlot AccessorySlot; // 서버에서 넘어온 UniqueItem의 Slot 정보. 0일 경우 None이다.(장착되지 않은 아이템은 0이고 착용중인 아이템은 none(0) 이상의 값을 가진다.)
        public int AvatarId;
        //RS버전에서 넘어온 UniqueItem의 AvatarID 정보. 0일 경우 착용중인 것이 아님.
        //이 AvatarID는 캐릭터가 가진 아바타 고유번호이다. 다른 캐릭터들과 중복된 ID가 들어올 수 있다.

        public PropertyInt SkinColorIdAProperty
        {
            get
            {
                return _privateSkinColorIdAProperty;
            }
        }

        public int SkinColorIdA
        {
            get
            {
                return SkinColorIdAProperty.GetValue();
            }
            set
            {
                SkinColorIdAProperty.SetValue(value);
                // The hook runs after the value is stored, so an override reads the new id.
                OnChangeSkinColorID();
            }
        }

        public PropertyInt SkinColorIdBProperty
        {
            get
            {
                return _privateSkinColorIdBProperty;
            }
        }

        public int SkinColorIdB
        {
            get
            {
                return SkinColorIdBProperty.GetValue();
            }
            set
            {
                SkinColorIdBProperty.SetValue(value);
                OnChangeSkinColorID();
            }
        }

        public bool IsEquipItem // 착용중이면 true이다.
        {
            get
            {
                // Equipped status depends only on AvatarId; AccessorySlot is not checked.
                return (0 != AvatarId);
            }
        }

        /// <summary>
        /// Item_ID is assigned before ItemData is read below, so the lazy lookup uses this record's
        /// id unless the row was already cached. The skin color setters fire OnChangeSkinColorID at
        /// least twice per call, and again when a table default is applied.
        /// </summary>
        public virtual void SetByDB(UserDressroomItem uniqueItemVO)
        {
            Item_UniqueKey = uniqueItemVO.id;
            Item_ID = uniqueItemVO.itemId;
            SkinColorIdA = uniqueItemVO.skinColorIdA;
            SkinColorIdB = uniqueItemVO.skinColorIdB;
            AccessorySlot = (Type_AccessorySlot)uniqueItemVO.slot;
            AvatarId = uniqueItemVO.avatarId;

            // 최초 셋팅 이후에 ItemData 정보가 조작되고, SkinColorID가 0으로 Setting 될 수 있으므로
            // 색상이 존재할 경우 처리해준다. 
            GameData.DBC_ItemData itemData = ItemData;
            // Example: if the server sends skinColorIdA 0, and the row has IsSkinColorA true and
            // SkinColorAId 5, then SkinColorIdA becomes 5. A positive server value such as 3 is
            // kept.
            if (itemData.IsSkinColorA && SkinColorIdA <= 0)
            {
                SkinColorIdA = itemData.SkinColorAId;
            }
            if (itemData.IsSkinColorB && SkinColorIdB <= 0)
            {
                SkinColorIdB = itemData.SkinColorBId;
            }
        }

        public override object Clone()
        {
            CDInventoryUniqItem cloned = new CDInventoryUniqItem();
            RsNetFunction.CopyTo(cloned, this);
            return cloned;
        }
        public override void CopyTo(object destObject)
        {
            var destInfoObject = destObject as CDInventoryUniqItem;
            RsNetFunction.CopyTo(destInfoObject, this);
        }

        /// <summary>
        /// Empty in this class; it runs only as the hook called from the skin color setters.
        /// </summary>
        public virtual void OnChangeSkinColorID()
        {
            //파생형 Class에서 OnChangeSkinColorID 함수를 재정의만 해주면 skincolorID 에 대한 작업이 가능하다.
        }
    }
}
