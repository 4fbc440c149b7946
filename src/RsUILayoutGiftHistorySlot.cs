/*
 * Shows one row of sent-present history: the item icon, a line naming the receiver and the
 * present, the send time and the receiver's profile picture. OnSpawnedDrawItem accepts only
 * GiftHistorySlotData and passes its history entry, receiver profile and clipping rect to
 * SetSlotInfo. SetSlotInfo looks up the present in DBC_PresentShopInfo and chooses between the
 * photo and a dummy profile sprite. Clicking the row opens item info when the present allows it,
 * and clicking the profile requests the receiver's profile.
 */
using UnityEngine;
using System;

using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;


// 선물 구매 리스트용 리스트 슬롯.
public class RsUILayoutGiftHistorySlot : RsUILayoutDrawItem
{
	public RsUIItemIcon ItemIcon;
	public UILabel m_NameLabel;
	public UILabel m_DescLabel;
	public UILabel m_TimeLabel;

	public UISprite m_NpcIcon;
	public UISprite m_Profiledummy;

	public RsUIUrlImageLoader m_UrlLoader = null;

	public class GiftHistorySlotData : RsUILayoutItem.DrawData
	{	
		/// <summary>
		/// Values are fixed at construction and exposed through read-only properties.
		/// </summary>
		public GiftHistorySlotData( UserPresentHistory history, UserBriefProfile receiverProfileInfo, UIRect ClippingRect )
		{
			m_history = history;
			m_receiverProfileInfo = receiverProfileInfo;
			mRect = ClippingRect;
		}
		
		UserPresentHistory	m_history		= null;
		public UserPresentHistory history
		{
			get
			{
				return m_history;
			}
		}
		
		UserBriefProfile	m_receiverProfileInfo		= null;
		public UserBriefProfile receiverProfileInfo
		{
			get
			{
				return m_receiverProfileInfo;
			}
		}

		UIRect				mRect;
		public UIRect	Rect
		{
			get	{	return mRect;	}
		}

	}

	/// <summary>
	/// A null history skips the icon, description and time, but the receiver part below still runs.
	/// </summary>
	private void SetSlotInfo( UserPresentHistory history, UserBriefProfile receiverProfileInfo, UIRect ClippingRect ) 
	{
		// 구매할 아이템의 정보.
		if ( history != null )
		{
			DBC_PresentShopInfo presentInfo = DBC_PresentShopInfo.GetData( history.presentShopId );
			
			if( presentInfo != null )
			{
				ItemIcon.SetItem( presentInfo.PresentItemId, ClippingRect );
				// The description needs both the present entry and a receiver, so a null receiver
				// leaves the previous text in place.
				if( receiverProfileInfo != null )
					RsUtil.SetLabelText( m_DescLabel, RsString.Get( Ref_GameString.Present_SendList_Success, receiverProfileInfo.nickname, presentInfo.Name  ) );
			}
			
			// regTime is read as a Unix timestamp before formatting.
			RsUtil.SetLabelText( m_TimeLabel, RsUtil.GetTimeToString( RsUtil.UnixTimeStampToDateTime( history.regTime ) ) );
		}

		if( receiverProfileInfo != null )
		{
			// The loader is shown first and may be hidden again below when the receiver is
			// blocked.
			RsUtil.SetActive( m_UrlLoader, true );
			RsUtil.SetActive( m_Profiledummy, false );

			RsUtil.SetLabelText( m_NameLabel, receiverProfileInfo.nickname );
			// A block in either direction shows the dummy profile instead of the photo, and no
			// image is requested.
			if( CDFriend.Get.IsBlockValrinorFriend(receiverProfileInfo.playerId) == true ||
			    CDFriend.Get.IsBlockerValrinorFriend(receiverProfileInfo.playerId) == true )
			{
				RsUtil.SetActive( m_Profiledummy, true );
				RsUtil.SetActive( m_UrlLoader, false );
			}
			else
			{
				// The NPC icon is turned off only on the photo path.
				RsUtil.SetActive( m_NpcIcon, false );
				RsUtil.SetActive( m_UrlLoader, true );
				RsUtil.SetProfileImage( receiverProfileInfo.profileUrl, m_UrlLoader );
			}
		}
		else
		{
			// With no receiver, a placeholder name and the dummy profile are shown.
			RsUtil.SetActive( m_UrlLoader, false );
			RsUtil.SetActive( m_Profiledummy, true );

			RsUtil.SetLabelText( m_NameLabel, RsString.Get( Ref_GameString.Present_SendList_TempName ) );
		}

	}

	public override eRsLayoutSpawnResult OnSpawnedDrawItem( RsUILayoutItem owner )
	{
		base.OnSpawnedDrawItem( owner );
		
		// 그려질 데이터가 존재하는가?
		if ( owner.mDrawData != null && owner.mDrawData.GetType() == typeof( GiftHistorySlotData ) )
		{
			GiftHistorySlotData	drawData	= ( owner.mDrawData as GiftHistorySlotData );
			
			if( drawData != null )
				SetSlotInfo( drawData.history, drawData.receiverProfileInfo, drawData.Rect );
		}
		
		return eRsLayoutSpawnResult.None;
	}

	public void OnDrawItemClick()
	{
		if( OwnerDrawData != null && OwnerDrawData.GetType() == typeof( GiftHistorySlotData ) )
		{
			GiftHistorySlotData	drawData	= ( OwnerDrawData as GiftHistorySlotData );
			
			if( drawData.history != null )
			{
				DBC_PresentShopInfo info = DBC_PresentShopInfo.GetData( drawData.history.presentShopId );
				if( info != null)
				{
					// Presents with ShowDetailPopUp off do not respond to clicks.
					if( info.ShowDetailPopUp == false )
						return;

					RsUIMode.WindowItemInfo.SetShowItemInfo( info.PresentItemId, eItemState.None, false, false, 1, default(DateTime), 0, 0, false, true, true);
				}
			}
		}
	}

	public void OnDrawProfile()
	{
		if( OwnerDrawData != null && OwnerDrawData.GetType() == typeof( GiftHistorySlotData ) )
		{
			GiftHistorySlotData	drawData	= ( OwnerDrawData as GiftHistorySlotData );
			// Sends the receiver's playerId and nickname with the profile request. A null receiver
			// does nothing.
			if( drawData.receiverProfileInfo != null )
				RsTask.Get.Request( RsRequest._GetUserProfile(drawData.receiverProfileInfo.playerId, drawData.receiverProfileInfo.nickname) );	
		}
	}
}
