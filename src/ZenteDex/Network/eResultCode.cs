namespace ZenteDex.Network
{
    /// <summary>
    /// Result numbers the server puts in a reply's errorCode (ChangeNicknameRes, CheckNicknameRes):
    /// 0 is success; 100011 and 100012 are the banned-word rejections the nickname screens name,
    /// and 1001 the rejection both nickname screens answer with the length message. The two codes
    /// the client names without any number follow the banned-word ones.
    /// </summary>
    public enum eResultCode
    {
        RES_SUCCESS_OK = 0,
        RES_FAIL_INTERNAL_ERROR = 1001,
        GS_WORD_NOTALLOW_INCLUDE = 100011,
        GS_WORD_NOTALLOW_FULLMATCH = 100012,
        GS_NAME_ALREADY_EXIST = 100013,
        GS_ACCOUNT_NO_MONEY = 100014,
    }
}
