/*
 * Sends an avatarId to the character change address. The response reports avatar changes as a
 * ModifiedInfo keyed by int, the same type as avatarId.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class CharChangeReq : Req_Valrinor
	{

		public int avatarId ;

		public CharChangeReq() : base() {}

		public override string Url { get { return @"myhome_game://v1/character/change"; } }
	}

	public class CharChangeRes : Res_Valrinor
	{
		public const long serialVersionUID = -2950943088807299696L;

		public ModifiedInfo< int, UserAvatar > modifiedUserAvatarInfo ;

		public CharChangeRes() : base() {}
	}
}
