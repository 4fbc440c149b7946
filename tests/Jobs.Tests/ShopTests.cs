/*
 * Buys and browses the shops through UI commands and checks gold, bag counts and placed objects in
 * the server record. OpenTheSet and CloseTheShop frame the set-tab tests. The other tests cover a
 * goods item and a placed stool, the set preview and the season-off tab, the NPC shop and the
 * market stall, and a promotion popup. One test sells from Mio's session and has Hana follow,
 * visit and buy from her market. Another switches the platform to Android to reach the cash
 * store's unpaid message. Settings each test changes are restored in finally blocks, since the
 * fixture is shared.
 */
using System.Linq;
using GameServerStandIn;
using Xunit;

namespace Jobs.Tests
{
	[Collection("Game")]
	public class ShopTests
	{
		const string Hud = "UI_Main(Clone)/HudCamera/";
		const string Box = "UI_Common(Clone)/MessageBoxPool/Window_MessageBox/";
		const string SetInfo = Hud + "Window_ShopSetBuyInfo(Clone)/";
		readonly GameFixture m_Game;

		public ShopTests(GameFixture game) { m_Game = game; }

		/// <summary>
		/// Opens the shop, switches to the set tab and clicks the first set, which opens the set
		/// buy window.
		/// </summary>
		static readonly string[] OpenTheSet =
		{
			"click " + Hud + "Window_MainMenu(Clone)/Button_Shop", "wait 1", "click " + Hud + "Window_Shop(Clone)/Tab_Set",
			"click " + Hud + "Window_Shop(Clone)/SetLayout/UseNode/Slot_ShopSetMain(Clone)",
		};

		/// <summary>
		/// Closes the set window before the shop window under it.
		/// </summary>
		static readonly string[] CloseTheShop = { "click " + SetInfo + "Button_Close", "click " + Hud + "Window_Shop(Clone)/Button_Close", "wait 1" };

		[Fact]
		public void BuysTheBedroomSetIntoTheBag()
		{
			PlayerRecord hana = m_Game.Server.Players().First(p => p.Nickname == "Hana");
			long gold = hana.Gold;
			// The count is read from the item's JSON node before buying.
			int beds = hana.StackItem(21001)["count"].GetValue<int>();
			// Buy All opens a two-button box; its message is printed before OK confirms the
			// purchase.
			string text = m_Game.Run(OpenTheSet.Concat(new[] { "click " + SetInfo + "Button_BuyAll", "show " + Box + "Message",
				"click " + Box + "Type2/Button_Ok", "wait 1" }).Concat(CloseTheShop).ToArray());
			// The message must begin with the price 600, and the gold check expects the same
			// amount taken.
			Assert.Contains("Message  \"600 ", text);
			Assert.Equal(gold - 600, hana.Gold);
			Assert.Equal(beds + 1, hana.StackItem(21001)["count"].GetValue<int>());
		}

		[Fact]
		public void BuyingTheBedWithoutEnoughGoldShowsTheMessage()
		{
			// Buys one item of the set; the printed box must say gold is short, and Cancel backs
			// out without a purchase.
			string text = m_Game.Run(OpenTheSet.Concat(new[] { "click " + SetInfo + "ItemLayout/UseNode/Slot_ShopSetBuy(Clone)/Button_Buy",
				"show " + Box + "Message", "click " + Box + "Type2/Button_Cancel" }).Concat(CloseTheShop).ToArray());
			Assert.Contains("Message  \"ゴールドが足りません。\"", text);
		}

