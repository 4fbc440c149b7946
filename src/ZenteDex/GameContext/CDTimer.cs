/*
 * Counts down a remaining time in seconds and publishes it as a float property and as a formatted
 * text property. An InitTimer overload sets the start value and takes baselines from three clocks.
 * A timer with time left is added to a static registry of weak references, and one with none left
 * completes at once. The static UpdateTimers and AdjustTimers walk that registry, tick or resync
 * each live timer, and drop timers that have reached zero or whose object was collected.
 * Subclasses react to completion by overriding OnCompleteTimer.
 */
namespace ZenteDex.GameContext
{
    using System;
    using System.Collections.Generic;
    using EZData;
    using ZenteDex.Network;
    using UnityEngine;

    public class CDTimer : Context
    {
        /// <summary>
        /// Key of this timer in msTimerDic, taken from the static counter msLastKey, so each
        /// instance gets its own key.
        /// </summary>
        private long TimerUniqueKey;
        /// <summary>
        /// Remaining time in double precision; RemainSeconds holds a float copy written through
        /// RealRemainSeconds.
        /// </summary>
        private double mRealRemainSeconds;
        /// <summary>
        /// Set only by the DateTime overloads of InitTimer, and read by AdjustTimer(DateTime) to
        /// recompute the remaining time.
        /// </summary>
        private DateTime mTimerCompleteTime = RsTimeSystem.MaxValue;
        /// <summary>
        /// Clock readings from the last init, adjust or tick; UpdateTimer measures elapsed time
        /// against them.
        /// </summary>
        private DateTime SetTime = RsTimeSystem.MinValue;
        private float SetUnScaledTime;
        private float SetRealtimeSinceStartUp;
        /// <summary>
        /// Starts at float.MinValue so that the first UpdateTimeText call formats the text.
        /// </summary>
        private float lastRemainSeconds = float.MinValue;
        public static int Debug_Count = 0;
        public static int DebugMinSettingCount = 0;
        /// <summary>
        /// While set, AdjustTimer does nothing and UpdateTimer only moves the baselines forward.
        /// </summary>
        public bool IsPause;
        public bool IsLineAlignment;

        public CDTimer()
        {
            this.TimerUniqueKey = msLastKey;
            msLastKey++;
        }

        private double RealRemainSeconds
        {
            get
            {
                return this.mRealRemainSeconds;
            }
            // Each write also updates RemainSeconds, narrowed to float, so the published value
            // follows the double.
            set
            {
                this.mRealRemainSeconds = value;
                this.RemainSeconds = (float)this.mRealRemainSeconds;
            }
        }

        /* fields */
        private readonly PropertyFloat _privateRemainSecondsProperty = new PropertyFloat();

        public PropertyFloat RemainSecondsProperty => this._privateRemainSecondsProperty;

        public float RemainSeconds
        {
            get
            {
                return this.RemainSecondsProperty.GetValue();
            }
            set
            {
                this.RemainSecondsProperty.SetValue(value);
            }
        }

        private readonly PropertyString _privateRemainTimeTextProperty = new PropertyString();

        public PropertyString RemainTimeTextProperty => this._privateRemainTimeTextProperty;

        public string RemainTimeText
        {
            get
            {
                // Reading the text refreshes it from RemainSeconds first, so callers need no
                // separate update call.
                this.UpdateTimeText();
                return this.RemainTimeTextProperty.GetValue();
            }
            set
            {
                this.RemainTimeTextProperty.SetValue(value);
            }
        }

        /// <summary>
        /// Leaves mTimerCompleteTime as it was.
        /// </summary>
        public void InitTimer(double remainSeconds)
        {
            this.RealRemainSeconds = remainSeconds;
            this.SetTime = RsTimeSystem.UtcNow;
            this.SetUnScaledTime = Time.unscaledTime;
            this.SetRealtimeSinceStartUp = Time.realtimeSinceStartup;
            // Zero or negative time is clamped to 0 and completes at once; such a timer is not
            // registered, so the static loops never tick it.
            if (this.RealRemainSeconds <= 0)
            {
                this.RealRemainSeconds = 0;
                this.OnCompleteTimer();
            }
            else
            {
                // The key is registered only once, so re-initialising a registered timer just
                // resets its values. A weak reference keeps the registry from holding the timer
                // alive.
                if (!msTimerDic.ContainsKey(this.TimerUniqueKey))
                    msTimerDic[this.TimerUniqueKey] = new System.WeakReference(this);
            }
        }

