/*
 * Drives the shared game through the timeline windows and checks both what the screens print and
 * what the server's player records hold. Each test sends m_Game.Run a list of scripted "click",
 * "type", "wait" and "show" commands and gets back the text those commands print. The path
 * constants name the HUD windows and the shared message box the scripts address. The "Game"
 * collection puts every test on one fixture, so tests run one after another on the same player.
 * Each test closes the windows it opened, and posts from earlier tests stay in the feed.
 */
using System.Linq;
using Xunit;

namespace Jobs.Tests
{
	/// <summary>
	/// xUnit runs the classes of one collection one at a time and hands each the same GameFixture
	/// through the constructor.
	/// </summary>
	[Collection("Game")]
	public class TimelineTests
	{
		const string Hud = "UI_Main(Clone)/HudCamera/";
		const string Main = Hud + "Window_TimelineMain(Clone)/";
		const string Write = Hud + "Window_TimelineWrite(Clone)/";
		const string Post = Hud + "Window_TimelinePost(Clone)/";
		/// <summary>
		/// The message box lives under UI_Common, not the HUD. In these scripts Type2's Ok answers
		/// a confirmation and Type1's Ok dismisses the notice that follows.
		/// </summary>
		const string Box = "UI_Common(Clone)/MessageBoxPool/Window_MessageBox/";
		readonly GameFixture m_Game;

		public TimelineTests(GameFixture game) { m_Game = game; }

		// Hana posts with a hashtag; the post is on top of the feed at once and again when it is opened again (newest first), and takes her sympathy.
		[Fact]
		public void PostWithHashtagTakesSympathy()
		{
			// The "show" of the message box puts the posted notice into text before the Ok click
			// closes it.
			string text = m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_Timeline", "wait 2", "click " + Main + "Button_Write", "wait 1",
				"type " + Write + "InputContent Spring is here #spring", "click " + Write + "Button_Post", "wait 2", "show " + Box + "Message", "click " + Box + "Type1/Button_Ok");
			// Checks the layout itself rather than printed text. Among the scroll view's items
			// that carry article data, the one with the smallest mViewRect.y is taken as the top
			// of the feed, and it must hold the new post's article.
			RsUILayoutItem top = UnityEngine.GameObject.Find(Main + "Scroll").GetComponent<RsUILayoutScrollView>().GetLayoutItems()
				.Where(i => i.mDrawData is RsUILayoutTimelineArticleSlot.ArticleSlotData).OrderBy(i => i.mViewRect.y).First();
			Assert.Equal("Spring is here #spring", ((RsUILayoutTimelineArticleSlot.ArticleSlotData)top.mDrawData).mArticle.content);
			// Reopening the timeline rebuilds the feed. The typed path to Button_Like taps the
			// first slot of that name, so the like count of 1 and the server check below confirm
			// that slot held the new post.
			text += m_Game.Run("click " + Main + "Button_Close", "wait 1", "click " + Hud + "Window_MainMenu(Clone)/Button_Timeline", "wait 2",
				"click ArticleSlot(Clone)/FeedBack/Button_Like", "wait 1", "show " + Main + "Scroll",
				"click " + Main + "Button_Close", "wait 1");
			Assert.Contains("Message  \"投稿しました。\"", text);
			Assert.Contains("ArticleSlot(Clone)/Contents/Text  \"Spring is here #spring\"", text);
			Assert.Contains("ArticleSlot(Clone)/FeedBack/LikeCount  \"1\"", text);
			// Last picks the newest article with this text, in case the same text was posted
			// before on the shared fixture.
			var hana = m_Game.Server.Players().First(p => p.Nickname == "Hana");
			string id = hana.Articles.Last(a => (string)a["content"] == "Spring is here #spring")["articleId"].ToString();
			// ArticleLoves maps an article id to the ids of the players who gave sympathy.
			Assert.Contains(hana.PlayerId, hana.ArticleLoves[id]);
			// who gave sympathy; a comment of Hana's, deleted, leaves the count the post shows when opened again;
			// then the post's settings: Hana deletes it (the buttons of the slot showing this post, as the feed may hold others)
			m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_Timeline", "wait 2");
			// Each step that must hit this post goes through ClickInSlot, and the outputs are
			// joined in order. The steps open the sympathy list, write the comment "Mine", and
			// delete it through its settings (confirm, then notice). They then reopen the comments
			// so ReplyCount can be shown back at 0, and finally delete the post from its own
			// settings.
			text = ClickInSlot("Spring is here #spring", "FeedBack/Button_LikeUsers") + m_Game.Run("wait 1", "show " + Hud + "Window_TimelineSympathyList(Clone)",
				"click " + Hud + "Window_TimelineSympathyList(Clone)/Button_Close") + ClickInSlot("Spring is here #spring", "FeedBack/Button_Comment") + m_Game.Run("wait 2",
				"type " + Post + "InputComment Mine", "click " + Post + "Button_Write", "wait 2", "click CommentSlot(Clone)/Button_Setting", "wait 1",
				"click " + Hud + "Window_TimelineSetting(Clone)/Button_Delete", "wait 1", "click " + Box + "Type2/Button_Ok", "wait 1", "click " + Box + "Type1/Button_Ok",
				"click " + Post + "Button_Close", "wait 1") + ClickInSlot("Spring is here #spring", "FeedBack/Button_Comment") + m_Game.Run("wait 2",
				"show " + Post + "Scroll/UseNode/ArticleSlot(Clone)/FeedBack/ReplyCount", "click " + Post + "Button_Close", "wait 1") + ClickInSlot("Spring is here #spring", "Button_Setting") + m_Game.Run("wait 1",
				"show " + Hud + "Window_TimelineSetting(Clone)", "click " + Hud + "Window_TimelineSetting(Clone)/Button_Delete", "wait 1", "click " + Box + "Type2/Button_Ok", "wait 1",
				"show " + Box + "Message", "click " + Box + "Type1/Button_Ok", "click " + Main + "Button_Close", "wait 1");
			Assert.Contains("UserSlot(Clone)/Name  \"Hana\"", text);
			Assert.Contains("FeedBack/ReplyCount  \"0\"", text);
			// The settings of one's own post offer Delete and no Report.
			Assert.Contains("Window_TimelineSetting(Clone)/Button_Delete", text);
			Assert.DoesNotContain("Window_TimelineSetting(Clone)/Button_Report", text);
			Assert.Contains("Message  \"削除しました。\"", text);
			// After the delete, no server article keeps the id read earlier.
			Assert.DoesNotContain(hana.Articles, a => a["articleId"].ToString() == id);
		}

