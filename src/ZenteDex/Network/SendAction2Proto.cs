/*
 * Sends a typed action to a chat2 channel with a Location2, an objectId, an emotionId and a
 * targetPlayerId. These mirror the payloads of Move2Csm, CheckIn2Csm and Emotion2Csm, and the
 * response has no fields of its own.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class SendAction2Req : Req_Valrinor
	{
		public int channelId ;
		public string type ;
		public Location2 location ;
		public string objectId ;
		public string emotionId ;
		public string targetPlayerId ;

		public SendAction2Req() : base() {}

		public override string Url { get { return @"myhome_chat2://v1/chat/send/action"; } }
	}

	public class SendAction2Res : Res_Valrinor
	{
		public const long serialVersionUID = -1601730268011488663L;

		public SendAction2Res() : base() {}
	}
}
