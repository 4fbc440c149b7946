/*
 * Three request lists: the user's own player requests, friends' player requests, and npc requests.
 */
using System.Collections.Generic;
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

namespace ZenteDex.Network
{
    public class UserRequestResult
    { 
        public List<UserPlayerRequest> myRequests;
        public List<UserPlayerRequest> friendRequests;
        public List<UserNpcRequest> npcRequests;
    }
}
