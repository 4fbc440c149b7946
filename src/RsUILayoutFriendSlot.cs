/*
 * Fills one friend row of a list from one of two friend record types and handles the row's
 * buttons. When the layout spawns the slot, OnSpawnedDrawItem reads the FriendSlotData attached to
 * the owner and sets labels, icon widgets and the profile image from whichever record is set,
 * testing friendInfo first. For ValrinorFriendInfo records, UpdateSlotByWakeUp runs after the
 * greeting and visit-lately widgets are set and may override their visibility.
 * UpdateSlotAfterWakeUp applies the same logic again later without redrawing the rest. Click
 * handlers read OwnerDrawData at click time, so they act on the record the slot is drawing now.
 */
using UnityEngine;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;

//-------------------------------------------------------
//-------------------------------------------------------
//	친구 정보 슬롯.
//-------------------------------------------------------
//-------------------------------------------------------
public class RsUILayoutFriendSlot : RsUILayoutDrawItem
{
    //-------------------------------------------------------
    public class FriendSlotData : RsUILayoutItem.DrawData
    {
        /// <summary>
        /// If both records are set, friendInfo wins, because the draw and click code test it before
        /// zinnyfriendInfo.
        /// </summary>
        public RsFriendInfo friendInfo  = null;
        public ZenteDex.GameContext.ValrinorFriendInfo zinnyfriendInfo = null;

        /// <summary>
        /// Leaves both records null, so a slot spawned with it draws no record fields but still
        /// runs EventExecuteUpdateInfo.
        /// </summary>
        public FriendSlotData() {}
        public FriendSlotData( RsFriendInfo friendInfo ) { this.friendInfo = friendInfo; }
        /// <summary>
        /// Each record constructor sets only its own field and leaves the other null.
        /// </summary>
        public FriendSlotData( ZenteDex.GameContext.ValrinorFriendInfo zinnyfriendInfo ) { this.zinnyfriendInfo = zinnyfriendInfo; }
    }

	//-------------------------------------------------------
	//-- UI 정보 
	//-------------------------------------------------------
	public UILabel			m_FriendNickNameLabel		= null;	// 닉네임 
	public UILabel			m_FriendLevelLabel			= null; // 레벨
	public UIWidget			m_RecommandWidget			= null;	// 추천친구, 추천친구수락 여부 
	public UIWidget			m_FavoriteWidget			= null;	// 즐겨찾기 여부 
	public UIWidget			m_BothFollowWidget			= null; // 상호맞팔 여부 
	public UIWidget			m_CanGetHeartWidget			= null; // 선물한 하트 얻기 여부 
	public UIWidget			m_EatFoodWidget				= null; // 식사 여부 (애벌집)
	public UIWidget			m_VisitLatelyWidget			= null; //최근 미방문

	public UILabel			m_TodayMessageLabel			= null; // 오늘의문구
	public RsUIUrlImageLoader	m_UrlLoader					= null;	// 사용자 이미지 로더 (다운로드 가능)
	public UISprite				m_DefaultProfileSprite		= null;	// 기본 프로필 표시용 스프라이트
	public UISprite				m_NpcProfileSprite			= null; // 애벌짐 프프사

	public UIWidget			m_KaKaoFriendWidget			= null; // 카카오 친구 여부 (친구이미지 없을경우)

	/// <summary>
	/// The wake-up widgets are driven only by UpdateSlotByWakeUp. In its promotion case exactly one
	/// of the icon, the button and the disabled button is active; otherwise all three are off.
	/// </summary>
	public UIWidget 		m_WakeUpIconWidget 			= null; // 카카오 친구 다시 부르기 버튼
	public UIWidget 		m_WakeUpButtonWidget 		= null; // 카카오 친구 다시 부르기 버튼
	public UIWidget 		m_WakeUpDisableButtonWidget = null; // 카카오 친구 다시 부르기 버튼 비활성화

	/// <summary>
	/// Shown only for Valrinor records whose IsShowLastVisitMyHomeTime is true; friendInfo records
	/// always hide it.
	/// </summary>
	public UIWidget 		m_LastVisitMyHomeWidget 		= null; // 친구 집 최종 방문일 표시
	/// <summary>
	/// Made visible only when the day count is from 1 to 14, though its text is written for any
	/// value.
	/// </summary>
	public UILabel 			m_LastVisitMyHomeDateLabel 		= null; // 친구 집 최종 방문일 표시 (보드 숫자)
	public UILabel 			m_LastVisitMyHomeLabel 			= null; // 친구 집 최종 방문일 표시 (문구)

