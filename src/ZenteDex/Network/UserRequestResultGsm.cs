/*
 * Message carrying a single UserRequestResult.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class UserRequestResultGsm : Gsm_Valrinor
	{
		public UserRequestResult userRequestResult;
	}
}
