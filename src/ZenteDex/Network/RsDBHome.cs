/*
 * Holds a user's home: fields keyed by unique key, one room-info record per field under the same
 * key, and counters that issue field and zone keys. InitByServer resets this state and builds each
 * default field through CreateField. CreateField takes the next field key, registers room info and
 * creates default zones through CreateZone. CreateZone takes zone keys and records each zone's
 * group in the room info. Lookups scan the dictionaries in order, and UpdateUserInfo forwards
 * updates to every field and adds room deco points to the profile.
 */
using System;
using System.Collections.Generic;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
	[Version(1)]
	public class RsDBHome : RsDBVersion, ICloneable
	{
		public int CurrentFieldID;
		public int CurrentFieldUniqueKey;
		public int LastUniqueKey_Field;
		public int LastUniqueKey_Zone;
		public Dictionary<int, RsDBField> FieldDic = new Dictionary<int, RsDBField>();
		public Dictionary<int, RsDBRoomInfo> RoomDic = new Dictionary<int, RsDBRoomInfo>();

		public RsDBHome()
		{
		}

		public object Clone()
		{
			RsDBHome clone = (RsDBHome)base.MemberwiseClone();

			// The counters and current-field ids are copied by value, but the field and room maps
			// are deep-copied so the clone does not share them.
			clone.FieldDic = FieldDic.DeepCopyDictionary(null);
			clone.RoomDic = RoomDic.DeepCopyDictionary(null);

			return clone;
		}

		public void InitByServer(string userid, RsDBUser dbUser, int starTreeID)
		{
			// Counters restart at zero, so the first field and zone keys issued after a reset are
			// 1.
			LastUniqueKey_Field = 0;
			LastUniqueKey_Zone = 0;

			FieldDic = new Dictionary<int, RsDBField>();
			RoomDic = new Dictionary<int, RsDBRoomInfo>();

			for (int i = 0; i < RsNetGameData.Get.DefaultFields.Count; i++)
			{
				var info = RsNetGameData.Get.DefaultFields[i];
				var dbField = CreateField(userid, dbUser, info.FieldId, starTreeID);

				if (dbField != null)
				{
					// After the loop, the current field is the last default field that was created
					// successfully.
					CurrentFieldID = dbField.Field_ID;
					CurrentFieldUniqueKey = dbField.Field_UniqueKey;
					FieldDic.Add(dbField.Field_UniqueKey, dbField);
				}
			}
		}

		public Type_FieldType GetFieldType(int uniqueKey)
		{
			var roomInfo = GetRoomInfo(uniqueKey);

			// Room info with any Field_ID other than 1 reports Room; field 1 uses its stored type,
			// and an unknown key reports Field.
			if (roomInfo != null && roomInfo.Field_ID != 1)
			{
				return Type_FieldType.Room;
			}

			return roomInfo != null ? roomInfo.FieldType : Type_FieldType.Field;
		}

		public RsDBField CreateRoomField(string userid, RsDBUser dbUser, int fieldID)
		{
			// The field is handed to the user's room collection rather than FieldDic; RoomDic
			// still gets its room info through CreateField.
			var field = CreateField(userid, dbUser, fieldID, 0);

			if (field != null)
			{
				dbUser.Room.AddRoom(field);
			}

			return field;
		}

		public RsDBField CreateField(string userid, RsDBUser dbUser, int fieldID, int starTreeID)
		{
			var field = RsDBField.Create(userid, fieldID);

			if (field == null)
			{
				return null;
			}

			// Pre-increment makes keys start at 1; RoomDic.Add throws if the key is already
			// present.
			field.Field_UniqueKey = ++LastUniqueKey_Field;

			RoomDic.Add(field.Field_UniqueKey, new RsDBRoomInfo(field));

			CreateDefaultZone(userid, dbUser, field, starTreeID);

			return field;
		}

		public RsDBZone CreateZone(string userid, RsDBUser dbUser, RsDBField dbfield, int zoneID)
		{
			if (dbfield == null)
			{
				return null;
			}

			var data = DBC_ZoneList.GetData(zoneID);

			if (data == null)
			{
				return null;
			}

			// A field holds at most one zone per zone group, so a second zone from the same group
			// returns null.
			if (dbfield.HasZoneByGroupID(data.ZoneGroupId))
			{
				return null;
			}

			var dbZone = RsDBZone.Create(userid, data);

			if (dbZone != null)
			{
				// Zone keys come from one counter for the whole home, so keys issued here are
				// distinct across fields.
				dbZone.Zone_UniqueKey = ++LastUniqueKey_Zone;
				dbZone.Field_UniqueKey = dbfield.Field_UniqueKey;

				dbfield.AddZone(dbZone);

				var roomInfo = GetRoomInfo(dbfield.Field_UniqueKey);

				if (roomInfo != null)
				{
					// OpenZoneGroupIds maps zone key to group id; HasSameZoneGroup reads these
					// values.
					roomInfo.OpenZoneGroupIds.Add(dbZone.Zone_UniqueKey, data.ZoneGroupId);
				}
			}

			return dbZone;
		}

		public void CreateDefaultZone(string userid, RsDBUser dbUser, RsDBField dbfield, int starTreeID)
		{
			if (dbfield == null)
			{
				return;
			}

			var list = RsNetGameData.Get.GetDefaultZoneList(dbfield.Field_ID);

			if (list != null)
			{
				for (int i = 0; i < list.Count; ++i)
				{
					var data = list[i];

					// Groups already present are skipped, so a field is not given a duplicate
					// default zone.
					if (dbfield.HasZoneByGroupID(data.ZoneGroupId))
					{
						continue;
					}

					var zone = CreateZone(userid, dbUser, dbfield, data.ZoneId);

					dbfield.MakePresetFieldObjects(userid, zone, dbUser, starTreeID);
				}
			}
		}

		public RsDBField GetFieldByFieldID(int Field_ID)
		{
			RsDBField field;

			// Returns the first field with that Field_ID in dictionary enumeration order.
			return GetFieldByFieldID(Field_ID, out field) == true ? field : null;
		}

		public RsDBField GetFieldByZoneUniqueKey(int uniqueKey)
		{
			var itr = FieldDic.GetEnumerator();

			while (itr.MoveNext())
			{
				var item = itr.Current;

				// This is a linear scan over every field until one holds a zone with that key.
				if (item.Value.GetZoneByUniqueKey(uniqueKey) != null) { return item.Value; }
			}

			return null;
		}

		public bool GetFieldByFieldID(int Field_ID, out RsDBField field)
		{
			var itr = FieldDic.GetEnumerator();

			while (itr.MoveNext())
			{
				var item = itr.Current;

				if (Field_ID == item.Value.Field_ID)
				{
					field = item.Value;

					return true;
				}
			}

			field = null;

			return false;
		}

		public bool GetFieldByUniqueKey(int Field_UniqueKey, out RsDBField field)
		{
			return FieldDic.TryGetValue(Field_UniqueKey, out field);
		}

		public bool GetFieldByFieldObjectUniqueKey(long fieldObjectUniqueKey, out RsDBField field, out RsDBFieldObject fieldObject)
		{
			System.Collections.IDictionaryEnumerator E = FieldDic.GetEnumerator();

			for (; E.MoveNext();)
			{
				RsDBField f = E.Value as RsDBField;

				if (f != null)
				{
					if (f.GetFieldObject(fieldObjectUniqueKey, out fieldObject) == true)
					{
						field = f;

						return true;
					}
				}
			}

			field = null;
			fieldObject = null;

			return false;
		}

		public RsDBFieldObject GetFieldObjectByUniqueKey(long fieldObjectUniqueKey)
		{
			System.Collections.IDictionaryEnumerator E = FieldDic.GetEnumerator();

			for (; E.MoveNext(); )
			{
				RsDBField f = E.Value as RsDBField;

				if (f != null)
				{
					RsDBFieldObject fieldObject;

					if (f.GetFieldObject(fieldObjectUniqueKey, out fieldObject) == true)
					{
						return fieldObject;
					}
				}
			}

			return null;
		}

		public bool UpdateUserInfo(eRsDBUpdate updateKind, RsDBUser dbUser)
		{
			bool bEnable = false;
			// This is true when the DecoPoint bit is set, whatever other bits are set.
			bool bDecoPoint_Room = (updateKind & eRsDBUpdate.DecoPoint) == eRsDBUpdate.DecoPoint;

			System.Collections.IDictionaryEnumerator itr = FieldDic.GetEnumerator();

			while (itr.MoveNext())
			{
				var item = itr.Value as RsDBField;
				var roomInfo = dbUser.Home.GetRoomInfo(item.Field_UniqueKey);

				// Plain fields, or any update without DecoPoint, get the flags unchanged; room
				// fields get them with DecoPoint removed.
				if (roomInfo.FieldType == Type_FieldType.Field || bDecoPoint_Room == false)
				{
					if (item.UpdateUserInfo(updateKind, dbUser) == true)
					{
						bEnable = true;
					}
				}
				else
				{
					updateKind &= ~(eRsDBUpdate.DecoPoint);

					if (item.UpdateUserInfo(updateKind, dbUser) == true)
					{
						bEnable = true;
					}

					// The bit is restored so the next field sees the caller's original flags.
					updateKind |= (eRsDBUpdate.DecoPoint);
				}
			}

			// Room deco points are added to the profile from each room's m_LimitedDeco, not
			// through the per-field update.
			if (bDecoPoint_Room == true)
			{
				System.Collections.IDictionaryEnumerator itr2 = RoomDic.GetEnumerator();

				while (itr2.MoveNext())
				{
					var item = itr2.Value as RsDBRoomInfo;

					if (item.FieldType == Type_FieldType.Room)
					{
						dbUser.Profile.AddCalculateDecoPoint(item.m_LimitedDeco);
					}
				}
			}

			return bEnable;
		}

		public void ClearModifiedInfo()
		{
			System.Collections.IDictionaryEnumerator E = FieldDic.GetEnumerator();

			for (; E.MoveNext(); )
			{
				RsDBField f = E.Value as RsDBField;

				f.ClearModifiedInfo();
			}
		}

		public bool IsCheckPlacementObject(int ItemGroupId, int GradeValue)
		{
			Dictionary<int, List<RsDBFieldObject>> item = new Dictionary<int, List<RsDBFieldObject>>();

			System.Collections.IDictionaryEnumerator E = FieldDic.GetEnumerator();

			for (; E.MoveNext(); )
			{
				RsDBField field = E.Value as RsDBField;

				if (field == null) { continue; }

				if (item.ContainsKey(field.Field_ID) == false)
				{
					item.Add(field.Field_ID, new List<RsDBFieldObject>());
				}

				// Assignment replaces the list, so when two fields share a Field_ID, only the one
				// enumerated last is checked.
				item[field.Field_ID] = field.GetFieldObjectsByItemGroupId(ItemGroupId);
			}

			var itr = item.GetEnumerator();

			while (itr.MoveNext())
			{
				var pair = itr.Current;

				for (int i = 0; i < pair.Value.Count; ++i)
				{
					var f = pair.Value[i];

					// Returns true as soon as any matching object meets or exceeds the grade.
					if (f.ItemData.Grade >= GradeValue)
					{
						return true;
					}
				}
			}

			return false;
		}

		public bool IsCheckZoneOpen(int zoneID)
		{
			var data = DBC_ZoneList.GetData(zoneID);

			if (data == null)
			{
				return false;
			}

			System.Collections.IDictionaryEnumerator E = FieldDic.GetEnumerator();

			for (; E.MoveNext(); )
			{
				RsDBField f = E.Value as RsDBField;

				if (f.HasZoneByGroupID(data.ZoneGroupId) == true)
				{
					return true;
				}
			}

			return false;
		}

		public int GetFieldItemCount(int ItemID)
		{
			int iValue = 0;
			List<RsDBFieldObject> fo = new List<RsDBFieldObject>();

			DBC_ItemData data = DBC_ItemData.GetData(ItemID);

			System.Collections.IDictionaryEnumerator E = FieldDic.GetEnumerator();

			for (; E.MoveNext(); )
			{
				RsDBField f = E.Value as RsDBField;

				if (f == null) { continue; }

				// Skin items are counted through zone skins; other items by counting matching
				// field objects, summed over all fields.
				if (data.PlaceType == Type_ItemPlaceType.SKINTYPE)
				{
					iValue += f.GetZoneSkinItemCount(ItemID);
				}
				else
				{
					fo = f.GetFieldObjectsByItemId(ItemID);

					iValue += fo.Count;
				}
			}

			return iValue;
		}

		public RsDBRoomInfo GetRoomInfo(int uniqueKey)
		{
			RsDBRoomInfo i = null;

			return RoomDic.TryGetValue(uniqueKey, out i) == true ? i : null;
		}

		public RsDBRoomInfo GetRoomInfoByFieldID(int fieldid)
		{
			var itr = RoomDic.GetEnumerator();

			while(itr.MoveNext())
			{
				var item = itr.Current;

				if (fieldid == item.Value.Field_ID) { return item.Value; }
			}

			return null;
		}

		public bool HasSameZoneGroup(int zoneGroup)
		{
			// Only the room info for field 1 is searched for the zone group.
			int city_field_id = 1;
			RsDBRoomInfo roomInfo = GetRoomInfoByFieldID(city_field_id);

			if (roomInfo != null)
			{
				var itr = roomInfo.OpenZoneGroupIds.GetEnumerator();

				while (itr.MoveNext())
				{
					var item = itr.Current.Value;

					if (zoneGroup == item)
					{
						return true;
					}
				}
			}

			return false;
		}
	}
}
