/*
 * A chat event that adds only an objectId string to CommonCsm's shared header.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class CheckOutCsm : CommonCsm
	{
		public const long serialVersionUID = -85251360018252365L;

		public string objectId ;

		public CheckOutCsm() : base() {}
	}
}
