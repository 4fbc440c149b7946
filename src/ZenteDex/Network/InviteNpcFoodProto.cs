/*
 * Invites the NPC given by npcId to the food on a field object. The response returns the remaining
 * count, money, the invite state, stack item changes, NPC info changes keyed by int, a reward id
 * and a UserFoodTable entry.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class InviteNpcFoodReq : Req_Valrinor
	{
		public int npcId ;
		public long fieldObjectId ;

		public InviteNpcFoodReq() : base() {}

		public override string Url { get { return @"myhome_game://v1/field/food/invitenpc"; } }
	}

	public class InviteNpcFoodRes : Res_Valrinor
	{
		public const long serialVersionUID = 2431925822540419639L;

		public int remainCount ;
		public UserMoney money ;
		public UserInviteNpcFood userInviteNpcFood ;
		public ModifiedInfo< int, UserStackItem > modifiedInventoryStackItems ;
		public Dictionary< int, UserGFInfo > modifiedNpcGfInfos ;
		public int npcRewId ;
		public UserFoodTable newAtePiece ;

		public InviteNpcFoodRes() : base() {}
	}
}
