/*
 * Keeps a user's request board: request items grouped by type (Me, Friend, Npc) and keyed by
 * unique key, a daily reset time, and records of finished friend keys and NPC request ids.
 * InitByServer and CheckRequestItems rebuild the board through SetRequestItems once UpdateTime
 * passes. That rebuild keeps Me requests, refills friend requests and draws NPC requests at random
 * from those allowed for the user's level and NPC good-feeling range. Accepting a request checks
 * it, takes the required items, grants the reward and removes it. Removal writes to the End
 * dictionaries, which keep AddNewRequest from offering a finished NPC request again until a full
 * reset clears them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenteDex.GameContext;
using ZenteDex.Network;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    [Version(1)]
    public class RsDBRequest : RsDBVersion, ICloneable
    {
        /// <summary>
        /// Outer key is the request type, inner key the generated unique key. It is null before the
        /// first build and after a build that found no NPC candidates; while it is null, AddRequest
        /// and AddNpcRequest return null.
        /// </summary>
        public Dictionary<eRequestType, Dictionary<long, RsDBRequestItem>> RequestItems = null;
        /// <summary>
        /// Next daily reset; once the current time reaches it, the board is rebuilt from scratch.
        /// </summary>
        public DateTime UpdateTime = new DateTime();

        /// <summary>
        /// Used as a set: key and value are both the finished friend request's unique key.
        /// </summary>
        public Dictionary<long, long> EndFriendRequestKeys = new Dictionary<long, long>();
        /// <summary>
        /// Used as a set of finished NPC request table ids; AddNewRequest skips these ids.
        /// </summary>
        public Dictionary<int, int> EndNpcRequestIds = new Dictionary<int, int>();

        public RsDBRequest()
        {

        }

        /// <summary>
        /// Starts from MemberwiseClone, then replaces every dictionary with a copy from
        /// DeepCopyDictionary so edits to the clone leave this board alone. A null RequestItems
        /// becomes an empty dictionary in the clone.
        /// </summary>
        public object Clone()
        {
            RsDBRequest cloneDBRequest = (RsDBRequest)MemberwiseClone();

            Dictionary<eRequestType, Dictionary<long, RsDBRequestItem>> cloneRequestItems = new Dictionary<eRequestType, Dictionary<long, RsDBRequestItem>>();
            if (RequestItems != null)
            {
                foreach (KeyValuePair<eRequestType, Dictionary<long, RsDBRequestItem>> pair in RequestItems)
                {
                    cloneRequestItems.Add(pair.Key, RsNetFunction.DeepCopyDictionary(pair.Value));
                }
            }

            cloneDBRequest.RequestItems = cloneRequestItems;
            cloneDBRequest.EndFriendRequestKeys = RsNetFunction.DeepCopyDictionary(EndFriendRequestKeys);
            cloneDBRequest.EndNpcRequestIds = RsNetFunction.DeepCopyDictionary(EndNpcRequestIds);

            return cloneDBRequest;
        }

        /// <summary>
        /// Rebuilds fully when the board is missing or expired, without reporting whether anything
        /// changed.
        /// </summary>
        public void InitByServer(string userid, RsDBUser dbUser)
        {
            if (RequestItems == null || UpdateTime <= RsTimeSystem.UtcNow)
            {
                SetRequestItems(userid, dbUser, false);
            }
        }

        /// <summary>
        /// Returns true when the board was rebuilt, a waiting request was released, or an empty
        /// board was refilled with entries.
        /// </summary>
        public bool CheckRequestItems(string userid, RsDBUser dbUser, bool IsUpdateOnly = false)
        {
            bool isChanged = false;

            if (RequestItems == null || UpdateTime <= RsTimeSystem.UtcNow)
            {
                SetRequestItems(userid, dbUser, false);
                isChanged = true;
            }
            else
            {
                // With IsUpdateOnly the friend request search is skipped and only wait timers are
                // checked.
                if (!IsUpdateOnly)
                {
                    RsNetFunction.GetSearchFriendRequest(dbUser, ref RequestItems);
                }

                foreach (KeyValuePair<eRequestType, Dictionary<long, RsDBRequestItem>> typePair in RequestItems)
                {
                    Dictionary<long, RsDBRequestItem> requestDic = typePair.Value;
                    foreach (KeyValuePair<long, RsDBRequestItem> itemPair in requestDic)
                    {
                        // A Wait request whose WaitEndTime has passed goes back to Normal.
                        if (itemPair.Value.RequestState == eOtherRequestState.Wait && itemPair.Value.WaitEndTime <= RsTimeSystem.UtcNow)
                        {
                            itemPair.Value.RequestState = eOtherRequestState.Normal;
                            isChanged = true;
                        }
                    }
                }
            }

            // An empty but non-null board is refilled with OnlyUpdate true, which keeps the End
            // records and UpdateTime. It counts as a change only if the refill produced entries.
            if (RequestItems != null && RequestItems.Count == 0)
            {
                SetRequestItems(userid, dbUser, true);
                if (RequestItems != null && RequestItems.Count > 0)
                {
                    isChanged = true;
                }
            }

            return isChanged;
        }

        /// <summary>
        /// Builds a new outer dictionary: Me requests carry over, friend requests come from the
        /// search, and NPC requests are drawn fresh.
        /// </summary>
        public void SetRequestItems(string userid, RsDBUser dbUser, bool OnlyUpdate = false)
        {
            // A full reset clears the friend and NPC lists and both End records; OnlyUpdate keeps
            // them.
            if (!OnlyUpdate)
            {
                RemoveRequestItems();
            }

            // Only the Me list is moved into the new dictionary; the old friend and NPC lists are
            // dropped with the old outer dictionary.
            Dictionary<long, RsDBRequestItem> myRequests = null;
            if (RequestItems != null && RequestItems.ContainsKey(eRequestType.Me))
            {
                myRequests = RequestItems[eRequestType.Me];
            }
            RequestItems = new Dictionary<eRequestType, Dictionary<long, RsDBRequestItem>>();
            if (myRequests != null)
            {
                RequestItems.Add(eRequestType.Me, myRequests);
            }
            RsNetFunction.GetSearchFriendRequest(dbUser, ref RequestItems);

            List<DBC_RequestData> requestDataList = DBC_RequestData.GetAll();
            Dictionary<int, DBC_RequestData> possibleNpcRequests = new Dictionary<int, DBC_RequestData>();
            // Candidates are keyed by their insertion order.
            int index = 0;
            for (int i = 0; i < requestDataList.Count; i++)
            {
                DBC_RequestData requestData = requestDataList[i];
                if (requestData.RequestType == (int)eRequestType.Npc)
                {
                    if (!IsPossibleNpcRequest(requestData))
                    {
                        continue;
                    }
                    possibleNpcRequests.Add(index, requestData);
                    index++;
                }
            }

            if (possibleNpcRequests.Count > 0)
            {
                if (!RequestItems.ContainsKey(eRequestType.Npc))
                {
                    RequestItems.Add(eRequestType.Npc, new Dictionary<long, RsDBRequestItem>());
                }

                // When the candidates fit within the limit, all are added. Otherwise the limit
                // count is drawn without repeats, because each pick is removed. For example, 8
                // candidates with a limit of 3 give 3 distinct requests.
                if (possibleNpcRequests.Count <= RsServerConstants.Get.REQUEST_NPC_LIMIT_COUNT)
                {
                    foreach (KeyValuePair<int, DBC_RequestData> pair in possibleNpcRequests)
                    {
                        long uniqueKey = RsKeyGenerator.Instance.NewKey(userid, "RsDBRequest.AddNpcRequest");
                        RequestItems[eRequestType.Npc].Add(uniqueKey, new RsDBRequestItem(uniqueKey, pair.Value.RequestId));
                    }
                }
                else
                {
                    for (int i = 0; i < RsServerConstants.Get.REQUEST_NPC_LIMIT_COUNT; i++)
                    {
                        // getRandomKey chooses by position through ElementAt, so the gaps left in
                        // the keys by Remove do not matter.
                        index = getRandomKey(possibleNpcRequests);
                        long uniqueKey = RsKeyGenerator.Instance.NewKey(userid, "RsDBRequest.AddNpcRequest");
                        RequestItems[eRequestType.Npc].Add(uniqueKey, new RsDBRequestItem(uniqueKey, possibleNpcRequests[index].RequestId));
                        possibleNpcRequests.Remove(index);
                    }
                }
            }
            else
            {
                // With no NPC candidates the whole board becomes null, including the Me and friend
                // entries added above, and FindRequest returns null until the next build.
                RequestItems = null;
            }

            if (!OnlyUpdate)
            {
                // Only a full rebuild moves the reset time, to the next daily reset in KST.
                UpdateTime = RsUtil.GetNextDailyResetTime(eStandardTime.Kst);
            }
        }

        private int getRandomKey(Dictionary<int, DBC_RequestData> keydict)
        {
            int randomIndex = RsNetRandom.CreateRandomNumber(0, keydict.Count);
            return keydict.ElementAt(randomIndex).Key;
        }

        /// <summary>
        /// Reads the level from RsGlobalUserMgr's MyData, not from a passed user, and raises it to
        /// at least 1. A bound of 0 means no limit; for example, a minimum of 5 with a maximum of 0
        /// rejects level 3. The NPC's good-feeling range must also match.
        /// </summary>
        private bool IsPossibleNpcRequest(DBC_RequestData dbcRequestData)
        {
            if (dbcRequestData != null)
            {
                int userLevel = Math.Max(RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel, 1);
                if (dbcRequestData.RequestMinLv != 0 && userLevel < dbcRequestData.RequestMinLv)
                {
                    return false;
                }
                if (dbcRequestData.RequestMaxLv != 0 && userLevel > dbcRequestData.RequestMaxLv)
                {
                    return false;
                }
                if (!RsNetFunction.IsRangeNpcGF(dbcRequestData.NpcId, dbcRequestData.NpcGFMinLv, dbcRequestData.NpcGFMaxLv))
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Clears the friend and NPC lists in place and keeps the Me list.
        /// </summary>
        public void RemoveRequestItems()
        {
            if (RequestItems != null)
            {
                if (RequestItems.ContainsKey(eRequestType.Friend))
                {
                    RequestItems[eRequestType.Friend].Clear();
                }
                if (RequestItems.ContainsKey(eRequestType.Npc))
                {
                    RequestItems[eRequestType.Npc].Clear();
                }
            }
            if (EndFriendRequestKeys != null)
            {
                EndFriendRequestKeys.Clear();
            }
            if (EndNpcRequestIds != null)
            {
                EndNpcRequestIds.Clear();
            }
        }

        /// <summary>
        /// Works on a request item that is passed in rather than looked up. Unlike RequestAccept,
        /// it neither fills NPC info nor removes the request. IsAlreadyDone is set only when
        /// FriendRequestAccept fails.
        /// </summary>
        public bool RequestAcceptByVisitHome(RsDBUser dbUser, RsDBRequestItem dbRequestItem, ref RES_REQUEST_ACCEPT sendData)
        {
            if (dbRequestItem != null && !dbUser.Inventory.IsEnoughItemCount(dbRequestItem.ItemId, dbRequestItem.ItemCount))
            {
                return false;
            }
            if (!RsNetFunction.FriendRequestAccept(dbUser, dbRequestItem))
            {
                sendData.IsAlreadyDone = true;
                return false;
            }
            if (!CheckRequestProduct(dbUser, dbRequestItem))
            {
                return false;
            }
            if (!RewardRequest(dbUser, dbRequestItem, sendData.LevelUpInfo))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Steps run in order: check items held, check friend state, take items, grant reward,
        /// fill NPC info, then remove the request.
        /// </summary>
        public bool RequestAccept(RsDBUser dbUser, eRequestType RequestType, long RequestUniqueKey, ref RES_REQUEST_ACCEPT sendData)
        {
            RsDBRequestItem requestItem = FindRequest(RequestType, RequestUniqueKey);
            if (requestItem == null)
            {
                return false;
            }
            // The held-item and friend-state checks apply only to Friend requests; other types go
            // straight to CheckRequestProduct.
            if (RequestType == eRequestType.Friend && !dbUser.Inventory.IsEnoughItemCount(requestItem.ItemId, requestItem.ItemCount))
            {
                return false;
            }
            if (RequestType == eRequestType.Friend && !RsNetFunction.FriendRequestAccept(dbUser, requestItem))
            {
                sendData.IsAlreadyDone = true;
                return false;
            }
            // Checks and subtracts the required items, so they are taken before the reward is
            // granted.
            if (!CheckRequestProduct(dbUser, requestItem))
            {
                return false;
            }
            if (!RewardRequest(dbUser, requestItem, sendData.LevelUpInfo))
            {
                return false;
            }
            // Branches on the stored item's type rather than the RequestType argument.
            if (requestItem.RequestType == eRequestType.Npc)
            {
                DBC_RequestData requestData = DBC_RequestData.GetData(requestItem.RequestDataId, true);
                if (requestData == null)
                {
                    return false;
                }
                sendData.NpcId = requestData.NpcId;
                sendData.CurrentNpcGFExp = dbUser.GFInfo.GetGFExp(requestData.NpcId);
            }
            // Removal records the request in the End dictionaries.
            if (!RemoveRequest(requestItem))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns false when the key is missing or the item is already done. Otherwise it marks
        /// the item AlreadyDone before removing it, so another holder of the same item object sees
        /// it as done.
        /// </summary>
        public bool MyRequestAccept(long dbRequestItem_UniqueKey)
        {
            if (RequestItems == null || !RequestItems.ContainsKey(eRequestType.Me))
            {
                return false;
            }
            if (!RequestItems[eRequestType.Me].ContainsKey(dbRequestItem_UniqueKey))
            {
                return false;
            }
            if (RequestItems[eRequestType.Me][dbRequestItem_UniqueKey].RequestState == eOtherRequestState.AlreadyDone)
            {
                return false;
            }
            RequestItems[eRequestType.Me][dbRequestItem_UniqueKey].RequestState = eOtherRequestState.AlreadyDone;
            RequestItems[eRequestType.Me].Remove(dbRequestItem_UniqueKey);
            return true;
        }

        /// <summary>
        /// Me and Friend requests carry their own item and count; NPC requests take them from the
        /// table row, with the count passed through CheckRequestItemValue. Other types leave id and
        /// count at 0. Items are subtracted only after IsEnoughItemCount passes.
        /// </summary>
        public bool CheckRequestProduct(RsDBUser dbUser, RsDBRequestItem dbRequestItem)
        {
            int itemId = 0;
            int itemCount = 0;
            switch (dbRequestItem.RequestType)
            {
                case eRequestType.Me:
                case eRequestType.Friend:
                    itemId = dbRequestItem.ItemId;
                    itemCount = dbRequestItem.ItemCount;
                    break;
                case eRequestType.Npc:
                    DBC_RequestData requestData = DBC_RequestData.GetData(dbRequestItem.RequestDataId, true);
                    if (requestData == null)
                    {
                        return false;
                    }
                    itemId = requestData.RequestItemId;
                    itemCount = RsUtil.CheckRequestItemValue(requestData.RequestItemValue);
                    break;
            }
            if (!dbUser.Inventory.IsEnoughItemCount(itemId, itemCount))
            {
                return false;
            }
            return dbUser.Inventory.SubtractItem(itemId, itemCount);
        }

        /// <summary>
        /// Me and Friend requests pay RewardValue as gold. NPC requests grant their three reward
        /// slots in turn; GetRewardByRequest returns true in every case, so the NPC path fails only
        /// when the table row is missing.
        /// </summary>
        public bool RewardRequest(RsDBUser dbUser, RsDBRequestItem dbRequestItem, ResLevelUpInfo levelUpInfo)
        {
            if (dbRequestItem == null)
            {
                return false;
            }
            bool result = true;
            switch (dbRequestItem.RequestType)
            {
                case eRequestType.Me:
                case eRequestType.Friend:
                    dbUser.Profile.AddGold(dbRequestItem.RewardValue);
                    break;
                case eRequestType.Npc:
                    DBC_RequestData requestData = DBC_RequestData.GetData(dbRequestItem.RequestDataId, true);
                    if (requestData == null)
                    {
                        return false;
                    }
                    result = GetRewardByRequest(levelUpInfo, dbUser, requestData, requestData.RewType1, requestData.RewStatusValue1, requestData.RewItemId1, requestData.RewItemCnt1, requestData.RewGfValue1);
                    result = GetRewardByRequest(levelUpInfo, dbUser, requestData, requestData.RewType2, requestData.RewStatusValue2, requestData.RewItemId2, requestData.RewItemCnt2, requestData.RewGfValue2);
                    result = GetRewardByRequest(levelUpInfo, dbUser, requestData, requestData.RewType3, requestData.RewStatusValue3, requestData.RewItemId3, requestData.RewItemCnt3, requestData.RewGfValue3);
                    break;
            }
            return result;
        }

        /// <summary>
        /// EXP, GOLD, HEART and CASH add a buff bonus to StatusValue. GOODFEELING goes to the
        /// request's NPC, ITEM goes into the inventory, and any other type grants nothing.
        /// </summary>
        public bool GetRewardByRequest(ResLevelUpInfo levelUpInfo, RsDBUser dbUser, DBC_RequestData dbcRequestData, Ref_RewardType rewardType, int StatusValue, int ItemId, int ItemCount, int GfNpcValue)
        {
            switch (rewardType)
            {
                case Ref_RewardType.EXP:
                case Ref_RewardType.GOLD:
                case Ref_RewardType.HEART:
                case Ref_RewardType.CASH:
                    int buffValue = GetRewardBuffValue(rewardType, StatusValue);
                    dbUser.GetRewardValue(levelUpInfo, rewardType, StatusValue + buffValue, 0);
                    break;
                case Ref_RewardType.GOODFEELING:
                    dbUser.GetRewardValue(levelUpInfo, rewardType, GfNpcValue, dbcRequestData.NpcId);
                    break;
                case Ref_RewardType.ITEM:
                    dbUser.Inventory.AddItemToInventory(dbUser.Profile.UserID, "GetRewardByRequest", ItemId, ItemCount, false, ref dbUser, levelUpInfo, 0, 0);
                    break;
            }
            return true;
        }

        /// <summary>
        /// Only EXP and GOLD get a bonus: the flat buff is added first, then the percent buff is
        /// applied with integer division, and only a positive increase is returned. For example,
        /// 100 with flat 10 and percent 20 gives 110*120/100=132, a bonus of 32. HEART and CASH get
        /// 0.
        /// </summary>
        private int GetRewardBuffValue(Ref_RewardType rewardType, int StatusValue)
        {
            int buffValue = 0;
            if (StatusValue > 0)
            {
                int buffedValue = 0;
                switch (rewardType)
                {
                    case Ref_RewardType.EXP:
                        buffedValue = StatusValue + RsGlobalUserMgr.Get.MyData.GetBuffValue(Ref_BuffDesc.BN_NPCREQUESTEXP);
                        buffedValue = buffedValue * (100 + RsGlobalUserMgr.Get.MyData.GetBuffValue(Ref_BuffDesc.BN_NPCREQUESTEXP_PERCENTAGE)) / 100;
                        if (buffedValue > StatusValue)
                        {
                            buffValue = buffedValue - StatusValue;
                        }
                        break;
                    case Ref_RewardType.GOLD:
                        buffedValue = StatusValue + RsGlobalUserMgr.Get.MyData.GetBuffValue(Ref_BuffDesc.BN_NPCREQUESTGOLD);
                        buffedValue = buffedValue * (100 + RsGlobalUserMgr.Get.MyData.GetBuffValue(Ref_BuffDesc.BN_NPCREQUESTGOLD_PERCENTAGE)) / 100;
                        if (buffedValue > StatusValue)
                        {
                            buffValue = buffedValue - StatusValue;
                        }
                        break;
                }
            }
            return buffValue;
        }

        /// <summary>
        /// Friend requests are recorded by unique key and NPC requests by table id; Me requests are
        /// not recorded. Returns false when the request is not on the board.
        /// </summary>
        public bool RemoveRequest(RsDBRequestItem dbRequestItem)
        {
            eRequestType requestType = dbRequestItem.RequestType;
            long uniqueKey = dbRequestItem.UniqueKey;
            int requestDataId = dbRequestItem.RequestDataId;

            if (RequestItems != null && RequestItems.ContainsKey(requestType) && RequestItems[requestType].ContainsKey(uniqueKey))
            {
                if (requestType == eRequestType.Friend)
                {
                    if (!EndFriendRequestKeys.ContainsKey(uniqueKey))
                    {
                        EndFriendRequestKeys.Add(uniqueKey, uniqueKey);
                    }
                }
                else if (requestType == eRequestType.Npc && !EndNpcRequestIds.ContainsKey(requestDataId))
                {
                    EndNpcRequestIds.Add(requestDataId, requestDataId);
                }
                RequestItems[requestType].Remove(uniqueKey);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Friend requests are added only when a friend list already exists. For NPC requests,
        /// candidates must be allowed and neither already on the board nor finished, and one is
        /// chosen at random. Returns null when nothing qualifies.
        /// </summary>
        public RsDBRequestItem AddNewRequest(RsDBUser dbUser, eRequestType RequestType)
        {
            switch (RequestType)
            {
                case eRequestType.Friend:
                    if (RequestItems != null && RequestItems.ContainsKey(eRequestType.Friend))
                    {
                        RsDBRequestItem friendRequest = RsNetFunction.GetSearchFriendRequest(dbUser);
                        if (friendRequest != null)
                        {
                            RequestItems[eRequestType.Friend].Add(friendRequest.UniqueKey, friendRequest);
                            return friendRequest;
                        }
                    }
                    break;
                case eRequestType.Npc:
                    List<DBC_RequestData> requestDataList = DBC_RequestData.GetAll();
                    bool hasNpcRequests = RequestItems != null && RequestItems.ContainsKey(eRequestType.Npc);
                    int index = 0;
                    // Keys run 0 to n-1 with no gaps, so the random number below can be used
                    // directly as a key.
                    Dictionary<int, int> candidateIds = new Dictionary<int, int>();
                    for (int i = 0; i < requestDataList.Count; i++)
                    {
                        DBC_RequestData requestData = requestDataList[i];
                        if (requestData.RequestType == (int)eRequestType.Npc)
                        {
                            if (!IsPossibleNpcRequest(requestData))
                            {
                                continue;
                            }
                            bool isExist = false;
                            bool isEnded = false;
                            if (hasNpcRequests)
                            {
                                foreach (KeyValuePair<long, RsDBRequestItem> pair in RequestItems[eRequestType.Npc])
                                {
                                    if (pair.Value.RequestDataId == requestData.RequestId)
                                    {
                                        isExist = true;
                                        break;
                                    }
                                }
                            }
                            isEnded = EndNpcRequestIds.ContainsKey(requestData.RequestId);
                            if (!isExist && !isEnded)
                            {
                                candidateIds.Add(index, requestData.RequestId);
                                index++;
                            }
                        }
                    }
                    if (candidateIds.Count > 0)
                    {
                        int randomIndex = RsNetRandom.CreateRandomNumber(0, candidateIds.Count);
                        // Returns null while RequestItems is null, even when a candidate exists.
                        return AddNpcRequest(dbUser.Profile.UserID, candidateIds[randomIndex]);
                    }
                    break;
            }
            return null;
        }

        /// <summary>
        /// If the friend request can no longer be found, tries to replace it through
        /// dbUser.Request. IsPassRequest is true when the original still exists or a replacement
        /// was added, and AddRequestItem is set only for a replacement.
        /// </summary>
        public void CheckFriendRequest(RsDBUser dbUser, RsDBRequestItem dbRequestItem, ref RsDBRequestItem AddRequestItem, ref bool IsPassRequest)
        {
            if (!RsNetFunction.FindFriendRequest(dbRequestItem.UserId, dbRequestItem.UniqueKey))
            {
                RsDBRequestItem newRequest = dbUser.Request.AddNewRequest(dbUser, eRequestType.Friend);
                if (newRequest != null)
                {
                    IsPassRequest = true;
                    AddRequestItem = newRequest;
                }
                else
                {
                    IsPassRequest = false;
                }
            }
            else
            {
                IsPassRequest = true;
            }
        }

        /// <summary>
        /// Returns null when the board, the type or the key is missing.
        /// </summary>
        public RsDBRequestItem FindRequest(eRequestType RequestType, long RequestUniqueKey)
        {
            if (RequestItems != null && RequestItems.ContainsKey(RequestType) && RequestItems[RequestType].ContainsKey(RequestUniqueKey))
            {
                return RequestItems[RequestType][RequestUniqueKey];
            }
            return null;
        }

        /// <summary>
        /// Returns the first Me request in the dictionary's enumeration order.
        /// </summary>
        public RsDBRequestItem FindMyRequestItem()
        {
            if (RequestItems != null && RequestItems.ContainsKey(eRequestType.Me) && RequestItems[eRequestType.Me].Count > 0)
            {
                foreach (KeyValuePair<long, RsDBRequestItem> pair in RequestItems[eRequestType.Me])
                {
                    return pair.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the live inner dictionary, not a copy, or null when the Me list is empty.
        /// </summary>
        public Dictionary<long, RsDBRequestItem> FindMyRequestList()
        {
            if (RequestItems != null && RequestItems.ContainsKey(eRequestType.Me) && RequestItems[eRequestType.Me].Count > 0)
            {
                return RequestItems[eRequestType.Me];
            }
            return null;
        }

        /// <summary>
        /// Returns an empty dictionary when there are no friend requests, but null as soon as one
        /// friend's info is missing, discarding what was collected.
        /// </summary>
        public Dictionary<long, RsFriendInfo> GetRequestFriendInfo(RsDBUser dbUser)
        {
            Dictionary<long, RsFriendInfo> friendInfos = new Dictionary<long, RsFriendInfo>();
            if (RequestItems != null && RequestItems.ContainsKey(eRequestType.Friend) && RequestItems[eRequestType.Friend].Count > 0)
            {
                foreach (KeyValuePair<long, RsDBRequestItem> pair in RequestItems[eRequestType.Friend])
                {
                    RsFriendInfo friendInfo = RsNetFunction.GetFriendInfo(dbUser, pair.Value.UserId, false);
                    if (friendInfo == null)
                    {
                        return null;
                    }
                    friendInfos.Add(pair.Key, friendInfo);
                }
            }
            return friendInfos;
        }

        /// <summary>
        /// The key is generated before the null check, so it is used up even when RequestItems is
        /// null and null is returned.
        /// </summary>
        public RsDBRequestItem AddRequest(string userid, eRequestType RequestType, int ItemId, int ItemCount, int RewardValue, int CommissionValue)
        {
            long uniqueKey = RsKeyGenerator.Instance.NewKey(userid, "RsDBRequest.AddRequest");
            RsDBRequestItem requestItem = new RsDBRequestItem(userid, uniqueKey, RequestType, ItemId, ItemCount, RewardValue, CommissionValue);
            if (RequestItems != null)
            {
                if (!RequestItems.ContainsKey(RequestType))
                {
                    RequestItems.Add(RequestType, new Dictionary<long, RsDBRequestItem>());
                }
                RequestItems[RequestType].Add(uniqueKey, requestItem);
                return requestItem;
            }
            return null;
        }

        public RsDBRequestItem AddNpcRequest(string userid, int RequestDataId)
        {
            long uniqueKey = RsKeyGenerator.Instance.NewKey(userid, "RsDBRequest.AddNpcRequest");
            RsDBRequestItem requestItem = new RsDBRequestItem(uniqueKey, RequestDataId);
            if (RequestItems != null)
            {
                if (!RequestItems.ContainsKey(eRequestType.Npc))
                {
                    RequestItems.Add(eRequestType.Npc, new Dictionary<long, RsDBRequestItem>());
                }
                RequestItems[eRequestType.Npc].Add(uniqueKey, requestItem);
                return requestItem;
            }
            return null;
        }
    }
}
