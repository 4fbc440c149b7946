/*
 * Shared data-bound state for the guidebook main page's search UI, reached through a lazily
 * created instance from Get. SetSearchInfo turns a search state into values for the info box:
 * whether it is shown, whether results exist and which localized message it displays. The keyword
 * widget flag is stored separately, and SetSearchInfo does not change it.
 */
using UnityEngine;
using EZData;
using ZenteDex.GameData;

namespace ZenteDex.GameContext
{
    /// <summary>
    /// 용품 도감 메인 페이지
    /// </summary>
    public class CDGuidebookMain : Context
    {
        #region Singleton
        /// <summary>
        /// 인스턴스 변수
        /// </summary>
        private static CDGuidebookMain m_instance = null;
        public static CDGuidebookMain Get
        {
            get
            {
                // Created on first access; later calls return the same instance.
                if (m_instance == null)
                {
                    m_instance = new CDGuidebookMain();
                }
                return m_instance;
            }
        }
        public CDGuidebookMain()
        {
        }
        #endregion

        #region Interface
        /// <summary>
        /// 검색 시 나타나는 알림창 상태
        /// </summary>
        public enum eSearchInfoState
        {
            SearchReady,
            SearchSuccess,
            SearchFail
        }

        private readonly PropertyBool _privateIsShowSearchInfoProperty = new PropertyBool();
        private readonly PropertyBool _privateIsShowKeywordWidgetProperty = new PropertyBool();
        private readonly PropertyBool _privateIsSearchResultProperty = new PropertyBool();
        private readonly PropertyString _privateSeachInfoMessageProperty = new PropertyString();

        /// <summary>
        /// 검색 상태에 따른 검색 관련 정보 표시 
        /// </summary>
        public void SetSearchInfo(eSearchInfoState SearchInfoState)
        {
            switch (SearchInfoState)
            {
                // Before a search, the info box shows the keyword prompt and IsSearchResult is set
                // to true, so the no-result view stays off.
                case eSearchInfoState.SearchReady:
                    IsShowSearchInfo = true;
                    IsSearchResult = true;
                    SeachInfoMessage = RsString.Get(Ref_GameString.Market_BuyList_Keyword);
                    break;
                // On success only the info box is hidden; IsSearchResult and the message keep
                // their last values.
                case eSearchInfoState.SearchSuccess:
                    IsShowSearchInfo = false;
                    break;
                // On failure, the info box shows the no-name message and IsSearchResult becomes
                // false.
                case eSearchInfoState.SearchFail:
                    IsShowSearchInfo = true;
                    IsSearchResult = false;
                    SeachInfoMessage = RsString.Get(Ref_GameString.Market_BuyList_Noname);
                    break;
            }
        }

        /// <summary>
        /// 검색 관련 정보 표시 여부
        /// </summary>
        public PropertyBool IsShowSearchInfoProperty
        {
            get { return _privateIsShowSearchInfoProperty; }
        }

        /// <summary>
        /// Reads and writes through IsShowSearchInfoProperty, so bound UI follows every change,
        /// including those made by SetSearchInfo.
        /// </summary>
        public bool IsShowSearchInfo
        {
            get { return IsShowSearchInfoProperty.GetValue(); }
            set { IsShowSearchInfoProperty.SetValue(value); }
        }

        /// <summary>
        /// 키워드 검색창 보이기
        /// </summary>
        public PropertyBool IsShowKeywordWidgetProperty
        {
            get { return _privateIsShowKeywordWidgetProperty; }
        }

        /// <summary>
        /// Stored through IsShowKeywordWidgetProperty; it is set only by callers, never by
        /// SetSearchInfo.
        /// </summary>
        public bool IsShowKeywordWidget
        {
            get { return IsShowKeywordWidgetProperty.GetValue(); }
            set { IsShowKeywordWidgetProperty.SetValue(value); }
        }

        /// <summary>
        /// 검색 결과가 있는지
        /// </summary>
        public PropertyBool IsSearchResultProperty
        {
            get { return _privateIsSearchResultProperty; }
        }

        /// <summary>
        /// Set to true by the ready state and false by the failure state; success leaves it
        /// unchanged.
        /// </summary>
        public bool IsSearchResult
        {
            get { return IsSearchResultProperty.GetValue(); }
            set { IsSearchResultProperty.SetValue(value); }
        }

        /// <summary>
        /// 검색 시 Infomation 표시 메시지
        /// </summary>
        public PropertyString SeachInfoMessageProperty
        {
            get { return _privateSeachInfoMessageProperty; }
        }

        /// <summary>
        /// Holds the localized string chosen by SetSearchInfo for the ready and failure states.
        /// </summary>
        public string SeachInfoMessage
        {
            get { return SeachInfoMessageProperty.GetValue(); }
            set { SeachInfoMessageProperty.SetValue(value); }
        }
        #endregion
    }
}
