/*
 * An empty request and response with no fields of their own; the request does not override Url.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class ChangeFieldReq : Req_Valrinor
	{

		public ChangeFieldReq() : base() {}
	}

	public class ChangeFieldRes : Res_Valrinor
	{

		public ChangeFieldRes() : base() {}
	}
}
