/*
 * Floating progress window for one placed farm object, positioned over that object in the field.
 * ShowFarmInfo binds the object's current farm and remembers its status at that moment. Each UI
 * update refreshes the pass value and closes the window when the farm first reaches Complete. Any
 * click outside the window, field press or drag also closes it, except during the tutorial.
 * Immediate harvest asks for payment confirmation when a pass cost remains. It then completes the
 * farm locally during the tutorial, or by request otherwise.
 */
using UnityEngine;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;


[ContextLinkAttribute( typeof( CDFarm ) )]
public class RsUIWindowFarmingProgress : RsUIWindowFieldPos
{
	private RsPlacementObject OwnerObject = null;
	/// <summary>
	/// Status captured when the window opened, so that OnUpdateUI reacts only to a change into
	/// Complete.
	/// </summary>
	private CDFarm.eStatus LastFarmStatus;
	
	/// <summary>
	/// Pending payment confirmation. It is kept so that hiding the window can close it.
	/// </summary>
	private RsUIMessageBox MsgBox_CasyPayAsk = null;
	
	
	public RsUIWindowFarmingProgress()
	{
	}
	
	public void ShowFarmInfo( RsPlacementObject placementObject )
	{
		if( placementObject.contextData == null || placementObject.contextData.CurrentFarm == null )
		{
			return;
		}

		OwnerObject = placementObject;
		
		SetContext( placementObject.contextData.CurrentFarm );
		
		
		// The object's ProgressPosition is used with no offset. A zero ProgressPosition makes
		// FieldPos treat the zero offset as the field position.
		SetPosByFieldTrans( placementObject.ProgressPosition, Vector3.zero );
		
		LastFarmStatus = placementObject.contextData.CurrentFarm.CurrentStatus;
		
		
		ShowWindow();
	}
	
	public void CloseFarmInfo()
	{
		CloseWindow();
	}
	
	public bool IsMyOwnerObject( RsPlacementObject placementObject )
	{
		if( OwnerObject == placementObject )
		{
			return true;
		}
		
		return false;
	}
	
	protected void OnEnable()
	{
		UICamera.onClickEvent += OnClickEvent;
		RsInputManager.OnInputEvent += OnInputEvent;
	}
	protected void OnDisable()
	{
		RsInputManager.OnInputEvent -= OnInputEvent;
		UICamera.onClickEvent -= OnClickEvent;
	}
	
	protected void OnClickEvent( GameObject go )
	{
		// Clicks are ignored during the tutorial and while the ampoule bottom list is shown.
		// Otherwise any click whose widget belongs to another window, or to no window, closes this
		// one.
		if( Constants.IsStartTutorial ) return;
		if( RsUIMode.WindowAmpouleBottomList.IsShowWindow ) return;

		RsUIWindow ownWindow = go.GetComponentInParent<RsUIWindow>();
		if( ownWindow != this )
		{
			CloseWindow();
		}
	}	
	
	public void OnInputEvent( eRsInputEvent inputEvent, object obj )
	{
		if( Constants.IsStartTutorial ) return;
		
		if( inputEvent == eRsInputEvent.OnDown )
		{
			CloseWindow();
		}
		else if( inputEvent == eRsInputEvent.OnDragMove )
		{
			CloseWindow();
		}
		else if( inputEvent == eRsInputEvent.OnDown_FieldDepthChecker )
		{
			CloseWindow();
		}
	}
	
	protected override void OnHideBefore()
	{
		base.OnHideBefore();
		
		// 마무리 처리
		OwnerObject = null;
		
		if( MsgBox_CasyPayAsk != null )
		{
			// The box is closed only if the global UI still holds it.
			if( RsUIGlobalCommon.Get.IsHaveMsgBox( MsgBox_CasyPayAsk ) )
			{
				MsgBox_CasyPayAsk.CloseMsgBox();
				MsgBox_CasyPayAsk = null;
			}
		}
	}
	
	public void OnImmediateHarvest()
	{
		if( OwnerObject != null )
		{
			if( OwnerObject.contextData != null )
			{
				CDFarm eCurrentFarm = OwnerObject.contextData.CurrentFarm;
				// A positive pass value means finishing early costs currency, so the player
				// confirms the amount and the currency name first. At zero or below, harvesting
				// goes straight ahead.
				if( eCurrentFarm != null && eCurrentFarm.CurrentPassValue > 0 )
				{
					DBC_PriceType dbcPriceType = DBC_PriceType.GetData( ( int )eCurrentFarm.FarmData.PassPriceType, true );
					
					MsgBox_CasyPayAsk = RsString.MsgBox( Ref_MessageBox.Cash_Pay_Ask,
																delegate( RsUIMessageBox msgBox, Type_MessageBoxResult result )
																{
																	// The reference is dropped once the box answers, so
																	// OnHideBefore does not try to close it again.
																	MsgBox_CasyPayAsk = null;
																	
																	if( result == Type_MessageBoxResult.OK )
																	{
																		OnImmediateHarvestOk();
																	}
																	return;
																},
																eCurrentFarm.CurrentPassValue,
																dbcPriceType.Name );
				}
				else
				{
					OnImmediateHarvestOk();
				}
			}
		}
	}
	
	void OnImmediateHarvestOk()
	{
		// The tutorial completes the farm through local farming logic instead of a server request.
		// In both cases the window closes only when the call reports success.
		if( Constants.IsStartTutorial == true )
		{
			if( RsLocalFarming.Do_Farming_Complete( OwnerObject ) )
			{
				CloseWindow();
			}
		}
		else
		{
			if( RsRequest.Do_Farming_Complete( OwnerObject ) )
			{
				CloseWindow();
			}
		}
	}
	
	protected override void OnUpdateUI()
	{
		base.OnUpdateUI();
		
		if( OwnerObject != null )
		{
			CDFieldObject eCDFieldObject = OwnerObject.contextData;
			if( eCDFieldObject != null )
			{
				CDFarm eCurrentFarm = eCDFieldObject.CurrentFarm;
				if( eCurrentFarm != null )
				{
					// 수확 완료되었는지 확인!
					eCurrentFarm.UpdatePassValue();
					
					// The window closes only on the transition into Complete. A farm that was
					// already complete when shown keeps the window open.
					if( LastFarmStatus != CDFarm.eStatus.Complete && eCurrentFarm.CurrentStatus == CDFarm.eStatus.Complete )
					{
						// 윈도우 닫기
						CloseWindow();
					}
				}
			}
		}
	}
}
