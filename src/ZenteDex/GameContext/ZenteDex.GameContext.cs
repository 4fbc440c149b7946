/*
 * Holds the client-side model of a player's home: the fields with their placed objects and zones,
 * a room record per owned field with its decoration figures, and farm slot data, and it tracks
 * which field is current. Server data arrives through the SetByDB overloads, which rebuild
 * FieldDic and RoomDic and then pick a current field; later response handlers patch single fields,
 * room records or objects in place. Most lookups scan FieldDic, so they find only fields stored
 * there; a visited room built by SettingRoomField is kept only as the current field and is reached
 * through CurrentField and GetFieldByUniqueKey. FieldDic must be filled before food, farm slot and
 * reserved farming data are applied, since those look up objects in it.
 */
using EZData;
using ZenteDex.GameData;
using ZenteDex.Network;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ZenteDex.GameContext
{
	public class CDHome: Context
	{
		/// <summary>
		/// Field ID whose user fields get a full CDField with objects in SetByDB(UserFieldData...);
		/// other user fields only get a room record.
		/// </summary>
		public static int MyHomeFieldID = 1;

		/// <summary>
		/// Keyed by Field_UniqueKey, so several entries can share a Field_ID; lookups by ID return
		/// the first match in enumeration order.
		/// </summary>
		public Dictionary<int, CDField> FieldDic = new Dictionary<int, CDField>();

		/// <summary>
		/// Room records keyed by Field_UniqueKey; AddRoomInfo replaces an entry that has the same
		/// key.
		/// </summary>
		public Dictionary<int, CDRoomInfo> RoomDic = new Dictionary<int, CDRoomInfo>();

		/// <summary>
		/// Number of room records per Field_ID, raised by AddRoomInfo and read by GetFieldHavCount.
		/// </summary>
		public Dictionary<int, int> FieldHavCount = new Dictionary<int, int>();

		
		/// <summary>
		/// Farm slot state keyed by the owning field object's userFieldObjectId; filled from server
		/// data or derived on demand from the farm slot table.
		/// </summary>
		protected Dictionary<long, UserFarmSlotData> UserFarmSlotDataDic = new Dictionary<long, UserFarmSlotData>();
		protected int m_CurrentFieldID;
		protected int m_CurrentFieldUniqueKey;
		/// <summary>
		/// May hold a field that is not in FieldDic (a visited room), which is why lookups by
		/// unique key check it first.
		/// </summary>
		protected CDField m_CurrentField;
		protected CDRoomInfo m_CurrentRoominfo;

		// Properties
		public CDField CurrentField
		{
			get
			{
				// Re-resolves when the cached field no longer matches the current unique key;
				// after SetCurrentField stored null the key is 0, so the lookup goes to FieldDic
				// with key 0.
				if (m_CurrentField == null || m_CurrentField.Field_UniqueKey != CurrentFieldUniqueKey)
					m_CurrentField = GetFieldByUniqueKey(CurrentFieldUniqueKey);
				return m_CurrentField;
			}
		}
		public CDRoomInfo CurrentRoominfo
		{
			get 
			{
				// Cached the same way; SetCurrentField resets this cache to null so the next read
				// fetches the record for the new field.
				if (m_CurrentRoominfo == null || m_CurrentRoominfo.Field_UniqueKey != CurrentFieldUniqueKey)
					m_CurrentRoominfo = GetRoomInfoByUniqueKey(CurrentFieldUniqueKey);
				return m_CurrentRoominfo;
			}
		}
		public bool isInRoom
		{ 
			get 
			{
				if (CurrentField == null)
					return false;
				return Type_FieldType.Room == CurrentField.FieldType;
			}
		}
		public bool isInSquare
		{
			get
			{
				if (CurrentField == null)
					return false;
				return CurrentField.FieldType == Type_FieldType.Square;
			}
		}
		public int CurrentFieldID
		{
			get { return m_CurrentFieldID; }
		}
		public int CurrentFieldUniqueKey
		{
			get { return m_CurrentFieldUniqueKey; }
		}
		public int FieldCount
		{
			get { return FieldDic.Count; }
		}

		// UserFarmSlotData
		public void SetUserFarmSlotData(UserFarmSlotData farmSlotData)
		{
			// An existing entry is updated member by member, so references to it held elsewhere
			// see the new values; a new id stores the passed object itself.
			if (farmSlotData == null || this.UserFarmSlotDataDic == null)
				return;

			UserFarmSlotData userFarmSlotData = null;
			if (this.UserFarmSlotDataDic.TryGetValue(farmSlotData.userFieldObjectId, out userFarmSlotData))
			{
				userFarmSlotData.farmSlotId = farmSlotData.farmSlotId;
				userFarmSlotData.farmSlotIndex = farmSlotData.farmSlotIndex;
				userFarmSlotData.slotSize = farmSlotData.slotSize;
			}
			else
			{
				this.UserFarmSlotDataDic.Add(farmSlotData.userFieldObjectId, farmSlotData);
			}
		}

		public UserFarmSlotData GetUserFarmSlotDataById(long userFieldObjectId)
		{
			UserFarmSlotData userFarmSlotData = null;
			// Only when no entry exists is one derived; a null dictionary returns null straight
			// away.
			if (this.UserFarmSlotDataDic != null && this.UserFarmSlotDataDic.TryGetValue(userFieldObjectId, out userFarmSlotData) == false)
			{
				CDFieldObject fieldObject = GetFieldObjectByFieldObjectUniqueKey(userFieldObjectId);
				// Derivation needs the object's item to name a farm slot; a FarmSlotId of 0 or
				// below means nothing is derived and null is returned.
				if (fieldObject != null && fieldObject.ItemData != null && fieldObject.ItemData.FarmSlotId > 0)
				{
					List<DBC_FarmSlotData> fieldSlotList = ZenteDex.GameData.DBC_FarmSlotData.GetAll();
					if (fieldSlotList != null)
					{
						for (int i = 0; i < fieldSlotList.Count; i++)
						{
							DBC_FarmSlotData farmSlotTable = fieldSlotList[i];
							if (farmSlotTable == null)
								continue;

							// Only table rows with SortIndex 1 seed the entry; if several rows
							// match, each goes through SetUserFarmSlotData, so the stored entry
							// ends with the values of the last match.
							if (farmSlotTable.SortIndex == 1 && farmSlotTable.FarmSlotId == fieldObject.ItemData.FarmSlotId)
							{
								UserFarmSlotData farmSlotData = new UserFarmSlotData();
								farmSlotData.userFieldObjectId = userFieldObjectId;
								farmSlotData.farmSlotId = farmSlotTable.FarmSlotId;
								farmSlotData.farmSlotIndex = farmSlotTable.FarmSlotIndex;
								farmSlotData.slotSize = farmSlotTable.FarmSlotCnt;

								userFarmSlotData = farmSlotData;
								SetUserFarmSlotData(farmSlotData);
							}
						}
					}
				}
			}
			
			return userFarmSlotData;
		}

		public void ClearField()
		{
			// Clears every field's content but leaves the entries in FieldDic.
			if (FieldDic != null && FieldDic.Count > 0)
			{
				IDictionaryEnumerator ienum = FieldDic.GetEnumerator();
				while (ienum.MoveNext())
				{
					CDField field = (ienum.Value as CDField);
					if (field != null)
						field.Clear();
				}
			}
		}

		public bool HasFieldByID(int fieldID)
		{
			// Looks at room records, not FieldDic, so it reports whether any owned field of either
			// type has this ID.
			if (null != RoomDic)
			{
				var ienum = RoomDic.GetEnumerator();

				while (ienum.MoveNext())
				{
					KeyValuePair<int, CDRoomInfo> kvp = ienum.Current;

					if (fieldID == kvp.Value.Field_ID)
						return true;
				}
			}

			return false;
		}

		public void SetByDB(RsDBHome dbHome)
		{
			RsNetFunction.CopyTo(this, dbHome);

			// FieldHavCount must be reset here because AddRoomInfo below counts up from whatever
			// it already holds.
			this.FieldDic.Clear();
			this.FieldHavCount.Clear();
			IDictionaryEnumerator ienum = dbHome.FieldDic.GetEnumerator();
			while (ienum.MoveNext())
			{
				RsDBField dbField = ienum.Value as RsDBField;
				CDField field = new CDField();
				field.SetByDB(dbField);
				FieldDic.Add(field.Field_UniqueKey, field);
			}

			this.RoomDic.Clear();
			ienum = dbHome.RoomDic.GetEnumerator();
			while (ienum.MoveNext())
			{
				RsDBRoomInfo dbRoom = ienum.Value as RsDBRoomInfo;
				CDRoomInfo room = new CDRoomInfo();
				room.SetByDB(dbRoom);
				this.AddRoomInfo(room);
			}

			// Runs last so the current field is chosen from the freshly built FieldDic.
			SettingCurrentField();
		}

		public void SetByDB(UserFieldData userFieldData, List<UserFoodTableEx> foodInfos, bool ignoreCollectObject = false)
		{
			// All three maps are emptied first, since AddRoomInfo below counts up from
			// FieldHavCount's existing values.
			this.FieldDic.Clear();
			this.FieldHavCount.Clear();
			this.RoomDic.Clear();

			// Groups zones by fieldSeq, and TryGetValue below yields the list for one field;
			// zoneSeqSet collects every zoneSeq received, for checking the objects.
			RsMDictionary<int, UserZone> zonesMap = new RsMDictionary<int, UserZone>();
			List<UserZone> zoneList = null;
			HashSet<int> zoneSeqSet = new HashSet<int>();
			for (int i = 0; i < userFieldData.zones.Count; ++i)
			{
				UserZone zone = userFieldData.zones[i];
				zonesMap.Add(zone.fieldSeq, zone);

				if (!zoneSeqSet.Contains(zone.zoneSeq))
					zoneSeqSet.Add(zone.zoneSeq);
			}

			// HasZoneSeq zeroing
			bool noZoneSeq = false;
			// Any object whose positive zoneSeq matches no received zone is logged and reset to 0
			// in the incoming data; objects at 0 or below are skipped. The known zoneSeq list is
			// logged once, on the first mismatch.
			for (int i = 0; i < userFieldData.myhomeFieldObjects.Count; ++i)
			{
				if (userFieldData.myhomeFieldObjects[i].zoneSeq <= 0)
					continue;

				if (!zoneSeqSet.Contains(userFieldData.myhomeFieldObjects[i].zoneSeq))
				{
					if (!noZoneSeq)
					{
						string zoneSeqs = string.Empty;
						foreach (int item in zoneSeqSet)
							zoneSeqs += string.Format("{0}, ", item);

						RsUtil.Fabric_Log(string.Format("-- Has ZoneSeq List...!! {0}", zoneSeqs));
					}
					noZoneSeq = true;

					RsUtil.Fabric_Log(string.Format("FieldObject Has invalid ZoneSeq...!! zoneSeq = {0}, field uniqueKey = {1}, itemId = {2}", userFieldData.myhomeFieldObjects[i].zoneSeq, userFieldData.myhomeFieldObjects[i].id, userFieldData.myhomeFieldObjects[i].itemId));
					userFieldData.myhomeFieldObjects[i].zoneSeq = 0;
				}
			}

			if (noZoneSeq)
			{
				// One exception report covers all mismatches found above.
				RsUtil.Fabric_Exception("FieldObject Has invalid ZoneSeq...!!");
			}
			
			for (int i = 0; i < userFieldData.fields.Count; ++i)
			{
				UserField field = userFieldData.fields[i];
				// A field with no zones still gets an empty list, so the builders below always
				// receive a list.
				if (!zonesMap.TryGetValue(field.fieldSeq, out zoneList))
					zoneList = new List<UserZone>();
				
				// Only the field with MyHomeFieldID is built as a full field with its objects;
				// every field, that one included, gets a room record.
				if (MyHomeFieldID == field.fieldId)
				{
					CDField fieldTemp = new CDField();
					fieldTemp.SetByDB(field, zoneList, userFieldData.myhomeFieldObjects, ignoreCollectObject);
					FieldDic.Add(fieldTemp.Field_UniqueKey, fieldTemp);
				}
				
				CDRoomInfo roominfo = new CDRoomInfo();
				roominfo.SetByDB(field, zoneList);
				AddRoomInfo(roominfo);
			}
			
			List<DBC_FieldList> fieldList = DBC_FieldList.GetAll();
			for (int i = 0; i < fieldList.Count; ++i)
			{
				DBC_FieldList fieldData = fieldList[i];
				// Each Square field in the table gets preset objects: a new CDField is created
				// when none with that ID exists, otherwise the existing one is refreshed with the
				// presets.
				if (fieldData.FieldType == Type_FieldType.Square)
				{
					if (GetFieldByFieldID(fieldData.FieldId) == null)
					{
						CDField field = new CDField();
						field.MakePresetFieldObjects(fieldData.FieldId);
						FieldDic.Add(field.Field_UniqueKey, field);
					}
					else
					{
						CDField field = null;
						field = GetFieldByFieldID(fieldData.FieldId);
						if (field != null)
							field.MakePresetFieldObjects(fieldData.FieldId);
					}
				}
			}

			// Order matters: food is applied with isClearAll true once all fields exist, the
			// current field is picked next, and farm slot and reserved farming data come last
			// because they look objects up across FieldDic.
			SetFoodInfo(foodInfos, true);
			SettingCurrentField();

			// User Farm Slot DataList
			if (userFieldData.userFarmSlotDataMap != null)
			{
				var enumator = userFieldData.userFarmSlotDataMap.GetEnumerator();
				while (enumator.MoveNext())
				{
					SetUserFarmSlotData(enumator.Current.Value);
				}
			}

			// Reserved Farming Data
			if (userFieldData.reservedFarmDataList != null)
			{
				var enumator = userFieldData.reservedFarmDataList.GetEnumerator();
				while (enumator.MoveNext())
				{
					List<UserReservedFarmingData> userReservedFarmingDataList = enumator.Current.Value;
					if (userReservedFarmingDataList != null)
					{
						for (int i = 0; i < userReservedFarmingDataList.Count; ++i)
						{
							// Reserved farming entries whose object is not found in any stored
							// field are dropped.
							CDFieldObject cdFieldObject = GetFieldObjectByFieldObjectUniqueKey(userReservedFarmingDataList[i].userFieldObjectId);
							if (cdFieldObject != null)
								cdFieldObject.SetReservedFarmDataToCDFarm(userReservedFarmingDataList[i]);
						}
					}
				}
			}
		}

		public List<CDFieldObject> SetFoodInfo(List<UserFoodTableEx> foodInfos, bool isClearAll)
		{
			// Null input returns null rather than an empty list; otherwise the list gathers the
			// objects each field returned.
			if (foodInfos == null)
				return null;

			List<CDFieldObject> fieldObjectList = new List<CDFieldObject>();
			IDictionaryEnumerator ienum = FieldDic.GetEnumerator();
			while (ienum.MoveNext())
			{
				CDField field = (ienum.Value as CDField);
				if (field != null)
				{
					List<CDFieldObject> resList = field.SetFoodInfo(foodInfos, isClearAll);
					if (resList != null)
						fieldObjectList.AddRange(resList);
				}
			}

			return fieldObjectList;
		}

		public List<CDFieldObject> GetAllFoodList()
		{
			List<CDFieldObject> retList = new List<CDFieldObject>();
			IDictionaryEnumerator ienum = FieldDic.GetEnumerator();
			while (ienum.MoveNext())
			{
				CDField field = (ienum.Value as CDField);
				if (field != null)
				{
					List<CDFieldObject> items = field.FieldObjectList;
					// Count is read once; an object counts as food when its item data has Eatable
					// set.
					for (int i = items.Count, index = 0; index < i; index++)
					{
						CDFieldObject fieldObject = items[index];
						if (fieldObject != null)
						{
							DBC_ItemData itemTable = fieldObject.ItemData;
							if (itemTable != null && itemTable.Eatable == true)
							{
								retList.Add(fieldObject);
							}

						}
					}
				}
			}
			return retList;
		}

		/// <summary>
		/// Every field in FieldDic receives the same change set; a visited room outside FieldDic is
		/// not reached.
		/// </summary>
		public void SetByModifiedInfo(ModifiedInfo<long, UserFieldObject> modifiedInfo, eModifiedOption option = eModifiedOption.None)
		{
			IDictionaryEnumerator ienum = FieldDic.GetEnumerator();
			while (ienum.MoveNext())
			{
				CDField field = (ienum.Value as CDField);
				if (field != null)
					field.SetByModifiedInfo(modifiedInfo, option);
			}
		}

		/// <summary>
		/// Same fan-out as the overload above, with the changes passed as separate added, updated
		/// and removed collections.
		/// </summary>
		public void SetByModifiedInfo(Dictionary<long, UserFieldObject> added, Dictionary<long, UserFieldObject> updated, List<long> removed, eModifiedOption option = eModifiedOption.None)
		{
			IDictionaryEnumerator ienum = FieldDic.GetEnumerator();
			while (ienum.MoveNext())
			{
				CDField field = (ienum.Value as CDField);
				if (field != null)
					field.SetByModifiedInfo(added, updated, removed, option);
			}
		}

		/// <summary>
		/// Picks the first Square field, in FieldDic's enumeration order, whose table price type is
		/// DEFAULT; fields without table data are skipped, and if none qualifies the current field
		/// stays as it was.
		/// </summary>
		public void SettingCurrentField()
		{
			IDictionaryEnumerator ienum = FieldDic.GetEnumerator();
			while (ienum.MoveNext())
			{
				CDField field = (ienum.Value as CDField);
				if (field != null)
				{
					DBC_FieldList fieldData = field.FieldData;
					if (fieldData != null)
					{
						if (fieldData.FieldType != Type_FieldType.Square)
							continue;

						if (fieldData.BuyPriceType == Ref_PriceType.DEFAULT)
						{
							SetCurrentField(field);
							break;
						}
					}
				}
			}
		}

		public CDField GetFieldByFieldID(int fieldID)
		{
			// Linear scan by table ID that returns the first match.
			IDictionaryEnumerator ienum = FieldDic.GetEnumerator();
			while (ienum.MoveNext())
			{
				CDField field = (ienum.Value as CDField);
				if (field.Field_ID == fieldID)
					return field;
			}
			return null;
		}

		public CDField GetFieldByUniqueKey(int uniqueKey)
		{
			// The current field is checked first because a visited room set by SettingRoomField is
			// never added to FieldDic and would otherwise not be found.
			if (m_CurrentField != null && uniqueKey == m_CurrentField.Field_UniqueKey)
				return m_CurrentField;

			CDField field = null;
			return FieldDic.TryGetValue(uniqueKey, out field) ? field : null;
		}

		public CDRoomInfo GetRoomInfoByFieldID(int fieldID)
		{
			// Returns the first room record with this Field_ID; null when RoomDic is null or
			// nothing matches.
			if (null != RoomDic)
			{
				var ienum = RoomDic.GetEnumerator();

				while (ienum.MoveNext())
				{
					KeyValuePair<int, CDRoomInfo> kvp = ienum.Current;

					if (fieldID == kvp.Value.Field_ID)
						return kvp.Value;
				}
			}

			return null;
		}
		public CDRoomInfo GetRoomInfoByUniqueKey(int uniqueKey)
		{
			CDRoomInfo roomInfo = null;
			return RoomDic.TryGetValue(uniqueKey, out roomInfo) ? roomInfo : null;
		}

		public CDField GetFieldByZoneID(int zoneID)
		{
			// Returns the first stored field in which GetZone finds the zone ID.
			IDictionaryEnumerator ienum = FieldDic.GetEnumerator();
			while (ienum.MoveNext())
			{
				CDField field = (ienum.Value as CDField);
				if (field != null)
				{
					CDZone zone = field.GetZone(zoneID, false);
					if (zone != null)
						return field;
				}
			}
			return null;
		}

		public CDField GetFieldByFieldObjectUniqueKey(long fieldObjectUniqueKey)
		{
			IDictionaryEnumerator ienum = FieldDic.GetEnumerator();
			while (ienum.MoveNext())
			{
				CDField field = (ienum.Value as CDField);
				if (field != null)
				{
					CDFieldObject fieldObject = field.GetFieldObjectByFieldObjectUniqueKey(fieldObjectUniqueKey);
					if (fieldObject != null)
						return field;
				}
			}
			return null;
		}

		public List<CDFieldObject> FindFieldObjectsByItemID(int itemID)
		{
			// retList is passed by ref so every field appends to one list; the result is empty,
			// not null, when nothing matches.
			List<CDFieldObject> retList = new List<CDFieldObject>();
			IDictionaryEnumerator ienum = FieldDic.GetEnumerator();
			while (ienum.MoveNext())
			{
				CDField field = (ienum.Value as CDField);
				if (field != null)
					field.FindFieldObjectsByItemID(itemID, ref retList);
			}
			return retList;
		}

		public CDFieldObject GetFieldObjectByFieldObjectUniqueKey(long fieldObjectUniqueKey)
		{
			IDictionaryEnumerator ienum = FieldDic.GetEnumerator();
			while (ienum.MoveNext())
			{
				CDField field = (ienum.Value as CDField);
				if (field != null)
				{
					CDFieldObject fieldObject = field.GetFieldObjectByFieldObjectUniqueKey(fieldObjectUniqueKey);
					if (fieldObject != null)
						return fieldObject;
				}
			}
			return null;
		}

		public CDZone GetZone(int zoneID)
		{
			// Zone lookups here search only the current field, unlike IsCheckZoneOpen, which
			// searches every stored field.
			CDField field = CurrentField;
			if (field != null)
				return field.GetZone(zoneID, false);

			return null;
		}
		public CDZone GetZoneByUniqueKey(int uniqueKey)
		{
			CDField field = CurrentField;
			if (field != null)
				return field.GetZoneByUniqueKey(uniqueKey);

			return null;
		}

		public int GetZoneUniqueKey(int zoneID)
		{
			CDField field = CurrentField;
			if (field != null)
			{
				CDZone zone = field.GetZone(zoneID, false);
				if (zone != null)
					return zone.Zone_UniqueKey;
			}

			// -1 means there is no current field or it has no such zone.
			return -1;
		}

		public bool IsCheckZoneOpen(int zoneID)
		{
			// True as soon as any stored field holds this zone in the Opened state.
			IDictionaryEnumerator ienum = FieldDic.GetEnumerator();
			while (ienum.MoveNext())
			{
				CDField field = (ienum.Value as CDField);
				if (field != null)
				{
					CDZone zone = field.GetZone(zoneID, false);
					if (zone != null && zone.ZoneState == eRsZoneState.Opened)
						return true;
				}
			}
			return false;
		}

		public void LateUpdateOpenCondition()
		{
			// Runs both late condition checks on every stored field.
			IDictionaryEnumerator ienum = FieldDic.GetEnumerator();
			while (ienum.MoveNext())
			{
				CDField field = (ienum.Value as CDField);
				if (field != null)
				{
					field.LateUpdateZoneOpenCondition();
					field.LateUpdateUpgradeObjectCondition();
				}
			}
		}

		public void CalculateDecoPoint(ref int currentDecoPointPlus, ref int currentDecoPointMinus, ref int wrongPosDecoPoint, int[] ignoreFieldIDs, long[] ignoreFieldObjectClientKeys)
		{
			// No current field leaves all three counters untouched; the counters are added to, so
			// callers must initialise them.
			if (CurrentField == null)
				return;

			// Duplicate ignore IDs collapse into one set entry.
			HashSet<int> ignoreSet = new HashSet<int>();
			if (ignoreFieldIDs != null)
			{
				foreach (var ignoreFieldID in ignoreFieldIDs)
				{
					if (!ignoreSet.Contains(ignoreFieldID))
						ignoreSet.Add(ignoreFieldID);
				}
			}

			// The current field adds its own points unless its ID is ignored; for a Room the plus
			// total is then capped at the room's MaxDeco, so plus 120 with MaxDeco 100 becomes
			// 100.
			if (false == ignoreSet.Contains(CurrentField.Field_ID))
			{
				CurrentField.CalculateDecoPoint(ref currentDecoPointPlus, ref currentDecoPointMinus, ref wrongPosDecoPoint, ignoreFieldObjectClientKeys);

				if (CurrentField.FieldType == Type_FieldType.Room)
				{
					CDRoomInfo roomInfo = GetRoomInfoByUniqueKey(CurrentField.Field_UniqueKey);
					if (roomInfo != null && roomInfo.MaxDeco < currentDecoPointPlus)
					{
						currentDecoPointPlus = roomInfo.MaxDeco;
					}
				}
			}

			// On a Square, the limited deco of every other Room-type record that is not ignored is
			// added: rooms with 30 and 50 raise plus by 80. This runs even when the current
			// field's own ID is ignored.
			if (CurrentField.FieldType == Type_FieldType.Square)
			{
				var ienum = RoomDic.GetEnumerator();

				while (ienum.MoveNext())
				{
					KeyValuePair<int, CDRoomInfo> roominfo = ienum.Current;

					if (ignoreSet.Contains(roominfo.Value.Field_ID))
						continue;

					if (CurrentField.Field_UniqueKey == roominfo.Value.Field_UniqueKey)
						continue;

					if (roominfo.Value.FieldType == Type_FieldType.Room)
					{
						currentDecoPointPlus += roominfo.Value.m_LimitedDeco;
					}
				}
			}
		}

		public void CalculateDecoPenalty(ref int currentTileCount, ref int totalTileCount, int[] ignoreFieldIDs, long[] ignoreFieldObjectClientKeys)
		{
			// Only non-ignored Square fields add to the tile counts, which accumulate into the
			// caller's values.
			IDictionaryEnumerator ienum = FieldDic.GetEnumerator();
			while (ienum.MoveNext())
			{
				CDField field = (ienum.Value as CDField);
				if (field != null)
				{
					bool ignore = false;
					if (ignoreFieldIDs != null)
					{
						for (int i = 0; i < ignoreFieldIDs.Length; ++i)
						{
							if (ignoreFieldIDs[i] == field.Field_ID)
							{
								ignore = true;
								break;
							}
						}
					}
					if (ignore)
						continue;


					if (field.FieldType == Type_FieldType.Square)
					{
						field.CalculateDecoPenalty(ref currentTileCount, ref totalTileCount, ignoreFieldObjectClientKeys);
					}
				}
			}
		}

		public void UpdateByFieldEdit(RES_FIELD_EDIT res)
		{
			// Object changes and zone skin changes go to the same field, then the room record's
			// deco figures are refreshed.
			if (res.FieldModifiedInfo != null)
			{
				CDField field = GetFieldByUniqueKey(res.FieldModifiedInfo.Field_UniqueKey);
				if (field != null)
				{
					field.SetByModifiedInfo(res.FieldModifiedInfo);
					field.SetByZoneSkinModifiedInfo(res.FieldModifiedInfo);
				}
			}

			UpdateRoominfoDeco(res.Roominfo);
		}

		public void UpdateByRoomSwap(SwapZoneRes res)
		{
			// The home side is looked up by myhomeFieldSeq; its zone list is replaced before
			// object changes are applied and UpdateZoneData runs last. Home zones are applied only
			// when home objects are present.
			if(res.myhomeFieldObjects != null)
            {
                CDField homeField = GetFieldByUniqueKey(res.myhomeFieldSeq);
                if (homeField != null)
                {
                    if (res.myhomeFieldZones != null)
                        homeField.SetZoneList(res.myhomeFieldZones.Values.ToList());
                    homeField.SetByModifiedInfo(res.myhomeFieldObjects, eModifiedOption.IgnoreFoodRemainCount);

                    homeField.UpdateZoneData();
                }
            }

            // The room side is applied only if that room is the current field, since a visited
            // room exists only in m_CurrentField.
            if (res.roomFieldObjects != null && m_CurrentField != null && m_CurrentField.Field_UniqueKey == res.roomFieldSeq)
            {
                if (res.roomFieldZones != null)
                    m_CurrentField.SetZoneList(res.roomFieldZones.Values.ToList());
                m_CurrentField.SetByModifiedInfo(res.roomFieldObjects, eModifiedOption.IgnoreFoodRemainCount);
                
                m_CurrentField.UpdateZoneData();
            }

            UpdateRoominfoDeco(res.roomField);
		}

		public void UpdateByRoomSwap(RES_ROOM_SWAP res)
		{
			// Older response form of the swap: zone lists are replaced, then object changes
			// applied, with the same current-room condition for the room side.
			if (res.myhomeFieldModifiedInfo != null)
			{
				CDField homeField = GetFieldByUniqueKey(res.myhomeFieldModifiedInfo.Field_UniqueKey);
				if (homeField != null)
				{
					homeField.SetZoneList(res.myhomeDBZoneList);
					homeField.SetByModifiedInfo(res.myhomeFieldModifiedInfo);
				}
			}

			if (res.roomFieldModifiedInfo != null && m_CurrentField != null && m_CurrentField.Field_UniqueKey == res.roomFieldModifiedInfo.Field_UniqueKey)
			{
				m_CurrentField.SetZoneList(res.roomDBZoneList);
				m_CurrentField.SetByModifiedInfo(res.roomFieldModifiedInfo);
			}

			UpdateRoominfoDeco(res.Roominfo);
		}

		public void UpdateByRoomUpgrade(FieldUpgradeRes res)
		{
			// An upgrade only changes the room record's deco figures and level.
			UpdateRoominfoDeco(res.upgradedUserField);
		}
		public void UpdateByRoomUpgrade(RES_ROOM_UPGRADE res)
		{
			UpdateRoominfoDeco(res.Roominfo);
		}

		public void UpdateByFieldEdit(FieldEditRes res)
		{
			// Objects, then skins, then UpdateZoneData, all on the field found by fieldSeq; the
			// room record update below runs whether or not the field was found.
			CDField field = GetFieldByUniqueKey(res.fieldSeq);
			if (field != null && res.fieldObjects != null)
				field.SetByModifiedInfo(res.fieldObjects, eModifiedOption.IgnoreFoodRemainCount);

			if (res.changeSkin != null && field != null)
			{
				for (int i = 0; i < res.changeSkin.Count; ++i)
				{
					ZoneSkinInfo skinData = res.changeSkin[i];
					field.AddSkinItem(skinData);
				}
			}

			if (field != null)
				field.UpdateZoneData();

			CDRoomInfo roomInfo = GetRoomInfoByUniqueKey(res.userField.fieldSeq);
			if (roomInfo != null)
			{
				roomInfo.m_LimitedDeco		= res.userField.decoPoint;
				roomInfo.m_TotalDeco		= res.userField.originDecoPoint;
				roomInfo.m_UseTileCount		= res.userField.filledTileCount;
				roomInfo.m_Level = res.userField.level;
			}
		}

		public void UpdateByOpenZone(RES_OPEN_ZONE res)
		{
			// The older response names the field by table ID, the newer one below by the zone's
			// fieldSeq.
			CDField field = GetFieldByFieldID(res.Field_ID);
			if (field != null)
				field.UpdateByOpenZone(res);
		}
		public void UpdateByOpenZone(OpenZoneRes res)
		{
			CDField field = GetFieldByUniqueKey(res.zone.fieldSeq);
			if (field != null)
				field.UpdateByOpenZone(res);
		}

		public void UpdateByCheatZoneOpen(RES_CHEAT_COMMAND res)
		{
			if (res.zoneOpenDic != null)
			{
				IDictionaryEnumerator ienum = res.zoneOpenDic.GetEnumerator();
				while (ienum.MoveNext())
				{
					int zoneID = (int)ienum.Key;
					List<RsDBFieldObject> objectList = ienum.Value as List<RsDBFieldObject>;

					// Zone state is set only if the zone is in the current field, while object
					// unlocking goes to whichever stored field holds the zone.
					CDZone zone = GetZone(zoneID);
					if (zone != null)
						zone.ZoneState = eRsZoneState.Opened;

					CDField field = GetFieldByZoneID(zoneID);
					if (field != null)
						field.UpdateByUnLockFieldObjects(objectList);
				}
			}
		}

		public List<CDField> GetFieldList()
		{
			// Returns a new list, so callers may change it without touching FieldDic.
			return new List<CDField>(FieldDic.Values);
		}

		public bool IsCheckPlacementObject(int ItemGroupId, int GradeValue)
		{
			// Gathers each field's objects of this item group, keyed by Field_ID.
			Dictionary<int, List<CDFieldObject>> cdFieldDic = new Dictionary<int, List<CDFieldObject>>();
			List<CDField> fieldList = GetFieldList();

			for (int i = 0; i < fieldList.Count; i++)
			{
				CDField cdField = fieldList[i];
				if (!cdFieldDic.ContainsKey(cdField.Field_ID))
				{
					cdFieldDic.Add(cdField.Field_ID, new List<CDFieldObject>());
				}

				cdFieldDic[cdField.Field_ID] = cdField.GetFieldObjectsByItemGroupId(ItemGroupId);
			}

			var ienum = cdFieldDic.GetEnumerator();

			// Returns true when any placed object of the group has a grade of at least GradeValue,
			// e.g. grade 3 against GradeValue 2; otherwise asks the tile manager about crafting
			// objects when it exists, else false.
			while (ienum.MoveNext())
			{
				List<CDFieldObject> cdFieldObjectList = ienum.Current.Value;
				for (int i = 0; i < cdFieldObjectList.Count; i++)
				{
					CDFieldObject cdFieldObject = cdFieldObjectList[i];
					if (cdFieldObject.ItemData.Grade >= GradeValue)
					{
						return true;
					}
				}
			}

			if(RsFieldTileMgr.Get != null)
			{
				return RsFieldTileMgr.Get.IsExistCraftingObject(ItemGroupId, GradeValue);
			}
			return false;
		}

		public void UpdateByFarmingHarvest(global::ZenteDex.Network.RES_FARMING_HARVEST res)
		{
			if (res.FieldModifiedInfo != null)
			{
				// The farming and ampoule handlers locate the field by table ID, so the first
				// stored field with that ID receives the changes.
				CDField field = GetFieldByFieldID(res.Field_ID);
				if (field != null)
					field.SetByModifiedInfo(res.FieldModifiedInfo);
			}
		}		
		public void UpdateByFarmingSelect(global::ZenteDex.Network.RES_FARMING_SELECT res)
		{
			if (res.FieldModifiedInfo != null)
			{
				CDField field = GetFieldByFieldID(res.Field_ID);
				if (field != null)
					field.SetByModifiedInfo(res.FieldModifiedInfo);
			}
		}
		public void UpdateByFarmingComplete(global::ZenteDex.Network.RES_FARMING_COMPLETE res)
		{
			if (res.FieldModifiedInfo != null)
			{
				CDField field = GetFieldByFieldID(res.Field_ID);
				if (field != null)
					field.SetByModifiedInfo(res.FieldModifiedInfo);
			}
		}

		public void UpdateByFarmingComplete(CompleteFarmingObjectRes res)
		{
			if (res.userFieldObject != null)
			{
				// The object is found across all stored fields and overwritten from the server
				// record.
				CDFieldObject fieldObj = GetFieldObjectByFieldObjectUniqueKey(res.userFieldObject.id);
				if (fieldObj != null)
					fieldObj.SetByDB(res.userFieldObject, false);
			}
		}

		public void SettingRoomField(GetFieldObjectListRes res)
		{
			// Needs a stored room record for fieldSeq; the new field is built from it and becomes
			// current without being added to FieldDic.
			CDRoomInfo roomInfo = GetRoomInfoByUniqueKey(res.fieldSeq);
			if (roomInfo != null)
			{
				CDField field = new CDField();
				field.SetByDB(roomInfo, res.userZones, res.fieldObjects);
				SetCurrentField(field);
			}
		}

		public void SettingRoomField(RES_ROOM_VISIT res)
		{
			// Builds the visited room from the response alone, without a room record, and makes it
			// current without adding it to FieldDic.
			CDField field = new CDField();
			field.SetByDB(res.m_dbField);
			SetCurrentField(field);
		}

		public void UpdateUseAmpoule(RES_USE_AMPOULE res)
		{
			if (res.FieldModifiedInfo != null)
			{
				CDField field = GetFieldByFieldID(res.Field_ID);
				if (field != null)
					field.SetByModifiedInfo(res.FieldModifiedInfo);
			}
		}

		public void SetCurrentFieldID(int fieldID)
		{			
			// An unknown ID yields null, which resets the current ID and key to 0.
			CDField field = GetFieldByFieldID(fieldID);
			SetCurrentField(field);
		}

		protected void SetCurrentField(CDField field)
		{
			if (null != field)
			{
				m_CurrentFieldID = field.Field_ID;
				m_CurrentFieldUniqueKey = field.Field_UniqueKey;
			}
			else
			{
				m_CurrentFieldID = 0;
				m_CurrentFieldUniqueKey = 0;
			}

			// Leaving a Room for a different non-null field clears the old room's content first;
			// passing null skips this clear. The room info cache is dropped in every case.
			if (m_CurrentField != null &&
				field != null &&
				m_CurrentField.FieldType == Type_FieldType.Room &&
				m_CurrentField.Field_UniqueKey != field.Field_UniqueKey)
			{
				m_CurrentField.Clear();
				m_CurrentField = null;
			}

			m_CurrentField = field;
			m_CurrentRoominfo = null;
		}

		public void AddRoomInfo(RsDBRoomInfo dbRoominfo)
		{
			CDRoomInfo roominfo = new CDRoomInfo();
			roominfo.SetByDB(dbRoominfo);
			AddRoomInfo(roominfo);
		}

		public void AddRoomInfo(BuyFieldRes res)
		{
			CDRoomInfo roominfo = new CDRoomInfo();
			roominfo.SetByDB(res.field, res.zones);
			AddRoomInfo(roominfo);
		}

		public int GetFieldHavCount(int fieldID)
		{
			int retCount = 0;
			// 0 for IDs with no room records.
			return FieldHavCount.TryGetValue(fieldID, out retCount) ? retCount : 0;
		}

		public bool HasRoom()
		{
			var ienum = RoomDic.GetEnumerator();
			while (ienum.MoveNext())
			{
				// Records of Square fields do not count as rooms.
				if (ienum.Current.Value.FieldType == Type_FieldType.Room)
					return true;
			}
			return false;
		}

		protected void AddRoomInfo(CDRoomInfo roominfo)
		{
			if (null == roominfo)
				return;

			// The indexer replaces any record with the same key, and the count is raised on each
			// call: two records with Field_ID 5 and different keys give a count of 2.
			RoomDic[roominfo.Field_UniqueKey] = roominfo;

			int havCount = 0;
			if (FieldHavCount.TryGetValue(roominfo.Field_ID, out havCount))
				FieldHavCount[roominfo.Field_ID] = havCount + 1;
			else
				FieldHavCount.Add(roominfo.Field_ID, 1);
		}

		public void UpdateRoominfoDeco(UserField userfield)
		{
			if (userfield == null)
				return;

			// A record that is not found is skipped; otherwise the four figures are copied over.
			CDRoomInfo roominfo = GetRoomInfoByUniqueKey(userfield.fieldSeq);
			if (roominfo != null)
			{
				roominfo.m_LimitedDeco = userfield.decoPoint;
				roominfo.m_TotalDeco = userfield.originDecoPoint;
				roominfo.m_UseTileCount = userfield.filledTileCount;
				roominfo.m_Level = userfield.level;
			}
		}

		public void UpdateRoominfoDeco(RsDBRoomInfo dbRoominfo)
		{
			if (dbRoominfo == null)
				return;

			// Same copy as above, from the older record type.
			CDRoomInfo roominfo = GetRoomInfoByUniqueKey(dbRoominfo.Field_UniqueKey);
			if (roominfo != null)
			{
				roominfo.m_LimitedDeco = dbRoominfo.m_LimitedDeco;
				roominfo.m_TotalDeco = dbRoominfo.m_TotalDeco;
				roominfo.m_UseTileCount = dbRoominfo.m_UseTileCount;
				roominfo.m_Level = dbRoominfo.m_Level;
			}
		}
	}
}
