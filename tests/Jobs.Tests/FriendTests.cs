/*
 * Plays social flows between the fixture's main player and second players run in their own
 * processes through RunSecondPlayer, checking both the UI transcript and the server's player
 * records. A second player first changes the server, by placing furniture, planting and writing a
 * greeting. The main player's game then reads those changes back through search, profiles and room
 * visits. The shared command lists keep the menu paths in one place, and each test closes its
 * windows so later tests in the shared game start from the home screen.
 */
using System.Linq;
using GameServerStandIn;
using Xunit;

namespace Jobs.Tests
{
	[Collection("Game")]
	public class FriendTests
	{
		const string Hud = "UI_Main(Clone)/HudCamera/";
		const string Box = "UI_Common(Clone)/MessageBoxPool/Window_MessageBox/";
		const string Profile = Hud + "Window_PopupFriendProfile(Clone)/";
		readonly GameFixture m_Game;

		public FriendTests(GameFixture game) { m_Game = game; }

		/// <summary>
		/// Opens the friend window and its add window. Callers append the nickname typing and the
		/// search click.
		/// </summary>
		static readonly string[] Search = { "click " + Hud + "Window_MainMenu(Clone)/Button_Friend", "wait 2", "click " + Hud + "Window_Friend(Clone)/Button_Add", "wait 1" };

		/// <summary>
		/// Counts transcript lines that start with the sofa's path followed by the click marker,
		/// one per clickable sofa object. Lines for other objects, or for a sofa without the
		/// marker, are not counted, so a transcript with two such lines gives 2.
		/// </summary>
		static int Sofas(string text)
		{
			return text.Split('\n').Count(l => l.StartsWith("MainRoom/ObjectManager/obj_sofa  [click]"));
		}

		/// <summary>
		/// Opens the player's own profile from the room top, opens the message editor, types text
		/// and confirms. The text follows the input's path after a space and may itself contain
		/// spaces. The commands assume the room top is showing.
		/// </summary>
		static string[] EditGreeting(string text)
		{
			return new[] { "click " + Hud + "Window_RoomTop(Clone)/Button_Profile", "wait 1", "click " + Hud + "Window_PopupProfile(Clone)/Button_EditMessage", "wait 1",
				"type " + Hud + "Window_PopupEditMessage(Clone)/Input " + text, "click " + Hud + "Window_PopupEditMessage(Clone)/Button_Ok", "wait 1" };
		}

