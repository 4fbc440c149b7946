/*
 * An npc id and a long release cool time.
 */
namespace ZenteDex.Network
{
    public class UserInviteNpcFood
    {
        public const long serialVersionUID = 6186740059712045841L;

        public int npcId;
        public long releaseCoolTime;
    }
}
