using System.Linq;
using System.Text.Json.Nodes;
using GameServerStandIn;
using Xunit;

namespace Jobs.Tests
{
	[Collection("Game")]
	public class RoomTests
	{
		const string Hud = "UI_Main(Clone)/HudCamera/";
		const string Slot = Hud + "Window_RoomBottomEdit(Clone)/Scroll/UseNode/InventorySlot(Clone)";
		const string Circle = Hud + "Window_ObjectCircleUI(Clone)/";
		const string Balloon = "MainRoom/FieldBalloonPanel/UseNode/Button_OpenZone(Clone)";
		readonly GameFixture m_Game;

		public RoomTests(GameFixture game) { m_Game = game; }

		// edit mode from the HUD: the sofa and the lamp dragged out of the edit bag onto the room, Done; in a second edit
		// the lamp picked up and dragged a tile on, the sofa stored, Done: the server keeps the lamp on its new tile and
		// the sofa back in the bag
		[Fact]
		public void PlacesMovesAndStoresFurniture()
		{
			string text = m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_Edit", "wait 1",
				"drag " + Slot + " -80 -230", "wait 0.5", "show " + Hud + "Window_ObjectCircleUI(Clone)", "click " + Circle + "Button_Confirm", "wait 0.5",
				"drag " + Slot + " 348 -200", "wait 0.5", "click " + Circle + "Button_Confirm", "wait 0.5",
				"click " + Hud + "Window_RoomBottomEdit(Clone)/Button_Complete", "wait 1.5");
			Assert.Contains("Window_ObjectCircleUI(Clone)/Button_Keep  \"Store\"  [click]", text);
			PlayerRecord hana = m_Game.Server.Players().First(p => p.Nickname == "Hana");
			JsonObject lamp = hana.FieldObjects.Values.First(o => (int)o["itemId"] == 15002);
			int x = (int)lamp["posX"], y = (int)lamp["posY"];
			Assert.Contains(hana.FieldObjects.Values, o => (int)o["itemId"] == 15001);
			text = m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_Edit", "wait 1",
				"touch MainRoom/ObjectManager/obj_lamp 1", "wait 0.5", "drag " + Circle + "DragArea_BG 60 30", "click " + Circle + "Button_Confirm", "wait 0.5",
				"touch MainRoom/ObjectManager/obj_sofa 1", "wait 0.5", "click " + Circle + "Button_Keep", "wait 0.5",
				"click " + Hud + "Window_RoomBottomEdit(Clone)/Button_Complete", "wait 1.5", "show MainRoom/ObjectManager", "show " + Hud, "show UI_Common(Clone)");
			Assert.Contains("MainRoom/ObjectManager/obj_lamp  [click]", text);
			Assert.DoesNotContain("MainRoom/ObjectManager/obj_sofa  [click]", text);
			Assert.Contains("Window_MainMenu(Clone)/Button_Edit  \"Edit\"  [click]", text);
			Assert.DoesNotContain("Window_PacketWait", text);
			Assert.Same(lamp, hana.FieldObjects[(long)lamp["id"]]);
			Assert.NotEqual((x, y), ((int)lamp["posX"], (int)lamp["posY"]));
			Assert.DoesNotContain(hana.FieldObjects.Values, o => (int)o["itemId"] == 15001);
			Assert.True(hana.StackItems.ContainsKey(15001));
		}

		// the porch's balloon opens it for its gold (the server keeps it open); the attic's, at user level 10, gets the
		// code's message that it cannot be opened yet
		[Fact]
		public void AZoneWhoseConditionIsNotMetIsNotOpened()
		{
			string text = m_Game.Run("click " + Balloon, "wait 1", "click " + Hud + "Window_ZoneOpenReady(Clone)/Button_Gold", "wait 2.5",
				"show " + Hud + "Window_ZoneOpenResult(Clone)/Title", "click " + Hud + "Window_ZoneOpenResult(Clone)/Button_Ok", "wait 0.5",
				"click " + Balloon, "wait 1", "show " + Hud + "Window_ZoneOpenReady(Clone)/ZoneName", "click " + Hud + "Window_ZoneOpenReady(Clone)/Button_Gold", "wait 0.5",
				"show UI_Common(Clone)/MessageBoxPool/Window_MessageBox/Message", "click UI_Common(Clone)/MessageBoxPool/Window_MessageBox/Type1/Button_Ok",
				"click " + Hud + "Window_ZoneOpenReady(Clone)/Button_Close", "wait 0.5");
			// the ready window turned the camera to the zone: back to the field's start, the balloons following, for the next test
			m_Game.Home();
			m_Game.Run("wait 0.5");
			Assert.Contains("Title  \"玄関オープン！\"", text);
			Assert.Contains("ZoneName  \"屋根裏\"", text);
			Assert.Contains("Message  \"このエリアはまだ開けません。\"", text);
			PlayerRecord hana = m_Game.Server.Players().First(p => p.Nickname == "Hana");
			Assert.Contains(hana.Zones, z => (int)z["zoneId"] == 15001);
			Assert.DoesNotContain(hana.Zones, z => (int)z["zoneId"] == 15002);
		}
	}
}
