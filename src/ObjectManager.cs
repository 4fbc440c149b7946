/*
 * Keeps every placed field object in one dictionary keyed by its client key, spawning and
 * despawning them through ObjectPoolManager and registering each with RsFieldTileMgr so tile
 * status follows what is placed. On top of that store it drives furniture editing: one object at a
 * time becomes the attached object, which is dragged in screen space, snapped to tiles, turned to
 * face away from side walls, and then saved, cancelled or sent back to the inventory. View mode,
 * wandering locks, alpha and outline changes are fanned out over the same dictionary, and colours
 * are looked up from the flat colour table. OnMouseDown must run before OnMouseDrag, since the
 * drag adds its deltas to the screen point that OnMouseDown captures. SetEditMode needs the
 * attached object set first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ObjectManager : MonoBehaviour
{
    /// <summary>
    /// Awake points this at the most recent instance, and OnDestroy clears it only while it still
    /// points here. Several members read state through instance rather than this, so they assume a
    /// single live manager.
    /// </summary>
    public static ObjectManager instance;

    public FieldType CurFieldType
    {
        get { return m_CurFieldType; }
        // The setter has no equality guard, so assigning Square again re-forces the depth option
        // and resets the view mode to normal every time. Every other field type clears the forced
        // option.
        set
        {
            m_CurFieldType = value;
            if (m_CurFieldType == FieldType.Square)
            {
                RsFieldDepthChecker.ForceFieldOption = true;

                SetViewMode_Normal();
            }
            else
            {
                RsFieldDepthChecker.ForceFieldOption = false;                
            }
        }
    }
    protected FieldType m_CurFieldType;

    // 방에서 편집모드인지 체크
    public bool InRoom
    {
        get { return FieldType.Room == CurFieldType; }
    }

    // 방 옷갈아입히기 모드인지 체크
    public bool UseRoomEditMode
    {
        get
        {
            // True for MyHome and Room only. UseSummonNpc below uses the same two types, so the
            // two flags always agree.
            return ((CurFieldType == FieldType.MyHome) || (FieldType.Room == CurFieldType));
        }
    }

    public bool UseDecoPenalty
    {
        get
        {
            // Only MyHome applies the decoration penalty; Room, FriendHome and Square do not.
            return (FieldType.MyHome == CurFieldType);
        }
    }

    // NPC 호출(즉시 습득/구조요청) 사용
    public bool UseSummonNpc
    {
        get
        {
            return ((CurFieldType == FieldType.MyHome) || (FieldType.Room == CurFieldType));
        }
    }

    public bool isFriendHome
    {
        get { return (CurFieldType == FieldType.FriendHome); }
    }

    public bool isSquare
    {
        get { return (CurFieldType == FieldType.Square); }
    }

    /// <summary>
    /// Written only by EditModeStart (true) and EditModeComplete (false).
    /// </summary>
    public bool isEditMode;
    public GameObject EditArea;  // 편집 드래그 영역
    /// <summary>
    /// The single object under edit. Change it through the property so the tile status and depth
    /// are recomputed.
    /// </summary>
    private RsPlacementObject mAttachObject = null;
    public RsPlacementObject attachObject
    {
        get { return mAttachObject; }
        set
        {
            // Only a real change triggers the recompute. Reassigning the same object does nothing,
            // while setting null after an object does run the tile and depth refresh.
            if( mAttachObject != value )
            {                
                mAttachObject = value;

                if( RsFieldTileMgr.Get != null )
                    RsFieldTileMgr.Get.CalculateStatusByFieldObject(true);

                RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.Field | RsFieldDepthChecker.eSettingDepthOption.CalculateLayerKind);
            }
        }
    }
    [HideInInspector] public string attachedObjectName;
    public bool selectedFurniture;
    public string[] furniturePrefabNames;
    /// <summary>
    /// The authoritative set of placed objects. The key is the dictionary key, which
    /// ChangeClientKey and the ApplyContextData methods can move, so it can differ from the
    /// object's own FieldObject_ClientKey. Unique-key lookups scan it linearly.
    /// </summary>
    private Dictionary<long, RsPlacementObject> furnitureDic = new Dictionary<long, RsPlacementObject>();
    /// <summary>
    /// Bit flags from several sources (EditMode, FlatMode) that are combined. Change them through
    /// SetWanderingLock so dynamic objects are told to re-evaluate.
    /// </summary>
    [System.NonSerialized] [HideInInspector] public eRsWanderingLock FieldObjectWanderingLock = eRsWanderingLock.None;

    [HideInInspector] public List<RsPlacementObject> furnitures
    {
        // Each read copies the dictionary values into a new list. Loops that index this property
        // therefore work on fresh snapshots, and removing objects during such a loop does not
        // disturb it.
        get { return furnitureDic.Values.ToList(); }
    }

    // 애니메이션 중일 경우 임시 저장을 한다.
    Dictionary<long, RsPlacementObject> removeAnimationDic = new Dictionary<long, RsPlacementObject>();
    [HideInInspector]public List<Tile> lastTiles = new List<Tile>();    // 나갈 때 타일 비우도록 
    /// <summary>
    /// EditCancel and ItemKeep compare the attached or focused key with this value to decide
    /// whether the object returns to the inventory or is auto-saved.
    /// </summary>
    [HideInInspector] public long tempObjectClientKey = 0;    // 방 아이템 옮길 때 원래 있던 놈 기억해두는 용도

    /// <summary>
    /// Set only in SetViewMode. The button type passed in maps to a different mode: NORMAL button
    /// gives CARPET, CARPET gives FLAT, FLAT gives NORMAL.
    /// </summary>
    public ViewModeType CurrentViewMode;
    
    public bool IgnoreTimer = false;  // 확장타일.. 등에 켜주면 안뚝살린다.

    /// <summary>
    /// Both colours are overwritten in Awake from the system rows of the flat colour table, so
    /// values set in the inspector do not survive startup.
    /// </summary>
    public Color SystemColor_Possible;     // 편집모드에서 설치가능한 색상(흰)
    public Color SystemColor_Impossible;   // 편집모드에서 설치불가한 색상(빨)
    [HideInInspector] public GameObject OutlineManager;
    [HideInInspector] public Material lineMat;

    /// <summary>
    /// Running screen-space position of the drag. OnMouseDown seeds it, OnMouseDrag adds each
    /// delta, and AutoSetting_Wall_FrontSide re-seeds it after a flip moves the object.
    /// </summary>
    Vector3 mouseDownScreenPoint;
    /// <summary>
    /// Lets closeTimer skip StopTimer when no showTimer call has started the hold timer.
    /// </summary>
    [HideInInspector] public bool isShowTimer = false;

    //--------------------------
    // 스킨 편집 모드
    //-------------------------
    public bool isSkinEditMode;     // 배치된 가구들을 반투명화 시키기 위한 용도

    

    /// <summary>
    /// The singleton is registered first so that anything reached later in Awake can already find
    /// it. The field type is set last, through the property, so its setter side effects run once
    /// the colours and material exist.
    /// </summary>
    void Awake ()
    {
        instance = this;
	    
        if(EditArea != null)
        {
            EditArea.SetActive(false);
        }

        // Looks up the CANPUT and CANNOTPUT system rows. GetSystemTileColor returns black if the
        // table read throws or has no matching row.
        SystemColor_Possible = GetSystemTileColor(ZenteDex.GameData.Type_FlatColorSystemType.CANPUT);
        SystemColor_Impossible = GetSystemTileColor(ZenteDex.GameData.Type_FlatColorSystemType.CANNOTPUT);

        lineMat = new Material(Shader.Find("ZenteDex/tk2d/BlendVertexColor_Mask"));

        // Setting MyHome through the property clears RsFieldDepthChecker.ForceFieldOption, because
        // only Square forces it.
        CurFieldType = FieldType.MyHome;
    }

    void OnDestroy()
    {
        // The identity check keeps a newer manager that has already replaced this one from being
        // unregistered by the old one's destruction.
        if (instance == this)
        {
            instance = null;
        }
    }

    //-----------------------------------------------------------------------
    // 편집모드일떄 배치 위치 벽 좌,우측 중앙에 있을 시 방향 변경, 상하는 처리x
    //-----------------------------------------------------------------------
    public void AutoSetting_Wall_FrontSide()
    {
        // Acts only while a wall-type object is attached, the user is holding it
        // (selectedFurniture) and a tile manager exists. Otherwise even the arrow update is
        // skipped.
        if (attachObject != null && selectedFurniture == true && RsFieldTileMgr.Get != null && attachObject.ObjectKind == eRsFieldObjectKind.Furniture_Wall)
        {
            // 현재 배치 위치
            Vector3 mVec3_CurColliderCenter = attachObject.GetColliderCenter();
            Vector3 mVec3_CurPosition = attachObject.transform.position;
            // 반대 방향으로 뒤집었을 경우 위치
            Vector3 mTempVector  = mVec3_CurColliderCenter - mVec3_CurPosition;
            mTempVector.x = mTempVector.x * -1.0f;
            Vector3 mPosition_Reverse      = mVec3_CurPosition + mTempVector;
            Vector3 mColliderCenter_Reverse   = mVec3_CurPosition + mVec3_CurColliderCenter - mPosition_Reverse;
            // 현재 배치 위치 스크린상의 좌표
            Vector3 mScreenPos = Camera.main.WorldToScreenPoint(attachObject.GetColliderCenter());
            // 현재 배치 위치 타일
            RsFieldTileInfo mRsFieldTileInfo = RsFieldTileMgr.Get.GetTileInfoByScreenPos(mScreenPos, ref touchCoord, ref touchFloorCoord, false);
            if (mRsFieldTileInfo != null)
            {
                // 방 왼쪽 타일 상태 이고 현재 배치 아이템이 오른쪽을 바라본다면
                if ((mRsFieldTileInfo.StatusByArea & eRsTileStatus.RoomWallLeft) == eRsTileStatus.RoomWallLeft && attachObject.IsFlip == true)
                {
                    attachObject.IsFlip = false;
                    // Both branches move the object to the precomputed flipped placement right
                    // after changing IsFlip.
                    attachObject.transform.position = mColliderCenter_Reverse;
                    // Re-seeding the drag origin from the new position keeps the next drag delta
                    // from pulling the object back to where it was before the flip.
                    mouseDownScreenPoint = Camera.main.WorldToScreenPoint(attachObject.transform.position);
                }
                // 방 오른쪽 타일 상태 이고 현재 배치 아이템이 왼쪽을 바라본다면
                else if ((mRsFieldTileInfo.StatusByArea & eRsTileStatus.RoomWallRight) == eRsTileStatus.RoomWallRight && attachObject.IsFlip == false)
                {
                    attachObject.IsFlip = true;
                    attachObject.transform.position = mColliderCenter_Reverse;
                    mouseDownScreenPoint = Camera.main.WorldToScreenPoint(attachObject.transform.position);
                }
            }

            // 화살표 방향체크
            EditAreaCtrl.instance.SetArrowAngle(attachObject.placeLocate, attachObject.IsRealFlip);
        }
    }

    /// <summary> 가구를 매니저에 추가 </summary>
    public void AddFurniture(ZenteDex.GameContext.CDFieldObject cdFurniture, bool isAttatchObject, bool immediateUpdateStatus = true)
    {
        // Only DECOTYPE and PRODUCETYPE items spawn an object. SKINTYPE creates nothing and only
        // refreshes the skin inventory slots, and other place types and null inputs do nothing.
        // Any exception thrown inside is caught below and not rethrown.
        try
        {
            if (cdFurniture != null)
            {
                ZenteDex.GameData.DBC_ItemData mItemData = cdFurniture.ItemData;
                if (mItemData != null)
                {
                    if (mItemData.PlaceType == ZenteDex.GameData.Type_ItemPlaceType.DECOTYPE ||
                        mItemData.PlaceType == ZenteDex.GameData.Type_ItemPlaceType.PRODUCETYPE)
                    {
                        RsFieldLoadingDebug.FunctionBegin("AddFurniture.Spawn");
                        // The object is spawned under this manager's transform with the Field
                        // spawn type.
                        RsPlacementObject building = ObjectPoolManager.instance.Spawn(
                            this.transform, cdFurniture, eRsSpawnType.Field
                        );
                        RsFieldLoadingDebug.FunctionEnd("AddFurniture.Spawn");

                        if (building != null)
                        {
                            RsFieldLoadingDebug.FunctionBegin("AddFurniture.SetSpriteVisibleColor");
                            // Resets the Field visible colour to white so the new object starts
                            // untinted.
                            building.SetSpriteVisibleColor(eVisibleColor.Field, Color.white);
                            RsFieldLoadingDebug.FunctionEnd("AddFurniture.SetSpriteVisibleColor");

                            RsFieldLoadingDebug.FunctionBegin("AddFurniture.AddFurnitureToDic");
                            // Registers under the client key from the server data. If that key is
                            // already present, the existing entry stays and the newly spawned
                            // object is neither stored nor registered with the tile manager.
                            AddFurnitureToDic(cdFurniture.FieldObject_ClientKey, building, immediateUpdateStatus);
                            RsFieldLoadingDebug.FunctionEnd("AddFurniture.AddFurnitureToDic");
                        }

                        // Attaching after insertion means the attach setter's tile recompute
                        // already sees the new object in the tile manager.
                        if (isAttatchObject == true)
                        {
                            RsFieldLoadingDebug.FunctionBegin("AddFurniture.SetAttatchObject");
                            SetAttatchObject(building);
                            RsFieldLoadingDebug.FunctionEnd("AddFurniture.SetAttatchObject");
                        }

                        // 튜토리얼이 켜져 있고, 설치해준 오브젝트가 Farm이면 농장 구매 횟수를 올려줌
                        if (Constants.IsStartTutorial && building.dbcItemData.ItemId == Constants.Farm_Id)
                        {
                            RsTutorialManager.GET.BuyFarmCount++;
                        }

                    }
                    else if (mItemData.PlaceType == ZenteDex.GameData.Type_ItemPlaceType.SKINTYPE)
                    {
                        RsFieldLoadingDebug.FunctionBegin("AddFurniture.SetCurrentSkinsInvenSlot");
                        RsUIMode.WindowRoomBottomEdit.SetCurrentSkinsInvenSlot();
                        RsFieldLoadingDebug.FunctionEnd("AddFurniture.SetCurrentSkinsInvenSlot");
                    }
                }
            }
        }
        catch (System.Exception e)
        {
            // Exceptions are swallowed; they are reported only on the Valrinor network kind.
            if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
            {
                RsUtil.Fabric_ExceptionTrace(e.ToString(), e.ToString(), e.StackTrace);
            }
        }
    }
    
    /// <summary>
    /// Adds and registers only for a new key and returns true. A duplicate key changes nothing and
    /// returns false. immediateUpdateStatus is passed on to the tile manager.
    /// </summary>
    public bool AddFurnitureToDic(long fieldObjectClientKey, RsPlacementObject obj, bool immediateUpdateStatus)
    {
        // 존재하지 않을 경우 추가 시도
        if (!furnitureDic.ContainsKey(fieldObjectClientKey))
        {
            furnitureDic[fieldObjectClientKey] = obj;

            // Unity's bool conversion is false both for null and for a destroyed tile manager, so
            // no tile registration happens in either case.
            if (RsFieldTileMgr.Get)
            {
                RsFieldTileMgr.Get.RegistFieldObject(obj, immediateUpdateStatus);
            }

            return true;
        }

        return false;
    }

    public void RemoveFurniture(ZenteDex.GameContext.CDFieldObject cdFurniture, bool immediateUpdateStatus)
    {
        // Any return value from the key overload is discarded.
        RemoveFurniture(cdFurniture.FieldObject_ClientKey, immediateUpdateStatus);
    }

    /// <summary>
    /// Known keys are unregistered from the tiles, have their outline turned off, are despawned and
    /// removed, and the method returns true. An unknown key returns false with no side effects.
    /// </summary>
    public bool RemoveFurniture(long fieldObjectClientKey, bool immediateUpdateStatus)
    {
        RsPlacementObject building;
        if (furnitureDic.TryGetValue(fieldObjectClientKey, out building))
        {
            if (RsFieldTileMgr.Get)
            {
                // Unregistering before despawning lets the tile manager still read the object
                // while it clears its tiles.
                RsFieldTileMgr.Get.UnRegistFieldObject(building, immediateUpdateStatus);
            }

            // The outline is switched off before the object goes back to the pool.
            building.SetOutLineActive(false);
            ObjectPoolManager.instance.Despawn(building);

            furnitureDic.Remove(fieldObjectClientKey);
            
            return true;
        }
        return false;
    }

	/// <summary>
	/// Unlike the key overload, this always unregisters and despawns obj, even if it is not
	/// tracked. It leaves the outline alone and returns true only when the object's own client key
	/// was in the dictionary.
	/// </summary>
	public bool RemoveFurniture(RsPlacementObject obj, bool immediateUpdateStatus = true)
	{
        long uniqueKey = obj.FieldObject_ClientKey;

        if (RsFieldTileMgr.Get)
        {
            RsFieldTileMgr.Get.UnRegistFieldObject(obj, immediateUpdateStatus);
        }

        ObjectPoolManager.instance.Despawn(obj);
        if (furnitureDic.ContainsKey(uniqueKey) == true)
		{
            furnitureDic.Remove(uniqueKey);
			return true;
		}
        return false;
	}
    /// <summary>
    /// Removes every tracked object whose context unique key is zero or negative. Objects without
    /// context data are kept. It always returns true.
    /// </summary>
    public bool RemoveAll_UniqueKeyZeroFurniture(bool immediateUpdateStatus)
    {
        // Keys are collected first and removed afterwards, because changing the dictionary during
        // enumeration would make the enumerator throw.
        List<long> mClientKeyList = new List<long>();
        // The generic dictionary enumerator is used through the non-generic IDictionaryEnumerator,
        // so Value arrives as object and is cast with as.
        IDictionaryEnumerator etor =  furnitureDic.GetEnumerator();
        while (etor.MoveNext())
        {
            RsPlacementObject mPlacementObject = etor.Value as RsPlacementObject;
            if (mPlacementObject != null && mPlacementObject.contextData != null)
            {
                if (mPlacementObject.contextData.FieldObject_UniqueKey <= 0)
                {
                    mClientKeyList.Add(mPlacementObject.FieldObject_ClientKey);
                }
            }
        }

        for (int i = 0; i < mClientKeyList.Count; ++i)
        {
            long mClientKey = mClientKeyList[i];
            RemoveFurniture(mClientKey, immediateUpdateStatus);
        }
        return true;
    }
    
    public bool IsHaveFurnitureByClientKey(long fieldObjectClientKey)
    {
        return furnitureDic.ContainsKey(fieldObjectClientKey);
    }

    public bool IsHaveFurnitureByFieldObjectUniqueKey(long fieldObjectUniqueKey)
    {
        // Goes through the linear unique-key scan, so the cost grows with the number of placed
        // objects.
        RsPlacementObject mPlacementObject = GetFurnitureByFieldObjectUniqueKey(fieldObjectUniqueKey);
        if (mPlacementObject != null)
        {
            return true;
        }
        return false;
    }

    /// <summary> 아이템 ID 로 매니저에게 요청하여 아이템 획득 </summary>
    public List<RsPlacementObject> GetFurnituresByItemId(int id)
    {
        // Matches on the static item data id, so several placed copies of one item are all
        // returned. An empty list means none are placed.
        List<RsPlacementObject> list = new List<RsPlacementObject>();

        for (int i = 0; i < furnitures.Count; ++i)
        {
            if (furnitures[i].dbcItemData.ItemId == id)
            {
                list.Add(furnitures[i]);
            }
        }

        return list;
    }

    /// <summary>
    /// Matches the farm id in the runtime farm state, not the item id. Objects without context data
    /// or without a current farm are skipped.
    /// </summary>
    public List<RsPlacementObject> GetFarmItemById(int id)
    {
        List<RsPlacementObject> list = new List<RsPlacementObject>();

        for (int i = 0; i < furnitures.Count; ++i)
        {
            if (furnitures[i].contextData != null)
            {                
                if (furnitures[i].contextData.CurrentFarm != null && furnitures[i].contextData.CurrentFarm.Farm_ID == id)
                {
                    list.Add(furnitures[i]);
                }
            }
        }

        return list;
    }

    /// <summary>
    /// Gives the same number as GetFurnituresByItemId(id).Count without building the result list.
    /// </summary>
    public int GetItemCount(int id)
    {
        int count = 0;
        for (int i = 0; i < furnitures.Count; ++i)
        {
            if (furnitures[i].dbcItemData.ItemId == id)
            {
                count++;
            }
        }
        return count;
    }
    
    /// <summary>
    /// Returns null for a missing key, so callers must check. The IsDebugLog argument does not
    /// change the result.
    /// </summary>
    public RsPlacementObject GetFurnitureByClientKey(long clientKey, bool IsDebugLog = true)
    {
        if (!furnitureDic.ContainsKey(clientKey))
        {
            return null;
        }

        return furnitureDic[clientKey];
    }

    /// <summary>
    /// Returns the first match in dictionary enumeration order, or null. Objects without context
    /// data never match.
    /// </summary>
    public RsPlacementObject GetFurnitureByFieldObjectUniqueKey(long uniqueKey)
    {
        IDictionaryEnumerator etor = furnitureDic.GetEnumerator();
        while (etor.MoveNext())
        {
            RsPlacementObject mFurniture = etor.Value as RsPlacementObject;
            if (mFurniture != null && mFurniture.contextData != null)
            {
                if (mFurniture.contextData.FieldObject_UniqueKey == uniqueKey)
                {
                    return mFurniture;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first object whose item data has the given craft object type, or null. Objects
    /// without context data are skipped. Which match comes first depends on dictionary enumeration
    /// order.
    /// </summary>
    public RsPlacementObject GetCraftObject(ZenteDex.GameData.Ref_CraftType craftType, bool IsDebugLog = true)
    {
        RsPlacementObject placementObj = null;

        IDictionaryEnumerator etor = furnitureDic.GetEnumerator();
        while (etor.MoveNext())
        {
            RsPlacementObject mFurniture = etor.Value as RsPlacementObject;
            if(mFurniture != null && mFurniture.contextData != null && mFurniture.contextData.ItemData.CraftObjType == craftType)
            {
                placementObj = mFurniture;
                break;
            }
        }

        return placementObj;
    }
    
    /// <summary> 서버용 고유 아이디를 변경함 (Offline -> Online, Online -> Offline) </summary>
    public bool ChangeClientKey(long currentClientKey, long newClientKey)
    {
        // Only the dictionary key is moved; the object's own client key is not touched here.
        // newClientKey must not already be present, or Add throws after the old entry has been
        // removed.
        RsPlacementObject mPlacementObject = GetFurnitureByClientKey(currentClientKey);
        if (mPlacementObject != null)
        {
            if (furnitureDic.Remove(currentClientKey) == true)
            {
                furnitureDic.Add(newClientKey, mPlacementObject);
                return true;
            }
        }
        return false;
    }
    
    /// <summary>  객체에 서버에서 받아온 정보를 기록 </summary>
    /// <param name="fieldObjectClientKey">기준 키</param>
    /// <param name="cdFurniture">서버 Fiedl             </param>
    /// <param name="registerTk2dMaterialInfo">가시화 레이블 사용여부</param>
    public RsPlacementObject ApplyContextDataByClientKey(long fieldObjectClientKey, ZenteDex.GameContext.CDFieldObject cdFurniture, bool registerTk2dMaterialInfo = false)
    {
        // Finds the object by its current key. If the incoming data carries a different client
        // key, the entry is moved first. For example, old key 5 and data key 12 leave the object
        // stored under 12 before its data is applied. Returns null when the old key is unknown.
        RsPlacementObject mPlacementObject = GetFurnitureByClientKey(fieldObjectClientKey);
        if (mPlacementObject != null)
        {
            if (fieldObjectClientKey != cdFurniture.FieldObject_ClientKey)
            {
                if (furnitureDic.Remove(fieldObjectClientKey))
                {
                    furnitureDic.Add(cdFurniture.FieldObject_ClientKey, mPlacementObject);
                }
            }

            return ApplyContextData(mPlacementObject, cdFurniture, registerTk2dMaterialInfo);
        }
        return null;
    }

    /// <summary> 객체에 서버에서 받아온 정보를 기록 </summary>
    /// <param name="fieldObjectUniqueKey">기준 키</param>
    /// <param name="cdFurniture">서버 Fiedl</param>
    /// <param name="registerTk2dMaterialInfo">가시화 레이블 사용여부</param>
    public RsPlacementObject ApplyContextDataByFieldObjectUniqueKey(long fieldObjectUniqueKey, ZenteDex.GameContext.CDFieldObject cdFurniture, bool registerTk2dMaterialInfo = false)
    {
        // Finds the object by unique key and needs existing context data, otherwise it returns
        // null.
        RsPlacementObject mPlacementObject = GetFurnitureByFieldObjectUniqueKey(fieldObjectUniqueKey);
        if (mPlacementObject != null)
        {
            if (mPlacementObject.contextData != null)
            {
                // Re-keys when the given unique key differs from the incoming client key or the
                // parent unique key changed. It removes under the object's current client key and
                // adds under the incoming one.
                if (fieldObjectUniqueKey != cdFurniture.FieldObject_ClientKey || mPlacementObject.contextData.Parent_UniqueKey != cdFurniture.Parent_UniqueKey)
                {
                    if (furnitureDic.Remove(mPlacementObject.FieldObject_ClientKey))
                    {
                        furnitureDic.Add(cdFurniture.FieldObject_ClientKey, mPlacementObject);
                    }
                }

                return ApplyContextData(mPlacementObject, cdFurniture, registerTk2dMaterialInfo);
            }
        }
        return null;
    }

    /// <summary>
    /// SetContextData must come before LoadData so the load reads the new server data.
    /// </summary>
    private RsPlacementObject ApplyContextData(RsPlacementObject fieldObject, ZenteDex.GameContext.CDFieldObject cdFurniture, bool registerTk2dMaterialInfo)
    {
        if (fieldObject != null)
        {
            fieldObject.SetContextData(cdFurniture);
            fieldObject.LoadData();

            // Cycling the sprite off and on re-runs its activation path. This happens only when
            // requested and the sprite is already active, so hidden objects stay hidden.
            if (registerTk2dMaterialInfo == true && fieldObject.IsSpriteActive == true)
            {
                fieldObject.SetSpriteActive(false);
                fieldObject.SetSpriteActive(true);
            }

            return fieldObject;
        }
        return null;
    }

    /// <summary> 오브젝트 매니저에 등록되어있는 오브젝트들을 모두 초기화 </summary>
	public void ClearAllObject()
	{
        // Despawns everything the pool holds, not only tracked objects, and does not unregister
        // anything from the tile manager. ResetField does unregister each tracked object.
        ObjectPoolManager.instance.DespawnAll();
        furnitureDic.Clear();
	}

    /// <summary>
    /// room을 셋팅
    /// </summary>
    public void SettingRoom(ZenteDex.GameContext.CDField room, bool isEditMode, bool dynamicIsFirstSet, bool isEditField = false/*앉기 기능은 편집에서는 원할만큼 먼저 앉힘*/)
    {
        // 방을 새로 설정할 경우 천장에 끼어있던 말풍선 날림
        CDHudDisplay.SettingEnd();

        // Edit mode starts from no flags and adds IsEditMode. Otherwise it starts from
        // ToNoEditMode. For example, a friend home outside edit mode with dynamicIsFirstSet false
        // ends as ToNoEditMode, FriendAvatarInit, CharSetStandAni and UsePrevCoord.
        eRsSettingFieldOption mOption = isEditMode ? 0 : eRsSettingFieldOption.ToNoEditMode;
        if (isEditMode == true)
        {
            mOption |= eRsSettingFieldOption.IsEditMode;
        }
        else if (room != null && CurFieldType == FieldType.FriendHome)
        {
            mOption |= eRsSettingFieldOption.FriendAvatarInit;
        }

        // Added for every call, whatever the mode.
        mOption |= eRsSettingFieldOption.CharSetStandAni;
        mOption |= eRsSettingFieldOption.UsePrevCoord;    // 마이룸, 프랜드룸이동시 필드가 리로드 됨, 편집이 리셋 되는현상으로 이전캐릭터좌표 사용

        if (dynamicIsFirstSet == true)    // 다이나믹에서 로딩씬으로 진입시 true, 포션버프케릭들 불러오는 용도로 정의됨
        {
            mOption |= eRsSettingFieldOption.DynamicIsFirstSet;
        }

        RsTask.Get.AddTaskAtNext(new RsTask_SettingField(room, mOption, null, null, null, isEditField));

        SettingEnviroment(room, isEditMode);
        
        if (isEditMode == false)
        {
            RsTask.Get.AddTaskAtNext(new RsTask_SetLastViewmode());
        }
    }

    /// <summary>
    /// 방안에서 배치되는 소품
    ///  - 조명
    /// </summary>
    public void SettingEnviroment(ZenteDex.GameContext.CDField enviro, bool isEditMode)
    {
        // Queues the lighting and environment setup. The field data is passed on unchanged, null
        // included.
        RsTask.Get.AddTaskAtNext(new RsTask_SettingFieldEnviroment(enviro, isEditMode));
    }
    
    /// <summary>
    /// Turning on always runs EditModeStart first. When no object is attached or the bottom edit UI
    /// refuses the item, the mode is torn down again through ClearAttatchObject and
    /// EditModeComplete. In shop edit the UI step counts as accepted.
    /// </summary>
    public void SetEditMode(ZenteDex.GameContext.CDInventoryStackItem cdInvenItem, ZenteDex.GameContext.CDFieldObject cdFieldObject, bool isEditModeOn, bool callFocusEdit)
    {
        // Edit Mode : ON
        if (isEditModeOn == true)
        {
            EditModeStart();

            bool mIsSetEditModeValue = false;
            if (RsUIMode.WindowShopEditCircle.IsShopEdit == false)
            {
                mIsSetEditModeValue = RsUIMode.WindowRoomBottomEdit.SetEditModeValue(cdInvenItem, cdFieldObject, callFocusEdit);
            }
            else
            {
                mIsSetEditModeValue = true;
            }

            if (attachObject != null && mIsSetEditModeValue == true)
            {
                // Blocks completing the edit while an object is attached. ClearAttatchObject sets
                // it back to true.
                ZenteDex.GameContext.CDEditMode.Get.IsCanEditComplete = false;

                EditArea.SetActive(true);
                EditAreaCtrl.instance.SetArrrowsPosition(attachObject.GetPositionForArrow());

                EditAreaCtrl.instance.SetArrowAngle(attachObject.placeLocate, attachObject.IsRealFlip);

                RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.Field, "ObjectManager.SetEditMode", false);

                if (RsUIMode.WindowShopEditCircle.IsShopEdit == false)
                {
                    RsUIMode.WindowCircleUI.ShowCircleUI();
                }

                //그리드맥스 처리(방의 벽, 바닥을 적용시킨다)
                if (this.attachObject.ObjectKind == eRsFieldObjectKind.Furniture_Wall)
                {
                    RsRoomGridMaker.instance.SetGrid_Floor(false);
                    RsRoomGridMaker.instance.SetGrid_Wall(true);
                }
                else
                {
                    RsRoomGridMaker.instance.SetGrid_Wall(false);
                    RsRoomGridMaker.instance.SetGrid_Floor(true);
                }

                // Outline setup is deferred to a task at the end of the queue instead of running
                // inside this call.
                RsTask.Get.AddTaskAtLast(new RsTask_Enumerator(SetOutlines(), 100));
            }
            else
            {
                ClearAttatchObject();
                EditModeComplete();
            }
        }
        // Edit Mode : OFF
        else
        {
            ClearAttatchObject();
            EditModeComplete();
        }
    }

    /// <summary>
    /// All the work runs before the single yield, so the whole pass happens on the task's first
    /// step, and it then waits for the end of the frame. Any exception during the pass is caught
    /// and ignored, which ends the pass early.
    /// </summary>
    IEnumerator SetOutlines()
    {
        try
        {
            if (attachObject != null)
            {
                IDictionaryEnumerator etor = furnitureDic.GetEnumerator();
                while (etor.MoveNext())
                {
                    RsPlacementObject mFurniture = etor.Value as RsPlacementObject;
                    // Objects whose sprite is hidden get no outline.
                    if (mFurniture.IsSpriteActive == false)
                        continue;

                    bool showLine = CheckShowline(attachObject.PlaceOption, mFurniture.PlaceOption);
                    if (showLine)
                        mFurniture.initOutLine();

                    // The attached object can pass the category test, so its outline is switched
                    // off right after the loop might have created it.
                    if (mFurniture == attachObject)
                        mFurniture.SetOutLineActive(false);
                }
            }
        }
        catch (Exception) { }

        yield return new UnityEngine.WaitForEndOfFrame();
    }

    /// <summary>
    /// NGUI 아웃라인을 보여줄 유무 확인
    /// 1. 바닥, 바닥은 라인을 보여줌.
    /// 2. 해안(바닥)에 있는 것들끼리 라인을 보여줌.
    /// 3. 낚시터 끼리 라인을 보여줌.
    /// 4. 벽, 벽 라인을 보여줌.
    /// 5. 지면, 지면 라인을 보여줌.
    /// 그 외 나머지는 보여주지 않음.
    /// </summary>
    bool CheckShowline(eRsPlaceOption attatch, eRsPlaceOption fur)
    {
        // Returns true as soon as one category flag is set on both options; order does not matter.
        // For example, IsWall with IsCanMove against IsWall is true, and IsFloor against IsWall is
        // false.
        if ((fur & eRsPlaceOption.IsFloor) == eRsPlaceOption.IsFloor && (attatch & eRsPlaceOption.IsFloor) == eRsPlaceOption.IsFloor)
            return true;

        if ((fur & eRsPlaceOption.IsBeach) == eRsPlaceOption.IsBeach && (attatch & eRsPlaceOption.IsBeach) == eRsPlaceOption.IsBeach)
            return true;

        if ((fur & eRsPlaceOption.IsFishery) == eRsPlaceOption.IsFishery && (attatch & eRsPlaceOption.IsFishery) == eRsPlaceOption.IsFishery)
            return true;

        if ((fur & eRsPlaceOption.IsWall) == eRsPlaceOption.IsWall && (attatch & eRsPlaceOption.IsWall) == eRsPlaceOption.IsWall)
            return true;

        if ((fur & eRsPlaceOption.IsGround) == eRsPlaceOption.IsGround && (attatch & eRsPlaceOption.IsGround) == eRsPlaceOption.IsGround)
            return true;
               
        return false;
    }

    // 가구를 좌우로 반전 시킴
    public void FlipAttatchObject()
    {
        // Does nothing without an attached object. After the flip the parent check runs again,
        // since the flipped footprint may no longer sit on the same parent.
        if (attachObject == null)
        {
            return;
        }
        attachObject.ObjectFlip(true);
        attachObject.CheckPutOnParent();
    }

    /// <summary> 취소를 했을 경우 갔던 위치로 객체 이동 </summary>
    public bool EditCancel()
	{
        // The circle UI, grids and edit area are hidden even when nothing is attached, and the
        // method always returns true.
        if (RsUIMode.WindowShopEditCircle.IsShopEdit == false)
        {
            RsUIMode.WindowCircleUI.HideCircleUI();
        }

        //그리드 벽, 바닥 초기화
        RsRoomGridMaker.instance.SetGrid_Wall(false);
        RsRoomGridMaker.instance.SetGrid_Floor(false);

        if (EditArea != null)
        {
            EditArea.SetActive(false);
        }

        if (attachObject != null)
	    {
	        // Moves the object back to the position recorded by RevertPosition and restores full
	        // alpha before other systems inspect it.
	        attachObject.RevertPosition();
	        ChangeAlphaOfAttatchObject(1);

            // Reads the attached object through the singleton, which is this object while it is
            // the registered instance.
            ZenteDex.GameContext.CDRequest.Get.CheckChangeAnimObject(instance.attachObject);

            //재고에서 가져온 가구를 취소하는 경우
            if (attachObject.FieldObject_ClientKey == tempObjectClientKey && RsUIMode.WindowShopEditCircle.IsShopEdit == false)
            {
                RsUIMode.WindowRoomBottomEdit.OnEdit_FieldObjectToInven(tempObjectClientKey, true);
            }

		    // Must run before ClearAttatchObject below, which nulls attachObject.
		    attachObject.SetViewMode();

		    IDictionaryEnumerator etor = furnitureDic.GetEnumerator();
		    while (etor.MoveNext())
		    {
		        RsPlacementObject mFurniture = etor.Value as RsPlacementObject;
                mFurniture.SetOutLineActive(false);
		    }

		    ClearAttatchObject();

            // Clears the bottom UI drag flags so its scroll view can scroll again after the
            // cancel.
            RsUIMode.WindowRoomBottomEdit.OnItemDrag = false;
            RsUIMode.WindowRoomBottomEdit.ItemLayoutScrollView.SetStopDrag = false;

            RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.Field, "ObjectManager.EditCancel", false);
        }

        return true;
	}

	/// <summary> 아이템 습득 </summary>
    public bool ItemKeep()
    {
        // Works from the key focused in the bottom edit UI, not from attachObject. A key of zero
        // logs a warning and returns false without touching anything.
        long mItemKey = RsUIMode.WindowRoomBottomEdit.FocusedFieldObjectClientKey;
        if (mItemKey != 0)
        {            
            RsUIMode.WindowCircleUI.HideCircleUI();

            if (EditArea != null)
            {
                EditArea.SetActive(false);
            }
            
            // Auto-save is requested only when the focused object is the one remembered in
            // tempObjectClientKey.
            bool mIsAutoSave = (mItemKey == tempObjectClientKey) ? true : false;
            bool IsKeepResult = RsUIMode.WindowRoomBottomEdit.OnEdit_FieldObjectToInven(mItemKey, mIsAutoSave);
            if (attachObject != null)
            {
                // If moving the object to the inventory failed, the attached object is put back at
                // its recorded position.
                if (IsKeepResult == false)
                {
                    attachObject.RevertPosition();
                }
            }

            // 구역 편집 창이 열려 있는 경우, 씬 갱신이 완료된 후 말풍선 갱신.
            if (RsUIMode.WindowZoneEdit.IsShowWindow)
                RsUIMode.WindowZoneEdit.ResetBallonOnHideCircleUI(true);
            else
                RsUIMode.WindowRoomBottomEdit.SetSubState(eRsUISubState.Window_Show);

            // Any non-zero key ends with the attachment cleared and true returned, even when the
            // move to the inventory failed.
            ClearAttatchObject();
            return true;
        }

        Debug.LogWarning("ItemKeep : TargetKey is 0 .");
        return false;
    }

    public bool SaveEditPosition(bool attachObjectClear = false)
    {
        //자식 오브젝트(Ex.침대위쪽 이불)의 경우, 부모 위치를 벗어나는 처리 임시 예외
        if (attachObject != null)
        {
            // Child floor items resting on a parent always count as placeable. Once off their
            // parent they take the normal move check and have both parent keys zeroed, whether or
            // not that check passes.
            if (attachObject.PutonAreaKind == eRsPutonAreaKind.Child && attachObject.ObjectKind == eRsFieldObjectKind.Furniture_Floor)
            {
                //부모위치에 있을 경우 예외처리
                if (attachObject.PutonParent != null)
                {
                    EditAreaCtrl.instance.isItemOnImpossible = false;
                }
                else
                {
                    EditAreaCtrl.instance.isItemOnImpossible = !RsFieldTileMgr.Get.CheckFieldObjectMove(attachObject);

                    //부모를 벗어났을경우에는 부모 키 0으로 만들어줌
                    attachObject.contextData.Parent_ClientKey = 0;
                    attachObject.contextData.Parent_UniqueKey = 0;
                }
            }
            else
            {
                // All other objects are placeable only when the tile manager accepts the move.
                EditAreaCtrl.instance.isItemOnImpossible = !RsFieldTileMgr.Get.CheckFieldObjectMove(attachObject);
            }

            // 잘못된 위치인지 확인
            // 편집시 방에 배치되지않은 가구는 WrongPosition 표시 제거를 위함
            attachObject.contextData.IsWrongPosition = !RsFieldTileMgr.Get.CheckFieldObjectPosition(attachObject, false, attachObject);
        }

        // A missing EditAreaCtrl, or a rejected placement, returns false and leaves the object
        // attached. If nothing is attached but the last result was placeable, the UI is still
        // closed and true is returned.
        if (EditAreaCtrl.instance != null && EditAreaCtrl.instance.isItemOnImpossible == false)
        {
            if (RsUIMode.WindowShopEditCircle.IsShopEdit == false)
            {
                RsUIMode.WindowCircleUI.HideCircleUI();
            }

            //그리드 벽, 바닥 초기화
            RsRoomGridMaker.instance.SetGrid_Wall(false);
            RsRoomGridMaker.instance.SetGrid_Floor(false);

            EditArea.SetActive(false);

            if (attachObject != null)
            {
                // The logical tile coordinate is taken from the dragged world position before
                // GetSaveData collects the data to save.
                attachObject.SetMyCoordByPosition();
                ChangeAlphaOfAttatchObject(1);

                attachObject.SetViewMode();
                attachObject.GetSaveData();

                // By default the object stays attached after saving, so callers that want it
                // released pass true.
                if (attachObjectClear == true)
                {
                    ClearAttatchObject();
                }
            }

            return true;
        }

        return false;
    }

	public void AllEditComplete()
	{
        // Clears the attachment before leaving edit mode, so the final outline and view-mode
        // refresh see no attached object.
        ClearAttatchObject();
        EditModeComplete();
	}

    /// <summary>
    /// Locks wandering under the EditMode flag, which other lock flags do not affect, and despawns
    /// every NPC. EditModeComplete does not respawn them.
    /// </summary>
    public void EditModeStart()
    {
        isEditMode = true;
        RsIndicatorCharMoveMgr.Get.Hide();
        SetWanderingLock(eRsWanderingLock.EditMode, true);
        RsNPCManager.Get.DespawnEveryNPC();
        if (EditModeCommonCtrl.instance != null)
        {
            EditModeCommonCtrl.instance.ShowUI();
        }


    }
    
    public void EditModeComplete()
    {
        isEditMode = false;
        // Lifts only the EditMode lock, so a FlatMode lock set by the view mode stays in force.
        SetWanderingLock(eRsWanderingLock.EditMode, false);

        //그리드 벽, 바닥 초기화
        RsRoomGridMaker.instance.SetGrid_Wall(false);
        RsRoomGridMaker.instance.SetGrid_Floor(false);

        // Every tracked object's outline is switched off, not only the ones SetOutlines turned on.
        IDictionaryEnumerator etor = furnitureDic.GetEnumerator();
        while (etor.MoveNext())
        {
            RsPlacementObject mFurniture = etor.Value as RsPlacementObject;
            mFurniture.SetOutLineActive(false);
        }

        RsUIWindowViewmode.Get.SetViewMode();
    }
    
    /// <summary>
    /// Compares each object's own client key by a linear scan over snapshots. This can differ from
    /// GetFurnitureByClientKey once a dictionary key has been moved without updating the object.
    /// </summary>
    public RsPlacementObject GetGameObjectFromPoolByID(long key)
    {
        RsPlacementObject mCurObj = null;
        for (int i = 0; i < instance.furnitures.Count; ++i)
        {
            RsPlacementObject mGo = instance.furnitures[i].GetComponent<RsPlacementObject>();
            if (mGo.FieldObject_ClientKey == key)
            {
                mCurObj = instance.furnitures[i];
                break;
            }
        }

        return mCurObj;
    }

    /// <summary>
    /// Hides whichever edit windows are showing so they do not cover the dragged object. Without an
    /// attached object the drag is ignored.
    /// </summary>
    public void OnDrag(Vector2 delta)
    {
        if (attachObject != null)
        {
            if (RsUIMode.WindowRoomBottomEdit.CurUIState == RsUIWindow.UIState.Show)
            {
                RsUIMode.WindowRoomBottomEdit.hideEditUI();
            }
            if (RsUIMode.WindowZoneEdit.CurUIState == RsUIWindow.UIState.Show)
            {
                RsUIMode.WindowZoneEdit.hideEditUI();
            }

            OnMouseDrag(attachObject.transform, delta);
        }
    }

    /// <summary>
    /// Converts the UI delta to world units with the pixel size and adds it to the local position.
    /// Each call also adds 30 to local z. For example, delta (2,3) with pixel size s adds (2s, 3s,
    /// 30). An object must be attached.
    /// </summary>
    public void MoveDelta(Vector2 delta)
    {
        delta *= tk2dCamera.UI_PIXELSIZE;
        Vector3 attachedObj = delta; 
        attachedObj.z = 30f;
        attachObject.transform.localPosition += attachedObj;        
    }

    public void RePosition()
    {
        UpdatePosition(ObjectManager.instance.attachObject);
    }

    public void UpdatePosition(RsPlacementObject buildBase)
    {
        if (buildBase == null)
            return;
        
        // buildBase is only null-checked. The conversion is applied to the attached object's
        // transform against buildBase's cached transform.
        CameraCtrl.instance.ConvertWorldToUI(attachObject.transform, buildBase.cachedTransform, new Vector2(0, 0));
    }

    public void OnMouseDown()
    {
        // Seeds the drag origin that OnMouseDrag adds its deltas to, so it must be called before
        // dragging starts. An object must be attached.
        mouseDownScreenPoint = Camera.main.WorldToScreenPoint(attachObject.transform.position);
        selectedFurniture = true;
    }


    /// <summary>
    /// Static scratch coordinates shared by every instance, filled by reference in the
    /// screen-position tile lookup.
    /// </summary>
    private static TileCoord touchCoord = new TileCoord();
    private static TileCoord touchFloorCoord = new TileCoord();
    public void OnMouseDrag(Transform target, Vector2 delta)
    {
        // During the tutorial, dragging can be locked outright. Once the tutorial's target item
        // already sits on its target tile, the object is deselected and stays where it is.
        if (Constants.IsStartTutorial)
        {
            if (RsTutorialManager.GET.LockItemDrag == true)
            {
                return;
            }
            if(attachObject.contextData != null)
            {
                if (RsTutorialManager.GET.TargetItemId == attachObject.contextData.Item_ID
                    && RsTutorialManager.GET.TargetTileCoord.Equals(attachObject.MyCoord) == true)
                {
                    selectedFurniture = false;
                    return;
                }
            }
        }

        // Objects without IsCanMove ignore the drag completely, including the wall-facing and
        // parent checks.
        if ((attachObject.PlaceOption & eRsPlaceOption.IsCanMove) == eRsPlaceOption.IsCanMove)
        {
            // The delta is added to the stored screen point rather than to the snapped position,
            // so the object follows the pointer across tiles. For example, origin (100,200) plus
            // delta (5,-3) gives (105,197), which is stored and converted to world space.
            Vector3 mNextScreenPosition = mouseDownScreenPoint = mouseDownScreenPoint + (Vector3)delta;            
            Vector3 pos = Camera.main.ScreenToWorldPoint(mNextScreenPosition);
            // The edit depth replaces z before the lookup, so the tile search uses the same depth
            // for every drag.
            pos.z = Constants.FURNITURE_ONEDIT_Z;

            RsFieldTileInfo mFieldTileInfo = RsFieldTileMgr.Get.GetTileInfoByWorldPos(pos);
            // The object snaps to the tile under the point. With no tile there it stays put, but
            // the stored screen point still advances.
            if (mFieldTileInfo != null)
                target.position = mFieldTileInfo.position;

            // 방에서 좌우 마루에 위치할 시 방향 전환 처리(벽으로 바짝 붙였을 때 마루 칸으로 처리 2016.11.14)
            AutoSetting_Wall_FrontSide();

			if (attachObject.PutonAreaKind == eRsPutonAreaKind.Child)
			{
            	attachObject.CheckPutOnParent();
			}
        }
    }

    public void MoveCircleUI(GameObject circleUI)
    {
        // Places the circle UI over the attached object's collider centre, using the same
        // conversion as the timer.
        Vector3 mVec3Result = CalcWorldToNguiForCircleUI(attachObject, circleUI);
        circleUI.transform.position = mVec3Result;
    }

    public Vector3 CalcWorldToNguiForCircleUI(RsPlacementObject fur, GameObject target)
    {
        // Projects the collider centre to viewport space with the world camera, then back to world
        // space with the UI camera that renders target's layer, and flattens z to 0. For example,
        // a centre in the middle of the screen gives viewport (0.5,0.5) and the UI camera's
        // central point. A null object returns the zero vector.
        Vector3 mVec3Result = new Vector3();
        if (fur != null)
        {
            Camera mWorldCam = CameraCtrl.instance.MainCamera;
            Camera mUICam = NGUITools.FindCameraForLayer(target.layer);

            mVec3Result = mUICam.ViewportToWorldPoint(mWorldCam.WorldToViewportPoint(fur.GetColliderCenter()));
            mVec3Result.z = 0f;
        }
        return mVec3Result;
    }

    public Vector3 CalcWorldToNguiForCircleUI(int Layer, Vector3 ColliderCenter, GameObject target)
    {
        // Same projection for a given point. The UI camera comes from target's layer, and a null
        // target returns the zero vector.
        Vector3 mVec3Result = new Vector3();
        if (target != null)
        {
            Camera mWorldCam = CameraCtrl.instance.MainCamera;
            Camera mUICam = NGUITools.FindCameraForLayer(target.layer);

            mVec3Result = mUICam.ViewportToWorldPoint(mWorldCam.WorldToViewportPoint(ColliderCenter));
            mVec3Result.z = 0f;
        }
        return mVec3Result;
    }

    public void ChangeAlphaOfAttatchObject(float alpha)
    {
        if (attachObject != null)
        {
            attachObject.SetAlpha(alpha);
        }
    }

    public void showTimer(RsPlacementObject fur)
    {
        // The flag is raised before the timer starts, so closeTimer will stop it later.
        isShowTimer = true;
        RsUIMode.WindowTimerHold.transform.position = CalcWorldToNguiForCircleUI(fur, RsUIMode.WindowTimerHold.gameObject);
        RsUIMode.WindowTimerHold.StartTimer();
    }

    /// <summary>
    /// Same as the overload above, but places the timer at an explicit point and passes on the show
    /// and cool times.
    /// </summary>
    public void showTimer(int layer, Vector3 ColliderCenter, float ShowTime, float CoolTime)
    {
        isShowTimer = true;
        RsUIMode.WindowTimerHold.transform.position = CalcWorldToNguiForCircleUI(layer, ColliderCenter, RsUIMode.WindowTimerHold.gameObject);
        RsUIMode.WindowTimerHold.StartTimer(ShowTime, CoolTime);
    }

    public void closeTimer()
    {
        // Without a matching showTimer call this does nothing, so calling it twice is harmless.
        if (isShowTimer)
        {
            RsUIMode.WindowTimerHold.StopTimer();
            isShowTimer = false;
        }
    }

    /// <summary>
    /// The previous object is taken out of edit mode before the swap, and its layer kind is reset
    /// only after the new one is attached. obj must be non-null, because initViewMode is called on
    /// the attached object without a check.
    /// </summary>
    public void SetAttatchObject(RsPlacementObject obj)
    {
        RsPlacementObject prev = null;

        if (attachObject != null)
        {
            prev = attachObject;
            prev.EditModeOff();
        }
        // Assigning through the property runs its tile and depth recompute for the new selection.
        attachObject = obj;
        if (attachObject != null)
        {
            attachObject.ResetRoomLayerKind();

            //Sprite 의 Depth 수정
            int mDepth = Constants.FURNITURE_ONDRAG_DEPTH;
            // The drag depth lifts the object above the rest while it is held. mDepth is passed by
            // reference, so the callee may change it.
            attachObject.SetSpriteDepth(RsSortingLayer.Field, ref mDepth);

            attachedObjectName = attachObject.name;
        }

        if (prev != null)
        {
            prev.ResetRoomLayerKind();
        }
        attachObject.initViewMode();
    }

    public void ClearAttatchObject()
    {
        // Clearing the last-parent data, alpha and edit state before nulling matters, because
        // afterwards the object can no longer be reached from here. The view-mode refresh at the
        // end runs even when nothing was attached.
        if (attachObject != null)
        {
            attachObject.LastPutonParent = null;
            attachObject.LastParentClientKey = 0;
            attachObject.LastParentUniqueKey = 0;
            attachObject.SetAlpha(1.0f);
            attachObject.EditModeOff();
            attachObject = null;
            // Allows completing the edit again, pairing with the block set in SetEditMode.
            ZenteDex.GameContext.CDEditMode.Get.IsCanEditComplete = true;

            RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.Field, "ObjectManager.ClearAttachObject", true);

            IDictionaryEnumerator etor = furnitureDic.GetEnumerator();
            while (etor.MoveNext())
            {
                RsPlacementObject mFurniture = etor.Value as RsPlacementObject;
                mFurniture.SetOutLineActive(false);
            }
        }
        RsUIWindowViewmode.Get.SetViewMode();
    }

    /// <summary> 방에 배치된 스킨 아이템들을 각각 Zone 에 전달한다. </summary>
    public void SetRoomSkinItems(ZenteDex.GameContext.CDField mField, bool isEditMode)
    {
        // Zone data is always refreshed; the inventory skin slots only in edit mode.
        mField.UpdateZoneData();
        if (isEditMode == true)
        {
            RsUIMode.WindowRoomBottomEdit.SetCurrentSkinsInvenSlot();
        }
    }

    /// <summary> ResetField </summary>
    public void ResetField()
    {
        // Each tracked object is unregistered from the tiles before it is despawned, and only
        // tracked objects are despawned. ClearAllObject despawns the whole pool without
        // unregistering.
        IDictionaryEnumerator etor = furnitureDic.GetEnumerator();
        while (etor.MoveNext())
        {
            RsPlacementObject mFurniture = etor.Value as RsPlacementObject;

            if (RsFieldTileMgr.Get)
            {
                RsFieldTileMgr.Get.UnRegistFieldObject(mFurniture, true);
            }

            ObjectPoolManager.instance.Despawn(mFurniture);
        }

        furnitureDic.Clear();
    }

    /// <summary>
    /// Each of these three helpers sets the UI sub-state and passes the button type that
    /// SetViewMode maps to the same mode: FLAT button for normal, CARPET for flat, NORMAL for
    /// carpet. Their extra lock call changes nothing after SetViewMode has already set the same
    /// lock.
    /// </summary>
    public void SetViewMode_Normal()
    {
        RsUIWindowViewmode.Get.SetSubsState(eRsUISubState.NormalMode);
        SetViewMode(RoomViewModeButtonType.FLAT);
        SetWanderingLock(eRsWanderingLock.FlatMode, false);
    }

    public void SetViewMode_Flat()
    {
        RsUIWindowViewmode.Get.SetSubsState(eRsUISubState.FlatMode);
        SetViewMode(RoomViewModeButtonType.CARPET);
        SetWanderingLock(eRsWanderingLock.FlatMode, true);
    }

    public void SetViewMode_Carpet()
    {
        RsUIWindowViewmode.Get.SetSubsState(eRsUISubState.CarpetMode);
        SetViewMode(RoomViewModeButtonType.NORMAL);
        SetWanderingLock(eRsWanderingLock.FlatMode, false);
    }

    public void SetViewMode(RoomViewModeButtonType type)
    {
        // Only NORMAL view mode shows the field balloons, and only FLAT view mode holds the
        // FlatMode wandering lock.
        switch (type)
        {
            case RoomViewModeButtonType.NORMAL:
                CurrentViewMode = ViewModeType.CARPET;
                if(RsUIPanelFieldBalloon.Get != null)   // 말풍선 숨기기
                    RsUIPanelFieldBalloon.Get.gameObject.SetActive(false);

                SetWanderingLock(eRsWanderingLock.FlatMode, false);
                break;
            case RoomViewModeButtonType.CARPET:
                CurrentViewMode = ViewModeType.FLAT;
                if (RsUIPanelFieldBalloon.Get != null)   // 말풍선 숨기기
                    RsUIPanelFieldBalloon.Get.gameObject.SetActive(false);

                SetWanderingLock(eRsWanderingLock.FlatMode, true);
                break;
            case RoomViewModeButtonType.FLAT:
                CurrentViewMode = ViewModeType.NORMAL;
                if (RsUIPanelFieldBalloon.Get != null)   // 말풍선 보여주기
                    RsUIPanelFieldBalloon.Get.gameObject.SetActive(true);

                SetWanderingLock(eRsWanderingLock.FlatMode, false);
                break;
        }

        // Furniture ViewMode 변경
        for (int i = 0; i < furnitures.Count; ++i)
        {
            RsPlacementObject mPlacementObject = furnitures[i];
            // The attached object always stays in normal mode with its flat tile shown, whatever
            // mode the rest take.
            if (attachObject != null && attachObject.FieldObject_ClientKey == mPlacementObject.FieldObject_ClientKey)
            {
                mPlacementObject.SetNormalMode();
                mPlacementObject.SetFlatTileActive(true);
            }
            else
            {
                // 수확 상태가 아니면 처리하지 않는다.
                if (mPlacementObject.contextData != null)
                {
                    // Collect-farming objects whose farm is not complete are skipped and keep
                    // their current look. Objects without farm data follow the new mode.
                    if (mPlacementObject.contextData.FarmingKind == ZenteDex.GameContext.CDFieldObject.eFarmingKind.CollectFarming)
                    {
                        if (mPlacementObject.contextData.CurrentFarm != null &&
                            mPlacementObject.contextData.CurrentFarm.CurrentStatus != ZenteDex.GameContext.CDFarm.eStatus.Complete)
                        {
                            continue;
                        }
                    }
                }

                switch (type)
                {
                    case RoomViewModeButtonType.NORMAL:
                        mPlacementObject.SetCarpetMode();
                        break;
                    case RoomViewModeButtonType.CARPET:
                        mPlacementObject.SetFlatMode();
                        break;
                    case RoomViewModeButtonType.FLAT:
                        mPlacementObject.SetNormalMode();
                        break;
                }
            }
        }

        // Depth is recomputed once, after every object has changed mode.
        RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.Field, "ObjectManager.SetViewMode", false);
    }

    public Color GetFlatTileColor(ZenteDex.GameData.DBC_ItemData itemData)
    {
        // The whole colour table is fetched on each call. DECOTYPE items are matched by location,
        // floor and wall type, PRODUCETYPE by make type, and any other place type gets black.
        List<ZenteDex.GameData.DBC_FlatColorData> mDatas = ZenteDex.GameData.DBC_FlatColorData.GetAll();
        Color mColor = Color.black;

        switch (itemData.PlaceType)
        {
            case ZenteDex.GameData.Type_ItemPlaceType.DECOTYPE:
                {
                    return GetFlatTileColor(mDatas, itemData.PlaceLocate, itemData.FloorType, itemData.WallType);
                }
            case ZenteDex.GameData.Type_ItemPlaceType.PRODUCETYPE:
                {
                    return GetFlatTileColor(mDatas, itemData.MakeType);
                }
        }

        return mColor;
    }

    public Color GetFlatTileOutLineColor(ZenteDex.GameData.DBC_ItemData itemData)
    {
        List<ZenteDex.GameData.DBC_FlatColorData> mDatas = ZenteDex.GameData.DBC_FlatColorData.GetAll();
        Color mColor = Color.black;
        // Returns the outline colour of the first row whose system type is Max, whatever item is
        // passed, or black when no such row exists.
        for (int i = 0; i < mDatas.Count; ++i)
        {
            ZenteDex.GameData.DBC_FlatColorData data = mDatas[i];
            if (data.fc_SystemType == ZenteDex.GameData.Type_FlatColorSystemType.Max)
            {
                return ConvertColor(data.fc_OutlineColorR, data.fc_OutlineColorG, data.fc_OutlineColorB, data.fc_OutlineColorA);
            }
        }

        return mColor;
    }

    public Color GetFlatTileColor(List<ZenteDex.GameData.DBC_FlatColorData> datas, ZenteDex.GameData.Type_ItemPlaceLocateType placeLocate, ZenteDex.GameData.Type_ItemFloorType floorType, ZenteDex.GameData.Type_ItemWallType wallType)
    {
        Color mColor = Color.black;

        // Floor items match on floor type and wall items on wall type, both only among FCOBJECT
        // rows. Other locations and unmatched types give black.
        if (placeLocate == ZenteDex.GameData.Type_ItemPlaceLocateType.FLOORTYPE)
        {
            for (int i = 0; i < datas.Count; ++i)
            {
                ZenteDex.GameData.DBC_FlatColorData data = datas[i];
                if (data.fc_Type == ZenteDex.GameData.Type_FlatColorType.FCOBJECT && data.fc_FloorType == floorType)
                {
                    return ConvertColor(data.fc_FaceColorR, data.fc_FaceColorG, data.fc_FaceColorB, data.fc_FaceColorA);
                }
            }
        }
        else if (placeLocate == ZenteDex.GameData.Type_ItemPlaceLocateType.WALLTYPE)
        {
            for (int i = 0; i < datas.Count; ++i)
            {
                ZenteDex.GameData.DBC_FlatColorData data = datas[i];
                if (data.fc_Type == ZenteDex.GameData.Type_FlatColorType.FCOBJECT && data.fc_WallType == wallType)
                {
                    return ConvertColor(data.fc_FaceColorR, data.fc_FaceColorG, data.fc_FaceColorB, data.fc_FaceColorA);
                }
            }
        }

        return mColor;
    }

    public Color GetFlatTileColor(List<ZenteDex.GameData.DBC_FlatColorData> datas, ZenteDex.GameData.Type_MakeType makeType)
    {
        Color mColor = Color.black;

        // The first FCOBJECT row for PRODUCETYPE with the same make type wins; no match gives
        // black.
        for (int i = 0; i < datas.Count; ++i)
        {
            ZenteDex.GameData.DBC_FlatColorData data = datas[i];
            if (
                data.fc_Type == ZenteDex.GameData.Type_FlatColorType.FCOBJECT &&
                data.fc_PlaceType == ZenteDex.GameData.Type_ItemPlaceType.PRODUCETYPE &&
                data.fc_MakeType == makeType
                )
            {
                return ConvertColor(data.fc_FaceColorR, data.fc_FaceColorG, data.fc_FaceColorB, data.fc_FaceColorA);
            }
        }

        return mColor;
    }

    public Color GetSystemTileColor(ZenteDex.GameData.Type_FlatColorSystemType systemType)
    {
        Color mColor = Color.black;

        // A failure while reading the table is caught and yields black, so Awake can finish even
        // without colour data.
        try
        {
            List<ZenteDex.GameData.DBC_FlatColorData> mDatas = ZenteDex.GameData.DBC_FlatColorData.GetAll();
            for (int i = 0; i < mDatas.Count; ++i)
            {
                ZenteDex.GameData.DBC_FlatColorData data = mDatas[i];
                if (data.fc_SystemType == systemType)
                {
                    return ConvertColor(data.fc_FaceColorR, data.fc_FaceColorG, data.fc_FaceColorB, data.fc_FaceColorA);
                }
            }
        }
        catch (Exception)
        {
            return mColor;
        }
        return mColor;
    }

    public Color ConvertColor(int r, int g, int b, int a)
    {
        // Maps 0–255 channels to Unity's 0–1 range without clamping. For example, (255, 128, 0,
        // 255) becomes about (1, 0.502, 0, 1).
        return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
    }

    /// <summary> 방 구역 편집 종료 이벤트 시 Collect farm 배치된 가구의 visible 갱신 </summary>
    public void SettingCollectFarmsVisible(ZenteDex.GameContext.CDField cdField, RsFieldTileMgr tileMgr, bool ignoreHarvestDirection = true)
    {
        // For collect-farming objects, the lock zone is set to the object's zone when that zone is
        // locked and to 0 otherwise. The object is then refreshed unless ignoreHarvestDirection is
        // true and its HarvestFarming_Direction status bit is set. With ignoreHarvestDirection
        // false, every such object is refreshed.
        IDictionaryEnumerator etor = furnitureDic.GetEnumerator();
        while (etor.MoveNext())
        {
            RsPlacementObject mFurniture = etor.Value as RsPlacementObject;
            if (mFurniture != null && mFurniture.contextData != null)
            {
                if (mFurniture.contextData.FarmingKind == ZenteDex.GameContext.CDFieldObject.eFarmingKind.CollectFarming)
                {
                    int mZoneID = tileMgr.FindFieldObjectZoneID(mFurniture);
                    if (cdField.IsLockZoneID(mZoneID))
                    {
                        mFurniture.CurrentLockZoneID = mZoneID;
                    }
                    else
                    {
                        mFurniture.CurrentLockZoneID = 0;
                    }

                    if (ignoreHarvestDirection == false || (mFurniture.contextData.ClientStatus & ZenteDex.GameContext.CDFieldObject.eStatus.HarvestFarming_Direction) != ZenteDex.GameContext.CDFieldObject.eStatus.HarvestFarming_Direction)
                    {
                        mFurniture.UpdateByFarmingInfo();
                    }
                }
            }
        }
    }

    // 스킨 편집모드 진입
    public void SetEditSkinMode()
    {
        // Raises the zoom limit and halves the alpha of every placed item that is not a skin, so
        // skins stand out. EndEditSkinMode resets only the flag and the zoom.
        isSkinEditMode = true;
        
        CameraCtrl.instance.SetCameraZoomMax(ZoomMaxType.EDIT_SKIN);

        for (int i = 0; i < furnitures.Count; i++)
        {
            RsPlacementObject rsFurInfo = furnitures[i];
            if (rsFurInfo.dbcItemData.ItemType == ZenteDex.GameData.Ref_ItemType.PLACEITEM)
            {
                if (rsFurInfo.dbcItemData.PlaceType != ZenteDex.GameData.Type_ItemPlaceType.SKINTYPE)
                {
                    rsFurInfo.SetAlpha(0.5f);
                }
            }
        }
    }

    // 스킨 편집모드 종료
    public void EndEditSkinMode()
    {
        isSkinEditMode = false;

        CameraCtrl.instance.RollBackZoom();
    }

    public void SetFarmingCompleteObjAnimation(ZenteDex.GameData.Ref_AnimationLists aniType)
    {
        // Every tracked object gets the animation call; choosing which ones react is left to
        // PlayFarmingCompleteAnimation.
        IDictionaryEnumerator etor = furnitureDic.GetEnumerator();
        while (etor.MoveNext())
        {
            RsPlacementObject mPlacementObject = etor.Value as RsPlacementObject;            
            mPlacementObject.PlayFarmingCompleteAnimation(aniType);
        }
    }

    public void SetFamingAmpouleMode(int ampouleItemId, RsPlacementObject selectedPlacementObject)
    {
        // Only production objects are considered; others keep their alpha. Eligible objects on the
        // selected farm show at full alpha. Ineligible mining objects without an ampoule keep
        // their alpha and each gets its own no-target balloon, and other ineligible objects fade
        // to 0.3.
        for (int i = 0; i < furnitures.Count; i++)
        {
            RsPlacementObject mPlacementObject = furnitures[i];
            if (mPlacementObject.dbcItemData.PlaceType != ZenteDex.GameData.Type_ItemPlaceType.PRODUCETYPE)
            {
                continue;
            }

            if (mPlacementObject.IsPossibleUseAmpoule(ampouleItemId) && mPlacementObject.IsEqualFarm(selectedPlacementObject))
            {
                mPlacementObject.SetAlpha(1.0f);
            }
            else
            {
                if (mPlacementObject.dbcItemData.MakeType == ZenteDex.GameData.Type_MakeType.MINING)
                {
                    if (mPlacementObject.contextData != null && mPlacementObject.contextData.CurrentFarm != null && mPlacementObject.contextData.CurrentFarm.AmpouleItem_ID == 0)
                    {
                        List<ZenteDex.GameContext.CDFieldObject> laterList = new List<ZenteDex.GameContext.CDFieldObject>();
                        laterList.Add(mPlacementObject.contextData);
                        RsUIPanelFieldBalloon.Get.SettingNoTargetUseItemBalloon(laterList);
                    }
                }
                else
                {
                    mPlacementObject.SetAlpha(0.3f);
                }                
            }
        }
    }

    public void EndFarmingAmpouleMode()
    {
		// Reapplying the view mode is how the alpha changes from ampoule mode are undone, then the
		// no-target balloons are removed.
		if( RsUIWindowViewmode.Get != null )
            RsUIWindowViewmode.Get.SetViewMode();

        RsUIPanelFieldBalloon.Get.RemoveBalloon(ZenteDex.GameData.Ref_BalloonIconType.NOTARGETUSEITEM);
    }

    public void SetWanderingLock(eRsWanderingLock lockKind, bool isLock)
    {
        // Sets or clears one flag and keeps the others. For example, EditMode locked plus FlatMode
        // gives EditMode and FlatMode, and unlocking EditMode then leaves FlatMode. Dynamic
        // production objects with context data are told to re-evaluate only when the combined
        // value actually changed.
        eRsWanderingLock mNextLockKind = eRsWanderingLock.None;

        if (isLock == true)
        {
            mNextLockKind = FieldObjectWanderingLock | lockKind;
        }
        else
        {
            mNextLockKind = FieldObjectWanderingLock & (~lockKind);
        }

        if (FieldObjectWanderingLock != mNextLockKind)
        {
            FieldObjectWanderingLock = mNextLockKind;

            for (int i = 0; i < instance.furnitures.Count; ++i)
            {
                RsPlacementObject mDynamic = instance.furnitures[i];

                if (mDynamic.ObjectKind == eRsFieldObjectKind.Produce_Dynamic && mDynamic.contextData != null)
                {
                    mDynamic.UpdateWandering(false);
                }
            }
        }
    }

    public void SetObjectActiveAll(bool active)
    {
        // Objects whose custom option has the IgnorePerformenceOption bit keep their active state.
        // All others, including those with no custom option, are switched.
        if (furnitureDic != null && furnitureDic.Count > 0)
        {
            IDictionaryEnumerator etor = furnitureDic.GetEnumerator();
            while (etor.MoveNext())
            {
                RsPlacementObject mPlacementObj = etor.Value as RsPlacementObject;
                if (mPlacementObj != null)
                {
                    if (mPlacementObj.CustomPlacementOption == 0 || ((mPlacementObj.CustomPlacementOption & eRsPlacementOption.IgnorePerformenceOption) == 0))
                    {
                        mPlacementObj.SetObjectActive(active);
                    }
                }
            }
        }
    }

    /// <summary> 
    /// 초기화시 방의 Zone 가능 정보 셋팅 이후 배치된 모든 가구 정보 체크
    ///  - 방에서 진행되는 강제 코드이므로, 정합성이 맞지않으면 편집이 불가능하다.
    /// </summary>
    public System.Collections.IEnumerator CheckPostionEveryObject()
    {
        // Counts misplaced objects and, if there are any, reports the count through RsUtil and
        // shows one message box with that count. The coroutine then keeps yielding end-of-frame
        // while the box's result is not OK.
        int _checkCount = 0;
        bool mResult = true;
        for (int i = 0; i < furnitures.Count; i++)
        {
            // FURNITURE is not one of the types that open a popup in CheckPositionCorrect, so one
            // summary box replaces per-object popups.
            if (!CheckPositionCorrect(furnitures[i], RsObjectType.FURNITURE))
            {
                _checkCount++;
            }
        }

        if (_checkCount > 0)
        {
            RsUtil.Fabric_KeyValue("CheckPositionCorrect", _checkCount);
            ObjectManager.Fabric_Exception_CheckPositionCorrect("FURNITURE");

            RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Room_Edit_Pos_Failed_Deco, (RsUIMessageBox msgBox, ZenteDex.GameData.Type_MessageBoxResult result) =>
            {
                if (result == ZenteDex.GameData.Type_MessageBoxResult.OK)
                {
                    mResult = true;
                }
                else
                {
                    mResult = false;
                }
            }, _checkCount + string.Empty);
        }

        while (mResult == false)
        {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForEndOfFrame();
    }

    public static void Fabric_Exception_CheckPositionCorrect(string kind)
    {
        // Shared reporting entry so callers outside this class report misplacement under the same
        // name.
        RsUtil.Fabric_Exception("ObjectManager.CheckPositionCorrect", kind, 2);
    }

    /// <summary> 
    /// 대상 오브젝트의 배치 정보 체크
    /// - 농장, 제작대, 식당이 아닐 경우 타입 정보 미입력시 전체 체크
    /// - 타입 정보가 있을 경우, 지정된 팝업 알림 보여줌
    /// - 평탄화 처리된 타일 정보 갱신
    /// </summary>
    public bool CheckPositionCorrect(RsPlacementObject target, RsObjectType type = RsObjectType.MAX)
    {
        // Square, objects without context data and objects that are not movable always pass, so
        // they never count as misplaced.
        if (instance.CurFieldType == FieldType.Square)
        {
            return true;
        }

        if (target.contextData == null)
            return true;

        if (target.contextData.IsMove == false)
            return true;

        // 잘못된 위치인지 확인
        bool mResult = RsFieldTileMgr.Get.CheckFieldObjectPosition(target, true, target);
        if (!mResult)
        {
            ZenteDex.GameData.Ref_MessageBox mMessageBoxType = ZenteDex.GameData.Ref_MessageBox.Max;
            switch (type)
            {
                case RsObjectType.FARMING: mMessageBoxType = ZenteDex.GameData.Ref_MessageBox.Room_Edit_Pos_Failed_Farming; break;
                case RsObjectType.CRAFTING: mMessageBoxType = ZenteDex.GameData.Ref_MessageBox.Room_Edit_Pos_Failed_Crafting; break;
                case RsObjectType.FOOD: mMessageBoxType = ZenteDex.GameData.Ref_MessageBox.Room_Edit_Pos_Failed_Food; break;
            }

            if (mMessageBoxType != ZenteDex.GameData.Ref_MessageBox.Max)
            {
                RsString.MsgBox(mMessageBoxType);
            }
        }

        return mResult;
    }

    public int CalculateWrongPositionPenalty(RsPlacementObject placementObj)
    {
        // Missing objects, context data or item data cost nothing.
        if (placementObj == null || placementObj.contextData == null)
        {
            return 0;
        }
        int mAllPrice = 0;

        ZenteDex.GameData.DBC_ItemData pItemData = placementObj.contextData.ItemData;
        if (pItemData == null)
        {
            return 0;
        }
        // Decoration and non-collect production items that are misplaced cost their DecoPoint, so
        // a misplaced item with DecoPoint 15 returns 15. Correctly placed items, collect-type
        // farms and items with no points return 0.
        if (pItemData.PlaceType == ZenteDex.GameData.Type_ItemPlaceType.DECOTYPE ||
            (pItemData.PlaceType == ZenteDex.GameData.Type_ItemPlaceType.PRODUCETYPE && pItemData.FarmType != ZenteDex.GameData.Type_FarmType.COLLECTTYPE)
            )
        {
            if (pItemData.DecoPoint > 0 && !ObjectManager.instance.CheckPositionCorrect(placementObj, RsObjectType.FURNITURE))
            {
                mAllPrice += pItemData.DecoPoint;
            }
        }

        return mAllPrice;
    }

    public void ConfirmByForce()
    {
    }

    /// <summary> 방안에서 사용중인 스킨 아이템 개수 </summary>
    public int GetUsingSkinItemCount(int itemId)
    {
        int mSkinCount = 0;
        // Counts open zones whose floor or wall skin is the item. A zone using it for both counts
        // once.
        List<int> openZIDs = RsFieldTileMgr.Get.GetOpenZoneIdList();
        for (int i = 0; i < openZIDs.Count; i++)
        {
            int curZid = openZIDs[i];
            ZenteDex.GameContext.CDZone _zone = RsGlobalUserMgr.Get.MyData.Home.GetZone(curZid);
            if (_zone.Skin_Floor.Item_ID == itemId ||
                _zone.Skin_Wall.Item_ID == itemId)
            {
                mSkinCount++;
            }
        }
        return mSkinCount;  // 제한되는 아이템 수보다 더 많을 경우 구역 내 제한 초과 이벤트
    }

    public void CheckWorngPosition(bool isEditMode)
    {
        int mAllPrice = 0;
        // Rewrites the wrong-position mark of every object that has item data, so marks left from
        // earlier checks are replaced.
        for (int i = 0; i < furnitures.Count; i++)
        {
            RsPlacementObject mPlacementObject = furnitures[i];
            if (mPlacementObject.contextData != null && mPlacementObject.contextData.ItemData != null)
            {
                if (!RsFieldTileMgr.Get.CheckFieldObjectPosition(mPlacementObject, true, mPlacementObject))
                {
                    mPlacementObject.contextData.IsWrongPosition = true;
                }
                else
                {
                    mPlacementObject.contextData.IsWrongPosition = false;
                }

                if (mPlacementObject.contextData.ItemData.DecoPoint > 0)
                {
                    mAllPrice += mPlacementObject.contextData.ItemData.DecoPoint;
                }
            }            
        }

        // Outside edit mode the stored user penalty is recalculated; in edit mode the edit-mode
        // decoration score is recalculated instead.
        if(isEditMode == false)
        {
            RsGlobalUserMgr.Get.MyData.UpdateWrongPositionPenaltyPoint();
        }
        else
        {
            ZenteDex.GameContext.CDEditMode.Get.EditMode_CalculateDecoPoint();
        }
    }
}
