using System.Linq;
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

		// Mio lists one carrot and quits; Hana searches carrots by name and buys it; Mio, started again, sees Hana as its buyer (from
		// her own sales fetched at opening, as the login's sales carry no names) and collects the money.
		[Fact]
		public void ListedCarrotIsBoughtByAnotherPlayerAndPaid()
		{
			string listed = m_Game.RunSecondPlayer("mio", GameFixture.NewPlayerSession("Mio").Concat(new[] { "click " + Hud + "Window_MainMenu(Clone)/Button_Market", "wait 1",
				"click MarketSlot(Clone)/SignUp", "wait 1", "click " + Hud + "Window_MarketSelect(Clone)/Tab_Material", "wait 0.5", "click SelectSlot(Clone)/Button", "wait 1",
				"show " + Ready + "Name", "click " + Ready + "Button_Signup", "wait 1" }).ToArray());
			Assert.Contains("Window_MarketReady(Clone)/Name  \"にんじん\"", listed);
			string text = m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_Market", "wait 1", "type " + Hud + "Window_Market(Clone)/InputSearch にんじん",
				"click " + Hud + "Window_Market(Clone)/Button_Search", "wait 1", "click ProductSlot(Clone)/Button", "wait 1",
				"show " + Hud + "Window_MarketSearch(Clone)/Scroll", "click SearchSlot(Clone)/Button", "wait 1",
				"click " + Hud + "Window_MarketSearchDetail(Clone)/Button_Buy", "wait 1", "click UI_Common(Clone)/MessageBoxPool/Window_MessageBox/Type1/Button_Ok",
				"show " + Hud, "click " + Hud + "Window_Market(Clone)/Button_Close", "wait 1");
			Assert.Contains("SearchSlot(Clone)/Seller  \"Mio\"", text);
			string again = m_Game.RunSecondPlayer("mio", "wait 20", "click " + Hud + "Window_MainMenu(Clone)/Button_Market", "wait 1", "show " + Hud + "Window_Market(Clone)/Scroll_Sell",
				"click MarketSlot(Clone)/Normal/Sold", "wait 1", "show UI_Common(Clone)/MessageBoxPool/Window_MessageBox/Message");
			Assert.Contains("Sold/Buyer  \"Hana\"", again);
			Assert.Contains("Message  \"売上を受け取りました。\"", again);
		}

		// Asking a price below the code's lowest (the sell price times the minimum rate) keeps the lowest.
		[Fact]
		public void PriceBelowTheLowestStaysAtTheLowest()
		{
			m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_Market", "wait 1", "click MarketSlot(Clone)/SignUp", "wait 1",
				"click " + Hud + "Window_MarketSelect(Clone)/Tab_Material", "wait 0.5");
			ClickSelectSlotOf(3002);
			string text = m_Game.Run("wait 1", "click " + Ready + "Button_PriceMinus", "click " + Ready + "Button_PriceMinus", "show " + Ready + "Price",
				"click " + Ready + "Button_Close", "click " + Hud + "Window_MarketSelect(Clone)/Button_Close", "wait 1");
			Assert.Contains("Window_MarketReady(Clone)/Price  \"23\"", text);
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
