/*
 * Redeems a coupon given by its code string. The response adds its own int errorCode field.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class UseCouponReq : Req_Valrinor
	{
		public string code ;

		public UseCouponReq() : base() {}

		public override string Url { get { return @"myhome_game://v1/coupon/useCoupon"; } }
	}

	public class UseCouponRes : Res_Valrinor
	{
		public int errorCode ;

		public UseCouponRes() : base() {}
	}
}
