/*
 * Builds the bindable display state of one item slot outside gameplay: icon, count, owned total,
 * name, description, placement size, two colour-skin layers and two free-slot flags. Three
 * constructors accept a stack item, an item id, or an item record. Each resolves an item record
 * and passes it to InitItemSlot, which fills every display property and keeps the record in
 * dbcItemData. UpdateItemSlotCount relies on that stored record to refresh the owned total later.
 * Id 0 marks the slot empty, while an id or record that cannot be resolved leaves all properties
 * at their defaults. ItemGrade, ItemGradeType and IsShowGrade are not assigned anywhere here.
 */
using UnityEngine;
using ZenteDex.GameData;
using EZData;

namespace ZenteDex.GameContext
{
    public class CDOutGameItemSlot : EZData.Context
    {
        /// <summary>
        /// Assigned only by InitItemSlot with a non-null record. While it is null,
        /// UpdateItemSlotCount changes the count but not the owned total.
        /// </summary>
        public ZenteDex.GameData.DBC_ItemData dbcItemData;


        #region 아이템 정보
        /// <summary>
        /// Every entry below pairs a readonly EZData property object, reachable through its
        /// ...Property accessor, with a plain accessor that reads and writes through it.
        /// </summary>
        readonly PropertyString _privateItemIconNameProperty = new PropertyString();
        public PropertyString ItemIconNameProperty { get { return _privateItemIconNameProperty; } }
        public string ItemIconName { get { return ItemIconNameProperty.GetValue(); } set { ItemIconNameProperty.SetValue(value); } }

        readonly EZData.Property<Type_AtlasType> _privateItemIconAtlasProperty = new EZData.Property<Type_AtlasType>();
        public EZData.Property<Type_AtlasType> ItemIconAtlasProperty { get { return _privateItemIconAtlasProperty; } }
        public Type_AtlasType ItemIconAtlas { get { return ItemIconAtlasProperty.GetValue(); } set { ItemIconAtlasProperty.SetValue(value); } }


        readonly PropertyInt _privateItemCountProperty = new PropertyInt();
        public PropertyInt ItemCountProperty { get { return _privateItemCountProperty; } }
        public int ItemCount { get { return ItemCountProperty.GetValue(); } set { ItemCountProperty.SetValue(value); } }

        readonly PropertyString _privateItemGradeProperty = new PropertyString();
        public PropertyString ItemGradeProperty { get { return _privateItemGradeProperty; } }
        public string ItemGrade { get { return ItemGradeProperty.GetValue(); } set { ItemGradeProperty.SetValue(value); } }
        
        readonly PropertyBool _privateIsShowCountProperty = new PropertyBool();
        public PropertyBool IsShowCountProperty { get { return _privateIsShowCountProperty; } }
        public bool IsShowCount { get { return IsShowCountProperty.GetValue(); } set { IsShowCountProperty.SetValue(value); } }

        readonly PropertyString _privateTotalHaveItemCountProperty = new PropertyString();
        public PropertyString TotalHaveItemCountProperty { get { return _privateTotalHaveItemCountProperty; } }
        public string TotalHaveItemCount { get { return TotalHaveItemCountProperty.GetValue(); } set { TotalHaveItemCountProperty.SetValue(value); } }

        readonly PropertyBool _privateIsShowTotalHaveCountProperty = new PropertyBool();
        public PropertyBool IsShowTotalHaveCountProperty { get { return _privateIsShowTotalHaveCountProperty; } }
        public bool IsShowTotalHaveCount { get { return IsShowTotalHaveCountProperty.GetValue(); } set { IsShowTotalHaveCountProperty.SetValue(value); } }

        readonly PropertyBool _privateIsShowGradeProperty = new PropertyBool();
        public PropertyBool IsShowGradeProperty { get { return _privateIsShowGradeProperty; } }
        public bool IsShowGrade { get { return IsShowGradeProperty.GetValue(); } set { IsShowGradeProperty.SetValue(value); } }

        readonly PropertyBool _privateIsEmptyProperty = new PropertyBool();
        public PropertyBool IsEmptyProperty { get { return _privateIsEmptyProperty; } }
        public bool IsEmpty { get { return IsEmptyProperty.GetValue(); } set { IsEmptyProperty.SetValue(value); } }

