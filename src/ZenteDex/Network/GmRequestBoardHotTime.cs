/*
 * Hot-time configuration: weekdays, start and end as strings, a next-day flag, float buff rates
 * and registration times.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class GmRequestBoardHotTime 
    {
        public int id;
        public int applyPriority;
        /// <summary>
        /// Both the string dayOfWeekList and the list dayOfWeekListList are kept, and nothing in
        /// this class derives one from the other, so each must be filled on its own.
        /// </summary>
        public string dayOfWeekList;
        public List<int> dayOfWeekListList;
        public string startTime;
        public string endTime;
        public bool isNextDayOfEndTime; 
        public float coolTimeBuffRate;
        public float rewardGoldBuffRate; 
        public float rewardExpBuffRate; 
        public float rewardNpcGfBuffRate; 
        public float requestCountBuffRate; 
        public long regTime; 
        public long modTime;
    }
}
