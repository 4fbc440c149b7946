/*
 * A chat2 text event that adds one message string to Common2Csm's header.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class Message2Csm : Common2Csm
	{
		public const long serialVersionUID = -5027168354024351912L;

		public string message ;

		public Message2Csm() : base() {}
	}
}
