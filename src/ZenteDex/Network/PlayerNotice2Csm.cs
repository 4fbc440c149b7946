/*
 * A chat2 notice event that adds a message string and a toast flag to Common2Csm's header.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class PlayerNotice2Csm : Common2Csm
	{
		public const long serialVersionUID = -5027168354024351912L;

		public bool toast ;
		public string message ;

		public PlayerNotice2Csm() : base() {}
	}
}
