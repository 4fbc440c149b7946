/*
 * A visitor's brief profile plus the visit time.
 */
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

namespace ZenteDex.Network
{
    public class UserVisitHistoryEx : UserBriefProfile
    {
        public long visitTime;
    }
}
