/*
 * Supports the invite-summon screen. CDInviteNPCSlot carries one NPC's icon, GF level and id as
 * bindable properties, plus a plain sort index. CDInviteNPC is a lazily created single instance of
 * CDTimer for the invite cooldown. Either SetByDB overload turns a server record into a Unix
 * release time, using 0 when the record is null, and starts the base timer. The class also lists
 * the NPCs that can be invited, prices a cooldown reset by the hour, picks a random dialogue
 * script, and closes the item info popup when the timer completes.
 */
using EZData;
using ZenteDex.GameData;
using ZenteDex.Network;
using System;
using System.Collections.Generic;

namespace ZenteDex.GameContext
{
    /// <summary>
    /// 초대소환 UI 표시 및 정보 Class
    /// </summary>
    public class CDInviteNPCSlot : Context
    {
        /// <summary>
        /// The backing property objects are readonly, so UI bindings to the Property getters stay
        /// attached when values change.
        /// </summary>
        readonly PropertyString        _privateNpcIconProperty             = new PropertyString();
        readonly PropertyInt           _privateGFLevelProperty             = new PropertyInt();
        readonly PropertyInt           _privateNpcIdProperty               = new PropertyInt();

        // 프로퍼티 //

        public PropertyString NpcIconProperty
        {
            get
            {
                return _privateNpcIconProperty;
            }
        }                      
                   

        public string NpcIcon
        {
            get
            {
                return NpcIconProperty.GetValue();
            }
            set
            {
                NpcIconProperty.SetValue(value);
            }
        }

        public PropertyInt GFLevelProperty
        {
            get
            {
                return _privateGFLevelProperty;
            }
        }

        public int GFLevel
        {
            get
            {
                return GFLevelProperty.GetValue();
            }
            set
            {
                GFLevelProperty.SetValue(value);
            }
        }

        public PropertyInt NpcIdProperty
        {
            get
            {
                return _privateNpcIdProperty;
            }
        }



        public int NpcId
        {
            get
            {
                return NpcIdProperty.GetValue();
            }
            set
            {
                NpcIdProperty.SetValue(value);
            }
        }


        /// <summary>
        /// Not a bindable property; GetInviteNpcList uses it only to order the slots.
        /// </summary>
        public int SortIndex { get; set; }

    }

    public class CDInviteNPC : CDTimer
    {
        /// <summary>
        /// Created on the first read and reused after that. Nothing in the code shown assigns
        /// m_instance anywhere else.
        /// </summary>
        public static CDInviteNPC Get
        {
            get
            {
                if( m_instance == null )
                {
                    m_instance = new CDInviteNPC();
                }

                return m_instance;
            }
        }

        public void SetByDB( UserInviteNpcFood inviteNpcFood )
        {
            // A missing record leaves 0, and that 0 is passed to InitTimer.
            long releaseCoolTime = 0L;
            if( inviteNpcFood != null )
            {
                releaseCoolTime = inviteNpcFood.releaseCoolTime;
            }

            InitTimer( releaseCoolTime );
        }

        public void SetByDB( RsDBInviteNPCFood inviteNPCFood )
        {
            long releaseCoolTime = 0L;
            if( inviteNPCFood != null )
            {
                releaseCoolTime = inviteNPCFood.ReleaseCoolTime;
            }

            InitTimer( releaseCoolTime );
        }

        /// <summary>
        /// Stores the raw timestamp, then starts the base timer from the last received server time
        /// to the release time converted to a DateTime.
        /// </summary>
        public void InitTimer( long releaseCoolTime )
        {
            m_releaseCoolTime = releaseCoolTime;
            base.InitTimer( RsNetwork.PacketRecvServerTime, RsUtil.UnixTimeStampToDateTime( releaseCoolTime ) );
        }

        /// <summary>
        /// True only while RemainSeconds is above zero.
        /// </summary>
        public bool isRemainCoolTime
        {
            get
            {
                return ( RemainSeconds > 0 );
            }
        }


