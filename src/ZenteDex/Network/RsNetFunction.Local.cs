using System;
using System.Collections.Generic;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    /// <summary>
    /// The client mode's own server work on the users kept in the local user DB
    /// (RsGlobalLocalDBMgr.UserDB): loading and saving users, money, open conditions, friends and
    /// friend requests, random picks and prices.
    /// </summary>
    public static partial class RsNetFunction
    {
        // ------------------------------------------------------------------
        // Users of the local DB

        /// <summary>
        /// A copy of the stored user; false (and null) when the local DB is closed or holds no such
        /// user.
        /// </summary>
        public static bool GetUserInfo(string userId, out RsDBUser user)
        {
            user = null;
            RsLocalFileDB<RsDBUser> db = RsGlobalLocalDBMgr.Get.UserDB;
            if (db == null || string.IsNullOrEmpty(userId))
            {
                return false;
            }
            return db.GetData(userId, ref user);
        }

        /// <summary>
        /// Stores the user under its user id, replacing the stored one or adding it.
        /// </summary>
        public static bool SaveUserInfo(RsDBUser user)
        {
            RsLocalFileDB<RsDBUser> db = RsGlobalLocalDBMgr.Get.UserDB;
            if (db == null || user == null || user.Profile == null)
            {
                return false;
            }
            string userId = user.Profile.UserID;
            return db.SetData(userId, user) || db.RegisterData(userId, user);
        }

        // ------------------------------------------------------------------
        // Money and prices

        /// <summary>
        /// Credits a price to the profile; false for a price type that is no money (nothing is
        /// credited then).
        /// </summary>
        public static bool AddMoney(RsDBProfile profile, Ref_PriceType priceType, int priceValue)
        {
            if (profile == null)
            {
                return false;
            }
            switch (priceType)
            {
                case Ref_PriceType.GOLD:
                case Ref_PriceType.CASH:
                case Ref_PriceType.HEART:
                case Ref_PriceType.REALCASH:
                    profile.AddPrice(priceType, priceValue);
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The price of making count times: the recipe's price per craft times the count.
        /// </summary>
        public static int GetCraftingPrice(DBC_CraftingData craftingData, int count)
        {
            if (craftingData == null)
            {
                return 0;
            }
            return craftingData.CraftPriceValue * Math.Max(count, 1);
        }

        /// <summary>
        /// What opening a zone costs: its own prices (gold, cash, heart), and for each required
        /// item the player has too few of, the price of passing the missing pieces (by the item's
        /// pass price). True when items are missing and the zone and each missing item may be
        /// passed; PassCashValue is then the cash to pay, the zone's and the items'.
        /// </summary>
        public static bool CalculateZoneOpenPayInfo(DBC_ZoneList zoneData, int[] havingCounts, out RsNetZoneOpenPayInfo info)
        {
            info = new RsNetZoneOpenPayInfo();
            if (zoneData == null)
            {
                return false;
            }

            for (int i = 0; i < zoneData.BuyPriceTypeArray.Length && i < zoneData.BuyPriceValueArray.Length; ++i)
            {
                int value = zoneData.BuyPriceValueArray[i];
                switch (zoneData.BuyPriceTypeArray[i])
                {
                    case Ref_PriceType.GOLD: info.GoldValue += value; break;
                    case Ref_PriceType.CASH:
                    case Ref_PriceType.REALCASH: info.CashValue += value; break;
                    case Ref_PriceType.HEART: info.HeartValue += value; break;
                }
            }

            bool isMissing = false;
            bool isPassable = zoneData.IsPass;
            for (int i = 0; i < zoneData.ReqItemIdArray.Length && i < zoneData.ReqItemValueArray.Length; ++i)
            {
                int having = (havingCounts != null && i < havingCounts.Length) ? havingCounts[i] : 0;
                int missing = zoneData.ReqItemValueArray[i] - having;
                if (missing <= 0)
                {
                    continue;
                }
                isMissing = true;

                DBC_ItemData itemData = DBC_ItemData.GetData(zoneData.ReqItemIdArray[i], false);
                if (itemData == null || !itemData.IsPass)
                {
                    isPassable = false;
                    continue;
                }
                long passValue = (long)itemData.PassPriceValue * missing;
                switch (itemData.PassPriceType)
                {
                    case Ref_PriceType.GOLD: info.ItemGoldValue += passValue; break;
                    case Ref_PriceType.CASH:
                    case Ref_PriceType.REALCASH: info.ItemCashValue += (int)passValue; break;
                    case Ref_PriceType.HEART: info.ItemHeartValue += (int)passValue; break;
                    default: isPassable = false; break;
                }
            }

            info.PassCashValue = info.CashValue + info.ItemCashValue;
            return isMissing && isPassable;
        }

        // ------------------------------------------------------------------
        // Random picks

        /// <summary>
        /// Picks an index by weight: a number below max is drawn and the weights are walked until
        /// it falls inside one. When the weights add up to less than max the draw may fall past
        /// them: -1, or with alwaysSelect the last index.
        /// </summary>
        public static int SelectChance(int[] rates, int max, bool alwaysSelect = false)
        {
            if (rates == null || rates.Length == 0 || max <= 0)
            {
                return -1;
            }
            int draw = RsNetRandom.CreateRandomNumber(0, max);
            for (int i = 0; i < rates.Length; ++i)
            {
                if (draw < rates[i])
                {
                    return i;
                }
                draw -= rates[i];
            }
            return alwaysSelect ? rates.Length - 1 : -1;
        }

        /// <summary>
        /// The client mode keeps no stock of profile pictures: a new profile starts with none, and
        /// the default picture is shown for it.
        /// </summary>
        public static string GetRandomProfileUrl()
        {
            return string.Empty;
        }

        // ------------------------------------------------------------------
        // Open conditions

        /// <summary>
        /// The same conditions as the client's open check (ContextUtills.IsCheckOpenCondition),
        /// read from the stored user: level, rooms, items, placed items of a group, open zones, deco
        /// points and NPC good-feeling levels. Kinds the client cannot judge fail here too.
        /// </summary>
        public static bool IsCheckOpenCondition(RsDBUser dbUser, int[] openDataIds, int[] openValues)
        {
            if (dbUser == null || openDataIds == null || openValues == null)
            {
                return false;
            }

            bool isOpen = true;
            for (int i = 0; i < openDataIds.Length && i < openValues.Length; ++i)
            {
                DBC_OpenData openData = DBC_OpenData.GetData(openDataIds[i], false);
                if (openData == null)
                {
                    continue;
                }
                int value = openValues[i];
                bool isOk;
                switch (openData.OpenType)
                {
                    case Ref_OpenType.USERLEVEL:
                        isOk = dbUser.LevelInfo != null && dbUser.LevelInfo.UserLevel >= value;
                        break;
                    case Ref_OpenType.HAVEROOM:
                        isOk = dbUser.Home != null && dbUser.Home.FieldDic.Count >= value;
                        break;
                    case Ref_OpenType.HAVEITEM:
                        isOk = dbUser.Inventory != null && dbUser.Inventory.GetItemCount(openData.ItemId, dbUser) >= value;
                        break;
                    case Ref_OpenType.HAVEITEMGRADE:
                        isOk = PlacedItemCountOfGroup(dbUser, openData.ItemGroupId) >= value;
                        break;
                    case Ref_OpenType.ZONEOPEN:
                        isOk = dbUser.Home != null && dbUser.Home.IsCheckZoneOpen(openData.ZoneId);
                        break;
                    case Ref_OpenType.TOTALDECO:
                        isOk = dbUser.Profile != null && dbUser.Profile.DecoPoint >= value;
                        break;
                    case Ref_OpenType.NPCGFLEVEL:
                        isOk = dbUser.GFInfo != null && dbUser.GFInfo.GetGFLevelByNPCId(openData.NpcId) >= value;
                        break;
                    default:
                        isOk = false;
                        break;
                }
                if (!isOk)
                {
                    isOpen = false;
                }
            }
            return isOpen;
        }

        static int PlacedItemCountOfGroup(RsDBUser dbUser, int itemGroupId)
        {
            int count = 0;
            if (dbUser.Home == null)
            {
                return count;
            }
            foreach (RsDBField field in dbUser.Home.FieldDic.Values)
            {
                foreach (RsDBFieldObject fieldObject in field.FieldObjectDic.Values)
                {
                    DBC_ItemData itemData = DBC_ItemData.GetData(fieldObject.Item_ID, false);
                    if (itemData != null && itemData.ItemGroupId == itemGroupId)
                    {
                        ++count;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Whether the current player's good-feeling level with the NPC lies within min..max; a
        /// bound of 0 is no bound, and no NPC (0) is always within.
        /// </summary>
        public static bool IsRangeNpcGF(int npcId, int minLevel, int maxLevel)
        {
            if (npcId == 0)
            {
                return true;
            }
            int level = RsGlobalUserMgr.Get.MyData.GFInfo.GetGFLevelByNPCId(npcId);
            if (minLevel != 0 && level < minLevel)
            {
                return false;
            }
            if (maxLevel != 0 && level > maxLevel)
            {
                return false;
            }
            return true;
        }

        // ------------------------------------------------------------------
        // Friends

        /// <summary>
        /// The friend as this user sees it; null when the friend is not in the local DB.
        /// </summary>
        public static RsFriendInfo GetFriendInfo(RsDBUser dbUser, string friendId, bool isRecommand)
        {
            RsDBUser friend;
            if (dbUser == null || !GetUserInfo(friendId, out friend))
            {
                return null;
            }
            return new RsFriendInfo(dbUser, friend, isRecommand);
        }

        public static bool AddFriendFollowers(string friendId)
        {
            RsDBUser friend;
            if (!GetUserInfo(friendId, out friend))
            {
                return false;
            }
            friend.Profile.AddFollowers();
            return SaveUserInfo(friend);
        }

        public static bool SubFriendFollowers(string friendId)
        {
            RsDBUser friend;
            if (!GetUserInfo(friendId, out friend))
            {
                return false;
            }
            friend.Profile.SubFollowers();
            return SaveUserInfo(friend);
        }

        /// <summary>
        /// The blocked user's side of a block: it is blocked by userId, loses userId as a follower
        /// when userId followed it (wasFriend), and stops following userId; followers tells the
        /// caller that userId lost that follower.
        /// </summary>
        public static bool SetBlockFriend(string userId, string friendId, bool wasFriend, ref bool followers)
        {
            RsDBUser friend;
            if (!GetUserInfo(friendId, out friend))
            {
                return false;
            }
            friend.Friend.AddBlockMeFriend(userId);
            if (wasFriend)
            {
                friend.Profile.SubFollowers();
            }
            if (friend.Friend.RemoveFriend(userId))
            {
                friend.Profile.SubFollowing();
                followers = true;
            }
            return SaveUserInfo(friend);
        }

        public static bool ReleaseBlockFriend(string userId, string friendId)
        {
            RsDBUser friend;
            if (!GetUserInfo(friendId, out friend))
            {
                return false;
            }
            friend.Friend.RemoveBlockMeFriend(userId);
            return SaveUserInfo(friend);
        }

        // ------------------------------------------------------------------
        // Friend requests: a friend's own request (eRequestType.Me) seen by this user as a
        // friend request (eRequestType.Friend) under the same unique key.

        /// <summary>
        /// Whether the user still has its own request with that key open.
        /// </summary>
        public static bool FindFriendRequest(string userId, long uniqueKey)
        {
            RsDBUser user;
            if (!GetUserInfo(userId, out user) || user.Request == null)
            {
                return false;
            }
            RsDBRequestItem item = user.Request.FindRequest(eRequestType.Me, uniqueKey);
            return item != null && item.RequestState != eOtherRequestState.AlreadyDone;
        }

        /// <summary>
        /// Closes the friend's own request this user fulfils; false when it is gone or done already.
        /// </summary>
        public static bool FriendRequestAccept(RsDBUser dbUser, RsDBRequestItem requestItem)
        {
            RsDBUser friend;
            if (dbUser == null || requestItem == null || !GetUserInfo(requestItem.UserId, out friend) || friend.Request == null)
            {
                return false;
            }
            if (!friend.Request.MyRequestAccept(requestItem.UniqueKey))
            {
                return false;
            }
            return SaveUserInfo(friend);
        }

        /// <summary>
        /// One open request of a friend (followed, not blocked either way) that this user does not
        /// list yet, as this user's friend request; null when there is none.
        /// </summary>
        public static RsDBRequestItem GetSearchFriendRequest(RsDBUser dbUser)
        {
            List<RsDBRequestItem> found = FriendRequests(dbUser, 1);
            return found.Count > 0 ? found[0] : null;
        }

        /// <summary>
        /// Brings the user's friend requests up to date: requests their owners closed are dropped
        /// and the friends' open requests not listed yet are added.
        /// </summary>
        public static void GetSearchFriendRequest(RsDBUser dbUser, ref Dictionary<eRequestType, Dictionary<long, RsDBRequestItem>> requestItems)
        {
            if (dbUser == null)
            {
                return;
            }
            if (requestItems == null)
            {
                requestItems = new Dictionary<eRequestType, Dictionary<long, RsDBRequestItem>>();
            }
            Dictionary<long, RsDBRequestItem> friendItems;
            if (!requestItems.TryGetValue(eRequestType.Friend, out friendItems) || friendItems == null)
            {
                friendItems = new Dictionary<long, RsDBRequestItem>();
                requestItems[eRequestType.Friend] = friendItems;
            }

            List<long> closed = new List<long>();
            foreach (KeyValuePair<long, RsDBRequestItem> pair in friendItems)
            {
                if (!FindFriendRequest(pair.Value.UserId, pair.Key))
                {
                    closed.Add(pair.Key);
                }
            }
            foreach (long key in closed)
            {
                friendItems.Remove(key);
            }

            foreach (RsDBRequestItem item in FriendRequests(dbUser, int.MaxValue, friendItems))
            {
                friendItems[item.UniqueKey] = item;
            }
        }

        static List<RsDBRequestItem> FriendRequests(RsDBUser dbUser, int maxCount, Dictionary<long, RsDBRequestItem> listed = null)
        {
            List<RsDBRequestItem> result = new List<RsDBRequestItem>();
            RsLocalFileDB<RsDBUser> db = RsGlobalLocalDBMgr.Get.UserDB;
            if (dbUser == null || dbUser.Friend == null || db == null)
            {
                return result;
            }
            if (listed == null && dbUser.Request != null && dbUser.Request.RequestItems != null)
            {
                dbUser.Request.RequestItems.TryGetValue(eRequestType.Friend, out listed);
            }

            foreach (string friendId in dbUser.Friend.FriendIDList)
            {
                if (dbUser.Friend.IsBlockFriend(friendId) || dbUser.Friend.IsBlockMeFriend(friendId))
                {
                    continue;
                }
                RsDBUser friend;
                if (!GetUserInfo(friendId, out friend) || friend.Request == null)
                {
                    continue;
                }
                Dictionary<long, RsDBRequestItem> own = friend.Request.FindMyRequestList();
                if (own == null)
                {
                    continue;
                }
                foreach (RsDBRequestItem item in own.Values)
                {
                    if (item.RequestState == eOtherRequestState.AlreadyDone || (listed != null && listed.ContainsKey(item.UniqueKey)))
                    {
                        continue;
                    }
                    RsDBRequestItem friendRequest = (RsDBRequestItem)item.Clone();
                    friendRequest.RequestType = eRequestType.Friend;
                    friendRequest.UserId = friendId;
                    result.Add(friendRequest);
                    if (result.Count >= maxCount)
                    {
                        return result;
                    }
                }
            }
            return result;
        }
    }
}
