/*
 * Runs the timeline compose window. Each public SetGameFeedWrite_* entry fills the shared
 * CDTimelineWrite context, the icon, avatar and photo widgets, and the two payload strings Value1
 * and Value2, and then OnClickWriteGameFeedArticle sends either a plain user article or a
 * game-feed article. Most entries begin with SetGameFeedWrite, which sets the feed flags, title
 * and price and shows the window. SetGameFeedWrite_Share instead replays a stored article through
 * those same entries with IsShareWrite true, so they redraw the widgets but leave the payload
 * alone. A field photo is read from disk, resized into a full JPEG and a square thumbnail by a
 * coroutine, and on the Valrinor network it is uploaded before the request goes out. Init and
 * DeleteTempImage reset all of this state and free the textures and temp files when the window
 * hides or the app quits.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;

/// <summary>
/// Binds the window to the CDTimelineWrite context type. OnAwakeUI also calls SetContext with its
/// singleton. Every entry point writes its display fields into that singleton and then calls
/// EventExecuteUpdateInfo.
/// </summary>
[ContextLink( typeof( CDTimelineWrite ) )]
public class RsUIWindowTimelineWrite : RsUIWindow
{
    /// <summary>
    /// GetContent reads laContent as the body when GameFeed is SHARE. OnClickWriteGameFeedArticle
    /// reads it for plain user articles. Every other feed reads laGameFeedContent.
    /// </summary>
    public UILabel laContent;
    public UILabel laGameFeedContent;
    /// <summary>
    /// When the toggle is on, posts use OPEN_LEVEL_FRIEND; when it is off, they use
    /// OPEN_LEVEL_PUBLIC. OnShowAfter turns it off each time the window appears.
    /// </summary>
    public UIToggle Toggleopenlevel;

    public RsObjectHandler RequestObjectHandler;
    public RsObjectHandler MarketObjectHandler;

    public UIInput InputContent;
    public UIInput InputGameFeedContent;

    public BoxCollider2D InputCollider;

    public RsUIItemIcon RequestItem;
    public RsUIItemIcon MarketItem;

    /// <summary>
    /// Holds the feed kind currently being composed, and Max means a plain user article.
    /// GetArticleTags, GetGameFeedValue, GetContent and the lazy GameFeedData getter all key on
    /// this field. It can differ from CDTimelineWrite.Get.GameFeed: during a share it briefly holds
    /// the shared article's type.
    /// </summary>
    Ref_GameFeed GameFeed = Ref_GameFeed.Max;
    /// <summary>
    /// Holds the item id for request, food, craft, upgrade, dye and market feeds. The ItemData
    /// getter loads from it, and GetGameFeedValue writes it into the REQUEST payload.
    /// </summary>
    Int32 mItemID = 0;
    /// <summary>
    /// Only SetGameFeedWrite_Food sets this field, and only the FOOD tag template reads it.
    /// </summary>
    private Int32 ItemCount = 0;
    DBC_ItemData mItemData;

    /// <summary>
    /// Loads the item record on the first read and keeps it cached. Init sets it to null so the
    /// next read reloads from mItemID. Because of the cache, mItemID must be set before the first
    /// read, or the cached record belongs to the earlier id; SetGameFeedWrite_Upgrade sets mItemID
    /// on its first line for this reason.
    /// </summary>
    public DBC_ItemData ItemData
    {
        get
        {
            if ( mItemData == null )
            {
                mItemData = DBC_ItemData.GetData( mItemID, true );
            }

            return mItemData;
        }
        set
        {
            mItemData = value;
        }
    }
    DBC_GameFeed mGameFeedData;

    /// <summary>
    /// Lazily loads and caches the feed record keyed by the GameFeed field, the same way ItemData
    /// works. Changing GameFeed later does not reload the record until the cache is cleared by
    /// assigning null, as Init does.
    /// </summary>
    public DBC_GameFeed GameFeedData
    {
        get
        {
            if ( mGameFeedData == null )
            {
                mGameFeedData = DBC_GameFeed.GetData( ( int )GameFeed, true );
            }
            return mGameFeedData;
        }
        set
        {
            mGameFeedData = value;
        }
    }

    public RsUIItemIcon ItemSlotLeft;
    /// <summary>
    /// Holds three preview slots. UpdateOpenContent fills at most the first three open contents and
    /// signals any extra through IsOpenContentMore.
    /// </summary>
    public RsUIItemIcon[] OpenContentIcon = new RsUIItemIcon[ 3 ];

    /// <summary>
    /// Holds three result slots that the lucky-box and box entries fill by reward index. Init
    /// despawns all three.
    /// </summary>
    public RsUILayoutLBResult[] LBResultICon = new RsUILayoutLBResult[ 3 ];

    /// <summary>
    /// Holds the unlocked or obtained contents shown in OpenContentIcon. For LEVELUP, ZONEOPEN,
    /// UPGRADE and CRAFT it is serialized into value2, and it adds extra tags for several feed
    /// types. Craft and Upgrade adopt the caller's list by reference, so later Clear or Add calls
    /// act on that caller's list.
    /// </summary>
    List<ContentInfo> OpenContents = new List<ContentInfo>();

    /// <summary>
    /// Value1 is sent as the article's value1. Value2 becomes value2 only for the feed types that
    /// GetGameFeedValue passes through. Entries write both only when IsShareWrite is false, so a
    /// shared article keeps the payload set by SetGameFeedWrite_Share.
    /// </summary>
    string Value1 = string.Empty;
    string Value2 = string.Empty;

    public RsObjectHandler AvatarObjectHandler;

    public UITexture FieldTexture;
    public RsUIUrlImageLoader ShareUserPhoto;

    public RsUIUrlImageLoader FieldThumbImageLoader;
    public Transform WidgetGameFeed;

    /// <summary>
    /// CaptureSizeX and CaptureSizeY start as the sizes passed to the capture coroutine. They are
    /// then replaced by the size of the resized full image.
    /// </summary>
    string CapturePath = string.Empty;

    int CaptureSizeX;
    int CaptureSizeY;

    /// <summary>
    /// Sets the height of the saved full-size photo. Its width follows the source aspect ratio
    /// through GetRateWidth.
    /// </summary>
    public int FullSizeY = 1024;
    /// <summary>
    /// Only the x component is used. It sets both the cut-off for skipping the second resize and
    /// the width the thumbnail is scaled to before its square crop.
    /// </summary>
    public Vector2 ThumbnailSize = new Vector2( 512, 512 );
    /// <summary>
    /// Holds the documents-folder paths and bare file names of the two generated JPEGs. The names
    /// are reused as imageUrl and thumbnailUrl on upload, and DeleteTempImage removes the files.
    /// </summary>
    string SavePath;
    string SaveThumbnailPath;
    string SaveFileName;
    string SaveThumbnailFileName;

    public UIScrollView ScrollView;

    /// <summary>
    /// FieldCaptureTexture2d is the resized full image, which the preview shows. FieldCropTexture2d
    /// is the square thumbnail, which FieldTexture shows. This window creates both and destroys
    /// both.
    /// </summary>
    Texture2D FieldCaptureTexture2d;
    Texture2D FieldCropTexture2d;

    /// <summary>
    /// Both are copied from a shared article. The author id goes to the share summary log, and the
    /// image URL feeds the FIELD thumbnail loader and the preview.
    /// </summary>
    string ArticleShareAuthorId;
    string ArticleShareImageUrl;

    public RsUICustomColorInfo m_CustomColor;

    public UITexture ImgCaptureRender;

    /// <summary>
    /// Blocks a second submit while a post is in flight. Every validation failure in
    /// OnClickWriteGameFeedArticle sets it back to true, while Init and OnShowAfter reset it for
    /// the next use.
    /// </summary>
    bool bWriteEnable = true;


    /// <summary>
    /// Init runs before the limits are set and before the context is bound, so the first binding
    /// sees cleared fields.
    /// </summary>
    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        Init();
        // Both inputs share the server's body limit. OnChangeInput counts the remaining characters
        // against the same constant.
        InputContent.characterLimit = RsServerConstants.Get.TIMELINE_BODY_TEXT_MAX;
        InputGameFeedContent.characterLimit = RsServerConstants.Get.TIMELINE_BODY_TEXT_MAX;

        SetContext( CDTimelineWrite.Get );
    }

    protected override void OnShowBefore()
    {
        base.OnShowBefore();

    }

    /// <summary>
    /// Resets the scroll view and the open-level toggle each time the window appears. It then
    /// focuses one input: the game-feed input unless IsWrite is set, and the main input for plain
    /// user posts and shares, since SetGameFeedWrite sets IsWrite for SHARE.
    /// </summary>
    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        ScrollView.ResetPosition();
        Toggleopenlevel.Set( false, true );
        // Starts the counter at the full limit. OnChangeInput recomputes it on each edit, and
        // OnClickClose reads it to decide whether to ask before closing.
        CDTimelineWrite.Get.RemainText = RsServerConstants.Get.TIMELINE_BODY_TEXT_MAX;

        if( CDTimelineWrite.Get.IsWrite == false )
        {
            InputGameFeedContent.isSelected = true;
            InputGameFeedContent.value = string.Empty;
            InputGameFeedContent.label.text = RsString.Get( Ref_GameString.Timeline_Write_Default );
        }
        else
        {
            InputContent.isSelected = true;
            InputContent.value = string.Empty;
            InputContent.label.text = RsString.Get( Ref_GameString.Timeline_Write_Default );
        }
        bWriteEnable = true;

        // Puts the room's top HUD into a disabled sub-state while composing. OnHideAfter sets it
        // back to Window_Show.
        if( null != RsUIMode.WindowRoomTop )
        {
            RsUIMode.WindowRoomTop.SetSubState( eRsUISubState.Hud_Top_Disable );
        }
    }

    /// <summary>
    /// DeleteTempImage must run before Init. Init only drops the FieldCaptureTexture2d reference,
    /// so destroying first is what frees that texture and the temp files.
    /// </summary>
    protected override void OnHideAfter()
    {
        base.OnHideAfter();

        DeleteTempImage();

        Init();

        if( null != RsUIMode.WindowRoomTop )
        {
            RsUIMode.WindowRoomTop.SetSubState( eRsUISubState.Window_Show );
        }
    }

    /// <summary>
    /// Clears the context, the cached records, every icon slot, the spawned objects, the labels,
    /// the open contents and any loaded remote images. Awake, hide and SetWriteUserArticle call it.
    /// </summary>
    private void Init()
    {
        CDTimelineWrite.Get.Init();

        // Assigning null clears the lazy caches, so the next getter reloads from the new mItemID
        // or GameFeed.
        ItemData = null;
        GameFeedData = null;
        mItemID = 0;
        GameFeed = Ref_GameFeed.Max;
        CapturePath = string.Empty;

        for( int i = 0; i < OpenContentIcon.Length; ++i )
        {
            OpenContentIcon[ i ].EmptySlot();
        }

        for( int i = 0; i < LBResultICon.Length; ++i )
        {
            LBResultICon[ i ].DespawnObject();
        }

        ItemSlotLeft.EmptySlot();
        RequestItem.EmptySlot();
        MarketItem.EmptySlot();

        MarketObjectHandler.DespawnObject( false );
        RequestObjectHandler.DespawnObject( false );
        AvatarObjectHandler.DespawnObject( false );

        InputContent.label.text = string.Empty;
        InputGameFeedContent.label.text = string.Empty;

        FieldCaptureTexture2d = null;
        bWriteEnable = true;

        OpenContents.Clear();

        if( null != ShareUserPhoto )
        {
            ShareUserPhoto.ReleaseLoadedTexture();
        }

        if( null != FieldThumbImageLoader )
        {
            FieldThumbImageLoader.ReleaseLoadedTexture();
        }

        RsUtil.SetActive( m_CustomColor, false );
    }

    /// <summary>
    /// Sets up a plain user post: feed Max, IsWrite true and IsGameFeed false. That combination
    /// sends OnClickWriteGameFeedArticle down the WriteUserArticleReq branch. The method does not
    /// show the window itself.
    /// </summary>
    public void SetWriteUserArticle()
    {
        Init();
        CDTimelineWrite.Get.GameFeed = ( Int32 )Ref_GameFeed.Max;
        CDTimelineWrite.Get.IsWrite = true;
        CDTimelineWrite.Get.IsGameFeed = false;

        CDTimelineWrite.Get.Title = RsString.Get( Ref_UIString.Btn_Share );

        CDTimelineWrite.Get.Price = 0;
    }

    /// <summary>
    /// Formats the feed record's Desc with str in place of {0} and stores the result as the context
    /// Desc. For example, a template "Reached level {0}" with "12" gives "Reached level 12". An
    /// empty str leaves the slot blank.
    /// </summary>
    private void SetTitleText( Ref_GameFeed GameFeed, string str = "" )
    {
        var FeedData = DBC_GameFeed.GetData( ( Int32 )GameFeed );
        CDTimelineWrite.Get.Desc = string.Format( FeedData.Desc, str );
    }


    /// <summary>
    /// Resolves itemID to the item's name for the string overload. An id of 0, or an id with no
    /// item record, formats with an empty string.
    /// </summary>
    private void SetTitleText( Ref_GameFeed GameFeed, Int32 itemID )
    {
        var FeedData = DBC_GameFeed.GetData( ( Int32 )GameFeed );

        if( 0 != itemID )
        {
            var curItemData = DBC_ItemData.GetData( itemID );
            SetTitleText( GameFeed, curItemData == null ? string.Empty : curItemData.Name );
        }
        else
        {
            SetTitleText( GameFeed, string.Empty );
        }
    }

    #region SetGameFeedWrite
    /// <summary>
    /// Common first step for every fresh feed entry. It sets the feed flags, the current GameFeed,
    /// the title and the heart price, picks the layout, and shows the window.
    /// </summary>
    private void SetGameFeedWrite( Ref_GameFeed RefGameFeed )
    {
        CDTimelineWrite.Get.IsWrite = false;
        CDTimelineWrite.Get.IsGameFeed = true;

        GameFeed = RefGameFeed;
        CDTimelineWrite.Get.GameFeed = ( Int32 )GameFeed;

        // SetTitle picks the header text by feed kind. It is separate from SetTitleText, which
        // fills the description.
        SetTitle( GameFeed );

        var GameFeedData = DBC_GameFeed.GetData( CDTimelineWrite.Get.GameFeed );
        // A price is charged only when the feed record's share price type is HEART. Any other
        // type, or a missing record, gives 0.
        CDTimelineWrite.Get.Price = ( null != GameFeedData && ( Ref_PriceType.HEART == GameFeedData.SharePriceType ) ) ? GameFeedData.SharePriceValue : 0;

        // A normal feed gets a full-size widget and a clickable input. SHARE scales the quoted
        // widget to 0.9, disables the input collider and sets IsWrite so OnShowAfter focuses the
        // main input. IsGameFeed stays true, so the submit still takes the game-feed branch.
        if( RefGameFeed != Ref_GameFeed.SHARE )
        {
            WidgetGameFeed.localScale = Vector3.one;
            CDTimelineWrite.Get.IsGameFeedShare = false;
            InputCollider.enabled = true;
        }
        else
        {
            WidgetGameFeed.localScale = new Vector3( 0.9f, 0.9f, 0.9f );
            CDTimelineWrite.Get.IsGameFeedShare = true;
            CDTimelineWrite.Get.IsWrite = true;
            InputCollider.enabled = false;
        }

        // The flags above are set before ShowWindow so that OnShowAfter sees the final IsWrite.
        // The calling entry keeps filling fields after the window is already visible.
        ShowWindow();
    }

    //리퀘스트
    public void SetGameFeedWrite_Request( Ref_GameFeed RefGameFeed, CDRequestItem RequestItem )
    {
        // A request always starts fresh, because it has no share-replay flag. Value1 carries the
        // request's unique key.
        SetGameFeedWrite( RefGameFeed );
        this.Value1 = RequestItem.UniqueKey.ToString();
        CDTimelineWrite.Get.IsRequest = true;
        this.mItemID = RequestItem.ItemId;
        // SetItemRequest reads CDTimelineWrite.Get.GameFeed for the description, so it must run
        // after SetGameFeedWrite has set that value.
        SetItemRequest( RequestItem.ItemId );
        CDTimelineWrite.Get.Request_RewardValue = RequestItem.RewardValue;
        CDTimelineWrite.Get.Request_Status = RequestItem.ItemCount;

        SetTitleText( RefGameFeed, mItemID );
        this.EventExecuteUpdateInfo();
        
    }
    //식사에 입력
    public void SetGameFeedWrite_Food( Ref_GameFeed RefGameFeed, Int32 ItemID, int Count, bool IsShareWrite = false )
    {
        // When replaying a share, only the icon and title are redrawn, and mItemID, ItemCount and
        // Value1 keep their earlier values.
        if( false == IsShareWrite )
        {
            SetGameFeedWrite( RefGameFeed );
            this.mItemID = ItemID;
            this.ItemCount = Count;
            this.Value1 = ItemID.ToString();
        }

        SetItem( ItemID );

        SetTitleText( RefGameFeed, ItemID );

        this.EventExecuteUpdateInfo();
    }
    //렙업 
    public void SetGameFeedWrite_Levelup( Ref_GameFeed RefGameFeed, Int32 level, bool IsShareWrite = false )
    {
        // A fresh level-up looks up the contents unlocked at this level into OpenContents and
        // shows them. On a share replay the open contents come from value2 later in
        // SetGameFeedWrite_Share.
        if( false == IsShareWrite )
        {
            SetGameFeedWrite( RefGameFeed );
            Value1 = level.ToString();
            RsUtil.FindOpenContents( Ref_OpenType.USERLEVEL, ref OpenContents, level, CDTimelineWrite.Get.ZoneID );
            UpdateOpenContent();
        }

        CDTimelineWrite.Get.IsLevelup = true;
        CDTimelineWrite.Get.IsOpenContent = true;
        CDTimelineWrite.Get.Levelup = level;

        // Uses the string overload, so the level number itself fills {0} in the description.
        SetTitleText( RefGameFeed, level.ToString() );

        this.EventExecuteUpdateInfo();
    }
    // 업적. s
    public void SetGameFeedWrite_Achieve( Ref_GameFeed RefGameFeed, Int32 achieveId, bool IsShareWrite = false )
    {
        if( false == IsShareWrite )
        {
            SetGameFeedWrite( RefGameFeed );

            Value1 = achieveId.ToString();
            // Clearing Value2 matters because GetGameFeedValue passes Value2 through for
            // ACHIEVEMENT, so the article's value2 goes out empty.
            Value2 = null;
        }

        var achiveInfo = DBC_AchieveInfoTable.GetData( achieveId );

        CDTimelineWrite.Get.IsAchieve = true;
        CDTimelineWrite.Get.AchieveTitle = achiveInfo.TitleName;
        CDTimelineWrite.Get.AchieveDesc = achiveInfo.AchieveDescription;
        // GameFeedData is cached by the GameFeed field. During a share replay it resolves to the
        // shared type's record, because SetGameFeedWrite_Share sets GameFeed to that type before
        // calling here.
        CDTimelineWrite.Get.AchieveFeedDesc = GameFeedData.Desc;
        CDTimelineWrite.Get.AchieveIcon = achiveInfo.IconId;

        SetTitleText( RefGameFeed, achiveInfo.TitleName );

        this.EventExecuteUpdateInfo();
    }
    
    public void SetGameFeedWrite_ZoneOpen( Ref_GameFeed RefGameFeed, int ZoneID, bool IsShareWrite = false )
    {
        if( false == IsShareWrite )
        {
            SetGameFeedWrite( RefGameFeed );
            this.Value1 = ZoneID.ToString();
            // This runs on whatever OpenContents already holds, and IsOpenContent is forced back
            // to false right after.
            UpdateOpenContent();
        }

        CDTimelineWrite.Get.IsItemSlot = true;
        // Overrides the flag UpdateOpenContent just set, so a zone feed shows its zone icon
        // instead of the open-content row. A later share replay may set the flag again.
        CDTimelineWrite.Get.IsOpenContent = false;
        CDTimelineWrite.Get.ZoneID = ZoneID;
        // The left slot shows the zone itself, using the ZONE icon data type instead of an item.
        ItemSlotLeft.SetItem( ZoneID, Ref_IconDataType.ZONE, null );

        var curZoneData = DBC_ZoneList.GetData( ZoneID );
        if( curZoneData != null )
        {
            SetTitleText( RefGameFeed, curZoneData.Name );
        }
        else
        {
            SetTitleText( RefGameFeed, string.Empty );
        }

        this.EventExecuteUpdateInfo();
    }
    //조합 
    public void SetGameFeedWrite_Craft( Ref_GameFeed RefGameFeed, Int32 ItemId, List<ContentInfo> RareGetItemList, bool IsShareWrite = false )
    {
        if( false == IsShareWrite )
        {
            SetGameFeedWrite( RefGameFeed );
            this.mItemID = ItemId;
            Value1 = ItemId.ToString();
            OpenContents = RareGetItemList;
            UpdateOpenContent();
        }

        CDTimelineWrite.Get.IsItemSlot = true;
        // The row is flagged only when the list is non-null and non-empty. Share replays pass null
        // here, so the flag stays false until SetGameFeedWrite_Share restores the list from
        // value2.
        CDTimelineWrite.Get.IsOpenContent = RareGetItemList != null && RareGetItemList.Count > 0;

        SetItem( ItemId );

        SetTitleText( RefGameFeed, ItemId );

        this.EventExecuteUpdateInfo();
    }
    //장비강화
    public void SetGameFeedWrite_Upgrade( Ref_GameFeed RefGameFeed, Int32 ItemId, List<ContentInfo> RareGetItemList, bool IsShareWrite = false )
    {
        // Set before the branch so the ItemData read below resolves the upgraded item even on a
        // share replay.
        mItemID = ItemId;
        if( false == IsShareWrite )
        {
            SetGameFeedWrite( RefGameFeed );
            Value1 = ItemId.ToString();
            OpenContents = RareGetItemList;
            UpdateOpenContent();
        }

        CDTimelineWrite.Get.IsItemSlot = true;
        CDTimelineWrite.Get.IsOpenContent = true;
        CDTimelineWrite.Get.IsObjectLevel = true;
        CDTimelineWrite.Get.Desc = GameFeedData.Desc;
        // The upgrade level shown is the grade stored on the item's record.
        CDTimelineWrite.Get.UpGradeLv = ItemData.Grade;

        SetItem( ItemId );

        SetTitleText(RefGameFeed,mItemID);

        this.EventExecuteUpdateInfo();
    }
    //염색 
    public void SetGameFeedWrite_Dye( Ref_GameFeed RefGameFeed, Int32 ItemId, GameFeed_DyeColor DyeColor, bool IsShareWrite = false )
    {
        mItemID = ItemId;

        if( false == IsShareWrite )
        {
            SetGameFeedWrite( RefGameFeed );
            Value1 = ItemId.ToString();
            Value2 = DyeColor.ToJson();
        }

        CDTimelineWrite.Get.IsItemSlot = true;
        CDTimelineWrite.Get.Desc = GameFeedData.Desc;

        // The left slot shows the item tinted with the two skin colors from the dye payload.
        ItemSlotLeft.SetItem( mItemID, DyeColor.SkinColorAId, DyeColor.SkinColorBId, null );

        var curColorInfo = DBC_ColorListData.GetData( DyeColor.ColorId );
        if( null != curColorInfo )
        {
            if( null != m_CustomColor )
            {
                m_CustomColor.SetCustomColor( curColorInfo );
            }

            CDTimelineWrite.Get.DyeColorName = curColorInfo.Name;
            // The plain dye flag is true only when the color entry lists no custom colors.
            CDTimelineWrite.Get.IsDyeColor = ( 0 == curColorInfo.CustomColorsCnt );
            CDTimelineWrite.Get.DyeIconColor = RsUtil.GetColorById( DyeColor.ColorId, 0 );
            
            // The description is set only when the color record exists. A missing color leaves
            // Desc and the dye fields as they were.
            SetTitleText( RefGameFeed, curColorInfo.Name );
        }

        this.EventExecuteUpdateInfo();

    }
    //아바타 
    public void SetGameFeedWrite_Avatar( Ref_GameFeed RefGameFeed, GameFeed_Avatar ShareAvatar = null, bool IsShareWrite = false )
    {
        if( false == IsShareWrite )
        {
            SetGameFeedWrite( RefGameFeed );
        }

        // A fresh post snapshots the current user's avatar, while a share replay shows the avatar
        // decoded from the shared article.
        GameFeed_Avatar avatar = ( false == IsShareWrite ) ? RsGlobalUserMgr.Get.MyData.Char.GetGameFeedAvatar() : ShareAvatar;

        // Builds a temporary character context from the avatar, spawns it in the avatar handler
        // and starts stand01. The animation is then paused, so the preview holds a still pose.
        CDChar DataContext = new CDChar();
        DataContext.SetByDB( avatar );
        AvatarObjectHandler.InitCustomObject( DataContext );
        AvatarObjectHandler.SettingStartAnimInfo( Ref_AnimationLists.stand01, string.Empty, RsSkelAnimControl.ePlayType.Normal, false, Ref_AnimationLists.Max );
        
        if( AvatarObjectHandler.SkelAnimControl != null )
        {
            AvatarObjectHandler.SkelAnimControl.SetPause( true );
        }

        if( false == IsShareWrite )
        {
            Value1 = null;
            Value2 = avatar.ToJson();
        }

        SetTitleText( RefGameFeed, string.Empty );
        this.EventExecuteUpdateInfo();

    }
    //마켓
    public void SetGameFeedWrite_Market_Valrinor( Ref_GameFeed RefGameFeed, ZenteDex.Network.UserMarketSale MarketItem )
    {
        SetGameFeedWrite( RefGameFeed );

        CDTimelineWrite.Get.IsMarket = true;
        mItemID = MarketItem.itemId;

        SetItemMarket( mItemID, MarketItem.skinColorIdA, MarketItem.skinColorIdB );

        // The displayed and serialized price is the unit price times the count, cast to int. For
        // example, 150 with a count of 3 gives 450.
        CDTimelineWrite.Get.MarketItemPrice = ( int )( MarketItem.itemPrice * MarketItem.itemCount );
        CDTimelineWrite.Get.MarketItemCount = MarketItem.itemCount;

        GameFeed_Market marketData = new GameFeed_Market();
        marketData.ItemID = this.mItemID;
        marketData.ItemCount = MarketItem.itemCount;
        marketData.ItemPrictValue = ( int )( MarketItem.itemPrice * MarketItem.itemCount );
        marketData.SkinColorAId = MarketItem.skinColorIdA;
        marketData.SkinColorBId = MarketItem.skinColorIdB;

        // Value1 carries the dressroom item id. Value2 carries the JSON of the item, count, total
        // price and skin colors, which GetGameFeedValue passes through for MARKET.
        Value1 = MarketItem.dressroomItemId.ToString();
        Value2 = marketData.ToJson();

        SetTitleText( RefGameFeed, mItemID );

        this.EventExecuteUpdateInfo();
    }
    //럭키
    public void SetGameFeedWrite_LuckBox_Valrinor( Ref_GameFeed RefGameFeed, Int32 LuckBoxId, List<Int32> LBGoodsIDs, bool IsShareWrite = false )
    {
        // These flags are set before SetGameFeedWrite, which does not clear the context, so they
        // survive into the shown window.
        CDTimelineWrite.Get.IsLuckbox = true;
        CDTimelineWrite.Get.IsNewItemTag = false;

        if( false == IsShareWrite )
        {
            SetGameFeedWrite( RefGameFeed );
        }

        // Only the first three goods get result icons. An id with no goods record leaves its slot
        // untouched.
        for( Int32 i = 0; i < LBGoodsIDs.Count; ++i )
        {
            if( i >= 3 )
            {
                break;
            }

            var curLBGoodsData = DBC_LBGoods.GetData( LBGoodsIDs[ i ] );

            if( null != curLBGoodsData )
            {
                LBResultICon[ i ].SetLBResult( curLBGoodsData, null, false );
            }
        }

        // Every goods id with a record, including those past the third, is appended to
        // OpenContents as an ITEM for tagging. The first good also picks the capsule icon by its
        // grade.
        for( Int32 i = 0; i < LBGoodsIDs.Count; ++i )
        {
            var curLBGoodsInfo = DBC_LBGoods.GetData( LBGoodsIDs[ i ] );

            if( null != curLBGoodsInfo )
            {
                ContentInfo info = new ContentInfo();
                info.Type = Ref_OpenContentType.ITEM;
                info.ID = curLBGoodsInfo.ItemId;
                OpenContents.Add( info );

                if( 0 == i )
                {
                    var lbCapsuleData = DBC_LBCapsuleType.GetData( ( int )curLBGoodsInfo.LBItemGrade );
                    if( null != lbCapsuleData )
                    {
                        CDTimelineWrite.Get.LuckBoxIconName = lbCapsuleData.SmallIcon;
                        CDTimelineWrite.Get.LuckBoxIconAtlas = Type_AtlasType.LUCKYBOXATLAS;
                    }
                }
            }
        }

        // The more-marker counts all ids passed in, including any with no record. For example,
        // five ids give both flags true, with three icons shown.
        CDTimelineWrite.Get.IsOpenContent = ( 0 != LBGoodsIDs.Count );
        CDTimelineWrite.Get.IsOpenContentMore = ( LBGoodsIDs.Count > 3 );

        var curLBInfo = DBC_LuckyBoxInfo.GetData( LuckBoxId );
        if( null != curLBInfo )
        {
            // Uses the cached feed record's Desc with the box's name in {0}. There is no
            // SetTitleText call here, so Desc stays unchanged when the box record is missing.
            CDTimelineWrite.Get.Desc = string.Format( GameFeedData.Desc, curLBInfo.LBName );
        }

        GameFeed_LuckBox gkLuckbox = new GameFeed_LuckBox();
        gkLuckbox.LBGoodsIDs = LBGoodsIDs;

        if( false == IsShareWrite )
        {
            Value1 = LuckBoxId.ToString();
            Value2 = gkLuckbox.ToJson();
        }

        this.EventExecuteUpdateInfo();
    }

    //채팅채널
    public void SetGameFeedWrite_Square_Valrinor( Ref_GameFeed RefGameFeed, Int32 nChannel, bool IsShareWrite = false )
    {
        if( false == IsShareWrite )
        {
            SetGameFeedWrite( RefGameFeed );
        }

        CDTimelineWrite.Get.IsSquare = true;
        CDTimelineWrite.Get.SquareChannelNum = nChannel;
        
        if( false == IsShareWrite )
        {
            Value1 = nChannel.ToString();
            // Value1 holds the channel number used in the CHATCHANNEL tag. Value2 holds the
            // current square field name, which GetGameFeedValue passes through.
            Value2 = CDHudDisplay.Get.SquareFieldName;
        }
        SetTitleText( RefGameFeed, nChannel.ToString() );

        this.EventExecuteUpdateInfo();
    }


    /// <summary>
    /// Walks at most the first three rewards. Guestbook rewards fill the GF1, GF2 and GF3 display
    /// groups in order, and other rewards set the result icon at their own index. For rewards
    /// [item, guestbook, item], icons 0 and 2 are set and GF1 takes index 1.
    /// </summary>
    public void SetGameFeedWrite_Box( Ref_GameFeed RefGameFeed, List<Reward> rewards, bool IsShareWrite = false )
    {
        CDTimelineWrite.Get.IsLuckbox = true;

        if( false == IsShareWrite )
        {
            SetGameFeedWrite( RefGameFeed );
        }

        for( int i = 0; i < rewards.Count; i++ )
        {
            if( i >= 3 )
            {
                break;
            }

            Reward reward = rewards[ i ];
            if( reward.rewardType == ( int )Ref_RewardType.Guestbook )
            {
                if( !CDTimelineWrite.Get.IsBoxRewardGF1 )
                {
                    CDTimelineWrite.Get.IsBoxRewardGF1 = true;
                    CDTimelineWrite.Get.BoxRewardGFValue1 = reward.gfValue;
                    var npcData = DBC_NpcData.GetData( reward.gfNpcId );
                    if( null != npcData )
                        CDTimelineWrite.Get.BoxRewardGFNPCIcon1 = npcData.NpcIcon;
                }
                else if( !CDTimelineWrite.Get.IsBoxRewardGF2 )
                {
                    CDTimelineWrite.Get.IsBoxRewardGF2 = true;
                    CDTimelineWrite.Get.BoxRewardGFValue2 = reward.gfValue;
                    var npcData = DBC_NpcData.GetData( reward.gfNpcId );
                    if( null != npcData )
                        CDTimelineWrite.Get.BoxRewardGFNPCIcon2 = npcData.NpcIcon;
                }
                else if( !CDTimelineWrite.Get.IsBoxRewardGF3 )
                {
                    CDTimelineWrite.Get.IsBoxRewardGF3 = true;
                    CDTimelineWrite.Get.BoxRewardGFValue3 = reward.gfValue;
                    var npcData = DBC_NpcData.GetData( reward.gfNpcId );
                    if( null != npcData )
                        CDTimelineWrite.Get.BoxRewardGFNPCIcon3 = npcData.NpcIcon;
                }
            }
            else
            {
                LBResultICon[ i ].SetGivenReward( reward, null, false );
            }
        }

        // All rewards, including those past the third, become ITEM open contents. These feed the
        // BOX tags and the more-marker.
        for( Int32 i = 0; i < rewards.Count; ++i )
        {
            ContentInfo info = new ContentInfo();
            info.Type = Ref_OpenContentType.ITEM;
            info.ID = rewards[ i ].itemId;
            OpenContents.Add( info );
        }

        CDTimelineWrite.Get.IsOpenContent = ( 0 != rewards.Count );
        CDTimelineWrite.Get.IsOpenContentMore = ( rewards.Count > 3 );
        // The icon and item id are read from the treasure box window, so that window must still
        // hold the opened box when this runs.
        CDTimelineWrite.Get.LuckBoxIconName = RsUIMode.WindowTreaseurBox.GetItemIconId();
        CDTimelineWrite.Get.LuckBoxIconAtlas = Type_AtlasType.ICONATLAS;

        GameFeed_Box gfItemBox = new GameFeed_Box();
        gfItemBox.GivenRewards = rewards;

        if( false == IsShareWrite )
        {
            Value1 = RsUIMode.WindowTreaseurBox.GetItemId().ToString();
            Value2 = gfItemBox.ToJson();
        }

        SetTitleText( RefGameFeed, RsUIMode.WindowTreaseurBox.GetItemId() );

        this.EventExecuteUpdateInfo();
    }


    //출사
    public void SetGameFeedWrite_Field( Ref_GameFeed RefGameFeed, String FilePath, Int32 SizeX, Int32 SizeY )
    {
        SetGameFeedWrite( RefGameFeed );
        CDTimelineWrite.Get.IsField = true;
        Value1 = null;
        Value2 = null;

        bool isNeedGC = false;

        if( null != FieldCaptureTexture2d )
        {
            RsUtil.DestroyTexture( ref FieldCaptureTexture2d, true );
            isNeedGC = true;
        }

        if( null != FieldCropTexture2d )
        {
            RsUtil.DestroyTexture( ref FieldCropTexture2d, true );
            isNeedGC = true;
        }

        if( true == isNeedGC )
        {
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }

        // Runs the capture on the shared task runner. The title and update below happen at once,
        // before the photo is ready.
        RsTask.StartCoroutine( _MakeFieldCaptureTexture( FilePath, SizeX, SizeY ) );

        SetTitleText( RefGameFeed, string.Empty );
        this.EventExecuteUpdateInfo();
    }

    /// <summary>
    /// Loads the photo file and saves a resized full JPEG and a square thumbnail JPEG under a
    /// unique name. It keeps both textures for display and preview. A packet-wait lock is held for
    /// the whole sequence so input is blocked.
    /// </summary>
    private IEnumerator _MakeFieldCaptureTexture( string filePath, Int32 width, Int32 height )
    {
        CapturePath = filePath;
        CaptureSizeX = width;
        CaptureSizeY = height;

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow( eRsLock._MakeFieldCaptureTexture, true, false );

        byte[] bytes = System.IO.File.ReadAllBytes( filePath );
        // LoadImage replaces the 1×1 placeholder with the file's decoded size.
        Texture2D originalTex = new Texture2D( 1, 1, TextureFormat.RGB24, false );
        originalTex.LoadImage( bytes );
        originalTex.Apply();
        bytes = null;

        yield return null;

        var fileName = MakeUniqueFileName();
        // Both names share one unique prefix, producing prefix.jpg and prefix_thumb.jpg.
        SaveFileName = string.Format( fileName + "{0}", ".jpg" );
        SaveThumbnailFileName = string.Format( fileName + "{0}", "_thumb.jpg" );

        SavePath = RsUtil.pathForDocumentsFile( SaveFileName );
        SaveThumbnailPath = RsUtil.pathForDocumentsFile( SaveThumbnailFileName );

        var thread = new RsResizeTextureThread();
        // The full image is scaled to FullSizeY high with the same aspect. For example, 1920×1080
        // with FullSizeY 1024 gives 1024 / 1080 × 1920 = 1820.4, which is stored as 1820. The
        // original texture is destroyed right after Init, before the resize coroutine runs.
        thread.Init( originalTex, new Vector2( GetRateWidth( originalTex.width, originalTex.height, FullSizeY ), FullSizeY ) );
        
        if( null != originalTex )
        {
            RsUtil.DestroyTexture( ref originalTex, false );
            Resources.UnloadUnusedAssets();
            GC.Collect();
            yield return null;
            yield return new WaitForEndOfFrame();
        }

        yield return StartCoroutine( thread._ResizeTexture() );

        // On success the full image is written to SavePath, and the capture size is updated to its
        // real dimensions. On failure FieldCaptureTexture2d stays null and no thumbnail is made.
        if( true == thread.isSuccess )
        {
            thread.SaveResizedTexture_ToJPG( SavePath );
            FieldCaptureTexture2d = thread.resizedTexture;

            if( null != FieldCaptureTexture2d )
            {
                CaptureSizeX = FieldCaptureTexture2d.width;
                CaptureSizeY = FieldCaptureTexture2d.height;
            }
            
            thread.ClearResizedTexture();

            yield return null;
            yield return new WaitForEndOfFrame();
            
        }

        if( null != FieldCaptureTexture2d )
        {
            // If the full image is no wider than the thumbnail width, it is cropped directly.
            // Otherwise it is first resized to that width with matching height. For example,
            // 1820×1024 at width 512 gives a height of 512 / 1820 × 1024 = 288, and ImageCrop then
            // cuts a 288×288 center square.
            var isCaptureSizeIsSmall = ( CaptureSizeX <= ThumbnailSize.x ) ? true : false;
            if ( true == isCaptureSizeIsSmall )
            {
                thread.Release();
                FieldCropTexture2d = ImageCrop( FieldCaptureTexture2d );

                yield return null;
                yield return new WaitForEndOfFrame();
            }
            else
            {
                thread.SetSize( new Vector2( ThumbnailSize.x , GetRateHeight( CaptureSizeX, CaptureSizeY, ( int )ThumbnailSize.x ) ) );

                yield return StartCoroutine( thread._ResizeTexture() );
                if ( true == thread.isSuccess )
                {
                    FieldCropTexture2d = ImageCrop( thread.resizedTexture );
                }

                thread.Release();

                yield return null;
                yield return new WaitForEndOfFrame();
            }

            if ( null != FieldCropTexture2d )
            {
                if ( null != FieldTexture )
                {
                    FieldTexture.mainTexture = FieldCropTexture2d;
                }
                
                // Writes the square thumbnail as a JPEG at quality 80 to SaveThumbnailPath.
                using ( System.IO.FileStream fs = System.IO.File.Create( SaveThumbnailPath ) )
                {
                    byte [] jpgBytes = FieldCropTexture2d.EncodeToJPG( 80 );
                    fs.Write( jpgBytes, 0, jpgBytes.Length );
                    fs.Close();
                    jpgBytes = null;
                }

                yield return null;
                yield return new WaitForEndOfFrame();
            }
        }

        // The thumbnail widget and the context's IsFieldImage flag both depend on whether a
        // thumbnail was produced.
        RsUtil.SetActive( FieldTexture, null != FieldCropTexture2d );
        CDTimelineWrite.Get.IsFieldImage = ( null != FieldCropTexture2d );

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow( eRsLock._MakeFieldCaptureTexture, false, false );

        Resources.UnloadUnusedAssets();
        GC.Collect();

        yield return null;
        yield return new WaitForEndOfFrame();
    }

    //공유 
    public void SetGameFeedWrite_Share( Ref_GameFeed RefGameFeed, Article ShareArticle, Texture imgField = null )
    {
        SetGameFeedWrite( RefGameFeed );

       RsUtil.SetProfileImage( ShareArticle.profileUrl, ShareUserPhoto, null, true );

        CDTimelineWrite.Get.ShareText = ShareArticle.content;
        CDTimelineWrite.Get.ShareLevel = ShareArticle.level.ToString();
        CDTimelineWrite.Get.ShareNickName = ShareArticle.nickname;
        CDTimelineWrite.Get.ShareTime = RsUtil.GetTimeToString( RsUtil.UnixTimeStampToDateTime( ShareArticle.regTime ) );
        Value1 = ShareArticle.articleId;
        Value2 = null;
        // Points GameFeed at the shared type so the helpers and the lazy GameFeedData load that
        // type's record. The record stays cached after GameFeed is set back to SHARE at the end.
        this.GameFeed = ( Ref_GameFeed )ShareArticle.gameFeed.type;
        ArticleShareAuthorId = ShareArticle.authorId;
        ArticleShareImageUrl = ShareArticle.imageUrl;

        switch( ( Ref_GameFeed )ShareArticle.gameFeed.type )
        {
            case Ref_GameFeed.REQUEST:
                // The request is rebuilt from value2 alone. A null decode leaves the request area
                // empty.
                GameFeed_Request gfRequest = RsNetFunction.ToObject<GameFeed_Request>( ShareArticle.gameFeed.value2 );
                if( null != gfRequest )
                {
                    SetItem( gfRequest.ItemID );
                    CDTimelineWrite.Get.IsRequest = true;
                    CDTimelineWrite.Get.Request_RewardValue = gfRequest.ItemPrictValue;
                    CDTimelineWrite.Get.Request_Status = gfRequest.ItemCount;
                    SetTitleText( Ref_GameFeed.REQUEST, gfRequest.ItemID );
                    this.EventExecuteUpdateInfo();
                }
                break;
            case Ref_GameFeed.ACHIEVEMENT:
                SetGameFeedWrite_Achieve( Ref_GameFeed.ACHIEVEMENT, Convert.ToInt32( ShareArticle.gameFeed.value1 ), true );
                break;
            case Ref_GameFeed.FOOD:
                SetGameFeedWrite_Food( Ref_GameFeed.FOOD, Convert.ToInt32( ShareArticle.gameFeed.value1 ), 0,true );
                break;
            case Ref_GameFeed.LEVELUP:
                SetGameFeedWrite_Levelup( Ref_GameFeed.LEVELUP, Convert.ToInt32( ShareArticle.gameFeed.value1 ), true );
                break;
            case Ref_GameFeed.ZONEOPEN:
                SetGameFeedWrite_ZoneOpen( Ref_GameFeed.ZONEOPEN, Convert.ToInt32( ShareArticle.gameFeed.value1 ), true );
                break;
            case Ref_GameFeed.CRAFT:
                SetGameFeedWrite_Craft( Ref_GameFeed.CRAFT, Convert.ToInt32( ShareArticle.gameFeed.value1 ), null, true );
                break;
            case Ref_GameFeed.UPGRADE:
                SetGameFeedWrite_Upgrade( Ref_GameFeed.UPGRADE, Convert.ToInt32( ShareArticle.gameFeed.value1 ), null,true );
                break;
            case Ref_GameFeed.DYE:
                GameFeed_DyeColor dyeData = RsNetFunction.ToObject<GameFeed_DyeColor>( ShareArticle.gameFeed.value2 );
                SetGameFeedWrite_Dye( Ref_GameFeed.DYE, Convert.ToInt32( ShareArticle.gameFeed.value1 ), dyeData,true );
                break;
            case Ref_GameFeed.AVATAR:
                GameFeed_Avatar gfAvatar = RsNetFunction.ToObject<GameFeed_Avatar>( ShareArticle.gameFeed.value2 );
                SetGameFeedWrite_Avatar( Ref_GameFeed.AVATAR, gfAvatar, true );
                break;
            case Ref_GameFeed.LUCKYBOX:
                GameFeed_LuckBox gfLuckbox = RsNetFunction.ToObject<GameFeed_LuckBox>( ShareArticle.gameFeed.value2 );
                SetGameFeedWrite_LuckBox_Valrinor( Ref_GameFeed.LUCKYBOX, Convert.ToInt32( ShareArticle.gameFeed.value1 ), gfLuckbox.LBGoodsIDs, true );
                break;
            case Ref_GameFeed.MARKET:
                GameFeed_Market gfMarket = RsNetFunction.ToObject<GameFeed_Market>( ShareArticle.gameFeed.value2 );
                DBC_ItemData szItemData = DBC_ItemData.GetData( gfMarket.ItemID );

                mItemID = gfMarket.ItemID;
                CDTimelineWrite.Get.IsMarket = true;
                SetItemMarket( mItemID, gfMarket.SkinColorAId, gfMarket.SkinColorBId );
                CDTimelineWrite.Get.MarketItemPrice = gfMarket.ItemPrictValue;
                CDTimelineWrite.Get.MarketItemCount = gfMarket.ItemCount;
                SetTitleText( Ref_GameFeed.MARKET, mItemID );
                break;
            case Ref_GameFeed.FIELD:
                CDTimelineWrite.Get.Desc = GameFeedData.Desc;
                CDTimelineWrite.Get.IsField = true;
                // The shared photo is loaded from the article's image URL, not from a local
                // capture.
                RsUtil.SetTimelineFieldImage( ArticleShareImageUrl, FieldThumbImageLoader, null, true, true );
                break;
            case Ref_GameFeed.CHATCHANNEL:
                SetGameFeedWrite_Square_Valrinor( Ref_GameFeed.CHATCHANNEL, Convert.ToInt32( ShareArticle.gameFeed.value1 ), true );
                break;
            case Ref_GameFeed.BOX:
                GameFeed_Box gfItemBox = RsNetFunction.ToObject<GameFeed_Box>( ShareArticle.gameFeed.value2 );
                SetGameFeedWrite_Box( Ref_GameFeed.BOX, gfItemBox.GivenRewards, true );
                break;
        }

        // For these four types the open-content list is decoded from value2 and shown. This also
        // overrides whatever open-content flags the replayed entry set.
        if( ( Ref_GameFeed )ShareArticle.gameFeed.type == Ref_GameFeed.LEVELUP ||
            ( Ref_GameFeed )ShareArticle.gameFeed.type == Ref_GameFeed.ZONEOPEN ||
            ( Ref_GameFeed )ShareArticle.gameFeed.type == Ref_GameFeed.CRAFT ||
            ( Ref_GameFeed )ShareArticle.gameFeed.type == Ref_GameFeed.UPGRADE )
        {
            GameFeed_OpenContent gfOpenContent = RsNetFunction.ToObject<GameFeed_OpenContent>( ShareArticle.gameFeed.value2 );
            OpenContents = gfOpenContent.ContentInfoList;
            UpdateOpenContent();
        }

        // The replayed box entry has already appended its rewards, so the list is cleared and
        // rebuilt from the decoded payload to avoid duplicates.
        if( ( Ref_GameFeed )ShareArticle.gameFeed.type == Ref_GameFeed.BOX )
        {
            GameFeed_Box gfItemBox = RsNetFunction.ToObject<GameFeed_Box>( ShareArticle.gameFeed.value2 );
            if( null != gfItemBox )
            {
                OpenContents.Clear();
                for( int id = 0; id < gfItemBox.GivenRewards.Count; id++ )
                {
                    ContentInfo info = new ContentInfo();
                    info.Type = Ref_OpenContentType.ITEM;
                    info.ID = gfItemBox.GivenRewards[ id ].itemId;
                    OpenContents.Add( info );
                }
            }
        }

        // From here on GetContent reads laContent, GetArticleTags adds no tags and
        // GetGameFeedValue returns null.
        this.GameFeed = Ref_GameFeed.SHARE;

        this.EventExecuteUpdateInfo();
    }

    /// <summary>
    /// Returns the resized full image for the preview. It is null until a capture has finished
    /// successfully.
    /// </summary>
    Texture2D GetCaptureImage()
    {
        return FieldCaptureTexture2d;
    }

    /// <summary>
    /// The total shown and serialized is the item's RewardAllValue, not a unit price times a count.
    /// Value1 carries the market item's unique key.
    /// </summary>
    public void SetGameFeedWrite_Market( Ref_GameFeed RefGameFeed, CDMarketItem MarketItem )
    {
        SetGameFeedWrite( RefGameFeed );

        CDTimelineWrite.Get.IsMarket = true;
        // Unlike the Valrinor variant, this path does not set the title or call
        // EventExecuteUpdateInfo.
        mItemID = MarketItem.ItemId;

        SetItemMarket( MarketItem.ItemId, MarketItem.SkinColorIdA, MarketItem.SkinColorIdB );

        //제니로 구매하면 타임라인 글쓰기 화면에서 제니 정보 Display하기
        CDTimelineWrite.Get.MarketItemPrice = MarketItem.RewardAllValue;
        CDTimelineWrite.Get.MarketItemCount = MarketItem.ItemCount;

        GameFeed_Market marketData = new GameFeed_Market();
        marketData.ItemID = this.mItemID;
        marketData.ItemCount = MarketItem.ItemCount;
        marketData.ItemPrictValue = MarketItem.RewardAllValue;
        marketData.SkinColorAId = MarketItem.SkinColorIdA;
        marketData.SkinColorBId = MarketItem.SkinColorIdB;

        Value1 = MarketItem.UniqueKey.ToString();
        Value2 = marketData.ToJson();
    }

    /// <summary>
    /// Request, market, food and chat-channel posts get the ad header. SHARE gets the share header,
    /// and every other kind gets the post header.
    /// </summary>
    private void SetTitle( Ref_GameFeed GameFeed )
    {
        switch( GameFeed )
        {
            case Ref_GameFeed.REQUEST:
            case Ref_GameFeed.MARKET:
            case Ref_GameFeed.FOOD:
            case Ref_GameFeed.CHATCHANNEL:
                CDTimelineWrite.Get.Title = RsString.Get( Ref_GameString.Btn_Timeline_Ad );
                break;
            case Ref_GameFeed.SHARE:
                CDTimelineWrite.Get.Title = RsString.Get( Ref_UIString.Btn_Timeline_Share );
                break;
            default:
                CDTimelineWrite.Get.Title = RsString.Get( Ref_GameString.Btn_Timeline_Post );
                break;
        }
    }
    /// <summary>
    /// Marks the item slot visible and shows the item in the left slot.
    /// </summary>
    private void SetItem( Int32 ItemId )
    {
        CDTimelineWrite.Get.IsItemSlot = true;
        ItemSlotLeft.SetItem( ItemId, Ref_IconDataType.ITEM, null );
    }
    /// <summary>
    /// Reads the description from the feed record chosen by CDTimelineWrite.Get.GameFeed, so
    /// SetGameFeedWrite must have run first.
    /// </summary>
    private void SetItemRequest( Int32 ItemId )
    {
        var curItemData = DBC_ItemData.GetData( ItemId );
        var curFeedData = DBC_GameFeed.GetData( CDTimelineWrite.Get.GameFeed );

        CDTimelineWrite.Get.ItemName = curItemData.Name;
        CDTimelineWrite.Get.ItemDesc = curFeedData.Desc;

        RequestItem.SetItem( ItemId, Ref_IconDataType.ITEM, null );
    }

    private void SetItemMarket( Int32 ItemId, Int32 SkinColorA, Int32 SkinColorB )
    {
        var curItemData = DBC_ItemData.GetData( ItemId );
        var curFeedData = DBC_GameFeed.GetData( CDTimelineWrite.Get.GameFeed );

        CDTimelineWrite.Get.ItemName = curItemData.Name;
        CDTimelineWrite.Get.ItemDesc = curFeedData.Desc;

        MarketItem.SetItem( ItemId, SkinColorA, SkinColorB, null );
    }
    #endregion

    /// <summary>
    /// Joins the tags with commas. For example, ["Food", "Apple", "3"] gives "Food,Apple,3", and an
    /// empty list gives an empty string.
    /// </summary>
    private string GetTag()
    {
        List<string> TagList = GetArticleTags();
        string TagValue = string.Empty;
        for( int i = 0; i < TagList.Count; ++i )
        {
            if( 0 == i )
            {
                TagValue = TagList[ i ];
            }
            else
            {
                TagValue = string.Format( "{0},{1}", TagValue, TagList[ i ] );
            }
        }
        return TagValue;
    }

    /// <summary>
    /// Builds the tag list from the current feed record's TagArray templates, filled with this
    /// post's names and values. Open-content tags are appended for some types, then every tag is
    /// normalized. Any kind without a case, such as SHARE or Max, contributes no type tags.
    /// </summary>
    private List<string> GetArticleTags()
    {
        List<string> ListTag = new List<string>();

        switch( GameFeed )
        {
            case Ref_GameFeed.REQUEST:
                {
                    // Index 0 is used as a fixed tag, and index 1 is filled with the item name.
                    // The same pattern repeats for FOOD, ZONEOPEN and MARKET, and FOOD also fills
                    // index 2 with the count.
                    ListTag.Add( GameFeedData.TagArray[ 0 ] );
                    ListTag.Add( string.Format( GameFeedData.TagArray[ 1 ], ItemData.Name ) );
                }
                break;
            case Ref_GameFeed.FOOD:
                {
                    ListTag.Add( GameFeedData.TagArray[ 0 ] );
                    ListTag.Add( string.Format( GameFeedData.TagArray[ 1 ], ItemData.Name ) );
                    ListTag.Add( string.Format( GameFeedData.TagArray[ 2 ], ItemCount ) );
                }
                break;
            case Ref_GameFeed.LEVELUP:
                {
                    ListTag.Add( string.Format( GameFeedData.TagArray[ 0 ], CDTimelineWrite.Get.Levelup.ToString() ) );
                }
                break;
            case Ref_GameFeed.ZONEOPEN:
                {
                    var zoneData = DBC_ZoneList.GetData( CDTimelineWrite.Get.ZoneID );

                    ListTag.Add( GameFeedData.TagArray[ 0 ] );
                    ListTag.Add( string.Format( GameFeedData.TagArray[ 1 ], zoneData.Name ) );
                }
                break;
            case Ref_GameFeed.UPGRADE:
                {
                    ListTag.Add( string.Format( GameFeedData.TagArray[ 0 ], ItemData.Name, ItemData.Grade ) );
                }
                break;
            case Ref_GameFeed.CRAFT:
                {
                    ListTag.Add( string.Format( GameFeedData.TagArray[ 0 ], ItemData.Name ) );
                }
                break;
            case Ref_GameFeed.DYE:
                {
                    ListTag.Add( string.Format( GameFeedData.TagArray[ 0 ], ItemData.Name ) );
                    ListTag.Add( string.Format( GameFeedData.TagArray[ 1 ], CDTimelineWrite.Get.DyeColorName ) );
                }
                break;
            case Ref_GameFeed.ACHIEVEMENT:
                {
                    ListTag.Add( string.Format( GameFeedData.TagArray[ 0 ], CDTimelineWrite.Get.AchieveTitle ) );
                }
                break;
            case Ref_GameFeed.MARKET:
                {
                    ListTag.Add( GameFeedData.TagArray[ 0 ] );
                    ListTag.Add( string.Format( GameFeedData.TagArray[ 1 ], ItemData.Name ) );
                }
                break;
            case Ref_GameFeed.FIELD:
                {
                    ListTag.Add( GameFeedData.TagArray[ 0 ] );
                }
                break;
            case Ref_GameFeed.AVATAR:
                {
                    ListTag.Add( GameFeedData.TagArray[ 0 ] );

                    // Tags the current user's equipped items, not the avatar stored in Value2. Eye
                    // slots use the name of their first skin color, and other slots use the item
                    // name, both through TagArray[1].
                    var dataDic = RsGlobalUserMgr.Get.MyData.Char.EquipItems;
                    IDictionaryEnumerator iter = dataDic.GetEnumerator();
                    while( iter.MoveNext() )
                    {
                        var data = iter.Value as CDEquipItem;
                        var eT = ( RsDBChar.eEquip )iter.Key;
                        if( eT == RsDBChar.eEquip.Eye )
                        {
                            var curColorInfo = DBC_ColorListData.GetData( data.ItemData.SkinColorAId );

                            ListTag.Add( string.Format( GameFeedData.TagArray[ 1 ], curColorInfo.Name ) );
                        }
                        else
                        {
                            ListTag.Add( string.Format( GameFeedData.TagArray[ 1 ], data.ItemData.Name ) );
                        }

                    } // while( iter.MoveNext() )
                }
                break;
            case Ref_GameFeed.LUCKYBOX:
                {
                    ListTag.Add( GameFeedData.TagArray[ 0 ] );
                }
                break;
            case Ref_GameFeed.CHATCHANNEL:
                {
                    // Adds the four channel tags only when TagArray holds fewer than five entries.
                    // Value1 carries the channel number.
                    if( 5 > GameFeedData.TagArray.Length )
                    {
                        ListTag.Add( GameFeedData.TagArray[ 0 ] );
                        ListTag.Add( string.Format( GameFeedData.TagArray[ 1 ], Value1 ) );
                        ListTag.Add( GameFeedData.TagArray[ 2 ] );
                        ListTag.Add( GameFeedData.TagArray[ 3 ] );
                    }
                }
                break;
            case Ref_GameFeed.BOX:
                {
                    ListTag.Add( GameFeedData.TagArray[ 0 ] );
                }
                break;
        }

        // gamefeed 글 작성 태그에서 값 가져옴

        if( GameFeed == Ref_GameFeed.LEVELUP ||
            GameFeed == Ref_GameFeed.UPGRADE ||
            GameFeed == Ref_GameFeed.CRAFT ||
            GameFeed == Ref_GameFeed.LUCKYBOX ||
            GameFeed == Ref_GameFeed.BOX
            )
        {
            // For these types, each open content adds TagArray[1] filled with the zone or item
            // name. Item and crafting tags are skipped if the same tag already exists, while zone
            // tags are added without that check. Missing records are skipped.
            for( int i = 0; i < OpenContents.Count; i++ )
            {
                ContentInfo info = OpenContents[ i ];
                if( info.Type == Ref_OpenContentType.ZONEOPEN )
                {
                    var zoneData = DBC_ZoneList.GetData( info.ID );
                    if( null != zoneData )
                    {
                        string Tag = string.Format( GameFeedData.TagArray[ 1 ], zoneData.Name );
                        ListTag.Add( Tag );
                    }
                }
                else if( info.Type == Ref_OpenContentType.ITEM || info.Type == Ref_OpenContentType.CRAFTING )
                {
                    var itemData = DBC_ItemData.GetData( info.ID );
                    if( null != itemData )
                    {
                        string Tag = string.Format( GameFeedData.TagArray[ 1 ], itemData.Name );
                        if( false == ListTag.Contains( Tag ) )
                        {
                            ListTag.Add( Tag );
                        }
                    }
                }
            }
        }

        // Normalizes each tag by removing spaces and '#', then repeatedly cutting the first [...]
        // span. For example, "#Lv [x] 10" becomes "Lv[x]10" and then "Lv10". A tag lacking either
        // bracket is kept after the first two steps.
        for( int i = 0; i < ListTag.Count; ++i )
        {
            ListTag[ i ] = ListTag[ i ].Replace( " ", string.Empty );
            ListTag[ i ] = ListTag[ i ].Replace( "#", string.Empty );
            int start = ListTag[ i ].IndexOf( "[", 0 );
            int end = ListTag[ i ].IndexOf( "]", 0 );
            if( end == -1 || start == -1 )
            {
                continue;
            }
            while( start != -1 && end != -1 )
            {
                ListTag[ i ] = ListTag[ i ].Remove( start, end - start + 1 );
                start = ListTag[ i ].IndexOf( "[", 0 );
                end = ListTag[ i ].IndexOf( "]", 0 );
            }
        }

        return ListTag;
    }

    /// <summary>
    /// Shows up to three open contents in OpenContentIcon and sets the row and more-marker flags
    /// from the full count. For example, four entries fill three slots and set IsOpenContentMore.
    /// </summary>
    private void UpdateOpenContent()
    {
        for( int i = 0; i < OpenContents.Count; ++i )
        {
            if( i < 3 )
            {
                OpenContentIcon[ i ].SetItem( OpenContents[ i ].ID, OpenContents[ i ].Type, null );
            }
            else
            {
                break;
            }
        }
        CDTimelineWrite.Get.IsOpenContent = ( OpenContents.Count != 0 );
        CDTimelineWrite.Get.IsOpenContentMore = ( OpenContents.Count > 3 );
    }

    /// <summary>
    /// Treats the placeholder message as empty and also clears it from the label in place. The text
    /// is returned unchanged if it has any non-space character, and otherwise an empty string is
    /// returned. For example, "  " gives "", and "hi there" is returned with its space.
    /// </summary>
    private string GetContent()
    {
        if( GameFeed == Ref_GameFeed.SHARE )
        {
            laContent.text = laContent.text.Equals( RsString.Get( Ref_UIString.Dsc_today_message ) ) ? string.Empty : laContent.text;
            var str = laContent.text.Replace( " ", string.Empty );
            return ( str.Length > 0 ) ? laContent.text : str;
        }

        laGameFeedContent.text = laGameFeedContent.text.Equals( RsString.Get( Ref_UIString.Dsc_today_message ) ) ? string.Empty : laGameFeedContent.text;
        var tempStr = laGameFeedContent.text.Replace( " ", string.Empty );
        return ( tempStr.Length > 0 ) ? laGameFeedContent.text : tempStr;
    }

    /// <summary>
    /// Submits the post. Plain user articles go out directly and close the window. Game-feed and
    /// share posts log a summary, build the article and send it through WriteGameFeedReq.
    /// </summary>
    public void OnClickWriteGameFeedArticle()
    {
        if( !bWriteEnable )
            return;
        bWriteEnable = false;

        // Only SetWriteUserArticle produces this combination. SHARE also sets IsWrite but keeps
        // IsGameFeed true, so it takes the else branch.
        if( true == CDTimelineWrite.Get.IsWrite && false == CDTimelineWrite.Get.IsGameFeed )
        {
            RsPlatformMgr.Get.Write_SummaryLog( RsPlatformMgr.eSummaryLog.timeline_write );

            WriteUserArticleReq ArticleReq = new WriteUserArticleReq();
            ArticleReq.nickname = RsGlobalUserMgr.Get.MyData.Profile.NickName;
            ArticleReq.level = RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel;
            ArticleReq.content = laContent.text.Equals( RsString.Get( Ref_UIString.Dsc_today_message ) ) ? string.Empty : laContent.text;

            ArticleReq.openLevel = Toggleopenlevel.value ? Article.OPEN_LEVEL_FRIEND : Article.OPEN_LEVEL_PUBLIC;
            ArticleReq.lang = "ko";

            // An empty body, a body of only spaces, or a banned word cancels quietly, and each
            // case re-arms the submit guard.
            if( string.IsNullOrEmpty( ArticleReq.content ) )
            {
                bWriteEnable = true;
                return;
            }

            string temp = ArticleReq.content.Replace( " ", string.Empty );
            if( temp.Length == 0 )
            {
                bWriteEnable = true;
                return;
            }
            
            if( RsNGWordMgr.Get.IsContainNGWord( ArticleReq.content ) )
            {
                bWriteEnable = true;
                return;
            }
            
            RsTask.Get.Request( RsRequest._Timeline_WriteUserArticle( ArticleReq ) );

            CloseWindow();
        }
        else
        {
            // The log event is chosen from the context's feed type. A SHARE post also logs the
            // share with the original author's id.
            switch( CDTimelineWrite.Get.GameFeed )
            {
                case ( Int32 )Ref_GameFeed.LEVELUP:
                    RsPlatformMgr.Get.Write_SummaryLog( RsPlatformMgr.eSummaryLog.gameFeed_LEVELUP );
                    break;
                case ( Int32 )Ref_GameFeed.ZONEOPEN:
                    RsPlatformMgr.Get.Write_SummaryLog( RsPlatformMgr.eSummaryLog.gameFeed_ZONEOPEN );
                    break;
                case ( Int32 )Ref_GameFeed.UPGRADE:
                    RsPlatformMgr.Get.Write_SummaryLog( RsPlatformMgr.eSummaryLog.gameFeed_UPGRADE );
                    break;
                case ( Int32 )Ref_GameFeed.CRAFT:
                    RsPlatformMgr.Get.Write_SummaryLog( RsPlatformMgr.eSummaryLog.gameFeed_CRAFT );
                    break;
                case ( Int32 )Ref_GameFeed.DYE:
                    RsPlatformMgr.Get.Write_SummaryLog( RsPlatformMgr.eSummaryLog.gameFeed_DYE );
                    break;
                case ( Int32 )Ref_GameFeed.REQUEST:
                    RsPlatformMgr.Get.Write_SummaryLog( RsPlatformMgr.eSummaryLog.gameFeed_REQUEST );
                    break;
                case ( Int32 )Ref_GameFeed.MARKET:
                    RsPlatformMgr.Get.Write_SummaryLog( RsPlatformMgr.eSummaryLog.gameFeed_MARKET );
                    break;
                case ( Int32 )Ref_GameFeed.ACHIEVEMENT:
                    RsPlatformMgr.Get.Write_SummaryLog( RsPlatformMgr.eSummaryLog.gameFeed_ACHIEVEMENT );
                    break;
                case ( Int32 )Ref_GameFeed.AVATAR:
                    RsPlatformMgr.Get.Write_SummaryLog( RsPlatformMgr.eSummaryLog.gameFeed_AVATAR );
                    break;
                case ( Int32 )Ref_GameFeed.FIELD:
                    RsPlatformMgr.Get.Write_SummaryLog( RsPlatformMgr.eSummaryLog.gameFeed_FIELD );
                    break;
                case ( Int32 )Ref_GameFeed.FOOD:
                    RsPlatformMgr.Get.Write_SummaryLog( RsPlatformMgr.eSummaryLog.gameFeed_FOOD );
                    break;
                case ( Int32 )Ref_GameFeed.FORTUNE:
                    RsPlatformMgr.Get.Write_SummaryLog( RsPlatformMgr.eSummaryLog.gameFeed_FORTUNE );
                    break;
                case ( Int32 )Ref_GameFeed.LUCKYBOX:
                    RsPlatformMgr.Get.Write_SummaryLog( RsPlatformMgr.eSummaryLog.gameFeed_LUCKYBOX );
                    break;
                case ( Int32 )Ref_GameFeed.BOX:
                    RsPlatformMgr.Get.Write_SummaryLog( RsPlatformMgr.eSummaryLog.gameFeed_BOX );
                    break;
                case ( Int32 )Ref_GameFeed.CHATCHANNEL:
                    RsPlatformMgr.Get.Write_SummaryLog( RsPlatformMgr.eSummaryLog.gameFeed_CHATCHANNEL );
					RsPlatformMgr.Get.Write_SummaryLog( RsPlatformMgr.eSummaryLog.timeline_inviteToSquare );
                    break;
                case ( Int32 )Ref_GameFeed.SHARE:
                    RsPlatformMgr.Get.Write_SummaryLog( RsPlatformMgr.eSummaryLog.gameFeed_SHARE );
					RsPlatformMgr.Get.Write_SummaryLog( RsPlatformMgr.eSummaryLog.timeline_share, ArticleShareAuthorId );
                    break;
            }

            WriteGameFeedArticle Article = new WriteGameFeedArticle();
            Article.authorId = RsGlobalUserMgr.Get.MyData.Profile.UserID;
            Article.nickname = RsGlobalUserMgr.Get.MyData.Profile.NickName;
            Article.level = RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel;
            // The game-feed path takes the body from GetContent, which may be empty.
            Article.content = GetContent();
            Article.imageUrl = string.Empty;
            Article.thumbnailUrl = string.Empty;
            Article.openLevel = Toggleopenlevel.value ? ZenteDex.Network.Article.OPEN_LEVEL_FRIEND : ZenteDex.Network.Article.OPEN_LEVEL_PUBLIC;
            // The article type comes from the context, which is SHARE for shares. The tags and
            // value2 come from the GameFeed field.
            Article.type = CDTimelineWrite.Get.GameFeed;
            Article.tag = GetTag();

            Article.value1 = Value1;
            Article.value2 = GetGameFeedValue();

            // A banned word aborts after the article is built but before the wait window appears.
            if( RsNGWordMgr.Get.IsContainNGWord( Article.content ) )
            {
                bWriteEnable = true;
                return;
            }

            RsUIGlobalCommon.Get.SetActivePacketWaitWindow( eRsLock.CheckOnce, true, false );
            StartCoroutine( WriteGameFeedReq( Article ) );
        }
    }

    /// <summary>
    /// Finishes a game-feed submit as a coroutine so the field photo can be uploaded first. It then
    /// starts the article request and runs a collection.
    /// </summary>
    IEnumerator WriteGameFeedReq( WriteGameFeedArticle Article )
    {
        // Only the Valrinor network uploads the field photo. On other networks the article goes out
        // with empty image and thumbnail URLs.
        if( RsNetwork.Kind == eRsNetworkKind.Valrinor )
        {
            if( GameFeed == Ref_GameFeed.FIELD )
            {
                // Waits five end-of-frames before attaching the saved file names.
                yield return new WaitForEndOfFrame();
                yield return new WaitForEndOfFrame();
                yield return new WaitForEndOfFrame();
                yield return new WaitForEndOfFrame();
                yield return new WaitForEndOfFrame();

                // imageUrl and thumbnailUrl are set to the bare generated file names. Co_PostImage
                // then uploads both by those names before the article request.
                Article.imageUrl = SaveFileName;
                Article.thumbnailUrl = SaveThumbnailFileName;

                if( RsNetwork.Kind == eRsNetworkKind.Valrinor )
                {
                    List<string> UploadingeNames = new List<string>();
                    UploadingeNames.Add( SaveFileName );
                    UploadingeNames.Add( SaveThumbnailFileName );

                    yield return RsAWSMgr.Get.Co_PostImage( SaveFileName, SaveThumbnailFileName );
                }
            }
        }
        RsTask.StartCoroutine( RsRequest._Timeline_WriteGameFeedArticle( Article ) );
        GC.Collect();
        yield return null;
    }

    /// <summary>
    /// Shows the capture render widget and waits until the frame has finished drawing. It then
    /// grabs the GetCropRect region from the render camera, hides the widget again and shows the
    /// grab in FieldTexture.
    /// </summary>
    IEnumerator ImageCopy()
    {
        ImgCaptureRender.gameObject.SetActive( true );
        yield return new WaitForEndOfFrame();

        Rect Source = GetCropRect();
        Texture2D newTex = RsUIRenderCamMgr.Get.GetRenderTexture( Source );

        ImgCaptureRender.gameObject.SetActive( false );
        FieldTexture.mainTexture = newTex;
        yield return null;
    }

    /// <summary>
    /// Returns a centered square as wide as the screen. For example, a 1080×1920 screen gives (0,
    /// 420, 1080, 1080), since (1920 − 1080) / 2 = 420.
    /// </summary>
    Rect GetCropRect()
    {
        Texture2D oriTexture = ( Texture2D )ImgCaptureRender.mainTexture;
        int x = 0;
        int y = 0;
        int width = oriTexture.width;
        int height = oriTexture.height;

        width = Screen.width;
        height = Screen.height;

        int newY = ( height - width ) / 2;

        int nheight = width;
        int nwidth = width;
        return new Rect( x, newY, nwidth, nheight );
    }

    /// <summary>
    /// Copies the largest centered square into a new RGB24 texture owned by the caller. For
    /// example, 1820×1024 gives x = (1820 − 1024) / 2 = 398, a 1024×1024 square, and y = 0.
    /// </summary>
    Texture2D ImageCrop( Texture2D texture )
    {
        Texture2D oriTexture = texture;
        int x = 0;
        int y = 0;

        if( oriTexture.height > oriTexture.width )
        {
            y = ( oriTexture.height - oriTexture.width ) / 2;
        }
        else
        {
            x = ( oriTexture.width - oriTexture.height ) / 2;
        }

        int width = Mathf.Min( oriTexture.width, oriTexture.height );
        int height = Mathf.Min( oriTexture.width, oriTexture.height );

        Color[] oriPixels = oriTexture.GetPixels( x, y, width, height );

        Texture2D newTex = new Texture2D( width, height, TextureFormat.RGB24, false );
        newTex.SetPixels( 0, 0, width, height, oriPixels, 0 );
        newTex.Apply();
        oriPixels = null;
        return newTex;
    }
    

    /// <summary>
    /// Chooses what is sent as value2. Listed pass-through kinds send Value2. REQUEST rebuilds its
    /// payload from the item id and context values, and the four open-content kinds serialize
    /// OpenContents. FOOD, FIELD, SHARE and any unlisted kind send null.
    /// </summary>
    private string GetGameFeedValue()
    {
        string jsonString = null;
        switch( GameFeed )
        {
            case Ref_GameFeed.DYE:
            case Ref_GameFeed.MARKET:
            case Ref_GameFeed.ACHIEVEMENT:
            case Ref_GameFeed.AVATAR:
            case Ref_GameFeed.LUCKYBOX:
            case Ref_GameFeed.CHATCHANNEL:
            case Ref_GameFeed.BOX:
                jsonString = Value2;
                break;
            case Ref_GameFeed.REQUEST:
                GameFeed_Request reqData = new GameFeed_Request();
                reqData.ItemID = mItemID;
                reqData.ItemCount = CDTimelineWrite.Get.Request_Status;
                reqData.ItemPrictValue = CDTimelineWrite.Get.Request_RewardValue;
                jsonString = reqData.ToJson();
                break;
            case Ref_GameFeed.LEVELUP:
            case Ref_GameFeed.ZONEOPEN:
            case Ref_GameFeed.UPGRADE:
            case Ref_GameFeed.CRAFT:
                GameFeed_OpenContent openData = new GameFeed_OpenContent();
                openData.ContentInfoList = OpenContents;
                jsonString = openData.ToJson();
                break;
        }
        return jsonString;
    }

    /// <summary>
    /// Replaces newlines with spaces in the main input only, whichever label raised the event. The
    /// remaining count is the limit minus the label's length, clamped at 0. For example, a limit of
    /// 200 with 250 characters gives 0.
    /// </summary>
    public void OnChangeInput( UILabel label )
    {
        InputContent.value = InputContent.value.Replace( "\n", " " );
        CDTimelineWrite.Get.RemainText = Mathf.Max( 0, RsServerConstants.Get.TIMELINE_BODY_TEXT_MAX - label.text.Length );
        this.EventExecuteUpdateInfo();
    }

    /// <summary>
    /// Asks for confirmation when RemainText is below GUESTBOOK_BODY_TEXT_MAX. Otherwise the window
    /// closes at once, and Cancel keeps it open.
    /// </summary>
    public void OnClickClose()
    {
        if( CDTimelineWrite.Get.RemainText < RsServerConstants.Get.GUESTBOOK_BODY_TEXT_MAX )
        {
            RsString.MsgBox( Ref_MessageBox.Timeline_Close_Ask, delegate ( RsUIMessageBox msgBox, Type_MessageBoxResult result )
            {
                if( result == Type_MessageBoxResult.OK )
                {
                    CloseWindow();
                }
                else if( result == Type_MessageBoxResult.Cancel )
                {
                    // 없음. s
                }
            } );
        }
        else
        {
            CloseWindow();
        }
    }

    /// <summary>
    /// Builds the name from the hash of the user id followed by a new GUID. Callers add the .jpg
    /// and _thumb.jpg suffixes.
    /// </summary>
    private string MakeUniqueFileName()
    {
        return string.Format( "{0}{1}", RsNetwork.Get.UserID.GetHashCode().ToString(), Guid.NewGuid().ToString() );
    }

    /// <summary>
    /// Scales the height to match the target width. For example, 1820×1024 scaled to width 512
    /// gives 288.
    /// </summary>
    private int GetRateHeight( int oriW, int oriH, int targetWidth )
    {
        return ( int )( targetWidth / ( float )oriW * oriH );
    }

    /// <summary>
    /// Scales the width to match the target height. For example, 1920×1080 scaled to height 1024
    /// gives 1820.
    /// </summary>
    private int GetRateWidth( int oriW, int oriH, int targetHeight )
    {
        return ( int )( targetHeight / ( float )oriH * oriW );
    }

    /// <summary>
    /// Unity calls this on quit, so the temp photos are removed even if the window never hides.
    /// </summary>
    public void OnApplicationQuit()
    {
        DeleteTempImage();
    }

    /// <summary>
    /// Detaches textures from both widgets, destroys the two owned textures and runs unload and
    /// collection only if one existed. It then deletes both temp JPEGs. File.Exists returns false
    /// for a null path, so nothing is deleted before a capture has set the paths.
    /// </summary>
    private void DeleteTempImage()
    {
        if( null != FieldTexture.mainTexture )
        {
            FieldTexture.mainTexture = null;
        }

        if( null != ImgCaptureRender.mainTexture )
        {
            ImgCaptureRender.mainTexture = null;
        }

        var isNeedGC = false;
        if( null != FieldCropTexture2d )
        {
            RsUtil.DestroyTexture( ref FieldCropTexture2d, false );
            isNeedGC = true;
        }

        if( null != FieldCaptureTexture2d )
        {
            RsUtil.DestroyTexture( ref FieldCaptureTexture2d, false );
            isNeedGC = true;
        }

        if( true == isNeedGC )
        {
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }

        if( System.IO.File.Exists( SavePath ) )
        {
            System.IO.File.Delete( SavePath );
        }

        if( System.IO.File.Exists( SaveThumbnailPath ) )
        {
            System.IO.File.Delete( SaveThumbnailPath );
        }
    }

    /// <summary>
    /// Outside a share, the preview shows the local full-size capture, if one exists. For a share,
    /// it opens the shared article's image URL instead.
    /// </summary>
    public void OnClickPreview()
    {
        if( GameFeed != Ref_GameFeed.SHARE )
        {
            Texture2D captureTex = GetCaptureImage();
            if( null != captureTex )
            {
                RsUIMode.WindowTimelineCapturePreview.SetFieldImage( captureTex );
            }
        }
        else
        {
            RsUIMode.WindowTimelineCapturePreview.SetPreviewWindow( ArticleShareImageUrl );
        }
    }
}
