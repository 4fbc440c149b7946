/*
 * Provides a process-wide logger that static methods reach through one shared instance built by
 * NZSingleton. The static constructor runs before any of these methods. It stores
 * Application.isEditor in useUnityLog and picks the prefix and format strings once: in the editor,
 * the prefixes and the Verbose and Debug formats carry rich-text color tags and Unity's log
 * callback is hooked; elsewhere plain text is used. Each message then goes either to
 * UnityEngine.Debug or through System_Log to AddBufferedLog, depending on useUnityLog. Verbose,
 * Debug and Error are filtered by logLevel, while Warning and Exception are not.
 */
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using Valrinor.SDK;

namespace Valrinor.Common
{
    public class NZDebug : NZSingleton<NZDebug>
    {
        private const int MAX_LINES = 200;

        /// <summary>
        /// Chooses the output path for every static log method: true sends to UnityEngine.Debug,
        /// false to System_Log. The static constructor replaces this initial value with
        /// Application.isEditor.
        /// </summary>
        public bool useUnityLog = true;
        
        /// <summary>
        /// Runs once, before the first static member access; reading NZDebug.Instance here builds
        /// the singleton, whose constructor sets the level to None. The callback is registered only
        /// in the editor, so outside it Unity's own log messages never reach AddBufferedLog.
        /// </summary>
        static NZDebug()
        {
            NZDebug.Instance.useUnityLog = Application.isEditor;
            if (NZDebug.Instance.useUnityLog)
            {
                Application.logMessageReceived += NZDebug.Instance.__UnityLogCallback;
                __prefixEnter = "<color=cyon>[ENTER]</color> ";
                __prefixLeave = "<color=cyon>[LEAVE]</color> ";
                __prefixCallback = "<color=cyon>[CALLBACK]</color> ";
                __fmtVerbose = "<color=green>[{0}][VERBOSE][{1}]</color> {2}";
                __fmtDebug = "<color=yellow>[{0}][DEBUG][{1}]</color> {2}";
                // Error and Warning formats have no color tag in either branch; Unity marks those
                // through LogError and LogWarning.
                __fmtError = "[{0}][ERROR][{1}] {2}";
                __fmtWarning = "[{0}][WARNING][{1}] {2}";
            }
            else
            {
                __prefixEnter = "[ENTER] ";
                __prefixLeave = "[LEAVE] ";
                __prefixCallback = "[CALLBACK] ";
                __fmtVerbose = "[{0}][VERBOSE][{1}] {2}";
                __fmtDebug = "[{0}][DEBUG][{1}] {2}";
                __fmtError = "[{0}][ERROR][{1}] {2}";
                __fmtWarning = "[{0}][WARNING][{1}] {2}";
            }
        }

        public NZDebug()
        {
            // Starts at None, so what gets logged before logLevel is set depends on where None
            // sits in the NZDebugLevel ordering used by the comparisons below.
            _level = NZConfiguration.NZDebugLevel.None;
            _sync = new object();
        }

        /// <summary>
        /// Reads and writes of _level are locked on _sync so logLevel can be changed from another
        /// thread; the other fields are not covered by this lock.
        /// </summary>
        private NZConfiguration.NZDebugLevel level
        {
            get { lock(_sync) { return _level; } }
            set { lock(_sync) { _level = value; } }
        }

        private void AddBufferedLog(string log)
        {
        }

        /// <summary>
        /// Fed by Application.logMessageReceived in the editor: the message text is always passed
        /// on, and the stack trace only for types other than LogType.Log, such as warnings, errors
        /// and exceptions.
        /// </summary>
        private void __UnityLogCallback(string condition, string stackTrace, LogType type)
        {
            AddBufferedLog(condition);
            if (type != LogType.Log)
                AddBufferedLog(stackTrace);
        }

        private void Unity_Log(string log)
        {
            UnityEngine.Debug.Log(log);
        }

        private void Unity_LogWarning(string log)
        {
            UnityEngine.Debug.LogWarning(log);
        }

        private void Unity_LogError(string log)
        {
            UnityEngine.Debug.LogError(log);
        }

        private void Unity_LogException(Exception e)
        {
            UnityEngine.Debug.LogException(e);
        }

        private void System_Log(string log)
        {
            AddBufferedLog(log);
        }

        /// <summary>
        /// Warnings take the same path as plain logs, with no stack trace.
        /// </summary>
        private void System_LogWarning(string log)
        {
            System_Log(log);
        }

        /// <summary>
        /// On the non-Unity path an error is followed by its call stack. PrintStackTrace(3) skips
        /// PrintStackTrace, System_LogError and Error, so the first frame printed is the code that
        /// called NZDebug.Error. If writing fails, the exception text and a full stack starting at
        /// frame 0 are written instead.
        /// </summary>
        private void System_LogError(string log)
        {
            try
            {
                System_Log(log);
                PrintStackTrace(3);
            }
            catch (Exception e)
            {
                System_Log(e.ToString());
                PrintStackTrace(0);
            }
        }

