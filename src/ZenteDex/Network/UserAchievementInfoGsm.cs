/*
 * Message carrying a single UserAchievementInfo.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class UserAchievementInfoGsm : Gsm_Valrinor
	{
		public UserAchievementInfo userAchievementInfo;
	}
}