		// Riko places her sofa, plants her heart flower bed and writes her greeting; Hana adds her by nickname, sees her greeting,
		// visits her room (the sofa shows), takes a heart from the bed's balloon (kept in both records), goes home, blocks her
		// (gone from the list) and unblocks her from the block list.
		[Fact]
		public void FriendIsAddedVisitedBlockedAndUnblocked()
		{
			// The second player starts a new session, touches the heart bed, drags a seed slot
			// onto the field, enters edit mode, drags the first inventory slot into the room,
			// confirms and completes, and finally sets the greeting that the main player reads
			// later.
			m_Game.RunSecondPlayer("riko", GameFixture.NewPlayerSession("Riko").Concat(new[] { "touch MainRoom/ObjectManager/obj_heartbed", "wait 1",
				"drag " + Hud + "Window_ItemFarmingBottomList(Clone)/Scroll/UseNode/SeedSlot(Clone) 125 450 0.5", "wait 2", "click " + Hud + "Window_MainMenu(Clone)/Button_Edit", "wait 1",
				"drag " + Hud + "Window_RoomBottomEdit(Clone)/Scroll/UseNode/InventorySlot(Clone) 0 400", "wait 0.5", "click " + Hud + "Window_ObjectCircleUI(Clone)/Button_Confirm",
				"wait 0.5", "click " + Hud + "Window_RoomBottomEdit(Clone)/Button_Complete", "wait 2" }).Concat(EditGreeting("Hi from Riko")).ToArray());
			// Both records are fetched after the second player's run, and the hearts are read
			// before the visit so the gain can be compared.
			PlayerRecord hana = m_Game.Server.Players().First(p => p.Nickname == "Hana"), riko = m_Game.Server.Players().First(p => p.Nickname == "Riko");
			int hearts = hana.Heart;
			string text = m_Game.Run(Search.Concat(new[] { "type " + Hud + "Window_FriendAdd(Clone)/InputNickName Riko", "click " + Hud + "Window_FriendAdd(Clone)/Button_Search",
				"wait 1", "click Slot_FriendAdd(Clone)/Button_Add", "wait 1", "show " + Box + "Message", "click " + Box + "Type1/Button_Ok",
				"click " + Hud + "Window_FriendAdd(Clone)/Button_Close", "show " + Hud + "Window_Friend(Clone)/FriendList", "click Slot_Friend(Clone)=Riko", "wait 1",
				"show " + Profile + "Message", "show " + Profile + "Button_Friend", "click " + Profile + "Button_Visit", "wait 5", "show MainRoom/ObjectManager", "show " + Hud + "Window_FriendRoomTop(Clone)/Title", "show MainRoom/FieldBalloonPanel/UseNode",
				"click MainRoom/FieldBalloonPanel/UseNode/Button_FriendHeartBalloon(Clone)", "wait 2", "show MainRoom/FieldBalloonPanel/UseNode" }).ToArray());
			// The follow result, the greeting in both the list slot and the profile, and the
			// profile's button switched to Unfollow are all checked from the one run.
			Assert.Contains("Message  \"Rikoさんをフォローしました。\"", text);
			Assert.Contains("Slot_Friend(Clone)/Message  \"Hi from Riko\"", text);
			Assert.Contains("Window_PopupFriendProfile(Clone)/Message  \"Hi from Riko\"", text);
			Assert.Contains("Button_Friend/Unfollow  \"Unfollow\"", text);
			Assert.DoesNotContain("Button_Friend/Follow ", text);
			Assert.Contains("Window_FriendRoomTop(Clone)/Title  \"Friend's home\"", text);
			Assert.Equal(1, Sofas(text));
			Assert.Equal(1, text.Split('\n').Count(l => l.StartsWith("MainRoom/FieldBalloonPanel/UseNode/Button_FriendHeartBalloon(Clone)  [click]")));
			// Taking the balloon adds 2 hearts to the visitor and records 2 under her id in the
			// host's HeartsFrom, so the gain shows in both records.
			Assert.Equal(hearts + 2, hana.Heart);
			Assert.Equal(2, riko.HeartsFrom[hana.PlayerId]);
			// Going home and counting sofas again checks that the room drawn is the main player's
			// own. The count must match her stored field objects with that item id, not the
			// friend's single sofa.
			text = m_Game.Run("click " + Hud + "Window_FriendRoomTop(Clone)/Button_MyRoom", "wait 5", "show MainRoom/ObjectManager");
			Assert.Equal(hana.FieldObjects.Values.Count(o => o["itemId"].GetValue<int>() == 15001), Sofas(text));
			// Block asks for confirmation in a Type2 box and reports in a Type1 box. The friend
			// list is shown right after, to prove the friend left it, and then the block list's
			// slot is unblocked through the same two boxes.
			text = m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_Friend", "wait 2", "click Slot_Friend(Clone)=Riko", "wait 1", "click " + Profile + "Button_Block",
				"click " + Box + "Type2/Button_Ok", "wait 1", "show " + Box + "Message", "click " + Box + "Type1/Button_Ok", "show " + Hud + "Window_Friend(Clone)/FriendList",
				"click " + Hud + "Window_Friend(Clone)/Button_Block", "wait 1", "show " + Hud + "Window_BlockFriend(Clone)/BlockList", "click Slot_BlockFriend(Clone)",
				"click " + Box + "Type2/Button_Ok", "wait 1", "show " + Box + "Message", "click " + Box + "Type1/Button_Ok",
				"click " + Hud + "Window_BlockFriend(Clone)/Button_Close", "click " + Hud + "Window_Friend(Clone)/Button_Close", "wait 1");
			Assert.Contains("Message  \"Rikoさんをブロックしました。\"", text);
			Assert.DoesNotContain("Slot_Friend(Clone)/Name  \"Riko\"", text);
			Assert.Contains("Slot_BlockFriend(Clone)/Name  \"Riko\"", text);
			Assert.Contains("Message  \"Rikoさんのブロックを解除しました。\"", text);
		}

