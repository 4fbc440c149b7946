/*
 * Holds one quest step's progress, completion flags and PassPriceValue, filled from either of two
 * server record types and priced from the step table. For unfinished item steps, the UserQuestStep
 * overload replaces the server progress with the player's current item count and clamps it to the
 * target before pricing. CDQuestInfo reads IsComplete, IsGiveTypeComplete and ProgressValue after
 * calling SetByDB to build its totals.
 */
using EZData;
using ZenteDex.GameData;
using ZenteDex.Network;

namespace ZenteDex.GameContext
{
    public class CDQuestStepInfo : Context
    {
        public int StepId;
        public int StepType;
        public int ProgressValue;

        public bool IsComplete;
        public bool IsGiveTypeComplete;
        public int PassPriceValue;

        private DBC_QuestStepTable m_QuestStepData;

        /// <summary>
        /// The row is loaded by StepId on first access. StepId must be set before reading this,
        /// because the cached row is kept even if StepId changes afterwards.
        /// </summary>
        public DBC_QuestStepTable StepData
        {
            get
            {
                if (m_QuestStepData == null)
                {
                    m_QuestStepData = DBC_QuestStepTable.GetData(StepId, true);
                }
                return m_QuestStepData;
            }
        }

        /// <summary>
        /// Like the UserQuestStep overload, this returns early when the step has no table row.
        /// </summary>
        public void SetByDB(RsDBQuestStepInfo dbQuestStepInfo)
        {
            RsNetFunction.CopyTo(this, dbQuestStepInfo);

            DBC_QuestStepTable QuestStepTable = DBC_QuestStepTable.GetData(this.StepId, true);
            // Without a table row the copied values stay and PassPriceValue is left unchanged.
            if (QuestStepTable == null)
            {
                return;
            }
            if (QuestStepTable.PassValueFixed == true)
            {
                this.PassPriceValue = QuestStepTable.PassPriceValue;
            }
            else
            {
                // The price scales with the remaining fraction and is rounded up. Example: base
                // 100, progress 3 of 10 gives 70. A target of 0 counts as reached and gives 0.
                float fPassPriceRate = QuestStepTable.Value2 == 0 ? 0f : 1f - (this.ProgressValue / (float)QuestStepTable.Value2);
                float fPassPrice = QuestStepTable.PassPriceValue * fPassPriceRate;
                this.PassPriceValue = (int)System.Math.Ceiling(fPassPrice);
            }

            // Only unfinished GIVE_ITEM steps are re-evaluated here; they count as complete once
            // progress reaches the target.
            if (QuestStepTable.StepType == Ref_StepType.GIVE_ITEM && this.IsComplete == false)
            {
                this.IsComplete = ProgressValue >= QuestStepTable.Value2;                
            }            
        }

        public void SetByDB(UserQuestStep userQuestStep)
        {            
            this.StepId = userQuestStep.stepId;
            this.StepType = userQuestStep.stepType;
            this.ProgressValue = (int)userQuestStep.val;
            // IsGiveTypeComplete is set only when the item branch below runs, so completed steps
            // keep its previous value.
            this.IsComplete = userQuestStep.state == UserQuestStep.STATE_COMPLETED ? true :false;
            

            DBC_QuestStepTable QuestStepTable = DBC_QuestStepTable.GetData(this.StepId, true);
            if(QuestStepTable == null)
            {
                return;
            }
            if(QuestStepTable.StepType == Ref_StepType.GIVE_ITEM || QuestStepTable.StepType == Ref_StepType.HAVE_ITEM)
            {
                if(IsComplete == false)
                {
                    // IsGenderGirl decides which table column holds the item id, Value1 or Value6.
                    int nQuestItemID = RsGlobalUserMgr.Get.MyData.Quest.IsGenderGirl(QuestStepTable, RsGlobalUserMgr.Get.MyData.Char.Char_ID) ? QuestStepTable.Value1 : QuestStepTable.Value6;
                    ProgressValue = RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(nQuestItemID, true, QuestStepTable.StepType == Ref_StepType.GIVE_ITEM, false);
                    // An equipped copy is taken off the count. Example: a count of 3 with the item
                    // equipped becomes 2.
                    if (RsGlobalUserMgr.Get.MyData.Char.IsEquipItemId(nQuestItemID))
                    {
                        --ProgressValue;
                    }
                    
                    // Progress is clamped to the target, so the price computed below is never
                    // negative for these steps.
                    if (ProgressValue >= QuestStepTable.Value2)
                    {
                        IsGiveTypeComplete = true;
                        ProgressValue = QuestStepTable.Value2;
                    }
                    else
                    {
                        IsGiveTypeComplete = false;
                    }
                } 
            }

            if (QuestStepTable.PassValueFixed == true)
            {
                this.PassPriceValue = QuestStepTable.PassPriceValue;
            }
            else
            {
                float fPassPriceRate = QuestStepTable.Value2 == 0 ? 0f : 1f - (this.ProgressValue / (float)QuestStepTable.Value2);
                float fPassPrice = QuestStepTable.PassPriceValue * fPassPriceRate;
                this.PassPriceValue = (int)System.Math.Ceiling(fPassPrice);
            }
        }

        /// <summary>
        /// Recomputes the price from the table using the current ProgressValue instead of returning
        /// PassPriceValue. Example: base 100, target 10 and progress 3 give 100 * 7 / 10 = 70.
        /// </summary>
        public int GetPassPriceValue()
        {
            int nPassPriceValue = 0;
            DBC_QuestStepTable QuestStepTable = DBC_QuestStepTable.GetData(this.StepId, true);
            if (QuestStepTable.PassValueFixed == true)
            {
                nPassPriceValue = QuestStepTable.PassPriceValue;
            }
            else
            {
                nPassPriceValue = QuestStepTable.Value2 == 0 ? 0 : (int)System.Math.Ceiling(QuestStepTable.PassPriceValue * (QuestStepTable.Value2 - this.ProgressValue) / (float)QuestStepTable.Value2);
            }

            return nPassPriceValue;
        }
    }
}
