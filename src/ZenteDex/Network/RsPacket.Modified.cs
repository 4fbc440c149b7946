using System.Collections.Generic;

namespace ZenteDex.Network
{
    #region 서버 → 클라이언트
    public class RES_FIELD_EDIT : Res_Base
    {
        public RsDBProfile Profile;                     // 유저 프로파일 정보 (골드/포인트/양보/루비)
        public RsPacketFieldModifiedInfo FieldModifiedInfo = new RsPacketFieldModifiedInfo();     // 필드에 대한 수정정보
        public RsPacketInventoryModifiedInfo InventoryModifiedInfo = new RsPacketInventoryModifiedInfo();   // 인벤토리에 대한 수정정보

        public RsDBRoomInfo Roominfo; // room info
    }
    #endregion


    #region 패킷 인스턴스 데이터
    /// <summary> 필드 오브젝트 기존 ClientKey와 UniqueKey 쌍 </summary>
    public class RsPacketFieldObjectKeyPair
    {
        public long FieldObject_ClientKey;		    // 필드 오브젝트 기존 클라이언트키
        public long FieldObject_UniqueKey;          // 필드 오브젝트 유니크 키
    }
    /// <summary> 인벤 타일 → 필드 배치 </summary>
    public class RsPacketInvenToFieldObject
    {
        public long Item_UniqueKey;                 // 인벤토리 아이템 유니크 키
        public int Item_ID;                          // 아이템 아이디
        public long FieldObject_ClientKey;	        // 필드 오브젝트 생성용 키
        public long Parent_ClientKey;               // 부모 필드 오브젝트
        public int Zone_UniqueKey;                   // zoneUniqueKey 값

        public bool isFlip;                      // 좌우반전
        public int baseTileCoord_X;              // 타일 좌표 기준(X)
        public int baseTileCoord_Y;              // 타일 좌표 기준(Y)

    }
    /// <summary> 필드 오브젝트 → 인벤 타일 이동 </summary>
    public class RsPacketFieldObjectToInven
    {
        public long FieldObject_ClientKey;         // 필드 오브젝트 클라이언트 키
        public long FieldObject_UniqueKey;         // 필드 오브젝트 유니크 키
        public int Item_ID;                        // 아이템 ID
    }
    /// <summary> 인벤 수집 판매 (스택 아이템) </summary>
    public class RsPacketInvenStackItemSell
    {
        public int Item_ID;						// 팔려는 아이템 ID
        /// <summary>
        /// A count of -1 sells the whole stack of this item ID instead of a fixed amount.
        /// </summary>
        public int Item_Count;					// 팔려는 아이템 개수 (-1=전체판매)
    }
    /// <summary> 인벤 타일 판매 (유니크 아이템) </summary>
    public class RsPacketInvenUniqItemSell
    {
        public long Item_UniqueKey;                // 팔려는 아이템 유니크 키
        public int Item_ID;						// 팔려는 아이템 ID
    }
    /// <summary> 필드 오브젝트 판매 (가구) </summary>
    public class RsPacketFieldObjectSell
    {
        public long FieldObject_UniqueKey;         // 팔려는 필드 오브젝트 유니크 키
        public int Item_ID;						// 팔려는 아이템 ID
    }
    /// <summary> 필드 오브젝트 이동 (일반필드, 존필드) </summary>
    public class RsPacketFieldObjectMove
    {
        /// <summary>
        /// Meaning depends on the move kind: from a zone field to the garden it is the source
        /// object's key; inside a normal field it is the key of the object being moved.
        /// </summary>
        public long FieldObject_UniqueKey;         // 존필드 → 텃밭  이동시 원본 존필드 오브젝트 키, 일반필드 내에서 오브젝트 이동시 변경되는 오브젝트 키

        public int Item_ID;						// 아이템 ID
        public long Parent_UniqueKey;                 // 부모 필드 오브젝트 유니크 키

        public bool isFlip;                      // 좌우반전
        public int baseTileCoord_X;              // 타일 좌표 기준(X)
        public int baseTileCoord_Y;              // 타일 좌표 기준(Y)

        /// <summary>
        /// These three keys are read only for a zone field → garden move, where a copy is created
        /// under a new client key; a move within one field leaves them unused.
        /// </summary>
        public int Zone_UniqueKey;						// 존필드 → 텃밭으로 이동시 들어갈 존 키
        public long FieldObject_ClientKey;        // 존필드 → 텃밭으로 이동시 생성되는 카피본 필드 오브젝트 클라이언트 키

        // 존필드 → 텃밭으로 이동할 경우에만 사용됨
        public long Parent_ClientKey;                     // 부모 필드 오브젝트 클라이언트 키
    }
    #endregion


    #region 필드 수정 패킷 모음
    /// <summary> 아이템 스택 증감량 </summary>
    public class RsPacketModifiedStack
    {
        public int PrevStack;						// 이전 스택
        public int NewStack;						// 이후 스택
        public RsPacketModifiedStack() { }
        public RsPacketModifiedStack(int prevStack, int newStack) { PrevStack = prevStack; NewStack = newStack; }
    }
    /// <summary> 인벤토리 수정 패킷 (서버 → 클라이언트) </summary>
    public class RsPacketInventoryModifiedInfo
    {
        /// <summary>
        /// Tells the client whether mail was also added, so the mailbox can be refreshed alongside
        /// the inventory changes.
        /// </summary>
        public bool IsAddPost;
        public List<RsDBItem> AddItemList = new List<RsDBItem>();                      //  Item : 추가
        public List<RsDBUniqItem> AddUniqItemList = new List<RsDBUniqItem>();  // UniqItem : 추가

