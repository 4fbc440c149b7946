/*
 * Keeps a client-side model of one field: its placed objects, its zones and the skin items on zone
 * floors and walls. The SetByDB overloads build that model from server or user records, and the
 * SetByModifiedInfo overloads and UpdateByOpenZone apply later changes to it. Objects are keyed by
 * client key, but server data refers to them by unique key, so those lookups scan every object.
 * Parent links are stored as unique keys and turned into client keys by SettingParent, which the
 * loaders and batch updates call last. The remaining methods answer queries, add up decoration
 * points and tile counts, and push zone skins to the tile and skin UI managers.
 */
using System;
using System.Collections.Generic;
using EZData;
using ZenteDex.Network;
using System.Linq;
using ZenteDex.GameData;
using UnityEngine;

namespace ZenteDex.GameContext
{
    public class CDField : Context
    {
        public string FieldName = "공방";

        /// <summary>
        /// Read and written only through Get and Set, by way of the Field_UniqueKey property;
        /// GetZone copies this value into every zone it creates.
        /// </summary>
        private SafeInt m_Field_UniqueKey = new SafeInt();               //Sequence
        private SafeInt m_Field_ID = new SafeInt();

        /// <summary>
        /// Keyed by FieldObject_ClientKey. Lookups by unique key, item ID or group ID walk every
        /// value, so their cost grows with the number of placed objects.
        /// </summary>
        public Dictionary<long, CDFieldObject> FieldObjectDic = new Dictionary<long, CDFieldObject>();
        /// <summary>
        /// Keyed by the value GetSkinItemKey makes from a zone unique key and an item ID. Filled by
        /// AddSkinItemToSkinDic and read by CalculateSkinDecoPoint.
        /// </summary>
        public Dictionary<long, CDSkinItem> SkinObjectDic = new Dictionary<long, CDSkinItem>();
        /// <summary>
        /// Keyed by Zone_ID. It holds the zones from user data plus the Closed placeholders that
        /// GetZone makes for zones listed in game data.
        /// </summary>
        public Dictionary<int, CDZone> ZoneDic = new Dictionary<int, CDZone>();

        /// <summary>
        /// Holds the last DBC_FieldList looked up, so FieldData reads the table again only when
        /// Field_ID changes.
        /// </summary>
        private DBC_FieldList dbcFieldList;

        #region PROPERTY

        public int Field_UniqueKey
        {
            get { return m_Field_UniqueKey.Get(); }
            set { m_Field_UniqueKey.Set(value); }
        }

        public int Field_ID
        {
            get { return m_Field_ID.Get(); }
            set { m_Field_ID.Set(value); }
        }

        /// <summary>
        /// Gives Type_FieldType.Field when there is no table row for the current Field_ID, so
        /// callers never get a null value here.
        /// </summary>
        public Type_FieldType FieldType
        {
            get { return FieldData != null ? FieldData.FieldType : Type_FieldType.Field; }
        }

        /// <summary>
        /// The data is fetched again on the first read and on any read after Field_ID has changed.
        /// Until that read, the cached row may belong to the previous field.
        /// </summary>
        public DBC_FieldList FieldData
        {
            get
            {
                //Field_ID이 정말 빈번히 바뀌는 값으로보진 않는다.
                if (dbcFieldList == null || dbcFieldList.FieldId != Field_ID)
                    dbcFieldList = DBC_FieldList.GetData(Field_ID, true);
                return dbcFieldList;
            }
        }

        /// <summary>
        /// Each read builds a new list from the dictionary values, so callers can add or remove
        /// objects while looping over it. The cost is a copy on every access.
        /// </summary>
        public List<CDFieldObject> FieldObjectList
        {
            get
            {
                return FieldObjectDic.Values.ToList(); ;
            }
        }

        /// <summary>
        /// Same as FieldObjectList: a new list on every read, in the dictionary's enumeration
        /// order.
        /// </summary>
        public List<CDZone> ZoneList
        {
            get
            {
                return ZoneDic.Values.ToList();
            }
        }
        #endregion

        ///////////////////////////////////////////////////////////////////////////////////
        #region CD
        public virtual void Clear()
        {
            // Only objects and zones are emptied. SkinObjectDic, the cached field row and both
            // keys keep their values.
            FieldObjectDic.Clear();
            ZoneDic.Clear();

        }
        #endregion

        #region CDField

        /// <summary>
        /// Loads from a server field record. Field objects and collect farms are added before the
        /// zones are built, and they are not passed through the zone filter, so every record is
        /// kept, with LockedZone_ID set to 0.
        /// </summary>
        public void SetByDB(RsDBField dbField)
        {
            RsNetFunction.CopyTo(this, dbField);

            FieldObjectDic.Clear();
            foreach (var elem in dbField.FieldObjectDic)
            {
                RsDBFieldObject dbFieldObject = elem.Value;
                AddFieldObject(dbFieldObject, 0);
            }

            foreach (var elem in dbField.CollectFarmDic)
            {
                RsDBCollectFarm collectFarm = elem.Value;
                AddCollectFarm(collectFarm);
            }

            // SetZoneList also adds Closed placeholders for zones that the game data lists for
            // this field but the record does not include.
            SetZoneList(dbField.ZoneDic.Values.ToList());

            // Run last, because a parent's client key can be found only after every object,
            // including collect farms, is in FieldObjectDic.
            SettingParent();
        }

        /// <summary>
        /// Loads from user records. ignoreCollectObject set to true drops every item whose FarmType
        /// is COLLECTTYPE.
        /// </summary>
        public void SetByDB(UserField fieldVO, List<UserZone> zoneVOList, List<UserFieldObject> fieldObjectVOList, bool ignoreCollectObject)
        {
            Field_ID = fieldVO.fieldId;
            Field_UniqueKey = fieldVO.fieldSeq;
            // The zones must be built first. GetInculdeFielObjectList keeps an object only when
            // its zoneSeq matches the unique key of a zone already in ZoneDic.
            SetZoneList(zoneVOList);
            FieldObjectDic.Clear();
            // Objects in zones this field doesn't hold are dropped here. On the home field,
            // objects with zoneSeq 0 or below are kept as well.
            List<UserFieldObject> inculdeFieldObject = GetInculdeFielObjectList(fieldObjectVOList);
            for (int i = 0; i < inculdeFieldObject.Count; i++)
            {
                UserFieldObject fieldObjectVO = inculdeFieldObject[i];
                AddFieldObject(fieldObjectVO, ignoreCollectObject);
            }

            SettingParent();
        }

