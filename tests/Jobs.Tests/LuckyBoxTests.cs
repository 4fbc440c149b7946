/*
 * Opens the lucky box in each of its ways and checks the result windows, the server's stack items,
 * gold and M-points, and the timeline article made by sharing a result. Command lists for opening
 * the info window, opening a box and closing the info window are reused around each purchase. Gold
 * spent is given back on the record so later tests in the shared game find it unchanged.
 */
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
		const string Notify = "UI_Common(Clone)/Camera/Window_CommonNotify(Clone)/Message";
		const string Option = Hud + "Window_GameOption(Clone)/";
		const string Coupon = Hud + "Window_PopupCouponInput(Clone)/";
		const string Write = Hud + "Window_TimelineWrite(Clone)/";
		const string Main = Hud + "Window_TimelineMain(Clone)/";
		const string Post = Hud + "Window_TimelinePost(Clone)/";
		const string Slot = Post + "Scroll/UseNode/ArticleSlot(Clone)/GameFeed/";
		const string Items = Hud + "Window_TimelinePopupItem(Clone)/";
		readonly GameFixture m_Game;

		public LuckyBoxTests(GameFixture game) { m_Game = game; }

		/// <summary>
		/// Opens the lucky box list from the home menu and the info window of its first slot.
		/// </summary>
		static readonly string[] OpenTheInfo = { "click " + Hud + "Window_MainMenu(Clone)/Button_LuckyBox", "wait 1", "click Slot_LuckyBox(Clone)", "wait 1" };

		static readonly string[] CloseTheInfo = { "click " + Info + "Button_Close", "click " + Hud + "Window_LuckyBox(Clone)/Button_Close", "wait 1" };

		/// <summary>
		/// TryGetValue leaves n at 0 when the item is missing, so an absent stack counts as zero.
		/// </summary>
		static int Count(PlayerRecord record, int itemId) { int n; record.StackItems.TryGetValue(itemId, out n); return n; }

		/// <summary>
		/// Runs a purchase through: opens the box in the loading window, skips its animation, shows
		/// the result's title and closes it.
		/// </summary>
		static readonly string[] OpenTheBox = { "wait 1", "click " + Loading + "Button_Open", "click " + Loading + "Button_Skip", "wait 1", "show " + Result + "Title",
			"click " + Result + "Button_Ok", "wait 1" };

		// The starting ticket opens the box (100 M-points), whose result is shared to the timeline; the star lamp's 300 M-points are
		// too many (a notice, gone by the next box), the bear's 100 are changed; then the box is opened for 50 gold. The shared post's
		// contents open the item popup. A coupon (a wrong code first) brings two tickets by mail: the ticket window opens, one ticket is
		// used there and the last one at once.
		[Fact]
		public void OpensTheBoxWithTheTicketThenChangesTheMPoints()
		{
			// Counts, gold and M-points are read before the run so each change can be asserted as
			// a difference.
			PlayerRecord hana = m_Game.Server.Players().First(p => p.Nickname == "Hana");
			int bears = Count(hana, 21502);
			long gold = hana.Gold, mPoints = hana.MPoint;
			string text = m_Game.Run(OpenTheInfo.Concat(new[] { "click " + Info + "Button_Ticket", "wait 1", "show " + Box + "Message", "click " + Box + "Type2/Button_Ok",
				"wait 1", "click " + Loading + "Button_Open", "click " + Loading + "Button_Skip", "wait 1", "click " + Result + "Button_Share", "wait 1",
				"type " + Write + "GameFeed/InputGameFeedContent My first box!", "click " + Write + "Button_Post", "wait 2", "click " + Box + "Type1/Button_Ok",
				"show " + Result, "click " + Result + "Button_Ok", "wait 1",
				"click " + Info + "Button_MPoint", "wait 1", "click Slot_LuckyBoxMPointItem(Clone)/Result=300", "wait 0.5", "show " + Notify,
				"click Slot_LuckyBoxMPointItem(Clone)/Result=100", "wait 1",
				"click " + Hud + "Window_LuckyBoxMPointChange(Clone)/Button_Change", "wait 1", "show " + Result + "Title",
				"click " + Result + "Button_Ok", "wait 1",
				"click " + Info + "Button_Buy1", "show " + Box + "Message", "click " + Box + "Type2/Button_Ok",
			}).Concat(OpenTheBox).Concat(new[] { "show " + Notify }).Concat(CloseTheInfo).Concat(new[]
			{
				"click " + Hud + "Window_MainMenu(Clone)/Button_Timeline", "wait 2", "click " + Main + "Scroll/UseNode/ArticleSlot(Clone)/FeedBack/Button_Comment", "wait 2",
				"show " + Slot, "click " + Slot + "Contents", "wait 0.5", "show " + Items, "click " + Items + "Scroll/UseNode/Slot(Clone)", "wait 0.5",
				"show " + Hud + "Window_TooltipString(Clone)/Text", "click " + Items + "Button_Close", "click " + Post + "Button_Close", "wait 1",
				"click " + Main + "Button_Close", "wait 1",
			}).ToArray());
			Assert.Contains("Message  \"ラッキーチケットを使いますか？\"", text);
			// Only the text after the first show of the result is searched, so once the result was
			// shared its Share button must be gone.
			Assert.DoesNotContain(Result + "Button_Share", text.Substring(text.IndexOf("> show " + Result)));
			Assert.Contains(Slot + "Desc  \"ラッキーボックスを開けました！\"", text);
			Assert.Contains(Slot + "Text  \"My first box!\"", text);
			Assert.Contains(Slot + "Tags/Tag1  \"#くまのぬいぐるみ\"", text);
			Assert.Contains(Slot + "LB0/Item", text);     // the drawn goods in the post's contents row
			// The item popup must list exactly one slot.
			Assert.Single(text.Split('\n'), l => l.StartsWith(Items + "Scroll/UseNode/Slot(Clone) "));
			Assert.Contains("Window_TooltipString(Clone)/Text  \"くまのぬいぐるみ\"", text);   // the goods' name
			// The stored article must carry the typed text and the game feed fields given here, so
			// the share reached the server as well as the screen.
			Assert.Contains(hana.Articles, a => (string)a["content"] == "My first box!" && (int)a["gameFeed"]["type"] == 14 && (string)a["gameFeed"]["value1"] == "21501" && ((string)a["gameFeed"]["value2"]).Contains("21501"));
			Assert.Contains("Title  \"ラッキーボックス\"", text);
			Assert.Contains("Window_CommonNotify(Clone)/Message  \"Mポイントが足りません。\"", text);
			Assert.Contains("no active object " + Notify, text);    // the notice gone some seconds later
			Assert.Contains("Title  \"くまのぬいぐるみ\"", text);
			Assert.Contains("Message  \"ラッキーボックスを開けますか？\"", text);
			// After this run the stack of item 21501 is empty and item 21502 has grown by 3, both
			// measured against the counts read at the start.
			Assert.Equal(0, Count(hana, 21501));
			Assert.Equal(bears + 3, Count(hana, 21502));
			Assert.Equal(gold - 50, hana.Gold);
			Assert.Equal(mPoints + 100, hana.MPoint);
			hana.Gold += 50;    // given back (the next openings' answers bring it to the game), so the other tests find Hana's gold as before
			// A wrong code comes first and must be refused before the right one is accepted. The
			// mail is then taken from the post box so the ticket window can open; one ticket is
			// used in that window, and the next Ticket click asks through a plain message box
			// instead.
			text = m_Game.Run(new[]
			{
				"click " + Hud + "Window_MainMenu(Clone)/Button_Option", "wait 1", "click " + Option + "Button_Coupon", "wait 1",
				"type " + Coupon + "InputCoupon WRONGCODE1", "click " + Coupon + "Button_Submit", "wait 1", "show " + Box + "Message", "click " + Box + "Type1/Button_Ok",
				"type " + Coupon + "InputCoupon LUCKY2TICKETS", "click " + Coupon + "Button_Submit", "wait 1", "show " + Box + "Message", "click " + Box + "Type1/Button_Ok",
				"click " + Option + "Button_Close", "wait 1",
				"click " + Hud + "Window_MainMenu(Clone)/Button_Post", "wait 1", "click " + Hud + "Window_PostBox(Clone)/Button_ReceiveAll", "wait 1",
				"click " + Hud + "Window_PostBox(Clone)/Button_Close", "wait 1",
			}.Concat(OpenTheInfo).Concat(new[] { "click " + Info + "Button_Ticket", "wait 1", "show " + Hud + "Window_LuckyBoxTicket(Clone)/Desc",
				"click " + Hud + "Window_LuckyBoxTicket(Clone)/Button_Buy1", "click " + Box + "Type2/Button_Ok" }).Concat(OpenTheBox)
				.Concat(new[] { "click " + Info + "Button_Ticket", "wait 1", "show " + Box + "Message", "click " + Box + "Type2/Button_Ok" }).Concat(OpenTheBox)
				.Concat(CloseTheInfo).ToArray());
			Assert.Contains("Message  \"使えないコードです。\"", text);
			Assert.Contains("Message  \"クーポンを使いました。ポストを見てください。\"", text);
			Assert.Contains("Window_LuckyBoxTicket(Clone)/Desc  \"ラッキーチケットを使いますか？\"", text);
			Assert.Equal(0, Count(hana, 21501));
			// The counts are still measured from the start of the test, so item 21502 has now
			// grown by 5 in total.
			Assert.Equal(bears + 5, Count(hana, 21502));
		}

		[Fact]
		public void OpeningTenWithoutEnoughGoldShowsTheMessage()
		{
			// Buy10 is expected to fail for want of gold, so the box is cancelled and nothing is
			// bought.
			string text = m_Game.Run(OpenTheInfo.Concat(new[] { "click " + Info + "Button_Buy10", "show " + Box + "Message", "click " + Box + "Type2/Button_Cancel" })
				.Concat(CloseTheInfo).ToArray());
			Assert.Contains("Message  \"ゴールドが足りません。\"", text);
		}
	}
}
