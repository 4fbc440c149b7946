/*
 * Completion reward result: new experience and level, the rewards given, and the missionTime it
 * applies to.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class ReceiveCompleteMissionRewardRes : Res_Valrinor
    {
        public const long serialVersionUID = 1355605134810434577L;

        public long userExp;

        public int userLevel;

        public List<GivenReward> givenRewards;

        public long missionTime;
    }
}
