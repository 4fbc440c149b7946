/*
 * Binds one pooled timeline row to a post and reacts to taps on it. A bind always runs Init()
 * first and then fills the row from either an Article (Valrinor network) or a GameFeedArticle (any
 * other network), as chosen in OnSpawnedDrawItem by RsNetwork.Kind. UpdateGameFeed then dispatches
 * on the game-feed type to one handler per kind. Each handler turns on its own widgets, parses the
 * feed's value1/value2 strings and fills icons clipped by ClippingRect. Click handlers read the
 * ArticleSlotData stored on the owner item, so they act on whatever post the row holds at that
 * moment. A share post is resolved to its original through WindowTimelineMain.GetShareArticle.
 */
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pooled timeline slot that draws one post, either the Valrinor Article or the older
/// GameFeedArticle, and routes its like, comment, share, tag and profile buttons. Slots are
/// recycled, so every bind must start from Init().
/// </summary>
public class RsUILayoutTimelineArticleSlot : RsUILayoutDrawItem
{
	/// <summary>
	/// Draw data for one slot. The Valrinor path fills mArticle and mWindowType, and the other path
	/// fills ArticleInfo. The click handlers read whichever one matches RsNetwork.Kind.
	/// </summary>
	public class ArticleSlotData : RsUILayoutItem.DrawData
	{
		public GameFeedArticle ArticleInfo;
		/// <summary>
		/// Clipping rect of the owning scroll view. Only the constructors set it, and it is read
		/// back through Rect when the slot is rebound.
		/// </summary>
		UIRect mRect = null;


		public Article mArticle;
		public eRsWindowType mWindowType;

		public ArticleSlotData()
		{

		}
		public ArticleSlotData(GameFeedArticle Article, UIRect uRect, bool bOpen)
		{
			ArticleInfo = Article;
			mRect = uRect;
		}

		/// <summary>
		/// Valrinor constructor. The window type stored here later picks the layout branches and
		/// the scroll view that SlotItemReAlign refreshes.
		/// </summary>
		public ArticleSlotData(Article atc, UIRect uRect, eRsWindowType WindowType)
		{
			mArticle = atc;
			mRect = uRect;
			mWindowType = WindowType;
		}

		public UIRect Rect
		{
			get { return mRect; }
		}
	}

	public RsUIUrlImageLoader photo;
	public GameObject ContentsObj;
	public GameObject GameFeedObj;
	public GameObject GameFeedLeftObj;
	public GameObject GameFeedRightObj;

	public UILabel UserLevel;
	public UILabel UserName;
	public UILabel WriteDate;
	
	public UILabel WriteText;
	public GameObject WriteTextObj;
	public GameObject GroupTitle;
	public UILabel Desc;

	#region 좋아요, 댓글, 공유 
	public UISprite FriendIcon;
	public UILabel ReplyCount;
	public UILabel LikeCount;
	public UILabel ShareCount;
	public GameObject ReplyObj;
	public GameObject LikeObj;
	public GameObject ShareCountObj;
	public GameObject ShareBtnObj;
	#endregion

	#region 해시태그
	public GameObject HashTagObj;
	/// <summary>
	/// Sized to five because UpdateTag shows at most five tags and indexes this array directly.
	/// </summary>
	public UILabel[] Tag = new UILabel[5];
	#endregion

	
	#region ClickInfo
	public GameObject GameFeedLineDot;
	public GameObject OpenContentObj;
	public GameObject OpenContentMoreObj;
	/// <summary>
	/// The three open-content slots match the three-entry limit in UpdateOpenContent,
	/// UpdateGameFeed_LuckBox_Valrinor and UpdateGameFeed_Box_Valrinor.
	/// </summary>
	public RsUIItemIcon[] ContentIcon = new RsUIItemIcon[3];
	public RsUILayoutLBResult[] LBResultICon = new RsUILayoutLBResult[3];
	public GameObject[] BoxGFObj=new GameObject[3];
	public UISprite[] BoxGFIcon= new UISprite[3];
	public UILabel[] BoxGFValue= new UILabel[3];

	#endregion

	#region ItemIcon

	public RsUIItemIcon UILeftItemIcon;
	#endregion
	#region 금쪽같은 내셀이의 ~무슨 갑옷 레벨 업
	public GameObject RequestGroupPrice;
	public GameObject RequestObj;

	public UILabel RequestStatus;
	public UILabel RequestGold;

	public RsUIItemIcon RequestItemIcon;
	#endregion

	#region 흘러흘러 ~~~님이 레벨업
	public GameObject LevelUpObj;
	public UILabel LevelUpLevel;
	#endregion


	#region 호롤호롤로 상점이 개방
	public GameObject LeftItemIconObj;
	public GameObject VisitObj;
	#endregion
	#region ~ 단계를 강화
	public GameObject UpgradeLevelObj;
	public UILabel UpgradeLevel;
	#endregion
	#region 염색, 업적
	public UISprite DyeColorIcon;
	public RsUICustomColorInfo m_CustomColor;
	public GameObject AchieveMedalObj;
	public UISprite AchieveIcon;
	#endregion
	#region 아바타
	public GameObject AvatarWidgetObj;
	public GameObject AvatarNoneObj;
	public RsObjectHandler AvatarObjectHandler;
	#endregion
	#region 밭 캡쳐
	public GameObject FieldCaptureObj;
	public RsUIUrlImageLoader FieldImageLoader;
	public UIWidget FieldWidget;
	public GameObject FieldNoneCaptureWidget;
	public GameObject FieldThumbCaptureObj;
	public GameObject FieldThumbNoneCaptureObj;
	public RsUIUrlImageLoader FieldThumbImageLoader;
	#endregion
	#region 거래소
	public GameObject MarketObj;
	public RsUIItemIcon MarketItemIcon;
	public GameObject MarketPriceObj;
	public UILabel MarketItemPrice;
	public UILabel MarketItemCount;
	#endregion
	#region 럭키박스
	public GameObject LuckboxObj;
	public UISprite LuckBoxIcon;
	#endregion
	#region npc마크, 설정, 상세보기, 고정
	public UISprite npcIcon;
	public UISprite SlotBg;
	public Color AdminBgColor;
	public Color DefaultSlotBgColor;

	public GameObject PostFeedBack;
	public GameObject PostBottom;
	#endregion
	#region 광장
	public GameObject SquareTitleChannel;
	public GameObject SquareItem;
	public GameObject SquareBtnObj;
	public UILabel SquareChannelNum;
	#endregion

	#region 각종 태그
	public GameObject WidgetTagbottom;
	public RsUIButton BtnTag;
	#endregion

	public RsUISubStateHandler LoveToggle;
	public GameObject CommentObj;

	public GameObject GameFeedDate;
	public GameObject GameFeedAll;
	public GameObject ShareGameFeedNoneObj;
	public GameObject ShareLabel;
	public GameObject ShareUserText;
	public GameObject ShareBg;
	public GameObject ShareInfo;
	public GameObject ShareTitle;

	public UILabel ShareNickName;
	public UILabel ShareLevel;
	public UILabel ShareTime;
	public UILabel ShareText;
	public UILabel ShareGameFeedText;

	public UILabel ShareGameFeedCount;
	public RsUIUrlImageLoader ShareProfile;




	/// <summary>
	/// The view type is held here for outside use. None of the code below reads it.
	/// </summary>
	public CDTimelineArticle.VIEWTYPE mType;

	/// <summary>
	/// Set at the start of every bind and passed to each icon and avatar created during that bind,
	/// so the icons clip with the list.
	/// </summary>
	UIRect ClippingRect = null;
	/// <summary>
	/// Items shown in the open-content area for the current bind. Tooltips and the item popup read
	/// it. Init sets it back to null, so a recycled row never reports an earlier post's items.
	/// </summary>
	List<ContentInfo> ContentInfoList;

	/// <summary>
	/// Returns every optional widget to its hidden default and releases loaded textures, icons and
	/// the spawned avatar. Binds and despawn both call it, so each handler only has to turn on what
	/// it needs.
	/// </summary>
	private void Init()
	{
		
		// The left feed column and the line dot start visible and the right column starts hidden.
		// UpdateGameFeed turns the right column on only for game-feed posts.
		RsUtil.SetActive(GameFeedLeftObj, true);
		RsUtil.SetActive(GameFeedRightObj, false);
		RsUtil.SetActive(HashTagObj, false);
		RsUtil.SetActive(WriteTextObj, false);
		RsUtil.SetActive(GroupTitle, false);
		RsUtil.SetActive(OpenContentObj, false);
		RsUtil.SetActive(OpenContentMoreObj, false);
		RsUtil.SetActive(RequestGroupPrice, false);
		RsUtil.SetActive(RequestObj, false);


		RsUtil.SetActive(LevelUpObj, false);
		RsUtil.SetActive(LeftItemIconObj, false);
		RsUtil.SetActive(UpgradeLevelObj, false);
		RsUtil.SetActive(DyeColorIcon, false);
		RsUtil.SetActive(m_CustomColor, false);
		RsUtil.SetActive(AchieveMedalObj, false);
		RsUtil.SetActive(VisitObj, false);
		RsUtil.SetActive(FieldCaptureObj, false);
		RsUtil.SetActive(FieldThumbCaptureObj, false);
		RsUtil.SetActive(MarketObj, false);
		RsUtil.SetActive(MarketPriceObj, false);
		RsUtil.SetActive(LuckboxObj, false);
		RsUtil.SetActive(SquareItem, false);
		RsUtil.SetActive(SquareBtnObj, false);
		RsUtil.SetActive(SquareTitleChannel, false);
		RsUtil.SetActive(AvatarWidgetObj, false);
		RsUtil.SetActive(GameFeedLineDot.gameObject, true);
		RsUtil.SetActive(FieldNoneCaptureWidget, false);
		RsUtil.SetActive(FieldThumbNoneCaptureObj, false);

		RsUtil.SetActive(GameFeedDate, true);
		RsUtil.SetActive(GameFeedAll, true);
		RsUtil.SetActive(ShareGameFeedNoneObj, false);
		RsUtil.SetActive(ShareText, false);
		RsUtil.SetActive(ShareGameFeedText, false);
		RsUtil.SetActive(WidgetTagbottom, false);
		RsUtil.SetActive(BoxGFObj[0], false);
		RsUtil.SetActive(BoxGFObj[1], false);
		RsUtil.SetActive(BoxGFObj[2], false);

		// Despawns any avatar model from an earlier avatar post before the row is reused.
		AvatarObjectHandler.DespawnObject(false);

		ContentIcon[0].EmptySlot();
		ContentIcon[1].EmptySlot();
		ContentIcon[2].EmptySlot();
		UILeftItemIcon.EmptySlot();
		LBResultICon[0].DespawnObject();
		LBResultICon[1].DespawnObject();
		LBResultICon[2].DespawnObject();
		Desc.text = string.Empty;
		AchieveIcon.spriteName = string.Empty;

		// Set to null so ShowItemTooltip returns at once until a handler rebuilds the list.
		ContentInfoList = null;

		photo.ReleaseLoadedTexture();
		RsUtil.SetActive(photo, false);
		// The realign callbacks are removed before the textures are released. A loader still
		// finishing a request for an earlier post then has no callback into this row.
		FieldImageLoader.OnReAlign = null;
		FieldThumbImageLoader.OnReAlign = null;
		FieldImageLoader.ReleaseLoadedTexture();
		FieldThumbImageLoader.ReleaseLoadedTexture();
	}

