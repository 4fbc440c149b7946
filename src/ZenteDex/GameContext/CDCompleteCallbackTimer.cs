/*
 * Extends CDTimer so that a caller's delegate runs when the countdown finishes. Each InitTimer
 * overload stores the callback and then starts the base timer, and the overridden completion hook
 * runs the base hook before it calls the delegate.
 */
namespace ZenteDex.GameContext
{
    using System;
    using EZData;
    using ZenteDex.Network;
    using UnityEngine;

    public class CDCompleteCallbackTimer : CDTimer
    {
        public delegate void _OnCompleteCallback();
        _OnCompleteCallback OnCompleteCallback;

        public CDCompleteCallbackTimer()
        {
        }

        public void InitTimer(DateTime serverTime, DateTime completeTime, _OnCompleteCallback onCompleteCallBack)
        {
            // The callback has to be stored before base.InitTimer, because the base completes at
            // once when no time is left, and the delegate would otherwise be missed.
            this.OnCompleteCallback = onCompleteCallBack;
            base.InitTimer(serverTime, completeTime);
        }

        public void InitTimer(double remainSeconds, _OnCompleteCallback onCompleteCallBack)
        {
            this.OnCompleteCallback = onCompleteCallBack;
            base.InitTimer(remainSeconds);
        }

        public void InitTimer(DateTime serverTime, DateTime completeTime, double remainSeconds, _OnCompleteCallback onCompleteCallBack)
        {
            this.OnCompleteCallback = onCompleteCallBack;
            base.InitTimer(serverTime, completeTime, remainSeconds);
        }

        protected override void OnCompleteTimer()
        {
            base.OnCompleteTimer();

            if (null != this.OnCompleteCallback)
                this.OnCompleteCallback();
        }
    }
}
