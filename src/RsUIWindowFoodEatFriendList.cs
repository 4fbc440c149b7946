/*
 * Lists the friends who ate a given food in a scroll layout and shows their count.
 * ShowFoodEatFriendList builds one slot per profile and keeps the created layout items.
 * RefreshBlockUser uses those items to update the slots of a blocked player. Hiding clears the
 * layout.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;

public class RsUIWindowFoodEatFriendList : RsUIWindow
{
	public RsUILayoutScrollView m_friendsLayout;
	public UILabel m_friendCountLabel;
	public RsUIChildWidgetAlign m_childWidgetAlign = null;

	public List<RsUILayoutItem> m_layoutItems;

	public RsUIWindowFoodEatFriendList()
	{
	}
	
	protected override void OnHideBefore()
	{
		base.OnHideBefore();
		
		if( m_friendsLayout != null )
		{
			m_friendsLayout.ClearLayout( false );
		}
	}
	
	
	public void ShowFoodEatFriendList( List< CDProfileImageSlot > eatFriendList )
	{
		if( m_friendsLayout != null )
		{
			// An empty or null list clears the layout instead of building it. The stored
			// m_layoutItems is not replaced in that case.
			if( eatFriendList != null && eatFriendList.Count > 0 )
			{
				List<RsUILayoutItem.DrawData> listDrawData = new List<RsUILayoutItem.DrawData>();
				
				for( int i = 0; i < eatFriendList.Count; i++ )
				{
					listDrawData.Add( new RsUILayoutFoodEatFriendSlot.SlotData( eatFriendList[ i ] ) );
				}

				// The items are kept so that RefreshBlockUser can reach the slots later without
				// rebuilding.
				m_layoutItems = m_friendsLayout.AutoSettingLayout( false, listDrawData.Count, listDrawData );
			}
			else
			{
				m_friendsLayout.ClearLayout( false );
			}
		}

		// A null list shows a count of 0.
		m_friendCountLabel.text = ( eatFriendList != null ? eatFriendList.Count : 0 ).ToString();

		ShowWindow();
	}

	public void RefreshBlockUser( string blockPlayerID )
	{
		if( m_layoutItems == null )
		{
			return;
		}
		
		for( int i = 0; i < m_layoutItems.Count; i++ )
		{
			RsUILayoutFoodEatFriendSlot FoodEatFriendSlot = m_layoutItems[ i ].GetDrawItem<RsUILayoutFoodEatFriendSlot>();
			// Every slot whose playerID equals the blocked ID is updated, so duplicates are all
			// refreshed.
			if( FoodEatFriendSlot != null && FoodEatFriendSlot.playerID.Equals( blockPlayerID ) == true )
			{
				FoodEatFriendSlot.UpdateSlotState();
			}
		}
	}
}
