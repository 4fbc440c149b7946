/*
 * Request to evolve the pet petUid into evolution nextEvId.
 */
namespace ZenteDex.Network
{
	public class EvolvePetReq : Req_Valrinor
	{
		public long petUid;

		public int nextEvId;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/pet/evolve";
			}
		}
	}
}
