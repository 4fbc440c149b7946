using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using GameServerStandIn;
using UnityEngine.Internal;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Jobs.Tests
{
	// before each test of the collection: the home screen, as the last test may have left it otherwise
	public sealed class HomeFirstAttribute : Xunit.Sdk.BeforeAfterTestAttribute
	{
		public override void Before(MethodInfo test) { GameFixture.Current.Home(); }
	}

	[HomeFirst]
	[CollectionDefinition("Game")]
	public class GameCollection : ICollectionFixture<GameFixture>
	{
	}

	// One started game for all job tests of the process: the server stand-in and the player in-process,
	// a new player ("Hana") taken to Playing; tests run typed commands in it and leave the home screen as they found it.
	public sealed class GameFixture : IDisposable
	{
		readonly StringBuilder m_Log = new StringBuilder();
		readonly TextWriter m_Out, m_Console, m_ConsoleError;
		readonly string m_Temp = Path.Combine(Path.GetTempPath(), "jobs-" + Guid.NewGuid().ToString("N"));
		readonly GamePlayer.Commands m_Runner;

		public GameServer Server { get; }
		public int Port { get { return Server.Port; } }

		public static readonly string Repo = RepoOf();

		static string RepoOf([CallerFilePath] string thisFile = "")
		{
			return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(thisFile), "..", ".."));
		}

		public static string[] NewPlayerSession(string nickname)
		{
			return new[]
			{
				"wait 10",
				"click MainLogin/Camera/Window_LoginMain(Clone)/Button_Welvevio",
				"wait 12",
				"click PrologueManager(Clone)/UICamera/Window_Prologue(Clone)/Button_Skip",
				"wait 2",
				"click UI_Common(Clone)/MessageBoxPool/Window_MessageBox/Type1/Button_Ok",
				"wait 3",
				"type UI_Main(Clone)/HudCamera/Window_AccountCreate(Clone)/InputNickName " + nickname,
				"click UI_Main(Clone)/HudCamera/Window_AccountCreate(Clone)/Button_Create",
				"wait 3",
				"click UI_Common(Clone)/MessageBoxPool/Window_MessageBox/Type1/Button_Ok",
				"wait 10",
				"click UI_Main(Clone)/HudCamera/Window_MainMenu(Clone)/Button_Bag",
				"wait 2",
				"click UI_Main(Clone)/HudCamera/Window_Inventory(Clone)/Button_Close",
				"wait 3",
				"click UI_Main(Clone)/HudCamera/Window_TutorialReward(Clone)/Buttons/Button_Ok",
				"wait 5",
			};
		}

		public static GameFixture Current { get; private set; }

		public GameFixture()
		{
			Current = this;
			EngineLoop.Reset();
			Assert.NotNull(typeof(RsUIRootSplash).Assembly);     // the game's assembly loaded, for the player's look-ups by name
			AssetFiles.AddRoot(Path.Combine(Repo, "Resources"));
			Directory.CreateDirectory(m_Temp);
			m_Console = Console.Out;
			m_ConsoleError = Console.Error;
			m_Out = TextWriter.Synchronized(new StringWriter(m_Log));
			Console.SetOut(m_Out);
			Console.SetError(m_Out);
			Server = GameServer.Start(0);
			if (GamePlayer.Program.Start(new[] { "--server", "127.0.0.1:" + Port, "--data", Path.Combine(m_Temp, "hana") }) != 0)
				throw new InvalidOperationException("the player did not start:\n" + Text(0));
			m_Runner = GamePlayer.Program.NewCommands(m_Out);
			string[] session = NewPlayerSession("Hana");
			Run(session[..^1]);
			Stopwatch sw = Stopwatch.StartNew();
			while (GamePlayer.Program.Status != "Playing" && sw.Elapsed.TotalSeconds < 60)
				GamePlayer.Program.Frame();
			Run("wait 1");
			if (GamePlayer.Program.Status != "Playing")
				throw new InvalidOperationException("the game did not reach Playing:\n" + Text(0));
		}

		// message boxes closed, the modes above the room ended, the camera back where the field started it
		public void Home()
		{
			bool changed = false;
			foreach (RsUIMessageBox box in new List<RsUIMessageBox>((IEnumerable<RsUIMessageBox>)RsUIGlobalCommon.Get.GetMsgBox()?.Values ?? new RsUIMessageBox[0]))
			{
				box.CloseMsgBox();
				changed = true;
			}
			for (int i = 0; i < 10 && RsUIMode.Current != RsUIMode.Default && RsUIMode.Current != eRsUIMode.None; i++, changed = true)
				RsUIMode.End(RsUIMode.Current);
			CameraCtrl.instance.transform.position = CameraCtrl.instance.startingPosition;
			if (changed)
				Run("wait 0.5");
		}

		// the typed commands one after the other, frames between them; what they printed and the game logged meanwhile
		public string Run(params string[] commands)
		{
			int start;
			lock (m_Out)
				start = m_Log.Length;
			foreach (string line in commands)
			{
				string verb = line.Trim().Split(' ')[0].ToLowerInvariant();
				if (verb == "quit" || verb == "exit")
					throw new ArgumentException("quit would end the one game of the test process");
				GamePlayer.Program.RunLine(m_Runner, line.Trim(), m_Out);
				GamePlayer.Program.Frame();
			}
			return Text(start);
		}

		string Text(int start)
		{
			lock (m_Out)
				return m_Log.ToString(start, m_Log.Length - start);
		}

		// a second player as its own process against the same server; a new data folder needs NewPlayerSession first
		public string RunSecondPlayer(string dataFolder, params string[] commands)
		{
			string data = Path.Combine(m_Temp, dataFolder);
			string file = Path.Combine(m_Temp, Guid.NewGuid().ToString("N") + ".txt");
			File.WriteAllLines(file, commands);
			File.AppendAllLines(file, new[] { "quit" });
			ProcessStartInfo psi = new ProcessStartInfo("dotnet") { WorkingDirectory = Repo, RedirectStandardOutput = true, RedirectStandardError = true };
			foreach (string a in new[] { Path.Combine(AppContext.BaseDirectory, "Player.dll"), "--server", "127.0.0.1:" + Port, "--data", data, "--commands", file })
				psi.ArgumentList.Add(a);
			using (Process p = Process.Start(psi))
			{
				Task<string> err = p.StandardError.ReadToEndAsync();
				Task<string> output = p.StandardOutput.ReadToEndAsync();
				if (!p.WaitForExit(180000))
				{
					p.Kill(true);
					p.WaitForExit();
				}
				return output.Result + err.Result;
			}
		}

		public void Dispose()
		{
			GamePlayer.Program.Stop();
			Server.Stop();
			EngineLoop.Reset();
			Console.SetOut(m_Console);
			Console.SetError(m_ConsoleError);
			try { Directory.Delete(m_Temp, true); } catch (IOException) { }
		}
	}
}
