using Xunit;

namespace Jobs.Tests
{
	[Collection("Game")]
	public class AvatarTests
	{
		const string Hud = "UI_Main(Clone)/HudCamera/Window_MainMenu(Clone)/Button_Dress";
		const string Dress = "UI_Main(Clone)/HudCamera/Window_DressRoom(Clone)";
		const string Nick = "UI_Main(Clone)/HudCamera/Window_NickNameChange(Clone)";
		const string Ok = "UI_Common(Clone)/MessageBoxPool/Window_MessageBox/Type1/Button_Ok";

		readonly GameFixture m_Game;

		public AvatarTests(GameFixture game) { m_Game = game; }

		string ChangeNickname(string nickname)
		{
			return m_Game.Run("click " + Hud, "wait 2", "click " + Dress + "/Button_NickName", "wait 1",
				"type " + Nick + "/InputNickName " + nickname, "click " + Nick + "/Button_Change", "wait 1",
				"click " + Ok, "wait 1", "click " + Ok, "wait 2", "show UI_Common(Clone)/MessageBoxPool/Window_MessageBox/Message",
				"click " + Ok, "wait 1", "click " + Nick + "/Button_Close", "click " + Dress + "/Button_Close", "wait 1");
		}

		[Fact]
		public void DressRoomShowsTheWardrobeAndTheNicknameChanges()
		{
			Assert.Contains("\"リボンヘア\"", m_Game.Run("click " + Hud, "wait 2", "show " + Dress + "/Scroll", "click " + Dress + "/Button_Close", "wait 1"));
			Assert.Contains("名前が変わりました。", ChangeNickname("Yuna"));
			Assert.Contains(m_Game.Server.Players(), p => p.Nickname == "Yuna");
			ChangeNickname("Hana");
		}

		[Fact]
		public void BannedNicknameGetsItsMessage()
		{
			Assert.Contains("使えない言葉があります。", ChangeNickname("badwordHana"));
		}
	}
}
