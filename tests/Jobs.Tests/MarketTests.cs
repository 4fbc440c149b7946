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

		// Hana lists her box; a second player finds it from its own box's sell window and buys it; Hana collects the money.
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
				"show " + Hud + "Window_Market(Clone)/Scroll_Sell", "click MarketSlot(Clone)/Button", "wait 1",
				"show UI_Common(Clone)/MessageBoxPool/Window_MessageBox/Message", "click UI_Common(Clone)/MessageBoxPool/Window_MessageBox/Type1/Button_Ok",
				"click " + Hud + "Window_Market(Clone)/Button_Close", "wait 1");
			Assert.Contains("Sold/Buyer  \"Mio\"", text);
			Assert.Contains("Window_MessageBox/Message  \"売上を受け取りました。\"", text);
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
