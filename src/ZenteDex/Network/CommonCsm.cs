/*
 * The shared header for chat events such as JoinCsm and MoveCsm: a long message id, the int
 * channel, the sender id string and a long send time.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class CommonCsm : Gsm_Valrinor
	{
		public const long serialVersionUID = 8131904809830792486L;

		public long messageId ;
		public int channelId ;
		public string senderId ;
		public long sendTime ;

		public CommonCsm() : base() {}
	}
}