		// a goods slot's buy condition, a watering can into the bag from its item info, a stool placed through the shop's edit mode
		[Fact]
		public void BuysAGoodsItemIntoTheBagAndAPiecePlacedInTheRoom()
		{
			PlayerRecord hana = m_Game.Server.Players().First(p => p.Nickname == "Hana");
			long gold = hana.Gold;
			// The ContainsKey guard counts an item the bag has never held as 0.
			int cans = hana.StackItems.ContainsKey(21202) ? hana.StackItem(21202)["count"].GetValue<int>() : 0;
			// Counts room objects placed with itemId 21201 before the run.
			int stools = hana.FieldObjects.Values.Count(o => (int)o["itemId"] == 21201);
			// Slots are clicked by label: the first prints its buy condition window, the second
			// buys through item info, and the third enters edit mode, where Confirm places the
			// piece.
			string text = m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_Shop", "wait 1", "click Slot_Shop(Clone)=木のいす", "wait 0.5",
				"show " + Hud + "Window_OpenCondition(Clone)/Title", "click Slot_Shop(Clone)=じょうろ", "wait 0.5", "click " + Hud + "Window_ItemInfo(Clone)/Button_Buy", "wait 1",
				"click " + Hud + "Window_ItemInfo(Clone)/Button_Close", "click Slot_Shop(Clone)=まるいす", "wait 0.5", "show " + Hud + "Window_ShopEditBottom(Clone)/Item/Name",
				"click " + Hud + "Window_ShopEditCircle(Clone)/Button_Confirm", "wait 1", "click " + Hud + "Window_ShopEditCircle(Clone)/Button_Cancel", "wait 0.5",
				"click " + Hud + "Window_Shop(Clone)/Button_Close", "wait 0.5");
			Assert.Contains("Title  \"買う条件\"", text);
			Assert.Contains("Name  \"まるいす\"", text);
			Assert.Equal(cans + 1, hana.StackItem(21202)["count"].GetValue<int>());
			Assert.Equal(stools + 1, hana.FieldObjects.Values.Count(o => (int)o["itemId"] == 21201));
			// Two prices are taken: example, 100 gold before leaves 93.
			Assert.Equal(gold - 2 - 5, hana.Gold);
		}

		// the set's preview, and the season-off tab's set with a chosen item at its sale price
		[Fact]
		public void ShowsTheSetPreviewAndTheSeasonOffSet()
		{
			// Prints the set preview, then opens the season-off tab's set, picks the item slot
			// labelled "2" and prints its sale window.
			string text = m_Game.Run(OpenTheSet.Concat(new[] { "wait 0.5", "click " + SetInfo + "Button_Preview", "wait 0.5", "show " + Hud + "Window_ShopSetPreview(Clone)",
				"click " + Hud + "Window_ShopSetPreview(Clone)/Button_Close", "click " + SetInfo + "Button_Close", "click " + Hud + "Window_Shop(Clone)/Tab_SeasonOff", "wait 0.5",
				"click Slot_ShopSeasonOffMain(Clone)", "wait 0.5", "click Slot_ShopSeasonOffItem(Clone)=2", "show " + Hud + "Window_ShopSeasonOffInfo(Clone)",
				"click " + Hud + "Window_ShopSeasonOffInfo(Clone)/Button_Close", "click " + Hud + "Window_Shop(Clone)/Button_Close", "wait 0.5" }).ToArray());
			Assert.Contains("Window_ShopSetPreview(Clone)/Image", text);
			Assert.Contains("Window_ShopSeasonOffInfo(Clone)/Name  \"ふゆのセット\"", text);
			Assert.Contains("Window_ShopSeasonOffInfo(Clone)/Count  \"1\"", text);
		}

		// the NPC's shop counter opens the NPC shop with its goods, the market stall the market
		[Fact]
		public void TheShopCounterAndTheMarketStallOpenTheirShops()
		{
			string text = m_Game.Run("touch MainRoom/ObjectManager/obj_npcshop", "wait 1", "show " + Hud + "Window_ShopNpc(Clone)/ItemLayout",
				"click " + Hud + "Window_ShopNpc(Clone)/Button_Close", "wait 0.5", "touch MainRoom/ObjectManager/obj_marketstall", "wait 1",
				"show " + Hud + "Window_Market(Clone)/Title", "click " + Hud + "Window_Market(Clone)/Button_Close", "wait 0.5");
			Assert.Contains("Slot_ShopNpc(Clone)/Name  \"ペットフード\"", text);
			Assert.Contains("Window_Market(Clone)/Title  \"Market\"", text);
		}

