/*
 * Holds a user's achievements in two maps keyed by achievement id, one for in-progress entries and
 * one for completed entries. It also keeps an index from step type to the in-progress ids of that
 * type. InitByServer rebuilds the index, then FindEnableAchievement opens each table row whose
 * prerequisite is complete and whose time window contains the server's local now. CheckAchievement
 * takes an event with its step types, reaches candidates through the index, and updates each
 * unfinished step, recording changed entries in the caller's dictionary. AchievementComplete moves
 * an entry to the completed map and drops it from the index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
	[Version(1)]
	public class RsDBAchievement :RsDBVersion, ICloneable
	{
		public int CurrentAchiveTitieID = 0;
		public Dictionary<int, RsDBAchievementInfo> AchieveInfoCompleteDict = new Dictionary<int, RsDBAchievementInfo>();
		public Dictionary<int, RsDBAchievementInfo> AchieveInfoProgressDict = new Dictionary<int, RsDBAchievementInfo>();
		/// <summary>
		/// CheckAchievement reads this index to reach only the achievements that react to a step
		/// type, and each list holds an id at most once.
		/// </summary>
		public Dictionary<Ref_StepType, List<int>>	StepTypeIDDict = new Dictionary<Ref_StepType, List<int>>();
		public RsDBAchievement()
		{
		}

		public object Clone()
		{
			RsDBAchievement db = (RsDBAchievement)this.MemberwiseClone();
			// The maps are replaced through RsNetFunction helpers rather than shared by
			// MemberwiseClone. The index is rebuilt key by key, with each list passed through
			// DeepCopyList.
			db.AchieveInfoCompleteDict = RsNetFunction.DeepCopyDictionary<int, RsDBAchievementInfo>(AchieveInfoCompleteDict);
			db.AchieveInfoProgressDict = RsNetFunction.DeepCopyDictionary<int, RsDBAchievementInfo>(AchieveInfoProgressDict);
			
			Dictionary<Ref_StepType, List<int>> NewStepDict = new Dictionary<Ref_StepType, List<int>>();
			if(StepTypeIDDict!=null)
			{
				IEnumerator<KeyValuePair<Ref_StepType, List<int>>> stepEnumerator = StepTypeIDDict.GetEnumerator();
				while(stepEnumerator.MoveNext())
				{
					KeyValuePair<Ref_StepType, List<int>> stepPair = stepEnumerator.Current;
					NewStepDict.Add( stepPair.Key,  RsNetFunction.DeepCopyList<int>(stepPair.Value));
				}
			}
			db.StepTypeIDDict = NewStepDict;
			return db;
		}

		public void InitByServer(RsDBUser dbUser)
		{
			// The step index is rebuilt from the in-progress achievements before the search, and
			// FindEnableAchievement indexes only the achievements it adds during this call.
			StepTypeIDDict = new Dictionary<Ref_StepType, List<int>>();
			foreach (RsDBAchievementInfo progressInfo in AchieveInfoProgressDict.Values)
			{
				List<int> progressList = null;
				if (StepTypeIDDict.TryGetValue(progressInfo.StepInfo.dbcAchieveData.StepType, out progressList) != true)
				{
					progressList = new List<int>();
					StepTypeIDDict.Add(progressInfo.StepInfo.dbcAchieveData.StepType, progressList);
				}
				if (progressList.Contains(progressInfo.StepInfo.AchieveId) != true)
					progressList.Add(progressInfo.StepInfo.AchieveId);
			}

			FindEnableAchievement(dbUser);
		}

		public void FindEnableAchievement(RsDBUser dbUser)
		{
			Dictionary<int, RsDBAchievementInfo> ChangeAchievementDict = null; // 필요가 없는 데이터
			// A null dictionary makes the overload skip change recording.
			FindEnableAchievement(dbUser, ref ChangeAchievementDict );
		}

		public void FindEnableAchievement(RsDBUser dbUser, ref Dictionary<int, RsDBAchievementInfo> ChangeAchievementDict )
		{
			List<DBC_AchieveInfoTable> dbcachieveList = DBC_AchieveInfoTable.GetAll();
			for (int i = 0; i < dbcachieveList.Count; i++)
			{
				DBC_AchieveInfoTable Table = dbcachieveList[i];
				// Rows already in progress or completed are skipped, so repeated calls add no
				// duplicates.
				if (AchieveInfoProgressDict.ContainsKey(Table.AchieveId) || AchieveInfoCompleteDict.ContainsKey(Table.AchieveId)) continue;

				// Chained achievements open only once their prerequisite is completed, and
				// ReqAchieveId 0 means there is no prerequisite.
				if (Table.ReqAchieveId != 0 && !AchieveInfoCompleteDict.ContainsKey(Table.ReqAchieveId)) continue;
				// An empty string leaves that side of the window open. Otherwise the row waits
				// while now is before the start and is skipped once now is past the end.
				if (Table.LimitTimeStart.Length != 0)
				{
					DateTime dtStart = Convert.ToDateTime(Table.LimitTimeStart);
					if (dtStart > RsNetwork.CalculateServerLocalNow) continue;
				}

				if (Table.LimitTimeEnd.Length != 0)
				{
					DateTime dtEnd = Convert.ToDateTime(Table.LimitTimeEnd);
					if (dtEnd < RsNetwork.CalculateServerLocalNow) continue;
				}
				RsDBAchievementInfo newInfo = AchievementAdd(Table.AchieveId, dbUser);
				// An existing entry for the id is replaced with the new info.
				if(newInfo!=null && ChangeAchievementDict!=null)
				{
					if (ChangeAchievementDict.ContainsKey(Table.AchieveId))
						ChangeAchievementDict.Remove(Table.AchieveId);
					ChangeAchievementDict.Add(Table.AchieveId, newInfo);
				}
			}
		}

		/// <summary>
		/// Returns null when the id has no table row. Any existing entry, whether in progress or
		/// completed, is replaced by a fresh one whose constructor has already evaluated
		/// state-based steps.
		/// </summary>
		public RsDBAchievementInfo AchievementAdd(int AchievementID, RsDBUser dbUser)
		{
			DBC_AchieveInfoTable dbTable = DBC_AchieveInfoTable.GetData(AchievementID);
			if (dbTable == null) return null;

			RsDBAchievementInfo newitem = new RsDBAchievementInfo(AchievementID, dbUser);
			if (AchieveInfoCompleteDict.ContainsKey(AchievementID))
				AchieveInfoCompleteDict.Remove(AchievementID);
			if (AchieveInfoProgressDict.ContainsKey(AchievementID))
				AchieveInfoProgressDict.Remove(AchievementID);

			RsDBAchieveStepInfo stepItem = newitem.StepInfo;

			List<int> StepTypeList = null;
			// Registers the id in the step-type index, creating the list on first use and skipping
			// duplicates.
			if (StepTypeIDDict.TryGetValue(stepItem.dbcAchieveData.StepType, out StepTypeList) != true)
			{
				StepTypeList = new List<int>();
				StepTypeList.Add(stepItem.AchieveId);
				StepTypeIDDict.Add(stepItem.dbcAchieveData.StepType, StepTypeList);
			}
			else if (StepTypeList.Contains(stepItem.AchieveId) != true)
			{
				StepTypeList.Add(stepItem.AchieveId);
				StepTypeIDDict[stepItem.dbcAchieveData.StepType] = StepTypeList;
			}
			AchieveInfoProgressDict.Add(AchievementID, newitem);
			return newitem;
		}

		/// <summary>
		/// Marks the reward taken, moves the entry to the completed map and unindexes it. It
		/// returns true even when the id was not in progress.
		/// </summary>
		public bool AchievementComplete(int CompleteID, ref RsDBUser dbUser)
		{
			RsDBAchievementInfo dbInfo = null;
			if (AchieveInfoProgressDict.TryGetValue(CompleteID, out dbInfo))
			{
				dbInfo.IsEnableComplete = false;

				dbInfo.RewardComplete = true;

				AchieveInfoCompleteDict.Add(CompleteID, dbInfo);
				AchieveInfoProgressDict.Remove(CompleteID);
				RemoveAchievementStep(dbInfo.StepInfo.dbcAchieveData.StepType, CompleteID);
			}
			return true;
		}

		void RemoveAchievementStep(Ref_StepType StepType, int achieveID)
		{
			List<int> xList = null;
			StepTypeIDDict.TryGetValue(StepType, out xList);
			if (xList != null && xList.Contains(achieveID)) // 존재 유뮤
			{
				xList.Remove(achieveID);
			}
		}

		void RemoveAchievementStep(RsDBAchievementInfo AchievementInfo)
		{

		}

		/// <summary>
		/// Yields the step only for an in-progress achievement whose step is unfinished; otherwise
		/// the out value is null and the result is false.
		/// </summary>
		bool GetAchievementStepInfo(int AchievementID, out RsDBAchieveStepInfo StepInfo)
		{
			RsDBAchievementInfo dbInfo = null;
			if (AchieveInfoProgressDict.TryGetValue(AchievementID, out dbInfo) == true)
			{
				StepInfo = dbInfo.StepInfo;
				if (StepInfo.IsComplete == true)
				{
					StepInfo = null;
					return false;
				}
				return true;
			}
			StepInfo = null;
			return false;
		}

		public List<int> GetStepTypeList(Ref_StepType StepType)
		{
			if (StepTypeIDDict == null) return null;
			List<int> stepList = null;
			StepTypeIDDict.TryGetValue(StepType, out stepList);
			// An empty list is reported as null, so callers need only one check.
			return stepList != null && stepList.Count > 0 ? stepList : null;
		}

		public void CheckAchievement(ref Dictionary<int, RsDBAchievementInfo> ChangeAchievementDict, RsDBUser dbUser, params Ref_StepType[] StepType)
		{
			// Key and value 0 suit state-based step types, which read the user's state rather than
			// the event.
			CheckAchievement(0, 0, ref ChangeAchievementDict,dbUser, StepType);
		}

		public void CheckAchievement(int ID, int Value, ref Dictionary<int, RsDBAchievementInfo> ChangeAchievementDict,RsDBUser dbUser,  params Ref_StepType[] StepTypes)
		{
			for (int j = 0; j < StepTypes.Length; j++)
			{
				List<int> stepList = GetStepTypeList(StepTypes[j]);
				if (stepList == null) continue;

				for (int i = 0, sLen = stepList.Count; i < sLen; i++)
				{
					int AchiID = stepList[i];
					RsDBAchieveStepInfo StepInfo = null;
					if (GetAchievementStepInfo(AchiID, out StepInfo))
					{
						if (StepInfo.IsComplete) continue;


						if (StepInfo.UpdateStepInfo(ID, Value, dbUser) == true)
						{
							// Removing before Add keeps the latest info when an id changes twice
							// in one batch, instead of letting Add throw on the duplicate key.
							if (ChangeAchievementDict.ContainsKey(StepInfo.dbcAchieveData.AchieveId))
							{
								ChangeAchievementDict.Remove(StepInfo.dbcAchieveData.AchieveId);
							}
							RsDBAchievementInfo AchieveInfo = null;
							// Stores the whole in-progress info, whose StepInfo is the same object
							// that was just updated.
							AchieveInfoProgressDict.TryGetValue(StepInfo.dbcAchieveData.AchieveId, out AchieveInfo);
							ChangeAchievementDict.Add(StepInfo.dbcAchieveData.AchieveId, AchieveInfo);
						}
					}
				}
			}
		}
	}
}
