/*
 * Leave request for the myhome_chat address, with the same shape as the chat2 one. Only channelId
 * goes out, and the response has no fields of its own.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class ChannelLeaveReq : Req_Valrinor
	{
		public int channelId ;

		public ChannelLeaveReq() : base() {}

		public override string Url { get { return @"myhome_chat://v1/chat/channel/leave"; } }
	}

	public class ChannelLeaveRes : Res_Valrinor
	{
		public const long serialVersionUID = -2775238791048116204L;

		public ChannelLeaveRes() : base() {}
	}
}
