/*
 * A request with no fields, sent to the avatar list address. The response returns a List of
 * UserAvatar, the same type that the rename and slot responses return singly.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class GetAvatarListReq : Req_Valrinor
	{
		public GetAvatarListReq() : base() {}

		public override string Url { get { return @"myhome_game://v1/character/avatar/get/list"; } }
	}

	public class GetAvatarListRes : Res_Valrinor
	{
		public const long serialVersionUID = -7195503474373466696L;

		public List< UserAvatar > userAvatarList ;

		public GetAvatarListRes() : base() {}
	}
}