	public override eRsLayoutSpawnResult OnSpawnedDrawItem( RsUILayoutItem owner )
	{
		// The base spawn logic runs before owner.mDrawData is read.
		base.OnSpawnedDrawItem( owner );

		// 그려질 데이터가 존재하는가?
		if ( owner.mDrawData != null )
		{
			// The as-cast gives null for any other DrawData type, and such data draws nothing.
			FriendSlotData	drawData	= owner.mDrawData as FriendSlotData;
			
			// The RsFriendInfo branch never touches the eat-food or wake-up widgets, so a recycled
			// slot keeps whatever a previous Valrinor record left on them.
			if( drawData != null && drawData.friendInfo != null)
			{
                //-------------------------------------------------------
                //  Level
                //-------------------------------------------------------
                RsUtil.SetLabelText( m_FriendLevelLabel, drawData.friendInfo.Level.ToString() );

                //-------------------------------------------------------
                //  NickName
                //-------------------------------------------------------
                RsUtil.SetLabelText( m_FriendNickNameLabel, drawData.friendInfo.NickName );

                //-------------------------------------------------------
                //  추천 친구
                //-------------------------------------------------------
                RsUtil.SetActive( m_RecommandWidget, drawData.friendInfo.IsRecommand );

                //-------------------------------------------------------
                //  즐겨찾기, 추천친구가 아닌경우에만 표시합니다.
                //-------------------------------------------------------
                RsUtil.SetActive( m_FavoriteWidget, (drawData.friendInfo.IsRecommand == false) && drawData.friendInfo.IsFavorite );

                //-------------------------------------------------------
                //  쌍방 팔로우
                //-------------------------------------------------------
                RsUtil.SetActive( m_BothFollowWidget, drawData.friendInfo.FollowState == RsFriendInfo.eFollowState.Both_Follow );
										
                //-------------------------------------------------------
                //  선물한 친구 가능 여부, 추천친구가 아닌 경우에만 표시합니다.
                //-------------------------------------------------------
                RsUtil.SetActive( m_CanGetHeartWidget, (drawData.friendInfo.IsRecommand == false) && drawData.friendInfo.IsCanGetHeart );

				//-------------------------------------------------------
				//  최근 미방문
				//-------------------------------------------------------
				RsUtil.SetActive( m_VisitLatelyWidget, !drawData.friendInfo.IsLatelyVisit);

                //-------------------------------------------------------
                //  카카오톡 친구 여부
                //-------------------------------------------------------
                RsUtil.SetActive( m_KaKaoFriendWidget, false);

                //-------------------------------------------------------
                //  오늘의 문구
                //-------------------------------------------------------

				var todayMessage = drawData.friendInfo.TodayMessage;
				// Greetings longer than 24 characters are cut to 24 plus "...", so a 30-character
				// greeting shows as 27 characters. Unlike the Valrinor branch, a null TodayMessage is
				// not checked here.
				if(todayMessage.Length > 24)
				{
					todayMessage = todayMessage.Substring(0, 24) + "...";
				}

                // The trimmed greeting is written even when it is empty.
                RsUtil.SetLabelText( m_TodayMessageLabel, todayMessage );

                //-------------------------------------------------------
                //  이미지 로드
                //-------------------------------------------------------
                RsUtil.SetProfileImage( drawData.friendInfo, m_UrlLoader, m_DefaultProfileSprite, m_NpcProfileSprite );          


                //-------------------------------------------------------
                //  친구집 방문
                //-------------------------------------------------------	
				RsUtil.SetActive( m_LastVisitMyHomeWidget, false);
			}
			else if( drawData != null && drawData.zinnyfriendInfo != null)
			{
				// Every field of the Valrinor branch depends on briefProfile. When it is null,
				// nothing in this branch runs and the slot keeps whatever it showed before.
				ValrinorFriendInfo friendtemp = drawData.zinnyfriendInfo;
				if(friendtemp.briefProfile != null)
				{
					//-------------------------------------------------------
					//  Level
					//-------------------------------------------------------
					RsUtil.SetLabelText( m_FriendLevelLabel, drawData.zinnyfriendInfo.briefProfile.level.ToString() );

					//-------------------------------------------------------
					//  NickName
					//-------------------------------------------------------
					RsUtil.SetLabelText( m_FriendNickNameLabel, drawData.zinnyfriendInfo.nickname );

					//-------------------------------------------------------
					//  추천 친구
					//-------------------------------------------------------
					RsUtil.SetActive( m_RecommandWidget, drawData.zinnyfriendInfo.IsRecommand );

					//-------------------------------------------------------
					//  즐겨찾기, 추천친구가 아닌경우에만 표시합니다.
					//-------------------------------------------------------
					if(null != drawData.zinnyfriendInfo.socialInfo)
					{
						// This runs only when socialInfo is non-null; otherwise the favorite
						// widget keeps its previous state. A null contents hides the widget, and
						// recommended friends never show it.
						RsUtil.SetActive( m_FavoriteWidget, (drawData.zinnyfriendInfo.IsRecommand == false) && ((null != drawData.zinnyfriendInfo.socialInfo.contents) ? drawData.zinnyfriendInfo.socialInfo.contents.favorite : false) );
					}

					//-------------------------------------------------------
					//  쌍방 팔로우
					//-------------------------------------------------------
					RsUtil.SetActive( m_BothFollowWidget, drawData.zinnyfriendInfo.IsBothFollow );
					
					//-------------------------------------------------------
					//  선물한 친구 가능 여부, 추천친구가 아닌 경우에만 표시합니다.
					//-------------------------------------------------------
					RsUtil.SetActive( m_CanGetHeartWidget, drawData.zinnyfriendInfo.IsShowHeartIcon );

					//-------------------------------------------------------
					//  밥 식사 여부
					//-------------------------------------------------------
					RsUtil.SetActive( m_EatFoodWidget, drawData.zinnyfriendInfo.IsShowEatFoodIcon );

					//-------------------------------------------------------
					//  최근 미방분
					//-------------------------------------------------------
					RsUtil.SetActive( m_VisitLatelyWidget, !drawData.zinnyfriendInfo.IsLatelyVisit );

					//-------------------------------------------------------
					//  카카오톡 친구 여부
					//-------------------------------------------------------
					RsUtil.SetActive( m_KaKaoFriendWidget, drawData.zinnyfriendInfo.IsKaKaoFriend );

					// -------------------------------------------------------
					//  이미지 로드
					//-------------------------------------------------------
					RsUtil.SetProfileImage( drawData.zinnyfriendInfo.briefProfile.profileUrl, m_UrlLoader, m_DefaultProfileSprite);

					//-------------------------------------------------------
					//  오늘의 문구
					//-------------------------------------------------------
					var todayMessage = (string.IsNullOrEmpty(drawData.zinnyfriendInfo.briefProfile.todayWord))? string.Empty : drawData.zinnyfriendInfo.briefProfile.todayWord;
						
					// A null or empty todayWord reaches this point as string.Empty, so Length is
					// safe. A 25-character greeting becomes its first 24 characters plus "...".
					if(todayMessage.Length > 24)
					{
						todayMessage = todayMessage.Substring(0, 24) + "...";
					}

					// The text is set here even if UpdateSlotByWakeUp then hides this label.
					RsUtil.SetLabelText( m_TodayMessageLabel, todayMessage);

					//-------------------------------------------------------
					//  WakeUp
					//-------------------------------------------------------
					UpdateSlotByWakeUp(drawData.zinnyfriendInfo);
					
					//-------------------------------------------------------
					//  친구집 방문
					//-------------------------------------------------------
					RsUtil.SetActive( m_LastVisitMyHomeWidget, drawData.zinnyfriendInfo.IsShowLastVisitMyHomeTime);
					// When this flag is false, neither label below is touched and only the parent
					// widget is hidden.
					if(drawData.zinnyfriendInfo.IsShowLastVisitMyHomeTime)
					{
						// For example, a value of 3 shows the number "3", while 0 or 15 hides the
						// number label and still shows the phrase label.
						RsUtil.SetActive(m_LastVisitMyHomeDateLabel, (drawData.zinnyfriendInfo.LastVisitMyHomeDate > 0 && drawData.zinnyfriendInfo.LastVisitMyHomeDate < 15));
						RsUtil.SetLabelText( m_LastVisitMyHomeDateLabel, drawData.zinnyfriendInfo.LastVisitMyHomeDate.ToString());
						RsUtil.SetLabelText( m_LastVisitMyHomeLabel, drawData.zinnyfriendInfo.LastVisitMyHomeString);
					}

				}
			}
		}

        // Runs whether or not any data was drawn, including when mDrawData is null.
        EventExecuteUpdateInfo();

        // Every path returns None.
        return eRsLayoutSpawnResult.None;
	}

