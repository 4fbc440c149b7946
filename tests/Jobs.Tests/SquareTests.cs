using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace Jobs.Tests
{
	[Collection("Game")]
	public class SquareTests
	{
		const string Hud = "UI_Main(Clone)/HudCamera/";
		const string Chat = Hud + "Window_SquareChat(Clone)/";
		readonly GameFixture m_Game;

		public SquareTests(GameFixture game) { m_Game = game; }

		static string[] Enter(int channel)
		{
			return new[] { "click " + Hud + "Window_MainMenu(Clone)/Button_Square", "wait 1", "type " + Hud + "Window_ChannelChange(Clone)/ChannelInput " + channel,
				"click " + Hud + "Window_ChannelChange(Clone)/Button_Change", "wait 5" };
		}

		static readonly string[] GoHome = { "touch MainRoom/ObjectManager/obj_gohome", "wait 6", "show " + Hud + "Window_MainMenu(Clone)/Button_Square" };

		// Hana waits in channel 27; Nagi comes from channel 26 by the channel window's change, sees her and says hello while Hana says hello back:
		// each sees both lines and two members. Hana's focus menu on Nagi walks her there, then she goes home. After a new start Nagi's banned word is refused.
		[Fact]
		public void ChatLineIsSeenByTheOtherPlayerInTheChannel()
		{
			m_Game.Run(Enter(27));
			Task<string> nagi = Task.Run(() => m_Game.RunSecondPlayer("nagi", GameFixture.NewPlayerSession("Nagi").Concat(Enter(26)).Concat(new[] {
				"click " + Chat + "Button_ChannelInfo", "wait 1", "click " + Hud + "Window_ChannelInfo(Clone)/Button_Change", "wait 1",
				"type " + Hud + "Window_ChannelChange(Clone)/ChannelInput 27", "click " + Hud + "Window_ChannelChange(Clone)/Button_Change", "wait 3", "show RsSquareMgr",
				"type " + Chat + "ChatInput Hello Hana", "click " + Chat + "Button_Send", "wait 10", "show " + Chat + "Scroll",
				"click " + Chat + "Button_ChannelInfo", "wait 1", "show " + Hud + "Window_ChannelInfo(Clone)/PlayerCount" }).ToArray()));
			string seen = "";
			for (int i = 0; i < 150 && !nagi.IsCompleted && !seen.Contains("RsSquareMgr/Nagi/"); i++)
				seen = m_Game.Run("wait 1", "show RsSquareMgr");
			// her square loads after the join shows her; then Hana's line
			string text = m_Game.Run("wait 4", "type " + Chat + "ChatInput Hello Nagi", "click " + Chat + "Button_Send", "click " + Chat + "Button_ChannelInfo", "wait 1",
				"show " + Hud + "Window_ChannelInfo(Clone)/PlayerCount", "click " + Hud + "Window_ChannelInfo(Clone)/Button_Close");
			string second = nagi.Result;
			// the field dragged up, so that the HUD at the screen's centre covers no part of Nagi
			text += m_Game.Run(new[] { "show " + Chat + "Scroll", "drag MainRoom/ObjectManager/obj_table 0 100", "wait 1", "touch RsSquareMgr/Nagi/char_girl", "wait 1",
				"click " + Hud + "Window_SquareMenuFocusChar(Clone)/Button_Move", "wait 1" }.Concat(GoHome).ToArray());
			string again = m_Game.RunSecondPlayer("nagi", new[] { "wait 20" }.Concat(Enter(29)).Concat(new[] { "type " + Chat + "ChatInput cheat again", "click " + Chat + "Button_Send",
				"wait 1", "show UI_Common(Clone)/MessageBoxPool/Window_MessageBox/Message" }).ToArray());
			Assert.Contains("RsSquareMgr/Hana/", second);
			foreach (string output in new[] { text, second })
			{
				Assert.Contains("ChatSlot(Clone)/Text  \"Nagi:Hello Hana\"", output);
				Assert.Contains("ChatSlot(Clone)/Text  \"Hana:Hello Nagi\"", output);
				Assert.Contains("Window_ChannelInfo(Clone)/PlayerCount  \"2\"", output);
			}
			Assert.Contains("clicked " + Hud + "Window_SquareMenuFocusChar(Clone)/Button_Move", text);
			Assert.DoesNotContain("NullReferenceException", text);	// the menu closes with its tween, after the move reads its character
			Assert.Contains("Window_MainMenu(Clone)/Button_Square  \"Square\"", text);
			Assert.Contains("Message  \"「cheat」は使えない言葉です。\"", again);	// the saved word list is read whole
		}

		// Send with nothing typed: the code sends no empty line, so the chat list stays empty.
		[Fact]
		public void EmptyChatLineIsNotSent()
		{
			string text = m_Game.Run(Enter(28).Concat(new[] { "click " + Chat + "Button_Send", "wait 2", "show " + Chat + "Scroll" }).Concat(GoHome).ToArray());
			Assert.Contains(Chat + "Scroll/UseNode", text);
			Assert.DoesNotContain("ChatSlot(Clone)", text);
			Assert.Contains("Window_MainMenu(Clone)/Button_Square  \"Square\"", text);
		}
	}
}
