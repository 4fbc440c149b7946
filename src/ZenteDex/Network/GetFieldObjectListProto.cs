/*
 * Fetches the zones and placed objects of the field given by fieldSeq. The response echoes
 * fieldSeq and returns UserZone and UserFieldObject lists.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class GetFieldObjectListReq : Req_Valrinor
	{
		public int fieldSeq ;

		public GetFieldObjectListReq() : base() {}

		public override string Url { get { return @"myhome_game://v1/field/objectList/get"; } }
	}

	public class GetFieldObjectListRes : Res_Valrinor
	{
		public const long serialVersionUID = 1261581107310970768L;

		public int fieldSeq ;
		public List< UserZone > userZones ;
		public List< UserFieldObject > fieldObjects ;

		public GetFieldObjectListRes() : base() {}
	}
}
