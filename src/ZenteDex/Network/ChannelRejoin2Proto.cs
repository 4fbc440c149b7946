/*
 * Rejoins a channel on the myhome_chat2 rejoin address with the same fields as a join: channel,
 * integer position, nickname and properties. The response has the same members as ChannelJoin2Res,
 * including PlayerInfo2 entries and the caller's Location2.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class ChannelRejoin2Req : Req_Valrinor
	{
		public int channelId ;
		public int locationX ;
		public int locationY ;
		public string nickname ;
		public Dictionary<string, object> properties ;

		public ChannelRejoin2Req() : base() {}

		public override string Url { get { return @"myhome_chat2://v1/chat/channel/rejoin"; } }
	}

	public class ChannelRejoin2Res : Res_Valrinor
	{
		public const long serialVersionUID = 5990639958801276383L;

		public int channelId ;
		public long messageId ;
		public List<PlayerInfo2> playerInfos ;
		public int maxChannelMemberSize ;
		public Dictionary<string, string> channelObject ;
		public Location2 myLocation ;

		public ChannelRejoin2Res() : base() {}
	}
}
