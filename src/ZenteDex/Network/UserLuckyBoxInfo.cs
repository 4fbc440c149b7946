/*
 * Today's free buy count and a release cool time.
 */
namespace ZenteDex.Network
{
    public class UserLuckyBoxInfo
    {
        public int freeBuyCountOnToday;
        public long releaseCoolTime;
    }
}
