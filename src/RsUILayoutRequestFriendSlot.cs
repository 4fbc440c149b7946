/*
 * Request slot for requests from friends. It switches between wait, info and denied widgets by
 * request state, shows the square background only for square-placed requests, and loads the
 * friend's nickname and profile image. Clicking pays to skip a wait, resets an already-done
 * request, or opens the requester's info: through a server profile request on Valrinor and
 * directly otherwise.
 */
using UnityEngine;
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.Network;
using ZenteDex.GameData;

public class RsUILayoutRequestFriendSlot : RsUILayoutRequestBaseSlot
{
	public UIWidget m_WaitWidget;
	public UIWidget m_RequestInfoWidget;
	
	public RsUIUrlImageLoader m_UrlLoader;
	public UISprite	m_DefaultProfileSprite;
	public UISprite m_DeniedSprite;
	public UILabel m_NickNameLabel;
	
	public class RequestFriendSlotData : RequestSlotData
	{
		public RequestFriendSlotData( CDRequestItem cdRequestItem )
		{
			this.cdRequestItem = cdRequestItem;
		}
	}
	
	[HideInInspector]
	public eOtherRequestState otherState;

	public UIWidget[] m_SquareBgWidgets;
	
	public override void SetRequestSlot( RequestSlotData Data )
	{
		// With no request item the slot is left as it was, and the base count and reward are not
		// set.
		if (Data.cdRequestItem == null) { return; }
		
		if (m_SquareBgWidgets != null)
		{
			foreach (var item in m_SquareBgWidgets)
			{
				if (item != null)
				{
					RsUtil.SetActive(item, Data.cdRequestItem.RequestPlaceType == eRequestPlaceType.Square);
				}
			}
		}

		// Wait shows only the wait widget, Normal the info, and AlreadyDone the info plus the
		// denied mark.
		otherState = Data.cdRequestItem.RequestState;
		
		RsUtil.SetActive(m_WaitWidget, otherState == eOtherRequestState.Wait);
		RsUtil.SetActive(m_RequestInfoWidget, otherState == eOtherRequestState.Normal || otherState == eOtherRequestState.AlreadyDone);
		RsUtil.SetActive(m_DeniedSprite, otherState == eOtherRequestState.AlreadyDone);

		// Count, done mark and reward are skipped while waiting, since the info widget is hidden
		// then.
		if (otherState != eOtherRequestState.Wait)
			base.SetRequestSlot( Data );

		SetRequestFriendSlot( Data );
	}

	private void SetRequestFriendSlot( RequestSlotData Data )
	{
		RequestFriendSlotData friendData = Data as RequestFriendSlotData;

		if( friendData != null && m_UrlLoader != null )
		{
            // The nickname comes only from valrinorFriendInfo, so on other networks the label stays
            // hidden.
            string nickName = friendData.cdRequestItem != null && friendData.cdRequestItem.valrinorFriendInfo != null ? friendData.cdRequestItem.valrinorFriendInfo.nickname : string.Empty;
            
			RsUtil.SetActive(m_NickNameLabel, !string.IsNullOrEmpty(nickName));
            RsUtil.SetLabelText(m_NickNameLabel, nickName);

			// Valrinor takes the image URL from the brief profile and skips loading if it is
			// missing; other networks pass the friend info record.
			if( RsNetwork.Kind == eRsNetworkKind.Valrinor )
			{
				if( friendData.cdRequestItem != null && friendData.cdRequestItem.valrinorFriendInfo != null && 
					friendData.cdRequestItem.valrinorFriendInfo.briefProfile != null )
				{
					// 외부에서 넣어줌...
					RsUtil.SetProfileImage( friendData.cdRequestItem.valrinorFriendInfo.briefProfile.profileUrl, m_UrlLoader, m_DefaultProfileSprite );
				}
			}
			else
			{
				// 외부에서 넣어줌...
				RsUtil.SetProfileImage( friendData.cdRequestItem.friendInfo, m_UrlLoader, m_DefaultProfileSprite );
			}

		}		
	}

	public override void OnClickRequestSlot( RequestSlotData Data )
	{
		if(Data != null && Data.cdRequestItem != null)
		{
			switch(Data.cdRequestItem.RequestState)
			{
	            case eOtherRequestState.Wait:
			   		_Pass_WaitTime_Request();
			   	break;
		        case eOtherRequestState.AlreadyDone:
		            RsTask.Get.Request(RsRequest._Reset_Request(Data.cdRequestItem));
		        break;
		        case eOtherRequestState.Normal:
					RequestFriendSlotData friendData = Data as RequestFriendSlotData;
					// Only a RequestFriendSlotData can open the info view; other data in Normal
					// state is ignored.
					if( friendData == null )
						return;
					
					if( RsNetwork.Kind == eRsNetworkKind.Valrinor )
					{
						RsTask.Get.Request(RsRequest._GetProfile_RequestInfo(friendData));
					}
					else
					{
			            RsUIMode.WindowRequestInfo.SetRequestInfoByFriend(friendData);
		            }
			   	break;
			}
		}
	}
}
