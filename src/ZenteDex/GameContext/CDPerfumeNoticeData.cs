/*
 * Holds the name and icon of one item for a perfume notice, exposed as bindable properties on a
 * lazily created shared instance. InitData fills both from item data, or blanks both when given
 * null.
 */
using EZData;
using ZenteDex.Network;
using ZenteDex.GameData;

namespace ZenteDex.GameContext
{
    public class CDPerfumeNoticeData : Context
    {
        private static CDPerfumeNoticeData instance;
        #region PROPERTY
        /// <summary>
        /// Created on first access and kept for later calls; the public constructor still allows
        /// separate instances.
        /// </summary>
        public static CDPerfumeNoticeData Get
        {
            get
            {
                if (instance == null)
                    instance = new CDPerfumeNoticeData();

                return instance;
            }
        }
        #endregion

        #region CONSTRUCT
        public CDPerfumeNoticeData() { }
        #endregion

        #region METHOD
        public void InitData(DBC_ItemData dbcItemData)
        {
            if(dbcItemData != null)
            {
                ItemName = dbcItemData.Name;
                ItemIconId = dbcItemData.IconId;
            }
            else
            {
                ItemName = string.Empty;
                ItemIconId = string.Empty;
            }
        }
        #endregion

        #region PROPERTY
        public PropertyString ItemNameProperty { get { return _privateItemNameProperty; } }
        private readonly PropertyString _privateItemNameProperty = new PropertyString();

        public string ItemName
        {
            get { return ItemNameProperty.GetValue(); }
            set { ItemNameProperty.SetValue(value); }
        }

        public PropertyString ItemIconIdProperty { get { return _privateItemIconIdProperty; } }
        private readonly PropertyString _privateItemIconIdProperty = new PropertyString();

        public string ItemIconId
        {
            get { return ItemIconIdProperty.GetValue(); }
            set { ItemIconIdProperty.SetValue(value); }
        }
        #endregion
    }
}
