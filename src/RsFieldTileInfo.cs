/*
 * Holds one grid tile's state: three status bitmasks (the serialized base Status plus StatusByArea
 * and StatusByObject, which are not serialized and are filled at runtime), its grid coordinate and
 * its four world-space corners. SettingRectPos fills the coordinate and corners, and position and
 * DepthPriority return defaults until it runs. The walkable, farm and room-floor properties pass
 * the tile's three masks to static Check methods, which callers can also use on masks with no
 * tile. IsCheckPlaceOption and IsCheckExportPlaceable test Status OR'ed with StatusByArea, and
 * read the object mask only when asked.
 */
using System;
using UnityEngine;

[Serializable]
public class RsFieldTileInfo
{
	/// <summary>
	/// Both corner arrays start as four zero vectors, so position is Vector3.zero until
	/// SettingRectPos runs.
	/// </summary>
	public RsFieldTileInfo()
	{
		this.RectPosUseZ = new Vector3[4];
		this.RectPosUseZ[0] = default(Vector3);
		this.RectPosUseZ[1] = default(Vector3);
		this.RectPosUseZ[2] = default(Vector3);
		this.RectPosUseZ[3] = default(Vector3);
		this.RectPosUnUseZ = new Vector3[4];
		this.RectPosUnUseZ[0] = default(Vector3);
		this.RectPosUnUseZ[1] = default(Vector3);
		this.RectPosUnUseZ[2] = default(Vector3);
		this.RectPosUnUseZ[3] = default(Vector3);
	}

	/// <summary>
	/// Corner 0 is the (x1,y1) corner after transform, with its z replaced by the forced value.
	/// </summary>
	public Vector3 position
	{
		get
		{
			return this.RectPosUnUseZ[0];
		}
	}

	/// <summary>
	/// Sum of grid axes, e.g. coordinate (3,5) gives 8, so tiles on the same anti-diagonal share a
	/// priority.
	/// </summary>
	public int DepthPriority
	{
		get
		{
			return this.coordinate.x + this.coordinate.y;
		}
	}

	/// <summary>
	/// Every bit of status must be set in the area mask; a multi-bit status needs all its bits, and
	/// passing 0 returns true.
	/// </summary>
	public bool IsStatusByArea(eRsTileStatus status)
	{
		return (this.StatusByArea & status) == status;
	}

	public bool IsWalkableChar
	{
		get
		{
			return RsFieldTileInfo.CheckWalkableChar(this.Status, this.StatusByArea, this.StatusByObject);
		}
	}

	public bool IsWalkableFieldObj
	{
		get
		{
			return RsFieldTileInfo.CheckWalkableFieldObj(this.Status, this.StatusByArea, this.StatusByObject);
		}
	}

	/// <summary>
	/// Any kind other than FieldObject uses the character rule.
	/// </summary>
	public bool IsWalkable(eRsWalkableKind kind)
	{
		return (kind != eRsWalkableKind.FieldObject) ? this.IsWalkableChar : this.IsWalkableFieldObj;
	}

	public bool IsCollectFarmPos
	{
		get
		{
			return RsFieldTileInfo.CheckCollectFarmPos(this.Status, this.StatusByArea, this.StatusByObject);
		}
	}

	public bool IsRoomFloor
	{
		get
		{
			return RsFieldTileInfo.CheckRoomFloor(this.Status, this.StatusByArea, this.StatusByObject);
		}
	}

