/*
 * Represents a piece of placed furniture or production equipment on the room field, driven by a
 * CDFieldObject record that SetContextData binds and whose farm status changes flow back through
 * OnFarmStatusChanged into animations, balloons and visibility. Touch input goes from DownObject,
 * which arms the hold flags, through Update and CheckLongTouch, which time a hold into EditModeOn,
 * to ReleaseObject, which routes a tap to farming windows, character actions or summon NPCs. While
 * ObjectManager holds this object as its attach object, Update recomputes MyCoord each frame and
 * colours the edit outline by placement validity. LoadData must follow SetContextData, because
 * init reads item data that in play mode comes only from the context record. GetSaveData writes
 * position, flip and zone data back into that record.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;

/// <summary>
/// RsFieldObject중 ObjectManager에 의해서 배치되는 Placement Object류는 이 클래스를 Base로 한다.
/// </summary>
[ExecuteInEditMode]
// Unity 함수 수행과 동시에 실행된다.
public class RsPlacementObject : RsFieldObject
{
    /// <summary>
    /// Static scratch coordinate shared by every instance; GetNearPlacementTileCoord writes
    /// candidate positions into it on each probe before testing them.
    /// </summary>
    public static TileCoord tempCoord = new TileCoord();

    /// <summary>
    /// RsPlacementObject의 상태에 따라 표현하도록 설정하는 값
    /// </summary>
    public enum eDisplayState
    {
        /// <summary>
        /// 기본값
        /// 현재 Farming 상태를 기준으로한 기동 설정을 다른 조건이 없는 한 적용한다.
        /// </summary>
        Normal              = 0,

        /// <summary>
        /// 생산 완료에 의해 지정되어야 하는 시작점을 계산해야 하기 때문에 Hide처리
        /// </summary>
        CollectFarm_Hide    = 1,

        /// <summary>
        /// 생산 완료에 의해 지정되어야 하는 시작점을 계산 완료하고 Show처리 하도록 함
        /// 이때부터 등에 농장 박스를 지고 Wandering 하게 된다.
        /// </summary>
        CollectFarm_Show    = 2,

        /// <summary>
        /// CollectFarm_Show 처리를 할 때 연출을 하기 위해 설정
        /// MoveAndComplete의 Callback으로 생산완료 연출을 하고
        /// 연출이 끝나면면 유닛이 배지를 맞고 Wandering 처리를 하게 된다.
        /// </summary>
        CollectFarm_ShowAction  = 3,
    }

    /// <summary>
    /// 컨텍스트 데이터 설정
    /// </summary>
    [System.NonSerialized]
    public CDFieldObject contextData;

    /// <summary>
    /// Fallback key returned by FieldObject_UniqueKey only while contextData is null;
    /// SetContextData and SetContextDataByEditor copy it from the record, and SetContextData(null)
    /// resets it to 0, while ClearContextData leaves it unchanged.
    /// </summary>
    [System.NonSerialized]
    long m_FieldObject_UniqueKey = 0;

    /// <summary>
    /// Fallback key returned by FieldObject_ClientKey while contextData is null; it is kept in step
    /// with m_FieldObject_UniqueKey by the same setters.
    /// </summary>
    [System.NonSerialized]
    long m_FieldObject_ClientKey = 0;

    /// <summary>
    /// Compared with a CDFieldObject's PrefabBundleNameType by IsSameResourceName and
    /// IsSameResourceNameWithPos; nothing in this class assigns it.
    /// </summary>
    [System.NonSerialized]
    public eBundleNameType LoadedBundleNameType;

    /// <summary>
    /// Compared with a CDFieldObject's PrefabName alongside LoadedBundleNameType; a match means the
    /// same prefab could display that record.
    /// </summary>
    [System.NonSerialized]
    public string LoadedPrefabName = string.Empty;

    /// <summary>
    /// Set true by DownObject when the press is accepted and cleared again by CheckLongTouch on
    /// touch end and by ReleaseObject.
    /// </summary>
    [System.NonSerialized]
    bool mIsClickThisITem = false;
    /// <summary>
    /// Backing flag for isHoldThisItem; while it is true, Update keeps polling CheckLongTouch to
    /// measure the hold.
    /// </summary>
    [System.NonSerialized]
    bool mIsHoldThisItem = false;

    /// <summary>
    /// Created once by initFlatTile during LoadData, except in a friend's home; EditModeOn,
    /// EditModeOff, SetFlatMode, SetCarpetMode and UpdateFlatTilePosition dereference it without a
    /// null check, so they assume LoadData has already built it.
    /// </summary>
    [System.NonSerialized]
    public FlatTileCtrl flatTile;

    /// <summary>
    /// Written by SetNormalMode, SetCarpetMode and SetFlatMode; DownObject and ReleaseObject read
    /// it to reject touches on items that the current view mode fades out or flattens.
    /// </summary>
    [System.NonSerialized]
    public ViewModeType CurrentObjectViewMode = ViewModeType.NORMAL;

    /// <summary>
    /// Bit flags consulted by SetSpriteVisibleColor (force white), OnChangeSpawnType (flip in UI)
    /// and GetRoomLayerKind (force carpet layer).
    /// </summary>
    [RsBitMask(typeof(eRsPlacementOption))]
    public eRsPlacementOption CustomPlacementOption = eRsPlacementOption.None;

    // 재배치 불가능 하다면 자신을 한줄 빨간 outline 표시
    public OutlineCtrl outLine;

    // 아이템 드랍
    protected DBC_ItemData mDbcItemData = null;

    // 재배치 가능/불가능을 표시해 줄 인디케이터.
    private RsIndicatorCharMove mIndicatorCharMove = null;

    //Colider는 ObjectManager에서만 접근한다.
    private Collider col, parentColl;
    /// <summary>
    /// Copied from item data by init; GetPositionForFlatTile picks its corner mapping from it and
    /// ObjectFlip passes it to the arrow angle.
    /// </summary>
    [System.NonSerialized]
    public Type_ItemPlaceLocateType placeLocate;     //FlatMode설정을 위해 필요함

    /// <summary>
    /// True after a tap spawned at least one summon NPC for this item; the next tap then despawns
    /// them, and SetDespawn clears it five seconds later.
    /// </summary>
    [System.NonSerialized]
    public bool isSpawnedSummonNPC = false;     //소환 NPC 생성 여부
    /// <summary>
    /// Set while a summon spawn or despawn is in progress so repeated taps cannot toggle again; the
    /// SetNPCSpawn or SetDespawn coroutine clears it after five seconds.
    /// </summary>
    [System.NonSerialized]
    public bool LockSummonNPC = false;
    /// <summary>
    /// Becomes true once LongTouchProcess has entered edit mode for the current hold, which stops
    /// the same hold from also counting as a click.
    /// </summary>
    bool longPressDetected = false;
    /// <summary>
    /// Set on TouchPhase.Began; while true, LongTouchProcess measures pressTime toward the timer
    /// and edit-mode thresholds, and it is consumed when edit mode starts.
    /// </summary>
    bool newTouch = false;

    /// <summary>
    /// Consumed and reset by DownObject: when set and nothing is attached, the press enters edit
    /// mode directly instead of only restoring alpha.
    /// </summary>
    [System.NonSerialized]
    [HideInInspector]
    public bool isSelectFromFlatTile = false;

    /// <summary>
    /// Scratch screen-space point reused by GetPutonFieldObject to turn a world probe position into
    /// a camera ray.
    /// </summary>
    private Vector3 screenRayPos;
    private Vector3 originPosition;

    /// <summary>
    /// Recorded by SetAniState for every non-character state; SetAniStateByFarmingStatus checks it
    /// for Produce_Start so that a Produce1 update does not cut the start animation short.
    /// </summary>
    protected eRsPlacementAnimState LastPlacementAnimState = eRsPlacementAnimState.None;

    /// <summary>
    /// Wandering 상태 여부
    /// 해당 FieldObject가 Wandering 중 날라가거나 하면 다시 Wandering 처리를 해줘야 하므로 그에 대한 처리를 여기서 하고 있다.
    /// </summary>
    private bool IsWanderingMode = false;

    /// <summary>
    /// 미리 계산해 두고 있는 Arrow 위치 정보
    /// </summary>
    private Vector3[] arrowPosArray = null;

    /// <summary>
    /// Cached from the item's PlaceType whenever context data is bound; Max means no record has
    /// been bound yet.
    /// </summary>
    [System.NonSerialized]
    public Type_ItemPlaceType ItemPlaceType = Type_ItemPlaceType.Max;

    /// <summary>
    /// World probe point reused by CheckPutOnParent for the two ray tests against possible parents.
    /// </summary>
    private Vector3 checkputOnRayPos = default(Vector3);
    /// <summary>
    /// Kept across calls as a reusable area-info instance; nothing in this class reads it.
    /// </summary>
    private RsFieldAreaInfo checkPutonAreaInfo = new RsFieldAreaInfo();
    /// <summary>
    /// Receives, through GetPutonFieldObject, the parent tile coordinate hit by the probe ray;
    /// CheckPutOnParent then hands it to CheckPutonChildByExpand.
    /// </summary>
    private TileCoord checkPutonTileCoord = default(TileCoord);
    /// <summary>
    /// Four-corner buffer that GetPositionForFlatTile fills and returns; every caller gets this
    /// same array, so the next call overwrites values a caller is still holding.
    /// </summary>
    private Vector3[] flatTilePosArray = new Vector3[4];

    /// <summary>
    /// 배치 아이템의 Animation 설정 정보
    /// </summary>
    public RsPlacementAnimInfo AnimInfo { get; protected set; }

    /// <summary>
    /// SkelAnim Wandering 설정 Component
    /// </summary>
    public RsSkelAnimWanderInfo WanderInfo { get; protected set; }

    /// <summary>
    /// Constructor
    /// </summary>
    public RsPlacementObject()
        : base()
    {
    }

    /// <summary>
    /// Prefers the live record's key and falls back to the cached field, so the key stays readable
    /// after the record is detached with SetContextData(null) (then 0) or ClearContextData (then
    /// the last value).
    /// </summary>
    public long FieldObject_UniqueKey
    {
        get
        {
            if (contextData != null)
                return contextData.FieldObject_UniqueKey;

            return m_FieldObject_UniqueKey;
        }
    }

    /// <summary>
    /// Same fallback rule as FieldObject_UniqueKey, applied to the client-side key.
    /// </summary>
    public long FieldObject_ClientKey
    {
        get
        {
            if (contextData != null)
                return contextData.FieldObject_ClientKey;

            return m_FieldObject_ClientKey;
        }
    }

    public bool isClickThisItem
    {
        get
        {
            return mIsClickThisITem;
        }
        set
        {
            mIsClickThisITem = value;
        }
    }

    /// <summary>
    /// Reading this also clears the flag whenever no finger is on the screen, so a release that
    /// CheckLongTouch missed cannot leave the object stuck in the held state.
    /// </summary>
    public bool isHoldThisItem
    {
        get
        {
            if (Input.touchCount < 1)
                mIsHoldThisItem = false;

            return mIsHoldThisItem;
        }
        set
        {
            mIsHoldThisItem = value;
        }
    }

    /// <summary>
    /// Editor mode loads and caches item data from PresetItemID, reloading only when the cached id
    /// differs; a PresetItemID of 0 or below keeps whatever is cached. In play mode the value comes
    /// straight from contextData, and with no record the result is null.
    /// </summary>
    public DBC_ItemData dbcItemData
    {
        get
        {
            if (RsUtil.IsEditorMode)
            {
                if (null == mDbcItemData ||
                    mDbcItemData.ItemId != PresetItemID)
                {
                    if (0 < PresetItemID)
                        mDbcItemData = DBC_ItemData.GetData(PresetItemID);
                }

                return mDbcItemData;
            }
            else
            {
                if (contextData != null)
                    return contextData.ItemData;
            }

            // 하드코딩 해야 하는 loader류나 ITEM_ID가 없는 배치물에서는 NULL을 리턴해야 한다.
            return null;
        }
    }

    /// <summary>
    /// eRsFieldObjectKind타입을 정리하여 필요한 eRsPlaceOption 옵션을 리턴하도록 한다. 
    /// </summary>
    public override eRsPlaceOption PlaceOption
    {
        // Builds placement flags from item data for field-spawned objects only; any other spawn
        // type returns 0. Example: a floor item with FloorType CARPETTYPE, IsFloor and IsMove set
        // yields IsCarpet, IsFloor and IsCanMove; a WALLTYPE item yields IsWall instead of any
        // floor flags.
        get
        {
            // 리턴이 0이면 ObjectManager에서 Create에서 선택이 안되므로 강제로 배치 가능 구역을 세팅하도록한다.
            eRsPlaceOption ret = 0;

            if (SpawnType == eRsSpawnType.Field)
            {
                if (null != dbcItemData)
                {
                    // Only NONE and PRODUCETYPE place types get flags; an item of any other place
                    // type gets 0 even though it has data.
                    if (Type_ItemPlaceType.NONE == dbcItemData.PlaceType ||
                        Type_ItemPlaceType.PRODUCETYPE == dbcItemData.PlaceType)
                    {
                        if (Type_ItemPlaceLocateType.WALLTYPE == dbcItemData.PlaceLocate)
                        {
                            ret |= eRsPlaceOption.IsWall;
                        }
                        else
                        {
                            if (Type_ItemFloorType.CARPETTYPE == dbcItemData.FloorType)
                                ret |= eRsPlaceOption.IsCarpet;

                            if (dbcItemData.IsFloor)
                                ret |= eRsPlaceOption.IsFloor;

                            if (dbcItemData.IsGround)
                                ret |= eRsPlaceOption.IsGround;

                            if (dbcItemData.IsFishery)
                                ret |= eRsPlaceOption.IsFishery;

                            if (dbcItemData.IsBeach)
                                ret |= eRsPlaceOption.IsBeach;
                        }

                        // Outside play mode every item counts as movable so the scene can be
                        // arranged in the editor; at runtime the item's IsMove flag decides.
                        if (!Application.isPlaying || dbcItemData.IsMove)
                        {
                            ret |= eRsPlaceOption.IsCanMove;
                        }

                        //컬렉션 농장 아이템의 경우 일단 움직이지 못 하도록 하자
                        if (contextData != null &&
                            contextData.FarmingKind == CDFieldObject.eFarmingKind.CollectFarming &&
                            contextData.CurrentFarm != null && contextData.CurrentFarm.CurrentStatus != CDFarm.eStatus.Complete)
                        {
                            // A collect-farm item whose current farm has not reached Complete is
                            // flagged to skip the move check.
                            ret |= eRsPlaceOption.IgnoreCheckMove;
                        }
                    }
                }
                else if (Application.isPlaying == false)
                {
                    // 에디터 모드에서 Item_ID가 보이지 않는 FieldObject 목록
                    if (eRsFieldObjectKind.Furniture_Wall == ObjectKind)
                    {
                        ret |= eRsPlaceOption.IsWall;
                    }
                    else
                    {
                        if (eRsFieldObjectKind.Furniture_Floor == ObjectKind)
                            ret |= eRsPlaceOption.IsCarpet;

                        // Editor fallback for objects without item data: anything but wall
                        // furniture may go on every floor surface, and Furniture_Floor may also go
                        // on carpet.
                        ret |= eRsPlaceOption.IsFloor;
                        ret |= eRsPlaceOption.IsGround;
                        ret |= eRsPlaceOption.IsFishery;
                        ret |= eRsPlaceOption.IsBeach;
                    }

                    ret |= eRsPlaceOption.IsCanMove;
                }
            }

            // A return of 0 means ObjectManager's create step cannot place the object anywhere.
            return ret;
        }
    }

    public override eRsWalkableKind MyWalkableKind
    {
        get
        {
            // Footprints of at least 2 by 2 tiles use the larger walkable kind; a 2 by 1 or 1 by 3
            // object still reports FieldObject.
            if (2 <= PlaceWidth && 2 <= PlaceHeight)
                return eRsWalkableKind.FieldObject2;

            return eRsWalkableKind.FieldObject;
        }
    }

    public override string StandAnimation
    {
        get
        {
            // Maps the farm's status to the matching production idle clip when both a farm and
            // animation info exist; any other status, such as Ready, falls back to the base stand
            // clip.
            if (contextData != null && contextData.CurrentFarm != null && AnimInfo != null)
            {
                if (contextData.CurrentFarm.CurrentStatus == CDFarm.eStatus.Produce1)
                    return AnimInfo.GetAniName(eRsPlacementAnimState.Produce_Normal_Doing1);

                if (contextData.CurrentFarm.CurrentStatus == CDFarm.eStatus.Produce2)
                    return AnimInfo.GetAniName(eRsPlacementAnimState.Produce_Normal_Doing2);

                if (contextData.CurrentFarm.CurrentStatus == CDFarm.eStatus.Complete)
                    return AnimInfo.GetAniName(eRsPlacementAnimState.Produce_Normal_Complete);
            }

            return base.StandAnimation;
        }
    }

    public override string WalkAnimation
    {
        get
        {
            // Any object with an active farm and animation info walks with the production walk
            // clip, whatever the farm's status.
            if (contextData != null && contextData.CurrentFarm != null && AnimInfo != null)
            {
                return AnimInfo.GetAniName(eRsPlacementAnimState.Produce_Walk);
            }

            return base.WalkAnimation;
        }
    }

    public bool isMove
    {
        get
        {
            // isMove, isSell and isKeep all read from the record and report false when no record
            // is bound; DownObject needs at least one of them true for non-collect items.
            if (contextData != null)
                return contextData.IsMove;

            return false;
        }
    }

    public bool isSell
    {
        get
        {
            if (contextData != null)
                return contextData.IsSell;

            return false;
        }
    }

    public bool isKeep
    {
        get
        {
            if (contextData != null)
                return contextData.IsKeep;
            return false;
        }
    }

    /// <summary>
    /// Characters currently farming at this object; the list drives their sprite depth and z
    /// position so they sort inside this object's depth block.
    /// </summary>
    private List<RsObjectChar> mFarmingActionCharList = new List<RsObjectChar>();
    /// <summary>
    /// Duplicates are ignored. After adding, the whole depth chain is re-run from
    /// MyStartSortingOrder so the new character gets a sorting order right after this object's
    /// sprites.
    /// </summary>
    public void AddFarmingActionChar(RsObjectChar charObj )
    {
        if (!mFarmingActionCharList.Contains(charObj))
        {
            mFarmingActionCharList.Add(charObj);

            if (charObj != null)
                charObj.FarmingTargetPlacementObject = this;

            //depth 재계산
            int currentDepth = MyStartSortingOrder;
            SetSpriteDepth(MyLastSortingLayerName, ref currentDepth);
        }
    }
    
    /// <summary>
    /// Clears the character's back-reference only if it still points here, so a character already
    /// reassigned to another object keeps its new target.
    /// </summary>
    public void RemoveFarmingActionChar(RsObjectChar charObj)
    {
        if( mFarmingActionCharList.Contains(charObj) )
        {
            if (charObj.FarmingTargetPlacementObject == this)
                charObj.FarmingTargetPlacementObject = null;

            mFarmingActionCharList.Remove(charObj);
        }
    }

    /// <summary>
    /// The setter re-runs SetSpriteDepth only when the reference changes, so the indicator is
    /// slotted into, or dropped from, this object's depth range.
    /// </summary>
    public RsIndicatorCharMove IndicatorCharMove
    {
        get
        {
            return mIndicatorCharMove;
        }
        set
        {
            if (mIndicatorCharMove != value)
            {
                mIndicatorCharMove = value;

                //depth 재계산
                int currentDepth = MyStartSortingOrder;
                SetSpriteDepth(MyLastSortingLayerName, ref currentDepth);
            }
        }
    }

    /// <summary>
    /// Returns true only for one hard-coded item id and false for all other items, including
    /// objects with no item data.
    /// </summary>
    public bool IsFarmingActionRowStand
    {
        get 
        {
            // 예외처리 안하고 하드코딩으로 
            // 그물통 farming 하는 chicken 은 사양
            if( dbcItemData != null && dbcItemData.ItemId == 2701 )
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Caches the animation and wander components once; only Produce_Dynamic objects look up wander
    /// info, so StartWandering does nothing for every other kind.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        AnimInfo = gameObject.GetComponent<RsPlacementAnimInfo>();

        // Wandering 할 수 있는 FieldObject의 정보
        if (ObjectKind == eRsFieldObjectKind.Produce_Dynamic)
            WanderInfo = gameObject.GetComponent<RsSkelAnimWanderInfo>();

        //TileManager.cs 에서 Ray로 타일을 제어해야 하므로 비활성화시킨다.
        col = gameObject.GetComponentInChildren<Collider>();

        // The child collider is made a trigger so it does not physically block the tile rays used
        // elsewhere.
        if (col)
            col.isTrigger = true;

        // The root collider is cached separately because the view modes toggle it independently of
        // the child collider.
        parentColl = GetComponent<Collider>();

        // OnAniStateChanged is subscribed here once; it restarts wandering when a walk clip
        // finishes back into stand.
        if( SkelAnimControl != null )
            SkelAnimControl.OnAniStateChanged += OnAniStateChanged;
    }

    /// <summary>
    /// Resets per-use state because the same instance is reused after OnDespawned; without this, a
    /// revived object could start out held, clicked or with its summon lock still set.
    /// </summary>
    public override void OnSpawned()
    {
        base.OnSpawned();

        // Goes through this class's SetSpriteActive override, so sprites stay hidden if a bound
        // record still carries the CollectFarm_Need_PosSetting flag.
        SetSpriteActive(true);

        LastPlacementAnimState = eRsPlacementAnimState.None;

        isClickThisItem = false;
        isHoldThisItem = false;

        isSpawnedSummonNPC = false;
        LockSummonNPC = false;
    }

    public override void OnDespawned()
    {
        // 이 FieldObject가 Despawn되는 처리를 하면서 
        // FarmingActionChar들에 대한 처리도 해줘야 함

        // FarmingActionChar에 대한 처리
        // 우선 인원 수 만큼 List를 복사해두고 원본 List는 삭제
        // 이후에 List를 체크해서 this에 대한 reference가 유지되면 null 처리하도록 한다.
        if (mFarmingActionCharList != null && mFarmingActionCharList.Count > 0)
        {
            // Snapshot the characters and empty the list before clearing their back-references, so
            // later depth passes no longer include them even if one is re-added elsewhere.
            List<RsObjectChar> charListForOnDespawn = new List<RsObjectChar>();

            for (int i = 0; i < mFarmingActionCharList.Count; i++)
            {
                RsObjectChar charObj = mFarmingActionCharList[i];
                charListForOnDespawn.Add(charObj);
            }
            mFarmingActionCharList.Clear();

            for (int i = 0; i < charListForOnDespawn.Count; i++)
            {
                RsObjectChar charObj = charListForOnDespawn[i];
                if (charObj != null && charObj.FarmingTargetPlacementObject == this)
                {
                    charObj.FarmingTargetPlacementObject = null;
                }
            }
        }

        // Assigning null through the setter also re-runs SetSpriteDepth without the indicator.
        IndicatorCharMove = null;

        // Leaves the skeleton on the production start clip, so the next use begins from that
        // state.
        SetAniState(eRsPlacementAnimState.Produce_Start);

        base.OnDespawned();

        // The record is released after base despawn handling; from here on the key properties fall
        // back to the cached fields.
        ClearContextData();

        if (UpgradeEffectObject != null)
        {
            RsUtil.SetActive(UpgradeEffectObject, false);
        }
    }

    /// <summary>
    /// Destroying also unhooks the callbacks, so a record that outlives this object no longer calls
    /// into it.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        ClearContextData();
    }

    /// <summary>
    /// Removes callbacks from the record and its farm only when they are exactly this instance's
    /// handlers; delegate equality compares target and method, so a handler another object
    /// installed on the same record is left in place.
    /// </summary>
    private void ClearContextData()
    {
        if (contextData != null)
        {
            if (contextData.OnStatusChanged == new CDFieldObject._OnStatusChanged(OnFieldObjectStatusChanged))
            {
                contextData.OnStatusChanged = null;
            }

            if (contextData.CurrentFarm != null)
            {
                if (contextData.CurrentFarm.OnStatusChanged == new CDFarm._OnStatusChanged(OnFarmStatusChanged))
                {
                    contextData.CurrentFarm.OnStatusChanged = null;
                }
            }
        }

        // Detaches unconditionally, even when the callbacks belonged to another object.
        contextData = null;
    }

    /// <summary>
    /// Field objects only. With front and back skeletons sharing a start clip, one AniState drives
    /// both; with different clips each skeleton is set directly. With a single skeleton, its start
    /// clip goes through the animation control.
    /// </summary>
    public void InitAnimation()
    {
        if (SpawnType == eRsSpawnType.Field)
        {
            if (SkelFront != null && SkelBack != null)
            {
                // 앞뒤의 스켈레탈이 둘 다 있는 relationType이 FrontBack인 경우
                if (SkelFront.InitAnimationName == SkelBack.InitAnimationName)
                {
                    // 앞뒤의 애니메이션이 같은 경우에는 AniState로 관리할 수 있도록 한다.
                    SkelAnimControl.SetAniState(SkelFront.InitAnimationName, RsSkelAnimControl.ePlayType.AutoSetting,
                                                true, false);
                }
                else
                {
                    // 앞 뒤의 애니메이션이 다를 경우
                    if (SkelFront != null) SkelFront.AnimationName = SkelFront.InitAnimationName;
                    if (SkelBack != null) SkelBack.AnimationName = SkelBack.InitAnimationName;
                }
            }
            else if (SkelFront != null)
            {
                SkelAnimControl.SetAniState(SkelFront.InitAnimationName, RsSkelAnimControl.ePlayType.AutoSetting,
                                            true, false);
            }
            else if (SkelBack != null)
            {
                SkelAnimControl.SetAniState(SkelBack.InitAnimationName, RsSkelAnimControl.ePlayType.AutoSetting,
                                            true, false);
            }
        }
    }

    /// <summary>
    /// Requires dbcItemData to be non-null, which in play mode means contextData is bound. Copies
    /// the footprint from item data only when it differs, then recomputes the area info that
    /// outline, flat tile and zone lookups read.
    /// </summary>
    public void init()
    {
        if (PlaceWidth != dbcItemData.PlaceWidth)
            PlaceWidth = dbcItemData.PlaceWidth;

        if (PlaceHeight != dbcItemData.PlaceHeight)
            PlaceHeight = dbcItemData.PlaceHeight;

        // Must follow the width and height update so the area's start and end coordinates match
        // the new footprint.
        CalculateAreaInfo();

        // Must be set before GetPositionForFlatTile runs; otherwise that method picks the wrong
        // corner mapping or leaves the buffer unfilled.
        placeLocate = dbcItemData.PlaceLocate;

        isSpawnedSummonNPC = false;         //소환 생명체 스폰여부
        LockSummonNPC = false;
    }

    /// <summary>
    /// While editing, the object being placed is always shown normally with its flat tile on; every
    /// other object follows the global view mode.
    /// </summary>
    public void initViewMode()
    {
        // 배치 중 사라지는 버그
        if (ObjectManager.instance.isEditMode &&
            ObjectManager.instance.attachObject == this)
        {
            // 배치 중, 선택된 가구만 Normal로 설정
            SetFlatTileActive(true);
            SetNormalMode();
        }
        else
        {
            SetViewMode();
        }
    }

    /// <summary>
    /// With no ObjectManager the object falls back to normal mode; a view mode outside the three
    /// handled cases changes nothing.
    /// </summary>
    public void SetViewMode()
    {
        if (ObjectManager.instance == null)
        {
            SetNormalMode();
            return;
        }

        switch( ObjectManager.instance.CurrentViewMode )
        {
            case ViewModeType.NORMAL:
            {
                SetNormalMode();
            }
            break;
            case ViewModeType.CARPET:
            {
                SetCarpetMode();
            }
            break;
            case ViewModeType.FLAT:
            {
                SetFlatMode();
            }
            break;
        }
    }
    
    // Update is called once per frame
    protected override void Update()
    {
        // Only field-spawned objects handle hold input, edit feedback and balloon tracking; UI
        // copies skip all of it.
        base.Update();

        if (SpawnType == eRsSpawnType.Field)
        {
            // Reading isHoldThisItem may itself clear the flag when no touch is active.
            if (isHoldThisItem)
                CheckLongTouch();

            if (ObjectManager.instance != null)
            {
                // Edit feedback runs only for the object currently being dragged by ObjectManager,
                // and only once the tile manager exists.
                if (ObjectManager.instance.attachObject == this &&
                    RsFieldTileMgr.Get != null)
                {
                    // 배치 중일 경우 MyCoord를 실시간 조정 세팅
                    SetMyCoordByPosition();

                    // 불가능 표시를 해주기 위한 컨트롤러
                    if (EditAreaCtrl.instance != null)
                    {
                        // Corner points of the occupied area, drawn as the red or green frame; the
                        // wall flag makes the tile manager use wall geometry.
                        Vector3[] rect = RsFieldTileMgr.Get.GetAreaWorldCorners(AreaInfo.WallKind != TileCoord.eWallKind.None,
                                                                                AreaInfo.StartCoord,
                                                                                AreaInfo.EndCoord,
                                                                                1, true);

                        // Floor furniture that can sit on other furniture and already has a parent
                        // is always shown as placeable here, because validity is then decided
                        // against the parent; without a parent it is checked against the field
                        // like any other object.
                        if (PutonAreaKind == eRsPutonAreaKind.Child && 
                            ObjectKind == eRsFieldObjectKind.Furniture_Floor )
                        {
                            // 부모가 있다면 Parent파트에서 체크하도록 무시한다
                            if( PutonParent != null )
                            {
                                EditAreaCtrl.instance.isItemOnImpossible = false;
                            }
                            else
                            {
                                EditAreaCtrl.instance.isItemOnImpossible = !RsFieldTileMgr.Get.CheckFieldObjectMove(this, false);
                            }
                        }
                        else
                        {
                            EditAreaCtrl.instance.isItemOnImpossible = !RsFieldTileMgr.Get.CheckFieldObjectMove(this, false);
                        }

                        // Red frame and disabled tile colour when the spot is invalid, green frame
                        // and edit colour when it is valid; the flat tile may not exist yet, hence
                        // the checks.
                        if (EditAreaCtrl.instance.isItemOnImpossible)
                        {
                            EditAreaCtrl.instance.SetLine(rect, Color.red, Color.red, 0.1f);
                            if (flatTile)
                                flatTile.SetDisableColor();
                        }
                        else
                        {
                            EditAreaCtrl.instance.SetLine(rect, Color.green, Color.green, 0.1f);
                            if (flatTile)
                                flatTile.SetEditModeColor();
                        }

                        // 배치 중일 경우 화살표 Position을 실시간 조정 세팅
                        EditAreaCtrl.instance.SetArrrowsPosition(GetPositionForArrow());
                    }
                }
            }

            // Keeps the floating balloon anchored to the object each frame, for example while it
            // is dragged.
            if (UIBalloonInfo != null)
            {
                UIBalloonInfo.SrcWorldPos = BalloonPosition;
            }
        }
    }

    /// <summary>
    /// Drag deltas on furniture are forwarded to the camera, so dragging over furniture outside
    /// edit mode pans the view.
    /// </summary>
    public void FurnitureDragHandler(Vector2 delta)
    {
        CameraCtrl.instance.OnDragCamera(delta);
    }
    /// <summary>
    /// Turns a hold into edit mode or a tap. Began arms newTouch, Stationary frames feed
    /// LongTouchProcess, and Ended, Canceled or Moved reset all flags and close the timer, so any
    /// finger movement cancels a pending long press. Collect-farm objects, a disabled room edit
    /// mode, or an active edit session end the check early.
    /// </summary>
    private void CheckLongTouch()
    {
        // With no record there is nothing to edit.
        if (contextData == null )
            return;

        // 농장 시설물 편집 모드 사용 여부
        if (ObjectManager.instance.UseRoomEditMode == false)
            return;

        // Collect-farm objects cannot be lifted into edit mode by holding.
        if (contextData.FarmingKind == CDFieldObject.eFarmingKind.CollectFarming)
            return;

        RsInputManager touch = RsInputManager.instance;

        // A touch that starts while ObjectManager is already editing falls to the reset branch
        // instead of being timed.
        if (touch.OnTouch && !ObjectManager.instance.isEditMode)
        {
            // Only these UI modes allow the hold-to-edit gesture; in any other mode the hold is
            // dropped.
            if (RsUIMode.Current == eRsUIMode.RoomEdit ||
                RsUIMode.Current == eRsUIMode.Room ||
                RsUIMode.Current == eRsUIMode.Tutorial ||
                RsUIMode.Current == eRsUIMode.SubRoom_Edit_Menu)
            {
                //new touch
                if (touch.phase == TouchPhase.Began)
                {
                    // A fresh press starts the timing; pressTime from the input manager is
                    // measured against the thresholds in LongTouchProcess.
                    newTouch = true;
                }
                //hold
                else if (touch.phase == TouchPhase.Stationary)
                {
                    // 튜토리얼 중이라면, 진행해야 하는 특정 아이템 길게 터치만 동작하도록 한다.
                    if (Constants.IsStartTutorial == false)
                    {
                        // Outside the tutorial any item can be held; during the tutorial only the
                        // item named by TUTO_LongTouch_TargetItemId is.
                        LongTouchProcess(touch);
                    }
                    else if (Constants.TUTO_LongTouch_TargetItemId == contextData.Item_ID)
                    {
                        LongTouchProcess(touch);
                    }
                }

                //end(up, cancel, leave)
                if (touch.phase == TouchPhase.Ended ||
                    touch.phase == TouchPhase.Canceled ||
                    touch.phase == TouchPhase.Moved)
                {
                    // Moved counts as an end, so sliding the finger aborts the long press.
                    newTouch = false;
                    longPressDetected = false;
                    isClickThisItem = false;
                    isHoldThisItem = false;

                    ObjectManager.instance.closeTimer();
                }
            }
            else
            {
                // Touch held in a UI mode that does not allow editing: clear everything so the
                // next press starts clean.
                newTouch = false;
                longPressDetected = false;
                isClickThisItem = false;
                isHoldThisItem = false;

                ObjectManager.instance.closeTimer();
            }
        }
        else
        {
            // No touch, or edit mode already active: same reset, which also closes any running
            // timer display.
            newTouch = false;
            longPressDetected = false;
            isClickThisItem = false;
            isHoldThisItem = false;

            ObjectManager.instance.closeTimer();
        }
    }
    
    //Hold 터치 했을 때 아이템을 옮길 수 있는 편집모드 진입
    private void LongTouchProcess(RsInputManager touch)
    {
        if (contextData == null)
            return;

        // Example: after a press of just over 0.4 s the progress timer appears and wandering
        // stops; the isShowTimer check keeps the timer from being started again on later frames.
        if (!ObjectManager.instance.isShowTimer && newTouch && touch.pressTime > 0.4f)
        {
            StopWandering();
            ObjectManager.instance.showTimer(this);
        }

        //LONG TAP
        if (newTouch && touch.pressTime > Constants.FIELD_OBJECT_LONG_TOUCH_DURATION)
        {
            // Long press reached: consume the press so the same hold cannot trigger edit mode
            // twice, and mark it so the click branch below is skipped.
            newTouch = false;
            longPressDetected = true;
            ObjectManager.instance.closeTimer();
            // Tells the tutorial manager which item was long-pressed, so tutorial steps can check
            // it.
            if (RsTutorialManager.GET != null)
                RsTutorialManager.GET.LongTouchedItemId = contextData.Item_ID;

            // EditModeOn may still return early, for example if room edit mode is disabled, but
            // the flags above stay consumed.
            EditModeOn();

            // The tutorial target is cleared after one successful long press, so later holds
            // during the tutorial are no longer accepted.
            Constants.TUTO_LongTouch_TargetItemId = 0;
        }

        //CLICK
        if (!newTouch && !longPressDetected)
        {
            //Short 터치 처리
            StartWandering();
            // Reached on a Stationary frame when no Began armed newTouch for this press and no
            // long press happened; the short-touch path restarts wandering once, and re-arming
            // newTouch sends later frames down the long-press timing instead.
            newTouch = true;                //계속해서 New Touch로 할 경우, 자원 생산 시설이 제대로 동작되지 않아서 2 Touch가 발생한다.
            ObjectManager.instance.closeTimer();
        }
    }

    /// <summary>
    /// Lifts the object into drag mode: registers it as ObjectManager's attach object, saves its
    /// position, raises it to the edit z, parents it under ObjectManager, stores its current parent
    /// for RevertPosition, then opens the edit UI. The arrow UI is shown unless the UI mode is
    /// already RoomEdit.
    /// </summary>
    public void EditModeOn()
    {
        if (contextData == null) return;

        if (ObjectManager.instance.UseRoomEditMode == false)
            return;

        // Registering first matters, because Update keys its per-frame edit feedback on
        // attachObject being this object.
        ObjectManager.instance.SetAttatchObject(this);

        //현재 위치저장
        originPosition = this.transform.position;

        // Only z changes, to FURNITURE_ONEDIT_Z, so the lifted object draws over the others while
        // keeping its x and y.
        Vector3 position = gameObject.transform.position;
        position.z = Constants.FURNITURE_ONEDIT_Z;
        this.transform.position = position;

        // Reparenting takes the object out of any parent furniture hierarchy while it is dragged.
        if (transform.parent != ObjectManager.instance.transform)
        {
            transform.parent = ObjectManager.instance.transform;
        }

        bool showArrow = false;
        if (RsUIMode.Current != eRsUIMode.RoomEdit)
        {
            showArrow = true;
        }
        // Needs flatTile, which LoadData creates; the tile gets the edit colour and is shown under
        // the object.
        flatTile.SetEditModeColor();
        SetFlatTileActive(true);

        // Remembers the parent and its keys so RevertPosition can put the object back on it if the
        // edit is cancelled.
        if (PutonParent != null)
        {
            LastPutonParent = PutonParent;
            LastParentClientKey = contextData.Parent_ClientKey;
            LastParentUniqueKey = contextData.Parent_UniqueKey;
        }
        else
        {
            // With no current parent, the object is removed from the child list of any parent
            // remembered from an earlier edit, and the remembered keys are zeroed, so a revert
            // returns it to the floor.
            if (LastPutonParent != null)
                LastPutonParent.DelPutonChild(this);

            LastPutonParent = null;
            LastParentClientKey = 0;
            LastParentUniqueKey = 0;
        }

        // Passes the bound record to ObjectManager's edit mode with the arrow flag worked out
        // above.
        ObjectManager.instance.SetEditMode(null, contextData, true, showArrow);
    }

    /// <summary>
    /// Restores the original tile colour and puts z back to the tile manager's z (0 without one);
    /// position, parent and edit state are left to the caller.
    /// </summary>
    public void EditModeOff()
    {
        flatTile.SetOriginColor();
        Vector3 position = gameObject.transform.position;
        position.z = MyTileMgr != null ? MyTileMgr.gameObject.transform.position.z : 0;
        this.transform.position = position;
    }

    /// <summary>
    /// Field input entry point for a press on this object; the result tells the caller whether the
    /// press was accepted.
    /// </summary>
    public override bool OnDownObject()
    {
        return DownObject();
    }

    /// <summary>
    /// Accepts a press only when the item info window is hidden, no sell or revert message box is
    /// open, and skin editing is off. The result is whether the object is pressable in the current
    /// view mode.
    /// </summary>
    bool DownObject()
    {
        if (contextData == null)
            return false;

        // PopupInfo창이나 말풍선 팝업이 보이는 상황일 때는 DownObject를 할 수 없도록 처리
        if (RsUIMode.WindowItemInfo.CurUIState == RsUIWindow.UIState.Hide &&
            RsUIGlobalCommon.Get.IsHaveMsgBox(Ref_MessageBox.Item_Sell_Ask) == false &&
            RsUIGlobalCommon.Get.IsHaveMsgBox(Ref_MessageBox.Room_EditMode_Revert) == false)
        {
            // 피부 간판 설치 중에는 배치물을 건드리지 못하도록
            if (RsFieldSkinManager.instance != null &&
                RsFieldSkinManager.instance.isShowSkinEdit == true)
                return false;

            // Collect-type farms are always pressable. Other items need at least one of move, sell
            // or keep; in carpet view, wall items and non-carpet floor items are rejected, and in
            // flat view carpet items are rejected. Example: a carpet item pressed in flat view
            // returns false.
            bool isPressable = true;

            if (contextData.ItemData.FarmType == Type_FarmType.COLLECTTYPE)
            {
                isPressable = true;
            }
            else
            {
                if (isMove == false &&
                    isSell == false &&
                    isKeep == false)
                {
                    isPressable = false;
                }

                if (CurrentObjectViewMode == ViewModeType.CARPET)
                {
                    // 하드코딩에 대한 변수 처리
                    if (contextData.ItemData.PlaceLocate == Type_ItemPlaceLocateType.WALLTYPE ||
                        (contextData.ItemData.PlaceLocate == Type_ItemPlaceLocateType.NONE &&
                            contextData.ItemData.FloorType != Type_ItemFloorType.CARPETTYPE))
                    {
                        isPressable = false;
                    }
                }
                else if (CurrentObjectViewMode == ViewModeType.FLAT)
                {
                    if (contextData.ItemData.PlaceLocate == Type_ItemPlaceLocateType.NONE &&
                        contextData.ItemData.FloorType == Type_ItemFloorType.CARPETTYPE)
                    {
                        isPressable = false;
                    }
                }
            }


            // Accepted presses arm both flags, so Update starts timing the hold through
            // CheckLongTouch.
            if (isPressable == true)
            {
                isClickThisItem = true;
                isHoldThisItem = true;

                //편집모드이고 선택한 아이템이 있다.
                if (ObjectManager.instance.isEditMode)
                {
                    // Pressing the object already being dragged forwards the press to
                    // ObjectManager so the drag continues.
                    if (ObjectManager.instance.attachObject != null)
                    {
                        if (ObjectManager.instance.attachObject == this)
                        {
                            ObjectManager.instance.OnMouseDown();
                        }
                    }

                    // Pressing a different object while nothing is attached, once the circle UI
                    // has finished hiding: a press from the flat tile lifts it into edit mode
                    // directly; otherwise only the full alpha is restored, outside the tutorial.
                    if (ObjectManager.instance.attachObject == null)
                    {
                        if (RsUIMode.WindowCircleUI.isOnHideAfter)
                        {
                            if (isSelectFromFlatTile)
                            {
                                EditModeOn();
                            }
                            else
                            {
                                // Tutorial중 배치물 건드릴 때 보여지는것 처리
                                if (!Constants.IsStartTutorial)
                                    SetAlpha(1.0f);
                            }

                            // Cleared after each use, so one flat-tile selection affects only the
                            // press that caused it.
                            isSelectFromFlatTile = false;
                        }
                    }
                }
            }

            return isPressable;
        }

        // A blocking window or message box makes the press fall through as rejected.
        return false;
    }

    /// <summary>
    /// Tries to set this floor furniture onto another piece by ray-probing under the drag position;
    /// on success it takes the parent's keys and tile position, otherwise any parent link is
    /// cleared. The child's flip is assumed to mirror its parent's, so it flips while trying a
    /// parent with another flip and flips back if that parent is rejected.
    /// </summary>
    public void CheckPutOnParent()
    {
        if (contextData == null)
            return;

        bool disposeOk = false;

        // Records the flip of the current parent before anything changes; 'false' when there is no
        // parent.
        bool wasFlip = PutonParent != null ? PutonParent.IsFlip : false;

        if (PutonAreaKind == eRsPutonAreaKind.Child &&       // 뭔가 올라갈 수 있는 녀석이면
            ObjectKind == eRsFieldObjectKind.Furniture_Floor )  // 배치하려는 놈도 Floor용 가구여야 한다.
        {
            // First probe: half a tile toward the tile centre from the ray position, at z = -5 so
            // the ray starts in front of the field.
            checkputOnRayPos = RayPosition;
            checkputOnRayPos += MyTileMgr.TileCenterDir / 2.0f;
            checkputOnRayPos.z = -5.0f;
            RsFieldObject putonObj = GetPutonFieldObject(checkputOnRayPos, ref checkPutonTileCoord);
            if (putonObj == null)
            {
                // Second probe at a quarter-tile offset when the first finds nothing, catching
                // drops near a parent's edge; z is then left as RayPosition's.
                checkputOnRayPos = RayPosition + MyTileMgr.TileCenterDir / 4.0f;
                putonObj = GetPutonFieldObject(checkputOnRayPos, ref checkPutonTileCoord);
            }

            if (putonObj != null)
            {
                // Only placement objects with a bound record can act as parents; any other hit is
                // treated as no parent.
                RsPlacementObject newParent = putonObj as RsPlacementObject;

                if( newParent != null && newParent.contextData != null )
                {
                    // 이 부모에 다시 얹혀질 때는 flip 이 달라질 수 있으므로 flip 을 바꿔준다.
                    if (wasFlip != putonObj.IsFlip) ObjectFlip(setArrow: false);

                    TileCoord resultFirstCoord = new TileCoord();
                    // The parent decides whether this object's footprint fits at the hit tile; on
                    // success resultFirstCoord holds the first tile the child would occupy.
                    bool bCanPutOnParent = newParent.CheckPutonChildByExpand(this, checkPutonTileCoord, ref resultFirstCoord);
                    
                    if (bCanPutOnParent)
                    {
                        // Link both ways: the runtime parent reference and the persistent parent
                        // keys in the record, so GetSaveData and LoadData reproduce it.
                        PutonParent = putonObj;
                        contextData.Parent_ClientKey = newParent.FieldObject_ClientKey;
                        contextData.Parent_UniqueKey = newParent.FieldObject_UniqueKey;

                        // Snaps to the parent's surface position for the accepted tile and adopts
                        // that tile as MyCoord.
                        RayPosition = PutonParent.GetPutonPosByTileCoord(resultFirstCoord);
                        MyCoord = resultFirstCoord;

                        // Field depth is re-sorted because the child must now draw relative to its
                        // new parent.
                        RsFieldDepthChecker.SettingDepth(
                            RsFieldDepthChecker.eSettingDepthOption.Field,
                            "RsFieldTimeMgrInspector.FieldObjectMove");

                        disposeOk = true;

                        return;
                    }

                    // Rejected by this parent: undo the temporary flip so the orientation matches
                    // the one before the check.
                    if (wasFlip != putonObj.IsFlip) ObjectFlip(setArrow: false);
                }
            }
        }
        
        if( disposeOk == false )
        {
            // Leaving a flipped parent flips the child back to the field orientation.
            if (wasFlip) ObjectFlip(setArrow: false);

            PutonParent = null;
            contextData.Parent_ClientKey = 0;
            contextData.Parent_UniqueKey = 0;
        }
    }

    /// <summary>
    /// Turns a world point into a camera ray through its screen position and asks the tile manager
    /// for a puton area; fills the tile coordinate by reference and returns the hit object or null.
    /// </summary>
    RsFieldObject GetPutonFieldObject(Vector3 checkputOnRayPos, ref TileCoord checkPutonTileCoord)
    {
        // Screen z is set to -5 before building the ray; the ray's direction comes from the screen
        // x and y.
        screenRayPos = Camera.main.WorldToScreenPoint(checkputOnRayPos);
        screenRayPos.z = -5;

        Ray nowRay = Camera.main.ScreenPointToRay(screenRayPos);
        return MyTileMgr.RayCastToPutonArea(nowRay, true, ref checkPutonTileCoord);
    }

    /// <summary>
    /// During the tutorial, releases are limited to the tutorial's target item, and are refused
    /// while its camera is still moving; outside the tutorial every release goes straight to
    /// ReleaseObject.
    /// </summary>
    public override bool OnReleaseObject(bool isCancel = false)
    {
        if (Constants.IsStartTutorial)
        {
            if (RsTutorialManager.GET != null)
            {
                // 길게 터치하는 경우 강제 배치되는 경우가 있어서 분리 처리
                if (RsTutorialManager.GET.CurrentCompleteType == TCompleteType.NONE || RsTutorialManager.GET.CurrentCompleteType == TCompleteType.LONG_TOUCH)
                {
                    // A release during the tutorial camera move is refused so the tutorial keeps
                    // control of the view.
                    if (RsTutorialManager.GET.OnCameraMoving)
                    {
                        return false;
                    }
                    else
                    {
                        // Reports the touched item to the tutorial, which compares it with what
                        // the current step expects.
                        RsTutorialManager.GET.TouchedItemId = dbcItemData.ItemId;
                    }
                }
            }
            // Any other item released during the tutorial returns false without any action.
            if (Constants.TUTO_TargetItemId == dbcItemData.ItemId || Constants.TUTO_LongTouch_TargetItemId == dbcItemData.ItemId)
            {
                // 배치 진행중 배치물 건드리며 그 함수 호출됨..
                // 건물 고르기, 길게터치 도중에는 타켓 아이템 초기화 안 하도록
                if (RsTutorialManager.GET.CurrentCompleteType != TCompleteType.HARVEST && RsTutorialManager.GET.CurrentCompleteType != TCompleteType.LONG_TOUCH)
                {
                    // The target is cleared once used, except during harvest and long-touch steps,
                    // which need it for further touches.
                    Constants.TUTO_TargetItemId = 0;
                }
                return ReleaseObject(isCancel);
            }
            return false;
        }
        else
        {
            return ReleaseObject(isCancel);
        }

    }



    /// <summary>
    /// Finishes a tap or drag. It clears the hold state, may lift the object into edit mode, then
    /// routes the tap by farming kind: base farms open selection, progress or harvest UI; collect
    /// and taming objects walk the room character; edible items ask the server; other furniture
    /// starts a character action or toggles summon NPCs. Returns whether the release was consumed.
    /// </summary>
    private bool ReleaseObject(bool isCancel)
    {
        if (contextData == null) 
            return false;

        // 피부 간판 설치 중에는 배치물을 건드리지 못하도록
        if (RsFieldSkinManager.instance != null &&
            RsFieldSkinManager.instance.isShowSkinEdit == true)
            return false;

        // Same view-mode rules as DownObject, without the move, sell or keep requirement, so a
        // press that was accepted is normally also releasable.
        bool isReleasable = true;

        if (contextData.ItemData.FarmType == Type_FarmType.COLLECTTYPE)
        {
            isReleasable = true;
        }
        else if (CurrentObjectViewMode == ViewModeType.CARPET)
        {
            if (contextData.ItemData.PlaceLocate == Type_ItemPlaceLocateType.WALLTYPE ||
                (contextData.ItemData.PlaceLocate == Type_ItemPlaceLocateType.NONE &&
                contextData.ItemData.FloorType != Type_ItemFloorType.CARPETTYPE))
            {
                isReleasable = false;
            }
        }
        else if (CurrentObjectViewMode == ViewModeType.FLAT)
        {
            if (contextData.ItemData.PlaceLocate == Type_ItemPlaceLocateType.NONE &&
                contextData.ItemData.FloorType == Type_ItemFloorType.CARPETTYPE)
            {
                isReleasable = false;
            }
        }

        if (isReleasable == false)
        {
            return false;
        }

        // Ending the hold here stops Update from polling CheckLongTouch on later frames.
        isClickThisItem = false;
        isHoldThisItem = false;

        ObjectManager.instance.closeTimer();

        // When nothing is attached the object is drawn fully opaque again, undoing any fade from a
        // press.
        if (ObjectManager.instance.attachObject == null)
        {
            SetAlpha(1f);
        }

        // Any shortcut balloon is dismissed on every accepted release.
        RsUIPanelFieldBalloon.Get.RemoveBalloon(Ref_BalloonIconType.SHORTCUT);

        // Becomes true when the release opened a window, sent a request, or started an action,
        // telling the caller that the release was consumed.
        bool RunMsgBox = false;

        // In edit mode, tapping a movable object, when not cancelling, picks it up if nothing else
        // is attached.
        if (ObjectManager.instance.isEditMode &&
            (PlaceOption & eRsPlaceOption.IsCanMove) == eRsPlaceOption.IsCanMove &&
            isCancel == false)
        {
            if( ObjectManager.instance.attachObject == null )       // 선택된 오브젝트가 없을 때만 진입해
            {
                if (RsUIMode.WindowCircleUI.isOnHideAfter)
                {
                    EditModeOn();
                    // The zone edit window is given the zone id of this object's zone, or -1 when
                    // the zone lookup fails.
                    if (RsUIMode.WindowZoneEdit.IsShowWindow)
                    {
                        CDZone cdZone = RsGlobalUserMgr.Get.MyData.Home.GetZoneByUniqueKey(contextData.Zone_UniqueKey);
                        int zoneID = (cdZone != null) ? cdZone.Zone_ID : -1;
                        RsUIMode.WindowZoneEdit.OnReleaseObject(zoneID);
                    }
                }
            }

            
            // The edit toolbars are switched to their edit layout only while edit mode is still on
            // after the steps above.
            if (ObjectManager.instance.isEditMode)     // 대상이 없을 때 UI를 false 시켜버리면 안 돼!!
            {
                // 하단 배치 편집 버튼
                if (RsUIMode.WindowRoomBottomEdit.CurUIState == RsUIWindow.UIState.Show)
                {
                    RsUIMode.WindowRoomBottomEdit.showEditUI(false);
                }

                // 좌상단 하우스 방 타이틀
                if(RsUIMode.WindowZoneEdit.CurUIState == RsUIWindow.UIState.Show)
                {
                    RsUIMode.WindowZoneEdit.showEditUI();
                }
            }

            // Clears ObjectManager's selected-furniture flag after every edit-mode tap on a
            // movable object.
            ObjectManager.instance.selectedFurniture = false;
        }

        // Taps, as opposed to cancels, get the gameplay response below; this runs only outside
        // edit mode and without the hold timer showing.
        if (isCancel == false)
        {
            if (ObjectManager.instance.isEditMode == false && ObjectManager.instance.isShowTimer == false && contextData != null)
            {
                // Base farms first centre the camera on their target transform, or on the object
                // itself, over 0.4 s.
                if (contextData.FarmingKind == CDFieldObject.eFarmingKind.BaseFarming)
                {
                    if( CameraTargetTrans != null )
                        CameraCtrl.instance.MoveTweenToTarget(CameraTargetTrans.gameObject, 0.4f );
                    else
                        CameraCtrl.instance.MoveTweenToTarget(gameObject, 0.4f);

                    // In a friend's home a base farm only sends a visit heart request instead of
                    // opening farm UI.
                    if (ObjectManager.instance.isFriendHome)
                    {
                        RunMsgBox = true;
                        RsRequest.Do_Visiting_Heart(this);
                    }
                    //농장 선택
                    else if (contextData.CurrentFarm.CurrentStatus == CDFarm.eStatus.Ready)
                    {
                        // 튜토리얼 중에는 완료 터치시 UI window 매니저가 동작하지 않도록 강제 처리
                        if(Constants.IsStartTutorial && RsTutorialManager.GET.CurrentCompleteType == TCompleteType.HARVEST)
                        {
                            return false;
                        }

                        // Ready farm: item-using farms open the item farming list, other farm
                        // types the regular farm list.
                        if (contextData.ItemData.FarmType == Type_FarmType.USEITEMTYPE)
                        {
                            RsUIMode.WindowItemFarmingBottomList.ShowFarmSelect(this);
                        }
                        else    // RESERVETYPE 포함
                        {
                            RsUIMode.WindowFarmingBottomList.ShowFarmSelectList(this);
                        }
                        // Consumed, so the generic character action below does not run too.
                        RunMsgBox = true;
                    }
                    //농장 진행
                    else if (contextData.CurrentFarm.CurrentStatus == CDFarm.eStatus.Produce1 ||
                             contextData.CurrentFarm.CurrentStatus == CDFarm.eStatus.Produce2)
                    {
                        // 튜토리얼 중에는 완료 터치시 UI window 매니저가 동작하지 않도록 강제 처리
                        if (Constants.IsStartTutorial && RsTutorialManager.GET.CurrentCompleteType == TCompleteType.HARVEST)
                        {
                            return false;
                        }

                        // Open farming UI is closed first so the progress window does not stack on
                        // top of it.
                        if (RsUIMode.Current == eRsUIMode.Farming )
                            RsUIMode.End(RsUIMode.Current, RsUIMode.eOption.useWindowTask);

                        // Reserve farm types reopen the selection list so more production can be
                        // queued; all others show progress or the ampoule choice.
                        if (contextData.ItemData != null )
                        {
                            if ( contextData.ItemData.FarmType == Type_FarmType.RESERVETYPE ||
                                 contextData.ItemData.FarmType == Type_FarmType.RESERVEUSEITEMTYPE)
                            {
                                RsUIMode.WindowFarmingBottomList.ShowFarmSelectList(this);
                            }
                            else
                            {
                                ShowFarmingInfo();
                            }
                        }
                        else
                        {
                            // ItemData가 없음
                            ShowFarmingInfo();
                        }

                        // The farm's skeleton switches to the matching select clip and the room
                        // character to its farming-select pose.
                        RunMsgBox = true;

                        // 생산시는 일시 정지 상태로 변경
                        if (contextData.CurrentFarm.CurrentStatus == CDFarm.eStatus.Produce1)
                            SetAniState(eRsPlacementAnimState.Produce_Select_Doing1, true);
                        else
                            SetAniState(eRsPlacementAnimState.Produce_Select_Doing2, true);

                        // 캐릭터도 일시 정지 상태로 변경
                        SetAniState(eRsPlacementAnimState.Char_Farming_Select);
                    }
                    //농장 수확
                    else if (contextData.CurrentFarm.CurrentStatus == CDFarm.eStatus.Complete)
                    {
                        // Any open farming or ampoule UI is closed before the gather tool is
                        // shown.
                        if (RsUIMode.Current == eRsUIMode.Farming || RsUIMode.Current == eRsUIMode.Farming_Ampoule)
                            RsUIMode.End(RsUIMode.Current, RsUIMode.eOption.useWindowTask);

                        // Marked consumed before the window opens, so even a farm without item
                        // data counts as handled.
                        RunMsgBox = true;

                        if (contextData.ItemData != null)
                        {
                            if (contextData.ItemData.FarmType == Type_FarmType.RESERVETYPE ||
                                contextData.ItemData.FarmType == Type_FarmType.RESERVEUSEITEMTYPE)
                            {
                                RsUIMode.WindowFarmingBottomList.ShowFarmSelectList(this);
                            }
                            else
                            {
                                RsUIMode.WindowMenuGatherTool.ShowFarmGatherTool(this);
                            }
                        }
                        else
                        {
                            // ItemData가 없음
                            RsUIMode.WindowMenuGatherTool.ShowFarmGatherTool(this);
                        }
                    }
                }
                else if (contextData.FarmingKind == CDFieldObject.eFarmingKind.CollectFarming &&
                    ObjectManager.instance.isFriendHome == false)
                {
                    // In the square, collect objects walk the room character to them; on arrival,
                    // the object moves to a fresh gather tile.
                    if (ObjectManager.instance.isSquare)
                    {
                        RsObjectHandler charHandler = RsObjectHandler.UniqueRoomCharHandler;
                        if (charHandler != null && charHandler.CharObj != null && ObjectKind != eRsFieldObjectKind.Furniture_Floor && RsFieldTileMgr.Get != null)
                        {
                            TileCoord nearSurroundCoord = new TileCoord();
                            bool isExactMatch = false;

                            // Looks for the tile next to this object nearest the character;
                            // isExactMatch is filled too but not used on this path.
                            FindNearSurroundCoord(charHandler.CharObj.MyWalkableKind, charHandler.CharObj.MyCoord, ref nearSurroundCoord, ref isExactMatch);
                            RsFieldArea fieldArea = GetCurrentFieldArea();

                            if(fieldArea != null)
                            {
                                RsUISetNonAtlasName sceneInfo = fieldArea.gameObject.GetComponent<RsUISetNonAtlasName>();

                                // The cut-scene background comes from the field area's non-atlas
                                // name, with a fixed fallback name when none is set.
                                if(sceneInfo != null && sceneInfo.m_nonAtlasName.Length > 0)
                                {
                                    RsUIMode.WindowPetTamBg.SetCutScene(sceneInfo.m_nonAtlasName);
                                }
                                else
                                {
                                    RsUIMode.WindowPetTamBg.SetCutScene("CutSceneBg_04");
                                }
                            }

                            // The callback runs after the character arrives; it draws a new gather
                            // coordinate and repositions the object there.
                            charHandler.MoveAndComplete(nearSurroundCoord, delegate() {
                                // 광장 파티클이 각 타일의 독립된 위치를 가지도록 새 위치를 받아온다.
                                List<TileCoord> newPots = RsFieldTileMgr.Get.GetNewGatherFarmTileCoords(ZenteDex.GameData.Type_GatherFarmType.FORESTCOLLECT, 1);
                                // An empty or null result leaves the object where it is.
                                if (newPots != null && newPots.Count > 0)
                                {
                                    if (contextData != null)
                                    {
                                        contextData.baseTileCoord_X = newPots[0].x;
                                        contextData.baseTileCoord_Y = newPots[0].y;
                                        // Re-derives MyCoord and the world position from the
                                        // updated record coordinates.
                                        SetPositionByMyCoord();
                                    }
                                }

                            }
                            );
                        }
                    }
                    else
                    {
                        // Outside the square a collect object opens the gather tool only when its
                        // farm is complete; any other status leaves RunMsgBox false, so the
                        // generic action path below runs.
                        if (RsUIMode.Current == eRsUIMode.Farming || RsUIMode.Current == eRsUIMode.Farming_Ampoule)
                            RsUIMode.End(RsUIMode.Current, RsUIMode.eOption.useWindowTask);

                        if (contextData.CurrentFarm.CurrentStatus == CDFarm.eStatus.Complete)
                        {
                            RunMsgBox = true;
                            RsUIMode.WindowMenuGatherTool.ShowFarmGatherTool(this);
                        }
                    }
                }
                else if (contextData.FarmingKind == CDFieldObject.eFarmingKind.TamingFarming && ObjectManager.instance.isSquare)
                {
                    // Taming objects in the square only walk the room character next to them;
                    // RunMsgBox stays false, so the generic action path also runs.
                    RsObjectHandler charHandler = RsObjectHandler.UniqueRoomCharHandler;
                    if (charHandler != null && charHandler.CharObj != null && ObjectKind != eRsFieldObjectKind.Furniture_Floor && RsFieldTileMgr.Get != null)
                    {
                        TileCoord nearSurroundCoord = new TileCoord();
                        bool isExactMatch = false;

                        FindNearSurroundCoord(charHandler.CharObj.MyWalkableKind, charHandler.CharObj.MyCoord, ref nearSurroundCoord, ref isExactMatch);
                        charHandler.Move(nearSurroundCoord);
                    }
                }
                // 일반 가구에 대한 행동 처리
                // 식물 우선순위
                else if ( contextData.ItemData.Eatable && ObjectManager.instance.isFriendHome == false)
                {
                    // Edible items ask the server for their stock; the reply is handled elsewhere.
                    RsRequest.Do_GetFoodInfoOne(contextData.FieldObject_UniqueKey);
                    RunMsgBox = true;
                }
            }
            
            // During the tutorial's long-touch step every release counts as consumed, so no
            // character action starts.
            if ( Constants.IsStartTutorial && RsTutorialManager.GET != null && RsTutorialManager.GET.CurrentCompleteType == TCompleteType.LONG_TOUCH )
            {
                RunMsgBox = true;
            }
            else if ( ObjectManager.instance.isEditMode == false && ObjectManager.instance.isShowTimer == false && RunMsgBox == false)
            {
                //전시 ActionCtrl 설정
                RsObjectHandler charHandler = RsObjectHandler.UniqueRoomCharHandler;
                // Generic furniture: the room character walks to the nearest adjacent tile and
                // uses one of the object's action points. Floor furniture is excluded.
                if (charHandler != null && charHandler.CharObj != null && ObjectKind != eRsFieldObjectKind.Furniture_Floor && RsFieldTileMgr.Get != null)
                {
                    TileCoord nearSurroundCoord = new TileCoord();
                    bool isExactMatch = false;

                    // nearSurroundCoord is the adjacent tile closest to the character;
                    // isExactMatch reports whether such a tile was found exactly.
                    FindNearSurroundCoord(charHandler.CharObj.MyWalkableKind, charHandler.CharObj.MyCoord, ref nearSurroundCoord, ref isExactMatch);
                    // Rebuilds the action controllers before asking which ones are usable.
                    InitActionCtrls();

                    // Copied into a new list so the used controller can be removed without
                    // changing the object's own set.
                    List<RsFieldActionCtrl> actionCtrlList = new List<RsFieldActionCtrl>(GetUsableActionCtrls());
                    if (actionCtrlList.Count > 0)
                    {
                        // The chosen controller is removed afterwards, so the friend character or
                        // summon NPCs cannot pick the same spot.
                        RsFieldActionCtrl actionCtrl = GetRandomUsableActionCtrl(actionCtrlList);
                        actionCtrl.DoActionStart(charHandler, nearSurroundCoord, isExactMatch);

                        actionCtrlList.Remove(actionCtrl);

                        //朋友 有两个角色，把剩余的给朋友用
                        if (ObjectManager.instance != null && ObjectManager.instance.isFriendHome)
                        {
                            // In a friend's home the friend character takes a second free
                            // controller, or, with none left, walks near the first character.
                            RsObjectHandler friendCharHandler = RsObjectHandler.UniqueRoomFriendHandler;
                            if (friendCharHandler != null && friendCharHandler.CharObj != null)
                            {
                                if (actionCtrlList.Count > 0)
                                {
                                    TileCoord nearSurroundCoord2 = new TileCoord();
                                    bool isExactMatch2 = false;

                                    FindNearSurroundCoord(friendCharHandler.CharObj.MyWalkableKind, friendCharHandler.CharObj.MyCoord, ref nearSurroundCoord2, ref isExactMatch2);

                                    RsFieldActionCtrl actionCtrl2 = GetRandomUsableActionCtrl(actionCtrlList);
                                    actionCtrl2.DoActionStart(friendCharHandler, nearSurroundCoord2, isExactMatch2);
                                }
                                else
                                {
                                    // The friend moves toward a walkable tile near the player's
                                    // target; if none is found, it stays put.
                                    TileCoord nearWalkableCoord;
                                    if(RsFieldTileMgr.Get.GetNearWalkableTileCoord(eRsWalkableKind.CharObject, nearSurroundCoord, friendCharHandler.CharObj.MyCoord ,5, 30, out nearWalkableCoord))
                                    {
                                        friendCharHandler.Move(nearWalkableCoord, null, 0.5f);
                                    }
                                }
                            }
                        }
                        // actionCtrlList에 여백이 있을 경우에만 소환 NPC 동작 처리
                        else if (actionCtrlList.Count > 0 && RsNPCManager.Get!= null && RsNPCManager.Get.SpawnedSummonNPCList.Count > 0)
                        {
                            // Outside a friend's home, spare action points go to the already
                            // spawned summon NPCs, which sit on them.
                            RsNPCManager.Get.SetSummonNPCActionWithActionCtrl(ZenteDex.GameData.Type_SummonNpcActionType.SIT2, this, actionCtrlList);
                        }
                    }
                    else if (isExactMatch == true)
                    {
                        // With no usable action point but an exact neighbouring tile, the
                        // character just walks there, and the friend character follows nearby.
                        charHandler.Move(nearSurroundCoord);

                        //朋友 有两个角色，把剩余的给朋友用
                        if (ObjectManager.instance != null && ObjectManager.instance.isFriendHome)
                        {
                            RsObjectHandler friendCharHandler = RsObjectHandler.UniqueRoomFriendHandler;
                            if (friendCharHandler != null && friendCharHandler.CharObj != null)
                            {
                                TileCoord nearWalkableCoord;
                                if (RsFieldTileMgr.Get.GetNearWalkableTileCoord(eRsWalkableKind.CharObject, nearSurroundCoord, friendCharHandler.CharObj.MyCoord, 5, 30, out nearWalkableCoord))
                                {
                                    friendCharHandler.Move(nearWalkableCoord);
                                }
                            }
                        }
                    }
                    else
                    {
                        // With neither, the character plays the don't-move animation.
                        charHandler.SettingStartAnimInfo( Constants.DONT_MOVE_ANIMATION );
                    }

                    // Summon toggle, own home only: the first tap spawns the item's summon NPCs,
                    // the next tap despawns them, and the lock blocks toggling until the
                    // five-second coroutine ends.
                    if (ObjectManager.instance.isFriendHome == false
                        && contextData.ItemData != null
                        && contextData.ItemData.IsSummonNpc)
                    {
                        List<int> summonnpcList = new List<int>(contextData.ItemData.SummonNpcIdArray);

                        //소환 잠금 체크
                        if (LockSummonNPC == false)
                        {
                            //생성 안된 상태
                            if (isSpawnedSummonNPC == false)
                            {
                                // Spawning needs none of these NPC ids present, either as summons
                                // or as ordinary NPCs, and the summon count below
                                // SUMMON_NPC_MAX_COUNT.
                                if (RsNPCManager.Get.CheckSummonNPCSpawned(contextData.ItemData.SummonNpcIdArray) == false
                                    && RsNPCManager.Get.CheckNPCSpawned(contextData.ItemData.SummonNpcIdArray) == false)
                                {
                                    //카운트 체크
                                    if (RsNPCManager.Get.SpawnedSummonNPCList.Count < Constants.SUMMON_NPC_MAX_COUNT)
                                    {
                                        // The lock is taken before spawning so a second tap during
                                        // the spawn is ignored.
                                        LockSummonNPC = true;

                                        //생성
                                        int spawnCnt = 0;
                                        for (int i = 0; i < summonnpcList.Count; i++)
                                        {
                                            int npcId = summonnpcList[i];
                                            // Zero entries in the id array are skipped.
                                            if (npcId == 0)
                                            {
                                                continue;
                                            }
                                            if (RsNPCManager.Get.SpawnedSummonNPCList.ContainsKey(npcId) == false)
                                            {
                                                // Only ids not already in the summoned list are
                                                // spawned; each one spawns at tile (4, 4) with this
                                                // furniture's client key attached.
                                                spawnCnt++;
                                                //가구의 clientKey 를 넘겨준다.
                                                RsNPCManager.Get.SpawnSummonNPC(npcId, new TileCoord(4, 4), contextData.FieldObject_ClientKey);
                                            }
                                        }
                                        // If every id was skipped, nothing is spawned, so the next
                                        // tap tries to spawn again instead of despawning.
                                        isSpawnedSummonNPC = (spawnCnt > 0);
                                        //말풍선 관리자
                                        RsUIPanelFieldBalloon.Get.SetRemoveFlagAll(Constants.SUMMON_NPC_SPAWN);
                                        // The spawn and despawn balloons are flagged and removed
                                        // together, so no stale NPC balloon remains after the
                                        // toggle.
                                        RsUIPanelFieldBalloon.Get.SetRemoveFlagAll(Constants.SUMMON_NPC_DESPAWN);
                                        RsUIPanelFieldBalloon.Get.DoRemoveByFlag(Constants.SUMMON_NPC_SPAWN);
                                        RsUIPanelFieldBalloon.Get.DoRemoveByFlag(Constants.SUMMON_NPC_DESPAWN);

                                        // The coroutine refreshes balloons and releases the lock
                                        // after five seconds.
                                        StartCoroutine(SetNPCSpawn());
                                    }
                                }
                            }
                            else
                            {
                                // Despawn branch: lock, clear NPC balloons, despawn every listed
                                // id including zeros, then clear isSpawnedSummonNPC five seconds
                                // later.
                                LockSummonNPC = true;
                                //말풍선 관리자
                                RsUIPanelFieldBalloon.Get.SetRemoveFlagAll(Constants.SUMMON_NPC_SPAWN);
                                RsUIPanelFieldBalloon.Get.SetRemoveFlagAll(Constants.SUMMON_NPC_DESPAWN);
                                RsUIPanelFieldBalloon.Get.DoRemoveByFlag(Constants.SUMMON_NPC_SPAWN);
                                RsUIPanelFieldBalloon.Get.DoRemoveByFlag(Constants.SUMMON_NPC_DESPAWN);
                                //소환 해제
                                for (int i = 0; i < summonnpcList.Count; i++)
                                {
                                    int npcId = summonnpcList[i];
                                    RsNPCManager.Get.DespawnSummonNPC(npcId);
                                }
                                StartCoroutine(SetDespawn());
                            }
                        }
                    }

                    // Any attempt on the generic path counts as consumed, even if no action or
                    // move started.
                    RunMsgBox = true;
                }
            }
            else
            {
                // In edit mode or while the timer shows, a tap is consumed without any gameplay
                // response.
                RunMsgBox = true;
            }
        }

        // A cancelled release returns false unless the edit-mode branch above already set the
        // flag, which it never does.
        return RunMsgBox;
    }

    /// <summary>
    /// Waits five seconds before refreshing summon balloons and releasing the toggle lock.
    /// </summary>
    IEnumerator SetNPCSpawn()
    {
        yield return new WaitForSeconds(5f);

        RsUIPanelFieldBalloon.Get.UpdateSummonNPCBalloon();
        LockSummonNPC = false;
    }

    /// <summary>
    /// isSpawnedSummonNPC is cleared only after the delay, so a tap during that time is still
    /// blocked by the lock.
    /// </summary>
    IEnumerator SetDespawn()
    {
        yield return new WaitForSeconds(5f);
        isSpawnedSummonNPC = false;

        RsUIPanelFieldBalloon.Get.UpdateSummonNPCBalloon();
        LockSummonNPC = false;
    }

    /// <summary>
    /// The ampoule window gets the first chance; the farm progress window opens only when it
    /// declines.
    /// </summary>
    private void ShowFarmingInfo()
    {
        if( RsUIMode.WindowAmpouleBottomList.ShowAmpouleSelect(this) == false)
        {
            RsUIMode.WindowFarmingProgress.ShowFarmInfo(this);
        }
    }

    /// <summary>
    /// Delayed variant: closes farming UI at once, waits, then shows the info and pauses the farm
    /// and character animations.
    /// </summary>
    private IEnumerator ShowFarmingInfo( float delay )
    {
        //event창 또는 제작창이 열린 상태에서 농장 블럭을 터치시 event창 또는 제작창이 먼저 닫히도록 해야한다.
        if (RsUIMode.Current == eRsUIMode.Farming)
            RsUIMode.End(RsUIMode.Current, RsUIMode.eOption.useWindowTask);

        yield return new WaitForSeconds(delay);

        ShowFarmingInfo();

        // Any status other than Produce1, including a missing record, selects the Doing2 clip.
        if (contextData != null && contextData.CurrentFarm.CurrentStatus == CDFarm.eStatus.Produce1)
            SetAniState(eRsPlacementAnimState.Produce_Select_Doing1, true);
        else
            SetAniState(eRsPlacementAnimState.Produce_Select_Doing2, true);

        // 캐릭터도 일시 정지 상태로 변경
        SetAniState(eRsPlacementAnimState.Char_Farming_Select);
    }

    /// <summary>
    /// Keeps the current in-game RGB and replaces only alpha; example: SetAlpha(0.3f) fades the
    /// object to 30% opacity.
    /// </summary>
    public void SetAlpha(float a)
    {
        Color newColor = GetSpriteVisibleColor(eVisibleColor.InGame);
        newColor.a = a;

        SetSpriteVisibleColor(eVisibleColor.InGame, newColor);
    }

    /// <summary>
    /// Moves the object to the tile stored in its record; without a record nothing changes.
    /// </summary>
    public void SetPositionByMyCoord()
    {
        if (contextData == null)
            return;

        // The record's base tile, not the current transform, is treated as the position to show.
        MyCoord = new TileCoord(contextData.baseTileCoord_X, contextData.baseTileCoord_Y);

        this.transform.position = RsFieldTileMgr.Get.GetWorldPosByTileCoord(MyCoord, eRsFieldZValue.Object);

        // 위치 변경을 하면 화살표도 변경해야 함 
        UpdateArrowTransformPosition();
    }

    /// <summary>
    /// Samples the tile under the transform shifted by TileCenterDir; skipped while the object sits
    /// on a parent, whose own coordinates apply.
    /// </summary>
    public void SetMyCoordByPosition()
    {
        if (RsFieldTileMgr.Get && PutonParent == null)
            MyCoord = RsFieldTileMgr.Get.GetTileCoordByWorldPos(this.transform.position + RsFieldTileMgr.Get.TileCenterDir,
                                                                true);
    }

    /// <summary>
    /// 배치 시작 전 상태로 되돌린다.
    /// </summary>
    public void RevertPosition()
    {
        // Cancels a drag: detaches from any parent acquired during the drag, restores flip and
        // tile from the record, then goes back to the parent remembered by EditModeOn or onto the
        // floor under ObjectManager.
        if (contextData != null)
        {
            if(PutonParent != null)
            {
                PutonParent.DelPutonChild(this);
                PutonParent = null;

                contextData.Parent_ClientKey = 0;
                contextData.Parent_UniqueKey = 0;
            }

            // The record's flip counts as the committed orientation, undoing flips made while
            // dragging.
            IsFlip = contextData.isFlip;

            MyCoord = new TileCoord(contextData.baseTileCoord_X, contextData.baseTileCoord_Y);

            // With no remembered parent the object is reparented to ObjectManager and placed on
            // the field tile.
            if( LastPutonParent == null )
            {
                transform.parent = ObjectManager.instance.transform;
                this.transform.position = RsFieldTileMgr.Get.GetWorldPosByTileCoord(MyCoord, eRsFieldZValue.Object);
            }
            else
            {
                // Re-links the remembered parent and its keys; the transform parent is left
                // unchanged on this path.
                PutonParent = LastPutonParent;
                contextData.Parent_ClientKey = LastParentClientKey;
                contextData.Parent_UniqueKey = LastParentUniqueKey;

                this.transform.position = PutonParent.GetPutonPosByTileCoord(MyCoord);
            }
        }
    }

    /// <summary>
    /// Toggles the flip. With setArrow the edit arrows are repositioned and re-angled, so
    /// EditAreaCtrl must exist. Always returns true.
    /// </summary>
    public bool ObjectFlip(bool setArrow = true)
    {
        IsFlip = !IsFlip;  // 뒤집어

        if (setArrow)      // 화살표 업로드를 원하느냐?
        {
            EditAreaCtrl.instance.SetArrrowsPosition(GetPositionForArrow());
            EditAreaCtrl.instance.SetArrowAngle(placeLocate, IsRealFlip);
        }

        return true;
    }

    /// <summary>
    /// Returns midPoint unchanged.
    /// </summary>
    public Vector3 CorrectPosition(Vector3 midPoint)
    {
        return midPoint;
    }

    /// <summary>
    /// Tests placement at another tile by setting MyCoord, asking the tile manager, then restoring
    /// the previous coordinate.
    /// </summary>
    public bool CheckFieldObjectMove(TileCoord coord, bool includeInActive)
    {
        TileCoord backUpMyCoord = MyCoord;
        MyCoord = coord;

        bool result = MyTileMgr.CheckFieldObjectMove(this, includeInActive);
        MyCoord = backUpMyCoord;

        return result;
    }

    //배치 불가능하다면 배치 가능한 가장 가까운 좌표 1개를 찾는다.
    public bool GetNearPlacementTileCoord(TileCoord firstCoord, int maxFindSide, ref TileCoord resultCoord)
    {
        // Checks firstCoord, then rings 1 to maxFindSide around it in the order top row, left
        // column, right column, bottom row. Ring i has 8i tiles. Example with maxFindSide 1: base,
        // then (x-1,y-1), (x,y-1), (x+1,y-1), (x-1,y), (x+1,y), (x-1,y+1), (x,y+1), (x+1,y+1).
        // With no fit, resultCoord is firstCoord and false is returned.
        TileCoord baseCoord = firstCoord;

        //우선 배치 가능한지 체크해 본다.
        if (CheckFieldObjectMove(baseCoord, false))
        {
            resultCoord = baseCoord;
            return true;
        }

        // maxFindSide 0 or below tests only firstCoord.
        for (int i = 1; i <= maxFindSide; i++)
        {
            //Top Side
            for (int j = -i; j <= i; j++)
            {
                // Top row spans the full ring width, from x-i to x+i, at y-i, corners included.
                tempCoord.x = baseCoord.x + j;
                tempCoord.y = baseCoord.y - i;

                if (CheckFieldObjectMove(tempCoord, false))
                {
                    resultCoord = tempCoord;
                    return true;
                }
            }

            //Left Side
            for (int j = -(i - 1); j <= (i - 1); j++)
            {
                // Side columns run from y-(i-1) to y+(i-1), so the corners already tested in the
                // top and bottom rows are skipped.
                tempCoord.x = baseCoord.x - i;
                tempCoord.y = baseCoord.y + j;

                if (CheckFieldObjectMove(tempCoord, false))
                {
                    resultCoord = tempCoord;
                    return true;
                }
            }

            //Right Side
            for (int j = -(i - 1); j <= (i - 1); j++)
            {
                tempCoord.x = baseCoord.x + i;
                tempCoord.y = baseCoord.y + j;

                if (CheckFieldObjectMove(tempCoord, false))
                {
                    resultCoord = tempCoord;
                    return true;
                }
            }

            //Bottom Side
            for (int j = -i; j <= i; j++)
            {
                // Bottom row at y+i closes the ring, corners included.
                tempCoord.x = baseCoord.x + j;
                tempCoord.y = baseCoord.y + i;

                if (CheckFieldObjectMove(tempCoord, false))
                {
                    resultCoord = tempCoord;
                    return true;
                }
            }
        }

        // Nothing fit: the caller gets the starting coordinate back with a false result.
        resultCoord = baseCoord;

        return false;
    }


    /// <summary>
    /// Writes the zone group ids of the first and last occupied tiles, and the start zone's unique
    /// key, into the record.
    /// </summary>
    private void UpdateCoordData()
    {
        TileCoord startCoord = GetFirstTileCoordinate();
        TileCoord endCoord = GetLastTileCoordinate();

        // 대충은 부모에 배치되면 이 값은 update 해줄 필요가 없다.
        if ( null != PutonParent )
        {
            // An object on a parent uses its parent's footprint for the zone lookup.
            startCoord = PutonParent.GetFirstTileCoordinate();
            endCoord = PutonParent.GetFirstTileCoordinate();
        }

        // The end lookup gets the start zone so that, where areas overlap, it favours the start's
        // zone.
        int currentStartZoneID = GetZoneByFirstTileCoord(startCoord, AreaInfo.WallKind);
        int currentEndZoneID = GetZoneByLastTileCoord(endCoord, AreaInfo.WallKind, currentStartZoneID);

        if (contextData != null)
        {
            DBC_ZoneList dbcZoneList = null;

            // Zone id 0 or below, or a zone missing from the table, gives group id 0.
            if (currentStartZoneID > 0)
            {
                dbcZoneList = DBC_ZoneList.GetData(currentStartZoneID);
                contextData.startZone_GroupID = dbcZoneList != null ? dbcZoneList.ZoneGroupId : 0;
            }
            else
            {
                contextData.startZone_GroupID = 0;
            }
            
            if (currentEndZoneID > 0)
            {
                dbcZoneList = DBC_ZoneList.GetData(currentEndZoneID);
                contextData.endZone_GroupID = dbcZoneList != null ? dbcZoneList.ZoneGroupId : 0;
            }
            else
            {
                contextData.endZone_GroupID = 0;
            }

            // The zone unique key always comes from the start zone, even when the end tile reports
            // another zone.
            contextData.Zone_UniqueKey = RsGlobalUserMgr.Get.MyData.Home.GetZoneUniqueKey(currentStartZoneID);
        }
    }

    // Child 클래스들 중에 디폴트 구현보다 더 자세하게 연산하는 클래스가 없어서
    // Start, End를 한번에 하던 기능을 Start / End를 따로 리턴하는 함수로 확장해 놨음
    protected int GetZoneByFirstTileCoord(TileCoord coord, TileCoord.eWallKind wallKind)
    {
        // Returns the control zone of the first area at the tile whose wall kind matches; with no
        // tile manager or no match it returns 0.
        if (null == MyTileMgr)
            return 0;


        // Only floor, wall and region areas are searched.
        List<RsFieldArea> areaList = MyTileMgr.CheckInAreas(coord, true, false, new eRsFieldAreaKind[]
                                                                   {
                                                                       eRsFieldAreaKind.Floor,
                                                                       eRsFieldAreaKind.Wall,
                                                                       eRsFieldAreaKind.RegionFloor,
                                                                       eRsFieldAreaKind.RegionWall,
                                                                   }
                                                            );

        for (int i = 0; i < areaList.Count; i++)
        {
            RsFieldArea area = areaList[i];

            // Matching wall kind keeps a wall item from being assigned to the floor zone under it,
            // and the reverse.
            if (area.Info.WallKind == wallKind)
            {
                return area.MyControlZoneID;
            }
        }

        return 0;
    }

    /// <summary>
    /// Like the first-tile lookup, but with the third flag set to true.
    /// </summary>
    protected int GetZoneByLastTileCoord(TileCoord coord, TileCoord.eWallKind wallKind, int startZoneID)
    {
        if (null == MyTileMgr)
            return 0;


        List<RsFieldArea> areaList = MyTileMgr.CheckInAreas(coord, true, true, new eRsFieldAreaKind[]
                                                                   {
                                                                       eRsFieldAreaKind.Floor,
                                                                       eRsFieldAreaKind.Wall,
                                                                       eRsFieldAreaKind.RegionFloor,
                                                                       eRsFieldAreaKind.RegionWall,
                                                                   }
                                                            );

        // A single area is accepted whenever its wall kind matches; with several, only one in the
        // same zone as the start qualifies. Example: an end tile in two overlapping areas of zones
        // 3 and 5 with start zone 3 yields 3; with start zone 7 it yields 0.
        if (areaList.Count == 1)
        {
            if (areaList[0].Info.WallKind == wallKind)
            {
                return areaList[0].MyControlZoneID;
            }
        }
        else
        {
            for (int i = 0; i < areaList.Count; i++)
            {
                RsFieldArea area = areaList[i];

                if (area.Info.WallKind == wallKind && startZoneID == area.MyControlZoneID)
                {
                    return area.MyControlZoneID;
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// Returns the first area of any kind that contains MyCoord, or null.
    /// </summary>
    public RsFieldArea GetCurrentFieldArea()
    {
        List<RsFieldArea> areaList = MyTileMgr.CheckInAreas(MyCoord, true, true, null);

        if (areaList != null && areaList.Count > 0)
        {
            if (areaList[0] != null)
            {
                return areaList[0];
            }
            return null;
        }

        return null;
    }

    /// <summary>
    /// Writes the current first tile, flip and zone data into the record, then does the same for
    /// each child placed on this object, recursively.
    /// </summary>
    public void GetSaveData()
    {
        if (contextData != null)
        {
            // The saved base coordinate is the footprint's first tile, which SetPositionByMyCoord
            // and LoadData read back.
            contextData.SetBaseTileCoord(GetFirstTileCoordinate());
            contextData.isFlip = IsFlip;    // 유저의 실제 데이터에 뒤집힘 상태 보관

            UpdateCoordData();
        }

        // Children that are not placement objects are skipped.
        if (mPutonChildArray != null)
        {
            for (int i = 0; i < mPutonChildArray.Length; ++i)
            {
                RsPlacementObject childObj = mPutonChildArray[i] as RsPlacementObject;
                if (childObj != null)
                {
                    childObj.GetSaveData();
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the object from its record: footprint and area info first, then flip and position
    /// (on a parent or on the field), food display, zone data, the flat tile or arrows, and finally
    /// the view mode.
    /// </summary>
    public void LoadData()
    {
        RsFieldLoadingDebug.FunctionBegin("RsPlacementObject.LoadData");
        RsFieldLoadingDebug.FunctionBegin("RsPlacementObject.LoadData.init");
        // init dereferences item data, so a record must already be bound in play mode.
        init();
        RsFieldLoadingDebug.FunctionEnd("RsPlacementObject.LoadData.init");

        if (contextData != null)
        {
            // Flip is restored before placement so position and area use the saved orientation.
            IsFlip = contextData.isFlip;

            // Parent가 있으면 Parent에 맞추고 없으면 Stand에 맞춘다.
            if (contextData.Parent_UniqueKey != 0)
            {
                RsFieldLoadingDebug.FunctionBegin("RsPlacementObject.LoadData.PutonParent");

                // On a parent, MyCoord is in the parent's puton tile space, not field tiles.
                MyCoord = new TileCoord(contextData.baseTileCoord_X, contextData.baseTileCoord_Y);
                // The parent is looked up by unique key, so it must already be loaded.
                PutonParent = ObjectManager.instance.GetFurnitureByFieldObjectUniqueKey(contextData.Parent_UniqueKey);
                if (PutonParent != null)
                {
                    // Position on the parent's surface for the saved tile.
                    RayPosition = PutonParent.GetPutonPosByTileCoord(MyCoord);
                }
                else
                {
                    // 악의적인 경우를 대비해서 고정 값이 아닌 일반적인 부모배치 상태가 아닐 때는 고정시키고 버무린다.
                    contextData.Parent_ClientKey = 0;
                    // With no such parent the parent keys are cleared, so the next save stores the
                    // object as free-standing.
                    contextData.Parent_UniqueKey = 0;
                }

                RsFieldLoadingDebug.FunctionEnd("RsPlacementObject.LoadData.PutonParent");
            }
            else
            {
                RsFieldLoadingDebug.FunctionBegin("RsPlacementObject.LoadData.SetPositionByMyCoord");
                // Free-standing objects take their field tile and world position from the record.
                SetPositionByMyCoord();
                RsFieldLoadingDebug.FunctionEnd("RsPlacementObject.LoadData.SetPositionByMyCoord");
            }

            //식물 재고 정보 표시 시점 확인을 로딩 단계에서 수행
            if( contextData.ItemData != null )
            {
                // Edible items show the empty-food drawing when RemainCount is 0 or below, and the
                // normal drawing otherwise.
                if( contextData.ItemData.Eatable )
                {
                    if( contextData.RemainCount <= 0 )
                    {
                        CurrentDrawKind = eRsFieldObjectDrawKind.FoodEmpty;
                    }
                    else
                    {
                        CurrentDrawKind = eRsFieldObjectDrawKind.Normal;
                    }
                }
            }

            RsFieldLoadingDebug.FunctionBegin("RsPlacementObject.LoadData.UpdateCoordData");
            // Zone group ids are refreshed from the loaded position.
            UpdateCoordData();
            RsFieldLoadingDebug.FunctionEnd("RsPlacementObject.LoadData.UpdateCoordData");
        }

        // The flat tile is built on the first load only; later loads just refresh the edit arrows.
        if (flatTile == null)
        {
            RsFieldLoadingDebug.FunctionBegin("RsPlacementObject.LoadData.initFlatTile");
            // Objects in a friend's home get no flat tile.
            if (ObjectManager.instance.CurFieldType != FieldType.FriendHome)
            {
                initFlatTile();
            }
            RsFieldLoadingDebug.FunctionEnd("RsPlacementObject.LoadData.initFlatTile");
        }
        else
        {
            RsFieldLoadingDebug.FunctionBegin("RsPlacementObject.LoadData.SetArrrowsPosition");
            if (EditAreaCtrl.instance != null)
            {
                EditAreaCtrl.instance.SetArrrowsPosition(GetPositionForArrow());
            }
            RsFieldLoadingDebug.FunctionEnd("RsPlacementObject.LoadData.SetArrrowsPosition");
        }

        RsFieldLoadingDebug.FunctionBegin("RsPlacementObject.LoadData.initViewMode");
        // Applies the current view mode, or the normal mode for the object being dragged.
        initViewMode();
        RsFieldLoadingDebug.FunctionEnd("RsPlacementObject.LoadData.initViewMode");

        RsFieldLoadingDebug.FunctionEnd("RsPlacementObject.LoadData");
    }

    private void initFlatTile()
    {
        // Loads the shared flat tile prefab and attaches it at the object's origin with unit
        // scale.
        GameObject go = (GameObject)Instantiate(RsUtil.ResourcesLoad("Etc/FlatTile", eBundleNameType.Etc));
        
        go.transform.parent = transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        
        // Counts every flat tile created.
        FlatTileCtrl.Make_Count++;
        
        flatTile = go.GetComponentInChildren<FlatTileCtrl>();
        flatTile.furniture = this;

        // Sizes the tile to the object's kind and footprint, then colours it from the record.
        flatTile.SetFlatTile(ObjectKind, PlaceWidth, PlaceHeight);
        flatTile.SetTileColor(contextData);

        go.SetActive(true);

        // Starts in the original colour and unsorted layer; visibility is set later by the view
        // mode.
        flatTile.SetOriginColor();
        flatTile.SetLayerKind(RsFieldDepthChecker.eLayerKind.NoSetting);
    }

    #region # override functions
    
    /// <summary>
    /// With the IngameVisibleColorIsWhite flag, every requested tint, alpha included, becomes
    /// opaque white, so fades such as SetAlpha(0.3f) do not apply.
    /// </summary>
    public override void SetSpriteVisibleColor(eVisibleColor kind, Color newVisibleColor)
    {
        // CustomPlacementOption 옵션을 통해서 반투명한 객체의 투명도 처리를 무시하도록 한다.
        // 이미 색변화가 들어갔는데 다시 색변화를 들어가면 색이 변하는 문제 처리
        if ((CustomPlacementOption & eRsPlacementOption.IngameVisibleColorIsWhite) == eRsPlacementOption.IngameVisibleColorIsWhite)
            newVisibleColor = Color.white;

        base.SetSpriteVisibleColor(kind, newVisibleColor);
    }

    /// <summary>
    /// While the record is waiting for a collect-farm position, the sprites stay hidden whatever is
    /// requested.
    /// </summary>
    public override void SetSpriteActive(bool active)
    {
        bool setActive = active;
        if (contextData != null &&
            ((contextData.ClientStatus & CDFieldObject.eStatus.CollectFarm_Need_PosSetting) == CDFieldObject.eStatus.CollectFarm_Need_PosSetting) )
            setActive = false;

        base.SetSpriteActive(setActive);
    }

    /// <summary>
    /// Assigns this object a block of sorting orders. Example with depth 100: flat tile and outline
    /// sort at 100, base sprites and skeletons start at 101, then the farming characters and the
    /// indicator follow in turn; MyLastSortingOrder records the last used value, and the caller's
    /// next object starts FIELD_OBJECT_SPRITE_DEPTH_GAP above it.
    /// </summary>
    public override void SetSpriteDepth(string sortinglayerName, ref int depth)
    {
        // The start order and layer are remembered so AddFarmingActionChar and the
        // IndicatorCharMove setter can re-run this pass from the same place.
        MyStartSortingOrder = depth;
        MyLastSortingLayerName = sortinglayerName;
        
        if (flatTile != null)
        {
            int flatDepth = depth;
            // Floor-level flat objects in the floor-furniture layer put their flat tile on the
            // FieldFlat layer so it draws with the other flat tiles.
            if (IsFlatFloor && SpawnType == eRsSpawnType.Field && LastApplyRoomLayerKind == RsFieldDepthChecker.eLayerKind.Furniture_Floor)
                flatTile.SetSpriteDepth(RsSortingLayer.FieldFlat, ref flatDepth);
            else
                flatTile.SetSpriteDepth(sortinglayerName, ref flatDepth);
        }

        if (outLine != null)
        {
            if (IsFlatFloor && SpawnType == eRsSpawnType.Field && LastApplyRoomLayerKind == RsFieldDepthChecker.eLayerKind.Furniture_Floor)
                outLine.SetSortingOrder(RsSortingLayer.FieldFlat, depth);
            else
                outLine.SetSortingOrder(sortinglayerName, depth);
        }
        
        // 기본 sprite에 대한 depth
        depth++;

        // skelAnim에 대한 depth
        base.SetSpriteDepth(sortinglayerName, ref depth);

        //FarmingCharaObj에 대한 처리
        if (mFarmingActionCharList != null)
        {
            // Each farming character is handed the running counter, so it sorts after this
            // object's own sprites.
            for (int i = 0; i < mFarmingActionCharList.Count; i++)
            {
                RsObjectChar charObj = mFarmingActionCharList[i];
                charObj.SetSpriteDepth(sortinglayerName, ref depth);
            }
        }

        if (null != IndicatorCharMove)
        {
            IndicatorCharMove.SetSpriteDepth(sortinglayerName, ref depth);
        }


        // Last order used by this object; SetAniState gives it to character farming actions so
        // they sort relative to this object.
        MyLastSortingOrder = depth;
        depth += Constants.FIELD_OBJECT_SPRITE_DEPTH_GAP;
    }

    /// <summary>
    /// Z-position variant of the depth pass: the outline, base sprites, farming characters and
    /// indicator all get the same depth, with no increment.
    /// </summary>
    public override void SetSpriteZPos(string sortinglayerName, int depth, ref Vector3 zPos)
    {
        MyStartSortingOrder = depth;
        MyLastSortingLayerName = sortinglayerName;

        if (outLine != null)
            outLine.SetSpriteZPos(sortinglayerName, depth);

        base.SetSpriteZPos(sortinglayerName, depth, ref zPos);

        //FarmingCharaObj에 대한 처리
        if (mFarmingActionCharList != null)
        {
            for (int i = 0; i < mFarmingActionCharList.Count; i++)
            {
                RsObjectChar charObj = mFarmingActionCharList[i];
                charObj.SetSpriteZPos(sortinglayerName, depth, ref zPos);
            }
        }

        if (null != IndicatorCharMove)
        {
            IndicatorCharMove.SetSpriteZPos(sortinglayerName, depth, ref zPos);
        }

        MyLastSortingOrder = depth;
    }

    /// <summary>
    /// A balloon tap opens the gather tool only when the farm is complete; other states ignore it.
    /// </summary>
    public override void OnClicked_UIBalloon()
    {
        if (contextData != null &&
            contextData.CurrentFarm != null &&
            contextData.CurrentFarm.CurrentStatus == CDFarm.eStatus.Complete )
        {
            RsUIMode.WindowMenuGatherTool.ShowFarmGatherTool(this);
        }
    }

    #endregion


    #region # modeType functions

    /// <summary>
    /// Flat view: the dragged object stays fully visible with its tile. Floor furniture fades to
    /// 0.3 with its tile hidden. Other flat-capable objects hide their sprites and colliders and
    /// show only the flat tile. Objects that cannot go flat stay opaque.
    /// </summary>
    public void SetFlatMode()
    {
        CurrentObjectViewMode = ViewModeType.FLAT;

        // Needs flatTile for every object that is not the one being dragged.
        if (ObjectManager.instance.attachObject != null &&
            ObjectManager.instance.attachObject == this)
        {
            SetSpriteActive(true);
            SetAlpha(1f);
            SetFlatTileActive(true);
        }
        else
        {
            if (ObjectKind == eRsFieldObjectKind.Furniture_Floor)
            {
                SetAlpha(0.3f);
                flatTile.SetOriginColor();
                SetFlatTileActive(false);
            }
            else
            {
                if (flatTile.ableFlatMode)
                {
                    //평면배치 가능한 가구에 대한 처리

                    if (parentColl != null)
                    {
                        // Colliders are turned off so taps go to the flat tile instead of the
                        // hidden sprite.
                        parentColl.enabled = false;
                    }
                    if (col != null)
                    {
                        col.enabled = false;
                    }
                    SetSpriteActive(false);
                    flatTile.SetOriginColor();
                    SetFlatTileActive(true);
                }
                else
                {
                    //평면배치 불가능 객체에 대한 처리
                    SetAlpha(1f);
                }
            }
        }
    }

    /// <summary>
    /// Normal view: colliders and sprites are back on and flat tiles are hidden, except for the
    /// dragged object, which keeps its tile.
    /// </summary>
    public void SetNormalMode()
    {
        if (parentColl != null)
        {
            parentColl.enabled = true;
        }

        CurrentObjectViewMode = ViewModeType.NORMAL;

        if (ObjectManager.instance.attachObject != null && ObjectManager.instance.attachObject == this)
        {
            SetSpriteActive(true);
            SetAlpha(1);
            SetFlatTileActive(true);
        }
        else
        {
            // Floor furniture is made opaque and its tile hidden; its sprites and colliders are
            // left as they are.
            if (ObjectKind == eRsFieldObjectKind.Furniture_Floor)
            {
                SetAlpha(1);
                SetFlatTileActive(false);
            }
            else
            {
                SetSpriteActive(true);

                if (parentColl != null)
                {
                    parentColl.enabled = true;
                }

                if (col != null)
                {
                    col.enabled = true;
                }

                SetAlpha(1);
                SetFlatTileActive(false);
            }
        }
    }

    /// <summary>
    /// Carpet view fades flat-capable and production objects to 0.3 and disables their colliders,
    /// so only carpet items stay tappable; floor furniture stays opaque, and any other object is
    /// left unchanged. Without a record nothing happens.
    /// </summary>
    public void SetCarpetMode()
    {
        if (contextData == null) 
            return;

        CurrentObjectViewMode = ViewModeType.CARPET;
        {
            if (ObjectKind == eRsFieldObjectKind.Furniture_Floor)
            {
                SetAlpha(1);
                SetFlatTileActive(false);
            }
            else
            {
                // Needs flatTile and the record's item data.
                if (flatTile.ableFlatMode || contextData.ItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE)
                {
                    if (parentColl != null)
                    {
                        parentColl.enabled = false;
                    }
                    if (col != null)
                    {
                        col.enabled = false;
                    }

                    SetAlpha(0.3f);
                    SetSpriteActive(true);
                    SetFlatTileActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Resets the tile to the unsorted layer on every show or hide, so a layer set during an
    /// earlier selection does not remain.
    /// </summary>
    public void SetFlatTileActive(bool isShow)
    {
        if (flatTile != null)
        {
            // Furniture를 선택 후 처리에 대한 안전장치. LoadData할때도 호출됨
            SetFlatTileLayerKind(RsFieldDepthChecker.eLayerKind.NoSetting);
            flatTile.gameObject.SetActive(isShow);
        }
    }

    public void SetFlatTileLayerKind(RsFieldDepthChecker.eLayerKind kind)
    {
        if (flatTile != null)
        {
            flatTile.SetLayerKind(kind);
        }
    }

    /// <summary>
    /// Rebuilds the flat tile for the current kind and footprint, for example after PlaceWidth or
    /// PlaceHeight change; needs flatTile.
    /// </summary>
    public void UpdateFlatTilePosition()
    {
        flatTile.SetFlatTile(ObjectKind, PlaceWidth, PlaceHeight);
    }

    #endregion

    private void UpdateArrowTransformPosition()
    {
    }

    /// <summary>
    /// Builds the outline once for free-standing objects with a record, sized to the current area
    /// and floor; later calls only show it again, unless this object is being dragged.
    /// </summary>
    public void initOutLine()
    {
        if (contextData == null )
            return;

        // 부모 있으면 만들어마!
        if (PutonParent != null)
            return;

        if (outLine == null)
        {
            // The outline is loaded from the shared prefab and parented to this object.
            GameObject go = (GameObject)Instantiate(RsUtil.ResourcesLoad("Etc/Outline", eBundleNameType.Etc));

            outLine = go.GetComponentInChildren<OutlineCtrl>();
            // 층에 맞는 outline이 처리되도록 한다.
            outLine.DrawFloorGrid(AreaInfo, contextData.ItemData, MyTileMgr);


            // Uses the order saved by the last depth pass; a later SetSpriteDepth moves it along
            // with the object.
            outLine.SetSortingOrder(MyLastSortingLayerName, MyStartSortingOrder);
            outLine.name = string.Format("Outline_{0}", contextData.Item_ID);
            go.transform.parent = transform;

            outLine.SetActive(true);
        }
        else if (ObjectManager.instance.attachObject != this)
        {
            SetOutLineActive(true);
        }
    }

    /// <summary>
    /// Shows or hides the outline when one exists.
    /// </summary>
    public void SetOutLineActive(bool flag)
    {
        if (outLine != null)
        {
            outLine.SetActive(flag);
        }
    }

    /// <summary>
    /// Unity's bool conversion treats a destroyed component as false, so this also skips an outline
    /// that has been destroyed.
    /// </summary>
    public void RemoveOutline()
    {
        // 에디터에서 실행할때 여기서 오류가 생김
        if(outLine)
            outLine.RemoveOutline();
    }

    // 수동 연출
    public void SetAniStateByFarmingStatus(CDFarm.eStatus farmStatus, bool isSelect = false, bool isWalk = false, bool force = false, bool reset = false)
    {
        // Maps a farm status to the matching production clip. Select mode shows the paused select
        // clip and stops wandering; walk mode overrides both. Reset restarts the skeleton before
        // the new state.
        if (reset && SkelAnimControl != null)
        {
            SkelAnimControl.ResetSkeleton();
        }

        if (isWalk)
        {
            SetAniState(eRsPlacementAnimState.Produce_Walk);
        }
        // 선택하지 않았을 때
        else if (isSelect == false)
        {
            switch (farmStatus)
            {
                case CDFarm.eStatus.Ready:
                    {
                        SetAniState(eRsPlacementAnimState.Produce_Normal_Ready, force);
                    }
                    break;
                case CDFarm.eStatus.StartByClient:
                    {
                        SetAniState(eRsPlacementAnimState.Produce_Start, force);
                    }
                    break;
                case CDFarm.eStatus.Produce1:
                    {
                        // When Produce1 arrives while the start clip is still playing, only the
                        // recorded state advances; the start clip keeps playing and wandering is
                        // not started.
                        if (LastPlacementAnimState != eRsPlacementAnimState.Produce_Start)
                        {
                            SetAniState(eRsPlacementAnimState.Produce_Normal_Doing1, force);
                            StartWandering();
                        }
                        else
                        {
                            LastPlacementAnimState = eRsPlacementAnimState.Produce_Normal_Doing1;
                        }
                    }
                    break;
                case CDFarm.eStatus.Produce2:
                    {
                        SetAniState(eRsPlacementAnimState.Produce_Normal_Doing2, force);
                        StartWandering();
                    }
                    break;
                case CDFarm.eStatus.Complete:
                    {
                        // Completion stops wandering before the complete clip, so the object stays
                        // put for harvest.
                        StopWandering();
                        SetAniState(eRsPlacementAnimState.Produce_Normal_Complete, force);
                    }
                    break;
            }
        }
        // 선택되었거나, 그 후에 일어나는 연출
        else
        {
            switch (farmStatus)
            {
                case CDFarm.eStatus.Ready:
                    {
                        SetAniState(eRsPlacementAnimState.Produce_Select_Ready, force);
                    }
                    break;
                case CDFarm.eStatus.StartByClient:
                    {
                        SetAniState(eRsPlacementAnimState.Produce_Start, force);
                    }
                    break;
                case CDFarm.eStatus.Produce1:
                    {
                        // Selecting a producing object pauses its wandering while the select clip
                        // plays.
                        StopWandering();
                        SetAniState(eRsPlacementAnimState.Produce_Select_Doing1, force);
                    }
                    break;
                case CDFarm.eStatus.Produce2:
                    {
                        StopWandering();
                        SetAniState(eRsPlacementAnimState.Produce_Select_Doing2, force);
                    }
                    break;
                //생산 완료, 금주 상태
                case CDFarm.eStatus.Complete:
                    {
                        StopWandering();
                        SetAniState(eRsPlacementAnimState.Produce_Select_Complete, force);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Character states are sent to the room character through FarmingAction or FoodAction and
    /// never touch this object's skeleton or LastPlacementAnimState; all other states play on this
    /// object's skeleton under the name looked up in AnimInfo.
    /// </summary>
    public void SetAniState(eRsPlacementAnimState state, bool force = false, RsSkelAnimControl.ePlayType playType = RsSkelAnimControl.ePlayType.AutoSetting)
    {
        // 캐릭터 애니메이션은 이렇게 돌아가지 않고 별도의 메세지 처리를 한다.
        if (state == eRsPlacementAnimState.Char_Farming_Start ||
            state == eRsPlacementAnimState.Char_Farming_Select ||
            state == eRsPlacementAnimState.Char_Farming_Complete ||
            state == eRsPlacementAnimState.Char_Eat_Food)
        {
            RsObjectHandler charHandler = RsObjectHandler.UniqueRoomCharHandler;
            if ( charHandler != null )
            {
                RsObjectHandler friendCharHandler = null;
                // The friend character is passed along only in a friend's home, so both characters
                // can take part in the action.
                if( ObjectManager.instance != null && ObjectManager.instance.isFriendHome )
                {
                    friendCharHandler = RsObjectHandler.UniqueRoomFriendHandler;
                }

                if (AnimInfo != null)
                {
                    if (state == eRsPlacementAnimState.Char_Farming_Start)
                    {
                        charHandler.FarmingAction(this, AnimInfo.Char_Farming_Start, true, CharPosition, MyLastSortingLayerName, MyLastSortingOrder,
                                                    AnimInfo.Char_Farming_Start_ForceAni, AnimInfo.Char_Farming_Start_AttachedSkin, friendCharHandler );
                    }
                    else if (state == eRsPlacementAnimState.Char_Farming_Select)
                    {
                        charHandler.FarmingAction(this, AnimInfo.Char_Farming_Select, true, CharPosition, MyLastSortingLayerName, MyLastSortingOrder,
                                                    AnimInfo.Char_Farming_Select_ForceAni, AnimInfo.Char_Farming_Select_AttachedSkin, friendCharHandler );
                    }
                    else if (state == eRsPlacementAnimState.Char_Farming_Complete)
                    {
                        charHandler.FarmingAction(this, AnimInfo.Char_Farming_Complete, true, CharPosition, MyLastSortingLayerName, MyLastSortingOrder,
                                                    AnimInfo.Char_Farming_Complete_ForceAni, AnimInfo.Char_Farming_Complete_AttachedSkin, friendCharHandler );
                    }
                    else if (state == eRsPlacementAnimState.Char_Eat_Food)
                    {
                        charHandler.FoodAction(this, AnimInfo.Char_EatFood, AnimInfo.Char_EatFood_ForceAni, AnimInfo.Char_EatFood_AttachedSkin, friendCharHandler );
                    }
                }
                else // animPreset이 없을 가능성이 있으므로...
                {
                    // Without animation info the character plays the plain stand clip at the
                    // origin, forced.
                    charHandler.FarmingAction(this,
                        ZenteDex.GameData.Ref_AnimationLists.stand01.ToString(),
                                                    false, Vector3.zero, MyLastSortingLayerName, MyLastSortingOrder, true, null, friendCharHandler );
                }
            }
            // Character states return here and do not record LastPlacementAnimState.
            return;
        }

        LastPlacementAnimState = state;

        if (SkelAnimControl != null)
        {
            // Without animation info the empty name is sent as is.
            string aniStateName = string.Empty;
            if (AnimInfo != null)
                aniStateName = AnimInfo.GetAniName(state);

            SkelAnimControl.SetAniState(aniStateName, playType, true, force);
            
            if (AnimInfo != null)
            {
                // Inventory and shop preview clips loop, or stop on their frame when not looping,
                // depending on the flags in the animation info.
                if (state == eRsPlacementAnimState.UI_Inventory)
                {
                    SkelAnimControl.SetLoop(AnimInfo.UI_InventoryIsLoop);
                    SkelAnimControl.SetPause(!AnimInfo.UI_InventoryIsLoop);
                }
                else if (state == eRsPlacementAnimState.UI_Shop)
                {
                    SkelAnimControl.SetLoop(AnimInfo.UI_ShopIsLoop);
                    SkelAnimControl.SetPause(!AnimInfo.UI_ShopIsLoop);
                }
            }
        }

    }

    /// <summary>
    /// Plays a named clip from the shared animation list directly on the skeleton, leaving
    /// LastPlacementAnimState unchanged.
    /// </summary>
    public void SetAniState(ZenteDex.GameData.Ref_AnimationLists aniState, RsSkelAnimControl.ePlayType playType = RsSkelAnimControl.ePlayType.AutoSetting, bool force = false)
    {
        if (SkelAnimControl != null)
        {
            SkelAnimControl.SetAniState(RsEnum.Ref_AnimationLists_GetName(aniState), playType, true, force);
        }
    }

    /// <summary>
    /// Plays a clip by raw name; does nothing without an animation control.
    /// </summary>
    public void SetAniState(string aniStateName, RsSkelAnimControl.ePlayType playType = RsSkelAnimControl.ePlayType.AutoSetting, bool force = false)
    {
        if (SkelAnimControl != null)
        {
            SkelAnimControl.SetAniState(aniStateName, playType, true, force);
        }
    }


    /// <summary>
    /// Returns the length of the state's clip, or 0 when there is no animation control.
    /// </summary>
    public float GetAniDuration(eRsPlacementAnimState state)
    {
        string aniStateName = string.Empty;
        if (AnimInfo != null)
            aniStateName = AnimInfo.GetAniName(state);

        if (SkelAnimControl != null)
        {
            return SkelAnimControl.GetDuration(aniStateName);
        }
        else
        {
            return 0;
        }
    }

    // 이전 에니메이션이 반복이 끝나고 StandAnimation로 돌아갔을 때만 이벤트 처리를 한다.
    public void OnAniStateChanged(string prevStateName, string nextStateName)
    {
        // Only a walk clip ending into stand restarts wandering; isAniStateChanged keeps
        // UpdateWandering from forcing the stand clip again.
        if (prevStateName == WalkAnimation && nextStateName == StandAnimation)
        {
            StartWandering(isAniStateChanged: true);
        }
    }

    /// <summary>
    /// Turns wandering on only for base-farm dynamic producers with a wander component that are
    /// producing; for every object, UpdateWandering is then called so the actual movement follows
    /// the mode and the global lock.
    /// </summary>
    public void StartWandering(bool isAniStateChanged = false)
    {
        // 기본 농장 채집형 생산 아이템만 처리
        if (contextData != null &&
            contextData.FarmingKind == CDFieldObject.eFarmingKind.BaseFarming &&
            ObjectKind == eRsFieldObjectKind.Produce_Dynamic &&
            contextData.CurrentFarm != null)
        {
            // 농장 1 또는 2가 가동되고 있을 때만
            if ( contextData.CurrentFarm.CurrentStatus == CDFarm.eStatus.Produce1 ||
                 contextData.CurrentFarm.CurrentStatus == CDFarm.eStatus.Produce2 )
            {
                // wandering 설정을 할 수 있는 객체
                if (WanderInfo != null)
                {
                    // 이제 돌아다니는 조건 활성화. 계속 살아 있어야 하고,,,
                    // 농장배치물에 대한 호이스팅같은 변화가 있을 때 설정이 풀리지 않도록 해줘야 한다.
                    IsWanderingMode = true;
                }
            }
        }

        // 고삐 끈 상태로 교체
        UpdateWandering(isAniStateChanged);
    }

    /// <summary>
    /// For base-farm dynamic producers, clears the wandering mode when a farm and wander component
    /// exist, then always updates, which stops any movement in progress; other objects are left
    /// alone.
    /// </summary>
    public void StopWandering()
    {
        // 기본 농장 채집형 생산 아이템만 처리
        if (contextData != null &&
            contextData.FarmingKind == CDFieldObject.eFarmingKind.BaseFarming &&
            ObjectKind == eRsFieldObjectKind.Produce_Dynamic )
        {
            if ( contextData.CurrentFarm != null &&
                  WanderInfo != null )
            {
                // 이제 돌아다니는 조건을 취소함.
                IsWanderingMode = false;
            }

            // 항상 해제함
            UpdateWandering();
        }
    }

    // 이동 조건을 체크해서 돌아다니는 처리를 더해주거나 때어냉ㄴ다.
    public void UpdateWandering(bool isAniStateChanged = false )
    {
        // Wandering runs only while the mode is on and no global lock is set, or there is no
        // ObjectManager; otherwise it is stopped.
        if (WanderInfo != null)
        {
            if (IsWanderingMode == true &&
                    (ObjectManager.instance == null || ObjectManager.instance.FieldObjectWanderingLock == eRsWanderingLock.None))
            {
                // 이중 적용 되지 않도록 한다.
                if (!WanderInfo.IsWanderMode)
                {
                    // Starting only when not already wandering avoids restarting the wander cycle
                    // every call.
                    WanderInfo.StartWandering();
                }
            }
            else
            {
                // wandering 모드가 설정된 상태이고, 
                if (WanderInfo.IsWanderMode == true && !isAniStateChanged)
                {
                    // When stopping an active wander for a reason other than a clip change, the
                    // stand clip is played in normal mode so the walk clip does not keep looping
                    // in place.
                    SetAniState(StandAnimation,
                                playType: RsSkelAnimControl.ePlayType.Normal);
                }

                WanderInfo.StopWandering();
            }
        }
    }

    //## 배치 되지 않은 UI 용 물품 
    public void SetContextDataByEditor(int itemID)
    {
        // Binds a fresh or existing record to an item id for UI previews; no status callbacks are
        // attached.
        if (contextData == null)
            contextData = new CDFieldObject();

        contextData.Item_ID = itemID;

        // Keys are copied so the key properties stay in step with this record.
        m_FieldObject_UniqueKey = contextData.FieldObject_UniqueKey;
        m_FieldObject_ClientKey = contextData.FieldObject_ClientKey;

        // Assumes the item id resolves to item data; the place type is read from it.
        ItemPlaceType = contextData.ItemData.PlaceType;
    }

    /// <summary>
    /// Binds a record: unhooks callbacks from a different previous record and its current farm,
    /// hooks this object's handlers on the new one, plays the farm's animation from a reset
    /// skeleton, and caches keys and place type. Rebinding the same record skips the unhooking.
    /// </summary>
    public void SetContextData(CDFieldObject data)
    {
        // Unlike ClearContextData, these callbacks are cleared without checking whose handlers
        // they are.
        if (contextData != null && contextData != data)
        {
            if (contextData.CurrentFarm !=null)
                contextData.CurrentFarm.OnStatusChanged = null;

            contextData.OnStatusChanged = null;
        }

        contextData = data;

        if (contextData != null)
        {
            // A lock zone id of 0 or below means unlocked; OnFarmStatusChanged and
            // UpdateByFarmingInfo suppress completion balloons otherwise.
            CurrentLockZoneID = contextData.LockedZone_ID;

            contextData.OnStatusChanged = OnFieldObjectStatusChanged;

            if (contextData.CurrentFarm != null)
            {
                contextData.CurrentFarm.OnStatusChanged = OnFarmStatusChanged;
                // Forced with a skeleton reset, so a reused object drops its previous clip.
                SetAniStateByFarmingStatus(contextData.CurrentFarm.CurrentStatus, false, false, true, true);   //강제 리셋 Skel추가
            }

            m_FieldObject_UniqueKey = contextData.FieldObject_UniqueKey;
            m_FieldObject_ClientKey = contextData.FieldObject_ClientKey;
        }
        else
        {
            // Binding null zeroes the cached keys, so the key properties then return 0.
            m_FieldObject_UniqueKey = 0;
            m_FieldObject_ClientKey = 0;
        }

        // Needs item data on any non-null record.
        if (contextData != null)
            ItemPlaceType = contextData.ItemData.PlaceType;

        // Makes the balloon position be recomputed for the newly bound record.
        initBalloonPos = false;         //배치물에서 UI 말풍선 위치 초기화를 다시 해줘야 한다.
    }

    /// <summary>
    /// Has no body; ClearContextData compares against this method's delegate when deciding whether
    /// to unhook.
    /// </summary>
    private void OnFieldObjectStatusChanged(CDFieldObject.eStatus prevStatus, CDFieldObject.eStatus currentStatus)
    {
    }

    /// <summary>
    /// Reacts to farm status changes on objects with any farming kind: updates the clip, raises the
    /// completion balloon in unlocked zones, closes the balloon when harvest starts, and for
    /// collect farms shows or hides the object at a freshly chosen spot.
    /// </summary>
    private void OnFarmStatusChanged(CDFarm.eStatus prevStatus, CDFarm.eStatus currentStatus)
    {
        if (contextData != null)
        {
            if (contextData.FarmingKind != CDFieldObject.eFarmingKind.Non)
            {
                // 채집형을 제외하고는 realtime 변화를 일으키지 않는다.
                SetAniStateByFarmingStatus(currentStatus, false, false, false, false);

                //잠금 상태에서는 완료 말풍선 표시를 하지 않도록 한다.
                if (CurrentLockZoneID <= 0)
                {
                    //완료
                    if (prevStatus != CDFarm.eStatus.Complete &&
                        currentStatus == CDFarm.eStatus.Complete)
                    {
                        // 농장 선택창이 열려 있다면 편집 가능하지 않도록 한다,
                        if (RsUIGlobalWindowMgr.Get.IsShowWindow(eRsWindowType.Farming_Progress) &&
                            RsUIMode.WindowFarmingProgress.IsMyOwnerObject(this))
                        {
                            // If the progress window is showing this object's farm, it closes on
                            // completion.
                            RsUIMode.WindowFarmingProgress.CloseFarmInfo();
                        }

                        //수확서버이 성공하면 말풍선연출
                        if (RsUIPanelFieldBalloon.Get != null)
                        {
                            // Any ampoule balloon is removed before the completion balloon is
                            // added.
                            if (contextData.CurrentFarm != null && contextData.CurrentFarm.AmpouleItem_ID > 0)
                            {
                                RsUIPanelFieldBalloon.Get.RemoveAmpouleBalloon(this);
                            }

                            // The balloon depth is re-sorted after the new balloon is added.
                            RsUIPanelFieldBalloon.Get.AddFarmingBalloon(this, true);
                            RsFieldDepthChecker.SettingBalloonDepth("RsPlacementObject.OnFarmStatusChanged");
                        }
                    }
                }

                // Entering HarvestByClientStart closes this object's balloon right away,
                // independent of the server reply.
                if (prevStatus != CDFarm.eStatus.HarvestByClientStart &&
                        currentStatus == CDFarm.eStatus.HarvestByClientStart)
                {
                    //진행중 말풍선을 제거해 주기 위해서 remove한다. ServerDone에서 remove가 발생하지 못할 수 있기 때문에 여기서 호출 해 줘야한다.

                    if (RsUIPanelFieldBalloon.Get != null)
                    {
                        RsUIPanelFieldBalloon.Get.CloseBalloon(UIBalloonInfo);
                    }
                }

                // 채집시설물에 대한 Farm이 완료된 경우 위치를 채워줘야 한다.
                if( contextData.FarmingKind == CDFieldObject.eFarmingKind.CollectFarming &&
                    contextData.CurrentFarm != null )
                {
                    // Collect objects are visible only while complete or being harvested; every
                    // other status hides them.
                    bool isOnActiveCheck = (currentStatus == CDFarm.eStatus.Complete ||
                                             currentStatus == CDFarm.eStatus.HarvestByClientStart);
                    // Nothing happens when the sprites are already in the required state.
                    if( isOnActiveCheck != IsSpriteActive )
                    {
                        // During editing the reveal is postponed by setting the need-position
                        // flag, which also keeps SetSpriteActive hiding the object.
                        if (ObjectManager.instance.isEditMode && isOnActiveCheck )
                        {
                            // 배치 중이면 화면에서 감추지만 해제된다거나 하는건 제대로 처리
                            contextData.ClientStatus = contextData.ClientStatus | CDFieldObject.eStatus.CollectFarm_Need_PosSetting;
                        }
                        else if (isOnActiveCheck)
                        {
                            // 이미 처리가 끝난 경우(진입 타이밍과 서버 적용 타이밍이 다른 경우)에는 바로 처리할 수 있도록 따로 둔다.
                            if ((contextData.ClientStatus & CDFieldObject.eStatus.CollectFarm_Need_PosSetting) == CDFieldObject.eStatus.CollectFarm_Need_PosSetting )
                            {
                                // Without farm data, or when no free gather tile exists, the
                                // object stays hidden.
                                if (contextData.CurrentFarm.FarmData != null)
                                {
                                    // Asks for one new tile of the farm's gather type.
                                    List<TileCoord> newPots = MyTileMgr.GetNewGatherFarmTileCoords(
                                        contextData.CurrentFarm.FarmData.GatherFarmType, 1);

                                    if (newPots.Count > 0)
                                    {
                                        SetSpriteActive(true);
                                        // 데이터를 새로 설정해주고
                                        contextData.baseTileCoord_X = newPots[0].x;
                                        contextData.baseTileCoord_Y = newPots[0].y;
                                        // The flag is cleared before rebinding so the override no
                                        // longer hides the sprites.
                                        contextData.ClientStatus = (contextData.ClientStatus & ~CDFieldObject.eStatus.CollectFarm_Need_PosSetting);
                                        // Rebinding the same record keeps the callbacks but
                                        // replays the farm animation with a reset and refreshes
                                        // cached keys.
                                        SetContextData(contextData);
                                        // 다시 배치해준다.
                                        LoadData();
                                        // LoadData places the object at the new tile, then the
                                        // field depth is re-sorted for its new position.
                                        RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.Field, "RsPlacementObjet.CollectFarmPosSetting");
                                    }
                                    else
                                    {
                                        // No free gather tile: the object stays hidden until a
                                        // later status change.
                                        SetSpriteActive(false);
                                    }
                                }
                                else
                                {
                                    SetSpriteActive(false);
                                }
                            }
                            else
                            {
                                SetSpriteActive(true);
                            }
                        }
                        else
                        {
                            SetSpriteActive(false);
                        }
                    }
                }
            }
        }
    }

    // 농장 정보가 변경된 경우로 처리 별도 항목으로 분리
    public void UpdateByFarmingInfo()
    {
        // 채집형 전용. 생산이 끝나고 아이템 조회시점에 호출
        if (contextData != null &&
            contextData.FarmingKind == CDFieldObject.eFarmingKind.CollectFarming)
        {
            // Collect farms only; requires a current farm. Complete farms show, or create, their
            // balloon unless they are waiting for a position; every other status hides the object.
            if( contextData.CurrentFarm.CurrentStatus == CDFarm.eStatus.Complete )
            {
                // While waiting for a position the object stays hidden.
                if( ( contextData.ClientStatus & CDFieldObject.eStatus.CollectFarm_Need_PosSetting ) == CDFieldObject.eStatus.CollectFarm_Need_PosSetting )
                {
                    SetSpriteActive(false);
                }
                else
                {
                    // Shows the object, and adds the completion balloon if the zone is unlocked
                    // and none exists yet.
                    SetSpriteActive(true);
                    //잠금 상태에서는 완료 말풍선 표시를 하지 않도록 한다.
                    if (CurrentLockZoneID <= 0 && UIBalloonInfo == null)
                    {
                        // 생산이 완료 상태이고 말풍선이 없다면 생성해 준다.
                        if (RsUIPanelFieldBalloon.Get != null)
                        {
                            RsUIPanelFieldBalloon.Get.AddFarmingBalloon(this, true);
                            RsFieldDepthChecker.SettingBalloonDepth("RsPlacementObject.OnFarmStatusChanged");
                        }
                    }
                }
            }
            else
            {
                // Incomplete collect farms stay hidden.
                SetSpriteActive(false);
            }   
        }
    }

    /// <summary>
    /// Filters farming ray kinds before the hit test: FarmingSelect hits only ready base farms,
    /// FarmingAmplue only producing farms without an ampoule ready, FarmingHarvest only complete
    /// farms. Other kinds go straight to the base test; objects without a record never hit.
    /// </summary>
    public override bool RayCast(eRsRayCastKind kind, Ray ray, ref RaycastHit hitInfo)
    {
        if (contextData != null)
        {
            if (kind == eRsRayCastKind.FarmingSelect)
            {
                if (contextData.FarmingKind != CDFieldObject.eFarmingKind.BaseFarming)
                    return false;

                if (contextData.CurrentFarm == null)
                    return false;

                if (contextData.CurrentFarm.CurrentStatus != CDFarm.eStatus.Ready)
                    return false;
            }
            else if (kind == eRsRayCastKind.FarmingAmplue)
            {
                // Any farming kind except Non may receive an ampoule.
                if (contextData.FarmingKind == CDFieldObject.eFarmingKind.Non)
                    return false;

                if (contextData.CurrentFarm == null)
                    return false;
                
                if (contextData.CurrentFarm.CurrentStatus != CDFarm.eStatus.Produce1 &&
                    contextData.CurrentFarm.CurrentStatus != CDFarm.eStatus.Produce2)
                    return false;

                // A farm whose ampoule is already ready cannot take another.
                if (contextData.CurrentFarm.IsAmpouleReady == true)
                    return false;
            }
            else if (kind == eRsRayCastKind.FarmingHarvest)
            {
                if (contextData.FarmingKind == CDFieldObject.eFarmingKind.Non)
                    return false;

                if (contextData.CurrentFarm == null)
                    return false;

                if (contextData.CurrentFarm.CurrentStatus != CDFarm.eStatus.Complete)
                    return false;
            }

            // Only objects that pass the filter run the base ray test.
            return base.RayCast(kind, ray, ref hitInfo);
        }

        return false;
    }

    /// <summary>
    /// Needs a Renderer on MyDrawObject; returns the world-space height of its bounds.
    /// </summary>
    public float GetHeight()
    {
        return MyDrawObject.GetComponent<Renderer>().bounds.size.y;
    }

    /// <summary>
    /// Same filters as RayCast without the hit test: true when this object is a valid target for
    /// the kind, and false without a record.
    /// </summary>
    public override bool CheckRayCastKind(eRsRayCastKind kind)
    {
        if (contextData != null)
        {
            if (kind == eRsRayCastKind.FarmingSelect)
            {
                if (contextData.FarmingKind != CDFieldObject.eFarmingKind.BaseFarming)
                    return false;

                if (contextData.CurrentFarm == null)
                    return false;

                if (contextData.CurrentFarm.CurrentStatus != CDFarm.eStatus.Ready)
                    return false;
            }
            else if (kind == eRsRayCastKind.FarmingAmplue)
            {
                if (contextData.FarmingKind == CDFieldObject.eFarmingKind.Non)
                    return false;

                if (contextData.CurrentFarm == null)
                    return false;

                if (contextData.CurrentFarm.CurrentStatus != CDFarm.eStatus.Produce1 &&
                    contextData.CurrentFarm.CurrentStatus != CDFarm.eStatus.Produce2)
                    return false;

                if (contextData.CurrentFarm.IsAmpouleReady == true)
                    return false;
            }
            else if (kind == eRsRayCastKind.FarmingHarvest)
            {
                if (contextData.FarmingKind == CDFieldObject.eFarmingKind.Non)
                    return false;

                if (contextData.CurrentFarm == null)
                    return false;

                if (contextData.CurrentFarm.CurrentStatus != CDFarm.eStatus.Complete)
                    return false;
            }

            // Kinds other than the three farming kinds are always accepted when a record exists.
            return true;
        }

        return false;
    }

    /// <summary>
    /// True when the given record would load the same prefab from the same bundle as this object.
    /// </summary>
    public bool IsSameResourceName(CDFieldObject cdFieldObject)
    {
        if (LoadedBundleNameType == cdFieldObject.PrefabBundleNameType &&
            LoadedPrefabName == cdFieldObject.PrefabName)
            return true;

        return false;
    }

    /// <summary>
    /// Like IsSameResourceName, but the base tile must also match; without a record it is always
    /// false.
    /// </summary>
    public bool IsSameResourceNameWithPos(CDFieldObject cdFieldObject)
    {
        if (contextData != null)
        {
            if (contextData.baseTileCoord_X != cdFieldObject.baseTileCoord_X)
                return false;

            if (contextData.baseTileCoord_Y != cdFieldObject.baseTileCoord_Y)
                return false;

            if (LoadedBundleNameType == cdFieldObject.PrefabBundleNameType &&
                LoadedPrefabName == cdFieldObject.PrefabName)
                return true;
        }

        return false;
    }


    /// <summary>
    /// World centre of the cached child collider, or the origin when there is none.
    /// </summary>
    public Vector3 GetColliderCenter()
    {
        if (col == null)
            return Vector3.zero;

        return col.bounds.center;
    }

    /// <summary>
    /// Places the four edit arrows at the midpoints of the flat-tile edges. Example: corners (0,0),
    /// (2,0), (2,2), (0,2) give arrows at (1,0), (2,1), (1,2) and (0,1). The same array instance is
    /// returned each call.
    /// </summary>
    public Vector3[] GetPositionForArrow()
    {
        // Depends on GetPositionForFlatTile having valid corners for the current place location.
        Vector3[] tiles = GetPositionForFlatTile();
        if (arrowPosArray == null)
        {
            arrowPosArray = new Vector3[4];
        }

        // On a parent, a flipped object fills the arrow slots in reverse order so each arrow stays
        // on the same side of the object.
        if (PutonParent != null)
        {
            // 뒤집힘 여부에 따라서 우하좌상의 화살표와 배치물의 위치를 맞춰준다.
            if (IsRealFlip == true)
            {
                arrowPosArray[3] = (tiles[0] + tiles[1]) * 0.5f;        // 우
                arrowPosArray[2] = (tiles[1] + tiles[2]) * 0.5f;        // 하
                arrowPosArray[1] = (tiles[2] + tiles[3]) * 0.5f;        // 좌
                arrowPosArray[0] = (tiles[3] + tiles[0]) * 0.5f;        // 상
            }
            else
            {
                arrowPosArray[0] = (tiles[0] + tiles[1]) * 0.5f;
                arrowPosArray[1] = (tiles[1] + tiles[2]) * 0.5f;
                arrowPosArray[2] = (tiles[2] + tiles[3]) * 0.5f;
                arrowPosArray[3] = (tiles[3] + tiles[0]) * 0.5f;
            }
        }
        else
        {
            // Free-standing objects use the unflipped order; flip is already handled in the
            // flat-tile corner mapping.
            arrowPosArray[0] = (tiles[0] + tiles[1]) * 0.5f;
            arrowPosArray[1] = (tiles[1] + tiles[2]) * 0.5f;
            arrowPosArray[2] = (tiles[2] + tiles[3]) * 0.5f;
            arrowPosArray[3] = (tiles[3] + tiles[0]) * 0.5f;
        }

        return arrowPosArray;
    }

    /// <summary>
    /// Builds the four footprint corners from AreaInfo start, mid0, end and mid1. On a parent they
    /// come from the parent's puton positions, on the floor and walls from tile rectangles. The
    /// shared buffer is returned, and corners that cannot be resolved keep their values from the
    /// previous call.
    /// </summary>
    public Vector3[] GetPositionForFlatTile()
    {
        TileCoord[] tileCoords = new TileCoord[4];
        tileCoords[0] = AreaInfo.StartCoord;
        tileCoords[1] = AreaInfo.Mid0;
        tileCoords[2] = AreaInfo.EndCoord;
        tileCoords[3] = AreaInfo.Mid1;

        // Floor items are placed either on a parent surface or on field tiles; wall items use wall
        // tiles; any other location leaves the buffer unchanged.
        if (placeLocate == Type_ItemPlaceLocateType.NONE)
        {
            if (PutonParent != null)
            {
                // On a parent, Mid0.y, both End coordinates and Mid1.x are raised by one before
                // the parent's puton positions are looked up.
                tileCoords[1].y += 1; //mid0.y
                tileCoords[2].x += 1; //endTileCoord.x
                tileCoords[2].y += 1; //endTileCoord.y
                tileCoords[3].x += 1; //mid1.x

                for (int i = 0; i < 4; i++)
                {
                    flatTilePosArray[i] = PutonParent.GetPutonPosByTileCoord(tileCoords[i]);
                    // The parent-space corners take this object's z so they lie in its drawing
                    // plane.
                    flatTilePosArray[i].z = this.transform.position.z;
                }
            }
            else
            {
                // Each corner reads the rectangle point of its own tile that matches its position
                // in the footprint.
                RsFieldTileInfo tile0 = RsFieldTileMgr.Get.GetTileInfo(tileCoords[0]);
                RsFieldTileInfo tile1 = RsFieldTileMgr.Get.GetTileInfo(tileCoords[1]);
                RsFieldTileInfo tile2 = RsFieldTileMgr.Get.GetTileInfo(tileCoords[2]);
                RsFieldTileInfo tile3 = RsFieldTileMgr.Get.GetTileInfo(tileCoords[3]);

                // 우하좌상으로 설정되어 있다.
                if (IsFlip == true)
                {
                    // Flipped floor objects swap slots 1 and 3, keeping the corners in the order
                    // the arrow code expects.
                    if (tile0 != null) flatTilePosArray[0] = tile0.RectPosUnUseZ[0];
                    if (tile1 != null) flatTilePosArray[3] = tile1.RectPosUnUseZ[1];
                    if (tile2 != null) flatTilePosArray[2] = tile2.RectPosUnUseZ[2];
                    if (tile3 != null) flatTilePosArray[1] = tile3.RectPosUnUseZ[3];
                }
                else
                {
                    if (tile0 != null) flatTilePosArray[0] = tile0.RectPosUnUseZ[0];
                    if (tile1 != null) flatTilePosArray[1] = tile1.RectPosUnUseZ[1];
                    if (tile2 != null) flatTilePosArray[2] = tile2.RectPosUnUseZ[2];
                    if (tile3 != null) flatTilePosArray[3] = tile3.RectPosUnUseZ[3];
                }
            }
        }
        else if (placeLocate == Type_ItemPlaceLocateType.WALLTYPE)
        {
            // Wall tiles use only rectangle points 0 and 2 of each tile.
            RsFieldTileInfo tile0 = RsFieldTileMgr.Get.GetTileInfo(tileCoords[0]);
            RsFieldTileInfo tile1 = RsFieldTileMgr.Get.GetTileInfo(tileCoords[1]);
            RsFieldTileInfo tile2 = RsFieldTileMgr.Get.GetTileInfo(tileCoords[2]);
            RsFieldTileInfo tile3 = RsFieldTileMgr.Get.GetTileInfo(tileCoords[3]);

            // 좌우상하로 적용
            if (IsFlip == true)
            {
                // Flipped wall objects also swap slots 1 and 3.
                if (tile0 != null) flatTilePosArray[0] = tile0.RectPosUnUseZ[0];
                if (tile1 != null) flatTilePosArray[3] = tile1.RectPosUnUseZ[2];
                if (tile2 != null) flatTilePosArray[2] = tile2.RectPosUnUseZ[2];
                if (tile3 != null) flatTilePosArray[1] = tile3.RectPosUnUseZ[0];
            }
            else
            {
                if (tile0 != null) flatTilePosArray[0] = tile0.RectPosUnUseZ[0];
                if (tile1 != null) flatTilePosArray[1] = tile1.RectPosUnUseZ[2];
                if (tile2 != null) flatTilePosArray[2] = tile2.RectPosUnUseZ[2];
                if (tile3 != null) flatTilePosArray[3] = tile3.RectPosUnUseZ[0];
            }
        }

        return flatTilePosArray;
    }


    /// <summary>
    /// True only for upgradeable items whose upgrade is in progress or finished; false without a
    /// record or item data.
    /// </summary>
    public bool CheckUpgradeStatus()
    {
        if (contextData == null)
            return false;

        if (dbcItemData != null)
        {
            bool upgradeFlag = dbcItemData.Upgradeable;
            eFieldObjectState upgradeState = contextData.UpgradeState;

            if (upgradeFlag == false)
                return false;

            if (upgradeState == eFieldObjectState.UpgradeProgress)
                return true;

            if (upgradeState == eFieldObjectState.UpgradeFinish)
                return true;
            // 디폴트는 업그레이드 X (UpgradeState::NONE)
        }

        return false;
    }

    /// <summary>
    /// Forces the idle clip only while a farming object's farm is complete.
    /// </summary>
    public void PlayFarmingCompleteIdleAnimation()
    {
        if (contextData != null &&
            contextData.FarmingKind != CDFieldObject.eFarmingKind.Non &&
            contextData.CurrentFarm != null &&
            contextData.CurrentFarm.CurrentStatus == CDFarm.eStatus.Complete)
        {
            SetAniState(ZenteDex.GameData.Ref_AnimationLists.idle01, RsSkelAnimControl.ePlayType.AutoSetting, true);
        }
    }

    /// <summary>
    /// Same completion check as above, but plays the caller's clip.
    /// </summary>
    public void PlayFarmingCompleteAnimation(ZenteDex.GameData.Ref_AnimationLists ani)
    {
        if (contextData != null &&
            contextData.FarmingKind != CDFieldObject.eFarmingKind.Non &&
            contextData.CurrentFarm != null &&
            contextData.CurrentFarm.CurrentStatus == CDFarm.eStatus.Complete)
        {
            SetAniState(ani, RsSkelAnimControl.ePlayType.AutoSetting, true);
        }
    }

    /// <summary>
    /// Writes the current farm's id and returns true only when record, farm and farm data all
    /// exist; otherwise farmId is left unchanged.
    /// </summary>
    public bool GetFarmId(ref int farmId)
    {
        // 처리에 대한 안전성 증가
        if (contextData != null &&
            contextData.CurrentFarm != null && 
            contextData.CurrentFarm.FarmData != null)
        {
            farmId = contextData.CurrentFarm.FarmData.FarmId;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Two objects match only when both have a farm id and the ids are equal; a missing farm on
    /// either side gives false.
    /// </summary>
    public bool IsEqualFarm(RsPlacementObject placementObject)
    {
        if (placementObject == null)
            return false;

        int farmId1 = 0;
        int farmId2 = 0;

        // Both ids must resolve; a 0 on each side without farm data still does not count as a
        // match.
        if (GetFarmId(ref farmId1) && placementObject.GetFarmId(ref farmId2))
        {
            return farmId1 == farmId2;
        }

        return false;
    }

    // FarmId를 contextData가 아니라 param으로 넘기는 것도 있으니까
    public bool IsEqualFarm(int farmId)
    {
        // False whenever this object has no resolvable farm id, whatever farmId is passed.
        int curFarmId = 0;

        if (GetFarmId(ref curFarmId))
        {
            return curFarmId == farmId;
        }

        return false;
    }

    /// <summary>
    /// A producing farm item can take the ampoule only if it has none attached or ready, the farm
    /// is in Produce1 or Produce2, and the id is in the farm's allowed ampoule list.
    /// </summary>
    public bool IsPossibleUseAmpoule(int ampouleItemId)
    {
        if (dbcItemData == null)
            return false;

        // 배치물이 아이템
        if (dbcItemData.ItemType != ZenteDex.GameData.Ref_ItemType.PLACEITEM)
            return false;

        if (dbcItemData.PlaceType != ZenteDex.GameData.Type_ItemPlaceType.PRODUCETYPE)
            return false;

        CDFieldObject cdFieldObject = contextData;
        if (cdFieldObject == null)
            return false;

        CDFarm cdFarm = cdFieldObject.CurrentFarm;
        if (cdFarm == null)
            return false;

        bool retFlag = false;

        // Ampoule 적용 여부
        if (cdFarm.FarmData != null)
        {
            // An attached ampoule id or one already ready blocks another.
            if ( cdFarm.AmpouleItem_ID == 0 &&
                 cdFarm.IsAmpouleReady == false )
            {
                // 생산 대기와 완료 상태일 경우에는, 생산될 수 있는 앰풀은 아무것도 없기 때문에 처리하지 않는다.
                if ( cdFarm.CurrentStatus == CDFarm.eStatus.Produce1 ||
                     cdFarm.CurrentStatus == CDFarm.eStatus.Produce2)
                {
                    // Linear search of the farm's allowed ampoule ids.
                    retFlag = System.Array.Exists<int>(cdFarm.FarmData.AmpouleItemIdArray, itemId => itemId == ampouleItemId);
                }
            }
        }

        return retFlag;
    }

    /// <summary>
    /// Checks a given farm instead of the current one; unlike IsPossibleUseAmpoule, an ampoule that
    /// is already ready does not block.
    /// </summary>
    public bool IsPossibleUseAmpouleByCDFarm(int ampouleItemId, CDFarm cdFarm)
    {
        if (dbcItemData == null || cdFarm == null)
            return false;

        // 배치물이 아이템
        if (dbcItemData.ItemType != ZenteDex.GameData.Ref_ItemType.PLACEITEM)
            return false;

        if (dbcItemData.PlaceType != ZenteDex.GameData.Type_ItemPlaceType.PRODUCETYPE)
            return false;

        bool retFlag = false;

        // Ampoule 적용 여부
        if (cdFarm.FarmData != null)
        {
            if (cdFarm.AmpouleItem_ID == 0)            
            {
                // 생산 대기와 완료 상태일 경우에는, 생산될 수 있는 앰풀은 아무것도 없기 때문에 처리하지 않는다.
                if (cdFarm.CurrentStatus == CDFarm.eStatus.Produce1 ||
                     cdFarm.CurrentStatus == CDFarm.eStatus.Produce2)
                {
                    retFlag = System.Array.Exists<int>(cdFarm.FarmData.AmpouleItemIdArray, itemId => itemId == ampouleItemId);
                }
            }
        }

        return retFlag;
    }

    /// <summary>
    /// Checks the current farm, then each reserved farm; the first producing farm without an
    /// ampoule that allows the id gives true.
    /// </summary>
    public bool IsPossibleUseAmpouleWithReservedFarm(int ampouleItemId)
    {
        if (dbcItemData == null)
            return false;

        // 배치물이 아이템
        if (dbcItemData.ItemType != ZenteDex.GameData.Ref_ItemType.PLACEITEM)
            return false;

        if (dbcItemData.PlaceType != ZenteDex.GameData.Type_ItemPlaceType.PRODUCETYPE)
            return false;

        CDFieldObject cdFieldObject = contextData;
        if (cdFieldObject == null)
            return false;

        // A current farm is required; reserved farms are optional, and null entries among them are
        // skipped.
        System.Collections.Generic.List<CDFarm> cdFarmList = new List<CDFarm>();
        
        // 기본 농장은 무조건 List에 넣기
        CDFarm cdFarm = cdFieldObject.CurrentFarm;
        if (cdFarm == null)
            return false;
        cdFarmList.Add(cdFarm);

        // 예약농장은 있으면 넣기
        List<CDFarm> reservedFarmDataList = cdFieldObject.ReservedFarmDataList;
        if (reservedFarmDataList != null &&
            reservedFarmDataList.Count > 0)
        {
            for (int i = 0; i < reservedFarmDataList.Count; i++)
            {
                CDFarm reservedFarm = reservedFarmDataList[i];
                
                if (reservedFarm != null)
                    cdFarmList.Add(reservedFarm);
            }
        }


        bool retFlag = false;

        for (int i = 0; i < cdFarmList.Count; i++)
        {
            CDFarm checkFarmData = cdFarmList[i];

            if (checkFarmData != null)
            {
                // Farms that already carry an ampoule, or are not producing, are skipped.
                if (checkFarmData.AmpouleItem_ID == 0)
                {
                    // 생산 대기와 완료 상태일 경우에는, 생산될 수 있는 앰풀은 아무것도 없기 때문에 처리하지 않는다.
                    if ( checkFarmData.CurrentStatus == CDFarm.eStatus.Produce1 ||
                         checkFarmData.CurrentStatus == CDFarm.eStatus.Produce2)
                    {
                        // Ampoule 적용 여부
                        retFlag = System.Array.Exists<int>(checkFarmData.FarmData.AmpouleItemIdArray, itemId => itemId == ampouleItemId);

                        // Returns on the first match; later farms are not checked.
                        if (retFlag == true)
                            return retFlag;
                    }
                }
            }
        }

        return retFlag;
    }

    /// <summary>
    /// Objects shown in the UI with the UIDirISFlip flag appear flipped; other spawn types leave
    /// the flip as it is.
    /// </summary>
    protected override void OnChangeSpawnType(eRsSpawnType spawnType)
    {
        base.OnChangeSpawnType(spawnType);
        if (spawnType == eRsSpawnType.UI &&
            (CustomPlacementOption& eRsPlacementOption.UIDirISFlip) == eRsPlacementOption.UIDirISFlip)
        {
            IsFlip = true;
        }
    }

    /// <summary>
    /// The ForceFurnitureCarpetLayer flag puts the object in the carpet furniture layer regardless
    /// of what the base class reports.
    /// </summary>
    public override RsFieldDepthChecker.eLayerKind GetRoomLayerKind()
    {
        if ((CustomPlacementOption & eRsPlacementOption.ForceFurnitureCarpetLayer) == eRsPlacementOption.ForceFurnitureCarpetLayer)
            return RsFieldDepthChecker.eLayerKind.Furniture_Carpets;

        return base.GetRoomLayerKind();
    }
}
