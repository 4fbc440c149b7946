/*
 * Queries a channel by its id on the myhome_chat address. The response has the same fields as
 * ChannelJoinRes, including the separate PlayerLocation list and a Location for the caller.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class GetChannelInfoReq : Req_Valrinor
	{
		public int channelId ;

		public GetChannelInfoReq() : base() {}

		public override string Url { get { return @"myhome_chat://v1/chat/get/channelInfo"; } }
	}

	public class GetChannelInfoRes : Res_Valrinor
	{
		public const long serialVersionUID = 5990639958801276383L;

		public int channelId ;
		public long messageId ;
		public List<PlayerInfo> playerInfos ;
		public List<PlayerLocation> playerLocations ;
		public int maxChannelMemberSize ;
		public Dictionary<string, string> channelObject ;
		public Location myLocation ;

		public GetChannelInfoRes() : base() {}
	}
}
