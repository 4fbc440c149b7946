/*
 * Smaller user snapshot that uses lists where UserInfo uses maps, plus per-field item counts and
 * tutorial records.
 */
using System.Collections.Generic;
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

namespace ZenteDex.Network
{
    public class UserInfoDto
    {
        public UserGameData gameData;
        public int currentSlotCountOfStackItemInventory;
        public List<UserStackItem> stackItemInventory;
        public List<UserDressroomItem> dressroomItems;
        /// <summary>
        /// Each entry in this list is its own string-to-int map.
        /// </summary>
        public List<Dictionary<string, int>> itemCountOnField;
        public List<UserTutorial> userTutorials;
    }
}
