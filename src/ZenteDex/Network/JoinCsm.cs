/*
 * A chat join event that carries a PlayerInfoWithLocation, whereas Join2Csm uses PlayerInfo2.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class JoinCsm : CommonCsm
	{
		public const long serialVersionUID = -5027168354024351912L;

		public PlayerInfoWithLocation player ;

		public JoinCsm() : base() {}
	}
}
