/*
 * Requests chat messages in a channel between a begin and an end message id. The response list is
 * named messges and holds ChatMessage entries rather than ChatMessage2.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class GetMessagesReq : Req_Valrinor
	{
		public int channelId ;
		public long beginMessageId ;
		public int endMessageId ;

		public GetMessagesReq() : base() {}

		public override string Url { get { return @"myhome_chat://v1/chat/get/messages"; } }
	}

	public class GetMessagesRes : Res_Valrinor
	{
		public const long serialVersionUID = 5844932841822192249L;

		public List< ChatMessage > messges ;

		public GetMessagesRes() : base() {}
	}
}
