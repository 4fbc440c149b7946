/*
 * Sends a gift from one player to another and follows it through both games and the server. The
 * main player follows the second player, visits her home, buys and sends a gift with a message,
 * checks the sent list and her gold, then unfollows her so later tests find no leftover
 * friendship. The second player's run then opens her post box, takes all mails and shows her bag,
 * proving the gift arrived as an item.
 */
using System.Linq;
using GameServerStandIn;
using Xunit;

namespace Jobs.Tests
{
	[Collection("Game")]
	public class GiftTests
	{
		const string Hud = "UI_Main(Clone)/HudCamera/";
		const string Box = "UI_Common(Clone)/MessageBoxPool/Window_MessageBox/";
		const string Home = Hud + "Window_FriendRoomTop(Clone)/";
		const string Profile = Hud + "Window_PopupFriendProfile(Clone)/";
		readonly GameFixture m_Game;

		public GiftTests(GameFixture game) { m_Game = game; }

		/// <summary>
		/// Opens the friend add window and searches for the second player's nickname; callers
		/// continue from the search result.
		/// </summary>
		static readonly string[] Search = { "click " + Hud + "Window_MainMenu(Clone)/Button_Friend", "wait 2", "click " + Hud + "Window_Friend(Clone)/Button_Add", "wait 1",
			"type " + Hud + "Window_FriendAdd(Clone)/InputNickName Rin", "click " + Hud + "Window_FriendAdd(Clone)/Button_Search", "wait 1" };

		// Hana follows Rin, visits her home from her profile and sends her a bouquet from the gift shop (200 gold); the sent-gift list
		// shows it; she unfollows Rin again. Rin's post box holds it as Hana's mail with her message; taking all her mails puts it in her bag.
		[Fact]
		public void GiftSentFromAFriendsHomeArrivesInHerBag()
		{
			// The second player must exist on the server before the search can find her.
			m_Game.RunSecondPlayer("rin", GameFixture.NewPlayerSession("Rin"));
			PlayerRecord hana = m_Game.Server.Players().First(p => p.Nickname == "Hana");
			// Gold is read before the run so the gift's price can be checked as a difference.
			long gold = hana.Gold;
			string text = m_Game.Run(Search.Concat(new[] { "click Slot_FriendAdd(Clone)/Button_Add", "wait 1", "click " + Box + "Type1/Button_Ok",
				"click Slot_FriendAdd(Clone)/Button_Profile", "wait 1", "click " + Profile + "Button_Visit", "wait 5",
				"click " + Home + "Button_Gift", "wait 1", "click Slot_GiftShop(Clone)/Button_Gift", "type " + Hud + "Window_PopupGiftWrite(Clone)/InputMessage For you",
				"click " + Hud + "Window_PopupGiftWrite(Clone)/Button_Send", "wait 1", "show " + Box + "Message", "click " + Box + "Type1/Button_Ok",
				"click " + Hud + "Window_GiftShop(Clone)/Button_History", "wait 1", "show " + Hud + "Window_GiftHistory(Clone)/Scroll",
				"click " + Hud + "Window_GiftHistory(Clone)/Button_Close", "click " + Hud + "Window_GiftShop(Clone)/Button_Close", "wait 1",
				"click " + Home + "Button_Profile", "wait 1", "click " + Profile + "Button_Friend", "click " + Box + "Type2/Button_Ok", "wait 1", "show " + Box + "Message",
				"click " + Box + "Type1/Button_Ok", "click " + Profile + "Button_Close", "click " + Home + "Button_MyRoom", "wait 5" }).ToArray());
			Assert.Contains("Message  \"プレゼントを送りました。\"", text);
			Assert.Contains("Slot(Clone)/Desc  \"Rinさんに花束を贈りました。\"", text);
			// The bouquet's 200 gold is taken only from the sender's record.
			Assert.Equal(gold - 200, hana.Gold);
			Assert.Contains("Message  \"Rinさんのフォローを外しました。\"", text);
			// This second run for the same key has no new-session steps, since the player already
			// exists. The mail's sender and message are checked in the post box's list before the
			// items are taken, and then the bag's use tab must hold the bouquet.
			text = m_Game.RunSecondPlayer("rin", "wait 20", "click " + Hud + "Window_MainMenu(Clone)/Button_Post", "wait 2", "show " + Hud + "Window_PostBox(Clone)/Scroll",
				"click " + Hud + "Window_PostBox(Clone)/Button_ReceiveAll", "wait 1", "click " + Hud + "Window_PostBox(Clone)/Button_Close", "wait 1",
				"click " + Hud + "Window_MainMenu(Clone)/Button_Bag", "wait 1", "click " + Hud + "Window_Inventory(Clone)/Tab_Use", "show " + Hud + "Window_Inventory(Clone)/Scroll");
			Assert.Contains("PostSlot(Clone)/Sender  \"Hana\"", text);
			Assert.Contains("PostSlot(Clone)/Message  \"For you\"", text);
			Assert.Contains("InventorySlot(Clone)/Item/Name  \"花束\"", text);
		}
	}
}
