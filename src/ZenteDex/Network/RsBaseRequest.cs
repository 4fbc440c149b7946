/*
 * Two hooks with the same signature, one for before the common response handling and one for after
 * it.
 */
using ZenteDex.GameData;
using ZenteDex.Network;

namespace ZenteDex.Network
{
    public delegate void RsBasePreCommonResponse(Res_Base resBase, Res_ValrinorSubInfo resValrinorSubInfo, bool useRetry);
    public delegate void RsBasePostCommonResponse(Res_Base resBase, Res_ValrinorSubInfo resValrinorSubInfo, bool useRetry);
}
