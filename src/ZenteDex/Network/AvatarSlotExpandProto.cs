/*
 * Request and response for expanding avatar slots. The request sends a whole UserAvatar rather
 * than an id, and the response returns the avatar with the updated UserMoney.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class AvatarSlotExpandReq : Req_Valrinor
	{

		public UserAvatar userAvatar ;

		public AvatarSlotExpandReq() : base() {}

		public override string Url { get { return @"myhome_game://v1/character/avatar/expand/slot"; } }
	}

	public class AvatarSlotExpandRes : Res_Valrinor
	{
		public const long serialVersionUID = 1206498751266711057L;

		public UserAvatar userAvatar ;

		public UserMoney userMoney ;

		public AvatarSlotExpandRes() : base() {}
	}
}
