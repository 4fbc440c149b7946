/*
 * Request that sends the nickname to the social setPlayerNickname route, separate from the game
 * ChangeNicknameReq.
 */
namespace ZenteDex.Network
{
    public class SetPlayerNicknameReq : Req_Valrinor
    {
        public string nickname;

#pragma warning disable 109
        public override string Url
#pragma warning restore 109
        {
            get
            {
                return "myhome_social://v1/timeline/article/setPlayerNickname";
            }
        }
    }
}
