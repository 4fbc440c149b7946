/*
 * Keeps an editable copy of a field for edit mode, records the objects and skins sold during the
 * session, and compares the copy with the original field to build sets of new, removed, sold and
 * modified objects. Init must run first: it stores the original field, gives the copy its own
 * object and zone dictionaries, and either backs up or restores the positions of dynamic produce
 * furniture in the scene. Each sell method credits the profile, removes the item and records it,
 * so the comparison reports it as sold rather than removed. GetEditMode_ModifiedInfo pairs each
 * removed object with a new object of the same item ID, so the move is reported as a change to the
 * old object, and it re-points children to the surviving object. RollBackToOriginZoneDic redraws
 * the floor and wall skins of each zone from the original field.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using ZenteDex.GameData;
using ZenteDex.Network;

namespace ZenteDex.GameContext
{
    /// <summary>
    /// Working copy of a CDField for edit mode; originalField is read directly by the comparison
    /// and rollback methods, so Init has to set it before they are called.
    /// </summary>
    public class CDEditModeField : ZenteDex.GameContext.CDField
    {
        /// <summary>
        /// Field objects sold in the current edit session, keyed by FieldObject_ClientKey;
        /// GetEditMode_ModifiedInfo reads it so that sold objects are left out of the removed set.
        /// </summary>
        System.Collections.Generic.Dictionary<System.Int64, CDFieldObject> SellDic = new System.Collections.Generic.Dictionary<System.Int64, CDFieldObject>();
        /// <summary>
        /// Skin items sold in the current edit session, keyed by Item_ClientKey;
        /// EditMode_SellSkinItem only adds keys that are not already present.
        /// </summary>
        System.Collections.Generic.Dictionary<System.Int64, CDSkinItem> SellSkinDic = new System.Collections.Generic.Dictionary<System.Int64, CDSkinItem>();

        /// <summary>
        /// Field passed to Init, held by reference; it is the baseline for
        /// GetEditMode_ModifiedInfo, GetEditMode_SkinItem_ModifiedInfo and RollBackToOriginZoneDic.
        /// </summary>
        CDField originalField;
public CDEditModeField()
        {
        }

        /// <summary>
        /// isRollback selects the direction for dynamic furniture: false saves the live scene state
        /// into backups, and true puts the saved backups back into the scene.
        /// </summary>
        public void Init(CDField field, bool isRollback = false)
        {
            SellDic.Clear();
            SellSkinDic.Clear();
            originalField = field;

            // This instance's dictionary references are saved before CopyTo and put back after it,
            // so whatever CopyTo does to these two members is undone before they are replaced just
            // below.
            Dictionary<System.Int64, CDFieldObject> originalFieldObjectDic = this.FieldObjectDic;
            Dictionary<int, CDZone> originalZoneDic = this.ZoneDic;
            RsNetFunction.CopyTo(this, field);
            this.FieldObjectDic = originalFieldObjectDic;
            this.ZoneDic = originalZoneDic;

            // The copy gets dictionaries built by DeepCopyDictionary from the source field, while
            // originalField keeps its own; the comparison later checks one against the other.
            this.FieldObjectDic = RsNetFunction.DeepCopyDictionary(field.FieldObjectDic);
            this.ZoneDic = RsNetFunction.DeepCopyDictionary(field.ZoneDic);

            // Entering edit mode: each Produce_Dynamic furniture whose contextData unique key
            // matches an object in the copy has its position, tile coord and flip saved to backup
            // fields. The field object is then synced to the live coord and flip.
            if (isRollback == false)
            {
                for (int i = 0; i < ObjectManager.instance.furnitures.Count; ++i)
                {
                    RsPlacementObject temp_obj = ObjectManager.instance.furnitures[i];
                    if (temp_obj.ObjectKind == eRsFieldObjectKind.Produce_Dynamic)
                    {
                        if (temp_obj.contextData != null)
                        {
                            CDFieldObject temp_cd = this.GetFieldObjectByFieldObjectUniqueKey(temp_obj.contextData.FieldObject_UniqueKey);
                            if (temp_cd != null)
                            {
                                temp_obj.DynamicObjBackupPosition = temp_obj.transform.position;
                                temp_obj.DynamicObjBackupCoord.x = temp_obj.MyCoord.x;
                                temp_obj.DynamicObjBackupCoord.y = temp_obj.MyCoord.y;
                                temp_obj.DynamicObjBackupIsFlip = temp_obj.IsFlip;

                                temp_cd.baseTileCoord_X = temp_obj.MyCoord.x;
                                temp_cd.baseTileCoord_Y = temp_obj.MyCoord.y;
                                temp_cd.isFlip = temp_obj.IsFlip;
                            }
                        }
                    }
                }
            }
            else
            {
                // Rollback: the saved backups are written to the scene object first, then copied
                // into the field object, so both show the state from before the edit. Furniture
                // without a matching field object is left unchanged.
                for (int i = 0; i < ObjectManager.instance.furnitures.Count; ++i)
                {
                    RsPlacementObject temp_obj = ObjectManager.instance.furnitures[i];
                    if (temp_obj.ObjectKind == eRsFieldObjectKind.Produce_Dynamic)
                    {
                        if (temp_obj.contextData != null)
                        {
                            CDFieldObject temp_cd = this.GetFieldObjectByFieldObjectUniqueKey(temp_obj.contextData.FieldObject_UniqueKey);
                            if (temp_cd != null)
                            {
                                temp_obj.transform.position = temp_obj.DynamicObjBackupPosition;
                                temp_obj.MyCoord = temp_obj.DynamicObjBackupCoord;
                                temp_obj.IsFlip = temp_obj.DynamicObjBackupIsFlip;

                                temp_cd.baseTileCoord_X = temp_obj.MyCoord.x;
                                temp_cd.baseTileCoord_Y = temp_obj.MyCoord.y;
                                temp_cd.isFlip = temp_obj.IsFlip;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Full reset: clears the base field data as well as both sell records.
        /// </summary>
        public void ClearAll()
        {
            base.Clear();
            SellDic.Clear();
            SellSkinDic.Clear();
        }

        /// <summary>
        /// This override only empties the sell records and does not call base.Clear, so a Clear
        /// call through a CDField reference leaves this copy's objects and zones in place.
        /// </summary>
        public override void Clear()
        {
            SellDic.Clear();
            SellSkinDic.Clear();
        }


        public bool EditMode_SellFieldObject(ZenteDex.GameContext.CDFieldObject fieldObject, ZenteDex.GameContext.CDProfile profile)
        {
            // The object is looked up by client key in this copy rather than used as passed; a key
            // that is not in the copy returns false before any price is credited.
            ZenteDex.GameContext.CDFieldObject temp_fieldObject = GetFieldObjectByClientKey(fieldObject.FieldObject_ClientKey);
            if (temp_fieldObject == null) return false;

            DBC_ItemData temp_data = DBC_ItemData.GetData(temp_fieldObject.Item_ID);
            if (temp_data == null) return false;

            // The tutorial check runs only when the tutorial manager instance exists.
            if (RsTutorialManager.GET != null) RsTutorialManager.GET.CheckTutorialItemSell(temp_fieldObject.Item_ID);

            // The price type and value come from the item table entry for the object's Item_ID,
            // not from the object itself.
            profile.SellPrice(temp_data.SellPriceType, temp_data.SellPriceValue);

            this.RemoveFieldObject(temp_fieldObject);

            // Recording the object here is what makes the comparison list it as sold instead of
            // removed.
            SellDic.Add(temp_fieldObject.FieldObject_ClientKey, temp_fieldObject);
            
            return true;
        }

        /// <summary>
        /// Unlike the field object sale, skinItem is used as passed with no lookup in this copy;
        /// only missing item data returns false.
        /// </summary>
        public bool EditMode_SellSkinItem(ZenteDex.GameContext.CDSkinItem skinItem, ZenteDex.GameContext.CDProfile profile)
        {
            DBC_ItemData temp_data = DBC_ItemData.GetData(skinItem.Item_ID);
            if (temp_data == null) return false;

            if (RsTutorialManager.GET != null) RsTutorialManager.GET.CheckTutorialItemSell(skinItem.Item_ID);

            profile.SellPrice(temp_data.SellPriceType, temp_data.SellPriceValue);

            this.RemoveSkinItem(skinItem);

            // A repeated sale of the same client key is kept once in the record, but SellPrice
            // above has already run again for it.
            if (SellSkinDic.ContainsKey(skinItem.Item_ClientKey) == false)
                SellSkinDic.Add(skinItem.Item_ClientKey, skinItem);

            return true;
        }

        /// <summary>
        /// Clears the four dictionaries passed in and fills them, all keyed by
        /// FieldObject_ClientKey, by comparing this copy with originalField and SellDic. Returns
        /// true when any of them has entries. On an exception it logs the current step, shows a
        /// revert message and returns false, and the outputs may then be only partly filled.
        /// </summary>
        public bool GetEditMode_ModifiedInfo(
            ref Dictionary<System.Int64, CDFieldObject> newFieldObjectDic,
            ref Dictionary<System.Int64, CDFieldObject> removeFieldObjectDic,
            ref Dictionary<System.Int64, CDFieldObject> sellFieldObjectDic,
            ref Dictionary<System.Int64, CDFieldObject> modifiedFieldObjectDic)
        {
            // Holds the name of the current phase so the exception log can show where the failure
            // happened.
            String step = String.Empty;

            try
            {
                newFieldObjectDic.Clear();
                removeFieldObjectDic.Clear();
                modifiedFieldObjectDic.Clear();
                sellFieldObjectDic.Clear();

                step = "oriFieldObjectDic = new ";
                // New dictionaries with the same entries; they hold the same CDFieldObject
                // instances as their sources, so changes made to those objects later in this
                // method show through them.
                Dictionary<System.Int64, CDFieldObject> oriFieldObjectDic = new Dictionary<System.Int64, CDFieldObject>(originalField.FieldObjectDic);

                step = "editFieldObjectDic = new ";
                Dictionary<System.Int64, CDFieldObject> editFieldObjectDic = new Dictionary<System.Int64, CDFieldObject>(this.FieldObjectDic);

                step = "editSellDic = new ";
                Dictionary<System.Int64, CDFieldObject> editSellDic = new Dictionary<System.Int64, CDFieldObject>(SellDic);

                

                // First pass over the original objects. A key that is missing from the copy and
                // not sold goes to removed. A key that is present and reported by IsModifed goes
                // to modified, storing the edited instance. CollectFarming objects are skipped
                // here and in the next pass.
                step = "oriFieldObjectDic.GetEnumerator()";
                IDictionaryEnumerator oriFieldObjectDicEnumerator = oriFieldObjectDic.GetEnumerator();
                while (oriFieldObjectDicEnumerator.MoveNext())
                {
                    System.Int64 key = (System.Int64)oriFieldObjectDicEnumerator.Key;
                    CDFieldObject oriCTB = oriFieldObjectDicEnumerator.Value as CDFieldObject;
                    if (oriCTB == null) continue;
                    if (oriCTB.FarmingKind == CDFieldObject.eFarmingKind.CollectFarming) continue;

                    CDFieldObject tmpCTB = null;
                    if (editFieldObjectDic.TryGetValue(key, out tmpCTB) == false)
                    {
                        if (!editSellDic.ContainsKey(key))
                        {
                            CDFieldObject removeFieldObject = null;
                            if (removeFieldObjectDic.TryGetValue(key, out removeFieldObject) == false)
                            {
                                removeFieldObjectDic.Add(key, oriCTB);
                            }
                            else
                            {
                                // An existing key is logged as critical instead of being added a
                                // second time.
                                RsDebug.Fabric_Critical_Exception("CDEditModeField.GetEditMode_ModifiedInfo [ removeFieldObjectDic duplication key = {0} ]", key);
                            }
                        }
                    }
                    else
                    {
                        if (tmpCTB.IsModifed(oriCTB))
                        {
                            CDFieldObject modifiedFieldObject = null;
                            if (modifiedFieldObjectDic.TryGetValue(key, out modifiedFieldObject) == false)
                            {
                                modifiedFieldObjectDic.Add(key, tmpCTB);
                            }
                            else
                            {
                                RsDebug.Fabric_Critical_Exception("CDEditModeField.GetEditMode_ModifiedInfo [ modifiedFieldObjectDic duplication key = {0} ]", key);
                            }
                        }
                    }
                }

                // Second pass: keys found in the copy but not in the original are new objects.
                step = "editFieldObjectDic.GetEnumerator()";
                IDictionaryEnumerator editFieldObjectDicEnumerator = editFieldObjectDic.GetEnumerator();
                while (editFieldObjectDicEnumerator.MoveNext())
                {
                    System.Int64 key = (System.Int64)editFieldObjectDicEnumerator.Key;
                    CDFieldObject tmpCTB = editFieldObjectDicEnumerator.Value as CDFieldObject;
                    if (tmpCTB == null) continue;
                    if (tmpCTB.FarmingKind == CDFieldObject.eFarmingKind.CollectFarming) continue;
                    if (oriFieldObjectDic.ContainsKey(key) == false)
                    {
                        CDFieldObject newFieldObject = null;
                        if (newFieldObjectDic.TryGetValue(key, out newFieldObject) == false)
                        {
                            newFieldObjectDic.Add(key, tmpCTB);
                        }
                        else
                        {
                            RsDebug.Fabric_Critical_Exception("CDEditModeField.GetEditMode_ModifiedInfo [ newFieldObjectDic duplication key = {0} ]", key);
                        }
                    }
                }

                // Third pass: every sold object goes to the sell output; unlike the first two
                // passes, CollectFarming objects are not filtered out.
                step = "editSellDic.GetEnumerator()";
                IDictionaryEnumerator editSellDicEnumerator = editSellDic.GetEnumerator();
                while (editSellDicEnumerator.MoveNext())
                {
                    System.Int64 key = (System.Int64)editSellDicEnumerator.Key;
                    CDFieldObject tmpCTB = editSellDicEnumerator.Value as CDFieldObject;

                    CDFieldObject sellFieldObject = null;
                    if (sellFieldObjectDic.TryGetValue(key, out sellFieldObject) == false)
                    {
                        sellFieldObjectDic.Add(key, tmpCTB);
                    }
                    else
                    {
                        RsDebug.Fabric_Critical_Exception("CDEditModeField.GetEditMode_ModifiedInfo [ sellFieldObjectDic duplication key = {0} ]", (System.Int64)editSellDicEnumerator.Key);
                    }
                }


                // Pairs each new object with a removed object of the same Item_ID when both have
                // FarmingKind None; the first match in enumeration order is used. Example: a table
                // with Item_ID 500 removed at key 10 and a new one at key 42 form the pair (42,
                // 10), so the pair is treated as one moved object.
                List<KeyValuePair<CDFieldObject, CDFieldObject>> itemIDMatchingList = new List<KeyValuePair<CDFieldObject, CDFieldObject>>();

                step = "newFieldObjectDic.GetEnumerator()";
                IDictionaryEnumerator newFieldObjectDicEnumerator = newFieldObjectDic.GetEnumerator();
                while (newFieldObjectDicEnumerator.MoveNext())
                {
                    CDFieldObject newCTB = newFieldObjectDicEnumerator.Value as CDFieldObject;
                    CDFieldObject compareCTB = null;

                    IDictionaryEnumerator removeFieldObjectDicEnumerator = removeFieldObjectDic.GetEnumerator();
                    while (removeFieldObjectDicEnumerator.MoveNext())
                    {
                        CDFieldObject removeCTB = removeFieldObjectDicEnumerator.Value as CDFieldObject;

                        if (removeCTB.Item_ID == newCTB.Item_ID && 
                            newCTB.FarmingKind == CDFieldObject.eFarmingKind.None && 
                            removeCTB.FarmingKind == CDFieldObject.eFarmingKind.None)
                        {
                            compareCTB = removeCTB;
                            itemIDMatchingList.Add(new KeyValuePair<CDFieldObject, CDFieldObject>(newCTB, compareCTB));
                            break;
                        }
                    }

                    // The matched object is taken out of the removed set, so it can pair with only
                    // one new object. It is then added back to this field with its original keys,
                    // parent, flip and coords. CopyTo brings its remaining state across, and the
                    // pair added just above is pointed at the re-added instance.
                    if (compareCTB != null)
                    {
                        if (removeFieldObjectDic.ContainsKey(compareCTB.FieldObject_ClientKey) == true)
                        {
                            if (removeFieldObjectDic.Remove(compareCTB.FieldObject_ClientKey))
                            {
                                CDFieldObject tmpCTB = this.AddFieldObject(
                                    compareCTB.Item_ID,
                                    compareCTB.FieldObject_ClientKey,
                                    compareCTB.Parent_ClientKey,
                                    compareCTB.isFlip,
                                    compareCTB.baseTileCoord_X,
                                    compareCTB.baseTileCoord_Y);

                                RsNetFunction.CopyTo(tmpCTB, compareCTB);
                                itemIDMatchingList[itemIDMatchingList.Count - 1] = new KeyValuePair<CDFieldObject, CDFieldObject>(newCTB, tmpCTB);
                            }
                        }
                    }
                }

                step = "foreach (KeyValuePair<CDFieldObject, CDFieldObject> pair in itemIDMatchingList)";
                Dictionary<System.Int64, CDFieldObject> parentMatchingMap = new Dictionary<System.Int64, CDFieldObject>();
                // For each pair, the new object is removed from the new set and from this field.
                // Its data is copied onto the re-added old object while the old object's client
                // and unique keys are kept, so the result keeps the old object's identity and
                // takes the new object's data.
                for (int i = 0; i < itemIDMatchingList.Count; ++i)
                {
                    KeyValuePair<CDFieldObject, CDFieldObject> pair = itemIDMatchingList[i];
                    CDFieldObject cdfo_from = pair.Key;
                    CDFieldObject cdfo_to = pair.Value;

                    // Compared before the copy, since after CopyTo the two objects would match.
                    bool fromToIsDifferent = cdfo_from.IsModifed(cdfo_to);

                    if (newFieldObjectDic.ContainsKey(cdfo_from.FieldObject_ClientKey) == true)
                    {
                        if (newFieldObjectDic.Remove(cdfo_from.FieldObject_ClientKey))
                        {
                            this.RemoveFieldObject(cdfo_from);
                        }
                    }

                    System.Int64 cachedClientKey = cdfo_to.FieldObject_ClientKey;
                    System.Int64 cachedUniqueyKey = cdfo_to.FieldObject_UniqueKey;

                    // Maps the dropped new object's client key to the surviving object, so
                    // children that point at the dropped key can be re-pointed below.
                    parentMatchingMap.Add(cdfo_from.FieldObject_ClientKey, cdfo_to);
                    RsNetFunction.CopyTo(cdfo_to, cdfo_from);

                    cdfo_to.FieldObject_ClientKey = cachedClientKey;
                    cdfo_to.FieldObject_UniqueKey = cachedUniqueyKey;

                    // Reported as modified only when the data differ; an item removed and placed
                    // again with the same state produces no entry.
                    if (fromToIsDifferent)
                    {
                        CDFieldObject modifiedFieldObject = null;
                        if (modifiedFieldObjectDic.TryGetValue(cdfo_to.FieldObject_ClientKey, out modifiedFieldObject) == false)
                        {
                            modifiedFieldObjectDic.Add(cdfo_to.FieldObject_ClientKey, cdfo_to);
                        }
                        else
                        {
                            RsDebug.Fabric_Critical_Exception("CDEditModeField.GetEditMode_ModifiedInfo [ modifiedFieldObjectDic duplication key = {0} ]", (System.Int64)newFieldObjectDicEnumerator.Key);
                        }
                    }
                }

                // Re-pointing children: each remaining new or modified object whose
                // Parent_ClientKey names a dropped new object gets the surviving object's client
                // and unique keys. Example: new shelf 42 paired with old shelf 10 makes a new vase
                // with parent 42 take parent 10 and shelf 10's unique key.
                IDictionaryEnumerator parentMatchingMapDicEnumerator = parentMatchingMap.GetEnumerator();
                while (parentMatchingMapDicEnumerator.MoveNext())
                {
                    System.Int64 parentClientKeyKey = (System.Int64)parentMatchingMapDicEnumerator.Key;

                    List<System.Int64> childKeys = new List<Int64>();
                    IDictionaryEnumerator newFieldObjectDicEnumerator2 = newFieldObjectDic.GetEnumerator();
                    while (newFieldObjectDicEnumerator2.MoveNext())
                    {
                        CDFieldObject cdfo_from = newFieldObjectDicEnumerator2.Value as CDFieldObject;

                        if (cdfo_from.Parent_ClientKey == parentClientKeyKey)
                        {
                            childKeys.Add(cdfo_from.FieldObject_ClientKey);
                        }
                    }

                    for (int i = 0; i < childKeys.Count; ++i)
                    {
                        CDFieldObject cdfo_from;
                        if (newFieldObjectDic.TryGetValue(childKeys[i], out cdfo_from))
                        {
                            CDFieldObject cdfo_to = parentMatchingMapDicEnumerator.Value as CDFieldObject;

                            cdfo_from.Parent_ClientKey = cdfo_to.FieldObject_ClientKey;
                            cdfo_from.Parent_UniqueKey = cdfo_to.FieldObject_UniqueKey;
                        }
                    }

                    childKeys.Clear();
                    IDictionaryEnumerator modifiedFieldObjectDicEnumerator = modifiedFieldObjectDic.GetEnumerator();
                    while (modifiedFieldObjectDicEnumerator.MoveNext())
                    {
                        CDFieldObject cdfo_from = modifiedFieldObjectDicEnumerator.Value as CDFieldObject;

                        if (cdfo_from.Parent_ClientKey == parentClientKeyKey)
                        {
                            childKeys.Add(cdfo_from.FieldObject_ClientKey);
                        }
                    }

                    for (int i = 0; i < childKeys.Count; ++i)
                    {
                        CDFieldObject cdfo_from;
                        if (modifiedFieldObjectDic.TryGetValue(childKeys[i], out cdfo_from))
                        {
                            CDFieldObject cdfo_to = parentMatchingMapDicEnumerator.Value as CDFieldObject;

                            cdfo_from.Parent_ClientKey = cdfo_to.FieldObject_ClientKey;
                            cdfo_from.Parent_UniqueKey = cdfo_to.FieldObject_UniqueKey;
                        }
                    }
                }

                // True when at least one of the four outputs has entries.
                return (newFieldObjectDic.Count > 0 ||
                        removeFieldObjectDic.Count > 0 ||
                        modifiedFieldObjectDic.Count > 0 ||
                        sellFieldObjectDic.Count > 0) ? true : false;
            }
            catch (Exception e)
            {
                // The step text identifies which phase failed; the user is then told the edit
                // could not be finished and is reverted.
                RsUtil.Fabric_Exception(String.Format("CDEditModeField.GetEditMode_ModifiedInfo [ step = {0} ]", step), e.ToString());

                RsString.MsgBoxOk(
                        RsString.Get(Ref_MessageBox.Room_Edit_Finish_Failed_Revert),
                        null);

                return false;
            }
        }

        /// <summary>
        /// Returns true at the first original zone whose floor or wall Item_ID differs from the
        /// copy's. A side with no skin is not compared, and zones missing from the copy's ZoneDic
        /// are skipped. Pending moves to inventory or sale in the skin manager also count as
        /// changes. Any exception is swallowed and gives false.
        /// </summary>
        public bool GetEditMode_SkinItem_ModifiedInfo()
        {
            try
            {
                List<CDZone> tempZoneList = this.originalField.ZoneList;
                for (int i = 0; i < tempZoneList.Count; ++i)
                {
                    CDZone originalZone = tempZoneList[i];

                    CDZone editZone;
                    if (this.ZoneDic.TryGetValue(originalZone.Zone_ID, out editZone))
                    {
                        if (originalZone.Skin_Floor != null && editZone.Skin_Floor != null)
                        {
                            if (originalZone.Skin_Floor.Item_ID != editZone.Skin_Floor.Item_ID)
                            {
                                return true;
                            }
                        }

                        if (originalZone.Skin_Wall != null && editZone.Skin_Wall != null)
                        {
                            if (originalZone.Skin_Wall.Item_ID != editZone.Skin_Wall.Item_ID)
                            {
                                return true;
                            }
                        }
                    }
                }

                if (RsFieldSkinManager.instance.GetZoneToInvenList().Count > 0)
                    return true;

                if (RsFieldSkinManager.instance.GetZoneToSellList().Count > 0)
                    return true;

                return false;
            }
            catch (Exception)
            {
            }

            return false;
        }



        /// <summary>
        /// 컨텍스트 데이터로 필드상태를 되돌린다. 
        /// </summary>
        /// <returns></returns>
        public bool RollBackToOriginZoneDic()
        {
            // Walks the original zones and skips any that have no zone in the scene. For each area
            // of a floor or wall, the original skin supplies the resource and icon, and the
            // defaults are used when an id is empty. When the skin is null or its Item_ID is not
            // above zero, the defaults and ICONATLAS are used instead.
            IEnumerator<KeyValuePair<int, CDZone>> zoneDicEnum = originalField.ZoneDic.GetEnumerator();
            bool skinDicCleared = false;
            while (zoneDicEnum.MoveNext())
            {
                CDZone originZone = zoneDicEnum.Current.Value;

                RsFieldZone tempField;
                if (RsFieldTileMgr.Get.GetFieldZone(originZone.Zone_ID, out tempField))
                {
                    // The whole SkinObjectDic is cleared once, on the first zone that is found,
                    // so every found zone's skins remain.
                    if (!skinDicCleared)
                    {
                        SkinObjectDic.Clear();
                        skinDicCleared = true;
                    }

                    for (int i = 0; i < tempField.MyAreaList.Count; ++i)
                    {
                        RsFieldArea area = tempField.MyAreaList[i];

                        string iconPath = string.Empty;
                        string skinPath = string.Empty;

                        eRsFieldAreaKind areaKind = area.Info.AreaKind;

                        Type_AtlasType atlasType = Type_AtlasType.Max;
                        if (areaKind == eRsFieldAreaKind.Floor)
                        {
                            if (originZone.Skin_Floor != null && originZone.Skin_Floor.Item_ID > 0)
                            {
                                // Re-registers the original skin in SkinObjectDic, which was
                                // emptied above.
                                AddSkinItemToSkinDic(originZone.Skin_Floor);

                                skinPath = (originZone.Skin_Floor.ItemData.ResId == string.Empty) ? Constants.DEFAULT_SKIN_FLOOR : originZone.Skin_Floor.ItemData.ResId;
                                iconPath = (originZone.Skin_Floor.ItemData.IconId == string.Empty) ? Constants.DEFAULT_ICON_FLOOR : originZone.Skin_Floor.ItemData.IconId;
                                atlasType = originZone.Skin_Floor.ItemData.AtlasType;
                            }
                            else
                            {
                                skinPath = Constants.DEFAULT_SKIN_FLOOR;
                                iconPath = Constants.DEFAULT_ICON_FLOOR;
                                atlasType = Type_AtlasType.ICONATLAS;
                            }
                        }
                        else if (areaKind == eRsFieldAreaKind.Wall)
                        {
                            if (originZone.Skin_Wall != null && originZone.Skin_Wall.Item_ID > 0)
                            {
                                AddSkinItemToSkinDic(originZone.Skin_Wall);

                                skinPath = (originZone.Skin_Wall.ItemData.ResId == string.Empty) ? Constants.DEFAULT_SKIN_WALL : originZone.Skin_Wall.ItemData.ResId;
                                iconPath = (originZone.Skin_Wall.ItemData.IconId == string.Empty) ? Constants.DEFAULT_ICON_WALL : originZone.Skin_Wall.ItemData.IconId;
                                atlasType = originZone.Skin_Wall.ItemData.AtlasType;
                            }
                            else
                            {
                                skinPath = Constants.DEFAULT_SKIN_WALL;
                                iconPath = Constants.DEFAULT_ICON_WALL;
                                atlasType = Type_AtlasType.ICONATLAS;
                            }
                        }

                        // The sprite is set for every area in the zone, including areas that are
                        // neither floor nor wall.
                        area.SetAreaSprite(skinPath);

                        RsUIRoomSkinSlot skinSlot;
                        // The UI slot icon is updated only when the skin manager exists and
                        // returns a slot for this area.
                        if (RsFieldSkinManager.instance != null && RsFieldSkinManager.instance.GetSkinSlot(area, out skinSlot) && skinSlot != null)
                        {
                            skinSlot.SetSlotIcon(areaKind, atlasType, iconPath);
                        }
                    }
                }
            }

            // Always returns true, including when no zone was found in the scene.
            return true;
        }
    }
}
