using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using Valrinor.Common;

namespace Valrinor.Internal
{
    /// <summary>
    /// Moves work between threads: RunAsync runs an action on a worker thread, QueueOnMainThread
    /// keeps an action until the main thread runs it. The queue is drained every frame by a
    /// coroutine on the SDK's controller while that controller is enabled. There is one main
    /// thread, so there is one queue, whichever manager fills or drains it.
    /// </summary>
    public sealed class NZAsyncManager
    {
        private static readonly object _lock = new object();
        private static List<Action> _mainThreadQueue = new List<Action>();
        private MonoBehaviour _runner;
        private Coroutine _pump;

        internal NZAsyncManager()
        {
        }

        public void RunAsync(Action action)
        {
            if (action == null)
            {
                return;
            }
            ThreadPool.QueueUserWorkItem(delegate(object state)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    NZDebug.Exception(e);
                }
            });
        }

        public void QueueOnMainThread(Action action)
        {
            if (action == null)
            {
                return;
            }
            lock (_lock)
            {
                _mainThreadQueue.Add(action);
            }
        }

        /// <summary>
        /// Runs every action queued so far, in the order queued. Actions queued while these run
        /// wait for the next call.
        /// </summary>
        public void RunQueuedActions()
        {
            List<Action> actions;
            lock (_lock)
            {
                if (_mainThreadQueue.Count == 0)
                {
                    return;
                }
                actions = _mainThreadQueue;
                _mainThreadQueue = new List<Action>();
            }

            foreach (Action action in actions)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    NZDebug.Exception(e);
                }
            }
        }

        internal void OnEnable(MonoBehaviour runner)
        {
            if (runner == null)
            {
                return;
            }
            _runner = runner;
            _pump = runner.StartCoroutine(Pump());
        }

        internal void OnDisable(MonoBehaviour runner)
        {
            if (runner == null || runner != _runner)
            {
                return;
            }
            if (_pump != null)
            {
                runner.StopCoroutine(_pump);
            }
            _pump = null;
            _runner = null;
        }

        private IEnumerator Pump()
        {
            while (true)
            {
                RunQueuedActions();
                yield return null;
            }
        }
    }
}
