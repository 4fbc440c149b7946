/*
 * Represents one goods entry of the NPC shop, with its purchase state and the restock countdown
 * inherited from CDTimer. An entry is built from stored values (goods ID, state, stock end time)
 * or from a server item, where the remaining wait is last buy time plus the goods' StockTime minus
 * server time. The countdown drives the progress value and the price to skip the wait; when it
 * completes, a registered callback runs and the entry becomes purchasable, flagging new goods for
 * CDShopNpc if the shop window is closed. CheckGoodsState brings the state back in line with the
 * timer.
 */
using ZenteDex.GameData;
using ZenteDex.Network;
using System;

namespace ZenteDex.GameContext
{
	public class CDShopNpcItem : CDTimer
	{
		public eShopNpcItemState ShopNpcItemState;
		/// <summary>
		/// One-shot callback; only while it is set does timer completion run the stock-end
		/// handling.
		/// </summary>
		private _IsStockEndTime IsStockEndTimeFunc;
		public DateTime StockEndTime = default(DateTime);
		protected bool m_dbcInit;
		protected DBC_ShopGoods m_dbcShopGoodsData;
		private SafeInt m_ShopGoodsID = new SafeInt();
		/// <summary>
		/// Full restock duration in seconds, set only when an entry enters WaitStock; -1 otherwise.
		/// </summary>
		private float StockGapValue = -1f;
		private int result;
		/// <summary>
		/// Unix timestamp of the last purchase from the server; 0 once restocked.
		/// </summary>
		public long prevBuyTime;

		public CDShopNpcItem()
		{
			this.Init(0, eShopNpcItemState.None, default(DateTime));
		}

		public CDShopNpcItem(int shopGoodsId, eShopNpcItemState shopNpcItemState, DateTime StockEndTime = default(DateTime))
		{
			this.Init(shopGoodsId, shopNpcItemState, StockEndTime);
		}

		/// <summary>
		/// Example: bought at 10:00:00 with StockTime 3600 and server time 10:20:00 gives 2400 s
		/// left, so the item waits; bought at 08:00:00 gives -3600 and it is purchasable. With no
		/// goods row Init is not called.
		/// </summary>
		public CDShopNpcItem(UserNpcShopItem userNpcShopItem, DateTime serverTime)
		{
			DBC_ShopGoods data = DBC_ShopGoods.GetData(userNpcShopItem.shopId, false);
			if (data != null)
			{
				this.prevBuyTime = userNpcShopItem.prevBuyTime;
				DateTime dateTime = RsUtil.UnixTimeStampToDateTime(userNpcShopItem.prevBuyTime);
				dateTime += new TimeSpan(0, 0, data.StockTime);
				TimeSpan timeSpan = dateTime - serverTime;
				this.Init(userNpcShopItem.shopId, timeSpan.TotalSeconds);
				return;
			}
		}

		/// <summary>
		/// 0 when the goods row is missing.
		/// </summary>
		public int Item_ID
		{
			get
			{
				DBC_ShopGoods shopGoodsData = this.GetShopGoodsData();
				if (shopGoodsData != null)
				{
					return shopGoodsData.ItemId;
				}
				return 0;
			}
		}

		public int ShopGoodsID
		{
			get
			{
				return this.m_ShopGoodsID.Get();
			}
			set
			{
				this.m_ShopGoodsID.Set(value);
			}
		}

		/// <summary>
		/// With a gap of 3600 and 900 s left: 1 - 900/3600 = 0.75.
		/// </summary>
		public float StockEndTimeProgressValue
		{
			get
			{
				return 1f - this.RemainSeconds / this.StockGapValue;
			}
		}

		/// <summary>
		/// Caches the lookup, including a missing row, so a failed lookup is not repeated.
		/// </summary>
		public DBC_ShopGoods GetShopGoodsData()
		{
			if (!this.m_dbcInit)
			{
				this.m_dbcShopGoodsData = DBC_ShopGoods.GetData(this.ShopGoodsID, false);
				this.m_dbcInit = true;
			}
			return this.m_dbcShopGoodsData;
		}

