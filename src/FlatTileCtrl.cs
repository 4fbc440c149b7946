/*
 * Draws the flat footprint tile under a placed object. SetFlatTile takes the footprint for an
 * object kind and size, caching it in a static dictionary. From that footprint it shapes both the
 * sprite quad and a trigger polygon. SetTileColor picks the resting colour from item data. The
 * other colour setters switch the tile between that colour and the edit-mode colours. Drag and
 * zoom gestures on the tile go to the camera.
 */
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlatTileCtrl : RsFieldDepthChecker
{
	// DEBUG Instantiate 갯수 세기
	public static int Make_Count = 0;

	public RsTk2dFieldSprite tile;
	
	/// <summary>
	/// Held weakly, so the getter returns null if nothing was set or the target was collected. The
	/// setter replaces the reference only for a different object, and null clears it.
	/// </summary>
	protected WeakReference mWeakfurniture;
	public RsPlacementObject furniture {
		get {
			if(mWeakfurniture != null && mWeakfurniture.Target != null)
			{					
				return mWeakfurniture.Target as RsPlacementObject;
			}
			return null;
		}
		
		set {
			if(value != null)
			{
				if(mWeakfurniture==null || furniture!=value)
				{
					mWeakfurniture = new WeakReference(value);
				}
				else
				{
					var o = mWeakfurniture.Target as RsPlacementObject;
					if(o!=value)
					{
						mWeakfurniture = new WeakReference(value);	
					}
				}
			}
			else
			{
				mWeakfurniture = null;
			}
		}
	}
	/// <summary>
	/// Shared by every tile and created lazily in GetFieldAreaInfo.
	/// </summary>
	public static Dictionary<FlatTileAreaInfoKey, RsFieldAreaInfo> AreaInfoDic;
    eLayerKind layerKind = eLayerKind.FlatTile;	
	
	Color originColor;

	PolygonCollider2D MyCollider;
	public Vector3[] positionForArrow;
	/// <summary>
	/// SetTileColor only ever clears this, whenever the resting colour has zero alpha.
	/// </summary>
	public bool ableFlatMode = true;//진입가능한 영역이라면 true, 아니면 false... 

	#region override function
	
	public override eLayerKind GetRoomLayerKind()
	{
		return layerKind;
	}

    public void SetLayerKind(eLayerKind kind)
    {
        this.layerKind = kind;
    }
	
	/// <summary>
	/// Post-increment: the tile takes the current depth and the caller's counter moves on by one,
	/// for example 10 becomes 11. Tutorial-arrow tiles leave depth untouched.
	/// </summary>
	public override void SetSpriteDepth( string sortinglayerName, ref int depth)
	{ 
		if(false == IsForTutorialArrow)
		{
			tile.SortingLayerName = sortinglayerName;
			tile.SortingOrder = depth++;
		}
	}

	public override void SetSpriteZPos( string sortinglayerName, int depth, ref Vector3 zPos)
	{
		if(false == IsForTutorialArrow)
		{
			tile.SortingLayerName = sortinglayerName; 
			tile.SortingOrder = depth; 
		}
	}
	
	public bool IsForTutorialArrow = false; //튜토리얼 화살표를 위한 바닥타일인지 여부
	
	#endregion

	public static int Debug_Count = 0;

	protected override void Awake ()
	{	// DEGUG_COUNT
		Debug_Count++;
		base.Awake ();

		CurrentRoomLayerKind = RsFieldDepthChecker.eLayerKind.FlatTile;
        
        // With no tile, the drag and zoom handlers are never hooked.
        if(tile!=null){
			tile.dragHandler += FurnitureDragHandler;
			tile.zoomHandler += ZoomHandler;
			tile.SortingLayerName = "Carpet";
		}

		// Needs a PolygonCollider2D on the same object.
		MyCollider = gameObject.GetComponent<PolygonCollider2D>();
		MyCollider.isTrigger = true;

		// One buffer reused by GetColliderBounds, so an earlier returned array changes on the next
		// call.
		positionForArrow = new Vector3[4];
	}

	protected override void OnDestroy()
	{	// DEGUG_COUNT
		base.OnDestroy();
		Debug_Count--;
	}
	
	/// <summary>
	/// Axis-aligned box corners in the order bottom-left, bottom-right, top-right, top-left, all at
	/// min z. For example, min (0,0) and max (4,2) give (0,0), (4,0), (4,2), (0,2).
	/// </summary>
	public Vector3[] GetColliderBounds () 
	{
		Vector3 a = MyCollider.bounds.min;
		Vector3 b = new Vector3 (a.x, MyCollider.bounds.max.y, a.z);
		Vector3 c = MyCollider.bounds.max;
		Vector3 d = new Vector3 (MyCollider.bounds.max.x, a.y, a.z);
		positionForArrow [0] = a;
		positionForArrow [1] = d;
		positionForArrow [2] = c;
		positionForArrow [3] = b;

		return positionForArrow;
	}

	/// <summary>
	/// Does nothing when MyTileMgr is null. The wall flag for corner lookup comes from WallKind.
	/// </summary>
	public void SetFlatTile( eRsFieldObjectKind objectKind, int width, int height )
	{
		if(MyTileMgr != null)
		{
			var fieldAreaInfo = GetFieldAreaInfo(objectKind, width, height);

			var bounds = MyTileMgr.GetAreaWorldCorners( (fieldAreaInfo.WallKind != TileCoord.eWallKind.None), fieldAreaInfo.StartCoord, fieldAreaInfo.EndCoord, 1, true);
			// The sprite swaps corners 2 and 3 of GetAreaWorldCorners. The collider then swaps
			// them back, so its polygon follows the original corner order 0, 1, 2, 3.
			tile.RectPoints[0] = bounds[0]; 
			tile.RectPoints[1] = bounds[1]; 
			tile.RectPoints[2] = bounds[3]; 
			tile.RectPoints[3] = bounds[2];

			tile.SetFlatTileInfo((fieldAreaInfo.AreaKind == eRsFieldAreaKind.Wall) ? true : false, tile.RectPoints, tile.UVScale, width, height);
			
			
			//--------------------
			// 콜라이더 영역 지정
			//--------------------
			Vector2[] rectByCorrecttOrder = new Vector2[] {(Vector2)tile.RectPoints[0], (Vector2)tile.RectPoints[1], (Vector2)tile.RectPoints[3], (Vector2)tile.RectPoints[2] };
			MyCollider.points = rectByCorrecttOrder;
		}
	}

	public void SetTileColor(CDFieldObject fur)
	{
		if (fur != null)
		{
			originColor = GetFloorItemFlatColor(fur.ItemData);
			
			// Floor items whose floor type is AVAILABLE get a fully transparent tile.
			if ( fur.ItemData.PlaceLocate == Type_ItemPlaceLocateType.FLOORTYPE && 
			     fur.ItemData.FloorType == Type_ItemFloorType.AVAILABLE )	
			{
				originColor.a = 0.0f;
			}
			
			SetColor(originColor);
			

			//진입가능한 바닥타일인지 여부를 체크... 
			if (originColor.a == 0.0f) 
			{
				ableFlatMode = false;
			}
		}
	}
	
	/// <summary>
	/// Requires ObjectManager.instance to exist.
	/// </summary>
	public Color GetFloorItemFlatColor( ZenteDex.GameData.DBC_ItemData data )
	{
		return ObjectManager.instance.GetFlatTileColor( data );
	}

	public void SetAngle( Vector3 angle )
	{
		transform.eulerAngles = angle;
	}

	public void SetColor( Color color )
	{
		tile.color = color;
	}

	#region Drag & Zoom & Drop
	
	/// <summary>
	/// Always pans the camera, whatever the edit state.
	/// </summary>
	public void FurnitureDragHandler( Vector2 delta )
	{
		CameraCtrl.instance.OnDragCamera(delta);
	}

	/// <summary>
	/// iPhone and Android use OnZoom. Every other platform treats the delta as a scroll.
	/// </summary>
	public void ZoomHandler( float delta )
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			CameraCtrl.instance.OnZoom(delta);
		}
		else
		{
			CameraCtrl.instance.OnScroll(delta);
		}
	}
	
	#endregion
	
	//---------
	// 색 셋팅
	//---------
	public void SetOriginColor()
	{
		SetColor(originColor);
	}
	
	public void SetEditModeColor()
	{
		SetColor(ObjectManager.instance.SystemColor_Possible);
	}
	
	public void SetDisableColor()
	{
		SetColor(ObjectManager.instance.SystemColor_Impossible);
	}

	/// <summary>
	/// Computes each kind and size pair once, anchored at TileCoord.zero, and serves repeats from
	/// the cache.
	/// </summary>
	RsFieldAreaInfo GetFieldAreaInfo(eRsFieldObjectKind kind, int width, int height)
	{
		if(AreaInfoDic == null) AreaInfoDic = new Dictionary<FlatTileAreaInfoKey, RsFieldAreaInfo>(FlatTileAreaInfoKey.EqualityComparer.Instance);

		var key = new FlatTileAreaInfoKey(kind, width, height);
		RsFieldAreaInfo o;
		if(AreaInfoDic.TryGetValue(key, out o) == false )
		{
			o = new RsFieldAreaInfo();
			RsFieldObject.SettingAreaInfo(kind, ref o, false, TileCoord.zero, width, height );
			AreaInfoDic[key] = o;
		}
		return o;
	}
}


