/*
 * Holds the player's current quests in QuestInfoDict, keyed by quest ID, and derives list UI state
 * from them: new and clear tags, whether to show a count, the count itself, and a timer to the
 * nearest future limit time. The SetByDB and SetQuestInfo overloads merge quest records into
 * existing CDQuestInfo entries or add new ones, and may spawn a quest NPC; every SetQuestInfo ends
 * with UpdateQuestState. Periodic event end times are stored by one SetByDB overload and applied
 * again after each SetQuestInfo(Dictionary<int, UserQuest>) merge. UpdateStepTypeGiveItem
 * recomputes item-based step progress from the current inventory and refreshes the quest windows
 * when anything changed.
 */
using System.Collections;
using System.Collections.Generic;
using EZData;
using ZenteDex.Network;
using System;
using ZenteDex.GameData;

namespace ZenteDex.GameContext
{
    public class CDQuest : CDTimer
    {
        /// <summary>
        /// Set by SetShortCut and read by GetShortCutInfo. Both start at 0.
        /// </summary>
        int ShortCutQuestID;
        int ShortCutStepIndex;
        /// <summary>
        /// Keys are long, while callers pass int quest IDs that convert implicitly.
        /// </summary>
        private Dictionary<long, CDQuestInfo> m_QuestInfoDict = new Dictionary<long, CDQuestInfo>();
        public Dictionary<long, CDQuestInfo> QuestInfoDict { get { return m_QuestInfoDict; } }


        private PropertyInt _privateProgressQuestCountProperty = new PropertyInt();
        public PropertyInt ProgressQuestCountProperty { get { return _privateProgressQuestCountProperty; } }
        public int ProgressQuestCount { get { return ProgressQuestCountProperty.GetValue(); } set { ProgressQuestCountProperty.SetValue(value); } }

        private PropertyBool _privateIsVisibleCountProperty = new PropertyBool();
        public PropertyBool IsVisibleCountProperty { get { return _privateIsVisibleCountProperty; } }
        public bool IsVisibleCount { get { return IsVisibleCountProperty.GetValue(); } set { IsVisibleCountProperty.SetValue(value); } }

        private PropertyBool _privateIsTagNewProperty = new PropertyBool();
        public PropertyBool IsTagNewProperty { get { return _privateIsTagNewProperty; } }
        public bool IsTagNew { get { return IsTagNewProperty.GetValue(); } set { IsTagNewProperty.SetValue(value); } }

        private PropertyBool _privateIsTagClearProperty = new PropertyBool();
        public PropertyBool IsTagClearProperty { get { return _privateIsTagClearProperty; } }
        public bool IsTagClear { get { return IsTagClearProperty.GetValue(); } set { IsTagClearProperty.SetValue(value); } }

        //===================================================================================================
        //Function
        //===================================================================================================
        public void SetByDB(RsDBQuest dbQuest)
        {
            // Copies members from dbQuest, then rebuilds the quest entries from its progress
            // dictionary instead of merging them.
            RsNetFunction.CopyTo(this, dbQuest);
            QuestInfoDict.Clear();
            SetQuestInfo(dbQuest.QuestInfoProgressDict);
        }

        private List<PeriodicEvent> mPeriodicQuests;
        public void SetByDB(List<PeriodicEvent> periodicQuests)
        {
            // Keeps the list so later SetQuestInfo(Dictionary<int, UserQuest>) merges can apply
            // end times to quests added afterwards. Here only quests already in the dictionary are
            // updated.
            this.mPeriodicQuests = periodicQuests;

            for (int i=0; i<mPeriodicQuests.Count; ++i)
            {
                PeriodicEvent quest = mPeriodicQuests[i];
                var findQuest = GetProgressQuestInfo(quest.id);
                if (findQuest != null)
                {
                    // endTime is a Unix timestamp. Both the raw value and the converted DateTime
                    // are stored.
                    DateTime dt = RsUtil.UnixTimeStampToDateTime(quest.endTime);
                    findQuest.endDateTime = dt;
                    findQuest.endLimitTime = quest.endTime;
                }
            }
        }

