/*
 * Request with one int questId; Url returns quest/readQuest.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class ReadQuestReq : Req_Valrinor
	{
		public int questId;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/quest/readQuest";
			}
		}
	}
}