		/// <summary>
		/// Indexed by today's KST DayOfWeek (Sunday is 0), so the answer can change at midnight
		/// KST.
		/// </summary>
		public bool IsAppointedGoods
		{
			get
			{
				DBC_ShopGoods shopGoodsData = this.GetShopGoodsData();
				return shopGoodsData != null && shopGoodsData.IsAppointedArray[(int)RsNetwork.CalculateServerKstNow.DayOfWeek];
			}
		}

		public int SortIndex
		{
			get
			{
				DBC_ItemData data = DBC_ItemData.GetData(this.Item_ID, false);
				if (data != null)
				{
					return data.SortIndex;
				}
				return 0;
			}
		}

		/// <summary>
		/// Skip price scales with the remaining wait, clamped to 1..PassPriceValue. Example: price
		/// 10, StockTime 3600, 1000 s left: 10*1000/3600 = 2.77 truncates to 2; 3600 % 1000 = 600
		/// is non-zero, so 3.
		/// </summary>
		public int CurrentPassPrice
		{
			get
			{
				if (this.m_dbcShopGoodsData == null)
				{
					this.m_dbcShopGoodsData = DBC_ShopGoods.GetData(this.ShopGoodsID, false);
				}
				if (this.m_dbcShopGoodsData != null)
				{
					this.result = (int)(this.m_dbcShopGoodsData.PassPriceValue * this.RemainSeconds / this.m_dbcShopGoodsData.StockTime);
					this.result = ((this.m_dbcShopGoodsData.StockTime % this.RemainSeconds != 0f) ? (this.result + 1) : this.result);
					this.result = Math.Min(this.result, this.m_dbcShopGoodsData.PassPriceValue);
					this.result = Math.Max(this.result, 1);
					return this.result;
				}
				return 1;
			}
		}

		protected override void OnCompleteTimer()
		{
			base.OnCompleteTimer();
			if (this.RemainSeconds <= 0f)
			{
				if (this.IsStockEndTimeFunc != null)
				{
					this.IsStockEndTimeFunc();
					this.FuncStockEndTime();
				}
			}
		}

		/// <summary>
		/// The callback is cleared before zeroing the time, so any completion reached this way
		/// finds no callback and skips the stock-end handling.
		/// </summary>
		public void RemoveTimer()
		{
			this.IsStockEndTimeFunc = null;
			this.SetRealRemainTime(0.0);
		}

		protected void Init(int shopGoodsId, eShopNpcItemState shopNpcItemState, DateTime StockEndTime)
		{
			this.ShopGoodsID = shopGoodsId;
			this.ShopNpcItemState = shopNpcItemState;
			this.StockEndTime = StockEndTime;
			if (this.ShopNpcItemState == eShopNpcItemState.WaitStock)
			{
				// Remaining time is rounded up to whole seconds; StockGapValue below works out to
				// StockTime, or 0 without a goods row.
				base.InitTimer((double)((float)Math.Ceiling((StockEndTime - RsTimeSystem.UtcNow).TotalSeconds)));
				int stockTime = (this.GetShopGoodsData() != null) ? this.GetShopGoodsData().StockTime : 0;
				DateTime d = StockEndTime + new TimeSpan(0, 0, -stockTime);
				this.StockGapValue = (float)Math.Ceiling((StockEndTime - d).TotalSeconds);
			}
			this.IsLineAlignment = true;
		}

		/// <summary>
		/// Positive remaining time starts the wait with an end time rounded up to whole seconds;
		/// zero or negative makes the item purchasable at once.
		/// </summary>
		protected void Init(int shopGoodsId, double remainSeconds)
		{
			this.ShopGoodsID = shopGoodsId;
			if (remainSeconds > 0.0)
			{
				this.StockEndTime = RsTimeSystem.UtcNow + new TimeSpan(0, 0, (int)Math.Ceiling(remainSeconds));
				this.ShopNpcItemState = eShopNpcItemState.WaitStock;
				base.InitTimer(remainSeconds);
				int stockTime = (this.GetShopGoodsData() != null) ? this.GetShopGoodsData().StockTime : 0;
				DateTime d = this.StockEndTime + new TimeSpan(0, 0, -stockTime);
				this.StockGapValue = (float)Math.Ceiling((this.StockEndTime - d).TotalSeconds);
			}
			else
			{
				this.RemainSeconds = 0f;
				this.ShopNpcItemState = eShopNpcItemState.AvailablePurchase;
			}
			this.IsLineAlignment = true;
		}

