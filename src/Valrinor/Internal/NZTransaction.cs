/*
 * Pairs a session request with a reply callback and a random transaction number, which the
 * constructor also writes into the request. A caller can start a one-shot timeout timer for it; if
 * the timer elapses, the handler passed in is called with this transaction. StopTimeoutTimer
 * cancels and releases the timer. The Elapsed event of System.Timers.Timer runs on a thread pool
 * thread, not on the thread that started the timer.
 */
using System;
using System.Timers;
using System.Collections.Generic;
using Valrinor.SDK;
using Valrinor.Common;

namespace Valrinor.Internal
{
    public sealed class NZTransaction
    {
        private int _transactionNo;
        private static readonly Random _random = new Random();
        private static readonly object _randomLock = new object();
        private NZSessionRequest _request;
        private Action<NZResult, Dictionary<string, object>> _callback;
        
        private Timer _timer;
        private Action<NZTransaction> _timeoutHandler;

        internal NZTransaction(NZSessionRequest request, Action<NZResult, Dictionary<string, object>> callback)
        {
            // One shared generator is used, so transactions made within the same tick still get
            // different numbers.
            lock (_randomLock)
            {
                _transactionNo = _random.Next();
            }
            // Next() gives 0 up to int.MaxValue - 1, so after the increment the number runs from 1
            // to int.MaxValue and is never 0; a draw of 41 becomes 42.
            ++_transactionNo;
            request.transactionNo = _transactionNo;
            _request = request;
            _callback = callback;
        }

        public int transactionNo { get { return _transactionNo; } }
        public NZSessionRequest request { get { return _request; } }
        public Action<NZResult, Dictionary<string, object>> callback { get { return _callback; } }

        public override string ToString()
        {
            return "{" + string.Format("\"transactionNo\":\"{0}\",\"request\":{1}", 
                transactionNo, request) + "}";
        }

        public void StartTimeoutTimer(Action<NZTransaction> timeoutHandler)
        {
            try
            {
                if (_callback == null) //transaction does not require any callback
                {
                    return;
                }

                // If a timer already exists it is kept and the new handler is ignored; a fresh one
                // can start only after StopTimeoutTimer has cleared the field.
                if (_timer == null)
                {
                    _timeoutHandler = timeoutHandler;
                    // The request's own limit is in milliseconds; else the setting, in seconds, becomes milliseconds: 30 becomes 30000 ms.
                    _timer = new Timer(_request.timeOut > 0 ? _request.timeOut : NZCore.instance.sessionTimeoutFromInfodesk * 1000f);
                    _timer.Elapsed += OnTimeoutTimer;
                    // With AutoReset off the timer fires once instead of every interval.
                    _timer.AutoReset = false;
                    _timer.Enabled = true;
                }
            }
            catch (Exception exception) { NZDebug.Exception(exception); }
        }

        internal void StopTimeoutTimer()
        {
            try
            {
                if (_timer != null)
                {
                    _timer.Enabled = false;
                    _timer.Stop();
                    _timer.Dispose();
                    // Clearing the field lets a later StartTimeoutTimer create a new timer.
                    _timer = null;
                }
            }
            catch (Exception exception) { NZDebug.Exception(exception); }
        }

        void OnTimeoutTimer(System.Object sender, ElapsedEventArgs elapsedEventArgs)
        {
            try
            {
                if (_timeoutHandler != null)
                {
                    _timeoutHandler(this);
                }
            }
            catch (Exception exception) { NZDebug.Exception(exception); }
        }
    }
}
