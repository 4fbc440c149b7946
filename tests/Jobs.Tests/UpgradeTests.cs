/*
 * Upgrades the cooking table through its detail window, using a touch on the room object as the
 * way in. The same touch opens a different window depending on state: the craft list, the detail
 * window, the upgrade result, then the detail window with its new title. The first test crafts the
 * material before upgrading. The second expects the upgrade window to offer only its impossible
 * button.
 */
using Xunit;

namespace Jobs.Tests
{
	[Collection("Game")]
	public class UpgradeTests
	{
		const string Hud = "UI_Main(Clone)/HudCamera/";
		const string Table = "touch MainRoom/ObjectManager/obj_cooktable";
		const string Box = "UI_Common(Clone)/MessageBoxPool/Window_MessageBox/";
		readonly GameFixture m_Game;

		public UpgradeTests(GameFixture game) { m_Game = game; }

		// a nail made from a carrot at the cooking table, the table upgraded with it to its next grade
		[Fact]
		public void UpgradesTheCookingTableWithANail()
		{
			// The "wait 4" after Make and after Upgrade leaves time for the craft and the upgrade
			// to finish before the next touch.
			string text = m_Game.Run(Table, "wait 1", "click Slot(Clone)=くぎ", "wait 1", "click " + Hud + "Window_CraftingMake(Clone)/Button_Make", "wait 4",
				"click " + Hud + "Window_CraftingResult(Clone)/Button_Ok", "wait 1", "click " + Hud + "Window_CraftingMake(Clone)/Button_Close", "wait 1",
				Table, "wait 1", "click " + Hud + "Window_CraftingDetail(Clone)/Button_Upgrade", "wait 1", "show " + Hud + "Window_ItemUpgrade(Clone)",
				"click " + Hud + "Window_ItemUpgrade(Clone)/Button_Upgrade", "wait 4",
				Table, "wait 2", "show " + Hud + "Window_ItemUpgradeResult(Clone)/MainItem", "click " + Hud + "Window_ItemUpgradeResult(Clone)/Button_Ok", "wait 1",
				Table, "wait 1", "show " + Hud + "Window_CraftingDetail(Clone)/Title", "click " + Hud + "Window_CraftingDetail(Clone)/Button_Close", "wait 1");
			// The "show" dump of the upgrade window lists its buttons, so Button_Impossible must
			// be absent when the material is there.
			Assert.DoesNotContain("Window_ItemUpgrade(Clone)/Button_Impossible", text);
			Assert.Contains("MainItem/Name  \"上等な料理台\"", text);
			Assert.Contains("Window_CraftingDetail(Clone)/Title  \"上等な料理台\"", text);
		}

		// no nail in the bag: the upgrade says the materials are missing
		[Fact]
		public void UpgradingWithoutTheNailShowsTheMessage()
		{
			string text = m_Game.Run(Table, "wait 1", "click " + Hud + "Window_CraftingDetail(Clone)/Button_Upgrade", "wait 1",
				"show " + Hud + "Window_ItemUpgrade(Clone)", "click " + Hud + "Window_ItemUpgrade(Clone)/Button_Impossible", "show " + Box + "Message", "click " + Box + "Type1/Button_Ok",
				"click " + Hud + "Window_ItemUpgrade(Clone)/Button_Close", "wait 0.5", "click " + Hud + "Window_CraftingDetail(Clone)/Button_Close", "wait 1");
			// Without the material the dump must lack Button_Upgrade, and the impossible button's
			// tap yields the missing-materials message.
			Assert.DoesNotContain("Window_ItemUpgrade(Clone)/Button_Upgrade", text);
			Assert.Contains("Window_MessageBox/Message  \"アップグレードの材料が足りません。\"", text);
		}
	}
}
