/*
 * Tracks a user's tutorial progress: whether the main room tutorial is done, a saved point id, and
 * lists of completed tutorial bases, reward ids already granted and completed save points. The Add
 * methods keep each list free of duplicates and the Check methods test membership.
 */
using ZenteDex.GameData;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenteDex.Network
{
    public class RsDBTutorial : RsDBVersion, ICloneable
    {
        public bool isTutorialComplete_MainRoom;
        public int Saved_SavePointId;

        //1. Task Complete - SetTaskIds  2. Chat - ChatTaskId  || TutorialBase
        public List<int> Complete_TutorialBaseList = new List<int>();

        //Save Point 보상을 이미 받았는지 체크한다 
        public List<int> RewardedDic = new List<int>();

        //튜토리얼 저장 포인트 
        public List<int> Complete_SavePointList = new List<int>();

        public RsDBTutorial()
        {
        }

        public object Clone()
        {
            // The clone gets its own copies of all three lists.
            RsDBTutorial result = (RsDBTutorial)this.MemberwiseClone();
            result.Complete_TutorialBaseList = Complete_TutorialBaseList?.ToList();
            result.RewardedDic = RewardedDic?.ToList();
            result.Complete_SavePointList = Complete_SavePointList?.ToList();
            return result;
        }

        /// <summary>
        /// Complete_SavePointList is left as it is; only the flag, the saved point id and the other
        /// two lists are reset.
        /// </summary>
        public void Init()
        {
            isTutorialComplete_MainRoom = false;
            Saved_SavePointId = 0;
            Complete_TutorialBaseList.Clear();
            RewardedDic.Clear();
        }
        public bool CheckRewardComplete(int rewardId)
        {
            return RewardedDic.Contains(rewardId);
        }
        /// <summary>
        /// Adding an id already present changes nothing; the result is true either way.
        /// </summary>
        public bool AddRewardComplete(int rewardId)
        {
            if (RewardedDic.Contains(rewardId) == false)
            {
                RewardedDic.Add(rewardId);
            }

            return true;
        }

        public bool CheckTutorialBaseComplete(int baseId)
        {
            return Complete_TutorialBaseList.Contains(baseId);
        }

        /// <summary>
        /// Same rule as AddRewardComplete: duplicates are ignored and true is returned in every
        /// case.
        /// </summary>
        public bool AddTutorialBaseComplete(int baseId)
        {
            if (Complete_TutorialBaseList.Contains(baseId) == false)
            {
                Complete_TutorialBaseList.Add(baseId);
            }
            return true;
        }
    }
}
