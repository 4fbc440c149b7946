/*
 * A message type derived from Gsm_Valrinor, not from the request or response bases, that carries a
 * list of ChatMessage2 entries.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class ChatCsm : Gsm_Valrinor
	{
		public const long serialVersionUID = 5844932841822192249L;

		public List< ChatMessage2 > messages ;

		public ChatCsm() : base() {}
	}
}
