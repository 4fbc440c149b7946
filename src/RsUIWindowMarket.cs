using System.Collections.Generic;
using UnityEngine;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;

/// <summary>
/// Main window of the market (Market_Main). The sell tab lists the player's own sales (with the
/// sign-up and add-slot slots), the purchase tab searches items by name and lists how many sales
/// each item has.
/// </summary>
[ContextLinkAttribute(typeof(CDMarket))]
public class RsUIWindowMarket : RsUIWindow
{
	public RsUILayoutScrollView m_MyListScrollView;
	public RsUILayoutScrollView m_PurchaseScrollView;
	public UIInput m_SearchInput;

	public UIToggle m_SellToggle;
	public UIToggle m_PurchaseToggle;

	/// <summary>
	/// Set when a flow that left the market (sign-up picker, sale) wants the market shown again.
	/// </summary>
	public bool IsOpenMarket;

	/// <summary>
	/// Where the gold effect of a collected sale starts: the slot that was touched.
	/// </summary>
	public Vector3 RewardGoldPosition;

	private eMarketTabType m_CurrentTab = eMarketTabType.ProductSell;

	private List<RsUILayoutItem.DrawData> m_MyListDatas = new List<RsUILayoutItem.DrawData>();
	private List<RsUILayoutMarketProductSlot.ProductSlotData> m_SearchDatas = new List<RsUILayoutMarketProductSlot.ProductSlotData>();

	public eMarketTabType CurrentTab
	{
		get { return m_CurrentTab; }
	}

	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();

