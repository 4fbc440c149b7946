using UnityEngine;
using System.Collections.Generic;
using ZenteDex.GameData;

public class RsCollectionSearchManager : MonoBehaviour {
	private static RsCollectionSearchManager mInstance;

	public UIInput InputBox_itemsearch;
	public RsUIButton Btn_search;
	public UIRect ParentRect;
    public RsUILayoutScrollView SearchLayoutScrollView;
	
	public List<RsUIMarketKeywordHandler> m_KeywordList = new List<RsUIMarketKeywordHandler>();
	public RsUIChildWidgetAlign m_KeywordAlign;
	
	private List<RsUILayoutItem> LayoutItems = new List<RsUILayoutItem>();
    private List<RsUILayoutItem.DrawData> SearchItemDatas = new List<RsUILayoutItem.DrawData>();

    //이전에 검색했던 키워드.
    public string CurrentSearchValue = string.Empty;
	
	
	private int ItemId;

	public static RsCollectionSearchManager Get
	{
		get{ return mInstance; }
		set{ mInstance = value; } 
	}
	/// <summary>
	/// 최초 생성 될 때 발생하는 함수. .
	/// </summary>
	void Awake () {
		// The last object to wake becomes the static instance, and init sets it again.
		mInstance = this;
	}

	public void OnToggleChange(UIToggle toggle)
	{
		if(toggle.value) 
		{
			init();
		}
		else
		{
			// The toggle being turned off only hides the keyword widget and leaves the search
			// results in place.
			ZenteDex.GameContext.CDGuidebookMain.Get.IsShowKeywordWidget = false;
		}
	}
	
	//초기화
	public void init()
	{
		mInstance = this;
        RsGlobalUserMgr.Get.MyData.GuideBookNewIconShow = false;

		//메인 화면에서의 Panel의 세팅.
		ZenteDex.GameContext.CDGuidebookMain.Get.SetSearchInfo(ZenteDex.GameContext.CDGuidebookMain.eSearchInfoState.SearchReady);
		
		//서치 상태가 준비인 상태이고 등록이 됬다면 초기화 하자.
        if (InputBox_itemsearch != null)
        {
            InputBox_itemsearch.value = string.Empty;
        }

        //초기화
        if (LayoutItems != null)
        {
            LayoutItems.Clear();
        }
        if (SearchLayoutScrollView != null)
        {
            SearchLayoutScrollView.ClearLayout(false);
        }


        //키워드 
        SettingKeywordList();
	}	
	
	//입력 값 있는지 파악하고 Search
	public void OnSubmit()
	{
		ShowSearchProductWindow(InputBox_itemsearch.value.ToString());
	}

	public void ShowSearchProductWindow( string str )
	{
		if(string.IsNullOrEmpty(str))
		 	return;

		CurrentSearchValue = str;

		// A null item table leaves the previous results and the search state untouched.
		// CurrentSearchValue is already set to the new text at this point.
		List<DBC_ItemData> allList = DBC_ItemData.GetAll();
		if( allList == null ) 
			return;

		List<DBC_ItemData> searchResult = new List<DBC_ItemData>();


		for( int i = 0; i < allList.Count; ++i ){
			DBC_ItemData data = allList[i];


			// This is an ordinal substring match, case-sensitive, with no trimming of the input.
			if( data.Name.Contains(str) )
			{
                //능력도감 에서 보여주는 아바타만 추가하기 
                // data.IsShow == true 이 값을 모든 정책이 들어간곳에 사용 필드값으로 사용하였으나.
                // 한번이라도 오픈한 컨텐츠는 for test 데이터를 출력해줘야 하는 문제가 있어
                // 표준 함수로 필드 값을 조합하여 테스트 옵션에서 보여줄지 확인 추가
                if (data.BookIsShow && RsUtil.IsDBCShow(data.IsShow, data.IsTestData) )
                {
                    //검색 결과 리스트에 추가
                    searchResult.Add(data);
                }
				
			}
		}

		//검색한 리스트 정렬
		searchResult.Sort( (left, right) =>{
			// Results are ordered by ascending SortIndex. List.Sort is not stable, so items with
			// equal SortIndex may come out in any order.
			int left_sortIndex = left.SortIndex;
			int right_sortIndex = right.SortIndex;

			if ( left_sortIndex < right_sortIndex) return -1;
			else if ( left_sortIndex > right_sortIndex) return 1;

			return 0;
		});

		//리스트 젂체 지우기
		if( LayoutItems != null ){
			LayoutItems.Clear();
        }
        if (SearchLayoutScrollView != null)
        {
            SearchLayoutScrollView.ClearLayout(false);
        }
        
        
        // Old results are cleared before the list is rebuilt, so an empty result leaves the view
        // empty and sets SearchFail.
        SearchItemDatas.Clear();
		if(searchResult.Count > 0)
		{
		
			for(int i =0; i < searchResult.Count; i++)
			{
				SearchItemDatas.Add(new RsUILayoutSearchItemSlot.ItemData(searchResult[i].ItemId,searchResult[i].Name, ParentRect ));

			}
            if (SearchLayoutScrollView != null)
            {
                SearchLayoutScrollView.AutoSettingLayout(false, SearchItemDatas.Count, SearchItemDatas);
            }
			
			//성공적으로 잘 등록 된 상태
			ZenteDex.GameContext.CDGuidebookMain.Get.SetSearchInfo(ZenteDex.GameContext.CDGuidebookMain.eSearchInfoState.SearchSuccess);
			
			// Only searches that find something are stored as recent keywords.
			SaveCurrentKeyWord();
		}
		//없으면,
		else
		{
			//검색 결과가 없는 상태
			ZenteDex.GameContext.CDGuidebookMain.Get.SetSearchInfo(ZenteDex.GameContext.CDGuidebookMain.eSearchInfoState.SearchFail);
		}

		// Passing false hides the keyword widget while results are shown, but the keyword slots
		// are still refreshed.
		SettingKeywordList(false);
	}
	
