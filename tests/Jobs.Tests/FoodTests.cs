/*
 * One long test walks a food plate through its life: setting a password, a friend eating from it,
 * merchant invites, the eaters list, blocking, and cleaning it away. It checks both the UI text
 * returned by m_Game.Run and the server's PlayerRecord state. Keys, SetPassword, MioEats and
 * InviteTheMerchant each build command lists for one step. The steps must run in this order,
 * because each step relies on the plate state left by the one before.
 */
using System.Collections.Generic;
using System.Linq;
using GameServerStandIn;
using Xunit;

namespace Jobs.Tests
{
	/// <summary>
	/// Shares one GameFixture with the other game tests, so server state such as Mio's follow
	/// persists between tests.
	/// </summary>
	[Collection("Game")]
	public class FoodTests
	{
		/// <summary>
		/// Scene path prefixes that the command strings are built from.
		/// </summary>
		const string Hud = "UI_Main(Clone)/HudCamera/";
		const string Info = Hud + "Window_ItemInfo(Clone)/";
		const string Keypad = Hud + "Window_FoodPasswordKeypad(Clone)/";
		const string Empty = Hud + "Window_FoodEmptyList(Clone)/";
		const string Eaters = Hud + "Window_FoodEatFriendList(Clone)/";
		const string Box = "UI_Common(Clone)/MessageBoxPool/Window_MessageBox/";
		const string Notify = "UI_Common(Clone)/Camera/Window_CommonNotify(Clone)/Message";

		readonly GameFixture m_Game;

		public FoodTests(GameFixture game) { m_Game = game; }

		/// <summary>
		/// For example, Keys(1, 2, 3, 4) gives clicks on Key_1, Key_2, Key_3 and Key_4, in that
		/// order.
		/// </summary>
		static string[] Keys(params int[] keys) { return keys.Select(k => "click " + Keypad + "Keys/Key_" + k).ToArray(); }

		/// <summary>
		/// Looked up afresh on each access; Single throws unless exactly one player is named Hana.
		/// </summary>
		PlayerRecord Hana { get { return m_Game.Server.Players().Single(p => p.Nickname == "Hana"); } }

		// Hana's cookie plate gets the password 1 2 3 4 (kept by the server).
		string SetPassword()
		{
			return m_Game.Run(new[] { "touch MainRoom/ObjectManager/obj_foodplate", "wait 1", "click " + Info + "Button_SetPassword", "wait 1" }.Concat(Keys(1, 2, 3, 4))
				.Concat(new[] { "click " + Keypad + "Button_Confirm", "wait 1", "click " + Info + "Button_Close", "wait 1" }).ToArray());
		}

		// Mio (following Hana once; no pet taken along) opens her pet house, visits Hana's room, clicks the plate's balloon, types a wrong password, then the right one.
		string MioEats()
		{
			string[] house = { "click " + Hud + "Window_MainMenu(Clone)/Button_Pet", "wait 1", "show " + Hud + "Window_PetHouse(Clone)", "click " + Hud + "Window_PetHouse(Clone)/Button_Close", "wait 1" };
			// The friend-add steps are skipped once the server already has Mio following Hana, so
			// this helper can run again on the same fixture.
			string[] follow = m_Game.Server.Players().Any(p => p.Nickname == "Mio" && p.Follows.Contains(Hana.PlayerId)) ? new string[0] : new[] {
				"click " + Hud + "Window_Friend(Clone)/Button_Add", "wait 1", "type " + Hud + "Window_FriendAdd(Clone)/InputNickName Hana", "click " + Hud + "Window_FriendAdd(Clone)/Button_Search",
				"wait 1", "click Slot_FriendAdd(Clone)/Button_Add", "wait 1", "click " + Box + "Type1/Button_Ok", "click " + Hud + "Window_FriendAdd(Clone)/Button_Close" };
			string[] visit = { "click Slot_Friend(Clone)", "wait 1", "click " + Hud + "Window_PopupFriendProfile(Clone)/Button_Visit", "wait 5",
				"click MainRoom/FieldBalloonPanel/UseNode/Button_DefaultBalloonIcon(Clone)", "wait 1" };
			// The wrong digits 4 3 2 1 are confirmed first and the keypad is shown, which gives
			// the dump checked by the test; then the right digits are entered.
			return GuestBookTests.Mio(m_Game, house.Concat(new[] { "click " + Hud + "Window_MainMenu(Clone)/Button_Friend", "wait 2" }).Concat(follow).Concat(visit).Concat(Keys(4, 3, 2, 1))
				.Concat(new[] { "click " + Keypad + "Button_Confirm", "wait 2", "show " + Notify, "show " + Keypad }).Concat(Keys(1, 2, 3, 4))
				.Concat(new[] { "click " + Keypad + "Button_Confirm", "wait 2", "show " + Notify }).ToArray());
		}

		// the merchant invited to the plate from its item info (he comes to the room, his flower arrives), once the invite's cool time is over
		string InviteTheMerchant()
		{
			// One invite per call, confirmed with the Type2 OK button.
			return m_Game.Run("touch MainRoom/ObjectManager/obj_foodplate", "wait 1", "show " + Info + "NpcInvite", "click NpcInvite/Scroll/UseNode/InviteNpcSlot(Clone)", "wait 0.5",
				"show " + Box + "Message", "click " + Box + "Type2/Button_Ok", "wait 1", "show MainRoom/ObjectPoolManager", "wait 2.5");
		}

