/*
 * Keeps the shop's cash-goods catalogue for the Google Play market and runs a purchase flow over
 * it. _InitBillingProcess calls InitDbcData, which groups the shown catalogue rows by sale group;
 * SetSaleGroup then fills the product lookups from the default group plus the selected cash group.
 * Price and currency queries go from item id to product id to catalogue row to item data.
 * PurchaseProduct stores the pending item and callback, then the virtual PurchaseProduct() reports
 * a result to SetPurchaseResult, which shows messages, sends tracking events, calls the callback
 * once and clears the pending state. SetPurchaseType stores the shop type and parameters that
 * later fill prepare and confirm requests.
 */
using ZenteDex.GameData;
using ZenteDex.Network;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class RsBillingMgr : MonoBehaviour
{
	/// <summary>
	/// Set when Get creates the object so that only one is built; OnDestroy clears it, but
	/// OnApplicationQuit does not, so Get creates nothing more during quit.
	/// </summary>
	private static bool m_Instancing = false;

	private static RsBillingMgr m_Instance = (RsBillingMgr)null;

	/// <summary>
	/// Cash id used for every non-Cash shop type; Cash purchases take the id from the selected
	/// goods row instead.
	/// </summary>
	protected int m_BillingPurhcaseParam;

	protected string m_TargetPlayer = string.Empty;

	protected string m_PresentMsg = string.Empty;

	/// <summary>
	/// Product id to goods row, holding only rows that AddProductData accepted from the default and
	/// current cash sale groups.
	/// </summary>
	protected Dictionary<string, DBC_CashGoodsInfo> m_dicDBC = new Dictionary<string, DBC_CashGoodsInfo>();

	/// <summary>
	/// Item id to product id; a later row with the same item id overwrites an earlier one, so cash
	/// group entries win over default group entries.
	/// </summary>
	protected Dictionary<int, string> m_dicProductID = new Dictionary<int, string>();

	/// <summary>
	/// Sale group number to its goods rows; the indexer yields a list per group, as GetSaleGroup
	/// returns it.
	/// </summary>
	protected RsMDictionary<int, DBC_CashGoodsInfo> m_dicSaleGroup = new RsMDictionary<int, DBC_CashGoodsInfo>();

	protected eBillingPurhcaseType m_BillingPurhcaseType = eBillingPurhcaseType.Cash;

	protected string m_productid = string.Empty;

	protected string m_payload = string.Empty;

	protected DBC_CashGoodsInfo m_selCashGoods = null;

	protected int m_itemid = 0;

	protected bool m_isInit = false;

	public float BillingInitTimeOut = 5f;

	private Type_MarketType m_MarketType = Type_MarketType.Max;

	/// <summary>
	/// Group whose rows SetSaleGroup always loads; when the cash group equals it, no separate cash
	/// group is selected.
	/// </summary>
	private int m_DEFAULT_SALE_GROUP = 0;

	private int m_CASH_SALE_GROUP = 0;

	private int m_PRESENT_SALE_GROUP = 0;

	/// <summary>
	/// Value of realtimeSinceStartup in seconds at the last SetSaleGroup(int, int) call, or 0
	/// before any call.
	/// </summary>
	private float m_LastSaleGroupRefreshTime = 0f;

	public static bool IsInstancing => (UnityEngine.Object)m_Instance != (UnityEngine.Object)null;

	/// <summary>
	/// Builds a persistent GameObject carrying RsBillingMgr_AndroidNP on first access in play mode;
	/// outside play mode, or while m_Instancing stays set after the instance was cleared, it
	/// returns null.
	/// </summary>
	public static RsBillingMgr Get
	{
		get
		{
			if ((UnityEngine.Object)m_Instance == (UnityEngine.Object)null && UnityEngine.Application.isPlaying && !m_Instancing)
			{
				m_Instancing = true;
				GameObject gameObject = new GameObject();
				gameObject.name = "RsBillingMgr";
				m_Instance = gameObject.AddComponent<RsBillingMgr_AndroidNP>();
				UnityEngine.Object.DontDestroyOnLoad(gameObject);
			}
			return m_Instance;
		}
	}

	public int DEFAULT_SALE_GROUP => m_DEFAULT_SALE_GROUP;

	public int CASH_SALE_GROUP => m_CASH_SALE_GROUP;

	public int PRESENT_SALE_GROUP => m_PRESENT_SALE_GROUP;

	public float LastSaleGroupRefreshTime => m_LastSaleGroupRefreshTime;

	public void OnApplicationQuit()
	{
		if (object.ReferenceEquals(m_Instance, this))
		{
			m_Instance = null;
		}
	}

	public virtual void OnDestroy()
	{
		// Only the registered instance resets the statics, so destroying a second copy leaves the
		// singleton in place.
		if (object.ReferenceEquals(m_Instance, this))
		{
			m_Instance = null;
			m_Instancing = false;
		}
	}

	/// <summary>
	/// Single-use callback: PurchaseProduct replaces it by assignment and SetPurchaseResult drops
	/// it after invoking it.
	/// </summary>
	private event Action<PurhcaseResultType> m_OnPurchaseFinish;

	public virtual bool IsInitSuccess()
	{
		return m_isInit;
	}

	/// <summary>
	/// The lookups are rebuilt only when the cash group changes. Example: with cash group 0,
	/// SetSaleGroup(3, 5) loads groups 0 and 3; a later SetSaleGroup(3, 6) only stores present
	/// group 6 and the time.
	/// </summary>
	public void SetSaleGroup(int cashGroup, int presentGroup)
	{
		if (m_CASH_SALE_GROUP != cashGroup)
		{
			m_CASH_SALE_GROUP = cashGroup;
			SetSaleGroup();
		}
		m_PRESENT_SALE_GROUP = presentGroup;
		m_LastSaleGroupRefreshTime = UnityEngine.Time.realtimeSinceStartup;
	}

	protected void InitDbcData()
	{
		// Rows from other markets, or rejected by RsUtil.IsDBCShow for their use and test flags,
		// are dropped; if GetAll returns null all lookups stay empty.
		m_MarketType = Type_MarketType.GOOGLEPLAY;
		m_dicSaleGroup.Clear();
		m_dicDBC.Clear();
		m_dicProductID.Clear();
		List<DBC_CashGoodsInfo> all = DBC_CashGoodsInfo.GetAll();
		if (all != null)
		{
			for (int i = 0; i < all.Count; i++)
			{
				DBC_CashGoodsInfo dBC_CashGoodsInfo = all[i];
				if (dBC_CashGoodsInfo.MarketType == m_MarketType && RsUtil.IsDBCShow(dBC_CashGoodsInfo.IsUse, dBC_CashGoodsInfo.IsTestData))
				{
					m_dicSaleGroup.Add(dBC_CashGoodsInfo.SaleGroup, dBC_CashGoodsInfo);
				}
			}
			SetSaleGroup();
		}
	}

	public List<DBC_CashGoodsInfo> GetSelectedSaleGroup()
	{
		// Null means no cash group distinct from the default is selected.
		if (DEFAULT_SALE_GROUP == CASH_SALE_GROUP)
		{
			return null;
		}
		return GetSaleGroup(CASH_SALE_GROUP);
	}

	public List<DBC_CashGoodsInfo> GetSaleGroup(int group)
	{
		return m_dicSaleGroup[group];
	}

	public void SetSaleGroup()
	{
		// Default rows load first, so cash group rows overwrite them where product or item ids
		// repeat.
		m_dicDBC.Clear();
		m_dicProductID.Clear();
		AddProductData(m_dicSaleGroup[DEFAULT_SALE_GROUP]);
		if (DEFAULT_SALE_GROUP != CASH_SALE_GROUP)
		{
			AddProductData(m_dicSaleGroup[CASH_SALE_GROUP]);
		}
	}

	protected void AddProductData(List<DBC_CashGoodsInfo> list)
	{
		if (list != null)
		{
			for (int i = 0; i < list.Count; i++)
			{
				DBC_CashGoodsInfo dBC_CashGoodsInfo = list[i];
				string productId = dBC_CashGoodsInfo.ProductId;
				// Rows without a product id are skipped, so the lookups never hold an empty
				// product id.
				if (!string.IsNullOrEmpty(productId))
				{
					m_dicDBC[productId] = dBC_CashGoodsInfo;
					m_dicProductID[dBC_CashGoodsInfo.ItemId] = productId;
				}
			}
		}
	}

	public string GetProductID(int itemid)
	{
		// An unknown item id gives an empty id, which then misses in m_dicDBC, so price queries
		// return 0 or null and PurchaseProduct reports Fail_DataNotFound.
		string value = (!m_dicProductID.TryGetValue(itemid, out value)) ? string.Empty : value;
		return value;
	}

	public double GetProductPrice(int itemid)
	{
		return GetProductPrice(GetProductID(itemid));
	}

	/// <summary>
	/// Price comes from the item data's BuyPriceValue, not from a store; 0.0 when the product or
	/// its item data is missing.
	/// </summary>
	public virtual double GetProductPrice(string id)
	{
		DBC_CashGoodsInfo value = null;
		if (!m_dicDBC.TryGetValue(id, out value))
		{
			return 0.0;
		}
		DBC_ItemData data = DBC_ItemData.GetData(value.ItemId, true);
		return (data != null) ? data.BuyPriceValue : 0.0;
	}

	public string GetCurrencyCode(int itemid)
	{
		return GetCurrencyCode(GetProductID(itemid));
	}

	public virtual string GetCurrencyCode(string id)
	{
		return "USD";
	}

	public BillingPriceData GetBillingPriceData(int itemid)
	{
		return GetBillingPriceData(GetProductID(itemid));
	}

	/// <summary>
	/// The localized price uses thousands separators and up to two decimals, so 12000 gives
	/// "₩12,000" under a culture with comma grouping.
	/// </summary>
	public virtual BillingPriceData GetBillingPriceData(string id)
	{
		DBC_CashGoodsInfo value = null;
		if (!m_dicDBC.TryGetValue(id, out value))
		{
			return null;
		}
		DBC_ItemData data = DBC_ItemData.GetData(value.ItemId, true);
		if (data == null)
		{
			return null;
		}
		return new BillingPriceData
		{
			productid = id,
			localizedPrice = string.Format("₩{0:#,0.##}", data.BuyPriceValue),
			price = data.BuyPriceValue,
			currencyCode = GetCurrencyCode(id)
		};
	}

	public virtual IEnumerator _InitBillingProcess()
	{
		// m_isInit is false while the catalogue loads; loading runs synchronously, then the
		// coroutine yields once.
		m_isInit = false;
		InitDbcData();
		m_isInit = true;
		yield return (object)true;
	}

	/// <summary>
	/// Call before PurchaseProduct; SetPurchaseResult does not reset these values, so they carry
	/// over to later purchases.
	/// </summary>
	public void SetPurchaseType(eBillingPurhcaseType type, int param = 0, string targetId = "", string msg = "")
	{
		m_BillingPurhcaseType = type;
		m_BillingPurhcaseParam = param;
		m_TargetPlayer = targetId;
		m_PresentMsg = msg;
	}

	public void PurchaseProduct(int itemid, Action<PurhcaseResultType> onPurchaseFinish = null)
	{
		// The callback is stored before the lookup so a Fail_DataNotFound result still reaches it.
		m_OnPurchaseFinish = onPurchaseFinish;
		m_itemid = itemid;
		m_productid = GetProductID(itemid);
		m_payload = string.Empty;
		m_selCashGoods = null;
		if (m_dicDBC.TryGetValue(m_productid, out m_selCashGoods))
		{
			PurchaseProduct();
		}
		else
		{
			SetPurchaseResult(PurhcaseResultType.Fail_DataNotFound, string.Empty);
		}
	}

	/// <summary>
	/// The base version reports Success at once; subclasses may override it.
	/// </summary>
	protected virtual void PurchaseProduct()
	{
		SetPurchaseResult(PurhcaseResultType.Success, string.Empty);
	}

	public static double ConvertPriceToDouble(string price, string currencyCode)
	{
		// Takes the first run of digits, commas and dots, for example "NT$1,290.00" gives
		// "1,290.00". The parse tries the current culture first and then the invariant culture, and
		// currencyCode is not used.
		Regex regex = new Regex("([\\d,.]+)");
		Match match = regex.Match(price);
		if (match.Success)
		{
			double value;
			if (double.TryParse(match.Groups[1].Value, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.CurrentCulture, out value))
				return value;
			return Convert.ToDouble(match.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
		}
		return 0.0;
	}

	protected void SetPurchaseResult(PurhcaseResultType res, string marketStoreTxId = "")
	{
		// Messages and tracking run only after initialisation; the callback and state reset below
		// run in every case.
		if (m_isInit)
		{
			if (res == PurhcaseResultType.Success)
			{
				string name = string.Empty;
				int num = 0;
				DBC_ItemData data = DBC_ItemData.GetData(m_itemid, true);
				if (data != null)
				{
					name = data.Name;
					num = data.BuyPriceValue;
				}
				RsString.MsgBox(Ref_MessageBox.Shop_Money_Buy_Success, null, name);
				// Price data is looked up by m_itemid, so this must run before m_itemid is reset
				// at the end.
				BillingPriceData billingPriceData = GetBillingPriceData(m_itemid);
				if (billingPriceData != null)
				{
					RsAppsFlyer.TrackEvent_Purchase(billingPriceData.productid, billingPriceData.currencyCode, billingPriceData.price);
					WelvevioBridge.AddBillingLog(billingPriceData.productid, name, num.ToString(), marketStoreTxId, RsTimeSystem.UnixTimestamp.ToString(), string.Empty, string.Empty);
					com.adjust.sdk.AdjustEvent adjustEvent = new com.adjust.sdk.AdjustEvent("YOUR_ADJUST_EVENT_TOKEN");
					adjustEvent.setRevenue((double)num, "TWD");
					com.adjust.sdk.Adjust.trackEvent(adjustEvent);
				}
			}
			else if (res == PurhcaseResultType.Fail_SaleGroup)
			{
				RsString.MsgBox(Ref_MessageBox.Shop_Set_Timeover, OnPurchaseFailSaleGroup);
			}
			else if (res != PurhcaseResultType.Cancel)
			{
				RsString.MsgBox(Ref_MessageBox.Shop_Cash_Buy_Failed, OnPurchaseFail);
			}
		}
		if (this.m_OnPurchaseFinish != null)
		{
			// The pending item and product fields are still set while the callback runs.
			this.m_OnPurchaseFinish(res);
			this.m_OnPurchaseFinish = null;
		}
		m_selCashGoods = null;
		m_productid = string.Empty;
		m_payload = string.Empty;
		m_itemid = 0;
	}

	private void OnPurchaseFail(RsUIMessageBox msgbox, Type_MessageBoxResult msgres)
	{
		if (msgres == Type_MessageBoxResult.OK)
		{
			RsPlatformMgr.Get.ShowCSView();
		}
	}

	private void OnPurchaseFailSaleGroup(RsUIMessageBox msgbox, Type_MessageBoxResult msgres)
	{
		// Whichever button closes the timeout box, a billing init retry for the current shop type
		// is queued.
		RsTask.Get.AddTaskAtNext(new RsTask_BillingInitRetry(m_BillingPurhcaseType, true));
	}

	protected void SetPurchaseType_IapPrepareReq(IapPrepareReq req)
	{
		req.shopType = (int)m_BillingPurhcaseType;
		// Cash leaves cashId unchanged when no goods row is selected; shop types outside the three
		// cases only get shopType.
		switch (m_BillingPurhcaseType)
		{
		case eBillingPurhcaseType.Cash:
			if (m_selCashGoods != null)
			{
				req.cashId = m_selCashGoods.CashId;
			}
			break;
		case eBillingPurhcaseType.CashPromotion:
			req.cashId = m_BillingPurhcaseParam;
			break;
		case eBillingPurhcaseType.Present:
			req.cashId = m_BillingPurhcaseParam;
			req.targetPlayerId = m_TargetPlayer;
			req.presentMessage = m_PresentMsg;
			break;
		}
	}

	protected void SetPurchaseType_IapConfirmReq(IapConfirmReq req)
	{
		req.shopType = (int)m_BillingPurhcaseType;
		// Every non-Cash type sends the stored parameter as cashId, with no target player or
		// message.
		switch (m_BillingPurhcaseType)
		{
		case eBillingPurhcaseType.Cash:
			if (m_selCashGoods != null)
			{
				req.cashId = m_selCashGoods.CashId;
			}
			break;
		default:
			req.cashId = m_BillingPurhcaseParam;
			break;
		}
	}
}
