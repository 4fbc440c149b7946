/*
 * Models a placeable field object: its tile footprint, a "puton" grid on top where other objects
 * can be stacked, its flip state and its sprite sorting. Awake gathers action controls, sets the
 * spawn type from the layer, builds the per-renderer sorting infos and computes the area info.
 * Flipping or changing the parent recomputes the footprint and passes down to stacked children.
 * Children live in mPutonChildArray, which the PutonParent setter keeps in step through
 * AddPutonChild and DelPutonChild; Update prunes it, and the depth and z passes re-sort it when
 * mPutonChildIsDirty is set. SetSpriteDepth hands out running depth values to the under, main and
 * over draw groups, then to each child, and gives the whole range to the skeleton animation
 * control.
 */
using UnityEngine;
using ZenteDex.Network;

using System.Collections.Generic;

/// <summary>
/// Kind of field object; it selects the PlaceOption flags, the room layer in GetRoomLayerKind, the
/// footprint shape in SettingAreaInfo (Furniture_Wall versus every other kind) and the FrontSide
/// set on flip. Produce_Dynamic is the only kind IsDynamicObject reports as dynamic.
/// </summary>
public enum eRsFieldObjectKind
{
	Carpet,
	Furniture_Floor,
	Furniture_Wall,

	Produce_Static,
	Produce_Dynamic,

	CollectFarm,

	UI_Item,
	None,
}

/// <summary>
/// Draw set a sorting info belongs to; InitSortingOrderInfos tags MyDrawObject as Normal,
/// MyFoodEmptyObject as FoodEmpty, and under, over and skeleton objects as AlwaysDraw, and
/// SetSpriteActive passes CurrentDrawKind to every info.
/// </summary>
public enum eRsFieldObjectDrawKind
{
	Normal,
	FoodEmpty,
	AlwaysDraw,
}

/// <summary>
/// ExecuteInEditMode makes Awake, Update and the other callbacks run in the editor too, so
/// InitPutonTrans can create PutonRoot and PutonPos children in edited scenes.
/// </summary>
[ExecuteInEditMode]
public class RsFieldObject : RsFieldDepthTrigger, IFieldPlane , IPoolObject
{
	[HideInInspector]
	public int		PresetItemID;
	[HideInInspector]
	public int		PresetCreateIndex;
	
	[HideInInspector]
	public bool		IsFlatFloor;
	
	/// <summary>
	/// Flip flag relative to the puton parent; IsRealFlip combines it with the parent's flag to get
	/// the flip actually shown.
	/// </summary>
	protected bool		mIsFlip;
	/// <summary>
	/// When true, SetSpriteDepth and SetSpriteZPos return at once without consuming any depth;
	/// OnDespawned resets it to false.
	/// </summary>
	public bool			IsIgnoreSetSpriteDepth;

	/// <summary>
	/// Each entry gets its own AlwaysDraw sorting info the first time InitSortingOrderInfos runs;
	/// the infos are built only while null, so entries changed after that are not picked up.
	/// </summary>
	public GameObject[]	underDrawObjects;		// 하단 먼저 그려질것들~! 단..SortingOrder를 조정해줘야함~!
	public GameObject	MyDrawObject;
	/// <summary>
	/// Alternate main visual tagged FoodEmpty; MyRenderer uses it when MyDrawObject is inactive.
	/// </summary>
	public GameObject	MyFoodEmptyObject;
	public GameObject[]	overDrawObjects;		// 상단 마지막 그려질것들~! 단..SortingOrder를 조정해줘야함~!
	private eRsFieldObjectDrawKind mCurrentDrawKind = eRsFieldObjectDrawKind.Normal;

	/// <summary>
	/// Built lazily by InitSortingOrderInfos; null means not built yet, while an empty array means
	/// the group has nothing to draw.
	/// </summary>
	protected	RsSortingOrderSettingInfo[] underDrawSortingOrderInfos;
	protected	RsSortingOrderSettingInfo[] myDrawSortingOrderInfos;
	protected	RsSortingOrderSettingInfo[] overDrawSortingOrderInfos;

	[HideInInspector]
	public	eRsFieldObjectKind	ObjectKind = eRsFieldObjectKind.Furniture_Floor;

	/// <summary>
	/// Last value passed to SetSpriteActive; the CurrentDrawKind setter reapplies it.
	/// </summary>
	protected	bool				mIsSpriteActive = true;			

	// Field 객체의 경우 GetMyAreaInfo 를 통해 AreaInfo 가져갑니다.
	// 그 외의 경우에는 AreaInfo 또는 PlaneArea 에 값을 맥여줘야 합니다.
	[System.NonSerialized]
	public	RsFieldAreaInfo		AreaInfo = new RsFieldAreaInfo();
	
	/// <summary>
	/// Footprint size in tiles, fed to SettingAreaInfo; an unflipped floor object spans PlaceHeight
	/// along x and PlaceWidth along y.
	/// </summary>
	[HideInInspector]
	public	int			PlaceWidth		= 1;
	[HideInInspector]
	public	int			PlaceHeight		= 1;

	/// <summary>
	/// Tile rectangle in this object's own puton grid where children may stand; CalculateAreaInfo
	/// passes its current StartCoord back in, so only the end corner is recomputed.
	/// </summary>
	[System.NonSerialized]
	public	RsFieldAreaInfo		PutonAreaInfo = new RsFieldAreaInfo();

	/// <summary>
	/// Size of the puton grid in tiles, with the same axis rules as PlaceWidth and PlaceHeight.
	/// </summary>
	[HideInInspector]
	public int					PutonAreaWidth = 1;
	[HideInInspector]
	public int					PutonAreaHeight = 1;

	/// <summary>
	/// PutonRoot is mirrored in x when this object's scale is negative, and its child PutonPos
	/// (m_PutonTrans) defines the local space of the puton grid.
	/// </summary>
	public	Transform	m_PutonRoot;
	public	Transform	m_PutonTrans;

	/// <summary>
	/// Only Floor and Wall have a usable puton grid: for other kinds the Field_* conversions return
	/// Vector3.zero and RayCastPutonArea fails. InitPutonTrans builds transforms only for Floor.
	/// </summary>
	[HideInInspector]
	public	eRsPutonAreaKind	PutonAreaKind		= eRsPutonAreaKind.Floor;
	/// <summary>
	/// Assign through PutonParent so that the old and new parents' child arrays are updated and the
	/// flip is reapplied.
	/// </summary>
	[System.NonSerialized]
	[HideInInspector]
	public	RsFieldObject		mPutonParent;
	[System.NonSerialized]
	[HideInInspector]
	public	RsFieldObject		LastPutonParent;
	[System.NonSerialized]
	[HideInInspector]
	public	long				LastParentClientKey;
	[System.NonSerialized]
	[HideInInspector]
	public	long				LastParentUniqueKey;
	/// <summary>
	/// Objects stacked on this one; it grows by one slot per add, is rebuilt on delete, loses null
	/// or re-parented entries in Update, and is sorted with RsFieldDepthChecker.SortFunc when
	/// mPutonChildIsDirty is set.
	/// </summary>
	[System.NonSerialized]
	[HideInInspector]
	public	RsFieldObject[]		mPutonChildArray;
	/// <summary>
	/// Set whenever the child array changes; cleared after the next depth or z pass sorts it.
	/// </summary>
	[System.NonSerialized]
	[HideInInspector]
	public	bool				mPutonChildIsDirty;

	/// <summary>
	/// Reused buffer returned by PutonAreaWorldCorners, so every read overwrites the array that
	/// earlier callers hold.
	/// </summary>
	protected	Vector3[]			mPutonAreaWorldCorners = new Vector3[4];
	protected	Plane				PutonFieldPlane = new Plane();

	/// <summary>
	/// Filled on the first ChildSprites read, inactive children included, and not refreshed
	/// afterwards.
	/// </summary>
	[System.NonSerialized]
	public	tk2dBaseSprite[]	mChildSprites;

	/// <summary>
	/// Two tint layers multiplied in SetSpriteVisibleColor; for example Field (1,1,1,1) times
	/// InGame (0.5,0.5,0.5,1) gives (0.5,0.5,0.5,1).
	/// </summary>
	private	Color	FieldVisibleColor = RsColor.white;
	private	Color	InGameVisibleColor = RsColor.white;

