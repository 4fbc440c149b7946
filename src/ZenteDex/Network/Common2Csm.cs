/*
 * The shared header for chat2 events such as Join2Csm and Move2Csm: a long message id, the int
 * channel, the sender id string and a long send time.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class Common2Csm : Gsm_Valrinor
	{
		public const long serialVersionUID = 8131904809830792486L;

		public long messageId ;
		public int channelId ;
		public string senderId ;
		public long sendTime ;

		public Common2Csm() : base() {}
	}
}
