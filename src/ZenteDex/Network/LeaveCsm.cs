/*
 * A chat leave event that adds a leavePlayerId string to CommonCsm's header.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class LeaveCsm : CommonCsm
	{
		public const long serialVersionUID = -5027168354024351912L;

		public string leavePlayerId ;

		public LeaveCsm() : base() {}
	}
}
