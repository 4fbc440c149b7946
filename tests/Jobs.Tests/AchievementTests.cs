/*
 * Drives the shared game through GameFixture commands and checks the text that its show commands
 * print. The first run takes an achievement reward. The next uses a title, which then shows in its
 * slot and in the balloon dialog. The last unuses the title, which removes both again.
 */
using Xunit;

namespace Jobs.Tests
{
	[Collection("Game")]
	public class AchievementTests
	{
		/// <summary>
		/// The trailing slash lets the child paths below be appended directly.
		/// </summary>
		const string Window = "UI_Main(Clone)/HudCamera/Window_Achievement(Clone)/";
		readonly GameFixture m_Game;

		public AchievementTests(GameFixture game) { m_Game = game; }

		[Fact]
		public void AchievementRewardTakenAndTitleUsed()
		{
			// Run returns the transcript. Each shown object appears as its path, its quoted text
			// and flags such as [click] or [off].
			string reward = m_Game.Run("click UI_Main(Clone)/HudCamera/Window_MainMenu(Clone)/Button_Achievement", "wait 2",
				"click " + Window + "AchieveList/UseNode/Slot(Clone)/Complete/Button_GetReward", "wait 2", "show UI_Main(Clone)/HudCamera/Window_AchieveCompletePopup(Clone)");
			Assert.Contains("Reward/Gold/Value  \"50\"", reward);
			string title = m_Game.Run("click UI_Main(Clone)/HudCamera/Window_AchieveCompletePopup(Clone)/Button_Close", "wait 1",
				"click " + Window + "Tab_Title", "show " + Window + "Tab_Achievement", "show " + Window + "AchieveList",
				"click " + Window + "TitleList/UseNode/Slot(Clone)/Button_Use", "wait 2", "show " + Window + "TitleList", "show UI_Dialog(Clone)");
			Assert.Contains("Window_Achievement(Clone)/Tab_Achievement  \"Achievements\"  [click]  [off]", title);
			// Once the title tab is open, the achievement list is inactive, so show reports it as
			// missing.
			Assert.Contains("no active object " + Window + "AchieveList", title);
			Assert.Contains("Slot(Clone)/Title  \"しんまい\"", title);
			Assert.Contains("Slot(Clone)/InUse/Text  \"In use\"", title);
			Assert.Contains("Window_BalloonDialog/Align/Title  \"しんまい\"", title);
			string unused = m_Game.Run("click " + Window + "TitleList/UseNode/Slot(Clone)/Button_UnUse", "wait 2", "show " + Window + "TitleList",
				"click " + Window + "Button_Close", "wait 1", "show UI_Dialog(Clone)");
			Assert.Contains("Slot(Clone)/Button_Use  \"Use\"", unused);
			// After UnUse, neither the in-use marker nor the dialog title is printed.
			Assert.DoesNotContain("InUse", unused);
			Assert.DoesNotContain("Align/Title", unused);
		}
	}
}
