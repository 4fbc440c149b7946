using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	/// <summary>
	/// Harvests a list of farm objects in the field given by fieldSeq in one call. The response
	/// returns DecoInfo, the user's experience and level, and stack item and field object changes
	/// as ModifiedInfo maps.
	/// </summary>
	public class HarvestFarmedObjectReq : Req_Valrinor
	{

		public int fieldSeq ;

		public List< HarvestFarmObject > harvestFarmObjects ;

		public HarvestFarmedObjectReq() : base() {}

		public override string Url { get { return @"myhome_game://v1/field/farming/harvest"; } }
	}

	public class HarvestFarmedObjectRes : Res_Valrinor
	{
		public const long serialVersionUID = 739207217937702414L;

		public DecoInfo decoInfo ;

		public int fieldSeq ;
		public long userExp ;
		public int userLevel ;
		public ModifiedInfo< int, UserStackItem > stackItemInventory ;
		public ModifiedInfo< long, UserFieldObject > fieldObjects ;

		public HarvestFarmedObjectRes() : base() {}
	}
}
