/*
 * A chat text event that adds one message string to CommonCsm's header.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class MessageCsm : CommonCsm
	{
		public const long serialVersionUID = -5027168354024351912L;

		public string message ;

		public MessageCsm() : base() {}
	}
}
