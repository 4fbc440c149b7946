/*
 * Runs the new-player flow as a second player on the shared game. GameFixture.NewPlayerSession
 * supplies the commands for creating an account and going through the tutorial. The tests splice
 * extra "show" commands into it or cut it short, then run it with RunSecondPlayer under a login of
 * their own. Results are read from the printed text and from the server's PlayerRecord.
 */
using System.Collections.Generic;
using System.Linq;
using GameServerStandIn;
using Xunit;

namespace Jobs.Tests
{
	[Collection("Game")]
	public class TutorialTests
	{
		const string Hud = "UI_Main(Clone)/HudCamera/";

		readonly GameFixture m_Game;

		public TutorialTests(GameFixture game) { m_Game = game; }

		[Fact]
		public void NewPlayerGoesThroughTheMainRoomTutorialAndKeepsItsReward()
		{
			List<string> session = GameFixture.NewPlayerSession("Sora").ToList();
			// Both inserts land just before the first Bag click, and the second IndexOf finds that
			// click again one place further on. The order becomes Comment, Indicator, Bag click.
			// If the command were absent, IndexOf would give -1 and Insert would throw.
			session.Insert(session.IndexOf("click " + Hud + "Window_MainMenu(Clone)/Button_Bag"), "show " + Hud + "Window_TutorialComment(Clone)/Comment");
			session.Insert(session.IndexOf("click " + Hud + "Window_MainMenu(Clone)/Button_Bag"), "show TutorialManager(Clone)/Indicators/Indicator_Use");
			session.Insert(session.IndexOf("click " + Hud + "Window_TutorialReward(Clone)/Buttons/Button_Ok"), "show " + Hud + "Window_TutorialReward(Clone)/Rewards");
			string text = m_Game.RunSecondPlayer("sora", session.ToArray());
			PlayerRecord sora = m_Game.Server.Players().First(p => p.Nickname == "Sora");
			Assert.Contains("Comment  \"ようこそ！バッグを開けてみよう。\"", text);
			Assert.Contains("Indicators/Indicator_Use/Touch(Clone)", text);	// the arrow on Button_Bag
			// Carriage returns are dropped so the name and the count "3" of the same reward slot
			// can be matched as two consecutive lines.
			Assert.Contains("Item/Name  \"小さな花\"\n" + Hud + "Window_TutorialReward(Clone)/Rewards/UseNode/Slot(Clone)/Item/Count  \"3\"", text.Replace("\r", ""));
			Assert.Contains("PlayingTutorial -> Playing", text);
			// GetValueOrDefault gives 0 if the player has no stack under 14001. A count of exactly
			// 3 must be kept, the same 3 the reward window showed.
			Assert.Equal(3, sora.StackItems.GetValueOrDefault(14001));
			Assert.Equal(2, sora.CompletedAllTutorial);
		}

		[Fact]
		public void ANicknameAlreadyTakenGetsItsMessage()
		{
			// TakeWhile stops before the first command naming Button_Create, so the form is filled
			// with the nickname Hana but not sent. The login "hana2" is new while the nickname is
			// already held.
			string[] session = GameFixture.NewPlayerSession("Hana").TakeWhile(c => !c.Contains("Button_Create")).ToArray();
			string text = m_Game.RunSecondPlayer("hana2", session.Concat(new[] { "click " + Hud + "Window_AccountCreate(Clone)/Button_Create", "wait 2",
				"show UI_Common(Clone)/MessageBoxPool/Window_MessageBox/Message" }).ToArray());
			Assert.Contains("Message  \"その名前は使われています。\"", text);
		}
	}
}
