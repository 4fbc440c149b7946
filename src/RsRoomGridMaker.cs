/*
 * Builds and shows placement grid overlays drawn as Vectrosity lines. init must run before the
 * other calls, since it sets the shared instance, material and colours and creates the grid lists;
 * it then calls CreateAllGrid to draw each area of every open zone. MakeGrid sends wall areas to
 * DrawWallGrid and all other areas to DrawFloorGrid, and each draw outlines every placeable tile
 * with four segments, hides the line and stores it as an RsGridObject. EnableGrid_Floor and
 * EnableGrid_Wall later show the stored grids whose zone is open and whose flags fit the object
 * being placed.
 */
using ZenteDex.GameData;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Vectrosity;

public class RsRoomGridMaker : RsFieldDepthChecker
{
    private string MatPath = "Etc/";

    private float lineWidth = 1f;

    private List<int> DrawedZoneIds = new List<int>();

    /// <summary>
    /// Set by init, so it stays null until init has been called.
    /// </summary>
    public static RsRoomGridMaker instance;

    public Material lineMat;

    public tk2dCamera MyCamera;

    public Color floorColor;

    public Color wallColor;

    /// <summary>
    /// Grids for every non-wall area kind, including beach, fishery and ground areas; each drawn
    /// grid is appended.
    /// </summary>
    private List<RsGridObject> floorGrids;

    private List<RsGridObject> wallGrids;

    private Color[] colors = new Color[]
	{
		Color.red,
		Color.blue,
		Color.green,
		Color.magenta,
		Color.yellow
	};

    public void init()
    {
        VectorLine.useMeshLines = true;
        RsRoomGridMaker.instance = this;
        this.lineMat = new Material(Shader.Find("ZenteDex/tk2d/BlendVertexColor_Mask"));
        // Colours come from flat-colour table rows; a missing row gives Color.clear, which makes
        // the lines fully transparent.
        this.floorColor = this.GetGridColor(Type_ItemPlaceLocateType.FLOORTYPE);
        this.wallColor = this.GetGridColor(Type_ItemPlaceLocateType.WALLTYPE);
        this.MyCamera = CameraCtrl.instance.m_tk2dCamera;
        this.floorGrids = new List<RsGridObject>();
        this.wallGrids = new List<RsGridObject>();
        // Must come after the lists are created, since drawing appends to floorGrids and
        // wallGrids.
        this.CreateAllGrid();
    }

    /// <summary>
    /// Does nothing without a tile manager. Only zones open at call time get grids; a zone opened
    /// later needs CreateGrid or CreateGridTask.
    /// </summary>
    public void CreateAllGrid()
    {
        if (RsFieldTileMgr.Get == null)
        {
            return;
        }
        List<int> openZoneIdList = RsFieldTileMgr.Get.GetOpenZoneIdList();
        for (int i = 0; i < openZoneIdList.Count; i++)
        {
            int zoneId = openZoneIdList[i];
            this.CreateGrid(zoneId);
        }
    }

    /// <summary>
    /// Coroutine form of CreateGrid that builds one zone's grids and then yields a single frame.
    /// </summary>
    public IEnumerator CreateGridTask(int zoneId)
    {
        this.CreateGrid(zoneId);
        yield return null;
    }

