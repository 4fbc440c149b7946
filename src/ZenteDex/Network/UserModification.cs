/*
 * Change set: a ModifiedInfo for stack items, field objects and dressroom items, plus changed
 * quests and achievements by id.
 */
using System.Collections.Generic;
using ZenteDex;
using ZenteDex.Network;
using UnityEngine;

namespace ZenteDex.Network
{
    public class UserModification
    {
        /// <summary>
        /// The key types match UserInfo's maps: int for stack items and long for dressroom items.
        /// </summary>
        public ModifiedInfo<int, UserStackItem> stackItemInventory;
        public ModifiedInfo<long, UserFieldObject> fieldObjects;
        public ModifiedInfo<long, UserDressroomItem> dressroom;
        public Dictionary<int, UserQuest> changeQuest;
        public Dictionary<int, UserAchievement> changeAchieve;
    }
}
