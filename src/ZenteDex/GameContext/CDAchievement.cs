/*
 * Keeps the player's achievement state as a singleton dictionary of CDAchievementInfo by
 * achievement id. It is filled from one of two server formats chosen by RsNetwork.Kind:
 * RsDBAchievementInfo records on the Client kind, UserAchievement records on the Valrinor kind.
 * Each merge updates existing entries in place or adds new ones, and can raise the obtain alarm.
 * Each merge ends with UpdateAchievementState, which recounts rewards waiting to be claimed into
 * CDMainMenu's alarm count and passes the earliest future limit time to the inherited InitTimer.
 * Valrinor periodic limit times are stored by SetLimitTimes_Valrinor and applied to entries later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenteDex.GameData;
using ZenteDex.Network;

namespace ZenteDex.GameContext
{
	public class CDAchievement : CDTimer
	{
		private Dictionary<int, CDAchievementInfo> m_AchievementInfoDict = new Dictionary<int, CDAchievementInfo>();
		private static CDAchievement m_instance = null;

		public CDAchievement ()
		{
		}

		public static CDAchievement Get
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = new CDAchievement ();
				}
				return m_instance;
			}
		}

		public Dictionary<int, CDAchievementInfo> AchievementInfoDict
		{
			get
			{
				return m_AchievementInfoDict;
			}
		}

		public void SetByDB(RsDBAchievement dbAchievement)
		{
			RsNetFunction.CopyTo (this, dbAchievement);

			// Only the DB path empties the dictionary; the Valrinor paths merge into what is already
			// there.
			m_AchievementInfoDict.Clear ();

			// These merges run with needAlarm false, so loading from the DB never shows the obtain
			// alarm.
			SetAchievementInfo (dbAchievement.AchieveInfoProgressDict);
			SetAchievementInfo (dbAchievement.AchieveInfoCompleteDict);
		}

		public void SetByValrinor(GetAchievementRes res)
		{
			if(res.userAchievementInfo != null)
			{
				// Unlike the UserAchievementInfo overload, this one does not reapply the stored
				// limit times after merging.
				SetAchievementInfo (res.userAchievementInfo.processingUserAchievementMap);
				SetAchievementInfo (res.userAchievementInfo.completedUserAchievementMap);
				SetAchievementInfo (res.userAchievementInfo.rewardedUserAchievementMap);
				SetAchievementInfo (res.userAchievementInfo.endedUserAchievementMap);
			}
		}

		public void SetByValrinor(UserAchievementInfo userAchievementInfo)
		{
			if(userAchievementInfo != null)
			{
				SetAchievementInfo(userAchievementInfo.processingUserAchievementMap);
				SetAchievementInfo(userAchievementInfo.completedUserAchievementMap);
				SetAchievementInfo(userAchievementInfo.rewardedUserAchievementMap);
				SetAchievementInfo(userAchievementInfo.endedUserAchievementMap);

				// Limit times can only be applied once the entries exist, so this has to come
				// after the merges; they come from the last SetLimitTimes_Valrinor list.
				UpdateLimiTimes_Valrinor();
			}
		}

		public void SetAchievementInfo(Dictionary<int, RsDBAchievementInfo> ProgressDict, bool needAlarm = false)
		{
			// On any other network kind the call does nothing, not even the state update.
			if (RsNetwork.Kind == eRsNetworkKind.Client)
			{
				List<int> achievementIDList = new List<int>();

				List<RsDBAchievementInfo> DBInfoList = ProgressDict.Values.ToList ();
				for (int i = 0; i < DBInfoList.Count; i++)
				{
					RsDBAchievementInfo DBInfo = DBInfoList [i];

					CDAchievementInfo info = null;
					if (AchievementInfoDict.TryGetValue (DBInfo.m_AchievementId, out info))
					{
						info.SetByDB (DBInfo);
					}
					else
					{
						info = new CDAchievementInfo ();
						info.SetByDB (DBInfo);
						// Here an entry is added even when its table data is missing, unlike the
						// Valrinor overload.
						AchievementInfoDict.Add (DBInfo.m_AchievementId, info);
					}

					// Ids of all claimable entries in this batch are collected, including ones
					// that were already claimable, so that one alarm can list them together.
					if (info != null && info.IsEnableComplete) {
						achievementIDList.Add (info.m_AchievementId);
					}
				}

				if (needAlarm && achievementIDList.Count > 0) {
					ShowObtainAlarm (achievementIDList);
				}

				UpdateAchievementState ();
			}
		}

		public void SetAchievementInfo(Dictionary<int, UserAchievement> ProgressDict, bool needAlarm = false)
		{
			// Works like the Client overload but for UserAchievement records, and runs only on the
			// Valrinor kind.
			if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
			{
				List<int> achievementIDList = new List<int> ();

				var iter = ProgressDict.GetEnumerator ();
				while(iter.MoveNext())
				{
					UserAchievement DBInfo = iter.Current.Value;

					CDAchievementInfo info = null;
					if (AchievementInfoDict.TryGetValue (DBInfo.achieveId, out info))
					{
						info.SetByDB (DBInfo);
					}
					else
					{
						info = new CDAchievementInfo ();
						info.SetByDB (DBInfo);

						// A new entry is kept in the dictionary only when its achievement id has
						// table data.
						if(info.AchievementData != null)
						{
							AchievementInfoDict.Add (DBInfo.achieveId, info);
						}
					}

					if (info != null && info.IsEnableComplete)
					{
						achievementIDList.Add (info.m_AchievementId);
					}
				}

				if(needAlarm && achievementIDList.Count > 0)
				{
					ShowObtainAlarm (achievementIDList);
				}

				UpdateAchievementState ();
			}
		}

		public void RemoveAchievement(int AchievementID)
		{
			AchievementInfoDict.Remove (AchievementID);
		}

		public CDAchievementInfo GetProgressAchievementInfo(int AchievementID)
		{
			CDAchievementInfo info = null;
			AchievementInfoDict.TryGetValue (AchievementID, out info);

			return info;
		}

		public CDAchievementInfo GetAchievementInfo(int AchievementID)
		{
			CDAchievementInfo info = null;
			AchievementInfoDict.TryGetValue (AchievementID, out info);

			return info;
		}

		public void UpdateAchievementState()
		{
			// Reset first so the count stays 0 when no alarm UI instance exists.
			CDMainMenu.Get.AchievementAlarmCount = 0;

			// MinValue means no future limit end has been found yet, and it is what InitTimer
			// receives when none exists.
			DateTime NextLimiTimeEnd = RsTimeSystem.MinValue;
			List<int> IDList = new List<int>();
			int NotRewardedCount = 0;

			var iter = AchievementInfoDict.GetEnumerator ();
			while(iter.MoveNext())
			{
				CDAchievementInfo info = iter.Current.Value;
				if (info.IsEnableComplete)
				{
					NotRewardedCount++;
					IDList.Add (info.m_AchievementId);
				}

				if(RsNetwork.Kind == eRsNetworkKind.Valrinor)
				{
					// Valrinor limits are the Unix timestamps set by UpdateLimiTimes_Valrinor;
					// zero or less is treated as no limit.
					if(info.mEndLimitTime > 0)
					{
						DateTime tempTime = RsUtil.UnixTimeStampToDateTime(info.mEndLimitTime);
					
						// Compared against the current server time, as in the other branch.
						if(tempTime > RsNetwork.CalculateServerUtcNow)
						{
							// Keeps the earliest end still ahead of server time: with ends 1 h and
							// 3 h ahead and one already past, the 1 h one is kept.
							if(NextLimiTimeEnd == RsTimeSystem.MinValue || tempTime < NextLimiTimeEnd)
							{
								NextLimiTimeEnd = tempTime;
							}
						}
					}
				}
				else
				{
					// Other kinds read the end from the table's LimitTimeEnd string, parsed with
					// Convert.ToDateTime; an empty string means no limit.
					if (info.AchievementData != null && (info.AchievementData.LimitTimeEnd.Equals (string.Empty)) == false)
					{
						DateTime tempTime = Convert.ToDateTime (info.AchievementData.LimitTimeEnd);

						if (tempTime > RsNetwork.CalculateServerUtcNow)
						{
							if (NextLimiTimeEnd == RsTimeSystem.MinValue || tempTime < NextLimiTimeEnd)
							{
								NextLimiTimeEnd = tempTime;
							}
						}
					}
				}
				
			}
			if (RsUIAchieveAlarm.instance != null)
			{
				if (NotRewardedCount > 0)
				{
					CDMainMenu.Get.AchievementAlarmCount = NotRewardedCount;
				}
				else
				{
					CDMainMenu.Get.AchievementAlarmCount = 0;
				}
			}

			InitTimer (RsNetwork.PacketRecvServerTime, NextLimiTimeEnd);
		}

		private void ShowObtainAlarm(List<int> idList)
		{
			if(RsUIAchieveAlarm.instance != null)
			{
				RsUIAchieveAlarm.instance.ShowObtainAlarm (idList);
			}
		}

		public bool IsHasTitle()
		{
			var iter = AchievementInfoDict.GetEnumerator ();
			while(iter.MoveNext())
			{
				CDAchievementInfo info = iter.Current.Value;
				// True as soon as any entry has its reward claimed.
				if(info.RewardComplete)
				{
					return true;
				}
			}

			return false;
		}

		List<PeriodicEvent> periodicAchievementsTemp = new List<PeriodicEvent>();
		public void SetLimitTimes_Valrinor(List<PeriodicEvent> periodicAchievements)
		{
			// Only the list reference is stored; no entry changes until UpdateLimiTimes_Valrinor
			// runs.
			periodicAchievementsTemp = periodicAchievements;
		}
		public void UpdateLimiTimes_Valrinor()
		{
			for(int i = 0; i < periodicAchievementsTemp.Count; i++)
			{
				PeriodicEvent achievement = periodicAchievementsTemp [i];

				CDAchievementInfo info;
				// Periodic events whose id has no entry are skipped without error.
				if(AchievementInfoDict.TryGetValue(achievement.id, out info))
				{
					info.IsUseTimeLimit = true;
					info.mStartLimitTime = achievement.startTime;
					info.mEndLimitTime = achievement.endTime;
				}
			}
		}

		public List<int> UpdateCollectionProgressAchievement(int bookId, int progressValue)
		{
			List<int> alarmIDList = new List<int> ();

			var iter = AchievementInfoDict.GetEnumerator ();
			while(iter.MoveNext())
			{
				CDAchievementInfo info = iter.Current.Value;

				// Entries with no table data are skipped; only the Client path can add them.
				DBC_AchieveInfoTable achieveInfoData = info.AchievementData;
				if(achieveInfoData != null && achieveInfoData.StepType == Ref_StepType.COLLECT_PROGRESS)
				{
                    // Only COLLECT_PROGRESS entries whose Value1 equals this book id are updated,
                    // and Value2 is the count that completes them.
                    if(achieveInfoData.Value1 == bookId)
                    {
                        info.ProgressValue = progressValue;
                        if(progressValue >= achieveInfoData.Value2)
                        {
                            // An entry is flagged and returned only once. With Value2 50, a
                            // progress of 50 flags it; a later call with 60 changes ProgressValue
                            // but adds nothing to the list, and neither does an already rewarded
                            // entry.
                            if(info.IsEnableComplete == false && info.RewardComplete == false)
                            {
                                info.IsEnableComplete = true;
                                alarmIDList.Add(achieveInfoData.AchieveId);
                            }
                        }
                    }
				}
			}

			// The returned ids are not shown as an alarm here; that is left to the caller.
			UpdateAchievementState ();
			return alarmIDList;
		}
	}
}
