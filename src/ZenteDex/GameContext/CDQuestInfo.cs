/*
 * Builds one quest-list entry from server data and derives its progress totals, completability and
 * sort category. Either SetByDB overload clears the totals and the step list, creates a
 * CDQuestStepInfo for each step, sums progress and target values from the step table, and ends by
 * calling SetQuestState. QuestData loads the quest's table row by m_QuestId. The UserQuest
 * overload sets that id first, and both SetQuestState and the time-limit check read the row.
 * GetProgressValue turns the two totals into a fraction.
 */
using System;
using System.Collections.Generic;
using EZData;
using ZenteDex.GameData;
using ZenteDex.Network;

namespace ZenteDex.GameContext
{
    /**
     * @brief  퀘스트 리스트에 출력될 정보들을 가지고 있음
     */
    public class CDQuestInfo : Context
    {
        public int m_QuestId;   //퀘스트 번호
        public bool IsNew;      //새 퀘스트 빨간 느낌표 표시
        public bool IsEnableComplete;   //퀘스트 완료 가능 표시

        public int CompleteValue;   //관리자가 설정한 수량
        public int ProgressValue;   //유저가 현재 진척한 달성치
        
        public DateTime endDateTime;    //이벤트 퀘스트 시간 제한 정보
        /// <summary>
        /// Seconds left until the quest's limit end, measured from the last received server time.
        /// It is 0 when the quest has no window or the time falls outside it.
        /// </summary>
        public long endLimitTime;

        public bool bNewAnim;
        public bool bClearAnim;

        public List<CDQuestStepInfo> QuestStepInfoList = new List<CDQuestStepInfo>();

        private DBC_QuestInfoTable m_QuestInfoData;                           //서버에서 받았을때 생성
        /// <summary>
        /// A null lookup result is not cached, so the table is queried again on each access until a
        /// row is found.
        /// </summary>
        public DBC_QuestInfoTable QuestData
        {
            get
            {
                if(m_QuestInfoData == null)
                {
                    m_QuestInfoData = DBC_QuestInfoTable.GetData(m_QuestId, true);
                }
                return m_QuestInfoData;
            }
        }

        QuestSortState m_questSortState = QuestSortState.Max;
        public QuestSortState questSortState
        {
            get
            {
                return m_questSortState;
            }
        }        

        public void SetByDB(RsDBQuestInfo dbQuestInfo)
        {
            RsNetFunction.CopyTo(this, dbQuestInfo);

            this.ProgressValue = 0;
            this.CompleteValue = 0;

            QuestStepInfoList.Clear();

            // Starts true and is cleared by any step that is not yet complete, so a quest with no
            // steps counts as completable.
            IsEnableComplete = true;
            foreach(var pair in dbQuestInfo.StepInfoDict)
            {                
                RsDBQuestStepInfo QuestStepInfoResult = pair.Value;
                int iStepID = pair.Key;

                CDQuestStepInfo QuestStepInfodata = new CDQuestStepInfo();
                QuestStepInfodata.SetByDB(QuestStepInfoResult);
                QuestStepInfoList.Add(QuestStepInfodata);

                if (QuestStepInfodata.IsComplete == false)
                {
                    IsEnableComplete = false;
                }
                // A step without a table row still affects IsEnableComplete but adds nothing to
                // either total.
                DBC_QuestStepTable StepTable = DBC_QuestStepTable.GetData(iStepID, true);
                if(StepTable != null)
                {
                    if(QuestStepInfodata.IsComplete == true)
                    {
                        ProgressValue += StepTable.Value2;
                        CompleteValue += StepTable.Value2;
                    }
                    else
                    {
                        ProgressValue += QuestStepInfodata.ProgressValue;
                        // A target of 0 adds 1 to the total so that the unfinished step still
                        // counts. Example: a completed step with target 5 plus an unfinished step
                        // with target 0 and progress 0 give 5 of 6.
                        CompleteValue += StepTable.Value2 == 0 ? 1 : StepTable.Value2;
                    }                    
                }
            }

            SetQuestState();
        }