        /// <summary>
        /// Plain items are removed by item ID (int), and unique items by their unique key (long).
        /// The two lists must not be mixed up.
        /// </summary>
        public List<int> RemoveItemList = new List<int>();                             //  Item : 삭제
        public List<long> RemoveUniqItemList = new List<long>();            // UniqItem : 삭제

        /// <summary>
        /// Keyed by item ID so each item appears once per packet; fill it through
        /// AddUpdateStackList, which merges repeat changes.
        /// </summary>
        public Dictionary<int, RsPacketModifiedStack> UpdateStackList = new Dictionary<int, RsPacketModifiedStack>();  // 수량 변경

        public void AddUpdateStackList(int itemID, int prevStack, int newStack)
        {
            // Stack updates for one item are merged into a single entry: the first call's
            // PrevStack is kept and only NewStack moves. Example: calls (5→3) then (3→1) leave one
            // entry 5→1, so the client sees the whole change across the packet.
            if (UpdateStackList.ContainsKey(itemID))
            {
                UpdateStackList[itemID].NewStack = newStack;
            }
            else
            {
                // First change for this item ID; later calls for the same ID only overwrite
                // NewStack on this instance.
                UpdateStackList.Add(itemID, new RsPacketModifiedStack(prevStack, newStack));
            }
        }
    }
    /// <summary> 필드 수정 패킷 (서버 → 클라이언트) </summary>
    public class RsPacketFieldModifiedInfo
    {
        public int Field_UniqueKey;                        // 필드 유니크 키
        public int Field_ID;                          // 필드 아이디
        // n타일 내부 오브젝트 리스트 (인벤 → n타일, n타일 → 인벤)
        public Dictionary<long, RsDBFieldObject> UpdateFieldObjectDic = new Dictionary<long, RsDBFieldObject>();		// 업데이트 할것
        public List<long> RemoveFieldObjectList = new List<long>();                        // 삭제된 오브젝트 리스트
       
        // 파밍타일 오브젝트 리스트 (수집중인 농작물, 업데이트, 삭제)
        public Dictionary<long, RsDBCollectFarm> UpdateCollectFarmDic = new Dictionary<long, RsDBCollectFarm>();		// 업데이트
        public List<long> RemoveCollectFarmList = new List<long>();                        // 삭제
        // 스킨아이템 리스트 (존 벽지나 바닥, 업데이트, 삭제)
        public List<RsDBSkinItem> UpdateZoneSkinItemList = new List<RsDBSkinItem>();	// 업데이트
        public List<RsDBSkinItem> RemoveZoneSkinItemList = new List<RsDBSkinItem>();	// 삭제      
    }

    #endregion

    #region 우편함
    public class REQ_POSTBOX_INFO : Req_Base
    {
        public int nStart;
        public int nCount;
    }
    public class RES_POSTBOX_INFO : Res_Base
    {
        public Dictionary<long, RsDBPost> PostDict = new Dictionary<long, RsDBPost>();
    }
    public class REQ_POSTBOX_RECEIVE : Req_Base
    {
        public List<long> ReceivePostList = new List<long>();
    }
    public class RES_POSTBOX_RECEIVE : Res_Base
    {
        public RsDBProfile Profile;
        public RsDBLevelInfo LevelInfo;
        public RsPacketInventoryModifiedInfo InventoryModifiedInfo = new RsPacketInventoryModifiedInfo();
        public List<long> ReceivePostList = new List<long>();
    }
    public class REQ_POSTBOX_DELETE : Req_Base
    {
        public List<long> DeletePostList = new List<long>();
    }
    public class RES_POSTBOX_DELETE : Res_Base
    {
        public List<long> DeletePostList = new List<long>();
    }

    #endregion

    #region 일일 퀘스트
    public class REQ_QUEST_CHECK : Req_Base
    {
        public int QuestID;
    }
    public class RES_QUEST_INFO : Res_Base
    {
    }
    #endregion

    #region 퀘스트 스탭 클리어
    public class REQ_QUEST_STEP_COMPLETE : Req_Base
    {
        public int QuestID;
        public int StepID;
        public bool IsPass;
    }
    public class RES_QUEST_STEP_COMPLETE : RES_QUEST_INFO
    {
        public int PriceValue;
        public ZenteDex.GameData.Ref_PriceType PriceType;
        public RsPacketInventoryModifiedInfo InventoryModifiedInfo = new RsPacketInventoryModifiedInfo();
    }
    #endregion

    #region 일일 퀘스트 완료 (보상달라고 요청 보내기)
    public class REQ_QUEST_COMPLETE : Req_Base
    {
        public int QuestID;
    }
    public class RES_QUEST_COMPLETE : RES_QUEST_INFO
    {
        public RsPacketQuestRewardInfo RewardInfo;

        public RsDBProfile Profile;                     // QuestReward 갱신을 위해 추가함.
        public RsDBLevelInfo LevelInfo;
        public RsPacketInventoryModifiedInfo InventoryModifiedInfo = new RsPacketInventoryModifiedInfo();

