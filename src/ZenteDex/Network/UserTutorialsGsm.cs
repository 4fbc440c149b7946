/*
 * Message carrying a list of UserTutorial entries.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
	public class UserTutorialsGsm : Gsm_Valrinor
	{
		public List<UserTutorial> userTutorials;
	}
}
