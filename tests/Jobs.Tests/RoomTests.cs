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
		// the lamp picked up and dragged a tile on, the sofa stored, the home's table sold (its edit arrows gone), Done: the server keeps the lamp
		// on its new tile, the sofa back in the bag, the table's price paid; after the edit the room list's upgrade is sent,
		// twice: at the room's top level its slot shows the max mark and no upgrade button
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
			long gold = hana.Gold;
			text = m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_Edit", "wait 1",
				"touch MainRoom/ObjectManager/obj_lamp 1", "wait 0.5", "drag " + Circle + "DragArea_BG 60 30", "click " + Circle + "Button_Confirm", "wait 0.5",
				"touch MainRoom/ObjectManager/obj_sofa 1", "wait 0.5", "click " + Circle + "Button_Keep", "wait 0.5",
				"touch MainRoom/ObjectManager/obj_table 1", "wait 0.5", "click " + Circle + "Button_Sell", "wait 0.5",
				"click " + Hud + "Window_RoomBottomEdit(Clone)/Button_Complete", "wait 1.5", "show MainRoom/ObjectManager", "show " + Hud, "show UI_Common(Clone)");
			Assert.Equal(gold + 100, hana.Gold);
			hana.Gold += 200;	// the second upgrade's price, brought to the game by the first one's answer, whatever gold earlier tests left
			string[] upgradeOnce = { "click Button_Upgrade", "wait 1", "click " + Hud + "Window_RoomUpgrade(Clone)/Button_Upgrade", "wait 2.5",
				"show " + Hud + "Window_ZoneOpenResult(Clone)/Title", "click " + Hud + "Window_ZoneOpenResult(Clone)/Button_Ok", "wait 0.5" };
			string upgrade = m_Game.Run(new[] { "click " + Hud + "Window_RoomTop(Clone)/Button_Rooms", "wait 1" }.Concat(upgradeOnce).Concat(upgradeOnce).Concat(new[] {
				"show " + Hud + "Window_RoomList(Clone)/Rooms", "click " + Hud + "Window_RoomList(Clone)/Button_Close", "wait 0.5" }).ToArray());
			string top = upgrade.Substring(upgrade.IndexOf("> show " + Hud + "Window_RoomList(Clone)/Rooms"));
			Assert.Contains("Title  \"部屋をアップグレードしました！\"", upgrade);
			Assert.Equal(gold, hana.Gold);
			Assert.Contains(hana.Fields, f => (int)f["fieldSeq"] == 15001 && (int)f["level"] == 3);
			Assert.Contains("RoomSlot(Clone)/UpgradeMaxRoot", top);
			Assert.DoesNotContain("Button_Upgrade", top);
			Assert.Contains("MainRoom/ObjectManager/obj_lamp  [click]", text);
			Assert.DoesNotContain("MainRoom/ObjectManager/obj_sofa  [click]", text);
			Assert.Contains("Window_MainMenu(Clone)/Button_Edit  \"Edit\"  [click]", text);
			Assert.DoesNotContain("Window_PacketWait", text);
			Assert.Same(lamp, hana.FieldObjects[(long)lamp["id"]]);
			Assert.NotEqual((x, y), ((int)lamp["posX"], (int)lamp["posY"]));
			Assert.DoesNotContain(hana.FieldObjects.Values, o => (int)o["itemId"] == 15001);
			Assert.True(hana.StackItems.ContainsKey(15001));
			Assert.DoesNotContain("MainRoom/ObjectManager/obj_table  [click]", text);
			Assert.DoesNotContain("MainRoom/ObjectManager/EditArea", text);	// the sold table's edit arrows are gone with it
			Assert.DoesNotContain(hana.FieldObjects.Values, o => (int)o["itemId"] == 1002);
		}

		// the room list's Visit shows the small room with its potted plant; its menu's swap brings the plant into the
		// home's yard (kept by the server); Leave goes home; the list's Swap swaps back
		[Fact]
		public void VisitsAndSwapsTheSmallRoom()
		{
			PlayerRecord hana = m_Game.Server.Players().First(p => p.Nickname == "Hana");
			float size = UnityEngine.Camera.main.orthographicSize;
			string visit = m_Game.Run("click " + Hud + "Window_RoomTop(Clone)/Button_Rooms", "wait 1", "click Button_Visit", "wait 3",
				"show MainRoom/ObjectManager", "click " + Hud + "Window_RoomMenu(Clone)/Button_RoomSwap", "wait 0.5", "show " + Hud + "Window_RoomSwap(Clone)",
				"click " + Hud + "Window_RoomSwap(Clone)/Button_Swap", "wait 3", "click " + Hud + "Window_RoomMenu(Clone)/Button_RoomLeave", "wait 3", "show MainRoom/ObjectManager");
			bool potHome = hana.FieldObjects.Values.Any(o => (int)o["itemId"] == 32002 && (int)o["zoneSeq"] == 2);
			string back = m_Game.Run("click " + Hud + "Window_RoomTop(Clone)/Button_Rooms", "wait 1", "click Button_Swap", "wait 0.5",
				"click " + Hud + "Window_RoomSwap(Clone)/Button_Swap", "wait 3", "show MainRoom/ObjectManager");
			string inRoom = visit.Substring(0, visit.IndexOf("Button_RoomLeave")), home = visit.Substring(visit.IndexOf("Button_RoomLeave"));
			Assert.Contains("MainRoom/ObjectManager/obj_pot  [click]", inRoom);
			Assert.DoesNotContain("obj_cooktable", inRoom);
			Assert.Contains("Window_RoomSwap(Clone)/Name  \"小さな部屋\"", visit);
			Assert.Contains("MainRoom/ObjectManager/obj_cooktable  [click]", home);
			Assert.Contains("MainRoom/ObjectManager/obj_pot  [click]", home);
			Assert.True(potHome);
			Assert.Equal(size, UnityEngine.Camera.main.orthographicSize);   // the room's camera set-up keeps the home's view
			Assert.DoesNotContain("obj_pot", back);
			Assert.Contains(hana.FieldObjects.Values, o => (int)o["itemId"] == 32002 && (int)o["zoneSeq"] == 15003);
		}

		// the view mode buttons change the room's view (the window shows which, the field's balloons hide in the flat view)
		[Fact]
		public void ViewModeButtonsChangeTheView()
		{
			const string View = Hud + "Window_Viewmode(Clone)/";
			string flat = m_Game.Run("click " + View + "Button_Flat", "wait 0.5", "show " + Hud + "Window_Viewmode(Clone)", "show MainRoom/FieldBalloonPanel");
			string normal = m_Game.Run("click " + View + "Button_Normal", "wait 0.5", "show " + Hud + "Window_Viewmode(Clone)", "show MainRoom/FieldBalloonPanel");
			Assert.Contains("Mode/Flat  \"Flat view\"", flat);
			Assert.Contains("no active object MainRoom/FieldBalloonPanel", flat);
			Assert.Equal(ViewModeType.NORMAL, ObjectManager.instance.CurrentViewMode);
			Assert.Contains("Mode/Normal  \"Normal view\"", normal);
			Assert.DoesNotContain("Mode/Flat", normal);
			Assert.DoesNotContain("no active object MainRoom/FieldBalloonPanel", normal);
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
