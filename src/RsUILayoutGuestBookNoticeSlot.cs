/*
 * Renders one guest book notice into a pooled layout slot. The layout calls OnSpawnedDrawItem with
 * an owner whose draw data is a GuestBookNoticeData, and UpdataSlotInfo_Valrinor fills the top
 * labels and avatar from it. It uses a custom-character avatar for user posts, or an NPC avatar
 * when the guest id starts with "npc". OnDespawnedDrawItem releases the avatar so a recycled slot
 * does not keep an earlier entry's model. The click handlers read the same data back through
 * OwnerDrawData to open the setting window or a profile, or to leave the reply sub state.
 */
using System;
using UnityEngine;

public class RsUILayoutGuestBookNoticeSlot : RsUILayoutDrawItem
{
    public delegate void _OnDrawItemClick( RsUILayoutItem item );

    /// <summary>
    /// Fetched from this GameObject on each ACTIVE update; ReAlign runs after the labels change so
    /// the child widgets are repositioned around the new text.
    /// </summary>
    private RsUIChildWidgetAlign align;

    public GameObject Group_Avatar_Top;
    public RsObjectHandler Handler_Avatar_Top;

    public UILabel Label_Contents_Top;
    public UILabel Label_Level_Top;
    public UILabel Label_Time_Top;
    public UILabel Label_UserName_Top;
    public RsUIButton Btn_Setting_Top;

    public GameObject Widget_Text_Top;

    /// <summary>
    /// Draw data for one notice. The constructor parses the main content's avatar JSON once, so
    /// mAvatar stays null when cdMainContent is null or its avatarJson is empty.
    /// </summary>
    public class GuestBookNoticeData : RsUILayoutItem.DrawData
    {
        public ZenteDex.Network.GuestBook mGuestBook;
        public ZenteDex.GameContext.GuestBookJson cdMainContent;
        public GameFeed_Avatar mAvatar;
        public bool isNotice;
        public UIRect UIrect;

        public GuestBookNoticeData()
        {
        }

        public GuestBookNoticeData( ZenteDex.Network.GuestBook atc, UIRect rect, ZenteDex.GameContext.GuestBookJson mainContent, bool m_isNotice = false )
        {
            mGuestBook = atc;
            UIrect = rect;
            isNotice = m_isNotice;
            cdMainContent = mainContent;
            if ( cdMainContent != null && !string.IsNullOrEmpty( cdMainContent.avatarJson ) )
            {
                mAvatar = ZenteDex.Network.RsNetFunction.ToObject<GameFeed_Avatar>( cdMainContent.avatarJson );
            }
        }
    }

    private void init()
    {
        Widget_Text_Top.SetActive( false );

        Group_Avatar_Top.SetActive( false );
        Handler_Avatar_Top.DespawnObject( false );
    }

    /// <summary>
    /// Draw data of any other type is ignored. UpdateRect is returned on every path so the layout
    /// re-measures the slot after the labels change.
    /// </summary>
    public override eRsLayoutSpawnResult OnSpawnedDrawItem( RsUILayoutItem owner )
    {
        base.OnSpawnedDrawItem( owner );

        if ( owner.mDrawData != null )
        {
            GuestBookNoticeData drawData = owner.mDrawData as GuestBookNoticeData;
            if ( drawData != null )
            {
                UpdataSlotInfo_Valrinor( drawData );
            }
        }

        return eRsLayoutSpawnResult.UpdateRect;
    }

