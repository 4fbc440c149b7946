/*
 * A chat move event that carries a Location on CommonCsm's header.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class MoveCsm : CommonCsm
	{
		public const long serialVersionUID = -5027168354024351912L;

		public Location location ;

		public MoveCsm() : base() {}
	}
}
