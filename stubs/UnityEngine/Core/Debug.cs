// Stand-in for the Unity engine (UnityEngine.Debug, LogType): log lines to the console (stderr) and to Application.logMessageReceived.
using System;

namespace UnityEngine
{
	public enum LogType
	{
		Error = 0,
		Assert = 1,
		Warning = 2,
		Log = 3,
		Exception = 4
	}

	public static partial class Debug
	{
		// the lowest kind written to the console: set by UNITY_LOG=log|warning|error|none (default log)
		static readonly int s_Level = ParseLevel(Environment.GetEnvironmentVariable("UNITY_LOG"));

		static int ParseLevel(string s)
		{
			switch ((s ?? "").ToLowerInvariant())
			{
				case "none": return 3;
				case "error": return 2;
				case "warning": return 1;
				default: return 0;
			}
		}

		static int Rank(LogType t)
		{
			switch (t)
			{
				case LogType.Log: return 0;
				case LogType.Warning: return 1;
				default: return 2;
			}
		}

		/// <summary>
		/// Always true in this stub. Unity returns true only in the Editor and in development
		/// builds, so code guarded by it runs here even where a release player would skip it.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }

		internal static void Write(LogType type, string message, string stackTrace)
		{
			if (Rank(type) >= s_Level)
			{
				string prefix = type == LogType.Log ? "" : "[" + type + "] ";
				Console.Error.WriteLine(prefix + message);
			}
			Application.Dispatch(message, stackTrace ?? "", type);
		}

		static string Str(object message) { return message == null ? "Null" : message.ToString(); }

		public static void Log(object message) { Write(LogType.Log, Str(message), null); }
		/// <summary>
		/// The context object is ignored here and in every overload below that takes one. In Unity
		/// it only links the console entry to that object in the Editor, so the logged text is the
		/// same.
		/// </summary>
		public static void Log(object message, Object context) { Write(LogType.Log, Str(message), null); }
		public static void LogWarning(object message) { Write(LogType.Warning, Str(message), null); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, Str(message), null); }
		public static void LogError(object message) { Write(LogType.Error, Str(message), null); }
		public static void LogError(object message, Object context) { Write(LogType.Error, Str(message), null); }
		public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args), null); }
		public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args), null); }
		public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args), null); }

		public static void LogException(Exception exception)
		{
			Write(LogType.Exception, exception == null ? "Null" : exception.GetType().Name + ": " + exception.Message, exception == null ? "" : exception.StackTrace);
			if (exception != null && Environment.GetEnvironmentVariable("UNITY_LOG_STACK") == "1")
				Console.Error.WriteLine(exception);
		}

		public static void LogException(Exception exception, Object context) { LogException(exception); }

		public static void Assert(bool condition)
		{
			if (!condition) Write(LogType.Assert, "Assertion failed", null);
		}

		public static void Assert(bool condition, object message)
		{
			if (!condition) Write(LogType.Assert, Str(message), null);
		}

		public static void Assert(bool condition, string message)
		{
			if (!condition) Write(LogType.Assert, message, null);
		}

		/// <summary>
		/// Does nothing in this stub, while Unity pauses the Editor.
		/// </summary>
		public static void Break() { }
	}
}
