/*
 * Gsm_Valrinor message whose one field maps int keys to UserQuest values.
 */
using System.Collections.Generic;
using ZenteDex;

namespace ZenteDex.Network
{
	public class AddedUserQuestGsm : Gsm_Valrinor
	{
		public Dictionary<int, UserQuest> addedUserQuests;
	}
}
