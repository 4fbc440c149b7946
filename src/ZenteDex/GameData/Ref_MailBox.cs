/*
 * Names the kinds of mailbox entries with fixed integer values: one run from 3 to 19 and a second
 * run starting at 1001.
 */
using ZenteDex;
using UnityEngine;

namespace ZenteDex.GameData
{
	public enum Ref_MailBox 
	{
        Mailbox_Request = 3,   
        Mailbox_Inven_Fail = 4,
        Mailbox_Dressroom_Fail = 5,   
        Mailbox_Regular_Get = 6,   
        Mailbox_DailyReward = 7,            /// 매일 발송
        Mailbox_FriendInvite = 8,           /// 이벤트용  
        Mailbox_dDay = 9,                   /// d-day 
        Mailbox_FriendPresent_Get = 10,   
        Mailbox_FriendPresent_Bonus_Get = 11,
        Mailbox_IapItem = 12,
        Mailbox_LaunchingPromotion = 13,
        Mailbox_Kakaotalk = 14,
        Mailbox_MonthlyReward = 15,
        Mailbox_Square01_LuckyBoxReward = 16,
        PetReward_DefaultItem = 17,
        PetReward_RareItem = 18,
        Box_Inven_Fail = 19, //메일에서 재구매 실패계

        Mailbox_WelvevioBillingItem = 1001,
        Mailbox_CouponItem = 1002,
        /// <summary>
        /// Max is one above the highest value, not a count of entries, because 0–2 and 20–1000 are
        /// unused.
        /// </summary>
        Max = 1003,
    }

}