        public List<RsDBFieldObject> UnLockedFieldObjects;
        public int CompleteID;
    }
    public class RsPacketQuestRewardInfo
    {
        public int Exp;
        public int Gold;
        public int Heart;
        public int Cash;

        public int ZoneID;

        public int BuffExp;
        public int BuffGold;

        public Dictionary<int, int> ItemList = new Dictionary<int, int>();
        public Dictionary<int, int> NpcGfList = new Dictionary<int, int>();

        public RsPacketQuestRewardInfo() { }
        /// <summary>
        /// Builds the reward from the three reward slots of a quest row. Each slot can set a scalar
        /// (later slots overwrite earlier ones of the same type) or add to a list.
        /// </summary>
        public RsPacketQuestRewardInfo(ZenteDex.GameData.DBC_QuestInfoTable dbcQuest, bool IsGenderGirl)
        {
            // Reset all totals so the slots below start from zero, even though a new instance
            // already has these defaults.
            Exp = 0;
            Gold = 0;
            Heart = 0;
            Cash = 0;
            ZoneID = 0;
            BuffExp = 0;
            BuffGold = 0;
            ItemList.Clear();
            NpcGfList.Clear();
            // When a slot is gender-checked and the player is not a girl, the male item ID is
            // used; otherwise the regular item ID is used. The gender choice applies only to the
            // item ID, not to the count, affection or zone values.
            AddReward(dbcQuest.RewType1, dbcQuest.RewStatusValue1,
                (dbcQuest.IsGenderCheck1 && !IsGenderGirl ? dbcQuest.RewItemId1_Male : dbcQuest.RewItemId1), dbcQuest.RewItemCnt1,
                dbcQuest.RewGfNpcId1, dbcQuest.RewGfValue1, dbcQuest.RewZoneId1);
            AddReward(dbcQuest.RewType2, dbcQuest.RewStatusValue2,
                (dbcQuest.IsGenderCheck2 && !IsGenderGirl ? dbcQuest.RewItemId2_Male : dbcQuest.RewItemId2), dbcQuest.RewItemCnt2,
                dbcQuest.RewGfNpcId2, dbcQuest.RewGfValue2, dbcQuest.RewZoneId2);
            AddReward(dbcQuest.RewType3, dbcQuest.RewStatusValue3,
                (dbcQuest.IsGenderCheck3 && !IsGenderGirl ? dbcQuest.RewItemId3_Male : dbcQuest.RewItemId3), dbcQuest.RewItemCnt3,
                dbcQuest.RewGfNpcId3, dbcQuest.RewGfValue3, dbcQuest.RewZoneId3);
        }
        /// <summary>
        /// Applies one reward slot. Only the argument matching RewardType is read; the others are
        /// ignored. An unlisted reward type leaves everything unchanged.
        /// </summary>
        public void AddReward(ZenteDex.GameData.Ref_RewardType RewardType, int StatusValue, int ItemID, int ItemCnt, int GfNpcID, int GfNpcValue, int GfZoneID)
        {
            switch (RewardType)
            {
                case ZenteDex.GameData.Ref_RewardType.EXP:
                    // Scalar rewards are assigned, not added, so if two slots share a type, the
                    // later slot wins.
                    Exp = StatusValue;
                    break;
                case ZenteDex.GameData.Ref_RewardType.GOLD:
                    Gold = StatusValue;
                    break;
                case ZenteDex.GameData.Ref_RewardType.HEART:
                    Heart = StatusValue;
                    break;
                case ZenteDex.GameData.Ref_RewardType.CASH:
                    Cash = StatusValue;
                    break;
                case ZenteDex.GameData.Ref_RewardType.ITEM:
                    // Dictionary.Add throws if two slots give the same item ID, so a row that
                    // repeats an item in two ITEM slots fails here instead of adding the counts
                    // together.
                    ItemList.Add(ItemID, ItemCnt);
                    break;
                case ZenteDex.GameData.Ref_RewardType.GOODFEELING:
                    // Same duplicate-key rule as ItemList: two GOODFEELING slots for one NPC
                    // throw.
                    NpcGfList.Add(GfNpcID, GfNpcValue);
                    break;
                case ZenteDex.GameData.Ref_RewardType.ZONE:
                    // The zone reward comes from the GfZoneID argument, which the quest
                    // constructor fills from the RewZoneId columns.
                    ZoneID = GfZoneID;
                    break;
            }
        }
    }
    #endregion

    #region 필드 변경
    public class REQ_FIELD_CHANGE : Req_Base
    {
        public int Field_Key;
    }
    public class RES_FIELD_CHANGE : Res_Base
    {
        public enum eResult
        {
            Success = 0,
            Fail,
        }
        public eResult Result;
        public RsDBField Field;
    }
    #endregion

