using System.Linq;
using UnityEngine;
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
			m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_Bag", "wait 1", "click " + Bag + "Tab_Use", "wait 0.5");
			ClickItem("宝箱");
			string text = m_Game.Run("wait 1", "click " + Hud + "Window_TreasureBox(Clone)/Button_Open", "wait 2", "show " + Hud + "Window_TutorialReward(Clone)/Rewards",
				"click " + Hud + "Window_TutorialReward(Clone)/Buttons/Button_Ok", "wait 1", "click " + Bag + "Tab_Material", "wait 0.5");
			ClickItem("リボン");
			text += m_Game.Run("wait 1", "click " + Hud + "Window_ItemInfo(Clone)/Button_Sell", "click " + Sell + "Button_Plus", "click " + Sell + "Button_Plus",
				"click " + Sell + "Button_Plus", "show " + Sell + "Count", "click " + Sell + "Button_Sell", "wait 1", "click " + Bag + "Button_Extend", "wait 0.5",
				"click " + Hud + "Window_PopupExtend(Clone)/Button_Extend", "wait 1", "show " + Hud + "Window_InvenExpandResult(Clone)",
				"click " + Hud + "Window_InvenExpandResult(Clone)/Button_Close", "click " + Bag + "Button_Close", "wait 1");
			Assert.Contains("Item/Name  \"リボン\"", text);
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

		// a bag slot by the name it shows, tapped as the player's click does
		static void ClickItem(string name)
		{
			UILabel label = Object.FindObjectsOfType<UILabel>().First(l => l.gameObject.activeInHierarchy && l.name == "Name" && l.text == name
				&& l.transform.parent.parent.name == "InventorySlot(Clone)");
			Assert.True(UICamera.SimulateClick(label.transform.parent.gameObject));
		}
	}
}
