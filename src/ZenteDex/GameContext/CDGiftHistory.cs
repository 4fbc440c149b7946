/*
 * Shared data-bound state for the gift history page: a flag for whether the empty view is shown
 * and the message it displays. Get creates the single instance on first access and returns the
 * same one afterwards, so every caller reads and writes the same two values.
 */
using UnityEngine;
using EZData;
using ZenteDex.GameData;

namespace ZenteDex.GameContext
{
    /// <summary>
    /// 선물내역 페이지
    /// </summary>
    public class CDGiftHistory : Context
    {
        /// <summary>
        /// 인스턴스 변수
        /// </summary>
        private static CDGiftHistory m_instance = null;
        public static CDGiftHistory Get
        {
            get
            {
                // Created on first access.
                if (m_instance == null)
                {
                    m_instance = new CDGiftHistory();
                }
                return m_instance;
            }
        }
        public CDGiftHistory()
        {
        }

        private readonly PropertyBool _privateIsGiftHistoryEmptyProperty = new PropertyBool();
        private readonly PropertyString _privateEmptyMessageProperty = new PropertyString();

        /// <summary>
        /// 선물내역 빈 화면 표시 여부
        /// </summary>
        public PropertyBool IsGiftHistoryEmptyProperty
        {
            get { return _privateIsGiftHistoryEmptyProperty; }
        }

        /// <summary>
        /// Reads and writes through the bound property, so UI bound to IsGiftHistoryEmptyProperty
        /// sees each change.
        /// </summary>
        public bool IsGiftHistoryEmpty
        {
            get { return IsGiftHistoryEmptyProperty.GetValue(); }
            set { IsGiftHistoryEmptyProperty.SetValue(value); }
        }

        /// <summary>
        /// 선물내역 빈 화면 안내 메시지
        /// </summary>
        public PropertyString EmptyMessageProperty
        {
            get { return _privateEmptyMessageProperty; }
        }

        /// <summary>
        /// Reads and writes through EmptyMessageProperty in the same way.
        /// </summary>
        public string EmptyMessage
        {
            get { return EmptyMessageProperty.GetValue(); }
            set { EmptyMessageProperty.SetValue(value); }
        }
    }
}
