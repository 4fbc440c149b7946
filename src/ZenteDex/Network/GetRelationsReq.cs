/*
 * Request with no fields; Url returns social/getRelations.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class GetRelationsReq : Req_Valrinor
	{
		public override string Url
		{
			get
			{
				return "myhome_game://v1/social/getRelations";
			}
		}
	}
}
