/*
 * Request with no fields; Url returns social/getFollowInfos.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class GetFollowInfosReq : Req_Valrinor
	{
		public override string Url
		{
			get
			{
				return "myhome_game://v1/social/getFollowInfos";
			}
		}
	}
}
