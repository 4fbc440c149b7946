using System.Linq;
using Xunit;

namespace Jobs.Tests
{
	[Collection("Game")]
	public class FoodTests
	{
		const string Hud = "UI_Main(Clone)/HudCamera/";
		const string Info = Hud + "Window_ItemInfo(Clone)/";
		const string Keypad = Hud + "Window_FoodPasswordKeypad(Clone)/";

		readonly GameFixture m_Game;

		public FoodTests(GameFixture game) { m_Game = game; }

		[Fact]
		public void ThePlateInTheRoomGetsAPassword()
		{
			string text = m_Game.Run("touch MainRoom/ObjectManager/obj_foodplate", "wait 1", "show " + Info + "Name", "click " + Info + "Button_SetPassword", "wait 1",
				"click " + Keypad + "Keys/Key_1", "click " + Keypad + "Keys/Key_2", "click " + Keypad + "Keys/Key_3", "click " + Keypad + "Keys/Key_4",
				"click " + Keypad + "Button_Confirm", "wait 1", "click " + Info + "Button_Close", "wait 1");
			Assert.Contains("Name  \"クッキーのお皿\"", text);
			var plate = m_Game.Server.Players().Single(p => p.Nickname == "Hana").FieldObjects.Values.Single(o => (int)o["itemId"] == 19201);
			Assert.Equal("[1,2,3,4]", plate["password"].ToJsonString());
		}
	}
}
