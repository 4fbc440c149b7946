/*
 * Tracks a player's quests in two dictionaries keyed by quest ID, one for quests in progress and
 * one for completed quests. StepTypeIDDcit adds a reverse index from step type to a map of step ID
 * to quest ID. InitByServer rebuilds that index from the progress quests and must run before
 * QuestAdd, which writes into it without a null check. FindEnableQuest starts every eligible table
 * quest through QuestAdd, and CheckQuest and UpdateProgressState feed incomplete steps and record
 * the quests they touch in a caller's dictionary. QuestComplete moves a quest to the completed set
 * and removes its steps from the index.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
	[Version(1)]
	public class RsDBQuest : RsDBVersion, ICloneable
	{
        public Dictionary<int, RsDBQuestInfo> QuestInfoCompleteDict = new Dictionary<int, RsDBQuestInfo>();
        public Dictionary<int, RsDBQuestInfo> QuestInfoProgressDict = new Dictionary<int, RsDBQuestInfo>();
        /// <summary>
        /// Null until InitByServer runs; QuestAdd and RemoveQuestStep use it unguarded, while
        /// GetStepTypeDict tolerates null.
        /// </summary>
        public Dictionary<Ref_StepType, Dictionary<int, int>> StepTypeIDDcit;

        public object Clone()
        {
            RsDBQuest _rsdbQuest = (RsDBQuest)MemberwiseClone();
            _rsdbQuest.QuestInfoCompleteDict    = RsNetFunction.DeepCopyDictionary<int, RsDBQuestInfo>(QuestInfoCompleteDict, null);
            _rsdbQuest.QuestInfoProgressDict    = RsNetFunction.DeepCopyDictionary<int, RsDBQuestInfo>(QuestInfoProgressDict, null);

            Dictionary<Ref_StepType, Dictionary<int, int>> newDict = new Dictionary<Ref_StepType, Dictionary<int, int>>();

            // A null index is cloned as an empty dictionary, so the copy can take QuestAdd calls
            // without InitByServer.
            if (null != StepTypeIDDcit)
            {
                foreach (KeyValuePair<Ref_StepType, Dictionary<int, int>> kvPair in StepTypeIDDcit)
                {
                    newDict.Add(kvPair.Key, RsNetFunction.DeepCopyDictionary<int, int>(kvPair.Value, null));
                }
            }
            _rsdbQuest.StepTypeIDDcit = newDict;

            return _rsdbQuest;
        }

        /// <summary>
        /// 퀘스트 전부다 지우기
        /// </summary>
        public void QuestRemoveAll()
        {
            // The step index is left as it is, so step IDs of removed quests stay in
            // StepTypeIDDcit until InitByServer rebuilds it.
            QuestInfoCompleteDict.Clear();
            QuestInfoProgressDict.Clear();
        }

        public void InitByServer(RsDBUser dbUser)
		{
            // Rebuilt from scratch on each call. Because the indexer overwrites, a step ID found
            // under two quests maps to whichever quest is enumerated last.
            StepTypeIDDcit = new Dictionary<Ref_StepType, Dictionary<int, int>>();

            foreach (KeyValuePair<int, RsDBQuestInfo> kvQuest in QuestInfoProgressDict)
            {
                foreach (RsDBQuestStepInfo nowStepInfo in kvQuest.Value.StepInfoDict.Values)
                {
                    Dictionary<int, int> dictIDtype = null;
                    if (!StepTypeIDDcit.TryGetValue(nowStepInfo.dbcQuestStepData.StepType, out dictIDtype))
                    {
                        dictIDtype = new Dictionary<int, int>();
                        StepTypeIDDcit.Add(nowStepInfo.dbcQuestStepData.StepType, dictIDtype);
                    }
                    dictIDtype[nowStepInfo.StepId] = kvQuest.Key;
                }
            }
        }

        /// <summary>
        /// 현재 진행 가능한 퀘스트 확인 및 진행
        /// </summary>
        /// <param name="dbUser"></param>
        public void FindEnableQuest(RsDBUser dbUser)
        {
            // Passes null so that eligible quests are started without being reported.
            Dictionary<int, RsDBQuestInfo> dictNull = null;
            FindEnableQuest(dbUser, ref dictNull);
        }

        /// <summary>
        /// 현재 진행 가능한 퀘스트 확인 및 진행
        /// </summary>
        /// <param name="dbUser"></param>
        public void FindEnableQuest(RsDBUser dbUser, ref Dictionary<int, RsDBQuestInfo> ChangeQuestDict)
        {
            List<DBC_QuestInfoTable> list = DBC_QuestInfoTable.GetAll();

            for (int i = 0; i < list.Count; i++)
			{
                DBC_QuestInfoTable questinfotable = list[i];
                // Quests already held in either state are skipped, so repeated calls start each
                // quest only once.
                if (this.QuestInfoProgressDict.ContainsKey(questinfotable.QuestId))
                    continue;
                if (this.QuestInfoCompleteDict.ContainsKey(questinfotable.QuestId))
                    continue;

                //! (REQ_QUEST_ID 	    : 이전 퀘스트 있을 경우 적용)
                if (questinfotable.ReqQuestId != 0 && !QuestInfoCompleteDict.ContainsKey(questinfotable.ReqQuestId))
                    continue;

                //! (REQ_MIN_LEVEL 	: 유저에게 해금되는 최소 레벨)
                int _level = dbUser.LevelInfo.UserLevel;
                // A bound of 0 means no limit: ReqMinLv 5 skips a level 4 user, and ReqMaxLv 10
                // skips a level 11 user.
                if (questinfotable.ReqMinLv != 0 && questinfotable.ReqMinLv > _level)
                    continue;

                //! (LIMIT_TIME_MAX 	: 유저에게 해금되는 최대 레벨)
                if (questinfotable.ReqMaxLv != 0 && questinfotable.ReqMaxLv < _level)
                    continue;

                //! (LIMIT_TIME_START 	: 퀘스트 오픈 시작시간)
                if (questinfotable.LimitTimeStart.Length != 0)
                {
                    // Convert.ToDateTime parses with the current culture and throws
                    // FormatException on text it cannot read. Both ends of the window are compared
                    // against local time, and an empty string leaves that end open.
                    DateTime regameNextCheckTime1 = Convert.ToDateTime(questinfotable.LimitTimeStart);
                    if (regameNextCheckTime1 > DateTime.Now)
                        continue;
                }

                //! (LIMIT_TIME_END 	: 퀘스트 오픈 종료시간)
                if (questinfotable.LimitTimeEnd.Length != 0)
                {
                    DateTime regameNextCheckTime2 = Convert.ToDateTime(questinfotable.LimitTimeEnd);
                    if (regameNextCheckTime2 < DateTime.Now)
                        continue;
                }
                
                //! (REQ_NPC    : 진행 압박 NPC의 할아버지 레벨 )
                int _npclevel = dbUser.GFInfo.GetGFLevelByNPCId(questinfotable.ReqNpcId);
                // The NPC bounds follow the same rule that 0 means unbounded, using the level
                // GFInfo reports for ReqNpcId.
                if (questinfotable.ReqNpcGFMinLv != 0 && questinfotable.ReqNpcGFMinLv > _npclevel)
                    continue;

                //! (REQ_NPC_MAX)
                if (questinfotable.ReqNpcGFMaxLv != 0 && questinfotable.ReqNpcGFMaxLv < _npclevel)
                    continue;

                // QuestAdd returns null when the quest table has no row for the ID; an earlier
                // entry for the quest in ChangeQuestDict is replaced.
                RsDBQuestInfo dbquest = QuestAdd(questinfotable.QuestId, dbUser);
                if (null != dbquest && null != ChangeQuestDict)
                {
                    if (ChangeQuestDict.ContainsKey(questinfotable.QuestId))
                        ChangeQuestDict.Remove(questinfotable.QuestId);

                    ChangeQuestDict.Add(questinfotable.QuestId, dbquest);
                }
            }
		}

        /// <summary>
        /// Drops any existing copy of the quest from either dictionary and starts a fresh
        /// RsDBQuestInfo, so calling this on a completed quest restarts it. Each step is indexed
        /// under its type, replacing an older mapping for the same step ID. StepTypeIDDcit must be
        /// non-null.
        /// </summary>
        public RsDBQuestInfo QuestAdd(int QuestID, RsDBUser dbUser)
        {
            DBC_QuestInfoTable questinfotable = DBC_QuestInfoTable.GetData(QuestID, true);
            if (null == questinfotable)
                return null;

            RsDBQuestInfo RsQuestInfo = new RsDBQuestInfo(QuestID, dbUser);
            if (QuestInfoCompleteDict.ContainsKey(QuestID))
                QuestInfoCompleteDict.Remove(QuestID);
            if (QuestInfoProgressDict.ContainsKey(QuestID))
                QuestInfoProgressDict.Remove(QuestID);

            //// 퀘스트 스탭 타입별로 담기
            IDictionaryEnumerator itor = RsQuestInfo.StepInfoDict.GetEnumerator();

            while (itor.MoveNext())
            {
                RsDBQuestStepInfo nowStepInfo = (RsDBQuestStepInfo)itor.Value;

                Dictionary<int, int> dictIDtype = null;
                if (!StepTypeIDDcit.TryGetValue(nowStepInfo.dbcQuestStepData.StepType, out dictIDtype))
                {
                    dictIDtype = new Dictionary<int, int>();
                    dictIDtype.Add(nowStepInfo.StepId, RsQuestInfo.m_QuestId);
                    StepTypeIDDcit.Add(nowStepInfo.dbcQuestStepData.StepType, dictIDtype);
                }
                else
                {

                    if (dictIDtype.ContainsKey(nowStepInfo.StepId))
                        dictIDtype.Remove(nowStepInfo.StepId);

                    dictIDtype.Add(nowStepInfo.StepId, RsQuestInfo.m_QuestId);
                    StepTypeIDDcit[nowStepInfo.dbcQuestStepData.StepType] =  dictIDtype;
                }
            }

            // Add cannot collide here because both removals ran above.
            QuestInfoProgressDict.Add(QuestID, RsQuestInfo);
            return RsQuestInfo;
        }

        /// <summary>
        /// Does nothing for an ID that is not in progress. The quest's steps are removed from the
        /// index, and GIVE_ITEM items are taken, before the move; Dictionary.Add throws if the ID
        /// is already among the completed quests.
        /// </summary>
        public void QuestComplete(int CompleteID, ref RsDBUser dbUser)
        {
            RsDBQuestInfo RsQuestInfo = null;
            if (QuestInfoProgressDict.TryGetValue(CompleteID, out RsQuestInfo))
            {
                RemoveQuestStep(RsQuestInfo, ref dbUser);
                QuestInfoCompleteDict.Add(CompleteID, RsQuestInfo);
                QuestInfoProgressDict.Remove(CompleteID);
            }
        }

        /// <summary>
        /// Precondition: StepType must already be a key of StepTypeIDDcit; the step ID itself may
        /// be absent.
        /// </summary>
        private void RemoveQuestStep(Ref_StepType StepType, int StepID)
        {
            Dictionary<int, int> dictIDtype = null;
            StepTypeIDDcit.TryGetValue(StepType, out dictIDtype);

            if (dictIDtype.ContainsKey(StepID))
                dictIDtype.Remove(StepID);
        }

        /// <summary>
		/// 퀘스트의 스텝 제거
		/// </summary>
        private void RemoveQuestStep(RsDBQuestInfo QuestInfo, ref RsDBUser dbUser)
        {
            IDictionaryEnumerator itor = QuestInfo.StepInfoDict.GetEnumerator();
            while (itor.MoveNext())
            {
                RsDBQuestStepInfo nowStepInfo = (RsDBQuestStepInfo)itor.Value;
                // Only GIVE_ITEM steps take anything from the player on completion: Value1 and
                // Value2 of the step data are passed to Inventory.SubtractItem.
                if (nowStepInfo.dbcQuestStepData.StepType == Ref_StepType.GIVE_ITEM)
                {
                    dbUser.Inventory.SubtractItem(nowStepInfo.dbcQuestStepData.Value1, nowStepInfo.dbcQuestStepData.Value2);
                }
                RemoveQuestStep(nowStepInfo.dbcQuestStepData.StepType, nowStepInfo.StepId);
            }
        }

        /// <summary>
        /// 퀘스트의 스텝 정보 가져오기(완료하지 않을 경우만)
		/// </summary>
		public bool GetQuestStepInfo(int QuestID, int StepID, out RsDBQuestStepInfo StepInfo)
	    {
            RsDBQuestInfo QuestInfo = null;
            if (QuestInfoProgressDict.TryGetValue(QuestID, out QuestInfo))
            {
                if (QuestInfo.StepInfoDict.TryGetValue(StepID, out StepInfo))
                {
                    if (StepInfo.IsComplete)
                    {
                        StepInfo = null;
                        return false;
                    }
                    return true;
                }
            }

            StepInfo = null;
            return false;
		}

        /// <summary>
        /// 퀘스트 스탭 검색 해보기
        /// </summary>
        /// <param name="StepType"></param>
        /// <returns></returns>
        public Dictionary<int, int> GetStepTypeDict(Ref_StepType StepType)
        {
            // Returns null both for a missing type and for an empty map, so callers need only a
            // single null check.
            if (null == StepTypeIDDcit)
                return null;

            Dictionary<int, int> DictStepType = null;
            StepTypeIDDcit.TryGetValue(StepType, out DictStepType);

            if( null != DictStepType && 0 < DictStepType.Count )
                return DictStepType;
            return null;
        }

        /// <summary>
        /// 퀘스트 검색
        /// </summary>
        /// <param name="ChangeQuestDict">퀘스트 걸린 정보</param>
        /// <param name="dbUser"></param>
        /// <param name="StepType"></param>
        public void CheckQuest(ref Dictionary<int, RsDBQuestInfo> ChangeQuestDict, RsDBUser dbUser, params Ref_StepType[] StepType)
        {
            // Passes ID and Value 0 to each step's UpdateStepInfo.
            CheckQuest(0, 0, ref ChangeQuestDict, dbUser, StepType);
        }
        
        /// <summary>
        /// 퀘스트 검색후 스탭 INFO에 넣기
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="ChangeQuestDict"></param>
        /// <param name="dbUser"></param>
        /// <param name="StepType"></param>
		public void CheckQuest(int ID, int Value, ref Dictionary<int, RsDBQuestInfo> ChangeQuestDict, RsDBUser dbUser, params Ref_StepType[] StepTypes)
		{
            List<Ref_StepType> RsStep = new List<Ref_StepType>();
            foreach (Ref_StepType _Step in StepTypes)
                RsStep.Add(_Step);

            //-- 퀘스트 미션이 아이템을 3개 따진 경우 완료되지 않음
            //-- AddInventoryItem 함수에서 GIVE_ITEM 체크하지 못하도록 처리되어 있음
            //-- 아이템1 수량3, 아이템2 수량1   => 아이템은 넣었으니 여기서 체크
		    RsStep.Add(Ref_StepType.GIVE_ITEM);

            /// 일단 퀘스트 가지고 있는 타입을 가져옴
            for (int i = 0; i < RsStep.Count; i++)
			{
                // RsStep always ends with GIVE_ITEM, so that type is scanned even when the caller
                // names no types, and twice when the caller also lists it.
                Ref_StepType Step = RsStep[i];

                Dictionary<int, int> DictStepType = GetStepTypeDict(Step);
                if (null == DictStepType)
                    continue;

                IDictionaryEnumerator itor = DictStepType.GetEnumerator();

				while (itor.MoveNext())
				{
                    RsDBQuestStepInfo StepInfo = null;
					// Index entries map step ID to quest ID, so the enumerator's value is the
					// quest and its key is the step.
					if (GetQuestStepInfo((int)itor.Value, (int)itor.Key, out StepInfo))
					{
                        if (!StepInfo.IsComplete)
						{
							// A quest is reported only when UpdateStepInfo returns true; its
							// ChangeQuestDict entry is replaced with the current progress object.
							if (StepInfo.UpdateStepInfo(ID, Value, dbUser))
							{
                                if (ChangeQuestDict.ContainsKey(StepInfo.dbcQuestStepData.QuestId))
                                    ChangeQuestDict.Remove(StepInfo.dbcQuestStepData.QuestId);

                                RsDBQuestInfo findquest = null;
                                QuestInfoProgressDict.TryGetValue(StepInfo.dbcQuestStepData.QuestId, out findquest);

                                ChangeQuestDict.Add(StepInfo.dbcQuestStepData.QuestId, findquest);
                            }
                        }
                    }
                }
			}
		}

        //퀘스트 업데이트
		public void UpdateProgressState(ref Dictionary<int, RsDBQuestInfo> ChangeQuestDict, RsDBUser dbUser)
        {   
            // Re-evaluates every incomplete step of the listed types, passing no event data except
            // the item ID for UPGRADE_ITEM. A quest is reported whenever it has such a step,
            // because the result of UpdateStepInfo is ignored.
            IDictionaryEnumerator itorProgress = this.QuestInfoProgressDict.GetEnumerator();

            while (itorProgress.MoveNext())
            {
                int key = (int)itorProgress.Key;
                RsDBQuestInfo progressInfo = (RsDBQuestInfo)itorProgress.Value;
                bool bChange = false;

                IDictionaryEnumerator itor = progressInfo.StepInfoDict.GetEnumerator();
                while (itor.MoveNext())
                {
                    RsDBQuestStepInfo StepInfo = (RsDBQuestStepInfo)itor.Value;
                    // Incomplete steps of the types below are re-evaluated here.
                    if (!StepInfo.IsComplete)
                    {
                        switch (StepInfo.dbcQuestStepData.StepType)
                        {
                            /// 체크할 필요 없는 것들
                            case Ref_StepType.LEVELUP:
                            case Ref_StepType.DECOPOINT:
                            case Ref_StepType.EXPAND_ZONE:
                            case Ref_StepType.EXPAND_INVENTORY:
                            case Ref_StepType.EXPAND_DRESSROOM:
                            case Ref_StepType.PUT_ITEM:
                            case Ref_StepType.HAVE_ITEM:
                            case Ref_StepType.FINISH_QUEST:
                            case Ref_StepType.GIVE_ITEM:
                                StepInfo.UpdateStepInfo(0, 0, dbUser);
                                bChange = true;
                                break;

                            // 재료가 업그레이드 완료한것를때 체크
                            case Ref_StepType.UPGRADE_ITEM:
                                // For a gender-check step and character ID 200 the item comes
                                // from Value6 instead of Value1.
                                if (StepInfo.dbcQuestStepData.IsGenderCheck && dbUser.Char.Char_ID == 200)
                                    StepInfo.UpdateStepInfo(StepInfo.dbcQuestStepData.Value6, 0, dbUser);
                                else
                                    StepInfo.UpdateStepInfo(StepInfo.dbcQuestStepData.Value1, 0, dbUser);
                                bChange = true;
                                break;
                        }
                    }
                }

                if (bChange)
                {
                    RsDBQuestInfo questinfo = null;
                    if (ChangeQuestDict.TryGetValue(key, out questinfo))
                        ChangeQuestDict.Remove(key);

                    // The progress object itself is stored, so later changes to it show through
                    // ChangeQuestDict.
                    ChangeQuestDict.Add(key, progressInfo);
                }
            }
        }
	}
		
	/// <summary>
	/// Holds one quest's steps keyed by step ID, with flags for whether the quest is new and
	/// whether every step is complete.
	/// </summary>
	[Version(1)]
	public class RsDBQuestInfo : RsDBVersion, ICloneable
    {
		public int m_QuestId;
		public bool IsNew;
        public bool IsEnableComplete;

		public Dictionary<int, RsDBQuestStepInfo> StepInfoDict = new Dictionary<int, RsDBQuestStepInfo>();
		public RsDBQuestInfo()
		{
        }

		public RsDBQuestInfo(int questid, RsDBUser dbUser)
		{
			m_QuestId = questid;
            IsNew = true;   
            IsEnableComplete = false;
			
            // Step IDs are questid × 100 + 1 to 3, so quest 12 looks up 1201, 1202 and 1203;
            // missing rows are skipped, which gives at most three steps.
            for (int i = 1; i < 4; i++)
			{
                DBC_QuestStepTable questSteptable = DBC_QuestStepTable.GetData(questid * 100 + i, false);
				if (null != questSteptable)
				{
					RsDBQuestStepInfo RsStepInfo = new RsDBQuestStepInfo(questSteptable.StepId, dbUser);
                    StepInfoDict.Add(questSteptable.StepId, RsStepInfo);
				}
			}
			// Runs after all steps are added so that the flag reflects all of them; a quest with
			// no steps counts as completable.
			CheckEnableComplete();
		}

		public object Clone()
		{
			RsDBQuestInfo rsDBQuestInfo = (RsDBQuestInfo)base.MemberwiseClone();
            rsDBQuestInfo.StepInfoDict = RsNetFunction.DeepCopyDictionary<int, RsDBQuestStepInfo>(StepInfoDict, null);

			return rsDBQuestInfo;
		}

		///<summary>완료 가능 검색</summary>
		public void CheckEnableComplete()
		{
			IsEnableComplete = true;

			IDictionaryEnumerator itor = StepInfoDict.GetEnumerator();
			while (itor.MoveNext())
			{
				RsDBQuestStepInfo StepInfo = itor.Value as RsDBQuestStepInfo;
				
                if (!StepInfo.IsComplete)
					IsEnableComplete = false;
			}
		}

        /// <summary>
        /// 퀘스트 스탭을 강제로 완료처리
        /// </summary>
        /// <param name="CompleteStepId"></param>
        public void StepComplete(int CompleteStepId)
		{
			// Marks the matching step and recomputes the flag in the same pass; an unknown ID only
			// recomputes the flag.
			IsEnableComplete = true;

			IDictionaryEnumerator itor = this.StepInfoDict.GetEnumerator();
			while (itor.MoveNext())
			{
				RsDBQuestStepInfo StepInfo = itor.Value as RsDBQuestStepInfo;
                int Key = (int)itor.Key;

                if (Key == CompleteStepId)
					StepInfo.IsComplete = true;
				if (!StepInfo.IsComplete)
					IsEnableComplete = false;
			}
		}

        //! 퀘스트 해당되는 가격!
        public int GetStepPassPrice(int PassStepID)
        {
            // Returns the matching step's GetPassPrice, or 0 when no step has that ID.
            IDictionaryEnumerator itor = this.StepInfoDict.GetEnumerator();
            while (itor.MoveNext())
            {
                RsDBQuestStepInfo StepInfo = itor.Value as RsDBQuestStepInfo;
                int Key = (int)itor.Key;

                if (Key == PassStepID)
                    return StepInfo.GetPassPrice();
            }
            return 0;
        }
	}
}
