/*
 * Request to lock the pet petUid through the pet/lock route.
 */
namespace ZenteDex.Network
{
	public class LockPetReq : Req_Valrinor
	{
		public long petUid;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/pet/lock";
			}
		}
	}
}
