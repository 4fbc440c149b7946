/*
 * Drives the guide book detail window, which shows either one NPC page (SetData) or one collection
 * page (SetData_Collection). SubState switches the visible panel and ViewType records which page
 * is active. Each entry point locks input with the packet wait window and clears ableClick;
 * SetAbleClick, scheduled 0.5s later, undoes both. Prev/Next are rebound on every entry to the NPC
 * or collection handlers, which move through the main window's NPCIdList or BookIdList by
 * currentIndex and wrap at both ends. The reward list is rebuilt from achievement ids, which are
 * kept in m_AchieveIds and m_bookType so RefreshRewardView can rebuild it later.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using ZenteDex.GameData;
using ZenteDex.GameContext;

/// <summary>
/// 길잡이 장부.
/// </summary>
public class RsUIWindowGuideBookDetail : RsUIWindow
{
	/// <summary>
	/// Fetched from this GameObject in OnShowAfter; both SetData methods use it to switch between
	/// the NPC and collection panels.
	/// </summary>
	public RsUISubState SubState;

	public RsUIChildWidgetAlign Widget_Info_Main;

	public GameObject Group_icon_Like;
	public UILabel Label_Like_Value;

	public RsObjectHandler NPC_Handler;
	public UIRect UIrect;
	public RsUIButton Btn_NPC_Visit;
	public UILabel Label_NPC_Title;
	public UILabel Label_NPC_Name;
	public GameObject Group_GFProgressbar;
	public UIProgressBar GF_Progressbar;
	public UILabel Label_GF_Value;
	public UIScrollView Scroll_NPC_Desc;
	public UILabel Label_NPC_Desc;

	public UILabel Label_Page;

	public RsUIChildWidgetAlign Widget_Time_Close_NPC;
	public RsUIChildWidgetAlign Widget_Time_Count_NPC;
	public UILabel Label_Time_Count_NPC;

	public GameObject Sprite_Icon_Complete;
	public RsUIItemIcon Group_Item_Icon;
	public RsUIChildWidgetAlign Widget_Time_Close;
	public RsUIChildWidgetAlign Widget_Time_Count;
	public UILabel Label_Time_Count;
	public UILabel Label_Collection_Name;
	public UIProgressBar Collection_Gauge;
	public UILabel Label_Collection_Gauge_value;
	public UILabel Label_dialogue;

	public UIRect UIrect_Collection;
	public RsUILayoutScrollView CollectionScrollView;
	public UILabel Label_Page_Collection;

	public RsUIButton Btn_Btn_Next;
	public RsUIButton Btn_Btn_Prev;

	public UIRect UIrect_Reward;
	public GameObject Group_Reward;
	public RsUILayoutScrollView RewardScrollView;

	/// <summary>
	/// Reward slot data, refilled by every UpdateRewardLayoutScroll call.
	/// </summary>
	private List<RsUILayoutItem.DrawData> ItemDatas = new List<RsUILayoutItem.DrawData>();
	/// <summary>
	/// Collection item slot data, refilled by every UpdateLayoutItemScroll call.
	/// </summary>
	private List<RsUILayoutItem.DrawData> ItemDatas_CollectionItem = new List<RsUILayoutItem.DrawData>();

	/// <summary>
	/// Position of the shown id in NPCIdList or BookIdList, depending on ViewType. IndexOf returns
	/// -1 for an id not in the list, so the page label would read "0/N".
	/// </summary>
	int currentIndex;
	int mNpcId;
	string npcName;
	string npcPlayerId = string.Empty;
	/// <summary>
	/// Set by SetData and SetData_Collection; OnShowAfter reads it to decide whether to refresh a
	/// collection page.
	/// </summary>
	public BookDetailType ViewType;
	private int m_bookType;

	private List<int> m_AchieveIds = new List<int>();
	/// <summary>
	/// Book id shown last. SetData_Collection compares against it to keep the scroll position, and
	/// RefreshCollection uses it to find the book again.
	/// </summary>
	private int CurrentBookId;

	protected override void OnShowAfter()
	{
		base.OnShowAfter();

		SubState = this.GetComponent<RsUISubState>();

        // Clears the main window's IsClickSlot one second after showing.
        Invoke("ResetIsClickSlot", 1f);

		if(Scroll_NPC_Desc != null)
		{
			Scroll_NPC_Desc.ResetPosition();
		}

		// When new items were received and a collection page is open, it is redrawn with the
		// current book's data.
		if(Constants.GetNewItem && ViewType == BookDetailType.COLLECTION)
        {
			RefreshCollection();
		}
    }

	void ResetIsClickSlot()
    {
		RsUIMode.WindowGuideBookMain.IsClickSlot = false;
	}

	/// <summary>
	/// The Prev/Next handlers return at once while this is false and set it false before moving. It
	/// is set back to true only by SetAbleClick.
	/// </summary>
	bool ableClick = false;		// 가이드북에서 바로바로 클릭하는 경우 오류가 있어서 일정 시간 텀을 줌.

	// NPC정보 출력.
	public void SetData(int npcId)
	{
		// The window is shown before it is filled.
		if (!IsShowWindow)
			ShowWindow();

		SubState.SetState(eRsUISubState.Book_Info_NPC, false);

		ViewType = BookDetailType.NPC;

		// Both branches below schedule SetAbleClick, which releases this lock after 0.5s.
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

		mNpcId = npcId;

		currentIndex = RsUIMode.WindowGuideBookMain.NPCIdList.IndexOf(npcId);

		if (Scroll_NPC_Desc != null)
		{
			Scroll_NPC_Desc.ResetPosition();
		}

		// If no NPC data exists, only the click delay and realign run, and the labels keep the
		// previous page's content.
		var data = DBC_NpcData.GetData(npcId, true);
		if(data != null)
        {
			// These may have been hidden by an earlier NPC without a GF table, so they are
			// re-enabled before that check runs again.
			RsUtil.SetActive(Label_NPC_Title, true);
			RsUtil.SetActive(Group_icon_Like, true);
			RsUtil.SetActive(Group_GFProgressbar, true);

			npcName = data.NpcName;
			// Kept for Res_NpcVisit, which sends it in the visit request.
			npcPlayerId = data .NpcPlayerId;

			// 캐릭터 등장
			SpawnNPC(npcId);

			// GF레벨.
			int gfLevel = RsGlobalUserMgr.Get.MyData.GFInfo.GetGFLevelByNPCId(npcId);

			// 연대노트 아이디(npcId)를 기준으로 경험치.
			float currentLevelExp = gfLevel <= 1 ? 0 : DBC_GFTable.GetData(gfLevel, true).GFExp;
			float currentGFExp = RsGlobalUserMgr.Get.MyData.GFInfo.GetGFExp(npcId); // 현재 경험치
			float nextLevelExp = RsGlobalUserMgr.Get.MyData.GFInfo.GetNextEXP((int)currentGFExp); // 다음 연대레벨에 필요한 경험치.

			// 연대 레벨.
			RsUtil.SetLabelText(Label_Like_Value, string.Format("{0}", gfLevel));

			// 캐릭터 이름.
			RsUtil.SetLabelText(Label_NPC_Name, data.NpcName);
			// 캐릭터 소개.
			RsUtil.SetLabelText(Label_NPC_Desc, data.NpcDesc);

			// NPCs without a GF table hide the title, the like icon and the progress bar.
			if(data.IsGFTable)
            {
				DBC_GFTable gfData = DBC_GFTable.GetData(gfLevel, true);
				if(gfData != null)
                {
					RsUtil.SetLabelText(Label_NPC_Title, gfData.GFName);

					// At or above the maximum, the bar is full and shows MAX instead of a ratio.
					if(currentGFExp >= RsNetGameData.Get.GF_MAX_EXP)
					{
						RsUtil.SetLabelText(Label_GF_Value, string.Format("{0}", "MAX"));
						GF_Progressbar.value = 1;
					}
					else
					{
						RsUtil.SetLabelText(Label_GF_Value, string.Format("{0}/{1}", currentGFExp, nextLevelExp));
						// Progress within the current level. For example, a level start of 100, a
						// next threshold of 300 and current exp of 200 give (200-100)/(300-100) =
						// 0.5.
						float gfExp = (currentGFExp - currentLevelExp) / (nextLevelExp - currentLevelExp);
						GF_Progressbar.value = gfExp;
					}
				}
			}
            else
            {
				RsUtil.SetActive(Label_NPC_Title, false);
				RsUtil.SetActive(Group_icon_Like, false);
				RsUtil.SetActive(Group_GFProgressbar, false);
			}

			// 방문버튼 출력 유무.
			if(data.VisitRoom && CDFriend.Get.IsVisitableNPC(data.NpcPlayerId))
            {
				// The handler is added only when the NPC can be visited. The else branch clears
				// the list, so a hidden button keeps no handler.
				EventDelegate ed = new EventDelegate(this, "OnClick_VisitNPC");
				EventDelegate.Add(Btn_NPC_Visit.onClick, ed);

				RsUtil.SetActive(Btn_NPC_Visit, true);
			}
            else
            {
				Btn_NPC_Visit.onClick.Clear();

				RsUtil.SetActive(Btn_NPC_Visit, false);
			}

			// 우측 이동 버튼 처리.
			int currentPage = currentIndex + 1;
			int totalPage = RsUIMode.WindowGuideBookMain.NPCIdList.Count;
			RsUtil.SetLabelText(Label_Page, string.Format("{0}/{1}", currentPage, totalPage));

			// Clearing before adding replaces any collection handlers that SetData_Collection
			// bound to the same buttons.
			Btn_Btn_Prev.onClick.Clear();
			EventDelegate ed_prev = new EventDelegate(this, "OnClick_Prev");
			EventDelegate.Add(Btn_Btn_Prev.onClick, ed_prev);

			Btn_Btn_Next.onClick.Clear();
			EventDelegate ed_next = new EventDelegate(this, "OnClick_Next");
			EventDelegate.Add(Btn_Btn_Next.onClick, ed_next);

			Invoke("SetAbleClick", 0.5f);

			// An empty StartDate means no period. If parsing fails, the value stays MinValue. For
			// example, a valid start with a bad end leaves endDate at MinValue, so the book shows
			// as closed.
			if (RsUIMode.WindowGuideBookMain.BookDataDic.TryGetValue(npcId, out DBC_BookData bookData))
			{
				DateTime startDate = DateTime.MinValue;
				DateTime endDate = DateTime.MinValue;

				if (bookData.StartDate == string.Empty)
				{
					startDate = DateTime.MinValue;
					endDate = DateTime.MinValue;
				}
				else
				{
					try
					{
						startDate = RsUtil.StringToDateTime(bookData.StartDate, Constants.DBC_DATE_FORMAT);
						endDate = RsUtil.StringToDateTime(bookData.EndDate, Constants.DBC_DATE_FORMAT);
					}
					catch (Exception)
					{

					}
				}

				// There are three states: with no period both widgets are hidden, before the end a
				// countdown is shown, and after the end the closed marker is shown.
				if (startDate == DateTime.MinValue)
				{
					RsUtil.SetActive(Widget_Time_Close_NPC, false);
					RsUtil.SetActive(Widget_Time_Count_NPC, false);
				}
				else if (RsNetwork.CalculateServerUtcNow < endDate)
				{
					RsUtil.SetActive(Widget_Time_Close_NPC, false);
					RsUtil.SetActive(Widget_Time_Count_NPC, true);
					RsUtil.SetLabelText(Label_Time_Count_NPC, RsUtil.GetRemainTime(endDate));

					Widget_Time_Count_NPC.ReAlign();
                }
                else
                {
					RsUtil.SetActive(Widget_Time_Close_NPC, true);
					RsUtil.SetActive(Widget_Time_Count_NPC, false);
                }

				// The reward group is shown only if the book lists achievements.
				if(bookData.AchieveIdsArray.Length > 0)
                {
					RsUtil.SetActive(Group_Reward, true);

					UpdateRewardLayoutScroll(bookData.AchieveIdsArray, bookData.BookType);
					if(Widget_Info_Main != null)
                    {
						Widget_Info_Main.ReAlign();
					}
				}
                else
                {
					RsUtil.SetActive(Group_Reward, false);
					if(Widget_Info_Main != null)
					{
						Widget_Info_Main.ReAlign();
					}
				}
			}
		}
		else
		{
			Invoke("SetAbleClick", 0.5f);
		}

		// Realigns once more after all the widget toggles above.
		if(Widget_Info_Main != null)
        {
			Widget_Info_Main.ReAlign();
        }
	}

	/// <summary>
	/// The ids and book type are stored so that RefreshRewardView can rebuild the same list. The
	/// ids are copied into a new List.
	/// </summary>
	private void UpdateRewardLayoutScroll(int[] AchieveIds, int bookType)
    {
		m_AchieveIds = new List<int>(AchieveIds);
		m_bookType = bookType;

		ItemDatas.Clear();

		// 최초 생성할 때, 항목을 모두 만들었기 때문에 항목들은 모두 지운다.
		RewardScrollView.ClearLayout(withDrawItem: false);

		// 시작 위치를 초기화 한다.
		RewardScrollView.ClearStartPosition();

		// 드로우 타입에 슬롯 데이터를 넣어준다.
		for (int i = 0; i < AchieveIds.Length; i++)
		{
			// Ids with no achievement info get no slot. Completed or reward-claimed achievements
			// are always listed. Unfinished ones with a time limit are listed only while server
			// time is within the start and end times, ends included. Unfinished ones without a
			// limit are always listed.
			var achiveInfo = RsGlobalUserMgr.Get.MyData.Achievement.GetAchievementInfo(AchieveIds[i]);

			bool isAdd = false;

			if(achiveInfo != null)
            {
				if (!achiveInfo.IsEnableComplete && !achiveInfo.RewardComplete)
				{
					if (achiveInfo.mStartLimitTime > 0)
					{
						// Current server time: the client clock plus the offset taken from the last
						// packet.
						DateTime curDateTimeGMT = RsNetwork.CalculateServerUtcNow;
						DateTime startTime = RsUtil.UnixTimeStampToDateTime(achiveInfo.mStartLimitTime);
						DateTime endTime = RsUtil.UnixTimeStampToDateTime(achiveInfo.mEndLimitTime);

						if (curDateTimeGMT >= startTime && curDateTimeGMT <= endTime)
						{
							isAdd = true;
						}
						else
						{
							isAdd = false;
						}
					}
					else
					{
						isAdd = true;
					}
				}
                else
                {
					isAdd = true;
                }
            }
            

			if (isAdd)
			{
				ItemDatas.Add(new RsUILayoutBookNPCRewardSlot.ItemSlotData(achiveInfo, bookType, UIrect_Reward));
			}
		}

		// The first argument is true, which keeps the current scroll position while the slots are
		// replaced.
		RewardScrollView.AutoSettingLayout(true, ItemDatas.Count, ItemDatas);
		RewardScrollView.EventExecuteUpdateInfos();
	}

	/// <summary>
	/// The list is rebuilt only when the changed achievement belongs to the book now shown.
	/// </summary>
	public void RefreshRewardView(int achieveId)
    {
		if(m_AchieveIds != null && m_AchieveIds.Count > 0)
        {
			if(m_AchieveIds.Contains(achieveId))
            {
				UpdateRewardLayoutScroll(m_AchieveIds.ToArray(), m_bookType);
            }
        }
    }

	/// <summary>
	/// Ends the delay begun by SetData or SetData_Collection: buttons react again and the packet
	/// wait lock is released.
	/// </summary>
	void SetAbleClick()
    {
		ableClick = true;

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);
	}

	void SpawnNPC(int npcId)
	{
		// The previous model is removed before the new NPC is configured, so only one model is
		// displayed, clipped to UIrect.
		NPC_Handler.DespawnObject();
		NPC_Handler.ClippingRectFirst = UIrect;
		NPC_Handler.SetDisplayType(RsObjectHandler.eDisplay.Npc);
		NPC_Handler.DisplayNpcID = npcId;

		NPC_Handler.SettingStartAnimInfo(Ref_AnimationLists.stand01, string.Empty, RsSkelAnimControl.ePlayType.Normal, true, Ref_AnimationLists.Max);
		NPC_Handler.SpawnObject();
	}

	/// <summary>
	/// npc 방문
	/// </summary>
	void OnClick_VisitNPC()
	{
		// Asks for confirmation with the NPC's name; Res_NpcVisit receives the answer.
		RsString.MsgBox(Ref_MessageBox.Npc_Field_Visit_Ask, Res_NpcVisit, npcName);
	}

	void Res_NpcVisit(RsUIMessageBox msgBox, Type_MessageBoxResult result)
	{
		if (result != Type_MessageBoxResult.Ok)
			return;

		// The visit request goes out only when the box is confirmed with Ok.
		RsTask.Get.Request(RsRequest._User_Visit(npcPlayerId));
	}

	// 컬렉션 정보.
	public void SetData_Collection(CDGuideBookData bookData)
	{
		if (!IsShowWindow)
			ShowWindow();

		SubState.SetState(eRsUISubState.Book_Info_Collection, false);

		ViewType = BookDetailType.COLLECTION;

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, true);

		// This must be computed before CurrentBookId is overwritten. It lets a redraw of the same
		// book, such as RefreshCollection, keep its scroll position, while a different book starts
		// at the top.
		bool sameBookId = CurrentBookId == bookData.BookId;
		CurrentBookId = bookData.BookId;

		currentIndex = RsUIMode.WindowGuideBookMain.BookIdList.IndexOf(bookData.BookId);

		// 수집완료 체크.
		RsUtil.SetActive(Sprite_Icon_Complete, bookData.isComplete);

		// 아이콘 처리
		Group_Item_Icon.SetItem(bookData.Collection_ItemId, Ref_IconDataType.ITEM);

		// Uses the same three states as the NPC page: no end date, counting down, or closed.
		if (bookData.endDate == DateTime.MinValue)
		{
			RsUtil.SetActive(Widget_Time_Close, false);
			RsUtil.SetActive(Widget_Time_Count, false);
		}
		else if (RsNetwork.CalculateServerUtcNow < bookData.endDate)
		{
			RsUtil.SetActive(Widget_Time_Close, false);
			RsUtil.SetActive(Widget_Time_Count, true);
			RsUtil.SetLabelText(Label_Time_Count, RsUtil.GetRemainTime(bookData.endDate));

			Widget_Time_Count.ReAlign();
		}
		else
		{
			RsUtil.SetActive(Widget_Time_Close, true);
			RsUtil.SetActive(Widget_Time_Count, false);
		}

		// 컬렉션 이름.
		RsUtil.SetLabelText(Label_Collection_Name, bookData.Collection_Name);

		// 컬렉션 진행정보.
		Collection_Gauge.value = bookData.ProgressValue / (float)bookData.TargetValue;
		// The gauge fill is progress over target; for example, 3 of 10 gives 0.3 and the label
		// reads "3/10".
		RsUtil.SetLabelText(Label_Collection_Gauge_value, string.Format("{0}/{1}", bookData.ProgressValue, bookData.TargetValue));

		// 컬렉션 설명.
		RsUtil.SetLabelText(Label_dialogue, bookData.Collection_Desc);

		// 우측 이동 버튼 처리.
		int currentPage = currentIndex + 1;
		int totalPage = RsUIMode.WindowGuideBookMain.BookIdList.Count;
		RsUtil.SetLabelText(Label_Page_Collection, string.Format("{0}/{1}", currentPage, totalPage));

		// Rebinds the shared buttons to the collection handlers, replacing the NPC ones.
		Btn_Btn_Prev.onClick.Clear();
		EventDelegate ed_prev = new EventDelegate(this, "OnClick_Collection_Prev");
		EventDelegate.Add(Btn_Btn_Prev.onClick, ed_prev);

		Btn_Btn_Next.onClick.Clear();
		EventDelegate ed_next = new EventDelegate(this, "OnClick_Collection_Next");
		EventDelegate.Add(Btn_Btn_Next.onClick, ed_next);

		Invoke("SetAbleClick", 0.5f);

		// 리스트 출력.
		UpdateLayoutItemScroll(bookData.CollectionIds, sameBookId);

		// If no table row exists, Group_Reward keeps whatever state the previous page left.
		DBC_BookData dbc_bookData = DBC_BookData.GetData(bookData.BookId, true);
		if (dbc_bookData != null)
		{
			if(dbc_bookData.AchieveIdsArray.Length > 0)
			{
				RsUtil.SetActive(Group_Reward, true);

				UpdateRewardLayoutScroll(dbc_bookData.AchieveIdsArray, dbc_bookData.BookType);
				if(Widget_Info_Main != null)
				{
					Widget_Info_Main.ReAlign();
				}
			}
			else
			{
				RsUtil.SetActive(Group_Reward, false);
				if(Widget_Info_Main != null)
				{
					Widget_Info_Main.ReAlign();
				}
			}
		}

		if(Widget_Info_Main != null)
        {
			Widget_Info_Main.ReAlign();
        }
	}

	/// <summary>
	/// Does nothing if the current book id has no entry in the main window's dictionary.
	/// </summary>
	public void RefreshCollection()
    {
		if(RsUIMode.WindowGuideBookMain.CollectionBookDataDic.TryGetValue(CurrentBookId, out CDGuideBookData data))
        {
			SetData_Collection(data);
        }
    }

	// 레이아웃 스크롤
	void UpdateLayoutItemScroll(List<int> CollectionIds, bool saveScrollPos = false)
	{
		ItemDatas_CollectionItem.Clear();

		// 최초 생성할 때, 항목을 모두 만들었기 때문에 항목들은 모두 지운다.
		CollectionScrollView.ClearLayout(withDrawItem: false);

		// 시작 위치를 초기화 한다.
		CollectionScrollView.ClearStartPosition();

		// 드로우 타입에 슬롯 데이터를 넣어준다.
		for (int i = 0; i < CollectionIds.Count; i++)
		{
			ItemDatas_CollectionItem.Add(new RsUILayoutGuideBookCollectionItemSlot.ItemSlotData(CollectionIds[i], UIrect_Collection));
		}

		CollectionScrollView.AutoSettingLayout(saveScrollPos, ItemDatas_CollectionItem.Count, ItemDatas_CollectionItem);
	}

	#region "NPC상세 이동 버튼 처리"
	/// <summary>
	/// 이전 NPC상세 보기.
	/// </summary>
	void OnClick_Prev()
	{
		// Ignored during the delay after a page change.
		if (ableClick == false)
			return;

		ableClick = false;
		int indexByNPCId = 0;
		// Index 0 wraps to the last NPC in the list.
		if (currentIndex == 0)
		{
			indexByNPCId = RsUIMode.WindowGuideBookMain.NPCIdList[RsUIMode.WindowGuideBookMain.NPCIdList.Count - 1];
		}
		else
		{
			indexByNPCId = RsUIMode.WindowGuideBookMain.NPCIdList[currentIndex - 1];
		}

		// A locked NPC is skipped: currentIndex steps back, ableClick is restored, and the method
		// calls itself. For example, with [a, b, c], index 0, c locked and b owned, the first call
		// moves to index 2 and the second shows b.
		if (RsGlobalUserMgr.Get.MyData.GFInfo.CheckHaveNPC(indexByNPCId) == true)
		{
			SetData(indexByNPCId);
		}
		else
		{
			// 잠겨 있는 NPC는 넘어가는 처리.
			if (currentIndex == 0)
			{
				currentIndex = RsUIMode.WindowGuideBookMain.NPCIdList.Count - 1;
			}
			else
			{
				--currentIndex;
			}

			ableClick = true;
			OnClick_Prev();
		}
	}

	/// <summary>
	/// 다음 NPC 상세 보기.
	/// </summary>
	void OnClick_Next()
	{
		if (ableClick == false)
			return;
		

		ableClick = false;

		int indexByNPCId = 0;

		// The last index wraps to the first NPC.
		if (currentIndex == RsUIMode.WindowGuideBookMain.NPCIdList.Count - 1)
		{
			indexByNPCId = RsUIMode.WindowGuideBookMain.NPCIdList[0];
		}
		else
		{
			indexByNPCId = RsUIMode.WindowGuideBookMain.NPCIdList[currentIndex + 1];
		}

		// Mirrors OnClick_Prev: a locked NPC advances currentIndex and the method recurses until
		// an owned NPC is found.
		if (RsGlobalUserMgr.Get.MyData.GFInfo.CheckHaveNPC(indexByNPCId) == true)
		{
			SetData(indexByNPCId);
		}
		else
		{
			// 잠겨 있는 NPC는 넘어가는 처리.
			if (currentIndex == RsUIMode.WindowGuideBookMain.NPCIdList.Count - 1)
			{
				currentIndex = 0;
			}
			else
			{
				++currentIndex;
			}

			ableClick = true;
			OnClick_Next();
		}
	}
	#endregion

	#region "컬렉션 상세 이동 버튼 처리"
	/// <summary>
	/// 이전 컬렉션 상세 보기.
	/// </summary>
	public void OnClick_Collection_Prev()
	{
		if (ableClick == false)
			return;

		ableClick = false;

		int indexByBookId = 0;

		// Wraps like the NPC version, but does not skip entries. A book id missing from the
		// dictionary leads to no page change.
		if (currentIndex == 0)
		{
			indexByBookId = RsUIMode.WindowGuideBookMain.BookIdList[RsUIMode.WindowGuideBookMain.BookIdList.Count - 1];
		}
		else
		{
			indexByBookId = RsUIMode.WindowGuideBookMain.BookIdList[currentIndex - 1];
		}

		if (RsUIMode.WindowGuideBookMain.CollectionBookDataDic.TryGetValue(indexByBookId, out CDGuideBookData tempData))
		{
			SetData_Collection(tempData);
		}
	}

	/// <summary>
	/// 다음 컬렉션 상세 보기.
	/// </summary>
	public void OnClick_Collection_Next()
	{
		if (ableClick == false)
			return;

		ableClick = false;

		int indexByBookId = 0;

		// The last book wraps to the first.
		if (currentIndex == RsUIMode.WindowGuideBookMain.BookIdList.Count - 1)
		{
			indexByBookId = RsUIMode.WindowGuideBookMain.BookIdList[0];
		}
		else
		{
			indexByBookId = RsUIMode.WindowGuideBookMain.BookIdList[currentIndex + 1];
		}

		if (RsUIMode.WindowGuideBookMain.CollectionBookDataDic.TryGetValue(indexByBookId, out CDGuideBookData tempData))
		{
			SetData_Collection(tempData);
		}
	}
	#endregion

}