	/// <summary>
	/// Sets which wake-up control and greeting the slot shows, using the server promotion flag and
	/// the record's Kakao, visit and wake-up-time flags.
	/// </summary>
	void UpdateSlotByWakeUp(ValrinorFriendInfo zinnyfriendInfo)
	{
		// The promotion layout applies only when the server flag is on, the friend is a Kakao
		// friend and IsLatelyVisit is false.
		if(RsServerConstants.Get.WAKEUP_PROMOTION && zinnyfriendInfo.IsKaKaoFriend && !zinnyfriendInfo.IsLatelyVisit)
		{
			// The caller has already turned m_VisitLatelyWidget on, because IsLatelyVisit is false
			// here. This line keeps it only when IsCheckWakeUpTime is true.
			RsUtil.SetActive(m_VisitLatelyWidget, zinnyfriendInfo.IsCheckWakeUpTime);
			RsUtil.SetActive(m_WakeUpIconWidget, !zinnyfriendInfo.IsCheckWakeUpTime);
			// If IsCheckWakeUpTime is true, the usable button shows when the friend allows
			// messages and the disabled one shows otherwise. If it is false, only the icon shows.
			RsUtil.SetActive(m_WakeUpButtonWidget, zinnyfriendInfo.IsCheckWakeUpTime && zinnyfriendInfo.IsAllowMsg);
			RsUtil.SetActive(m_WakeUpDisableButtonWidget, zinnyfriendInfo.IsCheckWakeUpTime && !zinnyfriendInfo.IsAllowMsg);
			// The greeting is hidden whenever a wake-up button takes its place.
			RsUtil.SetActive(m_TodayMessageLabel, !zinnyfriendInfo.IsCheckWakeUpTime);
		}
		else
		{
			// m_VisitLatelyWidget is left as the caller set it. The greeting is turned back on
			// because a recycled slot may have hidden it.
			RsUtil.SetActive(m_WakeUpIconWidget, false);
			RsUtil.SetActive(m_WakeUpButtonWidget, false);
			RsUtil.SetActive(m_WakeUpDisableButtonWidget, false);
			RsUtil.SetActive(m_TodayMessageLabel, true);
		}
	}
    //-------------------------------------------------------
    public override void OnDespawnedDrawItem()
	{
		base.OnDespawnedDrawItem();
	}

