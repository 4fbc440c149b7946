/*
 * Request to skip the food cool time of pet petUid.
 */
namespace ZenteDex.Network
{
	public class PassPetFoodCoolTimeReq : Req_Valrinor
	{
		public long petUid;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/pet/passFoodCoolTime";
			}
		}
	}
}
