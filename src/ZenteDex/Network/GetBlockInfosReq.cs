/*
 * Request with no fields; Url returns social/getBlockInfos.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class GetBlockInfosReq : Req_Valrinor
	{
		public override string Url
		{
			get
			{
				return "myhome_game://v1/social/getBlockInfos";
			}
		}
	}
}
