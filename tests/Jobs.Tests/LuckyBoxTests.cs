using System.Linq;
using GameServerStandIn;
using Xunit;

namespace Jobs.Tests
{
	[Collection("Game")]
	public class LuckyBoxTests
	{
		const string Hud = "UI_Main(Clone)/HudCamera/";
		const string Box = "UI_Common(Clone)/MessageBoxPool/Window_MessageBox/";
		const string Info = Hud + "Window_LuckyBoxInfo(Clone)/";
		const string Loading = Hud + "Window_LuckyBoxLoading(Clone)/";
		const string Result = Hud + "Window_LuckyBoxResult(Clone)/";
		readonly GameFixture m_Game;

		public LuckyBoxTests(GameFixture game) { m_Game = game; }

		static readonly string[] OpenTheInfo = { "click " + Hud + "Window_MainMenu(Clone)/Button_LuckyBox", "wait 1", "click Slot_LuckyBox(Clone)", "wait 1" };

		static readonly string[] CloseTheInfo = { "click " + Info + "Button_Close", "click " + Hud + "Window_LuckyBox(Clone)/Button_Close", "wait 1" };

		static int Count(PlayerRecord record, int itemId) { int n; record.StackItems.TryGetValue(itemId, out n); return n; }

		[Fact]
		public void OpensTheBoxWithTheTicketThenChangesTheMPoints()
		{
			PlayerRecord hana = m_Game.Server.Players().First(p => p.Nickname == "Hana");
			int bears = Count(hana, 21502);
			string text = m_Game.Run(OpenTheInfo.Concat(new[]
			{
				"click " + Info + "Button_Ticket", "wait 1", "show " + Box + "Message", "click " + Box + "Type2/Button_Ok", "wait 1",
				"click " + Loading + "Button_Open", "click " + Loading + "Button_Skip", "wait 1", "show " + Result + "Title",
				"click " + Result + "Button_Ok", "wait 1",
				"click " + Info + "Button_MPoint", "wait 1", "click Slot_LuckyBoxMPointItem(Clone)/Result", "wait 1",
				"click " + Hud + "Window_LuckyBoxMPointChange(Clone)/Button_Change", "wait 1", "show " + Result + "Title",
				"click " + Result + "Button_Ok", "wait 1",
			}).Concat(CloseTheInfo).ToArray());
			Assert.Contains("Message  \"ラッキーチケットを使いますか？\"", text);
			Assert.Contains("Title  \"ラッキーボックス\"", text);
			Assert.Contains("Title  \"くまのぬいぐるみ\"", text);
			Assert.Equal(0, Count(hana, 21501));
			Assert.Equal(bears + 2, Count(hana, 21502));
			Assert.Equal(0, hana.MPoint);
		}

		[Fact]
		public void OpeningTenWithoutEnoughGoldShowsTheMessage()
		{
			string text = m_Game.Run(OpenTheInfo.Concat(new[] { "click " + Info + "Button_Buy10", "show " + Box + "Message", "click " + Box + "Type2/Button_Cancel" })
				.Concat(CloseTheInfo).ToArray());
			Assert.Contains("Message  \"ゴールドが足りません。\"", text);
		}
	}
}
