/*
 * A chat2 move event that carries a Location2 on Common2Csm's header.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class Move2Csm : Common2Csm
	{
		public const long serialVersionUID = -5027168354024351912L;

		public Location2 location ;

		public Move2Csm() : base() {}
	}
}
