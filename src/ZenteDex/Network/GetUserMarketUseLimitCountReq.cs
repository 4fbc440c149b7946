/*
 * Parameterless request for the int userMarketUseLimitCount through the user route.
 */
namespace ZenteDex.Network
{
    public class GetUserMarketUseLimitCountReq : Req_Valrinor
    {
		#pragma warning disable 109
		public override string Url
		#pragma warning restore 109
		{
			get
			{
				return "myhome_game://v1/user/getUserMarketUseLimitCount";
			}
		}
    }
}