		// Hana's word of the day: a banned word (the server's list, fetched by the game) is refused, the counter follows the
		// typing, closing with unsaved text asks first; then her edit is what the server keeps and the profile shows when opened again.
		[Fact]
		public void GreetingEditedOnTheProfileIsKept()
		{
			const string Edit = Hud + "Window_PopupEditMessage(Clone)/";
			// The word is refused by the server's list. Left is shown after typing, so the counter
			// reflects the typed text. Closing the editor with unsaved text asks first, and that
			// Type2 box is confirmed.
			string refused = m_Game.Run("click " + Hud + "Window_RoomTop(Clone)/Button_Profile", "wait 1", "click " + Hud + "Window_PopupProfile(Clone)/Button_EditMessage", "wait 1",
				"show " + Edit + "Title", "type " + Edit + "Input I grow badword here", "show " + Edit + "Left", "click " + Edit + "Button_Ok", "wait 1", "show " + Box + "Message",
				"click " + Box + "Type1/Button_Ok", "click " + Edit + "Button_Close", "wait 1", "show " + Box + "Message", "click " + Box + "Type2/Button_Ok", "wait 1", "show " + Hud,
				"click " + Hud + "Window_PopupProfile(Clone)/Button_Close", "wait 1");
			Assert.Contains("Title  \"今日のひとこと\"", refused);
			Assert.Contains("Left  \"11\"", refused);
			Assert.Contains("Message  \"「badword」は使えない言葉です。\"", refused);
			Assert.Contains("Message  \"保存せずに閉じますか？\"", refused);
			// Only the part after the last show of the HUD is searched, so the check sees the
			// screen after the editor closed and finds no button of it there.
			Assert.DoesNotContain("Window_PopupEditMessage(Clone)/Button_Ok", refused.Substring(refused.LastIndexOf("> show " + Hud)));
			// The refused text must never have reached the server's record.
			Assert.NotEqual("I grow badword here", m_Game.Server.Players().First(p => p.Nickname == "Hana").TodayWord);
			// The accepted edit goes through EditGreeting. Reopening the profile then proves that
			// the shown greeting comes back from what was saved.
			string text = m_Game.Run(EditGreeting("Hello from Hana").Concat(new[] { "click " + Hud + "Window_PopupProfile(Clone)/Button_Close", "wait 1",
				"click " + Hud + "Window_RoomTop(Clone)/Button_Profile", "wait 1", "show " + Hud + "Window_PopupProfile(Clone)/Message",
				"click " + Hud + "Window_PopupProfile(Clone)/Button_Close", "wait 1" }).ToArray());
			Assert.Contains("Window_PopupProfile(Clone)/Message  \"Hello from Hana\"", text);
			Assert.Equal("Hello from Hana", m_Game.Server.Players().First(p => p.Nickname == "Hana").TodayWord);
		}

