/*
 * Holds a flat set of named settings as public fields with no logic: mostly Int32 counts, limits
 * and times, some Single rates and factors, a few Boolean switches and one Int64. Fields have no
 * initializers, so any that are not assigned stay 0, 0.0f or false.
 */
using System;

namespace ZenteDex.Network
{
    public class GmAdminCode
    {
        public Int32 AMPLE_SLOT_LIMIT_COUNT;
        public Int32 CASH_GOODS_SALE_GROUP;
        public Boolean COUPON_BTN_STATUS;
        /// <summary>
        /// All four CRAFTING_ fields are Single, so they take fractional values, unlike the integer
        /// fields around them.
        /// </summary>
        public Single CRAFTING_PRICE_ANIMTIME_ADDRATE;
        public Single CRAFTING_PRICE_MULTIVALUE_COUNT;
        public Single CRAFTING_PRICE_MULTIVALUE_RATE;
        public Single CRAFTING_TOUCH_BONUS_TIME;
        public Single CRAFTING_TOUCH_MAX_BONUS_TIME;
        /// <summary>
        /// The per-friend and total daily limits are separate fields, and this class does not
        /// relate one to the other.
        /// </summary>
        public Int32 DAILY_FOOD_BALLOON_MAX_PER_FRIEND;
        public Int32 DAILY_FOOD_BALLOON_MAX_TOTAL;
        public Int32 DAILY_HEART_BALLOON_MAX_PER_FRIEND;
        public Int32 DAILY_HEART_BALLOON_MAX_TOTAL;
        public Int32 DAILY_RESET_TIME;
        public Int32 DEVICE_SPARE_DISC;
        public Single DECO_PENALTY_LIMIT;
        public Int32 FARMING_DRAG_DELAY;
        public Int32 FOOD_BALLOON_HEART_REWARD_COUNT;
        /// <summary>
        /// Despite its RATE suffix this is an Int32, like PET_GF_POINT_BAD_RATE,
        /// PET_GF_POINT_WORSE_RATE and ZONE_OPEN_CASH_RATE, so only whole numbers fit.
        /// </summary>
        public Int32 FOOD_PUTAWAY_EMPTY_PLATE_ALL_RATE;
        public Int32 FRIEND_RECOMMEND_LEVEL_MIN;
        public Single GOLD_CASH_EXCHANGE_RATE;
        public Int32 GUESTBOOK_ALARM_KEEP_TIME_DAY;
        public Int32 GUESTBOOK_BODY_TEXT_MAX;
        public Int32 GUESTBOOK_LOADING_COUNT;
        public Int32 GUESTBOOK_NOTICE_SLOT_MAX;
        public Int32 GUESTBOOK_REPLY_SLOT_MAX;
        public Int32 GUESTBOOK_REPLY_TEXT_MAX;
        public Single HEART_CASH_EXCHANGE_RATE;
        public Boolean JOINABLE_SQUARE_CHATTING;
        public Int32 INVITE_NPC_FOOD_COOL_TIME;
        public Int32 KAKAO_INVITE_DAY_MAX;
        public Int32 KAKAO_INVITE_EVENT_MAX;
        public Int32 KAKAO_INVITE_WAIT_TIME_DAY;
        public Int32 KAKAO_INVITE_REWARD_TYPE;
        public Int32 KAKAO_INVITE_REWARD_VALUE;
        /// <summary>
        /// The MARKET_ rate fields are Single, while MARKET_ITEM_LIMIT and MARKET_USE_LIMIT are
        /// Int32.
        /// </summary>
        public Single MARKET_CANCEL_RATE;
        public Single MARKET_COMMISION_RATE;
        public Single MARKET_MAX_SELL_PRICE_RATE;
        public Single MARKET_MIN_SELL_PRICE_RATE;
        public Int32 MARKET_ITEM_LIMIT;
        public Int32 MARKET_USE_LIMIT;
        public Int32 MISSIONBOARD_FIRST_CREATE_LEVEL;
        /// <summary>
        /// NICK_MAX_COUNT and NICK_MIN_COUNT, like REQUEST_MAX_COUNT and REQUEST_MIN_COUNT, are
        /// independent fields; nothing here keeps the minimum at or below the maximum.
        /// </summary>
        public Int32 NICK_MAX_COUNT;
        public Int32 NICK_MIN_COUNT;
        public Int32 NPC_VISIT_MAX;
        public Int32 NPC_VISIT_WAIT_TIME_SECOND;
        public Int32 PET_HIT_COUNTDOWN;
        public Int32 PET_GF_POINT_BAD_RATE;
        public Int32 PET_GF_POINT_WORSE_RATE;
        public Int32 PET_GF_POINT_DECREASE_TIME;
        public Int32 PET_GF_POINT_DECREASE_POINT;
        public Int32 PET_CHANGE_NAME_CASH_PRICE;
        /// <summary>
        /// The start and end times are separate Int32 fields, and no relation between them is
        /// enforced here.
        /// </summary>
        public Int32 PET_START_RANDOM_EAT_FOOD_ANI_TIME;
        public Int32 PET_END_RANDOM_EAT_FOOD_ANI_TIME;
        public Int32 PLAYER_NOTICE_KEEP_TIME_DAY;
        public Int32 POSTBOX_SLOT_MAX;
        /// <summary>
        /// There is one Boolean per suffix, so the AOS and IOS values can be set independently.
        /// </summary>
        public Boolean PRESENT_OPTION_ISSHOW_AOS;
        public Boolean PRESENT_OPTION_ISSHOW_IOS;
        public Int32 PRESENT_SHOP_SALE_GROUP;
        public Single REQUEST_COMMISION_RATE;
        public Int32 REQUEST_FRIEND_LIMIT_COUNT;
        public Int32 REQUEST_MAX_COUNT;
        public Int32 REQUEST_MIN_COUNT;
        public Single REQUEST_MIN_PRICE_RATE;
        public Int32 REQUEST_MY_LIMIT_COUNT;
        public Int32 REQUEST_NPC_LIMIT_COUNT;
        public Int32 REQUEST_PASS_WAIT_TIME_CASH_PRICE;
        public Int32 REQUEST_WAIT_TIME_SECOND;
        public Int32 SHOPNPC_GOODSLIST_IMMEDIATELY_UPDATE_PRICE;
        public Int32 SHOPNPC_MAX_GOODS_COUNT;
        public Int32 SQUARE_FORTUNE_ANIM_TIME;
        public Int32 SQUARE_FORTUNE_PRICE_TYPE;
        public Int32 SQUARE_FORTUNE_PRICE_VALUE;
        public Int32 SQUARE_FORTUNE_RESET_TIME;
        public Int32 TIMELINE_ALARM_KEEP_TIME_DAY;
        public Int32 TIMELINE_BODY_LOADING_COUNT;
        public Int32 TIMELINE_BODY_TEXT_MAX;
        public Int32 TIMELINE_HOT_HASHTAG_COUNT;
        public Int32 TIMELINE_REPLY_LOADING_COUNT;
        public Int32 TIMELINE_REPLY_TEXT_MAX;
        public Int32 TODAY_VISITOR_LOADING_COUNT;
        public Int32 USER_BLOCK_MAX;
        public Int32 USER_FOLLOW_MAX;
        public Int32 USER_FREE_CASH_MAX;
        /// <summary>
        /// This is the only Int64 field, so this limit can exceed Int32.MaxValue (2,147,483,647),
        /// which bounds every other USER_ maximum.
        /// </summary>
        public Int64 USER_GOLD_MAX;
        public Int32 USER_GREETING_TEXT_MAX;
        public Int32 USER_HEART_MAX;
        public Int32 USER_PAY_CASH_MAX;
        public Int32 USER_PROFILE_SLOT_MAX;
        public Int32 USER_QUIT_AND_RETURN_WAIT_TIME_DAY;
        public Int32 USER_SLEEPING_TIME_DAY;
        /// <summary>
        /// WAKEUP_PROMOTION is one of the Boolean switches and stays false unless assigned.
        /// </summary>
        public Boolean WAKEUP_PROMOTION;
        public Int32 ZONE_OPEN_CASH_RATE;
    }
}
