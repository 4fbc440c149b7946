/*
 * Awake switches the object off at startup. OnDrawGizmos outlines a square in the Scene view,
 * reaching half the camera's pixel height to each side of the object's screen position, with the
 * corners converted back to world space.
 */
using UnityEngine;

public class CaptureCameraCtrl : MonoBehaviour 
{
	public Camera		CaptureCam;
	
	public Color 		gizmoColor = Color.red;
	

	void Awake ()
	{
		this.gameObject.SetActive ( false );
	}
	
	void OnDrawGizmos ()
	{
		float width =CaptureCam.pixelHeight*0.5f;
		float height =CaptureCam.pixelHeight*0.5f;
		
		Gizmos.color = gizmoColor;
		Vector2 		tPos =   CaptureCam.WorldToScreenPoint ( transform.position );
		Vector2 		tLTPos =  CaptureCam.ScreenToWorldPoint( new Vector2 ( tPos.x-width, tPos.y+height ) );
		Vector2 		tRBPos =  CaptureCam.ScreenToWorldPoint( new Vector2 ( tPos.x+width, tPos.y-height ) );

		// Two lines from each of the opposite corners close the rectangle.
		Gizmos.DrawLine( tLTPos, new Vector2 ( tRBPos.x, tLTPos.y ) );
		Gizmos.DrawLine( tLTPos, new Vector2 ( tLTPos.x, tRBPos.y ) );
		
		Gizmos.DrawLine( tRBPos, new Vector2 ( tLTPos.x, tRBPos.y ) );
		Gizmos.DrawLine( tRBPos, new Vector2 ( tRBPos.x, tLTPos.y ) );
	}

}
