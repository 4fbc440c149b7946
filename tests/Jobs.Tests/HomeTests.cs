using System.Linq;
using GameServerStandIn;
using Xunit;

namespace Jobs.Tests
{
	[Collection("Game")]
	public class HomeTests
	{
		readonly GameFixture m_Game;

		public HomeTests(GameFixture game) { m_Game = game; }

		[Fact]
		public void HomeScreenShowsMyHome()
		{
			Assert.Contains("Window_RoomTop(Clone)/Title  \"My Home\"", m_Game.Run("show"));
		}

		// a carrot juice made at the cooking table (100 exp) takes a new player past the level 2 threshold: the server
		// raises the level and the level-up window follows the crafting result
		[Fact]
		public void CraftingPastTheThresholdRaisesTheLevel()
		{
			const string Hud = "UI_Main(Clone)/HudCamera/";
			PlayerRecord hana = m_Game.Server.Players().First(p => p.Nickname == "Hana");
			Assert.Equal(1, hana.Level);
			string text = m_Game.Run("touch MainRoom/ObjectManager/obj_cooktable", "wait 1", "click Slot(Clone)=にんじんジュース", "wait 1",
				"click " + Hud + "Window_CraftingMake(Clone)/Button_Make", "wait 2.5", "click " + Hud + "Window_CraftingResult(Clone)/Button_Ok", "wait 1",
				"show " + Hud + "Window_LevelUpResult(Clone)", "click " + Hud + "Window_LevelUpResult(Clone)/Button_Close", "wait 0.5",
				"click " + Hud + "Window_CraftingMake(Clone)/Button_Close", "wait 1", "show " + Hud);
			Assert.Contains("Window_LevelUpResult(Clone)/Level  \"2\"", text);
			Assert.Contains("Window_LevelUpResult(Clone)/Reward  \"5\"", text);
			Assert.DoesNotContain("Window_LevelUpResult(Clone)/Button_Close", text.Substring(text.LastIndexOf("> show")));
			Assert.Equal(2, hana.Level);
		}
	}
}