        /// <summary>
        /// Passing bClear false merges into the existing entries instead of replacing them.
        /// </summary>
        public void SetByDB(Dictionary<int, UserQuest> userQuest, bool bClear = true)
        {
            if (bClear)
                QuestInfoDict.Clear();

            SetQuestInfo(userQuest);
        }

        public void SetQuestInfo(Dictionary<int, RsDBQuestInfo> ProgressDict)
        {
            IDictionaryEnumerator questProgressEnumerator = ProgressDict.GetEnumerator();
            while (questProgressEnumerator.MoveNext())
            {
                RsDBQuestInfo progressQuestInfo = questProgressEnumerator.Value as RsDBQuestInfo;
                int questID = (int)questProgressEnumerator.Key;

                CDQuestInfo questInfo = null;
                // An existing entry is updated in place. Otherwise a new entry is added, and an
                // NPC is spawned only after the main-room tutorial, for a visit-NPC quest that is
                // still new.
                if (QuestInfoDict.TryGetValue(progressQuestInfo.m_QuestId, out questInfo))
                {
                    questInfo.SetByDB(progressQuestInfo);
                }
                else
                {
                    questInfo = new CDQuestInfo();
                    questInfo.SetByDB(progressQuestInfo);
                    QuestInfoDict.Add(questID, questInfo);
                    if (RsGlobalUserMgr.Get.MyData.Tutorial.isTutorialComplete_MainRoom && questInfo.QuestData.IsVisitNpc && questInfo.IsNew)
                        RsNPCManager.Get.SpwanQuestNPC(questInfo.QuestData.ReqNpcId, questInfo.m_QuestId);
                }
            }
            UpdateQuestState();
        }

        
        /// <summary>
        /// Existing entries are updated, and bClearAnim is turned on when they become completable.
        /// New entries start with bNewAnim on and are kept only if SetByDB returns true.
        /// </summary>
        public void SetQuestInfo(Dictionary<int, UserQuest> progressQuestInfoVOList)
        {
            IDictionaryEnumerator questProgressEnumerator = progressQuestInfoVOList.GetEnumerator();
            while (questProgressEnumerator.MoveNext())
            {
                UserQuest progressQuestInfo = questProgressEnumerator.Value as UserQuest;

                int questID = progressQuestInfo.questId;

                CDQuestInfo questInfo = null;
                if (QuestInfoDict.TryGetValue(progressQuestInfo.questId, out questInfo))
                {
                    questInfo.SetByDB(progressQuestInfo);
                    if(questInfo.IsEnableComplete)
                    {
                        // Only turned on here; ClearAnim turns it off.
                        questInfo.bClearAnim = true;
                    }
                }
                else
                {
                    questInfo = new CDQuestInfo();
                    questInfo.bNewAnim = true;
                    questInfo.bClearAnim = false;
                    // When SetByDB returns false, the record is dropped and no entry is added.
                    if (questInfo.SetByDB(progressQuestInfo))
                    {
                        QuestInfoDict.Add(progressQuestInfo.questId, questInfo);
                        if (RsGlobalUserMgr.Get.MyData.Tutorial.isTutorialComplete_MainRoom && questInfo.QuestData != null && questInfo.QuestData.IsVisitNpc && questInfo.IsNew)
                            RsNPCManager.Get.SpwanQuestNPC(questInfo.QuestData.ReqNpcId, questInfo.m_QuestId);
                    }    
                }

                // Runs for every incoming quest ID, including records that SetByDB rejected.
                RsGlobalUserMgr.Get.MyData.GFInfo.CheckNewQuestNPC(questID);
            }

            // Applies the stored periodic end times again, so that newly added periodic quests
            // also get them.
            if(mPeriodicQuests != null)
            {
                for (int i = 0; i < mPeriodicQuests.Count; ++i)
                {
                    PeriodicEvent quest = mPeriodicQuests[i];
                    var findQuest = GetProgressQuestInfo(quest.id);
                    if (findQuest != null)
                    {
                        DateTime dt = RsUtil.UnixTimeStampToDateTime(quest.endTime);
                        findQuest.endDateTime = dt;
                        findQuest.endLimitTime = quest.endTime;
                    }
                }
            }

            UpdateQuestState();
        }

