using System.Linq;
using Xunit;

namespace Jobs.Tests
{
	[Collection("Game")]
	public class GuideBookTests
	{
		const string Hud = "UI_Main(Clone)/HudCamera/";
		readonly GameFixture m_Game;

		public GuideBookTests(GameFixture game) { m_Game = game; }

		// the collection mission's Go follows its link into the book, whose entry opens on its detail page
		[Fact]
		public void MissionLinkOpensTheBookOnAnEntry()
		{
			string text = m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_DailyMission", "wait 2",
				"click " + Hud + "Window_DailyMission(Clone)/MissionList/UseNode/Slot(Clone)/Normal/Button_Goto", "wait 2",
				"click " + Hud + "Window_GuideBookMain(Clone)/CollectionList/UseNode/Slot(Clone)", "wait 2",
				"show " + Hud + "Window_GuideBookDetail(Clone)",
				"click " + Hud + "Window_GuideBookDetail(Clone)/Button_Close", "click " + Hud + "Window_GuideBookMain(Clone)/Button_Close", "wait 1",
				"click " + Hud + "Window_DailyMission(Clone)/Button_Close", "wait 1");
			Assert.Contains("Window_GuideBookDetail(Clone)/Name  \"野菜\"", text);
			Assert.Contains("Window_GuideBookDetail(Clone)/Desc  \"畑の野菜を集めよう。\"", text);
			Assert.Contains("Items/UseNode/Slot(Clone)/Closed  \"Not yet\"", text);
		}

		// the HUD's book is read as the link reads it: the collection books, and a locked NPC page telling the quest that meets the NPC
		// (open once Hana has finished that quest, in QuestTests)
		[Fact]
		public void HudBookListsTheBooksAndALockedNpcsQuest()
		{
			const string Book = Hud + "Window_GuideBookMain(Clone)/";
			bool met = m_Game.Server.Players().First(p => p.Nickname == "Hana").NpcGfExp.ContainsKey(25850);
			string text = m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_Book", "wait 2", "show " + Book + "CollectionList", "show " + Book + "NPCList",
				"click " + Book + "NPCList/UseNode/Slot(Clone)/Lock", "wait 1", "show " + Hud + "Window_GuideBookLockInfo(Clone)",
				"click " + Hud + "Window_GuideBookLockInfo(Clone)/Button_Close", "click " + Book + "Button_Close", "wait 1");
			Assert.Contains("CollectionList/UseNode/Slot(Clone)/Name  \"野菜\"", text);
			Assert.Contains(met ? "NPCList/UseNode/Slot(Clone)/Open" : "Window_GuideBookLockInfo(Clone)/Title  \"このクエストのあとで会える\"", text);
			Assert.Contains(met ? "NPCList/UseNode/Slot(Clone)/Name  \"パン屋\"" : "List/UseNode/Slot(Clone)/Info  \"かぶの収穫\"", text);
		}
	}
}