        /// <summary>
        /// Room load. Field_ID and Field_UniqueKey come from the room info, and zones are built
        /// inline the same way SetZoneList(List&lt;UserZone&gt;) builds them, including Closed
        /// placeholders for zones known only from game data.
        /// </summary>
        public void SetByDB(CDRoomInfo roominfo, List<UserZone> zoneVOList, List<UserFieldObject> fieldObjectVOList)
        {
            Field_ID = roominfo.Field_ID;
            Field_UniqueKey = roominfo.Field_UniqueKey;

            // Entries for the same Zone_ID replace one another, so the last record in zoneVOList
            // wins.
            ZoneDic.Clear();
            for (int i = 0; i < zoneVOList.Count; i++)
            {
                UserZone zoneVO = zoneVOList[i];
                CDZone cdZone = new CDZone();
                cdZone.SetByDB(this, zoneVO);
                ZoneDic[cdZone.Zone_ID] = cdZone;
            }
            {
                //추가되는 존
                Dictionary<int, DBC_ZoneList> zoneLists = RsNetGameData.Get.GetZoneList(this.Field_ID);
                // GetZone with bMake true leaves zones already loaded from zoneVOList alone and
                // only creates Closed zones for those still missing.
                if (zoneLists != null)
                {
                    foreach (var item in zoneLists)
                    {
                        DBC_ZoneList zone = item.Value;
                        GetZone(zone.ZoneId, true);
                    }
                }
            }

            FieldObjectDic.Clear();
            // Called after ZoneDic is complete, so the zone filter sees the placeholder zones too.
            // Placeholders are keyed only by ID, so they take part through whatever Zone_UniqueKey
            // CDZone gives them.
            List<UserFieldObject> inculdeFieldObject = GetInculdeFielObjectList(fieldObjectVOList);

            for (int i = 0; i < inculdeFieldObject.Count; i++)
            {
                UserFieldObject fieldObjectVO = inculdeFieldObject[i];
                AddFieldObject(fieldObjectVO, false);
            }

            SettingParent();
        }
        /// <summary>
        /// Rebuilds ZoneDic from user zone records, then fills any gaps from game data. When two
        /// records share a Zone_ID, the later one wins.
        /// </summary>
        public void SetZoneList(List<UserZone> zoneList)
        {
            ZoneDic.Clear();
            for (int i = 0; i < zoneList.Count; i++)
            {
                UserZone zoneVO = zoneList[i];
                CDZone zone = new CDZone();
                zone.SetByDB(this, zoneVO);
                ZoneDic[zone.Zone_ID] = zone;
            }
            // Must come after the records are loaded. Otherwise GetZone would make Closed entries
            // first and the records would then overwrite them.
            SetClosedZoneList();
        }

        /// <summary>
        /// Same as the UserZone overload, but built from server zone records.
        /// </summary>
        public void SetZoneList(List<RsDBZone> zoneList)
        {
            ZoneDic.Clear();
            for (int i = 0; i < zoneList.Count; i++)
            {
                RsDBZone zoneVO = zoneList[i];
                CDZone cdZone = new CDZone();
                cdZone.SetByDB(this, zoneVO);
                ZoneDic[cdZone.Zone_ID] = cdZone;
            }
            SetClosedZoneList();
        }

        /// <summary>
        /// Makes a Closed zone for each game-data zone of this field that is not in ZoneDic yet. If
        /// the game data has no list for Field_ID, nothing happens.
        /// </summary>
        void SetClosedZoneList()
        {
            Dictionary<int, DBC_ZoneList> zoneLists = RsNetGameData.Get.GetZoneList(this.Field_ID);
            if (zoneLists != null)
            {
                foreach (var item in zoneLists)
                {
                    DBC_ZoneList zone = item.Value;
                    GetZone(zone.ZoneId, true);
                }
            }
        }

        /// <summary>
        /// Null entries are skipped. Food state on each object is reset by the object itself.
        /// </summary>
        public void ClearFoodInfo()
        {
            foreach (var item in FieldObjectDic)
            {
                CDFieldObject fieldObject = item.Value;
                if (fieldObject != null)
                    fieldObject.ClearFoodInfo();
            }
        }

        /// <summary>
        /// Applies food records to the objects they name and returns the changed objects, each
        /// once. Handled records are removed from foodInfos, so what the caller has left are the
        /// records whose object is not in this field. A null list returns null, not an empty list.
        /// </summary>
        public List<CDFieldObject> SetFoodInfo(List<UserFoodTableEx> foodInfos, bool isClearAll)
        {
            if (foodInfos == null) return null;

            Dictionary<long, CDFieldObject> changedCdFieldObjectDic = new Dictionary<long, CDFieldObject>();

            // isClearAll resets food on every object. Otherwise only the objects named in
            // foodInfos are reset, so food on other objects stays as it was.
            if (isClearAll)
            {
                ClearFoodInfo();
            }
            else
            {
                for (int i = 0; i < foodInfos.Count; i++)
                {
                    UserFoodTableEx foodInfo = foodInfos[i];
                    CDFieldObject fieldObject = GetFieldObjectByFieldObjectUniqueKey(foodInfo.userFieldObjectId);
                    if (fieldObject != null)
                        fieldObject.ClearFoodInfo();
                }
            }

            // Kept apart from foodInfos so that entries are not removed from the list while the
            // loop above is still reading it by index.
            List<UserFoodTableEx> foodInfoHandled = new List<UserFoodTableEx>();

            for (int i = 0; i < foodInfos.Count; i++)
            {
                UserFoodTableEx foodInfo = foodInfos[i];
                CDFieldObject fieldObject = GetFieldObjectByFieldObjectUniqueKey(foodInfo.userFieldObjectId);
                if (fieldObject != null)
                {
                    fieldObject.SetFoodInfo(foodInfo);
                    foodInfoHandled.Add(foodInfo);
                    changedCdFieldObjectDic[fieldObject.FieldObject_UniqueKey] = fieldObject;
                }
            }

            // The remaining count is worked out once per object, after all of its records are
            // applied. Example: two records for the same unique key give one dictionary entry and
            // one SetFoodInfoRemainCount call.
            foreach (var item in changedCdFieldObjectDic)
            {
                CDFieldObject fieldObject = item.Value;
                if (fieldObject != null)
                    fieldObject.SetFoodInfoRemainCount();
            }

            // List.Remove takes out the first equal entry, so a record that appears twice in
            // foodInfos is removed once for each time it was handled.
            for (int i = 0; i < foodInfoHandled.Count; i++)
            {
                UserFoodTableEx foodInfo = foodInfoHandled[i];
                foodInfos.Remove(foodInfo);
            }

            // The dictionary is keyed by unique key, so an object hit by several records is
            // returned once.
            return changedCdFieldObjectDic.Values.ToList();
        }

        /// <summary>
        /// Turns each object's Parent_UniqueKey into Parent_ClientKey. A key of 0 or below, or a
        /// parent that is no longer present, gives 0, so removing a parent and then calling this
        /// method clears the link in its children.
        /// </summary>
        public void SettingParent()
        {
            foreach (var item in FieldObjectDic)
            {
                CDFieldObject fieldObject = item.Value;

                // Any positive unique key counts as a parent reference. Example: a child with
                // Parent_UniqueKey 42 gets the client key of the object whose
                // FieldObject_UniqueKey is 42.
                if (fieldObject.Parent_UniqueKey > 0)
                {
                    CDFieldObject parent = GetFieldObjectByFieldObjectUniqueKey(fieldObject.Parent_UniqueKey);
                    if (parent != null)
                    {
                        fieldObject.Parent_ClientKey = parent.FieldObject_ClientKey;
                    }
                    else
                    {
                        fieldObject.Parent_ClientKey = 0;
                    }
                }
                else
                {
                    fieldObject.Parent_ClientKey = 0;
                }
            }
        }