	/// <summary>
	/// Binds a Valrinor Article. Rect is the scroll view's clipping rect and is passed to every
	/// icon, so the icons clip with the list. WindowType selects the main list, hashtag result or
	/// single-post layout.
	/// </summary>
	public void UpdateSlotInfo_Valrinor(Article ArticleInfo, UIRect Rect, eRsWindowType WindowType)
	{
		// Init must run before anything else because the row may still show a different post type
		// from its previous bind.
		Init();
		ClippingRect = Rect;

		
		RsUtil.SetLabelText(UserName, ArticleInfo.nickname);
		RsUtil.SetLabelText(UserLevel, ArticleInfo.level.ToString());
		RsUtil.SetLabelText(WriteDate, RsUtil.GetTimelineWriteTime(ArticleInfo.regTime));
		// For admin posts with no profile URL, the name and icon come from the NPC table entry for
		// npcId. If that entry is missing, the server nickname set above stays in place.
		if (IsAdmin(ArticleInfo.type))
		{
			if (ArticleInfo.profileUrl == null || ArticleInfo.profileUrl.Length == 0)
			{
				DBC_NpcData NpcData = DBC_NpcData.GetData(ArticleInfo.npcId);
				if (NpcData != null)
				{
					UserName.text = NpcData.NpcName;
					npcIcon.gameObject.SetActive(true);
					RsUIAtlasManager.Get.SetSpriteInfo(npcIcon, NpcData.AtlasType, NpcData.NpcIcon);
				}
			}
			else
			{
				npcIcon.gameObject.SetActive(false);
				RsUtil.SetProfileImage(ArticleInfo.profileUrl, photo);
			}
			
			// The full admin body is shown only in the single-post window. Every other list shows
			// the shorter content text.
			WriteText.text = (WindowType == eRsWindowType.TimeLine_post) ? ArticleInfo.adminBody : ArticleInfo.content;
		}
		else
		{
			npcIcon.gameObject.SetActive(false);
			// For the player's own posts the stored profileUrl is overwritten with the current
			// main profile URL. This changes the Article object itself, not only what is drawn.
			if (RsGlobalUserMgr.Get.MyData.Profile.UserID == ArticleInfo.authorId)
			{
				ArticleInfo.profileUrl = RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrl;
			}
			RsUtil.SetProfileImage(ArticleInfo.profileUrl, photo);
		}

		if (IsAdmin(ArticleInfo.type))
		{
			SlotBg.color = AdminBgColor;
		}
		else
		{
			SlotBg.color = DefaultSlotBgColor;
		}

		// When both comments and likes are disabled, the whole feedback bar and bottom bar are
		// hidden. IsShowWriteComment is a shared flag on CDTimeline. It is cleared only when the
		// row is bound in the post window, but it is set to true whenever any row with feedback
		// enabled is bound.
		if (!ArticleInfo.canComment && !ArticleInfo.canLove)
		{
			PostFeedBack.SetActive(false);
			PostBottom.SetActive(false);
			if (WindowType == eRsWindowType.TimeLine_post)
				CDTimeline.Get.IsShowWriteComment = false;
		}
		else
		{
			CDTimeline.Get.IsShowWriteComment = true;
			PostFeedBack.SetActive(true);
			PostBottom.SetActive(true);

			CommentObj.SetActive(ArticleInfo.canComment);
			ReplyObj.SetActive(ArticleInfo.canComment);

			LikeObj.SetActive(ArticleInfo.canLove);
			LoveToggle.gameObject.SetActive(ArticleInfo.canLove);

			if (ArticleInfo.canComment)
				UpdateCommentCount(ArticleInfo.commentCount);

			if (ArticleInfo.canLove)
				UpdateLoveCount(ArticleInfo.loveCount, ArticleInfo.preferenceType, true);
			ShareCount.text = ArticleInfo.shareCount.ToString();

			// The share button needs a public post (openLevel 0) that is either a game feed or
			// carries a non-share game feed. For example, openLevel 0 with gameFeed.type SHARE and
			// a non-GAME_FEED type hides the button.
			if (ArticleInfo.openLevel == 0 && (ArticleInfo.type == Article.Type.GAME_FEED || (ArticleInfo.gameFeed != null && ArticleInfo.gameFeed.type != (int)Ref_GameFeed.SHARE)))
			{
				ShareBtnObj.SetActive(true);
			}
			else
			{
				ShareBtnObj.SetActive(false);
			}

			// The share count is shown only for non-share game feeds that are not at openLevel 2.
			// The same openLevel 2 drives the friend icon below.
			if (ArticleInfo.gameFeed != null && ArticleInfo.gameFeed.type != (int)Ref_GameFeed.SHARE && ArticleInfo.openLevel != 2)
			{
				ShareCountObj.SetActive(true);
			}
			else
			{
				ShareCountObj.SetActive(false);
			}

			
		}
		RsUtil.SetActive(FriendIcon, ArticleInfo.openLevel == 2);

		#region 공유 게시글의 경우
		// A share post draws its own text in the share frame, shrinks the embedded feed to 90% and
		// renders the original post, found by the id in gameFeed.value1, through UpdateGameFeed.
		if (IsShareArticle(ArticleInfo))
		{
			RsUtil.SetActive(ShareText, true);
			RsUtil.SetActive(ShareBg, true);
			RsUtil.SetActive(ShareLabel, true);
			RsUtil.SetActive(ShareTitle, true);
			RsUtil.SetActive(ShareUserText, true);
			RsUtil.SetActive(ShareCountObj, false);
			RsUtil.SetActive(HashTagObj, false);

			ShareText.text = ArticleInfo.content;
			GameFeedObj.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
			// GetShareArticle returns null when the original is unknown to the main timeline
			// window. In that case the else branch below shows the "no original" widget and hides
			// the feed body and date.
			Article article = RsUIMode.WindowTimelineMain.GetShareArticle(ArticleInfo.gameFeed.value1);
			if (article != null)
			{
				#region 게시글 정보 및 게임피드 갯수
				RsUtil.SetProfileImage(article.profileUrl, ShareProfile);
				
				RsUtil.SetLabelText(ShareNickName, article.nickname);
				RsUtil.SetLabelText(ShareTime, RsUtil.GetTimeToString(RsUtil.UnixTimeStampToDateTime(article.regTime)));
				
				RsUtil.SetLabelText(ShareGameFeedText, article.content);
				RsUtil.SetLabelText(ShareGameFeedCount, article.shareCount.ToString());
				RsUtil.SetLabelText(ShareLevel, article.level.ToString());
				#endregion

				RsUtil.SetActive(ShareInfo, true);
				RsUtil.SetActive(WidgetTagbottom, true);
				RsUtil.SetActive(ShareGameFeedText, true);
				// The original article is passed here, not the share wrapper, so type dispatch and
				// tags come from the shared post.
				UpdateGameFeed(article, WindowType);
			}
			else
			{
				RsUtil.SetActive(GameFeedLeftObj, false);
				RsUtil.SetActive(GameFeedDate, false);
				RsUtil.SetActive(GameFeedAll, false);

				RsUtil.SetActive(ShareGameFeedNoneObj, true);
				RsUtil.SetActive(ShareBg, true);
				RsUtil.SetActive(ShareInfo, false);
				RsUtil.SetActive(ShareTitle, false);
			}
		}
		else
		{
			
			// Scale goes back to 1 because a recycled row may have been shrunk by an earlier share
			// bind.
			GameFeedObj.transform.localScale = Vector3.one;

			RsUtil.SetActive(ShareLabel, false);
			RsUtil.SetActive(ShareBg, false);
			RsUtil.SetActive(ShareTitle, false);
			UpdateGameFeed(ArticleInfo, WindowType);
		}
		#endregion
	}
	/// <summary>
	/// Lays out the body in one of three ways: a game-feed post (tags, text and a type-specific
	/// handler), an admin post in the post window (banner image and text), or any other post as
	/// plain text. WindowType decides whether the full text and tags are shown or only a short line
	/// with the time.
	/// </summary>
	void UpdateGameFeed(Article ArticleInfo, eRsWindowType WindowType)
	{
		if (ArticleInfo.type == Article.Type.GAME_FEED && ArticleInfo.gameFeed != null)
		{
			RsUtil.SetActive(ContentsObj, true);
			RsUtil.SetActive(GameFeedRightObj, true);
			RsUtil.SetActive(GroupTitle, true);
			RsUtil.SetActive(HashTagObj, true);

			// Tags and full text appear only in the single-post and hashtag-result windows. The
			// main list shows the write time in ShareTime instead.
			if (WindowType == eRsWindowType.TimeLine_post || WindowType == eRsWindowType.TimeLine_HashTagResult)
			{
				string[] tags;
				// Tags arrive as one comma-separated string. For example, "a,b,c" yields three
				// labels, each given a '#' by UpdateTag.
				tags = ArticleInfo.gameFeed.tags.Split(',');
				UpdateTag(tags);
				RsUtil.SetActive(ShareTime, false);

				// Field and avatar posts put their text in the main WriteText label. Other feed
				// types use the share-text label.
				if (ArticleInfo.gameFeed.type == (int)Ref_GameFeed.FIELD || ArticleInfo.gameFeed.type == (int)Ref_GameFeed.AVATAR)
				{
					RsUtil.SetActive(WriteText, true);
					RsUtil.SetActive(WriteTextObj, true);
					RsUtil.SetLabelText(WriteText, ArticleInfo.content);
					RsUtil.SetActive(ShareUserText, false);
				}
				else
				{
					RsUtil.SetActive(ShareUserText, true);
					RsUtil.SetActive(ShareGameFeedText, true);
					RsUtil.SetLabelText(ShareGameFeedText, ArticleInfo.content);
				}
			}
			else
			{
				RsUtil.SetLabelText(ShareTime, RsUtil.GetTimelineWriteTime(ArticleInfo.regTime));
				RsUtil.SetActive(ShareTime, true);
				RsUtil.SetActive(ShareUserText, true);
				RsUtil.SetActive(ShareGameFeedText, true);
				RsUtil.SetLabelText(ShareGameFeedText, ArticleInfo.content);
			}

			// 타입별로 게임피드 설정.
			switch (ArticleInfo.gameFeed.type)
			{
				case (int)Ref_GameFeed.REQUEST:
					UpdateGameFeed_Request_Valrinor(ArticleInfo.gameFeed, ArticleInfo.authorId);
					break;
				case (int)Ref_GameFeed.LEVELUP:
					UpdateGameFeed_LevelUp_Valrinor(ArticleInfo.gameFeed);
					break;
				case (int)Ref_GameFeed.ZONEOPEN:
					UpdateGameFeed_ZoneOpen_Valrinor(ArticleInfo.gameFeed);
					break;
				case (int)Ref_GameFeed.CRAFT:
					UpdateGameFeed_Craft_Valrinor(ArticleInfo.gameFeed);
					break;
				case (int)Ref_GameFeed.UPGRADE:
					UpdateGameFeed_Upgrade_Valrinor(ArticleInfo.gameFeed);
					break;
				case (int)Ref_GameFeed.DYE:
					UpdateGameFeed_Dye_Valrinor(ArticleInfo.gameFeed);
					break;
				case (int)Ref_GameFeed.ACHIEVEMENT:
					UpdateGameFeed_Achieve_Valrinor(ArticleInfo.gameFeed);
					break;
				case (int)Ref_GameFeed.AVATAR:
					UpdateGameFeed_Avatar_Valrinor(ArticleInfo.gameFeed);
					break;
				case (int)Ref_GameFeed.MARKET:
					UpdateGameFeed_Market_Valrinor(ArticleInfo.gameFeed, ArticleInfo.authorId);
					break;
				case (int)Ref_GameFeed.FIELD:
					UpdateGameFeed_Field_Valrinor(ArticleInfo.gameFeed, ArticleInfo.imageUrl);
					break;
				case (int)Ref_GameFeed.FOOD:
					UpdateGameFeed_Food_Valrinor(ArticleInfo.gameFeed, ArticleInfo.authorId);
					break;
				case (int)Ref_GameFeed.LUCKYBOX:
					UpdateGameFeed_LuckBox_Valrinor(ArticleInfo.gameFeed, ArticleInfo.authorId);
					break;
				case (int)Ref_GameFeed.CHATCHANNEL:
					UpdateGameFeed_Square_Valrinor(ArticleInfo.gameFeed, ArticleInfo.authorId);
					break;
				case (int)Ref_GameFeed.BOX:
					UpdateGameFeed_Box_Valrinor(ArticleInfo.gameFeed, ArticleInfo.authorId);
					break;
				default:
					break;
			}
		}
		else if (IsAdmin(ArticleInfo.type) && WindowType == eRsWindowType.TimeLine_post)
		{
			#region 관리자 게시글 개방
			if (ArticleInfo.adminBodyImageUrl != null && ArticleInfo.adminBodyImageUrl.Length > 0)
			{
				RsUtil.SetActive(ContentsObj, true);
				UpdateAdminBanner(ArticleInfo.adminBodyImageUrl);
			}
			else
			{
				RsUtil.SetActive(ContentsObj, false);
			}


			RsUtil.SetActive(ShareGameFeedText, true);
			if (ArticleInfo.content != null && ArticleInfo.content.Length > 0)
			{
				RsUtil.SetActive(ShareUserText, true);
				RsUtil.SetActive(ContentsObj, true);
				RsUtil.SetLabelText(ShareGameFeedText, ArticleInfo.content);
			}
			#endregion
		}
		else
		{
			// Plain user posts, and admin posts outside the post window, show only the main text
			// label.
			RsUtil.SetActive(ContentsObj, true);
			RsUtil.SetActive(WriteTextObj, true);
			RsUtil.SetLabelText(WriteText, ArticleInfo.content);
			RsUtil.SetLabelText(ShareTime, RsUtil.GetTimelineWriteTime(ArticleInfo.regTime));
			RsUtil.SetActive(ShareUserText, false);
		}
	}

