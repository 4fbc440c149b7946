/*
 * Request naming a pet by long petUid; Url returns pet/release.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class ReleasePetReq : Req_Valrinor
	{
		public long petUid;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/pet/release";
			}
		}
	}
}