        /// <summary>
        /// Applies a server delta in a fixed order: object updates and adds, then object removals,
        /// then collect-farm updates and adds, then collect-farm removals. A key that is both
        /// updated and removed ends up removed.
        /// </summary>
        public void SetByModifiedInfo(RsPacketFieldModifiedInfo modifiedInfo)
        {
            foreach (var item in modifiedInfo.UpdateFieldObjectDic)
            {
                RsDBFieldObject dbFieldObject = item.Value;

                CDFieldObject fieldObject = GetFieldObjectByFieldObjectUniqueKey(dbFieldObject.FieldObject_UniqueKey);
                if (fieldObject != null)
                {
                    fieldObject.SetByDB(dbFieldObject);
                }
                else
                {
                    AddFieldObject(dbFieldObject, 0);
                }
            }

            // Removal is by unique key. A key with no matching object makes
            // RemoveFieldObjectByFieldObjectUniqueKey return false, and the loop goes on.
            for (int i = 0; i < modifiedInfo.RemoveFieldObjectList.Count; i++)
            {
                long FieldObject_UniqueKey = modifiedInfo.RemoveFieldObjectList[i];
                RemoveFieldObjectByFieldObjectUniqueKey(FieldObject_UniqueKey);
            }

            // Collect farms live in FieldObjectDic as field objects, matched on
            // CollectFarm_UniqueKey, so they share the unique-key space with plain objects.
            foreach (var item in modifiedInfo.UpdateCollectFarmDic)
            {
                RsDBCollectFarm dbCollectFarm = item.Value;
                CDFieldObject fieldObject = GetFieldObjectByFieldObjectUniqueKey(dbCollectFarm.CollectFarm_UniqueKey);
                if (fieldObject != null)
                {
                    fieldObject.SetByDB(dbCollectFarm, false);
                }
                else
                {
                    AddCollectFarm(dbCollectFarm);
                }
            }

            for (int i = 0; i < modifiedInfo.RemoveCollectFarmList.Count; i++)
            {
                long CollectFarm_UniqueKey = modifiedInfo.RemoveCollectFarmList[i];
                RemoveFieldObjectByFieldObjectUniqueKey(CollectFarm_UniqueKey);
            }

            // Parent links are resolved again because adds and removals above may have changed
            // which parents exist.
            SettingParent();
        }



        /// <summary>
        /// A null delta is ignored. Otherwise its added, updated and removed parts go through the
        /// dictionary overload below.
        /// </summary>
        public void SetByModifiedInfo(ModifiedInfo<long, UserFieldObject> modifiedInfo, eModifiedOption option = eModifiedOption.None)
        {
            if (modifiedInfo != null)
            {
                SetByModifiedInfo(modifiedInfo.added, modifiedInfo.updated, modifiedInfo.removed, option);
            }
        }

        /// <summary>
        /// Turns the dictionaries into lists, in their value order. Null stays null, and the list
        /// overload then skips that part.
        /// </summary>
        public void SetByModifiedInfo(Dictionary<long, UserFieldObject> addedDic, Dictionary<long, UserFieldObject> updatedDic, List<long> removed, eModifiedOption option = eModifiedOption.None)
        {
            List<UserFieldObject> addedList = null;
            List<UserFieldObject> updatedList = null;
            if (addedDic != null)
                addedList = addedDic.Values.ToList();
            if (updatedDic != null)
                updatedList = updatedDic.Values.ToList();

            SetByModifiedInfo(addedList, updatedList, removed, option);
        }

        /// <summary>
        /// Adds, then updates, then removals, then parent resolution. Added and updated records
        /// both go through the zone filter, so records for zones not in ZoneDic are ignored.
        /// </summary>
        public void SetByModifiedInfo(List<UserFieldObject> added, List<UserFieldObject> updated, List<long> removed, eModifiedOption option = eModifiedOption.None)
        {
            if (added != null)
            {
                List<UserFieldObject> inculdeFieldObject = GetInculdeFielObjectList(added);
                for (int i = 0; i < inculdeFieldObject.Count; i++)
                {
                    UserFieldObject fieldObjectVO = inculdeFieldObject[i];
                    AddFieldObject(fieldObjectVO, false);
                }
            }

            if (updated != null)
            {
                // Updates are applied only to objects already present. An update for an unknown
                // unique key is not turned into an add here.
                List<UserFieldObject> inculdeFieldObject = GetInculdeFielObjectList(updated);
                for (int i = 0; i < inculdeFieldObject.Count; i++)
                {
                    UserFieldObject fieldObjectVO = inculdeFieldObject[i];
                    // The UserFieldObject id field is matched against FieldObject_UniqueKey.
                    CDFieldObject fieldObject = GetFieldObjectByFieldObjectUniqueKey(fieldObjectVO.id);
                    if (fieldObject != null)
                    {
                        fieldObject.SetByDB(fieldObjectVO, true, option);
                    }
                }
            }

            if (removed != null)
            {
                for (int i = 0; i < removed.Count; i++)
                {
                    long FieldObject_UniqueKey = removed[i];
                    RemoveFieldObjectByFieldObjectUniqueKey(FieldObject_UniqueKey);
                }
            }

            SettingParent();
        }

        /// <summary>
        /// Linear search on FieldObject_UniqueKey. Returns the first match in enumeration order, or
        /// null.
        /// </summary>
        public CDFieldObject GetFieldObjectByFieldObjectUniqueKey(long uniqueKey)
        {
            foreach (var item in FieldObjectDic)
            {
                CDFieldObject fieldObject = item.Value;
                if (fieldObject.FieldObject_UniqueKey == uniqueKey)
                {
                    return fieldObject;
                }
            }
            return null;
        }

        /// <summary>
        /// Direct dictionary lookup by client key. Gives null when the key is absent.
        /// </summary>
        public CDFieldObject GetFieldObjectByClientKey(long clientKey)
        {
            CDFieldObject fieldObject;
            FieldObjectDic.TryGetValue(clientKey, out fieldObject);
            return fieldObject;
        }

        /// <summary>
        /// Returns only the first object whose item data has the given link type. Which object that
        /// is depends on dictionary enumeration order.
        /// </summary>
        public CDFieldObject GetFieldObjectsByUILinkeType(Ref_UiLinkType UiLinkType)
        {
            foreach (var item in FieldObjectDic)
            {
                CDFieldObject fieldObject = item.Value;
                if (fieldObject.ItemData.UiLinkType == UiLinkType)
                {
                    return fieldObject;
                }
            }
            return null;
        }

        /// <summary>
        /// Appends matches to the caller's list without clearing it, so repeated calls add up.
        /// resultList must not be null.
        /// </summary>
        public void FindFieldObjectsByItemID(int itemID, ref List<CDFieldObject> resultList)
        {
            foreach (var item in FieldObjectDic)
            {
                CDFieldObject fieldObject = item.Value;
                if (fieldObject.Item_ID == itemID)
                {
                    resultList.Add(fieldObject);
                }
            }
        }