	/// <summary>
	/// ADMIN_TEXT, ADMIN_IMAGE and ADMIN_TARGET count as admin posts. Admin posts get the NPC name
	/// fallback, the admin background colour and the banner layout.
	/// </summary>
	public bool IsAdmin(Article.Type type)
	{
		#region 관리자 메시지인가?
		if (type == Article.Type.ADMIN_TEXT || type == Article.Type.ADMIN_IMAGE || type == Article.Type.ADMIN_TARGET)
		{
			return true;
		}
		else
		{
			return false;
		}
		#endregion
	}
	/// <summary>
	/// A share post is a GAME_FEED article whose feed type is SHARE. The original's id is held in
	/// gameFeed.value1.
	/// </summary>
	bool IsShareArticle(Article article)
	{
		if (article.type == Article.Type.GAME_FEED && article.gameFeed.type == (int)Ref_GameFeed.SHARE)
		{
			return true;
		}
		else
			return false;
	}

	/// <summary>
	/// Replaces the stored article and redraws it with the rect and window type kept from the first
	/// bind, so other windows can push a changed article into a visible row.
	/// </summary>
	public void UpdateArtice(Article article)
	{
		if (OwnerDrawData != null)
		{
			ArticleSlotData Data = OwnerDrawData as ArticleSlotData;
			if (Data != null)
			{
				Data.mArticle = article;
				UpdateSlotInfo_Valrinor(article, Data.Rect, Data.mWindowType);
			}
		}
	}

	/// <summary>
	/// Writes the new URL into the stored article as well as the photo, so a later redraw of this
	/// row keeps it.
	/// </summary>
	public void UpdateMyProfileUrl(string ProfileUrl)
	{
		if (OwnerDrawData != null)
		{
			ArticleSlotData Data = OwnerDrawData as ArticleSlotData;
			if (Data != null)
			{
				Data.mArticle.profileUrl = ProfileUrl;
				RsUtil.SetProfileImage(Data.mArticle.profileUrl, photo);
			}
		}
	}
	public void UpdateCommentCount(int CommentCount)
	{
		ReplyCount.text = CommentCount.ToString();
		
	}

	public void UpdateLoveCount(int loveCount)
	{
		LikeCount.text = loveCount.ToString();
	}
	/// <summary>
	/// Updates both the post's own share label and the embedded original's share count.
	/// </summary>
	public void UpdateShareCount(int CurShareCount)
	{
		ShareCount.text = CurShareCount.ToString();
		ShareGameFeedCount.text = CurShareCount.ToString();
	}

	/// <summary>
	/// Sets the count label and flips the like toggle: on only for preference LOVE, off for any
	/// other preference. The toggle is skipped when LoveToggle is not assigned.
	/// </summary>
	public void UpdateLoveCount(int loveCount, ReadingHistory.PreferenceType preferenceType, bool instant = false)
	{
		LikeCount.text = loveCount.ToString();

		if (LoveToggle != null)
		{
			if (preferenceType == ReadingHistory.PreferenceType.LOVE)
			{
				LoveToggle.SubState.SetState(eRsUISubState.Toggle_On, instant);
			}
			else
			{
				LoveToggle.SubState.SetState(eRsUISubState.Toggle_Off, instant);
			}
		}
	}

	/// <summary>
	/// Shows up to five '#'-prefixed tags and the "more" button when there are over five. A null
	/// array returns at once and leaves the labels as they were.
	/// </summary>
	void UpdateTag(string[] tags)
	{
		if (tags == null)
			return;

		for (int i = 0; i < 5; i++)
			Tag[i].gameObject.SetActive(false);


		// With seven tags, labels 0–4 are filled, the loop stops at i == 5, and BtnTag is shown
		// because 7 > 5.
		for (int i = 0; i < tags.Length; i++)
		{
			if (i >= 5)
				break;

			string tag = tags[i];
			// For a tag holding "[c]" with the next '[' at index 3 and ']' at index 10, the '#'
			// goes in at index 11, after that bracketed prefix. For example, "[c][abcdef]fish"
			// becomes "[c][abcdef]#fish". Any other tag gets '#' at the front.
			if (tag.IndexOf("[c]") != -1)
			{
				int indexA = tag.IndexOf("[", 3);
				int indexB = tag.IndexOf("]", 3);
				if (indexA == 3 && indexB == 10)
				{
					tag = tag.Insert(11, "#");
				}
				else
				{
					tag = tag.Insert(0, "#");
				}
			}
			else
			{
				tag = tag.Insert(0, "#");
			}

			Tag[i].text = tag;
			Tag[i].gameObject.SetActive(true);
		}

		if (tags.Length > 5)
			BtnTag.gameObject.SetActive(true);
		else
			BtnTag.gameObject.SetActive(false);
	}

