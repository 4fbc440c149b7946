/*
 * Parameterless request for the user's collection book items via getUserCollectionBookItems on the
 * game route.
 */
namespace ZenteDex.Network
{
    public class GetUserCollectionBookItemReq : Req_Valrinor
    {
		#pragma warning disable 109
		public override string Url
		#pragma warning restore 109
		{
			get
			{
				return "myhome_game://v1/user/getUserCollectionBookItems";
			}
		}
    }
}
