/*
 * The chat form of the location sync, sending only locationX and locationY with no channelId,
 * unlike SyncLocation2Req.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class SyncLocationReq : Req_Valrinor
	{
		public int locationX ;
		public int locationY ;

		public SyncLocationReq() : base() {}

		public override string Url { get { return @"myhome_chat://v1/chat/player/syncLocation"; } }
	}

	public class SyncLocationRes : Res_Valrinor
	{
		public const long serialVersionUID = -6885462924618620484L;

		public SyncLocationRes() : base() {}
	}
}