    public void CreateGrid(int zoneId)
    {
        // placeOptions and areaKinds pair by index, for example Floor with IsFloor and Wall with IsWall. A
        // new kind needs an entry at the same index in both.
        eRsPlaceOption[] placeOptions = new eRsPlaceOption[]
		{
			eRsPlaceOption.IsFloor,
			eRsPlaceOption.IsBeach,
			eRsPlaceOption.IsFishery,
			eRsPlaceOption.IsWall,
			eRsPlaceOption.IsGround
		};
        eRsFieldAreaKind[] areaKinds = new eRsFieldAreaKind[]
		{
			eRsFieldAreaKind.Floor,
			eRsFieldAreaKind.BeachFloor,
			eRsFieldAreaKind.Fishery,
			eRsFieldAreaKind.Wall,
			eRsFieldAreaKind.RegionFloor
		};
        // An area whose kind is listed gets one grid with the paired flag plus IsCanMove, and
        // kinds not listed get none; a Wall area, for example, is drawn with IsWall | IsCanMove.
        List<RsFieldArea> zoneAreaList = RsFieldTileMgr.Get.GetZoneAreaList(zoneId);
        for (int i = 0; i < zoneAreaList.Count; i++)
        {
            RsFieldArea rsFieldArea = zoneAreaList[i];
            for (int j = 0; j < areaKinds.Length; j++)
            {
                if (rsFieldArea.Info.AreaKind == areaKinds[j])
                {
                    this.MakeGrid(rsFieldArea, placeOptions[j] | eRsPlaceOption.IsCanMove);
                }
            }
        }
        // Depth is reassigned once after all areas of the zone are drawn.
        RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.Field, "RsRoomGridMaker.CreateObjectGrid", false);
    }

    /// <summary>
    /// Maps each flag set in the object's PlaceOption to its area kind and draws grids over all
    /// matching areas, using the object's full option as the grid flags; an object with IsFloor and
    /// IsWall gets grids over Floor and Wall areas. It always returns false.
    /// </summary>
    public bool CreateObjectGrid(RsPlacementObject obj)
    {
        List<RsFieldArea> areaList = new List<RsFieldArea>();
        eRsPlaceOption placeOption = obj.PlaceOption;
        List<eRsFieldAreaKind> areaKinds = new List<eRsFieldAreaKind>();
        if ((placeOption & eRsPlaceOption.IsFloor) == eRsPlaceOption.IsFloor)
        {
            areaKinds.Add(eRsFieldAreaKind.Floor);
        }
        if ((placeOption & eRsPlaceOption.IsBeach) == eRsPlaceOption.IsBeach)
        {
            areaKinds.Add(eRsFieldAreaKind.BeachFloor);
        }
        if ((placeOption & eRsPlaceOption.IsFishery) == eRsPlaceOption.IsFishery)
        {
            areaKinds.Add(eRsFieldAreaKind.Fishery);
        }
        if ((placeOption & eRsPlaceOption.IsWall) == eRsPlaceOption.IsWall)
        {
            areaKinds.Add(eRsFieldAreaKind.Wall);
        }
        if ((placeOption & eRsPlaceOption.IsGround) == eRsPlaceOption.IsGround)
        {
            areaKinds.Add(eRsFieldAreaKind.RegionFloor);
        }
        areaList = RsFieldTileMgr.Get.GetAreaList(true, areaKinds.ToArray());
        for (int i = 0; i < areaList.Count; i++)
        {
            RsFieldArea area = areaList[i];
            this.MakeGrid(area, placeOption);
        }
        RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.Field, "RsRoomGridMaker.CreateObjectGrid", false);
        return false;
    }

    private List<RsFieldArea> GetAreas(eRsFieldAreaKind kind)
    {
        eRsFieldAreaKind[] kinds = new eRsFieldAreaKind[]
		{
			kind
		};
        return RsFieldTileMgr.Get.GetAreaList(true, kinds);
    }

    /// <summary>
    /// Points Vectrosity at the tk2d camera when one is set, then dispatches by area kind. Any
    /// exception during drawing is caught, which silently stops work on that area.
    /// </summary>
    public void MakeGrid(RsFieldArea area, eRsPlaceOption placeOption)
    {
        try
        {
            eRsFieldAreaKind areaKind = area.Info.AreaKind;
            TileCoord startCoord = area.Info.StartCoord;
            TileCoord endCoord = area.Info.EndCoord;
            Transform parent = null;
            if (this.MyCamera != null)
            {
                VectorLine.SetUserCamera(this.MyCamera.GetComponent<Camera>());
            }
            else
            {
            }

        
            if (parent == null)
            {
                parent = base.transform;
            }
            endCoord.x++;
            endCoord.y++;
            if (areaKind == eRsFieldAreaKind.Wall)
            {
                this.DrawWallGrid(area, placeOption);
            }
            else
            {
                this.DrawFloorGrid(area, placeOption);
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Allocates 8 points per tile, as 4 discrete segments of 2 points each, so a 3 by 2 area gets
    /// 48 points and 24 colours.
    /// </summary>
    public GameObject DrawFloorGrid(RsFieldArea area, eRsPlaceOption placeOption)
    {
        RsFieldAreaInfo info = area.Info;
        int gridXCount = info.GridXCount;
        int gridYCount = info.GridYCount;
        TileCoord startCoord = info.StartCoord;
        Vector2[] points = new Vector2[gridXCount * gridYCount * 2 * 2 * 2];
        Color[] lineColors = new Color[points.Length / 2];


        for (int i = 0; i < lineColors.Length; i++)
        {
            lineColors[i] = this.floorColor;
        }
        // Only an area with zero tiles yields fewer than 2 points.
        if (points.Length < 2)
        {
            return null;
        }
        string name = string.Format("Zone{0}_{1}", area.MyControlZoneID, placeOption);
        VectorLine vectorLine = new VectorLine(name, points, lineColors, this.lineMat, this.lineWidth, LineType.Discrete);
        vectorLine.vectorObject.transform.parent = base.transform;
        VectorManager.ObjectSetup(base.gameObject, vectorLine, Visibility.Dynamic, Brightness.None, false);
        int pointIndex = 0;
        int tileCount = gridXCount * gridYCount;
        int segmentCount = 0;
        // Corner pairs 0-1, 1-2, 2-3 and 3-0 trace the four edges of a tile as a closed outline.
        int[,] edgeCorners = new int[,]
		{
			{
				0,
				1
			},
			{
				1,
				2
			},
			{
				2,
				3
			},
			{
				3,
				0
			}
		};
        // x runs in the outer loop and y in the inner one, so tile (j, k) fills points from (j *
        // gridYCount + k) * 8; with gridYCount 2, tile (1, 0) starts at point 16.
        for (int j = 0; j < gridXCount; j++)
        {
            for (int k = 0; k < gridYCount; k++)
            {
                TileCoord tileCoord = new TileCoord(startCoord.x + j, startCoord.y + k);
                RsFieldTileInfo tileInfo = RsFieldTileMgr.Get.GetTileInfo(tileCoord);
                // Floor tiles are tested without a wall kind.
                bool checkPlaceOption = tileInfo.IsCheckPlaceOption(placeOption, TileCoord.eWallKind.None, false);
                if (checkPlaceOption)
                {
                    for (int l = 0; l < edgeCorners.Length / 2; l++)
                    {
                        vectorLine.points2[pointIndex++] = tileInfo.RectPosUnUseZ[edgeCorners[l, 0]];
                        vectorLine.points2[pointIndex++] = tileInfo.RectPosUnUseZ[edgeCorners[l, 1]];
                        segmentCount++;
                    }
                }
                else
                {
                    // A tile that fails the check leaves its 8 point slots unwritten, so later
                    // tiles keep their fixed offsets.
                    pointIndex += 8;
                    segmentCount += 4;
                }
            }
        }

        vectorLine.SetColors(lineColors);
        vectorLine.layer = RsGameLayer.BuildObject;
        vectorLine.sortingLayerName = RsSortingLayer.Field;
        vectorLine.sortingOrder = 1600;
        vectorLine.depth = 1;
        

        // The line is drawn while its object is active; only afterwards is z zeroed and the line
        // hidden until an EnableGrid call shows it.
        vectorLine.Draw();
        Vector3 position = vectorLine.vectorObject.transform.position;
        position.z = 0f;
        vectorLine.vectorObject.transform.position = position;
        vectorLine.vectorObject.SetActive(false);
        
        AddGrid_Floor(area.MyControlZoneID, placeOption, vectorLine);
        return vectorLine.vectorObject;
    }

    /// <summary>
    /// Uses the same 8-points-per-tile layout as floors, but each quad spans a tile and its
    /// neighbour along the wall. Only Left and Right wall kinds write points; any other kind still
    /// creates, hides and stores a line with no segments written.
    /// </summary>
    public void DrawWallGrid(RsFieldArea area, eRsPlaceOption placeOption)
    {
        RsFieldAreaInfo info = area.Info;
        int gridXCount = info.GridXCount;
        int gridYCount = info.GridYCount;
        TileCoord startCoord = info.StartCoord;
        Vector2[] points = new Vector2[gridXCount * gridYCount * 2 * 2 * 2];
        Color[] lineColors = new Color[points.Length / 2];
        for (int i = 0; i < lineColors.Length; i++)
        {
            lineColors[i] = this.wallColor;
        }
        if (points.Length < 2)
        {
            return;
        }
        string name = string.Format("Zone{0}_{1}{0}", area.MyControlZoneID,  placeOption);
        VectorLine vectorLine = new VectorLine(name, points, lineColors, this.lineMat, this.lineWidth, LineType.Discrete);
        vectorLine.vectorObject.transform.parent = base.transform;
        VectorManager.ObjectSetup(base.gameObject, vectorLine, Visibility.Dynamic, Brightness.None, false);
        int pointIndex = 0;
        int tileCount = gridXCount * gridYCount;
        int segmentCount = 0;
        if (info.WallKind == TileCoord.eWallKind.Left)
        {
            int[,] tilePicks = new int[,]
			{
				{
					0,
					0
				},
				{
					0,
					1
				},
				{
					1,
					1
				},
				{
					1,
					0
				}
			};
            // With the tile picks in tilePicks, this draws a closed quad: tile corner 0, tile corner
            // 2, neighbour corner 2, neighbour corner 0.
            int[,] cornerPicks = new int[,]
			{
				{
					0,
					2
				},
				{
					2,
					2
				},
				{
					2,
					0
				},
				{
					0,
					0
				}
			};
            for (int j = 0; j < gridXCount; j++)
            {
                for (int k = 0; k < gridYCount; k++)
                {
                    // Left walls step diagonally: tile (j, k) maps to (start.x + j + k, start.y +
                    // k), with the neighbour one further in x. Start (10, 5) with j 1 and k 2
                    // gives (13, 7) and (14, 7).
                    TileCoord coord = new TileCoord(startCoord.x + j + k, startCoord.y + k);
                    TileCoord coord2 = new TileCoord(startCoord.x + 1 + j + k, startCoord.y + k);
                    RsFieldTileInfo[] tilePair = new RsFieldTileInfo[2];
                    tilePair[0] = RsFieldTileMgr.Get.GetTileInfo(coord);
                    tilePair[1] = RsFieldTileMgr.Get.GetTileInfo(coord2);
                    // Only the first tile of the pair is tested against the placement option; the
                    // neighbour only supplies corners.
                    bool isPlaceable = tilePair[0].IsCheckPlaceOption(placeOption, info.WallKind, false);
                    if (isPlaceable)
                    {
                        for (int l = 0; l < cornerPicks.Length / 2; l++)
                        {
                            vectorLine.points2[pointIndex++] = tilePair[tilePicks[l, 0]].RectPosUnUseZ[cornerPicks[l, 0]];
                            vectorLine.points2[pointIndex++] = tilePair[tilePicks[l, 1]].RectPosUnUseZ[cornerPicks[l, 1]];
                            segmentCount++;
                        }
                    }
                    else
                    {
                        pointIndex += 8;
                        segmentCount += 4;
                    }
                }
            }
        }
        else if (info.WallKind == TileCoord.eWallKind.Right)
        {
            int[,] tilePicks = new int[,]
			{
				{
					0,
					1
				},
				{
					1,
					1
				},
				{
					1,
					0
				},
				{
					0,
					0
				}
			};
            // With these tile picks, the quad runs tile corner 0, neighbour corner 0, neighbour
            // corner 2, tile corner 2.
            int[,] cornerPicks = new int[,]
			{
				{
					0,
					0
				},
				{
					0,
					2
				},
				{
					2,
					2
				},
				{
					2,
					0
				}
			};
            for (int m = 0; m < gridXCount; m++)
            {
                for (int n = 0; n < gridYCount; n++)
                {
                    // Right walls step diagonally in y: tile (m, n) maps to (start.x + m, start.y
                    // + n + m), with the neighbour one further in y. Start (10, 5) with m 1 and n
                    // 2 gives (11, 8) and (11, 9).
                    TileCoord coord3 = new TileCoord(startCoord.x + m, startCoord.y + n + m);
                    TileCoord coord4 = new TileCoord(startCoord.x + m, startCoord.y + n + 1 + m);
                    RsFieldTileInfo[] tilePair = new RsFieldTileInfo[2];
                    tilePair[0] = RsFieldTileMgr.Get.GetTileInfo(coord3);
                    tilePair[1] = RsFieldTileMgr.Get.GetTileInfo(coord4);
                    bool isPlaceable = tilePair[0].IsCheckPlaceOption(placeOption, info.WallKind, false);
                    if (isPlaceable)
                    {
                        for (int l = 0; l < cornerPicks.Length / 2; l++)
                        {
                            vectorLine.points2[pointIndex++] = tilePair[tilePicks[l, 0]].RectPosUnUseZ[cornerPicks[l, 0]];
                            vectorLine.points2[pointIndex++] = tilePair[tilePicks[l, 1]].RectPosUnUseZ[cornerPicks[l, 1]];
                            segmentCount++;
                        }
                    }
                    else
                    {
                        pointIndex += 8;
                        segmentCount += 4;
                    }
                }
            }
        }
        vectorLine.SetColors(lineColors);
        vectorLine.layer = RsGameLayer.BuildObject;
        vectorLine.sortingLayerName = RsSortingLayer.Field;
        vectorLine.sortingOrder = 1600;
        vectorLine.depth = 1;
        
        vectorLine.Draw();
        Vector3 position = vectorLine.vectorObject.transform.position;
        position.z = 0f;
        vectorLine.vectorObject.transform.position = position;
        vectorLine.vectorObject.SetActive(false);
        this.AddGrid_Wall(area.MyControlZoneID, placeOption, vectorLine);
    }

    /// <summary>
    /// Puts these grids in the EditArea layer kind for depth sorting.
    /// </summary>
    public override RsFieldDepthChecker.eLayerKind GetRoomLayerKind()
    {
        return RsFieldDepthChecker.eLayerKind.EditArea;
    }

    /// <summary>
    /// Applies one sorting layer and order to every renderer under every floor and wall grid. depth
    /// arrives by ref but is not advanced here, so all grids share the same value.
    /// </summary>
    public override void SetSpriteDepth(string sortinglayerName, ref int depth)
    {
        try
        {
            for (int i = 0; i < this.floorGrids.Count; i++)
            {
                RsGridObject rsGridObject = this.floorGrids[i];
                if (rsGridObject != null)
                {
                    if (!(rsGridObject.gridObject == null))
                    {
                        if (!(rsGridObject.gridObject.vectorObject == null))
                        {
                            Renderer[] componentsInChildren = rsGridObject.gridObject.vectorObject.GetComponentsInChildren<Renderer>();
                            for (int j = 0; j < componentsInChildren.Length; j++)
                            {
                                componentsInChildren[j].sortingLayerName = sortinglayerName;
                                componentsInChildren[j].sortingOrder = depth;
                            }
                        }
                    }
                }
            }
            for (int k = 0; k < this.wallGrids.Count; k++)
            {
                RsGridObject rsGridObject2 = this.wallGrids[k];
                if (rsGridObject2 != null)
                {
                    if (!(rsGridObject2.gridObject == null))
                    {
                        if (!(rsGridObject2.gridObject.vectorObject == null))
                        {
                            Renderer[] componentsInChildren = rsGridObject2.gridObject.vectorObject.GetComponentsInChildren<Renderer>();
                            for (int j = 0; j < componentsInChildren.Length; j++)
                            {
                                componentsInChildren[j].sortingLayerName = sortinglayerName;
                                componentsInChildren[j].sortingOrder = depth;
                            }
                        }
                    }
                }
            }
        }
        catch (Exception)
        {
        }
    }

    private Color GetRandomColor()
    {
        return this.colors[UnityEngine.Random.Range(0, this.colors.Length)];
    }

    public void AddGrid_Floor(int zoneId, eRsPlaceOption p, VectorLine tr)
    {
        this.floorGrids.Add(new RsGridObject(zoneId, p, tr));
    }

    /// <summary>
    /// Shows a grid when its zone is open and the object's PlaceOption contains all of the grid's
    /// flags; a grid from CreateGrid with IsFloor | IsCanMove shows only for objects carrying both.
    /// It never hides a grid, so grids that no longer fit stay visible until DisableGrid_Floor
    /// runs.
    /// </summary>
    public void EnableGrid_Floor(RsPlacementObject obj)
    {
        try
        {
            if (RsFieldTileMgr.Get != null)
            {
                List<int> openZoneIdList = RsFieldTileMgr.Get.GetOpenZoneIdList();
                for (int i = 0; i < this.floorGrids.Count; i++)
                {
                    bool isOpenZone = openZoneIdList.Contains(this.floorGrids[i].ZoneId);//공개된 구역 id인가
                    if (isOpenZone)
                    {
                        if (this.floorGrids[i].CheckProper(obj.PlaceOption))
                        {
                            this.floorGrids[i].SetActiveGrid(true);
                        }
                    }
                    else
                    {
                    }
                }
            }
        }
        catch (Exception)
        {
        }
    }

    public void DisableGrid_Floor()
    {
        try
        {
            for (int i = 0; i < this.floorGrids.Count; i++)
            {
                this.floorGrids[i].SetActiveGrid(false);
            }
        }
        catch (Exception)
        {
        }
    }

    public void AddGrid_Wall(int zoneId, eRsPlaceOption p, VectorLine tr)
    {
        this.wallGrids.Add(new RsGridObject(zoneId, p, tr));
    }

    /// <summary>
    /// Applies the same open-zone and flag rule as EnableGrid_Floor to wallGrids.
    /// </summary>
    public void EnableGrid_Wall(RsPlacementObject obj)
    {
        try
        {
            if (RsFieldTileMgr.Get != null)
            {
                List<int> openZoneIdList = RsFieldTileMgr.Get.GetOpenZoneIdList();
                for (int i = 0; i < this.wallGrids.Count; i++)
                {
                    if (!openZoneIdList.Contains(this.wallGrids[i].ZoneId))
                    {
                        continue;
                    }
                    if (this.wallGrids[i].CheckProper(obj.PlaceOption))
                    {
                        this.wallGrids[i].SetActiveGrid(true);
                    }
                }
            }
        }
        catch (Exception)
        {
        }
    }

    public void DisableGrid_Wall()
    {
        try
        {
            for (int i = 0; i < this.wallGrids.Count; i++)
            {
                this.wallGrids[i].SetActiveGrid(false);
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Applies the change after 0.1 s and reads ObjectManager's attached object at that moment, not
    /// at call time. Earlier calls are not cancelled, so two quick calls both run, each 0.1 s after
    /// its own call.
    /// </summary>
    public void SetGrid_Floor(bool flag)
    {
        base.StartCoroutine(this.SetGridFloor(flag));
    }

    private IEnumerator SetGridFloor(bool flag)
    {
        yield return new WaitForSeconds(0.1f);
        if (flag)
        {
            this.EnableGrid_Floor(ObjectManager.instance.attachObject);
        }
        else
        {
            this.DisableGrid_Floor();
        }
        yield break;
    }

    /// <summary>
    /// Same delayed behaviour as SetGrid_Floor, for wall grids.
    /// </summary>
    public void SetGrid_Wall(bool flag)
    {
        base.StartCoroutine(this.SetGridWall(flag));
    }

    private IEnumerator SetGridWall(bool flag)
    {
        yield return new WaitForSeconds(0.1f);
        if (flag)
        {
            this.EnableGrid_Wall(ObjectManager.instance.attachObject);
        }
        else
        {
            this.DisableGrid_Wall();
        }
        yield break;
    }

    /// <summary>
    /// Returns the outline colour of the first field-tile row for the locate type, converted from
    /// 0–255 channels. With no such row, or on any exception, it returns Color.clear.
    /// </summary>
    public Color GetGridColor(Type_ItemPlaceLocateType locateType)
    {
        try
        {
            List<DBC_FlatColorData> all = DBC_FlatColorData.GetAll();
            for (int i = 0; i < all.Count; i++)
            {
                DBC_FlatColorData dBC_FlatColorData = all[i];
                if (dBC_FlatColorData.fc_PlaceLocate == locateType && dBC_FlatColorData.fc_Type == Type_FlatColorType.FCFIELDTILE)
                {
                    return this.ConvertColor(dBC_FlatColorData.fc_OutlineColorR, dBC_FlatColorData.fc_OutlineColorG, dBC_FlatColorData.fc_OutlineColorB, dBC_FlatColorData.fc_OutlineColorA);
                }
            }
        }
        catch (Exception)
        {
        }
        return Color.clear;
    }

    /// <summary>
    /// Destroys every grid line and the shared material; the lists themselves are not cleared.
    /// </summary>
    public void RemoveAllGrid()
    {
        try
        {
            for (int i = 0; i < this.floorGrids.Count; i++)
            {
                this.floorGrids[i].Destory();
            }
            for (int j = 0; j < this.wallGrids.Count; j++)
            {
                this.wallGrids[j].Destory();
            }
            RsUtil.DestroyMaterial(ref this.lineMat, false, true);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Maps 0–255 channels to 0–1; for example 255, 128, 0, 255 gives about (1, 0.502, 0, 1).
    /// </summary>
    public Color ConvertColor(int r, int g, int b, int a)
    {
        return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
    }
}
