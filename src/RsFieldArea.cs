/*
 * Keeps the tile region of a field area and shows it with sprites. RsFieldAreaInfo holds the start
 * and end tile coordinates and the area kind. From these it derives a wall direction, grid counts,
 * a border box grown by one tile, and cached tile lists. It also ORs per-tile status flags for any
 * coordinate inside the area or on its border. RsFieldArea is the component that owns an Info and
 * caches its own and child sprites. It pushes sorting layers, sorting orders and visible colors
 * down to those sprites, and in edit mode it stretches them to the area's world corners.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene component for one area; Awake must run before the sprite caches and the derived Info
/// fields are valid, and the attribute makes that also happen in the editor.
/// </summary>
[ExecuteInEditMode]
public class RsFieldArea : RsFieldDepthChecker
{
    /// <summary>
    /// Starts as an empty instance; SetInfo(RsFieldAreaInfo) swaps in the caller's object rather
    /// than copying it.
    /// </summary>
    public RsFieldAreaInfo Info = new RsFieldAreaInfo();
    /// <summary>
    /// Own tk2d sprite from Awake; the child loops compare against it so the object's own sprite,
    /// which GetComponentsInChildren also returns, is not handled twice.
    /// </summary>
    protected tk2dBaseSprite mSprite = null;
    /// <summary>
    /// Filled eagerly in Awake and lazily by the property below, including inactive children; it is
    /// never refreshed afterwards, so children added later are not seen.
    /// </summary>
    protected RsFieldColor[] mChildFieldColors = null;
    protected RsTk2dFieldSprite[] mChildFieldSprites = null;
    public Color TintColor = RsColor.white;
    /// <summary>
    /// Last color given to SetSpriteVisibleColor for the Field kind; sprites receive it multiplied
    /// by TintColor, never on its own.
    /// </summary>
    protected Color VisibleColor = RsColor.white;
    protected Color EditorUpdateTintColor = RsColor.white;
    /// <summary>
    /// Captured by SaveDefaultSpriteName and restored by SetAreaSprite when it receives a null or
    /// empty name.
    /// </summary>
    protected string DefaultFieldSpriteName = string.Empty;

    /// <summary>
    /// Not serialized; holds the starting depth of the most recent SetSpriteDepth or SetSpriteZPos
    /// call.
    /// </summary>
    [NonSerialized]
    public int SortingOrder = 0;
    public RsTk2dFieldSprite FieldSprite = null;

    public int MyControlZoneID
    {
        // Searched on every read, not cached. An RsFieldZone ancestor takes precedence over an
        // RsFieldVisible one, and -1 means neither was found.
        get
        {
            RsFieldZone zone = RsUtil.FindInParents<RsFieldZone>(gameObject);
            if(zone != null)
            {
                return zone.ZoneID;
            }

            RsFieldVisible visible = RsUtil.FindInParents<RsFieldVisible>(gameObject);
            if(visible != null)
            {
                return visible.GetUniqueZoneID();
            }

            return -1;
        }
    }
    public RsFieldColor[] ChildFieldColors
    {
        get
        {
            if (mChildFieldColors == null)
            {
                mChildFieldColors = gameObject.GetComponentsInChildren<RsFieldColor>(true);
            }
            return mChildFieldColors;
        }
    }
    public RsTk2dFieldSprite[] ChildFieldSprites
    {
        get
        {
            if (mChildFieldSprites == null)
            {
                mChildFieldSprites = gameObject.GetComponentsInChildren<RsTk2dFieldSprite>(true);
            }
            return mChildFieldSprites;
        }
    }

    public int TempAreaInCount { get; set; }

    protected override void Awake()
    {
        // The base Awake runs first. Then the caches are filled, then the current VisibleColor is
        // pushed to the sprite and the children. Last, the Info fields that Unity does not
        // serialize (wall kind, counts, mid and edge coords, lists) are rebuilt from the
        // serialized coordinates.
        base.Awake();

        this.mSprite = this.gameObject.GetComponent<tk2dBaseSprite>();
        mChildFieldSprites = this.gameObject.GetComponentsInChildren<RsTk2dFieldSprite>(true);
        mChildFieldColors = this.gameObject.GetComponentsInChildren<RsFieldColor>(true);
        FieldSprite = this.gameObject.GetComponent<RsTk2dFieldSprite>();

        this.EditorUpdateTintColor = this.TintColor;
        this.SetSpriteVisibleColor(eVisibleColor.Field, this.VisibleColor);

        Info.CalculateWallKind();
    }

    public void SaveDefaultSpriteName()
    {
        if(FieldSprite != null)
        {
            FieldSprite = this.gameObject.GetComponent<RsTk2dFieldSprite>();
        }

        // Without a FieldSprite the previously stored default name is kept.
        if (FieldSprite != null)
        {
            DefaultFieldSpriteName = FieldSprite.spriteName;
        }
    }

    public void SetInfo(RsFieldAreaInfo info)
    {
        Info = info;
        Info.CalculateWallKind();
        // Renames the object from the recomputed data. For example, a Floor area from (2,3) to
        // (5,7) becomes "Floor[2,3][5,7][4x5]". Unlike the coordinate overload, this one does not
        // refresh sprite geometry.
        this.gameObject.name = string.Format("{0}[{1},{2}][{3},{4}][{5}x{6}]", Info.AreaKind, Info.StartCoord.x, Info.StartCoord.y, Info.EndCoord.x, Info.EndCoord.y, Info.GridXCount, Info.GridYCount);

    }

    public void SetInfo(TileCoord start, TileCoord end)
    {
        // Coordinates are stored as given, without the TileCoord.MinMax step that Init applies,
        // and the edit-mode sprite stretch follows.
        Info.StartCoord = start;
        Info.EndCoord = end;
        Info.CalculateWallKind();
        this.gameObject.name = string.Format("{0}[{1},{2}][{3},{4}][{5}x{6}]", Info.AreaKind, Info.StartCoord.x, Info.StartCoord.y, Info.EndCoord.x, Info.EndCoord.y, Info.GridXCount, Info.GridYCount);

        UpdateTk2dSprite();
    }

    public override void SetSpriteDepth(string sortinglayerName, ref int depth)
    {
        // Each sprite takes the current depth and advances it, so the caller receives the next
        // free order. For example, depth 10 with an own sprite and two other child sprites gives
        // orders 10, 11 and 12 and returns 13.
        SortingOrder = depth;
        if (this.mSprite != null)
        {
            this.mSprite.SortingLayerName = sortinglayerName;
            this.mSprite.SortingOrder = depth++;
        }
        for (int i = 0; i < this.ChildFieldSprites.Length; ++i)
        {
            if (this.ChildFieldSprites[i] != this.mSprite)
            {
                this.ChildFieldSprites[i].SortingLayerName = sortinglayerName;
                this.ChildFieldSprites[i].SortingOrder = depth++;
            }
        }
    }

    public override void SetSpriteZPos(string sortinglayerName, int depth, ref Vector3 zPos)
    {
        // Unlike SetSpriteDepth, every sprite shares one sorting order and depth is not advanced.
        SortingOrder = depth;
        if (this.mSprite != null)
        {
            this.mSprite.SortingLayerName = sortinglayerName;
            this.mSprite.SortingOrder = depth;
        }
        for (int i = 0; i < this.ChildFieldSprites.Length; ++i)
        {
            if (this.ChildFieldSprites[i] != this.mSprite)
            {
                this.ChildFieldSprites[i].SortingLayerName = sortinglayerName;
                this.ChildFieldSprites[i].SortingOrder = depth;
            }
        }
    }
    public override void SetSpriteVisibleColor(eVisibleColor kind, Color newVisibleColor)
    {
        // Only the Field kind is handled; any other kind leaves every color unchanged.
        if (kind == eVisibleColor.Field)
        {
            this.VisibleColor = newVisibleColor;
            if (this.mSprite != null)
            {
                // The multiplication is per channel. For example, visible (0.5,0.5,0.5,1) times
                // tint (1,0.8,0.8,1) gives (0.5,0.4,0.4,1); each child applies its own TintColor
                // the same way.
                this.mSprite.color = (this.VisibleColor * this.TintColor);
            }
            for (int i = 0; i < this.ChildFieldColors.Length; ++i)
            {
                this.ChildFieldColors[i].SetSpriteVisibleColor(newVisibleColor);
            }
        }
    }

    public void SetAreaSprite(string name)
    {
        if (this.FieldSprite != null)
        {
            if (string.IsNullOrEmpty(name))
            {
                this.FieldSprite.SetSprite(this.FieldSprite.GetSpriteIdByName(this.DefaultFieldSpriteName));
            }
            else
            {
                this.FieldSprite.SetSprite(this.FieldSprite.GetSpriteIdByName(name));
            }
        }
    }

    public bool IsAreaSpriteLoadingCompleate()
    {
        if (this.FieldSprite != null)
        {
            tk2dSpriteDefinition def = this.FieldSprite.CurrentSprite;
            // Reports incomplete only when a current definition exists but has no material
            // instance yet; no FieldSprite or no definition counts as complete.
            if (def != null && def.materialInst == null)
            {
                return false;
            }
        }
        return true;
    }

    public override eLayerKind GetRoomLayerKind()
    {
        // Only the four image-bearing kinds map to a layer; RegionWall and every non-image kind
        // fall through to NoSetting.
        switch (Info.AreaKind)
        {
            case eRsFieldAreaKind.Floor: return eLayerKind.Area_Floor;
            case eRsFieldAreaKind.Wall: return eLayerKind.Area_Wall;
            case eRsFieldAreaKind.OutSideWall: return eLayerKind.Area_OutsideWall;
            case eRsFieldAreaKind.RegionFloor: return eLayerKind.Area_Region;
        }
        return eLayerKind.NoSetting;
    }

    public override TileCoord.eWallKind GetWallKind()
    {
        return Info.WallKind;
    }

    public void UpdateTk2dSprite()
    {
        // Runs only outside play mode, for image kinds, and when a tile manager is available. The
        // wall flag changes how the manager computes the corners.
        if ( Info.AreaKindIsImage && !Application.isPlaying && MyTileMgr != null)
        {
            RsTk2dFieldSprite fieldSprite = this.gameObject.GetComponent<RsTk2dFieldSprite>();
            Vector3[] corners = MyTileMgr.GetAreaWorldCorners(Info.WallKind != TileCoord.eWallKind.None, Info.StartCoord, Info.EndCoord);
            if (fieldSprite != null)
            {
                fieldSprite.SetSpriteInfoByAreaWorldCorners(corners);
            }
            // Fetched fresh on each call instead of from the ChildFieldSprites cache.
            RsTk2dFieldSprite[] childSprites = this.gameObject.GetComponentsInChildren<RsTk2dFieldSprite>(true);
            for(int i = 0; i < childSprites.Length; ++i)
            {
                childSprites[i].SetSpriteInfoByAreaWorldCorners(corners);
            }
        }
    }

    /// <summary>
    /// Writes the color directly without VisibleColor or TintColor, and ResetColor writes plain
    /// white rather than restoring that product.
    /// </summary>
    public void SetColor(Color c)
    {
        if (FieldSprite != null)
        {
            FieldSprite.color = c;
        }
    }
    public void ResetColor()
    {
        if (FieldSprite != null)
        {
            FieldSprite.color = Color.white;
        }
    }
}


/// <summary>
/// Serializable tile-region data. Only AreaKind, StartCoord and EndCoord persist; every other field
/// is derived by CalculateWallKind and must be rebuilt after loading.
/// </summary>
[Serializable]
public class RsFieldAreaInfo
{
    [HideInInspector]
    public eRsFieldAreaKind AreaKind = eRsFieldAreaKind.Floor;
    [HideInInspector]
    public TileCoord StartCoord;
    [HideInInspector]
    public TileCoord EndCoord;

    protected bool init = false;
    protected TileCoord.eWallKind mWallKind = TileCoord.eWallKind.None;
    protected int mGridXCount = 0;
    protected int mGridYCount = 0;
    /// <summary>
    /// The three lists are reused and cleared rather than replaced, so a list obtained earlier sees
    /// each rebuild.
    /// </summary>
    private List<TileCoord> MyTileCoords;
    private List<TileCoord> MyTileCoords_WallmousePick;
    private List<TileCoord> MyExpandTileCoords;

    [System.NonSerialized]
    public TileCoord Mid0 = default(TileCoord);
    [System.NonSerialized]
    public TileCoord Mid1 = default(TileCoord);
    [System.NonSerialized]
    public TileCoord StartExpandEdge = default(TileCoord);
    [System.NonSerialized]
    public TileCoord EndExpandEdge = default(TileCoord);

    public TileCoord.eWallKind WallKind { get { return mWallKind; } }
    /// <summary>
    /// Stair and UnUsableWall count as walls but have no image, while RegionFloor has an image but
    /// is not a wall.
    /// </summary>
    public bool AreaKindIsWall { get { return AreaKind == eRsFieldAreaKind.Wall || AreaKind == eRsFieldAreaKind.Stair || AreaKind == eRsFieldAreaKind.OutSideWall || AreaKind == eRsFieldAreaKind.RegionWall || AreaKind == eRsFieldAreaKind.UnUsableWall; } }
    public bool AreaKindIsImage { get { return AreaKind == eRsFieldAreaKind.Floor || AreaKind == eRsFieldAreaKind.Wall || AreaKind == eRsFieldAreaKind.OutSideWall || AreaKind == eRsFieldAreaKind.RegionFloor || AreaKind == eRsFieldAreaKind.RegionWall; } }
    public int GridXCount { get { return mGridXCount; } }
    public int GridYCount { get { return mGridYCount; } }
    public int TileCount { get { return mGridXCount * mGridYCount; } }

    /// <summary>
    /// Uses integer division, which truncates toward zero. For example, (0,0) to (3,5) gives (1,2).
    /// </summary>
    public TileCoord CenterCoord { get { return new TileCoord((StartCoord.x + EndCoord.x) / 2, (StartCoord.y + EndCoord.y) / 2); } }

    public RsFieldAreaInfo() { }

    public RsFieldAreaInfo(eRsFieldAreaKind kind, TileCoord start, TileCoord end)
    {
        this.Init(kind, start, end);
    }

    public void Init(eRsFieldAreaKind kind, TileCoord start, TileCoord end)
    {
        // The pair passes through TileCoord.MinMax before being stored, which is a step that
        // SetInfo(start,end) skips.
        TileCoord.MinMax(ref start, ref end);
        AreaKind = kind;
        StartCoord = start;
        EndCoord = end;
        CalculateWallKind();
    }

    public void Init()
    {
        TileCoord.MinMax(ref StartCoord, ref EndCoord);
        CalculateWallKind();
    }
    public void CalculateWallKind()
    {
        if (AreaKindIsWall)
        {
            // A wall area whose computed kind is neither Left nor Right matches no coordinate in
            // CheckCoord, so its tile lists end up empty.
            mWallKind = TileCoord.GetWallKind(StartCoord, EndCoord, ref Mid0, ref Mid1);
        }
        else
        {
            mWallKind = TileCoord.eWallKind.None;
            Mid0.x = StartCoord.x;
            Mid0.y = EndCoord.y;
            Mid1.x = EndCoord.x;
            Mid1.y = StartCoord.y;
        }

        // The border box is the area's bounding box grown by one tile on every side. Left and
        // Right walls add one more tile along x or y respectively.
        StartExpandEdge.x = StartCoord.x - 1;
        StartExpandEdge.y = StartCoord.y - 1;
        EndExpandEdge.x = EndCoord.x + 1;
        EndExpandEdge.y = EndCoord.y + 1;

        if( mWallKind == TileCoord.eWallKind.Right )
        {
            StartExpandEdge.y--;
            EndExpandEdge.y++;
            mGridXCount = (Mid0.x - StartCoord.x + 1);
            mGridYCount = (Mid1.y - StartCoord.y);
        }
        else if( mWallKind == TileCoord.eWallKind.Left )
        {
            StartExpandEdge.x--;
            EndExpandEdge.x++;
            mGridXCount = (Mid1.x - StartCoord.x);
            mGridYCount = (Mid0.y - StartCoord.y + 1);
        }
        else
        {
            // Inclusive counts. For example, (2,3) to (5,7) gives 4x5 with a border box from (1,2)
            // to (6,8).
            mGridXCount = (EndCoord.x - StartCoord.x + 1);
            mGridYCount = (EndCoord.y - StartCoord.y + 1);
        }
        // Ends by rebuilding the tile lists, so the lists always match the coordinates after each
        // call.
        UpdateTileCoords();
    }
    public bool CheckInArea(TileCoord coord, bool wallMousePick)
    {
        return CheckCoord(StartCoord, EndCoord, coord, wallMousePick);
    }

    public bool CheckInExpandEdge(TileCoord coord, bool wallMousePick)
    {
        return CheckCoord(StartExpandEdge, EndExpandEdge, coord, wallMousePick);
    }

    public bool CheckInOnlyExpandEdge(TileCoord coord, bool wallMousePick)
    {
        return (CheckInExpandEdge(coord, wallMousePick) && !CheckInArea(coord, wallMousePick));
    }

    public bool CheckInWallVerticalEdge(TileCoord coord, bool wallMousePick)
    {
        // True when the coordinate lies on the 45-degree diagonal through the start or end corner.
        // For example, start (0,0) and coordinate (2,2) give the offset (2,2).
        if (CheckInArea(coord, wallMousePick) && AreaKindIsWall)
        {
            TileCoord sub = coord.Sub(StartCoord);
            if (sub.x == sub.y) { return true; }
            TileCoord sub2 = coord.Sub(EndCoord);
            if (sub2.x == sub2.y) { return true; }
        }
        return false;
    }

    private bool CheckCoord(TileCoord start, TileCoord end, TileCoord coord, bool wallMousePick)
    {
        if (AreaKindIsWall)
        {
            if (mWallKind == TileCoord.eWallKind.Left)
            {
                // A Left wall is a diagonal strip whose x range shifts by one per row. For start
                // (0,0) and end (3,2), the rows y=0, 1 and 2 each admit exactly x=0, 1 and 2.
                if (start.y <= coord.y && coord.y <= end.y)
                {
                    int min = start.x + (coord.y - start.y);
                    int max = end.x + (coord.y - end.y);
                    if(wallMousePick)
                    {
                        // Mouse picking makes the upper bound inclusive, so each row of the strip
                        // becomes two tiles wide.
                        max++;
                    }
                    if (min <= coord.x && coord.x < max)
                    {
                        return true;
                    }
                }
            }
            else
            {
                if (mWallKind == TileCoord.eWallKind.Right)
                {
                    // The Right wall is the same strip with x and y swapped: the y range shifts by
                    // one per column.
                    if (start.x <= coord.x && coord.x <= end.x)
                    {
                        int min = start.y + (coord.x - start.x);
                        int max = end.y + (coord.x - end.x);
                        if (wallMousePick)
                        {
                            max++;
                        }
                        if (min <= coord.y && coord.y < max)
                        {
                            return true;
                        }
                    }
                }
            }
        }
        else
        {
            // A plain inclusive rectangle; wallMousePick has no effect for non-wall kinds.
            if (start.x <= coord.x && coord.x <= end.x && start.y <= coord.y && coord.y <= end.y)
            {
                return true;
            }
        }
        return false;
    }

    public void ApplyInArea(ref eRsTileStatus status)
    {
        // Flags are ORed, so several areas can accumulate on one status; kinds not listed, and a
        // Wall that is neither Left nor Right, add nothing.
        switch (AreaKind)
        {
            case eRsFieldAreaKind.Floor: status |= eRsTileStatus.RoomFloor; break;
            case eRsFieldAreaKind.Wall:
                if (mWallKind == TileCoord.eWallKind.Left)
                {
                    status |= eRsTileStatus.RoomWallLeft;
                }
                else
                {
                    if (mWallKind == TileCoord.eWallKind.Right)
                    {
                        status |= eRsTileStatus.RoomWallRight;
                    }
                }
                break;
            case eRsFieldAreaKind.Door: status |= eRsTileStatus.Door; break;
            case eRsFieldAreaKind.Stair: status |= eRsTileStatus.Stair; break;
            case eRsFieldAreaKind.Fishery: status |= eRsTileStatus.Fishery; break;
            case eRsFieldAreaKind.PlaceableNot: status |= eRsTileStatus.PlaceableNot; break;
            case eRsFieldAreaKind.OutSideWall: status |= eRsTileStatus.OutsideWall; break;
            case eRsFieldAreaKind.BeachFloor: status |= eRsTileStatus.Beach; break;
            case eRsFieldAreaKind.UnUsableFloor: status |= eRsTileStatus.UnUsable; break;
            case eRsFieldAreaKind.UnUsableWall: status |= eRsTileStatus.UnUsable; break;
            case eRsFieldAreaKind.MovableNot: status |= eRsTileStatus.MovableNot; break;
            case eRsFieldAreaKind.ForestFloor: status |= eRsTileStatus.Forest; break;
        }
    }
    public void ApplyInExpandEdge(ref eRsTileStatus status)
    {
        switch (AreaKind)
        {
            case eRsFieldAreaKind.Floor: status |= eRsTileStatus.RoomFloorSide; break;
            case eRsFieldAreaKind.Wall:
                if (mWallKind == TileCoord.eWallKind.Left)
                {
                    status |= eRsTileStatus.RoomWallLeftSide;
                }
                else
                {
                    if (mWallKind == TileCoord.eWallKind.Right)
                    {
                        status |= eRsTileStatus.RoomWallRightSide;
                    }
                }
                break;
        }
    }
    public void ApplyInObject(ref eRsTileStatus status, eRsFieldObjectKind objectKind)
    {
        // Carpet objects add only Carpet regardless of AreaKind; other objects mark only Floor and
        // Wall areas.
        if (objectKind == eRsFieldObjectKind.Carpet)
        {
            status |= eRsTileStatus.Carpet;
        }
        else
        {
            switch (AreaKind)
            {
                case eRsFieldAreaKind.Floor: status |= eRsTileStatus.RoomFloor; break;
                case eRsFieldAreaKind.Wall:
                    if (mWallKind == TileCoord.eWallKind.Left)
                    {
                        status |= eRsTileStatus.RoomWallLeft;
                    }
                    else
                    {
                        if (mWallKind == TileCoord.eWallKind.Right)
                        {
                            status |= eRsTileStatus.RoomWallRight;
                        }
                    }
                    break;
            }
        }
    }
    public void ApplyStatus(TileCoord coord, ref eRsTileStatus status)
    {
        bool isInArea = CheckInArea(coord, false);
        bool isInExpandEdge = CheckInExpandEdge(coord, false);
        // Inside the area takes precedence over the border, and both tests ignore mouse-pick
        // widening.
        if (isInArea)
        {
            ApplyInArea(ref status);
        }
        else if (isInExpandEdge)
        {
            ApplyInExpandEdge(ref status);
        }
    }

    private void UpdateTileCoords()
    {
        if (MyTileCoords == null)
        {
            MyTileCoords = new List<TileCoord>();
        }
        else
        {
            MyTileCoords.Clear();
        }
        if (MyTileCoords_WallmousePick == null)
        {
            MyTileCoords_WallmousePick = new List<TileCoord>();
        }
        else
        {
            MyTileCoords_WallmousePick.Clear();
        }
        if (MyExpandTileCoords == null)
        {
            MyExpandTileCoords = new List<TileCoord>();
        }
        else
        {
            MyExpandTileCoords.Clear();
        }

        // Wall shapes are found by scanning the bounding box and keeping the coordinates that pass
        // the strip test. The mouse-pick list is the wider of the two.
        if (this.AreaKindIsWall)
        {
            for (int y = StartCoord.y; y <= EndCoord.y; ++y)
            {
                for (int x = StartCoord.x; x <= EndCoord.x; ++x)
                {
                    if (CheckInArea(new TileCoord(x, y), true)) MyTileCoords_WallmousePick.Add(new TileCoord(x, y));
                    if (CheckInArea(new TileCoord(x, y), false)) MyTileCoords.Add(new TileCoord(x, y));
                }
            }

            for (int y = StartExpandEdge.y; y <= EndExpandEdge.y; ++y)
            {
                for (int x = StartExpandEdge.x; x <= EndExpandEdge.x; ++x)
                {
                    TileCoord tc = new TileCoord(x, y);
                    if ((CheckInExpandEdge(tc, false) && CheckInArea(tc, false) == false))
                        MyExpandTileCoords.Add(tc);
                }
            }
        }
        else
        {
            // A rectangle has identical pick and normal lists. Its border ring is the grown box
            // minus the area, for example 42 - 20 = 22 tiles for a 4x5 area.
            for (int y = StartCoord.y; y <= EndCoord.y; ++y)
            {
                for (int x = StartCoord.x; x <= EndCoord.x; ++x)
                {
                    MyTileCoords.Add(new TileCoord(x, y));
                    MyTileCoords_WallmousePick.Add(new TileCoord(x, y));
                }
            }
            for (int y = StartExpandEdge.y; y <= EndExpandEdge.y; ++y)
            {
                for (int x = StartExpandEdge.x; x <= EndExpandEdge.x; ++x)
                {
                    TileCoord tc = new TileCoord(x, y);
                    if (CheckInArea(tc, false) == false) MyExpandTileCoords.Add(tc);
                }
            }
        }

    }

    public List<TileCoord> GetTileCoords(bool wallMousePick = false, bool forceUpdate = false)
    {
        // Rebuilds only when a list is missing or forceUpdate is set. The returned list is the
        // cached instance itself, so changes to it alter the stored data.
        if (MyTileCoords_WallmousePick == null || MyTileCoords == null || MyExpandTileCoords == null || forceUpdate)
        {
            UpdateTileCoords();
        }

        if (wallMousePick)
        {
            return MyTileCoords_WallmousePick;
        }
        else
        {
            return MyTileCoords;
        }
    }

    public List<TileCoord> GetExpandEdgeTileCoords()
    {
        if (MyTileCoords_WallmousePick == null || MyTileCoords == null || MyExpandTileCoords == null)
        {
            UpdateTileCoords();
        }

        return MyExpandTileCoords;
    }

    // 주어진 좌표를 기준으로 다락방이 시작될수 있는 좌표로 변환
    public TileCoord GetFloorCoord(TileCoord coord)
    {
        // Stair and the other wall kinds are returned unchanged.
        if (AreaKind == eRsFieldAreaKind.Wall || AreaKind == eRsFieldAreaKind.OutSideWall)
        {
            if (CheckInArea(coord, false))
            {
                // Steps back along the diagonal by the smaller offset and then one tile past the
                // start edge. For example, a Left wall from (0,0) with coordinate (2,2) gives
                // (0,-1).
                TileCoord sub = coord.Sub(StartCoord);
                int min = Mathf.Min(sub.x, sub.y);
                if (mWallKind == TileCoord.eWallKind.Left)
                {
                    return new TileCoord(coord.x - min, coord.y - min - 1);
                }
                else if (mWallKind == TileCoord.eWallKind.Right)
                {
                    return new TileCoord(coord.x - min - 1, coord.y - min);
                }
            }
        }
        return coord;
    }

    // 둘이 더한 다음에 반쪽값.
    public Vector2 GetCenterPosition()
    {
        // Uses the RsFieldTileMgr.Get singleton rather than a per-area manager.
        Vector2 vecStart = RsFieldTileMgr.Get.GetWorldPosByTileCoord(StartCoord, eRsFieldZValue.Zero);
        Vector2 vecEnd = RsFieldTileMgr.Get.GetWorldPosByTileCoord(EndCoord, eRsFieldZValue.Zero);
        return (vecStart + vecEnd) * 0.5f;
    }
}
