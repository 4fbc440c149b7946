/*
 * The request sends only the client's current time, as a long, to the cool-time purchase address.
 * The response returns the updated money and the UserInviteNpcFood state.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class BuyInviteNpcFoodCoolTimeReq : Req_Valrinor
	{
		public long clientCurrentTime ;

		public BuyInviteNpcFoodCoolTimeReq() : base() {}

		public override string Url { get { return @"myhome_game://v1/field/food/buyinvitenpcfoodcooltime"; } }
	}

	public class BuyInviteNpcFoodCoolTimeRes : Res_Valrinor
	{
		public const long serialVersionUID = -3434931056243768488L;

		public UserMoney money ;
		public UserInviteNpcFood userInviteNpcFood ;

		public BuyInviteNpcFoodCoolTimeRes() : base() {}
	}
}
