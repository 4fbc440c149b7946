/*
 * Has the same join request shape as the chat2 variant but is sent to the myhome_chat address. Its
 * response returns PlayerInfo and PlayerLocation as two separate lists and uses Location instead
 * of Location2 for the caller's position.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class ChannelJoinReq : Req_Valrinor
	{
		public int channelId ;
		public int locationX ;
		public int locationY ;
		public string nickname ;
		public Dictionary<string, object> properties ;

		public ChannelJoinReq() : base() {}

		public override string Url { get { return @"myhome_chat://v1/chat/channel/join"; } }
	}

	public class ChannelJoinRes : Res_Valrinor
	{
		public const long serialVersionUID = 5990639958801276383L;

		public int channelId ;
		public long messageId ;
		public List<PlayerInfo> playerInfos ;
		/// <summary>
		/// Returned next to playerInfos; the chat2 join and info responses have no such list.
		/// </summary>
		public List<PlayerLocation> playerLocations ;
		public int maxChannelMemberSize ;
		public Dictionary<string, string> channelObject ;
		public Location myLocation ;

		public ChannelJoinRes() : base() {}
	}
}
