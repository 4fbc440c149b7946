/*
 * Request that creates a user through the user/create route. It carries the chosen nickname,
 * character id and int gender, appearance choices given as int ids, a starTree value, and optional
 * linked-account fields: Kakao user ids and UUID, a Welvevio flag and pid, and a Facebook user id.
 */
namespace ZenteDex.Network
{
    public class CreateUserReq : Req_Valrinor
    {
        public string nickname;

        public int characterId;

        public int gender;

        public int eyeColorId;

        public int hairSkinId;

        public int hairColorId;

        public int clothSkinId;

        public int bodyColorId;

        public int faceSkinId;

        public int starTree;

        public bool kakaoUser;

        public long kakaoUserId;

        public long kakaoServiceUserId;

        public string kakaoUUID;

        public int welvevioUser;

        public string welvevioPid;

        public string fbUserId;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/user/create";
            }
        }
    }
}
