/*
 * Drives one mine slot's UI: it holds a CDMineSlot context, picks the slot's sub-state (open,
 * empty, ready, production, complete) from slot and farm data, and routes button presses to the
 * farming windows. SetMineSlot needs to run first, since it binds the context and records whether
 * the slot is opened, which later calls check. SetMineSlotFarmData then stores the farm and
 * placement object and calls UpdateSlotState, while SetMineSlotData shows ready or empty from
 * table data. Opening a locked slot goes through an extend popup whose coroutine finds the slot
 * index and sends the expand request.
 */
using UnityEngine;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;

using System.Collections;
using System.Collections.Generic;

/// <summary>/// 광산 슬롯을 관리하는 패널.
/// </summary>

[ContextLink( typeof( CDMineSlot ) )]
public class RsUIPanelMineSlot : NguiDataContext
{
	/// <summary>
	/// Created once per component; SetMineSlot later binds this same object as the data context.
	/// </summary>
	protected void Awake() {
		m_cdMineSlot = new CDMineSlot();
	}

	public RsUISubState m_subState;
	public Transform m_progressPos;
	public UIWidget m_widgetSlotInfo;

	public RsUIEffectHandler m_completeEffect;
	public RsUIEffectHandler m_slotOpenEffect;

	private CDMineSlot m_cdMineSlot;
	private RsPlacementObject m_placementObj;
	private DBC_FarmSlotData m_dbcFarmSlotData;
	private CDFarm m_farm;
	private DBC_FarmData m_dbcFarmData;

	/// <summary>
	/// Records whether the slot is opened and whether its open button is enabled; an unopened slot
	/// shows MineSlot_Open, and the info widget is visible only for an opened slot.
	/// </summary>
	public void SetMineSlot( bool isOpened, bool isEnable, DBC_FarmSlotData dbcFarmSlotData ) {
		SetContext( m_cdMineSlot );

		m_cdMineSlot.IsOpenedSlot = isOpened;
		m_dbcFarmSlotData = dbcFarmSlotData;

		m_cdMineSlot.IsEnableButton = isEnable;

		if (isOpened)
		{}
		else
		{
			m_subState.SetState( eRsUISubState.MineSlot_Open, false );
		}
		RsUtil.SetActive(m_widgetSlotInfo.gameObject, isOpened );
	}
	
	public CDFarm	farm {
		get { return m_farm; }
	}

	public CDMineSlot	cdMineSlot {
		get { return m_cdMineSlot; }
	}

	public DBC_FarmData dbcFarmData {
		get { return m_dbcFarmData; }
	}

	/// <summary>
	/// Clears the table data and stores the farm even for a closed slot; only an opened slot keeps
	/// the placement object, refreshes its state and passes the farm to the context.
	/// </summary>
	public void SetMineSlotFarmData(CDFarm cdFarm, RsPlacementObject placementObj ) {
		m_dbcFarmData = null;
		m_farm = cdFarm;

		if (m_widgetSlotInfo == null)
		{
			RsUtil.Fabric_Exception("RsUIPanelMineSlot.SetMineSlotFarmData.m_widgetSlotInfo is null");
		}
		
		if (m_cdMineSlot == null)
		{
			RsUtil.Fabric_Exception("RsUIPanelMineSlot.SetMineSlotFarmData.m_cdMineSlot is null");
			return;
		}

		RsUtil.SetActive(m_widgetSlotInfo.gameObject, m_cdMineSlot.IsOpenedSlot );
		if (!m_cdMineSlot.IsOpenedSlot)
		{
			m_subState.SetState( eRsUISubState.MineSlot_Open, false );
			return;
		}

		m_placementObj = placementObj;

		UpdateSlotState();

		m_cdMineSlot.SetMinSlotFarmData( m_farm );
	}

