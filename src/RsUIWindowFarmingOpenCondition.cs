/*
 * Shows a farm entry's opening condition at a given UI position. CDFarmData is filled before
 * ShowWindow so that OnShowAfter binds already-prepared data.
 */
using UnityEngine;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;

[ContextLinkAttribute( typeof( CDFarmData ) )]
public class RsUIWindowFarmingOpenCondition : RsUIWindow
{
	protected override void OnShowAfter()
	{
		base.OnShowAfter();
		
		SetContext( CDFarmData.Get );
		SetRestrictInCamera();
	}
	
	public void ShowFarmingOpenCondition( DBC_FarmData dbcFarmData, Vector3 pos )
	{
		CDFarmData.Get.InitFarmData( dbcFarmData );
		transform.position = new Vector3( pos.x, pos.y, transform.position.z );
		
		ShowWindow();
	}
}
