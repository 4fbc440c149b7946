/*
 * A chat2 event that carries a PlayerInfo2 on Common2Csm's header, the same payload type as
 * Join2Csm.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class ModifyPlayer2Csm : Common2Csm
	{
		public const long serialVersionUID = -5027168354024351912L;

		public PlayerInfo2 player ;

		public ModifyPlayer2Csm() : base() {}
	}
}
