/*
 * Reply to acquireRequest, with lists of newly issued player and NPC requests.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class AcquireRequestRes : Res_Valrinor
    {
        public List<UserPlayerRequest> newPlayerRequests;

        public List<UserNpcRequest> newNpcRequests;
    }
}
