/*
 * Holds the bindable state for a dye screen in two EZData contexts. CDDye carries the main dye
 * item, target item, color and flag values. CDDyePreview carries hair and cloth preview colors
 * plus a two-layer skin icon for an item. Each class hands out one lazily created shared instance
 * through Get. Every value is a private readonly Property object built at field initialization,
 * republished through a public Property reference in the constructor, and read or written by a
 * plain accessor calling GetValue or SetValue. SetDyeSkinItem is the only logic, and it copies one
 * item record's icon data into the preview's skin properties.
 */
using UnityEngine;
using EZData;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex;

namespace ZenteDex.GameContext
{
    #region 염색_메인 데이터
    /// <summary>
    /// Main dye context with no logic of its own, only values that other code writes and bindings
    /// read. Nothing here links one value to another, so for example setting IsColorA changes
    /// neither IsColorB nor ColorA, and setting DyeItemName does not update IsDyeItemNull.
    /// </summary>
    public class CDDye : global::EZData.Context
    {
        /// <summary>
        /// Shared instance. It stays null until the first read of Get and is then reused, since
        /// nothing shown ever clears it.
        /// </summary>
        private static CDDye m_instance = null;
        /// <summary>
        /// Creates the instance on first access and returns the same object afterwards. The
        /// constructor is also public, so calling new CDDye() directly produces a separate object
        /// whose values are not the ones seen through Get.
        /// </summary>
        public static CDDye Get
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new CDDye();
                }
                return m_instance;
            }
        }
        /// <summary>
        /// Copies each private Property object into its public counterpart. Field initializers run
        /// before this body, so every private object already exists here. Any property left out of
        /// this list stays null, and its plain accessor then throws NullReferenceException on the
        /// first read or write.
        /// </summary>
        public CDDye()
        {
            this.DyeItemNameProperty = this._privateDyeItemNameProperty;
            this.DyeItemIconProperty = this._privateDyeItemIconProperty;
            this.DyeItemIconAProperty = this._privateDyeItemIconAProperty;
            this.DyeItemIconBProperty = this._privateDyeItemIconBProperty;
            this.DyeItemIconColorProperty = this._privateDyeItemIconColorProperty;
            this.DyeItemIconColorBProperty = this._privateDyeItemIconColorBProperty;
            this.IsShowDyeReadyIconBProperty = this._privateIsShowDyeReadyIconBProperty;
            this.TargetItemNameProperty = this._privateTargetItemNameProperty;
            this.MsgWarningProperty = this._privateMsgWarningProperty;
            this.IsTargetItemNullProperty = this._privateIsTargetItemNullProperty;
            this.ColorAProperty = this._privateColorAProperty;
            this.ColorBProperty = this._privateColorBProperty;
            this.IsColorPartIVisibleProperty = this._privateIsColorPartIVisibleProperty;
            this.IsColorAProperty = this._privateIsColorAProperty;
            this.IsColorBProperty = this._privateIsColorBProperty;
            this.IsDyeItemNullProperty = this._privateIsDyeItemNullProperty;
            this.DyeablePartColorProperty = this._privateDyeablePartColorProperty;
            this.DyeColorProperty = this._privateDyeColorProperty;
            this.IsResultColorChangeProperty = this._privateIsResultColorChangeProperty;
            this.ResultItemNameProperty = this._privateResultItemNameProperty;
            this.ResultColorNameProperty = this._privateResultColorNameProperty;
            this.ResultColorProperty = this._privateResultColorProperty;
            this.IsCustomColorProperty = this._privateIsCustomColorProperty;
            this.IsBtnShareProperty = this._privateIsBtnShareProperty;
            this.ReadyColorAProperty = this._privateReadyColorAProperty;
            this.ReadyColorBProperty = this._privateReadyColorBProperty;
            this.IsEquipItemProperty = this._privateIsEquipItemProperty;

        }
        #region Custom Properties
        /// <summary>
        /// Pattern repeated for every value below: the readonly field owns the Property object, the
        /// public Property exposes that same object for binding, and the plain accessor forwards to
        /// it.
        /// </summary>
        private readonly PropertyString _privateDyeItemNameProperty = new PropertyString();
        /// <summary>
        /// The setter is private, so outside code can bind to this Property object but cannot
        /// replace it with another one.
        /// </summary>
        public PropertyString DyeItemNameProperty { get; private set; }
        /// <summary>
        /// Reads and writes both go through the shared Property object, so a value written here is
        /// what any holder of DyeItemNameProperty reads back.
        /// </summary>
        public string DyeItemName { get { return DyeItemNameProperty.GetValue(); } set { DyeItemNameProperty.SetValue(value); } }

        private readonly PropertyString _privateDyeItemIconProperty = new PropertyString();
        public PropertyString DyeItemIconProperty { get; private set; }
        public string DyeItemIcon { get { return DyeItemIconProperty.GetValue(); } set { DyeItemIconProperty.SetValue(value); } }

        private readonly PropertyString _privateDyeItemIconAProperty = new PropertyString();
        public PropertyString DyeItemIconAProperty { get; private set; }
        public string DyeItemIconA { get { return DyeItemIconAProperty.GetValue(); } set { DyeItemIconAProperty.SetValue(value); } }

        private readonly PropertyString _privateDyeItemIconBProperty = new PropertyString();
        public PropertyString DyeItemIconBProperty { get; private set; }
        public string DyeItemIconB { get { return DyeItemIconBProperty.GetValue(); } set { DyeItemIconBProperty.SetValue(value); } }

        /// <summary>
        /// Property&lt;Color&gt; holds a UnityEngine.Color struct, so the accessor returns a copy.
        /// Changing a field such as a on the returned Color leaves the property as it was until the
        /// whole Color is assigned back.
        /// </summary>
        private readonly EZData.Property<Color> _privateDyeItemIconColorProperty = new EZData.Property<Color>();
        public EZData.Property<Color> DyeItemIconColorProperty { get; private set; }
        public Color DyeItemIconColor { get { return DyeItemIconColorProperty.GetValue(); } set { DyeItemIconColorProperty.SetValue(value); } }

        private readonly EZData.Property<Color> _privateDyeItemIconColorBProperty = new EZData.Property<Color>();
        public EZData.Property<Color> DyeItemIconColorBProperty { get; private set; }
        public Color DyeItemIconColorB { get { return DyeItemIconColorBProperty.GetValue(); } set { DyeItemIconColorBProperty.SetValue(value); } }

        /// <summary>
        /// Plain flag that callers set. This class does not derive it from DyeItemIconB or
        /// DyeItemIconColorB.
        /// </summary>
        private readonly PropertyBool _privateIsShowDyeReadyIconBProperty = new PropertyBool();
        public PropertyBool IsShowDyeReadyIconBProperty { get; private set; }
        public bool IsShowDyeReadyIconB { get { return IsShowDyeReadyIconBProperty.GetValue(); } set { IsShowDyeReadyIconBProperty.SetValue(value); } }

        private readonly PropertyString _privateTargetItemNameProperty = new PropertyString();
        public PropertyString TargetItemNameProperty { get; private set; }
        public string TargetItemName { get { return TargetItemNameProperty.GetValue(); } set { TargetItemNameProperty.SetValue(value); } }

        private readonly PropertyString _privateMsgWarningProperty = new PropertyString();
        public PropertyString MsgWarningProperty { get; private set; }
        public string MsgWarning { get { return MsgWarningProperty.GetValue(); } set { MsgWarningProperty.SetValue(value); } }

        /// <summary>
        /// Set by callers alongside TargetItemName. Clearing TargetItemName does not flip this
        /// flag, so both must be written together to stay consistent.
        /// </summary>
        private readonly PropertyBool _privateIsTargetItemNullProperty = new PropertyBool();
        public PropertyBool IsTargetItemNullProperty { get; private set; }
        public bool IsTargetItemNull { get { return IsTargetItemNullProperty.GetValue(); } set { IsTargetItemNullProperty.SetValue(value); } }

        /// <summary>
        /// ColorA and ColorB are independent properties. The class enforces no rule that they
        /// match, differ, or agree with the IsColorA and IsColorB flags.
        /// </summary>
        private readonly EZData.Property<Color> _privateColorAProperty = new EZData.Property<Color>();
        public EZData.Property<Color> ColorAProperty { get; private set; }
        public Color ColorA { get { return ColorAProperty.GetValue(); } set { ColorAProperty.SetValue(value); } }

        private readonly EZData.Property<Color> _privateColorBProperty = new EZData.Property<Color>();
        public EZData.Property<Color> ColorBProperty { get; private set; }
        public Color ColorB { get { return ColorBProperty.GetValue(); } set { ColorBProperty.SetValue(value); } }

        private readonly PropertyBool _privateIsColorPartIVisibleProperty = new PropertyBool();
        public PropertyBool IsColorPartIVisibleProperty { get; private set; }
        public bool IsColorPartIVisible { get { return IsColorPartIVisibleProperty.GetValue(); } set { IsColorPartIVisibleProperty.SetValue(value); } }

        private readonly PropertyBool _privateIsColorAProperty = new PropertyBool();
        public PropertyBool IsColorAProperty { get; private set; }
        public bool IsColorA { get { return IsColorAProperty.GetValue(); } set { IsColorAProperty.SetValue(value); } }

        private readonly PropertyBool _privateIsColorBProperty = new PropertyBool();
        public PropertyBool IsColorBProperty { get; private set; }
        public bool IsColorB { get { return IsColorBProperty.GetValue(); } set { IsColorBProperty.SetValue(value); } }

        /// <summary>
        /// Like IsTargetItemNull, this flag is not computed from DyeItemName or the icon
        /// properties. It only holds what was last assigned.
        /// </summary>
        private readonly PropertyBool _privateIsDyeItemNullProperty = new PropertyBool();
        public PropertyBool IsDyeItemNullProperty { get; private set; }
        public bool IsDyeItemNull { get { return IsDyeItemNullProperty.GetValue(); } set { IsDyeItemNullProperty.SetValue(value); } }

        private readonly EZData.Property<Color> _privateDyeablePartColorProperty = new EZData.Property<Color>();
        public EZData.Property<Color> DyeablePartColorProperty { get; private set; }
        public Color DyeablePartColor { get { return DyeablePartColorProperty.GetValue(); } set { DyeablePartColorProperty.SetValue(value); } }

        private readonly EZData.Property<Color> _privateDyeColorProperty = new EZData.Property<Color>();
        public EZData.Property<Color> DyeColorProperty { get; private set; }
        public Color DyeColor { get { return DyeColorProperty.GetValue(); } set { DyeColorProperty.SetValue(value); } }

        private readonly PropertyBool _privateIsResultColorChangeProperty = new PropertyBool();
        public PropertyBool IsResultColorChangeProperty { get; private set; }
        public bool IsResultColorChange { get { return IsResultColorChangeProperty.GetValue(); } set { IsResultColorChangeProperty.SetValue(value); } }

        private readonly PropertyString _privateResultItemNameProperty = new PropertyString();
        public PropertyString ResultItemNameProperty { get; private set; }
        public string ResultItemName { get { return ResultItemNameProperty.GetValue(); } set { ResultItemNameProperty.SetValue(value); } }

        private readonly PropertyString _privateResultColorNameProperty = new PropertyString();
        public PropertyString ResultColorNameProperty { get; private set; }
        public string ResultColorName { get { return ResultColorNameProperty.GetValue(); } set { ResultColorNameProperty.SetValue(value); } }

        /// <summary>
        /// ResultColor, ResultColorName and ResultItemName are written separately, so a reader can
        /// see them mid-update if a caller sets only some of them.
        /// </summary>
        private readonly EZData.Property<Color> _privateResultColorProperty = new EZData.Property<Color>();
        public EZData.Property<Color> ResultColorProperty { get; private set; }
        public Color ResultColor { get { return ResultColorProperty.GetValue(); } set { ResultColorProperty.SetValue(value); } }

        private readonly PropertyBool _privateIsCustomColorProperty = new PropertyBool();
        public PropertyBool IsCustomColorProperty { get; private set; }
        public bool IsCustomColor { get { return IsCustomColorProperty.GetValue(); } set { IsCustomColorProperty.SetValue(value); } }

        private readonly PropertyBool _privateIsBtnShareProperty = new PropertyBool();
        public PropertyBool IsBtnShareProperty { get; private set; }
        public bool IsBtnShare { get { return IsBtnShareProperty.GetValue(); } set { IsBtnShareProperty.SetValue(value); } }

        /// <summary>
        /// ReadyColorA and ReadyColorB are separate from ColorA and ColorB. Writing one pair does
        /// not update the other.
        /// </summary>
        private readonly EZData.Property<Color> _privateReadyColorAProperty = new EZData.Property<Color>();
        public EZData.Property<Color> ReadyColorAProperty { get; private set; }
        public Color ReadyColorA { get { return ReadyColorAProperty.GetValue(); } set { ReadyColorAProperty.SetValue(value); } }

        private readonly EZData.Property<Color> _privateReadyColorBProperty = new EZData.Property<Color>();
        public EZData.Property<Color> ReadyColorBProperty { get; private set; }
        public Color ReadyColorB { get { return ReadyColorBProperty.GetValue(); } set { ReadyColorBProperty.SetValue(value); } }

        /// <summary>
        /// Last entry in the constructor's list. A new value needs a field, a public Property, an
        /// accessor and a matching assignment in the constructor, or its accessor throws.
        /// </summary>
        private readonly PropertyBool _privateIsEquipItemProperty = new PropertyBool();
        public PropertyBool IsEquipItemProperty { get; private set; }
        public bool IsEquipItem { get { return IsEquipItemProperty.GetValue(); } set { IsEquipItemProperty.SetValue(value); } }






        #endregion Custom Properties
    }
    #endregion
    #region 염색_프리뷰 데이터
    /// <summary>
    /// Preview context with the same structure as CDDye. Its DyeItemName is a different Property
    /// object from the one in CDDye, so writing one leaves the other unchanged.
    /// </summary>
    public class CDDyePreview : global::EZData.Context
    {
        /// <summary>
        /// Shared preview instance. It is created on the first Get and kept afterwards, independent
        /// of CDDye's instance.
        /// </summary>
        private static CDDyePreview m_instance = null;
        /// <summary>
        /// Lazily creates the instance, as in CDDye. A directly constructed CDDyePreview is a
        /// separate object that bindings on the Get instance do not see.
        /// </summary>
        public static CDDyePreview Get
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new CDDyePreview();
                }
                return m_instance;
            }
        }
        /// <summary>
        /// Hair and cloth properties are wired first, then the skin icon set. The order does not
        /// matter because each line only copies a reference, and the field initializers have
        /// already run. For example, ItemSkinColorAIdProperty is wired here in a different position
        /// than its field is declared.
        /// </summary>
        public CDDyePreview()
        {
            this.DyeItemNameProperty = this._privateDyeItemNameProperty;
            this.HairColor01Property = this._privateHairColor01Property;
            this.HairColor02Property = this._privateHairColor02Property;
            this.HairAccColorProperty = this._privateHairAccColorProperty;
            this.IsTwoToneHairProperty = this._privateIsTwoToneHairProperty;
            this.IsDyeingHairProperty = this._privateIsDyeingHairProperty;
            this.IsDyeingCloth_01Property = this._privateIsDyeingCloth_01Property;
            this.IsDyeingCloth_02Property = this._privateIsDyeingCloth_02Property;
            this.IsDyeingHairAccProperty = this._privateIsDyeingHairAccProperty;
            this.Cloth01ColorProperty = this._privateCloth01ColorProperty;
            this.Cloth02ColorProperty = this._privateCloth02ColorProperty;
            this.IsSelectCloth_02Property = this._privateIsSelectCloth_02Property;
            this.IsSelectCloth_01Property = this._privateIsSelectCloth_01Property;
            this.IsSelectHairProperty = this._privateIsSelectHairProperty;
            this.IsSelectHairAccProperty = this._privateIsSelectHairAccProperty;
            
            //Preview DyeSkin
            this.ItemIconNameProperty = this._privateItemIconNameProperty;
            // Each skin layer, A and B, has five values: color, color id, atlas type, sprite name
            // and show flag. All five must appear in this list.
            this.ItemSkinColorAProperty = this._privateItemSkinColorAProperty;
            this.ItemSkinColorAIdProperty = this._privateItemSkinColorAIdProperty;
            this.ItemSkinA_AtlasTypeProperty = this._privateItemSkinA_AtlasTypeProperty;
            this.ItemSkinA_SpriteNameProperty = this._privateItemSkinA_SpriteNameProperty;
            this.ItemSkinA_IsShowProperty = this._privateItemSkinA_IsShowProperty;
            this.ItemSkinColorBProperty = this._privateItemSkinColorBProperty;
            this.ItemSkinColorBIdProperty = this._privateItemSkinColorBIdProperty;
            this.ItemSkinB_AtlasTypeProperty = this._privateItemSkinB_AtlasTypeProperty;
            this.ItemSkinB_SpriteNameProperty = this._privateItemSkinB_SpriteNameProperty;
            this.ItemSkinB_IsShowProperty = this._privateItemSkinB_IsShowProperty;
        }
        #region Custom Properties


        private readonly PropertyString _privateDyeItemNameProperty = new PropertyString();
        public PropertyString DyeItemNameProperty { get; private set; }
        public string DyeItemName { get { return DyeItemNameProperty.GetValue(); } set { DyeItemNameProperty.SetValue(value); } }
        private readonly EZData.Property<Color> _privateHairColor01Property = new EZData.Property<Color>();
        public EZData.Property<Color> HairColor01Property { get; private set; }
        public Color HairColor01 { get { return HairColor01Property.GetValue(); } set { HairColor01Property.SetValue(value); } }

        private readonly EZData.Property<Color> _privateHairColor02Property = new EZData.Property<Color>();
        public EZData.Property<Color> HairColor02Property { get; private set; }
        public Color HairColor02 { get { return HairColor02Property.GetValue(); } set { HairColor02Property.SetValue(value); } }

        private readonly EZData.Property<Color> _privateHairAccColorProperty = new EZData.Property<Color>();
        public EZData.Property<Color> HairAccColorProperty { get; private set; }
        public Color HairAccColor { get { return HairAccColorProperty.GetValue(); } set { HairAccColorProperty.SetValue(value); } }

        /// <summary>
        /// Stored independently of HairColor01 and HairColor02. Nothing here clears HairColor02
        /// when this flag is false.
        /// </summary>
        private readonly PropertyBool _privateIsTwoToneHairProperty = new PropertyBool();
        public PropertyBool IsTwoToneHairProperty { get; private set; }
        public bool IsTwoToneHair { get { return IsTwoToneHairProperty.GetValue(); } set { IsTwoToneHairProperty.SetValue(value); } }

        /// <summary>
        /// The IsDyeing flags and the IsSelect flags below are separate sets. Setting one does not
        /// change the other.
        /// </summary>
        private readonly PropertyBool _privateIsDyeingHairProperty = new PropertyBool();
        public PropertyBool IsDyeingHairProperty { get; private set; }
        public bool IsDyeingHair { get { return IsDyeingHairProperty.GetValue(); } set { IsDyeingHairProperty.SetValue(value); } }

        private readonly PropertyBool _privateIsDyeingCloth_01Property = new PropertyBool();
        public PropertyBool IsDyeingCloth_01Property { get; private set; }
        public bool IsDyeingCloth_01 { get { return IsDyeingCloth_01Property.GetValue(); } set { IsDyeingCloth_01Property.SetValue(value); } }

        private readonly PropertyBool _privateIsDyeingCloth_02Property = new PropertyBool();
        public PropertyBool IsDyeingCloth_02Property { get; private set; }
        public bool IsDyeingCloth_02 { get { return IsDyeingCloth_02Property.GetValue(); } set { IsDyeingCloth_02Property.SetValue(value); } }

        private readonly PropertyBool _privateIsDyeingHairAccProperty = new PropertyBool();
        public PropertyBool IsDyeingHairAccProperty { get; private set; }
        public bool IsDyeingHairAcc { get { return IsDyeingHairAccProperty.GetValue(); } set { IsDyeingHairAccProperty.SetValue(value); } }

        private readonly EZData.Property<Color> _privateCloth01ColorProperty = new EZData.Property<Color>();
        public EZData.Property<Color> Cloth01ColorProperty { get; private set; }
        public Color Cloth01Color { get { return Cloth01ColorProperty.GetValue(); } set { Cloth01ColorProperty.SetValue(value); } }

        private readonly EZData.Property<Color> _privateCloth02ColorProperty = new EZData.Property<Color>();
        public EZData.Property<Color> Cloth02ColorProperty { get; private set; }
        public Color Cloth02Color { get { return Cloth02ColorProperty.GetValue(); } set { Cloth02ColorProperty.SetValue(value); } }

        /// <summary>
        /// The four IsSelect flags are independent, so several can be true at once unless callers
        /// keep them exclusive.
        /// </summary>
        private readonly PropertyBool _privateIsSelectCloth_02Property = new PropertyBool();
        public PropertyBool IsSelectCloth_02Property { get; private set; }
        public bool IsSelectCloth_02 { get { return IsSelectCloth_02Property.GetValue(); } set { IsSelectCloth_02Property.SetValue(value); } }

        private readonly PropertyBool _privateIsSelectCloth_01Property = new PropertyBool();
        public PropertyBool IsSelectCloth_01Property { get; private set; }
        public bool IsSelectCloth_01 { get { return IsSelectCloth_01Property.GetValue(); } set { IsSelectCloth_01Property.SetValue(value); } }

        private readonly PropertyBool _privateIsSelectHairProperty = new PropertyBool();
        public PropertyBool IsSelectHairProperty { get; private set; }
        public bool IsSelectHair { get { return IsSelectHairProperty.GetValue(); } set { IsSelectHairProperty.SetValue(value); } }

        private readonly PropertyBool _privateIsSelectHairAccProperty = new PropertyBool();
        public PropertyBool IsSelectHairAccProperty { get; private set; }
        public bool IsSelectHairAcc { get { return IsSelectHairAccProperty.GetValue(); } set { IsSelectHairAccProperty.SetValue(value); } }



        /// <summary>
        /// Written by SetDyeSkinItem with the sprite name resolved from the item's atlas type and
        /// icon id.
        /// </summary>
        private readonly PropertyString _privateItemIconNameProperty = new PropertyString();
        public PropertyString ItemIconNameProperty { get; private set; }
        public string ItemIconName { get { return ItemIconNameProperty.GetValue(); } set { ItemIconNameProperty.SetValue(value); } }

        //color A
        private readonly EZData.Property<Color> _privateItemSkinColorAProperty = new EZData.Property<Color>();
        public EZData.Property<Color> ItemSkinColorAProperty { get; private set; }
        public Color ItemSkinColorA { get { return ItemSkinColorAProperty.GetValue(); } set { ItemSkinColorAProperty.SetValue(value); } }

        /// <summary>
        /// Holds a Type_AtlasType value. SetDyeSkinItem writes the same item atlas type into both
        /// layer A and layer B.
        /// </summary>
        private readonly EZData.Property<Type_AtlasType> _privateItemSkinA_AtlasTypeProperty = new EZData.Property<Type_AtlasType>();
        public EZData.Property<Type_AtlasType> ItemSkinA_AtlasTypeProperty { get; private set; }
        public Type_AtlasType ItemSkinA_AtlasType { get { return ItemSkinA_AtlasTypeProperty.GetValue(); } set { ItemSkinA_AtlasTypeProperty.SetValue(value); } }

        private readonly PropertyString _privateItemSkinA_SpriteNameProperty = new PropertyString();
        public PropertyString ItemSkinA_SpriteNameProperty { get; private set; }
        public string ItemSkinA_SpriteName { get { return ItemSkinA_SpriteNameProperty.GetValue(); } set { ItemSkinA_SpriteNameProperty.SetValue(value); } }

        private readonly PropertyBool _privateItemSkinA_IsShowProperty = new PropertyBool();
        public PropertyBool ItemSkinA_IsShowProperty { get; private set; }
        public bool ItemSkinA_IsShow { get { return ItemSkinA_IsShowProperty.GetValue(); } set { ItemSkinA_IsShowProperty.SetValue(value); } }

        /// <summary>
        /// Color id for layer A. SetDyeSkinItem does not write it, so it keeps whatever a caller
        /// last assigned.
        /// </summary>
        private readonly PropertyInt _privateItemSkinColorAIdProperty = new PropertyInt();
        public PropertyInt ItemSkinColorAIdProperty { get; private set; }
        public int ItemSkinColorAId { get { return ItemSkinColorAIdProperty.GetValue(); } set { ItemSkinColorAIdProperty.SetValue(value); } }

        //color B
        private readonly EZData.Property<Color> _privateItemSkinColorBProperty = new EZData.Property<Color>();
        public EZData.Property<Color> ItemSkinColorBProperty { get; private set; }
        public Color ItemSkinColorB { get { return ItemSkinColorBProperty.GetValue(); } set { ItemSkinColorBProperty.SetValue(value); } }

        private readonly EZData.Property<Type_AtlasType> _privateItemSkinB_AtlasTypeProperty = new EZData.Property<Type_AtlasType>();
        public EZData.Property<Type_AtlasType> ItemSkinB_AtlasTypeProperty { get; private set; }
        public Type_AtlasType ItemSkinB_AtlasType { get { return ItemSkinB_AtlasTypeProperty.GetValue(); } set { ItemSkinB_AtlasTypeProperty.SetValue(value); } }

        private readonly PropertyString _privateItemSkinB_SpriteNameProperty = new PropertyString();
        public PropertyString ItemSkinB_SpriteNameProperty { get; private set; }
        public string ItemSkinB_SpriteName { get { return ItemSkinB_SpriteNameProperty.GetValue(); } set { ItemSkinB_SpriteNameProperty.SetValue(value); } }

        private readonly PropertyBool _privateItemSkinB_IsShowProperty = new PropertyBool();
        public PropertyBool ItemSkinB_IsShowProperty { get; private set; }
        public bool ItemSkinB_IsShow { get { return ItemSkinB_IsShowProperty.GetValue(); } set { ItemSkinB_IsShowProperty.SetValue(value); } }

        /// <summary>
        /// Color id for layer B. Like the layer A id, it is not touched by SetDyeSkinItem.
        /// </summary>
        private readonly PropertyInt _privateItemSkinColorBIdProperty = new PropertyInt();
        public PropertyInt ItemSkinColorBIdProperty { get; private set; }
        public int ItemSkinColorBId { get { return ItemSkinColorBIdProperty.GetValue(); } set { ItemSkinColorBIdProperty.SetValue(value); } }

        #endregion Custom Properties

        /// <summary>
        /// Fills the preview's item icon and both skin layers from one item record. dbcItemData
        /// must not be null, because its members are read on the first line. Icon names, atlas
        /// types and sprite names are copied directly. Layer visibility and tint come from
        /// RsUtil.SetIconSkinColorBGLayer through ref parameters.
        /// </summary>
        public void SetDyeSkinItem(DBC_ItemData dbcItemData)
        {
            // IconId is turned into text with ToString, so an id of 1200 is looked up as "1200".
            // The third argument is passed as "dummy_item_icon".
            ItemIconName = RsUIAtlasManager.Get.GetSpriteName(dbcItemData.AtlasType, dbcItemData.IconId.ToString(), "dummy_item_icon");
            // Both layers take the item's own atlas type. The layer sprites are therefore resolved
            // in the same atlas as the item icon.
            ItemSkinA_AtlasType = dbcItemData.AtlasType;
            ItemSkinB_AtlasType = dbcItemData.AtlasType;
            // Layer sprite names are copied as stored in the item data, with no lookup through
            // RsUIAtlasManager as done for ItemIconName.
            ItemSkinA_SpriteName = dbcItemData.IconId_ColorA;
            ItemSkinB_SpriteName = dbcItemData.IconId_ColorB;

            // Starting values handed to the helper: both layers hidden and tinted white. These are
            // the results published if the helper leaves the ref arguments unchanged.
            bool isShowA = false;
            bool isShowB = false;
            Color colorA = Color.white;
            Color colorB = Color.white;

            // Passes the item together with its two skin color ids. The helper reports visibility
            // and color for each layer back through the four ref locals.
            RsUtil.SetIconSkinColorBGLayer(dbcItemData, dbcItemData.SkinColorAId, dbcItemData.SkinColorBId,
                ref isShowA, ref isShowB, ref colorA, ref colorB);
            // The show flags and colors are assigned only after the helper returns. If it throws,
            // these four keep their previous values, while the icon name, atlas types and sprite
            // names above are already updated.
            ItemSkinA_IsShow = isShowA;
            ItemSkinB_IsShow = isShowB;
            ItemSkinColorA = colorA;
            ItemSkinColorB = colorB;

        }
    }
    #endregion
}
