using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using GameServerStandIn;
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

		// a seed dragged from the plot's list onto it, an ampoule dragged onto the plant, the grown turnips harvested into the bag;
		// then a carrot planted on the plot, harvested by dragging the gather tool onto it
		[Fact]
		public void PlantsASeedUsesAnAmpouleAndHarvestsIntoTheBag()
		{
			string text = m_Game.Run(GrowTurnips.Concat(new[] { "click " + Hud + "Window_MainMenu(Clone)/Button_Bag", "wait 1", "click " + Hud + "Window_Inventory(Clone)/Tab_Material",
				"show " + Hud + "Window_Inventory(Clone)", "click " + Hud + "Window_Inventory(Clone)/Button_Close", "wait 1" }).ToArray());
			Assert.Contains("Item/Name  \"かぶ\"", text);
			Assert.Contains("Item/Count  \"3\"", text.Substring(text.IndexOf("\"かぶ\"")));
			string tool = m_Game.Run("touch " + Field + "obj_seedplot", "wait 1",
				"drag " + Hud + "Window_ItemFarmingBottomList(Clone)/Scroll/UseNode/SeedSlot(Clone)=にんじん 100 450 0.5", "wait 2",
				"touch " + Field + "farm_carrot", "wait 1", "show " + Hud + "Window_MenuGatherTool(Clone)",
				"drag " + Hud + "Window_MenuGatherTool(Clone)/Drag 0 600 1.5", "wait 2", "show " + Field + "obj_seedplot");
			Assert.Contains("Window_MenuGatherTool(Clone)/Drag  [click]", tool);
			Assert.Contains(Field + "obj_seedplot  [click]", tool);
		}

		// the pumpkin plot's seed is not in the bag: tapping it says so; its carrot crop is locked until level 5
		[Fact]
		public void PlantingWithoutTheSeedShowsTheMessage()
		{
			string text = m_Game.Run("touch " + Field + "obj_pumpkinplot", "wait 1",
				"click " + Hud + "Window_ItemFarmingBottomList(Clone)/Scroll/UseNode/SeedSlot(Clone)",
				"show UI_Common(Clone)/MessageBoxPool/Window_MessageBox/Message", "click UI_Common(Clone)/MessageBoxPool/Window_MessageBox/Type1/Button_Ok",
				"click " + Hud + "Window_ItemFarmingBottomList(Clone)/Scroll/UseNode/SeedSlot(Clone)=にんじん", "wait 0.5",
				"show " + Hud + "Window_FarmingOpenCondition(Clone)",
				"click " + Hud + "Window_ItemFarmingBottomList(Clone)/Button_Close", "wait 1");
			Assert.Contains("Window_MessageBox/Message  \"この種がありません。\"", text);
			Assert.Contains("Window_FarmingOpenCondition(Clone)/Condition  \"レベル5から\"", text);
		}

		// the ampoule of the stone reserved in the mine, dropped on the mine itself instead of its slot window: nothing is
		// planted with it there, and the list stays open
		[Fact]
		public void AnAmpouleDroppedOnTheMineKeepsTheList()
		{
			string list = Hud + "Window_FarmingBottomList(Clone)/", slot = "drag " + list + "Scroll/UseNode/FarmSlot(Clone) ";
			string text = m_Game.Run("touch " + Field + "obj_mine", "wait 1", slot + "50 270 0.5", "wait 1", "click " + Hud + "Window_MineMultiSlot(Clone)/Slot1",
				"wait 1", slot + "200 450 0.5", "wait 1", "show " + list + "Button_Close", "click " + list + "Button_Close", "wait 1");
			Assert.DoesNotContain("NullReferenceException", text);
			Assert.Contains(list + "Button_Close  \"Close\"", text);
		}

		// a new player grows turnips on the seed plot, plants the heart flower bed and her last seed on the plot: it is taken;
		// she reserves a stone (its list slot shows its price, the ampoule's its name) in the mine's first slot, the locked second
		// slot tells the level it opens at, and makes the stone ready with an ampoule; after a new start both plants stand
		// on their plots, the first bag open lists all her items and the stone is dug from the kept reservation
		[Fact]
		public void TheLastSeedIsPlantedAndCropsStayAfterANewStart()
		{
			string seeds = Hud + "Window_ItemFarmingBottomList(Clone)/Scroll/UseNode/SeedSlot(Clone)", mine = Hud + "Window_MineMultiSlot(Clone)/";
			string list = Hud + "Window_FarmingBottomList(Clone)/Scroll/UseNode", reserve = "drag " + list + "/FarmSlot(Clone) 50 270 0.5";
			string text = m_Game.RunSecondPlayer("kai", GameFixture.NewPlayerSession("Kai").Concat(GrowTurnips).Concat(new[] { "touch " + Field + "obj_heartbed", "wait 1",
				"drag " + seeds + " 125 450 0.5", "wait 2", "touch " + Field + "obj_seedplot", "wait 1", "drag " + seeds + " 200 450 0.5", "wait 2",
				"touch " + Field + "obj_mine", "wait 1", "show " + list, reserve, "wait 1", "click " + mine + "Slot2", "click " + mine + "Slot2/Open",
				"show UI_Common(Clone)/Camera/Window_CommonNotify(Clone)/Message", "click " + mine + "Slot1", "wait 1", "show " + Hud + "Window_ReserveFarmingProgress(Clone)",
				"show " + list, reserve, "wait 2", "show " + mine + "Slot1" }).ToArray());
			Assert.Contains("FarmSlot(Clone)/Farming/Price  \"0\"", text);
			Assert.Contains("FarmSlot(Clone)/Ampoule/Name  \"成長アンプル\"", text);
			Assert.DoesNotContain("NullReferenceException", text);
			Assert.Contains("Window_CommonNotify(Clone)/Message  \"レベル5から開けます。\"", text);
			Assert.Contains("Window_ReserveFarmingProgress(Clone)/Name  \"いし\"", text);
			Assert.Contains(mine + "Slot1/Complete", text);
			PlayerRecord kai = m_Game.Server.Players().First(p => p.Nickname == "Kai");
			Assert.Equal(0, kai.StackItems.GetValueOrDefault(18011));
			text = m_Game.RunSecondPlayer("kai", "wait 20", "click " + Hud + "Window_MainMenu(Clone)/Button_Bag", "wait 1", "show " + Hud + "Window_Inventory(Clone)/Scroll",
				"click " + Hud + "Window_Inventory(Clone)/Button_Close", "wait 1", "show " + Field, "touch " + Field + "obj_mine", "wait 1", "click " + mine + "Slot1", "wait 2");
			Assert.Contains("InventorySlot(Clone)/Item/Name  \"ソファ\"", text);	// the first bag open after the start lists all tabs' items
			Assert.Equal(2, Regex.Matches(text, Field + "farm_turnip  \\[click\\]").Count);
			Assert.DoesNotContain(Field + "obj_seedplot  [click]", text);
			Assert.Equal(1, kai.StackItems.GetValueOrDefault(18505));
		}
	}
}