		// Hana sets a password on her plate; Mio's wrong password is refused, her right one eats; Hana sees it eaten and releases the password;
		// the merchant, invited twice, eats the rest; the emptied plate's list shows who ate; blocking Mio from it works; the empty plate is cleared.
		[Fact]
		public void APlateIsEatenByAFriendAndTheMerchantThenCleared()
		{
			SetPassword();
			// The plate is the single field object of Hana's whose itemId is 19201.
			var plate = Hana.FieldObjects.Values.Single(o => (int)o["itemId"] == 19201);
			// The server keeps the password as a JSON array of digits.
			Assert.Equal("[1,2,3,4]", plate["password"].ToJsonString());
			// For example, with before = 3: Mio eats one, leaving 2, and the two merchant visits
			// bring it to 0.
			int before = (int)plate["remainedCount"];
			string mio = MioEats();
			Assert.Contains("Message  \"あんしょうばんごうがちがいます。\"", mio);
			int keypad = mio.IndexOf("> show " + Keypad);
			// Takes the text from the keypad's "> show" echo up to the next "> click", which is
			// the keypad as it stood after the wrong confirm.
			string wrong = mio.Substring(keypad, mio.IndexOf("> click", keypad) - keypad);
			Assert.Contains(Keypad + "Button_Confirm", wrong);
			Assert.DoesNotContain("Numbers/Number_0", wrong);     // the wrong digits are cleared from the keypad
			Assert.Contains(Hud + "Window_PetHouse(Clone)/Title", mio);
			Assert.DoesNotContain("Window_PetHouse(Clone)/EquipPet", mio);     // no pet along: no pet frame
			Assert.Contains("Message  \"せいかい！\"", mio);
			Assert.Equal(before - 1, (int)plate["remainedCount"]);
			Assert.Contains(Hana.FoodEaten, e => (string)e["eaterNickName"] == "Mio");

			string text = m_Game.Run("touch MainRoom/ObjectManager/obj_foodplate", "wait 2", "show " + Info + "EatCount", "click " + Info + "Button_ReleasePassword", "wait 1",
				"click " + Hud + "Window_FoodPasswordUnlock(Clone)/Button_Confirm", "wait 1", "show " + Notify, "wait 1");
			Assert.Contains("EatCount  \"" + (before - 1) + "/3\"", text);
			Assert.Contains("Message  \"あんしょうばんごうをはずしました。\"", text);
			Assert.Equal("[]", plate["password"].ToJsonString());

			int flowers = Hana.StackItems.GetValueOrDefault(14001);
			text = "";
			// Runs before - 1 times, one merchant invite for each portion left after Mio's.
			for (int i = 1; i < before; i++)
				text += InviteTheMerchant();
			Assert.Contains("Message  \"しょうたいしますか？\"", text);
			Assert.Contains("RsNPCManager.SpawnNPC [1] いただきます！", text);
			Assert.Equal(0, (int)plate["remainedCount"]);
			// Each invite adds one item 14001 to Hana's stack; with before = 3 that is 2 more.
			Assert.Equal(flowers + before - 1, Hana.StackItems.GetValueOrDefault(14001));
			// 10 per invite, so 20 when before = 3.
			Assert.Equal(10 * (before - 1), Hana.NpcGfExp[1]);

			text = m_Game.Run("touch MainRoom/ObjectManager/obj_foodplate", "wait 2", "click " + Empty + "Scroll/UseNode/EmptySlot(Clone)/Button_Eaters", "wait 1",
				"show " + Eaters, "click FriendSlot(Clone)=Mio", "wait 1", "click " + Hud + "Window_PopupFriendProfile(Clone)/Button_Block", "click " + Box + "Type2/Button_Ok", "wait 1",
				"show " + Box + "Message", "click " + Box + "Type1/Button_Ok", "click " + Eaters + "Button_Close", "wait 0.5");
			// Three eaters are expected: Mio plus the merchant's visits.
			Assert.Contains(Eaters + "Count  \"3\"", text);
			Assert.Contains("FriendSlot(Clone)/Name  \"Mio\"", text);
			Assert.Contains("FriendSlot(Clone)/Name  \"しょうにん\"", text);
			Assert.Contains("Message  \"Mioさんをブロックしました。\"", text);
			Assert.DoesNotContain("Exception", text);

			// Read before cleaning, since the cleaning is expected to add exactly 3.
			int hearts = Hana.Heart;
			// The same run also opens the block list and removes Mio from it, which undoes the
			// block set above.
			text = m_Game.Run("click " + Empty + "Scroll/UseNode/EmptySlot(Clone)/Button_Clean", "wait 2", "show MainRoom/ObjectManager",
				"click " + Hud + "Window_MainMenu(Clone)/Button_Friend", "wait 2", "click " + Hud + "Window_Friend(Clone)/Button_Block", "wait 1", "click Slot_BlockFriend(Clone)",
				"click " + Box + "Type2/Button_Ok", "wait 1", "click " + Box + "Type1/Button_Ok", "click " + Hud + "Window_BlockFriend(Clone)/Button_Close",
				"click " + Hud + "Window_Friend(Clone)/Button_Close", "wait 1");
			Assert.DoesNotContain("obj_foodplate", text);
			Assert.DoesNotContain(Hana.FieldObjects.Values, o => (int)o["itemId"] == 19201);
			Assert.Equal(hearts + 3, Hana.Heart);
			Assert.DoesNotContain(m_Game.Server.Players().Single(p => p.Nickname == "Mio").PlayerId, Hana.Blocks);
		}
	}
}
