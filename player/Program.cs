// The player: opens the first scene, knows which start script each scene holds, runs frames paced to the clock,
// and carries out typed commands (touches on NGUI widgets, showing what is on screen, waiting).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.Internal;
using UnityEngine.SceneManagement;

namespace GamePlayer
{
	public static class Program
	{
		// the scenes of the build and the script each one holds (the first scene holds the splash)
		static readonly string[][] Scenes =
		{
			new[] { "MainPatch", "RsUIRootSplash" },
			new[] { "MainLogin", "RsStartLogin" },
			new[] { "MainPrologue", "RsStartPrologue" },
			new[] { "MainRoom", "RsStartRoom" },
		};

		static Settings s_Settings;
		static readonly Stopwatch s_Clock = Stopwatch.StartNew();
		static double s_LastFrame;
		static StatusWatch s_Status;

		public static int Main(string[] args)
		{
			int rc = Start(args);
			if (rc != 0)
				return rc;
			BlockingCollection<string> commands = StartReader();
			Commands runner = NewCommands(Console.Out);
			while (!EngineLoop.QuitRequested)
			{
				string line;
				if (commands.TryTake(out line))
				{
					if (line == null)
						break;                                          // end of input
					if (!RunLine(runner, line, Console.Out))
						break;
				}
				Frame();
			}
			Stop();
			return 0;
		}

		// the settings, the first scene and its first frame; not 0: the exit code (bad arguments)
		public static int Start(string[] args)
		{
			try
			{
				s_Settings = Settings.Parse(args);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e.Message);
				Console.Error.WriteLine(Settings.Usage);
				return 2;
			}
			if (s_Settings.DataFolder != null)
				Application.DataRoot = s_Settings.DataFolder;
			ServerSetting.Apply(s_Settings);
			if (s_Settings.Patch)
				PatchSetting.Apply();
			RegisterScenes();
			s_Status = new StatusWatch(Console.Out);
			Console.WriteLine("player: data " + Application.DataRoot + ", server " + s_Settings.Server + ":" + (s_Settings.Port > 0 ? s_Settings.Port : ServerSetting.DefaultPort) + ", first scene " + s_Settings.FirstScene);

			SceneManager.LoadScene(s_Settings.FirstScene);
			Frame();
			return 0;
		}

		// the game's status as last printed (null before the status manager exists)
		public static string Status { get { return s_Status == null ? null : s_Status.Current; } }

		public static Commands NewCommands(TextWriter output)
		{
			return new Commands(s_Settings, Frame, output);
		}

		// one typed command, echoed; false: quit
		public static bool RunLine(Commands runner, string line, TextWriter output)
		{
			if (s_Settings.Echo)
				output.WriteLine("> " + line);
			return runner.Run(line);
		}

		public static void Stop()
		{
			EngineLoop.Shutdown();
			PlayerPrefs.Save();
		}

		static void RegisterScenes()
		{
			foreach (string[] scene in Scenes)
			{
				string sceneName = scene[0], script = scene[1];
				SceneBuilders.Register(sceneName, () => BuildScene(sceneName, script));
			}
		}

		// a scene's objects: the prefab Resources/Scenes/<name> when one is shipped, else one object holding the start script
		static void BuildScene(string sceneName, string script)
		{
			GameObject prefab = Resources.Load<GameObject>("Scenes/" + sceneName);
			if (prefab != null)
			{
				GameObject go = UnityEngine.Object.Instantiate(prefab);
				go.name = prefab.name;
				return;
			}
			Type t = TypeFinder.Find(script);
			if (t == null || !typeof(Component).IsAssignableFrom(t))
			{
				Debug.LogError("scene " + sceneName + ": the script " + script + " is not in the build");
				return;
			}
			new GameObject(script).AddComponent(t);
		}

		// one frame, paced to the frame rate
		public static void Frame()
		{
			int fps = s_Settings.FrameRate > 0 ? s_Settings.FrameRate : Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;
			double frame = 1.0 / fps;
			double now = s_Clock.Elapsed.TotalSeconds;
			double wait = frame - (now - s_LastFrame);
			if (wait > 0)
				Thread.Sleep(TimeSpan.FromSeconds(wait));
			now = s_Clock.Elapsed.TotalSeconds;
			float dt = s_LastFrame == 0 ? (float)frame : (float)(now - s_LastFrame);
			s_LastFrame = now;
			EngineLoop.Tick(dt);
			s_Status.Check();
		}

		// lines from the command file or stdin; null marks the end
		static BlockingCollection<string> StartReader()
		{
			BlockingCollection<string> queue = new BlockingCollection<string>();
			TextReader reader = s_Settings.CommandFile != null ? new StreamReader(s_Settings.CommandFile) : Console.In;
			Thread t = new Thread(() =>
			{
				try
				{
					string line;
					while ((line = reader.ReadLine()) != null)
					{
						line = line.Trim();
						if (line.Length > 0 && !line.StartsWith("#"))
							queue.Add(line);
					}
				}
				catch (IOException)
				{
				}
				queue.Add(null);
			});
			t.IsBackground = true;
			t.Start();
			return queue;
		}
	}
}
