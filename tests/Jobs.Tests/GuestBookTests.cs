using Xunit;

namespace Jobs.Tests
{
	[Collection("Game")]
	public class GuestBookTests
	{
		const string Hud = "UI_Main(Clone)/HudCamera/";
		const string Main = Hud + "Window_GuestBookMain(Clone)/";
		const string Write = Hud + "Window_GuestBookWrite(Clone)/";
		const string Box = "UI_Common(Clone)/MessageBoxPool/Window_MessageBox/";
		readonly GameFixture m_Game;

		public GuestBookTests(GameFixture game) { m_Game = game; }

		// Hana writes in her own guest book, edits the entry and removes it.
		[Fact]
		public void EntryWrittenEditedAndRemoved()
		{
			string written = m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_GuestBook", "wait 2", "click " + Main + "Button_Write", "wait 1",
				"type " + Write + "InputMessage Hello book", "click " + Write + "Button_Send", "wait 2", "show " + Box + "Message", "click " + Box + "Type1/Button_Ok",
				"click Slot(Clone)/Top/Button_Setting", "wait 1", "click " + Hud + "Window_GuestBookSetting(Clone)/Button_Edit", "wait 1",
				"type " + Write + "InputMessage Hello again", "click " + Write + "Button_Send", "wait 2", "click " + Box + "Type1/Button_Ok", "show " + Main + "Scroll");
			Assert.Contains("Message  \"書き込みました。\"", written);
			Assert.Contains("Slot(Clone)/Top/Contents  \"Hello again\"", written);
			string removed = m_Game.Run("click Slot(Clone)/Top/Button_Setting", "wait 1", "click " + Hud + "Window_GuestBookSetting(Clone)/Button_Delete", "wait 1",
				"click " + Box + "Type2/Button_Ok", "wait 2", "show " + Box + "Message", "click " + Box + "Type1/Button_Ok", "show " + Main + "Scroll",
				"click " + Main + "Button_Close", "wait 1");
			Assert.Contains("Message  \"削除しました。\"", removed);
			Assert.DoesNotContain("Top/Contents", removed);
		}

		// An entry of spaces only leaves the send button off: nothing is written, the window stays.
		[Fact]
		public void BlankEntryIsNotSent()
		{
			string text = m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_GuestBook", "wait 2", "click " + Main + "Button_Write", "wait 1",
				"type " + Write + "InputMessage   ", "click " + Write + "Button_Send", "wait 1", "show " + Hud, "click " + Write + "Button_Close", "wait 1",
				"click " + Main + "Button_Close", "wait 1");
			Assert.Contains("Window_GuestBookWrite(Clone)/Button_Send", text);
			Assert.DoesNotContain("Window_MessageBox/Message", text);
		}
	}
}
