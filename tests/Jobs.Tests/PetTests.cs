using Xunit;

namespace Jobs.Tests
{
	[Collection("Game")]
	public class PetTests
	{
		const string Hud = "UI_Main(Clone)/HudCamera/";
		const string House = Hud + "Window_PetHouse(Clone)/";
		const string MsgBox = "UI_Common(Clone)/MessageBoxPool/Window_MessageBox/";

		readonly GameFixture m_Game;

		public PetTests(GameFixture game) { m_Game = game; }

		// a treat dragged from the nest's list onto the taming target draws the puppy; Catch, then Take along: the pet house shows it
		[Fact]
		public void ACaughtPetIsInThePetHouse()
		{
			string text = m_Game.Run("touch MainRoom/ObjectManager/obj_petnest", "wait 1",
				"drag " + Hud + "Window_PetReady(Clone)/Scroll/UseNode/PetFoodSlot(Clone) 0 400 0.5", "wait 1",
				"click " + Hud + "Window_PetAction(Clone)/Button_Hit", "wait 1",
				"show " + Hud + "Window_PetCatchSuccess(Clone)/Name", "click " + Hud + "Window_PetCatchSuccess(Clone)/Button_Together", "wait 1",
				"click " + Hud + "Window_MainMenu(Clone)/Button_Pet", "wait 1", "show " + House + "EquipPet", "click " + House + "Button_Close", "wait 1");
			Assert.Contains("Window_PetCatchSuccess(Clone)/Name  \"こいぬ\"", text);
			Assert.Contains(House + "EquipPet/Name  \"こいぬ\"", text);
		}

		// the pet along is not at its top level (or there is none): evolving is refused with the code's message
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
