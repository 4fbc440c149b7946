/*
 * A chat2 event that adds only an objectId string to Common2Csm's shared header.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class CheckOut2Csm : Common2Csm
	{
		public const long serialVersionUID = -85251360018252365L;

		public string objectId ;

		public CheckOut2Csm() : base() {}
	}
}
