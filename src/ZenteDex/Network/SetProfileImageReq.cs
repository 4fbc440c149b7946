/*
 * Request that stores a profile image in slot profileIndex with file and thumbnail names. The main
 * flag marks it as the main image.
 */
namespace ZenteDex.Network
{
    public class SetProfileImageReq : Req_Valrinor
    {
        public int profileIndex;

        public string filename;

        public string thumbFilename;

        public bool main;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/user/profile/setProfileImage";
            }
        }
    }
}
