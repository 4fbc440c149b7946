/*
 * Keeps isometric field objects in a consistent draw order, and also handles mouse picking and
 * fitting objects into NGUI rectangles. Each enabled instance registers itself in a static
 * registry and tracks the checkers its trigger overlaps through weak references. Changes do not
 * redraw at once. SettingDepth ORs a flag into a pending option, and UpdateSettingDepth, called
 * later or forced with immediate, does the actual pass. That pass regroups instances by layer kind
 * in SettingDepthDic, works out priority arrays from overlapping back objects, sorts each group
 * with SortFunc, and hands rising depths to the virtual sprite hooks. The same grouped dictionary
 * drives the screen-ray picking helpers, and the NGUI rect helpers scale and place the object
 * inside UI rectangles.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[ExecuteInEditMode]
public class RsFieldDepthChecker : MonoBehaviour, IClippingByNGUI
{
	/// <summary>
	/// Bit flags that accumulate in SettingDepthOption through SettingDepth and are reset to zero
	/// at the end of UpdateSettingDepth. Background and Field choose which sorting layers a full
	/// pass rewrites. CalculateLayerKind rebuilds the buckets first. DynamicObject alone re-sorts
	/// only the Furniture_Floor bucket.
	/// </summary>
	[Flags]
	public enum eSettingDepthOption
	{
		Background = 1,
		Field = 2,
		CalculateLayerKind = 4,
		DynamicObject = 8,
	}

	/// <summary>
	/// When this is set and a DynamicObject pass is pending, UpdateSettingDepth widens it into a
	/// full Field pass.
	/// </summary>
	public static bool ForceFieldOption = false;

	/// <summary>
	/// Keyed by Unity instance ID. Entries are added in OnEnable and removed in OnDisable and
	/// OnDestroy. A CalculateLayerKind pass refills SettingDepthDic from this registry, so only
	/// enabled instances take part in a rebuild.
	/// </summary>
	protected static Dictionary<int, RsFieldDepthChecker> RegistryDic = new Dictionary<int, RsFieldDepthChecker>();

	// 레벨 레이어 종류 순으로 정렬된 항목이 있다
	public static SortedDictionary<int, List<RsFieldDepthChecker>> SettingDepthDic = new SortedDictionary<int, List<RsFieldDepthChecker>>();
	/// <summary>
	/// Shared scratch for CalculateDepthPriority. It is cleared before and after each use, so two
	/// depth calculations must not run interleaved.
	/// </summary>
	public static Dictionary<int, RsFieldDepthChecker> totalBackObjectDic      = new Dictionary<int, RsFieldDepthChecker>();
	/// <summary>
	/// Visited set for CollectBackObject. It stops the recursive walk from looping when back-object
	/// links form a cycle.
	/// </summary>
	public static Dictionary<int, bool>                totalFrontObjectDic     = new Dictionary<int, bool>();

	/// <summary>
	/// Held for the whole body of UpdateSettingDepth.
	/// </summary>
	public static System.Object lockObject = new System.Object();

	public const int MAX_CALCULATE_DEPTH_PRIORITY = 5;

	/// <summary>
	/// Priorities sorted in descending order: this object's own priority plus those taken from
	/// objects that must draw behind it. SortFunc compares two of these arrays element by element.
	/// </summary>
	[NonSerialized]
	public int[] FinalDepthPriorityArray;

	public int DepthPriority
	{
		get
		{
			// Worked example for tile (2,3): on the floor it gives -(2+3)*GAP = -5*GAP; on a left
			// wall (3-2)*GAP = GAP; on any other wall -(3-2)*GAP = -GAP. On the floor, a larger
			// x+y gives a lower priority.
			TileCoord.eWallKind wallKind = GetWallKind();
			if (wallKind == TileCoord.eWallKind.None)
			{
				return -(mMyCoord.x + mMyCoord.y) * Constants.ROOM_DEPTH_PRIORITY_GAP;
			}
			else if (wallKind == TileCoord.eWallKind.Left)
			{
				return (mMyCoord.y - mMyCoord.x) * Constants.ROOM_DEPTH_PRIORITY_GAP;
			}
			else
			{
				return -(mMyCoord.y - mMyCoord.x) * Constants.ROOM_DEPTH_PRIORITY_GAP;
			}
		}
	}

	/// <summary>
	/// Set to the first, and so the largest, entry of FinalDepthPriorityArray by both
	/// CalculateDepthPriority and CalculateDynamicDepthPriority.
	/// </summary>
	public int StaticFinalDepthPriority { get; protected set; }
	public virtual TileCoord MyCoord
	{
		get
		{
			return mMyCoord;
		}
		set
		{
			// Only x and y are copied, into the existing coordinate object. CalculateAreaInfo runs
			// only when the new value differs, so setting an equal coordinate does nothing.
			if (!mMyCoord.Equals(value))
			{
				mMyCoord.x = value.x;
				mMyCoord.y = value.y;

				CalculateAreaInfo();
			}
		}
	}

	protected Transform mTrans;
	public Transform MyTransform
	{
		get
		{
			// Caches the transform on first use.
			if (mTrans == null)
			{
				mTrans = transform;
			}
			return mTrans;
		}
	}
    
	[NonSerialized]
	public bool DynamicObjBackupIsFlip;
	[NonSerialized]
	public Vector3 DynamicObjBackupPosition = Vector3.zero;
    [NonSerialized]
	public TileCoord DynamicObjBackupCoord = new TileCoord();

	// 지형 타일 매니저
	protected RsFieldTileMgr mTileMgr;
	public RsFieldTileMgr MyTileMgr
	{
		get
		{
			// In edit mode the manager is looked for in parents first, then taken as the first
			// RsFieldTileMgr that Resources.FindObjectsOfTypeAll returns, which can include
			// inactive objects. In play mode the cache is ignored and the global
			// RsFieldTileMgr.Get is returned.
			if (!Application.isPlaying)
			{
				if (mTileMgr == null)
				{
					mTileMgr = gameObject.GetComponentInParent<RsFieldTileMgr>();
					if (mTileMgr == null)
					{
						RsFieldTileMgr[] allMgrList = Resources.FindObjectsOfTypeAll<RsFieldTileMgr>();
						if (allMgrList != null && allMgrList.Length > 0)
						{
							mTileMgr = allMgrList[0];
						}
					}
				}
				return mTileMgr;
			}
			return RsFieldTileMgr.Get;
		}
	}

	Collider[] mMyColliders;
	protected Collider[] MyColliders
	{ 
		get
		{
			// Collects colliders on this object and its children, including inactive ones, and
			// caches them once, so colliders added later are not seen. Awake fills the same cache.
			if (mMyColliders == null)
			{
				mMyColliders = gameObject.GetComponentsInChildren<Collider>(true);
			}
			return mMyColliders;
		}
	}
	
	protected eRsSpawnType mSpawnType = eRsSpawnType.Field;
	public eRsSpawnType SpawnType
	{
		get
		{
			return mSpawnType;
		}
		set
		{
			if (mSpawnType != value)
			{
				// Moving into or out of Field changes which layer bucket applies, so a layer-kind
				// rebuild is queued before the value changes.
				if (value == eRsSpawnType.Field || mSpawnType == eRsSpawnType.Field)
				{
					SettingDepth(eSettingDepthOption.CalculateLayerKind);
				}
				mSpawnType = value;

				// For every type except Pool, clipping components are turned on and UI-hidden
				// children turned off when the type is UI, and the reverse otherwise. The arrays
				// are only built when isUISpawnType is true, so on other types they can still be
				// null, which the null checks cover.
				if (mSpawnType != eRsSpawnType.Pool)
				{
					bool isUISpawnType = value == eRsSpawnType.UI;
					RsRendererClippingByNGUI[] clippingByNGUIs = GetClippingByNGUIs(isUISpawnType);
					if (clippingByNGUIs != null)
					{
						for (int i = 0; i < clippingByNGUIs.Length; i++)
						{
							clippingByNGUIs[i].enabled = isUISpawnType;
						}
					}

					GameObject[] hideChildByUI = GetHideChildByUI(isUISpawnType);
					if (hideChildByUI != null)
					{
						for (int i = 0; i < hideChildByUI.Length; i++)
						{
							RsUtil.SetActive(hideChildByUI[i].gameObject, !isUISpawnType);
						}
					}
				}
			}
			// Called on every assignment, even when the value did not change.
			OnChangeSpawnType(mSpawnType);
		}
	}

	protected virtual void OnChangeSpawnType(eRsSpawnType spawnType)
	{

	}
	/// <summary>
	/// Returning false keeps the instance out of SettingDepthDic during a layer-kind rebuild, and
	/// its LastApplyRoomLayerKind is set to NoSetting.
	/// </summary>
	public virtual bool IsUseDepthChecker()
	{
		return true;
	}

	/// <summary>
	/// By default the object covers one tile, so the first, left, right and last coordinates all
	/// equal MyCoord. The floor and wall range checks read these four.
	/// </summary>
	public virtual TileCoord GetFirstTileCoordinate()
	{
		return MyCoord;
	}
	public virtual TileCoord GetLeftTileCoordinate()
	{
		return MyCoord;
	}
	public virtual TileCoord GetRightTileCoordinate()
	{
		return MyCoord;
	}
	public virtual TileCoord GetLastTileCoordinate()
	{
		return MyCoord;
	}
	/// <summary>
	/// Override hook for sorting-order mode. depth arrives as the running order for the current
	/// sorting layer, and an override can advance it by ref for the next objects.
	/// </summary>
	public virtual void SetSpriteDepth(string sortinglayerName, ref int depth)
	{

	}
	/// <summary>
	/// Override hook for z-position mode. depth is passed by value, so every object of one layer
	/// kind receives the same depth.
	/// </summary>
	public virtual void SetSpriteZPos(string sortinglayerName, int depth, ref Vector3 zPos)
	{

	}

	public virtual Color GetSpriteVisibleColor(eVisibleColor kind)
	{
		return Color.white;
	}

	public virtual void SetSpriteVisibleColor(eVisibleColor kind, Color newVisibleColor)
	{

	}
	public virtual void SetLayerRecursively(int layer)
	{
		RsUtil.SetLayerRecursively(gameObject, layer);
	}

	public string MyLastSortingLayerName { get; set; }
	public int MyStartSortingOrder { get; set; }
	public int MyLastSortingOrder { get; set; }

	public bool IsTileCountOne
	{
		get
		{
			// True when the first tile equals both the left and right tiles. The last tile is not
			// checked.
			if (GetFirstTileCoordinate().Equals(GetLeftTileCoordinate()))
			{
				if (GetFirstTileCoordinate().Equals(GetRightTileCoordinate()))
				{
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// The numeric values matter. SettingDepthDic iterates keys in ascending order, and
	/// UpdateSettingDepth maps kinds up to Image_FloorOver (12) to the Background sorting layer and
	/// kinds up to Furniture_Carpets (20) to Carpet. Renumbering or inserting kinds changes both
	/// the sorting layers and the draw order.
	/// </summary>
	public enum eLayerKind
	{
		None = 0,
		NoSetting = 1,
		// 캐릭터처럼 동적으로 움직이는 오브젝트
		NoSettingChar = 2,
		TouchTrigger = 3,
		Image_Background = 4,
		Image_YDepth = 5,
		Image_FloorEdge = 6,
		// 건물 바깥 벽 영역
		Area_OutsideWall = 7,
		Image_Window = 8,
		Area_Wall = 9,
		Image_WallOver = 10,
		Area_Floor = 11,
		Image_FloorOver = 12,
		EditArea = 13,
		FlatTile = 14,
		// 벽에 붙은 설치물
		Furniture_Wall = 15,
		Image_Roof = 16,
		Image_Stair = 17,
		CharacterOnStair = 18,
		Image_StairOver = 19,
		// 바닥에 붙은 설치물
		Furniture_Carpets = 20,
		Image_Light = 21,		
		// 바닥에 붙은 설치물
		Furniture_Flat = 22,
		// 바닥에 놓일 수 있는 설치물
		Furniture_Floor = 23,
		// Floor 위에 놓일 수 있는 설치물
		Furniture_Puton = 24,
		Area_Region = 25,
        // 방 편집 모드 에서 배치할 수 있는 타일 구역을 표시하는 그림
        EditMode_EditArea = 26,
        // 방 편집 모드 에서 나타날 Puton 선택 영역
        EditMode_AttachObject = 27,
    }

	/// <summary>
	/// Reused buffer that is turned into FinalDepthPriorityArray.
	/// </summary>
	protected List<int> FinalDepthPriorityList = new List<int>();
	protected TileCoord mMyCoord = new TileCoord();

	/// <summary>
	/// Filled by CalculateBackObjectList, read recursively by CollectBackObject and emptied by
	/// ClearBackObjectList. All three run in that order within one layer-kind bucket.
	/// </summary>
	protected List<RsFieldDepthChecker> tempBackObjectList = new List<RsFieldDepthChecker>();

	/// <summary>
	/// Keyed by the other checker's instance ID. The weak references let a partner that has been
	/// destroyed drop out of the checks, because its Target becomes null.
	/// </summary>
	protected Dictionary<int, WeakReference> StayTriggerDic = new Dictionary<int, WeakReference>();

	private WeakReference mWeakBalloon;

	public eLayerKind	CurrentRoomLayerKind
	{
		get { return m_CurrentRoomLayerKind; }
		protected set
		{
			// Queues a layer-kind rebuild only on a real change. During a rebuild this can set the
			// pending flag again, but the final reset in UpdateSettingDepth clears it.
			if (m_CurrentRoomLayerKind != value)
			{
				m_CurrentRoomLayerKind = value;
				SettingDepth(eSettingDepthOption.CalculateLayerKind);
			}
		}
	}
	/// <summary>
	/// The SettingDepthDic bucket this object currently sits in. AddToSettingDepthDic compares it
	/// with CurrentRoomLayerKind to decide whether to move the object.
	/// </summary>
	public eLayerKind   LastApplyRoomLayerKind { get; set; }
	protected eLayerKind m_CurrentRoomLayerKind = eLayerKind.None;

	public virtual eLayerKind GetRoomLayerKind()
	{
		return eLayerKind.NoSetting;
	}
    public virtual TileCoord.eWallKind GetWallKind()
    {
        return TileCoord.eWallKind.None;
    }
    public virtual RsFieldDepthChecker GetParentDepthChecker()
    {
        return null;
    }

    public virtual void CalculateAreaInfo()
    {

    }
    public virtual bool IsDynamicObject()
    {
        return false;
    }
	
    public virtual RsFieldAreaInfo GetMyAreaInfo()
    {
        return null;
    }

	public virtual bool IsHideRendererByUI(GameObject obj)
	{
		return false;
	}

    public virtual bool RayCast(eRsRayCastKind kind, Ray ray, ref RaycastHit hitInfo)
    {
        // Returns true on the first collider hit within 1000 units. kind is not used here. hitInfo
        // is written by each Collider.Raycast call, even on a miss.
        Collider[] myColliders = MyColliders;
        for (int i = 0; i < myColliders.Length; i++)
        {
            if (myColliders[i] != null && myColliders[i].Raycast(ray, out hitInfo, 1000.0f))
            {
                return true;
            }
        }
        return false;
    }
    public virtual RsFieldDepthChecker RayCastOver(eRsRayCastKind kind, Ray ray, ref RaycastHit hitInfo)
    {
        return null;
    }
    public virtual bool OnDownObject()
    {
        return false;
    }
    public virtual bool OnReleaseObject(bool isCancel = false)
    {
        return false;
    }

    public virtual void OnChanged_UIBalloonInfo(RsUIFieldBalloonInfo balloonInfo)
    {

    }
    public virtual void OnClicked_UIBalloon()
    {

    }
    public virtual bool CheckRayCastKind(eRsRayCastKind kind)
    {
        return false;
    }
    void OnTriggerEnter(Collider col)
    {
        // Unity trigger message. It resolves the checker found by RsUtil.FindInParents on the
        // other collider's object and passes it to the checker overload.
        RsFieldDepthChecker target = RsUtil.FindInParents<RsFieldDepthChecker>(col.gameObject);
        OnTriggerEnter(target);
    }
    public void OnTriggerEnter(RsFieldDepthChecker target)
    {
        // Null targets and self are ignored. A repeated enter for a target already stored does
        // nothing, so only the first overlap queues a pass. The pass is only queued and runs on
        // the next UpdateSettingDepth.
        if (target != null && target != this)
        {
            if (!StayTriggerDic.ContainsKey(target.GetInstanceID()))
            {
                StayTriggerDic[target.GetInstanceID()] = new WeakReference(target);
                // static 레이어에서 이벤트가 발생할 리 없다. 다이나믹 오브젝트의 경우만 체크
                if (IsDynamicObject())
                {
                    RsFieldDepthChecker.SettingDepth(eSettingDepthOption.DynamicObject, "OnTriggerEnter");
                }
            }
        }
    }
    void OnTriggerExit(Collider col)
    {
        // Mirror of OnTriggerEnter: resolves the checker and forwards it.
        RsFieldDepthChecker target = RsUtil.FindInParents<RsFieldDepthChecker>(col.gameObject);
        OnTriggerExit(target);
    }
    public void OnTriggerExit(RsFieldDepthChecker target)
    {
        if (target != null && target != this)
        {
            // Only a stored target is removed. A dynamic object then queues a DynamicObject pass
            // so that its draw order no longer depends on the partner that left.
            if (StayTriggerDic.ContainsKey(target.GetInstanceID()))
            {
                StayTriggerDic.Remove(target.GetInstanceID());
                // static 레이어에서 이벤트가 발생할 리 없다. 다이나믹 오브젝트의 경우만 체크
                if (IsDynamicObject())
                {
                    RsFieldDepthChecker.SettingDepth(eSettingDepthOption.DynamicObject, "OnTriggerExit");
                }
            }
        }
    }

    public bool IsStayTrigger(RsFieldDepthChecker target)
    {
        WeakReference wr;
        // Needs both an entry and a live weak target, so a destroyed partner reports false even
        // while its entry is still stored.
        if (target != null && StayTriggerDic.TryGetValue(target.GetInstanceID(), out wr))
        {
            if (wr != null && wr.Target != null)
            {
                return true;
            }
        }
        return false;
    }

    public List<RsFieldDepthChecker> StayTriggerList
    {
        get
        {
            // Builds a new list on each call. Entries whose weak target has been collected are
            // added as null.
            List<RsFieldDepthChecker> result = new List<RsFieldDepthChecker>();
            IDictionaryEnumerator dicEnu = StayTriggerDic.GetEnumerator();
            while (dicEnu.MoveNext())
            {
                WeakReference wrTarget = dicEnu.Value as WeakReference;
                if (wrTarget != null)
                {
                    result.Add(wrTarget.Target as RsFieldDepthChecker);
                }
            }
            return result;
        }
    }

    /// <summary>
    /// Before clearing its own table, the object tells each live partner to drop it through
    /// OnTriggerExit(this). Otherwise partners would go on treating a despawned object as
    /// overlapping. Partners that are dynamic will queue a DynamicObject pass.
    /// </summary>
    public void ClearStayTriggerByDespawn()
    {
        IDictionaryEnumerator dicEnu = StayTriggerDic.GetEnumerator();
        while (dicEnu.MoveNext())
        {
            WeakReference wrTarget = dicEnu.Value as WeakReference;
            if (wrTarget != null)
            {
                RsFieldDepthChecker target = wrTarget.Target as RsFieldDepthChecker;
                if (target != null)
                {
                    target.OnTriggerExit(this);
                }
            }
        }
        StayTriggerDic.Clear();
    }
	
	
	public RsUIFieldBalloonInfo UIBalloonInfo
	{
		get
		{
			if (mWeakBalloon != null && mWeakBalloon.Target != null)
			{
				return mWeakBalloon.Target as RsUIFieldBalloonInfo;
			}
			return null;
		}
		set
		{
			// The weak reference is replaced only when the target differs. OnChanged_UIBalloonInfo
			// is still called on every assignment.
			if (mWeakBalloon == null || mWeakBalloon.Target != value)
			{
				mWeakBalloon = new WeakReference(value);
			}
			OnChanged_UIBalloonInfo(value);
		}
	}

	private bool IsHaveBalloon
	{
		get
		{
			// True only when a balloon is assigned and still alive. SettingBalloonDepth checks
			// this before it reads UIBalloonInfo.
			return (mWeakBalloon != null && mWeakBalloon.Target != null) ? true : false;
		}
	}

	protected virtual void Awake()
	{
		mMyColliders = gameObject.GetComponentsInChildren<Collider>(true);
	}

	public void SetObjectActive(bool active)
	{
		// Skips SetActive when the state already matches.
		if (gameObject.activeSelf != active)
		{
			gameObject.SetActive(active);
		}
	}

    protected bool IsRegistered = false;
    protected virtual void OnEnable()
    {
		RsUtil.BeginSample("RsFieldDepthChecker.OnEnable");
        // Registers only once per enable cycle. LastApplyRoomLayerKind is reset to NoSetting so
        // that bucket bookkeeping starts fresh. The layer-kind assignment then queues a rebuild if
        // the kind changed.
        if (!IsRegistered)
        {
            IsRegistered = true;
			LastApplyRoomLayerKind = eLayerKind.NoSetting;
            RegistryDic[GetInstanceID()] = this;
        }
		CurrentRoomLayerKind = GetRoomLayerKind();
		RsUtil.EndSample();
    }
    protected virtual void OnDisable()
    {
		RsUtil.BeginSample("RsFieldDepthChecker.OnDisable");
		// Removes the object from the registry only. Its entry in a SettingDepthDic list stays
		// until the next CalculateLayerKind pass rebuilds the lists.
		if (IsRegistered)
        {
            IsRegistered = false;
			LastApplyRoomLayerKind = eLayerKind.NoSetting;
            RegistryDic.Remove(GetInstanceID());
        }
		RsUtil.EndSample();
    }
    protected virtual void OnDestroy()
    {
		// Same unregistering as OnDisable, for objects destroyed while still registered.
		if (IsRegistered)
		{
			IsRegistered = false;
			LastApplyRoomLayerKind = eLayerKind.NoSetting;
			RegistryDic.Remove(GetInstanceID());
		}
    }
    public virtual bool IsOverTileCoord(RsFieldDepthChecker other)
    {
        return false;
    }
	//// 스테틱 전용
	public void CalculateBackObjectList()
	{
		if (!gameObject.activeSelf)
		{
			// 비활성인 경우 기존 계산 결과를 갱신하지 않는다
			return;
		}
		// Fills tempBackObjectList with overlapping partners of the same layer kind that count as
		// behind this object. Floor and Puton objects without a parent use the floor range test,
		// or the partner's IsOverTileCoord. Objects with a parent also need the same parent and a
		// partner priority at least as high. Every other kind needs the same wall kind, a lower y
		// and overlapping wall spans.
		eLayerKind MyLayerKind = CurrentRoomLayerKind;
		tempBackObjectList.Clear();
		if (MyLayerKind == eLayerKind.Furniture_Floor || MyLayerKind == eLayerKind.Furniture_Puton)
		{
			RsFieldDepthChecker myParentChecker = GetParentDepthChecker();
			if (myParentChecker == null)
			{
				IDictionaryEnumerator dicEnu = StayTriggerDic.GetEnumerator();
				while (dicEnu.MoveNext())
				{
					WeakReference wrTarget = dicEnu.Value as WeakReference;
					if (wrTarget != null && wrTarget.Target != null)
					{
						RsFieldDepthChecker compareChecker = wrTarget.Target as RsFieldDepthChecker;
						if (compareChecker != null && MyLayerKind == compareChecker.CurrentRoomLayerKind)
						{
							if(CheckIn_Range_Floor(this, compareChecker) || compareChecker.IsOverTileCoord(this))
							{
								tempBackObjectList.Add(compareChecker);
							}
						}
					}
				}
			}
			else
			{
				IDictionaryEnumerator dicEnu = StayTriggerDic.GetEnumerator();
				while (dicEnu.MoveNext())
				{
					WeakReference wrTarget = dicEnu.Value as WeakReference;
					if (wrTarget != null && wrTarget.Target != null)
					{
						RsFieldDepthChecker compareChecker = wrTarget.Target as RsFieldDepthChecker;
						if (compareChecker != null && MyLayerKind == compareChecker.CurrentRoomLayerKind
							&& compareChecker.GetParentDepthChecker() == myParentChecker)
						{
							// Among children of one parent, only partners whose DepthPriority is
							// not below this object's are considered.
							if (DepthPriority <= compareChecker.DepthPriority)
							{
								if (CheckIn_Range_Floor(this, compareChecker))
								{
									tempBackObjectList.Add(compareChecker);
								}
							}
						}
					}
				}
			}
		}
		else
		{
			TileCoord.eWallKind MyWallKind = GetWallKind();
			IDictionaryEnumerator dicEnu = StayTriggerDic.GetEnumerator();
			while (dicEnu.MoveNext())
			{
				WeakReference wrTarget = dicEnu.Value as WeakReference;
				if (wrTarget != null && wrTarget.Target != null)
				{
					RsFieldDepthChecker compareChecker = wrTarget.Target as RsFieldDepthChecker;
					if (compareChecker != null && MyLayerKind == compareChecker.CurrentRoomLayerKind
						&& MyWallKind == compareChecker.GetWallKind())
					{// 방안에 있는 벽, 벽에 붙은것만 찾아준다.
						// Only partners with a smaller y are collected, so two wall objects cannot
						// each list the other as behind it.
						if (MyCoord.y > compareChecker.MyCoord.y && CheckIn_Range_Wall(this, compareChecker))
						{
							tempBackObjectList.Add(compareChecker);
						}
					}
				}
			}
		}
	}

	// 스테틱 전용
	public void CalculateDepthPriority()
    {
        // Clears the shared scratch and this object's list before the walk. Each partner's
        // tempBackObjectList must already be built for this bucket, which is why
        // UpdateSettingDepth runs CalculateBackObjectList on the whole list first.
        totalBackObjectDic.Clear();
        totalFrontObjectDic.Clear();
		FinalDepthPriorityList.Clear();
		CollectBackObject(ref totalBackObjectDic, ref totalFrontObjectDic, true);
        if (totalBackObjectDic.Count > 0)
        {
            IDictionaryEnumerator dicEnu = totalBackObjectDic.GetEnumerator();
            while (dicEnu.MoveNext())
            {
                RsFieldDepthChecker backChecker = (RsFieldDepthChecker)dicEnu.Value;
                // Each back object adds its priority plus half a gap. Example: own priority -5*GAP
                // and a back object at -4*GAP give [-3.5*GAP, -5*GAP] after sorting, so the object
                // rises just above what lies behind it. A back object at -6*GAP adds -5.5*GAP,
                // which stays below the object's own priority.
                int priority = backChecker.DepthPriority + (Constants.ROOM_DEPTH_PRIORITY_GAP / 2);
				FinalDepthPriorityList.Add(priority);
            }
        }
        totalBackObjectDic.Clear();
        totalFrontObjectDic.Clear();

		FinalDepthPriorityList.Add(DepthPriority);
		// Sorting and reversing gives descending order, so index 0 is the largest value.
		if (FinalDepthPriorityList.Count > 1)
		{
			FinalDepthPriorityList.Sort();
			FinalDepthPriorityList.Reverse();
		}
        FinalDepthPriorityArray = FinalDepthPriorityList.ToArray();

		// The list always holds the object's own priority, so the array is never empty here and
		// the else branch is a fallback only.
		if (FinalDepthPriorityArray != null && FinalDepthPriorityArray.Length > 0)
		{
			StaticFinalDepthPriority = FinalDepthPriorityArray[0];
		}
		else
		{
			StaticFinalDepthPriority = DepthPriority;
		}
    }
	// 다이나믹 Floor 레이어 전용
	public void CalculateDynamicDepthPriority()
	{
		if (!gameObject.activeSelf)
		{
			// 비활성인 경우 기존 계산 결과를 갱신하지 않는다
			return;
		}
		// Used by the DynamicObject-only pass. Only Furniture_Floor objects without a parent
		// gather partner priorities. Every other object ends up with just its own DepthPriority.
		eLayerKind MyLayerKind = CurrentRoomLayerKind;
		FinalDepthPriorityList.Clear();
		if (MyLayerKind == eLayerKind.Furniture_Floor)
		{
			RsFieldDepthChecker myParentChecker = GetParentDepthChecker();
			if (myParentChecker == null)
			{
				IDictionaryEnumerator dicEnu = StayTriggerDic.GetEnumerator();
				while (dicEnu.MoveNext())
				{
					WeakReference wrTarget = dicEnu.Value as WeakReference;
					if (wrTarget != null && wrTarget.Target != null)
					{
						RsFieldDepthChecker compareChecker = wrTarget.Target as RsFieldDepthChecker;
						if (compareChecker != null && MyLayerKind == compareChecker.CurrentRoomLayerKind)
						{
							// A partner counts if it is in floor range, overlaps tiles, or has a
							// lower DepthPriority than this object. Dynamic partners add their raw
							// priority plus three quarters of a gap. Static partners add their
							// last full-pass StaticFinalDepthPriority plus a quarter gap, so a
							// static object keeps the result of the last Field pass.
							if (CheckIn_Range_Floor(this, compareChecker) || compareChecker.IsOverTileCoord(this))
							{
								if (compareChecker.IsDynamicObject())
								{
									FinalDepthPriorityList.Add(compareChecker.DepthPriority + (Constants.ROOM_DEPTH_PRIORITY_GAP / 2) + (Constants.ROOM_DEPTH_PRIORITY_GAP/4));
								}
								else
								{
									FinalDepthPriorityList.Add(compareChecker.StaticFinalDepthPriority + (Constants.ROOM_DEPTH_PRIORITY_GAP / 4));
								}
							}
							else if (DepthPriority > compareChecker.DepthPriority)
							{
								if (compareChecker.IsDynamicObject())
								{
									FinalDepthPriorityList.Add(compareChecker.DepthPriority + (Constants.ROOM_DEPTH_PRIORITY_GAP / 2) + (Constants.ROOM_DEPTH_PRIORITY_GAP / 4));
								}
								else
								{
									FinalDepthPriorityList.Add(compareChecker.StaticFinalDepthPriority + (Constants.ROOM_DEPTH_PRIORITY_GAP / 4));
								}
							}
						}
					}
				}
			}
		}

		// Same ordering as CalculateDepthPriority: own priority added, sorted in descending order,
		// and index 0 becomes StaticFinalDepthPriority.
		FinalDepthPriorityList.Add(DepthPriority);
		if (FinalDepthPriorityList.Count > 1)
		{
			FinalDepthPriorityList.Sort();
			FinalDepthPriorityList.Reverse();
		}
		FinalDepthPriorityArray = FinalDepthPriorityList.ToArray();

		if (FinalDepthPriorityArray != null && FinalDepthPriorityArray.Length > 0)
		{
			StaticFinalDepthPriority = FinalDepthPriorityArray[0];
		}
		else
		{
			StaticFinalDepthPriority = DepthPriority;
		}
	}
	public void CollectBackObject(
        ref Dictionary<int, RsFieldDepthChecker> backDic
        , ref Dictionary<int, bool> frontDic
		, bool allowDynamic)
    {
        // frontDic marks every object whose back list has been walked, so each object is expanded
        // at most once. backDic collects the unique back objects across the whole recursion.
        if (!frontDic.ContainsKey(GetInstanceID()))
        {
            frontDic[GetInstanceID()] = true;
            if (!allowDynamic)
            {
                for (int i = 0; i < tempBackObjectList.Count; i++)
                {
                    RsFieldDepthChecker backChecker = tempBackObjectList[i];
                    backDic[backChecker.GetInstanceID()] = backChecker;
                    backChecker.CollectBackObject(ref backDic, ref frontDic, allowDynamic);
                }
            }
            else
            {
                // In this branch dynamic back objects are skipped, along with anything reachable
                // only through them. The static order therefore does not depend on moving objects.
                for (int i = 0; i < tempBackObjectList.Count; i++)
                {
                    RsFieldDepthChecker backChecker = tempBackObjectList[i];
					if (!backChecker.IsDynamicObject())
					{
						backDic[backChecker.GetInstanceID()] = backChecker;
						backChecker.CollectBackObject(ref backDic, ref frontDic, allowDynamic);
					}
                }
            }
        }
    }

    public void ClearBackObjectList()
    {
        tempBackObjectList.Clear();
    }

    public static int SortFinalDepthPriority(int left, int right)
    {
        // Comparison for sorting ints in descending order.
        return -left.CompareTo(right);
    }

    public static bool CheckIn_Range_Floor(RsFieldDepthChecker target, RsFieldDepthChecker range, int expand = 0)
    {
        // 범위를 확장할 수 있다
        TileCoord targetBL = target.GetFirstTileCoordinate();
        TileCoord targetBL2 = target.GetLeftTileCoordinate();
        TileCoord targetBL3 = target.GetRightTileCoordinate();

        TileCoord rangerBL = range.GetFirstTileCoordinate();
        TileCoord rangerBL2 = range.GetLeftTileCoordinate();
        TileCoord rangerBL3 = range.GetRightTileCoordinate();

        // expand pushes the left and right endpoints away from the first tile by expand tiles
        // along each axis where they differ. Example: first (3,3), left (3,6) and expand 1 give
        // left (3,7).
        TileCoord distBR2 = rangerBL2.Sub(rangerBL);
        if (distBR2.x != 0) rangerBL2.x += (distBR2.x / Mathf.Abs(distBR2.x)) * expand;
        if (distBR2.y != 0) rangerBL2.y += (distBR2.y / Mathf.Abs(distBR2.y)) * expand;

        TileCoord distBR3 = rangerBL3.Sub(rangerBL);
        if (distBR3.x != 0) rangerBL3.x += (distBR3.x / Mathf.Abs(distBR3.x)) * expand;
        if (distBR3.y != 0) rangerBL3.y += (distBR3.y / Mathf.Abs(distBR3.y)) * expand;

        int min_x = Mathf.Min(rangerBL.x, rangerBL2.x);
        int min_y = Mathf.Min(rangerBL.y, rangerBL2.y);

        int max_x = Mathf.Max(rangerBL.x, rangerBL2.x);
        int max_y = Mathf.Max(rangerBL.y, rangerBL2.y);
        // A segment with constant x matches when the target's first tile is at a strictly smaller
        // x, its left and right tiles are at or below that x, and its first y lies within the
        // segment. For a one-tile range at (3,4), target (2,4) matches and (2,5) does not.
        if (min_x == max_x)
        {
            if (targetBL.x < min_x && targetBL2.x <= min_x && targetBL3.x <= min_x && min_y <= targetBL.y && targetBL.y <= max_y)
            {
                return true;
            }
        }
        else if (min_y == max_y)
        {
            if (targetBL.y < min_y && targetBL2.y <= min_y && targetBL3.y <= min_y && min_x <= targetBL.x && targetBL.x <= max_x)
            {
                return true;
            }
        }

        // The same test is repeated for the segment from the first tile to the right tile. A
        // segment that is neither horizontal nor vertical never matches.
        min_x = Mathf.Min(rangerBL.x, rangerBL3.x);
        min_y = Mathf.Min(rangerBL.y, rangerBL3.y);

        max_x = Mathf.Max(rangerBL.x, rangerBL3.x);
        max_y = Mathf.Max(rangerBL.y, rangerBL3.y);
        if (min_x == max_x)
        {
            if (targetBL.x < min_x && targetBL2.x <= min_x && targetBL3.x <= min_x && min_y <= targetBL.y && targetBL.y <= max_y)
            {
                return true;
            }
        }
        else if (min_y == max_y)
        {
            if (targetBL.y < min_y && targetBL2.y <= min_y && targetBL3.y <= min_y && min_x <= targetBL.x && targetBL.x <= max_x)
            {
                return true;
            }
        }

        return false;
    }
    public static bool CheckIn_Line_Floor(RsFieldDepthChecker target, RsFieldDepthChecker range)
    {
        TileCoord targetBL = target.GetFirstTileCoordinate();
        TileCoord rangerBL = range.GetFirstTileCoordinate();
        // Compares x-y diagonals. Example: target (1,3) has order -2 and range (4,2) has order 2.
        // Because -2 < 2, the result depends on x, and 1 < 4 gives true. With equal orders, a
        // smaller y decides.
        int targetOrder = targetBL.x - targetBL.y;
        int rangeOrder = rangerBL.x - rangerBL.y;
        if (targetOrder < rangeOrder)
        {
            if (targetBL.x < rangerBL.x) return true;
        }
        else if (targetOrder > rangeOrder)
        {
            if (targetBL.y < rangerBL.y) return true;
        }
        else if (targetBL.y < rangerBL.y)
        {
            return true;
        }
        return false;
    }

    public static bool CheckIn_Range_Wall(RsFieldDepthChecker target, RsFieldDepthChecker range)
    {
        TileCoord targetBL = target.GetFirstTileCoordinate();
        TileCoord targetBR = target.GetLastTileCoordinate();
        // Wall spans are measured as y-x for the first and last tiles.
        int targetMinOrder = targetBL.y - targetBL.x;
        int targetMaxOrder = targetBR.y - targetBR.x;

        TileCoord rangerBL = range.GetFirstTileCoordinate();
        TileCoord rangerBR = range.GetLastTileCoordinate();
        int rangerMinOrder = rangerBL.y - rangerBL.x;
        int rangerMaxOrder = rangerBR.y - rangerBR.x;

        int min = Mathf.Min(rangerMinOrder, rangerMaxOrder);
        int max = Mathf.Max(rangerMinOrder, rangerMaxOrder);
        // Returns false when the range's span lies wholly on one side of the target's two orders,
        // and touching counts as outside. Example: target orders 1 and 3 with range 3..5 gives
        // false, while range 2..4 gives true.
        if ((min >= targetMinOrder && min >= targetMaxOrder) || (max <= targetMinOrder && max <= targetMaxOrder))
        {
            return false;
        }
        return true;
    }

	public static int SortFunc(RsFieldDepthChecker left, RsFieldDepthChecker right)
	{
		// Either argument being null makes the pair compare as equal.
		if (left == null) return 0;
		if (right == null) return 0;
		// Compares priority arrays element by element in ascending order. Objects sort earlier in
		// the list and get lower depths from UpdateSettingDepth.
		if (left.FinalDepthPriorityArray != null && right.FinalDepthPriorityArray != null)
		{
			int arrayLength = Mathf.Min(left.FinalDepthPriorityArray.Length, right.FinalDepthPriorityArray.Length);
			for (int i = 0; i < arrayLength; i++)
			{
				if (left.FinalDepthPriorityArray[i] != right.FinalDepthPriorityArray[i])
				{
					// sorting layer > order in layer > z pos 순으로 정렬된다. z pos 는 작을 수록 앞에 있는 위치시키는 옵션임을 고려하고 반환한다
					return left.FinalDepthPriorityArray[i].CompareTo(right.FinalDepthPriorityArray[i]);
				}
			}
			// With equal shared prefixes, the longer array sorts first. Example: [-3,-5] against
			// [-3] returns -1 for the left side.
			if (left.FinalDepthPriorityArray.Length < right.FinalDepthPriorityArray.Length)
			{
				// 앞에 있는 것
				return 1;
			}
			else if (left.FinalDepthPriorityArray.Length > right.FinalDepthPriorityArray.Length)
			{
				// 앞에 있는 것
				return -1;
			}
		}
		// Ties fall back to the raw DepthPriority, then higher world y first, then lower world x
		// first, and finally the instance ID. Distinct objects therefore never compare equal.
		if (left.DepthPriority != right.DepthPriority)
		{
			return left.DepthPriority.CompareTo(right.DepthPriority);
		}

		if(left.gameObject.transform.position.y != right.gameObject.transform.position.y)
		{
			return -left.gameObject.transform.position.y.CompareTo(right.gameObject.transform.position.y);
		}
		if (left.gameObject.transform.position.x != right.gameObject.transform.position.x)
		{
			return left.gameObject.transform.position.x.CompareTo(right.gameObject.transform.position.x);
		}
		return left.GetInstanceID().CompareTo(right.GetInstanceID());
	}

    public static bool AddToSettingDepthDic(RsFieldDepthChecker depthChecker)
    {
        // Returns false only for null. Otherwise the object is moved from its old bucket to the
        // bucket of its current kind, creating that bucket if needed. When the kind has not
        // changed, nothing is moved or checked.
        if (depthChecker == null) return false;
        List<RsFieldDepthChecker> getList = null;

		// Refreshing the kind through the setter can also queue a CalculateLayerKind pass.
		depthChecker.CurrentRoomLayerKind = depthChecker.GetRoomLayerKind();

		if(depthChecker.CurrentRoomLayerKind != depthChecker.LastApplyRoomLayerKind)
        {
            if (SettingDepthDic.TryGetValue((int)depthChecker.LastApplyRoomLayerKind, out getList))
            {
                if (getList.Contains(depthChecker))
                {
                    getList.Remove(depthChecker);
                }
            }
            if (!SettingDepthDic.TryGetValue((int)depthChecker.CurrentRoomLayerKind, out getList))
            {
                getList = new List<RsFieldDepthChecker>();
                SettingDepthDic.Add((int)depthChecker.CurrentRoomLayerKind, getList);
            }
            getList.Add(depthChecker);
            depthChecker.LastApplyRoomLayerKind = depthChecker.CurrentRoomLayerKind;
        }
        return true;
    }
	
	private static eSettingDepthOption SettingDepthOption = 0;
	public static void SettingDepth(eSettingDepthOption option, string debugString = null, bool immediate = false)
	{
		// Options accumulate across calls until the next UpdateSettingDepth consumes them.
		SettingDepthOption = SettingDepthOption | option;
		if(immediate)
		{
			UpdateSettingDepth();
		}
	}
	public static void UpdateSettingDepth()
	{
		// Returns immediately when nothing has been queued since the last pass.
		if(SettingDepthOption == 0)
		{
			return;
		}
		lock (lockObject)
        {
            IDictionaryEnumerator enumer;
            // Buckets are emptied in place, keeping their keys, and refilled from RegistryDic.
            // Disabled objects drop out and every object is placed by its current kind.
            if ((SettingDepthOption & eSettingDepthOption.CalculateLayerKind) == eSettingDepthOption.CalculateLayerKind)
            {
                enumer = SettingDepthDic.GetEnumerator();
                while (enumer.MoveNext())
                {
                    List<RsFieldDepthChecker> getList = enumer.Value as List<RsFieldDepthChecker>;
                    getList.Clear();
                }
                enumer = RegistryDic.GetEnumerator();
                while (enumer.MoveNext())
                {
                    RsFieldDepthChecker child = enumer.Value as RsFieldDepthChecker;
                    if (child != null)
                    {
						if(child.IsUseDepthChecker())
						{
							child.CurrentRoomLayerKind = child.GetRoomLayerKind();
							child.LastApplyRoomLayerKind = child.CurrentRoomLayerKind;
                            List<RsFieldDepthChecker> getList = null;
                            if (!SettingDepthDic.TryGetValue((int)child.CurrentRoomLayerKind, out getList))
                            {
								getList = new List<RsFieldDepthChecker>();
                                SettingDepthDic.Add((int)child.CurrentRoomLayerKind, getList);
                            }
                            getList.Add(child);
						}
						else
						{
							child.LastApplyRoomLayerKind = eLayerKind.NoSetting;
						}
                    }
                }
            }

			// Running depth within the current sorting layer. It is reset whenever the sorting
			// layer changes.
			int currentDepth = Constants.FIELD_DEPTH_START;

			// Either Background or Field triggers the full pass below. DynamicObject only runs
			// when neither is set.
			bool isAllOption = (SettingDepthOption & eSettingDepthOption.Background) == eSettingDepthOption.Background;
			bool isStaticOption = (SettingDepthOption & eSettingDepthOption.Field) == eSettingDepthOption.Field;
			bool isDynamicOption = (SettingDepthOption & eSettingDepthOption.DynamicObject) == eSettingDepthOption.DynamicObject;
			if (ForceFieldOption && isDynamicOption)
			{
				isStaticOption = true;
				SettingDepthOption |= eSettingDepthOption.Field;
			}
			if (isAllOption || isStaticOption)
			{
				eRsSortingLayer CurrentApplySortingLayer = eRsSortingLayer.Default;
				string CurrentApplySortingLayerName = "Default";

				enumer = SettingDepthDic.GetEnumerator();
				while (enumer.MoveNext())
				{
					eLayerKind layerKind = (eLayerKind)enumer.Key;
					// These kinds are never given a depth here, although they stay in the buckets
					// used for ray picking.
					if (layerKind == eLayerKind.NoSetting || layerKind == eLayerKind.NoSettingChar || layerKind == eLayerKind.TouchTrigger)
					{
						continue;
					}
					eRsSortingLayer applySortingLayer = eRsSortingLayer.Default;

					// Mapping in ascending key order: None and 4..12 go to Background; 13..20
					// (EditArea through Furniture_Carpets) go to Carpet; Image_Light to Shadow;
					// Furniture_Flat to FieldFlat; Floor and Puton to Field; 25..27 to FieldOver.
					// Because keys ascend, each sorting layer's kinds arrive one after another.
					if ((int)layerKind <= (int)eLayerKind.Image_FloorOver)
					{
						applySortingLayer = eRsSortingLayer.Background;
					}
					else if ((int)layerKind <= (int)eLayerKind.Furniture_Carpets)
					{
						applySortingLayer = eRsSortingLayer.Carpet;
					}
					else if (layerKind == eLayerKind.Image_Light)
					{
						applySortingLayer = eRsSortingLayer.Shadow;
					}
					else if (layerKind == eLayerKind.Furniture_Flat)
					{
						applySortingLayer = eRsSortingLayer.FieldFlat;
					}
					else if (layerKind == eLayerKind.Furniture_Floor || layerKind == eLayerKind.Furniture_Puton)
					{
						applySortingLayer = eRsSortingLayer.Field;
					}
					else
					{
						applySortingLayer = eRsSortingLayer.FieldOver;
					}

					// Background layers are rewritten only when the Background flag is set, and
					// all other layers only when Field is set.
					if (applySortingLayer == eRsSortingLayer.Background && (SettingDepthOption & eSettingDepthOption.Background) != eSettingDepthOption.Background)
					{
						continue;
					}
					if (applySortingLayer != eRsSortingLayer.Background && (SettingDepthOption & eSettingDepthOption.Field) != eSettingDepthOption.Field)
					{
						continue;
					}

					// The first kind always differs from the starting Default. A change restarts
					// depth at FIELD_DEPTH_START, or at 1 for Shadow. Kinds that share a layer,
					// such as Floor and Puton, continue one running depth.
					if (CurrentApplySortingLayer != applySortingLayer)
					{
						CurrentApplySortingLayerName = RsEnum.eRsSortingLayer_GetName(applySortingLayer);
						if (applySortingLayer == eRsSortingLayer.Shadow)
						{
							currentDepth = 1;
							CurrentApplySortingLayer = applySortingLayer;
						}
						else
						{
							currentDepth = Constants.FIELD_DEPTH_START;
							CurrentApplySortingLayer = applySortingLayer;
						}
					}

					List<RsFieldDepthChecker> getList = enumer.Value as List<RsFieldDepthChecker>;
					// Three separate loops are needed. Every back list in the bucket must exist
					// before any priority is worked out, because CollectBackObject follows
					// partners' lists recursively. The lists are then cleared.
					if (layerKind == eLayerKind.Furniture_Floor || layerKind == eLayerKind.Furniture_Wall || layerKind == eLayerKind.Furniture_Puton)
					{
						for (int i = 0; i < getList.Count; i++)
						{
							RsFieldDepthChecker setDepthRT = getList[i];
							if (setDepthRT != null)
							{
								setDepthRT.CalculateBackObjectList();
							}
						}
						for (int i = 0; i < getList.Count; i++)
						{
							RsFieldDepthChecker setDepthRT = getList[i];
							if (setDepthRT != null)
							{
								setDepthRT.CalculateDepthPriority();
							}
						}
						for (int i = 0; i < getList.Count; i++)
						{
							RsFieldDepthChecker setDepthRT = getList[i];
							if (setDepthRT != null)
							{
								setDepthRT.ClearBackObjectList();
							}
						}
					}
					// Sorting happens even for kinds without priority arrays, where SortFunc falls
					// back to DepthPriority and position.
					getList.Sort(SortFunc);
					if (Constants.UseSortingOrder)
					{
						// Puton objects get no depth calls here, but currentDepth is still raised
						// after them.
						if (layerKind != eLayerKind.Furniture_Puton)
						{
							for (int i = 0; i < getList.Count; i++)
							{
								RsFieldDepthChecker setDepthRT = getList[i];
								if (setDepthRT != null)
								{
									setDepthRT.SetSpriteDepth(CurrentApplySortingLayerName, ref currentDepth);
								}
							}
						}
						// Leaves a gap of one between layer kinds that share a sorting layer.
						currentDepth++;
					}
					else
					{
						// In z-position mode every object of a kind receives the same
						// currentDepth.
						Vector3 temp = new Vector3();
						if (layerKind != eLayerKind.Furniture_Puton)
						{
							for (int i = 0; i < getList.Count; i++)
							{
								RsFieldDepthChecker setDepthRT = getList[i];
								if (setDepthRT != null)
								{
									setDepthRT.SetSpriteZPos(CurrentApplySortingLayerName, currentDepth, ref temp);
								}
							}
						}
						currentDepth++;
					}
				}

				SettingBalloonDepth();
			}
			else if(isDynamicOption)
			{
				// The dynamic-only pass touches only the Furniture_Floor bucket, on the Field
				// sorting layer. Balloons are updated only when that bucket exists.
				string CurrentApplySortingLayerName = RsSortingLayer.Field;

				List<RsFieldDepthChecker> getList;
				if (SettingDepthDic.TryGetValue((int)eLayerKind.Furniture_Floor, out getList))
				{ 
					for (int i = 0; i < getList.Count; i++)
					{
						RsFieldDepthChecker setDepthRT = getList[i];
						if (setDepthRT != null && setDepthRT.IsDynamicObject())
						{
							setDepthRT.CalculateDynamicDepthPriority();
						}
					}
					
					// Static and dynamic objects are sorted together. Static ones keep their
					// priority arrays from the last full pass.
					getList.Sort(SortFunc);
					if (Constants.UseSortingOrder)
					{
						int lastOrder = currentDepth;
						int useOrder = currentDepth;
						for (int i = 0; i < getList.Count; i++)
						{
							RsFieldDepthChecker setDepthRT = getList[i];
							if (setDepthRT != null)
							{
								// Each static object sets the base to its MyLastSortingOrder. The
								// dynamic objects that follow count up from that base, capped at
								// base + FIELD_OBJECT_SPRITE_DEPTH_GAP - 2. With a gap of 10 and a
								// base of 40, they get 40, 41 … 48, then stay at 48. Before any
								// static object, the base is FIELD_DEPTH_START.
								if (!setDepthRT.IsDynamicObject())
								{
									lastOrder = setDepthRT.MyLastSortingOrder;
									useOrder = lastOrder;
								}
								else
								{
									if (useOrder > lastOrder + Constants.FIELD_OBJECT_SPRITE_DEPTH_GAP - 2)
									{
										useOrder = lastOrder + Constants.FIELD_OBJECT_SPRITE_DEPTH_GAP - 2;
									}
									int newOrder = useOrder;
									setDepthRT.MyStartSortingOrder = newOrder;
									setDepthRT.SetSpriteDepth(CurrentApplySortingLayerName, ref newOrder);
									setDepthRT.MyLastSortingOrder = newOrder;
									setDepthRT.MyLastSortingLayerName = CurrentApplySortingLayerName;

									// Counts up from the value it started from, not from whatever
									// SetSpriteDepth advanced newOrder to.
									useOrder+=1;
								}
							}
						}
					}
					else
					{
						// Same scheme for z-position mode, using MyLastSortingOrder as the base
						// depth.
						int lastDepth = currentDepth;
						int useDepth = currentDepth;
						Vector3 temp = new Vector3();
						for (int i = 0; i < getList.Count; i++)
						{
							RsFieldDepthChecker setDepthRT = getList[i];
							if (!setDepthRT.IsDynamicObject())
							{
								lastDepth = setDepthRT.MyLastSortingOrder;
								useDepth = lastDepth;
							}
							else
							{
								if (useDepth > lastDepth + Constants.FIELD_OBJECT_SPRITE_DEPTH_GAP - 2)
								{
									useDepth = lastDepth + Constants.FIELD_OBJECT_SPRITE_DEPTH_GAP - 2;
								}
								int newDepth = useDepth;
								setDepthRT.MyStartSortingOrder = newDepth;
								setDepthRT.SetSpriteZPos(CurrentApplySortingLayerName, newDepth, ref temp);
								setDepthRT.MyLastSortingOrder = newDepth;
								setDepthRT.MyLastSortingLayerName = CurrentApplySortingLayerName;
								
								useDepth++;
							}
						}
					}
					SettingBalloonDepth();
				}
			}
			// Clears every queued option, including any set again by layer-kind setters during
			// this pass.
			SettingDepthOption = 0;
		}
    }

    public static void SettingBalloonDepth(string debugString = null)
    {
        // Buckets are walked in ascending order, and every bucket raises balloonDepth by one,
        // including buckets without balloons. Within a bucket, balloons follow the list order from
        // the last sort.
        int balloonDepth = 0;

        IDictionaryEnumerator enumer = SettingDepthDic.GetEnumerator();
        while (enumer.MoveNext())
        {
            eLayerKind layerKind = (eLayerKind)enumer.Key;
            List<RsFieldDepthChecker> getList = enumer.Value as List<RsFieldDepthChecker>;
            // Only Flat, Floor and Puton objects have their balloon depth set.
            if (layerKind == eLayerKind.Furniture_Flat || layerKind == eLayerKind.Furniture_Floor || layerKind == eLayerKind.Furniture_Puton)
            {
                for (int i = 0; i < getList.Count; i++)
                {
                    RsFieldDepthChecker setDepthRT = getList[i];
                    if (setDepthRT.IsHaveBalloon)
                    {
                        RsUIFieldBalloonInfo balloonInfo = setDepthRT.UIBalloonInfo;
                        if (balloonInfo != null)
                        {
                            balloonInfo.SetSpriteDepth(RsSortingLayer.Balloon, ref balloonDepth);
                        }
                    }
                }
            }
            balloonDepth++;
        }
    }

    private static eLayerKind[] sDefaultShotRayCastKinds
        = new eLayerKind[] {eLayerKind.EditMode_AttachObject, eLayerKind.FlatTile, eLayerKind.Furniture_Puton
        , eLayerKind.Furniture_Floor, eLayerKind.Furniture_Flat
        , eLayerKind.Furniture_Carpets, eLayerKind.Furniture_Wall, eLayerKind.Image_YDepth, eLayerKind.TouchTrigger};
    private static eLayerKind[] sSquareShotRayCastKinds
        = new eLayerKind[] { eLayerKind.NoSettingChar, eLayerKind.EditMode_AttachObject, eLayerKind.FlatTile, eLayerKind.Furniture_Puton
        , eLayerKind.Furniture_Floor, eLayerKind.Furniture_Flat
        , eLayerKind.Furniture_Carpets, eLayerKind.Furniture_Wall, eLayerKind.Image_YDepth, eLayerKind.TouchTrigger};
    public static RsFieldDepthChecker ShotRayCastToDepthCheker(Vector3 pos, eRsRayCastKind kind = eRsRayCastKind.Normal)
    {
        return ShotRayCastToDepthCheker(pos, kind, sDefaultShotRayCastKinds);
    }
    public static RsFieldDepthChecker ShotRayCastToDepthCheker(Vector3 pos, eRsRayCastKind kind, params eLayerKind[] shotKinds)
    {
        // Kinds are tried in the order given. Each bucket is scanned from the end, so later-sorted
        // objects are tested first. RayCastOver is asked before RayCast, and the first hit wins.
        // One RaycastHit is shared by all tests.
        Ray ray = Camera.main.ScreenPointToRay(pos);
        RaycastHit raycastHit = new RaycastHit();
        for (int i = 0; i < shotKinds.Length; i++)
        {
            List<RsFieldDepthChecker> targetList = null;
            if (SettingDepthDic.TryGetValue((int)shotKinds[i], out targetList))
            {
                for (int j = targetList.Count - 1; j >= 0; j--)
                {
                    RsFieldDepthChecker overChecker = targetList[j].RayCastOver(kind, ray, ref raycastHit);
                    if (overChecker != null)
                    {
                        return overChecker;
                    }
                    if (targetList[j].RayCast(kind, ray, ref raycastHit))
                    {
                        return targetList[j];
                    }
                }
            }
        }
        return null;
    }
    public static List<RsFieldDepthChecker> ShotRayCastToDepthChekerList(Vector3 pos, eRsRayCastKind kind, params eLayerKind[] shotKinds)
    {
        // When no kinds are passed, the square kind set is used, which adds NoSettingChar. Unlike
        // the single version, every hit is collected, and one object can add both its RayCastOver
        // result and itself.
        if(shotKinds == null || shotKinds.Length == 0)
        {
            shotKinds = sSquareShotRayCastKinds;
        }
        List<RsFieldDepthChecker> result = new List<RsFieldDepthChecker>();
        Ray ray = Camera.main.ScreenPointToRay(pos);
        RaycastHit raycastHit = new RaycastHit();
        for (int i = 0; i < shotKinds.Length; i++)
        {
            List<RsFieldDepthChecker> targetList = null;
            if (SettingDepthDic.TryGetValue((int)shotKinds[i], out targetList))
            {
                for (int j = targetList.Count - 1; j >= 0; j--)
                {
                    RsFieldDepthChecker overChecker = targetList[j].RayCastOver(kind, ray, ref raycastHit);
                    if (overChecker != null)
                    {
                        result.Add(overChecker);
                    }
                    if (targetList[j].RayCast(kind, ray, ref raycastHit))
                    {
                        result.Add(targetList[j]);
                    }
                }
            }
        }
        return result;
    }

	public void ResetRoomLayerKind()
	{
		// Refreshes the kind through the setter, which queues a layer-kind rebuild only if the
		// kind changed.
		CurrentRoomLayerKind = GetRoomLayerKind();
	}


	[HideInInspector]
	public List<RsNGUIDrawRectInfo> NGUIDrawRectInfoList;

	public int NGUIDrawRectInfoCount
	{
		get
		{
			// Zero when no list has been created.
			if (NGUIDrawRectInfoList == null)
			{
				return 0;
			}
			return NGUIDrawRectInfoList.Count;
		}
	}
	
	public bool RemoveNGUIDrawRect(eNGUIRectKind kind)
	{
		if (NGUIDrawRectInfoList != null)
		{
			// Removes the entry for kind, if present. Returns false when there is no list or no
			// entry.
			RsNGUIDrawRectInfo rectInfo = GetNGUIDrawRectInfo(kind);
			if (rectInfo != null)
			{
				return NGUIDrawRectInfoList.Remove(rectInfo);
			}
		}
		return false;
	}

	public RsNGUIDrawRectInfo GetNGUIDrawRectInfo(eNGUIRectKind kind, bool make = false)
	{
		// Max always returns null and is never created.
		if(kind == eNGUIRectKind.Max)
		{
			return null;
		}

		if (NGUIDrawRectInfoList != null && NGUIDrawRectInfoList.Count > 0)
		{
			for (int i = 0; i < NGUIDrawRectInfoList.Count; i++)
			{
				RsNGUIDrawRectInfo info = NGUIDrawRectInfoList[i];
				if (info.KindValue == kind)
				{
					return info;
				}
			}
		}

		// With make, a missing entry is added and then sized from renderer bounds.
		// SetNGUIDrawRectByBound looks the entry up again without make, so there is no recursion.
		if (make)
		{
			if (NGUIDrawRectInfoList == null)
			{
				NGUIDrawRectInfoList = new List<RsNGUIDrawRectInfo>();
			}
			RsNGUIDrawRectInfo create = new RsNGUIDrawRectInfo();
			create.KindName = RsEnum.eNGUIRectKind_GetName(kind);
			NGUIDrawRectInfoList.Add(create);
			SetNGUIDrawRectByBound(kind);
			return create;
		}

		return null;
	}

	/// <summary>
	/// Static buffer returned by GetNGUIDrawRectWorldCorners. Each call overwrites it, so callers
	/// must read or copy the values before calling again.
	/// </summary>
	public static Vector3[] tempNGUIDrawRectPos = null;
	public static Bounds tempNGUIDrawRectBounds = new Bounds();
	public Vector3[] GetNGUIDrawRectWorldCorners(eNGUIRectKind kind)
	{
		if (tempNGUIDrawRectPos == null)
		{
			tempNGUIDrawRectPos = new Vector3[5];
			tempNGUIDrawRectPos[0] = new Vector3();
			tempNGUIDrawRectPos[1] = new Vector3();
			tempNGUIDrawRectPos[2] = new Vector3();
			tempNGUIDrawRectPos[3] = new Vector3();
			tempNGUIDrawRectPos[4] = new Vector3();
		}
		RsNGUIDrawRectInfo info = GetNGUIDrawRectInfo(kind);
		if (info != null)
		{
			// Orders the stored min and max in place and sets their z to 0 before transforming.
			float minX = Mathf.Min(info.minPos.x, info.maxPos.x);
			float minY = Mathf.Min(info.minPos.y, info.maxPos.y);
			float maxX = Mathf.Max(info.minPos.x, info.maxPos.x);
			float maxY = Mathf.Max(info.minPos.y, info.maxPos.y);

			info.minPos.x = minX;
			info.minPos.y = minY;
			info.minPos.z = 0.0f;

			info.maxPos.x = maxX;
			info.maxPos.y = maxY;
			info.maxPos.z = 0.0f;

			Vector3 fixedMin = MyTransform.localToWorldMatrix.
					MultiplyPoint(info.minPos);
			Vector3 fixedMax = MyTransform.localToWorldMatrix.
					MultiplyPoint(info.maxPos);

			// Re-boxing through Bounds keeps min below max after a negative scale or flip swaps
			// the transformed points.
			tempNGUIDrawRectBounds.SetMinMax(fixedMin, fixedMax);
			fixedMin = tempNGUIDrawRectBounds.min;
			fixedMax = tempNGUIDrawRectBounds.max;

			float z = MyTransform.position.z;

			// Corner order: 0 bottom-left, 1 top-left, 2 top-right, 3 bottom-right, 4 center, all
			// at the object's world z.
			tempNGUIDrawRectPos[0].x = fixedMin.x;
			tempNGUIDrawRectPos[0].y = fixedMin.y;
			tempNGUIDrawRectPos[0].z = z;

			tempNGUIDrawRectPos[1].x = fixedMin.x;
			tempNGUIDrawRectPos[1].y = fixedMax.y;
			tempNGUIDrawRectPos[1].z = z;
			
			tempNGUIDrawRectPos[2].x = fixedMax.x;
			tempNGUIDrawRectPos[2].y = fixedMax.y;
			tempNGUIDrawRectPos[2].z = z;

			tempNGUIDrawRectPos[3].x = fixedMax.x;
			tempNGUIDrawRectPos[3].y = fixedMin.y;
			tempNGUIDrawRectPos[3].z = z;
			
			tempNGUIDrawRectPos[4].x = (fixedMin.x + fixedMax.x) / 2.0f;
			tempNGUIDrawRectPos[4].y = (fixedMin.y + fixedMax.y) / 2.0f;
			tempNGUIDrawRectPos[4].z = z;
		}
		else
		{
			// Without an entry, all five points are zero.
			tempNGUIDrawRectPos[0] = Vector3.zero;
			tempNGUIDrawRectPos[1] = Vector3.zero;
			tempNGUIDrawRectPos[2] = Vector3.zero;
			tempNGUIDrawRectPos[3] = Vector3.zero;
			tempNGUIDrawRectPos[4] = Vector3.zero;
		}

		return tempNGUIDrawRectPos;
	}

	public Vector3 GetNGUIDrawRectWorldOffset(eNGUIRectKind kind)
	{
		RsNGUIDrawRectInfo info = GetNGUIDrawRectInfo(kind);
		if (info != null)
		{
			// World-space vector from the object's position to the rect's center.
			return MyTransform.localToWorldMatrix.
					MultiplyPoint((info.maxPos + info.minPos) / 2.0f) - MyTransform.position;
		}
		return Vector3.zero;
	}

	public void SetNGUIDrawRectByLocalMinMax(eNGUIRectKind kind, Vector3 localMin, Vector3 localMax)
	{
		RsNGUIDrawRectInfo rectInfo = GetNGUIDrawRectInfo(kind);
		// Stores the local rect as ordered min and max with z 0. Does nothing if the entry does
		// not exist yet.
		if (rectInfo != null)
		{
			rectInfo.minPos.x = Mathf.Min(localMin.x, localMax.x);
			rectInfo.minPos.y = Mathf.Min(localMin.y, localMax.y);

			rectInfo.maxPos.x = Mathf.Max(localMin.x, localMax.x);
			rectInfo.maxPos.y = Mathf.Max(localMin.y, localMax.y);

			rectInfo.minPos.z = 0.0f;
			rectInfo.maxPos.z = 0.0f;
		}
	}

	// Bound 값으로 부터 화면 출력 크기로 계산 된다
	public void SetNGUIDrawRectByBound(eNGUIRectKind kind)
	{
		RsNGUIDrawRectInfo rectInfo = GetNGUIDrawRectInfo(kind);
		if (rectInfo != null)
		{
			// The object is moved to the world origin so that renderer bounds are measured as
			// offsets from it. worldToLocalMatrix below is also read while the object is at the
			// origin, and the old position is restored at the end.
			Vector3 prevPos = gameObject.transform.position;
			gameObject.transform.position = Vector3.zero;

			Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>(true);
			bool isFirst = true;
			Bounds myBounds = new Bounds();
			for (int i = 0; i < renderers.Length; i++)
			{
				// Renderers hidden in UI mode are left out of the bounds. With no renderer
				// counted, the bounds stay zero-sized at the origin.
				if(IsHideRendererByUI(renderers[i].gameObject)) continue;
				Renderer render = renderers[i].gameObject.GetComponent<Renderer>();
				if (render != null)
				{
					if (isFirst)
					{
						myBounds.SetMinMax(render.bounds.min, render.bounds.max);
						isFirst = false;
					}
					else
					{
						myBounds.Encapsulate(render.bounds);
					}
				}
			}
			float width = Mathf.Abs(myBounds.max.x - myBounds.min.x);
			float height = Mathf.Abs(myBounds.max.y - myBounds.min.y);

			// size is the smallest value at which a rect with aspect xRatio:yRatio covers the
			// bounds. Example: 4x2 bounds with both ratios 1 give size 4, so half-extents of
			// 2*SizeMultiply on each axis. OffsetRatio is scaled by half the shorter bounds side.
			Vector2 offset = rectInfo.OffsetRatio * Mathf.Min(width / 2.0f, height / 2.0f);
			float size = Mathf.Max(width / rectInfo.xRatio, height / rectInfo.yRatio);

			float harfX = size * rectInfo.xRatio / 2.0f * rectInfo.SizeMultiply;
			float harfY = size * rectInfo.yRatio / 2.0f * rectInfo.SizeMultiply;

			Vector2 center = myBounds.center;
			center += offset;
			
			// Corners are converted to local space, with z zeroed, so the rect follows the
			// transform later.
			rectInfo.minPos = transform.worldToLocalMatrix.MultiplyPoint(new Vector3(center.x - harfX, center.y - harfY, 0));
			rectInfo.maxPos = transform.worldToLocalMatrix.MultiplyPoint(new Vector3(center.x + harfX, center.y + harfY, 0));
			rectInfo.minPos.z = 0.0f;
			rectInfo.maxPos.z = 0.0f;
			
			gameObject.transform.position = prevPos;
		}
	}

	public bool GetAutoSettingValueByNGUIDrawRect(eNGUIRectKind kind, bool force)
	{
		RsNGUIDrawRectInfo rectInfo = GetNGUIDrawRectInfo(kind);
		if (rectInfo != null)
		{
			// Works back from the stored rect to the SizeMultiply and OffsetRatio that
			// SetNGUIDrawRectByBound would need to reproduce it, using the same bounds measured at
			// the origin.
			Vector3 prevPos = gameObject.transform.position;
			gameObject.transform.position = Vector3.zero;

			Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>(true);
			bool isFirst = true;
			Bounds myBounds = new Bounds();
			for (int i = 0; i < renderers.Length; i++)
			{
				if (IsHideRendererByUI(renderers[i].gameObject)) continue;
				Renderer render = renderers[i].gameObject.GetComponent<Renderer>();
				if (render != null)
				{
					if (isFirst)
					{
						myBounds.SetMinMax(render.bounds.min, render.bounds.max);
						isFirst = false;
					}
					else
					{
						myBounds.Encapsulate(render.bounds);
					}
				}
			}
			float width = Mathf.Abs(myBounds.max.x - myBounds.min.x);
			float height = Mathf.Abs(myBounds.max.y - myBounds.min.y);

			float size = Mathf.Max(width / rectInfo.xRatio, height / rectInfo.yRatio);
			float WantedWidth = rectInfo.maxPos.x - rectInfo.minPos.x;

			float WantedMultiply = 1.0f;

			// Example: 4x2 bounds with ratios 1 give size 4. A stored width of 2 then gives a
			// multiply of 0.5. With a zero size, the multiply stays 1.
			if (size * rectInfo.xRatio > 0.0f)
			{
				WantedMultiply = WantedWidth / (size * rectInfo.xRatio);
			}
			Vector2 WantedOffset = new Vector2((rectInfo.maxPos.x + rectInfo.minPos.x) / 2.0f - myBounds.center.x, (rectInfo.maxPos.y + rectInfo.minPos.y) / 2.0f - myBounds.center.y);
			float realReferenceHeight = Mathf.Min(width / 2.0f, height / 2.0f);
			Vector2 WantedOffsetRatio = new Vector2(0, 0);
			if (realReferenceHeight != 0f)
			{
				WantedOffsetRatio = WantedOffset / realReferenceHeight;
			}

			gameObject.transform.position = prevPos;
			// Writes back only on a change or when forced, then snaps values within 0.0001 of 0 or
			// 1 to exactly 0 or 1. Returns true when it wrote.
			if (!rectInfo.OffsetRatio.Equals(WantedOffsetRatio) || (Mathf.Abs(rectInfo.SizeMultiply - WantedMultiply) > float.Epsilon) || force)
			{
				rectInfo.OffsetRatio = WantedOffsetRatio;
				rectInfo.SizeMultiply = WantedMultiply;

				if (Mathf.Abs(rectInfo.OffsetRatio.x) < 0.0001f) { rectInfo.OffsetRatio.x = 0.0f; }
				if (Mathf.Abs(1.0f - rectInfo.OffsetRatio.x) < 0.0001f) { rectInfo.OffsetRatio.x = 1.0f; }
				if (Mathf.Abs(rectInfo.OffsetRatio.y) < 0.0001f) { rectInfo.OffsetRatio.y = 0.0f; }
				if (Mathf.Abs(1.0f - rectInfo.OffsetRatio.y) < 0.0001f) { rectInfo.OffsetRatio.y = 1.0f; }

				if (Mathf.Abs(1.0f - rectInfo.SizeMultiply) < 0.0001f) { rectInfo.SizeMultiply = 1.0f; }

				return true;
			}
		}
		return false;
	}
	
	public void SetTransformByNGUIRect(eNGUIRectKind kind, UIRect rect, bool isSaveScaleX = false)
	{
		RsNGUIDrawRectInfo rectInfo = GetNGUIDrawRectInfo(kind);
		if (rectInfo != null)
		{
			Vector3[] nguiWorldCorners = rect.worldCorners;
			bool isNeedTurn = false;
			// A negative x scale is remembered only when isSaveScaleX is set. Scale is reset to
			// one so that the rect is measured unscaled.
			if (isSaveScaleX)
			{
				if (MyTransform.localScale.x < 0.0f)
				{
					isNeedTurn = true;
				}
			}
			MyTransform.localScale = Vector3.one;

			Vector3[] myWorldCorners = GetNGUIDrawRectWorldCorners(kind);

			float nguiWidth = Mathf.Abs(nguiWorldCorners[0].x - nguiWorldCorners[2].x);
			float nguiHeight = Mathf.Abs(nguiWorldCorners[0].y - nguiWorldCorners[2].y);

			float myWidth = Mathf.Abs(myWorldCorners[0].x - myWorldCorners[2].x);
			float myHeight = Mathf.Abs(myWorldCorners[0].y - myWorldCorners[2].y);

			float remakeNGUI = 0.0f;
			float remakeMy = 0.0f;

			// Matches on the NGUI rect's longer axis. Example: an NGUI rect 200 wide and 100 high
			// against this rect at 4 by 2 gives a uniform scale of 50.
			if (nguiWidth > nguiHeight)
			{
				remakeNGUI = nguiWidth;
				remakeMy = myWidth;
			}
			else
			{
				remakeNGUI = nguiHeight;
				remakeMy = myHeight;
			}

			// Scale and position change only when this rect has a size and differs from the NGUI
			// one. Otherwise the scale is left at one.
			if (remakeMy > 0.0f && Mathf.Abs(remakeNGUI - remakeMy) > float.Epsilon)
			{
				float scale = remakeNGUI / remakeMy;

				if (isNeedTurn)
				{
					MyTransform.localScale = new Vector3(-scale, scale, scale);
				}
				else
				{
					MyTransform.localScale = new Vector3(scale, scale, scale);
				}
				
				// Moves the object so that its rect center sits on the NGUI rect center, taking
				// the NGUI z.
				Vector3 nguiCenter = (nguiWorldCorners[0] + nguiWorldCorners[2]) / 2.0f;
				Vector3 myOffset = GetNGUIDrawRectWorldOffset(kind);
				MyTransform.position = new Vector3(nguiCenter.x - myOffset.x, nguiCenter.y - myOffset.y, nguiCenter.z);
			}
		}
	}

	//NGUI클리핑
	protected RsRendererClippingByNGUI[] mClippingNGUIs;
	protected GameObject[] mHideRendererByUI;
	void InitClippingByNGUIs()
	{
		bool isNeedInit = false;
		// Built once, when either array is missing. Renderers added later are not picked up.
		if (mClippingNGUIs == null || mHideRendererByUI == null)
		{
			isNeedInit = true;
		}
		if (isNeedInit)
		{
			List<RsRendererClippingByNGUI> clippingByNguiList = new List<RsRendererClippingByNGUI>();
			List<GameObject> hideChildByUIList = new List<GameObject>();
			
			Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>(true);
			for (int i = 0; i < renderers.Length; i++)
			{
				// Every renderer that stays visible in UI mode gets a RsRendererClippingByNGUI,
				// added if missing. Spine and tk2d components on the same object get their
				// clipping set up. Hidden renderers are only collected for toggling.
				if (!IsHideRendererByUI(renderers[i].gameObject))
				{
					RsRendererClippingByNGUI clipBehaviour = renderers[i].GetComponent<RsRendererClippingByNGUI>();
					if (clipBehaviour == null)
					{
						clipBehaviour = renderers[i].gameObject.AddComponent<RsRendererClippingByNGUI>();
					}
					if (clipBehaviour != null)
					{
						clippingByNguiList.Add(clipBehaviour);
					}

					// 스켈리톤 애니메이션 추가
					SkeletonAnimation clip = renderers[i].gameObject.GetComponent<SkeletonAnimation>();
					if (clip != null)
					{
						clip.InitClippingByNGUI();
					}

					tk2dBaseSprite tk2dSpr = renderers[i].gameObject.GetComponent<tk2dBaseSprite>();
					if (tk2dSpr != null)
					{
						tk2dSpr.InitClippingByNGUI();
					}
				}
				else
				{
					hideChildByUIList.Add(renderers[i].gameObject);
				}
			}

			mClippingNGUIs = clippingByNguiList.ToArray();
			mHideRendererByUI = hideChildByUIList.ToArray();
		}
	}
	/// <summary>
	/// Without init, this returns whatever was cached, which is null before the first
	/// initialization.
	/// </summary>
	public RsRendererClippingByNGUI[] GetClippingByNGUIs(bool init = false)
	{
		if (init)
		{
			InitClippingByNGUIs();
		}
		return mClippingNGUIs;
	}
	public GameObject[] GetHideChildByUI(bool init)
	{
		if (init)
		{
			InitClippingByNGUIs();
		}
		return mHideRendererByUI;
	}
}
