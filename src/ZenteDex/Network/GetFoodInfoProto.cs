/*
 * Fetches food information for one field object. The response still holds a list of
 * UserFoodTableEx rather than a single entry.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class GetFoodInfoReq : Req_Valrinor
	{
		public long fieldObjectId ;

		public GetFoodInfoReq() : base() {}

		public override string Url { get { return @"myhome_game://v1/field/foodinfo/get"; } }
	}

	public class GetFoodInfoRes : Res_Valrinor
	{

		public List< UserFoodTableEx > foodInfos ;

		public GetFoodInfoRes() : base() {}
	}
}
