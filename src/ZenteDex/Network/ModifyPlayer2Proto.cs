/*
 * Sends the same fields as a channel join (channel, position, nickname and properties) to the
 * chat2 modifyPlayer address. The response has no fields of its own.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class ModifyPlayer2Req : Req_Valrinor
	{
		public int channelId ;
		public int locationX ;
		public int locationY ;
		public string nickname ;
		public Dictionary<string, object> properties ;

		public ModifyPlayer2Req() : base() {}

		public override string Url { get { return @"myhome_chat2://v1/chat/player/modifyPlayer"; } }
	}

	public class ModifyPlayer2Res : Res_Valrinor
	{
		public const long serialVersionUID = -5425584521478866387L;

		public ModifyPlayer2Res() : base() {}
	}
}
