/*
 * Sends a typed text message to a chat2 channel. The response returns a long messageId, the same
 * type used in Common2Csm's header.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class SendMessage2Req : Req_Valrinor
	{
		public int channelId ;
		public string type ;
		public string message ;

		public SendMessage2Req() : base() {}

		public override string Url { get { return @"myhome_chat2://v1/chat/send/message"; } }
	}

	public class SendMessage2Res : Res_Valrinor
	{
		public const long serialVersionUID = 7292279476038151841L;

		public long messageId ;

		public SendMessage2Res() : base() {}
	}
}
