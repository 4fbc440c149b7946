/*
 * Packets for the request board. They list requests with friend info keyed by long and post a new
 * request with a commission, reward and price type. They also accept, give up, skip the wait time
 * of, or collect a request named by type and unique key. Responses name the request to remove or
 * update by type and key, and may carry a new request item or a new friend entry.
 */
using System.Collections.Generic;
using ZenteDex.GameData;

namespace ZenteDex.Network {
    public class REQ_REQUEST_LIST : Req_Base {
    }

    public class RES_REQUEST_LIST : Res_Base {
        public RsDBRequest dbRequest;
        public Dictionary<long, RsFriendInfo> FriendInfoDict = new Dictionary<long, RsFriendInfo>();
    }

    public class REQ_REQUEST_SIGNUP : Req_Base {
        public int CommissionValue;
        public int RewardValue;
        public int ItemCount;
        public int ItemId;
        public Ref_PriceType PriceType;
    }

    public class RES_REQUEST_SIGNUP : Res_Base {
        public Ref_PriceType PriceType;
        public int PriceValue;
        public RsDBRequestItem AddRequestItem;
    }

    public class REQ_REQUEST_ACCEPT : Req_Base {
        public eRequestType RequestType;
        public long RequestUniqueKey;
        public string Friend_UserId; //Friend가 요청한 건의 accept일 경우 서버에서 알림메시지를 보낸다.
    }

    public class RES_REQUEST_ACCEPT : Res_Base {
        public RsPacketInventoryModifiedInfo InventoryModifiedInfo = new RsPacketInventoryModifiedInfo();
        public RsDBProfile Profile;
        public RsDBLevelInfo LevelInfo;

        /// <summary>
        /// Type and key of the request the client should drop from its lists.
        /// </summary>
        public eRequestType Remove_RequestType;
        public long Remove_RequestUniqueKey;

        public int Remove_RequestDataId;

        public RsDBRequestItem AddRequestItem; //FriendReQuest가 아닌경우 심을 가구를 리턴
        public RsFriendInfo AddFriendInfo; //Friend요청을 Accept 한 경우만 세팅
        public int NpcId; //Friend요청을 Accept 시 요청자가 NPC인 경우 완료했음을 알린다.
        public int CurrentNpcGFExp; //Friend요청을 Accept 시 요청자가 NPC인 경우 현재 GF 경험치를 알린다.
        public bool IsAlreadyDone;
    }

    public class REQ_REQUEST_GIVEUP : Req_Base {
        public eRequestType RequestType;
        public long RequestUniqueKey;
    }

    public class RES_REQUEST_GIVEUP : Res_Base {
        public RsPacketInventoryModifiedInfo InventoryModifiedInfo = new RsPacketInventoryModifiedInfo();
        public RsDBProfile Profile;

        public eRequestType Remove_RequestType;
        public long Remove_RequestUniqueKey;

        /// <summary>
        /// Same new-request and new-friend fields as the accept response.
        /// </summary>
        public RsDBRequestItem AddRequestItem;
        public RsFriendInfo AddFriendInfo;
        public bool IsAlreadyDone;
    }

    public class REQ_REQUEST_PASS_WAIT_TIME : Req_Base {
        public eRequestType RequestType;
        public long RequestUniqueKey;
    }

    public class RES_REQUEST_PASS_WAIT_TIME : Res_Base {
        public RsDBRequestItem AddRequestItem;
        public RsFriendInfo AddFriendInfo;

        public RsDBProfile Profile;

        /// <summary>
        /// Type and key of the request whose wait time was skipped, so the client updates it in
        /// place rather than removing it.
        /// </summary>
        public eRequestType Update_RequestType;
        public long Update_RequestUniqueKey;

        public bool IsPassRequest = true; //이 요청의 기한(대기리스트에서만 필요)이 지나 이용가능하다는것을 알려준다
    }

    public class REQ_REQUEST_RECEIVE : Req_Base {
        public eRequestType RequestType;
        public long RequestUniqueKey;
    }

    /// <summary>
    /// Only the inventory changes and the type and key of the removed request come back.
    /// </summary>
    public class RES_REQUEST_RECEIVE : Res_Base {
        public RsPacketInventoryModifiedInfo InventoryModifiedInfo = new RsPacketInventoryModifiedInfo();

        public eRequestType Remove_RequestType;
        public long Remove_RequestUniqueKey;
    }
}
