/*
 * Sends an avatarId to the unequip-all address. The response reports dressroom item changes as a
 * ModifiedInfo keyed by long, like the other dressroom maps.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class UnequipAllAvatarEquipedItemReq : Req_Valrinor
	{
		public int avatarId ;

		public UnequipAllAvatarEquipedItemReq() : base() {}

		public override string Url { get { return @"myhome_game://v1/character/avatar/unequip/allDressroomItem"; } }
	}

	public class UnequipAllAvatarEquipedItemRes : Res_Valrinor
	{
		public const long serialVersionUID = -6643165269973930081L;

		public ModifiedInfo< long, UserDressroomItem > modifiedUserDressroomItemInfo ;

		public UnequipAllAvatarEquipedItemRes() : base() {}
	}
}
