using Xunit;

namespace Jobs.Tests
{
	[Collection("Game")]
	public class BagTests
	{
		const string Hud = "UI_Main(Clone)/HudCamera/";
		readonly GameFixture m_Game;

		public BagTests(GameFixture game) { m_Game = game; }

		[Fact]
		public void SellsTwoCarrotsFromTheBag()
		{
			string text = m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_Bag", "wait 1",
				"click " + Hud + "Window_Inventory(Clone)/Tab_Material", "click InventorySlot(Clone)/Item",
				"click " + Hud + "Window_ItemInfo(Clone)/Button_Sell", "click " + Hud + "Window_PopupItemSell(Clone)/Button_Plus",
				"click " + Hud + "Window_PopupItemSell(Clone)/Button_Sell", "wait 1", "show " + Hud + "Window_ItemInfo(Clone)",
				"click " + Hud + "Window_ItemInfo(Clone)/Button_Close", "click " + Hud + "Window_Inventory(Clone)/Button_Close", "wait 1");
			Assert.Contains("Window_ItemInfo(Clone)/Count  \"8\"", text);
		}

		[Fact]
		public void ExtendingWithoutHeartsShowsTheMessage()
		{
			string text = m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_Bag", "wait 1",
				"click " + Hud + "Window_Inventory(Clone)/Button_Extend", "click " + Hud + "Window_PopupExtend(Clone)/Button_Extend",
				"show UI_Common(Clone)/MessageBoxPool/Window_MessageBox/Message", "click UI_Common(Clone)/MessageBoxPool/Window_MessageBox/Type2/Button_Cancel",
				"click " + Hud + "Window_PopupExtend(Clone)/Button_Close", "click " + Hud + "Window_Inventory(Clone)/Button_Close", "wait 1");
			Assert.Contains("Window_MessageBox/Message  \"", text);
			Assert.DoesNotContain("Window_MessageBox/Message  \"\"", text);
		}
	}
}
