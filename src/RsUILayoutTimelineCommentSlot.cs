/*
 * Draws one comment row in the timeline post window and handles its buttons. CommentSlotData wraps
 * either a network Comment or an ArticleComment, and OnSpawnedDrawItem picks the matching
 * UpdateSlotInfo overload. The like, liker-list, profile and settings handlers work only on the
 * network Comment from OwnerDrawData, change it in place where needed and redraw through the
 * Comment overload.
 */
using UnityEngine;
using ZenteDex.Network;
using static ZenteDex.Network.ReadingHistory;
using ZenteDex.GameData;

public class RsUILayoutTimelineCommentSlot : RsUILayoutDrawItem
{
	public UILabel			UserLevel;
	public UILabel			UserName;
	public UILabel			WriteDate;
	public UILabel			Content;
	public UILabel			LikeCount;
	public UISprite			FriendIcon;
	public UIToggle			ToggleLike;
	public RsUIUrlImageLoader	photo;
	public RsUITweenTransform 	newTween;

	/// <summary>
	/// Each constructor sets one payload and leaves the other null; the parameterless one leaves
	/// both null.
	/// </summary>
	public class CommentSlotData : RsUILayoutItem.DrawData
	{
		private ZenteDex.Network.Comment mComment;
		private UIRect						mRect;
		private ArticleComment				mArticleComment;

		public CommentSlotData()
		{
		}

		public CommentSlotData(ZenteDex.Network.Comment com, UIRect uRect)
		{
			mComment = com;
			mRect = uRect;
		}
		
		public CommentSlotData(ArticleComment com, UIRect uRect)
		{
			mArticleComment = com;
			mRect = uRect;
		}
		
		public ArticleComment StoredArticleComment
		{
			get{ return mArticleComment; }
		}
		
		public ZenteDex.Network.Comment Comment
		{
			get{ return mComment; }
		}
		
		public UIRect Rect
		{
			get{ return mRect; }
		}
	}
	
	public RsUILayoutTimelineCommentSlot()
	{
			
	}
	
	public void UpdateSlotInfo(ZenteDex.Network.Comment com,UIRect Rect)
	{
		UserLevel.text = com.level.ToString();
		UserName.text =	com.nickname;
		WriteDate.text = RsUtil.GetTimelineWriteTime(com.regTime);
		Content.text = com.content;
		FriendIcon.gameObject.SetActive(false);
		ToggleLike.Set((com.preferenceType == PreferenceType.LOVE), true);
		LikeCount.text = com.loveCount.ToString();
		
		// For the local user's own comment, the stored profile URL is replaced with the current
		// main one before loading, so the row shows the present photo.
		if(RsGlobalUserMgr.Get.MyData.Profile.UserID == com.commenterId)
		{
			com.profileUrl = RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrl;
		}
		
		RsUtil.SetProfileImage(com.profileUrl, photo, null, true, true);
	}
	
	/// <summary>
	/// ArticleComment rows show a fixed level of 1, the commenter ID as the name, and a checked
	/// toggle whenever any like exists; no profile image is loaded.
	/// </summary>
	public void UpdateSlotInfo(ArticleComment Comment, UIRect Rect)
	{
		UserLevel.text = 1.ToString();
		UserName.text = Comment.commenterId;
		WriteDate.text = RsUtil.GetTimelineWriteTime(Comment.modDate);
		Content.text = Comment.content;
		FriendIcon.gameObject.SetActive(false);
		ToggleLike.Set((Comment.loveCount > 0), true);
		LikeCount.text = Comment.loveCount.ToString();
	}

	public void UpdateLoveCount(int loveCount)
	{
		CommentSlotData NewData = OwnerDrawData as CommentSlotData;
		if(NewData != null)
		{
			NewData.Comment.loveCount = loveCount;
			UpdateSlotInfo(NewData.Comment, NewData.Rect);
		}
	}
	public void UpdateMyProfileUrl(string ProfileUrl)
	{
		CommentSlotData NewData = OwnerDrawData as CommentSlotData;
		if(NewData != null)
		{
			NewData.Comment.profileUrl = ProfileUrl;
			RsUtil.SetProfileImage(ProfileUrl, photo, null, true, true);
		}
	}

