/*
 * Result of accomplishing an NPC request: new experience, level and money, the finished request
 * and newly issued ones, a post-reward flag, and change sets for GF infos, stack items and
 * dressroom items.
 */
namespace ZenteDex.Network
{
    using System.Collections.Generic;

    public class AccomplishUserNpcRequestRes : Res_Valrinor
    {
        public long userExp;

        public int userLevel;

        public UserMoney money;

        public UserNpcRequest completedNpcRequest;

        public List<UserNpcRequest> newNpcRequests;

        public bool sendPostReward;

        public Dictionary<int, UserGFInfo> modifiedNpcGfInfos;
        
        public ModifiedInfo<int, UserStackItem> modifiedStackItems;

        public ModifiedInfo<long, UserDressroomItem> modifiedDressroomItems;
    }
}
