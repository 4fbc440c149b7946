/*
 * Represents one of the user's rooms or fields. It holds server-supplied keys, level, decoration
 * counts, a room name bound to the UI, and a map of open zones to zone groups. Table data is
 * looked up by Field_ID and cached, and derived values such as maximum decoration and upgrade
 * costs index its per-level arrays at m_Level - 1. The two SetByDB overloads fill the object from
 * a DB record, or from a field plus its zone list. IsPossibleUpgrade combines the level cap with
 * the material and price checks.
 */
using System.Collections.Generic;
using ZenteDex.GameData;
using ZenteDex.Network;
using EZData;

namespace ZenteDex.GameContext
{
	public class CDRoomInfo : EZData.Context
	{
		public CDRoomInfo()
		{
		}
		
		// 서버 <-> DB.
		public int Field_UniqueKey;
		public int Field_ID;
		/// <summary>
		/// Keyed by zone sequence and valued by zone group ID; the swap checks in CDRoomSwap read
		/// only the values.
		/// </summary>
		public Dictionary<int/*ZoneID*/,int/*ZoneGroupID*/> OpenZoneGroupIds = new Dictionary<int, int>();

		public int m_LimitedDeco;
		public int m_TotalDeco;
		public int m_Level;
		public int m_UseTileCount;
		
		public int MaxDeco
		{
			get
			{
				if (null == this.FieldData)
				{
					return 0;
				}
				// Level 1 reads index 0; the per-level array is indexed by level minus one.
				return this.FieldData.MaxDecoPointEachLevelListArray[this.m_Level-1];
			}
		}

		private readonly PropertyString _privateRoomNameProperty = new PropertyString();
		public PropertyString RoomNameProperty
		{
			get
			{
				return this._privateRoomNameProperty;
			}
		}
		public string RoomName
		{
			get
			{
				return this.RoomNameProperty.GetValue();
			}
			set
			{
				this.RoomNameProperty.SetValue(value);
			}
		}


		// Field Table 정보 연결.
		public Type_FieldType FieldType
		{
			get
			{
				return (null != this.FieldData) ? this.FieldData.FieldType : Type_FieldType.Field;
			}
		}

		private DBC_FieldList m_dbcFieldList = null;
		public DBC_FieldList FieldData
		{
			get
			{
				// Fetches the entry again whenever Field_ID no longer matches the cached one, so a
				// Field_ID changed through SetByDB is picked up on the next read.
				if (null == this.m_dbcFieldList || this.m_dbcFieldList.FieldId != this.Field_ID)
				{
					this.m_dbcFieldList = ZenteDex.GameData.DBC_FieldList.GetData(this.Field_ID);
				}
				return this.m_dbcFieldList;
			}
		}

		public void SetByDB(RsDBRoomInfo dbRoominfo)
		{
			RsNetFunction.CopyTo(this, dbRoominfo);
			this.OpenZoneGroupIds = RsNetFunction.DeepCopyDictionary(dbRoominfo.OpenZoneGroupIds);
		}

		public void SetByDB(UserField field, List<UserZone> zones)
		{
			this.Field_ID = field.fieldId;
			this.Field_UniqueKey = field.fieldSeq;
			// An unnamed field falls back to its table name, or to an empty string when there is
			// no table entry.
			if (string.IsNullOrEmpty(field.fieldName)) {
				this.RoomName = (null != this.FieldData) ? this.FieldData.Name : string.Empty;
			} else {
				this.RoomName = field.fieldName;
			}

			this.m_LimitedDeco = field.decoPoint;
			this.m_TotalDeco = field.originDecoPoint;
			this.m_UseTileCount = field.filledTileCount;
			this.m_Level = field.level;

			// Cleared first so zones from an earlier load do not remain; if a zoneSeq repeats, its
			// last group ID wins.
			this.OpenZoneGroupIds.Clear();
			for (int i = 0; i < zones.Count; ++i)
			{
				UserZone zone = zones[i];
				this.OpenZoneGroupIds[zone.zoneSeq] = zone.zoneGroupId;
			}
		}

		public bool HasUpgradeMaterial()
		{
			if (null == this.FieldData)
			{
				return false;
			}
			// Both material slots are read at the same level index, and the method returns false
			// at the first shortage.
			int nLv = this.m_Level - 1;
			int nHave = 0;
			int nNeed = 0;
			
			// 재료 1.
			nHave = RsGlobalUserMgr.Get.MyData.Inventory.GetItemCount(this.FieldData.UpgradeMat1ItemIdListArray[nLv]);
			nNeed = this.FieldData.Upgrademat1ItemCntListArray[nLv];
			if (nHave < nNeed)
			{
				return false;
			}
			
			// 재료 2.
			nHave = RsGlobalUserMgr.Get.MyData.Inventory.GetItemCount(this.FieldData.UpgradeMat2ItemIdListArray[nLv]);
			nNeed = this.FieldData.Upgrademat2ItemCntListArray[nLv];
			if (nHave < nNeed)
			{
				return false;
			}

			return true;
		}

		public bool HasUpgradePrice(bool bShowMsgbox)
		{
			if (null == this.FieldData)
			{
				return false;
			}
			Ref_PriceType PriceType = this.FieldData.UpgradePriceTypeListArray[this.m_Level - 1];
			int nPrice = this.FieldData.UpgradePriceValueArray[this.m_Level - 1];
			if (false == RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(PriceType, nPrice, true))
			{
				// The message box is optional, so IsPossibleUpgrade can run this check silently.
				if (bShowMsgbox)
				{
					RsUtil.ShowNotEnoughValueMsgBox(PriceType);
				}
				return false;
			}
			return true;
		}

		public bool IsPossibleUpgrade()
		{
            if (null == this.FieldData) {
                return false;
            }
            // At or above MaxLv the check ends here, before the material and price arrays are
            // read.
            if (this.FieldData.MaxLv <= this.m_Level) {
				return false;
			}
			if (false == this.HasUpgradeMaterial())
			{
				return false;
			}
			if (false == this.HasUpgradePrice(false))
			{
				return false;
			}
			return true;
		}
	}
}
