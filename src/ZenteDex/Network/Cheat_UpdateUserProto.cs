/*
 * Sends a profile, game data and both inventories, as ModifiedInfo maps, to the cheat update
 * address. The response returns a single UserInfo rather than those separate pieces.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class Cheat_UpdateAllUserDataReq : Req_Valrinor
	{


		public UserProfile profile ;
		public UserGameData gameData ;
		/// <summary>
		/// Keyed by long for dressroom items and by int for stack items below, matching the regular
		/// responses.
		/// </summary>
		public ModifiedInfo< long, UserDressroomItem > dressroomItems ;
		public ModifiedInfo< int, UserStackItem > stackItemInventorys ;

		public Cheat_UpdateAllUserDataReq() : base() {}

		public override string Url { get { return @"myhome_game://v1/cheat/user/all/update"; } }
	}

	public class Cheat_UpdateAllUserDataRes : Res_Valrinor
	{

		public UserInfo userInfo ;

		public Cheat_UpdateAllUserDataRes() : base() {}
	}
}
