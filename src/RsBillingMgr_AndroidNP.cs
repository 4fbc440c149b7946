/*
 * Runs Android in-app billing by trading '|' delimited strings with a native billing plugin and
 * confirming purchases with the game server. The init coroutine joins the SKU keys of m_dicDBC,
 * connects, then polls m_InitProcessState until the setup and inventory callbacks report success
 * or failure, or BillingInitTimeOut passes. After that it sends a confirmation to the server for
 * each pending purchase that OnPurchasesRecive stored. A purchase runs PurchaseProduct, then the
 * prepare reply, the native purchase, OnPurchaseFinishedCallback, a confirm or cancel request, and
 * finally Res_ConfirmPurchase or Res_CancelPurchase. These steps share m_productid and m_payload,
 * so they carry one purchase at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using ZenteDex.GameData;
using ZenteDex.Network;


/// <summary>
/// Non-KRW prices come from the store's product details, while KRW prices and unknown SKUs come
/// from the base class.
/// </summary>
public class RsBillingMgr_AndroidNP : RsBillingMgr
{
	//----------------------------------------------------------------------------
	#region		[[ native interface ] ]
	private eInitProcessState m_InitProcessState;
	/// <summary>
	/// Store product details keyed by SKU, filled by OnProducttDetailsRecive and cleared before
	/// connecting and again when setup succeeds.
	/// </summary>
	private Dictionary<string, GoogleProductTemplate> m_dicProduct = new Dictionary<string, GoogleProductTemplate>();
	/// <summary>
	/// Unconsumed purchases keyed by SKU, filled by OnPurchasesRecive and then sent for
	/// confirmation and cleared by _InitBillingProcess.
	/// </summary>
	private Dictionary<string, GooglePurchaseTemplate> m_dicPurchase = new Dictionary<string, GooglePurchaseTemplate>();
	//----------------------------------------------------------------------------
	//	결제 중 에러 케이스
	private NPBillingResultType m_CancelResultType = NPBillingResultType.SUBSCRIPTIONS_NOT_AVAILABLE;
	/// <summary>
	/// Comma-joined SKU list passed to Connect and appended to init-failure logs.
	/// </summary>
	private string m_ids = string.Empty;
	#endregion

	//----------------------------------------------------------------------------
	public override double GetProductPrice(string id)
	{
		//	native function
		if (m_dicProduct.ContainsKey(id))
		{
			GoogleProductTemplate tpl = m_dicProduct[id];
			// The currency code is upper-cased first, so "krw" also takes the base price.
			if ("KRW" == tpl.PriceCurrencyCode.ToUpper())
				return base.GetProductPrice(id);

			return RsBillingMgr.ConvertPriceToDouble(tpl.LocalizedPrice, tpl.PriceCurrencyCode);
		}

		return base.GetProductPrice(id);
	}


	public override string GetCurrencyCode(string id)
	{
		// Returns the store currency when details are loaded, otherwise the base value.
		if (m_dicProduct.ContainsKey(id))
			return m_dicProduct[id].PriceCurrencyCode;

		return base.GetCurrencyCode(id);
	}


	public override BillingPriceData GetBillingPriceData(string id)
	{
		if (m_dicProduct.ContainsKey(id))
		{
			GoogleProductTemplate tpl = m_dicProduct[id];

			BillingPriceData result = null;
			// KRW products keep the base price data; every other currency gets its price data
			// built from the store's localized price string.
			if ("KRW" == tpl.PriceCurrencyCode.ToUpper())
			{
				result = base.GetBillingPriceData(id);
			}
			else
			{
				result = new BillingPriceData();
				result.productid = id;
				result.localizedPrice = tpl.LocalizedPrice;
				result.price = RsBillingMgr.ConvertPriceToDouble(tpl.LocalizedPrice, tpl.PriceCurrencyCode);
				result.currencyCode = tpl.PriceCurrencyCode;
			}
			return result;
		}

		return base.GetBillingPriceData(id);
	}


	//----------------------------------------------------------------------------
	public override bool IsInitSuccess() { return (eInitProcessState.FinishAll == m_InitProcessState); }

	//----------------------------------------------------------------------------
	public override IEnumerator _InitBillingProcess()
	{
		// Stays false while init runs, so each pending purchase below looks up its cash goods in
		// m_dicDBC.
		m_isInit = false;

		InitDbcData();

		// Off Android the state becomes Error and the coroutine ends before m_isInit is set, so
		// IsInitSuccess stays false.
		if (Application.platform != RuntimePlatform.Android)
		{
			SetProcessState(eInitProcessState.Error);
			yield break;
		}


		name = "AndroidInAppPurchaseManager";


		string publickey = "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";

		// For keys a, b and c, m_ids becomes "a,b,c". An empty m_dicDBC leaves it empty.
		m_ids = "";
		foreach (var pair in m_dicDBC)
		{
			if (!string.IsNullOrEmpty(m_ids))
				m_ids += ",";

			m_ids += pair.Key;
		}


		// Clearing here keeps product and purchase data from an earlier init out of this run.
		m_dicProduct.Clear();
		m_dicPurchase.Clear();

		// The state is set before Connect, because the callbacks overwrite it once the plugin
		// answers.
		SetProcessState(eInitProcessState.Init_Start);
		AN_BillingProxy.Connect(m_ids, publickey);


		float spend = Time.realtimeSinceStartup;
		// Checks once per frame. Init_Success is not an exit state, because the loop keeps waiting
		// for the product query result.
		while (true)
		{
			if (m_InitProcessState == eInitProcessState.Init_Fail)
				break;
			if (m_InitProcessState == eInitProcessState.ProductDetail_Fail)
				break;
			if (m_InitProcessState == eInitProcessState.ProductDetail_Success)
				break;

			// Uses real time, so timeScale has no effect. With a BillingInitTimeOut of 10, the
			// state is forced to Init_Fail once 10 seconds have passed since Connect.
			if (BillingInitTimeOut <= (Time.realtimeSinceStartup - spend))
			{
				m_InitProcessState = eInitProcessState.Init_Fail;
				RsUtil.Fabric_Exception("_InitBillingProcess TimeOut ");
				break;
			}

			yield return true;
		}

		//	구매 필요한 것들 처리
		if (m_InitProcessState == eInitProcessState.ProductDetail_Success)
		{
			// Each pending purchase is confirmed in turn, and the coroutine yields on one request
			// before sending the next.
			foreach (var p in m_dicPurchase)
			{
				RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._PurchaseBilling, true, false);

				GooglePurchaseTemplate purchase = p.Value;

				// m_isInit is false at this point, so a SKU missing from m_dicDBC is skipped and
				// is not confirmed.
				if (!m_isInit)
				{
					m_selCashGoods = null;
					if (!m_dicDBC.TryGetValue(purchase.SKU, out m_selCashGoods))
						continue;

					m_itemid = m_selCashGoods.ItemId;
				}

				//
				RsPlatformMgr.Get.IsPauseToReConnectCheck = false;
				RsPlatformMgr.Get.IsAutoPauseNzin = false;

				// Res_ConfirmPurchase consumes m_productid, so this value must be the SKU of the
				// purchase being confirmed.
				m_productid = purchase.SKU;
				m_payload = purchase.developerPayload;

				ZenteDex.Network.IapRetryConfirmReq req		= new ZenteDex.Network.IapRetryConfirmReq();
				req.deviceIp				= Network.player.ipAddress;
				req.storeTxId				= purchase.orderId;
				req.storeTxTime				= purchase.time;
				req.developerPayload		= purchase.developerPayload;
				req.purchaseData			= purchase.originalJson;
				req.dataSignature			= purchase.signature;
				yield return RsNetwork.Get.RequestValrinor<ZenteDex.Network.IapConfirmRes>(req, Res_ConfirmPurchase);
			}

			// FinishAll is reached only through the product-detail success path. Failure and
			// timeout leave the state at Init_Fail or ProductDetail_Fail.
			m_dicPurchase.Clear();
			SetProcessState(eInitProcessState.FinishAll);
		}

		// Set even after failure or timeout, so later confirmations keep the current
		// m_selCashGoods instead of looking them up.
		m_isInit = true;

		yield return true;
	}

	//----------------------------------------------------------------------------
	protected override void PurchaseProduct()
	{
		// m_productid must already name the SKU to buy. Off Android the purchase fails at once.
		if (Application.platform != RuntimePlatform.Android)
		{
			SetPurchaseResult(PurhcaseResultType.Fail);
			return;
		}

		// Only the Valrinor network kind starts a purchase. For other kinds the method returns
		// without setting a result.
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			// The SKU must have arrived in the product details, otherwise there is no currency or
			// price to send.
			if (false == m_dicProduct.ContainsKey(m_productid))
			{
				SetPurchaseResult(PurhcaseResultType.Fail_DataNotFound);
				return;
			}
			RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._PurchaseBilling, true, false);

			//
			RsPlatformMgr.Get.IsPauseToReConnectCheck = false;
			RsPlatformMgr.Get.IsAutoPauseNzin = false;

			ZenteDex.Network.IapPrepareReq req	= new ZenteDex.Network.IapPrepareReq();
			GoogleProductTemplate tpl	= m_dicProduct[m_productid];
			req.currency				= tpl.PriceCurrencyCode;
			// Goes through GetProductPrice, so a KRW product sends the base price and any other
			// currency sends the converted store price.
			req.price					= GetProductPrice(m_productid);
			req.deviceIp				= Network.player.ipAddress;
			SetPurchaseType_IapPrepareReq(req);

			//	비워 놓는다. 성공일 때 바뀐 payload 대입
			m_payload					= string.Empty;
			// The reply continues in Res_PreparePurchase, which stores the server payload and
			// launches the native purchase.
			RsNetwork.Get.RequestValrinor<ZenteDex.Network.IapPrepareRes>(req, Res_PreparePurchase);
		}
	}

	//----------------------------------------------------------------------------
	public void OnPurchaseFinishedCallback(string data)
	{
		//	success를 제외하고는 로그 남긴다
		string[] lines = data.Split('|');
		// Field 0 holds the result code. On OK, fields 2 to 10 hold SKU, package, payload, order
		// id, state, token, signature, time and original JSON. A non-numeric code makes
		// Convert.ToInt32 throw.
		NPBillingResultType resType = (NPBillingResultType)Convert.ToInt32(lines[0]);
		if (resType == NPBillingResultType.OK)
		{
			GooglePurchaseTemplate purchase = new GooglePurchaseTemplate();
			purchase.SKU				= lines[2];
			purchase.packageName		= lines[3];
			purchase.developerPayload	= lines[4];
			purchase.orderId			= lines[5];
			purchase.SetState( lines[6] );
			purchase.token				= lines[7];
			purchase.signature			= lines[8];

			long outLong = 0;
			// An empty or unparsable time becomes 0, and the purchase still goes on to
			// confirmation.
			if (false == string.IsNullOrEmpty(lines[9]))
			{
				// T_T 값이 없는 경우가 있다... 그래도 성공함...
				if (false == long.TryParse(lines[9], out outLong))
					outLong = 0;
			}
			purchase.time = outLong;
			purchase.originalJson		= lines[10];

			// Null only when init is not finished and the SKU is missing from m_dicDBC. In that
			// case the server gets a cancel instead.
			ZenteDex.Network.IapConfirmReq req = GetValrinor_IAPConfirmReq(purchase);
			if (req != null)
				RsNetwork.Get.RequestValrinor<ZenteDex.Network.IapConfirmRes>(req, Res_ConfirmPurchase);
			else
			{
				ZenteDex.Network.IapCancelReq cancelReq	= new ZenteDex.Network.IapCancelReq();
				cancelReq.developerPayload	= m_payload;
				cancelReq.reasonMsg			= "dbc data not found";

				RsUtil.Fabric_Exception("Billing AOS Fail", string.Format("payload {0},  productid {1}, errorMsg {2}", m_payload, m_productid, cancelReq.reasonMsg));

				// This code makes Res_CancelPurchase report Fail rather than Cancel.
				m_CancelResultType = NPBillingResultType.SUBSCRIPTIONS_NOT_AVAILABLE;
				RsNetwork.Get.RequestValrinor<ZenteDex.Network.IapCancelRes>(cancelReq, Res_CancelPurchase);
			}
		}
		else
		{
			// Both user-cancel codes skip logging. Every other failure code is logged with the
			// payload and product id.
			if (resType != NPBillingResultType.USER_CANCELED && resType != NPBillingResultType._USER_CANCELLED)
				RsUtil.Fabric_Exception("Billing AOS Fail", string.Format("payload {0},  productid {1}, errorMsg {2}", m_payload, m_productid, resType));

			// BAD_RESPONSE ends locally without a cancel request. It reports Fail, closes the wait
			// window and restores the pause flags.
			if (resType == NPBillingResultType.BAD_RESPONSE)
			{
				SetPurchaseResult(PurhcaseResultType.Fail);
				RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._PurchaseBilling, false, false);

				//
				RsPlatformMgr.Get.IsPauseToReConnectCheck = true;
				RsPlatformMgr.Get.IsAutoPauseNzin = true;
				return;
			}

			// Res_CancelPurchase reads this code to choose between Cancel and Fail.
			m_CancelResultType = resType;

			ZenteDex.Network.IapCancelReq cancelReq		= new ZenteDex.Network.IapCancelReq();
			cancelReq.developerPayload	= m_payload;
			cancelReq.reasonMsg			= resType.ToString();
			RsNetwork.Get.RequestValrinor<ZenteDex.Network.IapCancelRes>(cancelReq, Res_CancelPurchase);
		}
	}


	//----------------------------------------------------------------------------
	public void OnConsumeFinishedCallBack(string data)
	{
	}

	//----------------------------------------------------------------------------
	public void OnBillingSetupFinishedCallback(string data)
	{
		// On OK the state moves to Init_Success, the dictionaries are emptied, and product details
		// are requested. Any other code sets Init_Fail, which ends the init loop.
		NPBillingResult result = new NPBillingResult(data);
		if (result.m_resType == NPBillingResultType.OK)
		{
			SetProcessState(eInitProcessState.Init_Success);
			m_dicProduct.Clear();
			m_dicPurchase.Clear();

			AN_BillingProxy.RetrieveProducDetails();
		}
		else
		{
			SetProcessState(eInitProcessState.Init_Fail);

			RsUtil.Fabric_Exception("RsBillingMgr Init Fail", "OnBillingSetupFinishedCallback " + result.m_resType + " --- " + (string.IsNullOrEmpty(m_ids)? string.Empty : m_ids));
		}
	}

	//----------------------------------------------------------------------------
	public void OnQueryInventoryFinishedCallBack(string data)
	{
		// Either outcome sets a state that ends the wait loop in _InitBillingProcess.
		NPBillingResult result = new NPBillingResult(data);
		if (result.m_resType == NPBillingResultType.OK)
		{
			SetProcessState(eInitProcessState.ProductDetail_Success);
		}
		else
		{
			SetProcessState(eInitProcessState.ProductDetail_Fail);

			RsUtil.Fabric_Exception("RsBillingMgr Init Fail", "OnQueryInventoryFinishedCallBack " + result.m_resType + " --- " + (string.IsNullOrEmpty(m_ids) ? string.Empty : m_ids));
		}
	}

	//----------------------------------------------------------------------------
	public void OnPurchasesRecive(string data)
	{
		// Records are 9 fields each: SKU, package, payload, order id, state, token, signature,
		// time and JSON. With 18 fields, records start at 0 and 9. A repeated SKU overwrites the
		// earlier entry.
		if (string.IsNullOrEmpty(data))
			return;

		string[] productIDS = data.Split('|');
		for (int i = 0; i < productIDS.Length; i += 9)
		{
			string id = productIDS[i];
			GooglePurchaseTemplate tpl = null;
			if (m_dicPurchase.TryGetValue(id, out tpl) == false)
			{
				tpl = new GooglePurchaseTemplate();
				m_dicPurchase.Add(id, tpl);
			}

			tpl.SKU = productIDS[i];
			tpl.packageName = productIDS[i + 1];
			tpl.developerPayload = productIDS[i + 2];
			tpl.orderId = productIDS[i + 3];
			tpl.SetState(productIDS[i + 4]);
			tpl.token = productIDS[i + 5];
			tpl.signature = productIDS[i + 6];

			long outLong = 0;
			if (false == string.IsNullOrEmpty(productIDS[i + 7]))
			{
				// T_T 값이 없는 경우가 있다... 그래도 성공함...
				if (false == long.TryParse(productIDS[i + 7], out outLong))
					outLong = 0;
			}
			tpl.time = outLong;
			tpl.originalJson = productIDS[i + 8];
		}
	}



	//----------------------------------------------------------------------------
	public void OnProducttDetailsRecive(string data)
	{
		if(string.IsNullOrEmpty(data))
			return;

		string[] productIDS = data.Split('|');

		// Records are 7 fields each: SKU, localized price, title, description, price micros,
		// currency code and JSON. With 14 fields, records start at 0 and 7.
		for (int i = 0; i < productIDS.Length; i += 7)
		{
			string id = productIDS[i];
			GoogleProductTemplate tpl = null;
			if (m_dicProduct.TryGetValue(id, out tpl) == false)
			{
				tpl = new GoogleProductTemplate();
				m_dicProduct.Add(id, tpl);
			}

			tpl.SKU = id;
			tpl.LocalizedPrice = productIDS[i + 1];
			tpl.Title = productIDS[i + 2];
			tpl.Description = productIDS[i + 3];

			long outLong = 0;
			if (false == string.IsNullOrEmpty(productIDS[i + 4]))
			{
				// An empty or unparsable micros value is stored as 0.
				if (false == long.TryParse(productIDS[i + 4], out outLong))
					outLong = 0;
			}
			tpl.PriceAmountMicros = outLong;

			tpl.PriceCurrencyCode = productIDS[i + 5];
			tpl.OriginalJson = productIDS[i + 6];
		}
	}



	//----------------------------------------------------------------------------
	public eCommonResponse Res_PreparePurchase(Ref_CmdResult cmdResult, IapPrepareRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		// On success the wait window stays open until the purchase callback chain closes it.
		if (cmdResult == Ref_CmdResult.SUCCESS)
		{
			m_payload			= res.developerPayload;
			AN_BillingProxy.Purchase(m_productid, m_payload);
		}
		else
		{
			RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._PurchaseBilling, false, false);

			//
			RsPlatformMgr.Get.IsPauseToReConnectCheck = true;
			RsPlatformMgr.Get.IsAutoPauseNzin = true;

			// A sale-group error gets its own result. Every other failure reports Fail.
			if (cmdResult == Ref_CmdResult.INVALID_CASHSHOP_SALE_GROUP)
			{
				SetPurchaseResult(PurhcaseResultType.Fail_SaleGroup);
			}
			else
			{
				SetPurchaseResult(PurhcaseResultType.Fail);
			}
		}

		return eCommonResponse.PassThrough;
	}
	//----------------------------------------------------------------------------
	public eCommonResponse Res_CancelPurchase(Ref_CmdResult cmdResult, IapCancelRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		// Only the two user-cancel codes become Cancel. The server response itself does not change
		// the result.
		if (m_CancelResultType == NPBillingResultType._USER_CANCELLED ||
			m_CancelResultType == NPBillingResultType.USER_CANCELED)
		{
			SetPurchaseResult(PurhcaseResultType.Cancel);
		}
		else
		{
			SetPurchaseResult(PurhcaseResultType.Fail);
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._PurchaseBilling, false, false);
		RsPlatformMgr.Get.IsPauseToReConnectCheck = true;
		RsPlatformMgr.Get.IsAutoPauseNzin = true;

		return eCommonResponse.PassThrough;
	}

	//----------------------------------------------------------------------------
	public eCommonResponse Res_ConfirmPurchase(Ref_CmdResult cmdResult, IapConfirmRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		// 처리 못한 결제 콜하여 영수증 처리 완료 (Google 서버의 정책)
		AN_BillingProxy.Consume(m_productid);

		// Consume runs before the result is checked, so the SKU is consumed whether the server
		// confirms the purchase or not.
		if (cmdResult == Ref_CmdResult.SUCCESS)
		{
			// User data is updated from the response before Success is reported with the market
			// transaction id.
			RsGlobalUserMgr.Get.MyData.UpdateByBilling_Valrinor(res);
			SetPurchaseResult(PurhcaseResultType.Success, res.marketStoreTxId);
		}
		else
		{
			SetPurchaseResult(PurhcaseResultType.Fail);
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._PurchaseBilling, false, false);
		RsPlatformMgr.Get.IsPauseToReConnectCheck = true;
		RsPlatformMgr.Get.IsAutoPauseNzin = true;

		return eCommonResponse.PassThrough;
	}
	//----------------------------------------------------------------------------
	private ZenteDex.Network.IapConfirmReq GetValrinor_IAPConfirmReq(GooglePurchaseTemplate purchase)
	{
		if (purchase == null)
			return null;

		// Before init finishes, the SKU must exist in m_dicDBC. After that, the m_selCashGoods and
		// m_itemid already set for the purchase are kept.
		if (!m_isInit)
		{
			m_selCashGoods = null;

			if (!m_dicDBC.TryGetValue(purchase.SKU, out m_selCashGoods))
				return null;

			m_itemid = m_selCashGoods.ItemId;
		}

		m_productid = purchase.SKU;
		m_payload = purchase.developerPayload;

		ZenteDex.Network.IapConfirmReq req		= new ZenteDex.Network.IapConfirmReq();
		req.deviceIp				= Network.player.ipAddress;
		req.storeTxId				= purchase.orderId;
		req.storeTxTime				= purchase.time;
		req.developerPayload		= purchase.developerPayload;
		req.purchaseData			= purchase.originalJson;
		req.dataSignature			= purchase.signature;
		SetPurchaseType_IapConfirmReq(req);

		return req;
	}







	//----------------------------------------------------------------------------
	private void SetProcessState(eInitProcessState state)
	{
		m_InitProcessState = state;
	}


	/// <summary>
	/// Result codes parsed from plugin strings. UnKnown and SUBSCRIPTIONS_NOT_AVAILABLE share
	/// -1009, so comparisons cannot tell them apart.
	/// </summary>
	private enum NPBillingResultType
	{
		UnKnown							= -1009, //BillingResult.RESPONSE_FAIL,

		OK								= 0,

		USER_CANCELED					= 1,

		BILLING_UNAVAILABLE				= 3,

		ITEM_UNAVAILABLE				= 4,

		DEVELOPER_ERROR					= 5,

		ERROR							= 6,

		ITEM_ALREADY_OWNED				= 7,

		ITEM_NOT_OWNED					= 8,

		ERROR_BASE						= -1000,

		REMOTE_EXCEPTION				= -1001,

		BAD_RESPONSE					= -1002,

		VERIFICATION_FAILED				= -1003,

		SEND_INTENT_FAILED				= -1004,

		/// <summary>
		/// Handled the same way as USER_CANCELED wherever cancels are checked.
		/// </summary>
		_USER_CANCELLED					= -1005,

		UNKNOWN_PURCHASE_RESPONSE		= -1006,

		MISSING_TOKEN					= -1007,

		UNKNOWN_ERROR					= -1008,

		SUBSCRIPTIONS_NOT_AVAILABLE		= -1009,

		INVALID_CONSUMPTION				= -1010
	}

	/// <summary>
	/// The init loop exits on Init_Fail or either ProductDetail state. IsInitSuccess needs
	/// FinishAll.
	/// </summary>
	private enum eInitProcessState
	{
		None = 0,
		Init_Start,
		Init_Success,
		Init_Fail,

		ProductDetail_Success,
		ProductDetail_Fail,

		FinishAll,

		Error
	}

	/// <summary>
	/// Parses "code|message". Empty data leaves SUBSCRIPTIONS_NOT_AVAILABLE, which is not OK. For
	/// example, "0|done" gives OK and "done".
	/// </summary>
	private class NPBillingResult
	{
		public NPBillingResultType m_resType;
		public string m_message;

		public NPBillingResult(string data)
		{
			m_resType = NPBillingResultType.SUBSCRIPTIONS_NOT_AVAILABLE;
			m_message = string.Empty;

			if (string.IsNullOrEmpty(data) == false)
			{
				string[] datas = data.Split('|');
				if (datas != null)
				{
					if (0 < datas.Length)
						m_resType = (NPBillingResultType)Convert.ToInt32(datas[0]);

					if (1 < datas.Length)
						m_message = datas[1];
				}
			}
		}

		/// <summary>
		/// Formats the code name and the message, separated by a space.
		/// </summary>
		public string toString()
		{
			return string.Format("{0} {1}", m_resType, m_message);
		}
	}



}