		// a tap on a child of the feed's slot that shows the text (same-named slots: the typed path finds only the first)
		string ClickInSlot(string content, string child)
		{
			// Takes the first enumerated slot that is active in the hierarchy and whose WriteText
			// matches content exactly. If several visible slots show the same text, whichever
			// comes first is tapped.
			foreach (RsUILayoutTimelineArticleSlot slot in UnityEngine.Object.FindObjectsOfType<RsUILayoutTimelineArticleSlot>())
			{
				if (slot.gameObject.activeInHierarchy && slot.WriteText != null && slot.WriteText.text == content)
				{
					// The child path is looked up relative to the slot. A missing child makes
					// transform.Find return null, so the .gameObject access throws. A click the UI
					// camera does not accept fails the assert.
					Assert.True(UICamera.SimulateClick(slot.transform.Find(child).gameObject));
					// Returns the half-second wait's output so callers can join it with their
					// other runs.
					return m_Game.Run("wait 0.5");
				}
			}
			// With no matching slot the test fails here with the text named.
			throw new Xunit.Sdk.XunitException("no slot shows " + content);
		}

		// Hana posts with a hashtag; Mio finds it by the hashtag, gives sympathy and comments; Hana sees both, gives hers and finds both listed.
		[Fact]
		public void FriendFindsPostByHashtagCommentsAndGivesSympathy()
		{
			m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_Timeline", "wait 2", "click " + Main + "Button_Write", "wait 1",
				"type " + Write + "InputContent Blossoms out #hanami", "click " + Write + "Button_Post", "wait 2", "click " + Box + "Type1/Button_Ok", "click " + Main + "Button_Close", "wait 1");
			// Points at the first article slot of the hashtag result list.
			const string Found = Hud + "Window_TimelineHashTagResult(Clone)/Scroll/UseNode/ArticleSlot(Clone)/";
			// The commands run through GuestBookTests.Mio, and its returned text is checked as
			// Mio's view. The script taps the first Item(Clone) of the tag list, so the asserts
			// show whether that tag led to Hana's post.
			string mio = GuestBookTests.Mio(m_Game, "click " + Hud + "Window_MainMenu(Clone)/Button_Timeline", "wait 2", "click " + Main + "Button_HashTag", "wait 1",
				"show " + Hud + "Window_TimelineHashTagList(Clone)/Tags", "click " + Hud + "Window_TimelineHashTagList(Clone)/Tags/Item(Clone)", "wait 2", "show " + Found + "Contents",
				"click " + Found + "FeedBack/Button_Like", "wait 1", "click " + Found + "FeedBack/Button_Comment", "wait 2",
				"type " + Post + "InputComment Lovely blossoms", "click " + Post + "Button_Write", "wait 2", "show " + Post + "Scroll");
			Assert.Contains("Contents/Text  \"Blossoms out #hanami\"", mio);
			Assert.Contains("CommentSlot(Clone)/Content  \"Lovely blossoms\"", mio);
			// Back as Hana, the typed paths take the first slot in the feed and in the post
			// window. "show Post Scroll" comes before her like, so the count of 1 it prints is
			// Mio's sympathy alone.
			string text = m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_Timeline", "wait 2", "show " + Main + "Scroll",
				"click " + Main + "Scroll/UseNode/ArticleSlot(Clone)/FeedBack/Button_Comment", "wait 2", "show " + Post + "Scroll",
				"click " + Post + "Scroll/UseNode/ArticleSlot(Clone)/FeedBack/Button_Like", "wait 1", "click " + Post + "Scroll/UseNode/ArticleSlot(Clone)/FeedBack/Button_LikeUsers",
				"wait 1", "show " + Hud + "Window_TimelineSympathyList(Clone)/Scroll", "click " + Hud + "Window_TimelineSympathyList(Clone)/Button_Close",
				"click " + Post + "Button_Close", "wait 1", "click " + Main + "Button_Close", "wait 1");
			Assert.Contains(Post + "Scroll/UseNode/ArticleSlot(Clone)/Contents/Text  \"Blossoms out #hanami\"", text);
			Assert.Contains(Post + "Scroll/UseNode/ArticleSlot(Clone)/FeedBack/LikeCount  \"1\"", text);
			Assert.Contains(Post + "Scroll/UseNode/ArticleSlot(Clone)/FeedBack/ReplyCount  \"1\"", text);
			Assert.Contains("CommentSlot(Clone)/UserName  \"Mio\"", text);
			Assert.Contains("CommentSlot(Clone)/Content  \"Lovely blossoms\"", text);
			// The sympathy list is shown after Hana's like, so both names must appear.
			Assert.Contains("UserSlot(Clone)/Name  \"Mio\"", text);
			Assert.Contains("UserSlot(Clone)/Name  \"Hana\"", text);
			// Hana reports Mio's comment from its settings: it leaves her view, the report is kept
			text = m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_Timeline", "wait 2", "click " + Main + "Scroll/UseNode/ArticleSlot(Clone)/FeedBack/Button_Comment", "wait 2",
				"click CommentSlot(Clone)/Button_Setting", "wait 1", "click " + Hud + "Window_TimelineSetting(Clone)/Button_Report", "wait 1", "click " + Box + "Type2/Button_Ok", "wait 1",
				"show " + Box + "Message", "click " + Box + "Type1/Button_Ok", "show " + Post + "Scroll", "click " + Post + "Button_Close", "wait 1", "click " + Main + "Button_Close", "wait 1");
			Assert.Contains("Message  \"通報して非表示にしました。\"", text);
			Assert.DoesNotContain("CommentSlot(Clone)/Content  \"Lovely blossoms\"", text);
			var hana = m_Game.Server.Players().First(p => p.Nickname == "Hana");
			// ArticleComments holds a list of comments per article and is flattened here. The
			// reported comment must still exist, with reporterIds set.
			Assert.Contains(hana.ArticleComments.Values.SelectMany(c => c), c => (string)c["content"] == "Lovely blossoms" && c["reporterIds"] != null);
		}

		// Hana shares a carrot juice made from the bag's recipe: the craft's result window opens the write window's game feed;
		// the post is in the timeline with its tag, which opens the hashtag popup, whose tag finds the post.
		[Fact]
		public void SharedCraftIsPostedAndItsTagOpensThePopup()
		{
			const string Result = Hud + "Window_CraftingResult(Clone)/", Make = Hud + "Window_CraftingMake(Clone)/", Popup = Hud + "Window_TimelinePopupHashTag(Clone)/";
			const string Slot = Post + "Scroll/UseNode/ArticleSlot(Clone)/GameFeed/";
			// The recipe is used from the bag, the juice is made, and the result window's Share
			// opens the write window with its game feed part. After posting, the result window is
			// shown again, then everything is closed. Finally the timeline's first post is opened
			// so its game feed tag can be tapped.
			string text = m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_Bag", "wait 1", "click " + Hud + "Window_Inventory(Clone)/Tab_Use",
				"click InventorySlot(Clone)/Item=にんじんジュースのレシピ", "wait 1", "click " + Hud + "Window_RecipeInfo(Clone)/Button_Use", "wait 1",
				"click " + Make + "Button_Make", "wait 3", "click " + Result + "Button_Share", "wait 1", "show " + Write + "GameFeed/Desc",
				"type " + Write + "GameFeed/InputGameFeedContent Fresh juice!", "click " + Write + "Button_Post", "wait 2", "show " + Box + "Message",
				"click " + Box + "Type1/Button_Ok", "show " + Result, "click " + Result + "Button_Ok", "wait 1", "click " + Make + "Button_Close", "wait 1",
				"click " + Hud + "Window_Inventory(Clone)/Button_Close", "wait 1", "click " + Hud + "Window_MainMenu(Clone)/Button_Timeline", "wait 2",
				"click " + Main + "Scroll/UseNode/ArticleSlot(Clone)/FeedBack/Button_Comment", "wait 2", "show " + Slot, "click " + Slot + "Tags", "wait 0.5",
				"show " + Popup, "click " + Popup + "Tags/Item(Clone)", "wait 2", "show " + Hud + "Window_TimelineHashTagResult(Clone)/Tag",
				"click " + Hud + "Window_TimelineHashTagResult(Clone)/Button_Close", "click " + Popup + "Button_Close", "click " + Post + "Button_Close", "wait 1",
				"click " + Main + "Button_Close", "wait 1");
			Assert.Contains("GameFeed/Desc  \"にんじんジュースを作りました！\"", text);
			Assert.Contains("Message  \"投稿しました。\"", text);
			// Only the output from the second "show" of the result window is searched, and Share
			// must be gone there. If that echoed command were absent, IndexOf would give -1 and
			// Substring would throw.
			Assert.DoesNotContain(Result + "Button_Share", text.Substring(text.IndexOf("> show " + Result)));
			Assert.Contains(Slot + "Text  \"Fresh juice!\"", text);
			Assert.Contains(Slot + "Tags/Tag0  \"#にんじんジュース\"", text);
			Assert.Contains(Popup + "Tags/Item(Clone)  \"にんじんジュース\"", text);
			Assert.Contains("Window_TimelineHashTagResult(Clone)/Tag  \"にんじんジュース\"", text);
			var hana = m_Game.Server.Players().First(p => p.Nickname == "Hana");
			// The server keeps the game feed as a record whose tags field is a single string, here
			// with type 4.
			Assert.Contains(hana.Articles, a => (string)a["content"] == "Fresh juice!" && (int)a["gameFeed"]["type"] == 4 && (string)a["gameFeed"]["tags"] == "にんじんジュース");
		}

		// An empty post is not sent: Button_Post stays off until something is typed, and the write window stays open.
		[Fact]
		public void EmptyPostIsNotSent()
		{
			// "show" of the whole HUD lists every window under it, so the write window's presence
			// and the lack of a message box can both be read from one dump.
			string text = m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_Timeline", "wait 2", "click " + Main + "Button_Write", "wait 1",
				"click " + Write + "Button_Post", "wait 1", "show " + Hud);
			Assert.Contains("Window_TimelineWrite(Clone)/Button_Post", text);
			Assert.DoesNotContain("Window_MessageBox/Message", text);
			// The button is read straight from the scene. It must be disabled on an empty field
			// and enabled once one character is typed.
			UIButton post = UnityEngine.GameObject.Find(Write + "Button_Post").GetComponent<UIButton>();
			Assert.False(post.isEnabled);
			m_Game.Run("type " + Write + "InputContent x");
			Assert.True(post.isEnabled);
			// Closing the write window with text in it brings up a confirmation, which is accepted
			// before the timeline closes.
			m_Game.Run("click " + Write + "Button_Close", "wait 1", "click " + Box + "Type2/Button_Ok", "wait 1", "click " + Main + "Button_Close", "wait 1");
		}
	}
}
