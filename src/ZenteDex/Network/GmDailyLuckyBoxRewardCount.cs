/*
 * Pairs an id with a count, with no other data or logic.
 */
using UnityEngine;

namespace ZenteDex.Network
{
    public class GmDailyLuckyBoxRewardCount
    {
        public int id;
        public int count;
    }
}
