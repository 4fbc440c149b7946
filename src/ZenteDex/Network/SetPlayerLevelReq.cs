/*
 * Request that sends the player's int level to the social article setPlayerLevel route.
 */
namespace ZenteDex.Network
{
    public class SetPlayerLevelReq : Req_Valrinor
    {
        public int level;

#pragma warning disable 109
        public override string Url
#pragma warning restore 109
        {
            get
            {
                return "myhome_social://v1/timeline/article/setPlayerLevel";
            }
        }
    }
}
