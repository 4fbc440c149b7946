using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace Jobs.Tests
{
	[Collection("Game")]
	public class PostTests
	{
		const string Hud = "UI_Main(Clone)/HudCamera/";
		const string Box = Hud + "Window_PostBox(Clone)/";
		const string Option = Hud + "Window_GameOption(Clone)/";
		readonly GameFixture m_Game;

		public PostTests(GameFixture game) { m_Game = game; }

		/// <summary>
		/// Looked up on every use, so it gives the current id from the server's player list.
		/// </summary>
		string Hana { get { return m_Game.Server.Players().First(p => p.Nickname == "Hana").PlayerId; } }

		void Gift(int itemId)
		{
			// The attachment's itemCode is the id as a string and its quantity is 1, so each Gift
			// adds one of that item.
			m_Game.Server.SendMessage(Hana, "system", "Gift", "A gift.", null, new JsonArray(new JsonObject { ["itemId"] = "1", ["itemCode"] = itemId.ToString(), ["quantity"] = 1 }));
		}

		[Fact]
		public void TwoMailsTakenOneByOneArriveInTheBag()
		{
			// Empties the box with Receive All first, so only the two gifts sent next are in it.
			m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_Post", "wait 1", "click " + Box + "Button_ReceiveAll", "wait 1",
				"click " + Box + "Button_Close", "wait 1");
			Gift(26001);
			Gift(26002);
			string text = m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_Post", "wait 1",
				"click " + Box + "Scroll/UseNode/PostSlot(Clone)/Button_Receive", "wait 1", "click " + Box + "Scroll/UseNode/PostSlot(Clone)/Button_Receive", "wait 1",
				"show " + Box + "Scroll", "click " + Box + "Button_Close", "wait 1",
				"click " + Hud + "Window_MainMenu(Clone)/Button_Bag", "wait 1", "click " + Hud + "Window_Inventory(Clone)/Tab_Use",
				"show " + Hud + "Window_Inventory(Clone)/Scroll", "click " + Hud + "Window_Inventory(Clone)/Button_Close", "wait 1");
			// Split on "> show" gives the output of the first show at index 1, that is, the post
			// box after both receives; no slot may be left.
			Assert.DoesNotContain("PostSlot(Clone)", text.Split("> show")[1]);
			// Carriage returns are dropped so the name line and the count line on the next line
			// can be matched with "\n".
			Assert.Contains("Item/Name  \"便箋\"\n" + Hud + "Window_Inventory(Clone)/Scroll/UseNode/InventorySlot(Clone)/Item/Count  \"4\"", text.Replace("\r", ""));
			Assert.Contains("Item/Name  \"花の種\"\n" + Hud + "Window_Inventory(Clone)/Scroll/UseNode/InventorySlot(Clone)/Item/Count  \"6\"", text.Replace("\r", ""));
		}

		[Fact]
		public void TakingFromAnEmptyPostBoxShowsTheMessage()
		{
			// The first Receive All empties the box, and the second, on the empty box, must raise
			// the notice printed under the common camera.
			string text = m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_Post", "wait 1", "click " + Box + "Button_ReceiveAll", "wait 1",
				"click " + Box + "Button_ReceiveAll", "wait 1", "show UI_Common(Clone)/Camera", "click " + Box + "Button_Close", "wait 1");
			Assert.Contains("Window_CommonNotify(Clone)/Message  \"サーバーエラーです。\"", text);
		}

		[Fact]
		public void AnOptionTurnedOffIsKeptByTheServerAndTheOptions()
		{
			// Turns field icons off and gifts to friends only, closes, then reopens and prints the
			// window before clicking both back and closing.
			string text = m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_Option", "wait 1", "click " + Option + "Toggle_Field_Icon",
				"click " + Option + "Gift/Gift_Friend", "click " + Option + "Button_Close", "wait 1",
				"click " + Hud + "Window_MainMenu(Clone)/Button_Option", "wait 1", "show " + Option,
				"click " + Option + "Toggle_Field_Icon", "click " + Option + "Gift/Gift_All", "click " + Option + "Button_Close", "wait 1");
			Assert.Contains("Toggle_Field_Icon  \"Field icons\"  [click]  [off]", text);
			Assert.Contains("Gift/Gift_Friend  \"Gifts from friends\"  [click]  [on]", text);
			// Read after the final close, which follows the Gift_All click.
			Assert.Equal(0, m_Game.Server.Players().First(p => p.Nickname == "Hana").PresentAllowType);
		}
	}
}