	/// <summary>
	/// No farm on an opened slot shows empty; Ready shows ready; Produce1 and Produce2 show
	/// production only while IsAvailableByDateTime holds, else ready; Complete shows complete and
	/// clears the ampoule flag.
	/// </summary>
	public void UpdateSlotState() {
		if (m_farm == null)
		{
			if (m_cdMineSlot.IsOpenedSlot)
			{
				m_subState.SetState( eRsUISubState.MineSlot_Empty, false );
				m_cdMineSlot.IsUsingAmpoule = false;
			}
			//빈슬롯
		}
		else
		{
			// When RsUtil.IsRemainTime reports time left before CompleteTime, a Complete status is
			// put back to Produce1 and then handled as production below.
			if( m_farm.CurrentStatus == CDFarm.eStatus.Complete && RsUtil.IsRemainTime( m_farm.CompleteTime ) ) { 
				m_farm.CurrentStatus = CDFarm.eStatus.Produce1;
			}

			switch( m_farm.CurrentStatus ) {
				case CDFarm.eStatus.Ready: m_subState.SetState( eRsUISubState.MineSlot_Ready, false ); break;

				case CDFarm.eStatus.Produce1:
				case CDFarm.eStatus.Produce2: 
				{
					if (RsUtil.IsAvailableByDateTime(m_farm.StartTime, m_farm.CompleteTime)){
						m_subState.SetState( eRsUISubState.MineSlot_Production, false ); 
					}
					else
					{
						m_subState.SetState( eRsUISubState.MineSlot_Ready, false );						
					}
					break;
				}

				case CDFarm.eStatus.Complete : 
				{
					m_subState.SetState( eRsUISubState.MineSlot_Complete, false );
					m_cdMineSlot.IsUsingAmpoule = false;
					// The progress window is closed only when it shows this same farm, leaving
					// other slots' progress windows open.
					if(RsUIMode.WindowReserveFarmingProgress != null &&
						RsUIMode.WindowReserveFarmingProgress.IsShowWindow &&
						(RsUIMode.WindowReserveFarmingProgress.currFarm == m_farm))
					{
						RsUIWindow.CloseWindow(RsUIMode.WindowReserveFarmingProgress);
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// Stores table data even for an unopened slot, but only an opened slot changes state: null
	/// shows empty, otherwise ready with the data passed to the context.
	/// </summary>
	public void SetMineSlotData( DBC_FarmData dbcFarmData ) {
		m_dbcFarmData = dbcFarmData;

		if ( !m_cdMineSlot.IsOpenedSlot ) {
			return; 
		}

		if ( dbcFarmData == null ) {
			m_subState.SetState( eRsUISubState.MineSlot_Empty, false );
		} else {
			m_subState.SetState( eRsUISubState.MineSlot_Ready, false );
			m_cdMineSlot.SetMineSlotData( dbcFarmData );
		}
	}

	#region button processing
	/// <summary>
	/// An empty slot, or a farm in any status besides Complete, Produce1 or Produce2, opens the
	/// farm selection list unless that window already shows farming data. Complete harvests;
	/// production shows progress info while in its time window and always opens the ampoule list.
	/// </summary>
	public void OnButton_Slot() {
		if ( m_farm == null ) {
			//빈슬롯.
			if( !RsUIMode.WindowFarmingBottomList.IsShowWindow || !RsUIMode.WindowFarmingBottomList.IsShowFarmingData ) {
				RsUIMode.WindowFarmingBottomList.ShowReservedFarmSelect( m_placementObj, false );			
			}
		} else {			
			if( m_farm.CurrentStatus == CDFarm.eStatus.Complete ) {
				// The slot's UI position is converted to a field position for the harvest call.
				RsUIMode.WindowMineMultiSlot.HarvestFarmData( m_farm, RsCamera.UIPos_To_FieldPos(this.transform.position) );
			} else if( m_farm.CurrentStatus == CDFarm.eStatus.Produce1 || m_farm.CurrentStatus == CDFarm.eStatus.Produce2 ) {
				if( RsUtil.IsAvailableByDateTime( m_farm.StartTime, m_farm.CompleteTime ) ) {
					RsUIMode.WindowReserveFarmingProgress.ShoWFarmingInfo( m_placementObj, this, m_progressPos.position );	
				}
				RsUIMode.WindowFarmingBottomList.ShowAmpouleSelect( m_placementObj, m_farm, false );
			}
			else
			{
				if( !RsUIMode.WindowFarmingBottomList.IsShowWindow || !RsUIMode.WindowFarmingBottomList.IsShowFarmingData ) {
					RsUIMode.WindowFarmingBottomList.ShowReservedFarmSelect( m_placementObj, false );			
				}
			}
		}
	}

	/// <summary>
	/// An enabled button opens the extend popup with _ExpandMineslot as its action; otherwise a
	/// notice shows the slot's SlotOpenValue, when slot data is known.
	/// </summary>
	public void OnButton_OpenSlot() {
		if ( m_cdMineSlot.IsEnableButton ) {
			RsUIMode.WindowPopupExtend.ShowMineSlotExtendWindow( _ExpandMineslot, null );
		} else {			
			if (m_dbcFarmSlotData != null)
			{
				RsString.Notice( RsString.Get( Ref_MessageBox.Farm_Slot_Open_Failed, m_dbcFarmSlotData.SlotOpenValue ) );
			}
		}
	}
	#endregion

	public void PlaySlotOpenEffect() {
		if(m_slotOpenEffect != null)
		{
			m_slotOpenEffect.Effect_Spawn();
		}
	}

	/// <summary>
	/// Finds the slot index to expand: with user slot data it calls GetData with farmSlotIndex + 1
	/// and uses that row if its FarmSlotId matches; without it, the first table row with the field
	/// object's FarmSlotId and SortIndex 2. Index 0 is sent when nothing matches, then the expand
	/// request is yielded with the popup's current price type.
	/// </summary>
	public IEnumerator _ExpandMineslot() {
		if ( RsUIMode.WindowMineMultiSlot != null ) {
			int farmSlotIndex = 0;

			long userFieldObjectId = RsUIMode.WindowMineMultiSlot.fieldObject_uniqueKey;
			UserFarmSlotData userFarmSlotData = RsGlobalUserMgr.Get.MyData.Home.GetUserFarmSlotDataById(userFieldObjectId);

			if(userFarmSlotData != null)
			{
				// Example: a stored farmSlotIndex of 1 calls GetData with 2, and that row's
				// FarmSlotIndex is used only when its FarmSlotId equals the user's slot id.
				DBC_FarmSlotData targetData = DBC_FarmSlotData.GetData(userFarmSlotData.farmSlotIndex + 1, true);

				if(targetData != null && targetData.FarmSlotId == userFarmSlotData.farmSlotId)
				{
					farmSlotIndex = targetData.FarmSlotIndex;
				}
			}
			else
			{
				List<DBC_FarmSlotData> dbcDatas = DBC_FarmSlotData.GetAll();

				if(dbcDatas != null)
				{
					CDFieldObject targetFieldObject = RsGlobalUserMgr.Get.MyData.Home.GetFieldObjectByFieldObjectUniqueKey(userFieldObjectId);
					
					if(targetFieldObject != null && targetFieldObject.ItemData != null)
					{
						for(int i=0; i< dbcDatas.Count; i++)
						{
							DBC_FarmSlotData item = dbcDatas[i];
							if(item != null)
							{
								if(item.FarmSlotId == targetFieldObject.ItemData.FarmSlotId
									&& item.SortIndex == 2)
								{
									farmSlotIndex = item.FarmSlotIndex;
									break;
								}
							}
						}
					}	
				}
			}

			yield return RsRequest._ExpandFarmSlotSize( userFieldObjectId, farmSlotIndex, (int)CDPopupExtend.Get.CurrPriceType );
		}

		yield return null;
	}

}
