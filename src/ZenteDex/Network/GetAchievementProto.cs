/*
 * A request with no fields, sent to the achievement address. The response returns a single
 * UserAchievementInfo.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace ZenteDex.Network
{
	public class GetAchievementReq : Req_Valrinor
	{
		public GetAchievementReq() : base() {}

		public override string Url { get { return @"myhome_game://v1/achievement/get"; } }
	}

	public class GetAchievementRes : Res_Valrinor
	{
		public UserAchievementInfo userAchievementInfo;
		public GetAchievementRes() : base() {}
	}
}
