/*
 * Request with no fields; Url returns square/get/chatStatus.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class GetChatStatusReq : Req_Valrinor
	{
		public override string Url
		{
			get
			{
				return "myhome_game://v1/square/get/chatStatus";
			}
		}
	}
}
