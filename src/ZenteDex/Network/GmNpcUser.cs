/*
 * Links an npc id to a player id, with a friend flag.
 */
using UnityEngine;

namespace ZenteDex.Network
{
    public class GmNpcUser
    {
        public int npcId;
        public string playerId;
        public bool isFriend;
    }
}
