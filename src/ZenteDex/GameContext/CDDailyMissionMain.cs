/*
 * Holds the player's daily mission board as one shared instance: the merged server mission info,
 * the total rewards, the expiry time and bindable flags. DataInit takes server data and either
 * replaces or merges the stored steps. It then recomputes the rewards and the icon and badge flags
 * on the global user data. The level-up overload may also ask the server for a board when the
 * player has just reached the board creation level. CheckMissionOpenLevel and SetMissionEachReward
 * later update the same global user data.
 */
using EZData;
using ZenteDex.Network;
using ZenteDex.GameData;
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace ZenteDex.GameContext
{
	public class CDDailyMissionMain : Context
	{
		private static CDDailyMissionMain m_instance = null;
		public static CDDailyMissionMain Get
		{
			get {
				if (m_instance == null)
				{
					m_instance = new CDDailyMissionMain();
				}

				return m_instance;
			}
		}
		public List<Reward> TotalRewards = new List<Reward>();
		public int missionOpenUserLevel;
		public DateTime expireTime = new DateTime();
		public UserDailyMissionInfo CurrentDailyMissionInfo;
		public long mainMissionTime;

		private readonly PropertyBool _privateIsEnableCompleteProperty = new PropertyBool();
		private readonly PropertyBool _privateIsLimitTimeProperty = new PropertyBool();
		private readonly PropertyString _privateMissionRemainTimeProperty = new PropertyString();

		public PropertyBool IsEnableCompleteProperty
		{
			get { return _privateIsEnableCompleteProperty; }
		}

		public bool IsEnableComplete
		{
			get { return IsEnableCompleteProperty.GetValue(); }
			set { IsEnableCompleteProperty.SetValue(value); }
		}


		public PropertyBool IsLimitTimeProperty
		{
			get { return _privateIsLimitTimeProperty; }
		}

		public bool IsLimitTime
		{
			get { return IsLimitTimeProperty.GetValue(); }
			set { IsLimitTimeProperty.SetValue(value); }
		}


		public PropertyString MissionRemainTimeProperty
		{
			get { return _privateMissionRemainTimeProperty; }
		}

		public string MissionRemainTime
		{
			get { return MissionRemainTimeProperty.GetValue(); }
			set { MissionRemainTimeProperty.SetValue(value); }
		}


		/// <summary>
		/// The last entry of the level-up list is the final level reached. If that level equals the
		/// board creation level and no steps came with the data, the icon is turned on and a board
		/// is requested. Any exception inside is caught and ignored.
		/// </summary>
		public void DataInit(UserDailyMissionInfo mInfo, List<LevelUpInfo> levelUpInfos)
		{
			try
			{
				if (levelUpInfos != null && levelUpInfos.Count > 0)
				{
					LevelUpInfo levelInfo = levelUpInfos[levelUpInfos.Count - 1];
					if (levelInfo != null && levelInfo.level == RsServerConstants.Get.MISSIONBOARD_FIRST_CREATE_LEVEL )
					{
						if(mInfo == null || mInfo.userDailyMissionSteps.Count < 1)
						{
							RsGlobalUserMgr.Get.MyData.DailyMissionIconShow = true;
							RsTask.Get.Request(RsRequest._GetDailyMission());
						}
					}
				}
				
				if (mInfo != null)
				{
					DataInit(mInfo);
				}
			}
			catch(Exception)
			{
				
			}
		}
		
		/// <summary>
		/// Data with no steps is ignored entirely. On first use or at login the stored info is
		/// replaced; otherwise it is merged.
		/// </summary>
		public void DataInit(UserDailyMissionInfo mInfo, bool isLogin = false)
		{
			if (mInfo == null || mInfo.userDailyMissionSteps.Count < 1)
			{
				return;
			}
			
			
			if (CurrentDailyMissionInfo == null || isLogin == true)
			{
				RsGlobalUserMgr.Get.MyData.DailyMissionIconShow = true;
				CurrentDailyMissionInfo = new UserDailyMissionInfo();
				CurrentDailyMissionInfo = mInfo;
			}
			else
			{
				if (mInfo.userDailyMission != null)
				{
					CurrentDailyMissionInfo.userDailyMission = mInfo.userDailyMission;
				}
				
				if (mInfo.userDailyMissionSteps != null)
				{
					if (CurrentDailyMissionInfo.userDailyMissionSteps == null)
					{
						CurrentDailyMissionInfo.userDailyMissionSteps = new Dictionary<int, UserDailyMissionStep>();
					}
					
					// Merging replaces only steps whose keys are already stored, so keys new to
					// this data are not added. The keys are copied to a list before the loop.
					List<int> missionList = new List<int>(mInfo.userDailyMissionSteps.Keys);
							
					for (int i = 0; i < missionList.Count; i++)
					{
						int key = missionList[i];

						UserDailyMissionStep newMission;
						UserDailyMissionStep oldMission;
						if (mInfo.userDailyMissionSteps.TryGetValue(key, out newMission) == true
							&& CurrentDailyMissionInfo.userDailyMissionSteps.TryGetValue(key, out oldMission) == true
							&& CurrentDailyMissionInfo.userDailyMissionSteps.Remove(key) == true)
						{
							CurrentDailyMissionInfo.userDailyMissionSteps.Add(key, newMission);
						}
					}
				}
			}
			
			
			// Without a board record, the open level, remaining time and completion flag keep
			// their previous values.
			if (mInfo.userDailyMission != null)
			{
				mainMissionTime = mInfo.userDailyMission.missionTime;

				expireTime = RsUtil.UnixTimeStampToDateTime(mInfo.userDailyMission.missionTime);
				MissionRemainTime = RsUtil.GetRemainTime(expireTime);
				
				missionOpenUserLevel = mInfo.userDailyMission.openLevel;
				
				IsEnableComplete = mInfo.userDailyMission.state == UserDailyMission.STATE_COMPLETED ? true : false;
			}

			TotalRewards.Clear();
			// Total rewards come from the reward table row for the open level; with no row, the
			// list stays empty.
			DBC_DailyMissionRewardTable totalRewardData = DBC_DailyMissionRewardTable.GetData(missionOpenUserLevel);
			if (totalRewardData != null)
			{
				TotalRewards.Add(GetReward((int)totalRewardData.RewType1, totalRewardData.RewStatusValue1, totalRewardData.RewItemId1, totalRewardData.RewItemCnt1));
				TotalRewards.Add(GetReward((int)totalRewardData.RewType2, totalRewardData.RewStatusValue2, totalRewardData.RewItemId2, totalRewardData.RewItemCnt2));
				TotalRewards.Add(GetReward((int)totalRewardData.RewType3, totalRewardData.RewStatusValue3, totalRewardData.RewItemId3, totalRewardData.RewItemCnt3));
			}
			
			int downCount = 0;
			int complateCount = 0;
			
			// The counts run over the merged stored steps, not just the incoming ones.
			List<UserDailyMissionStep> values = new List<UserDailyMissionStep>(CurrentDailyMissionInfo.userDailyMissionSteps.Values);
			for(int i = 0; i < values.Count; i++)
			{
				if (values[i].state == UserDailyMissionStep.STATE_PROGRESSING)
				{
					downCount += 1;
				}
				
				if(values[i].state == UserDailyMissionStep.STATE_COMPLETED)
				{
					complateCount += 1;
				}
			}

			RsGlobalUserMgr.Get.MyData.DailyMissionCount = downCount;
			// The complete icon shows when nothing is in progress or something is completed.
			// Otherwise the count badge shows; for example, 3 in progress and none completed shows
			// a badge of 3.
			RsGlobalUserMgr.Get.MyData.DailyMissionCompleteIconShow = (downCount <= 0 || complateCount > 0) ? true : false;
			Constants.DAILYMISSON_ISUPDATED = RsGlobalUserMgr.Get.MyData.DailyMissionCompleteIconShow;
			if (RsGlobalUserMgr.Get.MyData.DailyMissionCompleteIconShow == true)
			{
				RsGlobalUserMgr.Get.MyData.DailyMissionCountShow = false;
			}
			else
			{
				RsGlobalUserMgr.Get.MyData.DailyMissionCountShow = downCount > 0;
			}
		}

		

		public void SetMissionEachReward(ReceiveEachMissionRewardRes data)
		{
			// Level and experience from the response are applied both before and after the gold
			// and heart rewards.
			RsGlobalUserMgr.Get.MyData.LevelInfo.SetByDB(data.userLevel, data.userExp);
			
			if (data.givenRewards != null)
			{
				for(int i = 0; i < data.givenRewards.Count; i++)
				{
					GivenReward rw = data.givenRewards[i];
					// Only Valrinor and Hinny rewards are applied to user data here; other reward
					// types are not handled in this method.
					if (rw.reward.rewardType == (int)Ref_RewardType.GOLD || rw.reward.rewardType == (int)Ref_RewardType.HEART)
					{
						RsGlobalUserMgr.Get.MyData.SetByReward_Valrinor(rw);
					}
				}
			}
			

			if (data != null)
			{
				RsGlobalUserMgr.Get.MyData.LevelInfo.UserExp = data.userExp;
				RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel = data.userLevel;
			}
		}
		
		private Reward GetReward(int type, int statusValue, int itemId, int itemCnt)
		{
			Reward reward = new Reward();
			reward.rewardType = type;
			if (type == (int)Ref_RewardType.ITEM)
			{
				reward.itemId = itemId;
				reward.itemCnt = itemCnt;
			}
			else
			{
				reward.statusValue = statusValue;
			}

			return reward;
		}
		
		
		
		/// <summary>
		/// Hides the icon when there are no stored steps or the board is rewarded. Otherwise it
		/// shows the icon once the user level reaches the open level; for example, level 10 against
		/// open level 12 keeps it hidden.
		/// </summary>
		public void CheckMissionOpenLevel()
		{
			if (CurrentDailyMissionInfo == null || CurrentDailyMissionInfo.userDailyMissionSteps == null || CurrentDailyMissionInfo.userDailyMissionSteps.Count < 1)
			{
				RsGlobalUserMgr.Get.MyData.DailyMissionIconShow = false;
				return;
			}

			if (CurrentDailyMissionInfo.userDailyMission.state == UserDailyMission.STATE_REWARDED)
			{
				RsGlobalUserMgr.Get.MyData.DailyMissionIconShow = false;
			}
			else
			{
				RsGlobalUserMgr.Get.MyData.DailyMissionIconShow = RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel >= missionOpenUserLevel;
			}
		}	
	}

}
