/*
 * Walks the first two quests and the daily missions through UI commands and checks the log and the
 * server record. The first test reads the first quest's cut scene and completes it, then checks
 * its rewards and the achievement popup. It grows turnips with FarmTests.GrowTurnips and hands
 * three in for the next quest, after which the guide book's NPC page opens. The second test logs
 * in a new player with the login bonus variable set, follows the week's and the month's bonus
 * windows, finishes the day's missions at the next login and counts the "Day 1" mails.
 */
using System.Collections.Generic;
using System.Linq;
using GameServerStandIn;
using Xunit;

namespace Jobs.Tests
{
	[Collection("Game")]
	public class QuestTests
	{
		const string Hud = "UI_Main(Clone)/HudCamera/";
		const string Field = "MainRoom/ObjectManager/";
		readonly GameFixture m_Game;

		public QuestTests(GameFixture game) { m_Game = game; }

		[Fact]
		public void QuestsTakenToTheirRewardsTheSecondByAHarvest()
		{
			// Opens the quest list and its first slot, and prints the cut scene that starts the
			// quest.
			string cutScene = m_Game.Run("click " + Hud + "Window_RoomQuest(Clone)/Button_QuestList", "wait 1",
				"click " + Hud + "Window_RoomQuest(Clone)/List/UseNode/Slot(Clone)", "wait 2", "show " + Hud + "Window_QuestCutScene(Clone)");
			Assert.Contains("Npc0/Dialogue/Text", cutScene);
			// Advances the cut scene, closes the quest window and reopens the slot, so the printed
			// window shows the step already done.
			string quest = m_Game.Run("click " + Hud + "Window_QuestCutScene(Clone)/Button_Next", "wait 2",
				"click " + Hud + "Window_QuestMain(Clone)/Button_Close", "wait 1",
				"click " + Hud + "Window_RoomQuest(Clone)/List/UseNode/Slot(Clone)", "wait 2", "show " + Hud + "Window_QuestMain(Clone)");
			Assert.Contains("Step1/Clear  \"Done\"", quest);
			string result = m_Game.Run("click " + Hud + "Window_QuestMain(Clone)/Button_Complete", "wait 2", "show " + Hud + "Window_QuestResult(Clone)",
				"show " + Hud + "Window_AchieveObtainPopup(Clone)");
			Assert.Contains("Rewards/Gold/Value  \"100\"", result);
			Assert.Contains("Window_AchieveObtainPopup(Clone)/Name  \"はじめてのクエスト\"", result);
			// Prints the whole HUD: the quest list button is back, and no result rewards are left
			// on screen.
			string home = m_Game.Run("click " + Hud + "Window_QuestResult(Clone)/Button_Close", "wait 1", "show " + Hud);
			Assert.Contains("Window_RoomQuest(Clone)/Button_QuestList", home);
			Assert.DoesNotContain("Window_QuestResult(Clone)/Rewards", home);

			// the next quest asks for three turnips: grown on the seed plot with the ampoule the first gave, handed in
			PlayerRecord hana = m_Game.Server.Players().First(p => p.Nickname == "Hana");
			// Runs the farm commands, then opens the next quest from the same first slot.
			string harvest = m_Game.Run(FarmTests.GrowTurnips.Concat(new[] { "click " + Hud + "Window_RoomQuest(Clone)/List/UseNode/Slot(Clone)", "wait 2", "show " + Hud + "Window_QuestMain(Clone)" }).ToArray());
			Assert.Contains("Title  \"かぶの収穫\"", harvest);
			Assert.Contains("Step1/Clear  \"Done\"", harvest);
			// The indexer throws if 18302 is missing, so the harvest must have put some into the
			// bag.
			int turnips = hana.StackItems[18302];
			string handedIn = m_Game.Run("click " + Hud + "Window_QuestMain(Clone)/Button_Complete", "wait 2", "show " + Hud + "Window_QuestResult(Clone)",
				"click " + Hud + "Window_QuestResult(Clone)/Button_Close", "wait 1", "click " + Hud + "Window_MainMenu(Clone)/Button_Book", "wait 2",
				"click " + Hud + "Window_GuideBookMain(Clone)/NPCList/UseNode/Slot(Clone)/Open", "wait 1", "show " + Hud + "Window_GuideBookDetail(Clone)/NPC",
				"click " + Hud + "Window_GuideBookDetail(Clone)/Button_Close", "click " + Hud + "Window_GuideBookMain(Clone)/Button_Close", "wait 1");
			Assert.Contains("Rewards/Gold/Value  \"150\"", handedIn);
			Assert.Contains("Window_GuideBookDetail(Clone)/NPC/Name  \"パン屋\"", handedIn);     // the NPC met after this quest: the book's page opens
			// Example: 5 of 18302 before handing in must become 2.
			Assert.Equal(turnips - 3, hana.StackItems.GetValueOrDefault(18302));
		}

