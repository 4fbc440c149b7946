using UnityEngine;
using System;

[Serializable]
public class Tile 
{
	public TileType 		tileType = TileType.FLOOR;
	public string 			spriteName = string.Empty;

	public int 				tileNumber;
	public Vector2 			size;
	public Vector3	 		position;
	public TileCoord 		coordinate;
	public int				spriteDepth;
	public bool				isItemOn;		// 타일에 아이템이 올라가 있는지 체크
	public bool				isCanPutOnObejct;	// 타일 위에 구조물을 설치할 수 있는지 여부
	public bool				isCarpetOn;		// 타일 위에 카펫이 올려져 있는지 체크

	public GameObject		onObject;       // 타일위에 올려진 물건
	public GameObject		onCarpetObject;	// 타일위에 올려져 있는 카펫
	public double					ownItemId;		// object와 연결되어 있는 아이템 ID
	
	
	protected bool			isPressFloor;
	protected TileCoord		mFloorCoordinate;

	public TileCoord FloorCoordinate
	{
		get
		{
			return mFloorCoordinate;
		}
		set
		{
			mFloorCoordinate = value;
		}
	}
	
	/// <summary>
	/// Only a placed object blocks walking; carpets and isItemOn are ignored here.
	/// </summary>
	public bool IsWalkable
	{
		get
		{
			if( null != onObject )
				return false;
			return true;
		}
	}
}
