/*
 * Checks the guest book from both sides: the owner writes, edits and removes her own entry, and a
 * second player writes in a friend's book while the owner answers. Every write or delete reports
 * through a Type1 message box that must be acknowledged before the next click. Mio is shared with
 * other test classes, so whichever test runs first creates that player and later ones only log her
 * in again.
 */
using System.Linq;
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
			// The slot's setting button is clicked right after the new entry shows, so it reaches
			// that entry. Edit reopens the same write window, and the shown Scroll must carry the
			// edited text.
			string written = m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_GuestBook", "wait 2", "click " + Main + "Button_Write", "wait 1",
				"type " + Write + "InputMessage Hello book", "click " + Write + "Button_Send", "wait 2", "show " + Box + "Message", "click " + Box + "Type1/Button_Ok",
				"click Slot(Clone)/Top/Button_Setting", "wait 1", "click " + Hud + "Window_GuestBookSetting(Clone)/Button_Edit", "wait 1",
				"type " + Write + "InputMessage Hello again", "click " + Write + "Button_Send", "wait 2", "click " + Box + "Type1/Button_Ok", "show " + Main + "Scroll");
			Assert.Contains("Message  \"書き込みました。\"", written);
			Assert.Contains("Slot(Clone)/Top/Contents  \"Hello again\"", written);
			// Runs in the same game right after, so the only entry's setting button is the edited
			// one. After the delete, no Top/Contents row may remain.
			string removed = m_Game.Run("click Slot(Clone)/Top/Button_Setting", "wait 1", "click " + Hud + "Window_GuestBookSetting(Clone)/Button_Delete", "wait 1",
				"click " + Box + "Type2/Button_Ok", "wait 2", "show " + Box + "Message", "click " + Box + "Type1/Button_Ok", "show " + Main + "Scroll",
				"click " + Main + "Button_Close", "wait 1");
			Assert.Contains("Message  \"削除しました。\"", removed);
			Assert.DoesNotContain("Top/Contents", removed);
		}

		// Mio (her own process) starts, or logs in again if an earlier test made her, then runs the commands.
		internal static string Mio(GameFixture game, params string[] commands)
		{
			// If a player nicknamed Mio already exists on the server, a 25-second wait replaces
			// the new-player steps; otherwise NewPlayerSession creates her. Either way the given
			// commands run after that start in the mio process, and its transcript is returned.
			string[] start = game.Server.Players().Any(p => p.Nickname == "Mio") ? new[] { "wait 25" } : GameFixture.NewPlayerSession("Mio");
			return game.RunSecondPlayer("mio", start.Concat(commands).ToArray());
		}

		// Mio visits Hana's room and writes in her guest book; Hana reads the entry, answers it, sees it in her activity, then removes it.
		[Fact]
		public void FriendWritesAndHostAnswers()
		{
			// Mio follows the main player, opens her profile from the friend list and visits, then
			// writes through the friend write window. The entry is checked in Mio's own view
			// before the owner looks at it.
			string mio = Mio(m_Game, "click " + Hud + "Window_MainMenu(Clone)/Button_Friend", "wait 2", "click " + Hud + "Window_Friend(Clone)/Button_Add", "wait 1",
				"type " + Hud + "Window_FriendAdd(Clone)/InputNickName Hana", "click " + Hud + "Window_FriendAdd(Clone)/Button_Search", "wait 1", "click Slot_FriendAdd(Clone)/Button_Add",
				"wait 1", "click " + Box + "Type1/Button_Ok", "click " + Hud + "Window_FriendAdd(Clone)/Button_Close", "click Slot_Friend(Clone)", "wait 1",
				"click " + Hud + "Window_PopupFriendProfile(Clone)/Button_Visit", "wait 4", "click " + Hud + "Window_FriendRoomTop(Clone)/Button_GuestBook", "wait 2",
				"click " + Main + "Button_WriteFriend", "wait 1", "type " + Hud + "Window_GuestBookFriendWrite(Clone)/InputMessage Hi Hana, nice room",
				"click " + Hud + "Window_GuestBookFriendWrite(Clone)/Button_Send", "wait 2", "show " + Box + "Message", "click " + Box + "Type1/Button_Ok", "show " + Main + "Scroll");
			Assert.Contains("Message  \"書き込みました。\"", mio);
			Assert.Contains("Slot(Clone)/Top/Contents  \"Hi Hana, nice room\"", mio);
			// The reply is written in the owner's write window from the entry's Reply button, so
			// it appears under the entry's Bottom row. The activity list must show the notice of
			// Mio's entry, and the entry is then removed so the book is left empty.
			string text = m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_GuestBook", "wait 2", "show " + Main + "Scroll", "click Slot(Clone)/Top/Button_Reply", "wait 1",
				"type " + Write + "InputMessage Thanks Mio", "click " + Write + "Button_Send", "wait 2", "click " + Box + "Type1/Button_Ok", "show " + Main + "Scroll",
				"click " + Main + "Widget_Alarm/Button_Activity", "wait 2", "show " + Hud + "Window_GuestBookActivity(Clone)/List", "click " + Hud + "Window_GuestBookActivity(Clone)/Button_Close",
				"click Slot(Clone)/Top/Button_Setting", "wait 1", "click " + Hud + "Window_GuestBookSetting(Clone)/Button_Delete", "wait 1", "click " + Box + "Type2/Button_Ok", "wait 2",
				"click " + Box + "Type1/Button_Ok", "click " + Main + "Button_Close", "wait 1");
			Assert.Contains("Slot(Clone)/Top/Name  \"Mio\"", text);
			Assert.Contains("Slot(Clone)/Bottom/Contents  \"Thanks Mio\"", text);
			Assert.Contains("NoticeSlot(Clone)/Message  \"Mioさんがゲストブックに書き込みました。\"", text);
		}

		// An entry of spaces only leaves the send button off: nothing is written, the window stays.
		[Fact]
		public void BlankEntryIsNotSent()
		{
			// The input gets only spaces, and the Send click is still issued. The later show must
			// list the write window's Send button, meaning the window stayed open, and no message
			// box may appear.
			string text = m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_GuestBook", "wait 2", "click " + Main + "Button_Write", "wait 1",
				"type " + Write + "InputMessage   ", "click " + Write + "Button_Send", "wait 1", "show " + Hud, "click " + Write + "Button_Close", "wait 1",
				"click " + Main + "Button_Close", "wait 1");
			Assert.Contains("Window_GuestBookWrite(Clone)/Button_Send", text);
			Assert.DoesNotContain("Window_MessageBox/Message", text);
		}
	}
}
