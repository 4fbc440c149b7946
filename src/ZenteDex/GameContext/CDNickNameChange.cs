/*
 * A single lazily created instance that holds the bindable price display for a nickname change:
 * the price icon's sprite and atlas, the current and previous price, a sale value, and a sale
 * flag. No code here fills these values. Callers assign them through Get and read them through the
 * ...Property objects or the plain accessors.
 */
using UnityEngine;
using ZenteDex.GameData;
using EZData;

namespace ZenteDex.GameContext
{
    public class CDNickNameChange : EZData.Context
    {
        /// <summary>
        /// Created by the first read of Get, then returned unchanged by every later read. Nothing
        /// here clears or replaces it, so values persist between uses until overwritten.
        /// </summary>
        private static CDNickNameChange m_instance = null;
        public static CDNickNameChange Get
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new CDNickNameChange();
                }
                return m_instance;
            }
        }

        readonly PropertyString _privatePriceIconNameProperty = new PropertyString();
        public PropertyString PriceIconNameProperty { get { return _privatePriceIconNameProperty; } }
        public string PriceIconName { get { return PriceIconNameProperty.GetValue(); } set { PriceIconNameProperty.SetValue(value); } }

        readonly EZData.Property<Type_AtlasType> _privatePriceIconAtlasProperty = new EZData.Property<Type_AtlasType>();
        public EZData.Property<Type_AtlasType> PriceIconAtlasProperty { get { return _privatePriceIconAtlasProperty; } }
        public Type_AtlasType PriceIconAtlas { get { return PriceIconAtlasProperty.GetValue(); } set { PriceIconAtlasProperty.SetValue(value); } }

        readonly PropertyInt _privatePriceValueProperty = new PropertyInt();
        public PropertyInt PriceValueProperty { get { return _privatePriceValueProperty; } }
        public int PriceValue { get { return PriceValueProperty.GetValue(); } set { PriceValueProperty.SetValue(value); } }

        readonly PropertyInt _privatePrevPriceValueProperty = new PropertyInt();
        public PropertyInt PrevPriceValueProperty { get { return _privatePrevPriceValueProperty; } }
        public int PrevPriceValue { get { return PrevPriceValueProperty.GetValue(); } set { PrevPriceValueProperty.SetValue(value); } }

        readonly PropertyInt _privateSaleValueProperty = new PropertyInt();
        public PropertyInt SaleValueProperty { get { return _privateSaleValueProperty; } }
        public int SaleValue { get { return SaleValueProperty.GetValue(); } set { SaleValueProperty.SetValue(value); } }

        readonly PropertyBool _privateIsSaleProperty = new PropertyBool();
        public PropertyBool IsSaleProperty { get { return _privateIsSaleProperty; } }
        public bool IsSale { get { return IsSaleProperty.GetValue(); } set { IsSaleProperty.SetValue(value); } }
    }

}