	/// <summary>
	/// Order matters: out-of-bounds in any mask, area MovableNot and any zone lock reject first.
	/// Door or Stair in the area mask then return true before the object and wall tests, so an
	/// object flag on a door or stair tile does not block a character.
	/// </summary>
	public static bool CheckWalkableChar(eRsTileStatus statusBase, eRsTileStatus statusArea, eRsTileStatus statusObject)
	{
		if ((statusBase & RsFieldTileInfo.checkOutOf) != (eRsTileStatus)0)
		{
			return false;
		}
		if ((statusArea & RsFieldTileInfo.checkOutOf) != (eRsTileStatus)0)
		{
			return false;
		}
		if ((statusObject & RsFieldTileInfo.checkOutOf) != (eRsTileStatus)0)
		{
			return false;
		}
		if ((statusArea & eRsTileStatus.MovableNot) != (eRsTileStatus)0)
		{
			return false;
		}
		// Computed here but only consulted after the door and stair early returns.
		bool hasFieldObject = (statusObject & RsFieldTileInfo.checkFieldObjectPlace) != (eRsTileStatus)0;
		if ((statusArea & RsFieldTileInfo.checkLock) != (eRsTileStatus)0)
		{
			return false;
		}
		if ((statusArea & eRsTileStatus.Door) == eRsTileStatus.Door)
		{
			return true;
		}
		if ((statusArea & eRsTileStatus.Stair) == eRsTileStatus.Stair)
		{
			return true;
		}
		if (hasFieldObject)
		{
			return false;
		}
		if ((statusArea & RsFieldTileInfo.checkAreaWall) != (eRsTileStatus)0)
		{
			return false;
		}
		// Side flags block unless the area also has a room flag; walls were rejected above, so
		// only RoomFloor can rescue it. E.g. RoomFloorSide alone fails, RoomFloor|RoomFloorSide
		// passes.
		if ((statusArea & RsFieldTileInfo.checkAreaRoom) == (eRsTileStatus)0 && (statusArea & RsFieldTileInfo.checkAreaRoomSide) != (eRsTileStatus)0)
		{
			return false;
		}
		if ((statusArea & RsFieldTileInfo.checkAreaOther) != (eRsTileStatus)0)
		{
			return false;
		}
		// Final gate: the base mask must carry Walkable, which new tiles have by default.
		return (statusBase & eRsTileStatus.Walkable) == eRsTileStatus.Walkable;
	}

	/// <summary>
	/// Stricter than the character rule: doors, stairs, any room flag and any side flag all reject,
	/// so field objects move only outside rooms and their borders.
	/// </summary>
	public static bool CheckWalkableFieldObj(eRsTileStatus statusBase, eRsTileStatus statusArea, eRsTileStatus statusObject)
	{
		if ((statusBase & RsFieldTileInfo.checkOutOf) != (eRsTileStatus)0)
		{
			return false;
		}
		if ((statusArea & RsFieldTileInfo.checkOutOf) != (eRsTileStatus)0)
		{
			return false;
		}
		if ((statusObject & RsFieldTileInfo.checkOutOf) != (eRsTileStatus)0)
		{
			return false;
		}
		if ((statusArea & eRsTileStatus.MovableNot) != (eRsTileStatus)0)
		{
			return false;
		}
		bool hasFieldObject = (statusObject & RsFieldTileInfo.checkFieldObjectPlace) != (eRsTileStatus)0;
		if ((statusArea & RsFieldTileInfo.checkLock) != (eRsTileStatus)0)
		{
			return false;
		}
		if ((statusArea & eRsTileStatus.Door) == eRsTileStatus.Door)
		{
			return false;
		}
		if ((statusArea & eRsTileStatus.Stair) == eRsTileStatus.Stair)
		{
			return false;
		}
		if (hasFieldObject)
		{
			return false;
		}
		if ((statusArea & RsFieldTileInfo.checkAreaRoom) != (eRsTileStatus)0)
		{
			return false;
		}
		if ((statusArea & RsFieldTileInfo.checkAreaRoomSide) != (eRsTileStatus)0)
		{
			return false;
		}
		if ((statusArea & RsFieldTileInfo.checkAreaOther) != (eRsTileStatus)0)
		{
			return false;
		}
		return (statusBase & eRsTileStatus.Walkable) == eRsTileStatus.Walkable;
	}

