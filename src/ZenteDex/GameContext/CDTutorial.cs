/*
 * Keeps a player's tutorial progress: finished tutorials, finished save points, claimed rewards,
 * the last save point, and the overall status as two flags. It is filled from a database record
 * through SetByDB or from server responses through the three SetByValrinor overloads, which read
 * the tutorial and save point tables to decide which tutorials are complete. The Check and Add
 * methods read and extend the progress lists without adding duplicates, and one shared instance is
 * reached through Get.
 */
using System.Collections.Generic;
using EZData;
using ZenteDex.Network;
namespace ZenteDex.GameContext
{
	public class CDTutorial : Context
	{
		static CDTutorial m_instance = null;

		public static CDTutorial Get
		{
			get
			{
				if (m_instance == null)
					m_instance = new CDTutorial();

				return m_instance;
			}
		}

		readonly PropertyString _privateCommentProperty = new PropertyString();
		public PropertyString CommentProperty => _privateCommentProperty;
		public string Comment
		{
			get { return CommentProperty.GetValue(); }
			set { CommentProperty.SetValue(value); }
		}

		/// <summary>
		/// Raw status from the server; isCompletedAllTutorial and isTutorialComplete_MainRoom are
		/// derived from it.
		/// </summary>
		public int CompleteTutorialStatus;
		public bool isCompletedAllTutorial;
		public bool isTutorialComplete_MainRoom;
		public int Saved_SavePointId;

		#region TutorialFlag

		public List<int> Complete_TutorialBaseList = new List<int>();
		#endregion
		#region Reward

		public List<int> RewardedDic = new List<int>();
		#endregion
		#region ValrinorData

		public List<ZenteDex.Network.UserTutorial> UserTutorialList = new List<ZenteDex.Network.UserTutorial>();
		#endregion

		#region DBC

		public List<GameData.DBC_TutorialData> TutorialDBCDatas = new List<GameData.DBC_TutorialData>();
		public List<GameData.DBC_TutorialSavePoint> SavePointDBCDatas = new List<GameData.DBC_TutorialSavePoint>();
		#endregion

		public List<int> Complete_SavePointList = new List<int>();

		# region DB
		/// <summary>
		/// isTutorialComplete_MainRoom is set explicitly, then RsNetFunction.CopyTo runs, and the
		/// two lists are replaced with DeepCopyList results before the tables are loaded.
		/// </summary>
		public void SetByDB(RsDBTutorial data)
		{
			this.isTutorialComplete_MainRoom = data.isTutorialComplete_MainRoom;
			RsNetFunction.CopyTo(this, data);

			this.Complete_TutorialBaseList = RsNetFunction.DeepCopyList<int>(data.Complete_TutorialBaseList);
			this.RewardedDic = RsNetFunction.DeepCopyList<int>(data.RewardedDic);

			InitTutorialDBCDatas();
		}
		#endregion

		#region Valrinor
		public void SetByValrinor(List<UserTutorial> userTutorials)
		{
			// A null list leaves all progress unchanged.
			if (null == userTutorials)
				return;

			this.UserTutorialList = userTutorials;

			InitTutorialDBCDatas();

			// A tutorial counts as complete when the user has as many entries for it as the table
			// has save points. For example, four table rows and four entries mark it complete, but
			// three entries do not. A tutorial with no save points and no entries also counts as
			// complete.
			for (int i = 0; i < this.TutorialDBCDatas.Count; i++)
			{
				GameData.DBC_TutorialData dbcData = this.TutorialDBCDatas[i];
				int baseId = dbcData.TutorialId;
				int dataSaveCount = 0;
				int userSaveCount = 0;
				for (int y = 0; y < this.SavePointDBCDatas.Count; y++)
				{
					if (this.SavePointDBCDatas[y].TutorialId == baseId)
					{
						dataSaveCount++;
					}
				}

				for (int y = 0; y < userTutorials.Count; y++)
				{
					if (userTutorials[y].tutorialId == baseId)
					{
						userSaveCount++;
					}
				}

				if (dataSaveCount == userSaveCount)
				{
					this.AddTutorialBaseComplete(baseId);
				}
			}

			// Marks are only ever added, never cleared, so progress from earlier calls remains.
			for (int i = 0; i < userTutorials.Count; i++)
			{
				if (!this.Complete_SavePointList.Contains(userTutorials[i].savePointId))
					this.Complete_SavePointList.Add(userTutorials[i].savePointId);

				if (userTutorials[i].rewardId > 0)
				{
					this.AddRewardComplete(userTutorials[i].rewardId);
				}

				// The last entry sets Saved_SavePointId; an empty list leaves it unchanged.
				if (i == userTutorials.Count - 1)
				{
					this.Saved_SavePointId = userTutorials[i].savePointId;
				}
			}
		}

