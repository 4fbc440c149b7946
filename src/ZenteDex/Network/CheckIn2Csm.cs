/*
 * A chat2 event that adds only an objectId string to Common2Csm's shared header.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class CheckIn2Csm : Common2Csm
	{
		public const long serialVersionUID = -5027168354024351912L;

		public string objectId ;

		public CheckIn2Csm() : base() {}
	}
}
