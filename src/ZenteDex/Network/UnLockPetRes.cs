/*
 * Response holding one changedUserPetInfo.
 */
using ZenteDex;

namespace ZenteDex.Network
{
	public class UnLockPetRes : Res_Valrinor
	{
		public const long serialVersionUID = 6105018225202382120L;

		public UserPetInfo changedUserPetInfo;
	}
}