        /// <summary>
        /// The reward cache is built on the first call only, so later calls reuse it. The rows are
        /// sorted by NpcRewId before duplicates are skipped, so each NpcId keeps its row with the
        /// smallest NpcRewId. Example: with rows (NpcRewId 10, NpcId 3) and (NpcRewId 7, NpcId 3),
        /// the row 7 is kept.
        /// </summary>
        public List<CDInviteNPCSlot> GetInviteNpcList() 
        {
            if( m_dicBaseNpcRew == null )
            {
                m_dicBaseNpcRew = new Dictionary<int, DBC_NpcInviteRewTable>();
                var tblNpcRewList = DBC_NpcInviteRewTable.GetAll();
                if( tblNpcRewList != null )
                {
                    tblNpcRewList.Sort( (lhs, rhs) => lhs.NpcRewId.CompareTo(rhs.NpcRewId));
                    int count = tblNpcRewList.Count;
                    for( int index = 0; index < count; index++ )
                    {
                        var rewTbl = tblNpcRewList[index];
                        if( rewTbl == null ) 
                            continue;

                        if( m_dicBaseNpcRew.ContainsKey( rewTbl.NpcId ) )
                            continue;

                        m_dicBaseNpcRew.Add( rewTbl.NpcId, rewTbl );
                    }
                }             
            }

            List<CDInviteNPCSlot> cdSlotList = new List<CDInviteNPCSlot>();
            if( m_dicBaseNpcRew != null )
            {
                int userLevel = RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel;
                var gfInfo = RsGlobalUserMgr.Get.MyData.GFInfo;
                var dicEnumerator = m_dicBaseNpcRew.GetEnumerator();
                // The non-generic enumerator returns Key and Value as object, hence the casts
                // below.
                System.Collections.IDictionaryEnumerator dictionaryEnumerator = dicEnumerator;
                while( dictionaryEnumerator.MoveNext() ) 
                {
                    int key = (int)dictionaryEnumerator.Key;  //key
                    // Skips NPCs that are missing from the NPC table, are not invitable, or are
                    // not owned in the user's GF info.
                    var npcData = GameData.DBC_NpcData.GetData(key, true);
                    if( npcData == null )
                    {
                        continue;
                    }

                    if( !npcData.IsInvitable )
                    {
                        continue;
                    }

                    if( !gfInfo.CheckHaveNPC(key) )
                    {
                        continue;
                    }

                    DBC_NpcInviteRewTable rewData = (DBC_NpcInviteRewTable)dictionaryEnumerator.Value; //value
                    int gfLevel = gfInfo.GetGFLevelByNPCId(key);

                    //Level이 맞는지 확인한다.
                    if( gfLevel >= rewData.NpcGFMinLv )
                    {
                        //레벨조건이 충족되면
                        if( userLevel >= rewData.ReqLevel )
                        {
                            //List에 넣어준다.
                            var inviteNpcSlot = new CDInviteNPCSlot();
                            inviteNpcSlot.NpcIcon = npcData.NpcIcon; // Icon의 경우 일러스트 Icon을 가져와야 한다.
                            inviteNpcSlot.GFLevel = gfLevel;
                            inviteNpcSlot.NpcId = key;
                            inviteNpcSlot.SortIndex = npcData.SortIndex;
                            cdSlotList.Add(inviteNpcSlot);
                        }
                    }
                }
                
                // Dictionary order is not defined, so this sort fixes the display order by the NPC
                // table's SortIndex. List.Sort is not stable, so entries with equal SortIndex have
                // no fixed order.
                cdSlotList.Sort( (lhs, rhs) => lhs.SortIndex.CompareTo(rhs.SortIndex));
            }

            return cdSlotList;
        }

