using ZenteDex.GameData;

namespace ZenteDex.Network {
    public class REQ_ITEM_UPGRADE : Req_Base {
        public long FieldObject_Uniquekey;
        public int Field_ID; // 여러 필드(잠금해제)가 생긴 상황에서 먼저 세팅 햇던 어떤 필드에 있는 월드 아이템인지 체크하기 위해
    }

    public class RES_ITEM_UPGRADE : Res_Base {
        public long FieldObject_Uniquekey;
        public int Field_ID;
        /// <summary>
        /// Is returned by the server; the client does not compute it.
        /// </summary>
        public int GrowthTime;
        public RsDBProfile Profile;
        public RsPacketInventoryModifiedInfo InventoryModifiedInfo = new RsPacketInventoryModifiedInfo();
    }

    public class REQ_ITEM_UPGRADE_RESULT : Req_Base {
        public long FieldObject_Uniquekey;
        public int Zone_UniqueKey;
        /// <summary>
        /// Is sent by the client and echoed back in the result so the client can match the reply.
        /// </summary>
        public bool IsPass; // 클라이언트에서 패스 서버에 요청시 비용 때문에 Pass 하고, 아니면 false
    }

    public class RES_ITEM_UPGRADE_RESULT : Res_Base {
        public long FieldObject_Uniquekey;
        public int Field_UniqueKey;
        public int Zone_UniqueKey;
        public bool IsPass; // 클라이언트에서 패스 서버에 요청시 비용 때문에 Pass 하고, 아니면 false
        public Ref_PriceType PriceType;
        public int PriceValue;
        public RsDBProfile Profile;
        public RsPacketFieldModifiedInfo FieldModifiedInfo = new RsPacketFieldModifiedInfo();
    }
}
