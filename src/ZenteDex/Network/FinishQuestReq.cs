/*
 * Request with one int questId; Url returns quest/finish.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class FinishQuestReq : Req_Valrinor
	{
		public int questId;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/quest/finish";
			}
		}
	}
}
