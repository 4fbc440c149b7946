/*
 * Reply with the market use limit count. Its serialVersionUID is a const.
 */
namespace ZenteDex.Network
{
    public class GetUserMarketUseLimitCountRes : Res_Valrinor
    {
		public const long serialVersionUID = -3725638652507102838L;

        public int userMarketUseLimitCount;
    }
}
