using Xunit;

namespace Jobs.Tests
{
	[Collection("Game")]
	public class PetTests
	{
		const string Hud = "UI_Main(Clone)/HudCamera/";
		const string House = Hud + "Window_PetHouse(Clone)/";
		const string Ready = Hud + "Window_PetReady(Clone)/";
		const string MsgBox = "UI_Common(Clone)/MessageBoxPool/Window_MessageBox/";

		readonly GameFixture m_Game;

		public PetTests(GameFixture game) { m_Game = game; }

		[Fact]
		public void ThePetHouseListsItsSlotsAndTheNestIsInTheRoom()
		{
			string text = m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_Pet", "wait 1", "show " + House + "Scroll",
				"click " + House + "Button_Close", "wait 1", "show MainRoom/ObjectManager/obj_petnest");
			Assert.Contains(House + "Scroll/UseNode/PetHouseSlot(Clone)/Empty", text);
			Assert.Contains("MainRoom/ObjectManager/obj_petnest  [click]", text);
		}

		[Fact]
		public void TouchingTheNestListsTheTreats()
		{
			string text = m_Game.Run("touch MainRoom/ObjectManager/obj_petnest", "wait 1", "show " + Ready + "Scroll", "click " + Ready + "Button_Close", "wait 1", "show " + Ready);
			Assert.Contains(Ready + "Scroll/UseNode/PetFoodSlot(Clone)/Count  \"3\"", text);
			Assert.Contains("no active object " + Ready, text);
		}

		[Fact]
		public void EvolvingWithoutAPetAtItsTopLevelIsRefused()
		{
			string text = m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_Pet", "wait 1", "click " + House + "Button_Evolution", "wait 1",
				"show " + MsgBox + "Message", "click " + MsgBox + "Type1/Button_Ok", "click " + House + "Button_Close", "wait 1");
			Assert.Contains("Message  \"レベルが最大のペットだけが進化できます。\"", text);
			Assert.DoesNotContain("Window_PetEvolutionReady", text);
		}
	}
}
