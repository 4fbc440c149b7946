/*
 * Runs the edit overlay that follows the furniture being placed. When enabled, it moves to the
 * attached object and shows its four arrow sprites. When disabled, it parks at oPos and hides
 * them. Callers place and turn the arrows through SetArrrowsPosition and SetArrowAngle. Each
 * frame, CheckState fades the attached object to half alpha while isItemOnImpossible is set. The
 * class reports the EditMode_EditArea layer for depth sorting, and every arrow receives the same
 * sorting order.
 */
using UnityEngine;
using ZenteDex.GameData;

public class EditAreaCtrl : RsFieldDepthChecker
{
	
	/// <summary>
	/// Set in Awake, so it points to the most recently awakened instance.
	/// </summary>
	public static EditAreaCtrl instance;
	/// <summary>
	/// Read here by CheckState and by ConfirmBtnCtrl, which disables confirm when it is true.
	/// </summary>
	public bool isItemOnImpossible = false;
	
	private LineRenderer mLine;
	private Material lineMat;
	/// <summary>
	/// Index 0 to 3 matches the angle tables. SetArrrowsPosition and the gizmo code use all four
	/// slots with no null check.
	/// </summary>
	public tk2dSprite[] arrows = new tk2dSprite[4];
	int areaDepth = 160;
	/// <summary>
	/// Parking position applied in OnDisable.
	/// </summary>
	Vector3 oPos = new Vector3( 0, -20, 0);
	
	Color originColor = new Color32(0, 198, 207, 140);
	
	Vector3 arrow_Lotate_Floor = new Vector3(45,0,0);
	Vector3 arrow_Lotate_Wall = new Vector3(0,40,0);
	
	/// <summary>
	/// Z angles per arrow index. Each flip table is its base table negated, and the wall right
	/// table negates wall left. Floor arrows also tilt 45 degrees on x, and wall arrows turn 40
	/// degrees on y.
	/// </summary>
	float[] angle_z_floor = { -45, -135, 135, 45 };
	float[] angle_z_floor_flip = { 45, 135, -135, -45 };
	
	float[] angle_z_wall_Left = { -80, -170, 100, 20 };
	float[] angle_z_wall_Right = { 80, 170, -100, -20 };
	
	/// <summary>
	/// Fetches the LineRenderer on first use, adding one if the object has none.
	/// </summary>
	public LineRenderer Line{
		get{
			if(mLine == null){
				mLine = gameObject.GetComponent<LineRenderer>();
				if(mLine == null){
					mLine = gameObject.AddComponent<LineRenderer>();
				}
			}
			return mLine;
		}
	}

	#region override function

	/// <summary>
	/// Counts live instances: raised in Awake and lowered in OnDestroy.
	/// </summary>
	public static int Debug_Count = 0;

	protected override void Awake ()
	{	// DEGUG_COUNT
		Debug_Count++;
		base.Awake ();
		instance = this;
		lineMat = new Material(Shader.Find("ZenteDex/tk2d/BlendVertexColor_Mask"));
	}

	protected override void OnDestroy()
	{	// DEGUG_COUNT
		base.OnDestroy();
		Debug_Count--;
	}

	public void SetDepth( int depth  )
	{	
	}
	
	//---------
	// 가구 따라 가기
	//---------
	public void SetPosition(Vector3 pos )
	{
		Vector3 zPos = pos;
		// Keeps the furniture's x and y but fixes z at -24, so the overlay depth does not depend
		// on the furniture's z.
		zPos.z = -24.0f;
		transform.position = zPos;
	}
	
	
	//---------
	// 라인 설정
	//---------
	public void SetLine( Vector3[] worldPosArray, Color startColor , Color endColor , float width)
	{		
	}
	
	public void SetAngle( Vector3 angle )
	{
		transform.eulerAngles = angle;
	}
	
	protected override void OnEnable()
	{
		base.OnEnable();
		// With nothing attached, the overlay stays where it is and the arrows keep their state.
		if ( ObjectManager.instance != null && ObjectManager.instance.attachObject != null )
		{
			SetPosition(ObjectManager.instance.attachObject.transform.position);
			SetArrowsActive(true);
		}
	}
	
