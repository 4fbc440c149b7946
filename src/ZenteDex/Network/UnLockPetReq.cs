/*
 * Request naming a pet by long petUid; Url returns pet/unlock.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class UnLockPetReq : Req_Valrinor
	{
		public long petUid;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/pet/unlock";
			}
		}
	}
}
