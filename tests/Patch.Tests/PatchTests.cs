using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using GameServerStandIn;
using UnityEngine;
using UnityEngine.Internal;
using Xunit;

namespace Patch.Tests
{
	// Patching at the start (player --patch on Android): the CDN folder is made by data/cdn/make-cdn.py
	// and served by the server stand-in. The two tests run side by side: the first in this process,
	// the second as a player process of its own.
	static class Cdn
	{
		public static string Repo([CallerFilePath] string thisFile = "")
		{
			return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(thisFile), "..", ".."));
		}

		public static string Temp(string name)
		{
			return Path.Combine(Path.GetTempPath(), name + "-" + Guid.NewGuid().ToString("N"));
		}

		public static GameServer Start(string folder, params string[] scriptArgs)
		{
			ProcessStartInfo make = new ProcessStartInfo("python3") { WorkingDirectory = Repo() };
			foreach (string a in new[] { "data/cdn/make-cdn.py", "Resources", folder })
				make.ArgumentList.Add(a);
			foreach (string a in scriptArgs)
				make.ArgumentList.Add(a);
			using (Process p = Process.Start(make))
			{
				p.WaitForExit();
				Assert.Equal(0, p.ExitCode);
			}
			GameServer server = GameServer.Start(0);
			server.CdnFolder = folder;
			return server;
		}
	}

	public class PatchTests
	{
		[Fact]
		public void NewPlayerAcceptsThePatchAndPlaysFromTheDownloadedBundles()
		{
			EngineLoop.Reset();
			Assert.NotNull(typeof(RsPatcher).Assembly);
			AssetFiles.AddRoot(Path.Combine(Cdn.Repo(), "Resources"));
			string data = Cdn.Temp("patch"), commands = data + ".txt";
			File.WriteAllLines(commands, new[]
			{
				"wait 10",
				"click MainLogin/Camera/Window_LoginMain(Clone)/Button_Welvevio",
				"wait 3",
				"show UI_Common(Clone)/MessageBoxPool",
				"click UI_Common(Clone)/MessageBoxPool/Window_MessageBox/Type1/Button_Ok",
				"wait 8",
				"click PrologueManager(Clone)/UICamera/Window_Prologue(Clone)/Button_Skip",
				"wait 2",
				"click UI_Common(Clone)/MessageBoxPool/Window_MessageBox/Type1/Button_Ok",
				"wait 3",
				"type UI_Main(Clone)/HudCamera/Window_AccountCreate(Clone)/InputNickName Hana",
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
				"show UI_Main(Clone)",
				"quit",
			});
			GameServer server = Cdn.Start(data + "-cdn");
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			RuntimePlatform platform = Application.platform;
			try
			{
				Application.platform = RuntimePlatform.Android;
				Console.SetOut(output);
				Console.SetError(output);
				GamePlayer.Program.Main(new[] { "--patch", "--server", "127.0.0.1:" + server.Port, "--data", data, "--commands", commands });
			}
			finally
			{
				Console.SetOut(console);
				Application.platform = platform;
				server.Stop();
				EngineLoop.Reset();
			}
			string text = output.ToString();
			Assert.Contains("Window_MessageBox/Message  \"追加データ", text);
			Assert.True(File.Exists(Path.Combine(data, "persistent", "ui")), text);
			Assert.Contains("PlayingTutorial -> Playing", text);
			Assert.Contains("Window_RoomTop(Clone)/Title  \"My Home\"", text);
		}
	}

	public class MissingBundleTests
	{
		[Fact]
		public void ABundleMissingOnTheCdnGetsTheDownloadFailedMessage()
		{
			string data = Cdn.Temp("patch-missing"), commands = data + ".txt";
			File.WriteAllLines(commands, new[]
			{
				"wait 10",
				"click MainLogin/Camera/Window_LoginMain(Clone)/Button_Welvevio",
				"wait 3",
				"click UI_Common(Clone)/MessageBoxPool/Window_MessageBox/Type1/Button_Ok",
				"wait 2",
				"show UI_Common(Clone)/MessageBoxPool",
				"quit",
			});
			GameServer server = Cdn.Start(data + "-cdn", "--without", "ui");
			string text;
			try
			{
				ProcessStartInfo start = new ProcessStartInfo("dotnet") { WorkingDirectory = Cdn.Repo(), RedirectStandardOutput = true, RedirectStandardError = true };
				start.Environment["UNITY_PLATFORM"] = "Android";
				foreach (string a in new[] { typeof(GamePlayer.Program).Assembly.Location, "--patch", "--server", "127.0.0.1:" + server.Port, "--data", data, "--commands", commands })
					start.ArgumentList.Add(a);
				using (Process p = Process.Start(start))
				{
					System.Threading.Tasks.Task<string> errors = p.StandardError.ReadToEndAsync();
					text = p.StandardOutput.ReadToEnd() + errors.Result;
					p.WaitForExit();
				}
			}
			finally
			{
				server.Stop();
			}
			Assert.Contains("Window_MessageBox/Message  \"ダウンロードに失敗しました。再試行しますか？\"", text);
			Assert.False(File.Exists(Path.Combine(data, "persistent", "ui")), text);
		}
	}
}
