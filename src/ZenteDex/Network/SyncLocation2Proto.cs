/*
 * Sends an integer position for a chat2 channel to the syncLocation address. The response has no
 * fields of its own.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class SyncLocation2Req : Req_Valrinor
	{
		public int channelId ;
		public int locationX ;
		public int locationY ;

		public SyncLocation2Req() : base() {}

		public override string Url { get { return @"myhome_chat2://v1/chat/player/syncLocation"; } }
	}

	public class SyncLocation2Res : Res_Valrinor
	{
		public const long serialVersionUID = -6885462924618620484L;

		public SyncLocation2Res() : base() {}
	}
}
