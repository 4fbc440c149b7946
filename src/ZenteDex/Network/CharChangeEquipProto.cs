/*
 * Sends a list of equipment changes and, in the same request, a list of long dressroom item ids to
 * sell. The response echoes both lists and adds DecoInfo and the resulting UserMoney.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class CharChangeEquipReq : Req_Valrinor
	{

		public List<ChangingEquipmentInfo> chagedEquipments ;
		public List<long> sellDressroomItemIds ;

		public CharChangeEquipReq() : base() {}

		public override string Url { get { return @"myhome_game://v1/character/change/equipment"; } }
	}

	public class CharChangeEquipRes : Res_Valrinor
	{

		public DecoInfo decoInfo ;

		public UserMoney money ;

		public List<ChangingEquipmentInfo> chagedEquipments ;
		public List<long> sellDressroomItemIds ;

		public CharChangeEquipRes() : base() {}
	}
}
