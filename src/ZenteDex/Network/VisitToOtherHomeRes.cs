/*
 * Response bundling a FriendInfo, an int visitee market id and visit count, and UserFieldData with
 * lists of equipment, harvested friend hearts, food tables, player requests, market sales and
 * greetings.
 */
using System.Collections.Generic;
using ZenteDex;

namespace ZenteDex.Network
{
	public class VisitToOtherHomeRes : Res_Valrinor
	{
		public FriendInfo info;

		public int visiteeMarketId;

		public int todayVisitCount;

		public UserFieldData userFieldData;

		public List<UserDressroomItem> equipments;

		public List<UserHarvestFriendHeart> harvestedFriendHeart;

		public List<UserFoodTable> foodTable;

		public List<UserPlayerRequest> playerRequests;

		public List<UserMarketSale> sales;

		public List<UserGreeting> greetings;
	}
}
