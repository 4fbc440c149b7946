/*
 * Request with no fields; Url returns social/refreshRelations.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class RefreshRelationsReq : Req_Valrinor
	{
		public override string Url
		{
			get
			{
				return "myhome_game://v1/social/refreshRelations";
			}
		}
	}
}
