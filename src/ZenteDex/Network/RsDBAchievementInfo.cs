/*
 * Wraps one achievement step with display and reward flags. The constructor builds the step, which
 * evaluates state-based types right away, and copies the step's completion into IsEnableComplete.
 * Clone copies the step too, so clones do not share it.
 */
using System;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
	[Version(1)]
	public class RsDBAchievementInfo : RsDBVersion ,ICloneable
	{
		public int m_AchievementId;
		public bool alreadyShowObtainUI = false;
		public bool IsEnableComplete = false;
		public bool RewardComplete = false;
		public int	CompleteValue	= 0;
		public int	ProgressValue = 0;
		public RsDBAchieveStepInfo StepInfo = new RsDBAchieveStepInfo();
		public RsDBAchievementInfo()
		{
		}

		public RsDBAchievementInfo(int AchieveId, RsDBUser dbUser)
		{
			m_AchievementId = AchieveId;
			IsEnableComplete = false;
			StepInfo = new RsDBAchieveStepInfo(AchieveId, dbUser);
			CheckEnableComplete();
		}

		public object Clone()
		{
			RsDBAchievementInfo db = (RsDBAchievementInfo) this.MemberwiseClone();
			db.StepInfo = (RsDBAchieveStepInfo) StepInfo.Clone();
			return db;
		}

		/// <summary>
		/// IsEnableComplete is a copy rather than a live view, so this must run again after the
		/// step changes.
		/// </summary>
		public void CheckEnableComplete()
		{
			IsEnableComplete = StepInfo.IsComplete;
		}

		public void StepComplete(int CompleteStepId)
		{
			IsEnableComplete = true;
			StepInfo.IsComplete = true;
		}
	}
}
