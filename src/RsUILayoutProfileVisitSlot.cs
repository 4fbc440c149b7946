/*
 * Fills and handles clicks for a profile slot in a scrolling layout whose draw data holds either a
 * friend-info record or a visit-history record. On spawn it loads the profile image from whichever
 * record is set. It shows the KaKao-friend marker only for visit records whose player is a KaKao
 * friend. On click it ignores the player's own id, then sends a visit request for friend records
 * or a profile request for visit records.
 */
using UnityEngine;

using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameData;

public class RsUILayoutProfileVisitSlot : RsUILayoutDrawItem
{
	// 외부에서 넣어줌...
	public RsUIUrlImageLoader m_UrlLoader;
	public UISprite	m_DefaultProfileSprite;
	public UIWidget	m_KaKaoFriendWidget;

	/// <summary>
	/// Only one of the two fields is expected to be set; friendInfo is checked first, so if both
	/// are set the visit record is ignored.
	/// </summary>
	public class FriendSlotData : RsUILayoutItem.DrawData
	{
		public RsFriendInfo friendInfo;
		public UserVisitHistoryEx UserVisit;

		public FriendSlotData ()
		{}

		public FriendSlotData (RsFriendInfo friendInfo)
		{
			this.friendInfo = friendInfo;
		}

		public FriendSlotData (UserVisitHistoryEx UserVisit)
		{
			this.UserVisit = UserVisit;
		}
	}

    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

		if( owner.mDrawData != null )
		{
			FriendSlotData fsd = owner.mDrawData as FriendSlotData;
			if( fsd != null && fsd.friendInfo != null )
			{
				// 외부에서 넣어줌...
				RsUtil.SetProfileImage( fsd.friendInfo, m_UrlLoader, m_DefaultProfileSprite );
				// Friend records never show the KaKao marker, which also clears a marker left by a
				// visitor shown earlier in this recycled slot.
				RsUtil.SetActive( m_KaKaoFriendWidget, false );
			}
			else if( fsd != null && fsd.UserVisit != null )
			{
				// 외부에서 넣어줌...
				RsUtil.SetProfileImage( fsd.UserVisit.profileUrl, m_UrlLoader, m_DefaultProfileSprite );
				RsUtil.SetActive( m_KaKaoFriendWidget, RsKaKaoFriendInfo.Get.IsKaKaoFriend( fsd.UserVisit.playerId ) );
			}
		}

        // Called whatever the draw data was, including null or a different type.
        EventExecuteUpdateInfo();
		return(eRsLayoutSpawnResult.None);
    }

    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();
    }

    public void OnDrawItemClick()
    {
        if (OwnerDrawData != null)
        {
			FriendSlotData fsd = OwnerDrawData as FriendSlotData;
			
			// 최근 본 유저 리스트
			if( fsd != null && fsd.friendInfo != null )
			{
				if( fsd.friendInfo.UserId == RsNetwork.Get.UserID )
					return;

				RsRequest.UserVisit( fsd.friendInfo.UserId );
			}
			
			// 나를 본 방문객 리스트
			else if( fsd != null && fsd.UserVisit != null )
			{
				if( fsd.UserVisit.playerId == RsNetwork.Get.UserID )
					return;
				
				// The flag is set before the profile request is queued, marking the profile as
				// opened from the visitor list.
				RsUIMode.WindowFriendProfile.IsMyVisitor = true;
				RsTask.Get.Request( RsRequest._GetUserProfile( fsd.UserVisit.playerId ) );
			}
        }
    }
}
