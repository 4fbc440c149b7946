using Xunit;

namespace Jobs.Tests
{
	[Collection("Game")]
	public class AvatarTests
	{
		const string Hud = "click UI_Main(Clone)/HudCamera/Window_MainMenu(Clone)/Button_DressRoom";
		const string Dress = "UI_Main(Clone)/HudCamera/Window_DressRoom(Clone)";
		const string Nick = "UI_Main(Clone)/HudCamera/Window_NickNameChange(Clone)";
		const string Box = "UI_Common(Clone)/MessageBoxPool/Window_MessageBox";

		readonly GameFixture m_Game;

		public AvatarTests(GameFixture game) { m_Game = game; }

		string ChangeNickname(string nickname)
		{
			return m_Game.Run(Hud, "wait 2", "click " + Dress + "/Button_NickName", "wait 1",
				"type " + Nick + "/InputNickName " + nickname, "click " + Nick + "/Button_Change", "wait 1",
				"click " + Box + "/Type2/Button_Ok", "wait 1", "click " + Box + "/Type2/Button_Ok", "wait 2", "show " + Box + "/Message",
				"click " + Box + "/Type1/Button_Ok", "wait 1", "click " + Nick + "/Button_Close", "click " + Dress + "/Button_Close", "wait 1");
		}

		[Fact]
		public void TwoPartsPutOnAndTheNicknameChanged()
		{
			string wear = "click " + Dress + "/Scroll/UseNode/Slot(Clone)";
			string use = "click UI_Main(Clone)/HudCamera/Window_ItemInfo(Clone)/Button_Use";
			string shown = m_Game.Run(Hud, "wait 2", wear, "wait 1", use, wear, "wait 1", use, "click " + Dress + "/Button_Save", "wait 2",
				"show " + Dress + "/Equip_Hair", "show " + Dress + "/Equip_Clothes", "click " + Dress + "/Button_Close", "wait 1");
			Assert.Contains("Equip_Hair/Name  \"リボンヘア\"", shown);
			Assert.Contains("Equip_Clothes/Name  \"セーラーワンピース\"", shown);
			Assert.Contains("名前が変わりました。", ChangeNickname("Yuna"));
			Assert.Contains(m_Game.Server.Players(), p => p.Nickname == "Yuna");
			ChangeNickname("Hana");
		}

		[Fact]
		public void BannedNicknameGetsItsMessage()
		{
			Assert.Contains("使えない言葉があります。", ChangeNickname("badwordX"));
		}
	}
}
