/*
 * Keeps the client-side state of the NPC shop in one lazily created instance: the goods on offer,
 * when the list next refreshes, and the NPC name, script and forced-refresh price shown to the
 * player, exposed as PropertyString values. Goods come either from a stored DB record (SetByDB) or
 * from a server list (SetShopNpcGoods with UserNpcShopItem); purchase and restock events then
 * replace or update single entries. Setting UpdateTime schedules UpdateTimer, which on expiry
 * flags new stock and requests a fresh goods list from the server. The new-goods flag selects the
 * idle animation of the placed shop NPC object.
 */
using EZData;
using ZenteDex.GameData;
using ZenteDex.Network;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZenteDex.GameContext
{
	public class CDShopNpc : EZData.Context
	{
		/// <summary>
		/// Set by daily reset, timer refresh or restock while the shop window is closed;
		/// SetNewGoodsStocked also refreshes the NPC animation, a direct write does not.
		/// </summary>
		public bool IsNewGoodsStocked;
		public DBC_NpcData NpcData;
		public DBC_ShopScriptData ShopScriptData;
		private List<DBC_ShopInfo> m_ShopInfoDataList;
		private List<DBC_ShopScriptData> m_ShopScriptDataList;
		/// <summary>
		/// Keyed by the stored record's own keys when filled from RsDBShopNpc, and by ShopGoodsID
		/// when filled from a server list; the lookup-by-key methods below expect the second
		/// layout. Stays null until a SetShopNpcGoods call creates it.
		/// </summary>
		private Dictionary<int, CDShopNpcItem> ShopNpcGoods;
		public bool IsUpdateList;
		private ShopNpcEtcInfo m_ShopNpcEtcInfo;
		public bool LoginResDailyReset;
		public RsPlacementObject ShopNpcObject;
		private readonly PropertyString _privateNpcNameProperty = new PropertyString();
		private readonly PropertyString _privateNpcScriptProperty = new PropertyString();
		private readonly PropertyString _privateForceUpdateGoodsIconProperty = new PropertyString();
		private readonly PropertyString _privateForceUpdateGoodsValueProperty = new PropertyString();

		public PropertyString NpcNameProperty
		{
			get
			{
				return this._privateNpcNameProperty;
			}
		}

		public string NpcName
		{
			get
			{
				return this.NpcNameProperty.GetValue();
			}
			set
			{
				this.NpcNameProperty.SetValue(value);
			}
		}

		public PropertyString NpcScriptProperty
		{
			get
			{
				return this._privateNpcScriptProperty;
			}
		}

		public string NpcScript
		{
			get
			{
				return this.NpcScriptProperty.GetValue();
			}
			set
			{
				this.NpcScriptProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Starts as HEART and is reset to HEART by SetForceUpdateGoodsInfo.
		/// </summary>
		public Ref_PriceType ForceUpdateGoodsPriceType = Ref_PriceType.HEART;

		public PropertyString ForceUpdateGoodsIconProperty
		{
			get
			{
				return this._privateForceUpdateGoodsIconProperty;
			}
		}

		public string ForceUpdateGoodsIcon
		{
			get
			{
				return this.ForceUpdateGoodsIconProperty.GetValue();
			}
			set
			{
				this.ForceUpdateGoodsIconProperty.SetValue(value);
			}
		}

		public PropertyString ForceUpdateGoodsValueProperty
		{
			get
			{
				return this._privateForceUpdateGoodsValueProperty;
			}
		}

		public string ForceUpdateGoodsValue
		{
			get
			{
				return this.ForceUpdateGoodsValueProperty.GetValue();
			}
			set
			{
				this.ForceUpdateGoodsValueProperty.SetValue(value);
			}
		}

		/// <summary>
		/// The icon is only replaced when a price-type row exists; the value text always becomes
		/// the server constant for an immediate list refresh.
		/// </summary>
		public void SetForceUpdateGoodsInfo()
		{
			this.ForceUpdateGoodsPriceType = Ref_PriceType.HEART;
			DBC_PriceType data = DBC_PriceType.GetData((int)this.ForceUpdateGoodsPriceType, true);
			if (data != null)
			{
				this.ForceUpdateGoodsIcon = data.SmallIcon;
			}
			this.ForceUpdateGoodsValue = RsServerConstants.Get.SHOPNPC_GOODSLIST_IMMEDIATELY_UPDATE_PRICE.ToString();
		}

		/// <summary>
		/// Caches every shop info row on first use; later table changes are not picked up.
		/// </summary>
		private List<DBC_ShopInfo> ShopInfoDataList
		{
			get
			{
				if (this.m_ShopInfoDataList == null)
				{
					this.m_ShopInfoDataList = DBC_ShopInfo.GetAll();
				}
				return this.m_ShopInfoDataList;
			}
		}

		/// <summary>
		/// Built once, keeping only rows that RsUtil.IsDBCShow accepts for their IsShow and
		/// IsTestData flags.
		/// </summary>
		private List<DBC_ShopScriptData> ShopScriptDataList
		{
			get
			{
				if (this.m_ShopScriptDataList == null)
				{
					this.m_ShopScriptDataList = new List<DBC_ShopScriptData>();
					List<DBC_ShopScriptData> all = DBC_ShopScriptData.GetAll();
					for (int i = 0; i < all.Count; i++)
					{
						DBC_ShopScriptData dbc_ShopScriptData = all[i];
						if (RsUtil.IsDBCShow(dbc_ShopScriptData.IsShow, dbc_ShopScriptData.IsTestData))
						{
							this.m_ShopScriptDataList.Add(dbc_ShopScriptData);
						}
					}
				}
				return this.m_ShopScriptDataList;
			}
		}

		/// <summary>
		/// Created on first access; several instance methods also reach state through this property
		/// instead of this.
		/// </summary>
		public static CDShopNpc Get
		{
			get
			{
				if (CDShopNpc.m_instance == null)
				{
					CDShopNpc.m_instance = new CDShopNpc();
				}
				return CDShopNpc.m_instance;
			}
		}

		public DateTime UpdateTime
		{
			get
			{
				return this.m_UpdateTime;
			}
			// Reschedules only when the time really changes, so assigning the same reset time
			// again does not restart the timer; the schedule is in KST.
			set
			{
				if (this.m_UpdateTime != value)
				{
					this.m_UpdateTime = value;
					if (this.UpdateTimer != null)
					{
						this.UpdateTimer.SetUpdateTimer(this.m_UpdateTime, new CDUpdateTimer._IsWaitEndTime(this._GetShopNpc_GoodsList), eStandardTime.Kst);
					}
				}
			}
		}

		/// <summary>
		/// Timer callback: with the shop window closed it records a refresh in the store for the
		/// current network kind (ShopNpcEtcData on Valrinor, the local DB otherwise) and raises the
		/// new-goods flag; the server request for the list runs whether the window is open or not.
		/// </summary>
		private void _GetShopNpc_GoodsList()
		{
			if (!RsUIMode.WindowShopNpc.IsShowState)
			{
				if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
				{
					CDShopNpc.Get.ShopNpcEtcData.AddNewRefresh();
				}
				else
				{
					RsGlobalLocalDBMgr.Get.ShopNpcLocal.AddNewRefresh();
				}
				this.SetNewGoodsStocked(true);
			}
			RsTask.Get.Request(RsRequest._GetShopNpc_GoodsList(false, false, true), false, null, 100, 0);
		}

		/// <summary>
		/// A record without a goods list only updates the refresh time; with one, SetShopNpcGoods
		/// sets the time as well.
		/// </summary>
		public void SetByDB(RsDBShopNpc dbShopNpc)
		{
			if (dbShopNpc.GetShopNpcGoodsList() != null)
			{
				this.SetShopNpcGoods(dbShopNpc);
				return;
			}
			this.UpdateTime = dbShopNpc.UpdateTime;
		}

		/// <summary>
		/// Rebuilds the dictionary from the stored record, keeping its keys and each item's state
		/// and stock end time.
		/// </summary>
		public void SetShopNpcGoods(RsDBShopNpc dbShopNpc)
		{
			this.UpdateTime = dbShopNpc.UpdateTime;
			if (this.ShopNpcGoods == null)
			{
				this.ShopNpcGoods = new Dictionary<int, CDShopNpcItem>();
			}
			else
			{
				this.ShopNpcGoods.Clear();
			}
			foreach (KeyValuePair<int, RsDBShopNpcItem> keyValuePair in dbShopNpc.GetShopNpcGoodsList())
			{
				CDShopNpcItem shopNpcItem = new CDShopNpcItem(keyValuePair.Value.ShopGoodsID, keyValuePair.Value.ShopNpcItemState, keyValuePair.Value.StockEndTime);
				this.ShopNpcGoods.Add(keyValuePair.Key, shopNpcItem);
			}
		}

		/// <summary>
		/// A null list returns at once and leaves the previous goods untouched.
		/// </summary>
		public void SetShopNpcGoods(List<UserNpcShopItem> userNpcShopItemList, DateTime serverTime)
		{
			if (userNpcShopItemList == null)
			{
				return;
			}
			if (this.ShopNpcGoods == null)
			{
				this.ShopNpcGoods = new Dictionary<int, CDShopNpcItem>();
			}
			else
			{
				this.ShopNpcGoods.Clear();
			}
			// Appointed goods (marked for today's day of week) and the rest are sorted separately
			// by item SortIndex so that all appointed goods are added first.
			List<CDShopNpcItem> appointedItems = new List<CDShopNpcItem>();
			List<CDShopNpcItem> otherItems = new List<CDShopNpcItem>();
			for (int i = 0; i < userNpcShopItemList.Count; i++)
			{
				UserNpcShopItem userNpcShopItem = userNpcShopItemList[i];
				CDShopNpcItem cdshopNpcItem = new CDShopNpcItem(userNpcShopItem, serverTime);
				if (cdshopNpcItem.IsAppointedGoods)
				{
					appointedItems.Add(cdshopNpcItem);
				}
				else
				{
					otherItems.Add(cdshopNpcItem);
				}
			}
			appointedItems.Sort((CDShopNpcItem left, CDShopNpcItem right) => left.SortIndex.CompareTo(right.SortIndex));
			otherItems.Sort((CDShopNpcItem left, CDShopNpcItem right) => left.SortIndex.CompareTo(right.SortIndex));
			for (int j = 0; j < appointedItems.Count; j++)
			{
				CDShopNpcItem appointedItem = appointedItems[j];
				// A repeated ShopGoodsID is dropped, so the first entry in this order wins; an
				// appointed item beats a plain one with the same ID.
				if (!this.ShopNpcGoods.ContainsKey(appointedItem.ShopGoodsID))
				{
					this.ShopNpcGoods.Add(appointedItem.ShopGoodsID, appointedItem);
				}
			}
			for (int k = 0; k < otherItems.Count; k++)
			{
				CDShopNpcItem otherItem = otherItems[k];
				if (!this.ShopNpcGoods.ContainsKey(otherItem.ShopGoodsID))
				{
					this.ShopNpcGoods.Add(otherItem.ShopGoodsID, otherItem);
				}
			}
		}

		/// <summary>
		/// True as soon as any item is AvailablePurchase; false for no items or all waiting.
		/// </summary>
		public bool IsChangePossibleNpcItem()
		{
			if (this.ShopNpcGoods != null)
			{
				foreach (KeyValuePair<int, CDShopNpcItem> keyValuePair in this.ShopNpcGoods)
				{
					if (keyValuePair.Value.ShopNpcItemState == eShopNpcItemState.AvailablePurchase)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Next refresh is the next KST daily reset. On a reset the flag is raised and a refresh
		/// recorded (the local store is cleared first off Valrinor); otherwise the flag comes from
		/// the stored new-goods state. The animation is not refreshed here.
		/// </summary>
		public void SetShopNpcObject(bool dailyReset)
		{
			this.UpdateTime = RsUtil.GetNextDailyResetTime(eStandardTime.Kst);
			this.IsNewGoodsStocked = dailyReset;
			if (!this.IsNewGoodsStocked)
			{
				if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
				{
					this.IsNewGoodsStocked = CDShopNpc.Get.ShopNpcEtcData.IsNewShopNpc();
				}
				else
				{
					this.IsNewGoodsStocked = RsGlobalLocalDBMgr.Get.ShopNpcLocal.IsNewShopNpc();
				}
			}
			else if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
			{
				CDShopNpc.Get.ShopNpcEtcData.AddNewRefresh();
			}
			else
			{
				RsGlobalLocalDBMgr.Get.ShopNpcLocal.ClearShopNpcLocal(true);
				RsGlobalLocalDBMgr.Get.ShopNpcLocal.AddNewRefresh();
			}
		}

		/// <summary>
		/// Ends the restock wait early for the first waiting item with this ID: it becomes
		/// purchasable, its last buy time is cleared and its timer stopped. Assumes ShopNpcGoods
		/// has been created; returns false if no waiting item matches.
		/// </summary>
		public bool SetGoodsPassStockTime(int ShopGoodsId)
		{
			foreach (KeyValuePair<int, CDShopNpcItem> keyValuePair in this.ShopNpcGoods)
			{
				if (ShopGoodsId == keyValuePair.Value.ShopGoodsID && keyValuePair.Value.ShopNpcItemState == eShopNpcItemState.WaitStock)
				{
					keyValuePair.Value.ShopNpcItemState = eShopNpcItemState.AvailablePurchase;
					keyValuePair.Value.prevBuyTime = 0L;
					keyValuePair.Value.RemoveTimer();
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Same as the overload above, but also stores the given stock end time on the item.
		/// </summary>
		public bool SetGoodsPassStockTime(int ShopGoodsId, DateTime endTime)
		{
			foreach (KeyValuePair<int, CDShopNpcItem> keyValuePair in this.ShopNpcGoods)
			{
				if (ShopGoodsId == keyValuePair.Value.ShopGoodsID && keyValuePair.Value.ShopNpcItemState == eShopNpcItemState.WaitStock)
				{
					keyValuePair.Value.ShopNpcItemState = eShopNpcItemState.AvailablePurchase;
					keyValuePair.Value.prevBuyTime = 0L;
					keyValuePair.Value.StockEndTime = endTime;
					keyValuePair.Value.RemoveTimer();
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Replaces the entry keyed by ShopGoodsId with one rebuilt from the server item and server
		/// time; a missing key is only logged when the debug mask bit is set, and the method
		/// returns false.
		/// </summary>
		public bool SetGoodsByInvalidStockTime(int ShopGoodsId, UserNpcShopItem userNpcShopItem, DateTime serverTime)
		{
			if (this.ShopNpcGoods != null)
			{
				if (this.ShopNpcGoods.ContainsKey(ShopGoodsId) && userNpcShopItem != null)
				{
					this.ShopNpcGoods[ShopGoodsId] = new CDShopNpcItem(userNpcShopItem, serverTime);
					return true;
				}
				if ((RsDebug.ForceDrawMask & eRsDebug.ByKyle) != 0)
				{
					string log = string.Format("After SetGoodsByInvalidStockTime NotContain ShopGoodsId {0}", ShopGoodsId);
					RsGlobalLocalDBMgr.Get.WriteXmlLog(log);
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the goods row of the first item selling ItemId. Items with no goods row report
		/// Item_ID 0, so asking for 0 can match them.
		/// </summary>
		public DBC_ShopGoods IsContainItem(int ItemId)
		{
			if (this.ShopNpcGoods != null)
			{
				foreach (KeyValuePair<int, CDShopNpcItem> keyValuePair in this.ShopNpcGoods)
				{
					if (ItemId == keyValuePair.Value.Item_ID)
					{
						return keyValuePair.Value.GetShopGoodsData();
					}
				}
			}
			return null;
		}

		/// <summary>
		/// True when no list exists or it holds fewer goods than SHOPNPC_MAX_GOODS_COUNT; with a
		/// maximum of 6 and 5 goods held, a refresh is due.
		/// </summary>
		public bool CheckIsUpdateNow()
		{
			return this.ShopNpcGoods == null || this.ShopNpcGoods.Count < RsServerConstants.Get.SHOPNPC_MAX_GOODS_COUNT;
		}

		/// <summary>
		/// Prunes the stored dictionary itself: keys that are 0 or have no DBC_ShopGoods row are
		/// removed. Keys are collected first because removing from a Dictionary while enumerating
		/// it throws. Returns null if goods were never set.
		/// </summary>
		public Dictionary<int, CDShopNpcItem> GetShopNpcGoods()
		{
			if (this.ShopNpcGoods != null)
			{
				DBC_ShopGoods dbc_ShopGoods = null;
				List<int> unknownKeys = new List<int>();
				foreach (KeyValuePair<int, CDShopNpcItem> keyValuePair in this.ShopNpcGoods)
				{
					dbc_ShopGoods = ((keyValuePair.Key != 0) ? DBC_ShopGoods.GetData(keyValuePair.Key, true) : null);
					if (dbc_ShopGoods == null)
					{
						unknownKeys.Add(keyValuePair.Key);
					}
				}
				for (int i = 0; i < unknownKeys.Count; i++)
				{
					int key = unknownKeys[i];
					this.ShopNpcGoods.Remove(key);
				}
			}
			return this.ShopNpcGoods;
		}

		/// <summary>
		/// Chooses the NPC and dialogue for the shop: tab ID of the first NPCSHOP row, then a
		/// random script on that tab that fits the NPC's level range and either needs no item
		/// (ItemId 0) or names an item currently on sale.
		/// </summary>
		public void SetShopNpc()
		{
			int shopTabId = 0;
			for (int i = 0; i < this.ShopInfoDataList.Count; i++)
			{
				DBC_ShopInfo dbc_ShopInfo = this.ShopInfoDataList[i];
				if (dbc_ShopInfo.ShopType == Type_ShopType.NPCSHOP)
				{
					shopTabId = dbc_ShopInfo.TabID;
					break;
				}
			}
			// Zero means no NPCSHOP row was found; names and script keep their earlier values.
			if (shopTabId == 0)
			{
				return;
			}
			List<DBC_ShopScriptData> matchingScripts = new List<DBC_ShopScriptData>();
			for (int j = 0; j < this.ShopScriptDataList.Count; j++)
			{
				DBC_ShopScriptData dbc_ShopScriptData = this.ShopScriptDataList[j];
				bool isMatch = false;
				if (dbc_ShopScriptData.TabID == shopTabId && RsNetFunction.IsRangeNpcGF(dbc_ShopScriptData.NpcId, dbc_ShopScriptData.NpcGFMinLv, dbc_ShopScriptData.NpcGFMaxLv))
				{
					if (dbc_ShopScriptData.ItemId == 0)
					{
						isMatch = true;
					}
					else
					{
						isMatch = this.IsContainItemId(dbc_ShopScriptData.ItemId);
					}
				}
				if (isMatch)
				{
					matchingScripts.Add(dbc_ShopScriptData);
				}
			}
			if (matchingScripts.Count == 0)
			{
				return;
			}
			// The guard below leaves script and NPC unchanged if the returned number is not a
			// valid index, e.g. 3 with three matches.
			int randomNumber = RsNetRandom.CreateRandomNumber(0, matchingScripts.Count);
			if (matchingScripts.Count > randomNumber)
			{
				this.ShopScriptData = matchingScripts[randomNumber];
				this.NpcScript = this.ShopScriptData.NpcScript;
				DBC_NpcData data = DBC_NpcData.GetData(this.ShopScriptData.NpcId, true);
				// Without NPC data the script has already changed but NpcData and NpcName keep
				// their previous values.
				if (data == null)
				{
					return;
				}
				this.NpcData = data;
				this.NpcName = data.NpcName;
			}
		}

		/// <summary>
		/// Reads ShopNpcGoods directly, so it relies on goods having been set before SetShopNpc
		/// runs.
		/// </summary>
		private bool IsContainItemId(int ItemId)
		{
			foreach (KeyValuePair<int, CDShopNpcItem> keyValuePair in this.ShopNpcGoods)
			{
				if (ItemId == keyValuePair.Value.Item_ID)
				{
					return true;
				}
			}
			return false;
		}

		public bool ChangeShopGoodsbyBuying(int OrignShopGoodsId, RsDBShopNpcItem ChangeShopGoodsItem)
		{
			// -1 marks "not found"; with several matches the last slot seen is the one replaced.
			int slotKey = -1;
			foreach (KeyValuePair<int, CDShopNpcItem> keyValuePair in this.ShopNpcGoods)
			{
				if (OrignShopGoodsId == keyValuePair.Value.ShopGoodsID)
				{
					slotKey = keyValuePair.Key;
				}
			}
			if (slotKey == -1)
			{
				return false;
			}
			// The new item keeps the old slot key, preserving the record's key layout.
			this.ShopNpcGoods[slotKey] = new CDShopNpcItem(ChangeShopGoodsItem.ShopGoodsID, ChangeShopGoodsItem.ShopNpcItemState, ChangeShopGoodsItem.StockEndTime);
			return false;
		}

		/// <summary>
		/// Works on the ShopGoodsID-keyed layout: removes the bought goods and adds the replacement
		/// under its shop ID. If that ID is already present the old entry is still removed and
		/// false is returned.
		/// </summary>
		public bool ChangeShopGoodsbyBuying(int OrignShopGoodsId, UserNpcShopItem npcShopItem, DateTime serverTime)
		{
			if (npcShopItem != null && this.ShopNpcGoods.ContainsKey(OrignShopGoodsId))
			{
				this.ShopNpcGoods.Remove(OrignShopGoodsId);
				if (!this.ShopNpcGoods.ContainsKey(npcShopItem.shopId))
				{
					this.ShopNpcGoods.Add(npcShopItem.shopId, new CDShopNpcItem(npcShopItem, serverTime));
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Writes the flag on the singleton and refreshes the animation, keeping the cached NPC
		/// object.
		/// </summary>
		public void SetNewGoodsStocked(bool IsNewGoodsStocked)
		{
			CDShopNpc.Get.IsNewGoodsStocked = IsNewGoodsStocked;
			this.SetShopNpcAnimObject(null);
		}

		public ShopNpcEtcInfo ShopNpcEtcData
		{
			get
			{
				if (this.m_ShopNpcEtcInfo == null)
				{
					this.m_ShopNpcEtcInfo = new ShopNpcEtcInfo();
				}
				return this.m_ShopNpcEtcInfo;
			}
			set
			{
				this.m_ShopNpcEtcInfo = value;
			}
		}

		/// <summary>
		/// A non-null argument replaces the cached NPC object. In a friend's home the plain stand
		/// animation is always used; otherwise the new-goods flag picks state02 over state01.
		/// </summary>
		public void SetShopNpcAnimObject(RsPlacementObject rsPlacementObject = null)
		{
			if (null == ObjectManager.instance)
			{
				return;
			}
			if (rsPlacementObject != null)
			{
				this.ShopNpcObject = rsPlacementObject;
			}
			if (ObjectManager.instance.isFriendHome)
			{
				this.ChangeAnimObject(Ref_AnimationLists.so_state01_stand01);
				return;
			}
			if (CDShopNpc.Get.IsNewGoodsStocked)
			{
				this.ChangeAnimObject(Ref_AnimationLists.so_state02_stand01);
				return;
			}
			this.ChangeAnimObject(Ref_AnimationLists.so_state01_stand01);
		}

		/// <summary>
		/// With no cached object, searches the placed furniture for the first one whose child
		/// RsFieldActionCtrl opens the Shop_NPC UI mode and caches it. This needs
		/// ObjectManager.instance, which SetShopNpcAnimObject checks before calling; if nothing is
		/// found no animation plays.
		/// </summary>
		public void ChangeAnimObject(Ref_AnimationLists anim)
		{
			if (null == this.ShopNpcObject)
			{
				for (int i = 0; i < ObjectManager.instance.furnitures.Count; i++)
				{
					RsPlacementObject rsPlacementObject = ObjectManager.instance.furnitures[i];
					RsFieldActionCtrl componentInChildren = rsPlacementObject.GetComponentInChildren<RsFieldActionCtrl>();
					if (componentInChildren != null && componentInChildren.ActionType == RsFieldActionCtrl.eActionType.UI_BeginMode && componentInChildren.UIMode == eRsUIMode.Shop_NPC.ToString())
					{
						this.ShopNpcObject = rsPlacementObject;
						break;
					}
				}
			}
			if (null != this.ShopNpcObject)
			{
				this.ShopNpcObject.SetAniState(anim, RsSkelAnimControl.ePlayType.AutoSetting, false);
			}
		}

		private static CDShopNpc m_instance = null;

		public CDUpdateTimer UpdateTimer = new CDUpdateTimer();

		/// <summary>
		/// Starts at default, so the first real time assigned always schedules the timer.
		/// </summary>
		private DateTime m_UpdateTime = default(DateTime);
	}
}
