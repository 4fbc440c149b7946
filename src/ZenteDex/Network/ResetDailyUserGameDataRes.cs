/*
 * Daily reset reply: a long interval until the next daily reset, plus fresh friend and NPC
 * requests.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class ResetDailyUserGameDataRes : Res_Valrinor
    {
        public long intervalNextDailyReset;

        public List<UserPlayerRequest> friendRequests;

        public List<UserNpcRequest> npcRequests;
    }
}
