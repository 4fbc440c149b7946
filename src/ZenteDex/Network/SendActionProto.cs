/*
 * The chat form of the action request, using Location and no targetPlayerId. Its fields match the
 * MoveCsm, CheckInCsm and EmotionCsm payloads, and the response has no fields of its own.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class SendActionReq : Req_Valrinor
	{
		public int channelId ;
		public string type ;
		public Location location ;
		public string objectId ;
		public string emotionId ;

		public SendActionReq() : base() {}

		public override string Url { get { return @"myhome_chat://v1/chat/send/action"; } }
	}

	public class SendActionRes : Res_Valrinor
	{
		public const long serialVersionUID = -1601730268011488663L;

		public SendActionRes() : base() {}
	}
}
