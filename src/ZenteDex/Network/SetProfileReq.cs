/*
 * Request that sets profile fields: nickname, int gender, todayWords, a long birthday, whether to
 * show the birthday, and a titleId.
 */
namespace ZenteDex.Network
{
    public class SetProfileReq : Req_Valrinor
    {
        public string nickname;

        public int gender;

        public string todayWords;

        public long birthday;

        public bool showBirthDay;

        public int titleId;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/user/profile/set";
            }
        }
    }
}
