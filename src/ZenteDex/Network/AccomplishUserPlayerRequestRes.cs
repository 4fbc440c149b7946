/*
 * Result of accomplishing a player request: money, the finished and new requests, and change sets
 * for stack and dressroom items.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class AccomplishUserPlayerRequestRes : Res_Valrinor
    {
        public UserMoney money;

        public UserPlayerRequest completedPlayerRequest;

        public List<UserPlayerRequest> newPlayerRequests;
        
        public ModifiedInfo<int, UserStackItem> modifiedStackItems;

        public ModifiedInfo<long, UserDressroomItem> modifiedDressroomItems;
    }
}
