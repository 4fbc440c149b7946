using System;
using System.IO;
using System.Runtime.CompilerServices;
using GameServerStandIn;
using UnityEngine.Internal;
using Xunit;

namespace Start.Tests
{
	// The start as its users run it: the player program opens the first scene against the server
	// stand-in and a new player goes through sign-in, the prologue and account creation to Playing.
	// Its own test process, since the player quits the game at its end as the real one does.
	public class StartTests
	{
		static string Repo([CallerFilePath] string thisFile = "")
		{
			return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(thisFile), "..", ".."));
		}

		[Fact]
		public void NewPlayerReachesPlayingFromTheFirstScene()
		{
			EngineLoop.Reset();
			Assert.NotNull(typeof(RsUIRootSplash).Assembly);     // the game's assembly loaded, for the player's look-ups by name
			AssetFiles.AddRoot(Path.Combine(Repo(), "Resources"));
			string data = Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid().ToString("N"));
			string commands = data + ".txt";
			File.WriteAllLines(commands, new[]
			{
				"wait 10",
				"click MainLogin/Camera/Window_LoginMain(Clone)/Button_Welvevio",
				"wait 12",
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
				"show",
				"quit",
			});
			GameServer server = GameServer.Start(0);
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			try
			{
				Console.SetOut(output);
				Console.SetError(output);
				GamePlayer.Program.Main(new[] { "--server", "127.0.0.1:" + server.Port, "--data", data, "--commands", commands });
			}
			finally
			{
				Console.SetOut(console);
				server.Stop();
				EngineLoop.Reset();
			}
			string text = output.ToString();
			Assert.Contains("-> Prologue_AfterCreateAccount", text);
			Assert.Contains("PlayingTutorial -> Playing", text);
			Assert.Contains("Window_RoomTop(Clone)/Title  \"My Home\"", text);
		}
	}
}