	/// <summary>
	/// Puts str into the {0} slot of the feed type's description format from the DBC_GameFeed table
	/// and writes the result to Desc.
	/// </summary>
	void SetTitleText(int type, string str = "")
	{
		DBC_GameFeed GfData = DBC_GameFeed.GetData(type);
		Desc.text = string.Format(GfData.Desc, str);
	}

	/// <summary>
	/// Parses the content list from value2 and shows at most three icons, plus the "more" marker
	/// when there are over three. For example, five entries fill icons 0–2 and turn
	/// OpenContentMoreObj on. A null string returns before the area is touched, so it stays hidden
	/// from Init.
	/// </summary>
	void UpdateOpenContent(string Value)
	{
		if (Value == null)
		{
			return;
		}

		GameFeed_OpenContent OpenContent = Value.ToObject<GameFeed_OpenContent>();
		// The full list is kept, not only the first three, so the item popup can show every entry.
		ContentInfoList = OpenContent.ContentInfoList;

		if (ContentInfoList == null || ContentInfoList.Count == 0)
		{
			OpenContentObj.SetActive(false);
			return;
		}

		OpenContentObj.SetActive(true);
		for (int i = 0; i < OpenContent.ContentInfoList.Count; i++)
		{
			if (i < 3)
			{
				SetOpenContent(ContentIcon[i], OpenContent.ContentInfoList[i].Type, OpenContent.ContentInfoList[i].ID);
			}
			else
			{
				break;
			}
		}
		OpenContentMoreObj.SetActive((OpenContent.ContentInfoList.Count > 3));
	}

	/// <summary>
	/// Zone and farm entries use their own icon data types. Every other content type is drawn as an
	/// item clipped by ClippingRect.
	/// </summary>
	void SetOpenContent(RsUIItemIcon ItemIcon, Ref_OpenContentType ContentType, int ID)
	{
		if (ContentType == Ref_OpenContentType.ZONEOPEN)
		{
			ItemIcon.SetItem(ID, Ref_IconDataType.ZONE);
		}
		else if (ContentType == Ref_OpenContentType.FARM)
		{
			ItemIcon.SetItem(ID, Ref_IconDataType.FARM);
		}
		else
		{
			ItemIcon.SetItem(ID, ClippingRect);
		}
	}

	

	/// <summary>
	/// Shows the requested item, how many of it the player owns against the requested count, and
	/// the offered gold.
	/// </summary>
	void UpdateGameFeed_Request_Valrinor(GameFeed gameFeed, string authorId)
	{
		RsUtil.SetActive(RequestObj, true);
		RsUtil.SetActive(RequestGroupPrice, true);

		GameFeed_Request RequestData = gameFeed.value2.ToObject<GameFeed_Request>();
		int iHasCount = RsGlobalUserMgr.Get.MyData.Inventory.GetItemCount(RequestData.ItemID);
		// The owned count comes from the local inventory. For example, 2 owned of 5 requested
		// shows "2/5".
		RequestStatus.text = string.Format("{0}/{1}", iHasCount.ToString(), RequestData.ItemCount.ToString());
		// "#,0" adds thousands separators, so 12500 shows as "12,500".
		RequestGold.text = string.Format("{0:#,0}", RequestData.ItemPrictValue);

		DBC_ItemData ItemData = DBC_ItemData.GetData(RequestData.ItemID);
		RequestItemIcon.SetItem(ItemData, 0, 0, ClippingRect);

		SetTitleText(gameFeed.type, ItemData.Name);
	}


	/// <summary>
	/// value1 is shown as is, both as the level label and as the title argument. value2 carries the
	/// contents opened by the level-up.
	/// </summary>
	void UpdateGameFeed_LevelUp_Valrinor(GameFeed gameFeed)
	{
		LevelUpObj.SetActive(true);
		LevelUpLevel.text = gameFeed.value1;

		SetTitleText(gameFeed.type, gameFeed.value1);

		UpdateOpenContent(gameFeed.value2);
	}

	/// <summary>
	/// value1 is parsed as a zone id. A zone missing from the table gives an empty title argument,
	/// but the icon is still set.
	/// </summary>
	void UpdateGameFeed_ZoneOpen_Valrinor(GameFeed gameFeed)
	{
		LeftItemIconObj.SetActive(true);
		UILeftItemIcon.SetItem(Convert.ToInt32(gameFeed.value1), Ref_IconDataType.ZONE);

		DBC_ZoneList ZoneData = DBC_ZoneList.GetData(Convert.ToInt32(gameFeed.value1));

		SetTitleText(gameFeed.type, ZoneData != null ? ZoneData.Name : string.Empty);

		UpdateOpenContent(gameFeed.value2);
	}

	void UpdateGameFeed_Craft_Valrinor(GameFeed gameFeed)
	{
		LeftItemIconObj.SetActive(true);
		UILeftItemIcon.SetItem(Convert.ToInt32(gameFeed.value1), ClippingRect);

		DBC_ItemData ItemData = DBC_ItemData.GetData(Convert.ToInt32(gameFeed.value1));

		SetTitleText(gameFeed.type, ItemData != null ? ItemData.Name : string.Empty);

		UpdateOpenContent(gameFeed.value2);
	}

	/// <summary>
	/// value1 is the upgraded item's id. The label shows that item's Grade from the item table.
	/// </summary>
	void UpdateGameFeed_Upgrade_Valrinor(GameFeed gameFeed)
	{
		RsUtil.SetActive(LeftItemIconObj, true);
		RsUtil.SetActive(UpgradeLevelObj, true);
		int ItemID = Convert.ToInt32(gameFeed.value1);
		UILeftItemIcon.SetItem(ItemID, ClippingRect);

		DBC_ItemData ItemData = DBC_ItemData.GetData(ItemID);

		UpgradeLevel.text = ItemData.Grade.ToString();

		SetTitleText(gameFeed.type, ItemData != null ? ItemData.Name : string.Empty);

		UpdateOpenContent(gameFeed.value2);
	}

	/// <summary>
	/// value1 is the dyed item and value2 holds the colour ids. The swatch icon is shown only for
	/// colours with no custom colour parts, and the title is set only when the colour id is found
	/// in the table.
	/// </summary>
	void UpdateGameFeed_Dye_Valrinor(GameFeed gameFeed)
	{
		RsUtil.SetActive(LeftItemIconObj, true);

		GameFeed_DyeColor DyeColor = gameFeed.value2.ToObject<GameFeed_DyeColor>();
		int ItemID = Convert.ToInt32(gameFeed.value1);
		UILeftItemIcon.SetItem(ItemID, DyeColor.SkinColorAId, DyeColor.SkinColorBId);
		DBC_ColorListData Color = DBC_ColorListData.GetData(DyeColor.ColorId);
		if (Color != null)
		{
			if (m_CustomColor != null)
				m_CustomColor.SetCustomColor(Color);

			RsUtil.SetActive(DyeColorIcon, Color.CustomColorsCnt == 0);
			RsUtil.SetWidgetColor(DyeColorIcon, RsUtil.GetColorById(DyeColor.ColorId));
			SetTitleText(gameFeed.type, Color != null ? Color.Name : string.Empty);
		}
	}

	/// <summary>
	/// A missing achievement entry clears the medal sprite and formats the title with an empty
	/// string, so no text from an earlier bind is left behind.
	/// </summary>
	void UpdateGameFeed_Achieve_Valrinor(GameFeed gameFeed)
	{
		RsUtil.SetActive(AchieveMedalObj, true);
		int AchieveUID = Convert.ToInt32(gameFeed.value1);

		DBC_AchieveInfoTable Achieve = DBC_AchieveInfoTable.GetData(AchieveUID);
		if (Achieve != null)
		{
			AchieveIcon.spriteName = Achieve.IconId;
			SetTitleText(gameFeed.type, Achieve.TitleName);
		}
		else
		{
			AchieveIcon.spriteName = string.Empty;
			SetTitleText(gameFeed.type, string.Empty);
		}
	}

	/// <summary>
	/// Builds a character from the posted avatar data under the local player's Char_ID. It then
	/// spawns it clipped by the list, starts the stand01 animation and pauses it, so the row shows
	/// a still pose.
	/// </summary>
	void UpdateGameFeed_Avatar_Valrinor(GameFeed gameFeed)
	{
		RsUtil.SetActive(AvatarWidgetObj, true);
		RsUtil.SetActive(AvatarNoneObj, false);

		SetTitleText(gameFeed.type, string.Empty);

		if (gameFeed.value2 != null)
		{
			GameFeed_Avatar AvatarData = gameFeed.value2.ToObject<GameFeed_Avatar>();
			CDChar Ch = new CDChar();
			Ch.Char_ID = RsGlobalUserMgr.Get.MyData.Char.Char_ID;
			Ch.SetByDB(AvatarData);
			// The clipping rect is assigned before InitCustomObject so the model is created
			// already clipped.
			AvatarObjectHandler.ClippingRectFirst = ClippingRect;
			AvatarObjectHandler.InitCustomObject(Ch);
			AvatarObjectHandler.SettingStartAnimInfo(Ref_AnimationLists.stand01, string.Empty, RsSkelAnimControl.ePlayType.Normal, false, Ref_AnimationLists.Max);
			if(AvatarObjectHandler.SkelAnimControl!=null)
				AvatarObjectHandler.SkelAnimControl.SetPause(true);
		}
	}

