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
		const string Notify = "UI_Common(Clone)/Camera/Window_CommonNotify(Clone)/Message";

		static bool s_MioMade;
		readonly GameFixture m_Game;

		public FoodTests(GameFixture game) { m_Game = game; }

		static string[] Keys(params int[] keys) { return keys.Select(k => "click " + Keypad + "Keys/Key_" + k).ToArray(); }

		// Hana's cookie plate gets the password 1 2 3 4 (kept by the server).
		string SetPassword()
		{
			return m_Game.Run(new[] { "touch MainRoom/ObjectManager/obj_foodplate", "wait 1", "click " + Info + "Button_SetPassword", "wait 1" }.Concat(Keys(1, 2, 3, 4))
				.Concat(new[] { "click " + Keypad + "Button_Confirm", "wait 1", "click " + Info + "Button_Close", "wait 1" }).ToArray());
		}

		// Mio (made and following Hana once) visits Hana's room, clicks the plate's balloon and types the keys.
		string MioEats(params int[] keys)
		{
			string[] start = s_MioMade ? new[] { "wait 35" } : GameFixture.NewPlayerSession("Mio").Concat(new[] { "click " + Hud + "Window_MainMenu(Clone)/Button_Friend", "wait 2",
				"click " + Hud + "Window_Friend(Clone)/Button_Add", "wait 1", "type " + Hud + "Window_FriendAdd(Clone)/InputNickName Hana", "click " + Hud + "Window_FriendAdd(Clone)/Button_Search",
				"wait 1", "click Slot_FriendAdd(Clone)/Button_Add", "wait 1", "click UI_Common(Clone)/MessageBoxPool/Window_MessageBox/Type1/Button_Ok",
				"click " + Hud + "Window_FriendAdd(Clone)/Button_Close" }).ToArray();
			string[] visit = { "click " + Hud + "Window_MainMenu(Clone)/Button_Friend", "wait 2", "click Slot_Friend(Clone)", "wait 1",
				"click " + Hud + "Window_PopupFriendProfile(Clone)/Button_Visit", "wait 5", "click MainRoom/FieldBalloonPanel/UseNode/Button_DefaultBalloonIcon(Clone)", "wait 1" };
			string text = m_Game.RunSecondPlayer("mio", start.Concat(s_MioMade ? visit : visit.Skip(2)).Concat(Keys(keys))
				.Concat(new[] { "click " + Keypad + "Button_Confirm", "wait 2", "show " + Notify }).ToArray());
			s_MioMade = true;
			return text;
		}

		// Hana sets a password on her plate; Mio eats from it with the password; the server keeps it eaten and Hana's plate shows it.
		[Fact]
		public void AFriendEatsThePlateWithItsPassword()
		{
			SetPassword();
			var plate = m_Game.Server.Players().Single(p => p.Nickname == "Hana").FieldObjects.Values.Single(o => (int)o["itemId"] == 19201);
			Assert.Equal("[1,2,3,4]", plate["password"].ToJsonString());
			int before = (int)plate["remainedCount"];
			Assert.Contains("Message  \"せいかい！\"", MioEats(1, 2, 3, 4));
			Assert.Equal(before - 1, (int)plate["remainedCount"]);
			Assert.Contains(m_Game.Server.Players().Single(p => p.Nickname == "Hana").FoodEaten, e => (string)e["eaterNickName"] == "Mio");
			string text = m_Game.Run("touch MainRoom/ObjectManager/obj_foodplate", "wait 2", "show " + Info + "EatCount", "click " + Info + "Button_Close", "wait 1");
			Assert.Contains("EatCount  \"" + (before - 1) + "/3\"", text);
		}

		// A wrong password gets the code's message and nothing is eaten.
		[Fact]
		public void AWrongPasswordIsRefused()
		{
			SetPassword();
			var plate = m_Game.Server.Players().Single(p => p.Nickname == "Hana").FieldObjects.Values.Single(o => (int)o["itemId"] == 19201);
			int before = (int)plate["remainedCount"];
			Assert.Contains("Message  \"あんしょうばんごうがちがいます。\"", MioEats(4, 3, 2, 1));
			Assert.Equal(before, (int)plate["remainedCount"]);
		}
	}
}
