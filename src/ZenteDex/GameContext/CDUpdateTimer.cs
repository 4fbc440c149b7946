/*
 * Counts down to a wall-clock end time and then runs a callback once. SetUpdateTimer turns the end
 * time into whole remaining seconds, measured against the chosen clock, and starts the base timer.
 * UpdateTimer runs that callback when the remaining time reaches zero.
 */
using ZenteDex.Network;
using System;

namespace ZenteDex.GameContext
{
    public class CDUpdateTimer : CDTimer
    {
        public DateTime WaitEndTime = new DateTime();
        private CDUpdateTimer._IsWaitEndTime IsWaitEndTimeFunc;

        public void SetUpdateTimer(
          DateTime WaitEndTime,
          CDUpdateTimer._IsWaitEndTime Func,
          eStandardTime standardTime = eStandardTime.Utc)
        {
            // An unchanged end time returns early, so repeated calls do not restart the countdown
            // or replace the callback.
            if (this.WaitEndTime == WaitEndTime)
                return;
            this.SetFuncWaitEndTime(Func);
            this.WaitEndTime = WaitEndTime;
            // Rounded up to whole seconds: for example, 2.3 s left becomes 3.
            float remainSeconds = (float)Math.Ceiling((WaitEndTime - this.GetNowDateTime(standardTime)).TotalSeconds);
            this.InitTimer(remainSeconds);
        }

        public DateTime GetNowDateTime(eStandardTime standardTime)
        {
            switch (standardTime)
            {
                case eStandardTime.Kst:
                    return RsTimeSystem.KstNow;
                case eStandardTime.Utc:
                default:
                    return RsTimeSystem.UtcNow;
            }
        }

        public override void UpdateTimer()
        {
            base.UpdateTimer();
            // The callback runs only when the remaining time is exactly zero and a callback is
            // stored. Clearing it afterwards means it runs only once.
            if (this.RemainSeconds != 0f || this.IsWaitEndTimeFunc == null)
                return;
            this.IsWaitEndTimeFunc();
            this.IsWaitEndTimeFunc = null;
        }

        public void SetFuncWaitEndTime(CDUpdateTimer._IsWaitEndTime Func) => this.IsWaitEndTimeFunc = Func;

        public delegate void _IsWaitEndTime();
    }
}