	/// <summary>
	/// Shows the listed item with its skin colours, its price with thousands separators and its
	/// count. For example, a count of 3 shows "x3". Nothing is drawn from the listing when value2
	/// is null.
	/// </summary>
	void UpdateGameFeed_Market_Valrinor(GameFeed gameFeed, string authorId)
	{
		RsUtil.SetActive(MarketObj, true);
		RsUtil.SetActive(MarketPriceObj, true);

		if (gameFeed.value2 != null)
		{
			GameFeed_Market MarketData = gameFeed.value2.ToObject<GameFeed_Market>();
			DBC_ItemData ItemData = DBC_ItemData.GetData(MarketData.ItemID);
			MarketItemIcon.SetItem(ItemData, MarketData.SkinColorAId, MarketData.SkinColorBId, ClippingRect);
			MarketItemPrice.text = string.Format("{0:#,0}", MarketData.ItemPrictValue);
			MarketItemCount.text = string.Format("x{0}", MarketData.ItemCount);
			SetTitleText(gameFeed.type, ItemData != null ? ItemData.Name : string.Empty);
		}
	}

	/// <summary>
	/// The captured field image comes from the article's imageUrl, not the feed values. The post
	/// and hashtag windows load the full image, and other windows load the thumbnail.
	/// </summary>
	void UpdateGameFeed_Field_Valrinor(GameFeed gameFeed, string FieldImageUrl)
	{
		SetTitleText(gameFeed.type, string.Empty);


		DBC_GameFeed GfData = DBC_GameFeed.GetData(gameFeed.type);

		if (FieldImageUrl != null && FieldImageUrl.Length > 0)
		{

			ArticleSlotData arSlotData = OwnerDrawData as ArticleSlotData;
			if (arSlotData.mWindowType == eRsWindowType.TimeLine_post || arSlotData.mWindowType == eRsWindowType.TimeLine_HashTagResult)
			{
				RsUtil.SetActive(FieldCaptureObj, true);
				// SlotItemReAlign runs once the image is loaded, because the row height changes
				// and the scroll view must lay out again.
				FieldImageLoader.OnReAlign = SlotItemReAlign;
				RsUtil.SetTimelineFieldImage(FieldImageUrl, FieldImageLoader);
			}
			else
			{
				RsUtil.SetActive(FieldCaptureObj, false);
				RsUtil.SetActive(FieldThumbCaptureObj, true);
				FieldThumbImageLoader.OnReAlign = SlotItemReAlign;
				RsUtil.SetTimelineFieldImage(FieldImageUrl, FieldThumbImageLoader, null, true);
			}
		}
	}

	/// <summary>
	/// Own food posts hide the visit button, because OnClickVisitToOtherHome does nothing for the
	/// player's own posts.
	/// </summary>
	void UpdateGameFeed_Food_Valrinor(GameFeed gameFeed, string authorId)
	{
		UILeftItemIcon.SetItem(Convert.ToInt32(gameFeed.value1), ClippingRect);

		DBC_ItemData ItemData = DBC_ItemData.GetData(Convert.ToInt32(gameFeed.value1));

		SetTitleText(gameFeed.type, ItemData != null ? ItemData.Name : string.Empty);

		if (RsGlobalUserMgr.Get.MyData.Profile.UserID.Equals(authorId))
		{
			VisitObj.SetActive(false);
		}
		else
		{
			VisitObj.SetActive(true);
		}
	}

	/// <summary>
	/// value1 is the channel number to show and value2 is the title argument. The join button is
	/// hidden on the player's own posts.
	/// </summary>
	void UpdateGameFeed_Square_Valrinor(GameFeed gameFeed, string authorId)
	{
		RsUtil.SetActive(SquareTitleChannel, true);
		RsUtil.SetActive(SquareItem, true);
		RsUtil.SetActive(SquareBtnObj, !RsGlobalUserMgr.Get.MyData.Profile.UserID.Equals(authorId));
		RsUtil.SetLabelText(SquareChannelNum, gameFeed.value1);
		SetTitleText(gameFeed.type, gameFeed.value2 != null ? gameFeed.value2 : string.Empty);
	}

	/// <summary>
	/// Shows the lucky box name in the title and up to three of its goods, and rebuilds
	/// ContentInfoList from those goods as ITEM entries so tooltips and the popup use their item
	/// ids.
	/// </summary>
	void UpdateGameFeed_LuckBox_Valrinor(GameFeed gameFeed, string authorId)
	{
		RsUtil.SetActive(LuckboxObj, true);

		DBC_GameFeed GfData = DBC_GameFeed.GetData(gameFeed.type);

		int LBID = Convert.ToInt32(gameFeed.value1);
		DBC_LuckyBoxInfo LuckyBoxInfoData = DBC_LuckyBoxInfo.GetData(LBID);

		if (LuckyBoxInfoData != null)
		{ 
			Desc.text = string.Format(GfData.Desc, LuckyBoxInfoData.LBName);
		}

		string Value = gameFeed.value2;

		if (Value == null)
		{
			return;
		}

		GameFeed_LuckBox LBGoodsData = Value.ToObject<GameFeed_LuckBox>();
		// An empty goods list hides the content area and leaves ContentInfoList as null from Init.
		if (LBGoodsData.LBGoodsIDs == null || LBGoodsData.LBGoodsIDs.Count == 0)
		{
			OpenContentObj.SetActive(false);
			return;
		}

		OpenContentObj.SetActive(true);
		ContentInfoList = new List<ContentInfo>();
		for (int i = 0; i < LBGoodsData.LBGoodsIDs.Count; i++)
		{
			if (i < 3)
			{
				DBC_LBGoods Goods = DBC_LBGoods.GetData(LBGoodsData.LBGoodsIDs[i]);
				if(Goods != null)
				{ 
				   // Goods ids missing from the table are skipped. Their slot stays despawned and
				   // no entry is added, so list positions can then differ from icon positions.
				   LBResultICon[i].SetLBResult(Goods, ClippingRect, false);

					ContentInfo CurContentInfo = new ContentInfo();
					CurContentInfo.Type = Ref_OpenContentType.ITEM;
					CurContentInfo.ID = Goods.ItemId;
					ContentInfoList.Add(CurContentInfo);
					// Only the first goods entry picks the capsule icon, taken from its grade's
					// small sprite.
					if(i==0)
					{
						DBC_LBCapsuleType CPType=DBC_LBCapsuleType.GetData((int)Goods.LBItemGrade);
						if(CPType!=null)
						{
							RsUIAtlasManager.Get.SetSpriteInfo(LuckBoxIcon,Type_AtlasType.LUCKYBOXATLAS,CPType.SmallIcon);
						}
					}
				}
			}
			else
			{
				break;
			}
		}
		OpenContentMoreObj.SetActive((LBGoodsData.LBGoodsIDs.Count > 3));
	}

	/// <summary>
	/// Shows a box item and up to three of its given rewards. An empty value1 returns with only the
	/// box frame visible.
	/// </summary>
	void UpdateGameFeed_Box_Valrinor(GameFeed gameFeed, string authorId)
	{
		RsUtil.SetActive(LuckboxObj, true);
		if (string.IsNullOrEmpty(gameFeed.value1))
			return;
		DBC_GameFeed GfData = DBC_GameFeed.GetData(gameFeed.type);

		int BoxID = Convert.ToInt32(gameFeed.value1);
		DBC_ItemData BoxData = DBC_ItemData.GetData(BoxID);
		if (BoxData != null)
		{
			RsUIAtlasManager.Get.SetSpriteInfo(LuckBoxIcon, Type_AtlasType.ICONATLAS, BoxData.IconId);
		}

		if (BoxData != null)
		{
			Desc.text = string.Format(GfData.Desc, BoxData.Name);
		}

		string Value = gameFeed.value2;

		if (Value == null)
		{
			return;
		}

		GameFeed_Box BoxGivenReward = Value.ToObject<GameFeed_Box>();
		if (BoxGivenReward.GivenRewards == null || BoxGivenReward.GivenRewards.Count == 0)
		{
			OpenContentObj.SetActive(false);
			return;
		}

		OpenContentObj.SetActive(true);
		ContentInfoList = new List<ContentInfo>();
		// Good-feeling rewards fill BoxGFObj slots in their own order through GFIdx, while other
		// rewards use LBResultICon at their list index. For example, rewards [item, goodfeeling,
		// item] fill LBResultICon[0], BoxGFObj[0] and LBResultICon[2].
		int GFIdx = 0;
		for (int i = 0; i < BoxGivenReward.GivenRewards.Count; i++)
		{
			if (i < 3)
			{
				if (BoxGivenReward.GivenRewards[i].rewardType == (int)Ref_RewardType.GOODFEELING)
				{
					RsUtil.SetActive(BoxGFObj[GFIdx], true);
					RsUtil.SetLabelText(BoxGFValue[GFIdx], BoxGivenReward.GivenRewards[i].gfValue.ToString());
					DBC_NpcData NpcData = DBC_NpcData.GetData(BoxGivenReward.GivenRewards[i].gfNpcId);
					if (NpcData != null)
					{
						RsUtil.SetSpriteName(BoxGFIcon[GFIdx], NpcData.NpcIcon);
					}
					GFIdx++;
				}
				else
				{
					LBResultICon[i].SetGivenReward(BoxGivenReward.GivenRewards[i], ClippingRect, false);
				}


				// Every shown reward, good-feeling ones included, adds its itemId to
				// ContentInfoList, keeping the list in the same order as the rewards.
				ContentInfo CurContentInfo = new ContentInfo();
				CurContentInfo.Type = Ref_OpenContentType.ITEM;
				CurContentInfo.ID = BoxGivenReward.GivenRewards[i].itemId;
				ContentInfoList.Add(CurContentInfo);
			}
			else
			{
				break;
			}
		}
		OpenContentMoreObj.SetActive((BoxGivenReward.GivenRewards.Count > 3));
	}

