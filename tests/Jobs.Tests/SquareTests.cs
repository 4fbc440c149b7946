using System.Linq;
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

		// Hana waits in channel 27; Sora joins it, sees her and says hello; Hana's chat list shows Sora's line, then she goes home.
		[Fact]
		public void ChatLineIsSeenByTheOtherPlayerInTheChannel()
		{
			m_Game.Run(Enter(27));
			string second = m_Game.RunSecondPlayer("sora", GameFixture.NewPlayerSession("Sora").Concat(Enter(27)).Concat(new[] { "show RsSquareMgr",
				"type " + Chat + "ChatInput Hello Hana", "click " + Chat + "Button_Send", "wait 2" }).ToArray());
			string text = m_Game.Run(new[] { "wait 1", "show " + Chat + "Scroll" }.Concat(GoHome).ToArray());
			Assert.Contains("RsSquareMgr/Hana/", second);
			Assert.Contains("ChatSlot(Clone)/Text  \"Sora:Hello Hana\"", text);
			Assert.Contains("Window_MainMenu(Clone)/Button_Square  \"Square\"", text);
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
