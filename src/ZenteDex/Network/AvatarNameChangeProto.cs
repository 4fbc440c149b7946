/*
 * Pairs a request that names an avatar by avatarId and a new avatarName with a response that
 * returns the resulting UserAvatar.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class AvatarNameChangeReq : Req_Valrinor
	{
		public int avatarId ;
		public string avatarName ;

		public AvatarNameChangeReq() : base() {}

		public override string Url { get { return @"myhome_game://v1/character/avatar/change/name"; } }
	}

	public class AvatarNameChangeRes : Res_Valrinor
	{
		public const long serialVersionUID = 6573244286646513304L;

		public UserAvatar userAvatar ;

		public AvatarNameChangeRes() : base() {}
	}
}
