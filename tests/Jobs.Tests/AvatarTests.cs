/*
 * Drives the dress room, dyeing, presets, nickname change and perfumes through GameFixture
 * commands. It checks the printed transcript and the fixture server's player records. The tests
 * share one player in the "Game" collection, and records are looked up by the nickname "Hana", so
 * any rename must end with that name restored. Transcripts are split on repeated show commands so
 * each part can be checked on its own.
 */
using System.Linq;
using Xunit;

namespace Jobs.Tests
{
	[Collection("Game")]
	public class AvatarTests
	{
		/// <summary>
		/// Hud is a whole click command, unlike the path constants, so it can go straight into a
		/// Run list.
		/// </summary>
		const string Hud = "click UI_Main(Clone)/HudCamera/Window_MainMenu(Clone)/Button_DressRoom";
		const string Dress = "UI_Main(Clone)/HudCamera/Window_DressRoom(Clone)";
		const string Dye = "UI_Main(Clone)/HudCamera/Window_DyeMain(Clone)";
		const string Preset = "UI_Main(Clone)/HudCamera/Window_AvatarPreset(Clone)";
		const string Nick = "UI_Main(Clone)/HudCamera/Window_NickNameChange(Clone)";
		const string Box = "UI_Common(Clone)/MessageBoxPool/Window_MessageBox";
		const string Use = "click UI_Main(Clone)/HudCamera/Window_ItemInfo(Clone)/Button_Use";
		const string Info = "UI_Main(Clone)/HudCamera/Window_ItemInfo(Clone)";
		const string Colors = "UI_Main(Clone)/HudCamera/Window_PopupColorInfo(Clone)";
		const string Preview = "UI_Main(Clone)/HudCamera/Window_DyePreview(Clone)";
		const string Bag = "UI_Main(Clone)/HudCamera/Window_Inventory(Clone)";
		const string Extend = "UI_Main(Clone)/HudCamera/Window_PopupExtend(Clone)";
		const string Extended = "UI_Main(Clone)/HudCamera/Window_InvenExpandResult(Clone)";

		readonly GameFixture m_Game;

		public AvatarTests(GameFixture game) { m_Game = game; }

		/// <summary>
		/// The two Type2 confirmations are followed by a show of the message box text, which the
		/// callers check. Then the windows are closed, so the next run starts from the main menu.
		/// </summary>
		string ChangeNickname(string nickname)
		{
			return m_Game.Run(Hud, "wait 2", "click " + Dress + "/Button_NickName", "wait 1",
				"type " + Nick + "/InputNickName " + nickname, "click " + Nick + "/Button_Change", "wait 1",
				"click " + Box + "/Type2/Button_Ok", "wait 1", "click " + Box + "/Type2/Button_Ok", "wait 2", "show " + Box + "/Message",
				"click " + Box + "/Type1/Button_Ok", "wait 1", "click " + Nick + "/Button_Close", "click " + Dress + "/Button_Close", "wait 1");
		}

		/// <summary>Puts the other preset in use, then reopens the dress room and its presets.</summary>
		static readonly string[] UsePreset =
		{
			"click " + Preset + "/Scroll/UseNode/Slot(Clone)/Preset/Button_Use", "wait 2", "click " + Box + "/Type1/Button_Ok",
			"click " + Preset + "/Button_Close", "click " + Dress + "/Button_Close", "wait 1", Hud, "wait 2", "show " + Dress + "/Equip_Hair",
			"click " + Dress + "/Button_Preset", "wait 1",
		};

