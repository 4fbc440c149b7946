/*
 * A data context for the guestbook writing screen, kept as a lazily created singleton. It exposes
 * the remaining text count and the title text as EZData properties with plain get/set wrappers.
 * Unlike CDGuestBook, it holds no entry list and its setters have no side effects.
 */
using UnityEngine;
using EZData;
using ZenteDex.Network;

namespace ZenteDex.GameContext
{
    public class CDGuestBookWrite : EZData.Context
    {
        public CDGuestBookWrite()
        {
        }

        private static CDGuestBookWrite m_instance = null;

        /// <summary>
        /// Created on first read and then kept, because nothing in this class replaces it.
        /// </summary>
        public static CDGuestBookWrite Get
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new CDGuestBookWrite();
                }
                return m_instance;
            }
        }
        readonly Property<int> _privateRemainTextProperty = new Property<int>();
        public Property<int> RemainTextProperty
        {
            get { return _privateRemainTextProperty; }
        }
        public int RemainText
        {
            get { return RemainTextProperty.GetValue(); }
            set { RemainTextProperty.SetValue(value); }
        }
        readonly Property<string> _privateTitleTextProperty = new Property<string>();
        public Property<string> TitleTextProperty
        {
            get { return _privateTitleTextProperty; }
        }
        public string TitleText
        {
            get { return TitleTextProperty.GetValue(); }
            set { TitleTextProperty.SetValue(value); }
        }
    }
}
