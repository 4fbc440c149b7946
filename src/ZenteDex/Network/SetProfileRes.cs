/*
 * Reply carrying the UserProfile after the profile update.
 */
namespace ZenteDex.Network
{
    public class SetProfileRes : Res_Valrinor
    {
        public UserProfile profile;
    }
}
