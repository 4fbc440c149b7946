using System.Linq;
using GameServerStandIn;
using UnityEngine;
using Xunit;

namespace Jobs.Tests
{
	[Collection("Game")]
	public class MarketTests
	{
		const string Hud = "UI_Main(Clone)/HudCamera/";
		const string Ready = Hud + "Window_MarketReady(Clone)/";
		readonly GameFixture m_Game;

		public MarketTests(GameFixture game) { m_Game = game; }

		// Hana lists one carrot (its slot found by the item it holds); Mio lists one too and buys Hana's, found by name; Hana collects the
		// money less the 10% fee and buys Mio's. Mio, started again, sees Hana as its buyer (the market fetches its own sales with their buyers on
		// opening: the login's sales carry no names) and collects.
		[Fact]
		public void ListedCarrotIsBoughtByAnotherPlayerAndPaid()
		{
			m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_Market", "wait 1", "click MarketSlot(Clone)/SignUp", "wait 1",
				"click " + Hud + "Window_MarketSelect(Clone)/Tab_Material", "wait 0.5");
			ClickSelectSlotOf(3002);
			string listed = m_Game.Run("wait 1", "show " + Ready + "Name", "click " + Ready + "Button_Signup", "wait 1", "click " + Hud + "Window_Market(Clone)/Button_Close", "wait 1");
			Assert.Contains("Window_MarketReady(Clone)/Name  \"にんじん\"", listed);
			string[] list = { "click " + Hud + "Window_MainMenu(Clone)/Button_Market", "wait 1", "click MarketSlot(Clone)/SignUp", "wait 1",
				"click " + Hud + "Window_MarketSelect(Clone)/Tab_Material", "wait 0.5", "click SelectSlot(Clone)/Button", "wait 1", "click " + Ready + "Button_Signup", "wait 1" };
			string second = m_Game.RunSecondPlayer("mio", GameFixture.NewPlayerSession("Mio").Concat(list).Concat(Buy).ToArray());
			Assert.Contains("SearchSlot(Clone)/Seller  \"Hana\"", second);
			PlayerRecord hana = m_Game.Server.Players().First(p => p.Nickname == "Hana");
			long gold = hana.Gold;
			string text = m_Game.Run(new[] { "wait 1", "click " + Hud + "Window_MainMenu(Clone)/Button_Market", "wait 1", "show " + Hud + "Window_Market(Clone)/Scroll_Sell",
				"click MarketSlot(Clone)/Normal/Sold", "wait 1", "show UI_Common(Clone)/MessageBoxPool/Window_MessageBox/Message",
				"click UI_Common(Clone)/MessageBoxPool/Window_MessageBox/Type1/Button_Ok", "click " + Hud + "Window_Market(Clone)/Button_Close", "wait 1" }.Concat(Buy)
				.Concat(new[] { "click UI_Common(Clone)/MessageBoxPool/Window_MessageBox/Type1/Button_Ok", "click " + Hud + "Window_MarketSearch(Clone)/Button_Close",
				"click " + Hud + "Window_Market(Clone)/Button_Close", "wait 1" }).ToArray());
			Assert.Contains("Sold/Buyer  \"Mio\"", text);
			Assert.Contains("Message  \"売上を受け取りました。\"", text);
			Assert.Contains("SearchSlot(Clone)/Seller  \"Mio\"", text);
			Assert.Equal(gold + 23 - 2 - 23, hana.Gold);    // 23 less the fee (2), then 23 for Mio's carrot
			string again = m_Game.RunSecondPlayer("mio", "wait 20", "click " + Hud + "Window_MainMenu(Clone)/Button_Market", "wait 1", "show " + Hud + "Window_Market(Clone)/Scroll_Sell",
				"click MarketSlot(Clone)/Normal/Sold", "wait 1", "show UI_Common(Clone)/MessageBoxPool/Window_MessageBox/Message");
			Assert.Contains("Sold/Buyer  \"Hana\"", again);
			Assert.Contains("Message  \"売上を受け取りました。\"", again);
		}

		// carrots searched by name, the first sale on offer bought
		static readonly string[] Buy = { "click " + Hud + "Window_MainMenu(Clone)/Button_Market", "wait 1", "type " + Hud + "Window_Market(Clone)/InputSearch にんじん",
			"click " + Hud + "Window_Market(Clone)/Button_Search", "wait 1", "click ProductSlot(Clone)/Button", "wait 1",
			"show " + Hud + "Window_MarketSearch(Clone)/Scroll", "click SearchSlot(Clone)/Button", "wait 1",
			"click " + Hud + "Window_MarketSearchDetail(Clone)/Button_Buy", "wait 1.5" };

		// Asking a price below the code's lowest (the sell price times the minimum rate) keeps the lowest. A carrot listed at it is
		// taken back for the 5% cancel fee.
		[Fact]
		public void PriceBelowTheLowestStaysAtTheLowest()
		{
			PlayerRecord hana = m_Game.Server.Players().First(p => p.Nickname == "Hana");
			long gold = hana.Gold;
			int carrots = hana.StackItems[3002];
			m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_Market", "wait 1", "click MarketSlot(Clone)/SignUp", "wait 1",
				"click " + Hud + "Window_MarketSelect(Clone)/Tab_Material", "wait 0.5");
			ClickSelectSlotOf(3002);
			string text = m_Game.Run("wait 1", "click " + Ready + "Button_PriceMinus", "click " + Ready + "Button_PriceMinus", "show " + Ready + "Price",
				"click " + Ready + "Button_Signup", "wait 1", "click MarketSlot(Clone)/Normal/OnSale", "wait 1",
				"click " + Hud + "Window_MarketProductDetail(Clone)/Button_Cancel", "wait 1.5", "click " + Hud + "Window_Market(Clone)/Button_Close", "wait 1");
			Assert.Contains("Window_MarketReady(Clone)/Price  \"23\"", text);
			Assert.Equal(gold - 1, hana.Gold);     // 5% of 23, rounded down
			Assert.Equal(carrots, hana.StackItems[3002]);
		}

		// the item picker's slot holding the item, tapped as the player's click does (the slots differ only in what they hold)
		static void ClickSelectSlotOf(int itemId)
		{
			RsUILayoutMarketSelectSlot slot = Object.FindObjectsOfType<RsUILayoutMarketSelectSlot>().First(s => s.gameObject.activeInHierarchy
				&& (s.OwnerDrawData as RsUILayoutMarketSelectSlot.MarketSelectSlotData)?.ItemData?.ItemId == itemId);
			Assert.True(UICamera.SimulateClick(slot.transform.Find("Button").gameObject));
		}
	}
}