	public	int				SpawnUI_ItemID { get; set; }				// UI에서 아이템을 보여줄때(인벤토리에서 아직 구매전일 때) 그 아이템에 대한 정보를>>
																			//>> 알수있도록 하기 위해 사용된다. 주로 iteminfo.tbl 테이블 상의 itemid 값을 참조하여 그 아이템의 정보를 얻어옴
#region	[ Property ]
	
	// 배치 옵션 [서버 프로토콜과 연동되는 부분]
	public virtual	eRsPlaceOption	PlaceOption
	{
		// CollectFarm is the only placeable kind without IsCanMove; UI_Item and None fall to the
		// default and yield no flags.
		get
		{
			switch (ObjectKind)
			{
			case eRsFieldObjectKind.Carpet:				return (eRsPlaceOption.IsFloor | eRsPlaceOption.IsGround | eRsPlaceOption.IsCanMove | eRsPlaceOption.IsCarpet);
			case eRsFieldObjectKind.Furniture_Floor:	return (eRsPlaceOption.IsFloor | eRsPlaceOption.IsCanMove);
			case eRsFieldObjectKind.Furniture_Wall:		return (eRsPlaceOption.IsWall | eRsPlaceOption.IsCanMove);

			case eRsFieldObjectKind.Produce_Static:		return (eRsPlaceOption.IsGround | eRsPlaceOption.IsCanMove);
			case eRsFieldObjectKind.Produce_Dynamic:	return (eRsPlaceOption.IsGround | eRsPlaceOption.IsCanMove);

			case eRsFieldObjectKind.CollectFarm:		return (eRsPlaceOption.IsGround | eRsPlaceOption.IsBeach | eRsPlaceOption.IsForest);
				
			default:	return 0;
			}
		}
	}

	public	override	eRsWalkableKind	MyWalkableKind	{	get	{	return	eRsWalkableKind.CharObject;	}	}

	// 서브젝트가 설정해줌
	public	int				CurrentLockZoneID	{ get; set; }

	/// <summary>
	/// Set by Awake and by IsFlip: wall furniture faces RIGHT unflipped and LEFT flipped, and every
	/// other kind the reverse.
	/// </summary>
	public virtual	eRsFrontSide	FrontSide		{ get; set; }

	/// <summary>
	/// The local flag, inverted once when the direct parent's local flag is set; for example a
	/// flipped parent and a child with mIsFlip false give true. Only the direct parent is
	/// consulted.
	/// </summary>
	public	bool			IsRealFlip
	{
		get
		{
			if (PutonParent != null)
			{
				return (PutonParent.IsFlip) ? (!mIsFlip) : ( mIsFlip ) ;
			}
			return mIsFlip;
		}
	}

	public	bool			IsFlip
	{
		get	{	return mIsFlip;	}
		set
		{	
			// Both values are captured first so that child coordinates are transposed only when
			// the local flag really changes, and effects are mirrored only when the shown flip
			// changes.
			bool oldIsFlip = mIsFlip;
			bool preRealFlip = IsRealFlip;
			mIsFlip = value;

			// The x scale is rebuilt from its magnitude so that repeated sets never negate it
			// twice.
			Vector3 scale = transform.localScale;
			scale.x = Mathf.Abs(scale.x);
			bool postRealFlip = IsRealFlip;
			if (postRealFlip)
			{
				scale.x *= -1;
				if (ObjectKind == eRsFieldObjectKind.Furniture_Wall)
					FrontSide = eRsFrontSide.LEFT;
				else
					FrontSide = eRsFrontSide.RIGHT;
			}
			else
			{
				if (ObjectKind == eRsFieldObjectKind.Furniture_Wall)
					FrontSide = eRsFrontSide.RIGHT;
				else
					FrontSide = eRsFrontSide.LEFT;
			}
			transform.localScale = scale;

			// The footprint depends on IsRealFlip, and InitPutonTrans reads the new scale sign to
			// mirror the puton root, so both must run after the scale is written.
			this.CalculateAreaInfo();
			this.InitPutonTrans();

			if (preRealFlip != postRealFlip)
			{
				if (SkelAnimControl != null)
				{
					SkelAnimControl.UpdateEffectMirror();
				}
			}

			if (mPutonChildArray != null)
			{
				for (int i = 0; i < mPutonChildArray.Length; i++)
				{
					// Reassigning the child's own flag reruns its setter, so it picks up this
					// object's new shown flip.
					mPutonChildArray[i].IsFlip = mPutonChildArray[i].IsFlip;
					// When this object's local flag changes, each child's puton-grid coordinate is
					// transposed, for example (3,1) becomes (1,3), in step with the x/y swap of
					// the flipped footprint.
					if (oldIsFlip != mIsFlip)
					{
						int tempX = mPutonChildArray[i].MyCoord.x;
						int tempY = mPutonChildArray[i].MyCoord.y;
						mPutonChildArray[i].MyCoord = new TileCoord(tempY, tempX);
					}
					// Run again because the setter call above ran before MyCoord was transposed.
					mPutonChildArray[i].CalculateAreaInfo();
				}
			}
		}
	}

	public	bool			IsSpriteActive
	{
		get	{	return mIsSpriteActive;	}
	}

	/// <summary>
	/// End minus start, which is one less than the tile count because EndCoord is inclusive; for
	/// example x from 2 to 4 gives 2 for three tiles.
	/// </summary>
	public int GUIDraw_GridSizeX
	{
		get
		{
			return AreaInfo.EndCoord.x - AreaInfo.StartCoord.x;
		}
	}

	public int GUIDraw_GridSizeY
	{
		get
		{
			return AreaInfo.EndCoord.y - AreaInfo.StartCoord.y;
		}
	}

	/// <summary>
	/// Only a real change reapplies visibility, using the stored active flag so that the object's
	/// active state is kept.
	/// </summary>
	public eRsFieldObjectDrawKind CurrentDrawKind
	{
		get
		{
			return mCurrentDrawKind;
		}
		set
		{
			if (mCurrentDrawKind != value)
			{
				mCurrentDrawKind = value;
				SetSpriteActive(mIsSpriteActive);
			}
		}
	}

	/// <summary>
	/// First non-null sprite in the main group, checked in the order MyDrawObject,
	/// MyFoodEmptyObject, SkelFront, SkelBack; null if none has one.
	/// </summary>
	public	tk2dBaseSprite	tk2dSpriteObject
	{
		get
		{
			this.InitSortingOrderInfos();
			for (int i = 0; i < myDrawSortingOrderInfos.Length; i++)
			{
				if (myDrawSortingOrderInfos[i].sprite != null)
				{
					return myDrawSortingOrderInfos[i].sprite;
				}
			}
			return null;
		}
	}

	/// <summary>
	/// When both main objects exist, the active one is used, and neither being active gives no
	/// renderer from them. When only one exists, it is used whatever its active state. Otherwise
	/// the SkelFront and then the SkelBack renderer is used.
	/// </summary>
	public	Renderer	MyRenderer
	{
		get
		{
			Renderer resultRenderer = null;
			if (MyDrawObject != null && MyFoodEmptyObject != null)
			{
				if (MyDrawObject.activeSelf)
				{
					resultRenderer = MyDrawObject.GetComponent<Renderer>();
				}
				else if (MyFoodEmptyObject.activeSelf)
				{
					resultRenderer = MyFoodEmptyObject.GetComponent<Renderer>();
				}
				else
				{
				}
			}
			else if (MyDrawObject != null)
			{
				resultRenderer = MyDrawObject.GetComponent<Renderer>();
			}
			else if (MyFoodEmptyObject != null)
			{
				resultRenderer = MyFoodEmptyObject.GetComponent<Renderer>();
			}

			if (resultRenderer == null && SkelFront != null)
			{
				resultRenderer = SkelFront.GetComponent<Renderer>();
			}

			if (resultRenderer == null && SkelBack != null)
			{
				resultRenderer = SkelBack.GetComponent<Renderer>();
			}

			return resultRenderer;
		}
	}

