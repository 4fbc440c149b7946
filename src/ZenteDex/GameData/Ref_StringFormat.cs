using ZenteDex;
using UnityEngine;

namespace ZenteDex.GameData
{
    /// 치환할 문자열을 구분하는 identifier
    public enum Ref_StringFormat
    {
        /// <summary>
        /// Tag values run from 1000 to 1009 with no gaps, and Max is 1010. Some tags name the mail
        /// kind they fill in: mail 9 matches Mailbox_dDay and mail 8 matches Mailbox_FriendInvite.
        /// </summary>
        _UR = 1000,     /// 복귀 시효  	        mail ID 9, // listitem=592:ko
        _EG = 1001,  	/// 받을 수 있는 이벤트 mail ID 8, // listitem=593:ko
        _PM = 1002, 	/// 월 우편함 mail ID 15,             // listitem=594:ko
        _PMP = 1003, 	/// 월 우편함 지급    mail ID 16,  // listitem=595:ko
        /// <summary>
        /// Mail 20 has no entry in Ref_MailBox.
        /// </summary>
        _ICDC = 1004, 	/// 쿠폰 결과 - 성공. mail ID 20,  // listitem=596:ko
        _ICDCP = 1005,  /// 쿠폰 결과 - 기간 만료. // listitem=597:ko
        _NICK = 1006, 	/// 닉네임    // listitem=599:ko
        _UN = 1007, 	/// My UID    // listitem=600:ko
        _URR = 1008,    /// 보상 아이템 // listitem=601:ko
        _EAYO = 1009,    /// 맛있게 먹었다냥! // listitem=641:ko
        Max = 1010,
    }

}