        public void InitTimer(DateTime serverTime, DateTime completeTime)
        {
            this.mTimerCompleteTime = completeTime;
            var remainTime = this.mTimerCompleteTime - serverTime;

            this.RealRemainSeconds = remainTime.TotalSeconds;
            this.SetTime = RsTimeSystem.UtcNow;
            this.SetUnScaledTime = Time.unscaledTime;
            this.SetRealtimeSinceStartUp = Time.realtimeSinceStartup;
            if (this.RealRemainSeconds <= 0)
            {
                this.RealRemainSeconds = 0;
                this.OnCompleteTimer();
            }
            else
            {
                if (!msTimerDic.ContainsKey(this.TimerUniqueKey))
                    msTimerDic[this.TimerUniqueKey] = new System.WeakReference(this);
            }
        }

        public void InitTimer(DateTime serverTime, DateTime completeTime, double remainSeconds)
        {
            this.mTimerCompleteTime = completeTime;
            var remainTime = this.mTimerCompleteTime - serverTime;

            // Takes the larger of the computed time and the given seconds; for example, 30
            // computed and 45 given start the timer at 45.
            this.RealRemainSeconds = Math.Max(remainTime.TotalSeconds, remainSeconds);
            this.SetTime = RsTimeSystem.UtcNow;
            this.SetUnScaledTime = Time.unscaledTime;
            this.SetRealtimeSinceStartUp = Time.realtimeSinceStartup;
            if (this.RealRemainSeconds <= 0)
            {
                this.RealRemainSeconds = 0;
                this.OnCompleteTimer();
            }
            else
            {
                if (!msTimerDic.ContainsKey(this.TimerUniqueKey))
                    msTimerDic[this.TimerUniqueKey] = new System.WeakReference(this);
            }
        }

        public void AdjustTimer(DateTime serverTime)
        {
            if (false == this.IsPause)
            {
                var oldRemainSeconds = this.RealRemainSeconds;
                var remainTime = this.mTimerCompleteTime - serverTime;
                // Recomputed from the stored completion time rather than shifted, so any
                // accumulated drift is discarded.
                this.RealRemainSeconds = remainTime.TotalSeconds;
                this.SetTime = RsTimeSystem.UtcNow;
                this.SetUnScaledTime = Time.unscaledTime;
                this.SetRealtimeSinceStartUp = Time.realtimeSinceStartup;
                // Completion fires only when the value crosses from positive to zero or below, so
                // a finished timer is not completed again. The value is not clamped here and may
                // stay negative until a static loop drops the timer.
                if (oldRemainSeconds > 0 && this.RealRemainSeconds <= 0)
                {
                    this.OnCompleteTimer();
                }
            }
        }

        public void AdjustTimer(double elapsedSeconds)
        {
            if (false == this.IsPause)
            {
                var oldRemainSeconds = this.RealRemainSeconds;
                this.RealRemainSeconds -= elapsedSeconds;
                this.SetTime = RsTimeSystem.UtcNow;
                this.SetUnScaledTime = Time.unscaledTime;
                this.SetRealtimeSinceStartUp = Time.realtimeSinceStartup;
                if (oldRemainSeconds > 0 && this.RealRemainSeconds <= 0)
                {
                    this.OnCompleteTimer();
                }
            }
        }

        public virtual void UpdateTimer()
        {
            if (this.RealRemainSeconds > 0 && false == IsPause)
            {
                // Time since the baselines, measured by unscaled game time, by RsTimeSystem.UtcNow
                // and by real time since startup.
                var diff = Time.unscaledTime - this.SetUnScaledTime;
                var elapsed = (RsTimeSystem.UtcNow - this.SetTime).TotalSeconds;
                var realElapsed = Time.realtimeSinceStartup - this.SetRealtimeSinceStartUp;

                // When all three agree within 0.1 seconds, the RsTimeSystem interval is used.
                if (Math.Abs(elapsed - diff) < 0.1 && Math.Abs(elapsed - realElapsed) < 0.1)
                {
                    this.RealRemainSeconds -= elapsed;
                }
                else
                {
                    // Otherwise the smallest of the three intervals and this frame's unscaled
                    // delta is subtracted. For example, if UtcNow shows 5 s while the others show
                    // 0.016 s, at most one frame's delta is taken off.
                    this.RealRemainSeconds -= Math.Min(diff, Math.Min(elapsed, Math.Min(realElapsed, Time.unscaledDeltaTime)));
                    DebugMinSettingCount++;
                }
                // Below zero the value is clamped to 0 and completion fires; UpdateTimers then
                // removes the timer from the registry.
                if (this.RealRemainSeconds < 0)
                {
                    this.RealRemainSeconds = 0;
                    this.OnCompleteTimer();
                }

                // The baselines move to now so the next tick measures only the new interval,
                // instead of the whole time since the last init.
                this.SetTime = RsTimeSystem.UtcNow;
                this.SetUnScaledTime = Time.unscaledTime;
                this.SetRealtimeSinceStartUp = Time.realtimeSinceStartup;
            }
            else if (IsPause)
            {
                // While paused, the baselines follow the clocks, so the pause is not counted later.
                this.SetTime = RsTimeSystem.UtcNow;
                this.SetUnScaledTime = Time.unscaledTime;
                this.SetRealtimeSinceStartUp = Time.realtimeSinceStartup;
            }
        }

