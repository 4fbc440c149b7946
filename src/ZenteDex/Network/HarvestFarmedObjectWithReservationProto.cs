/*
 * Harvests one reserved farm entry, named by an object id and a reservedFarmRegTime. The response
 * returns experience, level, money, stack item changes, and a removedFarmRegTime naming the
 * reservation entry it dropped.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class HarvestFarmedObjectWithReservationReq : Req_Valrinor
	{

		public long harvestFarmObjectId ;
		public long reservedFarmRegTime ;

		public HarvestFarmedObjectWithReservationReq() : base() {}

		public override string Url { get { return @"myhome_game://v1/field/farmingWithReservation/harvest"; } }
	}

	public class HarvestFarmedObjectWithReservationRes : Res_Valrinor
	{
		public const long serialVersionUID = -7699056410720336853L;

		public long userExp ;
		public int userLevel ;
		public UserMoney money ;

		public ModifiedInfo< int, UserStackItem > stackItemInventory ;

		public long removedFarmRegTime ;

		public HarvestFarmedObjectWithReservationRes() : base() {}
	}
}
