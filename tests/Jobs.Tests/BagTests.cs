/*
 * Drives the running game through the shared fixture with click, wait, type and show commands on
 * full scene paths, then checks the returned transcript and, where items matter, the server's
 * player record. The path constants are joined so each command names a complete path under its UI
 * root. Each test opens the bag from the home menu and closes it again at the end, so the next
 * test in the shared game starts from the home screen.
 */
using System.Collections.Generic;
using System.Linq;
using GameServerStandIn;
using Xunit;

namespace Jobs.Tests
{
	/// <summary>
	/// The Game collection makes xUnit run these tests one at a time against one shared
	/// GameFixture, so whatever a test leaves in the game or on the server is what the next test
	/// finds.
	/// </summary>
	[Collection("Game")]
	public class BagTests
	{
		const string Hud = "UI_Main(Clone)/HudCamera/";
		const string Bag = Hud + "Window_Inventory(Clone)/";
		const string Sell = Hud + "Window_PopupItemSell(Clone)/";
		/// <summary>
		/// The message box lives under a separate common UI root, which is why Box is not built on
		/// Hud like the other paths.
		/// </summary>
		const string Box = "UI_Common(Clone)/MessageBoxPool/Window_MessageBox/";
		readonly GameFixture m_Game;

		public BagTests(GameFixture game) { m_Game = game; }

		// The treasure box opened, its two ribbons sold for hearts (Plus stops at the stack's count), the bag extended with them
		// (the popup and the result titled for the bag).
		[Fact]
		public void OpensTheBoxSellsItsRibbonsAndExtendsTheBag()
		{
			// Plus is clicked three times but Count is asserted as 2, so the sell popup must stop
			// at the stack's size. The second Extend is expected to fail, and its Type2 box is
			// cancelled before the popup and the bag are closed.
			string text = m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_Bag", "wait 1", "click " + Bag + "Tab_Use", "click InventorySlot(Clone)/Item=宝箱",
				"wait 1", "click " + Hud + "Window_TreasureBox(Clone)/Button_Open", "wait 2", "show " + Hud + "Window_TutorialReward(Clone)/Rewards",
				"click " + Hud + "Window_TutorialReward(Clone)/Buttons/Button_Ok", "wait 1", "click " + Bag + "Tab_Material",
				"click InventorySlot(Clone)/Item=リボン", "wait 1", "click " + Hud + "Window_ItemInfo(Clone)/Button_Sell", "click " + Sell + "Button_Plus", "click " + Sell + "Button_Plus",
				"click " + Sell + "Button_Plus", "show " + Sell + "Count", "click " + Sell + "Button_Sell", "wait 1", "click " + Bag + "Button_Extend", "wait 0.5",
				"show " + Hud + "Window_PopupExtend(Clone)", "click " + Hud + "Window_PopupExtend(Clone)/Button_Extend", "wait 1", "show " + Hud + "Window_InvenExpandResult(Clone)",
				"click " + Hud + "Window_InvenExpandResult(Clone)/Button_Close", "click " + Bag + "Button_Extend", "wait 0.5",
				"click " + Hud + "Window_PopupExtend(Clone)/Button_Extend", "show " + Box + "Message", "click " + Box + "Type2/Button_Cancel",
				"click " + Hud + "Window_PopupExtend(Clone)/Button_Close", "click " + Bag + "Button_Close", "wait 1");
			// Shown rows have the form path, two spaces, quoted text, so matching that exact form
			// checks both the object and its text.
			Assert.Contains("Rewards/UseNode/Slot(Clone)/Item/Name  \"リボン\"", text);
			Assert.Contains("Window_PopupItemSell(Clone)/Count  \"2\"", text);
			Assert.Contains("Window_PopupExtend(Clone)/Title  \"バッグの空き\"", text);
			Assert.Contains("Window_PopupExtend(Clone)/Notice  \"バッグを広げますか？\"", text);
			Assert.Contains("Window_InvenExpandResult(Clone)/Title/Bag  \"バッグの空き\"", text);
			// The result window must show the bag's title variant and not the dress room's.
			Assert.DoesNotContain("Title/DressRoom", text);
			Assert.Contains("Window_InvenExpandResult(Clone)/Added  \"20\"", text);
			Assert.Contains("Window_MessageBox/Message  \"ハートが足りません。\"", text);	// the next step is offered
		}

		// The select box: a second pick past its one gets the code's message; the picked three buttons are given and kept.
		[Fact]
		public void OpensTheSelectBoxForThePickedItem()
		{
			// Picking a second slot while one is already picked brings up a Type1 message box,
			// which is acknowledged before Open. The confirm window's Items are shown before the
			// final Open.
			string text = m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_Bag", "wait 1", "click " + Bag + "Tab_Use", "click InventorySlot(Clone)/Item=選べる箱",
				"wait 1", "click " + Hud + "Window_TreasureBox(Clone)/Button_Open", "wait 1", "click SelectSlot(Clone)=ボタン", "click SelectSlot(Clone)=リボン", "wait 0.5",
				"show " + Box + "Message", "click " + Box + "Type1/Button_Ok", "click " + Hud + "Window_TreasureBoxSelect(Clone)/Button_Open", "wait 0.5",
				"show " + Hud + "Window_TreasureBoxSelectConfirm(Clone)/Items", "click " + Hud + "Window_TreasureBoxSelectConfirm(Clone)/Button_Open", "wait 1",
				"show " + Hud + "Window_TutorialReward(Clone)/Rewards", "click " + Hud + "Window_TutorialReward(Clone)/Buttons/Button_Ok", "click " + Bag + "Button_Close", "wait 1");
			// The record is read after the run, so it holds what the server stored from the game's
			// requests.
			PlayerRecord hana = m_Game.Server.Players().First(p => p.Nickname == "Hana");
			Assert.Contains("Window_MessageBox/Message  \"選べるのは1個までです。\"", text);
			Assert.Contains("PickedSlot(Clone)/Item/Name  \"ボタン\"", text);
			Assert.Contains("Rewards/UseNode/Slot(Clone)/Item/Name  \"ボタン\"", text);
			// GetValueOrDefault reads a missing key as 0, so a lost item fails the Equal instead
			// of throwing. The slot that was not picked must be absent entirely.
			Assert.Equal(3, hana.StackItems.GetValueOrDefault(17004));
			Assert.False(hana.StackItems.ContainsKey(17003));
		}

		// The sofa's item info previews it: the preview window draws the sofa.
		[Fact]
		public void PreviewsTheSofa()
		{
			string text = m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_Bag", "wait 1", "click " + Bag + "Tab_Place", "click InventorySlot(Clone)/Item=ソファ",
				"wait 1", "click " + Hud + "Window_ItemInfo(Clone)/Button_Preview", "wait 0.5", "show " + Hud + "Window_ItemPreview(Clone)",
				"click " + Hud + "Window_ItemPreview(Clone)/Button_Close", "click " + Hud + "Window_ItemInfo(Clone)/Button_Close", "click " + Bag + "Button_Close", "wait 1");
			Assert.Contains("Window_ItemPreview(Clone)/Name  \"ソファ\"", text);
			// The sofa object under the preview's Object node proves the model was spawned, not
			// only that the name was set.
			Assert.Contains("Window_ItemPreview(Clone)/Object/obj_sofa(Clone)", text);
		}
	}
}
