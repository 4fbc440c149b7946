/*
 * Requests chat2 messages in a channel between beginMessageId and endMessageId, both longs. The
 * response list is named messges and holds ChatMessage2 entries.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class GetMessages2Req : Req_Valrinor
	{
		public int channelId ;
		public long beginMessageId ;
		public long endMessageId ;

		public GetMessages2Req() : base() {}

		public override string Url { get { return @"myhome_chat2://v1/chat/get/messages"; } }
	}

	public class GetMessages2Res : Res_Valrinor
	{
		public const long serialVersionUID = 5844932841822192249L;

		public List< ChatMessage2 > messges ;

		public GetMessages2Res() : base() {}
	}
}