        /// <summary>
        /// Single-record merge. Unlike the dictionary overload, it sets no animation flags, applies
        /// no periodic end times and does not call CheckNewQuestNPC.
        /// </summary>
        public void SetQuestInfo(UserQuest progressQuestInfo)
        {
            CDQuestInfo questInfo = null;
            if (QuestInfoDict.TryGetValue(progressQuestInfo.questId, out questInfo))
            {
                questInfo.SetByDB(progressQuestInfo);
            }
            else
            {
                questInfo = new CDQuestInfo();
                if (questInfo.SetByDB(progressQuestInfo))
                {
                    QuestInfoDict.Add(progressQuestInfo.questId, questInfo);
                    if (RsGlobalUserMgr.Get.MyData.Tutorial.isTutorialComplete_MainRoom && questInfo.QuestData.IsVisitNpc && questInfo.IsNew)
                        RsNPCManager.Get.SpwanQuestNPC(questInfo.QuestData.ReqNpcId, questInfo.m_QuestId);
                }               
            }
            UpdateQuestState();
        }
        
        public void UpdateStepTypeGiveItem()
        {
            // Set when any quest's item step changed. The UI is refreshed only in that case.
            bool bIsChanged = false;
            //아이템 변화가 일어나서 퀘스트 체크해야 할때만 관련 스탭 처리
            IDictionaryEnumerator questProgressEnumerator = QuestInfoDict.GetEnumerator();
            while (questProgressEnumerator.MoveNext())
            {
                bool bProgressValueChanged = false;
                CDQuestInfo questInfo = questProgressEnumerator.Value as CDQuestInfo;
                // Each quest's total is rebuilt from 0 by adding every step's ProgressValue.
                // Completed steps and non-item steps add their stored values.
                questInfo.ProgressValue = 0;

                for (int i = 0; i < questInfo.QuestStepInfoList.Count; ++i)
                {
                    CDQuestStepInfo stepInfo = questInfo.QuestStepInfoList[i];
                    if ((GameData.Ref_StepType)stepInfo.StepType == GameData.Ref_StepType.HAVE_ITEM || (GameData.Ref_StepType)stepInfo.StepType == GameData.Ref_StepType.GIVE_ITEM)
                    {
                        if (!stepInfo.IsComplete)
                        {
                            GameData.DBC_QuestStepTable questStepDBC = GameData.DBC_QuestStepTable.GetData(stepInfo.StepId);
                            if (null != questStepDBC)
                            {
                                // The item is taken from Value1 or Value6, depending on
                                // IsGenderGirl.
                                int tempCheckText = IsGenderGirl(questStepDBC, RsGlobalUserMgr.Get.MyData.Char.Char_ID) ? questStepDBC.Value1 : questStepDBC.Value6;    //데이터가 복잡해져 하드코딩 ㅠ
                                int itemCount = RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(tempCheckText, true, (GameData.Ref_StepType)stepInfo.StepType == GameData.Ref_StepType.HAVE_ITEM);

                                //가진 아이템수가 목표아이템수 마이너스가 될 수 있어 예외처리
                                if (itemCount >= questStepDBC.Value2)
                                {
                                    // Caps the count at the target Value2. With Value2 5 and 7
                                    // items held, progress is 5 and the step is marked
                                    // give-complete. With 3 items held, progress is 3 and it is
                                    // not.
                                    itemCount = questStepDBC.Value2;
                                }

                                // An unchanged count does not mark the quest changed, so its
                                // IsEnableComplete is not recomputed.
                                if (stepInfo.ProgressValue != itemCount)
                                {
                                    bProgressValueChanged = true;
                                    stepInfo.ProgressValue = itemCount;

                                    if (stepInfo.ProgressValue >= questStepDBC.Value2)
                                        stepInfo.IsGiveTypeComplete = true;
                                    else
                                        stepInfo.IsGiveTypeComplete = false;
                                }
                            }
                        }
                    }

                    questInfo.ProgressValue += stepInfo.ProgressValue;
                }
                
                if (bProgressValueChanged)
                {
                    bIsChanged = true;

                    // A quest becomes completable only if every unfinished step is an item step
                    // with IsGiveTypeComplete set. Any unfinished step of another type blocks it.
                    questInfo.IsEnableComplete = true;
                    for (int j = 0; j < questInfo.QuestStepInfoList.Count; ++j)
                    {
                        if (!questInfo.QuestStepInfoList[j].IsComplete)
                        {
                            GameData.DBC_QuestStepTable questStepDBC = GameData.DBC_QuestStepTable.GetData(questInfo.QuestStepInfoList[j].StepId);
                            if ( questStepDBC.StepType == GameData.Ref_StepType.GIVE_ITEM || questStepDBC.StepType == GameData.Ref_StepType.HAVE_ITEM)
                            {
                                if (!questInfo.QuestStepInfoList[j].IsGiveTypeComplete)
                                {
                                    questInfo.IsEnableComplete = false;
                                }
                            }
                            else
                            {
                                questInfo.IsEnableComplete = false;
                            }
                        }
                    }
                }
            }

            //드리는 템 : GameData.Ref_StepType.GIVE_ITEM
            //소지 해야 하는 템 : GameData.Ref_StepType.HAVE_ITEM

            if (bIsChanged)
            {
                // Recomputes the tags, then refreshes the room quest list, and the main quest
                // window only if it is shown.
                UpdateQuestState();
                RsUIMode.WindowRoomQuest.UpdateQuestList();
                if (RsUIMode.WindowQuestMain.IsShowWindow)
                    RsUIMode.WindowQuestMain.UpdateQuestInfo();
            }

        }

