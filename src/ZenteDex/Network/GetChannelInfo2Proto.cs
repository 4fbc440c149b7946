/*
 * Queries a channel by its id on the myhome_chat2 address. The response has the same fields as
 * ChannelJoin2Res: message id, PlayerInfo2 members, capacity, channel objects and the caller's
 * Location2.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class GetChannelInfo2Req : Req_Valrinor
	{
		public int channelId ;

		public GetChannelInfo2Req() : base() {}

		public override string Url { get { return @"myhome_chat2://v1/chat/get/channelInfo"; } }
	}

	public class GetChannelInfo2Res : Res_Valrinor
	{
		public const long serialVersionUID = 5990639958801276383L;

		public int channelId ;
		public long messageId ;
		public List<PlayerInfo2> playerInfos ;
		public int maxChannelMemberSize ;
		public Dictionary<string, string> channelObject ;
		public Location2 myLocation ;

		public GetChannelInfo2Res() : base() {}
	}
}
