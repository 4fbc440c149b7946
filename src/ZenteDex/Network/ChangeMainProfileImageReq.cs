/*
 * Request that makes the profile image slot at profileIndex the main profile image, via
 * changeMainProfileImage.
 */
namespace ZenteDex.Network
{
    public class ChangeMainProfileImageReq : Req_Valrinor
    {
        public int profileIndex;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/user/profile/changeMainProfileImage";
            }
        }
    }
}
