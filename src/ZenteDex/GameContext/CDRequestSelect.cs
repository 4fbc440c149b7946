/*
 * Holds the state behind a search-request screen: a list of up to MAX_KEYWORD_COUNT search
 * keywords, newest first, plus the flags and message that drive a search info panel. Get creates
 * one shared instance on first use, so every caller reads and writes the same list and properties.
 * AddKeyword keeps the keyword history in order. SetSearchInfo maps a search state onto the
 * panel's visibility, its result flag and its message text.
 */
using System.Collections.Generic;
using ZenteDex.GameData;
using UnityEngine;
using EZData;

namespace ZenteDex.GameContext {
	public class CDRequestSelect : EZData.Context {
		// 상수.
		public const int MAX_KEYWORD_COUNT = 6;

		// 인스턴스.
		static CDRequestSelect m_instance = null;
		/// <summary>
		/// Created on first access; every later call returns the same object, so all callers share
		/// one keyword list and one set of flags.
		/// </summary>
		public static CDRequestSelect Get {
			get {
				if (m_instance == null) {
					m_instance = new CDRequestSelect();
				}
				return m_instance;
			}
		}

		// 볼리불변수.

		private readonly PropertyBool _privateIsShowSearchInfoProperty = new PropertyBool();
		public PropertyBool IsShowSearchInfoProperty {
			get {
				return this._privateIsShowSearchInfoProperty;
			}
		}
		public bool IsShowSearchInfo {
			get {
				return this.IsShowSearchInfoProperty.GetValue();
			}
			set {
				this.IsShowSearchInfoProperty.SetValue(value);
			}
		}
		private readonly PropertyBool _privateIsSearchResultProperty = new PropertyBool();
		public PropertyBool IsSearchResultProperty {
			get {
				return this._privateIsSearchResultProperty;
			}
		}
		public bool IsSearchResult {
			get {
				return this.IsSearchResultProperty.GetValue();
			}
			set {
				this.IsSearchResultProperty.SetValue(value);
			}
		}

		private readonly PropertyString _privateSeachInfoMessageProperty = new PropertyString();
		public PropertyString SeachInfoMessageProperty {
			get {
				return this._privateSeachInfoMessageProperty;
			}
		}
		public string SeachInfoMessage {
			get {
				return this.SeachInfoMessageProperty.GetValue();
			}
			set {
				this.SeachInfoMessageProperty.SetValue(value);
			}
		}

		private readonly PropertyBool _privateIsShowKeywordWidgetProperty = new PropertyBool();
		public PropertyBool IsShowKeywordWidgetProperty {
			get {
				return this._privateIsShowKeywordWidgetProperty;
			}
		}
		public bool IsShowKeywordWidget {
			get {
				return this.IsShowKeywordWidgetProperty.GetValue();
			}
			set {
				this.IsShowKeywordWidgetProperty.SetValue(value);
			}
		}

		// 멤버 변수.
		public List<string> RequestKeywordList = new List<string>();	// 검색어 모음.

		// 생성자.
		public CDRequestSelect()
		{
		}

		// 멤버 함수.
		public bool AddKeyword(string Keyword) {
			// A keyword that is already present moves to the front instead of appearing twice.
			// When the list is full, the last (oldest) entry is dropped first. Example:
			// [a,b,c,d,e,f] plus c removes c, leaving five entries, so nothing is trimmed and the
			// result is [c,a,b,d,e,f]. [a,b,c,d,e,f] plus g drops f and gives [g,a,b,c,d,e].
			if (null == this.RequestKeywordList) {
				return false;
			}
			bool IsExist = false;
			for (int i = 0; i < RequestKeywordList.Count; ++i) {
				string str = this.RequestKeywordList[i];
				if (str == Keyword) {
					IsExist = true;
					break;
				}
			}
			if (IsExist) {
				this.RequestKeywordList.Remove(Keyword);
			}
			// 꽉차눼 뒤에오는거 하나 지우자
			if (this.RequestKeywordList.Count >= MAX_KEYWORD_COUNT) {
				this.RequestKeywordList.RemoveAt(this.RequestKeywordList.Count-1);
			} 
			this.RequestKeywordList.Insert(0, Keyword);
			return true;
		}

		// 검색정보 보여줌.
		public void SetSearchInfo(eSearchInfoState SearchInfoState) {
			// States without a case change nothing. SearchSuccess only hides the panel and leaves
			// the previous message and result flag as they were.
			switch (SearchInfoState) {
				case eSearchInfoState.SearchReady:
					this.IsShowSearchInfo = true;
					this.IsSearchResult = true;
					this.SeachInfoMessage = RsString.Get(Ref_GameString.Market_BuyList_Keyword);
					break;
				case eSearchInfoState.SearchSuccess:
					this.IsShowSearchInfo = false;
					break;
				case eSearchInfoState.SearchFail:
					this.IsShowSearchInfo = true;
					this.IsSearchResult = false;
					this.SeachInfoMessage = RsString.Get(Ref_GameString.Market_BuyList_Noname);
					break;
			}
		}
	}
}
