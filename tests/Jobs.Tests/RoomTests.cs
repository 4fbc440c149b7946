using Xunit;

namespace Jobs.Tests
{
	[Collection("Game")]
	public class RoomTests
	{
		const string Hud = "UI_Main(Clone)/HudCamera/";
		const string Slot = Hud + "Window_RoomBottomEdit(Clone)/Scroll/UseNode/InventorySlot(Clone)";
		readonly GameFixture m_Game;

		public RoomTests(GameFixture game) { m_Game = game; }

		// edit mode from the HUD: a piece dragged out of the edit bag stands on the field with the circle menu;
		// cancelling it and finishing the edit brings back the home screen
		[Fact]
		public void PlacesAPieceFromTheBagOnTheField()
		{
			string text = m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_Edit", "wait 1",
				"drag " + Slot + " 0 400", "wait 0.5", "show MainRoom/ObjectManager/obj_sofa", "show " + Hud + "Window_ObjectCircleUI(Clone)",
				"click " + Hud + "Window_ObjectCircleUI(Clone)/Button_Cancel", "wait 0.5",
				"click " + Hud + "Window_RoomBottomEdit(Clone)/Button_Complete", "wait 1", "show " + Hud);
			Assert.Contains("MainRoom/ObjectManager/obj_sofa  [click]", text);
			Assert.Contains("Window_ObjectCircleUI(Clone)/Button_Keep  \"Store\"  [click]", text);
			Assert.Contains("Window_MainMenu(Clone)/Button_Edit  \"Edit\"  [click]", text);
		}
	}
}
