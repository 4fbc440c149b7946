/*
 * Sets sorting layers, sorting orders and tint colors on field objects, their sprites, skeleton
 * animations and particles, and the characters standing on stairs. A sorting pass threads one
 * running depth counter by reference through each object's parts, and each part takes the next
 * order from it. Shared action controllers register themselves in a static index table, and the
 * first instance for an index wins. Releasing a shared or taming object on the field sends the
 * unique room character toward a tile near that object. A manager spawns random taming prefabs on
 * gather-farm tiles when it starts.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Caches the renderable components of one GameObject so an owner can set visibility, sorting and
/// color on each part through one object. With a null object every reference stays null, so the
/// setters do nothing and the color getter returns white.
/// </summary>
public class RsSortingOrderSettingInfo
{
    /// <summary>
    /// Fixed at construction; AlwaysDraw objects are shown for any requested kind, and other kinds
    /// only for their own kind.
    /// </summary>
    protected eRsFieldObjectDrawKind CurrentKind;

    public GameObject gameObj;
    public tk2dBaseSprite sprite;
    public RsFieldActionCtrl actionCtrl;
    public RsFieldColor fieldColor;
    public SkeletonAnimation skelAnim;
    public ParticleSystem particle;
    public Renderer renderer;

    public RsSortingOrderSettingInfo(GameObject obj, eRsFieldObjectDrawKind kind = eRsFieldObjectDrawKind.AlwaysDraw)
    {
        if (obj != null)
        {
            CurrentKind = kind;
            gameObj = obj;
            sprite = obj.GetComponent<tk2dBaseSprite>();
            actionCtrl = obj.GetComponent<RsFieldActionCtrl>();
            fieldColor = obj.GetComponent<RsFieldColor>();
            skelAnim = obj.GetComponent<SkeletonAnimation>();
            particle = obj.GetComponent<ParticleSystem>();
        }
    }

    public void SetSpriteActive(bool active, eRsFieldObjectDrawKind kind)
    {
        // Example: with CurrentKind equal to kind and active true, the object is shown; with
        // active false it is hidden whatever the kinds are.
        bool isHave = (active && (CurrentKind == eRsFieldObjectDrawKind.AlwaysDraw || CurrentKind == kind));

        if (gameObj != null)
        {
            gameObj.SetActive(isHave);
        }
    }

    /// <summary>
    /// Parts are handled in the order sprite, action controller, skeleton, particle, and each one
    /// that takes an order advances depth, so later parts draw above earlier ones. Example: depth
    /// 10 with a plain sprite, a skeleton and a particle gives orders 10, 11 and 12 and leaves
    /// depth at 13. When isPutonChild is true, shadow and light sprites are not moved to other
    /// layers.
    /// </summary>
    public void SetSpriteDepth(string sortinglayerName, ref int depth, bool isPutonChild)
    {
        if (sprite != null)
        {
            if (isPutonChild)
            {
                sprite.SortingLayerName = sortinglayerName;
                sprite.SortingOrder = depth++;
            }
            else if (sprite.IsHaveShadowName)
            {
                // Shadow-named sprites on Field or Carpet go to a fixed shadow layer at order 0
                // and use no depth; on any other layer they are sorted like plain sprites.
                if (sortinglayerName.Equals(RsSortingLayer.Field))
                {
                    sprite.SortingLayerName = RsSortingLayer.Shadow;
                    sprite.SortingOrder = 0;
                }
                else if (sortinglayerName.Equals(RsSortingLayer.Carpet))
                {
                    sprite.SortingLayerName = RsSortingLayer.CarpetShadow;
                    sprite.SortingOrder = 0;
                }
                else
                {
                    sprite.SortingLayerName = sortinglayerName;
                    sprite.SortingOrder = depth++;
                }
            }
            else if (sprite.IsHaveLightName
                && (sortinglayerName.Equals(RsSortingLayer.Field) || sortinglayerName.Equals(RsSortingLayer.Carpet)))
            {
                // Light sprites share the Shadow layer at order 1, so they draw above shadows at
                // order 0. On layers other than Field and Carpet they fall to the plain branch.
                sprite.SortingLayerName = RsSortingLayer.Shadow;
                sprite.SortingOrder = 1;
            }
            else
            {
                sprite.SortingLayerName = sortinglayerName;
                sprite.SortingOrder = depth++;
            }
        }

        if (actionCtrl != null)
        {
            // The action controller gets depth by reference and can advance it by any amount for
            // its own parts.
            actionCtrl.SetSpriteDepth(sortinglayerName, ref depth);
        }
        if (skelAnim != null)
        {
            // The skeleton receives depth by value, so the counter is advanced here by one.
            skelAnim.SetSpriteDepth(sortinglayerName, depth);
            depth++;
        }
        if (particle != null)
        {
            // The particle renderer is looked up on every call and is not cached.
            Renderer particleRenderer = particle.gameObject.GetComponent<Renderer>();
            
            if (particleRenderer != null)
            {
                particleRenderer.sortingLayerName = sortinglayerName;
                particleRenderer.sortingOrder = depth++;
            }
        }
    }

    /// <summary>
    /// Uses the same routing as SetSpriteDepth, but every part gets the same depth and nothing is
    /// advanced. Only Field reroutes shadow and light sprites here; Carpet does not. Because depth
    /// is a local copy, an advance by the action controller changes the order given to the skeleton
    /// and particle below but never the caller's value.
    /// </summary>
    public void SetSpriteZPos(string sortinglayerName, int depth, ref Vector3 zPos)
    {
        if (sprite != null)
        {
            if (sprite.IsHaveShadowName && sortinglayerName.Equals(RsSortingLayer.Field))
            {
                sprite.SortingLayerName = RsSortingLayer.Shadow;
                sprite.SortingOrder = 0;
            }
            else if (sprite.IsHaveLightName && sortinglayerName.Equals(RsSortingLayer.Field))
            {
                sprite.SortingLayerName = RsSortingLayer.Shadow;
                sprite.SortingOrder = 1;
            }
            else
            {
                sprite.SortingLayerName = sortinglayerName;
                sprite.SortingOrder = depth;
            }
        }

        if (actionCtrl != null)
        {
            actionCtrl.SetSpriteDepth(sortinglayerName, ref depth);
        }
        if (skelAnim != null)
        {
            // Here the skeleton's Renderer is set directly, not through the skeleton's own depth
            // method.
            Renderer r = skelAnim.gameObject.GetComponent<Renderer>();
            if (r != null)
            {
                r.sortingLayerName = sortinglayerName;
                r.sortingOrder = depth;
            }
        }
        if (particle != null)
        {
            Renderer particleRenderer = particle.gameObject.GetComponent<Renderer>();

            if (particleRenderer != null)
            {
                particleRenderer.sortingLayerName = sortinglayerName;
                particleRenderer.sortingOrder = depth;
            }
        }
    }

    /// <summary>
    /// Order of precedence: the RsFieldColor component, then the sprite color, then the skeleton
    /// tint, and white when none of them exists.
    /// </summary>
    public Color GetSpriteVisibleColor()
    {
        if (fieldColor != null)
        {
            return fieldColor.GetSpriteVisibleColor();
        }
        if (sprite != null)
        {
            return sprite.color;
        }
        if (skelAnim != null)
        {
            return skelAnim.TintColor;
        }
        return Color.white;
    }

    /// <summary>
    /// When an RsFieldColor exists, only it receives the color. Otherwise the sprite and the
    /// skeleton are both tinted.
    /// </summary>
    public void SetSpriteVisibleColor(Color newColor)
    {
        if (fieldColor != null)
        {
            fieldColor.SetSpriteVisibleColor(newColor);
        }
        else
        {
            if (sprite != null)
            {
                sprite.color = newColor;
            }
            if (skelAnim != null)
            {
                skelAnim.TintColor = newColor;
            }
        }
    }

    /// <summary>
    /// Returns the checker from the action controller's ray test, or null when there is no
    /// controller or it reports no hit.
    /// </summary>
    public RsFieldDepthChecker RayCastOver(eRsRayCastKind kind, Ray ray, ref RaycastHit hitInfo)
    {
        if (actionCtrl != null)
        {
            RsFieldDepthChecker checker = actionCtrl.RayCastOver(kind, ray, ref hitInfo);
            if (checker != null)
            {
                return checker;
            }
        }
        return null;
    }

}

/// <summary>
/// Has no members.
/// </summary>
public class RsFieldObjectPutOn : MonoBehaviour
{

}

/// <summary>
/// Registers each instance in a static table keyed by Index, so other code can find the controller
/// for an index without a scene lookup.
/// </summary>
public class RsFieldSharedActionCtrl : RsFieldActionCtrl
{
    /// <summary>
    /// Static, so entries outlive any single scene object until OnDestroy removes them.
    /// </summary>
    public static Dictionary<int, RsFieldSharedActionCtrl> IndexToObjectDic = new Dictionary<int, RsFieldSharedActionCtrl>();
    public int Index = 0;

    protected override void Awake()
    {
        base.Awake();
        if (!IndexToObjectDic.ContainsKey(Index))
        {
            IndexToObjectDic[Index] = this;
        } else
        {
            // A later instance with an Index already taken is disabled but not registered, and the
            // first instance keeps the slot.
            enabled = false;
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        RsFieldSharedActionCtrl curCtrl;
        // The identity check keeps a disabled duplicate from removing the registered instance when
        // the duplicate is destroyed.
        if (IndexToObjectDic.TryGetValue(Index, out curCtrl) && curCtrl == this)
        {
            IndexToObjectDic.Remove(Index);
        }
    }

    /// <summary>
    /// Returns null when no controller is registered for the index.
    /// </summary>
    public static RsFieldSharedActionCtrl GetActionCtrl(int index)
    {
        RsFieldSharedActionCtrl ctrl;
        IndexToObjectDic.TryGetValue(index, out ctrl);
        return ctrl;
    }

    public override void DoAttach(RsObjectHandler handler, RsSkelAnimControl.ePlayType playType = RsSkelAnimControl.ePlayType.AutoSetting)
    {
        base.DoAttach(handler, playType);
    }

    public override void DoAnimation(RsObjectHandler handler)
    {
        base.DoAnimation(handler);
    }

    /// <summary>
    /// A null handler returns true. On a Square field, the unique room character's handler sends a
    /// check-in for tile (0,0) with this controller's Index, starts the stand animation and returns
    /// false. Every other case returns true.
    /// </summary>
    public override bool IsAttachImmediate(RsObjectHandler handler)
    {
        if (handler == null)
        {
            return true;
        }

        if (ObjectManager.instance != null && ObjectManager.instance.CurFieldType == FieldType.Square
            && handler == RsObjectHandler.UniqueRoomCharHandler)
        {
            TileCoord newTileCoord = new TileCoord(0, 0);
            RsSquareMgr.Get._SendActionCheck(newTileCoord, Index, SendActionType.CheckIn);
            handler.SettingStartAnimInfo(ZenteDex.GameData.Ref_AnimationLists.stand01, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, true);
            return false;
        }

        return true;
    }
}

/// <summary>
/// Takes its place option and front side from inspector fields instead of computing them.
/// </summary>
public class RsFieldSharedObject : RsFieldStaticObject
{
    [RsBitMask(typeof(eRsPlaceOption))]
    public eRsPlaceOption EditorPlaceOption = 0;
    public eRsFrontSide DefaultFrontSide;

    protected bool IsHaveSharedActionCtrl = false;

    public override eRsPlaceOption PlaceOption
    {
        get
        {
            return EditorPlaceOption;
        }
    }
    public override eRsFrontSide FrontSide
    {
        get
        {
            return DefaultFrontSide;
        }
        // Assignments are discarded, so FrontSide always reads DefaultFrontSide.
        set
        {
        }
    }

    protected override void Awake()
    {
        base.Awake();

        // Evaluated once in Awake; later changes to ActionCtrls are not reflected in the flag.
        if (ActionCtrls != null && ActionCtrls.Length > 0)
        {
            IsHaveSharedActionCtrl = true;
        }
        else
        {
            IsHaveSharedActionCtrl = false;
        }
    }

    public override bool RayCast(eRsRayCastKind kind, Ray ray, ref RaycastHit hitInfo)
    {
        // Outside play mode the raycast always delegates. In play mode it delegates only when
        // action controllers existed at Awake, and otherwise reports no hit.
        if (IsHaveSharedActionCtrl || !Application.isPlaying)
        {
            return base.RayCast(kind, ray, ref hitInfo);
        }
        return false;
    }    

    /// <summary>
    /// Returns false during the tutorial, in edit mode, while the timer is shown, on cancel, or
    /// when the handler, its character, the object kind or the tile manager is missing. Otherwise
    /// it returns true after starting an action or a move.
    /// </summary>
    public override bool OnReleaseObject(bool isCancel)
    {
        if(Constants.IsStartTutorial)
        {
            return false;
        }

        if (!ObjectManager.instance.isEditMode
            && !ObjectManager.instance.isShowTimer
            && !isCancel)
        {
            RsObjectHandler handler = RsObjectHandler.UniqueRoomCharHandler;

            if (handler != null
                && handler.CharObj != null
                && ObjectKind != eRsFieldObjectKind.None
                && RsFieldTileMgr.Get != null)
            {
                TileCoord newCoord = new TileCoord();

                bool IsWalkable = false;
                // Fills newCoord and IsWalkable from the character's walkable kind and current
                // tile; their starting values are only defaults.
                this.FindNearSurroundCoord(handler.CharObj.MyWalkableKind, handler.CharObj.MyCoord, ref newCoord, ref IsWalkable);

                RsFieldActionCtrl[] usableActionCtrls = this.GetUsableActionCtrls();
                if (usableActionCtrls.Length > 0)
                {
                    // Only the first usable controller is used, and it receives the walkable flag
                    // to handle an unreachable tile itself.
                    usableActionCtrls[0].DoActionStart(handler, newCoord, IsWalkable);
                }
                else
                {
                    if(IsWalkable)
                    {
                        handler.Move(newCoord);
                    } else
                    {
                        // With no controller and no walkable tile nearby, the character plays the
                        // don't-move animation instead of moving.
                        handler.SettingStartAnimInfo(Constants.DONT_MOVE_ANIMATION);
                    }
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Records the start order and layer so the object can be sorted again later. It then leaves a
    /// gap after its own orders. Example: depth 100 that the base advances to 105 stores 105 as the
    /// last order, and the next object starts at 105 plus the gap.
    /// </summary>
    public override void SetSpriteDepth(string sortinglayerName, ref int depth)
    {
        MyStartSortingOrder = depth;
        MyLastSortingLayerName = sortinglayerName;

        base.SetSpriteDepth(sortinglayerName, ref depth);

        MyLastSortingOrder = depth;
        depth += Constants.FIELD_OBJECT_SPRITE_DEPTH_GAP;
    }
}

/// <summary>
/// Draws characters standing on the stair between its own lower and upper sprite groups.
/// </summary>
public class RsFieldStair : RsFieldStaticObject
{
    protected List<RsObjectChar> OnOverCharList = new List<RsObjectChar>();

    public override eRsPlaceOption PlaceOption
    {
        get
        {
            // Reports floor and stair only outside play mode; in play mode it reports no options.
            if (!Application.isPlaying)
            {
                return eRsPlaceOption.IsFloor | eRsPlaceOption.IsStair;
            }
            else
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// On the first registration of a character, sorting is rerun from the last recorded start
    /// order and layer, so a SetSpriteDepth call must already have happened. The local depth is
    /// discarded, so objects after the stair are not shifted.
    /// </summary>
    public void RegisterObjectChar(RsObjectChar charobject)
    {
        if (!OnOverCharList.Contains(charobject))
        {
            OnOverCharList.Add(charobject);

            int depth = MyStartSortingOrder;
            SetSpriteDepth(MyLastSortingLayerName, ref depth);
        }        
    }
    /// <summary>
    /// Removal does not re-sort; the old orders stay until the next SetSpriteDepth.
    /// </summary>
    public void UnRegisterObjectChar(RsObjectChar charObject)
    {
        if (OnOverCharList.Contains(charObject))
        {
            OnOverCharList.Remove(charObject);
        }
    }

    protected override void Awake()
    {
        base.Awake();

        // Includes inactive children. A second collider on the same object finds the component
        // added for the first one, so no duplicates are added.
        Collider[] cols = gameObject.GetComponentsInChildren<Collider>(true);
        for (int i = 0; i < cols.Length; ++i)
        {
            FurnitureColliderCtrl trap;
            trap = cols[i].gameObject.GetComponent<FurnitureColliderCtrl>();
            if (trap == null)
            {
                trap = cols[i].gameObject.AddComponent<FurnitureColliderCtrl>();
            }
        }
    }

    /// <summary>
    /// Sorts the under-draw infos, then the own infos, then the standing characters, then the
    /// over-draw infos. Example: depth 0 with one under, one own and one over sprite and no
    /// characters gives 0 and 1, skips 2, gives 3 to the over sprite, and records 4 as the last
    /// order.
    /// </summary>
    public override void SetSpriteDepth(string sortinglayerName, ref int depth)
    {
        MyStartSortingOrder = depth;
        MyLastSortingLayerName = sortinglayerName;

        // The info arrays are read only after this call.
        InitSortingOrderInfos();

        for (int i = 0; i < underDrawSortingOrderInfos.Length; ++i)
        {
            underDrawSortingOrderInfos[i].SetSpriteDepth(sortinglayerName, ref depth, false);
        }
        for (int i = 0; i < myDrawSortingOrderInfos.Length; ++i)
        {
            myDrawSortingOrderInfos[i].SetSpriteDepth(sortinglayerName, ref depth, false);
        }
        if (OnOverCharList.Count == 1)
        {
            OnOverCharList[0].SetSpriteDepth(sortinglayerName, ref depth);
        }
        else if (OnOverCharList.Count > 1)
        {
            OnOverCharList.Sort(RsFieldDepthChecker.SortFunc);
            for (int i = 0; i < OnOverCharList.Count; ++i)
            {
                RsObjectChar charObject = OnOverCharList[i];
                charObject.SetSpriteDepth(sortinglayerName, ref depth);
            }
        }
        else
        {
            // An empty stair still uses one order, so the over-draw sprites start at the same
            // offset whether or not a character is on it.
            depth++;
        }
        for (int i = 0; i < overDrawSortingOrderInfos.Length; ++i)
        {
            overDrawSortingOrderInfos[i].SetSpriteDepth(sortinglayerName, ref depth, false);
        }

        MyLastSortingOrder = depth;
        depth += Constants.FIELD_OBJECT_SPRITE_DEPTH_GAP;
    }

    /// <summary>
    /// Every part and character gets the same depth. No slot is skipped for an empty list, and no
    /// gap is added.
    /// </summary>
    public override void SetSpriteZPos(string sortinglayerName, int depth, ref UnityEngine.Vector3 zPos)
    {
        MyStartSortingOrder = depth;
        MyLastSortingLayerName = sortinglayerName;

        InitSortingOrderInfos();

        for (int i = 0; i < underDrawSortingOrderInfos.Length; ++i)
        {
            underDrawSortingOrderInfos[i].SetSpriteZPos(sortinglayerName, depth, ref zPos);
        }
        for (int i = 0; i < myDrawSortingOrderInfos.Length; ++i)
        {
            myDrawSortingOrderInfos[i].SetSpriteZPos(sortinglayerName, depth, ref zPos);
        }
        if (OnOverCharList.Count == 1)
        {
            OnOverCharList[0].SetSpriteZPos(sortinglayerName, depth, ref zPos);
        }
        else if (OnOverCharList.Count > 1)
        {
            OnOverCharList.Sort(RsFieldDepthChecker.SortFunc);
            for (int i = 0; i < OnOverCharList.Count; ++i)
            {
                RsObjectChar charObject = OnOverCharList[i];
                charObject.SetSpriteZPos(sortinglayerName, depth, ref zPos);
            }
        }
        for (int i = 0; i < overDrawSortingOrderInfos.Length; ++i)
        {
            overDrawSortingOrderInfos[i].SetSpriteZPos(sortinglayerName, depth, ref zPos);
        }

        MyLastSortingOrder = depth;
    }

    /// <summary>
    /// True only when other is an RsObjectChar, both area infos exist, the stair has at least as
    /// many tiles, and every tile of the other lies in the stair's area. An empty tile list for the
    /// other also gives true.
    /// </summary>
    public override bool IsOverTileCoord(RsFieldDepthChecker other)
    {
        RsObjectChar objChar = other as RsObjectChar;
        if (objChar == null)
        {
            return false;
        }
        
        RsFieldAreaInfo myInfo = GetMyAreaInfo();
        if (myInfo == null)
        {
            return false;
        }

        RsFieldAreaInfo otherInfo = other.GetMyAreaInfo();
        if (otherInfo == null)
        {
            return false;
        }

        // 자신의 타일 개수가 더 작으면 영역이 겹칠 수 없다.
        if (myInfo.TileCount < otherInfo.TileCount)
        {
            return false;
        }

        List<TileCoord> surrounds = otherInfo.GetTileCoords();

        bool isHave = true;
        for (int i = 0; i < surrounds.Count; ++i)
        {
            TileCoord coord = surrounds[i];

            // 대각선은 검사 안하도록.
            if (!myInfo.CheckInArea(coord, false))
            {
                isHave = false;
                break;
            }
        }

        return isHave;
    }
}

public class RsFieldStaticObject : RsFieldObject
{
    
}

/// <summary>
/// In Start, spawns m_maxCount random prefabs from m_tamingObjects under this transform. Each one
/// with an RsPlacementObject gets fresh field data and is placed on the next gather-farm tile.
/// </summary>
public class RsFieldTamingMgr : MonoBehaviour
{
    [SerializeField]
    protected List<string> m_tamingObjects;
    [SerializeField]
    protected int m_maxCount;

    public void Start()
    {
        if (m_tamingObjects != null && m_tamingObjects.Count > 0)
        {
            // The loop reads coords[i] for every i below m_maxCount, so this list must hold at
            // least m_maxCount tiles.
            List<TileCoord> coords = RsFieldTileMgr.Get.GetNewGatherFarmTileCoords(ZenteDex.GameData.Type_GatherFarmType.FORESTCOLLECT, m_maxCount);

            int maxCount = m_tamingObjects.Count;
            for (int i = 0; i < m_maxCount; ++i)
            {
                // A fresh random index into m_tamingObjects is drawn for each object, so the same
                // prefab may repeat.
                int objectArrayIdx = ZenteDex.Network.RsNetRandom.CreateRandomNumber(0, maxCount);
                GameObject resourceObj = (GameObject)RsUtil.ResourcesLoad(m_tamingObjects[objectArrayIdx], eBundleNameType.FarmingObjs);
                GameObject tamingObject = Instantiate(resourceObj);
                // Passing false keeps the prefab's local position, rotation and scale under the
                // new parent.
                tamingObject.transform.SetParent(transform, false);

                RsPlacementObject placementObj = tamingObject.GetComponent<RsPlacementObject>();
                if (placementObj != null)
                {
                    ZenteDex.GameContext.CDFieldObject fieldObject = new ZenteDex.GameContext.CDFieldObject();
                    fieldObject.Item_ID = 2800 + ZenteDex.Network.RsNetRandom.CreateRandomNumber(0, 2);
                    fieldObject.FieldObject_UniqueKey = fieldObject.FieldObject_ClientKey;
                    // The flag is added with a bitwise OR, so flags already set on ClientStatus
                    // are kept.
                    fieldObject.ClientStatus = fieldObject.ClientStatus | ZenteDex.GameContext.CDFieldObject.eStatus.CollectFarm_Need_PosSetting;

                    fieldObject.CurrentFarm.CurrentStatus = ZenteDex.GameContext.CDFarm.eStatus.Complete;
                    fieldObject.CurrentFarm.Farm_ID = 802;

                    // The base tile is written onto contextData after SetContextData and before
                    // SetPositionByMyCoord is called.
                    placementObj.SetContextData(fieldObject);
                    placementObj.contextData.baseTileCoord_X = coords[i].x;
                    placementObj.contextData.baseTileCoord_Y = coords[i].y;

                    placementObj.SetPositionByMyCoord();
                }
            }
        }
    }
}

/// <summary>
/// Keeps its base tile coordinates and, when released, sends the unique room character next to it.
/// </summary>
public class RsFieldTamingObject : RsFieldObject
{
    public int m_baseTileCoord_X;
    public int m_baseTileCoord_Y;

    protected RsFieldActionCtrl m_actionCtrl;

    protected override void Awake()
    {
        base.Awake();

        // Searches this object and its children; the result may be null.
        m_actionCtrl = gameObject.GetComponentInChildren<RsFieldActionCtrl>();
    }

    public void SetPositionByCoord(int tileCoord_X, int tileCoord_Y)
    {
        m_baseTileCoord_X = tileCoord_X;
        m_baseTileCoord_Y = tileCoord_Y;

        TileCoord newCoord = new TileCoord(tileCoord_X, tileCoord_Y);
        // Stores the tile, then places the object at that tile's world position on the Object z
        // level.
        transform.position = RsFieldTileMgr.Get.GetWorldPosByTileCoord(newCoord, eRsFieldZValue.Object);
    }

    public override bool OnReleaseObject(bool isCancel)
    {
        // The base result is ignored, and this override always returns true.
        base.OnReleaseObject(isCancel);

        RsObjectHandler handler = RsObjectHandler.UniqueRoomCharHandler;
        if (handler != null && handler.CharObj != null)
        {
            TileCoord newCoord = new TileCoord();

            bool IsWalkable = false;
            // newCoord is filled with a tile near this object, chosen from the character's current
            // tile.
            this.FindNearSurroundCoord(handler.CharObj.MyWalkableKind, handler.CharObj.MyCoord, ref newCoord, ref IsWalkable);

            // The move also carries this object's action controller, which may be null.
            handler.Move(newCoord, m_actionCtrl);
        }

        return true;
    }
}