    //-------------------------------------------------------
    public void OnDrawItemClick()
    {
        if( OwnerDrawData != null )
        {
            FriendSlotData	drawData	= ( OwnerDrawData as FriendSlotData );
			
			// The click follows the same priority as drawing: friendInfo opens the local profile
			// window, and only otherwise is the Valrinor record used.
			if( drawData != null && drawData.friendInfo != null)
			{
				RsUIMode.WindowFriendProfile.ShowFriendProfileWindow( drawData.friendInfo );
			}
			else if ( drawData != null && drawData.zinnyfriendInfo != null)
			{
				// With no briefProfile, the click does nothing.
				if(drawData.zinnyfriendInfo.briefProfile != null)
				{
					// Valrinor friends have no local profile window call; the profile is requested
					// from the server instead.
					RsTask.Get.Request( RsRequest._GetUserProfile(drawData.zinnyfriendInfo.briefProfile.playerId, drawData.zinnyfriendInfo.briefProfile.nickname) );
				}
			}
        }
    }

	/// <summary>
	/// Sends a wake-up invite. Nothing happens without a non-empty uuid. If the friend refuses
	/// messages, a failure box is shown instead. The platform call is only made on the Valrinor
	/// network.
	/// </summary>
	public void OnButton_WakeUpFriend()
	{
		if( OwnerDrawData != null )
		{
			FriendSlotData	drawData	= ( OwnerDrawData as FriendSlotData );
			
			if( drawData != null && drawData.zinnyfriendInfo != null)
			{
				if(null != drawData.zinnyfriendInfo.uuid && 0 < drawData.zinnyfriendInfo.uuid.Length)
				{
					if(!drawData.zinnyfriendInfo.IsAllowMsg)
					{
						// The friend's nickname is passed as the message box argument, and the
						// method returns without any platform call.
						RsString.MsgBox(Ref_MessageBox.Friend_Wakeup_Failed, null, drawData.zinnyfriendInfo.nickname);
						return;
					}
					
					if( RsNetwork.Kind == eRsNetworkKind.Valrinor )
					{
						// The slot's widgets are not changed here. UpdateSlotAfterWakeUp is the
						// public way to redraw the wake-up controls afterwards.
						RsPlatformMgr.Get.OnKakaoFriendWakeUp( drawData.zinnyfriendInfo.playerId, drawData.zinnyfriendInfo.uuid, drawData.zinnyfriendInfo.nickname );
					}
				}
			}
		}
	}


	/// <summary>
	/// Runs UpdateSlotByWakeUp again on the record the slot now holds, touching only the wake-up,
	/// visit-lately and greeting widgets. It does nothing for friendInfo records.
	/// </summary>
	public void UpdateSlotAfterWakeUp(int code)
	{
		if( OwnerDrawData != null )
		{
			FriendSlotData	drawData	= ( OwnerDrawData as FriendSlotData );
			if( drawData != null && drawData.zinnyfriendInfo != null)
			{
				UpdateSlotByWakeUp(drawData.zinnyfriendInfo);
			}
		}
	}

}
