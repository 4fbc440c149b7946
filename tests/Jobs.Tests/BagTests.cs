using Xunit;

namespace Jobs.Tests
{
	[Collection("Game")]
	public class BagTests
	{
		const string Hud = "UI_Main(Clone)/HudCamera/";
		const string Bag = Hud + "Window_Inventory(Clone)/";
		const string Sell = Hud + "Window_PopupItemSell(Clone)/";
		readonly GameFixture m_Game;

		public BagTests(GameFixture game) { m_Game = game; }

		// The treasure box opened, its two ribbons sold for hearts (Plus stops at the stack's count), the bag extended with them.
		[Fact]
		public void OpensTheBoxSellsItsRibbonsAndExtendsTheBag()
		{
			string text = m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_Bag", "wait 1", "click " + Bag + "Tab_Use", "click InventorySlot(Clone)/Item=宝箱",
				"wait 1", "click " + Hud + "Window_TreasureBox(Clone)/Button_Open", "wait 2", "show " + Hud + "Window_TutorialReward(Clone)/Rewards",
				"click " + Hud + "Window_TutorialReward(Clone)/Buttons/Button_Ok", "wait 1", "click " + Bag + "Tab_Material",
				"click InventorySlot(Clone)/Item=リボン", "wait 1", "click " + Hud + "Window_ItemInfo(Clone)/Button_Sell", "click " + Sell + "Button_Plus", "click " + Sell + "Button_Plus",
				"click " + Sell + "Button_Plus", "show " + Sell + "Count", "click " + Sell + "Button_Sell", "wait 1", "click " + Bag + "Button_Extend", "wait 0.5",
				"click " + Hud + "Window_PopupExtend(Clone)/Button_Extend", "wait 1", "show " + Hud + "Window_InvenExpandResult(Clone)",
				"click " + Hud + "Window_InvenExpandResult(Clone)/Button_Close", "click " + Bag + "Button_Close", "wait 1");
			Assert.Contains("Rewards/UseNode/Slot(Clone)/Item/Name  \"リボン\"", text);
			Assert.Contains("Window_PopupItemSell(Clone)/Count  \"2\"", text);
			Assert.Contains("Window_InvenExpandResult(Clone)/Added  \"20\"", text);
		}

		[Fact]
		public void ExtendingWithoutHeartsShowsTheMessage()
		{
			string text = m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_Bag", "wait 1",
				"click " + Bag + "Button_Extend", "click " + Hud + "Window_PopupExtend(Clone)/Button_Extend",
				"show UI_Common(Clone)/MessageBoxPool/Window_MessageBox/Message", "click UI_Common(Clone)/MessageBoxPool/Window_MessageBox/Type2/Button_Cancel",
				"click " + Hud + "Window_PopupExtend(Clone)/Button_Close", "click " + Bag + "Button_Close", "wait 1");
			Assert.Contains("Window_MessageBox/Message  \"ハートが足りません。\"", text);
		}
	}
}
