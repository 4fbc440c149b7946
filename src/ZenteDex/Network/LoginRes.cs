/*
 * Response bundling user state with social, market, request, food, achievement and tutorial data
 * in one payload; several fields match message types by name and type, such as blockingIds in
 * BlockingIdsGsm, foodInfos in FoodInfosGsm and userTutorials in UserTutorialsGsm.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
	public class LoginRes : Res_Valrinor
	{
		public GmAdminCode gmAdminCode;

		public List<PeriodicEvent> periodicQuests;

		public List<PeriodicEvent> periodicAchievements;

		public long intervalNextDailyReset;

		public UserInfo userInfo;

		public UserFieldData userFieldData;

		public List<string> blockingIds;

		public List<FriendInfo> friendInfos;

		public List<FriendInfo> npcs;

		public bool dailyReset;

		/// <summary>
		/// Player requests come in two UserPlayerRequest lists, while NPC requests use their own
		/// type.
		/// </summary>
		public List<UserPlayerRequest> myRequests;

		public List<UserPlayerRequest> friendRequests;

		public List<UserNpcRequest> npcRequests;

		public List<UserMarketSale> sales;

		/// <summary>
		/// Same int-to-int shape as GoodsDiscountRateInfoGsm and GetGoodsDiscountRateRes.
		/// </summary>
		public Dictionary<int, int> goodsDiscountRateInfo;

		public List<UserFoodTableEx> foodInfos;

		public UserAchievementInfo userAchievementInfo;

		public List<UserTutorial> userTutorials;
	}
}