    #region 존 오픈 요청
    public class REQ_OPEN_ZONE : Req_Base
    {
        public int Field_ID;
        public int Zone_ID;
        public ZenteDex.GameData.Ref_PriceType PayPriceType;     // 교환 재화 타입
        public int PayPriceValue;                               // 교환 재화 금액
    }
    public class RES_OPEN_ZONE : Res_Base
    {
        public enum eResult
        {
            Success = 0,
            Unknown_Field,                  // 나타내는 필드 아이디가 없음
            Unknown_Zone,                   // 해제하려는 존 아이디가 없음
            Already_Zone_Opened,            // 이미 해제한 존임
            Building_Zone,                  // 지금 이미 건설중인 존이 있음
            OpenConditionNotComplete,       // 해제 조건을 채우지 못함
            NotEnoughRequireItem,         // 아이템 소모가 부족함
            /// <summary>
            /// These two results come from comparing the client's claimed payment type and amount
            /// against the server's own price.
            /// </summary>
            MissmatchPriceType,             // 위조탐지 | 클라이언트와 서버의 판매 자원이 맞지 않음
            NotEnoughPayment,               // 위조탐지 | 클라이언트 서버의 판매 가격이 맞지 않음
        }
        public eResult Result;
        public int Field_ID;
        public int Zone_ID;
        public System.DateTime OpenTime;
        public ZenteDex.GameData.Ref_PriceType PayPriceType;
        public RsPacketInventoryModifiedInfo InventoryModifiedInfo = new RsPacketInventoryModifiedInfo();

        public List<RsDBFieldObject> UnLockedFieldObjects;

        public RsDBProfile Profile;
    }
    #endregion

    #region 농사 수확 요청
    public class RsPacketHarvestInfo
    {
        public long FieldObject_UniqueKey;  // 수확할 필드 오브젝트키
        public long	CollectFarm_UniqueKey;  // 수확할 파밍 오브젝트 키	

        public bool isFlip;              // 좌우반전
        public int baseTileCoord_X;      // 타일 좌표 기준(X)
        public int baseTileCoord_Y;      // 타일 좌표 기준(Y)

        /// <summary>
        /// Sent with each harvest entry so the server can compare the client's timing against its
        /// own.
        /// </summary>
        public float offsetSeconds;
    }
    public class REQ_FARMING_HARVEST : Req_Base
    {
        public int          Field_ID;               // 위치한 필드 ID    
        public List<RsPacketHarvestInfo> HarvestList = new List<RsPacketHarvestInfo>();     // 수확목록
    }
    public class RES_FARMING_HARVEST : Res_Base
    {
        public enum eResult
        {
            Success = 0,
            Unknown_Field,                  // 나타내는 필드 아이디가 없음
            Unknown_FieldObject,            // 나타내는 필드 오브젝트 키가 없음
            Unknown_CollectFarm,            // 나타내는 수확머신  키가 없음
            NotFarmingObject,               // 농사 수확을 할 수 없는 오브젝트임
            NotFarmingComplete,             // 농사 수확을 완료할 수 없는 시간임
            MissmathPassPrice,              // 농사 수확 즉시완료 비용의 가격이 불일치 함
            NotEnoughPassPrice,             // 농사 수확 즉시완료 비용이 부족함
            UnDefinedError,                 // DB에러
        }
        public eResult                  Result;
        public int                      Field_ID;
        public RsDBProfile              Profile;                        // 보상으로 갱신되는 유저 프로파일
        public RsDBLevelInfo            LevelInfo;                      // 보상으로 갱신되는 레벨+현재exp
        public RsPacketFieldModifiedInfo FieldModifiedInfo = new RsPacketFieldModifiedInfo();             // 필드에 대한 수정정보
        public RsPacketInventoryModifiedInfo InventoryModifiedInfo = new RsPacketInventoryModifiedInfo();	// 인벤토리에 대한 수정정보
    }
    #endregion

    #region 농사 수확물 선택 요청
    public class REQ_FARMING_SELECT : Req_Base
    {
        public int              Field_ID;                                   // 수확하는 필드 ID    
        /// <summary>
        /// Keyed by field object unique key, so each object can be asked to select only one crop
        /// per request.
        /// </summary>
        public Dictionary<long, RsRequestFarmingSelectEntity> SelectEntityDic = new Dictionary<long, RsRequestFarmingSelectEntity>();        // key: 선택 시도한 필드 오브젝트 키,
                                                                                                                                            // value: 선택하려는 작물 목록
        public System.DateTime  ClientStartTime = RsTimeSystem.UtcNow;      // 클라이언트 스타트 시간
        public System.DateTime  ClientEndTime = RsTimeSystem.UtcNow;        // 클라이언트 종료 시간
    }
    public class RsRequestFarmingSelectEntity
    {
        public long FieldObject_UniqueKey;
        public int Select_FarmID;
        /// <summary>
        /// Defaults to the creation time of this entry, so build entries at the moment of selection
        /// or assign the time explicitly.
        /// </summary>
        public System.DateTime ClientSelectTime = RsTimeSystem.UtcNow;  // 클라이언트 선택 시간
        public RsRequestFarmingSelectEntity() { }
        public RsRequestFarmingSelectEntity(long uniqueKey, int farmID)
        {
            FieldObject_UniqueKey = uniqueKey;
            Select_FarmID = farmID;
        }
    }
    public class RES_FARMING_SELECT : Res_Base
    {
        public enum eResult
        {
            Success = 0,
            Unknown_Field,                      // 나타내는 필드 아이디가 없음
            Unknown_FieldObject,                // 나타내는 필드 오브젝트 키가 없음
            NotFarmingObject,                   // 농사 수확을 할 수 없는 오브젝트임
            NotFarmingReady,                    // 농작물이 재배중인 있는 시간이 아님
            NotFarmingSelect,                   // 더 이상 농작물을 재배중일 수 없음
            MissmathFarmingObject,              // 선택하는 아이템이 필드 오브젝트 키에 해당하는 값이 아님
            NotEnoughUseItem,
            NotEnoughPrice,
            OpenConditionFailed,
            MaxCountOver,                       // 최대 생산을 초과하였습니다.
            WrongStartEndTime,                  // 클라이언트와 서버의 선택된 끝 시간이 일치하지 않음
            WrongSelectTime,                    // 클라이언트와 서버의 선택된 시간이 일치하지 않음   
        }

