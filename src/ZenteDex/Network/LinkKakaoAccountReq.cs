/*
 * Request that links a Kakao account using the Kakao user id, service user id and UUID, via
 * profile/linkKakaoAccount.
 */
namespace ZenteDex.Network
{
    public class LinkKakaoAccountReq : Req_Valrinor
    {
        public long kakaoUserId;

        public long kakaoServiceUserId;

        public string kakaoUUID;

        public override string Url
        {
            get
            {
                return "myhome_game://v1/profile/linkKakaoAccount";
            }
        }
    }
}