		// Mio lists a carrot (her start, with the server's ad picture, shows the ad window); Hana visits her: the sale balloon over Mio's
		// stall opens her market with the carrot, which Hana buys (so no carrot of this test stays on offer).
		[Fact]
		public void AFriendsSaleBalloonOpensHerMarket()
		{
			const string Ad = Hud + "Window_AdPromotion(Clone)/", Friend = Hud + "Window_MarketFriend(Clone)/", Detail = Hud + "Window_MarketSearchDetail(Clone)/";
			// While this file name is in the server's list, Mio's start shows the ad window; the
			// finally removes it whatever happens.
			m_Game.Server.AdImages.Add("ad_21901.png");
			string mio;
			try
			{
				// Mio's run prints the ad window, closes it, then lists the first material from
				// the market menu.
				mio = GuestBookTests.Mio(m_Game, "show " + Ad.TrimEnd('/'), "click " + Ad + "Button_Close", "click " + Hud + "Window_MainMenu(Clone)/Button_Market", "wait 1",
					"click MarketSlot(Clone)/SignUp", "wait 1", "click " + Hud + "Window_MarketSelect(Clone)/Tab_Material", "wait 0.5", "click SelectSlot(Clone)/Button", "wait 1",
					"click " + Hud + "Window_MarketReady(Clone)/Button_Signup", "wait 1");
			}
			finally { m_Game.Server.AdImages.Remove("ad_21901.png"); }
			Assert.Contains(Ad + "Image", mio);
			Assert.Contains(Ad + "Button_ShowOnce  \"Not today\"", mio);
			PlayerRecord hana = m_Game.Server.Players().First(p => p.Nickname == "Hana");
			// The follow steps run only when Hana does not already follow Mio's player id, so the
			// test works whether or not an earlier run made them friends.
			string[] follow = hana.Follows.Contains(m_Game.Server.Players().First(p => p.Nickname == "Mio").PlayerId) ? new string[0] : new[] {
				"click " + Hud + "Window_Friend(Clone)/Button_Add", "wait 1", "type " + Hud + "Window_FriendAdd(Clone)/InputNickName Mio", "click " + Hud + "Window_FriendAdd(Clone)/Button_Search",
				"wait 1", "click Slot_FriendAdd(Clone)/Button_Add", "wait 1", "click " + Box + "Type1/Button_Ok", "click " + Hud + "Window_FriendAdd(Clone)/Button_Close" };
			// The 5 s wait after Visit gives the friend's room time to load before the balloon is
			// searched.
			m_Game.Run(new[] { "click " + Hud + "Window_MainMenu(Clone)/Button_Friend", "wait 2" }.Concat(follow).Concat(new[] { "click Slot_Friend(Clone)=Mio", "wait 1",
				"click " + Hud + "Window_PopupFriendProfile(Clone)/Button_Visit", "wait 5" }).ToArray());
			string text;
			try
			{
				// the stall's balloon is found by its kind: the plate's food balloon is the same clone beside it
				RsUIFieldBalloon sale = UnityEngine.Object.FindObjectsOfType<RsUIFieldBalloon>().FirstOrDefault(b => b.gameObject.activeInHierarchy
					&& b.CurrentKind == ZenteDex.GameData.Ref_BalloonIconType.MARKETSALE);
				Assert.NotNull(sale);
				// SimulateClick must report that the click was delivered.
				Assert.True(UICamera.SimulateClick(sale.gameObject));
				// Prints the friend market and its list, opens the first slot, prints the seller,
				// buys, then closes the market.
				text = m_Game.Run("wait 1", "show " + Friend + "Title", "show " + Friend + "Scroll", "click FriendSlot(Clone)/Button", "wait 1", "show " + Detail + "Seller",
					"click " + Detail + "Button_Buy", "wait 1.5", "show " + Box + "Message", "click " + Box + "Type1/Button_Ok", "wait 0.5",
					"click " + Friend + "Button_Close", "wait 1", "show " + Hud + "Window_FriendRoomTop(Clone)/Button_MyRoom");
			}
			finally
			{
				// Runs even when an assert throws: back home and into the own room, so later tests
				// start from the player's room.
				m_Game.Home();
				m_Game.Run("click " + Hud + "Window_FriendRoomTop(Clone)/Button_MyRoom", "wait 5");
			}
			Assert.Contains(Friend + "Title  \"Friend market\"", text);
			Assert.Contains("FriendSlot(Clone)/Normal/Count  \"x1\"", text);
			Assert.Contains(Detail + "Seller  \"Mio\"", text);
			Assert.Contains("Message  \"にんじんをバッグに入れました。\"", text);
			Assert.Contains("Window_FriendRoomTop(Clone)/Button_MyRoom  ", text);   // the market's Close ends its mode: the friend home's HUD is back
		}

