/*
 * Empty reply for linking a Kakao account. It declares no fields.
 */
namespace ZenteDex.Network
{
    public class LinkKakaoAccountRes : Res_Valrinor
    {
    }
}