        readonly EZData.Property<Type_ItemGradeType> _privateItemGradeTypeProperty = new EZData.Property<Type_ItemGradeType>();
        public EZData.Property<Type_ItemGradeType> ItemGradeTypeProperty { get { return _privateItemGradeTypeProperty; } }
        public Type_ItemGradeType ItemGradeType { get { return ItemGradeTypeProperty.GetValue(); } set { ItemGradeTypeProperty.SetValue(value); } }

        readonly PropertyString _privateItemNameProperty = new PropertyString();
        public PropertyString ItemNameProperty { get { return _privateItemNameProperty; } }
        public string ItemName { get { return ItemNameProperty.GetValue(); } set { ItemNameProperty.SetValue(value); } }

        readonly PropertyString _privateItemDescProperty = new PropertyString();
        public PropertyString ItemDescProperty { get { return _privateItemDescProperty; } }
        public string ItemDesc { get { return ItemDescProperty.GetValue(); } set { ItemDescProperty.SetValue(value); } }

        readonly PropertyBool _privateIsShowSizeInfoProperty = new PropertyBool();
        public PropertyBool IsShowSizeInfoProperty { get { return _privateIsShowSizeInfoProperty; } }
        public bool IsShowSizeInfo { get { return IsShowSizeInfoProperty.GetValue(); } set { IsShowSizeInfoProperty.SetValue(value); } }

        readonly PropertyString _privateItemSizeProperty = new PropertyString();
        public PropertyString ItemSizeProperty { get { return _privateItemSizeProperty; } }
        public string ItemSize { get { return ItemSizeProperty.GetValue(); } set { ItemSizeProperty.SetValue(value); } }

        readonly PropertyBool _privateFreeSlot_InvenProperty = new PropertyBool();
        public PropertyBool FreeSlot_InvenProperty { get { return _privateFreeSlot_InvenProperty; } }
        public bool FreeSlot_Inven { get { return FreeSlot_InvenProperty.GetValue(); } set { FreeSlot_InvenProperty.SetValue(value); } }

        readonly PropertyBool _privateFreeSlot_DressRoomProperty = new PropertyBool();
        public PropertyBool FreeSlot_DressRoomProperty { get { return _privateFreeSlot_DressRoomProperty; } }
        public bool FreeSlot_DressRoom { get { return FreeSlot_DressRoomProperty.GetValue(); } set { FreeSlot_DressRoomProperty.SetValue(value); } }

        readonly EZData.Property<Color> _privateItemSkinColorAProperty = new EZData.Property<Color>();
        public EZData.Property<Color> ItemSkinColorAProperty { get { return _privateItemSkinColorAProperty; } }
        public Color ItemSkinColorA { get { return ItemSkinColorAProperty.GetValue(); } set {ItemSkinColorAProperty.SetValue(value);} }

        readonly EZData.Property<Type_AtlasType> _privateItemSkinA_AtlasTypeProperty = new EZData.Property<Type_AtlasType>();
        public EZData.Property<Type_AtlasType> ItemSkinA_AtlasTypeProperty { get { return _privateItemSkinA_AtlasTypeProperty; } }
        public Type_AtlasType ItemSkinA_AtlasType { get { return ItemSkinA_AtlasTypeProperty.GetValue(); } set { ItemSkinA_AtlasTypeProperty.SetValue(value); } }

        readonly PropertyString _privateItemSkinA_SpriteNameProperty = new PropertyString();
        public PropertyString ItemSkinA_SpriteNameProperty { get { return _privateItemSkinA_SpriteNameProperty; } }
        public string ItemSkinA_SpriteName { get { return ItemSkinA_SpriteNameProperty.GetValue(); } set { ItemSkinA_SpriteNameProperty.SetValue(value); } }

        readonly PropertyBool _privateItemSkinA_IsShowProperty = new PropertyBool();
        public PropertyBool ItemSkinA_IsShowProperty { get { return _privateItemSkinA_IsShowProperty; } }
        public bool ItemSkinA_IsShow { get { return ItemSkinA_IsShowProperty.GetValue(); } set { ItemSkinA_IsShowProperty.SetValue(value); } }

        readonly PropertyInt _privateItemSkinColorAIdProperty = new PropertyInt();
        public PropertyInt ItemSkinColorAIdProperty { get { return _privateItemSkinColorAIdProperty; } }
        public int ItemSkinColorAId { get { return ItemSkinColorAIdProperty.GetValue(); } set { ItemSkinColorAIdProperty.SetValue(value); } }

