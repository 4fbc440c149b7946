using System.Linq;
using GameServerStandIn;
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

		// edit mode from the HUD: the sofa dragged out of the edit bag onto the room, OK, Done:
		// the server keeps it on its tile and takes it from the bag; the home screen comes back
		[Fact]
		public void PlacesAPieceFromTheBagInTheRoom()
		{
			string text = m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_Edit", "wait 1",
				"drag " + Slot + " -80 -230", "wait 0.5", "show " + Hud + "Window_ObjectCircleUI(Clone)",
				"click " + Hud + "Window_ObjectCircleUI(Clone)/Button_Confirm", "wait 0.5",
				"click " + Hud + "Window_RoomBottomEdit(Clone)/Button_Complete", "wait 1.5", "show MainRoom/ObjectManager", "show " + Hud, "show UI_Common(Clone)");
			Assert.Contains("Window_ObjectCircleUI(Clone)/Button_Keep  \"Store\"  [click]", text);
			Assert.Contains("MainRoom/ObjectManager/obj_sofa  [click]", text);
			Assert.Contains("Window_MainMenu(Clone)/Button_Edit  \"Edit\"  [click]", text);
			Assert.DoesNotContain("Window_PacketWait", text);
			PlayerRecord hana = m_Game.Server.Players().First(p => p.Nickname == "Hana");
			Assert.Contains(hana.FieldObjects.Values, o => (int)o["itemId"] == 15001 && (int)o["posX"] == 4 && (int)o["posY"] == 6);
			Assert.False(hana.StackItems.ContainsKey(15001));
		}
	}
}