        /// <summary>
        /// Charges 1 for each started hour left, with a minimum of 1; zero or negative remaining
        /// time also costs 1.
        /// </summary>
        public int GetResetCoolTimePrice
        {
            get
            {
                int resetCoolTimePrice = 0;
                float ONE_HOUR_SECOND = 3600.0f;  //1시간에 해당하는 초값.
                if( RemainSeconds <= ONE_HOUR_SECOND )
                {
                    resetCoolTimePrice = 1;
                }
                else
                {
                    float remainHours = RemainSeconds / ONE_HOUR_SECOND; //몇시간이 남았는지 계산.
                    float remainMinutes = RemainSeconds % ONE_HOUR_SECOND; //나누어 떨어지는지 여부 확인

                    // Example: 3600 seconds costs 1 through the first branch. 3601 seconds gives
                    // 1.0003 hours with a remainder of 1, so the cost is (int)2.0003, which is 2.
                    // 7200 seconds gives 2.0 with no remainder, so the cost stays 2.
                    resetCoolTimePrice = (int)( (remainMinutes > 0.0f) ? (remainHours + 1.0f) : remainHours); //나누어 떨어진다면 그대로 사용, 아니면 1을 증가시킴.
                }

                return resetCoolTimePrice;
            }
        }

        /// <summary>
        /// Base completion runs first. Then, if the item info popup is open, its sub-state is set
        /// and any shown pass-confirm message box is closed.
        /// </summary>
        protected override void OnCompleteTimer()
        {
            base.OnCompleteTimer();

            //UI상으로 보여지고 있으면 UI창을 나가게 만든다.

            if( RsUIGlobalWindowMgr.Get.IsShowWindow(eRsWindowType.invenroty_popup_info) )
            {
                RsUIMode.WindowItemInfo.SetSubState();
                if( RsUIGlobalCommon.Get != null )
                {
                    var rsMsgBox = RsUIGlobalCommon.Get.GetMsgBox(Ref_MessageBox.InviteNpcFood_Pass_Confirm);
                    if( rsMsgBox != null && rsMsgBox.IsShowWindow )
                    {
                        rsMsgBox.CloseMsgBox();
                    }
                }
            }
        }

        /// <summary>
        /// Collects the scripts for npcId whose GF range includes gfLevel, with both bounds
        /// inclusive. It returns one of them chosen through RsNetRandom, or null when the table is
        /// null or nothing matches.
        /// </summary>
        public DBC_NpcInviteScriptTable GetNpcInviteScripte(int npcId, int gfLevel )
        {
            var scriptList = DBC_NpcInviteScriptTable.GetAll();
            if( scriptList != null )
            {
                List<DBC_NpcInviteScriptTable> dialogueList = new List<DBC_NpcInviteScriptTable>();
                int scriptCount = scriptList.Count;
                for( int index = 0; index < scriptCount; index++ )
                {
                    var script = scriptList[index];
                    if( script == null )
                        continue;

                    if(npcId != script.NpcId )
                    {
                        continue;
                    }

                    if( gfLevel < script.NpcGFMinLv )
                    {
                        continue;
                    }

                    if( gfLevel > script.NpcGFMaxLv )
                    {
                        continue;
                    }

                    dialogueList.Add(script);
                }

                if( dialogueList.Count > 0 )
                {
                    //랜덤의 대사 ID를 만들어 Return 해준다.
                    return dialogueList[Network.RsNetRandom.CreateRandomNumber(0, dialogueList.Count)];
                }
            }

            return null; //일치하는것 없음.
        }


        /// <summary>
        /// The raw Unix timestamp last passed to InitTimer.
        /// </summary>
        long m_releaseCoolTime = 0;
        /// <summary>
        /// Reward rows keyed by NpcId; null until the first GetInviteNpcList call.
        /// </summary>
        Dictionary<int, DBC_NpcInviteRewTable> m_dicBaseNpcRew = null;
        static CDInviteNPC m_instance = null;
    }
}