		// the week's and the month's bonuses sent to the post box; the day's missions (a have-item step's shortcut window,
		// turnips grown) all done at the next login, and the board's reward
		[Fact]
		public void LoginBonusesMailedAndTheDaysMissionsDone()
		{
			const string Missions = Hud + "Window_DailyMission(Clone)/";
			string first, again;
			// Set only for Mika's two runs; the finally clears it even when a run throws.
			System.Environment.SetEnvironmentVariable("GAMESERVER_LOGIN_BONUS", "1");
			try
			{
				// Mika's new session is followed by the daily bonus, the weekly and monthly
				// windows, the missions' have-item shortcut and the turnip growing.
				first = m_Game.RunSecondPlayer("mika", GameFixture.NewPlayerSession("Mika").Concat(new[] { "show " + Hud + "Window_LoginBonusResult(Clone)",
					"click " + Hud + "Window_LoginBonusResult(Clone)/Button_Ok", "click " + Hud + "Window_LoginBonusWeekly(Clone)/Button_Close", "wait 3",
					"show " + Hud + "Window_LoginBonusMonthly(Clone)/Month", "click " + Hud + "Window_LoginBonusResult(Clone)/Button_Ok",
					"click " + Hud + "Window_LoginBonusMonthly(Clone)/Button_Close", "wait 3", "click " + Hud + "Window_MainMenu(Clone)/Button_DailyMission", "wait 2",
					"click " + Missions + "MissionList/UseNode/Slot(Clone)=かぶを3つ持つ/Normal/Button_Goto", "wait 1", "show " + Hud + "Window_QuestStepShortcut(Clone)",
					"click " + Hud + "Window_QuestStepShortcut(Clone)/Button_Close", "click " + Missions + "Button_Close", "wait 1" }).Concat(FarmTests.GrowTurnips).ToArray());
				// After 35 s, the next login's mission list is printed, its first reward button is
				// clicked three times, the board's result is taken, and the post box is printed.
				again = m_Game.RunSecondPlayer("mika", "wait 35", "show " + Hud, "click " + Hud + "Window_MainMenu(Clone)/Button_DailyMission", "wait 2",
					"show " + Missions + "MissionList", "click " + Missions + "MissionList/UseNode/Slot(Clone)/Reward/Button_Reward", "wait 2",
					"click " + Missions + "MissionList/UseNode/Slot(Clone)/Reward/Button_Reward", "wait 2", "click " + Missions + "MissionList/UseNode/Slot(Clone)/Reward/Button_Reward", "wait 2",
					"click " + Missions + "Button_GetResult", "wait 2", "show " + Hud + "Window_DailyMissionResult(Clone)", "click " + Hud + "Window_DailyMissionResult(Clone)/Button_Close",
					"click " + Missions + "Button_Close", "wait 1", "click " + Hud + "Window_MainMenu(Clone)/Button_Post", "wait 2", "show " + Hud + "Window_PostBox(Clone)/Scroll");
			}
			finally
			{
				System.Environment.SetEnvironmentVariable("GAMESERVER_LOGIN_BONUS", null);
			}
			Assert.Contains("Window_LoginBonusResult(Clone)/Day  \"1日目のごほうび\"", first);
			Assert.Contains("Window_LoginBonusResult(Clone)/Message  \"ごほうびはポストに送りました。\"", first);
			// UtcNow.Month is 1 to 12 with no padding, so March must print as "3".
			Assert.Contains("Window_LoginBonusMonthly(Clone)/Month  \"" + System.DateTime.UtcNow.Month + "\"", first);
			Assert.Contains("Window_QuestStepShortcut(Clone)/Button_Farm", first);
			// At the second login the weekly window must not appear again.
			Assert.DoesNotContain("Window_LoginBonusWeekly(Clone)/Button_Close", again);
			Assert.Contains("Reward/Value  \"2/2\"", again);
			Assert.Contains("Window_DailyMissionResult(Clone)/RewardList", again);
			// Splitting on the slot text gives one more part than matches: "a X b X c" splits into
			// 3 parts, so 2 "Day 1" mails.
			Assert.Equal(2, again.Split("PostSlot(Clone)/Message  \"Day 1\"").Length - 1);
		}
	}
}
