/*
 * Joins a chat channel through the myhome_chat2 address, sending a grid position, a nickname and a
 * properties map. The response returns the latest messageId, the members as PlayerInfo2, the
 * channel capacity, a string map of channel objects and the caller's own Location2.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class ChannelJoin2Req : Req_Valrinor
	{
		public int channelId ;
		public int locationX ;
		public int locationY ;
		public string nickname ;
		/// <summary>
		/// The values are typed object, unlike the string-valued channelObject map in the response.
		/// </summary>
		public Dictionary<string, object> properties ;

		public ChannelJoin2Req() : base() {}

		public override string Url { get { return @"myhome_chat2://v1/chat/channel/join"; } }
	}

	public class ChannelJoin2Res : Res_Valrinor
	{
		public const long serialVersionUID = 5990639958801276383L;

		public int channelId ;
		public long messageId ;
		public List<PlayerInfo2> playerInfos ;
		public int maxChannelMemberSize ;
		public Dictionary<string, string> channelObject ;
		public Location2 myLocation ;

		public ChannelJoin2Res() : base() {}
	}
}
