/*
 * Storage credentials returned to the client: access key, secret key, bucket and session token.
 */
namespace ZenteDex.Network
{
    public class GetS3ConfigRes : Res_Valrinor
    {
        public string clientS3AccessKey;
        public string clientS3SecretKey;
        public string clientS3Bucket;
        public string clientSessionToken;
    }
}
