/*
 * Reply giving the main profile slot index after the deletion.
 */
namespace ZenteDex.Network
{
    public class DeleteProfileImageRes : Res_Valrinor
    {
        public int mainProfileIndex;
    }
}
