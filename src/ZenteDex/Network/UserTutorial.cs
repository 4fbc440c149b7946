/*
 * Tutorial record: player id, save point, tutorial and reward ids, and a time.
 */
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

namespace ZenteDex.Network
{
    public class UserTutorial
    {
        public string playerId;
        public int savePointId;
        public int tutorialId;
        public int rewardId;
        public long regTime;
    }
}
