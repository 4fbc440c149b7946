/*
 * Opens a zone by fieldSeq and zoneId through the cheat address, with no priceType unlike
 * OpenZoneReq. The response returns DecoInfo and the full UserFieldData.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class Cheat_OpenZoneReq : Req_Valrinor
	{

		public int fieldSeq ;
		public int zoneId ;

		public Cheat_OpenZoneReq() : base() {}

		public override string Url { get { return @"myhome_game://v1/cheat/zone/open"; } }
	}

	public class Cheat_OpenZoneRes : Res_Valrinor
	{

		public DecoInfo decoInfo ;
		public UserFieldData userFieldData ;

		public Cheat_OpenZoneRes() : base() {}
	}
}
