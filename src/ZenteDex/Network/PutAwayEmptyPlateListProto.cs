/*
 * Puts away several empty plates at once, given their long field object ids. The response returns
 * money and stack item changes, the same shape as PutAwayEmptyPlateRes.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class PutAwayEmptyPlateListReq : Req_Valrinor
	{
		public List< long > fieldObjectIds ;

		public PutAwayEmptyPlateListReq() : base() {}

		public override string Url { get { return @"myhome_game://v1/field/food/putAwayEmptyPlateList"; } }
	}

	public class PutAwayEmptyPlateListRes : Res_Valrinor
	{
		public const long serialVersionUID = -5134565870510487441L;

		public UserMoney money ;
		public ModifiedInfo< int, UserStackItem > stackItemInventory ;

		public PutAwayEmptyPlateListRes() : base() {}
	}
}
