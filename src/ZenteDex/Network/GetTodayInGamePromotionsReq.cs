/*
 * Request sending promotion types as a list of strings; the nested Type enum numbers its three
 * members 0 to 2, but the field is not typed with it.
 */
using System;
using System.Collections.Generic;
using ZenteDex;

namespace ZenteDex.Network
{
	public class GetTodayInGamePromotionsReq : Req_Valrinor
	{
		public enum Type
		{
			kakaoBadge = 0,
			kakaoFeed = 1,
			kakaoShare = 2
		}

		public List<string> types;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/promotion/getTodayInGamePromotions";
			}
		}
	}
}