	/// <summary>
	/// Each group is built only while its array is null, which keeps this cheap at the start of
	/// every sprite pass. The main group holds up to four entries, in the order MyDrawObject,
	/// MyFoodEmptyObject, SkelFront, SkelBack, and that order is the order depths are handed out.
	/// </summary>
	protected void InitSortingOrderInfos()
	{
		if (underDrawSortingOrderInfos == null)
		{
			if (underDrawObjects != null && underDrawObjects.Length > 0)
			{
				underDrawSortingOrderInfos = new RsSortingOrderSettingInfo[underDrawObjects.Length];
			}
			else
			{
				underDrawSortingOrderInfos = new RsSortingOrderSettingInfo[0];
			}

			if (underDrawObjects != null)
			{
				for (int i = 0; i < underDrawObjects.Length; i++)
				{
					underDrawSortingOrderInfos[i] = new RsSortingOrderSettingInfo(underDrawObjects[i], eRsFieldObjectDrawKind.AlwaysDraw);
				}
			}
		}

		// Counting first sizes the array exactly, so no slot is left null for the later loops.
		if (myDrawSortingOrderInfos == null)
		{
			int count = 0;
			if (MyDrawObject != null)
			{
				count++;
			}
			if (MyFoodEmptyObject != null)
			{
				count++;
			}
			if (SkelFront != null)
			{
				count++;
			}
			if (SkelBack != null)
			{
				count++;
			}
			myDrawSortingOrderInfos = new RsSortingOrderSettingInfo[count];

			int index = 0;

			if (MyDrawObject != null)
			{
				myDrawSortingOrderInfos[index++] = new RsSortingOrderSettingInfo(MyDrawObject, eRsFieldObjectDrawKind.Normal);
			}

			if (MyFoodEmptyObject != null)
			{
				myDrawSortingOrderInfos[index++] = new RsSortingOrderSettingInfo(MyFoodEmptyObject, eRsFieldObjectDrawKind.FoodEmpty);
			}

			if (SkelFront != null)
			{
				myDrawSortingOrderInfos[index++] = new RsSortingOrderSettingInfo(SkelFront.gameObject, eRsFieldObjectDrawKind.AlwaysDraw);
			}

			if (SkelBack != null)
			{
				myDrawSortingOrderInfos[index++] = new RsSortingOrderSettingInfo(SkelBack.gameObject, eRsFieldObjectDrawKind.AlwaysDraw);
			}
		}
	
		if (overDrawSortingOrderInfos == null)
		{
			if (overDrawObjects != null && overDrawObjects.Length > 0)
			{
				overDrawSortingOrderInfos = new RsSortingOrderSettingInfo[overDrawObjects.Length];
			}
			else
			{
				overDrawSortingOrderInfos = new RsSortingOrderSettingInfo[0];
			}

			if (overDrawObjects != null)
			{
				for (int i = 0; i < overDrawObjects.Length; i++)
				{
					overDrawSortingOrderInfos[i] = new RsSortingOrderSettingInfo(overDrawObjects[i], eRsFieldObjectDrawKind.AlwaysDraw);
				}
			}
		}
	}