	void SetArrowsActive ( bool flag )
	{
		for ( int i = 0 ; i < 4 ; i ++ )
		{
			if ( arrows[i] != null )
			{
				arrows[i].gameObject.SetActive(flag);
			}
		}
	}
	
	/// <summary>
	/// pos needs at least four elements. FlatTileCtrl.GetColliderBounds returns four in the order
	/// min, (max.x, min.y), max, (min.x, max.y).
	/// </summary>
	public void SetArrrowsPosition ( Vector3[] pos )
	{
		arrows[0].transform.position = pos[0];
		arrows[1].transform.position = pos[1];
		arrows[2].transform.position = pos[2];
		arrows[3].transform.position = pos[3];
	}
	
	/// <summary>
	/// Any placement type other than floor or wall leaves the arrow angles unchanged.
	/// </summary>
	public void SetArrowAngle ( Type_ItemPlaceLocateType type, bool isFlip )
	{
		if ( type == Type_ItemPlaceLocateType.FLOORTYPE ) 
		{
			for ( int i = 0 ; i < 4 ; i ++ )
			{
				if ( ! isFlip ) {
					arrows[i].transform.localEulerAngles = new Vector3( arrow_Lotate_Floor.x, 0, angle_z_floor[i] );
				}
				else {
					arrows[i].transform.localEulerAngles = new Vector3( arrow_Lotate_Floor.x, 0, angle_z_floor_flip[i] );
				}
			}
		}
		else if ( type == Type_ItemPlaceLocateType.WALLTYPE ) 
		{
			for ( int i = 0 ; i < 4 ; i ++ )
			{
				if ( ! isFlip ) {
					arrows[i].transform.localEulerAngles = new Vector3( 0, arrow_Lotate_Wall.y, angle_z_wall_Left[i] );
				}
				else {
					arrows[i].transform.localEulerAngles = new Vector3( 0, arrow_Lotate_Wall.y, angle_z_wall_Right[i] );
				}
			}
		}
	}
	
	protected override void OnDisable()
	{
		base.OnDisable();
		transform.position = oPos;
		SetArrowsActive(false);
	}

	#endregion
	
	void Update()
	{
		CheckState();
	}
	
	/// <summary>
	/// Sets alpha every frame, so a change to isItemOnImpossible shows on the next Update.
	/// </summary>
	public void CheckState()
	{
		if (ObjectManager.instance != null)
		{
			if (isItemOnImpossible)
			{
				ObjectManager.instance.ChangeAlphaOfAttatchObject(0.5f);
			}
			else
			{
				ObjectManager.instance.ChangeAlphaOfAttatchObject(1.0f);
			}
		}
	}
	
	#region override function
	
	public override eLayerKind GetRoomLayerKind()
	{
		return eLayerKind.EditMode_EditArea;
	}
	
	/// <summary>
	/// All arrows share one order, and depth is not advanced.
	/// </summary>
	public override void SetSpriteDepth( string sortinglayerName, ref int depth)
	{
		foreach (var arrow in arrows) 
		{
			if( null == arrow) continue;
			
			arrow.SortingLayerName = sortinglayerName;
			arrow.SortingOrder = depth;
		}
	}
	
	#endregion

	void OnDrawGizmos()
	{
		// Outlines the arrow quad as 0-1-2-3-0, one colour per edge. Only slot 0 is checked.
		if(arrows[0] != null)
		{
			Gizmos.color = Color.red;
			Gizmos.DrawLine(arrows[0].transform.position, arrows[1].transform.position);
			
			Gizmos.color = Color.blue;
			Gizmos.DrawLine(arrows[1].transform.position, arrows[2].transform.position);
			
			Gizmos.color = Color.green;
			Gizmos.DrawLine(arrows[2].transform.position, arrows[3].transform.position);
			
			Gizmos.color = Color.yellow;
			Gizmos.DrawLine(arrows[3].transform.position, arrows[0].transform.position);
		}
	}
}