        public eResult                  Result;
        public int                      Field_ID;                       // 위치한 필드 ID    
        public RsDBProfile              Profile;                    // 갱신된 유저 프로파일
        /// <summary>
        /// Partial failure: entities listed here failed with the given reason, while the rest of
        /// the request can still succeed.
        /// </summary>
        public Dictionary<long, eResult> FailedEntityDic = new Dictionary<long, eResult>();                // key: 선택 시도한 필드 오브젝트 키, value: 선택 요청 실패 이유
        public RsPacketFieldModifiedInfo FieldModifiedInfo = new RsPacketFieldModifiedInfo();             // 필드에 대한 수정정보
        public RsPacketInventoryModifiedInfo InventoryModifiedInfo = new RsPacketInventoryModifiedInfo();	// 인벤토리에 대한 수정정보
    }
    #endregion

    #region 농사 완료
    public class REQ_FARMING_COMPLETE : Req_Base
    {
        public int				        Field_ID;				// 위치한 필드 ID    
        public long					    FieldObject_UniqueKey;	// 수확하는 필드 오브젝트 키
        public ZenteDex.GameData.Ref_PriceType  PassPriceType;      // 교환 재화 타입
        public int				        PassPriceValue;			// 교환 재화 금액
    }
    public class RES_FARMING_COMPLETE : Res_Base
    {
        public enum eResult
        {
            Success = 0,
            Unknown_Field,                  // 나타내는 필드 아이디가 없음
            Unknown_FieldObject,            // 나타내는 필드 오브젝트 키가 없음
            Unknown_CollectFarm,            // 나타내는 수확머신  키가 없음
            NotFarmingObject,               // 농사 수확을 할 수 없는 오브젝트임
            AlreadyFarmingComplete,         // 농사 수확이 이미 완료된 오브젝트임
            MissmathPassPrice,              // 농사 수확 즉시완료 비용의 가격이 불일치 함
            NotEnoughPassPrice,             // 농사 수확 즉시완료 비용이 부족함
            UnDefinedError,                 // DB에러
        }
        public eResult			Result;
        public int				Field_ID;			            // 위치한 필드 ID    
        public long				FieldObject_UniqueKey;          // 수확하는 필드 오브젝트 키
        public RsDBProfile		Profile;                        // 보상으로 갱신되는 유저 프로파일
        public RsPacketFieldModifiedInfo FieldModifiedInfo = new RsPacketFieldModifiedInfo();         // 필드에 대한 수정정보
    }
    #endregion

    #region 영양제 요청
    public class REQ_USE_AMPOULE : Req_Base
    {
        public int                      Field_ID;                                   // 위치한 필드 ID    
        public int                      AmpouleItemId;                              // 사용하는 영양제 ID
        public Dictionary<long, RsRequestUseAmpouleEntity> AddEntityDic = new Dictionary<long, RsRequestUseAmpouleEntity>();    // key: 영양제를 넣으려는 필드 오브젝트 키
        /// <summary>
        /// Same timing rule as farming selection: the defaults are creation time and are checked
        /// against the server (WrongStartEndTime, WrongSelectTime).
        /// </summary>
        public System.DateTime ClientStartTime = RsTimeSystem.UtcNow;      // 클라이언트 스타트 시간
        public System.DateTime ClientEndTime = RsTimeSystem.UtcNow;        // 클라이언트 종료 시간
    }
    public class RsRequestUseAmpouleEntity
    {
        public long FieldObject_UniqueKey;
        public System.DateTime ClientSelectTime = RsTimeSystem.UtcNow;  // 클라이언트 선택 시간
        public RsRequestUseAmpouleEntity() { }
        public RsRequestUseAmpouleEntity(long uniqueKey)
        {
            FieldObject_UniqueKey = uniqueKey;
        }
    }
    public class RES_USE_AMPOULE : Res_Base
    {
        public enum eResult
        {
            Success = 0,
            Unknown_Field,                      // 나타내는 필드 아이디가 없음
            Unknown_FieldObject,                // 나타내는 필드 오브젝트 키가 없음
            NotFarmingObject,                   // 농사 수확을 할 수 없는 오브젝트임
            NotFarmingAmpoule,                  // 영양제 적용할 수 없는 재배중이거나 대기중인 타일임
            NotAmpouleItem,                   // 영양제 아이템이 아님
            NotEnoughItemCount,                 // 영양제 수량이 부족합니다.
            WrongStartEndTime,                  // 클라이언트와 서버의 선택된 끝 시간이 일치하지 않음
            WrongSelectTime,                    // 클라이언트와 서버의 선택된 시간이 일치하지 않음   
            UnDefinedError,                     // DB에러
        }

