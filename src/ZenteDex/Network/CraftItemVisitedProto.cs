/*
 * A crafting variant on the visit address that sends only craftingId and count, with no field
 * object id. Its response matches CraftItemRes without the buffedExp and buffedItemInfo fields.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class CraftItemVisitedReq : Req_Valrinor
	{
		public int craftingId ;
		public int count ;

		public CraftItemVisitedReq() : base() {}

		public override string Url { get { return @"myhome_game://v1/field/object/visit/craft"; } }
	}

	public class CraftItemVisitedRes : Res_Valrinor
	{
		public const long serialVersionUID = 7817243868603951736L;

		public int craftingId ;
		public int userLevel ;
		public long userExp ;
		public UserMoney money ;
		public ModifiedInfo< int, UserStackItem > modifiedStackItems ;
		public ModifiedInfo< long, UserDressroomItem > modifiedDressroomItems ;
		public Dictionary< int, int > gachaRareItems ;

		public CraftItemVisitedRes() : base() {}
	}
}
