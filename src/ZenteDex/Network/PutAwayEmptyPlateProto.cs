/*
 * The single-object form of PutAwayEmptyPlateListReq, sending one fieldObjectId. The response
 * returns money and stack item changes.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class PutAwayEmptyPlateReq : Req_Valrinor
	{
		public long fieldObjectId ;

		public PutAwayEmptyPlateReq() : base() {}

		public override string Url { get { return @"myhome_game://v1/field/food/putAwayEmptyPlate"; } }
	}

	public class PutAwayEmptyPlateRes : Res_Valrinor
	{
		public const long serialVersionUID = -359916230433569816L;

		public UserMoney money ;
		public ModifiedInfo< int, UserStackItem > stackItemInventory ;

		public PutAwayEmptyPlateRes() : base() {}
	}
}
