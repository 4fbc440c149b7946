/*
 * Drives the shared game through command lists ("touch", "click", "type", "wait", "show") passed
 * to m_Game.Run. It then checks both the returned log and the server's PlayerRecord for the
 * merchant's talk, the exchange machine and the request board. "show" lines print a window path
 * followed by its text, and the asserts match those lines. The two static command arrays let the
 * request tests open the first NPC request and close the board the same way. All classes in the
 * "Game" collection share one fixture, so items, gold and requests carry over from test to test.
 */
using System.Collections.Generic;
using System.Linq;
using GameServerStandIn;
using Xunit;

namespace Jobs.Tests
{
	/// <summary>
	/// The "Game" collection gives every class in it the same GameFixture, and xUnit runs the
	/// collection's tests one at a time, so each test starts where the last one left the game and
	/// its server.
	/// </summary>
	[Collection("Game")]
	public class NpcTests
	{
		/// <summary>
		/// Field path of the merchant; the talk test touches it and expects the log line that names
		/// the pressed object by this path.
		/// </summary>
		const string Npc = "MainRoom/ObjectPoolManager/NPC_Handler/npc_merchant";
		const string Hud = "UI_Main(Clone)/HudCamera/";
		const string Info = Hud + "Window_RequestInfo(Clone)/";
		/// <summary>
		/// Opens the request board from the main menu, clicks the first NPC request slot and prints
		/// the info window; callers append the step that accepts, readies or closes it.
		/// </summary>
		static readonly string[] OpenTheFirstRequest = { "click " + Hud + "Window_MainMenu(Clone)/Button_Request", "wait 1",
			"click RequestNpcSlot(Clone)/Item", "wait 1", "show " + Info };
		/// <summary>
		/// Closes the request info window first and then the board under it, leaving the home HUD
		/// for the next test.
		/// </summary>
		static readonly string[] CloseTheRequests = { "click " + Info + "Button_Close", "click " + Hud + "Window_Request(Clone)/Button_Close", "wait 1" };

		readonly GameFixture m_Game;

		public NpcTests(GameFixture game) { m_Game = game; }

		[Fact]
		public void TouchingTheMerchantOpensHisTalk()
		{
			// Touches the merchant, presses the talk button on the panel that appears, prints the
			// talk window, then leaves through the first reply.
			string text = m_Game.Run("touch " + Npc, "wait 1", "click " + Hud + "Panel_NPC_Talk_Btn(Clone)/Button_Talk", "wait 1.5",
				"show " + Hud + "Window_NPCTalk(Clone)", "click " + Hud + "Window_NPCTalk(Clone)/Replies/Button_Reply0", "wait 1");
			// The press line also names the component type hit, so this proves the touch landed on
			// the NPC's character object and not on something in front of it.
			Assert.Contains("field pressed " + Npc + " (RsObjectChar)", text);
			Assert.Contains("Window_NPCTalk(Clone)/Text  \"なにか いるかい？\"", text);
			Assert.Contains("Button_Reply0/Label  \"またね\"", text);
		}

		[Fact]
		public void TheExchangeMachineTradesACarrotForTwoSeeds()
		{
			const string Exchange = Hud + "Window_ExchangeItem(Clone)/";
			// The record is read again after Run, and the asserts rely on this same object showing
			// the server's changes from the trade.
			PlayerRecord hana = m_Game.Server.Players().First(p => p.Nickname == "Hana");
			// GetValueOrDefault counts an item the player holds none of as 0, so a bag without
			// 3001 or 3002 still gives a starting number.
			int carrots = hana.StackItems.GetValueOrDefault(3002), seeds = hana.StackItems.GetValueOrDefault(3001);
			// Selects the first offer, confirms it in the two-button message box, waits for the
			// result window, clicks its first result icon to print the tooltip and closes
			// everything.
			string text = m_Game.Run("touch MainRoom/ObjectManager/obj_exchange", "wait 1", "click " + Exchange + "Button_Select", "wait 1",
				"click " + Hud + "Window_ExchangeItemSelect(Clone)/Scroll/UseNode/ExchangeItemSlot(Clone)", "wait 1", "show " + Exchange + "ItemName",
				"click " + Exchange + "Button_Exchange", "wait 1", "click UI_Common(Clone)/MessageBoxPool/Window_MessageBox/Type2/Button_Ok", "wait 3",
				"show " + Hud + "Window_ExchangeResult(Clone)", "click " + Hud + "Window_ExchangeResult(Clone)/Result0/Item", "wait 0.5", "show " + Hud + "Window_TooltipString(Clone)/Text",
				"click " + Hud + "Window_ExchangeResult(Clone)/Button_Ok", "wait 1", "click " + Exchange + "Button_Close", "wait 1");
			Assert.Contains("ItemName  \"にんじん\"", text);
			Assert.Contains("Window_ExchangeResult(Clone)/Result0/Amount  \"2\"", text);
			Assert.Contains("Window_TooltipString(Clone)/Text  \"たね\"", text);   // the result icon's tooltip
			// Example: 4 of 3002 and 1 of 3001 before the trade must become 3 and 3 after it.
			Assert.Equal(carrots - 1, hana.StackItems.GetValueOrDefault(3002));
			Assert.Equal(seeds + 2, hana.StackItems.GetValueOrDefault(3001));
		}

