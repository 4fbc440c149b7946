/*
 * Shared view state for changing one perfume into another. InitChangeData resets the selection and
 * shows the current item's name and icon; SetSelectedData then records the chosen replacement and
 * marks it selected. The Get accessor creates one shared instance on first use.
 */
using EZData;
using ZenteDex.GameData;

namespace ZenteDex.GameContext
{
    public class CDPerfumeChange : Context
    {
        #region FIELD
        private static CDPerfumeChange m_instance = null;
        #endregion
        #region PROPERTY
        /// <summary>
        /// Created lazily without locking. The constructor stays public, so other instances can
        /// exist alongside this shared one.
        /// </summary>
        public static CDPerfumeChange Get
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new CDPerfumeChange();
                }
                return m_instance;
            }
        }
        #endregion

        #region CONSTRUCT
        public CDPerfumeChange() { }
        #endregion

        #region METHOD
        /// <summary>
        /// IsSelected is cleared even when the item data is null, but the previous change name and
        /// icon are then left in place.
        /// </summary>
        public void InitChangeData(DBC_ItemData dbcItemData)
        {
            IsSelected = false;
            if (dbcItemData != null)
            {
                ChangeName = dbcItemData.Name;
                ChangeIconId = dbcItemData.IconId;
            }
        }

        /// <summary>
        /// A null item leaves the selection state unchanged, so IsSelected becomes true only with a
        /// real item.
        /// </summary>
        public void SetSelectedData(DBC_ItemData dbcItemData)
        {
            if (dbcItemData != null)
            {
                IsSelected = true;
                SelectedName = dbcItemData.Name;
                SelectedIconId = dbcItemData.IconId;
            }
        }
        #endregion

        #region PROPERTY
        /// <summary>
        /// Each value pairs a bindable Property object with a plain property that reads and writes
        /// through it.
        /// </summary>
        public PropertyBool IsSelectedProperty { get { return _privateIsSelectedProperty; } }
        private readonly PropertyBool _privateIsSelectedProperty = new PropertyBool();

        public bool IsSelected
        {
            get { return IsSelectedProperty.GetValue(); }
            set { IsSelectedProperty.SetValue(value); }
        }

        public PropertyString SelectedNameProperty { get { return _privateSelectedNameProperty; } }
        private readonly PropertyString _privateSelectedNameProperty = new PropertyString();

        public string SelectedName
        {
            get { return SelectedNameProperty.GetValue(); }
            set { SelectedNameProperty.SetValue(value); }
        }

        public PropertyString SelectedIconIdProperty { get { return _privateSelectedIconIdProperty; } }
        private readonly PropertyString _privateSelectedIconIdProperty = new PropertyString();

        public string SelectedIconId
        {
            get { return SelectedIconIdProperty.GetValue(); }
            set { SelectedIconIdProperty.SetValue(value); }
        }

        public PropertyString ChangeNameProperty { get { return _privateChangeNameProperty; } }
        private readonly PropertyString _privateChangeNameProperty = new PropertyString();

        public string ChangeName
        {
            get { return ChangeNameProperty.GetValue(); }
            set { ChangeNameProperty.SetValue(value); }
        }

        public PropertyString ChangeIconIdProperty { get { return _privateChangeIconIdProperty; } }
        private readonly PropertyString _privateChangeIconIdProperty = new PropertyString();

        public string ChangeIconId
        {
            get { return ChangeIconIdProperty.GetValue(); }
            set { ChangeIconIdProperty.SetValue(value); }
        }
        #endregion
    }
}
