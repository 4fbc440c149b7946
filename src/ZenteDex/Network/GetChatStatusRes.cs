/*
 * Response with a notice string and an isJoinable flag.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class GetChatStatusRes : Res_Valrinor
	{
		public string notice;

		public bool isJoinable;
	}
}
