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
