/*
 * Renders one guest book post and its optional comment into a pooled layout slot, with a top
 * widget set for the post and a bottom set for the comment. OnSpawnedDrawItem passes the owner's
 * GuestBookSlotData to UpdataSlotInfo_Valrinor. That method fills the top from mGuestBook and
 * cdMainContent, then either fills the bottom from cdComment or hides it and toggles the reply
 * button. Each half picks a custom-character or NPC avatar by whether its id starts with "npc",
 * and both avatars are released on despawn or when the post is not ACTIVE. The button handlers
 * read the data back through OwnerDrawData and derive ownership flags from the viewed board and
 * the current user before opening the write, setting or profile windows.
 */
using ZenteDex.GameContext;
using ZenteDex.Network;
using System;
using UnityEngine;

public class RsUILayoutGuestBookSlot : RsUILayoutDrawItem
{
    public delegate void _OnDrawItemClick( RsUILayoutItem item );

    /// <summary>
    /// Set during ACTIVE updates and reused by HideComment. If HideComment runs before any ACTIVE
    /// update, align is still null and no realign happens.
    /// </summary>
    private RsUIChildWidgetAlign align;

    #region - Top -
    /// <summary>
    /// Top widgets display the post itself: author, level, text, time, avatar, secret marker and
    /// the post's reply and setting buttons.
    /// </summary>
    public GameObject Widget_Text_Top;

    public GameObject Group_Avatar_Top;
    public RsObjectHandler Handler_Avatar_Top;

    public UILabel Label_UserName_Top;
    public UILabel Label_Level_Top;
    public UILabel Label_Contents_Top;
    public UILabel Label_Time_Top;

    public RsUIButton Btn_Reply_Top;
    public UISprite Icon_Secret_Top;
    public UISprite BG_Top;
    public UISprite BG_Tail_Top;
    public RsUIButton Btn_Setting_Top;
    #endregion

    #region - New Bottom -
    /* New Bottom */
    public GameObject Widget_Text_Bottom;

    /// <summary>
    /// Bottom widgets display the single comment attached to the post and are hidden when cdComment
    /// is null.
    /// </summary>
    public GameObject Group_Avatar_Bottom;
    public RsObjectHandler Handler_Avatar_Bottom;

    public UILabel Label_UserName_Bottom;
    public UILabel Label_Level_Bottom;
    public UILabel Label_Contents_Bottom;
    public UILabel Label_Time_Bottom;

    public UISprite Icon_Secret_Bottom;
    public UISprite BG_Bottom;
    public UISprite BG_Tail_Bottom;
    public RsUIButton Btn_Setting_Bottom;
    #endregion

    #region - Data -
    /// <summary>
    /// Draw data for one post. The constructor parses both avatar JSON strings once, and each
    /// avatar stays null when its content is null or its avatarJson is empty.
    /// </summary>
    public class GuestBookSlotData : RsUILayoutItem.DrawData
    {
        public ZenteDex.Network.GuestBook mGuestBook;
        public bool isNotice;
        /// <summary>
        /// When true, the comment's name and level come straight from the comment JSON instead of
        /// from the local user or friend profile.
        /// </summary>
        public bool isAlarm;

        public string newContent = string.Empty;

        /// <summary>
        /// 아바타 글내용 캐릭터
        /// </summary>
        public GuestBookJson cdMainContent;
        /// <summary>
        /// // 게시판 댓글내용 캐릭터
        /// </summary>
        public GuestBookJson cdComment;

        public GameFeed_Avatar mAvatar;
        public GameFeed_Avatar commentAvatar;

        public UIRect UIrect;

        public GuestBookSlotData( ZenteDex.Network.GuestBook atc, UIRect rect, GuestBookJson mainContent, GuestBookJson commentData, bool m_isNotice = false, bool m_isAlarm = false )
        {
            mGuestBook = atc;
            UIrect = rect;
            isNotice = m_isNotice;
            isAlarm = m_isAlarm;

            cdMainContent = mainContent;
            cdComment = commentData;
            if ( cdMainContent != null && !string.IsNullOrEmpty( cdMainContent.avatarJson ) )
            {
                mAvatar = RsNetFunction.ToObject<GameFeed_Avatar>( cdMainContent.avatarJson );
            }
            if ( cdComment != null && !string.IsNullOrEmpty( cdComment.avatarJson ) )
            {
                commentAvatar = RsNetFunction.ToObject<GameFeed_Avatar>( cdComment.avatarJson );
            }
        }        
    }
    #endregion

