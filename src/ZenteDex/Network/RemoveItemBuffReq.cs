/*
 * Request to remove the buff of item itemId.
 */
namespace ZenteDex.Network
{
	public class RemoveItemBuffReq : Req_Valrinor
	{
		public int itemId;

		public override string Url
		{
			get
			{
				return "myhome_game://v1/item/remove/buff";
			}
		}
	}
}