		[Fact]
		public void TwoPartsPutOnDyedKeptInAPresetAndTheNicknameChanged()
		{
			// The first dress room slot is clicked twice with Use between, and the asserts then
			// find both hair and clothes worn.
			string wear = "click " + Dress + "/Scroll/UseNode/Slot(Clone)";
			// the hair's colour info from its item info; the dye's colours, one's info and its preview on the worn hair
			string shown = m_Game.Run(Hud, "wait 2", wear, "wait 1", "click " + Info + "/DyeColor/Button_ColorInfo", "wait 0.5", "show " + Colors + "/Tooltip",
				"click " + Colors + "/Button_Close", Use, wear, "wait 1", Use, "click " + Dress + "/Button_Save", "wait 2",
				"show " + Dress + "/Equip_Hair", "show " + Dress + "/Equip_Clothes",
				"click " + Dress + "/Button_Dye", "wait 2", "click " + Dye + "/Dyes/UseNode/Slot(Clone)", "wait 1",
				"click " + Info + "/DyeColor/ColorList/UseNode/Slot(Clone)=ブルー", "wait 0.5", "show " + Colors + "/Tooltip", "click " + Colors + "/Button_Close",
				"click " + Info + "/DyeColor/Button_DyePreview", "wait 1", "show UI_Main(Clone)/HudCamera/Window_TooltipDyeColor(Clone)/Board",
				"show " + Preview + "/Parts", "click " + Preview + "/Button_Close", "wait 0.5", Use, "wait 2",
				"click " + Dye + "/Targets/UseNode/Slot(Clone)", "click " + Dye + "/Button_Dye", "wait 1",
				"click UI_Main(Clone)/HudCamera/Window_DyeReady(Clone)/Button_Dye", "wait 6", "show UI_Main(Clone)/HudCamera/Window_DyeResult(Clone)",
				"click UI_Main(Clone)/HudCamera/Window_DyeResult(Clone)/Button_Ok", "click " + Dye + "/Button_Close", "wait 1",
				"click " + Dress + "/Button_Close", "wait 1");
			Assert.Contains("Equip_Hair/Item/Name  \"リボンヘア\"", shown);
			Assert.Contains("Equip_Clothes/Item/Name  \"セーラーワンピース\"", shown);
			Assert.Contains("Window_DyeResult(Clone)/Color  \"ブラウン\"", shown);
			// Part 1 follows the first tooltip shown, the hair's own colour. Part 2 follows the
			// second, the blue chosen from the dye's list.
			string[] popups = shown.Replace("\r", "").Split("> show " + Colors);
			Assert.Contains("Tooltip/Color  \"ブラウン\"", popups[1]);
			Assert.Contains("Tooltip/Color  \"ブルー\"", popups[2]);
			Assert.Contains("Board/Name  \"ブラウン\"", shown);
			Assert.Contains("Parts/Part_Hair/Selected  \"On\"", shown);

			// A preset and the dress room's next 20 slots cost 50 hearts each (a new player has 10); the nickname change's answer brings the money.
			m_Game.Server.Players().First(p => p.Nickname == "Hana").Heart += 100;
			Assert.Contains("名前が変わりました。", ChangeNickname("Yuna"));
			Assert.Contains(m_Game.Server.Players(), p => p.Nickname == "Yuna");

			// This expands a preset slot and saves the outfit as "Party". Running UsePreset twice
			// switches to the other preset and then back, each time showing the worn hair. Last,
			// the dress room is extended.
			string presets = m_Game.Run(new[] { Hud, "wait 2", "click " + Dress + "/Button_Preset", "wait 1",
				"click " + Preset + "/Scroll/UseNode/Slot(Clone)/Lock/Button_Expand", "wait 1", "click " + Dress + "/Button_Save", "wait 1",
				"type UI_Main(Clone)/HudCamera/Window_RoomNameEdit(Clone)/InputName Party", "click UI_Main(Clone)/HudCamera/Window_RoomNameEdit(Clone)/Button_Change",
				"wait 2", "show " + Box + "/Message", "click " + Box + "/Type1/Button_Ok" }.Concat(UsePreset).Concat(UsePreset).Concat(new[] {
				"show " + Preset + "/Scroll", "click " + Preset + "/Button_Close", "click " + Dress + "/Button_Extend", "wait 0.5", "show " + Extend,
				"click " + Extend + "/Button_Extend", "wait 1.5", "show " + Extended, "click " + Extended + "/Button_Close", "click " + Dress + "/Button_Close", "wait 1" }).ToArray());
			// The name goes back to "Hana" so the lookup below and the other tests find the
			// player.
			ChangeNickname("Hana");
			// Part 0 holds the expansion message. Part 1 is the other preset, without the ribbon
			// hair. Part 2 is "Party" again, with it.
			string[] after = presets.Replace("\r", "").Split("> show " + Dress + "/Equip_Hair");
			Assert.Contains("プリセットが増えました。", after[0]);
			Assert.DoesNotContain("リボンヘア", after[1]);
			Assert.Contains("Equip_Hair/Item/Name  \"リボンヘア\"", after[2]);
			Assert.Contains("Preset/Name  \"Party\"", after[2]);
			Assert.Contains(Extend + "/Title  \"ドレスルームの空き\"", presets);
			Assert.Contains(Extended + "/Added  \"20\"", presets);
			Assert.Contains(Extended + "/Title/DressRoom  \"ドレスルームの空き\"", presets);	// the dress room's title, not the bag's
			Assert.Equal(2, m_Game.Server.Players().First(p => p.Nickname == "Hana").DressroomId);
		}

