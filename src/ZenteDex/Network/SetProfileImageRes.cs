/*
 * Reply carrying the URI of the stored profile image.
 */
namespace ZenteDex.Network
{
    public class SetProfileImageRes : Res_Valrinor
    {
        public string profileImageUri;
    }
}
