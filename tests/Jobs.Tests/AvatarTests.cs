using System.Linq;
using Xunit;

namespace Jobs.Tests
{
	[Collection("Game")]
	public class AvatarTests
	{
		const string Hud = "click UI_Main(Clone)/HudCamera/Window_MainMenu(Clone)/Button_DressRoom";
		const string Dress = "UI_Main(Clone)/HudCamera/Window_DressRoom(Clone)";
		const string Dye = "UI_Main(Clone)/HudCamera/Window_DyeMain(Clone)";
		const string Preset = "UI_Main(Clone)/HudCamera/Window_AvatarPreset(Clone)";
		const string Nick = "UI_Main(Clone)/HudCamera/Window_NickNameChange(Clone)";
		const string Box = "UI_Common(Clone)/MessageBoxPool/Window_MessageBox";
		const string Use = "click UI_Main(Clone)/HudCamera/Window_ItemInfo(Clone)/Button_Use";

		readonly GameFixture m_Game;

		public AvatarTests(GameFixture game) { m_Game = game; }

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
			string wear = "click " + Dress + "/Scroll/UseNode/Slot(Clone)";
			string shown = m_Game.Run(Hud, "wait 2", wear, "wait 1", Use, wear, "wait 1", Use, "click " + Dress + "/Button_Save", "wait 2",
				"show " + Dress + "/Equip_Hair", "show " + Dress + "/Equip_Clothes",
				"click " + Dress + "/Button_Dye", "wait 2", "click " + Dye + "/Dyes/UseNode/Slot(Clone)", "wait 1", Use, "wait 2",
				"click " + Dye + "/Targets/UseNode/Slot(Clone)", "click " + Dye + "/Button_Dye", "wait 1",
				"click UI_Main(Clone)/HudCamera/Window_DyeReady(Clone)/Button_Dye", "wait 6", "show UI_Main(Clone)/HudCamera/Window_DyeResult(Clone)",
				"click UI_Main(Clone)/HudCamera/Window_DyeResult(Clone)/Button_Ok", "click " + Dye + "/Button_Close", "wait 1",
				"click " + Dress + "/Button_Close", "wait 1");
			Assert.Contains("Equip_Hair/Item/Name  \"リボンヘア\"", shown);
			Assert.Contains("Equip_Clothes/Item/Name  \"セーラーワンピース\"", shown);
			Assert.Contains("Window_DyeResult(Clone)/Color  \"ブラウン\"", shown);

			// A preset costs 50 hearts (a new player has 10); the nickname change's answer brings the money.
			m_Game.Server.Players().First(p => p.Nickname == "Hana").Heart += 50;
			Assert.Contains("名前が変わりました。", ChangeNickname("Yuna"));
			Assert.Contains(m_Game.Server.Players(), p => p.Nickname == "Yuna");

			string presets = m_Game.Run(new[] { Hud, "wait 2", "click " + Dress + "/Button_Preset", "wait 1",
				"click " + Preset + "/Scroll/UseNode/Slot(Clone)/Lock/Button_Expand", "wait 1", "click " + Dress + "/Button_Save", "wait 1",
				"type UI_Main(Clone)/HudCamera/Window_RoomNameEdit(Clone)/InputName Party", "click UI_Main(Clone)/HudCamera/Window_RoomNameEdit(Clone)/Button_Change",
				"wait 2", "show " + Box + "/Message", "click " + Box + "/Type1/Button_Ok" }.Concat(UsePreset).Concat(UsePreset).Concat(new[] {
				"show " + Preset + "/Scroll", "click " + Preset + "/Button_Close", "click " + Dress + "/Button_Close", "wait 1" }).ToArray());
			ChangeNickname("Hana");
			string[] after = presets.Replace("\r", "").Split("> show " + Dress + "/Equip_Hair");
			Assert.Contains("プリセットが増えました。", after[0]);
			Assert.DoesNotContain("リボンヘア", after[1]);
			Assert.Contains("Equip_Hair/Item/Name  \"リボンヘア\"", after[2]);
			Assert.Contains("Preset/Name  \"Party\"", after[2]);
		}

		[Fact]
		public void BannedNicknameGetsItsMessage()
		{
			Assert.Contains("使えない言葉があります。", ChangeNickname("badwordX"));
		}
	}
}
