/*
 * A chat2 join event that carries the joining player as PlayerInfo2 on Common2Csm's header.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class Join2Csm : Common2Csm
	{
		public const long serialVersionUID = -5027168354024351912L;

		public PlayerInfo2 player ;

		public Join2Csm() : base() {}
	}
}
