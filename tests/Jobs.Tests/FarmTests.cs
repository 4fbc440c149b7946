using System.Linq;
using Xunit;

namespace Jobs.Tests
{
	[Collection("Game")]
	public class FarmTests
	{
		const string Hud = "UI_Main(Clone)/HudCamera/";
		const string Field = "MainRoom/ObjectManager/";
		readonly GameFixture m_Game;

		public FarmTests(GameFixture game) { m_Game = game; }

		/// <summary>A turnip seed planted on the seed plot, an ampoule used on it, its three turnips harvested.</summary>
		internal static readonly string[] GrowTurnips =
		{
			"touch " + Field + "obj_seedplot", "wait 1",
			"drag " + Hud + "Window_ItemFarmingBottomList(Clone)/Scroll/UseNode/SeedSlot(Clone) 200 450 0.5", "wait 2",
			"touch " + Field + "farm_turnip", "wait 1",
			"drag " + Hud + "Window_AmpouleBottomList(Clone)/Scroll/UseNode/AmpouleSlot(Clone) 200 450 0.5", "wait 2",
			"touch " + Field + "farm_turnip", "wait 2",
		};

		// a seed dragged from the plot's list onto it, an ampoule dragged onto the plant, the grown turnips harvested into the bag
		[Fact]
		public void PlantsASeedUsesAnAmpouleAndHarvestsIntoTheBag()
		{
			string text = m_Game.Run(GrowTurnips.Concat(new[] { "click " + Hud + "Window_MainMenu(Clone)/Button_Bag", "wait 1", "click " + Hud + "Window_Inventory(Clone)/Tab_Material",
				"show " + Hud + "Window_Inventory(Clone)", "click " + Hud + "Window_Inventory(Clone)/Button_Close", "wait 1" }).ToArray());
			Assert.Contains("Item/Name  \"かぶ\"", text);
			Assert.Contains("Item/Count  \"3\"", text.Substring(text.IndexOf("\"かぶ\"")));
		}

		// the pumpkin plot's seed is not in the bag: tapping it says so
		[Fact]
		public void PlantingWithoutTheSeedShowsTheMessage()
		{
			string text = m_Game.Run("touch " + Field + "obj_pumpkinplot", "wait 1",
				"click " + Hud + "Window_ItemFarmingBottomList(Clone)/Scroll/UseNode/SeedSlot(Clone)",
				"show UI_Common(Clone)/MessageBoxPool/Window_MessageBox/Message", "click UI_Common(Clone)/MessageBoxPool/Window_MessageBox/Type1/Button_Ok",
				"click " + Hud + "Window_ItemFarmingBottomList(Clone)/Button_Close", "wait 1");
			Assert.Contains("Window_MessageBox/Message  \"この種がありません。\"", text);
		}
	}
}
