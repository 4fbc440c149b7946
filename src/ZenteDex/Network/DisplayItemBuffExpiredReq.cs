/*
 * Request with no fields, reporting an expired display item buff to the server.
 */
namespace ZenteDex.Network
{
	public class DisplayItemBuffExpiredReq : Req_Valrinor
	{
		public override string Url
		{
			get
			{
				return "myhome_game://v1/item/display/buffExpired";
			}
		}
	}
}
