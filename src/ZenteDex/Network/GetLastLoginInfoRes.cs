/*
 * Reply with the device id string and the long lastLoginTime value.
 */
namespace ZenteDex.Network
{
    public class GetLastLoginInfoRes : Res_Valrinor
    {
        public string deviceId;

        public long lastLoginTime;
    }
}
