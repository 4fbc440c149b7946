/*
 * Expands one farm slot, picked by farmSlotIndex on a given field object, with a chosen priceType.
 * The response returns the updated money and the resulting UserFarmSlotData.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class ExpandFarmSlotSizeReq : Req_Valrinor
	{
		public long userFieldObjectId ;
		public int farmSlotIndex ;
		public int priceType ;

		public ExpandFarmSlotSizeReq() : base() {}

		public override string Url { get { return @"myhome_game://v1/field/farmingWithReservation/slot/size/expand"; } }
	}

	public class ExpandFarmSlotSizeRes : Res_Valrinor
	{
		public const long serialVersionUID = -7600295192650755142L;

		public UserMoney money ;
		public UserFarmSlotData userFarmSlotData ;

		public ExpandFarmSlotSizeRes() : base() {}
	}
}
