/*
 * Request that deletes the profile image stored in slot profileIndex, through the
 * deleteProfileImage route.
 */
namespace ZenteDex.Network
{
    public class DeleteProfileImageReq : Req_Valrinor
    {
        public int profileIndex;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/user/profile/deleteProfileImage";
            }
        }
    }
}
