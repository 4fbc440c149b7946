/*
 * Completes a reserved farming entry, identified by the field object id together with the
 * reservedFarmRegTime of that reservation. The response returns money, echoes the object id, and
 * lists UserFarmData entries for the object's reservations.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class CompleteReservedFarmingObjectReq : Req_Valrinor
	{

		public long userFieldObjectId ;
		/// <summary>
		/// Together with userFieldObjectId, this long time picks out the reservation entry.
		/// </summary>
		public long reservedFarmRegTime ;

		public CompleteReservedFarmingObjectReq() : base() {}

		public override string Url { get { return @"myhome_game://v1/field/farmingWithReservation/complete"; } }
	}

	public class CompleteReservedFarmingObjectRes : Res_Valrinor
	{
		public const long serialVersionUID = 144212427289484717L;

		public UserMoney money ;
		public long userFieldObjectId ;
		public List< UserFarmData > reservedFarmData ;

		public CompleteReservedFarmingObjectRes() : base() {}
	}
}