        public eResult Result;
        public int Field_ID;                       // 위치한 필드 ID    
        public RsDBProfile Profile;                    // 갱신된 유저 프로파일
        /// <summary>
        /// Keyed like AddEntityDic, and only objects that failed appear here.
        /// </summary>
        public Dictionary<long, eResult> FailedEntityDic = new Dictionary<long, eResult>();                // key: 선택 시도한 필드 오브젝트 키, value: 영양제 적용 실패 이유
        public RsPacketFieldModifiedInfo FieldModifiedInfo = new RsPacketFieldModifiedInfo();             // 필드에 대한 수정정보
        public RsPacketInventoryModifiedInfo InventoryModifiedInfo = new RsPacketInventoryModifiedInfo();	// 인벤토리에 대한 수정정보
    }
    #endregion


    #region 향수 적용
    public class REQ_USE_PERFUME : Req_Base
    {
        public int ItemId;
        public int RemoveItemId;
    }
    public class RES_USE_PERFUME : Res_Base
    {
        public enum eResult
        {
            Success = 0,
            NotSlotItem,                    // 슬롯 아이템이 아님
            NotPerfumeItem,                 // 향수 아이템이 아님
            NotRemovePerfumeItem,           // 제거 향수 아이템이 아님
            AlredySameGroup,                // 이미 적용중인 향수 그룹임
            UnDefinedError,                 // 일치하지 않는 오류
        }
        public RES_USE_PERFUME.eResult Result;
        public RsDBPerfume Perfume;
        public RsPacketInventoryModifiedInfo InventoryModifiedInfo = new RsPacketInventoryModifiedInfo();
    }
    #endregion

    #region 향수 해제
    public class REQ_REMOVE_PERFUME : Req_Base
    {
        public int itemId;
    }
    public class RES_REMOVE_PERFUME : Res_Base
    {
        public enum eResult
        {
            Success = 0,
            UnDefinedError,                 // 일치하지 않는 오류
        }
        public RES_REMOVE_PERFUME.eResult Result;
        public RsDBPerfume Perfume;
    }
    #endregion

    #region 향수 기간 만료
    public class REQ_EXPIRED_PERFUME : Req_Base
    {
    }
    public class RES_EXPIRED_PERFUME : Res_Base
    {
        public enum eResult
        {
            Success = 0,
            UnDefinedError,                 // 일치하지 않는 오류
        }
        public RES_EXPIRED_PERFUME.eResult Result;
        public RsDBPerfume Perfume;
    }
    #endregion

    #region 존 꾸미기

    public class RsPacketInvenToZoneSkinItem
    {
        public int SkinItem_ZoneUniqueKey;               // 스킨아이템을 설치할 존 키
        public int Item_ID;                          // 아이템 아이디
        public ZenteDex.GameData.Type_ItemPlaceSkinType SkinType;  // 스킨 타입

        // 클라이언트 처리용
        public long ClientKey;
        /// <summary>
        /// Used by the sell variants. The place and return constructors leave it at 0.
        /// </summary>
        public long ItemPrice;

        public RsPacketInvenToZoneSkinItem() { }
        public RsPacketInvenToZoneSkinItem(int z, int item, long ckey, ZenteDex.GameData.Type_ItemPlaceSkinType type)
        {
            SkinItem_ZoneUniqueKey = z;
            Item_ID = item;
            SkinType = type;
            ClientKey = ckey;
        }
    }
    public class RsPacketZoneToInvenSkinItem : RsPacketInvenToZoneSkinItem
    {
        public RsPacketZoneToInvenSkinItem() { }
        public RsPacketZoneToInvenSkinItem(int z, int item, long ckey, ZenteDex.GameData.Type_ItemPlaceSkinType type)
        {
            SkinItem_ZoneUniqueKey = z;
            Item_ID = item;
            SkinType = type;
            ClientKey = ckey;
        }
    }
    public class RsPacketZoneToSellSkinItem : RsPacketZoneToInvenSkinItem
    {
        public RsPacketZoneToSellSkinItem() { }
        /// <summary>
        /// The sell constructor takes no client key, so ClientKey stays 0.
        /// </summary>
        public RsPacketZoneToSellSkinItem(int z, int item, ZenteDex.GameData.Type_ItemPlaceSkinType type, long price)
        {
            SkinItem_ZoneUniqueKey = z;
            Item_ID = item;
            SkinType = type;
            ItemPrice = price;
        }
    }
    public class RsPacketInvenToSellSkinItem : RsPacketZoneToSellSkinItem
    {
        public int Count;
        public RsPacketInvenToSellSkinItem() { }
        public RsPacketInvenToSellSkinItem(long c, int itemid, int count, long price)
        {
            // Zone key 0 marks a sale from inventory instead of from a zone. SkinType is not set
            // and stays at its default.
            SkinItem_ZoneUniqueKey = 0;
            Item_ID = itemid;
            ClientKey = c;
            Count = count;
            ItemPrice = price;
        }
    }
    #endregion

    
    #region PlayerPrefs 대체 변수 모음

    #region NPC 호감도
    public class REQ_GFInfo : Req_Base
    {
        public int NpcId;
        public int GFExp;

        public REQ_GFInfo() { }
        public REQ_GFInfo(int NpcId, int exp)
        {
            this.NpcId = NpcId;
            this.GFExp = exp;
        }
    }
    public class RES_GFInfo : Res_Base
    {
        public int NpcId;
        public int GFExp;
        public int GFLevel;

