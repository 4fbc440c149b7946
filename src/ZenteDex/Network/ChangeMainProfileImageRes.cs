/*
 * Reply carrying the URI of the newly chosen main profile image.
 */
namespace ZenteDex.Network
{
    public class ChangeMainProfileImageRes : Res_Valrinor
    {
        public string mainProfileImageUri;
    }
}
