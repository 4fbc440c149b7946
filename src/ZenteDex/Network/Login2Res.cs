/*
 * Response bundling user state (UserInfo, UserFieldData, daily missions) with event data (popup
 * promotions, periodic entries, lucky boxes, current hot time), plus a dataVersion string and an
 * isTestData flag.
 */
using System.Collections.Generic;
using ZenteDex;

namespace ZenteDex.Network
{
	public class Login2Res : Res_Valrinor
	{
		public GmAdminCode gmAdminCode;

		public List<UserPopupPromotion> userPopupPromotions;

		/// <summary>
		/// Quests and achievements share the PeriodicEvent type but arrive in separate lists.
		/// </summary>
		public List<PeriodicEvent> periodicQuests;

		public List<PeriodicEvent> periodicAchievements;

		public List<LuckyBox> luckyBoxes;

		public RequestBoardHotTime currentHotTime;

		/// <summary>
		/// The reset flag and the long interval to the next reset are sent side by side.
		/// </summary>
		public bool dailyReset;

		public long intervalNextDailyReset;

		public UserInfo userInfo;

		public UserFieldData userFieldData;

		public UserDailyMissionInfo userDailyMissionInfo;

		public string dataVersion;

		public bool isTestData;
	}
}
