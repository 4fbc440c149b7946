// Stand-in for the Unity engine (UnityEngine.Application, RuntimePlatform, NetworkReachability, SystemLanguage):
// the player's paths live under a data folder (env UNITY_PLAYER_DATA, default ./.playerdata); log events; quitting.
using System;
using System.Diagnostics;
using System.IO;
using System.Net.NetworkInformation;
using UnityEngine.Internal;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16,
		WebGLPlayer = 17
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
		Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown,
		Hungarian = 18
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		static string s_DataRoot;

		// the folder that holds everything the player keeps (PlayerPrefs, persistent data, cache)
		public static string DataRoot
		{
			get
			{
				if (s_DataRoot == null)
				{
					string env = Environment.GetEnvironmentVariable("UNITY_PLAYER_DATA");
					s_DataRoot = Path.GetFullPath(string.IsNullOrEmpty(env) ? ".playerdata" : env);
				}
				return s_DataRoot;
			}
			set { s_DataRoot = value == null ? null : Path.GetFullPath(value); }
		}

		static string Dir(string sub)
		{
			string p = Path.Combine(DataRoot, sub);
			Directory.CreateDirectory(p);
			return p;
		}

		public static string persistentDataPath { get { return Dir("persistent"); } }
		public static string temporaryCachePath { get { return Dir("cache"); } }
		public static string dataPath { get { return Dir("data"); } }
		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }

		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
		public static bool isFocused { get; internal set; } = true;

		// env UNITY_PLATFORM (Android, IPhonePlayer, LinuxPlayer, ...) picks the platform the scripts see; default LinuxPlayer
		public static RuntimePlatform platform { get; set; } = ParsePlatform(Environment.GetEnvironmentVariable("UNITY_PLATFORM"));

		static RuntimePlatform ParsePlatform(string s)
		{
			RuntimePlatform p;
			return Enum.TryParse(s ?? "", true, out p) ? p : RuntimePlatform.LinuxPlayer;
		}

		public static string version { get; set; } = "1.0.0";
		public static string identifier { get; set; } = "com.game.client";
		public static string bundleIdentifier { get { return identifier; } }
		public static string productName { get; set; } = "Game";
		public static string companyName { get; set; } = "";
		public static string unityVersion { get { return "2018.4.0f1"; } }
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }
		/// <summary>
		/// In this stub Korean is a fixed default that code may overwrite; in Unity, systemLanguage
		/// is read-only and reports the operating system's language.
		/// </summary>
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.Korean;
		public static string loadedLevelName { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }
		public static int loadedLevel { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex; } }

		// there is no engine licence here: the game sees a build without one
		public static bool HasProLicense() { return false; }

		public static NetworkReachability internetReachability
		{
			get
			{
				if (Device.Reachability.HasValue)
					return Device.Reachability.Value;
				try
				{
					return NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
				}
				catch (Exception)
				{
					return NetworkReachability.ReachableViaLocalAreaNetwork;
				}
			}
		}

		public static event LogCallback logMessageReceived;
		public static event LogCallback logMessageReceivedThreaded;

		[ThreadStatic] static bool s_InDispatch;

		internal static void Dispatch(string condition, string stackTrace, LogType type)
		{
			if (s_InDispatch) return;
			s_InDispatch = true;
			try
			{
				LogCallback a = logMessageReceivedThreaded, b = logMessageReceived;
				if (a != null) a(condition, stackTrace, type);
				if (b != null) b(condition, stackTrace, type);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("[Exception] in log callback: " + e.Message);
			}
			finally
			{
				s_InDispatch = false;
			}
		}

		public static void OpenURL(string url)
		{
			// This stub only logs the URL; Unity opens it with the system's handler, such as the
			// web browser.
			Debug.Log("Application.OpenURL: " + url);
		}

		public static void Quit()
		{
			EngineLoop.RequestQuit();
		}

		public static void Quit(int exitCode)
		{
			// This stub ignores the exit code; in Unity it becomes the player process's exit code
			// on platforms that support it.
			EngineLoop.RequestQuit();
		}

		[Obsolete("use SceneManager.LoadScene")]
		public static void LoadLevel(string name) { UnityEngine.SceneManagement.SceneManager.LoadScene(name); }

		[Obsolete("use SceneManager.LoadSceneAsync")]
		public static AsyncOperation LoadLevelAsync(string name) { return UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(name); }
	}

	namespace Internal
	{
		// the device's state as the player (or a test) sets it
		public static class Device
		{
			// the network the device reports (null: asks the machine)
			public static NetworkReachability? Reachability;
		}
	}
}