        /// <summary>
        /// Step 타입중 소지, 제출시에 제출 아이템명을 남, 여 주인공에 따라 다르게 설정할 수 있게 하기위한 함수
        /// dbc가 하드코딩이라... 이부분을 수정하기 위해서는 dbc까지 수정해야해서 임시방편으로 처리함(예전에는 남, 여 소지아이템이 따로 설정되어있었다고 함)
        /// ex) 싸인 카드(1004001)를 건네주는 step이 있는데 남주인공(200)이면 텍스트를 싸인 카드1(4106), 여주인공(201)이면 싸인 카드2(4107)를 체크해야한다.
        /// </summary>
        /// <param name="dbcQuestStepTable"></param>
        /// <param name="CharID"></param>
        /// <returns></returns>
        public bool IsGenderGirl(GameData.DBC_QuestStepTable dbcQuestStepTable, int CharID)
        {
            //데이터 수정사항 : step의 타입이 소지,  제출시 value6 값을 텍스트 아이디 대신에 gender체크 솔트로 사용, 값이 1일때 해당 기능 사용함
            if (dbcQuestStepTable.IsGenderCheck && CharID == 200) return false;

            // Returns true, meaning Value1 is used, unless the step has IsGenderCheck and CharID
            // is 200. For example, 201 with the check gives true and uses Value1, while 200 with
            // the check gives false and uses Value6.
            return true;
        }
        //퀘스트 종료 // 포기
        public bool RemoveQuest(int QuestID)
        {
            // Returns false for an unknown ID and leaves the state untouched. A removal recomputes
            // the tags and count.
            if (!QuestInfoDict.ContainsKey(QuestID))
                return false;
            QuestInfoDict.Remove(QuestID);
            UpdateQuestState();
            return true;
        }

