/*
 * A chat2 leave event that adds a leavePlayerId string to Common2Csm's header.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class Leave2Csm : Common2Csm
	{
		public const long serialVersionUID = -5027168354024351912L;

		public string leavePlayerId ;

		public Leave2Csm() : base() {}
	}
}
