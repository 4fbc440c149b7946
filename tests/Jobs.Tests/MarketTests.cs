using System.Linq;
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

		// Hana lists the first piece of her bag's Use tab; a second player finds it from its own sell window and buys it; Hana sees it sold.
		[Fact]
		public void ListedBoxIsBoughtByAnotherPlayerAndPaid()
		{
			m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_Market", "wait 1", "click MarketSlot(Clone)/Button", "wait 1",
				"click " + Hud + "Window_MarketSelect(Clone)/Tab_Use", "click SelectSlot(Clone)/Button", "wait 1",
				"click " + Ready + "Button_Signup", "wait 1", "click " + Hud + "Window_Market(Clone)/Button_Close", "wait 1");
			string[] buy = { "click " + Hud + "Window_MainMenu(Clone)/Button_Market", "wait 1", "click MarketSlot(Clone)/Button", "wait 1",
				"click " + Hud + "Window_MarketSelect(Clone)/Tab_Use", "click SelectSlot(Clone)/Button", "wait 1",
				"click " + Ready + "Button_Search", "wait 1", "show " + Hud + "Window_MarketSearch(Clone)/Scroll",
				"click SearchSlot(Clone)/Button", "wait 1", "click " + Hud + "Window_MarketSearchDetail(Clone)/Button_Buy", "wait 2" };
			string second = m_Game.RunSecondPlayer("mio", GameFixture.NewPlayerSession("Mio").Concat(buy).ToArray());
			Assert.Contains("SearchSlot(Clone)/Seller  \"Hana\"", second);
			string text = m_Game.Run("wait 1", "click " + Hud + "Window_MainMenu(Clone)/Button_Market", "wait 1",
				"show " + Hud + "Window_Market(Clone)/Scroll_Sell", "click " + Hud + "Window_Market(Clone)/Button_Close", "wait 1");
			Assert.Contains("Sold/Buyer  \"Mio\"", text);
		}

		// Asking a price below the code's lowest (the sell price times the minimum rate) keeps the lowest.
		[Fact]
		public void PriceBelowTheLowestStaysAtTheLowest()
		{
			string text = m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_Market", "wait 1", "click MarketSlot(Clone)/Button", "wait 1",
				"click " + Hud + "Window_MarketSelect(Clone)/Tab_Material", "click SelectSlot(Clone)/Button", "wait 1",
				"click " + Ready + "Button_PriceMinus", "click " + Ready + "Button_PriceMinus", "show " + Ready + "Price",
				"click " + Ready + "Button_Close", "click " + Hud + "Window_MarketSelect(Clone)/Button_Close", "wait 1");
			Assert.Contains("Window_MarketReady(Clone)/Price  \"23\"", text);
		}
	}
}