    /// <summary>
    /// Returns without touching any widget when cdMainContent is null, and does nothing for entries
    /// that are not ACTIVE, so in both cases the slot keeps whatever it showed before.
    /// </summary>
    public void UpdataSlotInfo_Valrinor( GuestBookNoticeData slotdData )
    {
        ZenteDex.Network.GuestBook gbSchema = slotdData.mGuestBook;
        ZenteDex.GameContext.GuestBookJson myContent = slotdData.cdMainContent;

        if ( myContent == null )
        {
            return;
        }

        if ( gbSchema.state == ZenteDex.Network.GuestBook.State.ACTIVE )
        {
            Widget_Text_Top.SetActive( true );
            // The list's UIRect from the draw data is handed to the avatar handler before either
            // avatar branch sets up the model.
            Handler_Avatar_Top.ClippingRectFirst = slotdData.UIrect;

            // Shows the later of the two times. For example, regTime 100 and modTime 250 gives
            // 250, while modTime 0 gives 100.
            long writeTime = gbSchema.regTime < gbSchema.modTime ? gbSchema.modTime : gbSchema.regTime;

            if ( !gbSchema.guestId.StartsWith( "npc" ) )
            {                
                Label_UserName_Top.text = gbSchema.nickname;
                Label_Level_Top.text = string.Format( "{0}", myContent.level );
                Handler_Avatar_Top.SetDisplayType( RsObjectHandler.eDisplay.CustomCharWithID );
                // mAvatar comes from the constructor's JSON parse and can be null when the content
                // carried no avatar JSON.
                Handler_Avatar_Top.InitCustomObject( GetSavedAvatar(slotdData.mAvatar ));
                Label_Contents_Top.text = string.Format( "{0}", myContent.content );
                Label_Time_Top.text = RsUtil.GetTimelineWriteTime( writeTime );
                Handler_Avatar_Top.SettingStartAnimInfo( ZenteDex.GameData.Ref_AnimationLists.stand01, string.Empty, RsSkelAnimControl.ePlayType.Normal, true );

                Btn_Setting_Top.gameObject.SetActive( true );
            }
            else // WordMap 맵 게스트북일 경우
            {
                // The guest id must hold a '.' followed by an integer, or Split indexing or
                // int.Parse throws; for example "npc.12" gives NPC id 12.
                string npcIDStr = gbSchema.guestId.Split( '.' )[1];

                Label_UserName_Top.text = gbSchema.nickname;
                Label_Level_Top.text = string.Format( "{0}", gbSchema.level );
                Handler_Avatar_Top.SetDisplayType( RsObjectHandler.eDisplay.Npc );
                Handler_Avatar_Top.DisplayNpcID = int.Parse( npcIDStr );
                Label_Contents_Top.text = string.Format( "{0}", myContent.content );
                Label_Time_Top.text = RsUtil.GetTimelineWriteTime( writeTime );
                Handler_Avatar_Top.SettingStartAnimInfo( ZenteDex.GameData.Ref_AnimationLists.stand01, string.Empty, RsSkelAnimControl.ePlayType.Normal, true );
                // In the NPC branch, SpawnObject is called only after the display type, NPC id and
                // start animation are set.
                Handler_Avatar_Top.SpawnObject();

                // The setting button is hidden for NPC entries and shown for user entries, so a
                // recycled slot always gets the state that matches its data.
                Btn_Setting_Top.gameObject.SetActive( false );
            }

            align = this.gameObject.GetComponent<RsUIChildWidgetAlign>( );
            if ( align != null )
                align.ReAlign( );
        }
    }

    /// <summary>
    /// Builds a new CDChar from the feed avatar on every call, and nothing is kept between updates.
    /// </summary>
    private ZenteDex.GameContext.CDChar GetSavedAvatar( GameFeed_Avatar GFAvt )
    {
        ZenteDex.GameContext.CDChar savedAvatar = new ZenteDex.GameContext.CDChar();
        savedAvatar.SetByDB( GFAvt );
        return savedAvatar;
    }

    /// <summary>
    /// isSelf is true when viewing my own guest book, which also sets isGuestBook, or when the
    /// post's guestId equals my user id. isOwner_Writter is true only when guestId differs from my
    /// id. For example, my post on someone else's board gives isSelf true, isGuestBook false and
    /// isOwner_Writter false. OwnerDrawData must be a GuestBookNoticeData, because the cast is not
    /// checked.
    /// </summary>
    public void OnClick_Setting()
    {
        GuestBookNoticeData drawData = OwnerDrawData as GuestBookNoticeData;

        bool isSelf = false;
        bool isGuestBook = false;

        if ( RsUIMode.WindowGuestBookMain.IsMyGuestBook() )
        {
            isSelf = true;
            isGuestBook = true;
        }
        /* 이건 우리가 내 게시물(내 게시판)일 경우에만 공지사항 올리고 공지사항 수정할 수 있는 기능임!! */
        else if ( drawData.mGuestBook.guestId == RsGlobalUserMgr.Get.MyData.Profile.UserID )
        {
            isSelf = true;
        }
        else
        {
            isSelf = false;
        }

        bool isOwner_Writter = false;
        if ( drawData.mGuestBook.guestId == RsGlobalUserMgr.Get.MyData.Profile.UserID )
        {
            isOwner_Writter = false;
        }
        else
        {
            isOwner_Writter = true;
        }

        RsUIMode.WindowGuestBookSetting.Init( drawData.mGuestBook, GuestBookSettingType.Notice, isOwner_Writter, isSelf, isGuestBook );
    }

    /// <summary>
    /// Releases the avatar model so the pooled slot can be reused without it.
    /// </summary>
    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();

        Handler_Avatar_Top.DespawnObject( false );
    }

    /// <summary>
    /// Returns to Window_Show only when the last sub state, compared by its enum name string, was
    /// Guestbook_Reply_Show.
    /// </summary>
    public void OnDrawItemClick()
    {
        if ( RsUIMode.WindowGuestBookMain.SubState.LastSubStateName == eRsUISubState.Guestbook_Reply_Show.ToString() )
        {
            RsUIMode.WindowGuestBookMain.SetSubState( eRsUISubState.Window_Show );
        }
    }

    /// <summary>
    /// My own posts open the local profile window, while other authors trigger a profile request by
    /// user id and nickname.
    /// </summary>
    public void ShowProfile()
    {
        if ( OwnerDrawData != null )
        {
            GuestBookNoticeData drawData = OwnerDrawData as GuestBookNoticeData;

            if ( drawData.cdMainContent.userId == RsGlobalUserMgr.Get.MyData.Profile.UserID )
            {
                RsUIWindow.ShowWindow( RsUIMode.WindowProfile );
            }
            else
            {
                RsTask.Get.Request( RsRequest._GetUserProfile( drawData.cdMainContent.userId, drawData.cdMainContent.nickName ) );
            }
        }
    }
}