        readonly EZData.Property<Color> _privateItemSkinColorBProperty = new EZData.Property<Color>();
        public EZData.Property<Color> ItemSkinColorBProperty { get { return _privateItemSkinColorBProperty; } }
        public Color ItemSkinColorB { get { return ItemSkinColorBProperty.GetValue(); } set { ItemSkinColorBProperty.SetValue(value); } }

        readonly EZData.Property<Type_AtlasType> _privateItemSkinB_AtlasTypeProperty = new EZData.Property<Type_AtlasType>();
        public EZData.Property<Type_AtlasType> ItemSkinB_AtlasTypeProperty { get { return _privateItemSkinB_AtlasTypeProperty; } }
        public Type_AtlasType ItemSkinB_AtlasType { get { return ItemSkinB_AtlasTypeProperty.GetValue(); } set { ItemSkinB_AtlasTypeProperty.SetValue(value); } }

        readonly PropertyString _privateItemSkinB_SpriteNameProperty = new PropertyString();
        public PropertyString ItemSkinB_SpriteNameProperty { get { return _privateItemSkinB_SpriteNameProperty; } }
        public string ItemSkinB_SpriteName { get { return ItemSkinB_SpriteNameProperty.GetValue(); } set { ItemSkinB_SpriteNameProperty.SetValue(value); } }

        readonly PropertyBool _privateItemSkinB_IsShowProperty = new PropertyBool();
        public PropertyBool ItemSkinB_IsShowProperty { get { return _privateItemSkinB_IsShowProperty; } }
        public bool ItemSkinB_IsShow { get { return ItemSkinB_IsShowProperty.GetValue(); } set { ItemSkinB_IsShowProperty.SetValue(value); } }

        readonly PropertyInt _privateItemSkinColorBIdProperty = new PropertyInt();
        public PropertyInt ItemSkinColorBIdProperty { get { return _privateItemSkinColorBIdProperty; } }
        public int ItemSkinColorBId { get { return ItemSkinColorBIdProperty.GetValue(); } set { ItemSkinColorBIdProperty.SetValue(value); } }
        #endregion


        /// <summary>
        /// Leaves every property at its default, including IsEmpty false. The caller must call
        /// InitItemSlot to show an item.
        /// </summary>
        public CDOutGameItemSlot() { }
        /// <summary>
        /// A null stack item returns before IsEmpty is set, so it is not marked empty. Id 0 marks
        /// the slot empty. Otherwise the item's cached ItemData is preferred, and the record is
        /// looked up by id only when that cache is null. If both are missing, the slot stays at its
        /// defaults.
        /// </summary>
        public CDOutGameItemSlot(CDInventoryStackItem item)
        {
            if (item == null) return;
            if (item.Item_ID == 0)
            {
                IsEmpty = true;
                return;
            }
            DBC_ItemData itemData = item.ItemData;
            if (itemData == null)
            {
                itemData = DBC_ItemData.GetData(item.Item_ID, true);
                if (itemData == null)
                {
                    return;
                }
            }
            InitItemSlot(itemData, item.Item_Count);
        }
        /// <summary>
        /// Item_Count defaults to 1, which leaves the count label hidden. Id 0 marks the slot
        /// empty, and an id with no record leaves it at its defaults.
        /// </summary>
        public CDOutGameItemSlot(int Item_ID, int Item_Count = 1)
        {
            if (Item_ID == 0)
            {
                IsEmpty = true;
                return;
            }
            DBC_ItemData itemData = DBC_ItemData.GetData(Item_ID, true);
            if (itemData == null)
                return;
            InitItemSlot(itemData, Item_Count);
        }
        /// <summary>
        /// A null record returns before InitItemSlot runs, so IsEmpty stays false and nothing else
        /// is set.
        /// </summary>
        public CDOutGameItemSlot(DBC_ItemData dbcItemData, int Item_Count = 1)
        {
            if (dbcItemData == null)
                return;
            InitItemSlot(dbcItemData, Item_Count);
        }

