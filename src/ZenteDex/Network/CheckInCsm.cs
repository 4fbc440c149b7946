/*
 * A chat event that adds only an objectId string to CommonCsm's shared header.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class CheckInCsm : CommonCsm
	{
		public const long serialVersionUID = -5027168354024351912L;

		public string objectId ;

		public CheckInCsm() : base() {}
	}
}