        /// <summary>
        /// Same scan as GetFieldObjectByFieldObjectUniqueKey, giving only whether a match exists.
        /// </summary>
        public bool IsHaveFieldObjectByFieldObjectUniqueKey(long uniqueKey)
        {
            foreach (var item in FieldObjectDic)
            {
                CDFieldObject fieldObject = item.Value;
                if (fieldObject.FieldObject_UniqueKey == uniqueKey)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same test as FindFieldObjectsByItemID, but into a new list, which is empty when nothing
        /// matches.
        /// </summary>
        public List<CDFieldObject> GetFieldObjectsByItemId(int ItemId)
        {
            List<CDFieldObject> resultList = new List<CDFieldObject>();

            foreach (var item in FieldObjectDic)
            {
                CDFieldObject fieldObject = item.Value;
                if (fieldObject.Item_ID == ItemId)
                {
                    resultList.Add(fieldObject);
                }
            }
            return resultList;
        }

        /// <summary>
        /// Matches on the item data's ItemGroupId rather than on the item ID.
        /// </summary>
        public List<CDFieldObject> GetFieldObjectsByItemGroupId(int ItemGroupId)
        {
            List<CDFieldObject> resultlist = new List<CDFieldObject>();

            foreach(var item in FieldObjectDic)
            {
                CDFieldObject fieldObject = item.Value;
                if (fieldObject.ItemData.ItemGroupId == ItemGroupId)
                {
                    resultlist.Add(fieldObject);
                }
            }
            return resultlist;
        }

        /// <summary>
        /// Constant-time check, because the dictionary key is the client key.
        /// </summary>
        public bool IsHaveFieldObjectByClientKey(long clientKey)
        {
            return FieldObjectDic.ContainsKey(clientKey);
        }

        /// <summary>
        /// Adds a server object unless its unique key is already present, in which case it returns
        /// false and leaves the existing object unchanged.
        /// </summary>
        public bool AddFieldObject(RsDBFieldObject dbFieldObject, int lockedZoneID)
        {
            if (IsHaveFieldObjectByFieldObjectUniqueKey(dbFieldObject.FieldObject_UniqueKey))
            {
                return false;
            }

            CDFieldObject fieldObject = new CDFieldObject();
            fieldObject.SetByDB(dbFieldObject);
            // A value above 0 makes CalculateDecoPoint and CalculateDecoPenalty skip this object.
            fieldObject.LockedZone_ID = lockedZoneID;
            // Dictionary.Add throws if the new object's client key is already a key.
            FieldObjectDic.Add(fieldObject.FieldObject_ClientKey, fieldObject);
            return true;
        }
        /// <summary>
        /// Returns false for a null record, a unique key already present, an item ID with no item
        /// data, or a collect-type item when ignoreCollectObject is true. Returns true only when
        /// the object was stored.
        /// </summary>
        public bool AddFieldObject(UserFieldObject fieldObjectVO, bool ignoreCollectObject)
        {
            if (fieldObjectVO == null)
            {
                return false;
            }

            if (IsHaveFieldObjectByFieldObjectUniqueKey(fieldObjectVO.id))
            {
                return false;
            }
            DBC_ItemData itemData = DBC_ItemData.GetData(fieldObjectVO.itemId, true);
            if (itemData == null) return false;

            // Collect-type items are recognised by the farm type in the item table, not by
            // anything in the record itself.
            if (ignoreCollectObject && itemData.FarmType == Type_FarmType.COLLECTTYPE)
                return false;

            CDFieldObject fieldObject = new CDFieldObject();
            fieldObject.SetByDB(fieldObjectVO, true, eModifiedOption.None);
            FieldObjectDic.Add(fieldObject.FieldObject_ClientKey, fieldObject);
            return true;

        }
        /// <summary>
        /// Keeps only the records that belong to zones in ZoneDic. Example: zones with unique keys
        /// 10 and 11, and records with zoneSeq 10, 10 and 12, give both zoneSeq-10 records. The
        /// output is ordered by zone enumeration, not by input order.
        /// </summary>
        public List<UserFieldObject> GetInculdeFielObjectList(List<UserFieldObject> fieldobjects)
        {
            List<UserFieldObject> filteredFieldobjects = new List<UserFieldObject>();
            if (fieldobjects == null || fieldobjects.Count <= 0) return filteredFieldobjects;
            RsMDictionary<int, UserFieldObject> tempFieldObjects = new RsMDictionary<int, UserFieldObject>();
            for (int i = 0; i < fieldobjects.Count; i++)
            {
                var fieldObject = fieldobjects[i];
                // On the field equal to CDHome.MyHomeFieldID, records with zoneSeq 0 or below
                // bypass the zone check and come first in the result.
                if ((CDHome.MyHomeFieldID == Field_ID) && fieldObject.zoneSeq <= 0)
                {
                    filteredFieldobjects.Add(fieldObject);
                }
                else
                {
                    // Records are grouped by zoneSeq. The lookup below yields a list per key, so
                    // several records can share one zone.
                    tempFieldObjects.Add(fieldObject.zoneSeq, fieldObject);
                }
            }

            foreach (KeyValuePair<int, CDZone> elem in ZoneDic)
            {
                List<UserFieldObject> fieldList = null;
                // Zones with no records are skipped. Records whose zoneSeq matches no zone's
                // Zone_UniqueKey are never copied out.
                if (!tempFieldObjects.TryGetValue(elem.Value.Zone_UniqueKey, out fieldList)) continue;
                for (int i = 0; i < fieldList.Count; i++)
                {
                    UserFieldObject fieldObject = fieldList[i];
                    filteredFieldobjects.Add(fieldObject);
                }
            }
            return filteredFieldobjects;
        }

        /// <summary>
        /// Stores a collect farm as a field object, unless its unique key is already used by any
        /// field object.
        /// </summary>
        public bool AddCollectFarm(RsDBCollectFarm dbCollectFarm)
        {
            if (IsHaveFieldObjectByFieldObjectUniqueKey(dbCollectFarm.CollectFarm_UniqueKey))
            {
                return false;
            }

            CDFieldObject fieldObject = new CDFieldObject();
            // The flag passed here is true, while SetByModifiedInfo passes false when updating an
            // existing farm.
            fieldObject.SetByDB(dbCollectFarm, true);
            FieldObjectDic.Add(fieldObject.FieldObject_ClientKey, fieldObject);
            return true;
        }

        /// <summary>
        /// Creates a local object from an item ID and tile position. If parentClientKey names an
        /// object already present, it is linked to that parent by both keys; otherwise it has no
        /// parent. The client key is whatever the new CDFieldObject already holds.
        /// </summary>
        public CDFieldObject AddFieldObject(int Item_ID, long parentClientKey, bool isFlip, int tileCoordX, int tileCoordY)
        {
            CDFieldObject parentData = GetFieldObjectByClientKey(parentClientKey);
            CDFieldObject fieldObject = new CDFieldObject();
            fieldObject.Item_ID = Item_ID;
            // An unknown parentClientKey, including 0, leaves both parent keys at their defaults.
            if (parentData != null)
            {
                fieldObject.Parent_ClientKey = parentClientKey;
                // The new object takes the parent's unique key; SettingParent later resolves links
                // from Parent_UniqueKey.
                fieldObject.Parent_UniqueKey = parentData.FieldObject_UniqueKey;
            }
            fieldObject.isFlip = isFlip;
            fieldObject.baseTileCoord_X = tileCoordX;
            fieldObject.baseTileCoord_Y = tileCoordY;
            DBC_ItemData itemData = fieldObject.ItemData;
            // The starting remaining count depends on the item. Eatable items take EatableCnt.
            // Non-eatable base-farming items of consume type take LifeCnt from their farm data.
            // All others keep the default.
            if (itemData.Eatable) //먹어야 하는건
            {
                fieldObject.RemainCount = fieldObject.ItemData.EatableCnt;
            }
            else//소비형 파밍은
            {
                if (fieldObject.FarmingKind == CDFieldObject.eFarmingKind.BaseFarming && itemData.FarmType == Type_FarmType.CONSUMETYPE)
                {
                    DBC_FarmData farmdata = DBC_FarmData.GetData(itemData.FarmId, true);
                    if (farmdata != null)
                    {
                        fieldObject.RemainCount = farmdata.LifeCnt;
                    }
                }
            }
            // Throws if the generated client key is already in FieldObjectDic.
            FieldObjectDic.Add(fieldObject.FieldObject_ClientKey, fieldObject);
            return fieldObject;
        }

        /// <summary>
        /// Same as the overload above, except the caller supplies the client key, so the caller
        /// must make sure it is not already in use.
        /// </summary>
        public CDFieldObject AddFieldObject(int Item_ID, long myClientKey, long parentClientKey, bool isFlip, int tileCoordX, int tileCoordY)
        {
            CDFieldObject parentData = GetFieldObjectByClientKey(parentClientKey);
            CDFieldObject fieldObject = new CDFieldObject();
            fieldObject.FieldObject_ClientKey = myClientKey;
            fieldObject.Item_ID = Item_ID;
            if (parentData != null)
            {
                fieldObject.Parent_ClientKey = parentClientKey;
                fieldObject.Parent_UniqueKey = parentData.FieldObject_UniqueKey;
            }
            fieldObject.isFlip = isFlip;
            fieldObject.baseTileCoord_X = tileCoordX;
            fieldObject.baseTileCoord_Y = tileCoordY;

            DBC_ItemData itemData = fieldObject.ItemData;
            if (itemData.Eatable) //먹어야 하는건
            {
                fieldObject.RemainCount = fieldObject.ItemData.EatableCnt;
            }
            else//소비형 파밍은
            {
                if (fieldObject.FarmingKind == CDFieldObject.eFarmingKind.BaseFarming && itemData.FarmType == Type_FarmType.CONSUMETYPE)
                {
                    DBC_FarmData farmdata = DBC_FarmData.GetData(itemData.FarmId, true);
                    if (farmdata != null)
                    {
                        fieldObject.RemainCount = farmdata.LifeCnt;
                    }
                }
            }
            FieldObjectDic.Add(fieldObject.FieldObject_ClientKey, fieldObject);
            return fieldObject;
        }

        /// <summary>
        /// Finds the object by unique key and removes it by its client key. Children are not
        /// removed. Their Parent_ClientKey goes to 0 the next time SettingParent runs.
        /// </summary>
        public bool RemoveFieldObjectByFieldObjectUniqueKey(long uniqueKey, bool isLogError = true)
        {
            CDFieldObject fieldObject = GetFieldObjectByFieldObjectUniqueKey(uniqueKey);
            if (fieldObject == null)
            {
                return false;
            }

            FieldObjectDic.Remove(fieldObject.FieldObject_ClientKey);
            return true;

        }
        /// <summary>
        /// Matches children on Parent_ClientKey, so the links must have been resolved by
        /// SettingParent, or set by AddFieldObject, before this is called.
        /// </summary>
        public List<CDFieldObject> GetChildFieldObject(CDFieldObject cdFieldObject)
        {
            List<CDFieldObject> childFarmList = new List<CDFieldObject>();
            foreach (var item in FieldObjectDic)
            {
                CDFieldObject childObject = item.Value;
                if (childObject != null && childObject.Parent_ClientKey == cdFieldObject.FieldObject_ClientKey)
                {
                    childFarmList.Add(childObject);
                }
            }
            return childFarmList;
        }
        /// <summary>
        /// Removes by client key only. Returns true for any non-null argument, even if the key was
        /// not present.
        /// </summary>
        public bool RemoveFieldObject(CDFieldObject cdFieldObject)
        {
            if (cdFieldObject == null)
            {
                return false;
            }

            FieldObjectDic.Remove(cdFieldObject.FieldObject_ClientKey);

            return true;
        }
        #endregion

        ///////////////////////////////////////////////////////////////////////////////////
        #region Zone

        public CDZone GetZone(int zoneID, bool bMake = false)
        {
            // With bMake false a missing zone gives null. With bMake true a Closed zone is made
            // with this field's unique key, stored under zoneID and returned.
            CDZone resultZone = null;
            if (ZoneDic.TryGetValue(zoneID, out resultZone))
            {
                return resultZone;
            }
            // Existing zones are never replaced, whatever bMake is.
            if (false == bMake) return resultZone;
            resultZone = new CDZone();
            resultZone.Field_UniqueKey = Field_UniqueKey;
            resultZone.Zone_ID = zoneID;
            resultZone.ZoneState = eRsZoneState.Closed;
            ZoneDic[zoneID] = resultZone;
            return resultZone;
        }

        /// <summary>
        /// Linear search for the zone whose Zone_UniqueKey matches. Gives null when none does.
        /// </summary>
        public CDZone GetZoneByUniqueKey(int uniqueKey)
        {
            foreach (var item in ZoneDic)
            {
                if (uniqueKey == item.Value.Zone_UniqueKey)
                {
                    return item.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Zones without ZoneListData are skipped. Returns the first zone of the group in
        /// enumeration order.
        /// </summary>
        public CDZone GetZoneByGroupID(int zoneGroupID)
        {
            foreach (var item in ZoneDic)
            {
                if (item.Value.ZoneListData != null && zoneGroupID == item.Value.ZoneListData.ZoneGroupId)
                {
                    return item.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// A zone not in ZoneDic counts as unlocked. A known zone is locked in any state other than
        /// Opened.
        /// </summary>
        public bool IsLockZoneID(int zoneID)
        {
            CDZone tempZone = GetZone(zoneID, false);
            if (tempZone != null)
            {
                return tempZone.ZoneState != eRsZoneState.Opened;
            }
            return false;
        }

        /// <summary>
        /// Acts only on a zone already present and not yet opened. Opening an already opened or
        /// unknown zone adds no unlocked objects.
        /// </summary>
        public void UpdateByOpenZone(RES_OPEN_ZONE res)
        {
            CDZone tempZone = GetZone(res.Zone_ID, false);
            if (tempZone != null && tempZone.ZoneState != eRsZoneState.Opened)
            {
                tempZone.ZoneState = eRsZoneState.Opened;
                if (tempZone.ZoneState == eRsZoneState.Opened && res.UnLockedFieldObjects != null)
                {
                    UpdateByUnLockFieldObjects(res.UnLockedFieldObjects);
                }
            }
        }

        /// <summary>
        /// The zone is created first if it is missing, so SetByDB always has a target. Unlocked
        /// objects are applied only if the record leaves the zone Opened.
        /// </summary>
        public void UpdateByOpenZone(OpenZoneRes res)
        {
            CDZone zone = GetZone(res.zone.zoneId, true);
            zone.SetByDB(this, res.zone);
            if (zone.ZoneState == eRsZoneState.Opened && res.fieldObjects != null)
            {
                SetByModifiedInfo(res.fieldObjects);
            }
        }

        /// <summary>
        /// Forces the zone open, creating it if needed, then adds the unlocked objects through the
        /// zone filter. Objects whose zoneSeq matches no zone's unique key are therefore dropped.
        /// </summary>
        public void UpdateByOpenZone(int zoneId, Dictionary<long, UserFieldObject> unLockedFieldObjects)
        {
            CDZone zone = GetZone(zoneId, true);
            zone.ZoneState = eRsZoneState.Opened;

            SetByModifiedInfo(unLockedFieldObjects, null, null);
        }

        /// <summary>
        /// Same guard as the RES_OPEN_ZONE overload, fed from a plain list of server objects.
        /// </summary>
        public void UpdateByOpenZone(int zoneID, List<RsDBFieldObject> unLockedFieldObjects)
        {
            CDZone tempZone = GetZone(zoneID, false);
            if (tempZone != null && tempZone.ZoneState != eRsZoneState.Opened)
            {
                tempZone.ZoneState = eRsZoneState.Opened;
                if (tempZone.ZoneState == eRsZoneState.Opened && unLockedFieldObjects != null)
                {
                    UpdateByUnLockFieldObjects(unLockedFieldObjects);
                }
            }
        }

        /// <summary>
        /// Objects whose unique key is already present are skipped. New ones are added with
        /// LockedZone_ID 0, so they count in the decoration totals at once.
        /// </summary>
        public void UpdateByUnLockFieldObjects(List<RsDBFieldObject> unlockedFieldObjects)
        {
            if (unlockedFieldObjects == null) return;
            for (int i = 0; i < unlockedFieldObjects.Count; i++)
            {
                RsDBFieldObject fieldObject = unlockedFieldObjects[i];
                CDFieldObject tempFieldObject = GetFieldObjectByFieldObjectUniqueKey(fieldObject.FieldObject_UniqueKey);
                if (tempFieldObject != null)
                {
                    continue;
                }

                AddFieldObject(fieldObject, 0);
            }
        }

        /// <summary>
        /// A harvest result is applied as a normal field delta, parent resolution included.
        /// </summary>
        public void UpdateByFarmingHarvestOne(RES_FARMING_HARVEST res)
        {
            SetByModifiedInfo(res.FieldModifiedInfo);

        }

        /// <summary>
        /// Zones are asked to re-check their own open conditions. Null entries are skipped.
        /// </summary>
        public void LateUpdateZoneOpenCondition()
        {
            foreach (var item in ZoneDic)
            {
                CDZone zone = item.Value;
                if (zone != null)
                    zone.LateUpdateZoneOpenCondition();
            }
        }

        /// <summary>
        /// Each object sets its own state again. Unlike the zone loop, this one has no null check.
        /// </summary>
        public void LateUpdateUpgradeObjectCondition()
        {
            foreach (var item in FieldObjectDic)
            {
                CDFieldObject fieldObject = item.Value;
                fieldObject.SettingFieldObjectState();
            }
        }
        #endregion

        ///////////////////////////////////////////////////////////////////////////////////
        #region GameRule Data
        public void CalculateDecoPoint(ref int currentDecoPointPlus, ref int currentDecoPointMinus, ref int wrongPosDecoPoint, long[] ignoreFieldObjectClientKeys)
        {
            // Adds decoration points to the caller's running totals and never resets them, so the
            // caller must set them up first. Null objects, objects in locked zones, ignored client
            // keys and objects without item data are skipped.
            foreach (var item in FieldObjectDic)
            {
                CDFieldObject itemObj = item.Value;
                if (itemObj == null || itemObj.LockedZone_ID > 0)
                {
                    continue;
                }

                bool ignore = false;
                if (ignoreFieldObjectClientKeys != null)
                {
                    for (int i = 0; i < ignoreFieldObjectClientKeys.Length; i++)
                    {
                        if (ignoreFieldObjectClientKeys[i] == itemObj.FieldObject_ClientKey)
                        {
                            ignore = true;
                            break;
                        }
                    }
                }
                if (ignore)
                {
                    continue;
                }
                DBC_ItemData itemData = itemObj.ItemData;
                if (itemData == null)
                {
                    continue;
                }

                // Only NONETYPE items and PRODUCETYPE items that are not collect farms count. Skin
                // and other place types are left to CalculateSkinDecoPoint.
                if ((itemData.PlaceType == Type_ItemPlaceType.NONETYPE) ||
                    ((itemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE) && (itemData.FarmType != Type_FarmType.COLLECTTYPE)))
                {
                    //현재 데코포인트 계산
                    if (itemData.DecoPoint > 0)
                    {
                        // Positive points go into the plus total and, if the object is misplaced,
                        // into the misplaced total as well. Example: points 5 on a misplaced
                        // object add 5 to both.
                        currentDecoPointPlus += itemData.DecoPoint;
                        if (itemObj.IsWrongPosition)
                        {
                            wrongPosDecoPoint += itemData.DecoPoint;
                        }
                    }
                    else
                    {
                        // Zero and negative points land here, so this total only moves downward.
                        // Example: points -3 and 0 change it by -3.
                        currentDecoPointMinus += itemData.DecoPoint;
                    }
                }
            }

            // Skin points go into the same totals after the object points.
            CalculateSkinDecoPoint(ref currentDecoPointPlus, ref currentDecoPointMinus, ref wrongPosDecoPoint, ignoreFieldObjectClientKeys);
        }

        /// <summary>
        /// Same accumulation for skin items, matched against the ignore list by Item_ClientKey.
        /// Only SKINTYPE items count, and there is no misplaced total for skins.
        /// </summary>
        public void CalculateSkinDecoPoint(ref int currentDecoPointPlus, ref int currentDecoPointMinus,
                                        ref int wrongPosDecoPoint, long[] ignoreFieldObjectClientKeys)
        {
            foreach (var item in SkinObjectDic)
            {
                CDSkinItem skinItem = item.Value;
                if (skinItem != null)
                {
                    bool ignore = false;
                    if (ignoreFieldObjectClientKeys != null)
                    {
                        for (int i = 0; i < ignoreFieldObjectClientKeys.Length; i++)
                        {
                            if (ignoreFieldObjectClientKeys[i] == skinItem.Item_ClientKey)
                            {
                                ignore = true;
                                break;
                            }
                        }
                    }
                    if (ignore)
                    {
                        continue;
                    }
                    DBC_ItemData itemData = skinItem.ItemData;
                    if (itemData == null)
                    {
                        continue;
                    }

                    if (itemData.PlaceType == Type_ItemPlaceType.SKINTYPE)
                    {
                        //현재 데코포인트 계산
                        if (itemData.DecoPoint > 0)
                        {
                            currentDecoPointPlus += itemData.DecoPoint;
                        }
                        else
                        {
                            currentDecoPointMinus += itemData.DecoPoint;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Adds up the penalty tiles of counted objects and the placeable tiles of opened zones
        /// into the caller's totals. Object filtering works the same way as in CalculateDecoPoint.
        /// </summary>
        public void CalculateDecoPenalty(ref int currentTileCount, ref int totalTileCount, long[] ignoreFieldObjectClientKeys)
        {
            foreach (var item in FieldObjectDic)
            {
                CDFieldObject itemObj = item.Value;
                if (itemObj == null || itemObj.LockedZone_ID > 0)
                {
                    continue;
                }

                bool ignore = false;
                if (ignoreFieldObjectClientKeys != null)
                {
                    for (int i = 0; i < ignoreFieldObjectClientKeys.Length; i++)
                    {
                        if (ignoreFieldObjectClientKeys[i] == itemObj.FieldObject_ClientKey)
                        {
                            ignore = true;
                            break;
                        }
                    }
                }
                if (ignore)
                {
                    continue;
                }

                DBC_ItemData itemData = itemObj.ItemData;
                if (itemData == null)
                {
                    continue;
                }

                // Same place-type rule as the decoration points, so the same objects count toward
                // both.
                if ((itemData.PlaceType == Type_ItemPlaceType.NONETYPE) ||
                    ((itemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE) && (itemData.FarmType != Type_FarmType.COLLECTTYPE)))
                {
                    //현재 타일포인트 계산
                    currentTileCount += itemData.DecoPanaltyTileCnt;
                }
            }

            // Only zones in the Opened state add to the total. Placeholders and locked zones add
            // nothing, and neither do zones with no table row.
            foreach (var item in ZoneDic)
            {
                CDZone zone = item.Value;
                if (zone != null && zone.ZoneState == eRsZoneState.Opened)
                {
                    DBC_ZoneList zoneData = DBC_ZoneList.GetData(zone.Zone_ID, true);
                    if (zoneData != null)
                    {
                        //전체 타일 포인트 계산
                        totalTileCount += zoneData.PlaceableTileCount;
                    }
                }
            }
        }

        /// <summary>
        /// On success the out value is the zone's own skin object, not a copy, and its
        /// Zone_UniqueKey is set as a side effect. On failure it is a new, empty item of the
        /// requested type.
        /// </summary>
        public bool GetSkinItem(int uniqueKey, Type_ItemPlaceSkinType skinType, out CDSkinItem item)
        {
            // Assigned first because an out parameter must hold a value on every return path.
            item = new CDSkinItem(skinType);
            CDZone zone = GetZoneByUniqueKey(uniqueKey);
            if (zone != null)
            {
                if (skinType == Type_ItemPlaceSkinType.FLOORSKIN)
                {
                    // FLOORSKIN maps to the zone's floor slot and CEILINGSKIN to its wall slot.
                    item = zone.Skin_Floor;
                    item.Zone_UniqueKey = zone.Zone_UniqueKey;
                    return true;
                }
                else if (skinType == Type_ItemPlaceSkinType.CEILINGSKIN)
                {
                    item = zone.Skin_Wall;
                    item.Zone_UniqueKey = zone.Zone_UniqueKey;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Builds a skin item from a zone skin record, using the zone's Zone_ID, and places it.
        /// Gives false when no zone has info.zoneSeq as its unique key.
        /// </summary>
        public bool AddSkinItem(ZoneSkinInfo info)
        {
            CDZone zone = GetZoneByUniqueKey(info.zoneSeq);
            if (zone != null)
            {
                CDSkinItem item = new CDSkinItem(zone.Zone_ID, info);
                if (AddSkinItem(item) == true) return true;
            }
            return false;
        }
        /// <summary>
        /// A non-zero Item_ID fills the slot chosen by the item data's skin type. A zero Item_ID
        /// clears the slot chosen by the item's own placeSkinType. Either way the zone gets a fresh
        /// CDSkinItem, so the argument is not stored in the zone itself.
        /// </summary>
        public bool AddSkinItem(CDSkinItem item)
        {
            CDZone zone = GetZoneByUniqueKey(item.Zone_UniqueKey);
            if (zone == null) return false;


            if (item.Item_ID != 0)
            {
                // Registered before the skin type is checked, so an item of another skin type
                // still enters SkinObjectDic even though the method then returns false.
                AddSkinItemToSkinDic(item);
                if (item.ItemData.PlaceSkinType == Type_ItemPlaceSkinType.FLOORSKIN)
                {
                    zone.Skin_Floor = new CDSkinItem(Type_ItemPlaceSkinType.FLOORSKIN);
                    zone.Skin_Floor.SetItem(item);
                    return true;
                }
                else if (item.ItemData.PlaceSkinType == Type_ItemPlaceSkinType.CEILINGSKIN)
                {
                    zone.Skin_Wall = new CDSkinItem(Type_ItemPlaceSkinType.CEILINGSKIN);
                    zone.Skin_Wall.SetItem(item);
                    return true;
                }
            }
            else
            {
                // An empty item is how a clear arrives. The slot becomes a cleared item of the
                // same type.
                if (item.placeSkinType == Type_ItemPlaceSkinType.FLOORSKIN)
                {
                    zone.Skin_Floor = new CDSkinItem(Type_ItemPlaceSkinType.FLOORSKIN);
                    zone.Skin_Floor.Clear();
                    return true;
                }
                else if (item.placeSkinType == Type_ItemPlaceSkinType.CEILINGSKIN)
                {
                    zone.Skin_Wall = new CDSkinItem(Type_ItemPlaceSkinType.CEILINGSKIN);
                    zone.Skin_Wall.Clear();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Unpacks the item and passes its zone key, skin type, client key and item ID to the
        /// overload below.
        /// </summary>
        public bool RemoveSkinItem(CDSkinItem item)
        {
            if (item == null) return false;

            return RemoveSkinItem(item.Zone_UniqueKey, item.ItemData.PlaceSkinType, item.Item_ClientKey, item.Item_ID);
        }

        /// <summary>
        /// Resets the zone slot of the given type to an empty item. Gives false for an unknown zone
        /// or a skin type other than floor or ceiling.
        /// </summary>
        public bool RemoveSkinItem(int uniqueKey, Type_ItemPlaceSkinType placeType, long Item_ClientKey = 0, int itemId = 0)
        {
            CDZone zone = GetZoneByUniqueKey(uniqueKey);
            if (zone != null)
            {
                // The dictionary entry is removed only for a positive client key. The entry
                // removed belongs to CDEditMode.Get.EditField, and its key is built from the same
                // zone key and item ID as in AddSkinItemToSkinDic.
                if (Item_ClientKey > 0)
                {
                    CDEditMode.Get.EditField.SkinObjectDic.Remove(GetSkinItemKey(uniqueKey, itemId));
                }

                if (placeType == Type_ItemPlaceSkinType.FLOORSKIN)
                {
                    zone.Skin_Floor = new CDSkinItem(Type_ItemPlaceSkinType.FLOORSKIN);
                    zone.Skin_Floor.Clear();
                    return true;
                }
                else if (placeType == Type_ItemPlaceSkinType.CEILINGSKIN)
                {
                    zone.Skin_Wall = new CDSkinItem(Type_ItemPlaceSkinType.CEILINGSKIN);
                    zone.Skin_Wall.Clear();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Removals are applied before updates, so a zone slot that appears in both ends up with
        /// the updated item.
        /// </summary>
        public void SetByZoneSkinModifiedInfo(RsPacketFieldModifiedInfo info)
        {
            for (int i = 0; i < info.RemoveZoneSkinItemList.Count; i++)
            {
                RsDBSkinItem skinItem = info.RemoveZoneSkinItemList[i];
                if (skinItem != null && skinItem.ItemData != null)
                {
                    // Client key 0 is passed, so these removals clear the zone slot but leave
                    // SkinObjectDic alone.
                    RemoveSkinItem(skinItem.Zone_UniqueKey, skinItem.ItemData.PlaceSkinType, 0, skinItem.Item_ID);
                }
            }

            // Each updated record is copied into a new item and placed through AddSkinItem, which
            // also registers it in SkinObjectDic.
            for (int i = 0; i < info.UpdateZoneSkinItemList.Count; i++)
            {
                RsDBSkinItem skinItem = info.UpdateZoneSkinItemList[i];
                if (skinItem != null)
                {
                    CDSkinItem item = new CDSkinItem(skinItem.placeSkinType);
                    item.SetByDB(skinItem);
                    AddSkinItem(item);
                }
            }
        }
        /// <summary>
        /// Not used in a friend's home or the square. Otherwise an existing entry with the same key
        /// is replaced rather than duplicated.
        /// </summary>
        public void AddSkinItemToSkinDic(CDSkinItem item)
        {
            // In those two modes SkinObjectDic stays as it is, so skin decoration points do not
            // change.
            if (ObjectManager.instance.isFriendHome || ObjectManager.instance.isSquare) return;

            long uniqueKey = GetSkinItemKey(item.Zone_UniqueKey, item.Item_ID);
            if (SkinObjectDic.ContainsKey(uniqueKey))
            {
                SkinObjectDic.Remove(uniqueKey);
            }
            SkinObjectDic.Add(uniqueKey, item);
        }


        /// <summary>
        /// Example: zone unique key 5 and item ID 3 give 5 + 3 * 10000 = 30005.
        /// </summary>
        long GetSkinItemKey(int zoneKey, int itemId)
        {
            return zoneKey + itemId * 10000;
        }

        /// <summary>
        /// For each zone that the tile manager knows, sets every floor and wall area's sprite from
        /// the zone's skin, or from the default constants when the slot is empty. It also registers
        /// the skin in SkinObjectDic and updates the matching skin UI slot icon.
        /// </summary>
        public void UpdateZoneData()
        {
            foreach (var item in ZoneDic)
            {
                CDZone zone = item.Value;
                RsFieldZone fieldZone = null;
                if (RsFieldTileMgr.Get.GetFieldZone(zone.Zone_ID, out fieldZone))
                {
                    // Declared once per zone, so it stays Max until a skinned area in this zone
                    // sets an atlas type.
                    Type_AtlasType atlasType = Type_AtlasType.Max;

                    //area 스킨넣기
                    for (int i = 0; i < fieldZone.MyAreaList.Count; i++)
                    {
                        RsFieldArea area = fieldZone.MyAreaList[i];
                        string spriteRes = string.Empty;
                        string spriteIcon = string.Empty;
                        switch (area.Info.AreaKind)
                        {
                            case eRsFieldAreaKind.Floor:
                                // An empty ResId or IconId falls back to the floor default, while
                                // the atlas type is always taken from the item data.
                                if (zone.Skin_Floor != null && zone.Skin_Floor.Item_ID > 0)
                                {
                                    AddSkinItemToSkinDic(zone.Skin_Floor);
                                    spriteRes = ((zone.Skin_Floor.ItemData.ResId == string.Empty) ? Constants.DEFAULT_SKIN_FLOOR : zone.Skin_Floor.ItemData.ResId);
                                    spriteIcon = ((zone.Skin_Floor.ItemData.IconId == string.Empty) ? Constants.DEFAULT_ICON_FLOOR : zone.Skin_Floor.ItemData.IconId);
                                    atlasType = ((zone.Skin_Floor.ItemData.AtlasType));
                                }
                                else
                                {
                                    spriteRes = Constants.DEFAULT_SKIN_FLOOR;
                                    spriteIcon = Constants.DEFAULT_ICON_FLOOR;
                                }
                                break;

                            case eRsFieldAreaKind.Wall:
                                if (zone.Skin_Wall != null && zone.Skin_Wall.Item_ID > 0)
                                {
                                    AddSkinItemToSkinDic(zone.Skin_Wall);
                                    spriteRes = ((zone.Skin_Wall.ItemData.ResId == string.Empty) ? Constants.DEFAULT_SKIN_WALL : zone.Skin_Wall.ItemData.ResId);
                                    spriteIcon = ((zone.Skin_Wall.ItemData.IconId == string.Empty) ? Constants.DEFAULT_ICON_WALL : zone.Skin_Wall.ItemData.IconId);
                                    atlasType = zone.Skin_Wall.ItemData.AtlasType;
                                }
                                else
                                {
                                    spriteRes = Constants.DEFAULT_SKIN_WALL;
                                    spriteIcon = Constants.DEFAULT_ICON_WALL;
                                }
                                break;
                        }
                        // Runs for every area, including kinds that match neither case, which keep
                        // the sprite names set before the switch.
                        area.SetAreaSprite(spriteRes);

                        //토글 스킨UI넣기
                        RsUIRoomSkinSlot tempSlot = null;
                        // The slot icon is set only when the skin manager exists and returns a
                        // non-null slot for this area.
                        if (RsFieldSkinManager.instance != null
                            && RsFieldSkinManager.instance.GetSkinSlot(area, out tempSlot)
                            && tempSlot != null)
                        {
                            tempSlot.SetSlotIcon(area.Info.AreaKind, atlasType, spriteIcon);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Gives false as soon as any area of a known zone has not finished loading its sprite.
        /// Zones unknown to the tile manager are ignored, so an empty field gives true.
        /// </summary>
        public bool IsZoneSkinLoadComplete()
        {
            foreach (var item in ZoneDic)
            {
                CDZone zone = item.Value;
                RsFieldZone fieldZone = null;

                // Zones that the tile manager doesn't return are treated as loaded.
                if (RsFieldTileMgr.Get.GetFieldZone(zone.Zone_ID, out fieldZone)
                    && fieldZone != null)
                {
                    for (int i = 0; i < fieldZone.MyAreaList.Count; i++)
                    {
                        RsFieldArea area = fieldZone.MyAreaList[i];
                        if (area != null && area.IsAreaSpriteLoadingCompleate() == false)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Sets Field_ID and adds one object per preset row for that field. It doesn't clear
        /// FieldObjectDic first, so calling it twice adds the presets twice.
        /// </summary>
        public void MakePresetFieldObjects(int FieldID)
        {
            Field_ID = FieldID;
            List<DBC_FieldPreset> presetList = DBC_FieldPreset.GetAll(this.Field_ID);
            // Presets are added with parent client key 0, so no parent is linked when they are
            // created. The links come from the preset indexes afterwards.
            if (presetList.Count > 0)
            {
                for (int i = 0; i < presetList.Count; i++)
                {
                    DBC_FieldPreset preset = presetList[i];
                    // Unique keys and parent keys are overwritten with the preset's own indexes,
                    // so presets refer to each other by CreateIndex.
                    CDFieldObject fieldObject = AddFieldObject(preset.ItemId, 0, preset.IsFlip, preset.TileCoordX, preset.TileCoordY);
                    if (fieldObject != null)
                    {
                        fieldObject.FieldObject_UniqueKey = preset.CreateIndex;
                        fieldObject.Parent_UniqueKey = preset.ParentIndex;
                    }
                }
            }

            // A second pass is needed because a preset's parent may come later in the list.
            // Objects with no matching parent keep their current Parent_ClientKey.
            foreach (var item in FieldObjectDic)
            {
                CDFieldObject fieldObject = item.Value;
                if (fieldObject != null)
                {
                    CDFieldObject parentData = GetFieldObjectByFieldObjectUniqueKey(fieldObject.Parent_UniqueKey);
                    if (parentData != null)
                    {
                        fieldObject.Parent_ClientKey = parentData.FieldObject_ClientKey;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a local object with a randomly chosen item ID and a farm already marked Complete.
        /// Its position is still to be set, as the CollectFarm_Need_PosSetting flag records.
        /// </summary>
        public void AddPetTamingFieldObject()
        {
            CDFieldObject fieldObject = new CDFieldObject();
            fieldObject.Item_ID = RsNetRandom.CreateRandomNumber(0, 2) + 2800;
            // There is no server key, so the unique key is set equal to the client key and lookups
            // by unique key can still find the object.
            fieldObject.FieldObject_UniqueKey = fieldObject.FieldObject_ClientKey;
            fieldObject.ClientStatus |= CDFieldObject.eStatus.CollectFarm_Need_PosSetting;
            fieldObject.CurrentFarm.CurrentStatus = CDFarm.eStatus.Complete;
            fieldObject.CurrentFarm.Farm_ID = 802;

            FieldObjectDic.Add(fieldObject.FieldObject_ClientKey, fieldObject);
        }

        /// <summary>
        /// Gives -1 when the zone is not in ZoneDic. The zone is never created here.
        /// </summary>
        public int GetZoneUniqueKeyByID(int zoneid)
        {
            CDZone tempZone = GetZone(zoneid, false);
            if (tempZone != null)
                return tempZone.Zone_UniqueKey;
            return -1;
        }
        #endregion
    }
}
