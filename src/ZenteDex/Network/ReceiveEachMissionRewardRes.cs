/*
 * Single mission reward result: experience, level and rewards given, the mission it applies to,
 * deleted dressroom items, and stack item counts in subratedUserStackItems.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class ReceiveEachMissionRewardRes : Res_Valrinor
    {
        public const long serialVersionUID = -5675654481931596492L;

        public long userExp;

        public int userLevel;

        public List<GivenReward> givenRewards;

        public long missionTime;

        public int missionId;

        public List<long> deletedDressroomItems;

        public Dictionary<int, int> subratedUserStackItems;
    }
}
