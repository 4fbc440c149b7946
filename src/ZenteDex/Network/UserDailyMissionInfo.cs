/*
 * A UserDailyMission header together with its UserDailyMissionStep objects, mapped by int key.
 */
using System.Collections.Generic;
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

namespace ZenteDex.Network
{
    public class UserDailyMissionInfo
    {
        public UserDailyMission userDailyMission;
        public Dictionary<int, UserDailyMissionStep> userDailyMissionSteps;
    }
}
