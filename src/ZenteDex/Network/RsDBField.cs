/*
 * Keeps one player's field state in three dictionaries: placed field objects, zones and collect
 * farms. The add, move, remove, harvest, select, complete and ampoule methods change these
 * dictionaries in place. When a ModifiedInfo tracker is attached, each method also records the
 * touched or removed key in it; while ModifiedInfo is null, the dictionaries still change but
 * nothing is recorded. Create builds an empty field from the FieldList table.
 * MakePresetFieldObjects fills a zone from preset rows and links parents by preset index.
 * UpdateCollectFarms tops collect farms up to limits that depend on the player's level.
 */
using System;
using System.Collections.Generic;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    /// <summary>
    /// Clone copies the object field by field and gives the copy its own three dictionaries, so a
    /// copy can be changed without touching this instance's collections.
    /// </summary>
    [Version(1)]
    public class RsDBField : RsDBVersion, ICloneable
    {
        /// <summary>
        /// Collects pending changes. Excluded from serialization, so a deserialized field starts
        /// with no tracker until one is assigned.
        /// </summary>
        [NonSerialized]
        protected RsPacketFieldModifiedInfo m_ModifiedInfo;

        /// <summary>
        /// Placeholder text. Create replaces it with the table's Name.
        /// </summary>
        public string       FieldName = "방";
        /// <summary>
        /// Reached only through the Field_UniqueKey and Field_ID properties, which go through Get
        /// and Set.
        /// </summary>
        private SafeInt     m_Field_UniqueKey = new SafeInt();
        private SafeInt     m_Field_ID = new SafeInt();

        /// <summary>
        /// Keyed by FieldObject_UniqueKey. Every add path checks this key first, so one key maps to
        /// at most one object.
        /// </summary>
        public Dictionary<long, RsDBFieldObject>    FieldObjectDic = new Dictionary<long, RsDBFieldObject>();
        /// <summary>
        /// Keyed by Zone_UniqueKey, not Zone_ID. GetZoneByID has to scan the values to find a zone
        /// by table id.
        /// </summary>
        public Dictionary<int, RsDBZone>            ZoneDic = new Dictionary<int, RsDBZone>();
        /// <summary>
        /// Keyed by CollectFarm_UniqueKey, which AddCollectFarm generates fresh for each new farm.
        /// </summary>
        public Dictionary<long, RsDBCollectFarm>	CollectFarmDic = new Dictionary<long, RsDBCollectFarm>();

        public RsDBField()
        {
        }
#region                     프로퍼티
        /// <summary>
        /// Read and write go through the SafeInt wrapper rather than a plain int.
        /// </summary>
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
        /// Tracker that the mutation methods fill with updated objects and removed keys.
        /// </summary>
        public RsPacketFieldModifiedInfo ModifiedInfo
        {
            get { return m_ModifiedInfo; }
            // The field's unique key and id are copied onto the tracker once, at assignment time.
            // Changing Field_ID later does not update a tracker that is already attached.
            set
            {
                m_ModifiedInfo = value;
                if (null != m_ModifiedInfo)
                {
                    m_ModifiedInfo.Field_UniqueKey = Field_UniqueKey;
                    m_ModifiedInfo.Field_ID = Field_ID;
                }
            }
        }
#endregion  // 프로퍼티

#region                     ICloneable 멤버들
        /// <summary>
        /// Gives the copy separate dictionaries via DeepCopyDictionary. MemberwiseClone copies the
        /// m_ModifiedInfo reference as is, so the copy and the original share the same tracker
        /// object.
        /// </summary>
        public Object Clone()
        {
            RsDBField retDBField = (RsDBField)base.MemberwiseClone();
            retDBField.FieldObjectDic = RsNetFunction.DeepCopyDictionary<long, RsDBFieldObject>(this.FieldObjectDic);
            retDBField.ZoneDic = RsNetFunction.DeepCopyDictionary<int, RsDBZone>(this.ZoneDic);
            retDBField.CollectFarmDic = RsNetFunction.DeepCopyDictionary<long, RsDBCollectFarm>(this.CollectFarmDic);

            return retDBField;
        }
#endregion   // ICloneable 멤버들

#region                     지역 생성
        /// <summary>
        /// Returns null when the FieldList table has no row for dbcFieldId. Otherwise returns a
        /// field with unique key 0, the table's name and id, and empty dictionaries.
        /// </summary>
        public static RsDBField Create(string userid, int dbcFieldId)
        {
            DBC_FieldList dbcData = DBC_FieldList.GetData(dbcFieldId);
            if (null == dbcData)
            {
                return null;
            }

            RsDBField retData = new RsDBField() { FieldName = dbcData.Name, Field_ID = dbcData.FieldId, Field_UniqueKey = 0 };

            return retData;
        }
#endregion   // 지역 생성

#region                     지역 함수들
        /// <summary>
        /// Linear scan matching Zone_ID. If several zones share the id, the first one found in
        /// dictionary enumeration order wins. Returns null when none match.
        /// </summary>
        protected RsDBZone GetZoneByID(int zoneID)
        {
            foreach (var pair in this.ZoneDic)
            {
                if (zoneID == pair.Value.Zone_ID)
                {
                    return pair.Value;
                }
            }

            return null;
        }
        /// <summary>
        /// Direct dictionary lookup by the zone's unique key. Returns null for an unknown key.
        /// </summary>
        public RsDBZone GetZoneByUniqueKey(int uniqueKey)
        {
            RsDBZone retZone = null;

            return this.ZoneDic.TryGetValue(uniqueKey, out retZone) ? retZone : null;
        }
#endregion   // 지역 함수들

#region                     지역 그룹 함수들 ::: 내 옷장 방 등의 지역 그룹에 대한 지역 검색
        /// <summary>
        /// Fills Zone_GroupID lazily as a side effect. A zone whose group id is 0 is looked up in
        /// the ZoneList table and its group id stored. If the table has no row, the id stays 0 and
        /// is looked up again on the next call. So a call with groupId 0 can match such a zone.
        /// Returns the first match in enumeration order.
        /// </summary>
        public RsDBZone GetZoneByGroupID(int groupId)
        {
            foreach (var pair in this.ZoneDic)
            {
                if (0 == pair.Value.Zone_GroupID)
                {
                    DBC_ZoneList zone = DBC_ZoneList.GetData(pair.Value.Zone_ID);
                    pair.Value.Zone_GroupID = (null != zone) ? zone.ZoneGroupId : 0;
                }

                if (groupId == pair.Value.Zone_GroupID)
                {
                    return pair.Value;
                }
            }

            return null;
        }
        /// <summary>
        /// True when GetZoneByGroupID finds a zone. The lazy group-id fill runs here as well.
        /// </summary>
        public bool HasZoneByGroupID(int groupId)
        {
            return (null == GetZoneByGroupID(groupId)) ? (false) : (true);
        }
#endregion   // 지역 그룹 함수들 ::: 내 옷장 방 등의 지역 그룹에 대한 지역 검색

#region                     지역 Add/Remove/Update 함수들
        /// <summary>
        /// Builds preset objects for dbZone from the presets of this field's Field_ID, then adds
        /// each through AddFieldObject. That call sets counts, placement time and farming state and
        /// records the object in ModifiedInfo. The full built list is returned even if
        /// AddFieldObject turned some down as duplicate keys. No preset rows gives a new empty
        /// list.
        /// </summary>
        public List<RsDBFieldObject> MakePresetFieldObjects(string userid, RsDBZone dbZone, RsDBUser dbUser, int starTreeID)
        {
            List<DBC_FieldPreset> presetList = DBC_FieldPreset.GetAll(this.Field_ID);
            if (0 < presetList.Count)
            {
                List<RsDBFieldObject> retList = this.GetPresetFieldObjects(userid, dbZone, presetList, dbUser, starTreeID);
                for (int i = 0; i < retList.Count; ++i)
                {
                    RsDBFieldObject dbFieldObject = retList[i];
                    this.AddFieldObject(dbFieldObject, dbUser);
                }
                return retList;
            }
            else
            {
                return new List<RsDBFieldObject>();
            }
        }
        /// <summary>
        /// Works in two passes. The first creates one object per matching preset row and files it
        /// by zone and CreateIndex. The second turns each row's ParentIndex into the parent
        /// object's new unique key. A null dbZone gives an empty list.
        /// </summary>
        private List<RsDBFieldObject> GetPresetFieldObjects(
                                        string              userid,
                                        RsDBZone            dbZone,
                                        List<DBC_FieldPreset> presetList,
                                        RsDBUser            dbUser,
                                        int starTreeID
        )
        {
            List<RsDBFieldObject> retList = new List<RsDBFieldObject>();

            if (null == dbZone)
            {
                return retList;
            }

        // 옷장 프리셋 생성을 위해서 Zone 별로 나누어 준다.
            Dictionary<int, Dictionary<int, KeyValuePair<RsDBFieldObject, int>>> zoneFieldObjectMapMap = new Dictionary<int, Dictionary<int, KeyValuePair<RsDBFieldObject, int>>>();

        // 옷장 프리셋을 호출한다.
            for (int i = 0; i < presetList.Count; ++i)
            {
                DBC_FieldPreset dbFieldPreset = presetList[i];
                // Rows for other fields are skipped. Only this field's presets are used.
                if (dbFieldPreset.FieldId != this.Field_ID)
                {
                    continue;
                }
                // Only rows for the requested zone's Zone_ID are turned into objects.
                if (dbFieldPreset.ZoneId != dbZone.Zone_ID)
                {
                    continue;
                }
                RsDBFieldObject newFieldObject = new RsDBFieldObject();
                // Preset item id 3099 is replaced by the caller's starTreeID. Every other row
                // keeps its own ItemId.
                if( dbFieldPreset.ItemId == 3099)
                {
                    newFieldObject.Item_ID = starTreeID;
                }
                else
                {
                    newFieldObject.Item_ID = dbFieldPreset.ItemId;
                }
                newFieldObject.Zone_UniqueKey = dbZone.Zone_UniqueKey;
                // Each preset object gets a fresh key from the key generator for this user. The
                // format string only labels the request with the field id.
                newFieldObject.FieldObject_UniqueKey = RsKeyGenerator.Instance.NewKey(userid, string.Format("MakePresetFieldObject[FieldId={0}]", dbFieldPreset.FieldId));
                // Zero means no parent. The second pass overwrites it when the row names a parent
                // that exists.
                newFieldObject.Parent_UniqueKey = 0;
                newFieldObject.isFlip = dbFieldPreset.IsFlip;
                newFieldObject.baseTileCoord_X = dbFieldPreset.TileCoordX;
                newFieldObject.baseTileCoord_Y = dbFieldPreset.TileCoordY;
                

                // Objects are grouped per zone, then by CreateIndex. Two rows with the same
                // CreateIndex in one zone make the Add below throw an ArgumentException.
                Dictionary<int, KeyValuePair<RsDBFieldObject, int>> fieldObjectMap = null;
                if (false == zoneFieldObjectMapMap.TryGetValue(dbFieldPreset.ZoneId, out fieldObjectMap))
                {
                    fieldObjectMap = new Dictionary<int, KeyValuePair<RsDBFieldObject, int>>();
                    zoneFieldObjectMapMap[dbFieldPreset.ZoneId] = fieldObjectMap;
                }

                // Key는 이 object(아이템)이 옷장 프리셋에서 만들어진 Index이고
                // Value는 부모가 이 object(아이템)가 옷장 프리셋에 만들어진 Index이다.
                fieldObjectMap.Add(dbFieldPreset.CreateIndex, new KeyValuePair<RsDBFieldObject, int>(newFieldObject, dbFieldPreset.ParentIndex));
            }

        // Zone 별로 찾기
            System.Collections.IDictionaryEnumerator dicEnumForZoneMap = zoneFieldObjectMapMap.GetEnumerator();
            // Parents are resolved only after every object in the zone exists, so a child row may
            // come before its parent row. Example: row CreateIndex 2 with ParentIndex 1 gets the
            // key of the object built from row CreateIndex 1. ParentIndex 0, or an index not
            // present in the zone, leaves Parent_UniqueKey at 0.
            while(dicEnumForZoneMap.MoveNext())
            {
                var zoneFieldObjectMap = dicEnumForZoneMap.Value as Dictionary<int, KeyValuePair<RsDBFieldObject, int>>;

                System.Collections.IDictionaryEnumerator zoneDicEnum = zoneFieldObjectMap.GetEnumerator();
                while (zoneDicEnum.MoveNext())
                {
                    int createIndex = (int)zoneDicEnum.Key;
                    var kvp = (KeyValuePair<RsDBFieldObject, int>)zoneDicEnum.Value;

                    RsDBFieldObject thisFieldObject = kvp.Key;
                    int parentIndex = kvp.Value;
                    // Each object is added to the result once, whether or not a parent was found.
                    if (null != thisFieldObject)
                    {
                    // 부모의 Index를 이용하여 부모 인스턴스를 얻어낸다.
                        if (0 < parentIndex &&
                            zoneFieldObjectMap.TryGetValue(parentIndex, out kvp))
                        {
                            RsDBFieldObject parentFieldObject = kvp.Key;
                            thisFieldObject.Parent_UniqueKey = parentFieldObject.FieldObject_UniqueKey;
                        }

                        retList.Add(thisFieldObject);
                    }
                }
            }
            
            // Order follows dictionary enumeration, not preset row order.
            return retList;
        }

        /// <summary>
        /// An existing unique key is ignored silently. Zones are not recorded in ModifiedInfo.
        /// </summary>
        public void AddZone(RsDBZone zone)
        {
            if (true == ZoneDic.ContainsKey(zone.Zone_UniqueKey))
            {
                return;
            }
            ZoneDic.Add(zone.Zone_UniqueKey, zone);
        }

        /// <summary>
        /// Returns false and changes nothing when the key is already present. For a new key it
        /// first prepares the object. Eatable items get RemainCount from EatableCnt. Consume-type
        /// farms get it from the farm table's LifeCnt. Then it stamps the placement time, runs
        /// InitFarming, records the object and adds it.
        /// </summary>
        public bool AddFieldObject(RsDBFieldObject newFieldObject, RsDBUser dbUser)
        {
            if (false == this.FieldObjectDic.ContainsKey(newFieldObject.FieldObject_UniqueKey))
            {
            // 아이템 타입별 초기화
                if (newFieldObject.ItemData.Eatable)
                {
                // 먹이통의 경우 먹이의 개수로 초기화
                    newFieldObject.RemainCount = newFieldObject.ItemData.EatableCnt;
                }
                else if (newFieldObject.ItemData.FarmType == Type_FarmType.CONSUMETYPE)
                {
                // 소모형인 경우 기본 생명력으로 초기화
                    DBC_FarmData farmData = DBC_FarmData.GetData(newFieldObject.ItemData.FarmId);
                    // With no farm row, RemainCount keeps whatever value the object already had.
                    if(null != farmData)
                    {
                        newFieldObject.RemainCount = farmData.LifeCnt;
                    }
                }

                // Placement time is UTC now, before InitFarming runs with dbUser.
                newFieldObject.PlacementTime = RsTimeSystem.UtcNow;
                newFieldObject.InitFarming(dbUser);

                if (null != this.ModifiedInfo)
                {
                    // The indexer overwrites any earlier pending entry for the same key, so the
                    // latest object is what gets recorded.
                    this.ModifiedInfo.UpdateFieldObjectDic[newFieldObject.FieldObject_UniqueKey] = newFieldObject;
                }

                this.FieldObjectDic.Add(newFieldObject.FieldObject_UniqueKey, newFieldObject);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Matches by unique key only. The key is recorded for removal and then dropped. Returns
        /// false when the key is unknown.
        /// </summary>
        public bool RemoveFieldObject(RsDBFieldObject removeFieldObject)
        {
            if (true == this.FieldObjectDic.ContainsKey(removeFieldObject.FieldObject_UniqueKey))
            {
                if (null != this.ModifiedInfo)
                {
                    this.ModifiedInfo.RemoveFieldObjectList.Add(removeFieldObject.FieldObject_UniqueKey);
                }

                this.FieldObjectDic.Remove(removeFieldObject.FieldObject_UniqueKey);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Does not touch FieldObjectDic. It only queues an object already in the field as changed,
        /// so callers change the object in place first and then call this.
        /// </summary>
        public bool UpdateFieldObject(RsDBFieldObject fieldObject)
        {
            if (true == this.FieldObjectDic.ContainsKey(fieldObject.FieldObject_UniqueKey))
            {
                if (null != this.ModifiedInfo)
                {
                    this.ModifiedInfo.UpdateFieldObjectDic[fieldObject.FieldObject_UniqueKey] = fieldObject;
                }
                
                return true;
            }

            return false;
        }

        /// <summary>
        /// Turns inventory packets into field objects. KeyPairDic maps each client key to the
        /// server key. When a client key is missing, an error is logged and the object keeps the
        /// unique key that CopyTo left on it. The AddFieldObject result is ignored, so a duplicate
        /// key is skipped without notice.
        /// </summary>
        public void AddFieldObject(string userid, Dictionary<long, long> KeyPairDic, RsPacketInvenToFieldObject[] invenToFieldObjects, RsDBUser dbUser)
        {
            for (int i = 0; i < invenToFieldObjects.Length; ++i)
            {
                RsDBFieldObject newFieldObject = new RsDBFieldObject();
                RsNetFunction.CopyTo(newFieldObject, invenToFieldObjects[i]);

                // 새로운 UniqueKey 대입
                long newKey = 0;
                if (KeyPairDic.TryGetValue(invenToFieldObjects[i].FieldObject_ClientKey, out newKey))
                {
                    newFieldObject.FieldObject_UniqueKey = newKey;
                }
                else
                {
                    RsNetFunction.LogError(
                            "RsDBField.AddFieldobject [ KeyPairDic find failed. myClientKey = {0}, itemID = {1}, itemName = {2}",
                            invenToFieldObjects[i].FieldObject_ClientKey, 
                            newFieldObject.Item_ID,
                            newFieldObject.ItemData.Name
                        );
                }

                // 부모가 있을 경우 새로운 UniqueKey 대입
                if(invenToFieldObjects[i].Parent_ClientKey != 0)
                {
                    // A non-zero Parent_ClientKey is translated the same way. When no mapping
                    // exists, an error is logged and Parent_UniqueKey keeps its copied value.
                    long parentNewKey = 0;
                    if (KeyPairDic.TryGetValue(invenToFieldObjects[i].Parent_ClientKey, out parentNewKey))
                    {
                        newFieldObject.Parent_UniqueKey = parentNewKey;
                    }
                    else
                    {
                        RsNetFunction.LogError(
                                "RsDBField.AddFieldobject [ KeyPairDic find failed. parentClientKey = {0}, itemID = {1}, itemName = {2}",
                                invenToFieldObjects[i].Parent_ClientKey, 
                                newFieldObject.Item_ID,
                                newFieldObject.ItemData.Name
                            );
                    }
                }

                this.AddFieldObject(newFieldObject, dbUser);
            }
        }

        /// <summary>
        /// Applies move packets to objects that already exist. Unknown unique keys are skipped
        /// silently. Each moved object has its parent reassigned and is queued in ModifiedInfo.
        /// </summary>
        public void MoveFieldObject(Dictionary<long, long> KeyPairDic, RsPacketFieldObjectMove[] FieldObjectMoves)
        {
            for (int i = 0; i < FieldObjectMoves.Length; ++i)
            {
                RsDBFieldObject dbFieldObject = null;
                if (this.FieldObjectDic.TryGetValue(FieldObjectMoves[i].FieldObject_UniqueKey, out dbFieldObject))
                {
                // 좌표 변경시
                    if (dbFieldObject.isFlip != FieldObjectMoves[i].isFlip
                     || dbFieldObject.baseTileCoord_X != FieldObjectMoves[i].baseTileCoord_X
                     || dbFieldObject.baseTileCoord_Y != FieldObjectMoves[i].baseTileCoord_Y)
                    {
                        // Flip and coordinates are compared before CopyTo overwrites them. So
                        // placement time restarts only for a real move or flip, not for a
                        // parent-only change.
                        dbFieldObject.PlacementTime = RsTimeSystem.UtcNow;                         
                    }
                    
                    // Copies the packet's values onto the stored object itself, not onto a copy.
                    RsNetFunction.CopyTo(dbFieldObject, FieldObjectMoves[i]);                    

                // 부모 물건의 변경이 있을 경우
                    if (FieldObjectMoves[i].Parent_ClientKey > 0)
                    {
                        // A positive parent client key is mapped through KeyPairDic. An unmapped
                        // key, or a key of 0 or below, sets the parent to 0, so every move sets
                        // the parent again.
                        long newKey = 0;
                        if (KeyPairDic.TryGetValue(FieldObjectMoves[i].Parent_ClientKey, out newKey))
                        {
                            dbFieldObject.Parent_UniqueKey = newKey;
                        }
                        else
                        {
                            dbFieldObject.Parent_UniqueKey = 0;
                        }
                    }
                    else
                    {
                        dbFieldObject.Parent_UniqueKey = 0;
                    }

                    if (null != this.ModifiedInfo)
                    {
                        this.ModifiedInfo.UpdateFieldObjectDic[dbFieldObject.FieldObject_UniqueKey] = dbFieldObject;
                    }
                }
            }
        }

        /// <summary>
        /// Removes each listed object whose stored Item_ID matches the packet's Item_ID. Returns
        /// true when at least one entry was missing or mismatched, yet the matching entries are
        /// still removed. Example: three entries with the second missing removes the first and
        /// third and returns true.
        /// </summary>
        public bool RemoveFieldObject(RsPacketFieldObjectToInven[] fieldObjectToInvens, ref RsDBProfile dbProfile)
        {
            bool result = false;

            for (int i = 0; i < fieldObjectToInvens.Length; ++i)
            {
                RsDBFieldObject fieldObject = null;
                if (this.FieldObjectDic.TryGetValue(fieldObjectToInvens[i].FieldObject_UniqueKey, out fieldObject))
                {
                    if (fieldObject.Item_ID == fieldObjectToInvens[i].Item_ID)
                    {
                        this.FieldObjectDic.Remove(fieldObjectToInvens[i].FieldObject_UniqueKey);
                        if (null != this.ModifiedInfo)
                        {
                            this.ModifiedInfo.RemoveFieldObjectList.Add(fieldObjectToInvens[i].FieldObject_UniqueKey);
                        }
                    }
                    else 
                    {
                        result = true;
                    }
                }
                else
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Same matching and return rule as the inventory overload. Each matched item first credits
        /// its sell price to dbProfile through AddMoney. If ItemData has no row, the object is
        /// removed with no credit.
        /// </summary>
        public bool RemoveFieldObject(RsPacketFieldObjectSell[] fieldObjectSells, ref RsDBProfile dbProfile)
        {
            bool result = false;

            for (int i = 0; i < fieldObjectSells.Length; ++i)
            {
                RsDBFieldObject fieldObject = null;
                if (this.FieldObjectDic.TryGetValue(fieldObjectSells[i].FieldObject_UniqueKey, out fieldObject))
                {
                    if (fieldObject.Item_ID == fieldObjectSells[i].Item_ID)
                    {
                        DBC_ItemData itemData = DBC_ItemData.GetData(fieldObject.Item_ID);
                        if (null != itemData)
                        {
                            RsNetFunction.AddMoney(dbProfile, itemData.SellPriceType, itemData.SellPriceValue);
                        }
                        this.FieldObjectDic.Remove(fieldObjectSells[i].FieldObject_UniqueKey);
                        if (null != this.ModifiedInfo)
                        {
                            this.ModifiedInfo.RemoveFieldObjectList.Add(fieldObjectSells[i].FieldObject_UniqueKey);
                        }
                    }
                    else 
                    {
                        result = true;
                    }
                }
                else
                {
                    result = true;
                }
            }

            return result;
        }
#endregion   // 지역 Add/Remove/Update 함수들

#region                     필드오브젝트 함수들
        /// <summary>
        /// Plain TryGetValue wrapper. On a miss the out value is null.
        /// </summary>
        public bool GetFieldObject(long fieldObjectUniqueKey, out RsDBFieldObject dbFieldObject)
        {
            if (this.FieldObjectDic.TryGetValue(fieldObjectUniqueKey, out dbFieldObject))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
#endregion   // 필드오브젝트 함수들

#region                     채집 농장 함수들
        /// <summary>
        /// Plain TryGetValue wrapper over CollectFarmDic. On a miss the out value is null.
        /// </summary>
        public bool GetCollectFarm(long collectFarmUniqueKey, out RsDBCollectFarm dbFarm)
        {
            if (this.CollectFarmDic.TryGetValue(collectFarmUniqueKey, out dbFarm))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Adds a farm only when the data is not null, its type is COLLECTTYPE and its ItemId is
        /// positive. A zero ItemId is logged. Other types give false without a log. The farm is
        /// initialised with 0.0 and dbUser and queued in ModifiedInfo.
        /// </summary>
        public bool AddCollectFarm(string userid, DBC_FarmData dbcFarmData, RsDBUser dbUser)
        {
            if (null != dbcFarmData)
            {
                if (Type_FarmType.COLLECTTYPE == dbcFarmData.FarmType)
                {
                    if (0 < dbcFarmData.ItemId)
                    {
                        RsDBCollectFarm dbNewCollectFarm = new RsDBCollectFarm();
                        dbNewCollectFarm.CollectFarm_UniqueKey = RsKeyGenerator.Instance.NewKey(userid, "RsDBField.AddCollectFarm");
                        dbNewCollectFarm.Item_ID = dbcFarmData.ItemId;
                        dbNewCollectFarm.InitFarming(dbcFarmData, 0.0, dbUser);

                        this.CollectFarmDic.Add(dbNewCollectFarm.CollectFarm_UniqueKey, dbNewCollectFarm);
                        if (null != this.ModifiedInfo)
                        {
                            this.ModifiedInfo.UpdateCollectFarmDic[dbNewCollectFarm.CollectFarm_UniqueKey] = dbNewCollectFarm;
                        }

                        return true;
                    }
                    else
                    {
                        RsNetFunction.LogError(
                                "RsDBField.AddCollectFarm [ ItemID is zero. FarmID = {0}, FarmName = {1}",
                                dbcFarmData.FarmId, dbcFarmData.Name
                            );
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// Records the removal and then deletes the farm. An unknown key does nothing.
        /// </summary>
        public void RemoveCollectFarm(long collectFarmUniqueKey)
        {
            RsDBCollectFarm dbFarm;
            if (this.GetCollectFarm(collectFarmUniqueKey, out dbFarm))
            {
                if (null != this.ModifiedInfo)
                {
                    this.ModifiedInfo.RemoveCollectFarmList.Add(collectFarmUniqueKey);
                }
                this.CollectFarmDic.Remove(collectFarmUniqueKey);
            }
        }

        /// <summary>
        /// Refills collect farms. First it finds a slot limit per GatherFarmType from the player's
        /// level. Then it subtracts the existing collect farms of each type and drops farms that
        /// are not collect-type. Finally it creates random unlocked farms for every free slot.
        /// Returns true when it tried to add at least one farm.
        /// </summary>
        public bool UpdateCollectFarms(string userid, RsDBUser dbUser)
        {
            bool isModified = false;

            Dictionary<Type_GatherFarmType, int> emptyGatherCountDic = new Dictionary<Type_GatherFarmType, int>();

            List<DBC_FieldCollectData> dbcDatas = DBC_FieldCollectData.GetAll(this.Field_ID);
            for (int i = 0; i < dbcDatas.Count; ++i )
            {
                DBC_FieldCollectData dbcData = dbcDatas[i];
                int limitCount = 0;
                // The last index whose level requirement is at or below the user's level sets the
                // limit. Example: levels {1,5,10}, counts {2,3,4}, user level 7 gives 2 and then
                // 3, skips 10, so the limit is 3. A level index beyond LimitCntArray is ignored.
                for (int j = 0; j < dbcData.LimitCntLevelArray.Length; ++j)
                {
                    if (dbcData.LimitCntLevelArray[j] <= dbUser.LevelInfo.UserLevel)
                    {
                        if (j < dbcData.LimitCntArray.Length)
                        {
                            limitCount = dbcData.LimitCntArray[j];
                        }
                    }
                }

                // If several table rows share a GatherFarmType, the last row's limit overwrites
                // the earlier ones.
                emptyGatherCountDic[dbcData.GatherFarmType] = limitCount;
            }

            // Keys are collected and removed after the loop, because removing from a Dictionary
            // during enumeration throws InvalidOperationException. These removals bypass
            // RemoveCollectFarm, so RemoveCollectFarmList gets no entries for them.
            List<long> updateTimeFalseKeyList = new List<long>();
            System.Collections.IDictionaryEnumerator  dicEnum = this.CollectFarmDic.GetEnumerator();
            while (dicEnum.MoveNext())
            {
                long key = (long)dicEnum.Key;
                RsDBCollectFarm collectFarm = dicEnum.Value as RsDBCollectFarm;
                if (null != collectFarm)
                {
                    DBC_FarmData farm = collectFarm.FarmData;
                    if (null != farm && farm.FarmType == Type_FarmType.COLLECTTYPE)
                    {
                        int emptyCount = 0;
                        // Farms whose GatherFarmType has no limit entry are kept but not counted
                        // against any slot.
                        if (emptyGatherCountDic.TryGetValue(farm.GatherFarmType, out emptyCount))
                        {
                            emptyGatherCountDic[farm.GatherFarmType] = emptyCount - 1;
                        }
                    }
                    else
                    {
                        updateTimeFalseKeyList.Add(key);
                    }
                }
                else
                {
                    updateTimeFalseKeyList.Add(key);
                }
            }

            for (int i = 0; i < updateTimeFalseKeyList.Count; ++i )
            {
                long key = updateTimeFalseKeyList[i];
                this.CollectFarmDic.Remove(key);
            }

            dicEnum = emptyGatherCountDic.GetEnumerator();
            while (dicEnum.MoveNext())
            {
                Type_GatherFarmType gatherFarmType = (Type_GatherFarmType)dicEnum.Key;
                int emptyCount = (int)dicEnum.Value;
                // Only positive counts add farms. Example: limit 3 with 1 existing farm adds 2. A
                // count of 0 or below, meaning the type is at or over its limit, adds and removes
                // nothing.
                if (emptyCount > 0)
                {
                    List<DBC_FarmData> dbcFarmDatas = RsNetGameData.Get.GetFarmDatasByGatherFarmType(gatherFarmType);
                    if (null == dbcFarmDatas) continue;

                    List<DBC_FarmData> newDatas = new List<DBC_FarmData>();
                    for (int i = 0; i < dbcFarmDatas.Count; ++i )
                    {
                        DBC_FarmData dbcFarmData = dbcFarmDatas[i];
                        // Candidates are limited to farm data whose open conditions dbUser meets.
                        if (RsNetFunction.IsCheckOpenCondition(dbUser, dbcFarmData.OpenDataIdArray, dbcFarmData.OpenValueArray))
                        {
                            newDatas.Add(dbcFarmData);
                        }
                    }

                    if (newDatas.Count > 0)
                    {
                        DBC_FarmData[] newDataArray = newDatas.ToArray();
                        for (int i = 0; i < emptyCount; ++i)
                        {
                            // Each free slot draws independently, so the same farm data can be
                            // chosen more than once.
                            int randomIndex = RsNetRandom.CreateRandomNumber(0, newDataArray.Length);
                            this.AddCollectFarm(userid, newDataArray[randomIndex], dbUser);
                            isModified = true;
                        }
                    }
                    else
                    {
                        // No unlocked candidate for this type leaves its slots empty and logs the
                        // type.
                        RsNetFunction.LogError(
                                "RsDBField.UpdateCollectFarms [ FarmList is zero. gatherFarmType = {0}",
                                gatherFarmType
                            );
                    }
                }
            }

            return isModified;
        }
#endregion   // 채집 농장 함수들

#region      수확 함수들
        /// <summary>
        /// A positive field-object key takes priority and the collect-farm key is then ignored. The
        /// field object's flip and coordinates are set before its harvest runs. Farm results are
        /// mapped to harvest result codes. A collect farm is harvested and then removed and
        /// refilled.
        /// </summary>
        public RES_FARMING_HARVEST.eResult DoHarvest(string userid, long fieldObjectUniqueKey, long collectFarmUniqueKey, bool isFlip, int coordX, int coordY, ref RsDBUser dbUser, Res_Base sendData)
        {
            if (0 < fieldObjectUniqueKey)
            {
                RsDBFieldObject dbFieldObject = null;
                if (this.GetFieldObject(fieldObjectUniqueKey, out dbFieldObject))
                {
                    dbFieldObject.isFlip = isFlip;
                    dbFieldObject.baseTileCoord_X = coordX;
                    dbFieldObject.baseTileCoord_Y = coordY;

                    RsDBFarm.eFarmResult result = dbFieldObject.DoHarvest(userid, ref dbUser, sendData);
                    if (RsDBFarm.eFarmResult.Success == result)
                    {
                        // After a successful harvest, a consume-type object stays while
                        // RemainCount is above 0 and is removed at 0 or below. Collect-type
                        // objects are always removed. All other objects are queued as updated.
                        if (Type_FarmType.CONSUMETYPE == dbFieldObject.ItemData.FarmType)
                        {
                            if (dbFieldObject.RemainCount > 0)
                            {
                                this.UpdateFieldObject(dbFieldObject);
                            }
                            else
                            {
                                this.RemoveFieldObject(dbFieldObject);
                            }
                        }
                        else if (Type_FarmType.COLLECTTYPE == dbFieldObject.ItemData.FarmType)
                        {
                            this.RemoveFieldObject(dbFieldObject);
                        }
                        else
                        {
                            this.UpdateFieldObject(dbFieldObject);
                        }
                    }
                    else
                    {
                        // Each farm failure code maps to the harvest code of the same meaning. Any
                        // unlisted code becomes UnDefinedError.
                        if (RsDBFarm.eFarmResult.NotFarmingObject == result)
                        {
                            return RES_FARMING_HARVEST.eResult.NotFarmingObject;
                        }
                        else if (RsDBFarm.eFarmResult.NotFarmingComplete == result)
                        {
                            return RES_FARMING_HARVEST.eResult.NotFarmingComplete;
                        }
                        else if (RsDBFarm.eFarmResult.MissmathPassPrice == result)
                        {
                            return RES_FARMING_HARVEST.eResult.MissmathPassPrice;
                        }
                        else if (RsDBFarm.eFarmResult.NotEnoughPassPrice == result)
                        {
                            return RES_FARMING_HARVEST.eResult.NotEnoughPassPrice;
                        }
                        else
                        {
                            return RES_FARMING_HARVEST.eResult.UnDefinedError;
                        }
                    }
                }
                else
                {
                    return RES_FARMING_HARVEST.eResult.Unknown_FieldObject;
                }
            }
            else if(0 < collectFarmUniqueKey)
            {
                RsDBCollectFarm dbCollectFarm;
                if (this.GetCollectFarm(collectFarmUniqueKey, out dbCollectFarm))
                {
                // 채취 완료
                    RsDBFarm.eFarmResult result = dbCollectFarm.DoHarvestReward(userid, ref dbUser, sendData);
                    if (RsDBFarm.eFarmResult.Success == result)
                    {
                    // 수확 성공
                        this.RemoveCollectFarm(collectFarmUniqueKey);
                        this.UpdateCollectFarms(userid, dbUser);
                    }
                    else
                    {
                        if (RsDBFarm.eFarmResult.NotFarmingObject == result)
                        {
                            return RES_FARMING_HARVEST.eResult.NotFarmingObject;
                        }
                        else if (RsDBFarm.eFarmResult.NotFarmingComplete == result)
                        {
                            return RES_FARMING_HARVEST.eResult.NotFarmingComplete;
                        }
                    }
                }
                else
                {
                    return RES_FARMING_HARVEST.eResult.Unknown_CollectFarm;
                }
            }
            return RES_FARMING_HARVEST.eResult.Success;
        }
#endregion   // 수확 함수들

#region      선정 함수들
        /// <summary>
        /// Checks that the client's select time lies inside the client start–end window. remainTime
        /// is passed on to the object's own select. Example: start 10:00:00, end 10:05:00, select
        /// 10:01:30 gives beginTime 90 and remainTime 210.
        /// </summary>
        public RES_FARMING_SELECT.eResult DoFarmingSelect(string userid, RsRequestFarmingSelectEntity selectEntity, DateTime clientStartTime, DateTime clientEndTime, ref RsDBUser dbUser)
        {
            if (selectEntity.FieldObject_UniqueKey > 0)
            {
                RsDBFieldObject dbFieldObject = null;
                if (this.GetFieldObject(selectEntity.FieldObject_UniqueKey, out dbFieldObject))
                {
                    double beginTime = (selectEntity.ClientSelectTime - clientStartTime).TotalSeconds;
                    double remainTime = (clientEndTime - selectEntity.ClientSelectTime).TotalSeconds;
                    // A select time before the start or after the end is rejected. The object is
                    // still queued in ModifiedInfo.
                    if (beginTime < 0 || remainTime < 0)
                    {
                        this.UpdateFieldObject(dbFieldObject);
                        return RES_FARMING_SELECT.eResult.WrongSelectTime;
                    }

                    RES_FARMING_SELECT.eResult result = dbFieldObject.DoFarmingSelect(selectEntity.Select_FarmID, remainTime, ref dbUser);
                    if (RES_FARMING_SELECT.eResult.Success == result)
                    {
                        // After a successful select, consume- and collect-type objects leave the
                        // field. Other objects are queued as updated. Failure codes are passed
                        // through unchanged.
                        if (Type_FarmType.CONSUMETYPE == dbFieldObject.ItemData.FarmType || Type_FarmType.COLLECTTYPE == dbFieldObject.ItemData.FarmType)
                        {
                            this.RemoveFieldObject(dbFieldObject);
                        }
                        else
                        {
                            this.UpdateFieldObject(dbFieldObject);
                        }        
                    }
                    return result;
                }
                else
                {
                    return RES_FARMING_SELECT.eResult.Unknown_FieldObject;
                }
            }
            else
            {
                return RES_FARMING_SELECT.eResult.Unknown_FieldObject;
            }
        }
#endregion   // 선정 함수들

#region      완료 함수들
        /// <summary>
        /// Passes the pass price through to the object's DoFarmingComplete. On success the object
        /// is queued as updated. Failures map to the complete result codes, with unlisted ones as
        /// UnDefinedError.
        /// </summary>
        public RES_FARMING_COMPLETE.eResult DoFarmingComplete(string userid, long fieldObjectUniqueKey, Ref_PriceType passPriceType, int passPriceValue, RsDBUser dbUser)
        {
            if (fieldObjectUniqueKey > 0)
            {
                RsDBFieldObject dbFieldObject = null;
                if (this.GetFieldObject(fieldObjectUniqueKey, out dbFieldObject))
                {
                    RsDBFarm.eFarmResult result = dbFieldObject.DoFarmingComplete(userid, passPriceType, passPriceValue, dbUser);
                    if (RsDBFarm.eFarmResult.Success == result)
                    {
                        this.UpdateFieldObject(dbFieldObject);
                        return RES_FARMING_COMPLETE.eResult.Success;
                    }
                    else
                    {
                        if (RsDBFarm.eFarmResult.NotFarmingObject == result)
                        {
                            return RES_FARMING_COMPLETE.eResult.NotFarmingObject;
                        }
                        else if (RsDBFarm.eFarmResult.AlreadyComplete == result)
                        {
                            return RES_FARMING_COMPLETE.eResult.AlreadyFarmingComplete;
                        }
                        else if (RsDBFarm.eFarmResult.MissmathPassPrice == result)
                        {
                            return RES_FARMING_COMPLETE.eResult.MissmathPassPrice;
                        }
                        else if (RsDBFarm.eFarmResult.NotEnoughPassPrice == result)
                        {
                            return RES_FARMING_COMPLETE.eResult.NotEnoughPassPrice;
                        }
                        else
                        {
                            return RES_FARMING_COMPLETE.eResult.UnDefinedError;
                        }
                    }
                }
                else
                {
                    return RES_FARMING_COMPLETE.eResult.Unknown_FieldObject;
                }
            }
            else
            {
                return RES_FARMING_COMPLETE.eResult.Unknown_FieldObject;
            }
        }
#endregion   // 완료 함수들

#region      앰플 사용 함수들
        /// <summary>
        /// Uses the same time-window check as DoFarmingSelect. The object is queued in ModifiedInfo
        /// whatever DoUseAmpoule returns, and that result is passed through as is.
        /// </summary>
        public RES_USE_AMPOULE.eResult DoUseAmpoule(string userid, RsRequestUseAmpouleEntity useAmpouleEntity, 
                                                     DateTime clientStartTime, DateTime clientEndTime, int ampouleItemId, RsDBUser dbUser)
        {
            if (useAmpouleEntity.FieldObject_UniqueKey > 0)
            {
                RsDBFieldObject dbFieldObject = null;
                if (this.GetFieldObject(useAmpouleEntity.FieldObject_UniqueKey, out dbFieldObject))
                {
                    double beginTime = (useAmpouleEntity.ClientSelectTime - clientStartTime).TotalSeconds;
                    double remainTime = (clientEndTime - useAmpouleEntity.ClientSelectTime).TotalSeconds;

                    if (beginTime < 0 || remainTime < 0)
                    {
                        this.UpdateFieldObject(dbFieldObject);
                        return RES_USE_AMPOULE.eResult.WrongSelectTime;
                    }

                    RES_USE_AMPOULE.eResult result = dbFieldObject.DoUseAmpoule(ampouleItemId, remainTime, ref dbUser);

                    this.UpdateFieldObject(dbFieldObject);

                    return result;
                }
                else
                {
                    return RES_USE_AMPOULE.eResult.Unknown_FieldObject;
                }
            }
            else
            {
                return RES_USE_AMPOULE.eResult.Unknown_FieldObject;
            }
        }
#endregion   // 앰플 사용 함수들

#region      필드오브젝트 검색 함수들
        /// <summary>
        /// Linear scan of all field objects. An empty list means no match. Order follows dictionary
        /// enumeration.
        /// </summary>
        public List<RsDBFieldObject> GetFieldObjectsByItemId(int ItemId)
        {
            List<RsDBFieldObject> retList = new List<RsDBFieldObject>();

            System.Collections.IDictionaryEnumerator dicEnum = this.FieldObjectDic.GetEnumerator();
            while (dicEnum.MoveNext())
            {
                RsDBFieldObject fieldObject = dicEnum.Value as RsDBFieldObject;
                if (fieldObject.Item_ID == ItemId)
                {
                    retList.Add(fieldObject);
                }
            }

            return retList;
        }

        /// <summary>
        /// Matches on the item table's ItemGroupId for each object, so each object's ItemData is
        /// read during the scan.
        /// </summary>
        public List<RsDBFieldObject> GetFieldObjectsByItemGroupId(int ItemGroupId)
        {
            List<RsDBFieldObject> retList = new List<RsDBFieldObject>();

            System.Collections.IDictionaryEnumerator dicEnum = this.FieldObjectDic.GetEnumerator();
            while (dicEnum.MoveNext())
            {
                RsDBFieldObject fieldObject = dicEnum.Value as RsDBFieldObject;
                if (fieldObject.ItemData.ItemGroupId == ItemGroupId)
                {
                    retList.Add(fieldObject);
                }
            }

            return retList;
        }
#endregion   // 필드오브젝트 검색 함수들

#region      필드 유저정보 업데이트
        /// <summary>
        /// Passes updateKind to every field object, collect farm and zone. Each child is called
        /// even after an earlier one reported a change. Returns true if any of them, or the
        /// collect-farm refill, reported a change.
        /// </summary>
        public bool UpdateUserInfo(eRsDBUpdate updateKind, RsDBUser dbUser)
        {
            bool result = false;

            System.Collections.IDictionaryEnumerator dicEnum = this.FieldObjectDic.GetEnumerator();
            while (dicEnum.MoveNext())
            {
                RsDBFieldObject dbFieldObject = dicEnum.Value as RsDBFieldObject;
                if (null != dbFieldObject)
                {
                    if (dbFieldObject.UpdateUserInfo(updateKind, dbUser))
                    {
                        result = true;
                    }
                }
            }

            dicEnum = this.CollectFarmDic.GetEnumerator();
            while (dicEnum.MoveNext())
            {
                RsDBCollectFarm dbCollectFarm = dicEnum.Value as RsDBCollectFarm;
                if (null != dbCollectFarm)
                {
                    if (dbCollectFarm.UpdateUserInfo(updateKind, dbUser))
                    {
                        result = true;
                    }
                }
            }
            
            dicEnum = this.ZoneDic.GetEnumerator();
            while (dicEnum.MoveNext())
            {
                RsDBZone dbZone = dicEnum.Value as RsDBZone;
                if (null != dbZone)
                {
                    if (dbZone.UpdateUserInfo(updateKind, dbUser))
                    {
                        result = true;
                    }
                }
            }

            // The refill runs only when the CollectFarmList bit is set in updateKind. Other bits
            // may be set alongside it. It uses the profile's UserID as the key-generator user.
            if((updateKind & eRsDBUpdate.CollectFarmList) == eRsDBUpdate.CollectFarmList)
            {
                if(this.UpdateCollectFarms(dbUser.Profile.UserID, dbUser))
                {
                    result = true;
                }
            }

            return result;
        }
#endregion   // 필드 유저정보 업데이트

#region      ModifiedInfo
        /// <summary>
        /// Goes through the property setter. A null value skips the key stamping, and later changes
        /// are no longer recorded.
        /// </summary>
        public void ClearModifiedInfo()
        {
            this.ModifiedInfo = null;
        }
#endregion   // ModifiedInfo
#region      벽지 바닥지 아이템 함수
        /// <summary>
        /// The out value starts as a new item of the requested skin type, so it holds that item
        /// whenever false is returned. An unknown zone, or a skin type other than FLOORSKIN or
        /// CEILINGSKIN, gives false. FLOORSKIN returns the zone's Skin_Floor and CEILINGSKIN
        /// returns its Skin_Wall.
        /// </summary>
        public bool GetSkinItem(int uniqueKey,Type_ItemPlaceSkinType skinType,out RsDBSkinItem item)
        {
            item = new RsDBSkinItem(skinType);
            RsDBZone zone = GetZoneByUniqueKey(uniqueKey);
            if (null == zone)
            {
                return false;
            }

            if (skinType == Type_ItemPlaceSkinType.FLOORSKIN)
            {
                item = zone.Skin_Floor;
                return true;
            }
            else if (skinType == Type_ItemPlaceSkinType.CEILINGSKIN)
            {
                item = zone.Skin_Wall;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Looks up the zone by the packet's zone unique key and passes the packet to it. False
        /// means the zone is unknown.
        /// </summary>
        public bool AddSkinItem(RsPacketInvenToZoneSkinItem item)
        {
            RsDBZone zone = GetZoneByUniqueKey(item.SkinItem_ZoneUniqueKey);
            if (null != zone)
            {
                zone.AddSkinItem(item);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same zone lookup as AddSkinItem. Removal itself is left to the zone.
        /// </summary>
        public bool RemoveSkinItem(RsPacketZoneToInvenSkinItem item)
        {
            RsDBZone zone = GetZoneByUniqueKey(item.SkinItem_ZoneUniqueKey);
            if (null != zone)
            {
                zone.RemoveSkinItem(item);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Selling takes the same removal path as moving a skin item back to inventory.
        /// </summary>
        public bool RemoveSkinItemBySell(RsPacketZoneToSellSkinItem item)
        {
            return RemoveSkinItem(item);
        }

        /// <summary>
        /// Counts floor and wall skins across all zones. A zone whose floor and wall both carry
        /// ItemID adds 2.
        /// </summary>
        public int GetZoneSkinItemCount(int ItemID)
        {
            int count = 0;

            System.Collections.IDictionaryEnumerator dicEnum = ZoneDic.GetEnumerator();
            while (dicEnum.MoveNext())
            {
                RsDBZone zone = dicEnum.Value as RsDBZone;
                if (zone.Skin_Floor.Item_ID == ItemID) ++count;
                if (zone.Skin_Wall.Item_ID == ItemID) ++count;
            }

            return count;
        }
#endregion   // 벽지 바닥지 아이템 함수
    }
}