        public void UpdateTimeText()
        {
            // Text is rebuilt only when the float changes, which avoids formatting on every read.
            if (lastRemainSeconds != this.RemainSeconds)
            {
                lastRemainSeconds = this.RemainSeconds;
                // Rounded up, so 3.2 seconds shows as 4, and 0 appears only once the value is no
                // longer positive.
                this.RemainTimeText = RsUtil.GetLabelTime(Mathf.CeilToInt(lastRemainSeconds), this.IsLineAlignment);
            }
        }

        public static long msLastKey = 0L;
        /// <summary>
        /// Running timers by key. Once a timer has been collected its weak reference is empty, and
        /// the loops remove the entry.
        /// </summary>
        public static Dictionary<long, System.WeakReference> msTimerDic = new Dictionary<long, System.WeakReference>();
        /// <summary>
        /// Shared scratch list of keys, filled during enumeration and removed afterwards, because a
        /// Dictionary cannot be changed while it is being enumerated.
        /// </summary>
        public static List<long> msRemoveList = new List<long>();

        /// <summary>
        /// Timers keep their state but are no longer ticked or adjusted by the static loops until
        /// an InitTimer call with time left registers them again.
        /// </summary>
        public static void ClearTimers()
        {
            msTimerDic.Clear();
        }

        /// <summary>
        /// Adjusts each live timer, then removes the keys of timers at zero or below and of
        /// collected ones.
        /// </summary>
        public static void AdjustTimers(DateTime serverTime)
        {
            msRemoveList.Clear();
            System.Collections.IDictionaryEnumerator enumerator = msTimerDic.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var weakRef = enumerator.Value as System.WeakReference;
                if (null != weakRef)
                {
                    if (null != weakRef.Target)
                    {
                        var timer = weakRef.Target as CDTimer;
                        if (null != timer)
                        {
                            timer.AdjustTimer(serverTime);
                            if (timer.RealRemainSeconds <= 0)
                            {
                                msRemoveList.Add((long)enumerator.Key);
                            }
                        }
                    }
                    else
                    {
                        msRemoveList.Add((long)enumerator.Key);
                    }
                }
            }

            for (int i = 0; i < msRemoveList.Count; i++)
            {
                var key = msRemoveList[i];
                msTimerDic.Remove(key);
            }
            msRemoveList.Clear();
        }

        public static void AdjustTimers(double elaspedSeconds)
        {
            msRemoveList.Clear();
            System.Collections.IDictionaryEnumerator enumerator = msTimerDic.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var weakRef = enumerator.Value as System.WeakReference;
                if (null != weakRef)
                {
                    if (null != weakRef.Target)
                    {
                        var timer = weakRef.Target as CDTimer;
                        if (null != timer)
                        {
                            timer.AdjustTimer(elaspedSeconds);
                            if (timer.RealRemainSeconds <= 0)
                            {
                                msRemoveList.Add((long)enumerator.Key);
                            }
                        }
                    }
                    else
                    {
                        msRemoveList.Add((long)enumerator.Key);
                    }
                }
            }

            for (int i = 0; i < msRemoveList.Count; i++)
            {
                var key = msRemoveList[i];
                msTimerDic.Remove(key);
            }
            msRemoveList.Clear();
        }

        /// <summary>
        /// Ticks each live registered timer once, then removes finished and collected entries.
        /// </summary>
        public static void UpdateTimers()
        {
            msRemoveList.Clear();
            System.Collections.IDictionaryEnumerator enumerator = msTimerDic.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var weakRef = enumerator.Value as System.WeakReference;
                if (null != weakRef)
                {
                    if (null != weakRef.Target)
                    {
                        var timer = weakRef.Target as CDTimer;
                        if (null != timer)
                        {
                            timer.UpdateTimer();
                            if (timer.RealRemainSeconds <= 0)
                            {
                                msRemoveList.Add((long)enumerator.Key);
                            }
                        }
                    }
                    else
                    {
                        msRemoveList.Add((long)enumerator.Key);
                    }
                }
            }

            for (int i = 0; i < msRemoveList.Count; i++)
            {
                var key = msRemoveList[i];
                msTimerDic.Remove(key);
            }
            msRemoveList.Clear();
        }

        /// <summary>
        /// Sets the value only; it does not move the baselines, register the timer or fire
        /// completion, even for zero or less.
        /// </summary>
        public void SetRealRemainTime(double value)
        {
            this.RealRemainSeconds = value;
        }

        /// <summary>
        /// Empty hook in the base class, called after the remaining time has reached zero or below.
        /// </summary>
        protected virtual void OnCompleteTimer()
        {
        }
    }
}
