/*
 * Shows a farm or item icon and slides it across the UI from a start point to an end point over
 * DraggingDuration seconds, then closes the window. Both show methods set the icon, place the
 * window at the start point, and record start and end positions that keep the window's own z. They
 * then reset ElapsedSeconds and open the window. Update advances that timer each frame, shapes the
 * progress through DraggingMethod and DraggingCurve, and moves the window. Once the timer reaches
 * the duration, the window is pinned to the end point.
 */
using UnityEngine;

public class RsUIWindowFarmingDragGuide : RsUIWindow
{
	public UISprite IconSprite;
	
	public float DraggingDuration = 1.0f;
	
	/// <summary>
	/// Keys sit at (0,0) and (1,1) with slope 1 on their inner sides, so the default curve returns
	/// its input unchanged and the motion follows DraggingMethod alone.
	/// </summary>
	public AnimationCurve DraggingCurve = new AnimationCurve( new Keyframe( 0f, 0f, 0f, 1f ), new Keyframe( 1f, 1f, 1f, 0f ) );
	public UITweener.Method DraggingMethod;
	
	protected Vector3 StartUIWorldPos = new Vector3();
	protected Vector3 EndUIWorldPos = new Vector3();
	
	protected float ElapsedSeconds;
	
	
	public void ShowFarmingDragGuide( ZenteDex.GameData.DBC_FarmData dbcFarmData, Vector3 uiWorldStart, Vector3 uiWorldEnd )
	{
		if( dbcFarmData == null )
		{
			return;
		}
		
		ZenteDex.GameContext.CDFarmData.Get.InitFarmData( dbcFarmData );
		
		ZenteDex.GameData.Type_AtlasType atlasType = dbcFarmData.AtlasType;
		string iconID = dbcFarmData.IconId;
		// For a farm that uses an item, the icon comes from that item's data when it is found.
		// Otherwise the farm's own atlas and icon stay.
		if( dbcFarmData.FarmType == ZenteDex.GameData.Type_FarmType.USEITEMTYPE )
		{
			ZenteDex.GameData.DBC_ItemData dbcItemData = ZenteDex.GameData.DBC_ItemData.GetData( dbcFarmData.UseItemId, true );
			if( dbcItemData != null )
			{
				atlasType = dbcItemData.AtlasType;
				iconID = dbcItemData.IconId;
			}
		}
		
		RsUIAtlasManager.Get.SetSpriteInfo( IconSprite, atlasType, iconID );
		
		
		transform.position = new Vector3( uiWorldStart.x, uiWorldStart.y, transform.position.z );
		
		// Start and end both take the window's current z, so the interpolation in Update never
		// changes depth.
		StartUIWorldPos = new Vector3( uiWorldStart.x, uiWorldStart.y, transform.position.z );
		EndUIWorldPos = new Vector3( uiWorldEnd.x, uiWorldEnd.y, transform.position.z );
		// Resetting the timer is what restarts the slide. While it is at or past DraggingDuration,
		// Update only holds the window at EndUIWorldPos.
		ElapsedSeconds = 0.0f;
		
		ShowWindow();
	}
	
	public void ShowItemDragGuide( ZenteDex.GameData.DBC_ItemData dbcItemData, Vector3 uiWorldStart, Vector3 uiWorldEnd )
	{
		if( dbcItemData == null )
		{
			return;
		}
		
		RsUIAtlasManager.Get.SetSpriteInfo( IconSprite, dbcItemData.AtlasType, dbcItemData.IconId );
		
		transform.position = new Vector3( uiWorldStart.x, uiWorldStart.y, transform.position.z );
		
		StartUIWorldPos = new Vector3( uiWorldStart.x, uiWorldStart.y, transform.position.z );
		EndUIWorldPos = new Vector3( uiWorldEnd.x, uiWorldEnd.y, transform.position.z );
		ElapsedSeconds = 0.0f;
		
		ShowWindow();
	}
	
	public void Update()
	{
		if( ElapsedSeconds < DraggingDuration )
		{
			ElapsedSeconds += Time.deltaTime;
			
			// Clamp01 caps the overshoot of the last frame. For example, with a duration of 1.0
			// and 0.25 seconds elapsed, the progress is 0.25, and a linear method puts the window
			// a quarter of the way along.
			float lerpValue = Mathf.Clamp01( ElapsedSeconds / DraggingDuration );
			if( DraggingCurve != null )
			{
				// The easing method is applied first, and its result is then remapped through the
				// curve.
				lerpValue = DraggingCurve.Evaluate( UITweener.EvaluateByMethod( DraggingMethod, lerpValue ) );
			}
			else
			{
				lerpValue = UITweener.EvaluateByMethod( DraggingMethod, lerpValue );
			}
			
			transform.position = Vector3.Lerp( StartUIWorldPos, EndUIWorldPos, lerpValue );
			
			// The window closes on the same frame the final position is set.
			if( ElapsedSeconds >= DraggingDuration )
			{
				CloseWindow();
			}
		}
		else
		{
			transform.position = EndUIWorldPos;
		}
	}
}
