/*
 * Fills one entry of a visitor list from a friend record of either type or from a player in a
 * square channel. OnSpawnedDrawItem chooses the fill method by network kind and, on Valrinor, by
 * bSquarePlayer. Click handling uses the same split to request a profile or start a home visit.
 * The entry whose player matches the user currently being visited, taken from CDVisitInfo, gets
 * the LateVisit marker. On despawn, the photo loader's texture is released.
 */
using UnityEngine;
using System;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;

//-------------------------------------------------------
//-------------------------------------------------------
//	친구 방문록 정보 슬롯.
//-------------------------------------------------------
//-------------------------------------------------------
public class RsUILayoutFriendVisitSlot : RsUILayoutDrawItem
{
	//-------------------------------------------------------
	public class FriendSlotData : RsUILayoutItem.DrawData
	{
		public RsFriendInfo friendInfo = null;
		//Valrinor
		public ValrinorFriendInfo friendInfoValrinor = null;
		public ChannelPlayerInfo Channelplayerinfo = null;


		/// <summary>
		/// On Valrinor this flag alone picks the source: when it is true, only Channelplayerinfo is
		/// used; when false, only friendInfoValrinor is used.
		/// </summary>
		public bool bSquarePlayer = false;
		/// <summary>
		/// Each constructor sets one source and the flag. Fields it does not assign keep their null
		/// default.
		/// </summary>
		public FriendSlotData( ChannelPlayerInfo playerinfo )
		{
			bSquarePlayer = true;
			Channelplayerinfo = playerinfo;
			friendInfoValrinor = null;
		}
		public FriendSlotData( RsFriendInfo friendInfo ) 
		{
			bSquarePlayer = false;
			this.friendInfo = friendInfo; 
			Channelplayerinfo = null;
		}
		public FriendSlotData( ValrinorFriendInfo friendInfo ) 
		{
			bSquarePlayer = false;
			friendInfoValrinor = friendInfo; 
			Channelplayerinfo = null;
		}
	}

	//-------------------------------------------------------
	//-- UI 정보 
	//-------------------------------------------------------
	public UILabel			NickName= null;	// 닉네임 
	public UILabel			Level= null; // 레벨
	public GameObject		BookMark= null;	// 즐겨찾기 여부 
	public GameObject		Heart= null; // 선물한 하트 얻기 여부 
	public GameObject		EatFood= null; // 식사 여부 (애벌집)
	public GameObject		LateVisit= null;	// 최근방문자 표시
	public GameObject		SquareShield = null; // 광장방에선 누리기방에서 주는 보상이 안주기때문에 방패아이콘으로 대신 표시함

	/// <summary>
	/// Optional: every photo load and release checks it for null first.
	/// </summary>
	public RsUIUrlImageLoader	UserPhoto= null;	// 사용자 이미지 로더 (다운로드 가능)

	public UIWidget			m_KaKaoFriendWidget			= null; // 카카오 친구 여부 (친구이미지 없을경우)

	
	/// <summary>
	/// The hasProfile argument goes straight to briefProfile and VisitUserValrinor.briefProfile, so
	/// both must be non-null here.
	/// </summary>
	public void UpdateSlotInfo_Valrinor( ZenteDex.GameContext.ValrinorFriendInfo fi )
	{
		// Channel players show the shield, so it is turned off here so that a recycled entry does
		// not keep it.
		RsUtil.SetActive(SquareShield, false);
		NickName.text = fi.briefProfile.nickname;
		Level.text = fi.briefProfile.level.ToString();
		
		BookMark.SetActive( fi.IsFavorite );

		bool heartFlag = false;
		// The heart shows only when IsShowHeartIcon is true and the record is an NPC or a friend.
		// A record that is neither gets no heart even with the flag set.
		if( fi.IsNpc )
		{
			if( fi.IsShowHeartIcon )
				heartFlag=true;
		}
		else if( fi.IsFriend )
		{
			if( fi.IsShowHeartIcon )
				heartFlag=true;
		}
		
		if(heartFlag)
			Heart.SetActive( true );
		else
			Heart.SetActive( false );

		// Uses the same NPC-or-friend rule as the heart, applied to IsShowEatFoodIcon.
		bool eatFlag = false;
		if( fi.IsNpc )
		{
			if( fi.IsShowEatFoodIcon )
				eatFlag=true;
		}
		else if( fi.IsFriend )
		{
			if( fi.IsShowEatFoodIcon )
				eatFlag=true;
		}
		
		if(eatFlag)
			EatFood.SetActive( true );
		else
			EatFood.SetActive( false );

		// Marks the entry whose playerId equals that of the Valrinor user currently being visited.
		if( fi.briefProfile.playerId.Equals( CDVisitInfo.Get.VisitUserValrinor.briefProfile.playerId ) )
			LateVisit.SetActive( true );
		else
			LateVisit.SetActive( false );

		if( UserPhoto != null )
			RsUtil.SetProfileImage( fi.briefProfile.profileUrl, UserPhoto ,null, true, true );

		// The Kakao badge comes from a lookup by playerId in RsKaKaoFriendInfo, not from a flag on
		// the record.
		RsUtil.SetActive( m_KaKaoFriendWidget, RsKaKaoFriendInfo.Get.IsKaKaoFriend( fi.briefProfile.playerId) );
	}