	/// <summary>
	/// Adds the PlaceableNot test but has no lock, door or stair tests; any object room flag, area
	/// room flag or side flag rejects.
	/// </summary>
	public static bool CheckCollectFarmPos(eRsTileStatus statusBase, eRsTileStatus statusArea, eRsTileStatus statusObject)
	{
		if ((statusBase & RsFieldTileInfo.checkOutOf) != (eRsTileStatus)0)
		{
			return false;
		}
		if ((statusArea & RsFieldTileInfo.checkOutOf) != (eRsTileStatus)0)
		{
			return false;
		}
		if ((statusObject & RsFieldTileInfo.checkOutOf) != (eRsTileStatus)0)
		{
			return false;
		}
		if ((statusArea & eRsTileStatus.MovableNot) != (eRsTileStatus)0)
		{
			return false;
		}
		if ((statusArea & eRsTileStatus.PlaceableNot) != (eRsTileStatus)0)
		{
			return false;
		}
		if ((statusObject & RsFieldTileInfo.checkFieldObjectPlace) != (eRsTileStatus)0)
		{
			return false;
		}
		if ((statusArea & RsFieldTileInfo.checkAreaRoom) != (eRsTileStatus)0)
		{
			return false;
		}
		if ((statusArea & RsFieldTileInfo.checkAreaRoomSide) != (eRsTileStatus)0)
		{
			return false;
		}
		return (statusBase & eRsTileStatus.Walkable) == eRsTileStatus.Walkable;
	}

	/// <summary>
	/// Only the out-of-bounds, MovableNot and Stair tests apply; any Stair bit, not the full flag,
	/// rejects.
	/// </summary>
	public static bool CheckRoomFloor(eRsTileStatus statusBase, eRsTileStatus statusArea, eRsTileStatus statusObject)
	{
		if ((statusBase & RsFieldTileInfo.checkOutOf) != (eRsTileStatus)0)
		{
			return false;
		}
		if ((statusArea & RsFieldTileInfo.checkOutOf) != (eRsTileStatus)0)
		{
			return false;
		}
		if ((statusObject & RsFieldTileInfo.checkOutOf) != (eRsTileStatus)0)
		{
			return false;
		}
		if ((statusArea & eRsTileStatus.MovableNot) != (eRsTileStatus)0)
		{
			return false;
		}
		if ((statusArea & eRsTileStatus.Stair) != (eRsTileStatus)0)
		{
			return false;
		}
		return (statusBase & eRsTileStatus.Walkable) == eRsTileStatus.Walkable;
	}

	/// <summary>
	/// Corners go in order (x1,y1), (x1,y2), (x2,y2), (x2,y1) at local z 0. E.g. identity matrix,
	/// x1=y1=0, x2=y2=1, forceZValue 5 gives RectPosUseZ[2]=(1,1,0) and RectPosUnUseZ[2]=(1,1,5).
	/// Writes into the existing arrays, which need length 4.
	/// </summary>
	public void SettingRectPos(int coordx, int coordy, float x1, float y1, float x2, float y2, Matrix4x4 localToWorld, float forceZValue)
	{
		this.coordinate.x = coordx;
		this.coordinate.y = coordy;
		this.RectPosUseZ[0] = localToWorld.MultiplyPoint(new Vector3(x1, y1, 0f));
		this.RectPosUseZ[1] = localToWorld.MultiplyPoint(new Vector3(x1, y2, 0f));
		this.RectPosUseZ[2] = localToWorld.MultiplyPoint(new Vector3(x2, y2, 0f));
		this.RectPosUseZ[3] = localToWorld.MultiplyPoint(new Vector3(x2, y1, 0f));
		// Copy the transformed corners, then overwrite only z, so x and y match RectPosUseZ
		// exactly.
		this.RectPosUnUseZ[0] = this.RectPosUseZ[0];
		this.RectPosUnUseZ[1] = this.RectPosUseZ[1];
		this.RectPosUnUseZ[2] = this.RectPosUseZ[2];
		this.RectPosUnUseZ[3] = this.RectPosUseZ[3];
		this.RectPosUnUseZ[0].z = forceZValue;
		this.RectPosUnUseZ[1].z = forceZValue;
		this.RectPosUnUseZ[2].z = forceZValue;
		this.RectPosUnUseZ[3].z = forceZValue;
	}

