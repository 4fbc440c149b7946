using Xunit;

namespace Jobs.Tests
{
	[Collection("Game")]
	public class TimelineTests
	{
		const string Hud = "UI_Main(Clone)/HudCamera/";
		const string Main = Hud + "Window_TimelineMain(Clone)/";
		const string Write = Hud + "Window_TimelineWrite(Clone)/";
		const string Box = "UI_Common(Clone)/MessageBoxPool/Window_MessageBox/";
		readonly GameFixture m_Game;

		public TimelineTests(GameFixture game) { m_Game = game; }

		// Hana posts with a hashtag; the post is in the feed and takes her sympathy.
		[Fact]
		public void PostWithHashtagTakesSympathy()
		{
			string text = m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_Timeline", "wait 2", "click " + Main + "Button_Write", "wait 1",
				"type " + Write + "InputContent Spring is here #spring", "click " + Write + "Button_Post", "wait 2", "show " + Box + "Message",
				"click " + Box + "Type1/Button_Ok", "click ArticleSlot(Clone)/FeedBack/Button_Like", "wait 1", "show " + Main + "Scroll",
				"click " + Main + "Button_Close", "wait 1");
			Assert.Contains("Message  \"投稿しました。\"", text);
			Assert.Contains("ArticleSlot(Clone)/Contents/Text  \"Spring is here #spring\"", text);
			Assert.Contains("ArticleSlot(Clone)/FeedBack/LikeCount  \"1\"", text);
		}

		// An empty post is not sent: the write window stays open.
		[Fact]
		public void EmptyPostIsNotSent()
		{
			string text = m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_Timeline", "wait 2", "click " + Main + "Button_Write", "wait 1",
				"click " + Write + "Button_Post", "wait 1", "show " + Hud, "click " + Write + "Button_Close", "wait 1", "click " + Main + "Button_Close", "wait 1");
			Assert.Contains("Window_TimelineWrite(Clone)/Button_Post", text);
			Assert.DoesNotContain("Window_MessageBox/Message", text);
		}
	}
}
