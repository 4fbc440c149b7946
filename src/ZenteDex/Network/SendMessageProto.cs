/*
 * Sends a typed text message to a chat channel. The response returns a long messageId, the same
 * type used in CommonCsm's header.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class SendMessageReq : Req_Valrinor
	{
		public int channelId ;
		public string type ;
		public string message ;

		public SendMessageReq() : base() {}

		public override string Url { get { return @"myhome_chat://v1/chat/send/message"; } }
	}

	public class SendMessageRes : Res_Valrinor
	{
		public const long serialVersionUID = 7292279476038151841L;

		public long messageId ;

		public SendMessageRes() : base() {}
	}
}
