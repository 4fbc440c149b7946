/*
 * Request to put out food item foodItemId with foodItemCliCnt.
 */
namespace ZenteDex.Network
{
	public class PutFoodReq : Req_Valrinor
	{
		public int foodItemId;

		public int foodItemCliCnt;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/pet/putfood";
			}
		}
	}
}