	/// <summary>
	/// First, when withStatusByObject is set, rejects tiles already occupied for that slot; then
	/// applies wall rules or ground rules by the IsWall option.
	/// </summary>
	public bool IsCheckPlaceOption(eRsPlaceOption placeOption, TileCoord.eWallKind wallKind, bool withStatusByObject)
	{
		// Object flags are kept out of the combined mask so they only matter through the occupancy
		// check above.
		eRsTileStatus combined = this.Status | this.StatusByArea;
		if (withStatusByObject)
		{
			bool isCarpet = (placeOption & eRsPlaceOption.IsCarpet) == eRsPlaceOption.IsCarpet;
			// Carpets are blocked only by another carpet; other centre objects are blocked by any
			// object room floor or wall flag.
			if (wallKind == TileCoord.eWallKind.Center)
			{
				if (isCarpet)
				{
					if ((this.StatusByObject & eRsTileStatus.Carpet) == eRsTileStatus.Carpet)
					{
						return false;
					}
				}
				else if ((this.StatusByObject & RsFieldTileInfo.checkFieldObjectPlace) != (eRsTileStatus)0)
				{
					return false;
				}
			}
			else if (wallKind == TileCoord.eWallKind.Left)
			{
				if ((this.StatusByObject & eRsTileStatus.RoomWallLeft) == eRsTileStatus.RoomWallLeft)
				{
					return false;
				}
			}
			else if ((this.StatusByObject & eRsTileStatus.RoomWallRight) == eRsTileStatus.RoomWallRight)
			{
				return false;
			}
		}
		// Wall placement: the tile must be in bounds, walkable, placeable, not a bare side tile,
		// and carry the wall bit matching Left or Right.
		if ((placeOption & eRsPlaceOption.IsWall) == eRsPlaceOption.IsWall)
		{
			if ((combined & eRsTileStatus.OutOfLimit) == eRsTileStatus.OutOfLimit)
			{
				return false;
			}
			if ((combined & eRsTileStatus.OutOfRange) == eRsTileStatus.OutOfRange)
			{
				return false;
			}
			if ((combined & eRsTileStatus.Walkable) != eRsTileStatus.Walkable)
			{
				return false;
			}
			if ((combined & eRsTileStatus.PlaceableNot) == eRsTileStatus.PlaceableNot)
			{
				return false;
			}
			if ((combined & RsFieldTileInfo.checkAreaRoom) == (eRsTileStatus)0 && (combined & RsFieldTileInfo.checkAreaRoomSide) != (eRsTileStatus)0)
			{
				return false;
			}
			if (wallKind != TileCoord.eWallKind.Center)
			{
				if (wallKind == TileCoord.eWallKind.Left && (combined & eRsTileStatus.RoomWallLeft) != eRsTileStatus.RoomWallLeft)
				{
					return false;
				}
				if (wallKind == TileCoord.eWallKind.Right && (combined & eRsTileStatus.RoomWallRight) != eRsTileStatus.RoomWallRight)
				{
					return false;
				}
			}
			if ((combined & eRsTileStatus.UnUsable) == eRsTileStatus.UnUsable)
			{
				return false;
			}
			// Zone locks are enforced only while playing, so in the editor locked tiles pass.
			if (Application.isPlaying)
			{
				if ((combined & eRsTileStatus.LockByZone) == eRsTileStatus.LockByZone)
				{
					return false;
				}
				// A right-side lock blocks only when the tile lacks a left wall bit; the next test
				// mirrors it.
				if ((combined & eRsTileStatus.LockByZoneRight) == eRsTileStatus.LockByZoneRight && (combined & eRsTileStatus.RoomWallLeft) == (eRsTileStatus)0)
				{
					return false;
				}
				if ((combined & eRsTileStatus.LockByZoneLeft) == eRsTileStatus.LockByZoneLeft && (combined & eRsTileStatus.RoomWallRight) == (eRsTileStatus)0)
				{
					return false;
				}
			}
			if ((combined & eRsTileStatus.Door) == eRsTileStatus.Door)
			{
				return false;
			}
			// Stair tiles accept only items whose options include IsStair.
			bool isStair = (placeOption & eRsPlaceOption.IsStair) == eRsPlaceOption.IsStair;
			if ((combined & eRsTileStatus.Stair) == eRsTileStatus.Stair && !isStair)
			{
				return false;
			}
			bool isWallLeft = (combined & eRsTileStatus.RoomWallLeft) == eRsTileStatus.RoomWallLeft;
			bool isWallRight = (combined & eRsTileStatus.RoomWallRight) == eRsTileStatus.RoomWallRight;
			// Succeeds only on a tile with a wall bit; a Center wall item on a tile with no wall
			// bit falls through to the final false.
			if (isWallLeft && (placeOption & eRsPlaceOption.IsWall) == eRsPlaceOption.IsWall)
			{
				return true;
			}
			if (isWallRight && (placeOption & eRsPlaceOption.IsWall) == eRsPlaceOption.IsWall)
			{
				return true;
			}
		}
		else
		{
			// Non-wall placement: any wall bit rejects, then the same bounds, walkable, placeable,
			// side, door and stair tests as for walls.
			if ((combined & eRsTileStatus.OutOfLimit) == eRsTileStatus.OutOfLimit)
			{
				return false;
			}
			if ((combined & eRsTileStatus.OutOfRange) == eRsTileStatus.OutOfRange)
			{
				return false;
			}
			if ((combined & eRsTileStatus.UnUsable) == eRsTileStatus.UnUsable)
			{
				return false;
			}
			if ((combined & eRsTileStatus.RoomWallRight) == eRsTileStatus.RoomWallRight)
			{
				return false;
			}
			if ((combined & eRsTileStatus.RoomWallLeft) == eRsTileStatus.RoomWallLeft)
			{
				return false;
			}
			if ((combined & eRsTileStatus.Walkable) != eRsTileStatus.Walkable)
			{
				return false;
			}
			if ((combined & eRsTileStatus.PlaceableNot) == eRsTileStatus.PlaceableNot)
			{
				return false;
			}
			if ((combined & RsFieldTileInfo.checkAreaRoom) == (eRsTileStatus)0 && (combined & RsFieldTileInfo.checkAreaRoomSide) != (eRsTileStatus)0)
			{
				return false;
			}
			if ((combined & eRsTileStatus.Door) == eRsTileStatus.Door)
			{
				return false;
			}
			bool isStairOption = (placeOption & eRsPlaceOption.IsStair) == eRsPlaceOption.IsStair;
			if ((combined & eRsTileStatus.Stair) == eRsTileStatus.Stair && !isStairOption)
			{
				return false;
			}
			if (Application.isPlaying)
			{
				if ((combined & eRsTileStatus.LockByZone) == eRsTileStatus.LockByZone)
				{
					return false;
				}
				if ((combined & eRsTileStatus.LockByZoneRight) == eRsTileStatus.LockByZoneRight && (combined & eRsTileStatus.RoomWallLeft) != (eRsTileStatus)0)
				{
					return false;
				}
				if ((combined & eRsTileStatus.LockByZoneLeft) == eRsTileStatus.LockByZoneLeft && (combined & eRsTileStatus.RoomWallRight) != (eRsTileStatus)0)
				{
					return false;
				}
			}
			// Terrain class decides the result; Forest is not excluded from ground, so a
			// forest-only tile passes with either IsGround or IsForest.
			bool isRoomFloor = (combined & eRsTileStatus.RoomFloor) == eRsTileStatus.RoomFloor;
			bool isFishery = (combined & eRsTileStatus.Fishery) == eRsTileStatus.Fishery;
			bool isBeach = (combined & eRsTileStatus.Beach) == eRsTileStatus.Beach;
			bool isForest = (combined & eRsTileStatus.Forest) == eRsTileStatus.Forest;
			bool isGround = !isRoomFloor && !isFishery && !isBeach;
			if (isRoomFloor && (placeOption & eRsPlaceOption.IsFloor) == eRsPlaceOption.IsFloor)
			{
				return true;
			}
			if (isGround && (placeOption & eRsPlaceOption.IsGround) == eRsPlaceOption.IsGround)
			{
				return true;
			}
			if (isBeach && (placeOption & eRsPlaceOption.IsBeach) == eRsPlaceOption.IsBeach)
			{
				return true;
			}
			if (isForest && (placeOption & eRsPlaceOption.IsForest) == eRsPlaceOption.IsForest)
			{
				return true;
			}
			if (isFishery && (placeOption & eRsPlaceOption.IsFishery) == eRsPlaceOption.IsFishery)
			{
				return true;
			}
			// None of the tile's terrain kinds matched the item's options.
			return false;
		}
		return false;
	}