		/// <summary>Puts on the bag's perfume named, then takes the code's notice away.</summary>
		static string[] PutOn(string perfume)
		{
			// The click picks the bag slot whose item text equals the perfume's name.
			return new[] { "click InventorySlot(Clone)/Item=" + perfume, "wait 0.5", Use, "wait 1.5" };
		}

		[Fact]
		public void ThreePerfumesPutOnAFourthChangedForOneAndOneTakenOff()
		{
			string ok = "click " + Box + "/Type1/Button_Ok";
			string change = "UI_Main(Clone)/HudCamera/Window_PerfumeChange(Clone)";
			string slots = "UI_Main(Clone)/HudCamera/Window_RoomTop(Clone)/Perfume";
			// Three perfumes go on. The fourth opens the change window, where Slot2 (the lily, put
			// on second) is swapped for the mint. Later, Slot1 (the rose) is taken off.
			string text = m_Game.Run(new[] { "click UI_Main(Clone)/HudCamera/Window_MainMenu(Clone)/Button_Bag", "wait 1", "click " + Bag + "/Tab_Use" }
				.Concat(PutOn("バラの香水")).Concat(new[] { "show " + Box + "/Message", ok }).Concat(PutOn("ユリの香水")).Concat(new[] { ok })
				.Concat(PutOn("ラベンダーの香水")).Concat(new[] { ok }).Concat(PutOn("ミントの香水")).Concat(new[] {
				"click " + change + "/Slot2", "show " + change, "click " + change + "/Button_Change", "wait 1.5", ok, "click " + Bag + "/Button_Close", "wait 0.5",
				"click " + slots + "/Slot1", "wait 0.5", "show UI_Main(Clone)/HudCamera/Window_PerfumeRemove(Clone)/Buffs",
				"click UI_Main(Clone)/HudCamera/Window_PerfumeRemove(Clone)/Button_Remove", "wait 0.5", "show " + Box + "/Message", "click " + Box + "/Type2/Button_Ok",
				"wait 1.5", ok, "show " + slots }).ToArray()).Replace("\r", "");
			Assert.Contains("Message  \"バラの香水をつけました。\"", text);
			Assert.Contains(change + "/Selected  \"ユリの香水\"", text);
			Assert.Contains(change + "/New  \"ミントの香水\"", text);
			Assert.Contains("Buffs/UseNode/Slot(Clone)/Title  \"クエスト経験値\"", text);
			Assert.Contains("Message  \"バラの香水を外しますか？\"", text);
			// Only the text after the last show of the room's perfume slots is checked.
			string left = text.Substring(text.LastIndexOf("> show " + slots));
			Assert.Contains("/Slot2  \"ミントの香水\"", left);
			Assert.Contains("/Slot3  \"ラベンダーの香水\"", left);
			Assert.DoesNotContain("/Slot1", left);
			// After one perfume is replaced and one is removed, the server keeps two perfume
			// entries. They are sorted by id before the comparison.
			Assert.Equal(new[] { 16023, 16024 }, m_Game.Server.Players().First(p => p.Nickname == "Hana").Perfumes.Keys.OrderBy(id => id));
		}

		[Fact]
		public void BannedNicknameGetsItsMessage()
		{
			// The transcript must carry the refusal message for a word the game does not allow.
			Assert.Contains("使えない言葉があります。", ChangeNickname("badwordX"));
		}
	}
}