/// <summary>
/// Equality compares the three fields. The hash comes from HashString, which is built from those
/// same fields, so equal keys hash the same.
/// </summary>
public struct FlatTileAreaInfoKey
{
	public eRsFieldObjectKind ObjectKind;
	public int PlaceWidth;
	public int PlaceHeight;

	public string HashString;

	public FlatTileAreaInfoKey(eRsFieldObjectKind kind, int width, int height)
	{
		ObjectKind = kind;
		PlaceWidth = width;
		PlaceHeight = height;

		// For example, width 2 and height 3 give "<kind>-2-3".
		HashString = string.Format("{0}-{1}-{2}", ObjectKind, PlaceWidth, PlaceHeight);
	} 

	public override string ToString()
	{
		return HashString;
	}

	internal class EqualityComparer : IEqualityComparer<FlatTileAreaInfoKey>
	{
		public static readonly FlatTileAreaInfoKey.EqualityComparer Instance = new FlatTileAreaInfoKey.EqualityComparer();

		public bool Equals(FlatTileAreaInfoKey x, FlatTileAreaInfoKey y)
		{
			return x.ObjectKind == y.ObjectKind
				&& x.PlaceWidth == y.PlaceWidth
				&& x.PlaceHeight == y.PlaceHeight;
		}

		public int GetHashCode(FlatTileAreaInfoKey x)
		{
			return x.HashString.GetHashCode();
		}
	}
}
