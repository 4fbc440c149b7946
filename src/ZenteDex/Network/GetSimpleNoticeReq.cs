/*
 * Request with no fields, asking for the simple notices from notice/simple/get.
 */
namespace ZenteDex.Network
{
    public class GetSimpleNoticeReq : Req_Valrinor
    {
        public override string Url
        {
            get
            {
                return "myhome_game://v1/notice/simple/get";
            }
        }
    }
}
