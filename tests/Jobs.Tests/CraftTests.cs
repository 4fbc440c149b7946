using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Jobs.Tests
{
	[Collection("Game")]
	public class CraftTests
	{
		const string Hud = "UI_Main(Clone)/HudCamera/";
		const string Field = "MainRoom/ObjectManager/";
		const string Make = Hud + "Window_CraftingMake(Clone)/";
		const string Box = "UI_Common(Clone)/MessageBoxPool/Window_MessageBox/";
		readonly GameFixture m_Game;

		public CraftTests(GameFixture game) { m_Game = game; }

		// turnips harvested, then the cooking table's can-make list (the soup alone) makes a turnip soup from three of them
		[Fact]
		public void CooksATurnipSoupFromHarvestedTurnips()
		{
			string text = m_Game.Run(FarmTests.GrowTurnips.Concat(new[] { "touch " + Field + "obj_cooktable", "wait 1", "click Slot(Clone)=かぶのスープ", "wait 1",
				"show " + Make + "Material1/Count", "click " + Make + "Button_Make", "wait 4",
				"show " + Hud + "Window_CraftingResult(Clone)/MainGetItem", "click " + Hud + "Window_CraftingResult(Clone)/Button_Ok", "wait 1",
				"show " + Make + "Material1/Count", "click " + Make + "Button_Close", "wait 1" }).ToArray());
			Assert.Contains("MainGetItem/Name  \"かぶのスープ\"", text);
			MatchCollection counts = Regex.Matches(text, "Material1/Count  \"(\\d+)/3\"");
			Assert.Equal(2, counts.Count);
			Assert.Equal(int.Parse(counts[0].Groups[1].Value) - 3, int.Parse(counts[1].Groups[1].Value));
		}

		// the table's first recipe needs pumpkin seeds, which no one is given: making it gets the code's message
		[Fact]
		public void CraftingWithoutTheMaterialsShowsTheMessage()
		{
			string text = m_Game.Run("touch " + Field + "obj_cooktable", "wait 1", "click Slot(Clone)=いったかぼちゃの種", "wait 1",
				"show " + Make + "TopInfo/Name", "click " + Make + "Button_Make", "show " + Box + "Message", "click " + Box + "Type1/Button_Ok",
				"click " + Make + "Button_Close", "wait 1");
			Assert.Contains("TopInfo/Name  \"いったかぼちゃの種\"", text);
			Assert.Contains("Window_MessageBox/Message  \"材料が足りません。\"", text);
		}

		// the recipe in the bag opens its window; Make there crafts a carrot juice from two carrots
		[Fact]
		public void TheRecipeInTheBagMakesACarrotJuice()
		{
			string text = m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_Bag", "wait 1", "click " + Hud + "Window_Inventory(Clone)/Tab_Use",
				"click InventorySlot(Clone)/Item=にんじんジュースのレシピ", "wait 1", "show " + Hud + "Window_RecipeInfo(Clone)",
				"click " + Hud + "Window_RecipeInfo(Clone)/Button_Use", "wait 1", "click " + Make + "Button_Make", "wait 4",
				"show " + Hud + "Window_CraftingResult(Clone)/MainGetItem", "click " + Hud + "Window_CraftingResult(Clone)/Button_Ok", "wait 1",
				"click " + Make + "Button_Close", "wait 1");
			Assert.Contains("Window_RecipeInfo(Clone)/GetItem/Name  \"にんじんジュース\"", text);
			Assert.Contains("MainGetItem/Name  \"にんじんジュース\"", text);
		}
	}
}
