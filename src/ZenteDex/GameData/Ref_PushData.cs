using ZenteDex;
using UnityEngine;

namespace ZenteDex.GameData
{
    /// <summary>
    /// Push kinds start at 1 and count up implicitly. Adding an entry in the middle renumbers every
    /// kind after it.
    /// </summary>
    public enum Ref_PushData
    {
        /// idle(b) ==> _Null(t) ==> if(Show && Resume) StartCheck(), OnCheck() ==> 현재 표출 상태를 체크하는 함수
        /// idle(t) ==> Start(t-1) ==> OnCheck() ==> 현재 표출 상태를 체크하는 함수
        /// idle(t) ==> Resume(b) ==> if(Show) OnCheck() ==> 현재 표출 상태를 체크하는 함수

        FARMING_PUSH = 1, /// 파밍 진행 표시(말풍선 표시) 현재 진행 결과가 실패 && 받을 우편이 없음
        UPGRADE_PUSH, /// 기구 업그레이드 표시 현재 팝업 닫혀있음 && 업그레이드한 마지막 기구 겹침 검사 필요
        NPCSHOP_PUSH, /// 상점이 새로 고침 했음.
        COMEBACK_PUSH, /// 복귀유저 유지 시간이 끝나가고 있음.
        FOOD_PUSH_NOTICE, /// 먹을 하트가 현재 주변에 있음.
        MARKET_PUSH_NOTICE, /// 세for { System.DateTime.Now - ((System.DateTime)rd["RegTime"]).AddDays(ExpireTimeByDay) >= 0f 에 도달한 물품이 있음. 1시간 주기로 갱신해서 조건 만족하면 보여주고 끔. (업데이트 후 70분간은 완벽하게 동작) 그리고 팝업 열릴 때 갱신을 해줌.  세for { System.DateTime.Now - ((System.DateTime)rd["RegTime"]).AddDays(ExpireTimeByDay) >= 0f 에 도달하기 true ---------------> UI popup 
                                                                                                                                                                                 /// 새 물품은 생기는 게 아니라서 실시간 갱신이 별로 중요하진 않음. 단, 네트웍 에러 뜨면 빨리 사라지는 버그 있으므로, 단 너무 잦은 통신은 하지 않음.
        POSTBOX_PUSH_NOTICE, /// 받을 우편이 있음. UI, badge
        /// <summary>
        /// Some kinds come as a pair: one drives the badge in the UI and the other is a plain
        /// notice. They are kept as separate values.
        /// </summary>
        GUESTBOOK_NEW_PUSH_NOTICE, /// 새 방명록 - UI, badge
        GUESTBOOK_NEW_NOTICE, /// 새 방명록
        GUESTBOOK_REPLY_NOTICE, /// 방명록 댓글 있음
        GUESTBOOK_REPLY_DELETE_NOTICE, /// 방명록 댓글이 삭제됨, 알림만 
        GUESTBOOK_FOLLOWER_NOTICE,  ///방금 가진 방명록 중에 팔로워만 볼 수 있는 방명록 있음 - 이건 친구수만큼 dic을 가지고 있어야 해서, 좀 불편하긴 함.
        TIMELINE_NEW_NOTICE,    /// badge, Alram     
        TIMELINE_REPLY_NOTICE,  /// 타임라인 해당 글에 내가 쓴 답글에 다른 사람이 글 달기 TimeLineHasMyReply / TimeLineReplyNoti
        TIMELINE_LIKE_NOTICE,   /// 타임라인 글에 칭찬해요
        TIMELINE_REPLYLIKE_NOTICE,     /// 타임라인 댓글에 칭찬해요(내 이름으로 한글에 달린것, 알아볼 수 있는게 좋을 것 같음)
        REQUEST_FINISH_NOTICE,  /// 나의 의뢰가 다 완료됨. 한번은 확실하게 알려주어야 함
        FOOD_NOTICE,            /// 먹을 하트가 급증함. unity
        BLOCKED_NOTICE,         /// 내가 상대를 차단함
        UNBLOCKED_NOTICE,       /// 상대가 나를 차단함, 왜냐하면, 연락 가능한 사람이 있다는 점을 알려주어야 혼란이 없음, 친구일 경우에다가 이 메세지를 줄 수는 없음(호구라서)
        FOLLOW_NOTICE,          /// 친구
        /// <summary>
        /// FOLLOW_NOTICE and UNFOLLOW_NOTICE are separate values, even though the comment here says
        /// they share a code.
        /// </summary>
        UNFOLLOW_NOTICE,        /// 친구 -> 같은 코드로 공유
        /// <summary>
        /// GACHA_PUSH is the last kind. New kinds belong before Max, so that Max stays one past the
        /// highest kind.
        /// </summary>
        GACHA_PUSH, /// 가챠시간 도달 미션보드 서버 체크
        Max,
    }
}
