/*
 * Request to use buff item itemId, also sending removeItemId.
 */
namespace ZenteDex.Network
{
	public class UseItemBuffReq : Req_Valrinor
	{
		public int itemId;

		public int removeItemId;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/item/use/buff";
			}
		}
	}
}
