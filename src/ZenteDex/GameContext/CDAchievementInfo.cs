/*
 * Holds one achievement's progress and builds it from either server record, filling ProgressValue
 * and CompleteValue so that GetProgressValue gives a 0-to-1 ratio. Table data for the id is looked
 * up lazily and cached once found, and a nested CDAchievementStepInfo carries the current step.
 */
using System;
using ZenteDex.GameData;
using ZenteDex.Network;

namespace ZenteDex.GameContext
{
	public class CDAchievementInfo : EZData.Context
	{
		private DBC_AchieveInfoTable m_AchievementInfoData;

		public int m_AchievementId;
		public bool IsEnableComplete;
		public bool alreadyShowObtainUI;
		public bool RewardComplete;
		public float CompleteValue;
		public float ProgressValue;

		public long mStartLimitTime;
		public long mEndLimitTime;
		public bool IsUseTimeLimit;

		public CDAchievementStepInfo StepInfo = new CDAchievementStepInfo ();

		public CDAchievementInfo ()
		{ }

		public DBC_AchieveInfoTable AchievementData
		{
			get
			{
				if (m_AchievementInfoData == null)
				{
					// A null lookup is not cached, so a missing row is looked up again on every
					// access.
					m_AchievementInfoData = DBC_AchieveInfoTable.GetData (m_AchievementId, true);
				}
				return m_AchievementInfoData;
			}
		}

		public void SetByDB(RsDBAchievementInfo dbAchievementInfo)
		{
			RsNetFunction.CopyTo (this, dbAchievementInfo);

			m_AchievementId = dbAchievementInfo.m_AchievementId;

			ProgressValue = 0;
			CompleteValue = 0;

			RewardComplete = dbAchievementInfo.RewardComplete;
			// After the next check, IsEnableComplete ends up equal to the step's IsComplete flag.
			IsEnableComplete = true;

			StepInfo.SetByDB (dbAchievementInfo.StepInfo);
			if(dbAchievementInfo.StepInfo.IsComplete == false)
			{
				IsEnableComplete = false;
			}

			var data = DBC_AchieveInfoTable.GetData (dbAchievementInfo.m_AchievementId, true);
			if (data != null)
			{
				if (StepInfo.IsComplete)
				{

					ProgressValue += data.Value2;
					CompleteValue += data.Value2;
				}
				else
				{
					ProgressValue += StepInfo.ProgressValue;
					// A zero target is replaced by 1 so the ratio never divides by zero: Value2 10
					// with step progress 4 gives 0.4, and Value2 0 with progress 0 gives 0.
					CompleteValue += data.Value2 == 0 ? 1 : data.Value2;
				}
			}
		}

		public void SetByDB(UserAchievement data)
		{
			RsNetFunction.CopyTo (this, data);

			m_AchievementId = data.achieveId;

			ProgressValue = 0;
			CompleteValue = 0;

			StepInfo.StepId = data.progressId;
			StepInfo.ProgressValue = data.progressValue;

			// 완료 상태 체크
			if(data.state == UserAchievement.STATE_COMPLETED)
			{
				// 수령 가능
				IsEnableComplete = true;
				RewardComplete = false;
				// A completed but unclaimed record still counts its step as not complete, so
				// CompleteValue takes the non-zero branch below.
				StepInfo.IsComplete = false;
			}
			else if(data.state == UserAchievement.STATE_REWARDED)
			{
				// 달성 하고 이미 수령 함.
				IsEnableComplete = false;
				RewardComplete = true;
				StepInfo.IsComplete = true;
			}
			else
			{
				// 달성중
				IsEnableComplete = false;
				RewardComplete = false;
				StepInfo.IsComplete = false;
			}

			// Progress comes straight from the record: with Value2 20 and progress 5, the ratio is
			// 0.25.
			ProgressValue = data.progressValue;

			var progressStepData = DBC_AchieveInfoTable.GetData (data.achieveId, true);
			if(progressStepData != null)
			{
				if (StepInfo.IsComplete)
				{
					// A rewarded record takes Value2 as it is, so a zero target makes
					// GetProgressValue return 0.
					CompleteValue += progressStepData.Value2;
				}
				else
				{
					CompleteValue += progressStepData.Value2 == 0 ? 1 : progressStepData.Value2;
				}
			}
		}

		public float GetProgressValue()
		{
			return CompleteValue != 0 ? ProgressValue / CompleteValue : 0;
		}

		public override string ToString ()
		{
			// SortIndex is argument {6}, placed out of order in the format string.
			return string.Format ("CDAchievementInfo : Name={0}, AchieveID ={1}, SortIndex = {6}, IsEnableComplete ={2}, RewardComplete={3}, CompleteValue={4}, ProgressValue={5}",
				AchievementData.AchieveName, m_AchievementId, IsEnableComplete, 
				RewardComplete, CompleteValue, ProgressValue, AchievementData.SortIndex);
		}
	}

	public class CDAchievementStepInfo : EZData.Context
	{
		public int StepId;
		public float ProgressValue;
		public bool IsComplete;

		public CDAchievementStepInfo ()
		{ }

		public void SetByDB(RsDBAchieveStepInfo dbAchievementStepInfo)
		{
			RsNetFunction.CopyTo (this, dbAchievementStepInfo);
		}
	}
}
