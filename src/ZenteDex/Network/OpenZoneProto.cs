/*
 * Opens a zone by fieldSeq and zoneId with a chosen priceType. The response echoes fieldSeq and
 * returns DecoInfo, money, the UserZone, and stack item, dressroom item and field object changes
 * as ModifiedInfo maps.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class OpenZoneReq : Req_Valrinor
	{

		public int fieldSeq ;
		public int zoneId ;
		public int priceType ;

		public OpenZoneReq() : base() {}

		public override string Url { get { return @"myhome_game://v1/field/zone/open"; } }
	}

	public class OpenZoneRes : Res_Valrinor
	{
		public const long serialVersionUID = -8192462762480900004L;

		public int fieldSeq ;

		public DecoInfo decoInfo ;

		public UserMoney money ;

		public UserZone zone ;

		public ModifiedInfo< int, UserStackItem > stackItemInventory ;

		public ModifiedInfo< long, UserDressroomItem > modifiedDressroomItems ;
		public ModifiedInfo< long, UserFieldObject > fieldObjects ;

		public OpenZoneRes() : base() {}
	}
}
