/*
 * Request carrying one player id string; Url returns the fixed social/block address.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class BlockReq : Req_Valrinor
	{
		public string objectPlayerId;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/social/block";
			}
		}
	}
}
