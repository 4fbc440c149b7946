/*
 * Keeps a UI window pinned over a point in the field by converting a field position to UI space on
 * show and on every UI update. Two modes exist. WorldPos converts FieldWorldPos directly. Trans
 * converts TargetPos plus FieldWorldPos as an offset. In both modes the window's own z is
 * preserved. Hiding resets the mode to None, which leaves the window where it is.
 */
using UnityEngine;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;

public class RsUIWindowFieldPos : RsUIWindow
{
	private enum eSetKind { None, WorldPos, Trans };
	
	private eSetKind SetKind = eSetKind.None;
	
	private Vector3 TargetPos = new Vector3( 0.0f, 0.0f, 0.0f );
	private Vector3 FieldWorldPos = new Vector3( 0.0f, 0.0f, 0.0f );
	
	
	public RsUIWindowFieldPos()
	{
	}
	
	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();
	}
	
	protected override void OnStartUI()
	{
		base.OnStartUI();
	}
	
	protected override void OnShowBefore()
	{
		base.OnShowBefore();
		
		UpdateTransform();
	}
	
	protected override void OnHideAfter()
	{
		base.OnHideAfter();
		
		SetKind = eSetKind.None;
		TargetPos = Vector3.zero;
	}
	
	protected override void OnUpdateUI()
	{
		base.OnUpdateUI();	
	
		UpdateTransform();
	}
	
	public void SetPosByFieldPos( Vector3 fieldWorldPos )
	{
		SetKind = eSetKind.WorldPos;
		
		TargetPos = Vector3.zero;
		FieldWorldPos = fieldWorldPos;
		
		UpdateTransform();
	}
	
	public void SetPosByFieldTrans( Vector3 targetPos, Vector3 addPos )
	{
		// A zero target cannot be told apart from "no target", so the offset is then used on its
		// own as the field position.
		if( targetPos != Vector3.zero )
		{
			SetKind = eSetKind.Trans;
		}
		else
		{
			SetKind = eSetKind.WorldPos;
		}
		
		TargetPos = targetPos;
		FieldWorldPos = addPos;
		
		UpdateTransform();
	}
	
	public void UpdateTransform()
	{
		// Unity overloads == so that a destroyed component compares equal to null. This guards
		// calls made after destruction.
		if( this == null || transform == null )
		{
			return;
		}
		
		
		Vector3 vResult = transform.position;
		
		
		if( SetKind == eSetKind.WorldPos )
		{
			vResult = RsCamera.FieldPos_To_UIPos( FieldWorldPos );
		}
		else if( SetKind == eSetKind.Trans )
		{
			vResult = RsCamera.FieldPos_To_UIPos( TargetPos + FieldWorldPos );
		}
		
		// Only x and y follow the field point. Depth stays as set on the window.
		vResult.z = transform.position.z;
		
		transform.position = vResult;
	}
}
