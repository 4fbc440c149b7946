/*
 * Harvests a heart from a field object owned by ownerId. The response returns today's heart count,
 * the UserHarvestFriendHeart record, money and stack item changes.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class HarvestHeartReq : Req_Valrinor
	{
		public string ownerId ;
		public long fieldObjectId ;

		public HarvestHeartReq() : base() {}

		public override string Url { get { return @"myhome_game://v1/field/heart/harvest"; } }
	}

	public class HarvestHeartRes : Res_Valrinor
	{
		public int heartCountOnToday ;
		public UserHarvestFriendHeart harvestHeartInfo ;
		public UserMoney money ;
		public ModifiedInfo< int, UserStackItem > stackItemInventory ;

		public HarvestHeartRes() : base() {}
	}
}
