/*
 * Leaves the channel given by channelId through the myhome_chat2 address; the response declares no
 * data fields of its own.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class ChannelLeave2Req : Req_Valrinor
	{
		public int channelId ;

		public ChannelLeave2Req() : base() {}

		public override string Url { get { return @"myhome_chat2://v1/chat/channel/leave"; } }
	}

	public class ChannelLeave2Res : Res_Valrinor
	{
		public const long serialVersionUID = -2775238791048116204L;

		public ChannelLeave2Res() : base() {}
	}
}