		SetContext(CDMarket.Get);
	}

	protected override void OnShowBefore()
	{
		base.OnShowBefore();

		IsOpenMarket = false;
		SetMarketMyList();
		UpdateLayoutScrollView(true);
		// the own sales with their buyers' profiles, which the login's sales lack; the answer redraws the list
		RsTask.Get.Request(RsRequest._Get_Market_MyList());
	}

	protected override void OnHideAfter()
	{
		base.OnHideAfter();

		if (m_MyListScrollView != null)
			m_MyListScrollView.ClearLayout(false);
		if (m_PurchaseScrollView != null)
			m_PurchaseScrollView.ClearLayout(false);
	}

	/// <summary>
	/// Opens the market, or redraws it when it is already open.
	/// </summary>
	public void ShowMarketWindow()
	{
		if (IsShowWindow)
		{
			SetMarketMyList();
			UpdateLayoutScrollView(false);
			return;
		}

		RsUIMode.Begin(eRsUIMode.Market, RsUIMode.eOption.useWindowTask);
	}

	/// <summary>
	/// Opens the purchase tab and searches the given item.
	/// </summary>
	public void ShowMarketWindowByGetItem(DBC_ItemData itemData)
	{
		SetMarketToggleButton(eMarketTabType.ProductPurchase, true);
		ShowMarketWindow();

		if (itemData == null)
			return;

		if (m_SearchInput != null)
			m_SearchInput.value = itemData.Name;

		List<int> itemIds = new List<int>();
		itemIds.Add(itemData.ItemId);
		RsTask.Get.Request(RsRequest._Market_Product_List(itemIds, itemData.Name));
	}

	/// <summary>
	/// Own sales: the Valrinor sales or the listed market items, then one sign-up slot per free
	/// slot and the add-slot slot while the market can still grow.
	/// </summary>
	public void SetMarketMyList()
	{
		m_MyListDatas.Clear();

		int usedCount = 0;
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			List<UserMarketSale> sales = CDMarket.Get.GetValrinorMySales();
			if (sales != null)
			{
				for (int i = 0; i < sales.Count; i++)
				{
					m_MyListDatas.Add(new RsUILayoutMarketSlot.MarketSlotData(sales[i]));
				}
				usedCount = sales.Count;
			}
		}
		else
		{
			Dictionary<long, CDMarketItem> products = CDMarket.Get.GetMyMarketProducts();
			if (products != null)
			{
				foreach (KeyValuePair<long, CDMarketItem> pair in products)
				{
					m_MyListDatas.Add(new RsUILayoutMarketSlot.MarketSlotData(pair.Value));
				}
				usedCount = products.Count;
			}
		}

		for (int i = usedCount; i < CDMarket.Get.SignUpMaxSlotCount; i++)
		{
			m_MyListDatas.Add(new RsUILayoutMarketSlot.MarketSlotData(eMarketSlotState.SignUp));
		}

		if (CDMarket.Get.IsPossibleAddSlot)
		{
			m_MyListDatas.Add(new RsUILayoutMarketSlot.MarketSlotData(eMarketSlotState.AddSlot));
		}
	}

	public void UpdateLayoutScrollView(bool saveShowPosition)
	{
		if (m_MyListScrollView == null)
			return;

		m_MyListScrollView.AutoSettingLayout(saveShowPosition, m_MyListDatas.Count, m_MyListDatas);
	}

	/// <summary>
	/// Search result of the Valrinor server: sales per item.
	/// </summary>
	public void SetMarketSearchList(List<SaleSummaryInfo> summarys)
	{
		m_SearchDatas.Clear();
		if (summarys == null)
			return;

		for (int i = 0; i < summarys.Count; i++)
		{
			SaleSummaryInfo info = summarys[i];
			if (info == null)
				continue;
			m_SearchDatas.Add(new RsUILayoutMarketProductSlot.ProductSlotData(info.itemId, info.saleCount));
		}
	}

	/// <summary>
	/// Search result of the game server: item id to product count.
	/// </summary>
	public void SetMarketSearchList(Dictionary<int, int> productItemIdDict)
	{
		m_SearchDatas.Clear();
		if (productItemIdDict == null)
			return;

		foreach (KeyValuePair<int, int> pair in productItemIdDict)
		{
			m_SearchDatas.Add(new RsUILayoutMarketProductSlot.ProductSlotData(pair.Key, pair.Value));
		}
	}

	public void SettingPurchaseScrollView()
	{
		CDMarket.Get.IsSearchResult = m_SearchDatas.Count > 0;

		if (m_PurchaseScrollView == null)
			return;

		m_PurchaseScrollView.AutoSettingLayout(false, m_SearchDatas.Count, m_SearchDatas);
	}

	/// <summary>
	/// Sets the shown sale count of one searched item and redraws the list.
	/// </summary>
	public void SetCountSearchSlotByItemId(int itemId, int count)
	{
		for (int i = 0; i < m_SearchDatas.Count; i++)
		{
			if (m_SearchDatas[i].ItemId == itemId)
				m_SearchDatas[i].SearchCount = count;
		}

		SettingPurchaseScrollView();
	}

	public void OnButton_SearchProduct()
	{
		if (m_SearchInput == null)
			return;

		SearchMarketItemByKeyword(m_SearchInput.value);
	}

	/// <summary>
	/// Looks the keyword up in the names of the tradable items and asks the server how many sales
	/// each has.
	/// </summary>
	public void SearchMarketItemByKeyword(string keyword)
	{
		if (string.IsNullOrEmpty(keyword))
		{
			CDMarket.Get.SetSearchInfo(CDMarketSearch.eSearchInfoState.SearchFail);
			return;
		}

		if (m_SearchInput != null)
			m_SearchInput.value = keyword;

		List<int> itemIds = new List<int>();
		List<DBC_ItemData> items = DBC_ItemData.GetAll();
		if (items != null)
		{
			for (int i = 0; i < items.Count; i++)
			{
				DBC_ItemData item = items[i];
				if (item.IsTrade && !string.IsNullOrEmpty(item.Name) && item.Name.Contains(keyword))
					itemIds.Add(item.ItemId);
			}
		}

		if (itemIds.Count == 0)
		{
			m_SearchDatas.Clear();
			SettingPurchaseScrollView();
			CDMarket.Get.SetSearchInfo(CDMarketSearch.eSearchInfoState.SearchFail);
			return;
		}

		RsTask.Get.Request(RsRequest._Market_Product_List(itemIds, keyword));
	}

	public void SetMarketToggleButton(eMarketTabType tabType, bool value)
	{
		m_CurrentTab = value ? tabType : (tabType == eMarketTabType.ProductSell ? eMarketTabType.ProductPurchase : eMarketTabType.ProductSell);

		if (m_SellToggle != null)
			m_SellToggle.value = m_CurrentTab == eMarketTabType.ProductSell;
		if (m_PurchaseToggle != null)
			m_PurchaseToggle.value = m_CurrentTab == eMarketTabType.ProductPurchase;
	}

	/// <summary>
	/// A tab button was touched.
	/// </summary>
	public void UpdateRequestSelectTabByType(eMarketTabType tabType)
	{
		m_CurrentTab = tabType;

		if (tabType == eMarketTabType.ProductSell)
		{
			SetMarketMyList();
			UpdateLayoutScrollView(false);
		}
		else
		{
			SettingPurchaseScrollView();
		}
	}

	/// <summary>
	/// Push of the server: one of the player's sales was bought.
	/// </summary>
	public void UpdateByMarketPush(string saleId, string buyerId, string buyerNickname, string buyerProfileUrl)
	{
		List<UserMarketSale> sales = CDMarket.Get.GetValrinorMySales();
		if (sales != null)
		{
			for (int i = 0; i < sales.Count; i++)
			{
				if (sales[i].saleId == saleId)
				{
					sales[i].state = 2;
					sales[i].buyerId = buyerId;
				}
			}
		}

		CDMarket.Get.AddSellerInfo(buyerId, buyerNickname, buyerProfileUrl);
		CDMarket.Get.CheckChangeAnimObject(null);

		if (IsShowWindow)
		{
			SetMarketMyList();
			UpdateLayoutScrollView(true);
		}
	}

	public void OnButton_Close()
	{
		RsUIMode.End(eRsUIMode.Market, RsUIMode.eOption.useWindowTask);
	}
}
