/*
 * Gives the fixed command script GameFixture uses to take a fresh account through login, prologue,
 * account creation and the first tutorial steps. Each line is a "wait", a "click" on a scene path,
 * or a "type" into an input.
 */
namespace Jobs.Tests
{
	// A new player's typed commands from the first scene to Playing (account, tutorial), for all test projects
	public sealed partial class GameFixture
	{
		/// <summary>
		/// Only the nickname changes between calls. It follows the input's path after a space on
		/// the type line.
		/// </summary>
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
	}
}