    /// <summary>
    /// Binds the reply button's onClick to OnClick_Reply by method name through NGUI's
    /// EventDelegate. Nothing is bound when Btn_Reply_Top is unassigned. This is called on every
    /// ACTIVE update.
    /// </summary>
    void AddDelegate_Replybutton()
    {
        EventDelegate ed = new EventDelegate( this, "OnClick_Reply" );
        if ( Btn_Reply_Top != null )
        {
            EventDelegate.Add( Btn_Reply_Top.onClick, ed );
        }
    }

    /// <summary>
    /// Draw data of any other type is ignored, and UpdateRect is always returned so the layout
    /// re-measures the slot.
    /// </summary>
    public override eRsLayoutSpawnResult OnSpawnedDrawItem( RsUILayoutItem owner )
    {
        base.OnSpawnedDrawItem( owner );
        if ( owner.mDrawData != null )
        {
            GuestBookSlotData drawData = owner.mDrawData as GuestBookSlotData;
            if ( drawData != null )
            {
                UpdataSlotInfo_Valrinor( drawData );
            }
        }
        return eRsLayoutSpawnResult.UpdateRect;
    }

    /// <summary>
    /// The full body runs only for ACTIVE posts. For any other state, only both avatars are
    /// released, and labels and buttons keep their previous values.
    /// </summary>
    public void UpdataSlotInfo_Valrinor( GuestBookSlotData slotdData )
    {
        ZenteDex.Network.GuestBook gbSchema = slotdData.mGuestBook;
        ZenteDex.GameContext.GuestBookJson myContent = slotdData.cdMainContent;
        ZenteDex.GameContext.GuestBookJson commentContent = slotdData.cdComment;
        // Takes the later of regTime and modTime. For example, regTime 100 and modTime 250 gives
        // 250.
        long writeTime = gbSchema.regTime < gbSchema.modTime ? gbSchema.modTime : gbSchema.regTime;

        if ( gbSchema.state == ZenteDex.Network.GuestBook.State.ACTIVE )
        {
            // The top avatar gets the list's clip rect before either branch builds its model.
            Handler_Avatar_Top.ClippingRectFirst = slotdData.UIrect;

            // WordMap 게시물, 내 게시물이 아닐경우.
            if ( gbSchema.guestId.StartsWith( "npc" ) == false )
            {
                // Top

                if ( string.IsNullOrEmpty( gbSchema.nickname ) )
                {
                    // An empty post nickname falls back to the nickname stored in the main content
                    // JSON.
                    Label_UserName_Top.text = string.Format( "{0}", myContent.nickName );
                }
                else
                {
                    Label_UserName_Top.text = string.Format( "{0}", gbSchema.nickname );
                }
                // Shows the larger of the two levels, with ties going to the content level. For
                // example, content 12 and post 15 shows 15.
                if ( myContent.level >= gbSchema.level )
                {
                    Label_Level_Top.text = string.Format( "{0}", myContent.level );
                }
                else
                {
                    Label_Level_Top.text = string.Format( "{0}", gbSchema.level );
                }
                Handler_Avatar_Top.SetDisplayType( RsObjectHandler.eDisplay.CustomCharWithID );
                Handler_Avatar_Top.InitCustomObject( RsUtil.GetSavedAvatar( slotdData.mAvatar ) );                  
                Label_Contents_Top.text = string.Format( "{0}", myContent.content );
                Handler_Avatar_Top.SettingStartAnimInfo( ZenteDex.GameData.Ref_AnimationLists.stand01, string.Empty, RsSkelAnimControl.ePlayType.Normal, true );                
                Label_Time_Top.text = RsUtil.GetTimelineWriteTime( writeTime );

                // User posts always show the setting button, while the NPC branch hides it.
                Btn_Setting_Top.gameObject.SetActive( true );

                // Private posts get the secret icon and the secret colour. Every other type
                // explicitly resets the icon and the normal colour, so a reused slot sheds a
                // previous private look.
                if ( gbSchema.type == ZenteDex.Network.GuestBook.Type.PRIVATE )
                {
                    Icon_Secret_Top.gameObject.SetActive( true );
                    BG_Top.color = RsUIMode.WindowGuestBookMain.SlotColor_Sceret;
                    BG_Tail_Top.color = RsUIMode.WindowGuestBookMain.SlotColor_Sceret;
                }
                else
                {
                    Icon_Secret_Top.gameObject.SetActive(false);
                    BG_Top.color = RsUIMode.WindowGuestBookMain.SlotColor_Normal;
                    BG_Tail_Top.color = RsUIMode.WindowGuestBookMain.SlotColor_Normal;
                }
            }
            else ////// WordMap 맵 게스트북일 경우
            {
                // The guest id must contain '.' followed by an integer, or Split indexing or
                // int.Parse throws; for example "npc.7" gives NPC id 7.
                string npcIDStr = gbSchema.guestId.Split( '.' )[1];


                Label_UserName_Top.text = gbSchema.nickname;
                Label_Level_Top.text = string.Format( "{0}", gbSchema.level );
                Handler_Avatar_Top.SetDisplayType( RsObjectHandler.eDisplay.Npc );
                Handler_Avatar_Top.DisplayNpcID = int.Parse( npcIDStr );
                Label_Contents_Top.text = string.Format( "{0}", myContent.content );
                
                Label_Time_Top.text = RsUtil.GetTimelineWriteTime( writeTime );
                Handler_Avatar_Top.SettingStartAnimInfo( ZenteDex.GameData.Ref_AnimationLists.stand01, string.Empty, RsSkelAnimControl.ePlayType.Normal, true );
                // For NPC posts, the model is spawned only after the type, id and start animation
                // are configured.
                Handler_Avatar_Top.SpawnObject();

                // NPC posts never show a setting button or secret icon, and always use the normal
                // colour.
                Btn_Setting_Top.gameObject.SetActive( false );
                Icon_Secret_Top.gameObject.SetActive( false );
                BG_Top.color = RsUIMode.WindowGuestBookMain.SlotColor_Normal;
                BG_Tail_Top.color = RsUIMode.WindowGuestBookMain.SlotColor_Normal;
            }

            // Bottom
            if ( commentContent != null )
            {
                // 일반적으로 텍스트가 들어가 있음
                if ( Btn_Reply_Top != null )
                {
                    // A post with a comment hides the top reply button, so only one reply is
                    // offered per post.
                    Btn_Reply_Top.gameObject.SetActive( false );
                }

                Widget_Text_Bottom.SetActive( true );

                Group_Avatar_Bottom.SetActive( true );
                // The comment author's id, not the post's, decides between a custom avatar built
                // from commentAvatar and an NPC avatar.
                if ( commentContent.userId.StartsWith( "npc" ) == false )
                {
                    Handler_Avatar_Bottom.SetDisplayType( RsObjectHandler.eDisplay.CustomCharWithID );
                    Handler_Avatar_Bottom.ClippingRectFirst = slotdData.UIrect;
                    Handler_Avatar_Bottom.InitCustomObject( RsUtil.GetSavedAvatar( slotdData.commentAvatar ) );
                    Handler_Avatar_Bottom.SettingStartAnimInfo( ZenteDex.GameData.Ref_AnimationLists.stand01, string.Empty, RsSkelAnimControl.ePlayType.Normal, true );

                    // Outside alarm mode, the name and level are resolved in order from my
                    // profile, then the FriendData profile, then the comment JSON. For example, a
                    // comment by me shows my current nickname and UserLevel rather than the values
                    // stored in the comment.
                    if ( !slotdData.isAlarm )
                    {
                        if ( commentContent.userId == RsGlobalUserMgr.Get.MyData.Profile.UserID )
                        {
                            Label_UserName_Bottom.text = string.Format( "{0}", RsGlobalUserMgr.Get.MyData.Profile.NickName );
                            Label_Level_Bottom.text = string.Format( "{0}", RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel );
                        }
                        else if ( commentContent.userId == RsGlobalUserMgr.Get.FriendData.Profile.UserID )
                        {
                            Label_UserName_Bottom.text = string.Format( "{0}", RsGlobalUserMgr.Get.FriendData.Profile.NickName );
                            Label_Level_Bottom.text = string.Format( "{0}", RsGlobalUserMgr.Get.FriendData.LevelInfo.UserLevel );
                        }
                        else
                        {
                            Label_UserName_Bottom.text = commentContent.nickName;
                            Label_Level_Bottom.text = string.Format( "{0}", commentContent.level );
                        }
                    }
                    else
                    {
                        Label_UserName_Bottom.text = commentContent.nickName;
                        Label_Level_Bottom.text = string.Format( "{0}", commentContent.level );
                    }
                    Label_Contents_Bottom.text = string.Format( "{0}", commentContent.content );
                    // The comment time comes from commentTime on the post, not from the writeTime
                    // computed above.
                    Label_Time_Bottom.text = RsUtil.GetTimelineWriteTime( gbSchema.commentTime );

                    // 자기 게시판이고 (WindowGuestBook.IsMyGuestBook().)
                    // 그리고 댓글이 자신의 게시물이라면  // gbSchema.hostId != gbSchema.guestId
                    if ( RsUIMode.WindowGuestBookMain.IsMyGuestBook() )
                    {
                        // On my own board, the comment setting button appears only when the post's
                        // hostId is my user id. On every other board it stays hidden.
                        if ( gbSchema.hostId != RsGlobalUserMgr.Get.MyData.Profile.UserID )
                        {
                            Btn_Setting_Bottom.gameObject.SetActive( false );
                        }
                        else
                        {
                            Btn_Setting_Bottom.gameObject.SetActive( true );
                        }
                    }
                    else
                    {
                        //싱점, 자기 게시물, 다른사람 게시물
                        Btn_Setting_Bottom.gameObject.SetActive( false );
                    }

                    // Both cases recolour the bottom background, since pooled slots may still carry
                    // the private tint from earlier data.
                    if ( gbSchema.type == ZenteDex.Network.GuestBook.Type.PRIVATE )
                    {
                        Icon_Secret_Bottom.gameObject.SetActive( true );
                        BG_Bottom.color = RsUIMode.WindowGuestBookMain.SlotColor_Sceret;
                        BG_Tail_Bottom.color = RsUIMode.WindowGuestBookMain.SlotColor_Sceret;
                    }
                    else
                    {
                        Icon_Secret_Bottom.gameObject.SetActive( false );
                        BG_Bottom.color = RsUIMode.WindowGuestBookMain.SlotColor_Normal;
                        BG_Tail_Bottom.color = RsUIMode.WindowGuestBookMain.SlotColor_Normal;
                    }
                }
                else
                {
                    // For an NPC comment, the id after the '.' in userId must parse as an integer,
                    // the same rule as for NPC posts.
                    Handler_Avatar_Bottom.ClippingRectFirst = slotdData.UIrect;
                    string npcIDStr = commentContent.userId.Split( '.' )[1];

                    Label_UserName_Bottom.text = commentContent.nickName;
                    Label_Level_Bottom.text = string.Format( "{0}", commentContent.level );
                    Handler_Avatar_Bottom.SetDisplayType( RsObjectHandler.eDisplay.Npc );
                    Handler_Avatar_Bottom.DisplayNpcID = int.Parse( npcIDStr );
                    Handler_Avatar_Bottom.SettingStartAnimInfo( ZenteDex.GameData.Ref_AnimationLists.stand01, string.Empty, RsSkelAnimControl.ePlayType.Normal, true );

                    
                    Label_Contents_Bottom.text = string.Format( "{0}", commentContent.content );
                    Label_Time_Bottom.text = RsUtil.GetTimelineWriteTime( gbSchema.commentTime );
                    Handler_Avatar_Bottom.SpawnObject();
                    // NPC comments never show a setting button or secret icon.
                    Btn_Setting_Bottom.gameObject.SetActive( false );
                    Icon_Secret_Bottom.gameObject.SetActive( false );
                }
            }
            else
            {
                // Without a comment, the bottom half is hidden and its avatar released, so a
                // reused slot does not show an earlier comment.
                Widget_Text_Bottom.SetActive( false );
                Group_Avatar_Bottom.SetActive( false );
                Handler_Avatar_Bottom.DespawnObject( false );

                // The reply button appears only on my own board and only for posts that are not
                // NOTICE; Btn_Reply_Top is null-checked because it may be unassigned.
                if ( RsUIMode.WindowGuestBookMain.IsMyGuestBook() && gbSchema.type != ZenteDex.Network.GuestBook.Type.NOTICE )
                {
                    if ( Btn_Reply_Top != null )
                    {
                        Btn_Reply_Top.gameObject.SetActive( true );
                    }
                }
                else
                {
                    if ( Btn_Reply_Top != null )
                    {
                        Btn_Reply_Top.gameObject.SetActive( false );
                    }
                }
            }

            // Rebinds the reply handler after the reply button's visibility is set.
            AddDelegate_Replybutton();

            // Realigns last, after every label, button and bottom section has been switched on or
            // off.
            align = this.gameObject.GetComponent<RsUIChildWidgetAlign>( );
            if ( align != null )
                align.ReAlign( );
        }
        else
        {
            // Both handlers are null-checked here before their avatars are released.
            if ( Handler_Avatar_Top != null )
                Handler_Avatar_Top.DespawnObject( false );
            if ( Handler_Avatar_Bottom != null )
                Handler_Avatar_Bottom.DespawnObject( false );
        }
    }

