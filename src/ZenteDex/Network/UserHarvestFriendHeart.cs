/*
 * Heart harvest from a friend's field object. Item ids and counts appear both as strings and as
 * int lists, and this class does not keep the two forms in step.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class UserHarvestFriendHeart
    {
        public string friendId; 
        public long friendFieldObjectId;
        public int heartCnt;
        public string itemIds;
        public List<int> itemIdList;
        public string itemCounts;
        public List<int> itemCountList;
    }
}
