/*
 * Lists field objects holding empty food plates, lets the player clear them one at a time or all
 * at once, and plays the reward animation for the result. UpdateScrollView pulls the slot list
 * from CDFoodEmpty, builds the layout, optionally centers one object, and recomputes the heart
 * total and bulk price. It closes the window when nothing is left. Clearing all first warns about
 * heart overflow and checks inventory space for bonus items before sending one request.
 * PlayRewardAction then animates gains from the response, or hands a single object's reward to its
 * slot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;

[ContextLinkAttribute( typeof( CDFoodEmpty ) )]
public class RsUIWindowFoodEmptyList : RsUIWindow
{
	public RsUILayoutScrollView m_emptyFoodLayout;
	public RsUIChildWidgetAlign m_childWidgetAlign;
	
	public UIButton m_btnEmptyAll;
	
	private List< RsUILayoutItem > m_layoutItems;
	private List< CDFoodEmptySlot > m_foodEmptySlots;
	
	/// <summary>
	/// The heart total is recomputed by UpdateComission and read by OnClickAllClear for the
	/// overflow check.
	/// </summary>
	private List< RewardActionInfo > m_rewardActionInfos;
	private int m_totalHeartCount;
	
	public RsUIWindowFoodEmptyList()
	{
	}
	
	protected override void OnHideAfter()
	{
		base.OnHideAfter();
		
		if ( m_layoutItems != null )
		{
			m_layoutItems.Clear();
			m_layoutItems = null;
		}
		
		if( m_emptyFoodLayout != null )
		{
			m_emptyFoodLayout.ClearLayout( false );
		}
		
		if ( m_foodEmptySlots != null )
		{
			m_foodEmptySlots.Clear();
			m_foodEmptySlots = null;
		}
	}
	
	public void ShowFoodEmptyList( long focusFieldObjUniqueKey )
	{
		SetContext( CDFoodEmpty.Get );
		// Refresh is turned off while the list is being shown. OnClickRenewList turns it off again
		// after a manual rebuild.
		CDFoodEmpty.Get.IsAbleRefresh = false;
		
		UpdateScrollView( focusFieldObjUniqueKey, true, true );
		
		m_childWidgetAlign.ReAlign();
		
		ShowWindow();
	}
	
	public void UpdateScrollView( long focusFieldObjUniqueKey = 0, bool bShowFirstTime = false, bool bShowPosSave = true )
	{
		if( m_emptyFoodLayout != null )
		{
			if ( m_foodEmptySlots != null )
			{
				m_foodEmptySlots.Clear();
				m_foodEmptySlots = null;
			}
			
			m_foodEmptySlots = CDFoodEmpty.Get.GetFoodEmptySlotList;
			if( m_foodEmptySlots != null )
			{
				if( m_foodEmptySlots.Count > 0 )
				{
					// Auto-group resizing applies only to the first build. Later rebuilds keep the
					// current size.
					if ( bShowFirstTime ) m_emptyFoodLayout.ResizeKind = RsUILayoutScrollView.eResizeKind.AutoGroup;
					else m_emptyFoodLayout.ResizeKind = RsUILayoutScrollView.eResizeKind.None;
					
					List<RsUILayoutItem.DrawData> listDrawData = new List<RsUILayoutItem.DrawData>();
					
					for( int i = 0; i < m_foodEmptySlots.Count; i++ )
					{
						listDrawData.Add( new RsUILayoutFoodEmptySlot.SlotData( m_foodEmptySlots[ i ] ) );
					}

					m_layoutItems = m_emptyFoodLayout.AutoSettingLayout( bShowPosSave, listDrawData.Count, listDrawData );
					
					// A nonzero key centers the first slot whose field object matches it. Without
					// a key, the view is only refreshed.
					if ( focusFieldObjUniqueKey != 0 )
					{
						for ( int i = 0; i < m_layoutItems.Count; i++ )
						{
							RsUILayoutItem item = m_layoutItems[i];
							
							RsUILayoutFoodEmptySlot.SlotData uiSlotData = item.mDrawData as RsUILayoutFoodEmptySlot.SlotData;
							if ( uiSlotData != null && uiSlotData.foodEmptySlot.fieldObjectUniqueKey == focusFieldObjUniqueKey )
							{
								m_emptyFoodLayout.FocusLayoutRect( item, eRsLayoutAlign.Center, 0.0f );
								break;
							}
						}
					}
					else
					{
						m_emptyFoodLayout.RefreshScrollView();
					}
					
					UpdateComission();
				}
				else
				{
					// An empty list closes the window. A null list leaves it as is.
					CloseWindow();
				}
			}
		}
	}
	
	/// <summary>
	/// Only slots whose field object is in a valid position count. Each adds its food's EatableCnt
	/// plus any heart-priced bonuses to the total.
	/// </summary>
	public void UpdateComission()
	{
		int emptySlotCount = 0;
		m_totalHeartCount = 0;
		
		for ( int i = 0; i < m_foodEmptySlots.Count; i++ )
		{
			CDFoodEmptySlot foodEmptySlot = m_foodEmptySlots[ i ];
			if ( foodEmptySlot != null && foodEmptySlot.cdFieldObject != null && foodEmptySlot.cdFieldObject.IsWrongPosition == false )
			{
				List<CDFoodEmptyBonusSlot> bonusSlotList = foodEmptySlot.bonusSlotList;
				if ( bonusSlotList != null )
				{
					for ( int j = 0; j < bonusSlotList.Count; j++ )
					{
						CDFoodEmptyBonusSlot bonusSlot = bonusSlotList[ j ];
						if ( bonusSlot != null && bonusSlot.PriceType == Ref_PriceType.HEART )
						{
							m_totalHeartCount += bonusSlot.PriceValue;
						}
					}
				}
				
				++emptySlotCount;
				m_totalHeartCount += foodEmptySlot.itemData.EatableCnt;
			}
		}
		
		// The assignment sets IsPlura and tests it in one step. PriceValue is updated only when
		// more than one slot counts. For example, a total of 40 hearts at a rate of 50 gives
		// ceil(40 × 0.5) = 20.
		if ( CDFoodEmpty.Get.IsPlura = ( emptySlotCount > 1 ) )
		{
			CDFoodEmpty.Get.PriceValue = Mathf.CeilToInt( m_totalHeartCount * ( RsServerConstants.Get.FOOD_PUTAWAY_EMPTY_PLATE_ALL_RATE / 100f ) );
		}
	}
	
	public void PlayRewardAction( PutAwayEmptyPlateListRes res, long fieldObjectUniqueKey = 0 )
	{
		// A key of zero means a bulk result. Gains are taken as the response totals minus the
		// profile's current amounts, for example gold 1500 against 1200 gives 300. They are
		// positive only while the profile still holds the old values.
		if ( fieldObjectUniqueKey == 0 )
		{
			List<RewardActionInfo> rewardActionInfos = new List<RewardActionInfo>();
			
			int addGold = 0;
			int addCash = 0;
			int addHeart = 0;
			
			if( res != null )
			{
				if( res.money != null )
				{
					if( ( addGold = ( int )( res.money.gold - RsGlobalUserMgr.Get.MyData.Profile.Gold ) ) > 0 )
					{
						rewardActionInfos.Add( new RewardActionInfo( Ref_RewardType.GOLD, 0, 
																	addGold, 0, null ) );
					}
					
					// Free and paid cash are combined into one cash gain.
					addCash = res.money.cashFree - RsGlobalUserMgr.Get.MyData.Profile.Cash_Free;
					addCash += res.money.cashPay - RsGlobalUserMgr.Get.MyData.Profile.Cash_Pay;
					
					if( addCash > 0 )
					{
						rewardActionInfos.Add( new RewardActionInfo( Ref_RewardType.CASH, 0, 
																	addCash, 0, null ) );
					}
					
					if( ( addHeart = ( res.money.heart - RsGlobalUserMgr.Get.MyData.Profile.Heart ) ) > 0 )
					{
						rewardActionInfos.Add( new RewardActionInfo( Ref_RewardType.HEART, 0, 
																	addHeart, 0, null ) );
					}
				}
				
				if( res.stackItemInventory != null )
				{
					// Newly added stacks count in full. Updated stacks count only their increase
					// over the inventory's current count.
					Dictionary< int, UserStackItem > added = res.stackItemInventory.added;
					if ( added != null && added.Count > 0 )
					{
						IDictionaryEnumerator enumAdded = added.GetEnumerator();
						while ( enumAdded.MoveNext() ) 
						{
							UserStackItem usItem = enumAdded.Value as UserStackItem;
							if( usItem != null )
							{
								rewardActionInfos.Add( new RewardActionInfo(	Ref_RewardType.ITEM,
																				usItem.itemId, usItem.count, 0, null ) );
							}
						}
					}
					
					Dictionary< int, UserStackItem > updated = res.stackItemInventory.updated;
					if ( updated != null && updated.Count > 0 )
					{
						IDictionaryEnumerator enumUpdated = updated.GetEnumerator();
						while ( enumUpdated.MoveNext() ) 
						{
							UserStackItem usItem = enumUpdated.Value as UserStackItem;
							if( usItem != null )
							{
								int nowCnt = RsGlobalUserMgr.Get.MyData.Inventory.GetStackItemCount( usItem.itemId );
								int updatedCnt = usItem.count - nowCnt;
								
								if ( updatedCnt > 0 )
								{
									rewardActionInfos.Add( new RewardActionInfo(	Ref_RewardType.ITEM,
																					usItem.itemId, updatedCnt, 0, null ) );
								}
							}
						}
					}
				}
			}
			
			if ( rewardActionInfos != null && rewardActionInfos.Count > 0 )
			{
				for( int i = 0; i < rewardActionInfos.Count; i++ )
				{
					int nResultValue = 0;
					RewardActionInfo rewardActionInfo = rewardActionInfos[ i ];
					
					// Reward effects start from the clear-all button when it is set, otherwise
					// from the window.
					Vector3 vStartPos = m_btnEmptyAll != null ? m_btnEmptyAll.gameObject.transform.position : transform.position;
					
					// HUD display flags are set per reward type before each effect and closed once
					// after the loop.
					CDHudDisplay.SettingBegin( rewardActionInfo.rewardType == Ref_RewardType.EXP,
						rewardActionInfo.rewardType == Ref_RewardType.GOLD,
						rewardActionInfo.rewardType == Ref_RewardType.CASH,
						rewardActionInfo.rewardType == Ref_RewardType.HEART,
						rewardActionInfo.rewardType == Ref_RewardType.ITEM );
						
					switch ( rewardActionInfo.rewardType )
					{
						case Ref_RewardType.GOLD :
							RsUIPanelResultObjMgr.Get.AddPrice( Ref_PriceType.GOLD, rewardActionInfo.itemAmount,
								res.money.gold, ref nResultValue, false, vStartPos );
							break;
						case Ref_RewardType.CASH :
							RsUIPanelResultObjMgr.Get.AddPrice( Ref_PriceType.CASH, rewardActionInfo.itemAmount,
								(res.money.cashFree + res.money.cashPay), ref nResultValue, false, vStartPos );
							break;
						case Ref_RewardType.HEART :
							RsUIPanelResultObjMgr.Get.AddPrice( Ref_PriceType.HEART, rewardActionInfo.itemAmount,
								res.money.heart, ref nResultValue, false, vStartPos );
							break;
						case Ref_RewardType.ITEM :
							RsUIPanelResultObjMgr.Get.AddItem( rewardActionInfo.itemid, rewardActionInfo.itemAmount,
								ref nResultValue, false, vStartPos );
							break;
					}
				}
				
				CDHudDisplay.SettingEnd();
			}
			
			// The bulk path drops the slot list after animating.
			m_foodEmptySlots.Clear();
			m_foodEmptySlots = null;
		}
		else
		{
			// For a single object, the matching slot plays its own reward animation.
			if ( m_layoutItems != null )
			{
				for ( int i = 0; i < m_layoutItems.Count; i++ )
				{
					RsUILayoutItem item = m_layoutItems[ i ];
					if ( item != null )
					{
						RsUILayoutFoodEmptySlot emptySlot = item.GetDrawItem() as RsUILayoutFoodEmptySlot;
						if ( emptySlot != null && emptySlot.fieldObjectUniqueKey == fieldObjectUniqueKey )
						{
							emptySlot.PlayRewardAction();
						}
					}
				}
			}
		}
	}
	
	public void OnClickAllClear()
	{
		// If current hearts plus the pending total exceed the cap, the request is sent only after
		// the player confirms.
		bool bHeartOverWarning = RsGlobalUserMgr.Get.MyData.Profile.Heart + m_totalHeartCount > RsServerConstants.Get.USER_HEART_MAX;
		if ( bHeartOverWarning )
		{
			RsString.MsgBox(	Ref_MessageBox.EmptyFoodAllClear_OverHeartCnt,
								delegate( RsUIMessageBox msgBox, Type_MessageBoxResult result )
								{
									if ( result == Type_MessageBoxResult.OK )
									{
										RequestAllClear();
									}
									return;
								} );
		}
		else
		{
			RequestAllClear();
		}
	}
	
	public void RequestAllClear()
	{
		if ( m_foodEmptySlots != null )
		{
			// Only slots in a valid position are sent. The same filter is used by UpdateComission.
			List<CDFoodEmptySlot> foodEmptySlots = new List<CDFoodEmptySlot>();
			List<long> objectIds = new List<long>();
			
			for ( int i = 0; i < m_foodEmptySlots.Count; i++ )
			{
				CDFoodEmptySlot foodEmptySlot = m_foodEmptySlots[ i ];
				if ( foodEmptySlot != null && foodEmptySlot.cdFieldObject != null && foodEmptySlot.cdFieldObject.IsWrongPosition == false )
				{
					objectIds.Add( foodEmptySlot.fieldObjectUniqueKey );
					foodEmptySlots.Add( foodEmptySlot );
				}
			}
			
			if( objectIds.Count > 0 )
			{
				Dictionary<int, int> mapBonusItems = new Dictionary<int, int>();
				
				for ( int i = 0; i < foodEmptySlots.Count; i++ )
				{
					List<CDFoodEmptyBonusSlot> bonusSlotList = foodEmptySlots[ i ].bonusSlotList;
					if ( bonusSlotList != null )
					{
						for ( int j = 0; j < bonusSlotList.Count; j++ )
						{
							CDFoodEmptyBonusSlot bonusSlot = bonusSlotList[ j ];
							// Bonuses with PriceType Max are item bonuses. Their counts are summed
							// per ItemID.
							if ( bonusSlot.PriceType == Ref_PriceType.Max )
							{
								int nCount = 0;
								if ( mapBonusItems.TryGetValue( bonusSlot.ItemID, out nCount ) )
								{
									nCount += bonusSlot.ItemCount;
									mapBonusItems[ bonusSlot.ItemID ] = nCount;
								}
								else
								{
									mapBonusItems.Add( bonusSlot.ItemID, bonusSlot.ItemCount );
								}
							}
						}
					}
				}
				
				int remainInvenSlotCount = RsGlobalUserMgr.Get.MyData.Inventory.RemainInventorySlotCount;
				IDictionaryEnumerator enumBonusItems = mapBonusItems.GetEnumerator();
				while ( enumBonusItems.MoveNext() ) 
				{
					int remainCnt = 0;
					int itemId = ( int )enumBonusItems.Key;
					int totalAddCnt = ( int )enumBonusItems.Value;
					
					DBC_ItemData dbcItemData = DBC_ItemData.GetData( itemId );
					int maxStackCnt = RsUtil.GetItemMaxStack( dbcItemData );
					
					CDInventoryStackItem stackItem = RsGlobalUserMgr.Get.MyData.Inventory.GetAddEnableStackItem( itemId );
					if ( stackItem != null )
					{
						// The new inventory slots each item needs are estimated from its max
						// stack. For example, with a stack of 10 and 7 already held, adding 5
						// gives 12/10 − 0 = 1 new slot, and adding 3 gives 10/10 − 1 = 0. With no
						// stack held, adding 25 gives 2 + 1 − 0 = 3, and adding 20 gives 2 + 1 − 1
						// = 2.
						int remainStackCnt = stackItem.Item_Count % maxStackCnt;
						remainCnt = ( remainStackCnt + totalAddCnt ) / maxStackCnt - ( ( remainStackCnt + totalAddCnt ) % maxStackCnt == 0 ? 1 : 0 );
					}
					else
					{
						remainCnt = totalAddCnt / maxStackCnt + 1 - ( totalAddCnt % maxStackCnt == 0 ? 1 : 0 );
					}
					
					remainInvenSlotCount -= remainCnt;
					// When the needed slots exceed free space, the player is asked, and OK still
					// sends the request. The return stops the unconditional send below.
					if ( remainInvenSlotCount < 0 )
					{
						RsString.MsgBox(	Ref_MessageBox.EmptyFoodAllClear_InvenFull,
											delegate( RsUIMessageBox msgBox, Type_MessageBoxResult result )
											{
												if ( result == Type_MessageBoxResult.OK )
												{
													RsRequest._PutAwayEmptyPlateList( objectIds );
												}
												return;
											} );
							
						return;
					}
				}
				
				RsRequest._PutAwayEmptyPlateList( objectIds );
			}
			else
			{
				// No object is in a valid position, so a failure message is shown instead of a
				// request.
				RsString.MsgBox( Ref_MessageBox.EmptyFoodAllClear_Pos_Fail );
			}
		}
	}
	
	public void OnClickRenewList()
	{
		// The list is rebuilt without a focus key and with first-time resizing.
		UpdateScrollView( 0, true );
		CDFoodEmpty.Get.IsAbleRefresh = false;
	}
}