	/// <summary>
	/// Reuses the field-capture widgets to show an admin banner image. The image is loaded only
	/// when the row belongs to the single-post window.
	/// </summary>
	void UpdateAdminBanner(string ImageUrl)
	{
		FieldCaptureObj.SetActive(true);
		GameFeedLineDot.gameObject.SetActive(true);
		ArticleSlotData arSlotData = OwnerDrawData as ArticleSlotData;
		if (arSlotData.mWindowType == eRsWindowType.TimeLine_post)
		{
			FieldImageLoader.OnReAlign = SlotItemReAlign;
			RsUtil.SetTimelineFieldImage(ImageUrl, FieldImageLoader);
		}
	}

	/// <summary>
	/// Called by an image loader once its texture is ready. It marks the owner's view rect dirty,
	/// shows the "no capture" widget if no texture arrived, re-runs the layout update and refreshes
	/// the scroll view that matches the row's window type.
	/// </summary>
	public void SlotItemReAlign()
	{
		ArticleSlotData arSlotData = OwnerDrawData as ArticleSlotData;
		if (arSlotData != null)
		{

			OwnerItem.IsDirtyViewRect = true;
			if (arSlotData.mWindowType == eRsWindowType.TimeLine_post || arSlotData.mWindowType == eRsWindowType.TimeLine_HashTagResult)
			{
				// The full loader belongs to the post and hashtag windows and the thumbnail loader
				// to the others. This is the same split used when the load started.
				if (FieldImageLoader.m_UITexture.mainTexture != null)
				{
					FieldNoneCaptureWidget.SetActive(false);
				}
				else
				{
					FieldNoneCaptureWidget.SetActive(true);
				}
			}
			else
			{
				if (FieldThumbImageLoader.m_UITexture.mainTexture != null)
				{
					FieldThumbNoneCaptureObj.SetActive(false);
				}
				else
				{
					FieldThumbNoneCaptureObj.SetActive(true);
				}
			}
			EventExecuteUpdateInfo();
			if (arSlotData.mWindowType == eRsWindowType.TimeLine_post)
			{
				RsUIMode.WindowTimelinePost.LayoutScrollView.RefreshScrollView();
			}
			else if (arSlotData.mWindowType == eRsWindowType.TimeLine_HashTagResult)
			{
				RsUIMode.WindowTimelineHashTagResult.LayoutScrollView.RefreshScrollView();
			}
			else
			{
				RsUIMode.WindowTimelineMain.ArticleScrollView.RefreshScrollView();
			}
		}
	}

	#region 버튼 이벤트
	public void OnClickOpenItem0()
	{
		ShowItemTooltip(0);
	}
	public void OnClickOpenItem1()
	{
		ShowItemTooltip(1);
	}
	public void OnClickOpenItem2()
	{
		ShowItemTooltip(2);
	}

	/// <summary>
	/// index is the tapped icon (0–2) and is looked up in ContentInfoList. The tooltip shows the
	/// item's name, anchored at the matching ContentIcon.
	/// </summary>
	void ShowItemTooltip(int index)
	{
		if (ContentInfoList == null)
		{
			return;
		}

		DBC_ItemData ItemName = DBC_ItemData.GetData(ContentInfoList[index].ID);
		if (ItemName != null)
		{
			RsUIMode.WindowTooltipString.ShowTooltip(ItemName.Name, ContentIcon[index].transform.position, ContentIcon[index].transform, UIWidget.Pivot.Top);
		}
	}

	public void OnClickOpenPopupTag()
	{
		if (OwnerDrawData != null)
		{
			ArticleSlotData arSlotData = OwnerDrawData as ArticleSlotData;
			if (arSlotData != null)
			{
				if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
				{
					// Tags come from the original post when this is a share, so the popup lists
					// the tags that were shown. This runs only on the Valrinor network.
					Article articleInfo = (arSlotData.mArticle.gameFeed.type == (int)Ref_GameFeed.SHARE) ? RsUIMode.WindowTimelineMain.GetShareArticle(arSlotData.mArticle.gameFeed.value1) : arSlotData.mArticle;
					if (articleInfo != null)
					{
						string[] tags;
						tags = articleInfo.gameFeed.tags.Split(',');
						List<string> tagList = new List<string>();
						foreach (string tag in tags)
						{
							tagList.Add(tag);
						}
						RsUIMode.WindowTimelinePopupHashTag.SetTagList(tagList);

					}
				}
			}
		}
	}

	/// <summary>
	/// Lucky box and box posts pass their full goods or reward lists parsed again from value2.
	/// Other feed types pass the ContentInfoList built during the last bind.
	/// </summary>
	public void OnClickOpenPopupItem()
	{
		if (OwnerDrawData != null)
		{
			ArticleSlotData arSlotData = OwnerDrawData as ArticleSlotData;
			if (arSlotData != null)
			{
				Article articleInfo = (arSlotData.mArticle.gameFeed.type == (int)Ref_GameFeed.SHARE) ? RsUIMode.WindowTimelineMain.GetShareArticle(arSlotData.mArticle.gameFeed.value1) : arSlotData.mArticle;
				if (articleInfo.gameFeed.type == (int)Ref_GameFeed.LUCKYBOX)
				{
					GameFeed_LuckBox LBGoodsData = articleInfo.gameFeed.value2.ToObject<GameFeed_LuckBox>();
					if (LBGoodsData != null)
					{
						RsUIMode.WindowTimelinePopupItem.SetItemList(LBGoodsData.LBGoodsIDs);
					}
				}
				else if (articleInfo.gameFeed.type == (int)Ref_GameFeed.BOX)
				{
					GameFeed_Box BoxGivenReward = articleInfo.gameFeed.value2.ToObject<GameFeed_Box>();
					if (BoxGivenReward != null)
					{
						RsUIMode.WindowTimelinePopupItem.SetItemList(BoxGivenReward.GivenRewards);
					}
				}
				else
				{
					RsUIMode.WindowTimelinePopupItem.SetItemList(ContentInfoList);
				}
			}
		}
	}

	/// <summary>
	/// The player's own posts open the local profile window. Anyone else's profile is requested by
	/// author id and nickname.
	/// </summary>
	public void OnCkickOpenProfile()
	{
		if (OwnerDrawData != null)
		{
			ArticleSlotData arSlotData = OwnerDrawData as ArticleSlotData;
			if (arSlotData != null)
			{
				if (arSlotData.mArticle.authorId == RsGlobalUserMgr.Get.MyData.Profile.UserID)
				{
					RsUIWindow.ShowWindow(RsUIMode.WindowProfile);
				}
				else
				{
					RsTask.Get.Request(RsRequest._GetUserProfile(arSlotData.mArticle.authorId, arSlotData.mArticle.nickname), false);
				}
			}
		}
	}

