/*
 * Request to put away leftover food on field object fieldObjectId.
 */
namespace ZenteDex.Network
{
	public class PutAwayRemainedFoodReq : Req_Valrinor
	{
		public long fieldObjectId;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/field/food/putAwayRemainedFood";
			}
		}
	}
}