        public RES_GFInfo() { }
        /// <summary>
        /// The two-argument form leaves GFLevel at 0.
        /// </summary>
        public RES_GFInfo(int NpcId, int exp)
        {
            this.NpcId = NpcId;
            this.GFExp = exp;
        }
        public RES_GFInfo(int NpcId, int exp, int GFLevel)
        {
            this.NpcId = NpcId;
            this.GFExp = exp;
            this.GFLevel = GFLevel;
        }
    }
    #endregion NPC 호감도

    #region Tutorial
    public class REQ_TutorialStartCheck : Req_Base
    {
        public int TutorialBaseID;
    }
    public class RES_TutorialStartCheck : Res_Base
    {
        public int TutorialBaseID;
    }

    public class REQ_TutorialInfo : Req_Base
    {
        public int Tutorial_Base_Id;               // 튠 : 타임라인 에디터에 해당함
        public int LastPlay_SavePointID;                // 세이브 그룹 id
        public int NextStepId;
        public bool isTutorialFinish;
    }
    public class RES_TutorialInfo : Res_Base
    {
        public int Tutorial_Base_Id;               // 튠 : 타임라인 에디터에 해당함
        public int Saved_SavePointID;                  // 세이브 그룹 id
        public bool isTutorialFinish;
        public RsDBTutorial Tutorial;
    }

    public class REQ_Tutorial_RequestItem : Req_Base
    {
        public int Reward_Id;
    }
    public class RES_Tutorial_RequestItem : Res_Base
    {
        public int Reward_Cash;
        public int Reward_Heart;
        public long Reward_Gold;
        public Dictionary<int, int> Reward_Items = new Dictionary<int, int>();
        public RsDBProfile Profile;
        public RsDBInventory Inventory;
    }
    #endregion Tutorial

    #region Achievement
    // DBAchievement
    public class REQ_ACHIEVEMENT_CHECK : Req_Base
    {
        public int Achive_ID;
    }

    public class RES_ACHIEVEMENT_CHECK : Res_Base
    {
    }

    public class REQ_ACHIEVEMENT_COMPLETE : Req_Base
    {
        public int Achive_ID;
    }

    /// <summary>
    /// An achievement reward reply has the same shape as a quest completion reply.
    /// </summary>
    public class RES_ACHIEVEMENT_COMPLETE : RES_QUEST_COMPLETE
    {
    }

    public class REQ_ACHIEVEMENT_USETITLE : Req_Base
    {
        public int Achive_ID;
        public string Text_Title;
    }

    public class RES_ACHIEVEMENT_USETITLE : Res_Base
    {
        public int Achive_ID;
        public string Text_Title;
    }

    public class RsPacketAchieveRewardInfo : RsPacketQuestRewardInfo
    {
        /// <summary>
        /// An achievement has a single reward slot. Zero is passed for the affection and zone
        /// arguments, so a GOODFEELING reward adds an entry under NPC 0 and a ZONE reward sets
        /// ZoneID to 0. ZoneID and the buff fields keep their defaults because they are not reset
        /// here.
        /// </summary>
        public RsPacketAchieveRewardInfo(ZenteDex.GameData.DBC_AchieveInfoTable dbcAchieve)
        {
            Exp = 0;
            Gold = 0;
            Heart = 0;
            Cash = 0;
            ItemList.Clear();
            NpcGfList.Clear();
            AddReward(dbcAchieve.RewType, dbcAchieve.RewStatusValue, dbcAchieve.RewItemId, dbcAchieve.RewItemCnt, 0, 0, 0);
        }
    }
    #endregion Achievement

    #region GameOption
    public class REQ_GAMEOPTION : Req_Base
    {
        public bool Sound_BGM_ON;
        public bool Sound_FX_ON;
        public bool Push_Alarm_ON;
        public bool Push_Night_ON;
        public bool Title_Show;
    }

    public class RES_GAMEOPTION : Res_Base
    {
        public bool Sound_BGM_ON;
        public bool Sound_FX_ON;
        public bool Push_Alarm_ON;
        public bool Push_Night_ON;
        public bool Title_Show;
    }
    #endregion GameOption
    #endregion

    #region 재료식물원 음식 먹이기

    public class REQ_EATFOOD : Req_Base
    {
        public string OwnerId;
		public long FieldObject_UniqueKey;		// 플레이트 필드 오브젝트 유니크 키
    }
    public class RES_EATFOOD : Res_Base
    {
        public enum eResult
        {
            Success = 0,
            IsNotFood,						//  처리할 대상이 음식이 아님
            AlreadyEatFood,                 //  이미 음식을 먹었음
			RemainCountZeroFood,			//  처리할 아이템에 남은 카운트가 없어요.
			WrongFieldObjectUnqiueKey,		//  필드 오브젝트 고유키를 찾을 수 없어요.
        }
        public eResult Result;
        public int RemainCount;
        public RsDBProfile Profile;                         // QuestReward 갱신을 위해 추가함.
        public Network.RsPacketInventoryModifiedInfo InventoryModifiedInfo = new Network.RsPacketInventoryModifiedInfo();	// 인벤토리에 대한 수정정보
        public Dictionary<int, int> RewardDic = new Dictionary<int, int>();
    }
    #endregion

