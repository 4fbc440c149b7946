using UnityEngine;

namespace ZenteDex.GameContext
{
	/// 마켓 키워드에 대한 Context를 관리하는 Class
	public class KeywordLocalInfo
	{
		/// <summary>
		/// 최대 지정 가능 키워드 수
		/// </summary>
		public const int MAX_KEYWORD_COUNT = 6;
		
		/// <summary>
		/// 마켓 키워드 리스트(최대 6개, 6개가 넘으면 마지막걸(6번)은 지워지고 새로 저장된다.)
		/// </summary>
		public KeywordLocalInfo()
		{
		}
		
		/// <summary>
		/// 마켓 키워드 리스트(최대 6개)
		/// 0번 index 가 최신 List(가장 마지막에 저장한 List)
		/// 6개가 넘으면 마지막걸(6번)은 지워지고 새로 저장된다.(가장 오래된 팝업일때에는 작동하지 않는다.)
		/// </summary>
		public System.Collections.Generic.List<string> CurrentKeywordList = new System.Collections.Generic.List<string>();
		
		/// <summary>
		/// 키워드 추가
		/// </summary>
		public bool AddKeyword(string Keyword)
		{
			// Same most-recent-first order as CDMarket.AddKeyword: duplicates move to the front,
			// and the oldest entry at the end is dropped once 6 are stored.
			if(CurrentKeywordList != null)
			{
				// 이미 존재하는지 체크하여 있으면 삭제 시킨다.
				bool bIsExistKeyword = false;
				for(int i = 0 ; i < CurrentKeywordList.Count ; i ++)
				{
					string SearchStr = CurrentKeywordList[i];
					if(SearchStr == Keyword)
					{
						bIsExistKeyword = true;
						break;
					}
				}
				if(true == bIsExistKeyword)
				{
					CurrentKeywordList.Remove(Keyword);
				}
				
				// 추가할때 6개이상의 리스트가 있을경우 마지막 리스트를 삭제 시킨다.(가장 오래된 팝업일때에는 작동하지 않는다.)
				if(MAX_KEYWORD_COUNT <= CurrentKeywordList.Count)
				{
					CurrentKeywordList.RemoveAt(CurrentKeywordList.Count - 1);
				}
				
				// 추가할때는 가장 최신이므로 제일 처음에 추가시키도록 한다.
				CurrentKeywordList.Insert(0, Keyword);
				
				return true;
			}
			
			return false;
		}
	}
} // ZenteDex