        /// <summary>
        /// Returns null when the quest is not held. GetQuestInfo performs the same lookup.
        /// </summary>
        public CDQuestInfo GetProgressQuestInfo(int QuestID)
        {
            CDQuestInfo CDQuestInfo = null;
            QuestInfoDict.TryGetValue(QuestID, out CDQuestInfo);
            return CDQuestInfo;
        }

        public CDQuestInfo GetQuestInfo(int QuestID)
        {
            CDQuestInfo CDQuestInfo = null;
            QuestInfoDict.TryGetValue(QuestID, out CDQuestInfo);
            return CDQuestInfo;
        }

        /// <summary>
        /// Recomputes the tags from scratch on each call. For example, if one quest is completable
        /// and another is new, both tags are set, then New is dropped, so only Clear shows and the
        /// count is hidden.
        /// </summary>
        public void UpdateQuestState()
        {
            IsTagNew = false;
            IsTagClear = false;
            IsVisibleCount = false;

            DateTime time = RsTimeSystem.MinValue;

            IDictionaryEnumerator questProgressEnumerator = QuestInfoDict.GetEnumerator();
            while (questProgressEnumerator.MoveNext())
            {
                CDQuestInfo questInfo = questProgressEnumerator.Value as CDQuestInfo;
                if (questInfo.IsEnableComplete)
                {
                    IsTagClear = true;
                }
                if (questInfo.IsNew)
                {
                    IsTagNew = true;
                }
                if (questInfo.QuestData.LimitTimeEnd.Length != 0)
                {
                    // Convert.ToDateTime throws a FormatException for text it cannot parse as a
                    // date. Only limits later than the last received server time are considered,
                    // and the earliest one is kept.
                    DateTime limitTime = Convert.ToDateTime(questInfo.QuestData.LimitTimeEnd);
                    if (limitTime > RsNetwork.PacketRecvServerTime)
                    {
                        if (time == RsTimeSystem.MinValue || limitTime < time)
                            time = limitTime;
                    }                   
                }          
            }

            // The Clear tag takes priority over New.
            if (IsTagNew && IsTagClear)
                IsTagNew = false;

            //퀘스트 진행중이고 New,Clear 상태 아니면 갯수 표시
            IsVisibleCount = (IsTagNew || IsTagClear ) ? false : true;

            // Counts every held entry, whatever its state.
            ProgressQuestCount = QuestInfoDict.Count;

            // Starts the inherited CDTimer from the current server time to the earliest future
            // limit, or to RsTimeSystem.MinValue when there is none.
            InitTimer(RsNetwork.PacketRecvServerTime, time);

        }

        public void ReadQuest(int QuestID)
        {
            // The quest must be held, since the result is used without a null check. IsTagNew is
            // not recomputed until the next UpdateQuestState.
            CDQuestInfo questInfo = GetQuestInfo(QuestID);
            questInfo.IsNew = false;
        }

        public void SetShortCut(int QuestID, int StepIndex)
        {
            // Nothing is validated here; GetShortCutInfo reads these values later.
            ShortCutQuestID = QuestID;
            ShortCutStepIndex = StepIndex;
        }

        public CDQuestStepInfo GetShortCutInfo()
        {
            CDQuestInfo questInfo = GetQuestInfo(ShortCutQuestID);
            if (questInfo != null)
            {
                // Returns null for an unknown quest. ShortCutStepIndex must be a valid index into
                // that quest's step list.
                return questInfo.QuestStepInfoList[ShortCutStepIndex];
            }
            return null;
        }

        public void ClearAnim(int questID)
        {
            // The quest must be held, since the lookup result is used directly. NewAnim has the
            // same requirement.
            CDQuestInfo questinfo= GetQuestInfo(questID);
            questinfo.bClearAnim = false;
        }
        public void NewAnim(int questID)
        {
            CDQuestInfo questinfo = GetQuestInfo(questID);
            questinfo.bNewAnim = false;
        }
    }
}