	#region 음식 플레이트 회수
	public class REQ_PUTAWAYPLATE : Req_Base
	{
		public long FieldObject_UniqueKey;		// 플레이트 필드 오브젝트 유니크 키
	}

	public class RES_PUTAWAYPLATE : Res_Base
	{
		public enum eResult
		{
			Success = 0,
			IsNotFood,						//  처리할 대상이 음식이 아님
			WrongFieldObjectUniqueKey ,		//  필드 오브젝트 고유키를 찾을 수 없어요.
		}
		public eResult Result;
		public int					FieldUniqueKey;
		public RsDBProfile			Profile;								// QuestReward 갱신을 위해 추가함.
		public RsPacketInventoryModifiedInfo InventoryModifiedInfo = new RsPacketInventoryModifiedInfo();	// 인벤토리에 대한 수정정보
		public RsPacketFieldModifiedInfo FieldModifiedInfo = new RsPacketFieldModifiedInfo();					// 필드에 대한 수정정보
	}
	#endregion // 음식 플레이트 회수

	#region 로그인 보상
	public class REQ_LOGINBONUS : Req_Base
	{ 
	}
	public class RES_LOGINBONUS : Res_Base
	{
		public bool m_HasReward;
		public int m_Day;
		public int m_ItemID;
		public int m_ItemAmount;
		public int m_NpcID;
		public Dictionary<long, RsDBPost> PostDict = new Dictionary<long, RsDBPost>();
	}
	#endregion

	#region 월간 로그인 보상
	public class REQ_LOGINBONUSMONTHLY : Req_Base
	{
	}
	public class RES_LOGINBONUSMONTHLY : Res_Base
	{
		public bool m_HasReward;
		public int m_Day;
		public ZenteDex.GameData.Ref_RewardType m_type;
		public int m_ItemID;
		public int m_ItemAmount;
		public int m_NpcID;
	}
	#endregion

    #region 캐시 프로모션 로그인
    public class REQ_CASHPROMOTION_LOGIN : Req_Base
    {
    }
    public class RES_CASHPROMOTION_LOGIN : Res_Base
    {
        public List<RsDBCashPromotionInfo> m_PromotionList = new List<RsDBCashPromotionInfo>();
    }
    #endregion

    #region 캐시 프로모션 레벨업
    public class REQ_CASHPROMOTION_LVUP : Req_Base
    {
    }
    public class RES_CASHPROMOTION_LVUP : Res_Base
    {
        public List<int> m_ShowPromotionList = new List<int>();
    }
    #endregion

	#region 닉네임 변경
	public class REQ_CHANGE_NICKNAME : Req_Base
	{
		public string m_NickName;
		public int m_Cash;
	}
	public class RES_CHANGE_NICKNAME : Res_Base
	{
		public RsDBProfile m_DbProfile;
	}
	#endregion

	#region 손님 대접(재료식물원텃밭)
	public class REQ_INVITENPCFOOD : Req_Base
	{
		public int m_npcID;
		public long	m_fieldObject_UniqueKey;			// 텃밭 필드 오브젝트 유니크 키
	}

	public class RES_INVITENPCFOOD : Res_Base
	{
		public int m_npcID;
		public int m_gfExp;
		public int m_remainCount;
		/// <summary>
		/// Kept as a raw long; its unit and epoch are fixed by the server.
		/// </summary>
		public long m_releaseTime;
		public RsPacketInventoryModifiedInfo m_modifiedInfo;	// 인벤토리에 대한 수정정보
	}
    #endregion

    #region 내 농장 개설
    public class REQ_ROOM_ADD : Req_Base
    {
        public int m_fieldID;
    }
    public class RES_ROOM_ADD : Res_Base
    {
        public RsDBRoomInfo m_dbRoomInfo;
        public RsDBProfile m_Profile;
    }
    #endregion

    #region 친구 농장 방문
    public class REQ_ROOM_VISIT : Req_Base
    {
        public int m_RoomFieldUniqueKey;
    }
    public class RES_ROOM_VISIT : Res_Base
    {
        public RsDBField m_dbField;
    }
    #endregion

    #region 친구 농장 이동
    public class REQ_ROOM_SWAP : Req_Base
    {
        public int m_room;
    }
    public class RES_ROOM_SWAP : Res_Base
    {
        /// <summary>
        /// Only one of the two zone lists is filled, depending on whether the destination is the
        /// room or the home. The other list can be null, so check both before use.
        /// </summary>
        public List<RsDBZone> myhomeDBZoneList;     // 목적지가 방일 경우 있음 (내 집/룸목장)
        public List<RsDBZone> roomDBZoneList;       // 목적지가 집일 경우 있음 (내 집/룸목장)
        /// <summary>
        /// These are not initialised here, so either one may be null after deserialization.
        /// </summary>
        public RsPacketFieldModifiedInfo myhomeFieldModifiedInfo;
        public RsPacketFieldModifiedInfo roomFieldModifiedInfo;
        public RsDBProfile Profile;                     // 갱신된 유저 프로파일
        public RsDBRoomInfo Roominfo;
    }
    #endregion

    #region 방 업그레이드 요청
    public class REQ_ROOM_UPGRADE : Req_Base
    {
        public int m_RoomFieldUniqueKey;
    }
    #endregion
}