		// the HUD's sale button lists the login's promotion; its popup buys the watering can
		[Fact]
		public void APromotionIsBoughtFromItsPopup()
		{
			PlayerRecord hana = m_Game.Server.Players().First(p => p.Nickname == "Hana");
			long gold = hana.Gold;
			string text = m_Game.Run("click " + Hud + "Window_MainMenu(Clone)/Button_Promotion", "wait 0.5", "click Slot_ShopPromotion(Clone)", "wait 1",
				"click " + Hud + "Window_CashPromotion(Clone)/Button_Buy", "wait 1", "show " + Box + "Message", "click " + Box + "Type1/Button_Ok",
				"click " + Hud + "Window_CashPromotion(Clone)/Button_Close", "wait 0.5", "click " + Hud + "Window_CashPromotionList(Clone)/Button_Close", "wait 0.5");
			Assert.Contains("Message  \"じょうろを買いました。\"", text);
			Assert.Equal(gold - 2, hana.Gold);
		}

		[Fact]
		public void TheCashPurchaseEndsOnTheUnpaidMessage()
		{
			PlayerRecord hana = m_Game.Server.Players().First(p => p.Nickname == "Hana");
			int cash = hana.CashFree + hana.CashPay;
			// The real platform is kept here and restored in the finally.
			UnityEngine.RuntimePlatform platform = UnityEngine.Application.platform;
			UnityEngine.Application.platform = UnityEngine.RuntimePlatform.Android;   // as UNITY_PLATFORM=Android: the store's stand-in answers
			float sinceLogin = UnityEngine.Time.realtimeSinceStartup - RsBillingMgr.Get.LastSaleGroupRefreshTime;
			// Example: 12.4 s since the refresh gives "wait 18", 30.4 s in all, so the shop's sale
			// group request has been made.
			if (sinceLogin < 30)
				m_Game.Run("wait " + (int)(31 - sinceLogin));   // the shop asks for its sale group 30 s after the login's
			string text;
			try
			{
				text = m_Game.Run("click " + Hud + "Window_RoomTop(Clone)/Button_Cash", "wait 2", "click Slot_ShopCash(Clone)", "wait 1", "show " + Box + "Message",
					"click " + Box + "Type2/Button_Cancel", "click " + Hud + "Window_ShopCash(Clone)/Button_Close", "wait 1");
			}
			finally { UnityEngine.Application.platform = platform; }
			Assert.Contains("Message  \"購入に失敗しました。\"", text);
			// Neither the free and paid cash total nor the bag may change, since the purchase
			// ended unpaid.
			Assert.Equal(cash, hana.CashFree + hana.CashPay);
			Assert.False(hana.StackItems.ContainsKey(21701));
		}
	}
}