	/// <summary>
	/// Flips the like state: a liked comment is unliked, anything else is liked. Only the Valrinor
	/// network kind acts on it.
	/// </summary>
	public void OnClickLike(UIToggle toggle)
	{
		if(OwnerDrawData != null)
		{
			CommentSlotData NewData = OwnerDrawData as CommentSlotData;
			if (NewData != null)
			{
				// isLove is the state after the click, and true adds a like. Example: loveCount 3
				// with preference NONE becomes 4 and LOVE; a second click returns it to 3 and
				// NONE.
				bool isLove = NewData.Comment.preferenceType == PreferenceType.LOVE ? false : true; 
				if (RsNetwork.Kind == eRsNetworkKind.Valrinor )
				{
					// The block check runs before any request: for a blocked commenter a message
					// shows, the post window closes, the main timeline refreshes that player, and
					// nothing is sent.
					if(ZenteDex.GameContext.CDFriend.Get.IsBlockerValrinorFriend(NewData.Comment.playerId))
					{
						RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Blocked_User_Timeline_Reply_Like_Failed);
						RsUIWindow.CloseWindow(RsUIMode.WindowTimelinePost);
						RsUIMode.WindowTimelineMain.RefreshBlockUser(NewData.Comment.playerId);
						return;
					}
					
					RsTask.Get.Request(RsRequest._Timeline_LoveComment(NewData.Comment, isLove));
					// Count and preference change locally right after the request is queued,
					// without waiting for its reply.
					if (isLove)
					{
						NewData.Comment.loveCount += 1;
						NewData.Comment.preferenceType = PreferenceType.LOVE;
					}
					else
					{
						NewData.Comment.loveCount -= 1;
						NewData.Comment.preferenceType = PreferenceType.NONE;
					}
					
					UpdateSlotInfo(NewData.Comment, NewData.Rect);
				}
			}
		}
	}
	
	public void OnClickGetLoveUser()
	{
		CommentSlotData NewData = OwnerDrawData as CommentSlotData;
		// The list of likers opens only on Valrinor and only when at least one like exists, so zero
		// likes never opens an empty list.
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor && NewData != null && NewData.Comment.loveCount>0 )
		{
			RsUIMode.WindowTimelineSympathyList.Open(NewData.Comment.articleId, NewData.Comment.commentNo);
		}
	}
	
	public void OnCkickOpenProfile()
	{
		if(OwnerDrawData != null)
		{
			CommentSlotData NewData = OwnerDrawData as CommentSlotData;
			if (NewData != null)
			{
				// Own comments open the profile window directly; anyone else's profile is
				// requested by ID and nickname.
				if(NewData.Comment.commenterId == RsGlobalUserMgr.Get.MyData.Profile.UserID)
				{
					RsUIWindow.ShowWindow(RsUIMode.WindowProfile);
				}
				else
				{
					RsTask.Get.Request(RsRequest._GetUserProfile(NewData.Comment.commenterId, NewData.Comment.nickname));
				}
				
			}
		}
	}
	
	public void OnCkickSetting()
	{
		if(OwnerDrawData != null)
		{
			CommentSlotData NewData = OwnerDrawData as CommentSlotData;
			if (NewData != null)
			{
				// The settings window receives the shared Comment object itself.
				RsUIMode.WindowTimelineSetting.Open(NewData.Comment);
			}
		}
	}
	
	public void ExecuteNewTween()
	{
		newTween.Play();
	}

	public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
	{
		base.OnSpawnedDrawItem(owner);
		
		if(owner.mDrawData != null)
		{
			CommentSlotData param = owner.mDrawData as CommentSlotData;
			if (param != null)
			{
				// ArticleComment is tested first because a data object built from one has a null
				// Comment.
				if (param.StoredArticleComment != null)
					UpdateSlotInfo(param.StoredArticleComment, param.Rect);
				else
					UpdateSlotInfo(param.Comment, param.Rect);
				EventExecuteUpdateInfo();
			}
		}
		
		return eRsLayoutSpawnResult.UpdateRect;
	}
	
	public override void OnDespawnedDrawItem()
	{
		base.OnDespawnedDrawItem();
		// Frees the profile texture loaded by UpdateSlotInfo when the row is despawned.
		if (photo != null) {
			photo.ReleaseLoadedTexture();
		}
	}

	public void OnDrawItemClick()
	{
		if(OwnerDrawData != null)
		{
			CommentSlotData NewData = OwnerDrawData as CommentSlotData;
			if (NewData != null)
			{

			}
		}
	}
}