		[Fact]
		public void FulfilsTheMerchantsRequestWithSeedsFromTheBag()
		{
			string text;
			// The variable is set only around the second player's session, and the finally clears
			// it even if a run throws, so other logins run without it.
			System.Environment.SetEnvironmentVariable("GAMESERVER_LOGIN_BONUS", "1");
			try
			{
				// Starts a new player session under the key "nori"; the next call passes the same
				// key to keep driving that session.
				m_Game.RunSecondPlayer("nori", GameFixture.NewPlayerSession("Nori"));
				// After 35 s the "Day 1" mail is received from the post box, then the first
				// request is opened and accepted, and the request list is printed.
				text = m_Game.RunSecondPlayer("nori", new[] { "wait 35", "click " + Hud + "Window_MainMenu(Clone)/Button_Post", "wait 2",
					"click " + Hud + "Window_PostBox(Clone)/Scroll/UseNode/PostSlot(Clone)=Day 1/Button_Receive", "wait 1", "click " + Hud + "Window_PostBox(Clone)/Button_Close", "wait 1" }.Concat(OpenTheFirstRequest).Concat(new[] { "click " + Info + "Button_Accept", "wait 3", "show " + Hud + "Window_Request(Clone)/Scroll" }).ToArray());
			}
			finally
			{
				System.Environment.SetEnvironmentVariable("GAMESERVER_LOGIN_BONUS", null);
			}
			PlayerRecord nori = m_Game.Server.Players().First(p => p.Nickname == "Nori");
			Assert.Contains("Window_RequestInfo(Clone)/Script  \"たねを3つください。\"", text);
			// Only text after the last "> show" is searched, so this checks the list printed after
			// accepting, not earlier output.
			Assert.DoesNotContain("Count  \"3/3\"", text.Substring(text.LastIndexOf("> show")));
			Assert.Equal(0, nori.StackItems.GetValueOrDefault(3001));
			Assert.Equal(1100, nori.Gold);
		}

		[Fact]
		public void PostsOwnRequestForACarrotFromTheBoardsEmptySlot()
		{
			const string Select = Hud + "Window_RequestSelect(Clone)/";
			PlayerRecord hana = m_Game.Server.Players().First(p => p.Nickname == "Hana");
			// Gold before posting; the shown price must be taken from it.
			long gold = hana.Gold;
			// Opens the empty user slot, searches the item by name, picks the first hit, prints
			// the ready window, signs up and confirms.
			string text = m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_Request", "wait 1", "click RequestUserSlot(Clone)/Item", "wait 1",
				"type " + Select + "InputSearch にんじん", "click " + Select + "Button_Search", "click " + Select + "Scroll/UseNode/SearchItemSlot(Clone)", "wait 1",
				"show " + Hud + "Window_RequestReady(Clone)", "click " + Hud + "Window_RequestReady(Clone)/Button_Signup", "wait 1",
				"click UI_Common(Clone)/MessageBoxPool/Window_MessageBox/Type2/Button_Ok", "wait 2", "show " + Info + "Item");
			// The closing run's output is not kept; only the posting run's text is asserted.
			m_Game.Run(CloseTheRequests);
			Assert.Contains("Window_RequestReady(Clone)/Price  \"40\"", text);
			Assert.Contains(Info + "Item/Name  \"にんじん\"", text);
			// Single() throws unless the player has exactly one own request, so no earlier test
			// may leave another one posted.
			Assert.Equal(3002L, (long)hana.MyRequests.Single()["itemId"]);
			// Example: 500 gold before posting and a price of 40 shown means 460 after.
			Assert.Equal(gold - 40, hana.Gold);
		}

		[Fact]
		public void ARequestWithoutTheItemsOffersGettingThemInstead()
		{
			// Same first request, but Ready is pressed instead of Accept; the item info window it
			// opens is printed and closed before the board closes.
			string text = m_Game.Run(OpenTheFirstRequest.Concat(new[] { "click " + Info + "Button_Ready", "wait 1",
				"show " + Hud + "Window_ItemInfo(Clone)/Name", "click " + Hud + "Window_ItemInfo(Clone)/Button_Close" }).Concat(CloseTheRequests).ToArray());
			Assert.Contains("Window_RequestInfo(Clone)/Script  \"たねを3つください。\"", text);
			// Searched over the whole log: without the items, no accept button is printed at any
			// point.
			Assert.DoesNotContain("Button_Accept", text);
			Assert.Contains("Window_ItemInfo(Clone)/Name  \"たね\"", text);
		}
	}
}
