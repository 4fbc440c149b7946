/*
 * Keeps up to MAX_KEYWORD_COUNT search keywords, newest first, as a list serialized to XML
 * elements. Adding a keyword that is already stored moves it to the front instead of storing it
 * twice.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class BookKeywordLocalInfo
{
		// 검색어를 10개까지 저장가능합니다.
		public const int MAX_KEYWORD_COUNT = 10;
		
		[XmlElement]
		public List<string> CurrentKeywordList = new List<string>();


		public BookKeywordLocalInfo()
		{}
		
		public bool AddKeyword(string Keyword)
		{
				// A null list means nothing is stored and false is returned.
				if(CurrentKeywordList != null)
				{
						bool bExist = false;

						for(int i = 0; i < CurrentKeywordList.Count; i++)
						{
								string keyword = CurrentKeywordList[i];
								if(keyword == Keyword)
								{
										bExist = true;
										break;
								}
						}

						if(bExist)
						{
								CurrentKeywordList.Remove(Keyword);
						}

						// The trim runs after any duplicate is removed, so a word already in a
						// full list drops nothing. A new word in a list of 10 drops the last
						// (oldest) entry first.
						if( CurrentKeywordList.Count >= MAX_KEYWORD_COUNT )
						{
								CurrentKeywordList.RemoveAt(CurrentKeywordList.Count - 1);
						}
						
						CurrentKeywordList.Insert(0, Keyword );

						return true;
				}
				
				return false;
		}

}
