/*
 * Sends an eat request for the food on a field object owned by ownerId, with a password as a list
 * of ints and an ignorePassword flag. The response returns today's count, the remaining count,
 * money and stack item changes.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class EatFoodReq : Req_Valrinor
	{
		public string ownerId ;
		public long fieldObjectId ;
		public List< int > password ;
		public bool ignorePassword ;

		public EatFoodReq() : base() {}

		public override string Url { get { return @"myhome_game://v1/field/food/eat"; } }
	}

	public class EatFoodRes : Res_Valrinor
	{
		public int foodCountOnToday ;
		public int remainCount ;
		public UserMoney money ;
		public ModifiedInfo< int, UserStackItem > modifiedInventoryStackItems ;

		public EatFoodRes() : base() {}
	}
}
