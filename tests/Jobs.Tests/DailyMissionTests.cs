/*
 * Checks the daily mission window: taking a finished mission's reward marks its slot done. The
 * board reward button cannot be clicked before every mission is done, so neither the common notice
 * nor the result window ever appears.
 */
using Xunit;

namespace Jobs.Tests
{
	[Collection("Game")]
	public class DailyMissionTests
	{
		const string Window = "UI_Main(Clone)/HudCamera/Window_DailyMission(Clone)/";
		readonly GameFixture m_Game;

		public DailyMissionTests(GameFixture game) { m_Game = game; }

		[Fact]
		public void DoneMissionRewardTaken()
		{
			string list = m_Game.Run("click UI_Main(Clone)/HudCamera/Window_MainMenu(Clone)/Button_DailyMission", "wait 2",
				"click " + Window + "MissionList/UseNode/Slot(Clone)/Reward/Button_Reward", "wait 2", "show " + Window + "MissionList",
				"click " + Window + "Button_Close", "wait 1");
			Assert.Contains("Slot(Clone)/Completed/Text  \"Done\"", list);
		}

		[Fact]
		public void BoardRewardBeforeEveryMissionIsRefused()
		{
			string text = m_Game.Run("click UI_Main(Clone)/HudCamera/Window_MainMenu(Clone)/Button_DailyMission", "wait 2",
				"click " + Window + "Button_GetResult", "wait 1", "show UI_Common(Clone)/Camera/Window_CommonNotify(Clone)",
				"show UI_Main(Clone)/HudCamera/Window_DailyMissionResult(Clone)", "click " + Window + "Button_Close", "wait 1");
			// A refused click and a missing object are written into the transcript as lines
			// instead of failing the run, so the test asserts on those lines.
			Assert.Contains("not clickable (no enabled collider): " + Window + "Button_GetResult", text);
			Assert.Contains("no active object UI_Common(Clone)/Camera/Window_CommonNotify(Clone)", text);
			Assert.Contains("no active object UI_Main(Clone)/HudCamera/Window_DailyMissionResult(Clone)", text);
		}
	}
}
