/*
 * A fieldless variant of GetFoodInfoReq on the plural address, returning the same UserFoodTableEx
 * list shape.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class GetFoodInfosReq : Req_Valrinor
	{
		public GetFoodInfosReq() : base() {}

		public override string Url { get { return @"myhome_game://v1/field/foodinfos/get"; } }
	}

	public class GetFoodInfosRes : Res_Valrinor
	{

		public List< UserFoodTableEx > foodInfos ;

		public GetFoodInfosRes() : base() {}
	}
}
