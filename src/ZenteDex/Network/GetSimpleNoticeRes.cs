/*
 * Holds an immediate notice and a scheduled notice.
 */
namespace ZenteDex.Network
{
    public class GetSimpleNoticeRes : Res_Valrinor
    {
        public SimpleNotice immediatelyNotice;

        public SimpleNotice scheduledNotice;
    }
}