		// Hana edits a greeting of her profile's greetings, sets her gender in the profile edit and puts a photo (picked from the
		// photo library's stand-in, cropped, uploaded to the server's files) in her first slot; all kept by the server. Mio finds
		// her (follows her unless an earlier test did) and opens that photo from her profile.
		[Fact]
		public void GreetingsProfileEditAndPhotoAreKeptAndAFriendSeesThePhoto()
		{
			const string Own = Hud + "Window_PopupProfile(Clone)/", Preview = Hud + "Window_PopupPhotoPreview(Clone)/";
			// A fresh 24 by 16 PNG is written under a unique temp name and named in PICK_IMAGE for
			// the run. Both are cleared in finally even if the run throws, so no later test picks
			// the file up.
			string picture = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "jobs-pick-" + System.Guid.NewGuid().ToString("N") + ".png");
			System.IO.File.WriteAllBytes(picture, new UnityEngine.Texture2D(24, 16).EncodeToPNG());
			System.Environment.SetEnvironmentVariable("PICK_IMAGE", picture);
			string text;
			try
			{
				text = m_Game.Run("click " + Hud + "Window_RoomTop(Clone)/Button_Profile", "wait 1", "click " + Own + "Button_Greeting", "wait 1",
					"click " + Hud + "Window_ProfileGreeting(Clone)/Heart01", "wait 1", "type " + Hud + "Window_PopupEditMessage(Clone)/Input Thank you, friend",
					"click " + Hud + "Window_PopupEditMessage(Clone)/Button_Ok", "wait 1", "show " + Hud + "Window_ProfileGreeting(Clone)", "click " + Hud + "Window_ProfileGreeting(Clone)/Button_Close",
					"click " + Own + "Button_EditProfile", "wait 1", "show " + Hud + "Window_PopupEdit(Clone)", "click " + Hud + "Window_PopupEdit(Clone)/Button_Female", "click " + Hud + "Window_PopupEdit(Clone)/Button_Edit", "wait 1",
					"click " + Own + "Button_EditProfile", "wait 1", "show " + Hud + "Window_PopupEdit(Clone)/Button_Female", "click " + Hud + "Window_PopupEdit(Clone)/Button_Close",
					"click " + Own + "Photo1", "wait 1", "click " + Preview + "Buttons/Button_ChangePicture", "wait 1", "click " + Hud + "Window_PopupPhotoSelect(Clone)/Button_Album", "wait 1",
					"click " + Hud + "Window_PopupImageCrop(Clone)/Button_Crop", "wait 3", "click " + Preview + "Button_Close", "click " + Own + "Button_Close", "wait 1");
			}
			finally
			{
				System.Environment.SetEnvironmentVariable("PICK_IMAGE", null);
				System.IO.File.Delete(picture);
			}
			PlayerRecord hana = m_Game.Server.Players().First(p => p.Nickname == "Hana");
			Assert.Contains("Heart01  \"Thank you, friend\"", text);
			// The entry at key 1 of Greetings holds the edited text under greeting1.
			Assert.Equal("Thank you, friend", (string)hana.Greetings[1]["greeting1"]);
			Assert.Contains("Button_Female/Selected", text);
			foreach (string row in new[] { "Year", "Month", "Day" })     // the birthday rows' texts (greyed while the birthday is hidden)
				Assert.Matches("Window_PopupEdit\\(Clone\\)/" + row + "/UseNode/TextSlot\\(Clone\\)/Text(_Disable)?  \"[0-9]+\"", text);
			// Gender 2 is what the server stored after the Female button was chosen and saved.
			Assert.Equal(2, hana.Gender);
			// The stored photo URL begins with the server's FilesUrl. Cutting that prefix leaves
			// the name FindFile looks up, so a non-null result shows the upload reached the
			// server's files.
			Assert.NotNull(m_Game.Server.FindFile(hana.PhotoUrls[1].Substring(m_Game.Server.FilesUrl.Length)));
			Assert.DoesNotContain("NullReferenceException", text);     // the preview's refresh reaches the room's own character (on the Character layer)
			Assert.Equal(1, hana.MainPhoto);
			// Runs in the second player's process through GuestBookTests.Mio, which either creates
			// that player or waits on an existing one. Her friend's profile Picture1 opens the
			// preview, which must hold an Image.
			string mio = GuestBookTests.Mio(m_Game, Search.Concat(new[] { "type " + Hud + "Window_FriendAdd(Clone)/InputNickName Hana", "click " + Hud + "Window_FriendAdd(Clone)/Button_Search",
				"wait 1", "click Slot_FriendAdd(Clone)/Button_Add", "wait 1", "click " + Box + "Type1/Button_Ok", "click " + Hud + "Window_FriendAdd(Clone)/Button_Close", "wait 1",
				"click Slot_Friend(Clone)=Hana", "wait 2", "click " + Profile + "Picture1", "wait 2", "show " + Preview }).ToArray());
			Assert.Contains("Window_PopupPhotoPreview(Clone)/Image", mio);
		}

		// A nickname nobody has gets the code's not-found message with the searched text.
		[Fact]
		public void SearchingANicknameNobodyHasShowsTheMessage()
		{
			// Only the message's text depends on the typed nickname. The add and friend windows
			// are closed again so the home screen is left as found.
			string text = m_Game.Run(Search.Concat(new[] { "type " + Hud + "Window_FriendAdd(Clone)/InputNickName Nobody", "click " + Hud + "Window_FriendAdd(Clone)/Button_Search",
				"wait 1", "show " + Box + "Message", "click " + Box + "Type1/Button_Ok", "click " + Hud + "Window_FriendAdd(Clone)/Button_Close",
				"click " + Hud + "Window_Friend(Clone)/Button_Close", "wait 1" }).ToArray());
			Assert.Contains("Message  \"Nobodyさんは見つかりません。\"", text);
		}
	}
}