		public void SetFuncStockEndTime(_IsStockEndTime Func)
		{
			this.IsStockEndTimeFunc = Func;
		}

		/// <summary>
		/// On Valrinor the restock is also recorded in ShopNpcEtcData. With the shop window closed
		/// the goods are marked new and CDShopNpc's flag is raised, which refreshes the NPC
		/// animation.
		/// </summary>
		private void FuncStockEndTime()
		{
			this.IsStockEndTimeFunc = null;
			this.ShopNpcItemState = eShopNpcItemState.AvailablePurchase;
			this.prevBuyTime = 0L;
			if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
			{
				CDShopNpc.Get.ShopNpcEtcData.StockEndGoods(this.ShopGoodsID);
				CDShopNpc.Get.ShopNpcEtcData.IsSetEtcData = true;
			}
			if (!RsUIGlobalWindowMgr.Get.IsShowWindow(eRsWindowType.Shop_Npc))
			{
				if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
				{
					CDShopNpc.Get.ShopNpcEtcData.AddNewShopNpc(this.ShopGoodsID);
				}
				else
				{
					RsGlobalLocalDBMgr.Get.ShopNpcLocal.AddNewShopNpc(this.ShopGoodsID);
				}
				CDShopNpc.Get.SetNewGoodsStocked(true);
			}
		}

		/// <summary>
		/// Brings the state back in line with the timer: a purchasable item with a buy time or time
		/// left becomes WaitStock if time remains after updating, and a waiting item whose time has
		/// run out becomes purchasable with its buy time cleared.
		/// </summary>
		public void CheckGoodsState()
		{
			if (this.ShopNpcItemState == eShopNpcItemState.AvailablePurchase)
			{
				if (this.prevBuyTime != 0L || this.RemainSeconds > 0f)
				{
					this.UpdateTimer();
					if (this.RemainSeconds > 0f)
					{
						this.ShopNpcItemState = eShopNpcItemState.WaitStock;
						if ((RsDebug.ForceDrawMask & eRsDebug.ByKyle) != 0)
						{
							DateTime dateTime = RsUtil.UnixTimeStampToDateTime(this.prevBuyTime);
							DBC_ItemData dbc_ItemData = (this.GetShopGoodsData() != null) ? DBC_ItemData.GetData(this.GetShopGoodsData().ItemId, true) : null;
							string itemLabel = (dbc_ItemData != null) ? (dbc_ItemData.Name + this.GetShopGoodsData().ItemId) : this.GetShopGoodsData().ItemId.ToString();
							string log = string.Format("OnSpawnedDrawItem ChangedState AvailablePurchase -> WaitStock {0} RemainSeconds:{1} prevBuyTime:{2}", itemLabel, this.RemainSeconds, dateTime);
							RsGlobalLocalDBMgr.Get.WriteXmlLog(log);
							return;
						}
					}
				}
			}
			else if (this.ShopNpcItemState == eShopNpcItemState.WaitStock)
			{
				this.UpdateTimer();
				if (this.RemainSeconds <= 0f)
				{
					this.ShopNpcItemState = eShopNpcItemState.AvailablePurchase;
					this.prevBuyTime = 0L;
					if ((RsDebug.ForceDrawMask & eRsDebug.ByKyle) != 0)
					{
						DBC_ItemData dbc_ItemData = (this.GetShopGoodsData() != null) ? DBC_ItemData.GetData(this.GetShopGoodsData().ItemId, true) : null;
						string itemLabel = (dbc_ItemData != null) ? (dbc_ItemData.Name + this.GetShopGoodsData().ItemId) : this.GetShopGoodsData().ItemId.ToString();
						string log = string.Format("OnSpawnedDrawItem ChangedState WaitStock -> AvailablePurchase {0} RemainSeconds:{1}", itemLabel, this.RemainSeconds);
						RsGlobalLocalDBMgr.Get.WriteXmlLog(log);
					}
				}
			}
		}

		public delegate void _IsStockEndTime();
	}
}
