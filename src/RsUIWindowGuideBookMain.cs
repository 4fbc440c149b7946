using System;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.GameContext;
using ZenteDex.GameData;

/// <summary>
/// Guide book (Book_Main): the NPC pages (friendship with each NPC met, or how a locked one is met)
/// and the collection books (how many of their items the player has collected). Book rows with an
/// NpcId are NPC pages, the others collection books. The detail window pages through NPCIdList
/// and BookIdList.
/// </summary>
[ContextLinkAttribute(typeof(CDGuidebookMain))]
public class RsUIWindowGuideBookMain : RsUIWindow
{
	public RsUILayoutScrollView NPCScrollView;
	public RsUILayoutScrollView CollectionScrollView;
	public UIRect ListRect;

	/// <summary>
	/// Set while a slot's touch opens its window, so a second touch waits for it.
	/// </summary>
	public bool IsClickSlot;

	/// <summary>
	/// Set when the book was opened from a button (not from the detail window coming back): the
	/// friendship and collection data are then asked from the server again on show.
	/// </summary>
	public bool OpenByButton;

	public List<int> NPCIdList = new List<int>();
	public Dictionary<int, DBC_BookData> BookDataDic = new Dictionary<int, DBC_BookData>();

	public List<int> BookIdList = new List<int>();
	public Dictionary<int, CDGuideBookData> CollectionBookDataDic = new Dictionary<int, CDGuideBookData>();

	private List<CDGuideBookData> m_NPCBookDatas = new List<CDGuideBookData>();

	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();

		SetContext(CDGuidebookMain.Get);
	}

	protected override void OnShowAfter()
	{
		base.OnShowAfter();

		IsClickSlot = false;

		if (OpenByButton)
		{
			OpenByButton = false;
			RsTask.Get.Request(RsRequest._GetNPCGFinfo());
			RsTask.Get.Request(RsRequest.GetUserCollectionBookItems(false));
		}
	}

	protected override void OnHideAfter()
	{
		base.OnHideAfter();

		if (NPCScrollView != null)
			NPCScrollView.ClearLayout(false);
		if (CollectionScrollView != null)
			CollectionScrollView.ClearLayout(false);
	}

	/// <summary>
	/// Reads the book table: the NPC pages and the collection books, each in the table's sort order.
	/// </summary>
	public void init()
	{
		NPCIdList.Clear();
		BookDataDic.Clear();
		BookIdList.Clear();

		List<DBC_BookData> all = DBC_BookData.GetAll();
		if (all == null)
			return;

		List<DBC_BookData> books = new List<DBC_BookData>();
		for (int i = 0; i < all.Count; i++)
		{
			if (all[i].IsShow)
				books.Add(all[i]);
		}
		books.Sort(delegate (DBC_BookData left, DBC_BookData right) { return left.SortIndex.CompareTo(right.SortIndex); });

		for (int i = 0; i < books.Count; i++)
		{
			DBC_BookData book = books[i];
			if (book.NpcId != 0)
			{
				if (BookDataDic.ContainsKey(book.NpcId) == false)
				{
					BookDataDic.Add(book.NpcId, book);
					NPCIdList.Add(book.NpcId);
				}
			}
			else
			{
				BookIdList.Add(book.BookId);
			}
		}

		Refresh();
		UpdateCollectionBooks();
	}

	/// <summary>
	/// The NPC pages from the player's friendship data.
	/// </summary>
	public void Refresh()
	{
		m_NPCBookDatas.Clear();

		CDGFInfo gfInfo = RsGlobalUserMgr.Get.MyData.GFInfo;
		for (int i = 0; i < NPCIdList.Count; i++)
		{
			int npcId = NPCIdList[i];
			DBC_NpcData npcData = DBC_NpcData.GetData(npcId, false);

			CDGuideBookData data = new CDGuideBookData();
			data.NpcId = npcId;
			data.BookId = BookDataDic[npcId].BookId;
			if (npcData != null)
			{
				data.NPC_Name = npcData.NpcName;
				data.Sprite_name = npcData.NpcIcon;
				data.NpcOpentype = npcData.NpcOpenType;
				data.NpcOpenValueList = new List<int>(npcData.NpcOpenValueArray);
			}

			data.hasNPC = gfInfo.CheckHaveNPC(npcId);
			if (data.hasNPC)
			{
				int exp = gfInfo.GetGFExp(npcId);
				data.GF_Level = gfInfo.GetGFLevel(exp);
				data.currentExp = exp;
				data.targetExp = gfInfo.GetNextEXP(exp);
			}

			m_NPCBookDatas.Add(data);
		}

		if (NPCScrollView != null)
		{
			List<RsUILayoutGuideBookNPCSlot.ItemSlotData> slots = new List<RsUILayoutGuideBookNPCSlot.ItemSlotData>();
			for (int i = 0; i < m_NPCBookDatas.Count; i++)
				slots.Add(new RsUILayoutGuideBookNPCSlot.ItemSlotData(m_NPCBookDatas[i], ListRect));
			NPCScrollView.AutoSettingLayout(true, slots.Count, slots);
		}
	}

	/// <summary>
	/// The player's collected items came from the server: the collection books are counted again.
	/// </summary>
	public void OnResGetUserCollectionBookItems()
	{
		UpdateCollectionBooks();
	}

	private void UpdateCollectionBooks()
	{
		CollectionBookDataDic.Clear();

		List<DBC_BookCollection> collections = DBC_BookCollection.GetAll();

		for (int i = 0; i < BookIdList.Count; i++)
		{
			DBC_BookData book = DBC_BookData.GetData(BookIdList[i], false);
			if (book == null)
				continue;

			CDGuideBookData data = new CDGuideBookData();
			data.BookId = book.BookId;
			data.Collection_ItemId = book.CollectionItemId;
			data.Collection_Name = book.CollectionName;
			data.Collection_Desc = book.CollectionDesc;

			if (string.IsNullOrEmpty(book.StartDate) == false)
			{
				DateTime.TryParse(book.StartDate, out data.startDate);
				DateTime.TryParse(book.EndDate, out data.endDate);
			}

			if (collections != null)
			{
				for (int j = 0; j < collections.Count; j++)
				{
					if (collections[j].BookId != book.BookId)
						continue;

					data.TargetValue++;
					data.CollectionIds.Add(collections[j].ReqItemId);
					if (RsGlobalUserMgr.Get.MyData.IsCollectedItem(collections[j].ReqItemId))
						data.ProgressValue++;
				}
			}
			data.isComplete = data.TargetValue > 0 && data.ProgressValue >= data.TargetValue;

			CollectionBookDataDic[book.BookId] = data;
		}

		if (CollectionScrollView != null)
		{
			List<RsUILayoutGuideBookCollectionSlot.ItemSlotData> slots = new List<RsUILayoutGuideBookCollectionSlot.ItemSlotData>();
			for (int i = 0; i < BookIdList.Count; i++)
			{
				CDGuideBookData data;
				if (CollectionBookDataDic.TryGetValue(BookIdList[i], out data))
					slots.Add(new RsUILayoutGuideBookCollectionSlot.ItemSlotData(data, ListRect));
			}
			CollectionScrollView.AutoSettingLayout(true, slots.Count, slots);
		}
	}

	public void OnButton_Close()
	{
		RsUIMode.End(eRsUIMode.Book, RsUIMode.eOption.useWindowTask);
	}
}