	/// <summary>
	/// True when obj is one of this object's own visuals; skeletons are matched through their
	/// SkeletonAnimation component rather than their GameObject.
	/// </summary>
	public bool IsCheckMyRenderer(GameObject obj)
	{
		if (underDrawObjects != null)
		{
			for (int i = 0; i < underDrawObjects.Length; i++)
			{
				if (underDrawObjects[i] == obj)
				{
					return true;
				}
			}
		}
		
		if (MyDrawObject == obj)
		{
			return true;
		}

		if (MyFoodEmptyObject == obj)
		{
			return true;
		}

		SkeletonAnimation skela = obj.GetComponent<SkeletonAnimation>();
		if (skela != null)
		{
			if (skela == SkelFront)
			{
				return true;
			}

			if (skela == SkelBack)
			{
				return true;
			}
		}

		if (overDrawObjects != null)
		{
			for (int i = 0; i < overDrawObjects.Length; i++)
			{
				if (overDrawObjects[i] == obj)
				{
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Root scales swapped in by InitPutonTrans to mirror the puton grid.
	/// </summary>
	static Vector3 PutonTransScalePlus = new Vector3(1, 1, 1);
	static Vector3 PutonTransScaleMinus = new Vector3( -1 , 1 , 1);

	/// <summary>
	/// Runs InitPutonTrans on every read; for puton kinds other than Floor this returns
	/// m_PutonTrans as already assigned.
	/// </summary>
	public	Transform				PutonTrans
	{
		get
		{
			InitPutonTrans();
			return m_PutonTrans;
		}
	}

	/// <summary>
	/// Floor areas only: finds or creates PutonRoot and PutonPos, makes sure PutonPos carries an
	/// RsFieldObjectPutOn, and on creation matches the tile manager's field rotation. It then
	/// mirrors the root whenever its x scale sign disagrees with this object's.
	/// </summary>
	public	void					InitPutonTrans()
	{
		if (PutonAreaKind != eRsPutonAreaKind.Floor)
		{
			return;
		}

		if (m_PutonRoot == null)
		{			
			m_PutonRoot	= RsUtil.FindChildOrMake(transform, "PutonRoot");
		}

		if (m_PutonTrans == null)
		{
			m_PutonTrans		= RsUtil.FindChildOrMake(m_PutonRoot.transform, "PutonPos");
			RsFieldObjectPutOn putOn = m_PutonTrans.gameObject.GetComponent<RsFieldObjectPutOn>();
			if (putOn == null)
			{
				putOn = m_PutonTrans.gameObject.AddComponent<RsFieldObjectPutOn>();
			}

			if (MyTileMgr != null)
			{
				SettingPutonAreaRotation(MyTileMgr.FieldRotation);
			}
		}

		// Mirroring the root and switching to the x-negated local position keeps PutonPos at the
		// same spot on the artwork; for example a captured position (0.5,0.2,0) becomes
		// (-0.5,0.2,0).
		if (m_PutonRoot.transform.localScale.x > 0 && transform.localScale.x < 0)
		{
			m_PutonRoot.transform.localScale = PutonTransScaleMinus;
			m_PutonTrans.transform.localPosition = InversePutonTransLocalPos;
		}
		else if (m_PutonRoot.transform.localScale.x < 0 && transform.localScale.x > 0)
		{
			m_PutonRoot.transform.localScale = PutonTransScalePlus;
			m_PutonTrans.transform.localPosition = InitPutonTransLocalPos;
		}
	}
	
	public	Vector3					PutonPosition
	{
		get
		{
			return PutonTrans.position;
		}
	}

	public	int						GUIDraw_PutonAreaGridSizeX
	{
		get
		{
			return PutonAreaInfo.GridXCount;
		}
	}

	public	int						GUIDraw_PutonAreaGridSizeY
	{
		get
		{
			return PutonAreaInfo.GridYCount;
		}
	}

	/// <summary>
	/// Clears the cached references first so that the next PutonTrans read recreates them, then
	/// returns RsUtil.RemoveChild's result.
	/// </summary>
	public	bool				RemovePutonTrans()
	{
		m_PutonRoot		= null;
		m_PutonTrans	= null;
		return RsUtil.RemoveChild(transform, "PutonRoot");
	}

	/// <summary>
	/// Maps a square of 10 by 10 tiles from the grid origin into world space, with corners at tile
	/// (0,0), (0,10), (10,10) and (10,0); Field_Plane needs three of them.
	/// </summary>
	public	Vector3[]			PutonAreaWorldCorners
	{
		get
		{
			float x1	= 0;
			float y1	= 0;
			float x2	= 10 * Constants.TILE_SIZE_X;
			float y2	= 10 * Constants.TILE_SIZE_Y;

			mPutonAreaWorldCorners[0] = Field_LocalToWorld(x1, y1, 0);
			mPutonAreaWorldCorners[1] = Field_LocalToWorld(x1, y2, 0);
			mPutonAreaWorldCorners[2] = Field_LocalToWorld(x2, y2, 0);
			mPutonAreaWorldCorners[3] = Field_LocalToWorld(x2, y1, 0);
			return	mPutonAreaWorldCorners;
		}
	}
	
	/// <summary>
	/// Assigning the same parent does nothing. Otherwise this object unlinks from the old parent
	/// before linking to the new one, then reruns IsFlip so that the shown flip, footprint and
	/// puton transform follow the new parent.
	/// </summary>
	public	RsFieldObject		PutonParent
	{
		get
		{
			return mPutonParent;
		}
		set
		{
			if (mPutonParent != value)
			{
				RsFieldObject oldParent = mPutonParent;

				if (oldParent != null)
				{
					oldParent.DelPutonChild(this);
				}

				mPutonParent = value;

				if (mPutonParent != null)
				{
					mPutonParent.AddPutonChild(this);
				}
				this.IsFlip = this.IsFlip;
			}
		}
	}

	public	bool			IsPutonChild(RsFieldObject child)
	{
		if (mPutonChildArray == null)
		{
			return false;
		}

		for (int i = 0; i < mPutonChildArray.Length; i++)
		{
			if (mPutonChildArray[i] == child)
			{
				return true;
			}
		}

		return false;
	}
	
	/// <summary>
	/// Returns false and changes nothing for a child already present; otherwise appends it and
	/// marks the array dirty so that the next depth pass sorts it.
	/// </summary>
	public	bool			AddPutonChild(RsFieldObject child)
	{
		if (!IsPutonChild(child))
		{
			if (mPutonChildArray == null)
			{
				mPutonChildArray = new RsFieldObject[1]{ child };
			}
			else
			{
				int oldLength = mPutonChildArray.Length;
				System.Array.Resize(ref mPutonChildArray, mPutonChildArray.Length + 1);
				mPutonChildArray[oldLength] = child;
			}

			mPutonChildIsDirty = true;
			return true;
		}
		return false;
	}

	// 올려질 놈 child, child 영역이 PutonAreaInfo 에 들어 갈수있고, 그 다른 Onset 놈들도 같이 올려 질수 있어야함.
	public	bool			CheckAddPutonChild(RsFieldObject child, RsFieldAreaInfo areaInfo)
	{
		// Only floor furniture on a Floor puton area, or wall furniture on a Wall area, qualifies.
		// Every tile of areaInfo must lie in PutonAreaInfo, and none may fall inside another
		// child's AreaInfo. The child itself is skipped so that it can move within the same
		// parent.
		if ( (PutonAreaKind == eRsPutonAreaKind.Floor && child.ObjectKind == eRsFieldObjectKind.Furniture_Floor) ||
			(PutonAreaKind == eRsPutonAreaKind.Wall && child.ObjectKind == eRsFieldObjectKind.Furniture_Wall))
		{
			List<TileCoord> pickCoords	= areaInfo.GetTileCoords(false);
			// 넣으려는 놈이 내 PutonArea 안에 포함되는지 체크
			for (int i = 0; i < pickCoords.Count; i++)
			{
				TileCoord temp = pickCoords[i];
				if (!PutonAreaInfo.CheckInArea(temp, false))
				{

					return false;
				}
			}

			if (mPutonChildArray != null)
			{
				for (int i = 0; i < mPutonChildArray.Length; i++)
				{
					if (mPutonChildArray[i] == null)		continue;
					if (mPutonChildArray[i] == child)			continue;

					for (int j = 0; j < pickCoords.Count; j++)
					{
						TileCoord	temp	= pickCoords[j];
						if (mPutonChildArray[i].AreaInfo.CheckInArea(temp, false))
						{

							return false;
						}
					}
				}

			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Scratch area shared by every instance; each CheckAddPutonChild2 call overwrites it.
	/// </summary>
	static RsFieldAreaInfo	checkPutonAreaInfo = new RsFieldAreaInfo();
	public	bool			CheckAddPutonChild2(RsFieldObject child, TileCoord putonTileCoord)
	{
		if ( (PutonAreaKind == eRsPutonAreaKind.Floor && child.ObjectKind == eRsFieldObjectKind.Furniture_Floor) ||
			(PutonAreaKind == eRsPutonAreaKind.Wall && child.ObjectKind == eRsFieldObjectKind.Furniture_Wall))
		{
			// Inverting the child's local flag when this object's own flag is set gives the same
			// result as the child's IsRealFlip under this parent.
			bool		isFlip	= child.IsFlip;
			if (IsFlip)		isFlip = !isFlip;
			
			// Builds the child's prospective footprint at putonTileCoord, then applies the same
			// containment and overlap tests as CheckAddPutonChild.
			SettingAreaInfo(child.ObjectKind, ref checkPutonAreaInfo, isFlip, putonTileCoord, child.PlaceWidth, child.PlaceHeight);
			List<TileCoord> pickCoords	= checkPutonAreaInfo.GetTileCoords(false);
			// 넣으려는 놈이 내 PutonArea 안에 포함되는지 체크
			for (int i = 0; i < pickCoords.Count; i++)
			{
				TileCoord temp = pickCoords[i];

				
				if (!PutonAreaInfo.CheckInArea(temp, false))
				{

					return false;
				}
			}

			if (mPutonChildArray != null)
			{
				for (int i = 0; i < mPutonChildArray.Length; i++)
				{
					if (mPutonChildArray[i] == null)		continue;
					if (mPutonChildArray[i] == child)			continue;

					for (int j = 0; j < pickCoords.Count; j++)
					{
						TileCoord	temp	= pickCoords[j];
						if (mPutonChildArray[i].AreaInfo.CheckInArea(temp, false))
						{

							return false;
						}
					}
				}

			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Tries the requested tile, then one step at x+1, x-1, y+1 and y-1 in that order, and writes
	/// the first that fits. For example, (2,2) blocked and (3,2) free gives (3,2). resultTileCoord
	/// is untouched on failure.
	/// </summary>
	public	bool			CheckPutonChildByExpand(RsFieldObject child, TileCoord putonTileCoord, ref TileCoord resultTileCoord)
	{
		if (CheckAddPutonChild2(child, putonTileCoord))
		{
			resultTileCoord = putonTileCoord;
			return true;
		}
		else
		{
			TileCoord right = new TileCoord(putonTileCoord);
			right.x ++;
			TileCoord left = new TileCoord(putonTileCoord);
			left.x --;
			TileCoord top = new TileCoord(putonTileCoord);
			top.y ++;
			TileCoord bottom = new TileCoord(putonTileCoord);
			bottom.y--;

			if (CheckAddPutonChild2(child, right))
			{
				resultTileCoord = right;
				return true; 
			}
			else if (CheckAddPutonChild2(child, left))
			{
				resultTileCoord = left;
				return true;
			}
			else if (CheckAddPutonChild2(child, top))
			{
				resultTileCoord = top;
				return true;
			}
			else if (CheckAddPutonChild2(child, bottom))
			{
				resultTileCoord = bottom;
				return true;
			}
			else
			{
				return false;
			}

		}
	}

	/// <summary>
	/// Rebuilds the array without any entry equal to child and marks it dirty; nothing happens when
	/// child is absent.
	/// </summary>
	public	void			DelPutonChild(RsFieldObject child)
	{
		if (IsPutonChild(child))
		{
			List<RsFieldObject> tempArray = new List<RsFieldObject>();
			for (int i = 0; i < mPutonChildArray.Length; i++)
			{
				if (mPutonChildArray[i] != child)
				{
					tempArray.Add(mPutonChildArray[i]);
				}
			}

			mPutonChildArray = tempArray.ToArray();
			
			mPutonChildIsDirty = true;
		}
	}

	/// <summary>
	/// World position of a tile's corner in the puton grid, (x*TILE_SIZE_X, y*TILE_SIZE_Y) through
	/// PutonTrans, with z replaced by this object's own z.
	/// </summary>
	public	Vector3			GetPutonPosByTileCoord(TileCoord putonCoord)
	{
		Vector3		resultPos	= Field_LocalToWorld(putonCoord.x * Constants.TILE_SIZE_X, putonCoord.y * Constants.TILE_SIZE_Y, 0);
		resultPos.z = transform.position.z;
		return		resultPos;
	}

	/// <summary>
	/// With shotRayCast, the point is projected onto Field_Plane along the main camera's ray
	/// through it, and a miss keeps the original point. Flooring makes negative local positions
	/// give negative tiles; for example -0.1 of a tile gives -1.
	/// </summary>
	public	TileCoord		GetPutonTileCoordByWorldPos(Vector3 worldPos, bool shotRayCast)
	{
		Vector3		resultPos	= worldPos;

		if (shotRayCast)
		{
			Ray			ray			= Camera.main.ScreenPointToRay(Camera.main.WorldToScreenPoint(worldPos));
			float		distance	= 0.0f;
			if (Field_Plane().Raycast(ray, out distance))
			{
				resultPos = ray.GetPoint(distance);
			}
		}

		Vector3		localPos	= Field_WorldToLocal(resultPos);
		TileCoord	putonCoord	= new TileCoord();
		putonCoord.x = Mathf.FloorToInt(localPos.x / Constants.TILE_SIZE_X);
		putonCoord.y = Mathf.FloorToInt(localPos.y / Constants.TILE_SIZE_Y);
		
		return putonCoord;
	}

	// 푸트 오른 오브젝트들 스프라이트 객체Key 배치 변경될때
	public	void			SettingPutonAreaRotation(Vector3 eulerAngles)
	{
		// Applies the angles to PutonTrans's local rotation, for Floor and Wall areas only.
		if (PutonAreaKind == eRsPutonAreaKind.Floor || PutonAreaKind == eRsPutonAreaKind.Wall)
		{
			PutonTrans.localEulerAngles = eulerAngles;
		}
	}

	public	tk2dBaseSprite[] ChildSprites
	{
		get
		{
			if (mChildSprites == null)
			{
				mChildSprites = this.gameObject.GetComponentsInChildren<tk2dBaseSprite>(true);
			}
			return mChildSprites;
		}
	}

	/// <summary>
	/// Filled once in Awake from active children only, since GetComponentsInChildren is called
	/// without includeInactive.
	/// </summary>
	private	RsFieldActionCtrl[]		mActionCtrls;
	public	RsFieldActionCtrl[]			ActionCtrls { get { return mActionCtrls; } }

#endregion

	[System.NonSerialized]
	[HideInInspector]
	public bool isMultiChair;
	
#region	[ private ]




	/// <summary>
	/// Captured in Awake from an existing RsFieldObjectPutOn child, with the inverse having x
	/// negated; both stay zero if no such child exists then.
	/// </summary>
	protected	Vector3		InitPutonTransLocalPos			= new Vector3();
	protected	Vector3		InversePutonTransLocalPos		= new Vector3();

	/// <summary>
	/// The enable, disable, spawn and destroy callbacks forward to the skeleton control after the
	/// base class runs.
	/// </summary>
	protected override void OnEnable()
	{
		base.OnEnable();

		if (SkelAnimControl != null)
		{
			SkelAnimControl.OnEnable();
		}
	}

	protected override void OnDisable()
	{
		base.OnDisable();

		if (SkelAnimControl != null)
		{
			SkelAnimControl.OnDisable();
		} 
	}

	public override void OnSpawned()
	{
		base.OnSpawned();

		if (SkelAnimControl != null)
		{
			SkelAnimControl.OnSpawned();
		}
	}
	
	/// <summary>
	/// Resets the object for pool reuse. It frees action controls, marks SpawnType as Pool,
	/// detaches stacked children and itself from its parent, and clears last-parent keys, stay
	/// triggers, the owner and the depth-ignore flag.
	/// </summary>
	public override void OnDespawned()
	{
		base.OnDespawned();
		
		if (mActionCtrls != null)
		{
			for (int i = 0; i < mActionCtrls.Length; i++)
			{
				if (mActionCtrls[i] != null)
				{
					mActionCtrls[i].AttachedHandler = null;
				}
			}
		}

		this.SpawnType = eRsSpawnType.Pool;

		if (SkelAnimControl != null)
		{
			SkelAnimControl.OnDespawned();
		}

		if (mPutonChildArray != null)
		{
			// Children are collected first because setting a child's PutonParent to null calls
			// DelPutonChild here, which replaces mPutonChildArray during the loop. Only children
			// still pointing at this object are detached.
			List<RsFieldObject> tempList = new List<RsFieldObject>();
			for (int i = 0; i < mPutonChildArray.Length; i++)
			{
				if (mPutonChildArray[i].PutonParent == this)
				{
					tempList.Add(mPutonChildArray[i]);
				}
				
			}

			for (int i = 0; i < tempList.Count; i++)
			{
				RsFieldObject temp = tempList[i];
				temp.PutonParent = null;
			}
		}
		mPutonChildArray = null;

		// Goes through the setter, so the old parent drops this object and the flip is reapplied.
		PutonParent = null;
		LastPutonParent = null;
		LastParentClientKey = 0;
		LastParentUniqueKey = 0;

		ClearStayTriggerByDespawn();
		OwnerHandler = null;
		IsIgnoreSetSpriteDepth = false;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (SkelAnimControl != null)
		{
			SkelAnimControl.OnDestroy();
		}

		OwnerHandler = null;
	}

	// 필드에서만 사용합니다.
	public	override	RsFieldAreaInfo	GetMyAreaInfo()
	{
		return AreaInfo;
	}

	// 필드에 배치되어 있는 상태
	public	override	bool		IsUseDepthChecker()
	{
		if (SpawnType == eRsSpawnType.Field)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Recomputes the footprint at MyCoord and the puton area, then sets CenterAddPos to the offset
	/// from MyCoord to the midpoint of the Mid0 and Mid1 tiles. For example MyCoord (2,2), Mid0
	/// (2,4) and Mid1 (4,2) give (1,1) tiles, then scaled by tile size and passed through the tile
	/// manager's Field_LocalToWorld.
	/// </summary>
	public	override	void		CalculateAreaInfo()
	{
		SettingAreaInfo(ObjectKind, ref AreaInfo, IsRealFlip, MyCoord, PlaceWidth, PlaceHeight);
		SettingPutonAreaInfo(PutonAreaKind, ref PutonAreaInfo, IsRealFlip, PutonAreaInfo.StartCoord, PutonAreaWidth, PutonAreaHeight);

		if (MyTileMgr != null)
		{
			TileCoord left = GetLeftTileCoordinate();
			TileCoord right = GetRightTileCoordinate();
			CenterAddPos.x = Constants.TILE_SIZE_X * ((left.x + right.x) / 2.0f - MyCoord.x);
			CenterAddPos.y = Constants.TILE_SIZE_Y * ((left.y + right.y) / 2.0f - MyCoord.y);
			CenterAddPos.z = 0f;
			CenterAddPos = MyTileMgr.Field_LocalToWorld(CenterAddPos);
		}
	}

	public	override	bool		IsDynamicObject()
	{
		if (ObjectKind == eRsFieldObjectKind.Produce_Dynamic) return true;
		
		return false;
	}

	/// <summary>
	/// EndCoord is inclusive. For floors, an unflipped area spans placeHeight along x and
	/// placeWidth along y, and flipping swaps them: start (0,0) with width 2 and height 3 ends at
	/// (2,1), or at (1,2) flipped. For walls, the long side is placeHeight+placeWidth, for example
	/// width 2 and height 1 from (0,0) end at (2,0). Init runs after the corners are set.
	/// </summary>
	public	static	void			SettingAreaInfo(eRsFieldObjectKind objectKind, ref RsFieldAreaInfo areaInfo, bool isFlip, TileCoord startCoord, int placeWidth, int placeHeight)
	{
		areaInfo.StartCoord	= startCoord;

		if (objectKind == eRsFieldObjectKind.Furniture_Wall)
		{
			areaInfo.AreaKind = eRsFieldAreaKind.Wall;
			if (isFlip == false)
			{
				areaInfo.EndCoord.x = startCoord.x + placeHeight + placeWidth-1;
				areaInfo.EndCoord.y = startCoord.y + placeHeight-1;
			}
			else
			{
				areaInfo.EndCoord.x = startCoord.x + placeHeight-1;
				areaInfo.EndCoord.y = startCoord.y + placeHeight + placeWidth-1;
			}
		}
		else
		{
			areaInfo.AreaKind = eRsFieldAreaKind.Floor;
			if (isFlip == false)
			{
				areaInfo.EndCoord.x = startCoord.x + placeHeight-1;
				areaInfo.EndCoord.y = startCoord.y + placeWidth-1;
			}
			else
			{
				areaInfo.EndCoord.x = startCoord.x + placeWidth-1;
				areaInfo.EndCoord.y = startCoord.y + placeHeight-1;
			}
		}
		
		areaInfo.Init();
		
	}

	/// <summary>
	/// Same shapes as SettingAreaInfo, chosen by puton area kind: Wall gets the wall shape and
	/// every other kind the floor shape.
	/// </summary>
	public	static	void			SettingPutonAreaInfo(eRsPutonAreaKind putonAreaKind, ref RsFieldAreaInfo areaInfo, bool isFlip, TileCoord startCoord, int areaWidth, int areaHeight)
	{
		areaInfo.StartCoord	= startCoord;


		if (putonAreaKind == eRsPutonAreaKind.Wall)
		{
			areaInfo.AreaKind = eRsFieldAreaKind.Wall;
			if (isFlip == false)
			{
				areaInfo.EndCoord.x = startCoord.x + areaHeight + areaWidth-1;
				areaInfo.EndCoord.y = startCoord.y + areaHeight-1;
			}
			else
			{
				areaInfo.EndCoord.x = startCoord.x + areaHeight-1;
				areaInfo.EndCoord.y = startCoord.y + areaHeight + areaWidth-1;
			}
		}
		else
		{
			areaInfo.AreaKind = eRsFieldAreaKind.Floor;
			if (isFlip == false)
			{
				areaInfo.EndCoord.x = startCoord.x + areaHeight-1;
				areaInfo.EndCoord.y = startCoord.y + areaWidth-1;
			}
			else
			{
				areaInfo.EndCoord.x = startCoord.x + areaWidth-1;
				areaInfo.EndCoord.y = startCoord.y + areaHeight-1;
			}
		}
		
		areaInfo.Init();
	}

	public	override	TileCoord		GetFirstTileCoordinate()
	{
		return MyCoord;
	}
	
	/// <summary>
	/// The left and right corners are the area's Mid0 and Mid1, which CalculateAreaInfo averages
	/// for CenterAddPos.
	/// </summary>
	public	override	TileCoord		GetLeftTileCoordinate()
	{
		return AreaInfo.Mid0;
	}

	public	override	TileCoord		GetRightTileCoordinate()
	{
		return AreaInfo.Mid1;
	}

	public	override	TileCoord		GetLastTileCoordinate()
	{
		return AreaInfo.EndCoord;
	}

	/// <summary>
	/// Objects not on the field get NoSetting, and every stacked object gets Furniture_Puton. The
	/// object currently attached in ObjectManager gets the edit-mode layer. Otherwise the layer
	/// follows the kind, with produce and collect-farm objects sharing the floor-furniture layer.
	/// </summary>
	public	override	eLayerKind		GetRoomLayerKind()
	{
		if (SpawnType != eRsSpawnType.Field)
		{
			return eLayerKind.NoSetting;
		}

		if (PutonParent == null)
		{
			if (ObjectManager.instance != null && ObjectManager.instance.attachObject == this)
			{
				return eLayerKind.EditMode_AttachObject;
			}

			switch (ObjectKind)
			{
			case eRsFieldObjectKind.Carpet:				return eLayerKind.Furniture_Carpets;
			case eRsFieldObjectKind.Furniture_Floor:	return eLayerKind.Furniture_Floor;
			case eRsFieldObjectKind.Furniture_Wall:		return eLayerKind.Furniture_Wall;
			case eRsFieldObjectKind.Produce_Static:		return eLayerKind.Furniture_Floor;
			case eRsFieldObjectKind.Produce_Dynamic:	return eLayerKind.Furniture_Floor;
			case eRsFieldObjectKind.CollectFarm:		return eLayerKind.Furniture_Floor;

			default:									return eLayerKind.NoSetting;
			}
		}
		else
		{
			return eLayerKind.Furniture_Puton;
		}
	}

	public	override	TileCoord.eWallKind		GetWallKind()
	{
		return AreaInfo.WallKind;
	}

	/// <summary>
	/// The puton parent serves as the depth parent, so stacked objects are ordered relative to what
	/// they stand on.
	/// </summary>
	public override RsFieldDepthChecker GetParentDepthChecker()
	{
		return PutonParent;
	}

	/// <summary>
	/// Case-insensitive match: any object whose name contains "light", such as "SpotLight_01", is
	/// hidden.
	/// </summary>
	public	override	bool			IsHideRendererByUI(GameObject obj)
	{
		string name = obj.name.ToLower();
		if (name.Contains("light"))
		{
			return true;
		}

		return false;
	}

	public	override	Color	GetSpriteVisibleColor(eVisibleColor kind)
	{
		if (kind == eVisibleColor.Field) return FieldVisibleColor;
		if (kind == eVisibleColor.InGame) return InGameVisibleColor;
		return Color.white;
	}

	/// <summary>
	/// Updates one tint layer and pushes the product of both layers to every sorting info; any
	/// other kind changes neither layer but still reapplies the product.
	/// </summary>
	public	override	void		SetSpriteVisibleColor(eVisibleColor kind, Color newVisibleColor)
	{
		InitSortingOrderInfos();
		Color finalColor;
		if (kind == eVisibleColor.Field) FieldVisibleColor = newVisibleColor;
		else if (kind == eVisibleColor.InGame) InGameVisibleColor = newVisibleColor;
		finalColor = FieldVisibleColor * InGameVisibleColor;

		for (int i = 0; i < underDrawSortingOrderInfos.Length; i++)
		{
			underDrawSortingOrderInfos[i].SetSpriteVisibleColor(finalColor);
		}

		for (int i = 0; i < myDrawSortingOrderInfos.Length; i++)
		{
			myDrawSortingOrderInfos[i].SetSpriteVisibleColor(finalColor);
		}

		for (int i = 0; i < overDrawSortingOrderInfos.Length; i++)
		{
			overDrawSortingOrderInfos[i].SetSpriteVisibleColor(finalColor);
		}
	}

	public virtual	void		SetSpriteActive(bool active)
	{
		mIsSpriteActive = active;
		this.InitSortingOrderInfos();
		
		for (int i = 0; i < underDrawSortingOrderInfos.Length; i++)
		{
			underDrawSortingOrderInfos[i].SetSpriteActive(active, CurrentDrawKind);
		}
		
		for (int i = 0; i < myDrawSortingOrderInfos.Length; i++)
		{
			myDrawSortingOrderInfos[i].SetSpriteActive(active, CurrentDrawKind);
		}
		
		for (int i = 0; i < overDrawSortingOrderInfos.Length; i++)
		{
			overDrawSortingOrderInfos[i].SetSpriteActive(active, CurrentDrawKind);
		}
	}

	/// <summary>
	/// depth is a running counter shared by the whole draw pass. After the base call, the current
	/// value is kept as the skeleton start, and the groups and then the children consume values.
	/// For example, 10 after the base call means start is 10 and the groups begin at 11; if they
	/// and the children leave 15, end is 15 and the next object starts from 16.
	/// </summary>
	public	override	void		SetSpriteDepth(string sortinglayerName, ref int depth)
	{
		if (this.IsIgnoreSetSpriteDepth)
		{
			return;
		}

		// Depth를 더 키우도록 함.
		base.SetSpriteDepth(sortinglayerName, ref depth);

		int	skelSortingStart, skelSortingEnd;
		skelSortingStart = depth;
		depth++;

		// The owner is given the first value after the skeleton start.
		if (OwnerHandler != null)
		{
			OwnerHandler.SettingSortingOrderOnlyValue(sortinglayerName, depth);
		}

		this.InitSortingOrderInfos();

		bool haveParent = (PutonParent != null) ? true : false ;
		// Flat floor furniture on the field, last placed in the floor-furniture layer, draws its
		// own groups in RsSortingLayer.FieldFlat instead of the caller's layer; its children still
		// use the caller's layer.
		if (IsFlatFloor && SpawnType == eRsSpawnType.Field && LastApplyRoomLayerKind == eLayerKind.Furniture_Floor)
		{
			for (int i = 0; i < underDrawSortingOrderInfos.Length; i++)
			{
				underDrawSortingOrderInfos[i].SetSpriteDepth(RsSortingLayer.FieldFlat, ref depth, haveParent);
			}
		
			for (int i = 0; i < myDrawSortingOrderInfos.Length; i++)
			{
				myDrawSortingOrderInfos[i].SetSpriteDepth(RsSortingLayer.FieldFlat, ref depth, haveParent);
			}
		
			for (int i = 0; i < overDrawSortingOrderInfos.Length; i++)
			{
				overDrawSortingOrderInfos[i].SetSpriteDepth(RsSortingLayer.FieldFlat, ref depth, haveParent);
			}
		}
		else
		{
			for (int i = 0; i < underDrawSortingOrderInfos.Length; i++)
			{
				underDrawSortingOrderInfos[i].SetSpriteDepth(sortinglayerName, ref depth, haveParent);
			}
			
			for (int i = 0; i < myDrawSortingOrderInfos.Length; i++)
			{
				myDrawSortingOrderInfos[i].SetSpriteDepth(sortinglayerName, ref depth, haveParent);
			}
			
			for (int i = 0; i < overDrawSortingOrderInfos.Length; i++)
			{
				overDrawSortingOrderInfos[i].SetSpriteDepth(sortinglayerName, ref depth, haveParent);
			}
		}

		
		// Children are sorted only when dirty, then receive depths after all of this object's
		// groups.
		if (mPutonChildArray != null && mPutonChildArray.Length > 0)
		{
			if (mPutonChildIsDirty)
			{
				List<RsFieldObject> temp = new List<RsFieldObject>();
				for (int i = 0; i < mPutonChildArray.Length; i++)
				{
					if (mPutonChildArray[i] != null)
					{
						temp.Add(mPutonChildArray[i]);
					}
				}
				temp.Sort(RsFieldDepthChecker.SortFunc);
				mPutonChildArray = temp.ToArray();
				mPutonChildIsDirty = false;
			}

			for (int i = 0; i < mPutonChildArray.Length; i++)
			{
				mPutonChildArray[i].SetSpriteDepth(sortinglayerName, ref depth);
			}

		}

		skelSortingEnd = depth;
		depth ++;
		if (SkelAnimControl != null)
		{
			SkelAnimControl.SetSpriteDepth(sortinglayerName, skelSortingStart, skelSortingEnd);
		}
	}

	/// <summary>
	/// Follows SetSpriteDepth, but depth arrives by value, so the base call's change to it stays
	/// local and placement accumulates through zPos instead.
	/// </summary>
	public	override	void		SetSpriteZPos(string sortinglayerName, int depth, ref Vector3 zPos)
	{
		if (this.IsIgnoreSetSpriteDepth)
		{
			return;
		}

		// Depth를 더 키우도록 함.
		base.SetSpriteDepth(sortinglayerName, ref depth);

		if (OwnerHandler != null)
		{
			OwnerHandler.SettingSortingOrderOnlyValue(sortinglayerName, depth);
		}

		this.InitSortingOrderInfos();

		for (int i = 0; i < underDrawSortingOrderInfos.Length; i++)
		{
			underDrawSortingOrderInfos[i].SetSpriteZPos(sortinglayerName, depth, ref zPos);
		}
		
		for (int i = 0; i < myDrawSortingOrderInfos.Length; i++)
		{
			myDrawSortingOrderInfos[i].SetSpriteZPos(sortinglayerName, depth, ref zPos);
		}
		
		for (int i = 0; i < overDrawSortingOrderInfos.Length; i++)
		{
			overDrawSortingOrderInfos[i].SetSpriteZPos(sortinglayerName, depth, ref zPos);
		}

		if (mPutonChildArray != null && mPutonChildArray.Length > 0)
		{
			if (mPutonChildIsDirty)
			{
				List<RsFieldObject> temp = new List<RsFieldObject>();
				for (int i = 0; i < mPutonChildArray.Length; i++)
				{
					if (mPutonChildArray[i] != null)
					{
						temp.Add(mPutonChildArray[i]);
					}
				}
				temp.Sort(RsFieldDepthChecker.SortFunc);
				mPutonChildArray = temp.ToArray();
				mPutonChildIsDirty = false;
			}

			for (int i = 0; i < mPutonChildArray.Length; i++)
			{
				mPutonChildArray[i].SetSpriteZPos(sortinglayerName, depth, ref zPos);
			}

		}

		if (SkelAnimControl != null)
		{
			SkelAnimControl.SetSpriteZPos(sortinglayerName, depth, ref zPos);
		}
	}

	/// <summary>
	/// Objects in a lock zone (id above 0) never report a hit.
	/// </summary>
	public	override	bool		RayCast(eRsRayCastKind kind, Ray ray, ref RaycastHit hitInfo)
	{
		if (CurrentLockZoneID > 0)
		{
			return false;
		}

		return base.RayCast(kind, ray, ref hitInfo);
	}

	/// <summary>
	/// Only the over group is tested, from last to first, so later entries win; it uses the infos
	/// built in Awake.
	/// </summary>
	public	override	RsFieldDepthChecker	RayCastOver(eRsRayCastKind kind, Ray ray, ref RaycastHit hitInfo)
	{
		for (int i = overDrawSortingOrderInfos.Length - 1; i >= 0; i--)
		{
			RsFieldDepthChecker	hitChecker	= overDrawSortingOrderInfos[i].RayCastOver(kind, ray, ref hitInfo);
			if (hitChecker != null)
			{
				return hitChecker;
			}
		}
		return null;
	}

	/// <summary>
	/// Plane through three of the puton corners, stored in a reused field.
	/// </summary>
	public	Plane				Field_Plane()
	{					
		Vector3[]	wpt	= this.PutonAreaWorldCorners;
		PutonFieldPlane.Set3Points(wpt[0], wpt[1], wpt[2]);
		return PutonFieldPlane;
	}

	/// <summary>
	/// Local means PutonTrans space; other puton area kinds get Vector3.zero.
	/// </summary>
	public	Vector3				Field_LocalToWorld(float x, float y, float z)
	{
		if (PutonAreaKind == eRsPutonAreaKind.Floor || PutonAreaKind == eRsPutonAreaKind.Wall)
		{
			return PutonTrans.localToWorldMatrix.MultiplyPoint( new Vector3(x, y, z) );
		}
		return Vector3.zero;
	}

	public	Vector3				Field_LocalToWorld(Vector3 localPos)
	{
		if (PutonAreaKind == eRsPutonAreaKind.Floor || PutonAreaKind == eRsPutonAreaKind.Wall)
		{
			return PutonTrans.localToWorldMatrix.MultiplyPoint(localPos);
		}
		return Vector3.zero;
	}

	public	Vector3				Field_WorldToLocal(float x, float y, float z)
	{
		if (PutonAreaKind == eRsPutonAreaKind.Floor || PutonAreaKind == eRsPutonAreaKind.Wall)
		{
			return PutonTrans.worldToLocalMatrix.MultiplyPoint(new Vector3(x, y, z));
		}
		return Vector3.zero;
	}

	public	Vector3				Field_WorldToLocal(Vector3 worldPos)
	{
		if (PutonAreaKind == eRsPutonAreaKind.Floor || PutonAreaKind == eRsPutonAreaKind.Wall)
		{
			return PutonTrans.worldToLocalMatrix.MultiplyPoint(worldPos);
		}
		return Vector3.zero;
	}

	public	Vector3				Field_PlaneWorldPos()
	{
		if (PutonAreaKind == eRsPutonAreaKind.Floor || PutonAreaKind == eRsPutonAreaKind.Wall)
		{
			return PutonTrans.position;
		}
		return Vector3.zero;
	}

	protected	Transform	m_ObjectTransform;
	public Transform cachedTransform
	{
		get
		{
			if (m_ObjectTransform == null)
			{
				m_ObjectTransform = transform;
			}
			return m_ObjectTransform;
		}
	}

	/// <summary>
	/// Setting CurrentDrawKind to Normal reapplies visibility only if it held another value, so on
	/// a fresh instance it does nothing. CalculateAreaInfo runs after FrontSide is set from the
	/// kind.
	/// </summary>
	protected override	void	Awake()
	{
		base.Awake();

		RsFieldObjectPutOn putOn = transform.gameObject.GetComponentInChildren<RsFieldObjectPutOn>(true);
		if (putOn != null)
		{
			InitPutonTransLocalPos = putOn.transform.localPosition;
			InversePutonTransLocalPos = InitPutonTransLocalPos;
			InversePutonTransLocalPos.x *= -1;
		}
		
		mActionCtrls = this.GetComponentsInChildren<RsFieldActionCtrl>();
		// More than one action control marks a multi-seat object; nothing here sets the flag back
		// to false.
		if (mActionCtrls.Length > 1)
		{
			isMultiChair = true;
		}

		// The UI layer marks a preview instance, and every other layer a field placement.
		if (gameObject.layer == RsGameLayer.UI)
		{
			this.SpawnType = eRsSpawnType.UI;
		}
		else
		{
			this.SpawnType = eRsSpawnType.Field;
		}

		if (SkelAnimControl != null)
		{
			SkelAnimControl.OnAwake();
		}

		m_ObjectTransform = transform;

		if (this.ObjectKind == eRsFieldObjectKind.Furniture_Wall)
		{
			this.FrontSide = eRsFrontSide.RIGHT;
		}
		else
		{
			this.FrontSide = eRsFrontSide.LEFT;
		}

		InitSortingOrderInfos();
		this.CalculateAreaInfo();
		CurrentDrawKind = eRsFieldObjectDrawKind.Normal;
	}

	/// <summary>
	/// Hides the upgrade effect if it starts active.
	/// </summary>
	protected	virtual	void	Start()
	{
		if (UpgradeEffectObject != null && UpgradeEffectObject.activeSelf)
		{
			RsUtil.SetActive(UpgradeEffectObject, false);
		}
	}

	/// <summary>
	/// For field objects with children, entries that are null or now point at another parent are
	/// dropped and the array is marked for re-sorting. Each child's RayPosition is then moved to
	/// the world point of its grid coordinate every frame, so children follow this object.
	/// </summary>
	protected	virtual	void	Update()
	{
		if (mPutonChildArray != null && mPutonChildArray.Length > 0 && this.SpawnType == eRsSpawnType.Field)
		{
			bool needRefresh = false;
			for (int i = 0; i < mPutonChildArray.Length; i++)
			{
				if (mPutonChildArray[i] == null || mPutonChildArray[i].PutonParent != this)
				{
					needRefresh = true;
					break;
				}
			}

			if (needRefresh)
			{
				List<RsFieldObject> temp = new List<RsFieldObject>();

				for (int i = 0; i < mPutonChildArray.Length; i++)
				{
					if (mPutonChildArray[i] != null && mPutonChildArray[i].PutonParent == this)
					{
						temp.Add(mPutonChildArray[i]);
					}
				}
				mPutonChildArray = temp.ToArray();
				mPutonChildIsDirty = true;
			}



			for (int i = 0; i < mPutonChildArray.Length; i++)
			{
				if (mPutonChildArray[i] != null)
				{
					mPutonChildArray[i].RayPosition = GetPutonPosByTileCoord(mPutonChildArray[i].MyCoord);
				}
			}
		}


		if (SkelAnimControl != null)
		{
			SkelAnimControl.UpdateEffectTransform();
		}
	}

	/// <summary>
	/// Enabled controls with no attached handler, in a new array on each call.
	/// </summary>
	public	RsFieldActionCtrl[]	GetUsableActionCtrls()
	{
		List<RsFieldActionCtrl> result = new List<RsFieldActionCtrl>();
		for (int i = 0; i < mActionCtrls.Length; i++)
		{
			if (mActionCtrls[i].AttachedHandler == null && mActionCtrls[i].enabled)
			{
				result.Add(mActionCtrls[i]);
			}
		}
		return result.ToArray();
	}

	/// <summary>
	/// With a single entry no random number is drawn; otherwise the index comes from
	/// RsNetRandom.CreateRandomNumber(0, Count).
	/// </summary>
	public RsFieldActionCtrl GetRandomUsableActionCtrl(List<RsFieldActionCtrl> noHandlerList)
	{
		int randNum = noHandlerList.Count == 1 ? 0 : RsNetRandom.CreateRandomNumber(0, noHandlerList.Count);
		return noHandlerList[randNum];
	}

	/// <summary>
	/// Frees every control for reuse, as OnDespawned does.
	/// </summary>
	public	void	InitActionCtrls()
	{
		if (mActionCtrls != null)
		{
			for (int i = 0; i < mActionCtrls.Length; i++)
			{
				if (mActionCtrls[i] != null)
				{
					mActionCtrls[i].AttachedHandler = null;
				}
			}
		}
	}

	public	List<TileCoord>		GetFloorTileCoords()
	{
		return AreaInfo.GetTileCoords(false);
	}

	/// <summary>
	/// Uses the parent's footprint (as RsPlacementObject) when stacked, else its own. Among
	/// walkable tiles around it, picks the smallest squared distance to startCoord, with the first
	/// found winning ties. For example from (0,0), (1,2) at 5 and (2,0) at 4 give (2,0). Outputs
	/// are left as given if none is walkable.
	/// </summary>
	public	void		FindNearSurroundCoord(eRsWalkableKind walkableKind, TileCoord startCoord, ref TileCoord nearCoord, ref bool findNearCoord)
	{
		List<TileCoord> floorTileCoords = null;
		if (PutonParent != null)
		{
			RsPlacementObject		parent		= PutonParent as RsPlacementObject;
			floorTileCoords = parent.GetFloorTileCoords();
		}
		else
		{
			floorTileCoords = this.GetFloorTileCoords();
		}

		if (floorTileCoords == null)
		{
			return;
		}


		List<TileCoord>	surroundCoords = RsFieldTileMgr.Get.PathFinder.GetSurroundTileCoords(walkableKind, floorTileCoords, true);

		// 측면 체크
		if (surroundCoords.Count > 0)
		{
			// Starting at int.MaxValue lets the first walkable tile always win.
			int findNearCoordSqrDis = int.MaxValue;
			for (int i = 0; i < surroundCoords.Count; i++)
			{
				TileCoord	checkCoord	= surroundCoords[i];
				if (RsFieldTileMgr.Get.PathFinder.IsWalkable(walkableKind, checkCoord))
				{
					int dis	= checkCoord.SqrMagnitude(startCoord);
					if (findNearCoordSqrDis > dis)
					{
						nearCoord			= checkCoord;
						findNearCoordSqrDis	= dis;
						findNearCoord = true;
					}
				}
			}

			// 바로 근접한게 아니라면,
			if (!findNearCoord)
			{
				for (int i = 0; i < surroundCoords.Count; i++)
				{
					TileCoord	checkCoord	= surroundCoords[i];
					if (RsFieldTileMgr.Get.PathFinder.IsWalkable(walkableKind, checkCoord))
					{
						int dis	= checkCoord.SqrMagnitude(startCoord);
						if (findNearCoordSqrDis > dis)
						{
							nearCoord			= checkCoord;
							findNearCoordSqrDis	= dis;
						}
					}
				}

			}

		}
	}

	/// <summary>
	/// Hits the puton plane, floors the local hit to tile indices and succeeds only inside
	/// PutonAreaInfo. resultCoord is written even when that check fails, but not when the plane is
	/// missed.
	/// </summary>
	public	bool			RayCastPutonArea(Ray ray, bool wallMousePick, ref TileCoord resultCoord)
	{
		if (PutonAreaKind != eRsPutonAreaKind.Floor && PutonAreaKind != eRsPutonAreaKind.Wall)
		{
			return false;
		}

		Vector3	hitPos		= Vector3.zero;
		float	distance	= 0.0f;
		if (Field_Plane().Raycast(ray, out distance))
		{
			hitPos		= ray.GetPoint(distance);
			Vector3 local = Field_WorldToLocal(hitPos);
			resultCoord.x = Mathf.FloorToInt(local.x / Constants.TILE_SIZE_X);
			resultCoord.y = Mathf.FloorToInt(local.y / Constants.TILE_SIZE_Y);
			if (PutonAreaInfo.CheckInArea(resultCoord, wallMousePick))
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Only dynamic produce turns here: facing left means unflipped.
	/// </summary>
	public override void SettingDirLeftByLocalScale(bool isDirLeft)
	{
		if (this.ObjectKind == eRsFieldObjectKind.Produce_Dynamic)
		{
			this.IsFlip = !isDirLeft;
		}
	}
#endregion
}
