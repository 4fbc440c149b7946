/*
 * Rebuilds a field's placed objects from its data, either in full or from a change set, and then
 * refreshes everything that depends on them. The constructor compares the field's CDFieldObject
 * entries with the placement objects already held by ObjectManager and sorts them into reset, add
 * and remove collections, split between normal items, items placed on other items, and collect
 * farms. _DoTask then works through those collections in a fixed order: first removals, then
 * normal resets and adds, then put-on items, leftover key-less objects and collect farms. After
 * that it updates zones, pathfinding, farm positions, balloons, the post box, the room character,
 * depth order, NPCs, the wrong-position check and the pools, and can trigger a garbage collection.
 * The collections and PrevCharCoord are filled only in the constructor and read by _DoTask, and
 * _DoTask reports progress through the print it is given, yielding frames only when that print is
 * not null.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


//단일방, 내방 셋팅 및 비활성화됐던 부분들 활성화 시켜주기
public class RsTask_SettingField : RsTask_Base
{

    /// <summary>
    /// Bit-flag set tested with "(SettingOption &amp; flag) == flag" throughout; it decides mesh
    /// destruction, whether dynamic objects keep their current position, edit mode, friend visit,
    /// pool cleanup and the GC call.
    /// </summary>
    public eRsSettingFieldOption SettingOption;
    /// <summary>
    /// Data source for the whole task: unique-key lookups, the zone list and the farm position pass
    /// all read from this field.
    /// </summary>
    private CDField CurrentField;
    /// <summary>
    /// Read only when building field object balloons; edit mode itself comes from the IsEditMode
    /// flag in SettingOption.
    /// </summary>
    private bool isEditField;

    /// <summary>
    /// Room character coordinate taken in the constructor, before the character is hidden and
    /// objects are rebuilt; handed to SettingRoomCharPosition at the end. It stays a default
    /// TileCoord when there is no room character.
    /// </summary>
    private TileCoord PrevCharCoord = new TileCoord();

    //업데이트 되어지는 아이템들
    private List<CDFieldObject> ResetNormalItems = new List<CDFieldObject>();
    /// <summary>
    /// Reset lists hold data for placement objects that already exist with the same resource and
    /// only need their context reapplied; put-on entries are those with a parent key or currently
    /// on the Furniture_Puton layer.
    /// </summary>
    private List<CDFieldObject> ResetPutOnItems = new List<CDFieldObject>();
    /// <summary>
    /// Add lists hold data that needs a new or reused placement object, because none exists for the
    /// key or the existing one uses a different resource.
    /// </summary>
    private List<CDFieldObject> AddNormalItems = new List<CDFieldObject>();
    /// <summary>
    /// Put-on adds are processed after all normal items so objects resting on others come later in
    /// the order.
    /// </summary>
    private List<CDFieldObject> AddPutOnItems = new List<CDFieldObject>();
    /// <summary>
    /// Placement objects without a server unique key (key &lt;= 0) that are not in the harvest
    /// direction state; adds may reuse one that matches resource and position, and any left over at
    /// the end are removed.
    /// </summary>
    private List<RsPlacementObject> UniqueKeyZeroFieldObjectList = new List<RsPlacementObject>();
    /// <summary>
    /// Keyed by client key so an entry can be taken back out when the classification loop finds the
    /// object still matches its data; Add throws if the same client key is added twice.
    /// </summary>
    private Dictionary<long, RsPlacementObject> RemoveFieldObjectDic = new Dictionary<long, RsPlacementObject>();

    //수집형농장
    private List<CDFieldObject> ResetCollectFarms = new List<CDFieldObject>();
    /// <summary>
    /// Collect farms never reuse key-less objects; every entry here is created with AddFurniture.
    /// </summary>
    private List<CDFieldObject> AddCollectFarms = new List<CDFieldObject>();
    /// <summary>
    /// Removed in a separate pass after normal items and the leftover key-less objects.
    /// </summary>
    private Dictionary<long, RsPlacementObject> RemoveCollectFarmDic = new Dictionary<long, RsPlacementObject>();

    /// <summary>
    /// Classification only; nothing is created or removed here apart from common meshes. When
    /// neither client nor Valrinor change info is given, every keyed placement object starts as a
    /// removal candidate and the field's full object list is classified. Otherwise only the objects
    /// named in the change info are classified or removed. Client info takes precedence over
    /// Valrinor info.
    /// </summary>
    public RsTask_SettingField(CDField field, eRsSettingFieldOption charOption, RsPacketFieldModifiedInfo modifiedInfo_Client = null, object modifiedInfo_Http = null, ModifiedInfo<long, UserFieldObject> modifiedInfo_Valrinor = null, bool isEditField = false)
    {
        RsFieldLoadingDebug.Log("SettingField.constructor", string.Empty);
        this.isEditField = isEditField;
        this.CurrentField = field;
        this.SettingOption = charOption;

        // Taken before SettingRoomCharHide runs, so the coordinate reflects where the character
        // stood before this reload.
        if (RsObjectHandler.UniqueRoomCharHandler != null && RsObjectHandler.UniqueRoomCharHandler.CharObj != null)
        {
            this.PrevCharCoord = RsObjectHandler.UniqueRoomCharHandler.CharObj.MyCoord;
        }
        
        
        // This flag also sets needRegisterTk2dMaterialInfo in _DoTask, so every apply in the same
        // task is told to register material info again after the meshes are destroyed here.
        if ((charOption & eRsSettingFieldOption.DestroyAllCommonMesh) == eRsSettingFieldOption.DestroyAllCommonMesh)
        {
            RsTk2dCollectionMgr.DestroyAllCommonMesh();
        }

        RsGlobalUserMgr.Get.SettingRoomCharHide(this.SettingOption);

        this.m_MyTaskAmount = 20000;

        ResetNormalItems.Clear();
        ResetPutOnItems.Clear();
        AddNormalItems.Clear();
        AddPutOnItems.Clear();

        RemoveFieldObjectDic.Clear();

        ResetCollectFarms.Clear();
        AddCollectFarms.Clear();

        RemoveCollectFarmDic.Clear();

        List<CDFieldObject> allList = new List<CDFieldObject>();
        // Full-rebuild mode: every keyed object is marked for removal first and withdrawn later if
        // its data still matches, so anything absent from the field data ends up removed.
        if (modifiedInfo_Client == null && modifiedInfo_Valrinor == null)               //모디파이 정보가 아예 없으면 모두 아이템을 셋팅
        {
            for (int idx = 0; idx < ObjectManager.instance.furnitures.Count; idx++)
            {
                RsPlacementObject findObj = ObjectManager.instance.furnitures[idx];
                // Keyed objects are split by farming kind so collect farms go into their own
                // removal set and are handled in the collect farm pass.
                if (findObj.contextData.FieldObject_UniqueKey > 0)
                {
                    if (findObj.contextData.FarmingKind != CDFieldObject.eFarmingKind.CollectFarming)
                    {
                        this.RemoveFieldObjectDic.Add(findObj.contextData.FieldObject_ClientKey, findObj);
                    }
                    else
                    {
                        this.RemoveCollectFarmDic.Add(findObj.contextData.FieldObject_ClientKey, findObj);
                    }
                }
                else if ((findObj.contextData.ClientStatus & CDFieldObject.eStatus.HarvestFarming_Direction) != CDFieldObject.eStatus.HarvestFarming_Direction)
                {
                    this.UniqueKeyZeroFieldObjectList.Add(findObj);
                }
            }

            // Uses the field's own list object; nothing is copied, and the Clear in the other
            // branch does not touch it.
            allList = field.FieldObjectList;
        }
        else
        {
            // Change-set mode: no keyed object is a removal candidate by default; only key-less
            // objects are gathered for possible reuse.
            for (int idx = 0; idx < ObjectManager.instance.furnitures.Count; idx++)
            {
                RsPlacementObject findObj = ObjectManager.instance.furnitures[idx];
                if (findObj.contextData.FieldObject_UniqueKey <= 0 && (findObj.contextData.ClientStatus & CDFieldObject.eStatus.HarvestFarming_Direction) != CDFieldObject.eStatus.HarvestFarming_Direction)
                {
                    this.UniqueKeyZeroFieldObjectList.Add(findObj);
                }
            }

            allList.Clear();
            // Client modified info takes precedence. Valrinor info is used only when no client info
            // was given.
            if (modifiedInfo_Client != null)
            {
                // Dictionary values that are not RsDBFieldObject, or whose key is not found in
                // CurrentField, are skipped without error.
                IDictionaryEnumerator enumerator = modifiedInfo_Client.UpdateFieldObjectDic.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    RsDBFieldObject value = enumerator.Value as RsDBFieldObject;
                    if (value != null)
                    {
                        CDFieldObject findObj = CurrentField.GetFieldObjectByFieldObjectUniqueKey(value.FieldObject_UniqueKey);
                        if (findObj != null)
                        {
                            allList.Add(findObj);
                        }
                    }
                }

                // Collect farm keys are resolved through the same field-object lookup, so they
                // land in allList together with normal objects and are separated later by
                // FarmingKind.
                enumerator = modifiedInfo_Client.UpdateCollectFarmDic.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    RsDBCollectFarm value = enumerator.Value as RsDBCollectFarm;
                    if (value != null)
                    {
                        CDFieldObject findObj = CurrentField.GetFieldObjectByFieldObjectUniqueKey(value.CollectFarm_UniqueKey);
                        if (findObj != null)
                        {
                            allList.Add(findObj);
                        }
                    }
                }

                // Keys with no placement object in ObjectManager are ignored, since there is
                // nothing on screen to remove.
                for (int idx = 0; idx < modifiedInfo_Client.RemoveFieldObjectList.Count; idx++)
                {
                    long findUniqueKey = modifiedInfo_Client.RemoveFieldObjectList[idx];
                    RsPlacementObject furniture = ObjectManager.instance.GetFurnitureByFieldObjectUniqueKey(findUniqueKey);
                    if (furniture != null)
                    {
                        this.RemoveFieldObjectDic.Add(furniture.contextData.FieldObject_ClientKey, furniture);
                    }
                }

                // Collect farm removals go to their own set, which _DoTask processes after the
                // normal item passes.
                for (int idx = 0; idx < modifiedInfo_Client.RemoveCollectFarmList.Count; idx++)
                {
                    long findUniqueKey = modifiedInfo_Client.RemoveCollectFarmList[idx];
                    RsPlacementObject furniture = ObjectManager.instance.GetFurnitureByFieldObjectUniqueKey(findUniqueKey);
                    if (furniture != null)
                    {
                        this.RemoveCollectFarmDic.Add(furniture.contextData.FieldObject_ClientKey, furniture);
                    }
                }
            }
            else if (modifiedInfo_Valrinor != null)
            {
                // Added and updated entries are handled the same way; the classification loop
                // decides between reset and add by checking what is already placed.
                IDictionaryEnumerator enumerator = null;
                if (modifiedInfo_Valrinor.added != null)
                {
                    enumerator = modifiedInfo_Valrinor.added.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        UserFieldObject value = enumerator.Value as UserFieldObject;
                        if (value != null)
                        {
                            CDFieldObject findObj = CurrentField.GetFieldObjectByFieldObjectUniqueKey(value.id);
                            if (findObj != null)
                            {
                                allList.Add(findObj);
                            }
                        }
                    }
                }

                if (modifiedInfo_Valrinor.updated != null)
                {
                    enumerator = modifiedInfo_Valrinor.updated.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        UserFieldObject value = enumerator.Value as UserFieldObject;
                        if (value != null)
                        {
                            CDFieldObject findObj = CurrentField.GetFieldObjectByFieldObjectUniqueKey(value.id);
                            if (findObj != null)
                            {
                                allList.Add(findObj);
                            }
                        }
                    }
                }

                // Valrinor removals all go into the field-object removal set, including collect
                // farms, so they are removed in the first removal pass.
                if (modifiedInfo_Valrinor.removed != null)
                {
                    for (int idx = 0; idx < modifiedInfo_Valrinor.removed.Count; idx++)
                    {
                        // A key listed here and also added to the removal set elsewhere would make
                        // Dictionary.Add throw on the repeated client key.
                        long findUniqueKey = modifiedInfo_Valrinor.removed[idx];
                        RsPlacementObject furniture = ObjectManager.instance.GetFurnitureByFieldObjectUniqueKey(findUniqueKey);
                        if (furniture != null)
                        {
                            this.RemoveFieldObjectDic.Add(furniture.contextData.FieldObject_ClientKey, furniture);
                        }
                    }
                }
            }
        }
        
        // Trace: data with key 500 whose placement uses the same resource, parent 0, on a normal
        // layer, is withdrawn from removal and goes to ResetNormalItems. If the resource differs,
        // the old placement is marked for removal and the data goes to AddNormalItems. If no
        // placement exists, the data goes straight to an add list.
        for (int idx = 0; idx < allList.Count; idx++)
        {
            CDFieldObject findObj = allList[idx];
            // Entries with key <= 0 fall through and are not processed at all.
            if (findObj.FieldObject_UniqueKey > 0)
            {
                if (findObj.FarmingKind != CDFieldObject.eFarmingKind.CollectFarming)
                {
                    RsPlacementObject findPlacementObject = ObjectManager.instance.GetFurnitureByFieldObjectUniqueKey(findObj.FieldObject_UniqueKey);
                    if (findPlacementObject != null)
                    {
                        // Same resource means the existing object can be updated in place through
                        // ApplyContextData; a different resource needs a remove and then an add.
                        if (findPlacementObject.IsSameResourceName(findObj))
                        {
                            //기존꺼랑 동일하므로 지워줌
                            if (this.RemoveFieldObjectDic.ContainsKey(findPlacementObject.contextData.FieldObject_ClientKey))
                            {
                                this.RemoveFieldObjectDic.Remove(findPlacementObject.contextData.FieldObject_ClientKey);
                            }

                            if (findObj.Parent_UniqueKey != 0)
                            {
                                //올려진상태
                                ResetPutOnItems.Add(findObj);
                            }
                            else
                            {
                                // Parent key is 0 but the object currently sits on the put-on
                                // layer, so it is reset in the put-on pass instead of the normal
                                // one.
                                if (findPlacementObject.CurrentRoomLayerKind == RsFieldDepthChecker.eLayerKind.Furniture_Puton)
                                {
                                    //올려진 상태로 변경됐음...
                                    this.ResetPutOnItems.Add(findObj);
                                }
                                else
                                {
                                    //단순업데이트
                                    this.ResetNormalItems.Add(findObj);
                                }
                            }
                        }
                        else
                        {
                            //디비랑 다른 오브젝트이므로 기존건은 삭제해줘야함
                            if (!this.RemoveFieldObjectDic.ContainsKey(findPlacementObject.contextData.FieldObject_ClientKey))
                            {
                                this.RemoveFieldObjectDic.Add(findPlacementObject.contextData.FieldObject_ClientKey, findPlacementObject);
                            }

                            if (findObj.Parent_UniqueKey != 0)
                            {
                                //상위 오브젝트 붙어있는 새로운 아이템
                                this.AddPutOnItems.Add(findObj);
                            }
                            else
                            {
                                //새로운 아이템
                                this.AddNormalItems.Add(findObj);
                            }
                        }
                    }
                    else
                    {
                        //기존건과 상관없이 아예 아이템이 없으므로 리소스 로딩후 셋팅
                        if (findObj.Parent_UniqueKey != 0)
                        {
                            this.AddPutOnItems.Add(findObj);
                        }
                        else
                        {
                            this.AddNormalItems.Add(findObj);
                        }
                    }
                }
                else
                {
                    // Collect farms follow the same reuse-or-replace rule but use their own lists
                    // and removal set, without any put-on split.
                    RsPlacementObject findPlacementObject = ObjectManager.instance.GetFurnitureByFieldObjectUniqueKey(findObj.FieldObject_UniqueKey);
                    if (findPlacementObject != null)
                    {
                        if (findPlacementObject.IsSameResourceName(findObj))
                        {
                            //기존꺼랑 동일하므로 지워줌
                            if (this.RemoveCollectFarmDic.ContainsKey(findPlacementObject.contextData.FieldObject_ClientKey))
                            {
                                this.RemoveCollectFarmDic.Remove(findPlacementObject.contextData.FieldObject_ClientKey);
                            }

                            this.ResetCollectFarms.Add(findObj);
                        }
                        else
                        {
                            //디비랑 다른 오브젝트이므로 기존건은 삭제해줘야함
                            if (!this.RemoveCollectFarmDic.ContainsKey(findPlacementObject.contextData.FieldObject_ClientKey))
                            {
                                this.RemoveCollectFarmDic.Add(findPlacementObject.contextData.FieldObject_ClientKey, findPlacementObject);
                            }

                            this.AddCollectFarms.Add(findObj);
                        }
                    }
                    else
                    {
                        //기존건과 상관없이 아예 아이템이 없으므로 리소스 로딩후 셋팅
                        this.AddCollectFarms.Add(findObj);
                    }
                }
            }
            else
            {
                //uniquekey가 없는건 불가능함
            }
           
        } 

        RsFieldLoadingDebug.Log("SettingField.constructor", string.Empty, true);
    }

    //고유값이 없는 아이템에서, 인자로 받은 아이템과 리소스이름/위치가 같은 놈을 찾아서 리턴
    private RsPlacementObject FindInUniqueKeyZeroList(CDFieldObject cdFieldObject)
    {
        for (int idx = 0; idx < UniqueKeyZeroFieldObjectList.Count; idx++)
        {
            RsPlacementObject findObj = UniqueKeyZeroFieldObjectList[idx];
            if (findObj.IsSameResourceNameWithPos(cdFieldObject))
            {
                return findObj;
            }
        }

        return null;
    }

    //1000
    public override IEnumerator _DoTask(RsProgressPrint print)
    {
        RsFieldLoadingDebug.Log("SettingField._DoTask", "Begin", true);

        RsFieldLoadingDebug.Log("SettingField._DoTask.FieldPrefabLoading", string.Empty);
        var currentPrint = print;
        //30
        if (RsFieldTileMgr.Get == null || RsFieldTileMgr.Get.FieldID != CurrentField.Field_ID)
        {
            RsProgressPrint loadingPrint = null;
            if (print != null)
            {
                // Splitting happens only when a print was given; otherwise loadingPrint stays null
                // and loading reports no progress.
                loadingPrint = print.Split(0f, 20f, 100f);
                currentPrint = print.Split(20f, 100f, 100f);
            }
            yield return StartCoroutine(RsGlobalGameStatusMgr.Get._FieldPrefabLoading(CurrentField, SettingOption, loadingPrint));
        }
        RsFieldLoadingDebug.Log("SettingField._DoTask.FieldPrefabLoading", string.Empty, true);

        RsProgressPrint print_obj = null;
        RsProgressPrint print_etc = null;
        // Object work reports into range 0–600 of 1000 and the remaining steps into 601–1000; both
        // stay null without a print, which also turns off every yield that depends on them.
        if (currentPrint != null)
        {
            print_obj = currentPrint.Split(0f, 600f, 1000f);
            print_etc = currentPrint.Split(601f, 1000f, 1000f);
        }

        //방생성
        bool needRegisterTk2dMaterialInfo = (this.SettingOption & eRsSettingFieldOption.DestroyAllCommonMesh) == eRsSettingFieldOption.DestroyAllCommonMesh;

        // If the tile manager still does not exist after loading, the task ends without touching
        // any object.
        if (RsFieldTileMgr.Get == null) yield break;

        var CurrentTileMgr = RsFieldTileMgr.Get;  

        List<CDZone> zoneList = CurrentField.ZoneList;
        // Zone states from the data are applied before objects and before UpdateZoneVisible runs
        // further down.
        for (int idx = 0; idx < zoneList.Count; idx++)
        {
            CDZone cdZone = zoneList[idx];
            CurrentTileMgr.SetZoneState(cdZone.Zone_ID, cdZone.ZoneState);
        }

        //1. 변경된 목록들에서 제거되어 져야하는 아이템들을 지워줌. 그 리스트는 전부 FieldObjectUniquekey로 검색되어지는 아이템들이므로, 
        //리소스가 다르면 ApplyContextData가 안되므로 먼저 지워줌

       int count = 0;
        //제거되어 져야하는 아이템들을 우선 삭제해줌.
        IDictionaryEnumerator iDicEnumerator = RemoveFieldObjectDic.GetEnumerator();

        // Every object in the normal removal set is destroyed, including old placements that share
        // a unique key with an entry in an add list.
        while (iDicEnumerator.MoveNext())
        {
            ObjectManager.instance.RemoveFurniture(iDicEnumerator.Value as RsPlacementObject);
        }

        //오브젝트 중복 보정
        bool IsDirtyCoord = false;

        // Scratch values reused across iterations; they are read only when isDynamic is true for
        // the current item.
        Vector3 dynamicObjectPos = new Vector3();
        TileCoord dynamicObjectCoord = new TileCoord();
        bool dynamicIsLeft = false;

        RsFieldLoadingDebug.Log("SettingField._DoTask.ResetNormalItems", string.Empty);

        for (int idx = 0; idx < ResetNormalItems.Count; idx++)
        {
            CDFieldObject cdfFieldObject = ResetNormalItems[idx];
            var isDynamic = false;
            RsPlacementObject furnitureByFieldObjectUniqueKey = ObjectManager.instance.GetFurnitureByFieldObjectUniqueKey(cdfFieldObject.FieldObject_UniqueKey);
            if (furnitureByFieldObjectUniqueKey != null)
            {
                // Produce_Dynamic objects keep their current world position, tile coordinate and
                // facing unless DynamicIsFirstSet is set, so a reload does not snap them back to
                // their stored tile; they also never set IsDirtyCoord.
                if (furnitureByFieldObjectUniqueKey.ObjectKind == eRsFieldObjectKind.Produce_Dynamic &&
                    ((this.SettingOption & eRsSettingFieldOption.DynamicIsFirstSet) != eRsSettingFieldOption.DynamicIsFirstSet))
                {
                    isDynamic = true;
                    dynamicObjectPos = furnitureByFieldObjectUniqueKey.transform.position;
                    dynamicObjectCoord = furnitureByFieldObjectUniqueKey.MyCoord;
                    if (furnitureByFieldObjectUniqueKey.SkelAnimControl != null)
                    {
                        dynamicIsLeft = furnitureByFieldObjectUniqueKey.SkelAnimControl.IsDirLeft;
                    }
                }
                else if (furnitureByFieldObjectUniqueKey.MyCoord.x != cdfFieldObject.baseTileCoord_X
                    || furnitureByFieldObjectUniqueKey.MyCoord.y != cdfFieldObject.baseTileCoord_Y
                    || furnitureByFieldObjectUniqueKey.IsFlip != cdfFieldObject.isFlip)
                {
                    IsDirtyCoord = true;
                }
            }

            //23
            ObjectManager.instance.ApplyContextDataByFieldObjectUniqueKey(cdfFieldObject.FieldObject_UniqueKey, cdfFieldObject, needRegisterTk2dMaterialInfo);
            if (isDynamic)
            {
                // Looked up again after the apply, and the saved position, coordinate and
                // left-facing state are written back over what the data set.
                furnitureByFieldObjectUniqueKey = ObjectManager.instance.GetFurnitureByFieldObjectUniqueKey(cdfFieldObject.FieldObject_UniqueKey);
                if (furnitureByFieldObjectUniqueKey != null)
                {
                    furnitureByFieldObjectUniqueKey.transform.position = dynamicObjectPos;
                    furnitureByFieldObjectUniqueKey.MyCoord = dynamicObjectCoord;
                    if (furnitureByFieldObjectUniqueKey.SkelAnimControl != null)
                    {
                        furnitureByFieldObjectUniqueKey.SkelAnimControl.IsDirLeft = dynamicIsLeft;
                    }
                }
            }
        }

        RsFieldLoadingDebug.Log("SettingField._DoTask.ResetNormalItems", string.Empty, true);



        RsFieldLoadingDebug.Log("SettingField._DoTask.AddNormalItems", string.Empty);

        // Yield pacing for the two add loops: with 10 adds yieldCount is 2, so a frame is yielded
        // when returnCount reaches 3, meaning every third item. With fewer than 4 adds yieldCount
        // is 0 and every item yields. Progress is count/TotalCount, starting at 0.
        int TotalCount = AddNormalItems.Count + AddPutOnItems.Count;
        int returnCount = 0;
        int yieldCount = TotalCount / 4;


        for (int idx = 0; idx < AddNormalItems.Count; idx++)
        {
            var cdFieldObject = AddNormalItems[idx];
            // A key-less object with the same resource and position is given this data through its
            // client key instead of creating a new object.
            RsPlacementObject findObj = this.FindInUniqueKeyZeroList(cdFieldObject);

            if (findObj != null)
            {
                this.UniqueKeyZeroFieldObjectList.Remove(findObj);

                //23
                RsFieldLoadingDebug.FunctionBegin("ApplyContextDataByClientKey");
                ObjectManager.instance.ApplyContextDataByClientKey(findObj.contextData.FieldObject_ClientKey, cdFieldObject, needRegisterTk2dMaterialInfo);
                RsFieldLoadingDebug.FunctionEnd("ApplyContextDataByClientKey");
            }
            else
            {
                //18
                RsFieldLoadingDebug.FunctionBegin("AddFurniture");
                ObjectManager.instance.AddFurniture(cdFieldObject, false);
                RsFieldLoadingDebug.FunctionEnd("AddFurniture");			    
            }
            // Market, shop NPC and request board hooks run only for normal adds, not for resets,
            // put-on adds or collect farms.
            CheckAnimationState(cdFieldObject);

			RsFieldLoadingDebug.FunctionBegin("YieldReturnOutput");
            // Counting and yielding happen only with a progress print; without one, every add in
            // this loop and the put-on loop runs within a single frame.
            if (print_obj != null)
            {
                print_obj.Output(count / (float)TotalCount, false);
                count++;
                returnCount++;
                if (returnCount > yieldCount)
                {
                    returnCount = 0;
                    yield return null;
                }
            }
            RsFieldLoadingDebug.FunctionEnd("YieldReturnOutput");
        }

        RsFieldLoadingDebug.Log("SettingField._DoTask.AddNormalItems", string.Empty, true);

        RsFieldLoadingDebug.Log("SettingField._DoTask.ResetPutOnItems", string.Empty);

        // Put-on resets run after every normal item has been reset or added, so normal objects
        // created in this pass already exist when the objects placed on them are applied.
        for (int idx = 0; idx < ResetPutOnItems.Count; idx++)
        {
            CDFieldObject cdFieldObject = ResetPutOnItems[idx];
            ObjectManager.instance.ApplyContextDataByFieldObjectUniqueKey(cdFieldObject.FieldObject_UniqueKey, cdFieldObject, needRegisterTk2dMaterialInfo);
        }

        RsFieldLoadingDebug.Log("SettingField._DoTask.ResetPutOnItems", string.Empty, true);

        RsFieldLoadingDebug.Log("SettingField._DoTask.AddPutOnItems", string.Empty);

        for (int idx = 0; idx < AddPutOnItems.Count; idx++)
        {
            var cdFieldObject = AddPutOnItems[idx];
            // Same key-less reuse as the normal add loop, sharing count and returnCount, so
            // progress continues from where normal adds stopped.
            RsPlacementObject findObj = this.FindInUniqueKeyZeroList(cdFieldObject);

            if (findObj != null)
            {
                this.UniqueKeyZeroFieldObjectList.Remove(findObj);

                RsFieldLoadingDebug.FunctionBegin("ApplyContextDataByClientKey");
                ObjectManager.instance.ApplyContextDataByClientKey(findObj.contextData.FieldObject_ClientKey, cdFieldObject, needRegisterTk2dMaterialInfo);
                RsFieldLoadingDebug.FunctionEnd("ApplyContextDataByClientKey");
            }
            else
            {
                RsFieldLoadingDebug.FunctionBegin("AddFurniture");
                ObjectManager.instance.AddFurniture(cdFieldObject, false);
                RsFieldLoadingDebug.FunctionEnd("AddFurniture");
            }

            RsFieldLoadingDebug.FunctionBegin("YieldReturnOutput");
            if (print_obj != null)
            {
                print_obj.Output(count / (float)TotalCount, false);
                count++;
                returnCount++;
                if (returnCount > yieldCount)
                {
                    returnCount = 0;
                    yield return null;
                }
            }
            RsFieldLoadingDebug.FunctionEnd("YieldReturnOutput");
        }

        RsFieldLoadingDebug.Log("SettingField._DoTask.AddPutOnItems", string.Empty, true);

        RsFieldLoadingDebug.Log("SettingField._DoTask.UniqueKeyZeroFieldObjectList", string.Empty);

        // Whatever is still in the list was not matched by any add and is removed.
        for (int idx = 0; idx < this.UniqueKeyZeroFieldObjectList.Count; idx++)
        {
            RsPlacementObject removeObj = this.UniqueKeyZeroFieldObjectList[idx];

            RsFieldLoadingDebug.FunctionBegin("RemoveFurniture");
            ObjectManager.instance.RemoveFurniture(removeObj);
            RsFieldLoadingDebug.FunctionEnd("RemoveFurniture");
        }

        RsFieldLoadingDebug.Log("SettingField._DoTask.UniqueKeyZeroFieldObjectList", string.Empty, true);
        

        RsFieldLoadingDebug.Log("SettingField._DoTask.RemoveCollectFarmDic", string.Empty);

        // Collect farm removals run only after the normal item passes and the key-less cleanup.
        iDicEnumerator = RemoveCollectFarmDic.GetEnumerator();
        while (iDicEnumerator.MoveNext())
        {
            ObjectManager.instance.RemoveFurniture(iDicEnumerator.Value as RsPlacementObject);
        }

        RsFieldLoadingDebug.Log("SettingField._DoTask.RemoveCollectFarmDic", string.Empty, true);

        RsFieldLoadingDebug.Log("SettingField._DoTask.ResetCollectFarms", string.Empty);
        
        // Same coordinate and flip comparison as for normal resets, made before the apply for the
        // same reason, but there is no special case for dynamic objects.
        for (int idx = 0; idx < ResetCollectFarms.Count; idx++)
        {
            CDFieldObject cdFieldObject = ResetCollectFarms[idx];
            RsPlacementObject furnitureByFieldObjectUniqueKey = ObjectManager.instance.GetFurnitureByFieldObjectUniqueKey(cdFieldObject.FieldObject_UniqueKey);
            if (furnitureByFieldObjectUniqueKey != null)
            {
				if (furnitureByFieldObjectUniqueKey.MyCoord.x != cdFieldObject.baseTileCoord_X
					|| furnitureByFieldObjectUniqueKey.MyCoord.y != cdFieldObject.baseTileCoord_Y
					|| furnitureByFieldObjectUniqueKey.IsFlip != cdFieldObject.isFlip)
				{
					IsDirtyCoord = true;
				}
			}
            //23
            ObjectManager.instance.ApplyContextDataByFieldObjectUniqueKey(cdFieldObject.FieldObject_UniqueKey, cdFieldObject, needRegisterTk2dMaterialInfo);
        }

        RsFieldLoadingDebug.Log("SettingField._DoTask.ResetCollectFarms", string.Empty, true);

        RsFieldLoadingDebug.Log("SettingField._DoTask.AddCollectFarms", string.Empty);

        // Collect farm adds always create a new object, with no search among key-less objects.
        for (int idx = 0; idx < AddCollectFarms.Count; idx++)
        {
            CDFieldObject cdFieldObject = AddCollectFarms[idx];
			ObjectManager.instance.AddFurniture(cdFieldObject, false);
		}

        RsFieldLoadingDebug.Log("SettingField._DoTask.AddCollectFarms", string.Empty, true);

        RsFieldLoadingDebug.FunctionBegin("YieldReturnOutput");
        // Reports 0.1 of the remaining range and waits for the end of the frame, but only when a
        // print exists.
        if (print_etc != null)
        {
            print_etc.Output(0.1f, false);
            yield return new WaitForEndOfFrame();
        }
        RsFieldLoadingDebug.FunctionEnd("YieldReturnOutput");


        RsFieldLoadingDebug.Log("SettingField._DoTask.ETC.....", ".... Begin", true);

        // Three flags decoded once and used to choose balloon visibility, walkable setup, post box
        // handling and the wrong-position target.
        bool isEditMode = (this.SettingOption & eRsSettingFieldOption.IsEditMode) == eRsSettingFieldOption.IsEditMode;
        bool isFriendVisit = (this.SettingOption & eRsSettingFieldOption.FriendVisit) == eRsSettingFieldOption.FriendVisit;
        bool isNpcFriendVisit = (this.SettingOption & eRsSettingFieldOption.IsNpcFriendVisit) == eRsSettingFieldOption.IsNpcFriendVisit;

        //레이지를 모두 셋팅했음. 앞으로 이벤트가 발생하면 보여질수 있음.
        //23
        RsFieldLoadingDebug.Log("SettingField.UpdateZoneVisible", string.Empty);

        // Zone visibility is updated only after all objects exist, so it can act on the final set.
        CurrentTileMgr.UpdateZoneVisible();

        RsFieldLoadingDebug.Log("SettingField.UpdateZoneVisible", string.Empty, true);


        RsFieldLoadingDebug.Log("SettingField.SettingPathFinder_Walkables", string.Empty);
        // Walkable tiles are built from the objects as placed now, so this has to follow every
        // add, reset and removal.
        CurrentTileMgr.SettingPathFinder_Walkables(isEditMode);
        RsFieldLoadingDebug.Log("SettingField.SettingPathFinder_Walkables", string.Empty, true);

        //수집형 농장 위치보정체크
        RsFieldLoadingDebug.Log("SettingField.CollectFarmPosSetting", string.Empty);
        // Farm repositioning can move objects after the passes above, so a true result also forces
        // the depth re-sort.
        if (CollectFarmPosSetting(this.SettingOption))
        {
            IsDirtyCoord = true;
        }
        ObjectManager.instance.SettingCollectFarmsVisible(this.CurrentField, CurrentTileMgr);
        RsFieldLoadingDebug.Log("SettingField.CollectFarmPosSetting", string.Empty, true);


        //ballon들 셋팅
        RsFieldLoadingDebug.Log("SettingField.Balloon", string.Empty);
        // With no balloon panel present, every balloon step is skipped. Most balloons are hidden
        // in edit mode or on a friend visit, while market and field object balloons take only the
        // friend visit flag.
        if (RsUIPanelFieldBalloon.Get != null)
        {
            RsFieldLoadingDebug.FunctionBegin("SettingZoneOpenBalloon");
            RsUIPanelFieldBalloon.Get.SettingZoneOpenBalloon(CurrentTileMgr, this.CurrentField, (isEditMode || isFriendVisit));
            RsFieldLoadingDebug.FunctionEnd("SettingZoneOpenBalloon");

            RsFieldLoadingDebug.FunctionBegin("SettingFarmingBalloon");
            RsUIPanelFieldBalloon.Get.SettingFarmingBalloon(this.CurrentField, (isEditMode || isFriendVisit));
            RsFieldLoadingDebug.FunctionEnd("SettingFarmingBalloon");

            RsFieldLoadingDebug.FunctionBegin("SettingUILinkBalloon");
            RsUIPanelFieldBalloon.Get.SettingUILinkBalloon(this.CurrentField, (isEditMode || isFriendVisit));
            RsFieldLoadingDebug.FunctionEnd("SettingUILinkBalloon");

            RsFieldLoadingDebug.FunctionBegin("SettingUpgradeObjectBalloon");
            RsUIPanelFieldBalloon.Get.SettingUpgradeObjectBalloon(this.CurrentField, (isEditMode || isFriendVisit), isNpcFriendVisit);
            // Pet buff item balloons stay active only outside edit mode and friend visits.
            RsUIPanelFieldBalloon.Get.SetActiveBalloonAll(Ref_BalloonIconType.PETBUFFGETITEM, !(isEditMode || isFriendVisit));
            RsFieldLoadingDebug.FunctionEnd("SettingUpgradeObjectBalloon");

            RsFieldLoadingDebug.FunctionBegin("SettingFieldObjectBalloon");
            RsUIPanelFieldBalloon.Get.SettingFieldObjectBalloon(this.CurrentField, isFriendVisit, this.isEditField);
            RsFieldLoadingDebug.FunctionEnd("SettingFieldObjectBalloon");

            RsFieldLoadingDebug.FunctionBegin("SettingMarketBalloon");
            RsUIPanelFieldBalloon.Get.SettingMarketBalloon(this.CurrentField, isFriendVisit);
            RsFieldLoadingDebug.FunctionEnd("SettingMarketBalloon");

			RsFieldLoadingDebug.FunctionBegin("SettingSummonNPCBalloon");
		    RsUIPanelFieldBalloon.Get.SettingSummonNPCBalloon(this.CurrentField, (isEditMode || isFriendVisit));
			RsFieldLoadingDebug.FunctionEnd("SettingSummonNPCBalloon");

			RsFieldLoadingDebug.FunctionBegin("SettingAmpouleBalloon");
			RsUIPanelFieldBalloon.Get.SettingAmpouleBalloon(this.CurrentField, (isEditMode || isFriendVisit));
			RsFieldLoadingDebug.FunctionEnd("SettingAmpouleBalloon");

            RsUIPanelFieldBalloon.Get.SettingHottimeEventBalloon((isEditMode || isFriendVisit));
		    RsFieldLoadingDebug.FunctionEnd("SettingHottimeEventBalloon");


        }
        RsFieldLoadingDebug.Log("SettingField.Balloon", string.Empty, true);

        //우편함 이벤트 걸어줌 && 모아뒀다가 메시지 안보낸것들 보내줌..
        //25
        
        if ((isEditMode == false && ObjectManager.instance.isFriendHome == false))
        {
            RsGlobalUserMgr.Get.MyData.PostBox.RefreshPostBoxObject();
        }
		else
		{
			RsGlobalUserMgr.Get.MyData.PostBox.NewPostState(false);
			RsGlobalUserMgr.Get.MyData.PostBox.PostBoxObjectState(true, null);
		}

        RsFieldLoadingDebug.Log("SettingField.UpdateChildChar_TileCoord", string.Empty);

        // Runs after walkables and farm repositioning, so child character tile coordinates reflect
        // the final object layout.
        CurrentTileMgr.UpdateChildChar_TileCoord();

        RsFieldLoadingDebug.Log("SettingField.UpdateChildChar_TileCoord", string.Empty, true);



        //CO_UniqueRoom_Char오브젝트 위치 설정
        RsFieldLoadingDebug.Log("SettingField.SettingRoomCharPosition", string.Empty);
        // Uses the coordinate captured in the constructor, before the character was hidden.
        RsGlobalUserMgr.Get.SettingRoomCharPosition(this.SettingOption, this.PrevCharCoord);
        RsFieldLoadingDebug.Log("SettingField.SettingRoomCharPosition", string.Empty, true);



        //depth꼬여있는거 다시 정렬시켜줌
        //23
        RsFieldLoadingDebug.Log("SettingField.SettingDepth", string.Empty);

        bool isCharFirstSet = (this.SettingOption & eRsSettingFieldOption.CharIsFirstSet) == eRsSettingFieldOption.CharIsFirstSet;
        // The full depth re-sort runs only when something was added, a put-on item was reset, a
        // coordinate changed, or the character is placed for the first time. Normal and collect
        // farm resets that kept their position skip it.
        if (this.AddCollectFarms.Count > 0 || this.AddNormalItems.Count > 0 || this.AddPutOnItems.Count > 0 || this.ResetPutOnItems.Count > 0 || IsDirtyCoord || isCharFirstSet)
        {
            RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.Background | RsFieldDepthChecker.eSettingDepthOption.Field | RsFieldDepthChecker.eSettingDepthOption.CalculateLayerKind, "RsTask_SettingRoom");           
        }
        RsFieldLoadingDebug.Log("SettingField.SettingDepth", string.Empty, true);

        //19
        RsFieldLoadingDebug.Log("SettingField.RsFriendAvatarManager", "init");
        // Friend avatars are initialised only when the flag is set and the manager exists.
        if ((this.SettingOption & eRsSettingFieldOption.FriendAvatarInit) == eRsSettingFieldOption.FriendAvatarInit && RsFriendAvatarManager.GET != null)
        {
            RsFriendAvatarManager.GET.init();
        }
        RsFieldLoadingDebug.Log("SettingField.RsFriendAvatarManager", "init", true);

        RsFieldLoadingDebug.Log("SetSummonNPCActive", string.Empty);
        // NPC steps are skipped in edit mode; the temporary NPC spawns only on the MyHome field
        // type.
        if (RsNPCManager.Get != null && !ObjectManager.instance.isEditMode)
        {
            if (ObjectManager.instance.UseSummonNpc)
            {
                RsNPCManager.Get.SetSummonNPCActive(true);
            }

            if (ObjectManager.instance.CurFieldType == FieldType.MyHome)
            {
                RsNPCManager.Get.SpawnTempNpc();
            }
        }
        RsFieldLoadingDebug.Log("SetSummonNPCActive", string.Empty, true);

        RsFieldLoadingDebug.Log("SettingField._DoTask.ETC.....", "..... End", true);
        RsFieldLoadingDebug.FunctionBegin("YieldReturnOutput");
        if (print_etc != null)
        {
            // Reports 0.9 of the remaining range and waits for the end of the frame, only when a
            // print exists.
            print_etc.Output(0.9f, false);
            yield return new WaitForEndOfFrame();
        }
        RsFieldLoadingDebug.FunctionEnd("YieldReturnOutput");


        //위치 보정되어야 하는 오브젝트 리스트 확인
        RsFieldLoadingDebug.Log("SettingField.CheckWorngPosition", string.Empty);
        // Runs after the depth sort and all repositioning, so positions are judged on the final
        // layout.
        ObjectManager.instance.CheckWorngPosition(isEditMode);
        RsFieldLoadingDebug.Log("SettingField.CheckWorngPosition", string.Empty, true);

        //23 & 18/2
        RsFieldLoadingDebug.Log("SettingField._DoTask.Destroy...", string.Empty);

        // Each pool is cleared only if it exists and its own static flag allows it, so this option
        // alone does not force every pool to clear.
        if( (this.SettingOption & eRsSettingFieldOption.DestoryAllDespawned ) == eRsSettingFieldOption.DestoryAllDespawned)
        {
            RsFieldLoadingDebug.FunctionBegin("DestroyAllDespawned");
            if (ObjectPoolManager.instance != null && ObjectPoolManager.IsDestroyAllDespawned)
            {
                ObjectPoolManager.instance.DestroyAllDespawned();
            }

            if (RsPrefabPool.IsInstancing && RsPrefabPool.IsDestroyAllDespawned)
            {
                RsPrefabPool.Get.DestroyAllDespawned();
            }

            if (RsUILayout.IsDestroyAllDespawned)
            {
                RsUILayout.DestroyAllDespawned();
            }
            RsFieldLoadingDebug.FunctionEnd("DestroyAllDespawned");
        }

        if ((this.SettingOption & eRsSettingFieldOption.DestroyAllDespawnedBalloon) == eRsSettingFieldOption.DestroyAllDespawnedBalloon
            && RsUIPanelFieldBalloon.Get != null)
        {
            RsUIPanelFieldBalloon.Get.DestroyAllDespawned();
        }

        // Unloads unused assets and then forces a collection, only when the CallGC flag is set;
        // this runs at the end, after pools have released their objects.
        if ((this.SettingOption & eRsSettingFieldOption.CallGC) == eRsSettingFieldOption.CallGC)
        {
            RsFieldLoadingDebug.FunctionBegin("CallGC");
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
            RsFieldLoadingDebug.FunctionEnd("CallGC");
        }

        RsFieldLoadingDebug.FunctionBegin("YieldReturnOutput");
        if (print_etc != null)
        {
            // Marks the remaining range as done with no further yield; the coroutine ends right
            // after.
            print_etc.Output(1f, false);
        }
        RsFieldLoadingDebug.FunctionEnd("YieldReturnOutput");

        RsFieldLoadingDebug.Log("SettingField._DoTask.Destroy...", string.Empty, true);

        RsFieldLoadingDebug.Log("SettingField._DoTask", "End", true);
        yield break;
    }

    /// <summary>
    /// Marks every object whose tile position fails the tile manager check, passing the object
    /// itself in the array argument, and sums the DecoPoint of wrongly placed objects. With two
    /// wrong objects worth 5 and 0, the penalty is 5. Objects without contextData or ItemData keep
    /// their previous flag and add nothing.
    /// </summary>
    private void CheckWorngPosition(bool isEditMode)
    {
        //23
        int wrongPositionPanaltyPoint = 0;
        for (int idx = 0; idx < ObjectManager.instance.furnitures.Count; idx++)
        {
            RsPlacementObject targetFurniture = ObjectManager.instance.furnitures[idx];

            if (targetFurniture.contextData != null && targetFurniture.contextData.ItemData != null)
            {
                if (RsFieldTileMgr.Get.CheckFieldObjectPosition(targetFurniture, true, new RsFieldObject[] { targetFurniture }) == false)
                {
                    targetFurniture.contextData.IsWrongPosition = true;
                }
                else
                {
                    //23
                    targetFurniture.contextData.IsWrongPosition = false;
                }

                if (targetFurniture.contextData.IsWrongPosition && targetFurniture.contextData.ItemData.DecoPoint > 0)
                {
                    wrongPositionPanaltyPoint += targetFurniture.contextData.ItemData.DecoPoint;
                }
            }  

        }

        // The total goes to the live profile outside edit mode and to the edit profile inside it;
        // both are overwritten, not added to.
        if (isEditMode == false)
        {
            RsGlobalUserMgr.Get.MyData.Profile.WrongPositionPenaltyPoint = wrongPositionPanaltyPoint;
        }
        else
        {
            CDEditMode.Get.EditProfile.WrongPositionPenaltyPoint = wrongPositionPanaltyPoint;
        }
    }

    //수집형 농장 위치보정체크
    //LobbyFunction.ModifiedCollectFarm에서 기존 리소스와 업데이트 리소스 체크해서 업데이트리스트로 넘어온경우
    //LobbyFunction.ModifiedCollectFarm_Update에서 성숙기간 만료체크해서 업데이트리스트로 넘어온경우
    //현재 보유한 리소스 타일크기와 차이가 있다면, 현재 농장타일범위 밖으로 글로벌적 이동되어질 가능성 있음
    private bool CollectFarmPosSetting(eRsSettingFieldOption option)
    {
        RsFieldTileMgr tileMgr = RsFieldTileMgr.Get;
        List<CDFieldObject> fieldObjectList = this.CurrentField.FieldObjectList;

        Dictionary<Type_GatherFarmType, List<CDFieldObject>> newPosFarms = new Dictionary<Type_GatherFarmType, List<CDFieldObject>>();

        for (int idx = 0; idx < fieldObjectList.Count; idx++)
        {
            CDFieldObject cdFieldObject = fieldObjectList[idx]; 

            // Only data marked CollectFarm_Need_PosSetting is handled; the flag stays set until a
            // completed farm receives a real coordinate below.
            if ((cdFieldObject.ClientStatus & CDFieldObject.eStatus.CollectFarm_Need_PosSetting) == CDFieldObject.eStatus.CollectFarm_Need_PosSetting)
            {
                // Completed farms are grouped by gather farm type so each type can ask the tile
                // manager for the number of coordinates it needs in one call.
                if (cdFieldObject.CurrentFarm.CurrentStatus == CDFarm.eStatus.Complete)
                {
                    //완료 상태이면 농장 타입별로 모아서 새로운 위치 잡아줌
                    DBC_FarmData farmData = cdFieldObject.CurrentFarm.FarmData;
                    // A completed farm without FarmData is neither grouped nor moved, and keeps
                    // its flag.
                    if (farmData != null)
                    {
                        List<CDFieldObject> addObjectList = null;
                        if (newPosFarms.TryGetValue(cdFieldObject.CurrentFarm.FarmData.GatherFarmType, out addObjectList) == false)
                        {
                            addObjectList = new List<CDFieldObject>();
                            newPosFarms.Add(cdFieldObject.CurrentFarm.FarmData.GatherFarmType, addObjectList);
                        }
                        addObjectList.Add(cdFieldObject);
                    }
                }
                else
                {
                    // Farms in either client harvest state are left where they are for now.
                    if (cdFieldObject.CurrentFarm.CurrentStatus != CDFarm.eStatus.HarvestByClientStart && cdFieldObject.CurrentFarm.CurrentStatus != CDFarm.eStatus.HarvestByClientEnd)
                    {
						// With RealEndCoord (40, 30) the farm is parked at (39, 29) and reapplied
						// immediately through its client key.
						cdFieldObject.baseTileCoord_X = tileMgr.RealEndCoord.x - 1;
                        cdFieldObject.baseTileCoord_Y = tileMgr.RealEndCoord.y - 1;
                        ObjectManager.instance.ApplyContextDataByClientKey(cdFieldObject.FieldObject_ClientKey, cdFieldObject, false);
                    }
                }
            }
        }
        bool isOtherEtc = false;

        //최대 타일에 위치한놈들은, 최소한 기본 농장 프리펩중 아무놈에게서 위치를 빌리떄. 원본이 있어야 하므로 
        //원본의 타일 위치를 변경시킴
        IDictionaryEnumerator iDicEnumerator = newPosFarms.GetEnumerator();
        while (iDicEnumerator.MoveNext())
        {
            Type_GatherFarmType curKey = (Type_GatherFarmType)iDicEnumerator.Key;
            List<CDFieldObject> neoList = iDicEnumerator.Value as List<CDFieldObject>;   //위치를 재할당해야하는 필드오브젝트 리스트즘       

            // One request per type for as many coordinates as there are farms; if 3 farms ask and
            // 2 coordinates come back, the first two farms in list order move and clear their
            // flag, while the third keeps its old coordinates and flag.
            List<TileCoord> newPos = tileMgr.GetNewGatherFarmTileCoords(curKey, neoList.Count);
            if (newPos.Count > 0)
            {
                IEnumerator enumerator = neoList.GetEnumerator();
                int idx = 0;
                for (int i = 0; i < newPos.Count; i++)
                {
                    TileCoord tileCoord = newPos[i];

                    enumerator.MoveNext();
                    CDFieldObject cdFieldObject = enumerator.Current as CDFieldObject;
                    if (cdFieldObject != null)
                    {
                        cdFieldObject.baseTileCoord_X = tileCoord.x;
                        cdFieldObject.baseTileCoord_Y = tileCoord.y;
                        // Only this one flag bit is cleared; every other status bit is kept.
                        cdFieldObject.ClientStatus &= (~CDFieldObject.eStatus.CollectFarm_Need_PosSetting);
                        ObjectManager.instance.ApplyContextDataByClientKey(cdFieldObject.FieldObject_ClientKey, cdFieldObject, false);
                    }
                    idx++;
                }
            }
            else
            {
                //적당한 자리가 없으면 x,y좌표를 타일 끝으로 바인딩해버림
				foreach (CDFieldObject cdFieldObject in neoList)
				{
					cdFieldObject.baseTileCoord_X = tileMgr.RealEndCoord.x - 1;
					cdFieldObject.baseTileCoord_Y = tileMgr.RealEndCoord.y - 1;
					ObjectManager.instance.ApplyContextDataByClientKey(cdFieldObject.FieldObject_ClientKey, cdFieldObject, false);
				}
			}
        }

		// True whenever any completed farm was grouped, whether it received a coordinate or was
		// parked.
		if (newPosFarms.Count > 0)
			isOtherEtc = true;
		return isOtherEtc;
    }
    
    /// <summary>
    /// Called for each normal add after it is placed; each check looks the placed object up again
    /// by client key.
    /// </summary>
    private void CheckAnimationState(CDFieldObject cdFieldObject)
    {
        CheckShopNpcState(cdFieldObject);
        CheckRequestBoardState(cdFieldObject);
        CheckMarketState(cdFieldObject);
    }

    //마켓의 경우 상상등록이 0건이면...위에 어닝을 더이상 달지 않게 무조건호출해준다.
    private void CheckMarketState(CDFieldObject cdFieldObject)
    {
        if (cdFieldObject == null)
        {
            return;
        }

        // Runs for every object, without checking its kind; CDMarket decides whether this object
        // matters.
        RsPlacementObject findObj = ObjectManager.instance.GetFurnitureByClientKey(cdFieldObject.FieldObject_ClientKey, true);
        if (findObj != null)
        {
            CDMarket.Get.CheckChangeAnimObject(findObj);
        }
    }

	private void CheckShopNpcState(CDFieldObject cdFieldObject)
    {
        if (cdFieldObject == null)
        {
            return;
        }

        // Only objects whose first RsFieldActionCtrl found by GetComponentInChildren is in
        // UI_BeginMode with a UIMode string equal to the Shop_NPC enum name are registered with
        // CDShopNpc.
        RsPlacementObject findObj = ObjectManager.instance.GetFurnitureByClientKey(cdFieldObject.FieldObject_ClientKey, true);
        if (findObj != null)
        {
			RsFieldActionCtrl fieldActionCtrl = findObj.GetComponentInChildren<RsFieldActionCtrl>();
			if (fieldActionCtrl != null && fieldActionCtrl.ActionType == RsFieldActionCtrl.eActionType.UI_BeginMode)
			{
				if (fieldActionCtrl.UIMode == eRsUIMode.Shop_NPC.ToString())
				{
					CDShopNpc.Get.SetShopNpcAnimObject(findObj);
				}
			}
        }
    }

	private void CheckRequestBoardState(CDFieldObject cdFieldObject)
	{
		if (cdFieldObject == null)
		{
			return;
		}
        
        RsPlacementObject findObj = ObjectManager.instance.GetFurnitureByClientKey(cdFieldObject.FieldObject_ClientKey, true);
		if (findObj != null)
		{
            RsFieldActionCtrl fieldActionCtrl = findObj.GetComponentInChildren<RsFieldActionCtrl>();
			if (fieldActionCtrl != null && fieldActionCtrl.ActionType == RsFieldActionCtrl.eActionType.UI_BeginMode)
			{
				if (fieldActionCtrl.UIMode == eRsUIMode.Request.ToString())
				{
                    // The object has to be assigned before ChangeAnimObject runs, since the board
                    // object is set on CDRequest first and the animation change comes after.
                    CDRequest.Get.RequestBoardObject = findObj;
                    CDRequest.Get.ChangeAnimObject();
                }
            }
		}
	}

    /// <summary>
    /// Returns a fixed label for debug output.
    /// </summary>
    public override string DebugString()
    {
        return string.Format("RsTask_SettingRoom()");
    }
}