	public void ResetInput()
	{
		init();
	}
	
	//입력 값 변경 될 때마다 제목 설정!
	public void OnChangeInput(UIInput label)
	{
		// Clearing the input fully goes back to the ready state with the keywords showing.
		// Non-empty edits do not trigger a search here; OnSubmit does.
		if(label.value.Length < 1)
		{
			if(LayoutItems != null)
			{
				LayoutItems.Clear();
            }
            if (SearchLayoutScrollView != null)
            {
                SearchLayoutScrollView.ClearLayout(false);
            }

            //검색 값이 아무것도 없는 상태를 만든다.
            ZenteDex.GameContext.CDGuidebookMain.Get.SetSearchInfo(ZenteDex.GameContext.CDGuidebookMain.eSearchInfoState.SearchReady);

            SettingKeywordList();

			return;
		}

	}
	
	
	public void SettingKeywordList(bool IsShow = true)
	{
		int keywordCount = RsGlobalLocalDBMgr.Get.BookKeywordLocal.CurrentKeywordList.Count;
		// The widget is shown only when IsShow is true and at least one keyword is stored.
		ZenteDex.GameContext.CDGuidebookMain.Get.IsShowKeywordWidget = (IsShow && keywordCount > 0);
		
		//등록된 키워드 갯수에 맞게 키워드를 등록해준다.
		if( m_KeywordList != null ){
			List<string> currentKeywordList = RsGlobalLocalDBMgr.Get.BookKeywordLocal.CurrentKeywordList;
			if( currentKeywordList != null ){
				for( int loop = 0 ; loop < currentKeywordList.Count ; loop ++ ){
					
					// When there are more stored keywords than slots, the extra keywords are not
					// shown.
					if( m_KeywordList.Count > loop ){
						if( m_KeywordList[loop] != null ){
							RsUtil.SetActive( m_KeywordList[loop], true);
							
							//키워드 저장
							if( m_KeywordList[loop].KeywordLabel != null ){
								m_KeywordList[loop].KeywordLabel.text = currentKeywordList[loop];
							}
						}
					}
				}
				
				//남은키워드 비우기
				if( m_KeywordList.Count > currentKeywordList.Count ){
					for( int loop = currentKeywordList.Count ; loop < m_KeywordList.Count ; loop ++ ){
						RsUtil.SetActive( m_KeywordList[loop], false);
					}
				}
			}
			
			// The realign is delayed slightly, presumably so it runs after the slots change active
			// state and not in the same frame.
			Invoke( "ReAlign", 0.02f );
		}
	}
	
	private void ReAlign()
	{
		if( m_KeywordAlign != null ){
			m_KeywordAlign.ReAlign();
		}
	}
	
	//touch로 키워드 텍스트를 받아 job 찾기.
	public void SearchItemByKeyword( string keyword )
	{
		if( InputBox_itemsearch != null ){
			InputBox_itemsearch.value = keyword;

			//바로 검색 버튼 클릭한 대신에 바로 검색 동작!
			OnSubmit();
		}
	}
	
	//직업을 찾고 난뒤에 키워드를 등록한다.
	public void SaveCurrentKeyWord()
	{
		if( !string.IsNullOrEmpty(CurrentSearchValue)){
			if( RsGlobalLocalDBMgr.Get.BookKeywordLocal != null ){
				//등록 성공 시 로컬DB 저장
				bool isAdd = RsGlobalLocalDBMgr.Get.BookKeywordLocal.AddKeyword( CurrentSearchValue );
				// The local DB is written only when AddKeyword reports that something was added.
				if( isAdd ){
					RsGlobalLocalDBMgr.Get.SaveBookKeywordLocalInfo();
				}
			}
		}
		
		//갱신 정렬
		if( m_KeywordAlign != null ){
			m_KeywordAlign.ReAlign();
		}
	}
}