    /// <summary>
    /// Collapses the comment area on demand. It depends on align having been cached by an earlier
    /// ACTIVE update to realign.
    /// </summary>
    public void HideComment()
    {
        Widget_Text_Bottom.SetActive( false );
        Group_Avatar_Bottom.SetActive( false );
        Handler_Avatar_Bottom.DespawnObject( false );
        if ( align != null )
            align.ReAlign( );
    }

    /// <summary>
    /// Releases both avatar models so the pooled slot is returned empty.
    /// </summary>
    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();
        Handler_Avatar_Top.DespawnObject( false );
        Handler_Avatar_Bottom.DespawnObject( false );
    }

    /// <summary>
    /// Leaves the reply sub state only when the last sub state's name matches Guestbook_Reply_Show.
    /// </summary>
    public void OnDrawItemClick()
    {
        if ( RsUIMode.WindowGuestBookMain.SubState.LastSubStateName == eRsUISubState.Guestbook_Reply_Show.ToString() )
        {
            RsUIMode.WindowGuestBookMain.SetSubState( eRsUISubState.Window_Show );
        }

        if ( OwnerDrawData != null )
        {
            GuestBookSlotData drawData = OwnerDrawData as GuestBookSlotData;
            if ( drawData != null )
            {
            }
        }
    }

    /// <summary>
    /// Records the post's guestBookId as the comment target on the main window and primes the write
    /// window with it before showing Guestbook_user_write. OwnerDrawData must be a
    /// GuestBookSlotData, because the cast is unchecked.
    /// </summary>
    public void OnClick_Reply()
    {
        GuestBookSlotData drawData = OwnerDrawData as GuestBookSlotData;
        RsUIMode.WindowGuestBookMain.SetCommentTargetId(drawData.mGuestBook.guestBookId);
        RsUIMode.WindowGuestBookWrite.InitComment(drawData.mGuestBook.guestBookId);
        RsUIGlobalWindowMgr.Get.ShowWindow( eRsWindowType.Guestbook_user_write, true, null );
    }

    public void OnClick_Setting()
    {
        bool isShowActivitySet = RsUIGlobalWindowMgr.Get.IsShowWindow( eRsWindowType.Guestbook_Activity );

        GuestBookSlotData drawData = OwnerDrawData as GuestBookSlotData;

        bool isSelf = false;
        bool isOwner_Writer = false;
        bool isOwner_Comment = false;
        bool isOtherGuestBook = false;


        // (조건)지금 보고있는 게시판이 액티비티 파티 게시판일 경우.
        if ( isShowActivitySet )
        {
            isSelf = true;
            isOwner_Writer = false;
        }
        else if ( RsUIMode.WindowGuestBookMain.IsMyGuestBook() )
        {
            // (조건)지금 보고있는 게시판이 나의 게시판일 경우.

            isOtherGuestBook = false;
            isSelf = true;

            // (조건)is My Post 내 게시물.
            if ( drawData.mGuestBook.guestId == RsGlobalUserMgr.Get.MyData.Profile.UserID )
            {
                isOwner_Writer = false;
                isOwner_Comment = true;
            }
            // (조건)is Not My Post 내 게시물이 아닐경우.
            else
            {
                isOwner_Writer = true;
                isOwner_Comment = false;
            }
        }
        else
        {
            // (조건)지금 보고있는 게시판이 남의 게시판일 경우.

            isOtherGuestBook = true;

            // (조건)is My Post 내 게시물.
            if ( drawData.mGuestBook.guestId == RsGlobalUserMgr.Get.MyData.Profile.UserID )
            {
                isSelf = true;
                isOwner_Comment = true;
                isOwner_Writer = false;
            }
            // (조건)is Not My Post 내 게시물이 아닐경우.
            else
            {
                isSelf = false;
                isOwner_Comment = false;
                isOwner_Writer = true;
            }
        }

        // 처음에 공지사항 내용이 아닌 게시물 typeup
        GuestBookSettingType GBSType = GuestBookSettingType.Normal;

        // A post whose comment is non-null and non-empty opens the setting window in
        // Normal_With_Comment mode instead of Normal.
        if ( drawData.mGuestBook.comment != null && drawData.mGuestBook.comment.Length > 0 )
        {
            GBSType = GuestBookSettingType.Normal_With_Comment;
        }

        RsUIMode.WindowGuestBookSetting.Init( drawData.mGuestBook, GBSType, isOwner_Writer, isSelf, isOwner_Comment, isShowActivitySet, isOtherGuestBook );
    }

    /// <summary>
    /// The writer flag is always false. isSelf and isOwner are both true only on my own board, and
    /// both are false when the activity window is open or on another board.
    /// </summary>
    public void OnClick_Setting_Comment()
    {
        bool isShowActivitySet = RsUIGlobalWindowMgr.Get.IsShowWindow( eRsWindowType.Guestbook_Activity );

        GuestBookSlotData drawData = OwnerDrawData as GuestBookSlotData;

        bool isSelf = false;
        bool isOwner = false;

        if ( isShowActivitySet )
        {
            isSelf = false;
        }
        else if ( RsUIMode.WindowGuestBookMain.IsMyGuestBook() )
        {
            isSelf = true;
            isOwner = true;
        }
        else
        {
            isSelf = false;
            isOwner = false;
        }
        RsUIMode.WindowGuestBookSetting.Init( drawData.mGuestBook, GuestBookSettingType.Comment, false, isSelf, isOwner, isShowActivitySet );
    }

    /// <summary>
    /// Opens the profile of the main post's author, using the same own-versus-other split as
    /// ShowCommentProfile.
    /// </summary>
    public void ShowProfile()
    {
        if ( OwnerDrawData != null )
        {
            GuestBookSlotData drawData = OwnerDrawData as GuestBookSlotData;

            if ( drawData.cdMainContent.userId == RsGlobalUserMgr.Get.MyData.Profile.UserID )
                RsUIWindow.ShowWindow( RsUIMode.WindowProfile );
            else
                RsTask.Get.Request( RsRequest._GetUserProfile( drawData.cdMainContent.userId, drawData.cdMainContent.nickName ) );
        }
    }

    /// <summary>
    /// cdComment is dereferenced unchecked, so it must be non-null when this runs.
    /// </summary>
    public void ShowCommentProfile()
    {
        if ( OwnerDrawData != null )
        {
            GuestBookSlotData drawData = OwnerDrawData as GuestBookSlotData;

            if ( drawData.cdComment.userId == RsGlobalUserMgr.Get.MyData.Profile.UserID )
                RsUIWindow.ShowWindow( RsUIMode.WindowProfile );
            else
                RsTask.Get.Request( RsRequest._GetUserProfile( drawData.cdComment.userId, drawData.cdComment.nickName ) );
        }
    }
}