        /// <summary>
        /// Returns false as soon as a step has no table row. The list is then only partly filled
        /// and SetQuestState is skipped, so the sort state keeps its earlier value.
        /// </summary>
        public bool SetByDB(UserQuest QuestInfoVO)
        {
            this.m_QuestId = QuestInfoVO.questId;
            
            this.IsNew = QuestInfoVO.readState == UserQuest.UNREAD_STATE ? true : false;
            
            this.ProgressValue = 0;
            this.CompleteValue = 0;
            QuestStepInfoList.Clear();

            // endLimitTime is reset here but endDateTime is not, so endDateTime keeps an earlier
            // value when the quest now has no active window.
            this.endLimitTime = 0;

            if (QuestData != null)
            {

                if (QuestData.LimitTimeStart != string.Empty && QuestData.LimitTimeEnd != string.Empty)
                {
                    // Convert.ToDateTime throws if either string does not parse. Example: an end
                    // of 10:00:00 with server time 09:58:30 gives an endLimitTime of 90.
                    DateTime limitStartTime = Convert.ToDateTime(QuestData.LimitTimeStart);
                    DateTime limitEndTime = Convert.ToDateTime(QuestData.LimitTimeEnd);
                    if (limitStartTime < RsNetwork.PacketRecvServerTime && RsNetwork.PacketRecvServerTime < limitEndTime)
                    {
                        this.endDateTime = limitEndTime;
                        this.endLimitTime = (long)(limitEndTime - RsNetwork.PacketRecvServerTime).TotalSeconds;
                    }
                }
            }

            IsEnableComplete = true;
            for (int i = 0; i < QuestInfoVO.userQuestSteps.Count; ++i)
            {
                UserQuestStep QuestStepInfoResult = QuestInfoVO.userQuestSteps[i];

                // stepID == 0 데이터가 존재하면 에러라고 보면됨
                if (QuestStepInfoResult.stepId == 0)
                {
                    continue;
                }

                CDQuestStepInfo QuestStepInfodata = new CDQuestStepInfo();
                QuestStepInfodata.SetByDB(QuestStepInfoResult);
                if (QuestStepInfodata.StepData == null)
                {
                    return false;
                }
                QuestStepInfoList.Add(QuestStepInfodata);

                // Item steps also count as done when the item count already meets the target, even
                // if the server has not marked them completed.
                if (QuestStepInfodata.StepData.StepType == Ref_StepType.GIVE_ITEM || 
                    QuestStepInfodata.StepData.StepType == Ref_StepType.HAVE_ITEM)
                {
                    if (QuestStepInfoResult.state != UserQuestStep.STATE_COMPLETED &&QuestStepInfodata.IsGiveTypeComplete == false)
                    {
                        IsEnableComplete = false;
                    }
                }
                else
                {
                    if (QuestStepInfoResult.state != UserQuestStep.STATE_COMPLETED)
                    {
                        IsEnableComplete = false;
                    }
                }

                DBC_QuestStepTable StepTable = DBC_QuestStepTable.GetData(QuestStepInfoResult.stepId, true);
                if (StepTable != null)
                {                    
                    // Both lookups use the same step id, so StepTable and StepData are the same
                    // row. A completed or item-satisfied step has its progress set to its full
                    // target, and that target is added to both totals.
                    if (QuestStepInfodata.IsComplete == true || ((StepTable.StepType == Ref_StepType.GIVE_ITEM||QuestStepInfodata.StepData.StepType == Ref_StepType.HAVE_ITEM) && QuestStepInfodata.IsGiveTypeComplete))
                    {
                        QuestStepInfodata.ProgressValue = StepTable.Value2;
                        ProgressValue += StepTable.Value2;
                        CompleteValue += StepTable.Value2;
                    }
                    else
                    {
                        ProgressValue += QuestStepInfodata.ProgressValue;
                        CompleteValue += StepTable.Value2 == 0 ? 1 : StepTable.Value2;
                    }                    
                }
            }
            
            SetQuestState();

            return true;
        }

        /// <summary>
        /// Checks run in priority order: main story, then completable, then new, then event. A
        /// quest that is both new and completable sorts as completable, and a quest without a table
        /// row sorts as Normal.
        /// </summary>
        public void SetQuestState()
        {
            if (QuestData != null)
            {
                if (QuestData.QuestType == Type_QuestType.MAINSTORYQUEST)
                {
                    m_questSortState = QuestSortState.MainStory;
                }
                else if (IsEnableComplete == true)
                {
                    m_questSortState = QuestSortState.Complte;
                }
                else if (IsNew == true)
                {
                    m_questSortState = QuestSortState.New;
                }
                else if (QuestData.QuestType == Type_QuestType.EVENTQUEST)
                {
                    m_questSortState = QuestSortState.Event;
                }
                else
                {
                    m_questSortState = QuestSortState.Normal;
                }
            }
            else
            {
                m_questSortState = QuestSortState.Normal;
            }
        }

        public float GetProgressValue()
        {
            // Returns 0 instead of dividing by zero. Example: progress 3 against a total of 6
            // gives 0.5.
            return this.CompleteValue != 0 ? this.ProgressValue / (float)this.CompleteValue : 0f;
        }
    }



}