	/// <summary>
	/// Square-channel player: each missing part leaves its labels unchanged. A null _PlayerInfo
	/// keeps the old nickname, and a null SquarePlayerData keeps the old level and photo.
	/// </summary>
	public void UpdateSlotInfo_Valrinor( ChannelPlayerInfo pi )
	{
		RsUtil.SetActive(SquareShield, true);
		if( pi._PlayerInfo != null )
			NickName.text = pi._PlayerInfo.nickname;

		if( pi.SquarePlayerData != null )
		{
			Level.text = pi.SquarePlayerData.level.ToString();
			if( UserPhoto != null )
				RsUtil.SetProfileImage( pi.SquarePlayerData.ProfileUrl, UserPhoto ,null, true, true );
		}
		
		// Channel players get none of the friend markers.
		BookMark.SetActive( false );
		Heart.SetActive( false );
		EatFood.SetActive( false );
		RsUtil.SetActive( m_KaKaoFriendWidget, false );
		LateVisit.SetActive( false );
	}

	/// <summary>
	/// Used on networks other than Valrinor. The heart needs both IsFriend and IsCanGetHeart. This
	/// method never touches SquareShield, EatFood or the photo.
	/// </summary>
	public void UpdateSlotInfo( RsFriendInfo fi )
	{
		NickName.text = fi.NickName;
		Level.text = fi.Level.ToString();
		
		BookMark.SetActive( fi.IsFavorite );

		if( fi.IsFriend && fi.IsCanGetHeart )
			Heart.SetActive( true );
		else
			Heart.SetActive( false );

		// Compares by UserId with the non-Valrinor visited user.
		if( fi.UserId.Equals( CDVisitInfo.Get.VisitUser.UserId ) )
			LateVisit.SetActive( true );
		else
			LateVisit.SetActive( false );

		RsUtil.SetActive( m_KaKaoFriendWidget, false );
	}


	//-------------------------------------------------------
	public override eRsLayoutSpawnResult OnSpawnedDrawItem( RsUILayoutItem owner )
	{
		base.OnSpawnedDrawItem( owner );
		
		// 그려질 데이터가 존재하는가?
		if ( owner.mDrawData != null )
		{
			FriendSlotData	drawData	= owner.mDrawData as FriendSlotData;
			
			if( drawData != null )
			{
				// The network kind is read at draw time, so the same data draws through different
				// methods on different networks.
				if( RsNetwork.Kind == eRsNetworkKind.Valrinor )
				{
					if( drawData.bSquarePlayer == true )
					{
						if( drawData.Channelplayerinfo != null )
							UpdateSlotInfo_Valrinor( drawData.Channelplayerinfo );
					}
					else
					{
						if( drawData.friendInfoValrinor != null )
							UpdateSlotInfo_Valrinor( drawData.friendInfoValrinor );
					}
				}
				else
				{
					// Non-Valrinor networks use friendInfo without a null check. On those networks,
					// data built only from a Valrinor or channel record reaches UpdateSlotInfo with
					// null.
					UpdateSlotInfo( drawData.friendInfo );
				}
			}
		}
		
		return eRsLayoutSpawnResult.None;
	}

	//-------------------------------------------------------
	public override void OnDespawnedDrawItem()
	{
		base.OnDespawnedDrawItem();
		
		// Frees the texture the loader downloaded for this entry so the pooled entry does not keep
		// it.
		if( UserPhoto != null )
			UserPhoto.ReleaseLoadedTexture();
	}

	//-------------------------------------------------------
	public void OnDrawItemClick()
	{
		if( OwnerDrawData != null )
		{
			FriendSlotData	drawData	= ( OwnerDrawData as FriendSlotData );
			
			if( drawData != null )
			{
				// Uses the same network and bSquarePlayer split as drawing.
				if( RsNetwork.Kind == eRsNetworkKind.Valrinor )
				{
					if(drawData.bSquarePlayer == true)
					{
						if( drawData.Channelplayerinfo != null )
						{
							// Channel players request a profile by playerId with a null nickname.
							RsTask.Get.Request( RsRequest._GetUserProfile(drawData.Channelplayerinfo._PlayerInfo.playerId, null) );
						}
					}
					else
					{
						// Clicking the entry of the user currently being visited does nothing.
						if( CDVisitInfo.Get.VisitUserValrinor.briefProfile.playerId != drawData.friendInfoValrinor.briefProfile.playerId )
						{
							if(ObjectManager.instance.isFriendHome)//지니홈 방문중이면
							{
								RsRequest.UserVisit( drawData.friendInfoValrinor.briefProfile.playerId, false );
							}
							else//추가로 프로필을 호출해야한다.
							{
								RsTask.Get.Request( RsRequest._GetUserProfile(drawData.friendInfoValrinor.briefProfile.playerId, null) );
							}
							
						}
					}
				}
				else
				{
					RsRequest.UserVisit( drawData.friendInfo.UserId, false );
				}
			}
		}
	}

}