        /// <summary>
        /// e.ToString() already holds the exception's own stack trace, so no extra trace is printed
        /// unless that write throws.
        /// </summary>
        private void System_LogException(Exception e)
        {
            try
            {
                System_Log(e.ToString());
            }
            catch (Exception e2)
            {
                System_Log(e2.ToString());
                PrintStackTrace(0);
            }
        }

        /// <summary>
        /// Each frame becomes one line, such as "     at Void Foo() in Bar.cs:42"; file and line
        /// appear only when debug symbols are available, since the trace is created with file info
        /// requested.
        /// </summary>
        private void PrintStackTrace(int skipFrames)
        {
            StackTrace stackTrace = new StackTrace(skipFrames, true);
            string prefix = "    ";
            for (int i = 0; i < stackTrace.FrameCount; ++i)
            {
                StackFrame frame = stackTrace.GetFrame(i);
                System_Log(string.Format(prefix + " at {0} in {1}:{2}", frame.GetMethod(), frame.GetFileName(), frame.GetFileLineNumber()));
            }
        }

        /// <summary>
        /// Public gate for Verbose, Debug and Error; it goes through the locked private level
        /// property on the shared instance.
        /// </summary>
        public static NZConfiguration.NZDebugLevel logLevel
        {
            get { return NZDebug.Instance.level; }
            set { NZDebug.Instance.level = value; }
        }

        /// <summary>
        /// Enter, Leave and Callback are Verbose messages with a fixed prefix; the two-argument
        /// forms join the method name and the message with " - " before the prefix is added.
        /// </summary>
        public static void Enter(string method)
        {
            Verbose(__prefixEnter + method);
        }

        public static void Enter(string method, string messages)
        {
            NZDebug.Enter(method + " - " + messages);
        }

        public static void Leave(string method)
        {
            NZDebug.Verbose(__prefixLeave + method);
        }

        public static void Leave(string method, string messages)
        {
            NZDebug.Leave(method + " - " + messages);
        }

        public static void Callback(string method)
        {
            NZDebug.Verbose(__prefixCallback + method);
        }

        public static void Callback(string method, string messages)
        {
            NZDebug.Callback(method + " - " + messages);
        }

        public static void Verbose(string log)
        {
            // A message passes when the configured level is less than or equal to its own level,
            // so a lower setting lets more through; the format arguments are the local time, the
            // managed thread id and the text.
            if (logLevel <= NZConfiguration.NZDebugLevel.Verbose)
            {
                if (NZDebug.Instance.useUnityLog)
                    NZDebug.Instance.Unity_Log(string.Format(__fmtVerbose, DateTime.Now, Thread.CurrentThread.ManagedThreadId, log));
                else
                    NZDebug.Instance.System_Log(string.Format(__fmtVerbose, DateTime.Now, Thread.CurrentThread.ManagedThreadId, log));
            }
        }

        public static void Debug(string log)
        {
            if (logLevel <= NZConfiguration.NZDebugLevel.Debug)
            {
                if (NZDebug.Instance.useUnityLog)
                    NZDebug.Instance.Unity_Log(string.Format(__fmtDebug, DateTime.Now, Thread.CurrentThread.ManagedThreadId, log));
                else
                    NZDebug.Instance.System_Log(string.Format(__fmtDebug, DateTime.Now, Thread.CurrentThread.ManagedThreadId, log));
            }
        }

        public static void Error(string log)
        {
            if (logLevel <= NZConfiguration.NZDebugLevel.Error)
            {
                if (NZDebug.Instance.useUnityLog)
                    NZDebug.Instance.Unity_LogError(string.Format(__fmtError, DateTime.Now, Thread.CurrentThread.ManagedThreadId, log));
                else
                    NZDebug.Instance.System_LogError(string.Format(__fmtError, DateTime.Now, Thread.CurrentThread.ManagedThreadId, log));
            }
        }

        /// <summary>
        /// Not filtered by logLevel, unlike Verbose, Debug and Error.
        /// </summary>
        public static void Warning(string log)
        {
            if (NZDebug.Instance.useUnityLog)
                NZDebug.Instance.Unity_LogWarning(string.Format(__fmtWarning, DateTime.Now, Thread.CurrentThread.ManagedThreadId, log));
            else
                NZDebug.Instance.System_LogWarning(string.Format(__fmtWarning, DateTime.Now, Thread.CurrentThread.ManagedThreadId, log));
        }

        /// <summary>
        /// Also unfiltered; on the Unity path the exception goes to Debug.LogException with its own
        /// stack.
        /// </summary>
        public static void Exception(Exception e)
        {
            if (NZDebug.Instance.useUnityLog)
                NZDebug.Instance.Unity_LogException(e);
            else
                NZDebug.Instance.System_LogException(e);
        }
        
        

        /// <summary>
        /// A null or empty path returns at once; any other path only writes a warning, and no file
        /// is written.
        /// </summary>
        public static void SaveBufferedLogs(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
                return;
            
            Warning("log buffereing disabled");
        }

        private NZConfiguration.NZDebugLevel _level;
        private object _sync;

        private static string __prefixEnter;
        private static string __prefixLeave;
        private static string __prefixCallback;
        private static string __fmtVerbose;
        private static string __fmtDebug;
        private static string __fmtError;
        private static string __fmtWarning;
    }
}
