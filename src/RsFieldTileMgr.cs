/*
 * Keeps a rectangular grid of tile records for one field and maps between screen, world and tile
 * coordinates through a rotated field plane. It also decides where areas and placed objects may
 * go. The grid runs from RealStartCoord up to, but not including, RealEndCoord and is stored row
 * by row in TileInfos. Each tile carries three status layers: a base layer, one rebuilt from area
 * components and static objects, and one rebuilt from registered field objects. Awake records the
 * single instance, gathers child controls, static objects, zones and areas, computes the plane
 * matrices and tile rectangles, applies zone visibility and, in play mode, builds the pathfinder
 * map from the tiles. Later changes flow back through the CalculateStatus methods and
 * SettingPathFinder_Walkables, while zone states decide which areas count as locked.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.Network;

/// <summary>
/// Awake and OnDestroy also run in the editor, which is why many methods here branch on
/// Application.isPlaying and scan the hierarchy instead of using play-mode caches.
/// </summary>
[ExecuteInEditMode()]
public class RsFieldTileMgr : MonoBehaviour, IFieldPlane
{
	///////////////////
	#region // variable //
	///////////////////

	//----- 필드 타일 -----
	private static RsFieldTileMgr m_instance = null;

	//----- 필드 정보 -----
	[RsGameDataID(eRsEditorPopup.dbcFieldList, true, true)]
	public int FieldID = 0;
	public string GamePrefabSavePath = string.Empty;

	//----- 필드 타일 정보 -----
	public TileCoord EditStartCoord = new TileCoord(-10, -10);
	/// <summary>
	/// The Edit bounds only feed EditWorldCorners in this class; the tile array, lookups and
	/// statuses all use the Real bounds below.
	/// </summary>
	public TileCoord EditEndCoord = new TileCoord(10, 10);
	/// <summary>
	/// The Real bounds are set through SettingRealArea, which normalizes them so start is the
	/// minimum corner; the end coordinate is exclusive on both axes.
	/// </summary>
	public TileCoord RealStartCoord = TileCoord.zero;
	public TileCoord RealEndCoord = TileCoord.zero;
	/// <summary>
	/// Cached width (x) and height (y) of the real grid in tiles; refreshed by CalculateGridRectPos
	/// and CalculateStatusByBase, and read by FieldWidth, FieldHeight and every index calculation.
	/// </summary>
	protected TileCoord mGapCoord = TileCoord.zero;

	//----- 월드상 필드 중심축 정보 -----
	[HideInInspector]public Vector3 FieldRotation = new Vector3(60f, 0, 45f);
	/// <summary>
	/// Not serialized, so it is false after every load and the first matrix or TileCenterDir read
	/// triggers CalculateFieldPlane.
	/// </summary>
	[NonSerialized]
	public bool InitFieldPlane = false;		// 여기부터 월드 정보
	/// <summary>
	/// Both matrices are captured from this transform with FieldRotation applied, so field-local
	/// x/y map onto the tilted tile plane while keeping the transform's position and scale.
	/// </summary>
	protected Matrix4x4 m_Field_LocalToWorldMatrix = new Matrix4x4();
	protected Matrix4x4 m_Field_WorldToLocalMatrix = new Matrix4x4();
	/// <summary>
	/// Plane through three real-area corners; every screen-to-tile raycast in this class hits this
	/// plane.
	/// </summary>
	protected Plane FieldPlane;
	/// <summary>
	/// World point of the centre of tile (0,0), written by CalculateFieldPlane.
	/// </summary>
	protected Vector3 m_TileCenterDir = new Vector3();
	/// <summary>
	/// Reusable four-corner buffers: each corner property overwrites and returns the same array, so
	/// a caller holding the result sees it change on the next read.
	/// </summary>
	protected Vector3[] mEditWorldCorners = new Vector3[4];
	protected Vector3[] mRealWorldCorners = new Vector3[4];
	protected Vector3[] mRealAxisXY = new Vector3[4];
	/// <summary>
	/// Row-major tile grid: index = (x - RealStartCoord.x) + (y - RealStartCoord.y) * FieldWidth,
	/// with length FieldWidth * FieldHeight after SettingRealArea.
	/// </summary>
	public RsFieldTileInfo[] TileInfos;
	protected RsPathfinder2D mPathFinder = null;
	/// <summary>
	/// Inclusive bounds on coordinate x minus y; CalculateStatusByBase marks tiles outside them
	/// OutOfLimit.
	/// </summary>
	public int XMinusY_LimitMin = -100;
	public int XMinusY_LimitMax = 100;
	public Transform mScrollAreaLeftTop = null;
	public Transform mScrollAreaRightBottom = null;
	public float Field_Zoomfactor = 0f;
	public Vector2 Field_ZoomLimit = Vector2.zero;
	public Vector2 Field_ZoomBuffer = Vector2.zero;
	public bool DontDestoryObject = false;

	//----- 설치물 정보 -----
	public enum eFieldObjMoveResult
	{
		Success,
	}
	/// <summary>
	/// Registered objects keyed by Unity instance ID, so one component can only be registered once.
	/// </summary>
	private Dictionary<long, RsFieldObject> FieldObjectDic = new Dictionary<long, RsFieldObject>();
	/// <summary>
	/// Set by every register, unregister or clear so that GetFieldObjects rebuilds both play-mode
	/// arrays on its next call.
	/// </summary>
	private bool IsChanged_FieldObjects = false;
	/// <summary>
	/// Play-mode snapshots returned directly to callers: the first holds every registered object,
	/// the second only objects whose CurrentLockZoneID is zero or less.
	/// </summary>
	private RsFieldObject[] PlayingFieldObjectsAll = null;
	private RsFieldObject[] PlayingFieldObjectsWithZone = null;

	//----- 정적 오브젝트 정보 -----
	// 원래는 공장, 집, 가로등 등과 같이 정적인 게임플레이 오브젝트를 구분해야 하나 모두 static 으로 구분한다
	private List<RsFieldStaticObject> FieldStaticObjectList = new List<RsFieldStaticObject>();
	
	//----- 필드 락 정보 -----
	private Dictionary<int, RsFieldZone> mZoneDic = new Dictionary<int, RsFieldZone>();

	//----- 필드 액션컨트롤 정보 -----
	private List<RsFieldActionCtrl> FieldActionCtrlList = new List<RsFieldActionCtrl>();

	//----- 지역 정보 -----
	private RsFieldArea[] mFieldAreas = null;			// 오브젝트에서 사용가능한 에리어

	//----- GUI -----
	public Vector2 Capture_Pos = new Vector2(0, 0);
	public Vector2 Capture_Size = new Vector2(0, 0);

	//----- FOG OF FOG -----
	private RsFieldVisible[] Visibles;
	#endregion

	#region // property //
	/// <summary>
	/// Holds the most recently awakened manager and is cleared only when that same manager is
	/// destroyed.
	/// </summary>
	public static RsFieldTileMgr Get { get { return m_instance; } }
	public Matrix4x4 Field_LocalToWorldMatrix
    {
        // Lazy: the first read computes the plane, so callers never see an all-zero matrix even
        // before Awake has run.
        get
        {
            if (!InitFieldPlane)
            {
                CalculateFieldPlane();
            }

            return m_Field_LocalToWorldMatrix;
        }
        // Setting the matrix does not mark the plane as initialized, so a later read before
        // CalculateFieldPlane would still recompute it.
        set
        {
            m_Field_LocalToWorldMatrix = value;
        }
    }
	public Matrix4x4 Field_WorldToLocalMatrix
    {
        get
        {
            if (!InitFieldPlane)
            {
                CalculateFieldPlane();
            }

            return m_Field_WorldToLocalMatrix;
        }
        set
        {
            m_Field_WorldToLocalMatrix = value;
        }
    }
    public Vector3 TileCenterDir
    {
        get
        {
            if (!InitFieldPlane)
            {
                CalculateFieldPlane();
            }

            return m_TileCenterDir;
        }
        set
        {
            m_TileCenterDir = value;
        }
    }
	public TileCoord RealCenterCoord
	{
		get
		{
			// Integer division truncates toward zero: Real (-3,-3) to (0,0) gives (-1,-1), not
			// (-2,-2); (-10,-10) to (10,10) gives (0,0).
			return new TileCoord((RealStartCoord.x+RealEndCoord.x)/2, (RealStartCoord.y+RealEndCoord.y)/2);
		}
	}
	/// <summary>
	/// Reflects mGapCoord as last computed, not the live Real bounds, so it lags until
	/// CalculateGridRectPos or CalculateStatusByBase runs.
	/// </summary>
	public int FieldWidth
	{
		get
		{
			return mGapCoord.x;
		}
	}
	public int FieldHeight
	{
		get
		{
			return mGapCoord.y;
		}
	}
	public Vector3[] EditWorldCorners
	{
		get
		{
			// Corners go min/min, min/max, max/max, max/min in field-local space, then to world
			// through the field matrix, giving a closed loop in order.
			float minX = (EditStartCoord.x) * Constants.TILE_SIZE_X;
			float minY = (EditStartCoord.y) * Constants.TILE_SIZE_Y;
			float maxX = (EditEndCoord.x) * Constants.TILE_SIZE_X;
			float maxY = (EditEndCoord.y) * Constants.TILE_SIZE_Y;

			mEditWorldCorners[0] = Field_LocalToWorld(minX, minY, 0);
			mEditWorldCorners[1] = Field_LocalToWorld(minX, maxY, 0);
			mEditWorldCorners[2] = Field_LocalToWorld(maxX, maxY, 0);
			mEditWorldCorners[3] = Field_LocalToWorld(maxX, minY, 0);
			return mEditWorldCorners;
		}
	}
	public Vector3[] RealWorldCorners
	{
		get
		{
			float minX = (RealStartCoord.x) * Constants.TILE_SIZE_X;
			float minY = (RealStartCoord.y) * Constants.TILE_SIZE_Y;
			float maxX = (RealEndCoord.x) * Constants.TILE_SIZE_X;
			float maxY = (RealEndCoord.y) * Constants.TILE_SIZE_Y;
			
			mRealWorldCorners[0] = Field_LocalToWorld(minX, minY, 0);
			mRealWorldCorners[1] = Field_LocalToWorld(minX, maxY, 0);
			mRealWorldCorners[2] = Field_LocalToWorld(maxX, maxY, 0);
			mRealWorldCorners[3] = Field_LocalToWorld(maxX, minY, 0);
			return mRealWorldCorners;
		}
	}
	public Vector3[] RealAxisXY
	{
		get
		{
			float minX = (RealStartCoord.x) * Constants.TILE_SIZE_X;
			float minY = (RealStartCoord.y) * Constants.TILE_SIZE_Y;
			float maxX = (RealEndCoord.x) * Constants.TILE_SIZE_X;
			float maxY = (RealEndCoord.y) * Constants.TILE_SIZE_Y;
			
			// Ends of the field-local x axis (indices 0 and 1) and y axis (indices 2 and 3)
			// through local origin, each spanning the real range.
			mRealAxisXY[0] = Field_LocalToWorld(minX, 0, 0);
			mRealAxisXY[1] = Field_LocalToWorld(maxX, 0, 0);
			mRealAxisXY[2] = Field_LocalToWorld(0, minY, 0);
			mRealAxisXY[3] = Field_LocalToWorld(0, maxY, 0);
			return mRealAxisXY;
		}
	}
	public RsPathfinder2D PathFinder
	{
		get
		{
			// Reuses an existing RsPathfinder2D on this object or adds one on first access, so the
			// pathfinder always lives on the manager's GameObject.
			if (mPathFinder == null)
			{
				mPathFinder = gameObject.GetComponent<RsPathfinder2D>();
				if (mPathFinder == null)
				{
					mPathFinder = gameObject.AddComponent<RsPathfinder2D>();
				}
			}
			return mPathFinder;
		}
	}
	#endregion

	////////////////////////
	#region // field_action //
	////////////////////////
	public bool IsExistUIModeObject(eRsUIMode uiMode)
	{
		// Matches the control's UIMode string against the enum's name, so a control counts only
		// when its text equals uiMode.ToString() exactly.
		if (FieldActionCtrlList != null && FieldActionCtrlList.Count > 0)
		{
			RsFieldActionCtrl find = FieldActionCtrlList.Find((RsFieldActionCtrl d)=>
			{
				return (d.ActionType == RsFieldActionCtrl.eActionType.UI_BeginMode) &&
					   (d.UIMode == uiMode.ToString());
			});
			if (find != null)
			{
				return true;
			}
		}
		return false;
	}

	public bool IsExistCraftingObject(int CraftObjGroupId, int Grade = 0)
	{
		// A zero group id returns false at once. Grade 0 accepts any item in the group; otherwise
		// an item of that grade or higher is needed, e.g. Grade 3 passes items of grade 3 or 4 and
		// rejects grade 2.
		if (FieldActionCtrlList != null && FieldActionCtrlList.Count > 0 && CraftObjGroupId != 0)
		{
			DBC_ItemData Item = null;
			for (int iLoop= 0; iLoop< FieldActionCtrlList.Count; iLoop++ ) 
			{
				RsFieldActionCtrl Ctrl = FieldActionCtrlList[iLoop];
				if (Ctrl != null && Ctrl.CraftObjItemId != 0)
				{
					Item = DBC_ItemData.GetData(Ctrl.CraftObjItemId, true);

					if (Item != null && Item.ItemGroupId == CraftObjGroupId)
					{
						if (Grade != 0)
						{
							if (Item.Grade >= Grade)
							{
								return true;
							}
						}
						else
						{
							return true;
						}
					}
				}
			}
		}
		return false;
	}
	#endregion

	/////////////////////
	#region // fieldObject //
	/////////////////////
	public void ClearFieldObjects()
	{
		// Only empties the registry; the object status layer keeps its old bits until
		// CalculateStatusByFieldObject runs.
		FieldObjectDic.Clear();
		IsChanged_FieldObjects = true;
	}

	public bool RegistFieldObject(RsFieldObject fieldObject, bool immediateUpdateStatus)
	{
		// A duplicate registration returns false without touching the dirty flag, depth settings
		// or tile statuses.
		if (FieldObjectDic.ContainsKey(fieldObject.GetInstanceID()))
		{
			return false;
		}
		FieldObjectDic[fieldObject.GetInstanceID()] = fieldObject;
		IsChanged_FieldObjects = true;

		if (immediateUpdateStatus)
		{
			// Passing false here leaves Produce_Dynamic objects out of the rebuilt object layer.
			CalculateStatusByFieldObject(false);
		}
		// Depth layers are recalculated on every successful registration, even when the status
		// update is deferred.
		RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.CalculateLayerKind, null, false);

		return true;
	}
	
	public bool UnRegistFieldObject(RsFieldObject fieldObject, bool immediateUpdateStatus)
	{
		// Removing an object that was never registered returns false and changes nothing.
		if (!FieldObjectDic.ContainsKey(fieldObject.GetInstanceID()))
		{
			return false;
		}
		FieldObjectDic.Remove(fieldObject.GetInstanceID());
		IsChanged_FieldObjects = true;

		if (immediateUpdateStatus)
		{
			CalculateStatusByFieldObject(false);
		}
		return true;
	}

	public RsFieldObject[] GetFieldObjects(bool ignoreZoneVisible)
	{
		// In play mode the results come from the registry, not from the hierarchy, so only
		// registered objects are returned.
		if (Application.isPlaying)
		{
			if(PlayingFieldObjectsAll == null || IsChanged_FieldObjects)
			{
				PlayingFieldObjectsAll = FieldObjectDic.Values.ToArray();
			}

			// Both arrays are rebuilt under the same dirty flag before it is cleared; clearing it
			// after rebuilding only one would leave the other stale.
			if(PlayingFieldObjectsWithZone == null || IsChanged_FieldObjects)
			{
				List<RsFieldObject> tmpList = new List<RsFieldObject>();
				IDictionaryEnumerator de = FieldObjectDic.GetEnumerator();
				while (de.MoveNext())
				{
					RsFieldObject target = de.Value as RsFieldObject;
					// Objects with a positive CurrentLockZoneID are left out of the zone-filtered
					// array.
					if(target.CurrentLockZoneID <= 0)
					{
						tmpList.Add(target);
					}
				}
				PlayingFieldObjectsWithZone = tmpList.ToArray();
			}
			IsChanged_FieldObjects = false;

			if (ignoreZoneVisible)
			{
				return PlayingFieldObjectsAll;
			}

			return PlayingFieldObjectsWithZone;
		}
		else
		{
			// In the editor the flag becomes GetComponentsInChildren's includeInactive, so false
			// returns only active child objects rather than filtering by zone.
			return gameObject.GetComponentsInChildren<RsFieldObject>(ignoreZoneVisible);
		}
	}

	public int GetCreateIndex()
	{
		RsFieldObject[] fieldObjects = gameObject.GetComponentsInChildren<RsFieldObject>(true);
		// Starts at FieldID * 10000 and climbs past taken PresetCreateIndex values, e.g. FieldID 3
		// with children using 30000 and 30001 returns 30002.
		int createIndex = FieldID * 10000;
		bool same = true;
		while (same)
		{
			same = false;
			for (int i = 0; i < fieldObjects.Length; ++i)
			{
				if (createIndex == fieldObjects[i].PresetCreateIndex)
				{
					same = true;
					break;
				}
			}
			if (same)
			{
				++createIndex;
			}
		}
		return createIndex;
	}

	public bool IsCheckStaticFieldObjectTileCoord(TileCoord coord)
	{
		RsFieldObject[] fieldObjects = gameObject.GetComponentsInChildren<RsFieldObject>(true);
		for (int i = 0; i < fieldObjects.Length; ++i)
		{
			// Scans all children, inactive ones included, and returns true if any static object's
			// area covers the tile.
			if (fieldObjects[i] is RsFieldStaticObject && (fieldObjects[i].AreaInfo.CheckInArea(coord, false)) == true)
			{
				return true;
			}
		}
		return false;
	}
	#endregion

	/////////////////////////
	#region // fieldAreaEdit //
	/////////////////////////
	public RsFieldArea[] FieldAreas
	{
		get
		{
			// The editor rescans children on each read so new areas appear at once; in play mode
			// the first scan is cached for the rest of the session.
			if (!Application.isPlaying)
			{
				return gameObject.GetComponentsInChildren<RsFieldArea>(true);
			}
			else
			{
				if (mFieldAreas == null)
				{
					mFieldAreas = gameObject.GetComponentsInChildren<RsFieldArea>(true);
				}
				return mFieldAreas;
			}
		}
	}
	#endregion

	//////////////////
	#region // others //
	//////////////////
	void Awake()
	{
        // Fills the instance first so code reached from the setup steps below can already use Get.
        m_instance = this;

		if (FieldActionCtrlList != null)
		{
			FieldActionCtrlList.Clear();

			// Called without includeInactive, so only active action controls are gathered.
			RsFieldActionCtrl[] CtrlList = gameObject.GetComponentsInChildren<RsFieldActionCtrl>();
			if (CtrlList != null)
			{
				foreach(RsFieldActionCtrl item in CtrlList)
				{
					if (item != null)
					{
						FieldActionCtrlList.Add(item);
					}
				}
			}
		}

		FieldStaticObjectList.Clear();
		RsFieldObject[] fieldObjects = gameObject.GetComponentsInChildren<RsFieldObject>(true);
		for (int i = 0; i < fieldObjects.Length; ++i)
		{
			if (fieldObjects[i] is RsFieldStaticObject)
			{
				// Static objects get their tile from a camera ray through their position offset by
				// TileCenterDir, then rebuild their area from that tile; reading TileCenterDir
				// here may compute the plane early.
				fieldObjects[i].MyCoord = GetTileCoordByWorldPos(fieldObjects[i].transform.position + TileCenterDir, true);
				fieldObjects[i].CalculateAreaInfo();

				if (Application.isPlaying)
				{
					FieldStaticObjectList.Add(fieldObjects[i] as RsFieldStaticObject);
				}
			}
			else
			{
				if (Application.isPlaying)
				{
					//파쿠르타운 처럼 레벨이 높아져서 나머지 오브젝트를 들어오지 못하게 삭제하기 위해서 DestroyObject를 사용함
					DestroyObject(fieldObjects[i].gameObject);
				}
			}
		}

		// Zones must be collected before UpdateZoneVisible reads mZoneDic and Visibles, and area
		// default sprite names are saved before any zone changes them.
		CollectChildZones();
		RsFieldArea[] fieldAreas = FieldAreas;
		for (int i = 0; i < fieldAreas.Length; ++i)
		{
			fieldAreas[i].SaveDefaultSpriteName();
		}

		// Plane and tile rectangles are recomputed so TileInfos positions match the current
		// transform before zone visibility and pathfinding use them.
		CalculateFieldPlane();
		CalculateGridRectPos();

		UpdateZoneVisible();

		if (Application.isPlaying)
		{
			// The pathfinder map is built only in play mode and from the real bounds, so TileInfos
			// must already hold FieldWidth * FieldHeight entries.
			PathFinder.Create2DMap(RealStartCoord, RealEndCoord, TileInfos);
		}
	}

	void OnDestroy()
	{
		// Guard so that destroying an older manager does not clear the reference to a newer one.
		if (m_instance == this)
		{
			m_instance = null;
		}
	}

	public void UpdatePathFinder()
	{
		// Refreshes area statuses only; object blocking is left as it was, unlike
		// SettingPathFinder_Walkables.
		if (Application.isPlaying)
		{
			CalculateStatusByArea(false);
			PathFinder.SettingWalkables(TileInfos);
		}
	}

	public void CalculateFieldPlane()
	{
		// Set before anything else because the property getters used below call back into this
		// method while the flag is false; setting it later would recurse without end.
		InitFieldPlane = true;

		// The transform is rotated to FieldRotation only long enough to capture both matrices,
		// then restored, so the visible rotation of the object is unchanged.
		Quaternion oldRot = transform.localRotation;
		transform.localEulerAngles = FieldRotation;
        Field_LocalToWorldMatrix = transform.localToWorldMatrix;
        Field_WorldToLocalMatrix = transform.worldToLocalMatrix;
		transform.localRotation = oldRot;

		Vector3[] corners = RealWorldCorners;
		// The plane passes through real corners 0, 1 and 2, which lie in the field's local z = 0
		// plane.
		FieldPlane = new Plane(corners[0], corners[1], corners[2]);
		// World position of the centre of tile (0,0): half a tile along local x and y.
		TileCenterDir = Field_LocalToWorld(Constants.TILE_SIZE_X * 0.5f, Constants.TILE_SIZE_Y * 0.5f, 0);

		CalculateGridRectPos();

		// Every registered object, zone-hidden ones included, gets the new field rotation for its
		// puton area.
		RsFieldObject[] fo = GetFieldObjects(true);
		if (fo != null)
		{
			for (int i = 0; i < fo.Length; ++i)
			{
				fo[i].SettingPutonAreaRotation(FieldRotation);
			}
		}
	}

	public void CalculateGridRectPos()
	{
		// Fills each tile with its coordinate and its local rectangle corners, plus the field
		// matrix and this object's z for world placement.
		mGapCoord = (RealEndCoord.Sub(RealStartCoord));
		for (int i = 0; i < FieldHeight; i++)
		{
			for (int j = 0; j < FieldWidth; j++)
			{
				// Row-major index, e.g. Real start (-10,-10) and width 20: coord (-8,-9) has j =
				// 2, i = 1, so id = 2 + 1 * 20 = 22.
				int id = (j) + (i * FieldWidth);

				float x0 = (j + RealStartCoord.x) * Constants.TILE_SIZE_X;
				float y0 = (i + RealStartCoord.y) * Constants.TILE_SIZE_Y;
				float x1 = (j + RealStartCoord.x + 1) * Constants.TILE_SIZE_X;
				float y1 = (i + RealStartCoord.y + 1) * Constants.TILE_SIZE_Y;
				TileInfos[id].SettingRectPos(RealStartCoord.x + j, RealStartCoord.y + i, x0, y0, x1, y1, Field_LocalToWorldMatrix, transform.position.z);
			}
		}
	}

	public bool IsOutOfXMinusYLimit(int coordx, int coordy)
	{
		// The value compared is x minus y, e.g. (10,-95) gives 105, above the default maximum of
		// 100, so it is out of limit; (50,0) gives 50 and is inside.
		int sum = coordx - coordy;
		if (XMinusY_LimitMin > sum || XMinusY_LimitMax < sum)
		{
			return true;
		}
		return false;
	}

	public void CalculateStatusByBase()
	{
		mGapCoord = (RealEndCoord.Sub(RealStartCoord));
		if (TileInfos != null)
		{
			for (int id = 0; id < TileInfos.Length; ++id)
			{
				// Masking with Walkable keeps only that bit and clears all other base flags,
				// including an earlier OutOfLimit, before the limit pass sets it again.
				TileInfos[id].Status &= eRsTileStatus.Walkable;
			}
			for (int y = 0; y < FieldHeight; y++)
			{
				int coordy = (y + RealStartCoord.y);
				for (int x = 0; x < FieldWidth; x++)
				{
					int id = (x) + (y * FieldWidth);
					int coordx = (x + RealStartCoord.x);

					if (IsOutOfXMinusYLimit(coordx, coordy))
					{
						TileInfos[id].Status |= eRsTileStatus.OutOfLimit;
					}
				}
			}
		}
	}

	public void CalculateStatusByAreaInEditor()
	{
		CalculateStatusByArea(!Application.isPlaying);
	}

	public void CalculateStatusByArea(bool ignoreZoneVisible)
	{
		// The area layer is rebuilt from scratch on each call, so removed or shrunken areas leave
		// no stale bits.
		for (int i = 0; i < TileInfos.Length; ++i)
		{
			TileInfos[i].StatusByArea = 0;
		}

		RsFieldArea[] ft = FieldAreas;
		for (int j = 0; j < ft.Length; ++j)
		{
			bool isLockOpenArea = false;
			// With ignoreZoneVisible false, an area whose controlling zone exists and is not
			// Opened adds lock bits; a zone ID missing from mZoneDic counts as unlocked.
			if (!ignoreZoneVisible)
			{
				int zoneID = ft[j].MyControlZoneID;
				if (zoneID > 0)
				{
					RsFieldZone zone = null;
					mZoneDic.TryGetValue(zoneID, out zone);
					if (null != zone && zone.CurrentState != eRsZoneState.Opened)
					{
						isLockOpenArea = true;
					}
				}
			}

			List<TileCoord> coords = ft[j].Info.GetTileCoords(false, false);
			for (int k = 0; k < coords.Count; ++k)
			{
				var coord = coords[k];
				var tile = GetTileInfo(coord);
				if (tile != null)
				{
					// The area still applies its own bits to locked tiles; the lock bits are added
					// on top of them.
					ft[j].Info.ApplyInArea(ref tile.StatusByArea);

					if(isLockOpenArea)
					{
						// Wall areas lock one side only, LockByZoneLeft for left walls and
						// LockByZoneRight for any other wall kind; every other area kind sets the
						// general LockByZone bit.
						if (ft[j].Info.AreaKind == eRsFieldAreaKind.Wall)
						{
							if (ft[j].Info.WallKind == TileCoord.eWallKind.Left)
							{
								tile.StatusByArea |= eRsTileStatus.LockByZoneLeft;
							}
							else
							{
								tile.StatusByArea |= eRsTileStatus.LockByZoneRight;
							}
						}
						else
						{
							tile.StatusByArea |= eRsTileStatus.LockByZone;
						}
					}
				}
			}

			// Each area may also mark a border of tiles around itself through its expand-edge
			// rule.
			List<TileCoord> expandCoords = ft[j].Info.GetExpandEdgeTileCoords();
			for (int k = 0; k < expandCoords.Count; ++k)
			{
				var coord = expandCoords[k];
				var tile = GetTileInfo(coord);
				if (tile != null)
				{
					ft[j].Info.ApplyInExpandEdge(ref tile.StatusByArea);
				}
			}
		}

		//배치되어 있는 것들도 unuasble로 처리
		if (FieldStaticObjectList.Count > 0)
		{
			// The static list is filled only in play mode by Awake, so in the editor this pass
			// adds nothing; static objects of kind None are skipped.
			for (int i = 0; i < FieldStaticObjectList.Count; ++i)
			{
				RsFieldStaticObject staticObject = FieldStaticObjectList[i];
				if (staticObject.ObjectKind == eRsFieldObjectKind.None)
				{
					continue;
				}

				List<TileCoord> coords = staticObject.AreaInfo.GetTileCoords(false, false);
				for (int k = 0; k < coords.Count; ++k)
				{
					var coord = coords[k];
					var tile = GetTileInfo(coord);
					if (tile != null)
					{
						tile.StatusByArea |= eRsTileStatus.UnUsable;
					}
				}
			}
		}
	}

	public void CalculateStatusByFieldObject(bool withProduceDynamic)
	{
		// The object layer is rebuilt from every registered object, zone-hidden ones included.
		for (int i = 0; i < TileInfos.Length; ++i)
		{
			TileInfos[i].StatusByObject = 0;
		}

		RsFieldObject[] fieldObjects = GetFieldObjects(true);
		for (int i = 0; i < fieldObjects.Length; ++i)
		{
			ApplyStatusByFieldObject(fieldObjects[i], withProduceDynamic);
		}
	}

	public void ApplyStatusByFieldObject(RsFieldObject fieldObject, bool withProduceDynamic)
	{
		// Only objects in the four furniture layers change tile statuses; objects in any other
		// layer are ignored here.
		if (fieldObject.GetRoomLayerKind() == RsFieldDepthChecker.eLayerKind.Furniture_Carpets ||
			   fieldObject.GetRoomLayerKind() == RsFieldDepthChecker.eLayerKind.Furniture_Flat ||
			   fieldObject.GetRoomLayerKind() == RsFieldDepthChecker.eLayerKind.Furniture_Floor ||
			   fieldObject.GetRoomLayerKind() == RsFieldDepthChecker.eLayerKind.Furniture_Wall)
		{
			// unwalkable로 설정하는 대상인지 검사 
			if (fieldObject.ObjectKind == eRsFieldObjectKind.Produce_Dynamic && !withProduceDynamic)
			{
				return;
			}

			// Objects flagged IgnoreCheckMove never mark tiles, matching how the placement checks
			// skip them.
			if ((fieldObject.PlaceOption & eRsPlaceOption.IgnoreCheckMove) == eRsPlaceOption.IgnoreCheckMove)
			{
				return;
			}

			List<TileCoord> coords = fieldObject.AreaInfo.GetTileCoords(false, false);
			for (int k = 0; k < coords.Count; ++k)
			{
				var coord = coords[k];
				var tile = GetTileInfo(coord);
				if (tile != null)
				{
					fieldObject.AreaInfo.ApplyInObject(ref tile.StatusByObject, fieldObject.ObjectKind);
				}
			}
		}
	}
	#endregion

	/////////////////////
	#region // coord convert //
	/////////////////////
	public Plane Field_Plane() { return FieldPlane; }
	public Vector3 Field_LocalToWorld(float x, float y,
	    float z)
	{
		// MultiplyPoint applies rotation, scale and the transform position, so the results are
		// world points, not directions.
		return Field_LocalToWorldMatrix.MultiplyPoint(new Vector3(x, y, z));
	}
	public Vector3 Field_LocalToWorld(Vector3 localPos)
	{
		return Field_LocalToWorldMatrix.MultiplyPoint(localPos);
	}
	public Vector3 Field_WorldToLocal(float x, float y,
	    float z)
	{
		return Field_WorldToLocalMatrix.MultiplyPoint(new Vector3(x, y, z));
	}
	public Vector3 Field_WorldToLocal(Vector3 worldPos)
	{
		return Field_WorldToLocalMatrix.MultiplyPoint(worldPos);
	}
	/// <summary>
	/// The field's world origin is simply this transform's position.
	/// </summary>
	public Vector3 Field_PlaneWorldPos()
	{
		return transform.position;
	}

	public RsFieldTileInfo GetTileInfo(int tileCoordX, int tileCoordY)
	{
		// Returns null for coordinates outside the real grid, e.g. with start (-10,-10) and width
		// 20, x = 10 maps to column 20 and is rejected.
		int x = tileCoordX - RealStartCoord.x;
		int y = tileCoordY - RealStartCoord.y;
		if (0 <= x && x < FieldWidth &&
		    0 <= y && y < FieldHeight)
		{
			int id = x + y * FieldWidth;
			return TileInfos[id];
		}
		return null;
	}
	public RsFieldTileInfo GetTileInfo(TileCoord coord)
	{
		TileCoord cc = coord.Sub(RealStartCoord);
		if (0 <= cc.x && cc.x < FieldWidth &&
		    0 <= cc.y && cc.y < FieldHeight)
		{
			int id = cc.x + cc.y * FieldWidth;
			return TileInfos[id];
		}
		return null;
	}
	public RsFieldTileInfo GetTileInfo(int arrayNum)
	{
		// Direct array index lookup, null when out of range.
		if (0 <= arrayNum && arrayNum < TileInfos.Length)
		{
			return TileInfos[arrayNum];
		}
		return null;
	}
	public RsFieldTileInfo GetTileInfoByScreenPos(Vector3 screenPos, 
		ref TileCoord tileCoord, ref TileCoord floorCoord, bool ignoreZoneVisible = false)
	{
		// A wall, room-wall or outside-wall tile also reports the floor tile its wall stands on
		// through floorCoord; other tiles report the same coordinate twice.
		RsFieldTileInfo info = GetTileInfo(GetTileCoordByScreenPos(screenPos));
		if (info != null)
		{
			tileCoord = info.coordinate;
			floorCoord = info.coordinate;
			if ((info.StatusByArea & eRsTileStatus.RoomWallLeft) == eRsTileStatus.RoomWallLeft ||
				(info.StatusByArea & eRsTileStatus.RoomWallRight) == eRsTileStatus.RoomWallRight ||
				(info.StatusByArea & eRsTileStatus.OutsideWall) == eRsTileStatus.OutsideWall)
			{
				List<RsFieldArea> wallAreas = CheckInAreas(tileCoord, ignoreZoneVisible, false,
					eRsFieldAreaKind.Wall, eRsFieldAreaKind.Stair, eRsFieldAreaKind.OutSideWall);

				if (wallAreas.Count > 0)
				{
					// If any wall-like area at the tile is a stair, floorCoord stays equal to
					// tileCoord.
					bool isWallStair = false;
					for (int i = 0; i < wallAreas.Count; ++i)
					{
						RsFieldArea area = wallAreas[i];
						if (area.Info.AreaKind == eRsFieldAreaKind.Stair)
						{
							isWallStair = true;
						}
					}
					if (!isWallStair)
					{
						// With several matching wall areas, the first one in FieldAreas order
						// decides the floor tile.
						floorCoord = wallAreas[0].Info.GetFloorCoord(tileCoord);
					}
				}
			}
		}
		return info;
	}
	public RsFieldTileInfo GetTileInfoByWorldPos(Vector3 worldPos)
	{
		return GetTileInfo(GetTileCoordByWorldPos(worldPos, true));
	}
	public TileCoord GetTileCoordByScreenPos(Vector3 screenPos)
	{
		Vector3 worldPos = new Vector3();
		Camera camera = Camera.main;
		// Camera.current is the fallback when no main camera exists, which happens in editor
		// views.
		if (camera == null)
		{
			camera = Camera.current;
		}
		if (camera != null)
		{
			Ray ray = camera.ScreenPointToRay(screenPos);
			float distance = 0;
			if (FieldPlane.Raycast(ray, out distance))
			{
				worldPos = ray.GetPoint(distance);
			}
		}
		// If there is no camera or the ray misses the plane, worldPos stays at the world origin
		// and that point's tile is returned.
		Vector3 localPos = Field_WorldToLocalMatrix.MultiplyPoint(worldPos);
		return new TileCoord
		{
			x = Mathf.FloorToInt(localPos.x / Constants.TILE_SIZE_X),
			y = Mathf.FloorToInt(localPos.y / Constants.TILE_SIZE_Y),
		};
	}
	public TileCoord GetTileCoordByWorldPos(Vector3 worldPos, bool shotRayCast = false)
	{
		Vector3 worldPos2 = worldPos;
		Camera camera = Camera.main;
		if (camera == null)
		{
			camera = Camera.current;
		}
		// The position is projected onto the field plane along the camera ray through it, so a
		// point drawn above the plane maps to the tile it appears over on screen; on a miss the
		// raw position is used.
		if (shotRayCast && camera != null)
		{
			Ray ray = camera.ScreenPointToRay(camera.WorldToScreenPoint(worldPos));
			float distance = 0;
			if (FieldPlane.Raycast(ray, out distance))
			{
				worldPos2 = ray.GetPoint(distance);
			}
		}
		Vector3 localPos = Field_WorldToLocalMatrix.MultiplyPoint(worldPos2);
		return GetTileCoordByLocalPos(localPos);
	}

	public TileCoord GetTileCoordByLocalPos(Vector3 localPos)
	{
		// FloorToInt rounds toward negative infinity, so local x of -0.1 tiles gives tile -1, not
		// 0.
		return new TileCoord
		{
			x = Mathf.FloorToInt(localPos.x / Constants.TILE_SIZE_X),
			y = Mathf.FloorToInt(localPos.y / Constants.TILE_SIZE_Y),
        };
    }

	public TileCoord GetTileCoordByLocalPos(Vector3 localPos, ref Vector3 remainPos)
	{
		TileCoord coord;
		coord = new TileCoord();

		// remainPos is the offset inside the tile, always between 0 and one tile size, e.g. local
		// x = -0.25 * TILE_SIZE_X gives tile -1 and remainder 0.75 * TILE_SIZE_X.
		coord.x = Mathf.FloorToInt(localPos.x / Constants.TILE_SIZE_X);
		coord.y = Mathf.FloorToInt(localPos.y / Constants.TILE_SIZE_Y);
		remainPos.x = localPos.x - (coord.x * Constants.TILE_SIZE_X);
		remainPos.y = localPos.y - (coord.y * Constants.TILE_SIZE_Y);
		return coord;
	}
	#endregion

	/////////////////////
	#region // coord check //
	/////////////////////
	public eRsTileStatus GetTileStatusByFieldObject(TileCoord coord, bool includeInActive)
	{
		eRsTileStatus prepareStatus = 0;
		// Builds the status from each object's area directly instead of the cached StatusByObject,
		// so it reflects current object positions without a rebuild.
		if (TileInfos != null && CheckInRealArea(coord))
		{
			RsFieldObject[] FieldObjects = GetFieldObjects(includeInActive);
			for (int i = 0; i < FieldObjects.Length; ++i)
			{
				FieldObjects[i].AreaInfo.ApplyStatus(coord, ref prepareStatus);
			}
			return prepareStatus;
		}
		return eRsTileStatus.OutOfRange;
	}

	public eRsTileStatus GetTileStatus(TileCoord coord, bool withBase, bool withArea, bool withFieldObject)
	{
		TileCoord GapCoord = RealEndCoord.Sub(RealStartCoord);
		ArrayCoord ConvertCoord = new ArrayCoord(coord, RealStartCoord);
		if (TileInfos != null && CheckInRealArea(coord))
		{
			// Same row-major index as GetTileInfo, but the width is computed live from the Real
			// bounds rather than taken from mGapCoord.
			int tileIndex = ConvertCoord.x + ConvertCoord.y * GapCoord.x;
			eRsTileStatus prepareStatus = 0;
			if (withBase)
			{
				prepareStatus = prepareStatus | TileInfos[tileIndex].Status;
			}
			if (withArea && withFieldObject)
			{

			}
			if (withArea)
			{
				prepareStatus = prepareStatus | TileInfos[tileIndex].StatusByArea;
			}
			if (withFieldObject)
			{
				prepareStatus = prepareStatus | TileInfos[tileIndex].StatusByObject;
			}
			return prepareStatus;
		}
		return eRsTileStatus.OutOfRange;
	}

	public bool GetTileWalkableWithArea(TileCoord coord, bool includeInActive)
	{
		// Passes the base-only status and the base-plus-area status to CheckWalkableChar, with no
		// object status.
		eRsTileStatus policy1 = GetTileStatus(coord, true, false, false);
		eRsTileStatus policy2 = GetTileStatus(coord, true, true, false);
		return RsFieldTileInfo.CheckWalkableChar(policy1, policy2, 0);
	}

	public Vector3 GetWorldPosByTileCoord(TileCoord coord, eRsFieldZValue zValueType = eRsFieldZValue.Original)
	{
		Vector3 worldPos = Field_LocalToWorld(coord.x * Constants.TILE_SIZE_X,
											  coord.y * Constants.TILE_SIZE_Y,
											  0);
		// Original keeps the z produced by the field matrix; Zero flattens to this object's z;
		// Object lifts by FIELD_OBJECT_Z_VALUE above it.
		switch (zValueType)
		{
		case eRsFieldZValue.Zero:
			{
				worldPos.z = transform.position.z;
			}
			break;

		case eRsFieldZValue.Object:
			{
				worldPos.z = transform.position.z + Constants.FIELD_OBJECT_Z_VALUE;
			}
			break;
		}
		return worldPos;
	}

	public bool GetNearWalkableTileCoord(eRsWalkableKind kind, TileCoord coord, TileCoord nearCheckStartCoord, 
		int minFindSide, int maxFindSide, out TileCoord resultCoord, int matchingCount = 0)
	{
		// A start outside the grid fails and echoes the start coordinate back.
		RsFieldTileInfo result = GetTileInfo(coord);
		if (result == null)
		{
			resultCoord = new TileCoord(coord);
			return false;
		}
		
		// The start tile is returned only when it is walkable and minFindSide is 0; with
		// minFindSide 1 or more the search starts on the ring around it.
		if (result.IsWalkable(kind) && minFindSide == 0)
		{
			resultCoord = new TileCoord(coord);
			return true;
		}

		List<TileCoord> multiResultList = new List<TileCoord>();

		// Ring i holds tiles at Chebyshev distance i: row y-i, then column x-i and column x+i
		// without their corners, then row y+i, e.g. ring 1 around (5,5) checks 8 tiles.
		int minSide = Mathf.Max(1, minFindSide);
		for (int i = minSide; i <= maxFindSide; ++i)
		{
			for (int x = -i; x <= i; ++x)
			{
				result = GetTileInfo(coord.x + x, coord.y - i);
				if (result != null)
				{
					if (result.IsWalkable(kind))
					{
						multiResultList.Add(new TileCoord(coord.x + x, coord.y - i));
					}
				}
			}
			for (int y = -(i-1); y <= i-1; ++y)
			{
				result = GetTileInfo(coord.x - i, coord.y + y);
				if (result != null)
				{
					if (result.IsWalkable(kind))
					{
						multiResultList.Add(new TileCoord(coord.x - i, coord.y + y));
					}
				}
			}
			for (int y = -(i-1); y <= i-1; ++y)
			{
				result = GetTileInfo(coord.x + i, coord.y + y);
				if (result != null)
				{
					if (result.IsWalkable(kind))
					{
						multiResultList.Add(new TileCoord(coord.x + i, coord.y + y));
					}
				}
			}
			for (int x = -i; x <= i; ++x)
			{
				result = GetTileInfo(coord.x + x, coord.y + i);
				if (result != null)
				{
					if (result.IsWalkable(kind))
					{
						multiResultList.Add(new TileCoord(coord.x + x, coord.y + i));
					}
				}
			}

			// Candidates accumulate across rings; as soon as there are more than matchingCount,
			// the list is sorted by squared distance to nearCheckStartCoord and entry
			// matchingCount is returned, so 0 picks the closest.
			if (multiResultList.Count > matchingCount)
			{
				multiResultList.Sort(delegate(TileCoord left, TileCoord right)
				                     {
					int lmag = left.SqrMagnitude(nearCheckStartCoord);
					int rmag = right.SqrMagnitude(nearCheckStartCoord);
					return (lmag.CompareTo(rmag));
				});

				if (multiResultList.Count > matchingCount)
				{
					resultCoord = multiResultList[matchingCount];
				}
				else
				{
					resultCoord = multiResultList[RsNetRandom.CreateRandomNumber(0, multiResultList.Count)];
				}
				return true;
			}
		}

		resultCoord = new TileCoord(coord);
		return false;
	}

	public bool GetRandomWalkableTileCoord(eRsWalkableKind kind, bool ignoreZoneVisible, out TileCoord resultCoord,
		params eRsFieldAreaKind[] areaKinds)
	{
		// Only areas of the requested kinds are considered, and locked-zone areas drop out unless
		// ignoreZoneVisible is true.
		List<RsFieldArea> areas = GetAreaList(ignoreZoneVisible, areaKinds);
		if (areas.Count > 0)
		{
			int chanceBase = 0;
			List<int> chanceList = new List<int>();
			for (int i = 0; i < areas.Count; ++i)
			{
				RsFieldArea area = areas[i];
				chanceList.Add(area.Info.TileCount);
				chanceBase += area.Info.TileCount;
			}

			// Each area's TileCount is its weight for RsNetFunction.SelectChance, then a random
			// tile is drawn from the chosen area.
			int chance = RsNetFunction.SelectChance(chanceList.ToArray(), chanceBase, true);
			List<TileCoord> coords = areas[chance].Info.GetTileCoords(false, false);
			if (coords.Count > 0)
			{
				int max = RsNetRandom.CreateRandomNumber(0, coords.Count);

				// The walkable search radius is twice the floored value of
				// RealEndCoord.Magnitude(RealStartCoord), wide enough to reach across the grid
				// from the drawn tile.
				int half = Mathf.FloorToInt(RealEndCoord.Magnitude(RealStartCoord));
				return GetNearWalkableTileCoord(kind, coords[max], coords[max], 0, half*2, out resultCoord);
			}

		}

		// When no area yields a tile, character objects fall back to a random tile of the first
		// unlocked door area.
		if (kind == eRsWalkableKind.CharObject)
		{
			List<RsFieldArea> doors = GetAreaList(false, eRsFieldAreaKind.Door);
			if (doors.Count > 0)
			{
				List<TileCoord> coords = doors[0].Info.GetTileCoords(false, false);
				if (coords.Count > 0)
				{
					int max = RsNetRandom.CreateRandomNumber(0, coords.Count);
					resultCoord = coords[max];
					return true;
				}
			}
		}

		string kindstring = string.Empty;
		for (int i = 0; i < areaKinds.Length; ++i)
		{
			if (kindstring.Length > 0)
			{
				kindstring += ", ";
			}
			kindstring += areaKinds[i].ToString();
		}
		// On failure the result is TileCoord.zero, not the requested coordinate.
		resultCoord = TileCoord.zero;
		return false;
	}
	#endregion
	
	////////////////////
	#region // check points //
	////////////////////
	public bool CheckInRealArea(TileCoord coord)
	{
		// Start inclusive and end exclusive on both axes, matching the tile array bounds.
		if (RealStartCoord.x <= coord.x && coord.x < RealEndCoord.x &&
		    RealStartCoord.y <= coord.y && coord.y < RealEndCoord.y)
		{
			return true;
		}
		return false;
	}

	public List<RsFieldArea> CheckInAreas(TileCoord coord, bool ignoreZoneVisible, bool wallMousePick, params eRsFieldAreaKind[] searchKinds)
	{
		List<RsFieldArea> reList = new List<RsFieldArea>();
		if (TileInfos != null && CheckInRealArea(coord))
		{
			RsFieldArea[] ft = FieldAreas;
			for (int i = 0; i < ft.Length; ++i)
			{
				bool isLockOpenArea = false;
				// Same lock rule as CalculateStatusByArea, but locked areas are dropped from the
				// result instead of flagged.
				if (!ignoreZoneVisible)
				{
					int zoneID = ft[i].MyControlZoneID;
					if (zoneID > 0)
					{
						RsFieldZone zone = null;
						mZoneDic.TryGetValue(zoneID, out zone);
						if (null != zone && zone.CurrentState != eRsZoneState.Opened)
						{
							isLockOpenArea = true;
						}
					}
				}
				if (isLockOpenArea)
				{
					continue;
				}

				// A null or empty kind list means areas of every kind are tested.
				if (searchKinds != null && searchKinds.Length > 0)
				{
					bool isSearch = false;
					for (int j = 0; j < searchKinds.Length; ++j)
					{
						if (searchKinds[j] == ft[i].Info.AreaKind)
						{
							isSearch = true;
							break;
						}
					}
					if (!isSearch)
					{
						continue;
					}
				}
				
				if (ft[i].Info.CheckInArea(coord, wallMousePick))
				{
					reList.Add(ft[i]);
				}
			}
		}
		return reList;
	}
	#endregion

	//////////////////
	#region // raycast //
	//////////////////
	public bool RayCastToPlane(Vector3 worldPos, ref Vector3 projectedWorldPos)
	{
		// Uses Camera.current to turn the world point into a ray before hitting the field plane.
		return RayCastToPlane(Camera.current.ScreenPointToRay(Camera.current.WorldToScreenPoint(worldPos)), ref projectedWorldPos);
	}
	public bool RayCastToPlane(Ray ray, ref Vector3 projectedWorldPos)
	{
		float distance = 0;
		if (FieldPlane.Raycast(ray, out distance))
		{
			projectedWorldPos = ray.GetPoint(distance);
			return true;
		}
		return false;
	}
	public RsFieldObject RayCastToObject(eRsRayCastKind kind, Ray ray, bool includeInActive)
	{
		RaycastHit hitInfo = new RaycastHit();
		RsFieldObject[] FieldObjects = GetFieldObjects(includeInActive);
		// Returns the first object in GetFieldObjects order whose own raycast hits, which need not
		// be the one nearest the camera.
		for (int i = 0; i < FieldObjects.Length; ++i)
		{
			if (FieldObjects[i].RayCast(kind, ray, ref hitInfo))
			{
				return FieldObjects[i];
			}
		}
		return null;
	}

	public RsFieldObject RayCastToPutonArea(Ray ray, bool includeInActive, ref TileCoord resultCoord)
	{
		RsFieldObject[] fo = GetFieldObjects(includeInActive);
		// resultCoord is filled by the object whose puton area the ray hits first in array order.
		for (int i = 0; i < fo.Length; ++i)
		{
			if (fo[i].RayCastPutonArea(ray, false, ref resultCoord))
			{
				return fo[i];
			}
		}
		return null;
	}
	#endregion

	////////////////////////////
	#region // fieldobject search //
	////////////////////////////
	public List<RsFieldObject> CheckInFieldObjets(TileCoord coord, bool includeInActive, bool wallMousePick)
	{
		List<RsFieldObject> reList = new List<RsFieldObject>();
		RsFieldObject[] FieldObjects = GetFieldObjects(includeInActive);
		for (int i = 0; i < FieldObjects.Length; ++i)
		{
			// Collects every object whose area covers the tile; an empty list means none does.
			if (FieldObjects[i].AreaInfo.CheckInArea(coord, wallMousePick))
			{
				reList.Add(FieldObjects[i]);
			}
		}
		return reList;
	}
	#endregion

	/////////////////////
	#region // path finder //
	/////////////////////
	public void SettingPathFinder_Walkables(bool withProduceDynamic)
	{
		if (Application.isPlaying)
		{
			// Both status layers are rebuilt before the walkables are pushed, so the pathfinder
			// sees areas, zone locks and objects together.
			CalculateStatusByArea(false);
			CalculateStatusByFieldObject(withProduceDynamic);
			PathFinder.SettingWalkables(TileInfos);
		}
	}
	#endregion

	/////////////////////
	#region // knob pos func //
	/////////////////////
	public Vector3 GetAreaKnobStartPos(RsFieldAreaInfo info)
	{
		// Knob positions are tile-corner points in world space; the expand offset moves the end
		// and mid knobs out by whole tiles.
		float x = info.StartCoord.x * Constants.TILE_SIZE_X;
		float y = info.StartCoord.y * Constants.TILE_SIZE_Y;
		return Field_LocalToWorld(x, y, 0);
	}
	public Vector3 GetAreaKnobEndPos(RsFieldAreaInfo info, int expand)
	{
		float x = (info.EndCoord.x+expand) * Constants.TILE_SIZE_X;
		float y = (info.EndCoord.y+expand) * Constants.TILE_SIZE_Y;
		return Field_LocalToWorld(x, y, 0);
	}
	public Vector3 GetAreaKnobMid0Pos(RsFieldAreaInfo info, int expand)
	{
		float x = (info.Mid0.x+expand) * Constants.TILE_SIZE_X;
		float y = (info.Mid0.y+expand) * Constants.TILE_SIZE_Y;
		return Field_LocalToWorld(x, y, 0);
	}
	public Vector3 GetAreaKnobMid1Pos(RsFieldAreaInfo info, int expand)
	{
		float x = (info.Mid1.x+expand) * Constants.TILE_SIZE_X;
		float y = (info.Mid1.y+expand) * Constants.TILE_SIZE_Y;
		return Field_LocalToWorld(x, y, 0);
	}
	#endregion

	/////////////////////
	#region // tile chg control //
	/////////////////////
	public bool SettingRealArea(TileCoord start, TileCoord end)
	{
		// Old bounds are normalized with MinMax so the copy below still indexes the old array
		// correctly.
		TileCoord OldStart = new TileCoord(RealStartCoord);
		TileCoord OldEnd = new TileCoord(RealEndCoord);
		TileCoord.MinMax(ref OldStart, ref OldEnd);
		TileCoord OldGapCoord = OldEnd.Sub(OldStart);

		RsFieldTileInfo[] OldTileInfos = TileInfos;
		TileCoord.MinMax(ref start, ref end);
		TileCoord GapCoord = end.Sub(start);
		// A zero or negative width or height returns false and leaves bounds and tiles unchanged.
		if (GapCoord.x > 0 && GapCoord.y > 0)
		{
			RealStartCoord = start;
			RealEndCoord = end;
			TileInfos = new RsFieldTileInfo[GapCoord.x * GapCoord.y];
			for (int i = 0; i < GapCoord.y; ++i)
			{
				for (int j = 0; j < GapCoord.x; ++j)
				{
					TileInfos[j + i * GapCoord.x] = new RsFieldTileInfo();
				}
			}
			if (OldTileInfos != null)
			{
				// Tiles in the overlap of old and new bounds keep their existing records by
				// reference; the rest are new, e.g. old (-10,-10)-(10,10) to new (0,0)-(30,30)
				// carries over coordinates 0 to 9 on each axis.
				for (int i = OldStart.y; i < OldEnd.y; ++i)
				{
					for (int j = OldStart.x; j < OldEnd.x; ++j)
					{
						int nx = j - RealStartCoord.x;
						int ny = i - RealStartCoord.y;
						int ox = j - OldStart.x;
						int oy = i - OldStart.y;
						if (0 <= nx && nx < GapCoord.x && 0 <= ny && ny < GapCoord.y)
						{
							TileInfos[nx + ny * GapCoord.x] = OldTileInfos[ox + oy * OldGapCoord.x];
						}
					}
				}
			}
			CalculateGridRectPos();
			return true;
		}
		return false;
	}

	public void GetBrushCoord(TileCoord coord, ref TileCoord start, ref TileCoord end, int size)
	{
		start = coord;
		end = coord;

		// Splits the brush so the larger half lies after the coordinate, and end stays exclusive:
		// size 3 at (5,5) gives (4,4)-(7,7), size 4 gives (3,3)-(7,7), size 0 gives an empty
		// range.
		int minSize = size / 2;
		int maxSize = size - minSize;
		start.x -= minSize;
		start.y -= minSize;
		end.x += maxSize;
		end.y += maxSize;
	}

	public bool SettingWalkable(bool walkable, TileCoord start, TileCoord end)
	{
		// Parts of the range outside the real grid are skipped; true means at least one tile's
		// Walkable bit was set or cleared.
		TileCoord.MinMax(ref start, ref end);
		bool reBool = false;
		TileCoord GapCoord = RealEndCoord.Sub(RealStartCoord);
		if (walkable)
		{
			for (int i = start.y; i < end.y; ++i)
			{
				for (int j = start.x; j < end.x; ++j)
				{
					int nx = j - RealStartCoord.x;
					int ny = i - RealStartCoord.y;
					if (0 <= nx && nx < GapCoord.x && 0 <= ny && ny < GapCoord.y)
					{
						int id = nx + ny * GapCoord.x;
						TileInfos[id].Status |= eRsTileStatus.Walkable;
						reBool = true;
					}
				}
			}
		}
		else
		{
			for (int i = start.y; i < end.y; ++i)
			{
				for (int j = start.x; j < end.x; ++j)
				{
					int nx = j - RealStartCoord.x;
					int ny = i - RealStartCoord.y;
					if (0 <= nx && nx < GapCoord.x && 0 <= ny && ny < GapCoord.y)
					{
						int id = nx + ny * GapCoord.x;
						TileInfos[id].Status &= ~eRsTileStatus.Walkable;
						reBool = true;
					}
				}
			}
		}
		return reBool;
	}
	#endregion

	/////////////////////
	#region // area control //
	/////////////////////
	public RsFieldArea MakeArea(eRsFieldAreaKind kind, TileCoord start, TileCoord end)
	{
		RsFieldAreaInfo newInfo = new RsFieldAreaInfo(kind, start, end);
		// A new area that overlaps an existing area of a conflicting kind is refused with null and
		// no GameObject is created.
		if (CheckDuplicateArea(newInfo))
		{
			return null;
		}

		GameObject result = new GameObject();
		RsFieldArea area1 = result.AddComponent<RsFieldArea>();
        area1.gameObject.layer = RsGameLayer.Field;
		area1.SetInfo(newInfo);
		// The area becomes a child with identity local transform, so its tiles are in the
		// manager's field space.
		result.transform.parent = transform;
		result.transform.localPosition = Vector3.zero;
		result.transform.localRotation = Quaternion.identity;
		result.transform.localScale = Vector3.one;

		return area1;
	}

	public bool ChangeArea(RsFieldArea targetArea, TileCoord start, TileCoord end)
	{
		// targetArea is left out of the overlap test, so an area never conflicts with its own
		// current tiles.
		if (CheckDuplicateArea(new RsFieldAreaInfo(targetArea.Info.AreaKind, start, end), targetArea))
		{
			return false;
		}

		return true;
	}

	public bool CheckDuplicateArea(RsFieldAreaInfo areaInfo, params RsFieldArea[] ignoreAreas)
	{
		bool result = false;
		RsFieldArea[] refFas = FieldAreas;
		List<RsFieldArea> fromFas = new List<RsFieldArea>();
		// The ignore list is matched by reference; every other area is a candidate for conflict.
		for (int i = 0; i < refFas.Length; ++i)
		{
			if (ignoreAreas != null)
			{
				bool hasCurrentAreasContains = false;
				for (int j = 0; j < ignoreAreas.Length; ++j)
				{
					if (ignoreAreas[j] == refFas[i])
					{
						hasCurrentAreasContains = true;
					}
				}
				if (hasCurrentAreasContains == true)
				{
					continue;
				}
			}
			fromFas.Add(refFas[i]);
		}

		List<TileCoord> newTiles = areaInfo.GetTileCoords(false, false);
		for (int i = 0; i < newTiles.Count; ++i)
		{
			TileCoord newTile = newTiles[i];
			for (int j = 0; j < fromFas.Count; ++j)
			{
				RsFieldArea oldArea = fromFas[j];
				bool contains = false;
				// Conflicts only occur within a kind group: Floor, Wall, RegionFloor and
				// RegionWall together; Stair and Door together; OutSideWall, BeachFloor and
				// Fishery each alone. Other kinds never conflict.
				if (areaInfo.AreaKind == eRsFieldAreaKind.Floor || areaInfo.AreaKind == eRsFieldAreaKind.Wall || 
					areaInfo.AreaKind == eRsFieldAreaKind.RegionFloor || areaInfo.AreaKind == eRsFieldAreaKind.RegionWall)
				{
					if (oldArea.Info.AreaKind == eRsFieldAreaKind.Floor || oldArea.Info.AreaKind == eRsFieldAreaKind.Wall ||
						oldArea.Info.AreaKind == eRsFieldAreaKind.RegionFloor || oldArea.Info.AreaKind == eRsFieldAreaKind.RegionWall)
					{
						contains = true;
					}
				}
				else if (areaInfo.AreaKind == eRsFieldAreaKind.Stair || areaInfo.AreaKind == eRsFieldAreaKind.Door)
				{
					if (oldArea.Info.AreaKind == eRsFieldAreaKind.Stair || oldArea.Info.AreaKind == eRsFieldAreaKind.Door)
					{
						contains = true;
					}
				}
				else if (areaInfo.AreaKind == eRsFieldAreaKind.OutSideWall)
				{
					if (oldArea.Info.AreaKind == eRsFieldAreaKind.OutSideWall)
					{
						contains = true;
					}
				}
				else if (areaInfo.AreaKind == eRsFieldAreaKind.BeachFloor)
				{
					if (oldArea.Info.AreaKind == eRsFieldAreaKind.BeachFloor)
					{
						contains = true;
					}
				}
				else if (areaInfo.AreaKind == eRsFieldAreaKind.Fishery)
				{
					if (oldArea.Info.AreaKind == eRsFieldAreaKind.Fishery)
					{
						contains = true;
					}
				}

				if (contains && oldArea.Info.CheckInArea(newTile, false))
				{
					bool isWallDupOk = false;
					// A left wall and a right wall may share a tile when it lies on the existing
					// wall's vertical edge, where two walls meet at a corner.
					if (areaInfo.AreaKindIsWall)
					{
						if ((areaInfo.WallKind == TileCoord.eWallKind.Left && oldArea.Info.WallKind == TileCoord.eWallKind.Right) ||
							(areaInfo.WallKind == TileCoord.eWallKind.Right && oldArea.Info.WallKind == TileCoord.eWallKind.Left))
						{
							if (oldArea.Info.CheckInWallVerticalEdge(newTile, false))
							{
								isWallDupOk = true;
							}
						}
					}

					if (!isWallDupOk)
					{
						result = true;
						break;
					}
				}
			}
		}

		return result;
	}
	#endregion

	///////////////////////////
	#region // fieldobject control //
	///////////////////////////
	public bool CheckFieldObjectMove(RsFieldObject fieldObject, bool includeInActive = false)
	{
		eRsPlaceOption checkOption = fieldObject.PlaceOption;
		// In the editor with DontDestoryObject set, the object's own place options are swapped for
		// a wide set: wall furniture may use walls, everything else floors, ground, fishery and
		// beach, and None-kind objects carpets too.
		if (!Application.isPlaying && this.DontDestoryObject)
		{
			checkOption = eRsPlaceOption.None;
			if (fieldObject.ObjectKind == eRsFieldObjectKind.Furniture_Wall)
            {
				checkOption |= eRsPlaceOption.IsWall;
            }
			else
			{
				if (fieldObject.ObjectKind == eRsFieldObjectKind.None)
				{
					checkOption |= eRsPlaceOption.IsCarpet;
				}
				checkOption |= eRsPlaceOption.IsFloor;
				checkOption |= eRsPlaceOption.IsGround;
				checkOption |= eRsPlaceOption.IsFishery;
				checkOption |= eRsPlaceOption.IsBeach;
            }
			checkOption |= eRsPlaceOption.IsCanMove;
		}

		return CheckFieldObjectMove(fieldObject.ObjectKind, checkOption, fieldObject.AreaInfo, includeInActive, fieldObject);
	}
	public bool CheckFieldObjectMove(eRsFieldObjectKind objectKind,
		eRsPlaceOption placeOption, RsFieldAreaInfo areaInfo, bool includeInActive, params RsFieldObject[] ignoreObjects)
	{
		// Editor checks rebuild the area layer first so tile options reflect the latest area
		// edits.
		if (!Application.isPlaying)
		{
			CalculateStatusByArea(includeInActive);
		}
		
		List<TileCoord> allCoords = areaInfo.GetTileCoords(false, false);
		for (int k = 0; k < allCoords.Count; ++k)
		{
			TileCoord newTile = allCoords[k];
			RsFieldTileInfo info = GetTileInfo(newTile);
			if (info == null ||
				!info.IsCheckPlaceOption(placeOption, areaInfo.WallKind, Application.isPlaying))
			{
				return false;
			}
		}
		// In play mode only tile options are checked; overlap with other objects is not tested
		// here.
		if (Application.isPlaying)
		{
			return true;
		}

		RsFieldObject[] fo = GetFieldObjects(includeInActive);
		List<RsFieldObject> checkFos = new List<RsFieldObject>();
		for (int i = 0; i < fo.Length; ++i)
		{
			// Overlap only counts between objects of the same kind that sit directly on the field,
			// are not ignored and are not flagged IgnoreCheckMove.
			if (objectKind != fo[i].ObjectKind)
			{
				continue;
			}

			if (fo[i].mPutonParent != null)
			{
				continue;
			}

			if (ignoreObjects != null)
			{
				bool hasCurrentObjectsContains = false;
				for (int j = 0; j < ignoreObjects.Length; ++j)
				{
					if (ignoreObjects[j] == fo[i])
					{
						hasCurrentObjectsContains = true;
					}
				}
				if (hasCurrentObjectsContains == true)
				{
					continue;
				}
			}

			if ((fo[i].PlaceOption & eRsPlaceOption.IgnoreCheckMove) == eRsPlaceOption.IgnoreCheckMove)
			{
				continue;
			}

			checkFos.Add(fo[i]);
		}

		bool result = false;
		for (int k = 0; k < allCoords.Count; ++k)
		{
			TileCoord newTile = allCoords[k];
			for (int i = 0; i < checkFos.Count; ++i)
			{
				RsFieldObject oldObject = checkFos[i];
				if (oldObject.AreaInfo.CheckInArea(newTile, false))
				{
					bool isWallDupOk = false;
					// Same left-and-right wall corner exception as in CheckDuplicateArea.
					if (areaInfo.AreaKind == eRsFieldAreaKind.Wall && oldObject.AreaInfo.AreaKind == eRsFieldAreaKind.Wall)
					{
						if ((areaInfo.WallKind == TileCoord.eWallKind.Left && oldObject.AreaInfo.WallKind == TileCoord.eWallKind.Right) ||
							(areaInfo.WallKind == TileCoord.eWallKind.Right && oldObject.AreaInfo.WallKind == TileCoord.eWallKind.Left))
						{
							if (oldObject.AreaInfo.CheckInWallVerticalEdge(newTile, false))
							{
								isWallDupOk = true;
							}
						}
					}

					if (!isWallDupOk)
					{
						result = true;
						break;
					}
				}
			}
		}

		return (result == false);
	}

	public bool CheckFieldObjectPosition(RsFieldObject fieldObject,
											bool includeInActive = true,
											params RsFieldObject[] ignoreObjects)
	{
		// CollectFarm objects are always accepted without checks.
		if (fieldObject.ObjectKind == eRsFieldObjectKind.CollectFarm)
		{
			return true;
		}
		// Every return after this point must be paired with FunctionEnd, as the early return below
		// does.
		RsFieldLoadingDebug.FunctionBegin("CheckFieldObjectPosition");
		List<TileCoord> allCoords = fieldObject.AreaInfo.GetTileCoords(false, false);
		List<RsFieldObject> checkFos = new List<RsFieldObject>();

		// Tile place options are checked only for objects standing on the field; objects placed on
		// another object skip this step.
		if (fieldObject.mPutonParent == null)
		{
			for (int i = 0; i < allCoords.Count; ++i)
			{
				TileCoord newTile = allCoords[i];
				RsFieldTileInfo info = GetTileInfo(newTile);
				if (info == null ||
					!info.IsCheckPlaceOption(fieldObject.PlaceOption, fieldObject.AreaInfo.WallKind, false))
				{
					RsFieldLoadingDebug.FunctionEnd("CheckFieldObjectPosition");
					return false;
				}
			}
		}

		RsFieldObject[] fo = GetFieldObjects(includeInActive);
		for (int i = 0; i < fo.Length; ++i)
		{
			if (fieldObject.ObjectKind != fo[i].ObjectKind)
			{
				continue;
			}

			if (ignoreObjects != null)
			{
				bool hasCurrentObjectsContains = false;
				for (int j = 0; j < ignoreObjects.Length; ++j)
				{
					if (ignoreObjects[j] == fo[i])
					{
						hasCurrentObjectsContains = true;
					}
				}
				if (hasCurrentObjectsContains == true)
				{
					continue;
				}
			}
			
			if ((fo[i].PlaceOption & eRsPlaceOption.IgnoreCheckMove) == eRsPlaceOption.IgnoreCheckMove)
			{
				continue;
			}

			// Field-level objects ignore puton children, other Produce_Dynamic objects when both
			// are Produce_Dynamic, and CollectFarm objects.
			if (fieldObject.mPutonParent == null)
			{
				if (fo[i].mPutonParent != null)
				{
					continue;
				}
				if (fieldObject.ObjectKind == eRsFieldObjectKind.Produce_Dynamic && fo[i].ObjectKind == eRsFieldObjectKind.Produce_Dynamic)
				{
					continue;
				}

				if (fo[i].ObjectKind == eRsFieldObjectKind.CollectFarm)
				{
					continue;
				}
				checkFos.Add(fo[i]);
			}
			else
			{
				// An object placed on a parent only competes with objects sharing that same
				// parent.
				if (fieldObject.mPutonParent == fo[i].mPutonParent)
				{
					checkFos.Add(fo[i]);
				}
			}
		}

		bool result = false;
		for (int k = 0; k < allCoords.Count; ++k)
		{
			TileCoord newTile = allCoords[k];
			for (int i = 0; i < checkFos.Count; ++i)
			{
				RsFieldObject oldObject = checkFos[i];
				if (oldObject.AreaInfo.CheckInArea(newTile, false))
				{
					bool isWallDupOk = false;
					if (fieldObject.AreaInfo.AreaKind == eRsFieldAreaKind.Wall && oldObject.AreaInfo.AreaKind == eRsFieldAreaKind.Wall)
					{
						if ((fieldObject.AreaInfo.WallKind == TileCoord.eWallKind.Left && oldObject.AreaInfo.WallKind == TileCoord.eWallKind.Right) ||
							(fieldObject.AreaInfo.WallKind == TileCoord.eWallKind.Right && oldObject.AreaInfo.WallKind == TileCoord.eWallKind.Left))
						{
							if (oldObject.AreaInfo.CheckInWallVerticalEdge(newTile, false))
							{
								isWallDupOk = true;
							}
						}
					}

					if (!isWallDupOk)
					{
						result = true;
						break;
					}
				}
			}
		}
		RsFieldLoadingDebug.FunctionEnd("CheckFieldObjectPosition");
		return (result == false);
	}

	public bool CheckDynamicObjectPosition(RsFieldObject fieldObject, bool includeInActive = true)
	{
		// Checks tile place options only; no overlap with other objects is considered, and a tile
		// outside the grid fails.
		List<TileCoord> allCoords = fieldObject.AreaInfo.GetTileCoords(false, false);
		for (int i = 0; i < allCoords.Count; ++i)
		{
			TileCoord newTile = allCoords[i];
			RsFieldTileInfo info = GetTileInfo(newTile);
			if (info == null ||
				!info.IsCheckPlaceOption(fieldObject.PlaceOption, fieldObject.AreaInfo.WallKind, false))
			{
				return false;
			}
		}

		return true;
	}
	#endregion

	///////////////////////////
	#region // get world points //
	///////////////////////////
	public Vector3[] GetAreaWorldCorners(RsFieldAreaInfo areaInfo, int expand, bool localZValueIsZero)
	{
		// Any area whose WallKind is not None is drawn with the wall shape.
		return GetAreaWorldCorners(areaInfo.WallKind != TileCoord.eWallKind.None, 
			areaInfo.StartCoord, areaInfo.EndCoord, expand, localZValueIsZero);
	}
	public Vector3[] GetAreaWorldCorners(bool isWall, 
		TileCoord startCoord, TileCoord endCoord, int expand = 0, bool LocalZValueIsZero = false)
	{
		Vector3[] points = GetAreaWorldCorners(Field_LocalToWorldMatrix, isWall,
			startCoord, endCoord, expand);
		// The option pins all four corners to this object's z, e.g. for drawing flat on the field.
		if (LocalZValueIsZero)
		{
			points[0].z = transform.position.z;
			points[1].z = transform.position.z;
			points[2].z = transform.position.z;
			points[3].z = transform.position.z;
		}
		return points;
	}

	/// <summary>
	/// Shared static buffer: every call to either static corner method and GetScrollLimitCorners
	/// overwrites and returns this same array.
	/// </summary>
	static Vector3[] tempRectPos = new Vector3[4];
	public static Vector3[] GetAreaWorldCorners(Matrix4x4 localToWorld, bool isWall, 
		TileCoord startCoord, TileCoord endCoord, int expand)
	{
		TileCoord start = new TileCoord(startCoord);
		TileCoord end = new TileCoord(endCoord);
		// The end corner is exclusive; expand pushes only the max side out by whole tiles.
		TileCoord.MinMax(ref start, ref end);
		float minX = (start.x) * Constants.TILE_SIZE_X;
		float minY = (start.y) * Constants.TILE_SIZE_Y;
		float maxX = (end.x + expand) * Constants.TILE_SIZE_X;
		float maxY = (end.y + expand) * Constants.TILE_SIZE_Y;
		if (!isWall)
		{
			tempRectPos[0] = localToWorld.MultiplyPoint(new Vector3(minX, minY, 0));
			tempRectPos[1] = localToWorld.MultiplyPoint(new Vector3(maxX, minY, 0));
			tempRectPos[2] = localToWorld.MultiplyPoint(new Vector3(maxX, maxY, 0));
			tempRectPos[3] = localToWorld.MultiplyPoint(new Vector3(minX, maxY, 0));
		}
		else
		{
			// Walls are drawn as a slanted quad: with start (0,0), end (1,5) and expand 0, minGap
			// is 1, so the corners are (0,0), (0,4), (1,5) and (1,1) in tile units.
			TileCoord gapCoord = end.Sub(start);
			int minGap = Mathf.Min(gapCoord.x, gapCoord.y);
			TileCoord wallStart = new TileCoord(start.x + minGap, start.y + minGap);
			TileCoord wallEnd = new TileCoord(end.x - minGap, end.y - minGap);
			float wallStartx = (wallStart.x + expand) * Constants.TILE_SIZE_X;
			float wallMidy = (wallStart.y + expand) * Constants.TILE_SIZE_Y;
			float wallEndx = (wallEnd.x) * Constants.TILE_SIZE_X;
			float wallEndy = (wallEnd.y) * Constants.TILE_SIZE_Y;
			tempRectPos[0] = localToWorld.MultiplyPoint(new Vector3(minX, minY, 0));
			tempRectPos[1] = localToWorld.MultiplyPoint(new Vector3(wallEndx, wallEndy, 0));
			tempRectPos[2] = localToWorld.MultiplyPoint(new Vector3(maxX, maxY, 0));
			tempRectPos[3] = localToWorld.MultiplyPoint(new Vector3(wallStartx, wallMidy, 0));
		}
		return tempRectPos;
	}
	#endregion

	public List<RsFieldArea> GetAreaList(bool ignoreZoneVisible, params eRsFieldAreaKind[] areaKinds)
	{
		List<RsFieldArea> reList = new List<RsFieldArea>();
		// A null or empty kind list returns an empty list rather than every area.
		if (areaKinds != null && areaKinds.Length > 0)
		{
			RsFieldArea[] ft = FieldAreas;
			for (int i = 0; i < ft.Length; ++i)
			{
				bool isLockOpenArea = false;
				if (!ignoreZoneVisible)
				{
					int zoneID = ft[i].MyControlZoneID;
					if (zoneID > 0)
					{
						RsFieldZone zone = null;
						mZoneDic.TryGetValue(zoneID, out zone);
						if (null != zone && zone.CurrentState != eRsZoneState.Opened)
						{
							isLockOpenArea = true;
						}
					}
				}
				if (isLockOpenArea)
				{
					continue;
				}

				bool isSearch = false;
				for (int j = 0; j < areaKinds.Length; ++j)
				{
					if (ft[i].Info.AreaKind == areaKinds[j])
					{
						isSearch = true;
						break;
					}
				}
				if (isSearch)
				{
					reList.Add(ft[i]);
				}
			}
		}
		return reList;
	}

	///////////////////
	#region // field scroll //
	///////////////////
	public void GetScrollLimit(ref Transform leftLimit, ref Transform rightLimit)
	{
		leftLimit = mScrollAreaLeftTop;
		rightLimit = mScrollAreaRightBottom;
	}
	public Vector3[] GetScrollLimitCorners()
	{
		// Corners are built from the two transforms' world x and y with z 0, in left-top,
		// right-top, right-bottom, left-bottom order; both must be set or all four are zero.
		if (mScrollAreaLeftTop != null && mScrollAreaRightBottom != null)
		{
			tempRectPos[0] = new Vector3(mScrollAreaLeftTop.transform.position.x, mScrollAreaLeftTop.transform.position.y, 0.0f);
			tempRectPos[1] = new Vector3(mScrollAreaRightBottom.transform.position.x, mScrollAreaLeftTop.transform.position.y, 0.0f);
			tempRectPos[2] = new Vector3(mScrollAreaRightBottom.transform.position.x, mScrollAreaRightBottom.transform.position.y, 0.0f);
			tempRectPos[3] = new Vector3(mScrollAreaLeftTop.transform.position.x, mScrollAreaRightBottom.transform.position.y, 0.0f);
		}
		else
		{
			tempRectPos[0] = Vector3.zero;
			tempRectPos[1] = Vector3.zero;
			tempRectPos[2] = Vector3.zero;
			tempRectPos[3] = Vector3.zero;
		}
		return tempRectPos;
	}
	#endregion

	////////////////////////////
	#region // field zone visible //
	////////////////////////////
	public Dictionary<int, RsFieldZone> FieldZones { get { return mZoneDic; } }
	private void CollectChildZones()
	{
		// Inactive zones are included; the first zone found for an ID wins and later duplicates
		// are deactivated.
		RsFieldZone[] zones = gameObject.GetComponentsInChildren<RsFieldZone>(true);
		mZoneDic.Clear();
		for (int i = 0; i < zones.Length; ++i)
		{
			zones[i].MyAreaList.Clear();
			if (!mZoneDic.ContainsKey(zones[i].ZoneID))
			{
				mZoneDic.Add(zones[i].ZoneID, zones[i]);
				RsFieldArea[] areas = zones[i].gameObject.GetComponentsInChildren<RsFieldArea>(true);
				for (int j = 0; j < areas.Length; ++j)
				{
					zones[i].MyAreaList.Add(areas[j]);
				}
			}
			else
			{
				// A duplicate zone's area list was already cleared above and stays empty.
				zones[i].gameObject.SetActive(false);
			}
		}

		// Visible components also add their child areas to the zone named by GetUniqueZoneID, when
		// that ID is positive and registered.
		Visibles = gameObject.GetComponentsInChildren<RsFieldVisible>(true);
		for (int i = 0; i < Visibles.Length; ++i)
		{
			RsFieldVisible visible = Visibles[i];
			int uniqueID = visible.GetUniqueZoneID();
			RsFieldZone zone = null;
			if (uniqueID > 0 && mZoneDic.TryGetValue(uniqueID, out zone))
			{
				RsFieldArea[] areas = Visibles[i].gameObject.GetComponentsInChildren<RsFieldArea>(true);
				for (int j = 0; j < areas.Length; ++j)
				{
					zone.MyAreaList.Add(areas[j]);
				}
			}
		}
	}

	public void UpdateZoneVisible()
	{
		// Visible components are updated from the same zone table before the object pass.
		if (Visibles != null)
		{
			for (int i = 0; i < Visibles.Length; ++i)
			{
				Visibles[i].SettingVisible(mZoneDic);
			}
		}
		RsFieldObject[] fos = GetFieldObjects(true);
		for (int i = 0; i < fos.Length; ++i)
		{
			if (fos[i] is RsFieldStaticObject)
			{
				continue;
			}

			int zoneID = 0;
			// The editor works out each object's zone from the areas under it, while play mode
			// uses the lock zone the object already holds.
			if (RsUtil.IsEditorMode)
			{
				zoneID = FindFieldObjectZoneID(fos[i]);
			}
			else
			{
				zoneID = fos[i].CurrentLockZoneID;
			}
			
			RsFieldZone zone = null;
			if (zoneID > 0)
			{
				mZoneDic.TryGetValue(zoneID, out zone);
			}
			if (zone != null)
			{
				zone.SettingVisible(fos[i]);
			}
			else
			{
				// Objects without a known zone are reactivated and reset to white.
				if (!fos[i].gameObject.activeSelf)
				{
					fos[i].gameObject.SetActive(true);
				}
				fos[i].SetSpriteVisibleColor(eVisibleColor.Field, Color.white);
			}
		}
	}

	public List<RsFieldArea> GetZoneAreaList(int zoneID)
	{
		RsFieldZone stuff = null;
		// Returns the live list owned by the zone, or null for an unknown ID.
		if (mZoneDic.TryGetValue(zoneID, out stuff))
		{
			return stuff.MyAreaList;
		}
		return null;
	}

	public void SetZonePresetState(int zoneID, eRsZoneState state)
	{
		RsFieldZone zone = null;
		if (mZoneDic.TryGetValue(zoneID, out zone))
		{
			zone.PresetState = state;
		}
	}

	public void SetZoneState(int zoneID, eRsZoneState state)
	{
		RsFieldZone zone = null;
		if (mZoneDic.TryGetValue(zoneID, out zone))
		{
			zone.CurrentState = state;
		}
	}

	public int FindFieldObjectZoneID(RsFieldObject fieldObj)
	{
		List<RsFieldArea> areas = null;
		// Wall furniture is matched against wall areas and everything else against floor areas,
		// with zone locks ignored.
		if (fieldObj.ObjectKind == eRsFieldObjectKind.Furniture_Wall)
		{
			areas = GetAreaList(true, eRsFieldAreaKind.Wall, eRsFieldAreaKind.RegionWall);
		}
		else
		{
			areas = GetAreaList(true, eRsFieldAreaKind.Floor, eRsFieldAreaKind.RegionFloor);
		}
		List<RsFieldArea> checkAreas = new List<RsFieldArea>();

		List<TileCoord> allCoords = null;
		// An object placed on a parent is matched by the parent's tiles.
		if (fieldObj.PutonAreaKind != eRsPutonAreaKind.None && fieldObj.PutonParent != null)
		{
			allCoords = fieldObj.PutonParent.AreaInfo.GetTileCoords(false, false);
		}
		else
		{
			allCoords = fieldObj.AreaInfo.GetTileCoords(false, false);
		}

		for (int i = 0; i < areas.Count; ++i)
		{
			RsFieldArea area = areas[i];
			// TempAreaInCount is scratch state on each area counting how many of the object's
			// tiles fall in it; it is reset for each candidate before counting.
			area.TempAreaInCount = 0;
			bool isAlreadyMatched = false;

			for (int j = 0; j < allCoords.Count; ++j)
			{
				TileCoord coord = allCoords[j];
				if (area.Info.CheckInArea(coord, false))
				{
					if (!isAlreadyMatched)
					{
						checkAreas.Add(area);
						isAlreadyMatched = true;
					}
					area.TempAreaInCount++;
				}
			}
		}
		// Sorted in descending order of count, so the area covering most tiles decides, e.g. areas
		// covering 4 and 2 tiles give the zone of the first.
		checkAreas.Sort(delegate(RsFieldArea left, RsFieldArea right)
			{
			return (-left.TempAreaInCount.CompareTo(right.TempAreaInCount));
			});

		if (checkAreas.Count > 0)
		{
			return checkAreas[0].MyControlZoneID;
		}
		return 0;
	}
	#endregion

	//////////////////////////////////
	#region // for future war character z //
	//////////////////////////////////
	public void UpdateChildChar_TileCoord()
	{
		// Inactive children are included, and only handlers with a character object are updated.
		RsObjectHandler[] childChars = gameObject.GetComponentsInChildren<RsObjectHandler>(true);
		for (int i = 0; i < childChars.Length; ++i)
		{
			if (childChars[i].CharObj != null)
			{
				childChars[i].CharObj.SetTileCoordByPosition();
			}
		}
	}
	#endregion

	//////////////////////
	#region // field zone static //
	//////////////////////
	public List<RsFieldZone> GetZoneList()
	{
		// A copy of the zone values, so callers may change the list without touching the table.
		return new List<RsFieldZone>(mZoneDic.Values);
	}
    
	public List<int> GetOpenZoneIdList()
	{
		List<RsFieldZone> zoneList = GetZoneList();
		List<int> idList = new List<int>();
		
		for (int i = 0; i < zoneList.Count; i++)
		{
			// Only zones whose current state is Opened are listed.
			if (zoneList[i].CurrentState == eRsZoneState.Opened)
            {
                idList.Add(zoneList[i].ZoneID);
            }
		}

		return idList;
	}

	public bool GetFieldZone(int id, out RsFieldZone result)
	{
		return mZoneDic.TryGetValue(id, out result);
	}
	#endregion

	//////////////////////////////
	#region // field static function //
	//////////////////////////////
	public List<TileCoord> GetNewGatherFarmTileCoords(Type_GatherFarmType gatherFarmType, int count)
	{
		// A non-positive count returns null, not an empty list.
		if (count <= 0)
		{
			return null;
		}

		List<RsFieldArea> fieldAreas = new List<RsFieldArea>();
		// Only beach and forest collection types select areas; any other type leaves the list
		// empty and returns no coordinates.
		switch (gatherFarmType)
		{
			case Type_GatherFarmType.BEACHCOLLECT:
			{
				fieldAreas = GetAreaList(false, eRsFieldAreaKind.BeachFloor);
			}
			break;

			case Type_GatherFarmType.FORESTCOLLECT:
			{
				fieldAreas = GetAreaList(false, eRsFieldAreaKind.ForestFloor);
			}
			break;
		}

		List<TileCoord> possibleCollectPos = new List<TileCoord>();
		for (int i = 0; i < fieldAreas.Count; ++i)
		{
			RsFieldArea fieldArea = fieldAreas[i];
			List<TileCoord> coords = fieldArea.Info.GetTileCoords(false, false);

			for (int j = 0; j < coords.Count; ++j)
			{
				TileCoord coord = coords[j];
				RsFieldTileInfo tileInfo = GetTileInfo(coord);
				if (tileInfo != null)
				{
					if (tileInfo.IsCollectFarmPos)
					{
						possibleCollectPos.Add(coord);
					}
				}

			}
		}

		// When there are no more candidates than requested, all of them are returned in area
		// order.
		if (possibleCollectPos.Count <= count)
		{
			return possibleCollectPos;
		}
		else
		{
			List<TileCoord> checkCoord = new List<TileCoord>();
			for (int i = 0; i < count; ++i)
			{
				// Draws without replacement: each picked coordinate is removed before the next
				// draw, so count picks never repeat an index.
				int randomNum = RsNetRandom.CreateRandomNumber(0, possibleCollectPos.Count);
				checkCoord.Add(possibleCollectPos[randomNum]);
				possibleCollectPos.Remove(possibleCollectPos[randomNum]);
			}

			return checkCoord;
		}
	}
	#endregion
}