		public void SetByValrinor(UserInfo userInfo)
		{
			this.CompleteTutorialStatus = userInfo.gameData.completedAllTutorial;
			// Status values other than the three known states leave both flags unchanged.
			if (CompleteTutorialStatus == UserGameData.TUTORIAL_STATE_PROGRESSING)
			{
				this.isCompletedAllTutorial = false;
				this.isTutorialComplete_MainRoom = false;
			}
			else if (CompleteTutorialStatus == UserGameData.TUTORIAL_STATE_COMPLETE_STEP_1)
			{
				this.isCompletedAllTutorial = false;
				this.isTutorialComplete_MainRoom = true;
			}
			else if (CompleteTutorialStatus == UserGameData.TUTORIAL_STATE_COMPLETE_ALL)
			{
				this.isTutorialComplete_MainRoom = true;
				this.isCompletedAllTutorial = true;
			}
		}

		public void SetByValrinor(SaveTutorialRes data)
		{
			// The previous status is kept so that the tutorial-complete tracking event fires only
			// when the status changes to step 1, not on repeated step-1 responses.
			int befTutorialCompleteId = this.CompleteTutorialStatus;
			this.CompleteTutorialStatus = data.completedAllTutorial;
			if (CompleteTutorialStatus == UserGameData.TUTORIAL_STATE_PROGRESSING)
			{
				this.isCompletedAllTutorial = false;
				this.isTutorialComplete_MainRoom = false;
			}
			else if (CompleteTutorialStatus == UserGameData.TUTORIAL_STATE_COMPLETE_STEP_1)
			{
				if (befTutorialCompleteId != UserGameData.TUTORIAL_STATE_COMPLETE_STEP_1)
				{
					RsAppsFlyer.TrackEvent_TutorialComplete();
				}
				this.isCompletedAllTutorial = false;
				this.isTutorialComplete_MainRoom = true;
			}
			else if (CompleteTutorialStatus == UserGameData.TUTORIAL_STATE_COMPLETE_ALL)
			{
				this.isTutorialComplete_MainRoom = true;
				this.isCompletedAllTutorial = true;
			}

			// The save point is recorded whatever the status. The response then goes to
			// RsTutorialManager, and its promotions go to RsCashPromotionMgr.
			this.Saved_SavePointId = data.savePointId;
			if (!this.Complete_SavePointList.Contains(Saved_SavePointId))
				this.Complete_SavePointList.Add(Saved_SavePointId);

			RsTutorialManager.GET.Onres_RewaraItem_Valrinor(data);
			RsCashPromotionMgr.Get.SetPromotion_Valrinor(data.userPopupPromotions);
		}

		#endregion

		public void InitTutorialDBCDatas()
		{
			this.TutorialDBCDatas = GameData.DBC_TutorialData.GetAll();
			this.SavePointDBCDatas = GameData.DBC_TutorialSavePoint.GetAll();
		}

		public bool CheckRewardComplete(int rewardId)
		{
			return RewardedDic.Contains(rewardId);
		}

		/// <summary>
		/// Always returns true; a reward that is already present is not added again.
		/// </summary>
		public bool AddRewardComplete(int rewardId)
		{
			if (!RewardedDic.Contains(rewardId))
				RewardedDic.Add(rewardId);

			return true;
		}

		public bool CheckTutorialBaseComplete(int baseId)
		{
			bool isComplete = Complete_TutorialBaseList.Contains(baseId);
			return isComplete;
		}

		public bool AddTutorialBaseComplete(int baseId)
		{
			if (!Complete_TutorialBaseList.Contains(baseId))
				Complete_TutorialBaseList.Add(baseId);

			return true;
		}

		public bool CheckSavePointComplete(int savePointId)
		{
			bool isComplete = Complete_SavePointList.Contains(savePointId);
			return isComplete;
		}
	}
}
