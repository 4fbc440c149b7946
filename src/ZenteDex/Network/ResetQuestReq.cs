/*
 * Request with one int questId; Url returns quest/resetQuest.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class ResetQuestReq : Req_Valrinor
	{
		public int questId;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/quest/resetQuest";
			}
		}
	}
}
