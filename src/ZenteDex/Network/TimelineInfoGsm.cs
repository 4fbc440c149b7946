/*
 * Message carrying a single LoginInfo.
 */
namespace ZenteDex.Network
{
	public class TimelineInfoGsm : Gsm_Valrinor
	{
		public LoginInfo loginInfo;
	}
}