        /// <summary>
        /// IsEmpty is cleared before the null check, so a null record gives a non-empty slot whose
        /// other properties are unchanged. SkinColorAId and SkinColorBId default to 0 and are used
        /// only by the skin-layer helper. None of the constructors pass them.
        /// </summary>
        public void InitItemSlot(DBC_ItemData dbcItemData, int Item_Count = 1,
            int SkinColorAId = 0, int SkinColorBId = 0)
        {
            IsEmpty = false;
            if (dbcItemData == null) { return; }
            this.dbcItemData = dbcItemData;
            ItemIconAtlas = dbcItemData.AtlasType;
            // The third argument passes the same fixed sprite name that the mine slot uses as its
            // fallback icon.
            ItemIconName = RsUIAtlasManager.Get.GetSpriteName(dbcItemData.AtlasType, dbcItemData.IconId.ToString(), "dummy_item_icon");

            // Both skin layers draw from the item's own atlas. Their sprite names come from
            // IconId_ColorA and IconId_ColorB further down.
            ItemSkinA_AtlasType = dbcItemData.AtlasType;
            ItemSkinB_AtlasType = dbcItemData.AtlasType;

            ItemCount = Item_Count;
            // A count of 1 hides the label and a count of 2 shows it. Zero and negative counts are
            // hidden too.
            IsShowCount = (Item_Count > 1) ? true : false;
            int haveCount = RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(dbcItemData.ItemId, false, false, true);
            // Caps the label text: 999 shows "999", while 1000 or more shows "999+".
            TotalHaveItemCount = (haveCount > 999) ? "999+" : haveCount.ToString();
            // Shown only in Shop_NPC mode, and only when at least one is owned.
            // UpdateItemSlotCount applies just the owned-count test and ignores the mode.
            IsShowTotalHaveCount = ((RsUIMode.Current == eRsUIMode.Shop_NPC) && (haveCount > 0)) ? true : false;
            ItemName = dbcItemData.Name;
            ItemDesc = RsString.GetWithFormat(dbcItemData.Desc);
            // The size text is always written, so a 0-by-0 item gets "0X0" but stays hidden. For a
            // width of 2 and a height of 3, IsShowSizeInfo is true and ItemSize is "2X3".
            IsShowSizeInfo = (dbcItemData.PlaceWidth > 0 && dbcItemData.PlaceHeight > 0) ? true : false;
            ItemSize = string.Format("{0}X{1}", dbcItemData.PlaceWidth, dbcItemData.PlaceHeight);

            ItemSkinA_SpriteName = dbcItemData.IconId_ColorA;
            ItemSkinB_SpriteName = dbcItemData.IconId_ColorB;

            // Both layers start hidden and white. SetIconSkinColorBGLayer writes its results back
            // through the ref arguments before they are copied into the bound properties.
            bool aIsShow = false;
            bool bIsShow = false;
            Color aResColor = Color.white;
            Color bResColor = Color.white;
            RsUtil.SetIconSkinColorBGLayer(
                dbcItemData, SkinColorAId, SkinColorBId,
                ref aIsShow, ref bIsShow, ref aResColor, ref bResColor);

            ItemSkinA_IsShow = aIsShow;
            ItemSkinB_IsShow = bIsShow;
            ItemSkinColorA = aResColor;
            ItemSkinColorB = bResColor;

            // A non-unique item sets FreeSlot_Inven to the opposite of UseSlot, and
            // FreeSlot_DressRoom to false. A unique item does the reverse. At most one of the two
            // flags is ever true.
            FreeSlot_Inven = (dbcItemData.IsUnique == false) ? !dbcItemData.UseSlot : false;
            FreeSlot_DressRoom = (dbcItemData.IsUnique == true) ? !dbcItemData.UseSlot : false;
        }
        /// <summary>
        /// The count and its visibility are always updated, using the same rule as InitItemSlot.
        /// The owned total is refreshed only after InitItemSlot has stored a non-null record.
        /// </summary>
        public void UpdateItemSlotCount(int Item_Count)
        {
            ItemCount = Item_Count;
            IsShowCount = (Item_Count > 1) ? true : false;
            if (dbcItemData != null)
            {
                int haveCount = RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(dbcItemData.ItemId, false, false, true);
                TotalHaveItemCount = (haveCount > 999) ? "999+" : haveCount.ToString();
                IsShowTotalHaveCount = (haveCount > 0) ? true : false;
            }
        }

    }
}
