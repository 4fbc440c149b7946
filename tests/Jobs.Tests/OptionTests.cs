/*
 * Opens the options window, turns push off and checks the notice and the toggle's [off] marker,
 * opens and closes the cheat console and the console log, presses the notice button, then clicks
 * push once more and closes the window, so push is on again for the next tests.
 */
using Xunit;

namespace Jobs.Tests
{
	/// <summary>
	/// Shares the one game fixture with the other "Game" classes.
	/// </summary>
	[Collection("Game")]
	public class OptionTests
	{
		const string Hud = "UI_Main(Clone)/HudCamera/";
		const string Option = Hud + "Window_GameOption(Clone)/";
		readonly GameFixture m_Game;

		public OptionTests(GameFixture game) { m_Game = game; }

		// push turned off shows its notice; the cheat console shows the build, the console log opens; the notices' address is opened; push back on
		[Fact]
		public void PushTurnedOffShowsItsNoticeAndTheToolsOpen()
		{
			// The notify message is printed straight after the toggle click, while the notice is
			// still up.
			string text = m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_Option", "wait 1", "click " + Option + "Toggle_Push",
				"show UI_Common(Clone)/Camera/Window_CommonNotify(Clone)/Message", "show " + Option + "Toggle_Push",
				"click " + Option + "Button_Cheat", "wait 0.5", "show " + Hud + "Window_CheatConsole(Clone)/Build",
				"click " + Hud + "Window_CheatConsole(Clone)/Button_Close", "click " + Option + "Button_ConsoleLog", "wait 0.5",
				"show " + Hud + "Window_ConsoleLog(Clone)/Title", "click " + Hud + "Window_ConsoleLog(Clone)/Button_Close",
				"click " + Option + "Button_Notice", "click " + Option + "Toggle_Push", "click " + Option + "Button_Close", "wait 1");
			Assert.Contains("Window_CommonNotify(Clone)/Message  \"プッシュ通知OFF\"", text);
			Assert.Contains("Toggle_Push  \"Push\"  [click]  [off]", text);
			Assert.Contains("Window_CheatConsole(Clone)/Build  \"Build Version : ", text);
			Assert.Contains("Window_ConsoleLog(Clone)/Title  \"Log\"", text);
			// Only the start of the opened address is checked, as logged by the URL-opening call.
			Assert.Contains("Application.OpenURL: http", text);
		}
	}
}
