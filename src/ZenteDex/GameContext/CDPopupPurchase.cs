/*
 * Keeps a bindable title, body text and integer value for a purchase popup in one shared instance,
 * which callers fill through the setters so that bound views can read them.
 */
using EZData;

namespace ZenteDex.GameContext
{
    public class CDPopupPurchase : Context
    {
        public CDPopupPurchase()
        {
        }

        static CDPopupPurchase m_instance = null;
        /// <summary>
        /// The instance is created lazily on first access and reused afterwards, although the
        /// public constructor still allows separate instances.
        /// </summary>
        public static CDPopupPurchase Get
        {
            get
            {
                if (m_instance == null)
                    m_instance = new CDPopupPurchase();
                return m_instance;
            }
        }

        private readonly PropertyString _privateTitleProperty = new PropertyString();

        public PropertyString TitleProperty
        {
            get { return _privateTitleProperty; }
        }
        public string Title
        {
            get { return TitleProperty.GetValue(); }
            set { TitleProperty.SetValue(value); }
        }

        private readonly PropertyString _privateContentsProperty = new PropertyString();

        public PropertyString ContentsProperty
        {
            get { return _privateContentsProperty; }
        }
        public string Contents
        {
            get { return ContentsProperty.GetValue(); }
            set { ContentsProperty.SetValue(value); }
        }

        /// <summary>
        /// The integer shown alongside the text; nothing here restricts its range.
        /// </summary>
        private readonly PropertyInt _privateValueProperty = new PropertyInt();

        public PropertyInt ValueProperty
        {
            get { return _privateValueProperty; }
        }
        public int Value
        {
            get { return ValueProperty.GetValue(); }
            set { ValueProperty.SetValue(value); }
        }
    }
}
