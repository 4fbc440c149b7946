/*
 * Full user snapshot: profile, game data, deco info, slot counts, and maps of stack items,
 * dressroom items, npc gf, quests, lucky boxes, eaten foods, buffs, collection items and pets,
 * plus the avatar.
 */
using System.Collections.Generic;

namespace ZenteDex.Network 
{
	public class UserInfo
	{
        public const long serialVersionUID = 776159958217941081L;
	
        public UserProfile profile;
		public UserGameData gameData;
		public DecoInfo decoInfo;
        public int currentSlotCountOfStackItemInventory;
        public int currentSlotCountOfDressroom;
        public Dictionary<int, UserStackItem> stackItemInventory;
        /// <summary>
        /// The dressroom maps use long item ids as keys, while the stack item, quest and npc maps
        /// use int keys.
        /// </summary>
        public Dictionary<long, UserDressroomItem> dressroomItems;
        public Dictionary<int, UserGFInfo> npcGoodFeelExps;
        public Dictionary<int, UserQuest> quests;
        public Dictionary<long, UserDressroomItem> equipedDressroomItems;
        public Dictionary<int, UserLuckyBoxInfo> userLuckyBoxInfos;
        public Dictionary<string, List<UserFoodTable>> todayEatenFoods;
        public Dictionary<int, UserItemConsumingBuff> itemConsumingBuffs;
        public UserInviteNpcFood userInviteNpcFood;
        public Dictionary<int, UserCollectionBookItem> userCollectionBookItems;
        public int marketUseLimitCount;
        /// <summary>
        /// Both pet uid fields are set to 0 explicitly, which is also the default value of a long.
        /// </summary>
        public long equippedPetUid = 0;
        public long tempPetUid = 0;
        public Dictionary<long, UserPetInfo> userPetInfo;
        public UserAvatar userAvatar;
    }
}