	/// <summary>
	/// Same bounds, walkable, placeable, unusable and door gates as placement, with no side, lock
	/// or terrain tests, and any stair tile rejects.
	/// </summary>
	public bool IsCheckExportPlaceable()
	{
		eRsTileStatus combined = this.Status | this.StatusByArea;
		if ((combined & eRsTileStatus.OutOfLimit) == eRsTileStatus.OutOfLimit)
		{
			return false;
		}
		if ((combined & eRsTileStatus.OutOfRange) == eRsTileStatus.OutOfRange)
		{
			return false;
		}
		if ((combined & eRsTileStatus.Walkable) != eRsTileStatus.Walkable)
		{
			return false;
		}
		if ((combined & eRsTileStatus.PlaceableNot) == eRsTileStatus.PlaceableNot)
		{
			return false;
		}
		if ((combined & eRsTileStatus.UnUsable) == eRsTileStatus.UnUsable)
		{
			return false;
		}
		if ((combined & eRsTileStatus.Door) == eRsTileStatus.Door)
		{
			return false;
		}
		if ((combined & eRsTileStatus.Stair) == eRsTileStatus.Stair)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Not serialized, so it is empty after load until runtime code sets it.
	/// </summary>
	[NonSerialized]
	public eRsTileStatus StatusByArea;

	[NonSerialized]
	public eRsTileStatus StatusByObject;

	/// <summary>
	/// Defaults to Walkable, so a fresh tile with empty area and object masks passes the walkable
	/// checks.
	/// </summary>
	public eRsTileStatus Status = eRsTileStatus.Walkable;

	[NonSerialized]
	public TileCoord coordinate = default(TileCoord);

	/// <summary>
	/// The constructor replaces these arrays, and SettingRectPos fills them.
	/// </summary>
	[NonSerialized]
	public Vector3[] RectPosUseZ = new Vector3[4];

	[NonSerialized]
	public Vector3[] RectPosUnUseZ = new Vector3[4];

	/// <summary>
	/// These masks are static and shared by every tile and every Check method, so assigning one
	/// changes all results.
	/// </summary>
	public static eRsTileStatus checkOutOf = eRsTileStatus.OutOfLimit | eRsTileStatus.OutOfRange;

	/// <summary>
	/// Same bits as checkAreaRoom, but applied to the object mask to mean the slot is occupied.
	/// </summary>
	public static eRsTileStatus checkFieldObjectPlace = eRsTileStatus.RoomFloor | eRsTileStatus.RoomWallLeft | eRsTileStatus.RoomWallRight;

	public static eRsTileStatus checkAreaRoom = eRsTileStatus.RoomFloor | eRsTileStatus.RoomWallLeft | eRsTileStatus.RoomWallRight;

	public static eRsTileStatus checkAreaWall = eRsTileStatus.RoomWallLeft | eRsTileStatus.RoomWallRight;

	/// <summary>
	/// Border tiles around rooms and outside walls; the walkable rules reject them unless a room
	/// flag is also present.
	/// </summary>
	public static eRsTileStatus checkAreaRoomSide = eRsTileStatus.RoomFloorSide | eRsTileStatus.RoomWallLeftSide | eRsTileStatus.RoomWallRightSide | eRsTileStatus.OutsideWall;

	public static eRsTileStatus checkAreaOther = eRsTileStatus.Mine | eRsTileStatus.UnUsable;

	/// <summary>
	/// Any of the three zone locks makes the walkable checks fail.
	/// </summary>
	public static eRsTileStatus checkLock = eRsTileStatus.LockByZone | eRsTileStatus.LockByZoneLeft | eRsTileStatus.LockByZoneRight;
}