	/// <summary>
	/// Toggles the like. The current preference LOVE means this tap removes the like, and anything
	/// else adds one.
	/// </summary>
	public void OnClickLike(RsUISubStateHandler Handler)
	{
		if (OwnerDrawData != null)
		{
			ArticleSlotData Data = OwnerDrawData as ArticleSlotData;
			if (Data != null)
			{
				bool Love = (Data.mArticle.preferenceType == ReadingHistory.PreferenceType.LOVE) ? false : true;
				if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
				{
					// Posts from a blocked author are refused. The open main and hashtag windows
					// are told to refresh that author's posts instead.
					if (CDFriend.Get.IsBlockerValrinorFriend(Data.mArticle.authorId))
					{
						RsString.MsgBox(Ref_MessageBox.Blocked_User_Timeline_Reply_Like_Failed);
						if (RsUIMode.WindowTimelineMain.IsShowWindow)
						{
							RsUIMode.WindowTimelineMain.RefreshBlockUser(Data.mArticle.authorId);
						}
						if (RsUIMode.WindowTimelineHashTagResult.IsShowWindow)
						{
							RsUIMode.WindowTimelineHashTagResult.RefreshBlockUser(Data.mArticle.authorId);
						}
					}
					else
					{
						#region 의견에 공감했을 경우에만 로그를 남긴다.
						if (Love)
						{
							RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.timeline_feelTheSame, Data.mArticle.authorId);
						}
						#endregion

						// After the request is issued, the local article is changed at once
						// without reading a reply. For example, loveCount 4 with no preference
						// becomes 5 with LOVE, and a second tap returns to 4 with NONE.
						RsTask.Get.Request(RsRequest._Timeline_PreferArticle(Data.mArticle.articleId, Love));

						if (Love)
						{
							Data.mArticle.loveCount++;
							Data.mArticle.preferenceType = ReadingHistory.PreferenceType.LOVE;
						}
						else
						{
							Data.mArticle.loveCount--;
							Data.mArticle.preferenceType = ReadingHistory.PreferenceType.NONE;
						}
						LikeCount.text = Data.mArticle.loveCount.ToString();
						UpdateLoveCount(Data.mArticle.loveCount, Data.mArticle.preferenceType);

						// Rows outside the main list also push the new count into the main
						// timeline window, so its copy of the post matches.
						if (Data.mWindowType != eRsWindowType.TimeLine_main)
							RsUIMode.WindowTimelineMain.UpdateLoveCount(Data.mArticle.articleId, Data.mArticle.loveCount, Data.mArticle.preferenceType);
					}
				}
			}
		}
	}

	/// <summary>
	/// The list of users who liked the post opens only when there is at least one like.
	/// </summary>
	public void OnClickGetLoveUser()
	{
		ArticleSlotData Data = OwnerDrawData as ArticleSlotData;

		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			if (Data != null && Data.mArticle.loveCount > 0)
				RsUIMode.WindowTimelineSympathyList.Open(Data.mArticle.articleId);
		}
	}

	/// <summary>
	/// Comments open the single-post window. From inside that window nothing happens, because the
	/// row is already there.
	/// </summary>
	public void OnClickCommentAdd()
	{
		if (OwnerDrawData != null)
		{
			ArticleSlotData Data = OwnerDrawData as ArticleSlotData;
			if (Data != null && Data.mWindowType != eRsWindowType.TimeLine_post)
			{
				if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
					RsUIMode.WindowTimelinePost.Open(Data.mArticle);
				else
					RsUIMode.WindowTimelinePost.Open(Data.ArticleInfo);
			}
		}
	}

	/// <summary>
	/// Opens the single-post window only from the main list or hashtag results. Posts from blocked
	/// authors show a message and trigger the same block refresh as liking.
	/// </summary>
	public void OnClickPostOpen()
	{
		if (OwnerDrawData != null)
		{
			ArticleSlotData Data = OwnerDrawData as ArticleSlotData;
			if (Data != null)
			{
				if (Data.mWindowType == eRsWindowType.TimeLine_main || Data.mWindowType == eRsWindowType.TimeLine_HashTagResult)
				{
					if (CDFriend.Get.IsBlockerValrinorFriend(Data.mArticle.authorId))
					{
						RsString.MsgBox(Ref_MessageBox.User_Profile_Cannot_Open);
						if (RsUIMode.WindowTimelineMain.IsShowWindow)
						{
							RsUIMode.WindowTimelineMain.RefreshBlockUser(Data.mArticle.authorId);
						}
						if (RsUIMode.WindowTimelineHashTagResult.IsShowWindow)
						{
							RsUIMode.WindowTimelineHashTagResult.RefreshBlockUser(Data.mArticle.authorId);
						}
					}
					else
					{
						RsUIMode.WindowTimelinePost.Open(Data.mArticle);
					}
				}
			}
		}
	}

	/// <summary>
	/// The tapped label's displayed text is used as the hashtag search string.
	/// </summary>
	public void OnClickGetHashTagArticle(UILabel label)
	{
		RsUIMode.WindowTimelineHashTagResult.Open(label.text);
	}

	/// <summary>
	/// Field posts pass the loaded thumbnail texture to the share writer. All other types pass
	/// null.
	/// </summary>
	public void OnClickShare()
	{
		if (OwnerDrawData != null)
		{
			ArticleSlotData Data = OwnerDrawData as ArticleSlotData;
			if (Data != null)
			{
				Article articleInfo = (Data.mArticle.gameFeed.type == (int)Ref_GameFeed.SHARE) ? RsUIMode.WindowTimelineMain.GetShareArticle(Data.mArticle.gameFeed.value1) : Data.mArticle;
				if (articleInfo != null)
				{
					if (articleInfo.gameFeed.type == (int)Ref_GameFeed.FIELD)
						RsUIMode.WindowTimelineWrite.SetGameFeedWrite_Share(Ref_GameFeed.SHARE, articleInfo, FieldThumbImageLoader.m_UITexture.mainTexture);
					else
						RsUIMode.WindowTimelineWrite.SetGameFeedWrite_Share(Ref_GameFeed.SHARE, articleInfo, null);
				}
			}
		}
	}

	/// <summary>
	/// For a share post, the original's share list opens only when its share count is above zero.
	/// For other posts, the post's own share list opens at once.
	/// </summary>
	public void OnClickShareUserView()
	{
		ArticleSlotData Data = OwnerDrawData as ArticleSlotData;

		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			if (Data.mArticle.gameFeed != null && Data.mArticle.gameFeed.type == (int)Ref_GameFeed.SHARE)
			{
				Article shareArticle = RsUIMode.WindowTimelineMain.GetShareArticle(Data.mArticle.gameFeed.value1);
				if (Data != null && shareArticle.shareCount > 0)
					RsUIMode.WindowTimelineSympathyList.OpenShare(shareArticle.articleId);
			}
			else
			{
				RsUIMode.WindowTimelineSympathyList.OpenShare(Data.mArticle.articleId);
			}
		}
	}

	/// <summary>
	/// Opens the profile of the shared original's author when this is a share post, otherwise that
	/// of this post's author.
	/// </summary>
	public void OnCkickShareUserProfile()
	{
		if (OwnerDrawData != null)
		{
			ArticleSlotData arSlotData = OwnerDrawData as ArticleSlotData;
			if (arSlotData != null)
			{
				Article articleInfo = (arSlotData.mArticle.gameFeed.type == (int)Ref_GameFeed.SHARE) ? RsUIMode.WindowTimelineMain.GetShareArticle(arSlotData.mArticle.gameFeed.value1) : arSlotData.mArticle;
				if (articleInfo.authorId == RsGlobalUserMgr.Get.MyData.Profile.UserID)
				{
					RsUIWindow.ShowWindow(RsUIMode.WindowProfile);
				}
				else
				{
					RsTask.Get.Request(RsRequest._GetUserProfile(articleInfo.authorId, articleInfo.nickname), false);
				}
			}
		}
	}

	/// <summary>
	/// Opens the original post of a share in the single-post window, with the same blocked-author
	/// check as OnClickPostOpen.
	/// </summary>
	public void OnClickSharePostOpen()
	{
		if (OwnerDrawData != null)
		{
			ArticleSlotData Data = OwnerDrawData as ArticleSlotData;
			if (Data != null)
			{
				Article articleInfo = (Data.mArticle.gameFeed.type == (int)Ref_GameFeed.SHARE) ? RsUIMode.WindowTimelineMain.GetShareArticle(Data.mArticle.gameFeed.value1) : Data.mArticle;
				if (articleInfo != null)
				{
					if (CDFriend.Get.IsBlockerValrinorFriend(articleInfo.authorId))
					{
						RsString.MsgBox(Ref_MessageBox.User_Profile_Cannot_Open);
						if (RsUIMode.WindowTimelineMain.IsShowWindow)
						{
							RsUIMode.WindowTimelineMain.RefreshBlockUser(articleInfo.authorId);
						}
						if (RsUIMode.WindowTimelineHashTagResult.IsShowWindow)
						{
							RsUIMode.WindowTimelineHashTagResult.RefreshBlockUser(articleInfo.authorId);
						}
					}
					else
					{
						RsUIMode.WindowTimelinePost.Open(articleInfo);
					}
				}
			}
		}
	}

	/// <summary>
	/// value1 of the (possibly shared) feed is the channel id. In the square, joining the current
	/// channel shows a message instead, and from outside the square the join call passes true as
	/// its second argument.
	/// </summary>
	public void OnCkickSquareJoin()
	{
		if (OwnerDrawData != null)
		{
			ArticleSlotData arSlotData = OwnerDrawData as ArticleSlotData;

			if (arSlotData != null && arSlotData.mArticle != null)
			{
				Article articleInfo = (arSlotData.mArticle.gameFeed.type == (int)Ref_GameFeed.SHARE) ? RsUIMode.WindowTimelineMain.GetShareArticle(arSlotData.mArticle.gameFeed.value1) : arSlotData.mArticle;
				if (articleInfo != null)
				{
					int ChannelID = Convert.ToInt32(articleInfo.gameFeed.value1);
					if (ObjectManager.instance.CurFieldType == FieldType.Square)
					{
						if (ChannelID == RsSquareMgr.Get.m_CurChannelID)
						{
							RsString.MsgBox(Ref_MessageBox.Square01_SameChannelNum);
						}
						else
						{
							RsSquareMgr.Get._ChannelJoin(ChannelID);
						}
					}
					else
					{
						RsSquareMgr.Get._ChannelJoin(ChannelID, true);
					}
				}
			}
		}
	}

	public void OnCkickSetting()
	{
		if (OwnerDrawData != null)
		{
			ArticleSlotData arSlotData = OwnerDrawData as ArticleSlotData;
			if (arSlotData != null)
			{
				RsUIMode.WindowTimelineSetting.Open(arSlotData.mArticle, arSlotData.mWindowType);
			}
		}
	}

	/// <summary>
	/// Asks before visiting another player's home, using a message chosen by feed type. Types other
	/// than request, market and food keep Ref_MessageBox.Max. Only a Yes result starts the visit.
	/// </summary>
	public void OnClickVisitToOtherHome()
	{
		ArticleSlotData arSlotData = OwnerDrawData as ArticleSlotData;
		if (arSlotData != null && RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			Article ShareArticle = (arSlotData.mArticle.gameFeed.type == (int)Ref_GameFeed.SHARE) ? RsUIMode.WindowTimelineMain.GetShareArticle(arSlotData.mArticle.gameFeed.value1) : arSlotData.mArticle;
			if (ShareArticle != null)
			{
				if (RsGlobalUserMgr.Get.MyData.Profile.UserID.Equals(ShareArticle.authorId) == false)
				{
					Ref_MessageBox msgBoxType = Ref_MessageBox.Max;
					switch (ShareArticle.gameFeed.type)
					{
						case (int)Ref_GameFeed.REQUEST:
							msgBoxType = Ref_MessageBox.Move_To_Friend_Request;
							break;
						case (int)Ref_GameFeed.MARKET:
							msgBoxType = Ref_MessageBox.Move_To_Friend_Market;
							break;
						case (int)Ref_GameFeed.FOOD:
							msgBoxType = Ref_MessageBox.Move_To_Friend_Eat;
							break;
						default:
							break;
					}

					RsString.MsgBox(msgBoxType, (RsUIMessageBox msgBox, Type_MessageBoxResult result) =>
					{
						if (result == Type_MessageBoxResult.Yes)
						{
							RsRequest.UserVisit(ShareArticle.authorId, false);
						}
						else if (result == Type_MessageBoxResult.No)
						{
						}
					}, ShareArticle.nickname);
				}
			}
		}
	}
	#endregion

	#region 스크롤 리스트
	/// <summary>
	/// Rebinds the row whenever the pool hands it a new item, picking the Valrinor or older path by
	/// RsNetwork.Kind. It returns UpdateRect so the list measures the row again after the new
	/// content.
	/// </summary>
	public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
	{
		base.OnSpawnedDrawItem(owner);

		if (owner.mDrawData != null)
		{
			ArticleSlotData arSlotData = owner.mDrawData as ArticleSlotData;
			if (arSlotData != null)
			{
				if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
				{
					UpdateSlotInfo_Valrinor(arSlotData.mArticle, arSlotData.Rect, arSlotData.mWindowType);
				}
				else
				{
					UpdateSlotInfo(arSlotData.ArticleInfo, arSlotData.Rect);
				}
				EventExecuteUpdateInfo();
				EventExecuteUpdateInfo();
			}
		}
		return eRsLayoutSpawnResult.UpdateRect;
	}

	/// <summary>
	/// Clears the row on despawn as well, so pending image callbacks and spawned avatars do not
	/// outlive the item.
	/// </summary>
	public override void OnDespawnedDrawItem()
	{
		base.OnDespawnedDrawItem();

		Init();
	}

	public void OnDrawItemClick()
	{

		if (OwnerDrawData != null)
		{
			ArticleSlotData Data = OwnerDrawData as ArticleSlotData;
			if (Data != null)
			{
			}
		}
	}
	#endregion

	/// <summary>
	/// Bind path used off the Valrinor network. It shows the author id as the name, has no admin or
	/// share handling and covers fewer feed types, with no field, lucky box, square or box.
	/// </summary>
	public void UpdateSlotInfo( GameFeedArticle ArticleInfo, UIRect Rect)
	{
		Init();
		ClippingRect = Rect;

		UserName.text = ArticleInfo.authorId;
		UserLevel.text = ArticleInfo.level.ToString();
		WriteDate.text = RsUtil.GetTimelineWriteTime(ArticleInfo.regDate);
		WriteText.text = ArticleInfo.content;
		Desc.text = string.Empty;

		ReplyCount.text = ArticleInfo.commentCount.ToString();
		LikeCount.text = ArticleInfo.loveCount.ToString();
		// Unlike the Valrinor path, the comment and like counters are hidden when their count is
		// zero.
		ReplyObj.SetActive(ArticleInfo.commentCount > 0);
		LikeObj.SetActive(ArticleInfo.loveCount > 0);

		// On this path openLevel 1 shows the friend icon. The Valrinor path uses 2.
		if (ArticleInfo.openLevel == 1)
		{
			FriendIcon.gameObject.SetActive(true);
		}
		else
		{
			FriendIcon.gameObject.SetActive(false);
		}

		// Tags are drawn only when the tag string is not null. Otherwise every tag label keeps the
		// hidden state set by Init.
		if (ArticleInfo.tag != null)
		{
			string[] tags;
			tags = ArticleInfo.tag.Split(',');
			UpdateTag(tags);
		}

		switch (ArticleInfo.type)
		{
			case (int)Ref_GameFeed.REQUEST:
				UpdateGameFeed_Request(ArticleInfo);
				break;
			case (int)Ref_GameFeed.LEVELUP:
				UpdateGameFeed_LevelUp(ArticleInfo);
				break;
			case (int)Ref_GameFeed.ZONEOPEN:
				UpdateGameFeed_ZoneOpen(ArticleInfo);
				break;
			case (int)Ref_GameFeed.CRAFT:
				UpdateGameFeed_Craft(ArticleInfo);
				break;
			case (int)Ref_GameFeed.UPGRADE:
				UpdateGameFeed_Upgrade(ArticleInfo);
				break;
			case (int)Ref_GameFeed.DYE:
				UpdateGameFeed_Dye(ArticleInfo);
				break;
			case (int)Ref_GameFeed.ACHIEVEMENT:
				UpdateGameFeed_Achieve(ArticleInfo);
				break;
			case (int)Ref_GameFeed.AVATAR:
				UpdateGameFeed_Avatar(ArticleInfo);
				break;
			case (int)Ref_GameFeed.MARKET:
				UpdateGameFeed_Market(ArticleInfo);
				break;
			case (int)Ref_GameFeed.FOOD:
				UpdateGameFeed_Food(ArticleInfo);
				break;
		}
	}

	/// <summary>
	/// Shows only the requested count and raw gold value, without owned count or separators. The
	/// visit button compares the player's nickname with authorId.
	/// </summary>
	void UpdateGameFeed_Request(GameFeedArticle ArticleInfo)
	{
		RsUtil.SetActive(RequestObj, true);
		RsUtil.SetActive(RequestGroupPrice, true);

		GameFeed_Request RequestData=ArticleInfo.value2.ToObject<GameFeed_Request>();
		RequestStatus.text = RequestData.ItemCount.ToString();
		RequestGold.text = RequestData.ItemPrictValue.ToString();

		DBC_ItemData ItemData = DBC_ItemData.GetData(RequestData.ItemID);
		RequestItemIcon.SetItem(ItemData, 0, 0, ClippingRect);

		DBC_GameFeed GfData = DBC_GameFeed.GetData(ArticleInfo.type);

		if (RsGlobalUserMgr.Get.MyData.Profile.NickName.Equals(ArticleInfo.authorId))
		{
			VisitObj.SetActive(false);
		}
		else
		{
			VisitObj.SetActive(true);
		}
	}
	/// <summary>
	/// Sets the food item icon and shows the visit button unless the player's nickname equals
	/// authorId.
	/// </summary>
	void UpdateGameFeed_Food(GameFeedArticle ArticleInfo)
	{
		UILeftItemIcon.SetItem(Convert.ToInt32(ArticleInfo.value1), ClippingRect);

		if (RsGlobalUserMgr.Get.MyData.Profile.NickName.Equals(ArticleInfo.authorId))
		{
			VisitObj.SetActive(false);
		}
		else
		{
			VisitObj.SetActive(true);
		}
	}

	void UpdateGameFeed_LevelUp(GameFeedArticle ArticleInfo)
	{
		LevelUpObj.SetActive(true);
		LevelUpLevel.text = ArticleInfo.value1;
		UpdateOpenContent(ArticleInfo.value2);
	}

	void UpdateGameFeed_ZoneOpen(GameFeedArticle ArticleInfo)
	{
		LeftItemIconObj.SetActive(true);
		UILeftItemIcon.SetItem(Convert.ToInt32(ArticleInfo.value1), Ref_IconDataType.ZONE);

		UpdateOpenContent(ArticleInfo.value2);
	}

	void UpdateGameFeed_Craft(GameFeedArticle ArticleInfo)
	{
		LeftItemIconObj.SetActive(true);
		UILeftItemIcon.SetItem(Convert.ToInt32(ArticleInfo.value1), ClippingRect);

		UpdateOpenContent(ArticleInfo.value2);
	}

	void UpdateGameFeed_Upgrade(GameFeedArticle ArticleInfo)
	{
		RsUtil.SetActive(LeftItemIconObj, true);
		RsUtil.SetActive(UpgradeLevelObj, true);
		int ItemID = Convert.ToInt32(ArticleInfo.value1);
		UILeftItemIcon.SetItem(ItemID, ClippingRect);

		DBC_ItemData ItemData = DBC_ItemData.GetData(ItemID);

		UpgradeLevel.text = ItemData.Grade.ToString();

		UpdateOpenContent(ArticleInfo.value2);
	}

	void UpdateGameFeed_Dye(GameFeedArticle ArticleInfo)
	{
		LeftItemIconObj.SetActive(true);

		GameFeed_DyeColor DyeColor = ArticleInfo.value2.ToObject<GameFeed_DyeColor>();
		int ItemID = Convert.ToInt32(ArticleInfo.value1);
		UILeftItemIcon.SetItem(ItemID, DyeColor.SkinColorAId, DyeColor.SkinColorBId);
		DBC_ColorListData Color = DBC_ColorListData.GetData(DyeColor.ColorId);
		if (Color != null)
		{
			if (m_CustomColor != null)
				m_CustomColor.SetCustomColor(Color);

			RsUtil.SetActive(DyeColorIcon, Color.CustomColorsCnt == 0);
			RsUtil.SetWidgetColor(DyeColorIcon, RsUtil.GetColorById(DyeColor.ColorId));
		}
	}

	void UpdateGameFeed_Achieve(GameFeedArticle ArticleInfo)
	{
		AchieveMedalObj.SetActive(true);
		int AchieveUID = Convert.ToInt32(ArticleInfo.value1);

		DBC_AchieveInfoTable Achieve = DBC_AchieveInfoTable.GetData(AchieveUID);

		AchieveIcon.spriteName = Achieve.IconId;
	}

	/// <summary>
	/// Spawns the posted avatar like the Valrinor path, but without setting a start animation or
	/// pausing it.
	/// </summary>
	void UpdateGameFeed_Avatar(GameFeedArticle ArticleInfo)
	{
		AvatarWidgetObj.SetActive(true);
		AvatarNoneObj.SetActive(false);

		if (ArticleInfo.value2 != null)
		{
			GameFeed_Avatar AvatarData = ArticleInfo.value2.ToObject<GameFeed_Avatar>();
			CDChar Ch = new CDChar();
			Ch.Char_ID= RsGlobalUserMgr.Get.MyData.Char.Char_ID;
			Ch.SetByDB(AvatarData);
			AvatarObjectHandler.ClippingRectFirst = ClippingRect;
			AvatarObjectHandler.InitCustomObject(Ch);
		}
	}

	/// <summary>
	/// Prices and counts are plain numbers here, and the visit button is hidden when authorId
	/// equals the player's user id.
	/// </summary>
	void UpdateGameFeed_Market(GameFeedArticle ArticleInfo)
	{
		MarketObj.SetActive(true);

		if (ArticleInfo.value2 != null)
		{
			GameFeed_Market MarketData = ArticleInfo.value2.ToObject<GameFeed_Market>();
			DBC_ItemData ItemData = DBC_ItemData.GetData(MarketData.ItemID);
			MarketItemIcon.SetItem(ItemData, MarketData.SkinColorAId, MarketData.SkinColorBId, ClippingRect);
			MarketItemPrice.text = MarketData.ItemPrictValue.ToString();
			MarketItemCount.text = MarketData.ItemCount.ToString();
			DBC_GameFeed GfData = DBC_GameFeed.GetData(ArticleInfo.type);

			if (RsGlobalUserMgr.Get.MyData.Profile.UserID.Equals(ArticleInfo.authorId))
			{
				VisitObj.SetActive(false);
			}
			else
			{
				VisitObj.SetActive(true);
			}
		}
	}
}
