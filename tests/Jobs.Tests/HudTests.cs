/*
 * Opens the bag from the home menu and closes it with its own close button, checking which windows
 * each step shows. The finally block ends the inventory mode directly if the close failed, so
 * later tests still start from the home screen.
 */
using System.Linq;
using Xunit;

namespace Jobs.Tests
{
	[Collection("Game")]
	public class HudTests
	{
		const string Hud = "UI_Main(Clone)/HudCamera/";
		readonly GameFixture m_Game;

		public HudTests(GameFixture game) { m_Game = game; }

		[Fact]
		public void BagButtonOpensTheInventoryAndItsCloseButtonBringsBackTheHud()
		{
			try
			{
				// Splitting on the echoed "> show" keeps only that show's output.
				string open = m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_Bag", "wait 1", "show " + Hud).Split("> show")[1];
				Assert.Contains(Hud + "Window_Inventory(Clone)", open);
				Assert.DoesNotContain(Hud + "Window_MainMenu(Clone)", open);

				// The close button is found from the shown output: the first clickable line under
				// the inventory window whose path contains Close, taking the path before the
				// double space.
				string close = open.Split('\n').Where(l => l.Contains("[click]")).Select(l => l.Split("  ")[0].Trim())
					.First(p => p.StartsWith(Hud + "Window_Inventory(Clone)/") && p.Contains("Close"));
				string back = m_Game.Run("click " + close, "wait 1", "show " + Hud).Split("> show")[1];
				Assert.Contains(Hud + "Window_MainMenu(Clone)/Button_Bag  \"Bag\"", back);
				Assert.DoesNotContain(Hud + "Window_Inventory(Clone)", back);
			}
			finally
			{
				// the home screen as the other tests expect it, even when the bag did not close
				if (RsUIMode.Current == eRsUIMode.Inventory)
				{
					// Ends the mode straight through RsUIMode, and the wait lets the game settle
					// before the next test.
					RsUIMode.End(eRsUIMode.Inventory);
					m_Game.Run("wait 1");
				}
			}
		}
	}
}
