/*
 * Holds a hot-time window as long start and end times plus five float buff rates;
 * GmRequestBoardHotTime keeps its times as strings instead.
 */
using ZenteDex;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    public class RequestBoardHotTime
    {
        public long startTime; 
        public long endTime; 
        public float coolTimeBuffRate; 
        public float rewardGoldBuffRate; 
        public float rewardExpBuffRate; 
        public float rewardNpcGfBuffRate; 
        public float requestCountBuffRate;
    }
}
