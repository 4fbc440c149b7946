/*
 * Request with no fields; Url returns social/recommend.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class RecommendFollowReq : Req_Valrinor
	{
		public override string Url
		{
			get
			{
				return "myhome_game://v1/social/recommend";
			}
		}
	}
}
