/*
 * Builds the weekly attendance state and the display rows for login rewards.
 * CDLoginBonusRewardInfo describes one slot of a reward table, taken from a daily or monthly table
 * row or from a promotion reward entry. CDLoginBonusRewardResult describes the reward actually
 * granted for the current day. CDLoginBonus fills a list of slots and one result either from the
 * server login response plus the DBC_DailyReward table (SetByClient) or from a promotion check-in
 * response (SetByValrinor). It then subscribes to the UI batch event and, if today's reward is
 * still pending, asks the weekly window to play its reveal; a later Room-mode batch with
 * dailyReset set queues RsTask_LoginBonus.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EZData;
using ZenteDex.Network;
using ZenteDex.GameData;


namespace ZenteDex.GameContext
{

    /// <summary>
    /// Holds the reward granted for one day. Every constructor assigns all seven fields; the first
    /// four also look up item data when the item ID is nonzero and replace the passed description
    /// with the item's name if a row is found.
    /// </summary>
    public class CDLoginBonusRewardResult
    {
        private Ref_RewardType m_type;                           // 보상 타입.
        private int m_day;                                       // 몇 일차 보상?.
        private int m_itemID;                                    // 보상 아이템 아이디.
        private int m_amount;                                    // 보상 수량.
        private int m_npcID;                                     // 아이템이 참조할 npc 아이디.
        private string m_desc;                                   // 보상 설명.
        private string m_message;                                // 보상 테이블 데이터의 메시지 부분.


        // 타이틀화면에서 좋은 감정 주비 누적 달성으로 인한 좋은감정 획득 처리를 위해 추가
        public CDLoginBonusRewardResult( int day, int id, int amount, string desc )
        {
            m_day = day;
            m_itemID = id;
            m_amount = amount;
            m_npcID = 0;
            m_desc = desc;
            // The type is derived from the item ID, and the message is the localized postbox
            // string, not anything the caller passes.
            m_type = RsUtil.GetRewardTypeByItemID( id );
            m_message = RsString.Get( Ref_UIString.Dsc_LoginBonus_Postbox );

            // An item ID of 0 skips the lookup, so the caller's description stays and npcID stays
            // 0.
            if( ( 0 ) != m_itemID )                                 // 고유 보상 ui 등장 상태.
            {
                DBC_ItemData datum = DBC_ItemData.GetData( m_itemID, true );
                if( ( null ) != datum )
                {
                    m_desc = datum.Name;

                    // Only good-feeling rewards take a target NPC from the item data; every other
                    // type keeps npcID at 0.
                    if( Ref_RewardType.GOODFEELING == m_type )
                    {
                        m_npcID = datum.GFTargetNpcId;
                    }
                }
            }
        }

        //profile안에서 출석 보상 받았을 경우 수령 처리하는 용도
        public CDLoginBonusRewardResult( int day, int id, Ref_RewardType type, int amount, string desc )
        {
            m_day = day;
            m_itemID = id;
            m_amount = amount;
            m_npcID = 0;
            m_desc = desc;
            // Unlike the four-argument constructor, the type is taken as given by the caller
            // instead of being derived from the item ID.
            m_type = type;
            m_message = RsString.Get( Ref_UIString.Dsc_LoginBonus_Postbox );

            if( ( 0 ) != m_itemID )                                 // 고유 보상 ui 등장 상태.
            {
                DBC_ItemData datum = DBC_ItemData.GetData( m_itemID, true );
                if( ( null ) != datum )
                {
                    m_desc = datum.Name;

                    if( Ref_RewardType.GOODFEELING == m_type )
                    {
                        m_npcID = datum.GFTargetNpcId;
                    }
                }
            }
        }

        /// <summary>
        /// Built from the weekly server response and its table row. The table day is 1-based and is
        /// stored 0-based, e.g. DailyRewDay 3 gives m_day 2. NPC, item and amount come from the
        /// server; type and fallback description come from the table.
        /// </summary>
        public CDLoginBonusRewardResult( RES_LOGINBONUS res, DBC_DailyReward dbcdata )
        {
            m_day = dbcdata.DailyRewDay - 1;
            m_type = dbcdata.RewType;
            m_desc = dbcdata.RewDesc;
            m_npcID = res.m_NpcID;
            m_itemID = res.m_ItemID;
            m_amount = res.m_ItemAmount;
            m_message = RsString.Get( Ref_UIString.Dsc_LoginBonus_Postbox );

            // Here the NPC from the server response is kept even when item data is found; only the
            // description is replaced.
            if( 0 != m_itemID )                                 // 고유 보상 ui 등장 상태.
            {
                DBC_ItemData datum = DBC_ItemData.GetData( m_itemID, true );
                if( null != datum )
                {
                    m_desc = datum.Name;
                }
            }
        }

        /// <summary>
        /// Monthly variant: same as the weekly one except that the type comes from the server
        /// response rather than the table row.
        /// </summary>
        public CDLoginBonusRewardResult( RES_LOGINBONUSMONTHLY res, DBC_MonthlyReward dbcdata )
        {
            m_day = dbcdata.DailyRewDay - 1;
            m_type = res.m_type;
            m_desc = dbcdata.RewDesc;
            m_npcID = res.m_NpcID;
            m_itemID = res.m_ItemID;
            m_amount = res.m_ItemAmount;
            m_message = RsString.Get( Ref_UIString.Dsc_LoginBonus_Postbox );

            if( 0 != m_itemID )                                 // 고유 보상 ui 등장 상태.
            {
                DBC_ItemData datum = DBC_ItemData.GetData( m_itemID, true );
                if( null != datum )
                {
                    m_desc = datum.Name;
                }
            }
        }

        /// <summary>
        /// Builds a plain item result with no table lookup. Day is set to -1, outside the 0-based
        /// slot range, and the caller's description and message are used as given.
        /// </summary>
        public CDLoginBonusRewardResult( int itemid, int amount, string desc, string message )
        {
            m_day = -1;
            m_type = Ref_RewardType.ITEM;
            m_npcID = 0;
            m_itemID = itemid;
            m_amount = amount;
            m_desc = desc;
            m_message = message;
        }

        public Ref_RewardType rewardType { get { return m_type; } }          // 보상 타입.
        public int rewardDay { get { return m_day; } }          // 몇 일차 보상?.
        public int itemID { get { return m_itemID; } }          // 보상 아이템 아이디.
        public int itemAmount { get { return m_amount; } }          // 보상 수량.
        public int npcID { get { return m_npcID; } }          // 아이템이 참조할 npc 아이디.
        public string desc { get { return m_desc; } }          // 보상 설명.
        public string message { get { return m_message; } }          // 보상 테이블 데이터의 메시지 부분.
    }


    /// <summary>
    /// One slot of a reward table as shown in the attendance UI. isRandom marks a slot whose exact
    /// item or amount is not fixed by the table, so itemID and amount stay 0 for it.
    /// </summary>
    public class CDLoginBonusRewardInfo
    {
        private Ref_RewardType m_type;                      // 보상 타입.
        private int m_day;                                  // 몇 일차 보상?.
        private int m_itemID;                               // 보상 아이템 아이디.
        private int m_amount;                               // 보상 수량.
        private int m_targetNpcID;                          // 좋은감정 보상 받을 npc.
        private int m_senderNpcID;                          // 발신자 npc.
        private bool m_isRandom;                            // 랜덤 여부.
        /// <summary>
        /// Copied from the monthly row's Effect flag or the promotion entry's effect flag; the
        /// daily-table constructor never assigns it, so it stays false there.
        /// </summary>
        private bool m_isEffect;
        /// <summary>
        /// Starts false in the constructors that set it; only the public setter on isTodayEffect
        /// turns it on.
        /// </summary>
        private bool m_isTodayEffect;
        private string m_icon;                              // 이력서 아이콘 경로.

        public CDLoginBonusRewardInfo( DBC_DailyReward dbcdata )
        {
            m_day = dbcdata.DailyRewDay - 1;
            m_icon = dbcdata.IconId;
            m_type = dbcdata.RewType;
            m_senderNpcID = dbcdata.NpcId;
            m_targetNpcID = 0;
            m_itemID = 0;
            m_amount = 0;


            // 좋은 감정으로 분기.
            if( Ref_RewardType.GOODFEELING == m_type )
            {
                // Exactly one candidate NPC makes the slot fixed and reads the first value entry,
                // which must then exist. Zero or several candidates make it random with target NPC
                // and amount left at 0.
                if( dbcdata.RewGfNpcIdArray.Length == 1 )            // 확정 수량 배열중 하나를 선택 지급으로 지정.
                {
                    m_isRandom = false;
                    m_targetNpcID = dbcdata.RewGfNpcIdArray[0];
                    m_amount = dbcdata.RewGfValueArray[0];
                }
                else                                                // 무작위 수량.
                {
                    m_isRandom = true;
                }
            }
            else if( Ref_RewardType.ITEM == m_type )                // 아이템으로 분기.
            {
                // Same rule for items: one candidate item ID is fixed and reads the first count
                // entry; any other length is random.
                if( dbcdata.RewItemIdArray.Length == 1 )
                {
                    m_isRandom = false;
                    m_itemID = dbcdata.RewItemIdArray[0];
                    m_amount = dbcdata.RewItemCntArray[0];
                }
                else
                {
                    m_isRandom = true;
                }
            }
            else
            {
                // Any other reward type has no item and uses the table's status value as its
                // amount.
                m_isRandom = false;
                m_amount = dbcdata.RewStatusValue;
            }
        }

        /// <summary>
        /// Monthly rows never mark a slot random. Each array is read independently: the first entry
        /// is used when present, and an empty array leaves its field at 0.
        /// </summary>
        public CDLoginBonusRewardInfo( DBC_MonthlyReward dbcdata )
        {
            m_day = dbcdata.DailyRewDay - 1;
            m_icon = dbcdata.IconId;
            m_type = dbcdata.RewType;
            m_senderNpcID = dbcdata.NpcId;
            m_targetNpcID = 0;
            m_itemID = 0;
            m_amount = 0;


            // 좋은 감정으로 분기.
            if( Ref_RewardType.GOODFEELING == m_type )
            {
                if( dbcdata.RewGfValueArray.Length > 0 )            // 확정 수량 배열중 하나를 선택 지급으로 지정.
                {
                    m_amount = dbcdata.RewGfValueArray[0];
                }

                if( dbcdata.RewGfNpcIdArray.Length > 0 )            // 확정 수량 배열중 하나를 선택 지급으로 지정.
                {
                    m_targetNpcID = dbcdata.RewGfNpcIdArray[0];
                }
            }
            else if( Ref_RewardType.ITEM == m_type )                // 아이템으로 분기.
            {
                if( dbcdata.RewItemCntArray.Length > 0 )
                {
                    m_amount = dbcdata.RewItemCntArray[0];
                }

                if( dbcdata.RewItemIdArray.Length > 0 )
                {
                    m_itemID = dbcdata.RewItemIdArray[0];
                }
            }
            else
            {
                m_amount = dbcdata.RewStatusValue;
            }

            m_isEffect = dbcdata.Effect;
            m_isTodayEffect = false;
        }
        /// <summary>
        /// The day is the caller's index into the promotion list. A non-empty sender ID is parsed
        /// with Convert.ToInt32, which throws FormatException if it is not numeric.
        /// </summary>
        public CDLoginBonusRewardInfo( int day, PromotionReward data )
        {
            m_day = day;
            m_icon = data.imageUrl;
            m_senderNpcID = 0;
            m_targetNpcID = 0;

            if( false == string.IsNullOrEmpty( data.senderId ) )
            {
                m_senderNpcID = Convert.ToInt32( data.senderId );
            }

            // A nonzero item ID gives a fixed slot whose type is derived from that ID; a zero ID
            // gives a random slot with item and amount at 0.
            if( 0 != data.rewardItemId )
            {
                m_isRandom = false;
                m_type = RsUtil.GetRewardTypeByItemID( data.rewardItemId );
                m_itemID = data.rewardItemId;
                m_amount = data.rewardAmount;

                // Good-feeling items take their target NPC from item data; if no row is found, the
                // target stays 0.
                if( Ref_RewardType.GOODFEELING == m_type )
                {
                    DBC_ItemData gfDatum = DBC_ItemData.GetData( data.rewardItemId, true );
                    if( null != gfDatum )
                    {
                        m_targetNpcID = gfDatum.GFTargetNpcId;
                    }
                }
            }
            else
            {
                m_isRandom = true;
                m_itemID = 0;
                m_amount = 0;
            }

            m_isEffect = data.effect;
            m_isTodayEffect = false;
        }

        public Ref_RewardType rewardType { get { return m_type; } }      // 보상 타입.
        public int rewardDay { get { return m_day; } }      // 몇 일차 보상?.
        public int itemID { get { return m_itemID; } }      // 보상 아이템 아이디.
        public int itemAmount { get { return m_amount; } }      // 보상 수량.
        public int targetNpcID { get { return m_targetNpcID; } }      // 좋은감정 보상 받을 npc.
        public int senderNpcID { get { return m_senderNpcID; } }      // 발신자 npc.
        public string iconID { get { return m_icon; } }      // 이력서 아이콘 경로.
        public bool isRandom { get { return m_isRandom; } }      // 랜덤 여부.
        public bool isEffect { get { return m_isEffect; } }
        public bool isTodayEffect { get { return m_isTodayEffect; } set { m_isTodayEffect = value; } }
    }


    // 주간 출석.
    public class CDLoginBonus : EZData.Context
    {
        /// <summary>
        /// Caps the number of slots SetByClient keeps, even when the table has more rows.
        /// </summary>
        public const int MaxDayCount = 7;

        /// <summary>
        /// Starts at -1, which never matches a list index, so no result is built until a setter
        /// assigns a real day.
        /// </summary>
        private SafeInt m_dayNum = new SafeInt( -1 );
        private SafeBoolean m_hasReceived = new SafeBoolean();   // 오늘 보상 수령.
        private SafeBoolean m_dailyReset = new SafeBoolean( false );   // 출석 ui 갱신 필요 상태.
        private bool m_isShowLoginBonusWindow = false;		// 출첵 보상 UI 창이 열려 있는지 여부 (true면 열려 있음)
        private List<CDLoginBonusRewardInfo> m_RewardList = new List<CDLoginBonusRewardInfo>();       // 출석 보상 테이블 목룍.
        private CDLoginBonusRewardResult m_RewardResult;    // 출석 보상 상태.


        public List<CDLoginBonusRewardInfo> rewardList { get { return m_RewardList; } }
        /// <summary>
        /// Null until a setter finds a slot matching dayNum; the null check returns the same value
        /// either way.
        /// </summary>
        public CDLoginBonusRewardResult curResult
        {
            get
            {
                if( null == m_RewardResult )
                {
                    return null;
                }

                return m_RewardResult;
            }
        }

        public int dayNum { get { return m_dayNum.Get(); } set { m_dayNum.Set( value ); } }
        /// <summary>
        /// The getter compares the stored value against 0 to produce the bool.
        /// </summary>
        public bool hasReceived { get { return ( 0 != ( m_hasReceived.Get() ) ); } set { m_hasReceived.Set( value ); } }
        /// <summary>
        /// Read and cleared only by the batch event handler; it must be set elsewhere for the login
        /// bonus task to be queued.
        /// </summary>
        public bool dailyReset { get { return ( 0 != ( m_dailyReset.Get() ) ); } set { m_dailyReset.Set( value ); } }
        public bool isShowLoginBonusWindow { get { return m_isShowLoginBonusWindow; } set { m_isShowLoginBonusWindow = value; } }						// 출첵 보상 UI 창이 열려 있는지 여부 (true면 열려 있음)

        /// <summary>
        /// Builds slots from the daily table and the result from the server response. hasReceived
        /// is the inverse of m_HasReward, so a pending reward means not yet received. The previous
        /// result is not cleared, so it survives if no row matches dayNum.
        /// </summary>
        public void SetByClient( RES_LOGINBONUS res )
        {
            dayNum = res.m_Day;
            hasReceived = !res.m_HasReward;

            m_RewardList.Clear();

            List<DBC_DailyReward> allData = DBC_DailyReward.GetAll();
            if( null != allData )
            {
                // Rows are ordered by DailyRewDay so that list position follows the table's day
                // order.
                allData.Sort( delegate ( DBC_DailyReward lhs, DBC_DailyReward rhs )
                {
                    return lhs.DailyRewDay.CompareTo( rhs.DailyRewDay );
                } );

                for( int i = 0 ; i < allData.Count ; i++ )
                {
                    // Stops after MaxDayCount slots; e.g. a ten-row table yields seven slots.
                    if( ( CDLoginBonus.MaxDayCount ) <= m_RewardList.Count )            // 최대치로 나누지 못하는 이상한 경우.
                    {
                        break;
                    }

                    m_RewardList.Add( new CDLoginBonusRewardInfo( allData[i] ) );       // 보상 테이블 정보 갱신.

                    // The result is built for the row whose 0-based position equals res.m_Day,
                    // e.g. m_Day 2 selects the third row after sorting.
                    if( i == dayNum )                                                   // 보상 결과 정보 갱신.
                    {
                        m_RewardResult = new CDLoginBonusRewardResult( res, allData[i] );     // 보상 결과 정보 가져오기.
                    }
                }
            }

            // Each call adds another handler, so calling the setters repeatedly makes the handler
            // run once per registration.
            SetEventCallback();

            // 출석 표시 UI 연출 시작.
            if( ( false == hasReceived ) && ( null != RsUIMode.WindowLoginBonusWeekly ) )
            {
                RsUIMode.WindowLoginBonusWeekly.ShowLoginBonus( true );
            }
        }

        /// <summary>
        /// Rebuilds from a promotion check-in response, clearing the result and slots first. Among
        /// rewards with promotionType "daily", the last one found decides dayNum and the history
        /// used below.
        /// </summary>
        public void SetByValrinor( CheckInGamePromotionRes res )
        {
            m_RewardResult = null;
            m_RewardList.Clear();

            UserPromotionHistory weeklyHistory = null;
            for( int i = 0 ; i < res.rewards.Count ; i++ )
            {
                UserPromotionHistory data = res.rewards[i];
                if( "daily" == data.promotionType )
                {
                    LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject( data.resultText );

                    // dayNum is read from the dailyLoopCount field of the JSON result text.
                    dayNum = Convert.ToInt32( jsonData["dailyLoopCount"].ToString() );
                    weeklyHistory = data;
                }
            }

            // A daily history entry means today's reward is pending; without one, the reward
            // counts as already received.
            if( weeklyHistory != null )
            {
                hasReceived = false;

                List<PromotionReward> dailyRewardList = null;
                // The slots come from the reward list keyed by the history's promotion sequence,
                // kept in the order given, without sorting or the MaxDayCount cap that SetByClient
                // applies.
                if( res.dailyRewardMaster.TryGetValue( weeklyHistory.promotionSeq, out dailyRewardList ) )
                {
                    for( int i = 0 ; i < dailyRewardList.Count ; i++ )
                    {
                        PromotionReward rewardData = dailyRewardList[i];
                        m_RewardList.Add( new CDLoginBonusRewardInfo( i, rewardData ) );

                        if( i == dayNum )
                        {
                            int itemID = weeklyHistory.rewardItemId;
                            int amount = weeklyHistory.rewardAmount;
                            string desc = string.Empty;

                            // Only Korean, English and Japanese choose a title; any other language
                            // leaves the description empty, and the result constructor then uses
                            // the item name if the item is found.
                            if( RsLanguage.eDefine._Kor == RsLanguage.CurrentLanguage )
                            {
                                desc = rewardData.title_kor;
                            }
                            else if( RsLanguage.eDefine._Eng == RsLanguage.CurrentLanguage )
                            {
                                desc = rewardData.title_eng;
                            }
                            else if( RsLanguage.eDefine._Jpn == RsLanguage.CurrentLanguage )
                            {
                                desc = rewardData.title_jpn;
                            }

                            // The result uses the item and amount recorded in the history, not the
                            // slot's listed reward.
                            m_RewardResult = new CDLoginBonusRewardResult( dayNum, itemID, amount, desc );
                        }
                    }
                }
            }
            else
            {
                hasReceived = true;
            }
            SetEventCallback();

            // 출석 표시 UI 연출 시작.
            if( ( false == hasReceived ) && ( null != RsUIMode.WindowLoginBonusWeekly ) )
            {
                RsUIMode.WindowLoginBonusWeekly.ShowLoginBonus( true );
            }
        }


        public void SetEventCallback()
        {
            RsUIGlobalWindowMgr.OnEvent_ShowHideBatchProcessingAfter += new Action<string, RsUIModeArgs>( OnEvent_ShowHideBatchProcessingAfter );
        }

        // UI 갱신 시점 받아 주기.
        private void OnEvent_ShowHideBatchProcessingAfter( string keyName, RsUIModeArgs batchEventArgs )
        {
            if( null == batchEventArgs )
            {
                return;
            }

            if( eRsUIMode.Room == batchEventArgs.CurrentMode )                          // 하월 들어와서 한번이라도 출석 ui 갱신 받을 수 있다 생각하고 처리.
            {
                if( false == dailyReset )                                               // ui 갱신 필요 상태 아니다.
                {
                    return;
                }

                if( ( false == RsGlobalUserMgr.IsInstancing ) ||
                    ( false == RsGlobalGameStatusMgr.IsInstancing ) )                   // UI 갱신 불가.
                {
                    return;
                }

                if( null == RsGlobalUserMgr.Get.MyData )                                // 유져 데이터가 없다.
                {
                    return;
                }

                if( false == RsGlobalUserMgr.Get.MyData.Tutorial.isTutorialComplete_MainRoom )  // 튜토리얼 끝나지 않음.
                {
                    return;
                }

                if( eRsGameStatus.Playing != RsGlobalGameStatusMgr.Get.CurrentStatus )             // 플레이하는 상태 아님. (데이브레이크 미션 종료 유예 타이밍 대응 중.)
                {
                    return;
                }

                // The flag is cleared before queuing, so one reset queues the task only once even
                // if later batches arrive.
                dailyReset = false;
                RsTask.Get.AddTaskAtNext( new RsTask_LoginBonus() );                    // 해당 상태 처리.
            }
        }

        // 출석 보상 테이블 버전 체크.
        public void MasterDataVersionCheck()
        {
            if( true == string.IsNullOrEmpty( RsGlobalGameStatusMgr.Get.dataVersion ) )
            {
                return;
            }

            DBC_DataVersion datum = DBC_DataVersion.GetData( 1, true );
            if( null == datum )
            {
                return;
            }

            // For example, server version 12 and client version 11 give "\nS12\nC11".
            string desc = string.Format( "\nS{0}\nC{1}", RsGlobalGameStatusMgr.Get.dataVersion, datum.Version );

            if( false == RsGlobalGameStatusMgr.Get.dataVersion.Equals( datum.Version ) )
            {
                RsString.MsgBoxAddString( Ref_MessageBox.Data_different, desc );
            }
        }
    }
}
