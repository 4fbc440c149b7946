/*
 * Declares the static state behind RsRequest's request/response handling: one public constant and
 * a long run of private static fields, grouped into regions labelled by request and response
 * identifiers. Most fields are handler slots of RsValrinorEvent<T, EventArgs> or RsCommandEvent<T,
 * EventArgs>, where T is a response type, and many regions pair one of each for the same request.
 * A few fields are Action callbacks that take an RsUIMessageBox and a Type_MessageBoxResult, and a
 * few are plain context values such as ids, keys, indexes and flags. No methods are declared
 * alongside them, so until something assigns them the string, list and Action fields are null, the
 * numeric ones are 0, the bools are false, and the rest hold their type's default value. Because
 * the class is static, each field is one process-wide value, so a later assignment replaces an
 * earlier one; this is why several response types are given more than one separate slot.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;

using Facebook.Unity;


using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameData;


public static partial class RsRequest
{
    /// <summary>
    /// This is the only public member in the class body; every other field has no access modifier
    /// and so is private. As a const float, its value is copied into each use at compile time, so
    /// assemblies that read it keep the old value until they are rebuilt. The name gives no unit
    /// for the duration.
    /// </summary>
    public const float WaitExtraData_MaxDuration = 3.0f;

    #region REQ_FRIEND_REQ_SIGNUP, RES_REQUEST_SIGNUP
    /// <summary>
    /// Context for the friend request signup pair named by the region: the request id in use, null
    /// until assigned. Because it is static, only one id is held at a time, and a second assignment
    /// replaces the first for any code that reads it afterwards.
    /// </summary>
    static string CurrentUserRequestId;
    /// <summary>
    /// Companion to CurrentUserRequestId: the slot data for the same friend request, typed by a
    /// nested RsUILayoutRequestFriendSlot type. The two are separate statics, so nothing in their
    /// declarations keeps them in step; the code that assigns them must do that.
    /// </summary>
    static RsUILayoutRequestFriendSlot.RequestFriendSlotData CurrentFriendData;
    #endregion

    #region REQ_FRIEND_REQ_CANCEL, RES_REQUEST_GIVEUP
    #endregion

    #region REQ_FRIEND_REQ_ALRETRY, RES_REQUEST_PASS_WAIT_TIME
    #endregion

    #region REQ_REQUEST_LIST, RES_REQUEST_LIST
    #endregion

    #region REQ_FRIEND_REQ_ACCEPT, RES_REQUEST_ACCEPT
    #endregion

    #region REQ_FRIEND_REQ_CHANGE_CNT_LIST, RES_REQUEST_LIST
    #endregion

    #region REQ_FRIEND_REQ_MAIN, RES_REQUEST_RECEIVE
    #endregion

    #region REQ_FRIEND_REQ_ACTIVE_TIMER, RES_REQUEST_PASS_WAIT_TIME
    #endregion

    #region REQ_MARKET_LIST, RES_MARKET_MY_LIST
    #endregion

    #region REQ_MARKET_ADD, RES_MARKET_SIGNUP
    /// <summary>
    /// Market sale registration context: the sale id, null until assigned, meant to describe the
    /// same registration as CurrentSale below.
    /// </summary>
    static string CurrentSaleId;
    /// <summary>
    /// The sale object that goes with the id in CurrentSaleId. It starts at its type's default
    /// value, and, like the id, only one is held process-wide.
    /// </summary>
    static UserMarketSale CurrentSale;
    #endregion

    #region REQ_MARKET_CANCEL, RES_MARKET_CANCEL
    #endregion

    #region REQ_MARKET_SELLING_LIST, RES_MARKET_PRODUCT_DETAIL
    #endregion

    #region REQ_MARKET_BUYING_LIST, RES_MARKET_PRODUCT_DETAIL
    #endregion

    #region REQ_MARKET_PURCHASE, RES_MARKET_PURCHASE
    #endregion

    #region REQ_MARKET_RECEIVE_REWARD, RES_MARKET_RECEIVE_REWARD
    #endregion

    #region REQ_MARKET_OPEN_SLOT, RES_MARKET_OPEN_SLOT
    #endregion

    #region REQ_MARKET_PRODUCT_LIST, RES_MARKET_PRODUCT_LIST
    /// <summary>
    /// Market product list context: a List&lt;int&gt;, null until assigned. A List is a reference
    /// type, so any change made to the list through another reference is also seen through this
    /// field.
    /// </summary>
    static List<int> CurrentSummaryList;
    /// <summary>
    /// Search text for the same product list query, null until assigned. It sits beside
    /// CurrentSummaryList so that the two together describe one search.
    /// </summary>
    static string CurrentSearchText;
    #endregion

    #region REQ_BLOCKFRIEND_LIST, RES_BLOCKFRIEND_LIST
    #endregion

    #region REQ_VISIT_USER, RES_VISIT_USER
    #endregion

    #region REQ_VISIT_HEART_ACQUIRE, RES_VISIT_HEART_ACQUIRE
    #endregion

    #region REQ_EATFOOD, RES_EATFOOD
    /// <summary>
    /// Eat-food context: the field object's unique key. This long reads 0 until assigned, so this
    /// field alone cannot tell a real key of 0 from a key that was never set.
    /// </summary>
    static long ResEatFood_FieldObject_UniqueKey;
    /// <summary>
    /// A second key for the same field object, the client key, kept separate from the unique key;
    /// both are longs that start at 0.
    /// </summary>
    static long ResEatFood_FieldObject_ClientKey;
    /// <summary>
    /// Balloon icon type for the eat-food flow; it holds Ref_BalloonIconType's default value until
    /// assigned.
    /// </summary>
    static Ref_BalloonIconType ResEatFood_BalloonIconType;
    #endregion

    #region REQ_PUTAWAYPLATE, RES_PUTAWAYPLATE
    /// <summary>
    /// Put-away-plate context: one field object unique key, 0 until assigned. It is a different
    /// field from ResEatFood_FieldObject_UniqueKey, so the eat-food and put-away flows do not share
    /// a key.
    /// </summary>
    static long ResPutAwayPlate_FieldObject_UniqueKey;
    #endregion

    #region REQ_SETFOODPASSWORD, RES_SETFOODPASSWORD
    #endregion

    #region REQ_RELEASEFOODPASSWORD, RES_RELEASEFOODPASSWORD
    #endregion

    #region REQ_PROFILE_UPDATE, RES_PROFILE_UPDATE
    #endregion

    #region REQ_GET_USER_PROFILE, RES_GET_USER_PROFILE
    #endregion

    #region REQ_PROFILE_EDIT_INFO, RES_PROFILE_EDIT_INFO
    #endregion

    #region REQ_PROFILE_EDIT_MESSAGE, RES_PROFILE_EDIT_MESSAGE
    #endregion

    #region REQ_PROFILE_EDIT_FRIEND, RES_PROFILE_EDIT_FRIEND
    /// <summary>
    /// Friend profile edit context: the edit state, typed by eEditState nested in
    /// REQ_PROFILE_EDIT_FRIEND, so it holds that type's default value until assigned.
    /// </summary>
    static REQ_PROFILE_EDIT_FRIEND.eEditState CurrentEditState;
    /// <summary>
    /// Id of the player that the friend edit targets, null until assigned.
    /// </summary>
    static string CurrentPlayerId;
    /// <summary>
    /// Nickname of that same player, kept next to CurrentPlayerId so that both describe one target.
    /// </summary>
    static string CurrentPlayerNickname;
    #endregion

    #region REQ_CHANGE_PROFILE_URL, RES_CHANGE_PROFILE_URL
    /// <summary>
    /// Profile URL change context: an int index that is 0 until assigned, so an index of 0 and an
    /// unset value look the same.
    /// </summary>
    static int CurrentProfileIdx;
    #endregion

    #region REQ_SET_MAINPROFILE_IDX, RES_SET_MAINPROFILE_IDX
    /// <summary>
    /// Flag for the set-main-profile flow. It is false until assigned, so any read made before an
    /// assignment takes the false case.
    /// </summary>
    static bool IsSetMainProfileUrl;
    #endregion

    #region REQ_DELETE_PROFILE_URL, RES_DELETE_PROFILE_URL
    #endregion

    #region REQ_INVEN_EXPAND, RES_INVEN_EXPAND
    #endregion

    #region REQ_INVEN_DRESSROOM, RES_INVEN_DRESSROOM
    #endregion

    #region REQ_OPEN_ZONE, RES_OPEN_ZONE
    #endregion

    #region REQ_FARMING_HARVEST, RES_FARMING_HARVEST
    #endregion

    #region REQ_FARMING_SELECT, RES_FARMING_SELECT
    #endregion

    #region REQ_FARMING_COMPLETE, RES_FARMING_COMPLETE
    #endregion

    #region REQ_USE_AMPOULE, RES_USE_AMPOULE
    #endregion

    #region REQ_TIMELINE_GET_ARTICLE_IDS, RES_TIMELINE_GET_ARTICLE_IDS
    #endregion

    #region REQ_TIMELINE_GET_ARTICLES, RES_TIMELINE_GET_ARTICLES
    #endregion

    #region REQ_TIMELINE_WRITE_ARTICLE, RES_TIMELINE_WRITE_ARTICLE
    #endregion

    #region REQ_TIMELINE_PREFER_ARTICLE, RES_TIMELINE_PREFER_ARTICLE
    #endregion

    #region REQ_TIMELINE_COMMENT_WRITE, RES_TIMELINE_COMMENT_WRITE
    #endregion

    #region REQ_TIMELINE_GET_COMMENTS, RES_TIMELINE_GET_COMMENTS
    #endregion

    #region REQ_ACHIEVEMENT_GETLIST, RES_GET_ACHIEVE
    #endregion

    #region REQ_ACHIEVEMENT_ACOMPLISH, RES_ACHEVE_ACOMPLISH
    #endregion

    #region REQ_ACHIEVEMENT_USETITLE, RES_ACHIEVEMENT_USETITLE
    #endregion

    #region REQ_LOGIN2, RES_LOGIN2
    /// <summary>
    /// Handler slot for the second login response, typed on Login2Res. It is a separate field from
    /// the Res_Login command slot below, so setting one does not touch the other.
    /// </summary>
    static RsValrinorEvent<Login2Res, EventArgs> Net_Login2_Valrinor;
    #endregion

    #region REQ_LOGIN, RES_LOGIN
    /// <summary>
    /// The Res_Login command event. Login has separate slots for each response form: Valrinor-style
    /// and command-style.
    /// </summary>
    static RsCommandEvent<Res_Login, EventArgs> Net_Login;
    #endregion

    #region REQ_LOGIN_EXTRA, RES_LOGIN_EXTRA
    static RsValrinorEvent<LoginExtraRes, EventArgs> Net_LoginExtra_Valrinor;
    /// <summary>
    /// Message box callback for the extra login flow: an Action that receives the RsUIMessageBox
    /// and the Type_MessageBoxResult chosen in it. It is null until assigned, and invoking a null
    /// Action directly throws NullReferenceException, so a call site must check it first or use
    /// ?.Invoke.
    /// </summary>
    static Action<RsUIMessageBox, ZenteDex.GameData.Type_MessageBoxResult> CBMsgBoxfromLoginExtra;
    #endregion

    #region REQ_RESET_DAILY_USER_GAME_DATA, RES_RESET_DAILY_USER_GAME_DATA
    /// <summary>
    /// Handler slot for the daily reset of user game data, typed on ResetDailyUserGameDataRes.
    /// </summary>
    static RsValrinorEvent<ResetDailyUserGameDataRes, EventArgs> Net_ResetDailyUserGameData_Valrinor;
    #endregion

    #region REQ_CREATE_USER, RES_CREATE_USER_v
    /// <summary>
    /// Reuses the Res_Login response type inside the create-user region. It is its own field,
    /// separate from Net_Login, so a create-user flow and a plain login each keep their own
    /// handler.
    /// </summary>
    static RsCommandEvent<Res_Login, EventArgs> Net_Login_CreateUser;
    #endregion

    #region REQ_CHECK_NICKNAME, RES_CHECK_NICKNAME
    static RsValrinorEvent<CheckNicknameRes, EventArgs> Net_CheckNickname_Valrinor;
    /// <summary>
    /// Message box callback for the nickname check, with the same Action shape as the other
    /// CBMsgBox fields. Each of those is a separate field, so storing a dialog callback for one
    /// flow does not replace another flow's callback.
    /// </summary>
    static Action<RsUIMessageBox, ZenteDex.GameData.Type_MessageBoxResult> CBMsgBoxfromCheckNickname;
    #endregion

    #region REQ_CREATE_USER, RES_CREATE_USER_v
    /// <summary>
    /// This region repeats the label of the earlier create-user region. This one holds the
    /// CreateUserRes slot, while the earlier one holds a Res_Login slot.
    /// </summary>
    static RsValrinorEvent<CreateUserRes, EventArgs> Net_CreateUser_Valrinor;
    /// <summary>
    /// Command-side slot for creating a user, typed on Res_CreateUser and paired with the
    /// CreateUserRes slot above.
    /// </summary>
    static RsCommandEvent<Res_CreateUser, EventArgs> Net_CreateUser;
    #endregion

    #region REQ_LINK_KAKAO_ACCOUNT, RES_LINK_KAKAO_ACCOUNT
    /// <summary>
    /// First of two account-link handler slots. Each is typed on its own response class, so the two
    /// link flows use different fields.
    /// </summary>
    static RsValrinorEvent<LinkKakaoAccountRes, EventArgs> Net_LinkKakaoAccount_Valrinor;
    #endregion

    #region REQ_LINK_WELVEVIO_ACCOUNT, RES_LINK_WELVEVIO_ACCOUNT
    static RsValrinorEvent<LinkWelvevioAccountRes, EventArgs> Net_LinkWelvevioAccount_Valrinor;
    #endregion

    #region REQ_GO_BACKGROUND, RES_GO_BACKGROUND
    /// <summary>
    /// Handler slot for the go-background response. It is a Valrinor slot even though its name
    /// lacks the _Valrinor suffix its neighbours carry, so search by type rather than by suffix
    /// when tracing Valrinor handlers.
    /// </summary>
    static RsValrinorEvent<GoBackgroundRes, EventArgs> Net_GoBackground;
    #endregion

    #region REQ_CONTINUOUS_BUY_GOODS, RES_CONTINUOUS_BUY_GOODS
    /// <summary>
    /// Continuous goods purchase: the Valrinor slot, typed on ContinuousBuyGoodsRes, is the first
    /// of four fields for this flow.
    /// </summary>
    static RsValrinorEvent<ContinuousBuyGoodsRes, EventArgs> Net_ContinuousBuyGoods_Valrinor;
    /// <summary>
    /// Command-side slot for the same purchase, typed on RES_CONTINUORUS_GOODS_BUY.
    /// </summary>
    static RsCommandEvent<RES_CONTINUORUS_GOODS_BUY, EventArgs> Net_ContinuousBuyGoods;
    /// <summary>
    /// A follow-up step held as an RsTask_Base.Enumerator_Func, named for the continue
    /// confirmation; it holds that type's default value until assigned.
    /// </summary>
    static RsTask_Base.Enumerator_Func PostAction_ContinuousBuyGoods_ContinueConfirmRes;
    /// <summary>
    /// A second follow-up of the same type, named for the blacklist confirmation. It is kept apart
    /// from the continue step so that the two confirmations can carry different steps.
    /// </summary>
    static RsTask_Base.Enumerator_Func PostAction_ContinuousBuyGoods_BlacklistConfirmRes;
    #endregion

    #region REQ_BUY_CASH_GOODS, RES_BUY_CASH_GOODS
    /// <summary>
    /// Handler slot for the cash goods purchase, typed on BuyCashGoodsRes. Unlike the plain goods
    /// purchase below, its region has no command-side slot.
    /// </summary>
    static RsValrinorEvent<BuyCashGoodsRes, EventArgs> Net_BuyCashGoods_Valrinor;
    #endregion

    #region REQ_BUY_GOODS, RES_BUY_GOODS
    /// <summary>
    /// Plain goods purchase: this Valrinor slot is paired with the RES_GOODS_BUY command slot on
    /// the next line.
    /// </summary>
    static RsValrinorEvent<BuyGoodsRes, EventArgs> Net_BuyGoods_Valrinor;
    static RsCommandEvent<RES_GOODS_BUY, EventArgs> Net_BuyGoods;
    #endregion

    #region REQ_GET_GOODS_DISCOUNT_RATE, RES_GET_GOODS_DISCOUNT_RATE
    /// <summary>
    /// Handler slot for the goods discount rate lookup, typed on GetGoodsDiscountRateRes.
    /// </summary>
    static RsValrinorEvent<GetGoodsDiscountRateRes, EventArgs> Net_GetGoodsDiscountRate_Valrinor;
    #endregion

    #region REQ_BUY_SETGOODS, RES_BUY_SETGOODS
    /// <summary>
    /// Set goods purchase: the Valrinor slot is typed on BuySetGoodsRes and paired with the
    /// RES_SETGOODS_BUY command slot.
    /// </summary>
    static RsValrinorEvent<BuySetGoodsRes, EventArgs> Net_BuySetGoods_Valrinor;
    static RsCommandEvent<RES_SETGOODS_BUY, EventArgs> Net_BuySetGoods;
    #endregion

    #region REQ_GET_SETGOODS_V2, RES_GET_SETGOODS_V2
    /// <summary>
    /// First of three slots that share the GetSetGoodsRes type. Because they are separate fields, a
    /// handler stored in one for a plain set goods request is not replaced when another is stored
    /// for the sale or list request.
    /// </summary>
    static RsValrinorEvent<GetSetGoodsRes, EventArgs> Net_GetSetGoods_Valrinor;
    /// <summary>
    /// Second GetSetGoodsRes slot, named for sale set goods.
    /// </summary>
    static RsValrinorEvent<GetSetGoodsRes, EventArgs> Net_GetSaleSetGoods_Valrinor;
    /// <summary>
    /// Third GetSetGoodsRes slot, named for the list request and paired with the Res_GetSetGoods
    /// command slot below.
    /// </summary>
    static RsValrinorEvent<GetSetGoodsRes, EventArgs> Net_GetSetGoodsList_Valrinor;
    static RsCommandEvent<Res_GetSetGoods, EventArgs> Net_GetSetGoodsList;
    #endregion

    #region REQ_GET_SEASON_SHOP_SET, RES_GET_SEASON_SHOP_SET
    /// <summary>
    /// Season shop set lookup: the single-request slot, typed on GetSeasonShopSetRes.
    /// </summary>
    static RsValrinorEvent<GetSeasonShopSetRes, EventArgs> Net_GetSeasonShopSet_Valrinor;
    /// <summary>
    /// A second slot of the same response type as Net_GetSeasonShopSet_Valrinor, kept apart so list
    /// and single requests do not collide.
    /// </summary>
    static RsValrinorEvent<GetSeasonShopSetRes, EventArgs> Net_GetSeasonShopSetList_Valrinor;
    #endregion

    #region REQ_BUY_SEASON_SHOP_SET_ITMES, RES_BUY_SEASON_SHOP_SET_ITMES
    /// <summary>
    /// Season shop item purchase: the Valrinor slot is typed on BuySeasonShopSetItemsRes and paired
    /// with the RES_SEASONGOODS_BUY command slot.
    /// </summary>
    static RsValrinorEvent<BuySeasonShopSetItemsRes, EventArgs> Net_BuySeasonShopSetItems_Valrinor;
    static RsCommandEvent<RES_SEASONGOODS_BUY, EventArgs> Net_BuySeasonShopSetItems;
    #endregion

    #region REQ_GET_NPCSHOP_GOODS, RES_GET_NPCSHOP_GOODS
    /// <summary>
    /// NPC shop goods lookup: the Valrinor slot is typed on GetNpcShopGoodsRes, with the
    /// RES_GOODS_NPCSHOP command slot beside it.
    /// </summary>
    static RsValrinorEvent<GetNpcShopGoodsRes, EventArgs> Net_GetNpcShopGoods_Valrinor;
    static RsCommandEvent<RES_GOODS_NPCSHOP, EventArgs> Net_GetNpcShopGoodsList;
    #endregion

    #region REQ_SET_STOCK_TIME_OF_NPCSHOP, RES_SET_STOCK_TIME_OF_NPCSHOP
    /// <summary>
    /// NPC shop stock time: the Valrinor slot is typed on SetStockTimeOfNpcShopRes and paired with
    /// a command slot typed on RES_GOODS_PASS_STOCKTIME.
    /// </summary>
    static RsValrinorEvent<SetStockTimeOfNpcShopRes, EventArgs> Net_SetStockTimeOfNpcShop_Valrinor;
    static RsCommandEvent<RES_GOODS_PASS_STOCKTIME, EventArgs> Net_SetStockTimeOfNpcShopList;
    #endregion

    #region REQ_GET_SQUARE_REQUESTS, RES_GET_SQUARE_REQUESTS
    /// <summary>
    /// Handler slot for square requests, typed on GetSquareRequestsRes.
    /// </summary>
    static RsValrinorEvent<GetSquareRequestsRes, EventArgs> Net_GetSquareRequests_Valrinor;
    #endregion

    #region REQ_GET_MY_REQUESTS, RES_GET_MY_REQUESTS
    /// <summary>
    /// First of five fields typed on GetMyRequestsRes, each in its own region. Because they are
    /// separate fields, a handler stored for one caller stays in place when another caller stores
    /// its own.
    /// </summary>
    static RsValrinorEvent<GetMyRequestsRes, EventArgs> Net_GetMyRequests_Valrinor;
    /// <summary>
    /// Command slot for the request board list, typed on RES_REQUEST_LIST.
    /// </summary>
    static RsCommandEvent<RES_REQUEST_LIST, EventArgs> Net_GetMyRequestBoardList;
    #endregion

    #region REQ_REGISTER_USER_PLAYER_REQUEST, RES_REGISTER_USER_PLAYER_REQUEST
    /// <summary>
    /// Player request registration: the Valrinor slot is typed on RegisterUserPlayerRequestRes and
    /// paired with a command slot typed on RES_REQUEST_SIGNUP under a different name,
    /// Net_SendPlayerRequest.
    /// </summary>
    static RsValrinorEvent<RegisterUserPlayerRequestRes, EventArgs> Net_RegisterUserPlayerRequest_Valrinor;
    static RsCommandEvent<RES_REQUEST_SIGNUP, EventArgs> Net_SendPlayerRequest;
    #endregion

    #region REQ_ACCOMPLISH_USER_NPC_REQUEST, RES_ACCOMPLISH_USER_NPC_REQUEST
    /// <summary>
    /// Handler slot for completing an NPC request, typed on AccomplishUserNpcRequestRes.
    /// </summary>
    static RsValrinorEvent<AccomplishUserNpcRequestRes, EventArgs> Net_AccomplishUserNpcRequest_Valrinor;
    #endregion

    #region REQ_ACCOMPLISH_USER_PLAYER_REQUEST, RES_ACCOMPLISH_USER_PLAYER_REQUEST
    /// <summary>
    /// Player request completion uses three slots: this one, typed on
    /// AccomplishUserPlayerRequestRes; one typed on GetMyRequestsRes; and a command slot typed on
    /// RES_REQUEST_ACCEPT.
    /// </summary>
    static RsValrinorEvent<AccomplishUserPlayerRequestRes, EventArgs> Net_AccomplishUserPlayerRequest_Valrinor;
    /// <summary>
    /// A GetMyRequestsRes slot inside the completion region, named for the selected player request
    /// and distinct from the other fields of that type.
    /// </summary>
    static RsValrinorEvent<GetMyRequestsRes, EventArgs> Net_AccomplishUserSelectedPlayerRequest_Valrinor;
    static RsCommandEvent<RES_REQUEST_ACCEPT, EventArgs> Net_AccomplishUserPlayerRequest;
    #endregion

    #region REQ_GIVEUP_USER_NPC_REQUEST, RES_GIVEUP_USER_NPC_REQUEST
    /// <summary>
    /// Give-up and cancel each get their own slot and response type: the NPC give-up is here, and
    /// the player give-up and player cancel are in the next two regions.
    /// </summary>
    static RsValrinorEvent<GiveUpUserNpcRequestRes, EventArgs> Net_GiveUpUserNpcRequest_Valrinor;
    #endregion

    #region REQ_GIVEUP_USER_PLAYER_REQUEST, RES_GIVEUP_USER_PLAYER_REQUEST
    static RsValrinorEvent<GiveUpUserPlayerRequestRes, EventArgs> Net_GiveUpUserPlayerRequest_Valrinor;
    #endregion

    #region REQ_CANCEL_USER_PLAYER_REQUEST, RES_CANCEL_USER_PLAYER_REQUEST
    static RsValrinorEvent<CancelUserPlayerRequestRes, EventArgs> Net_CancelUserPlayerRequest_Valrinor;
    #endregion

    #region REQ_GET_MY_REQUESTS, RES_GET_MY_REQUESTS
    /// <summary>
    /// A GetMyRequestsRes slot separate from Net_GetMyRequests_Valrinor, Net_GetMySquareRequests_Valrinor
    /// and the give-up refresh slot, so the callers do not replace one another.
    /// </summary>
    static RsValrinorEvent<GetMyRequestsRes, EventArgs> Net_GetMyRequestBoard_Valrinor;
    #endregion

    #region REQ_GET_PROFILE, RES_GET_PROFILE
    /// <summary>
    /// Handler slot for profile lookups, typed on GetProfileRes. A market slot of the same type is
    /// declared further down.
    /// </summary>
    static RsValrinorEvent<GetProfileRes, EventArgs> Net_GetProfile_Valrinor;
    #endregion

    #region REQ_GET_REQUEST_BOARD_MY_REQUEST, RES_GET_SQUARE_REQUESTS
    /// <summary>
    /// Another GetMyRequestsRes slot, named for the player's own square requests.
    /// </summary>
    static RsValrinorEvent<GetMyRequestsRes, EventArgs> Net_GetMySquareRequests_Valrinor;
    #endregion

    #region REQ_GIVEUP_ALL_REQUEST, RES_GIVEUP_ALL_REQUEST
    /// <summary>
    /// Give-up-all flow: the command slot, typed on RES_REQUEST_GIVEUP, is the first of three
    /// fields for it.
    /// </summary>
    static RsCommandEvent<RES_REQUEST_GIVEUP, EventArgs> Net_GiveUpAllRequest;
    /// <summary>
    /// Valrinor slot for the give-up-all response itself, typed on GiveUpAllRequestRes.
    /// </summary>
    static RsValrinorEvent<GiveUpAllRequestRes, EventArgs> Net_GiveUpAllRequest_Valrinor;
    /// <summary>
    /// A GetMyRequestsRes slot that belongs to the give-up-all flow, kept apart from the other
    /// GetMyRequestsRes fields.
    /// </summary>
    static RsValrinorEvent<GetMyRequestsRes, EventArgs> Net_GiveUpAllRequest_Valrinor_GetMyRequest;
    #endregion

    #region REQ_REQUEST_LIST, RES_REQUEST_LIST
    /// <summary>
    /// Handler slot typed on ResetUserNpcRequestRes, in a region labelled with the request list
    /// pair.
    /// </summary>
    static RsValrinorEvent<ResetUserNpcRequestRes, EventArgs> Net_ResetUserNpcRequest_Valrinor;
    #endregion

    #region REQ_RESET_USER_PLAYER_REQUEST, RES_RESET_USER_PLAYER_REQUEST
    /// <summary>
    /// Player request reset: the Valrinor slot is typed on ResetUserPlayerRequestRes and paired
    /// with a command slot typed on RES_REQUEST_PASS_WAIT_TIME.
    /// </summary>
    static RsValrinorEvent<ResetUserPlayerRequestRes, EventArgs> Net_ResetUserPlayerRequest_Valrinor;
    static RsCommandEvent<RES_REQUEST_PASS_WAIT_TIME, EventArgs> Net_ResetUserPlayerRequest;
    #endregion

    #region REQ_REQUEST_PASS_WAIT_TIME, RES_REQUEST_PASS_WAIT_TIME
    /// <summary>
    /// Command slot typed on RES_REQUEST_RECEIVE. It is the only field in its region, with no
    /// Valrinor slot beside it.
    /// </summary>
    static RsCommandEvent<RES_REQUEST_RECEIVE, EventArgs> Net_RequestPassWaitTimeList;
    #endregion

    #region REQ_SET_SHARED_TIME_USER_PLAYER_REQUEST, RES_SET_SHARED_TIME_USER_PLAYER_REQUEST
    /// <summary>
    /// Handler slot for setting a shared time on a player request, typed on
    /// SetShareTimeUserPlayerRequestRes.
    /// </summary>
    static RsValrinorEvent<SetShareTimeUserPlayerRequestRes, EventArgs> Net_SetSharedTimeUserPlayerRequest_Valrinor;
    #endregion

    #region REQ_GET_RECENT_REQUEST_SUMMARY, RES_GET_RECENT_REQUEST_SUMMARY
    /// <summary>
    /// Recent request summary: this handler slot, plus a message box callback on the next line for
    /// the dialog in the same flow.
    /// </summary>
    static RsValrinorEvent<GetRecentRequestSummaryRes, EventArgs> Net_GetRecentRequestSummary_Valrinor;
    static Action<RsUIMessageBox, ZenteDex.GameData.Type_MessageBoxResult> CBMsgBoxfromGetRecentRequestSummary;
    #endregion

    #region REQ_GET_REQUEST_BOARD_HOT_TIME, RES_GET_REQUEST_BOARD_HOT_TIME
    /// <summary>
    /// Handler slot for the request board hot time, typed on GetRequestBoardHotTimeRes.
    /// </summary>
    static RsValrinorEvent<GetRequestBoardHotTimeRes, EventArgs> Net_GetRequestBoardHotTime_Valrinor;
    #endregion

    #region REQ_MARKET_LIST, RES_MARKET_MY_LIST
    /// <summary>
    /// My sales list: the Valrinor slot is typed on GetMySalesRes and the command slot on
    /// RES_MARKET_MY_LIST. The cancel-sale region keeps a second GetMySalesRes slot.
    /// </summary>
    static RsValrinorEvent<GetMySalesRes, EventArgs> Net_GetMySales_Valrinor;
    static RsCommandEvent<RES_MARKET_MY_LIST, EventArgs> Net_GetMySales;
    #endregion

    #region REQ_REGISTER_SALE, RES_REGISTER_SALE
    /// <summary>
    /// Sale registration: the Valrinor slot is typed on RegisterSaleRes and paired with the
    /// RES_MARKET_SIGNUP command slot, Net_PostMarketSale. CurrentSaleId and CurrentSale near the
    /// top hold the registration context.
    /// </summary>
    static RsValrinorEvent<RegisterSaleRes, EventArgs> Net_RegisterSale_Valrinor;
    static RsCommandEvent<RES_MARKET_SIGNUP, EventArgs> Net_PostMarketSale;
    #endregion

    #region REQ_CANCEL_MY_SALE, RES_CANCEL_MY_SALE
    /// <summary>
    /// Cancelling your own sale uses three fields together: a CancelMySaleRes slot, a GetMySalesRes
    /// slot and a RES_MARKET_CANCEL command slot.
    /// </summary>
    static RsValrinorEvent<CancelMySaleRes, EventArgs> Net_CancelMySale_Valrinor;
    /// <summary>
    /// The cancel-sale flow keeps its own GetMySalesRes slot, separate from Net_GetMySales_Valrinor,
    /// so the two callers do not overwrite each other's handler.
    /// </summary>
    static RsValrinorEvent<GetMySalesRes, EventArgs> Net_CancelMySale_Valrinor_GetMySales;
    static RsCommandEvent<RES_MARKET_CANCEL, EventArgs> Net_CancelMySale;
    #endregion

    #region REQ_GET_SALES_BY_ITEM_ID, RES_GET_SALES_BY_ITEM_ID
    /// <summary>
    /// Sales by item id: the Valrinor slot is typed on GetSalesByItemIdRes, with a
    /// RES_MARKET_PRODUCT_DETAIL command slot.
    /// </summary>
    static RsValrinorEvent<GetSalesByItemIdRes, EventArgs> Net_GetSalesByItemId_Valrinor;
    static RsCommandEvent<RES_MARKET_PRODUCT_DETAIL, EventArgs> Net_GetSalesByItemId;
    #endregion

    #region REQ_GET_SALES_BY_ITEM_ID, RES_GET_SALES_BY_ITEM_ID
    /// <summary>
    /// The NPC lookup reuses both response types of the item lookup, GetSalesByItemIdRes and
    /// RES_MARKET_PRODUCT_DETAIL, in its own pair of fields under a region with the same label, so
    /// the two lookups do not share handlers.
    /// </summary>
    static RsValrinorEvent<GetSalesByItemIdRes, EventArgs> Net_GetSalesByNpcId_Valrinor;
    static RsCommandEvent<RES_MARKET_PRODUCT_DETAIL, EventArgs> Net_GetSalesByNpcId;
    #endregion

    #region REQ_BUY_SALE, RES_BUY_SALE
    /// <summary>
    /// Sale purchase: the Valrinor slot is typed on BuySaleRes, with the RES_MARKET_PURCHASE
    /// command slot.
    /// </summary>
    static RsValrinorEvent<BuySaleRes, EventArgs> Net_BuySale_Valrinor;
    static RsCommandEvent<RES_MARKET_PURCHASE, EventArgs> Net_BuySale;
    #endregion

    #region REQ_COMPLETE_SALE, RES_COMPLETE_SALE
    /// <summary>
    /// Sale completion: the Valrinor slot is typed on CompleteSaleRes, and its command slot is
    /// typed on RES_MARKET_RECEIVE_REWARD.
    /// </summary>
    static RsValrinorEvent<CompleteSaleRes, EventArgs> Net_CompleteSale_Valrinor;
    static RsCommandEvent<RES_MARKET_RECEIVE_REWARD, EventArgs> Net_CompleteSale_List;
    #endregion

    #region REQ_GET_PROFILE, RES_GET_PROFILE
    /// <summary>
    /// A GetProfileRes slot for market use, kept apart from Net_GetProfile_Valrinor.
    /// </summary>
    static RsValrinorEvent<GetProfileRes, EventArgs> Net_GetProfile_Valrinor_ForMarket;
    #endregion

    #region REQ_EXPAND_SALE_TABLE, RES_EXPAND_SALE_TABLE
    /// <summary>
    /// Sale table expansion: the Valrinor slot is typed on ExpandSaleTableRes, with the
    /// RES_MARKET_OPEN_SLOT command slot.
    /// </summary>
    static RsValrinorEvent<ExpandSaleTableRes, EventArgs> Net_ExpandSaleTable_Valrinor;
    static RsCommandEvent<RES_MARKET_OPEN_SLOT, EventArgs> Net_ExpandSaleTable_List;
    #endregion

    #region REQ_SEARCH_SALE_SUMMARY, RES_SEARCH_SALE_SUMMARY
    /// <summary>
    /// Sale summary search: the Valrinor slot is typed on SearchSaleSummaryRes, with a
    /// RES_MARKET_PRODUCT_LIST command slot. The search context sits in CurrentSummaryList and
    /// CurrentSearchText near the top.
    /// </summary>
    static RsValrinorEvent<SearchSaleSummaryRes, EventArgs> Net_SearchSaleSummary_Valrinor;
    static RsCommandEvent<RES_MARKET_PRODUCT_LIST, EventArgs> Net_SearchSaleSummary;
    #endregion

    #region REQ_GET_USER_MARKET_USE_LIMIT_COUNT, RES_GET_USER_MARKET_USE_LIMIT_COUNT
    /// <summary>
    /// Handler slot for the user's market use limit count.
    /// </summary>
    static RsValrinorEvent<GetUserMarketUseLimitCountRes, EventArgs> Net_GetUserMarketUseLimitCount_Valrinor;
    #endregion

    #region REQ_GET_RECENT_MARKET_SALE_SUMMARY, RES_GET_RECENT_MARKET_SALE_SUMMARY
    /// <summary>
    /// Recent market sale summary: this handler slot, plus the CBMsgBoxfromSale callback for its
    /// dialog.
    /// </summary>
    static RsValrinorEvent<GetRecentMarketSaleSummaryRes, EventArgs> Net_GetRecentMarketSaleSummary_Valrinor;
    static Action<RsUIMessageBox, ZenteDex.GameData.Type_MessageBoxResult> CBMsgBoxfromSale;
    #endregion

    #region REQ_GET_ACCOUNT_RELATIONS, RES_GET_ACCOUNT_RELATIONS
    /// <summary>
    /// Handler slot for account relations, typed on GetRelationsRes.
    /// </summary>
    static RsValrinorEvent<GetRelationsRes, EventArgs> Net_GetRelations_Valrinor;
    #endregion

    #region REQ_GET_INVITE_FRIEND_PROMOTION, RES_GET_INVITE_FRIEND_PROMOTION
    static RsValrinorEvent<GetInviteFriendPromotionRes, EventArgs> Net_GetInviteFriendPromotion_Valrinor;
    #endregion

    #region REQ_FRIEND_LIST, RES_FRIEND_LIST
    /// <summary>
    /// Friend list command slot, typed on RES_FRIEND_LIST, with no Valrinor partner in this region.
    /// The later region with the same label holds follow and block slots instead.
    /// </summary>
    static RsCommandEvent<RES_FRIEND_LIST, EventArgs> Net_GetFriendList;
    #endregion

    #region REQ_SEARCH_FRIEND, RES_SEARCH_FRIEND
    /// <summary>
    /// Friend search: the Valrinor slot is typed on SearchFriendRes, with a RES_FRIEND_SEARCH
    /// command slot.
    /// </summary>
    static RsValrinorEvent<SearchFriendRes, EventArgs> Net_SearchFriend_Valrinor;
    static RsCommandEvent<RES_FRIEND_SEARCH, EventArgs> Net_SearchFriend;
    #endregion

    #region REQ_BLOCKFRIEND_LIST, RES_BLOCKFRIEND_LIST
    #endregion

    #region REQ_GET_BLOCK_INFOS, RES_GET_BLOCK_INFOS
    /// <summary>
    /// Block info: the Valrinor slot is typed on GetBlockInfosRes, and its command partner is typed
    /// on RES_BLOCKFRIEND_LIST.
    /// </summary>
    static RsValrinorEvent<GetBlockInfosRes, EventArgs> Net_GetBlockInfos_Valrinor;
    static RsCommandEvent<RES_BLOCKFRIEND_LIST, EventArgs> Net_GetBlockFriendList;
    #endregion

    #region REQ_VISIT_USER, RES_VISIT_USER
    /// <summary>
    /// Visiting another user's home: the Valrinor slot is typed on VisitToOtherHomeRes, with a
    /// RES_VISIT_USER command slot.
    /// </summary>
    static RsValrinorEvent<VisitToOtherHomeRes, EventArgs> Net_VisitUser_Valrinor;
    static RsCommandEvent<RES_VISIT_USER, EventArgs> Net_VisitUser;
    #endregion

    #region REQ_GET_VISIT_HISTORY, RES_GET_VISIT_HISTORY
    /// <summary>
    /// First of three GetVisitHistoryRes slots. The 2 and 3 suffixes on the next two fields mark
    /// separate holders of the same type, not different response shapes.
    /// </summary>
    static RsValrinorEvent<GetVisitHistoryRes, EventArgs> Net_GetVisitHistory_Valrinor;
    static RsValrinorEvent<GetVisitHistoryRes, EventArgs> Net_GetVisitHistory_Valrinor2;
    static RsValrinorEvent<GetVisitHistoryRes, EventArgs> Net_GetVisitHistory_Valrinor3;
    #endregion

    #region REQ_VISIT_HEART_ACQUIRE, RES_VISIT_HEART_ACQUIRE
    /// <summary>
    /// Heart harvest during a visit uses three separate fields for one flow: a Valrinor slot, a
    /// RES_VISIT_HEART_ACQUIRE command slot and a message box callback.
    /// </summary>
    static RsValrinorEvent<HarvestHeartRes, EventArgs> Net_HarvestHeart_Valrinor;
    static RsCommandEvent<RES_VISIT_HEART_ACQUIRE, EventArgs> Net_HarvestHeart;
    static Action<RsUIMessageBox, ZenteDex.GameData.Type_MessageBoxResult> CBMsgBoxfromHarvestHeart;
    #endregion

    #region REQ_EATFOOD, RES_EATFOOD
    /// <summary>
    /// Eat food: a Valrinor slot typed on EatFoodRes, a RES_EATFOOD command slot and a message box
    /// callback. The key and icon context for this flow is kept in the ResEatFood_ fields near the
    /// top.
    /// </summary>
    static RsValrinorEvent<EatFoodRes, EventArgs> Net_EatFood_Valrinor;
    static RsCommandEvent<RES_EATFOOD, EventArgs> Net_EatFood;
    static Action<RsUIMessageBox, ZenteDex.GameData.Type_MessageBoxResult> CBMsgBoxfromEatFood;
    #endregion

    #region REQ_PUTAWAYPLATE, RES_PUTAWAYPLATE
    /// <summary>
    /// Putting away remaining food, typed on PutAwayRemainedFoodRes.
    /// </summary>
    static RsValrinorEvent<PutAwayRemainedFoodRes, EventArgs> Net_PutAwayRemainedFood_Valrinor;
    /// <summary>
    /// Two Valrinor slots, for remaining food and for empty plates, feed the single RES_PUTAWAYPLATE
    /// command slot.
    /// </summary>
    static RsValrinorEvent<PutAwayEmptyPlateRes, EventArgs> Net_PutAwayEmptyPlate_Valrinor;
    /// <summary>
    /// Shared command slot typed on RES_PUTAWAYPLATE. ResPutAwayPlate_FieldObject_UniqueKey near
    /// the top holds the key for this flow.
    /// </summary>
    static RsCommandEvent<RES_PUTAWAYPLATE, EventArgs> Net_PutAwayPlate;
    #endregion

    #region REQ_GET_FOOD_INFO, RES_GET_FOOD_INFO
    /// <summary>
    /// Single food info lookup, typed on GetFoodInfoRes. The plural lookup follows, typed on
    /// GetFoodInfosRes.
    /// </summary>
    static RsValrinorEvent<GetFoodInfoRes, EventArgs> Net_GetFoodInfo_Valrinor;
    #endregion

    #region REQ_GET_FOOD_INFOS, RES_GET_FOOD_INFOS
    static RsValrinorEvent<GetFoodInfosRes, EventArgs> Net_GetFoodInfos_Valrinor;
    #endregion

    #region REQ_GET_USER_PROFILE_STR, RES_GET_FRIEND_INFO
    /// <summary>
    /// Friend info lookup, typed on GetFriendInfoRes. The profile region holds a second slot of
    /// this type.
    /// </summary>
    static RsValrinorEvent<GetFriendInfoRes, EventArgs> Net_GetFriendInfo_Valrinor;
    #endregion

    #region REQ_PROFILE_UPDATE, RES_PROFILE_UPDATE
    /// <summary>
    /// Profile update command slot, typed on RES_PROFILE_UPDATE.
    /// </summary>
    static RsCommandEvent<RES_PROFILE_UPDATE, EventArgs> Net_ProfileUpdateList;

    /// <summary>
    /// Message box callback named for going to a friend's profile. It has the same Action shape as
    /// the CBMsgBox fields but not their prefix, and it is null until assigned.
    /// </summary>
    static Action<RsUIMessageBox, ZenteDex.GameData.Type_MessageBoxResult> GoToFriendProfile;
    /// <summary>
    /// A GetFriendInfoRes slot for the profile flow, distinct from Net_GetFriendInfo_Valrinor.
    /// </summary>
    static RsValrinorEvent<GetFriendInfoRes, EventArgs> Net_GetFriendInfo_Valrinor_Profile;
    #endregion

    #region REQ_GET_USER_PROFILE, RES_GET_USER_PROFILE
    /// <summary>
    /// Command slot for the user profile response, typed on RES_GET_USER_PROFILE, with no Valrinor
    /// partner.
    /// </summary>
    static RsCommandEvent<RES_GET_USER_PROFILE, EventArgs> Net_GetUserProfileList;
    #endregion

    #region REQ_PROFILE_EDIT_INFO, RES_PROFILE_EDIT_INFO
    /// <summary>
    /// Profile info edit, typed on SetProfileRes. The same type is used by the message edit and
    /// title slots, each in its own field.
    /// </summary>
    static RsValrinorEvent<SetProfileRes, EventArgs> Net_SetProfileInfo_Valrinor;
    static RsCommandEvent<RES_PROFILE_EDIT_INFO, EventArgs> Net_ProfileEditInfoList;
    #endregion

    #region REQ_PROFILE_EDIT_MESSAGE, RES_PROFILE_EDIT_MESSAGE
    /// <summary>
    /// Profile message edit: another SetProfileRes slot, paired with RES_PROFILE_EDIT_MESSAGE.
    /// </summary>
    static RsValrinorEvent<SetProfileRes, EventArgs> Net_SetProfileMessage_Valrinor;
    static RsCommandEvent<RES_PROFILE_EDIT_MESSAGE, EventArgs> Net_ProfileEditMessageList;
    #endregion

    #region REQ_PROFILE_EDIT_FRIEND, RES_PROFILE_EDIT_FRIEND
    /// <summary>
    /// Friend edits from the profile use eight Valrinor slots plus a command slot and a callback.
    /// Follow, unblock, favourite and block responses each get their own field, and the edit state,
    /// player id and nickname near the top describe which player they act on.
    /// </summary>
    static RsValrinorEvent<FollowRes, EventArgs> Net_Follow_Valrinor;
    static RsValrinorEvent<UnblockRes, EventArgs> Net_Unblock_Valrinor;
    /// <summary>
    /// Second FollowRes slot. The 2 suffix keeps it apart from Net_Follow_Valrinor, and the friend
    /// list region adds a third.
    /// </summary>
    static RsValrinorEvent<FollowRes, EventArgs> Net_Follow_Valrinor2;
    static RsValrinorEvent<UnfollowRes, EventArgs> Net_Unfollow_Valrinor;
    /// <summary>
    /// Setting and unsetting a favourite both use SetFavoriteFollowingRes, in two fields, so the
    /// two directions keep separate handlers.
    /// </summary>
    static RsValrinorEvent<SetFavoriteFollowingRes, EventArgs> Net_SetFavoriteFollowing_Valrinor;
    static RsValrinorEvent<SetFavoriteFollowingRes, EventArgs> Net_UnsetFavoriteFollowing_Valrinor;
    /// <summary>
    /// Block response slot typed on BlockRes; the second UnblockRes slot follows it.
    /// </summary>
    static RsValrinorEvent<BlockRes, EventArgs> Net_Block_Valrinor;
    static RsValrinorEvent<UnblockRes, EventArgs> Net_Unblock_Valrinor2;
    /// <summary>
    /// Command slot for the friend edit result, typed on RES_PROFILE_EDIT_FRIEND.
    /// </summary>
    static RsCommandEvent<RES_PROFILE_EDIT_FRIEND, EventArgs> Net_ProfileEditFriendList;
    /// <summary>
    /// Callback for the block confirmation dialog, null until assigned.
    /// </summary>
    static Action<RsUIMessageBox, ZenteDex.GameData.Type_MessageBoxResult> cbAskBlockMsgBox;
    #endregion

    #region REQ_FRIEND_LIST, RES_FRIEND_LIST
    /// <summary>
    /// Friend list follow and block slots: a third FollowRes slot, then slots typed on BlockedRes
    /// and UnBlockedRes. These are different types from the BlockRes and UnblockRes used in the
    /// profile region.
    /// </summary>
    static RsValrinorEvent<FollowRes, EventArgs> Net_Follow_Valrinor3;
    static RsValrinorEvent<BlockedRes, EventArgs> Net_Blocked_Valrinor;
    static RsValrinorEvent<UnBlockedRes, EventArgs> Net_Unblock_Valrinor3;
    #endregion

    #region REQ_REFRESH_RELATIONS, RES_REFRESH_RELATIONS
    /// <summary>
    /// Handler slot for refreshing relations.
    /// </summary>
    static RsValrinorEvent<RefreshRelationsRes, EventArgs> Net_RefreshRelations_Valrinor;
    #endregion

    #region REQ_CHANGE_MAIN_PROFILE_IMAGE, RES_CHANGE_MAIN_PROFILE_IMAGE
    /// <summary>
    /// Main profile image change: the Valrinor slot is typed on ChangeMainProfileImageRes, with the
    /// RES_SET_MAINPROFILE_IDX command slot. IsSetMainProfileUrl near the top is the flag for this
    /// flow.
    /// </summary>
    static RsValrinorEvent<ChangeMainProfileImageRes, EventArgs> Net_ChangeMainProfileImage_Valrinor;
    static RsCommandEvent<RES_SET_MAINPROFILE_IDX, EventArgs> Net_SetMainProfileIdx;
    #endregion

    #region REQ_CHANGE_PROFILE_URL, RES_CHANGE_PROFILE_URL
    /// <summary>
    /// Profile image set: the Valrinor slot is typed on SetProfileImageRes, with the
    /// RES_CHANGE_PROFILE_URL command slot. CurrentProfileIdx near the top holds the index for this
    /// flow.
    /// </summary>
    static RsValrinorEvent<SetProfileImageRes, EventArgs> Net_SetProfileImage_Valrinor;
    static RsCommandEvent<RES_CHANGE_PROFILE_URL, EventArgs> Net_ChangeProfileUrl;
    #endregion

    #region REQ_CHANGE_PROFILE_URL, RES_CHANGE_PROFILE_URL
    /// <summary>
    /// Second SetProfileImageRes slot under a repeat of the same region label, kept apart from
    /// Net_SetProfileImage_Valrinor.
    /// </summary>
    static RsValrinorEvent<SetProfileImageRes, EventArgs> Net_SetProfileImage_Valrinor2;
    #endregion

    #region REQ_GET_IMAGE_UPLOAD_URL, RES_GET_IMAGE_UPLOAD_URL
    /// <summary>
    /// Handler slot for fetching an image upload URL.
    /// </summary>
    static RsValrinorEvent<GetImageUploadUrlRes, EventArgs> Net_GetImageUploadUrl_Valrinor;
    #endregion

    #region REQ_DELETE_PROFILE_IMAGE, RES_DELETE_PROFILE_IMAGE
    /// <summary>
    /// Profile image delete: the Valrinor slot is typed on DeleteProfileImageRes, with the
    /// RES_DELETE_PROFILE_URL command slot.
    /// </summary>
    static RsValrinorEvent<DeleteProfileImageRes, EventArgs> Net_DeleteProfileImage_Valrinor;
    static RsCommandEvent<RES_DELETE_PROFILE_URL, EventArgs> Net_DeleteProfileUrlList;
    #endregion

    #region REQ_EXPAND_STACK_ITEM_INVENTORY, RES_EXPAND_STACK_ITEM_INVENTORY
    /// <summary>
    /// Stack item inventory expansion: a Valrinor slot with a Res_InvenExpand command slot.
    /// </summary>
    static RsValrinorEvent<ExpandStackItemInventoryRes, EventArgs> Net_ExpandStackItemInventory_Valrinor;
    static RsCommandEvent<Res_InvenExpand, EventArgs> Net_InvenExpand;
    #endregion

    #region REQ_EXPAND_DRESSROOM, RES_EXPAND_DRESSROOM
    /// <summary>
    /// Dressroom expansion: a Valrinor slot with a Res_DressroomInvenExpand command slot.
    /// </summary>
    static RsValrinorEvent<ExpandDressroomRes, EventArgs> Net_ExpandDressroom_Valrinor;
    static RsCommandEvent<Res_DressroomInvenExpand, EventArgs> Net_DressroomInvenExpand;
    #endregion

    #region REQ_OPEN_ZONE, RES_OPEN_ZONE
    /// <summary>
    /// Zone opening: both slot names end in Res; the Valrinor slot is typed on OpenZoneRes and the
    /// command slot on RES_OPEN_ZONE.
    /// </summary>
    static RsValrinorEvent<OpenZoneRes, EventArgs> Net_OpenZoneRes_Valrinor;
    static RsCommandEvent<RES_OPEN_ZONE, EventArgs> Net_OpenZoneRes;
    #endregion

    #region REQ_FARMING_HARVEST, RES_FARMING_HARVEST
    /// <summary>
    /// Farming harvest, select and complete each pair a Valrinor slot with a command slot of the
    /// matching RES_FARMING_ type, in three regions in a row.
    /// </summary>
    static RsValrinorEvent<HarvestFarmedObjectRes, EventArgs> Net_HarvestFarmedObject_Valrinor;
    static RsCommandEvent<RES_FARMING_HARVEST, EventArgs> Net_HarvestFarmedObject;
    #endregion

    #region REQ_FARMING_SELECT, RES_FARMING_SELECT
    static RsValrinorEvent<SelectFarmObjectRes, EventArgs> Net_SelectFarmObject_Valrinor;
    static RsCommandEvent<RES_FARMING_SELECT, EventArgs> Net_SelectFarmObject;
    #endregion

    #region REQ_FARMING_COMPLETE, RES_FARMING_COMPLETE
    static RsValrinorEvent<CompleteFarmingObjectRes, EventArgs> Net_CompleteFarmingObject_Valrinor;
    static RsCommandEvent<RES_FARMING_COMPLETE, EventArgs> Net_CompleteFarmingObject;
    #endregion

    #region REQ_USE_AMPOULE, RES_USE_AMPOULE
    /// <summary>
    /// Ampoule use: a Valrinor slot typed on UseAmpouleFarmObjectRes, followed by three context
    /// fields and then the RES_USE_AMPOULE command slot.
    /// </summary>
    static RsValrinorEvent<UseAmpouleFarmObjectRes, EventArgs> Net_UseAmpouleFarmObject_Valrinor;
    /// <summary>
    /// A reserved field object key; this long reads 0 until assigned.
    /// </summary>
    static long m_reservedFieldObject;
    /// <summary>
    /// A second reserved field object key, named for the ampoule. It is separate from
    /// m_reservedFieldObject and is also 0 until assigned.
    /// </summary>
    static long m_ampouleReservedFieldObject;
    /// <summary>
    /// Item id for the ampoule, an int that starts at 0.
    /// </summary>
    static int m_ampouleItemId;
    static RsCommandEvent<RES_USE_AMPOULE, EventArgs> Net_UseAmpouleFarmObject;
    #endregion

    #region REQ_USE_PERFUME, RES_USE_PERFUME
    /// <summary>
    /// Perfume use, removal and expiry each pair a Valrinor slot typed on an item buff response
    /// with a command slot typed on the matching RES_ perfume type.
    /// </summary>
    static RsValrinorEvent<UseItemBuffRes, EventArgs> Net_UseItemBuff_Valrinor;
    static RsCommandEvent<RES_USE_PERFUME, EventArgs> Net_UseItemBuff;
    #endregion

    #region REQ_REMOVE_PERFUME, RES_REMOVE_PERFUME
    static RsValrinorEvent<RemoveItemBuffRes, EventArgs> Net_RemoveItemBuff_Valrinor;
    static RsCommandEvent<RES_REMOVE_PERFUME, EventArgs> Net_RemoveItemBuff;
    #endregion

    #region REQ_EXPIRED_PERFUME, RES_EXPIRED_PERFUME
    static RsValrinorEvent<DisplayItemBuffExpiredRes, EventArgs> Net_DisplayItemBuffExpired_Valrinor;
    static RsCommandEvent<RES_EXPIRED_PERFUME, EventArgs> Net_DisplayItemBuffExpired;
    #endregion

    #region REQ_TIMELINE_GET_ARTICLE_IDS, RES_TIMELINE_GET_ARTICLE_IDS
    /// <summary>
    /// Timeline article ids: the Valrinor slot is typed on GetArticleIdsRes, with the
    /// RES_TIMELINE_GET_ARTICLE_IDS command slot.
    /// </summary>
    static RsValrinorEvent<GetArticleIdsRes, EventArgs> Net_GetArticleIds_Valrinor;
    static RsCommandEvent<RES_TIMELINE_GET_ARTICLE_IDS, EventArgs> Net_GetArticleIds;
    #endregion

    #region REQ_TIMELINE_GET_ARTICLE_IDS_OF_AUTHOR, RES_TIMELINE_GET_ARTICLE_IDS_OF_AUTHOR
    /// <summary>
    /// Article ids by author, typed on GetArticleIdsOfAuthorRes. Lookups by recommended hash tag
    /// and by hash tag follow in their own slots.
    /// </summary>
    static RsValrinorEvent<GetArticleIdsOfAuthorRes, EventArgs> Net_GetArticleIdsOfAuthor_Valrinor;
    #endregion

    #region REQ_TIMELINE_GET_RECOMMEND_HASH_TAGS, RES_TIMELINE_GET_RECOMMEND_HASH_TAGS
    static RsValrinorEvent<GetRecommendHashTagsRes, EventArgs> Net_GetRecommendHashTags_Valrinor;
    #endregion

    #region REQ_TIMELINE_GET_ARTICLE_IDS_BY_HASH_TAG, RES_TIMELINE_GET_ARTICLE_IDS_BY_HASH_TAG
    static RsValrinorEvent<GetArticleIdsByHashTagRes, EventArgs> Net_GetArticleIdsByHashTag_Valrinor;
    #endregion

    #region REQ_TIMELINE_GET_ARTICLES, RES_TIMELINE_GET_ARTICLES
    /// <summary>
    /// Two GetArticlesRes slots, told apart only by their numeric suffixes, so one can be set
    /// without replacing the other. The command slot typed on RES_TIMELINE_GET_ARTICLES follows.
    /// </summary>
    static RsValrinorEvent<GetArticlesRes, EventArgs> Net_GetArticles_Valrinor_28;
    static RsValrinorEvent<GetArticlesRes, EventArgs> Net_GetArticles_Valrinor_40;
    static RsCommandEvent<RES_TIMELINE_GET_ARTICLES, EventArgs> Net_GetArticles;
    #endregion

    #region REQ_TIMELINE_GET_ARTICLE, RES_TIMELINE_GET_ARTICLE
    /// <summary>
    /// Single article lookup, typed on GetArticleRes.
    /// </summary>
    static RsValrinorEvent<GetArticleRes, EventArgs> Net_GetArticle_Valrinor;
    #endregion

    #region REQ_TIMELINE_WRITE_ARTICLE_FOR_GAME_FEED, RES_TIMELINE_WRITE_ARTICLE_FOR_GAME_FEED
    /// <summary>
    /// Game feed article writing: the Valrinor slot is typed on WriteGameFeedArticleRes, with a
    /// RES_TIMELINE_WRITE_ARTICLE command slot. User article writing, in the next region, has only
    /// a Valrinor slot.
    /// </summary>
    static RsValrinorEvent<WriteGameFeedArticleRes, EventArgs> Net_WriteGameFeedArticle_Valrinor;
    static RsCommandEvent<RES_TIMELINE_WRITE_ARTICLE, EventArgs> Net_WriteGameFeedArticle;
    #endregion

    #region REQ_TIMELINE_WRITE_ARTICLE_FOR_USER, RES_TIMELINE_WRITE_ARTICLE_FOR_USER
    static RsValrinorEvent<WriteUserArticleRes, EventArgs> Net_WriteUserArticle_Valrinor;
    #endregion

    #region REQ_TIMELINE_REMOVE_ARTICLE, RES_TIMELINE_REMOVE_ARTICLE
    static RsValrinorEvent<RemoveArticleRes, EventArgs> Net_RemoveArticle_Valrinor;
    #endregion

    #region REQ_TIMELINE_PREFER_ARTICLE, RES_TIMELINE_PREFER_ARTICLE
    /// <summary>
    /// Article preference: the Valrinor slot is typed on PreferArticleRes, with the
    /// RES_TIMELINE_PREFER_ARTICLE command slot.
    /// </summary>
    static RsValrinorEvent<PreferArticleRes, EventArgs> Net_PreferArticle_Valrinor;
    static RsCommandEvent<RES_TIMELINE_PREFER_ARTICLE, EventArgs> Net_PreferArticle;
    #endregion

    #region REQ_TIMELINE_REPORT_ARTICLE, RES_TIMELINE_REPORT_ARTICLE
    static RsValrinorEvent<ReportArticleRes, EventArgs> Net_ReportArticle_Valrinor;
    #endregion

    #region REQ_TIMELINE_DISCARD_ARTICLE_BECAUSE_OF_FILTERED, RES_TIMELINE_DISCARD_ARTICLE_BECAUSE_OF_FILTERED
    /// <summary>
    /// Discarding a filtered article, typed on DiscardArticleRes.
    /// </summary>
    static RsValrinorEvent<DiscardArticleRes, EventArgs> Net_DiscardArticle_Valrinor;
    #endregion

    #region REQ_TIMELINE_GET_LOVE_READER_IDS, RES_TIMELINE_GET_LOVE_READER_IDS
    /// <summary>
    /// Love readers come in two slots with two response types: reader ids here, and full readers in
    /// the next region.
    /// </summary>
    static RsValrinorEvent<GetLoveReaderIdsRes, EventArgs> Net_GetLoveReaderIds_Valrinor;
    #endregion

    #region REQ_TIMELINE_GET_LOVE_READERS, RES_TIMELINE_GET_LOVE_READERS
    static RsValrinorEvent<GetLoveReadersRes, EventArgs> Net_GetLoveReaders_Valrinor;
    #endregion

    #region REQ_TIMELINE_GET_SHARING_READERS, RES_TIMELINE_GET_SHARING_READERS
    static RsValrinorEvent<GetSharingReadersRes, EventArgs> Net_GetSharingReaders_Valrinor;
    #endregion

    #region REQ_TIMELINE_COMMENT_WRITE, RES_TIMELINE_COMMENT_WRITE
    /// <summary>
    /// Comment writing: a Valrinor slot with the RES_TIMELINE_COMMENT_WRITE command slot.
    /// </summary>
    static RsValrinorEvent<WriteCommentRes, EventArgs> Net_WriteComment_Valrinor;
    static RsCommandEvent<RES_TIMELINE_COMMENT_WRITE, EventArgs> Net_WriteComment;
    #endregion

    #region REQ_TIMELINE_GET_COMMENTS, RES_TIMELINE_GET_COMMENTS
    /// <summary>
    /// Comment list: a Valrinor slot with the RES_TIMELINE_GET_COMMENTS command slot.
    /// </summary>
    static RsValrinorEvent<GetCommentsRes, EventArgs> Net_GetComments_Valrinor;
    static RsCommandEvent<RES_TIMELINE_GET_COMMENTS, EventArgs> Net_GetComments;
    #endregion

    #region REQ_TIMELINE_LOVE_COMMENT, RES_TIMELINE_LOVE_COMMENT
    static RsValrinorEvent<LoveCommentRes, EventArgs> Net_LoveComment_Valrinor;
    #endregion

    #region REQ_TIMELINE_GET_LOVE_COMMENT_READERS, RES_TIMELINE_GET_LOVE_COMMENT_READERS
    static RsValrinorEvent<GetLoveCommentReadersRes, EventArgs> Net_GetLoveCommentReaders_Valrinor;
    #endregion

    #region REQ_TIMELINE_DELETE_COMMENT, RES_TIMELINE_DELETE_COMMENT
    static RsValrinorEvent<DeleteCommentRes, EventArgs> Net_DeleteComment_Valrinor;
    #endregion

    #region REQ_TIMELINE_REPORT_COMMENT, RES_TIMELINE_REPORT_COMMENT
    static RsValrinorEvent<ReportCommentRes, EventArgs> Net_ReportComment_Valrinor;
    #endregion

    #region REQ_NOTICE_GET_NOTICE, RES_NOTICE_GET_NOTICE
    /// <summary>
    /// Notice retrieval uses the base Res_Valrinor type rather than a specific response class.
    /// </summary>
    static RsValrinorEvent<Res_Valrinor, EventArgs> Net_GetNotice_Valrinor;
    #endregion

    #region REQ_NOTICE_GET_PLAYER_NOTICE_COUNT, RES_NOTICE_GET_PLAYER_NOTICE_COUNT
    /// <summary>
    /// Player notice count, typed on GetPlayerNoticeCountRes.
    /// </summary>
    static RsValrinorEvent<GetPlayerNoticeCountRes, EventArgs> Net_GetPlayerNoticeCount_Valrinor;
    #endregion

    #region REQ_NOTICE_GET_PLAYER_NOTICE, RES_NOTICE_GET_PLAYER_NOTICE
    static RsValrinorEvent<GetPlayerNoticesRes, EventArgs> Net_GetPlayerNotice_Valrinor;
    #endregion

    #region REQ_NOTICE_READ_PLAYER_NOTICE, RES_NOTICE_READ_PLAYER_NOTICE
    /// <summary>
    /// Reading one player notice, typed on ReadPlayerNoticeRes. The list read in a later region
    /// reuses that type in Net_ReadPlayerNoticeList_Valrinor.
    /// </summary>
    static RsValrinorEvent<ReadPlayerNoticeRes, EventArgs> Net_ReadPlayerNotice_Valrinor;
    #endregion

    #region REQ_NOTICE_GET_ATTACHED_BENEFIT, RES_NOTICE_GET_ATTACHED_BENEFIT
    /// <summary>
    /// Single attached benefit lookup; the plural lookup follows, typed on GetAttachedBenefitsRes.
    /// </summary>
    static RsValrinorEvent<GetAttachedBenefitRes, EventArgs> Net_GetAttachedBenefit_Valrinor;
    #endregion

    #region REQ_NOTICE_GET_ATTACHED_BENEFITS, RES_NOTICE_GET_ATTACHED_BENEFITS
    static RsValrinorEvent<GetAttachedBenefitsRes, EventArgs> Net_GetAttachedBenrfitList_Valrinor;
    #endregion

    #region REQ_NOTICE_READ_PLAYER_NOTICE_LIST, RES_NOTICE_READ_PLAYER_NOTICE_LIST
    static RsValrinorEvent<ReadPlayerNoticeRes, EventArgs> Net_ReadPlayerNoticeList_Valrinor;
    #endregion

    #region REQ_NOTICE_DELETE_PLAYER_NOTICE, RES_NOTICE_DELETE_PLAYER_NOTICE
    static RsValrinorEvent<DeletePlayerNoticeRes, EventArgs> Net_DeletePlayerNotice_Valrinor;
    #endregion

    #region REQ_QUEST_COMPLETE_STEP_USING_MONEY, RES_QUEST_COMPLETE_STEP_USING_MONEY
    /// <summary>
    /// Quest step completion paid with money.
    /// </summary>
    static RsValrinorEvent<CompleteQuestStepUsingMoneyRes, EventArgs> Net_CompleteQuestStepUsingMoney_Valrinor;
    #endregion

    #region REQ_DO_QUEST, RES_DO_QUEST
    /// <summary>
    /// Quest do, finish, read and reset each have one Valrinor slot with its own response type.
    /// </summary>
    static RsValrinorEvent<DoQuestRes, EventArgs> Net_DoQuest_Valrinor;
    #endregion

    #region REQ_FINISH_QUEST, RES_FINISH_QUEST
    static RsValrinorEvent<FinishQuestRes, EventArgs> Net_FinishQuest_Valrinor;
    #endregion
    #region REQ_READ_QUEST, RES_READ_QUEST
    static RsValrinorEvent<ReadQuestRes, EventArgs> Net_ReadQuest_Valrinor;
    #endregion

    #region REQ_RESET_QUEST, RES_RESET_QUEST
    static RsValrinorEvent<ResetQuestRes, EventArgs> Net_ResetQuest_Valrinor;
    #endregion

    #region REQ_GUEST_BOOK_GET_NOTICE, RES_GUEST_BOOK_GET_NOTICE
    static RsValrinorEvent<GetGuestNoticeRes, EventArgs> Net_GetGuestNotice_Valrinor;
    #endregion

    #region REQ_GUEST_BOOK_GET_GUEST_BOOKS, RES_GUEST_BOOK_GET_GUEST_BOOKS
    /// <summary>
    /// Guest book list, typed on GetGuestBooksRes. A later single-entry slot reuses this name with
    /// a 2 suffix but is typed on GetGuestBookRes.
    /// </summary>
    static RsValrinorEvent<GetGuestBooksRes, EventArgs> Net_GetGuestBooks_Valrinor;
    #endregion

    #region REQ_GUEST_BOOK_GET_UNREAD_COUNT, RES_GUEST_BOOK_GET_UNREAD_COUNT
    static RsValrinorEvent<GetUnreadCountRes, EventArgs> Net_GetUnreadCount_Valrinor;
    #endregion

    #region REQ_GUEST_BOOK_GET_PLAYER_NOTICE_COUNT, RES_GUEST_BOOK_GET_PLAYER_NOTICE_COUNT
    static RsValrinorEvent<GetGuestBookPlayerNoticeCountRes, EventArgs> Net_GetGuestBookPlayerNoticeCount_Valrinor;
    #endregion

    #region REQ_GUEST_BOOK_GET_PLAYER_NOTICE. RES_GUEST_BOOK_GET_PLAYER_NOTICE
    static RsValrinorEvent<GetGuestBookPlayerNoticesRes, EventArgs> Net_GetGuestBookPlayerNotice_Valrinor;
    #endregion

    #region REQ_GUEST_BOOK_GET_GUEST_BOOK, RES_GUEST_BOOK_GET_GUEST_BOOK
    static RsValrinorEvent<GetGuestBookRes, EventArgs> Net_GetGuestBooks_Valrinor2;
    #endregion

    #region REQ_GUEST_BOOK_WRITE_GUEST_BOOK, RES_GUEST_BOOK_WRITE_GUEST_BOOK
    /// <summary>
    /// Guest book writing, typed on WriteGuestBookRes. A second slot of this type sits in the
    /// remove region.
    /// </summary>
    static RsValrinorEvent<WriteGuestBookRes, EventArgs> Net_WriteGuestBook_Valrinor;
    #endregion

    #region REQ_GUEST_BOOK_REMOVE_GUEST_BOOK, RES_GUEST_BOOK_REMOVE_GUEST_BOOK
    /// <summary>
    /// The remove-guest-book region also holds a WriteGuestBookRes slot, kept apart from
    /// Net_WriteGuestBook_Valrinor.
    /// </summary>
    static RsValrinorEvent<WriteGuestBookRes, EventArgs> Net_WriteGuestBook_Valrinor_Server;
    static RsValrinorEvent<RemoveGuestBookRes, EventArgs> Net_RemoveGuestBook_Valrinor;
    #endregion

    #region REQ_GUEST_BOOK_WRITE_GUEST_BOOK_COMMENT,  RES_GUEST_BOOK_WRITE_GUEST_BOOK_COMMENT
    /// <summary>
    /// Guest book comment write, modify and remove each get one Valrinor slot and one response
    /// type.
    /// </summary>
    static RsValrinorEvent<WriteGuestBookCommentRes, EventArgs> Net_WriteGuestBookComment_Valrinor;
    #endregion

    #region REQ_GUEST_BOOK_MODIFY_GUEST_BOOK_COMMENT,  RES_GUEST_BOOK_MODIFY_GUEST_BOOK_COMMENT
    static RsValrinorEvent<ModifyGuestBookCommentRes, EventArgs> Net_ModifyGuestBookComment_Valrinor;
    #endregion

    #region REQ_GUEST_BOOK_REMOVE_GUEST_BOOK_COMMENT, RES_GUEST_BOOK_REMOVE_GUEST_BOOK_COMMENT
    static RsValrinorEvent<RemoveGuestBookCommentRes, EventArgs> Net_RemoveGuestBookComment_Valrinor;
    #endregion

    #region REQ_GUEST_BOOK_READ_GUEST_BOOK, RES_GUEST_BOOK_READ_GUEST_BOOK
    /// <summary>
    /// Both guest book read calls use the base Res_Valrinor type.
    /// </summary>
    static RsValrinorEvent<Res_Valrinor, EventArgs> Net_ReadGuestBook_Valrinor;
    #endregion

    #region REQ_GUEST_BOOK_READ_PLAYER_NOTICE, RES_GUEST_BOOK_READ_PLAYER_NOTICE
    static RsValrinorEvent<Res_Valrinor, EventArgs> Net_ReadGuestBookPlayerNotice_Valrinor;
    #endregion

    #region REQ_GUEST_BOOK_MODIFY_GUEST_BOOK, RES_GUEST_BOOK_MODIFY_GUEST_BOOK
    /// <summary>
    /// Modifying one guest book and modifying guest books by writer both use ModifyGuestBookRes, in
    /// two separate fields.
    /// </summary>
    static RsValrinorEvent<ModifyGuestBookRes, EventArgs> Net_ModifyGuestBook_Valrinor;
    #endregion

    #region REQ_GUEST_BOOK_MODIFY_GUEST_BOOKS_BY_WRITER, RES_GUEST_BOOK_MODIFY_GUEST_BOOKS_BY_WRITER
    static RsValrinorEvent<ModifyGuestBookRes, EventArgs> Net_ModifyGuestBooks_Valrinor;
    #endregion

    #region REQ_GUEST_BOOK_REMOVE_ALL_GUEST_BOOK, RES_GUEST_BOOK_REMOVE_ALL_GUEST_BOOK
    static RsValrinorEvent<RemoveAllGuestBookRes, EventArgs> Net_RemoveAllGuestBook_Valrinor;
    #endregion

    #region REQ_ACHIEVEMENT_GETLIST, RES_GET_ACHIEVE
    /// <summary>
    /// Three GetAchievementRes slots follow, under the GETLIST, GETFIN and GET region labels, each
    /// in its own field so that their handlers stay apart.
    /// </summary>
    static RsValrinorEvent<GetAchievementRes, EventArgs> Net_GetAchievement_Valrinor;
    #endregion

    #region REQ_ACHIEVEMENT_GETFIN, RES_GET_ACHIEVE
    static RsValrinorEvent<GetAchievementRes, EventArgs> Net_GetAchievement_Valrinor2;
    #endregion

    #region REQ_ACHIEVEMENT_GET, RES_GET_ACHIEVE
    static RsValrinorEvent<GetAchievementRes, EventArgs> Net_GetAchievement_Valrinor3;
    #endregion

    #region REQ_ACHIEVEMENT_ACOMPLISH, RES_ACHEVE_ACOMPLISH
    /// <summary>
    /// Achievement completion, typed on FinishAchievementRes.
    /// </summary>
    static RsValrinorEvent<FinishAchievementRes, EventArgs> Net_FinishAchievement_Valrinor;
    #endregion

    #region REQ_ACHIEVEMENT_USETITLE, RES_ACHIEVEMENT_USETITLE
    /// <summary>
    /// Title use goes through a SetProfileRes slot paired with a RES_ACHIEVEMENT_USETITLE command
    /// slot.
    /// </summary>
    static RsValrinorEvent<SetProfileRes, EventArgs> Net_SetProfile_Valrinor;
    static RsCommandEvent<RES_ACHIEVEMENT_USETITLE, EventArgs> Net_SetProfile;
    #endregion

    #region REQ_TUTORIAL_SAVE, RES_TUTORIAL_SAVE
    static RsValrinorEvent<SaveTutorialRes, EventArgs> Net_SaveTutorial_Valrinor;
    #endregion

    #region REQ_TUTORIAL_REWARD, RES_TUTORIAL_REWARD
    static RsValrinorEvent<RewardTutorialRes, EventArgs> Net_RewardTutorial_Valrinor;
    #endregion

    #region REQ_LUCKYBOX_BUY_TICKET, RES_LUCKYBOX_BUY_TICKET
    static RsValrinorEvent<BuyLuckyBoxTicketRes, EventArgs> Net_BuyLuckyBoxTicket_Valrinor;
    #endregion

    #region REQ_LUCKYBOX_EVENT_BUY_TICKET, RES_LUCKYBOX_EVENT_BUY_TICKET
    /// <summary>
    /// Event ticket purchase, typed on BuyFreeLuckyBoxRes.
    /// </summary>
    static RsValrinorEvent<BuyFreeLuckyBoxRes, EventArgs> Net_BuyFreeLuckyBox_Valrinor;
    #endregion

    #region REQ_LUCKYBOX_BUY_MONEY, RES_LUCKYBOX_BUY_MONEY
    static RsValrinorEvent<BuyLuckyBoxMoneyRes, EventArgs> Net_BuyLuckyBoxMoney_Valrinor;
    #endregion

    #region REQ_LUCKYBOX_GET_DAILY_REWARD_COUNT, RES_LUCKYBOX_GET_DAILY_REWARD_COUNT
    static RsValrinorEvent<GetDailyLuckyBoxRewardCountRes, EventArgs> Net_GetDailyLuckyBoxRewardCount_Valrinor;
    #endregion

    #region REQ_LUCKYBOX_BUY, RES_LUCKYBOX_BUY
    /// <summary>
    /// Lucky box goods purchase, followed by two context fields.
    /// </summary>
    static RsValrinorEvent<BuyLuckyBoxGoodsRes, EventArgs> Net_BuyLuckyBoxGoods_Valrinor;
    /// <summary>
    /// Reward id for the lucky box purchase, an int that starts at 0.
    /// </summary>
    static int m_luckyBoxRewardId;
    /// <summary>
    /// A bool named for pet equipping, declared in the lucky box region; it is false until
    /// assigned.
    /// </summary>
    static bool IsEquipPet;
    #endregion

    #region REQ_CHANGEMPOINTTOITEM,         RES_CHANGEMPOINTTOITEM
    /// <summary>
    /// Command slot typed on RES_CHANGEMPOINTTOITEM, with no Valrinor partner in its region.
    /// </summary>
    static RsCommandEvent<RES_CHANGEMPOINTTOITEM, EventArgs> Net_ChangeMpointToItem;
    #endregion

    #region REQ_CHANGE_MPOINT_ITEM_TO_USERMONEY
    /// <summary>
    /// This region names only the request, and its handler takes the base Res_Valrinor type.
    /// </summary>
    static RsValrinorEvent<Res_Valrinor, EventArgs> Net_ChangeMpointItem_Valrinor;
    #endregion

    #region REQ_PRESENT_GET_HISTORY, RES_PRESENT_GET_HISTORY
    static RsValrinorEvent<GetPresentHistoryRes, EventArgs> Net_GetPresentHistory_Valrinor;
    #endregion

    #region REQ_PRESENT_BUY_PRESENT_GOODS, RES_PRESENT_BUY_PRESENT_GOODS
    static RsValrinorEvent<BuyPresentGoodsRes, EventArgs> Net_BuyPresentGoods_Valrinor;
    #endregion

    #region REQ_GET_CHAT_STATUS, RES_GET_CHAT_STATUS
    static RsValrinorEvent<GetChatStatusRes, EventArgs> Net_GetChatStatus_Valrinor;
    #endregion

    #region REQ_SYNC_LOCATION2, RES_SYNC_LOCATION2
    /// <summary>
    /// The calls whose names end in 2 follow, from location sync through player modify, each in its
    /// own region with one Valrinor slot.
    /// </summary>
    static RsValrinorEvent<SyncLocation2Res, EventArgs> Net_SyncLocation2_Valrinor;
    #endregion

    #region REQ_CHANNEL_JOIN2, RES_CHANNEL_JOIN2
    static RsValrinorEvent<ChannelJoin2Res, EventArgs> Net_ChannelJoin2_Valrinor;
    #endregion

    #region REQ_CHANNEL_REJOIN2, RES_CHANNEL_REJOIN2
    static RsValrinorEvent<ChannelRejoin2Res, EventArgs> Net_ChannelRejoin2_Valrinor;
    #endregion

    #region REQ_CHANNEL_LEAVE2, RES_CHANNEL_LEAVE2
    static RsValrinorEvent<ChannelLeave2Res, EventArgs> Net_ChannelLeave2_Valrinor;
    #endregion

    #region REQ_CHANNEL_LEAVE_IF_EXISTS2, RES_CHANNEL_LEAVE_IF_EXISTS2
    /// <summary>
    /// Uses ChannelLeave2Res, the same type as Net_ChannelLeave2_Valrinor, in a separate slot.
    /// </summary>
    static RsValrinorEvent<ChannelLeave2Res, EventArgs> Net_ChannelLeavIifExists2_Valrinor;
    #endregion

    #region REQ_SEND_ACTION2, RES_SEND_ACTION2
    static RsValrinorEvent<SendAction2Res, EventArgs> Net_SendAction2_Valrinor;
    #endregion

    #region REQ_GET_CHANNEL_INFO2, RES_GET_CHANNEL_INFO2
    static RsValrinorEvent<GetChannelInfo2Res, EventArgs> Net_GetChannelInfo2_Valrinor;
    #endregion

    #region REQ_SEND_MESSAGE2, RES_SEND_MESSAGE2
    static RsValrinorEvent<SendMessage2Res, EventArgs> Net_SendMessage2_Valrinor;
    #endregion

    #region REQ_GET_MESSAGES2, RES_GET_MESSAGES2
    static RsValrinorEvent<GetMessages2Res, EventArgs> Net_GetMessages2_Valrinor;
    #endregion

    #region REQ_MODIFY_PLAYER2, RES_MODIFY_PLAYER2
    static RsValrinorEvent<ModifyPlayer2Res, EventArgs> Net_ModifyPlayer2_Valrinor;
    #endregion

    #region REQ_ACHIEVEMENT_GET_TODAY_MISSION, RES_ACHIEVEMENT_GET_TODAY_MISSION
    /// <summary>
    /// Today's mission comes in two slots of the same GetTodayMissionRes type; the second is for
    /// the no-delay request.
    /// </summary>
    static RsValrinorEvent<GetTodayMissionRes, EventArgs> Net_GetTodayMission_Valrinor;
    #endregion

    #region REQ_ACHIEVEMENT_GET_TODAY_MISSION_NO_DELAY, RES_ACHIEVEMENT_GET_TODAY_MISSION_NO_DELAY
    static RsValrinorEvent<GetTodayMissionRes, EventArgs> Net_GetTodayMissionNoDelay_Valrinor;
    #endregion

    #region REQ_ACHIEVEMENT_RECEIVE_COMPLETE_MISSION_REWARD, RES_ACHIEVEMENT_RECEIVE_COMPLETE_MISSION_REWARD
    /// <summary>
    /// Mission reward receipt: completion reward here, and each-mission reward in the next region.
    /// </summary>
    static RsValrinorEvent<ReceiveCompleteMissionRewardRes, EventArgs> Net_ReceiveCompleteMissionReward_Valrinor;
    #endregion

    #region REQ_ACHIEVEMENT_RECEIVE_EACH_MISSION_REWARD, RES_ACHIEVEMENT_RECEIVE_EACH_MISSION_REWARD
    static RsValrinorEvent<ReceiveEachMissionRewardRes, EventArgs> Net_ReceiveEachMissionReward_Valrinor;
    #endregion

    #region REQ_CHANGE_NICKNAME, REQ_CHANGE_NICKNAME
    /// <summary>
    /// Nickname change: a Valrinor slot with a RES_CHANGE_NICKNAME command slot.
    /// </summary>
    static RsValrinorEvent<ChangeNicknameRes, EventArgs> Net_ChangeNickName_Valrinor;
    static RsCommandEvent<RES_CHANGE_NICKNAME, EventArgs> Net_ChangeNickName;
    #endregion

    #region REQ_COUPON_USE, RES_COUPON_USE

    static RsValrinorEvent<UseCouponRes, EventArgs> Net_UseCoupon_Valrinor;

    #endregion

    #region REQ_GF_INFOS, RES_GF_INFOS
    static RsValrinorEvent<GetGFInfosRes, EventArgs> Net_GetGFInfos_Valrinor;
    #endregion

    #region REQ_SET_GREETINGS, RES_SET_GREETINGS
    /// <summary>
    /// Greetings: a plural set, a plural get and a singular set, in three slots with three response
    /// types.
    /// </summary>
    static RsValrinorEvent<SetGreetingsRes, EventArgs> Net_SetGreetings_Valrinor;
    #endregion

    #region REQ_GET_GREETINGS, RES_GET_GREETINGS
    static RsValrinorEvent<GetGreetingsRes, EventArgs> Net_GetGreetings_Valrinor;
    #endregion

    #region REQ_SET_GREETING, RES_SET_GREETING
    static RsValrinorEvent<SetGreetingRes, EventArgs> Net_SetGreeting_Valrinor;
    #endregion

    #region REQ_INVITE_NPC_FOOD, RES_INVITE_NPC_FOOD
    /// <summary>
    /// NPC food invitation: a Valrinor slot with a RES_INVITENPCFOOD command slot. The cool time
    /// purchase follows in its own region.
    /// </summary>
    static RsValrinorEvent<InviteNpcFoodRes, EventArgs> Net_InviteNpcFood_Valrinor;
    static RsCommandEvent<RES_INVITENPCFOOD, EventArgs> Net_InviteNpcFood;
    #endregion

    #region REQ_INVITENPC_BUY_COOLTIME, RES_INVITENPC_BUY_COOLTIME
    static RsValrinorEvent<BuyInviteNpcFoodCoolTimeRes, EventArgs> Net_BuyInviteNpcFoodCoolTime_Valrinor;
    #endregion

    #region REQ_GET_USER_COL_BOOK_ITEM, RES_GET_USER_COL_BOOK_ITEM
    /// <summary>
    /// Two GetUserCollectionBookItemRes slots, one for items and one named for items and rewards,
    /// kept apart.
    /// </summary>
    static RsValrinorEvent<GetUserCollectionBookItemRes, EventArgs> Net_GetUserCollectionBookItem_Valrinor;
    static RsValrinorEvent<GetUserCollectionBookItemRes, EventArgs> Net_GetUserCollectionItemAndReward_Valrinor;
    #endregion

    #region REQ_ROOM_ADD, RES_ROOM_ADD
    /// <summary>
    /// Field purchase: the Valrinor slot is typed on BuyFieldRes, with the RES_ROOM_ADD command
    /// slot. The room regions that follow each pair a Valrinor slot with a RES_ROOM_ command slot
    /// in the same way.
    /// </summary>
    static RsValrinorEvent<BuyFieldRes, EventArgs> Net_BuyField_Valrinor;
    static RsCommandEvent<RES_ROOM_ADD, EventArgs> Net_BuyField;
    #endregion

    #region REQ_ROOM_VISIT, RES_ROOM_VISIT
    static RsValrinorEvent<GetFieldObjectListRes, EventArgs> Net_GetFieldObjectList_Valrinor;
    static RsCommandEvent<RES_ROOM_VISIT, EventArgs> Net_GetFieldObjectList;
    #endregion

    #region REQ_ROOM_SWAP, RES_ROOM_SWAP
    static RsValrinorEvent<SwapZoneRes, EventArgs> Net_SwapZone_Valrinor;
    static RsCommandEvent<RES_ROOM_SWAP, EventArgs> Net_SwapZone;
    #endregion

    #region REQ_ROOM_UPGRADE, RES_ROOM_UPGRADE
    static RsValrinorEvent<FieldUpgradeRes, EventArgs> Net_FieldUpgrade_Valrinor;
    static RsCommandEvent<RES_ROOM_UPGRADE, EventArgs> Net_FieldUpgrade;
    #endregion

    #region REQ_ROOM_SETNAME, RES_ROOM_SETNAME
    static RsValrinorEvent<FieldNameChangeRes, EventArgs> Net_FieldNameChange_Valrinor;
    static RsCommandEvent<RES_ROOM_SETNAME, EventArgs> Net_FieldNameChange;
    #endregion

    #region REQ_SETFOODPASSWORD, RES_SETFOODPASSWORD
    /// <summary>
    /// Food password set and release each pair a Valrinor slot with a command slot.
    /// </summary>
    static RsValrinorEvent<SetFoodPasswordRes, EventArgs> Net_SetFoodPassword_Valrinor;
    static RsCommandEvent<RES_SETFOODPASSWORD, EventArgs> Net_SetFoodPassword;
    #endregion

    #region REQ_RELEASEFOODPASSWORD, RES_RELEASEFOODPASSWORD
    static RsValrinorEvent<ReleaseFoodPasswordRes, EventArgs> Net_ReleaseFoodPassword_Valrinor;
    static RsCommandEvent<RES_RELEASEFOODPASSWORD, EventArgs> Net_ReleaseFoodPassword;
    #endregion

    #region REQ_PUTAWAYEMPTYPLATELIST, RES_PUTAWAYEMPTYPLATELIST
    /// <summary>
    /// Putting away a list of empty plates, with only a Valrinor slot.
    /// </summary>
    static RsValrinorEvent<PutAwayEmptyPlateListRes, EventArgs> Net_PutAwayEmptyPlateList_Valrinor;
    #endregion

    #region REQ_DO_DEFAULT_ACTION, RES_DO_DEFAULT_ACTION
    static RsValrinorEvent<DoDefaultActionRes, EventArgs> Net_DoDefaultAction_Valrinor;
    static RsCommandEvent<RES_DO_DEFAULT_ACTION, EventArgs> Net_DoDefaultAction;
    #endregion

    #region REQ_GIVE_FOOD, RES_GIVE_FOOD
    static RsValrinorEvent<GiveFoodRes, EventArgs> Net_GiveFood_Valrinor;
    static RsCommandEvent<RES_GIVE_FOOD, EventArgs> Net_GiveFood;
    #endregion

    #region ADMIN_REQ_PASS_PET_FOOD_COOL_TIME, ADMIN_RES_PASS_PET_FOOD_COOL_TIME
    /// <summary>
    /// This region carries the ADMIN_ prefix. It pairs PassPetFoodCoolTimeRes with a command slot
    /// typed on RES_PASS_PET_FOOD_COOL_TIME.
    /// </summary>
    static RsValrinorEvent<PassPetFoodCoolTimeRes, EventArgs> Net_PassPetFoodCoolTime_Valrinor;
    static RsCommandEvent<RES_PASS_PET_FOOD_COOL_TIME, EventArgs> Net_PassPetFoodCoolTime_List;
    #endregion

    #region REQ_EVOLVE_PET, RES_EVOLVE_PET
    /// <summary>
    /// Pet evolve, rename, equip, house expansion, explore confirm, lock and unlock each pair a
    /// Valrinor slot with the RES_ command slot of matching name.
    /// </summary>
    static RsValrinorEvent<EvolvePetRes, EventArgs> Net_EvolvePet_Valrinor;
    static RsCommandEvent<RES_EVOLVE_PET, EventArgs> Net_EvolvePet;
    #endregion

    #region REQ_CHANGE_PET_NAME, RES_CHANGE_PET_NAME
    static RsValrinorEvent<ChangePetNameRes, EventArgs> Net_ChangePetName_Valrinor;
    static RsCommandEvent<RES_CHANGE_PET_NAME, EventArgs> Net_ChangePetName;
    #endregion

    #region REQ_EQUIP_PET, RES_EQUIP_PET
    static RsValrinorEvent<EquipPetRes, EventArgs> Net_EquipPet_Valrinor;
    static RsCommandEvent<RES_EQUIP_PET, EventArgs> Net_EquipPet;
    #endregion

    #region REQ_EXPAND_PET_HOUSE, RES_EXPAND_PET_HOUSE
    static RsValrinorEvent<ExpendPetHouseRes, EventArgs> Net_ExpendPetHouse_Valrinor;
    static RsCommandEvent<RES_EXPEND_PET_HOUSE, EventArgs> Net_ExpendPetHouse;
    #endregion

    #region REQ_CONFIRM_EXPLORE_PET, RES_CONFIRM_EXPLORE_PET
    static RsValrinorEvent<ConfirmExplorePetRes, EventArgs> Net_ConfirmExplorePet_Valrinor;
    static RsCommandEvent<RES_CONFIRM_EXPLORE_PET, EventArgs> Net_ConfirmExplorePet;
    #endregion

    #region REQ_LOCK_PET, RES_LOCK_PET
    static RsValrinorEvent<LockPetRes, EventArgs> Net_LockPet_Valrinor;
    static RsCommandEvent<RES_LOCK_PET, EventArgs> Net_LockPet;
    #endregion

    #region REQ_UN_LOCK_PET, RES_UN_LOCK_PET
    static RsValrinorEvent<UnLockPetRes, EventArgs> Net_UnLockPet_Valrinor;
    static RsCommandEvent<RES_UN_LOCK_PET, EventArgs> Net_UnLockPet;
    #endregion

    // 포획 관련

    #region REQ_PUTFOOD, RES_PUTFOOD

    static RsValrinorEvent<PutFoodRes, EventArgs> Net_PutFood_Valrinor;
    /// <summary>
    /// The command slot for the food-placement response, paired with the Valrinor slot declared just
    /// above it.
    /// </summary>
    static RsCommandEvent<RES_PUT_FOOD, EventArgs> Net_PutFood;

    #endregion

    #region REQ_CATCH_PET, RES_CATCH_PET

    /// <summary>
    /// Pet catch: a Valrinor slot with the RES_CATCH_PET command slot. Keep and release follow in
    /// the same pattern.
    /// </summary>
    static RsValrinorEvent<CatchPetRes, EventArgs> Net_CatchPet_Valrinor;
    static RsCommandEvent<RES_CATCH_PET, EventArgs> Net_CatchPet;

    #endregion

    #region REQ_KEEP_PET, RES_KEEP_PET

    static RsValrinorEvent<KeepPetRes, EventArgs> Net_KeepPet_Valrinor;
    static RsCommandEvent<RES_KEEP_PET, EventArgs> Net_KeepPet;

    #endregion

    #region REQ_RELEASE_PET, RES_RELEASE_PET

    static RsValrinorEvent<ReleasePetRes, EventArgs> Net_ReleasePet_Valrinor;
    static RsCommandEvent<RES_RELEASE_PET, EventArgs> Net_ReleasePet;

    #endregion

    #region REQ_AVATAR_NAME_CHANGE, RES_AVATAR_NAME_CHANGE
    /// <summary>
    /// Avatar name change, list, slot expansion, character change and unequip-all each pair a
    /// Valrinor slot with a RES_ command slot.
    /// </summary>
    static RsValrinorEvent<AvatarNameChangeRes, EventArgs> Net_AvatarNameChange_Valrinor;
    static RsCommandEvent<RES_AVATAR_NAME_CHANGE, EventArgs> Net_AvatarNameChange;
    #endregion

    #region REQ_GET_AVATAR_LIST, RES_GET_AVATAR_LIST
    static RsValrinorEvent<GetAvatarListRes, EventArgs> Net_GetAvatarList_Valrinor;
    static RsCommandEvent<RES_GET_AVATAR_LIST, EventArgs> Net_GetAvatarList;
    #endregion

    #region REQ_AVATAR_SLOT_EXPAND, RES_AVATAR_SLOT_EXPAND
    static RsValrinorEvent<AvatarSlotExpandRes, EventArgs> Net_AvatarSlotExpand_Valrinor;
    static RsCommandEvent<RES_AVATAR_SLOT_EXPAND, EventArgs> Net_AvatarSlotExpand;
    #endregion
    
    #region REQ_CHAR_CHANGE, RES_CHAR_CHANGE
    static RsValrinorEvent<CharChangeRes, EventArgs> Net_CharChange_Valrinor;
    static RsCommandEvent<RES_CHAR_CHANGE, EventArgs> Net_CharChange;
    #endregion
    
    #region REQ_UNEQUIP_ALL_AVATAR_EQUIPED_ITEM, RES_UNEQUIP_ALL_AVATAR_EQUIPED_ITEM
    static RsValrinorEvent<UnequipAllAvatarEquipedItemRes, EventArgs> Net_UnequipAllAvatarEquipedItem_Valrinor;
    static RsCommandEvent<RES_UNEQUIP_ALL_AVATAR_EQUIPED_ITEM, EventArgs> Net_UnequipAllAvatarEquipedItem;
    #endregion

    #region GET_SALE_GROUP
    /// <summary>
    /// From here on, the regions are tagged by a single name only. Each holds one Valrinor handler
    /// slot.
    /// </summary>
    static RsValrinorEvent<GetSaleGroupRes, EventArgs> Net_GetSaleGroup_Valrinor;
    #endregion

    #region GET_LUCKY_BOX
    static RsValrinorEvent<GetLuckyBoxRes, EventArgs> Net_GetLuckyBox_Valrinor;
    #endregion

    #region OPEN_RANDOM_BOX
    static RsValrinorEvent<OpenRandomBoxRes, EventArgs> Net_OpenRandomBox_Valrinor;
    #endregion

    #region SELECT_BOX
    static RsValrinorEvent<SelectBoxRes, EventArgs> Net_SelectBox_Valrinor;
    #endregion

    #region EXPAND_FARM_SLOT_SIZE
    static RsValrinorEvent<ExpandFarmSlotSizeRes, EventArgs> Net_ExpandFarmSlotSize_Valrinor;
    #endregion

    #region SELECT_FARM_OBJECT_WITH_RESERVATION
    /// <summary>
    /// Farm object selection with reservation. The reserved complete, harvest and ampoule regions
    /// follow in the same form, kept apart from the non-reserved farming slots above.
    /// </summary>
    static RsValrinorEvent<SelectFarmObjectWithReservationRes, EventArgs> Net_SelectFarmObjectWithReservation_Valrinor;
    #endregion

    #region COMPLETE_RESERVED_FARM_OBJECT
    static RsValrinorEvent<CompleteReservedFarmingObjectRes, EventArgs> Net_CompleteReservedFarmingObject_Valrinor;
    #endregion

    #region HARVEST_FARMED_OBJECT_WITH_RESERVATION
    static RsValrinorEvent<HarvestFarmedObjectWithReservationRes, EventArgs> Net_HarvestFarmedObjectWithReservation_Valrinor;
    #endregion

    #region USE_AMPOULE_FARM_OBJECT_WITH_RESERVATION
    static RsValrinorEvent<UseAmpouleFarmObjectWithReservationRes, EventArgs> Net_UseAmpouleFarmObjectWithReservation_Valrinor;
    #endregion
}
