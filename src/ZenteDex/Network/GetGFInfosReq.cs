/*
 * Parameterless request to the user gfinfos/get route. The reply maps int keys to UserGFInfo.
 */
namespace ZenteDex.Network
{
    public class GetGFInfosReq : Req_Valrinor
    {
#pragma warning disable 109
        public override string Url
#pragma warning restore 109
        {
            get
            {
                return "myhome_game://v1/user/gfinfos/get";
            }
        }
    }
}
