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

		static readonly string[] OpenTheSet =
		{
			"click " + Hud + "Window_MainMenu(Clone)/Button_Shop", "wait 1", "click " + Hud + "Window_Shop(Clone)/Tab_Set",
			"click " + Hud + "Window_Shop(Clone)/SetLayout/UseNode/Slot_ShopSetMain(Clone)",
		};

		static readonly string[] CloseTheShop = { "click " + SetInfo + "Button_Close", "click " + Hud + "Window_Shop(Clone)/Button_Close", "wait 1" };

		[Fact]
		public void BuysTheBedroomSetIntoTheBag()
		{
			PlayerRecord hana = m_Game.Server.Players().First(p => p.Nickname == "Hana");
			long gold = hana.Gold;
			int beds = hana.StackItem(21001)["count"].GetValue<int>();
			string text = m_Game.Run(OpenTheSet.Concat(new[] { "click " + SetInfo + "Button_BuyAll", "show " + Box + "Message",
				"click " + Box + "Type2/Button_Ok", "wait 1" }).Concat(CloseTheShop).ToArray());
			Assert.Contains("Message  \"600 ", text);
			Assert.Equal(gold - 600, hana.Gold);
			Assert.Equal(beds + 1, hana.StackItem(21001)["count"].GetValue<int>());
		}

		[Fact]
		public void BuyingTheBedWithoutEnoughGoldShowsTheMessage()
		{
			string text = m_Game.Run(OpenTheSet.Concat(new[] { "click " + SetInfo + "ItemLayout/UseNode/Slot_ShopSetBuy(Clone)/Button_Buy",
				"show " + Box + "Message", "click " + Box + "Type2/Button_Cancel" }).Concat(CloseTheShop).ToArray());
			Assert.Contains("Message  \"ゴールドが足りません。\"", text);
		}

		[Fact]
		public void TheCashPurchaseEndsOnTheUnpaidMessage()
		{
			PlayerRecord hana = m_Game.Server.Players().First(p => p.Nickname == "Hana");
			int cash = hana.CashFree + hana.CashPay;
			UnityEngine.RuntimePlatform platform = UnityEngine.Application.platform;
			UnityEngine.Application.platform = UnityEngine.RuntimePlatform.Android;   // as UNITY_PLATFORM=Android: the store's stand-in answers
			float sinceLogin = UnityEngine.Time.realtimeSinceStartup - RsBillingMgr.Get.LastSaleGroupRefreshTime;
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
			Assert.Equal(cash, hana.CashFree + hana.CashPay);
			Assert.False(hana.StackItems.ContainsKey(21701));
		}
	}
}
