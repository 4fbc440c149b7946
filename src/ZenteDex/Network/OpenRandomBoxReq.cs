/*
 * Request to open the random box item boxItemId.
 */
namespace ZenteDex.Network
{
	public class OpenRandomBoxReq : Req_Valrinor
	{
		public int boxItemId;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/item/openRandomBox";
			}
		}
	}
}
