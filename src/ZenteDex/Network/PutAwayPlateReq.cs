/*
 * A request that sends one long fieldObjectId to the putAwayPlate food address.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class PutAwayPlateReq : Req_Valrinor
	{
		public long fieldObjectId ;

		public PutAwayPlateReq() : base() {}

		public override string Url { get { return @"myhome_game://v1/field/food/putAwayPlate"; } }
	}
}
