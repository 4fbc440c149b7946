/*
 * Keeps the client's request-board state in one shared instance that is created lazily. It has two
 * parallel stores: Valrinor dictionaries keyed by request id, filled from network lists, and a
 * RequestItems map grouped by eRequestType, rebuilt from RsDBRequest data. Each method reads
 * RsNetwork.Kind at call time to pick the store. ChangeAnimObject reads the applicable store, or
 * the visited friend's data, and sorts requests into ready, not-ready and waiting groups. These
 * groups drive up to six skeleton animations on the placed board furniture. The event region holds
 * hot-time buff rates and a start/end window, and one callback timer steps from start to end and
 * then asks the server for the event data again.
 */
using EZData;
using ZenteDex.GameData;
using ZenteDex.Network;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZenteDex.GameContext
{
    /// <summary>
    /// Other classes reach the instance through Get, but the constructor is public, so nothing here
    /// stops other instances from being made.
    /// </summary>
    public class CDRequest : Context
    {
        /// <summary>
        /// Created eagerly, so the null check in the UpdateTime setter only matters if something
        /// later assigns null to this field.
        /// </summary>
        public CDUpdateTimer UpdateTimer = new CDUpdateTimer();
        /// <summary>
        /// Keyed by UserPlayerRequest.id. It stays null until SetValrinorMyRequests receives a
        /// non-null list, and while it is null AddValrinorMyRequest builds items without storing
        /// them.
        /// </summary>
        public Dictionary<String, CDRequestItem> ValrinorMyRequests;          //!< Valrinor 내의뢰
        /// <summary>
        /// Holds both room requests and Square requests, told apart by each item's
        /// RequestPlaceType, so clearing it for one kind also affects the other.
        /// </summary>
        public Dictionary<String, CDRequestItem> ValrinorFriendRequests;      //!< Valrinor 업무대행(친구)
        /// <summary>
        /// Keyed by the NPC request's numeric id.
        /// </summary>
        public Dictionary<long, CDRequestItem> ValrinorNpcRequests;           //!< Valrinor NPC의뢰
        public Dictionary<String, CDRequestItem> ValrinorSquareRequests;      //!< Valrinor 광장리스트
        /// <summary>
        /// Outer key is the request type and inner key is UniqueKey. It is null until
        /// SetRequestItems runs, which always replaces it with a new map. The add methods index it
        /// without a null check.
        /// </summary>
        private Dictionary<eRequestType, Dictionary<long, CDRequestItem>> RequestItems;
        /// <summary>
        /// Starting at MinValue means the first real time assigned counts as a change and arms the
        /// refresh timer.
        /// </summary>
        private DateTime m_UpdateTime = DateTime.MinValue;
        /// <summary>
        /// Setting a new value outside the Valrinor network re-arms the list refresh timer for the
        /// request main window, which runs in UTC. Setting the same value again does nothing.
        /// </summary>
        public DateTime UpdateTime
        {
            set
            {
                if (m_UpdateTime != value)
                {
                    m_UpdateTime = value;
                    // On Valrinor the stored time still changes; only the timer arming is skipped.
                    if (RsNetwork.Kind != eRsNetworkKind.Valrinor)
                    {
                        if (UpdateTimer != null)
                            UpdateTimer.SetUpdateTimer(m_UpdateTime, RsUIMode.WindowRequestMain._Get_Request_List, eStandardTime.Utc);
                    }
                }
            }
            get { return m_UpdateTime; }
        }

        /// <summary>
        /// The board furniture, found lazily by ChangeAnimObject or assigned through
        /// RequestBoardObject.
        /// </summary>
        private RsPlacementObject _RequestBoardObject = null;
        /// <summary>
        /// Six board slots, which matches the six entries of IdxArray in ChangeAnimObject and the
        /// completion count in SetAnimStateBoardObject.
        /// </summary>
        private static readonly int MaxBoardCount = 6;
        /// <summary>
        /// Child skeletons of the board in slot order. The array is built once per board and
        /// cleared whenever RequestBoardObject is assigned, so a new board gets a fresh list.
        /// </summary>
        private SkeletonAnimation[] BoardAnimObject = null;

        /// <summary>
        /// Event window bounds, compared against RsTimeSystem.UtcNow throughout and converted to
        /// local time only for the display texts.
        /// </summary>
        public DateTime StartTime;
        public DateTime EndTime;
        /// <summary>
        /// Buff multipliers where exactly 1 means no buff. ResetEvent sets all five to 1, and each
        /// IsEvent...Buff property tests against 1f.
        /// </summary>
        public float CoolTimeBuffRate;
        public float RewardGoldBuffRate;
        public float RewardExpBuffRate;
        public float RewardNpcGfBuffRate;
        public float RequestCountBuffRate;

        private static CDRequest m_instance = null;

        public CDRequest() { }

        /// <summary>
        /// Creates the instance on first access, with no locking.
        /// </summary>
        public static CDRequest Get
        {
            get
            {
                if (m_instance == null)
                    m_instance = new CDRequest();

                return m_instance;
            }
        }

        private readonly PropertyBool _privateIsSquareFieldTypeProperty = new PropertyBool();
        public PropertyBool IsSquareFieldTypeProperty
        {
            get { return this._privateIsSquareFieldTypeProperty; }
        }

        public bool IsSquareFieldType
        {
            get { return this.IsSquareFieldTypeProperty.GetValue(); }
            set { this.IsSquareFieldTypeProperty.SetValue(value); }
        }

        private readonly PropertyBool _privateIsFriendHomeProperty = new PropertyBool();
        public PropertyBool IsFriendHomeProperty
        {
            get { return this._privateIsFriendHomeProperty; }
        }

        public bool IsFriendHome
        {
            get { return this.IsFriendHomeProperty.GetValue(); }
            set { this.IsFriendHomeProperty.SetValue(value); }
        }

        private readonly Property<FieldType> _privateCurrentFieldTypeProperty = new Property<FieldType>();
        public Property<FieldType> CurrentFieldTypeProperty
        {
            get { return this._privateCurrentFieldTypeProperty; }
        }

        public FieldType CurrentFieldType
        {
            get { return this.CurrentFieldTypeProperty.GetValue(); }
            set { this.CurrentFieldTypeProperty.SetValue(value); }
        }

        /// <summary>
        /// All three values come from ObjectManager's current field. When there is no
        /// ObjectManager, both flags become false and the field type falls back to MyHome.
        /// </summary>
        public void SetSkinByFieldType()
        {
            IsSquareFieldType = ObjectManager.instance != null ? ObjectManager.instance.CurFieldType == FieldType.Square : false;
            IsFriendHome = ObjectManager.instance != null ? ObjectManager.instance.CurFieldType == FieldType.FriendHome : false;
            CurrentFieldType = ObjectManager.instance != null ? ObjectManager.instance.CurFieldType : FieldType.MyHome;
        }

        #region Valrinor

        /// <summary>
        /// Square players' profiles keyed by player id, read by GetSquareUserInfo when Square
        /// requests are added.
        /// </summary>
        public Dictionary<String, ZenteDex.Network.UserBriefProfile> ValrinorSquareUserInfos = new Dictionary<string, UserBriefProfile>();

        /// <summary>
        /// Each list replaces its own dictionary independently: a null list leaves that dictionary
        /// as it was, and an empty list empties it. A non-null friendRequests list also clears the
        /// Square entries that SetValrinorSquareRequests put into the same dictionary.
        /// </summary>
        public void SetValrinorMyRequests(List<UserPlayerRequest> myRequests, List<UserPlayerRequest> friendRequests, List<UserNpcRequest> npcRequests)
        {
            if (myRequests != null)
            {
                // Clearing an existing dictionary, instead of replacing it, keeps the same object
                // for any holder of a reference to it.
                if (this.ValrinorMyRequests == null)
                    this.ValrinorMyRequests = new Dictionary<String, CDRequestItem>();
                else
                    this.ValrinorMyRequests.Clear();

                for (int i = 0; i < myRequests.Count; i++)
                {
                    var item = myRequests[i];
                    if (item == null)
                        continue;

                    // For a duplicate id the first item is kept; the later one is built and
                    // returned but not stored.
                    AddValrinorMyRequest(item);
                }
            }

            if (friendRequests != null)
            {
                if (this.ValrinorFriendRequests == null)
                    this.ValrinorFriendRequests = new Dictionary<String, CDRequestItem>();
                else
                    this.ValrinorFriendRequests.Clear();

                for (int i = 0; i < friendRequests.Count; i++)
                {
                    var item = friendRequests[i];
                    if (item == null)
                        continue;

                    // Requests are skipped when the block is in either direction between this
                    // player and the requester.
                    if (CDFriend.Get.IsBlockValrinorFriend(item.requester) ||
                      CDFriend.Get.IsBlockerValrinorFriend(item.requester))
                        continue;

                    // These are filed as Room requests. A requester with no Valrinor friend info
                    // is dropped inside AddValrinorFriendRequest.
                    AddValrinorFriendRequest(item);
                }
            }

            if (npcRequests != null)
            {
                if (this.ValrinorNpcRequests == null)
                    this.ValrinorNpcRequests = new Dictionary<long, CDRequestItem>();
                else
                    this.ValrinorNpcRequests.Clear();

                for (int i = 0; i < npcRequests.Count; i++)
                {
                    var item = npcRequests[i];
                    // There is no null check here because AddValrinorNpcRequest returns at once
                    // for a null request.
                    AddValrinorNpcRequest(item);
                }
            }
        }
        /// <summary>
        /// Profiles must be in place before the requests are added, because AddValrinorFriendRequest
        /// looks up the Square requester in ValrinorSquareUserInfos and drops any request that has no
        /// profile.
        /// </summary>
        public void SetValrinorSquareRequests(Dictionary<string, UserBriefProfile> squareUserInfos, List<UserPlayerRequest> squareRequests)
        {
            // 유저 프로필 먼저.
            this.ValrinorSquareUserInfos.Clear();
            // When squareUserInfos is null, the stored dictionary is left empty. Otherwise the
            // caller's dictionary object itself becomes the store, so later changes the caller
            // makes to it show up here.
            if (squareUserInfos != null)
                this.ValrinorSquareUserInfos = squareUserInfos;

            // A null request list leaves both the Square and friend dictionaries untouched; only
            // the profiles were replaced above.
            if (squareRequests != null)
            {
                if (this.ValrinorSquareRequests == null)
                    this.ValrinorSquareRequests = new Dictionary<String, CDRequestItem>();
                else
                    this.ValrinorSquareRequests.Clear();

                // Old Square entries are removed first so a re-sent Square list replaces the
                // earlier one instead of adding to it, while Room friend requests stay. Keys are
                // gathered into a list because a Dictionary cannot be changed while it is being
                // enumerated.
                if (this.ValrinorFriendRequests != null)
                {
                    var oldSquareIds = new List<String>();
                    foreach (var pair in this.ValrinorFriendRequests)
                    {
                        if (pair.Value != null && pair.Value.RequestPlaceType == eRequestPlaceType.Square)
                            oldSquareIds.Add(pair.Key);
                    }
                    for (int i = 0; i < oldSquareIds.Count; i++)
                        this.ValrinorFriendRequests.Remove(oldSquareIds[i]);
                }

                for (int i = 0; i < squareRequests.Count; i++)
                {
                    var item = squareRequests[i];
                    if (CDFriend.Get.IsBlockValrinorFriend(item.requester) ||
                      CDFriend.Get.IsBlockerValrinorFriend(item.requester))
                        continue;

                    // Square requests go into ValrinorFriendRequests, marked as Square, not into
                    // ValrinorSquareRequests. That dictionary is only created or cleared here.
                    this.AddValrinorFriendRequest(item, eRequestPlaceType.Square);
                }
            }
        }

        /// <summary>
        /// Wraps a Square profile in a ValrinorFriendInfo with relation NO_RELATION. It returns
        /// null when the player has no profile, and the caller then drops the request.
        /// </summary>
        ValrinorFriendInfo GetSquareUserInfo(string playerId)
        {
            if (ValrinorSquareUserInfos != null && ValrinorSquareUserInfos.ContainsKey(playerId))
            {
                var zFriendInfo = new ValrinorFriendInfo(ValrinorSquareUserInfos[playerId], false, ValrinorSocialEntity.RelationType.NO_RELATION, false);
                return zFriendInfo;
            }

            return null;
        }

        /// <summary>
        /// The item is built before the checks, so it is returned even when the dictionary is null
        /// or the id is already stored. For example, two requests with id "a" store the first item,
        /// and the second call returns an item that is not in the dictionary.
        /// </summary>
        public CDRequestItem AddValrinorMyRequest(UserPlayerRequest request)
        {
            if (request == null)
                return null;

            var cDRequestItem = new CDRequestItem(request, eRequestType.Me);
            if (this.ValrinorMyRequests != null && !ValrinorMyRequests.ContainsKey(request.id))
            {
                ValrinorMyRequests.Add(request.id, cDRequestItem);
            }

            return cDRequestItem;
        }

        /// <summary>
        /// Unlike the My and NPC adds, this returns null both when no friend info is found and when
        /// nothing was stored because the dictionary is null or the id is a duplicate. A non-null
        /// result therefore means the item was stored.
        /// </summary>
        public CDRequestItem AddValrinorFriendRequest(UserPlayerRequest request, eRequestPlaceType RequestPlaceType = eRequestPlaceType.Room)
        {
            if (request == null)
                return null;

            ValrinorFriendInfo zFriendInfo = null;
            // Square requesters need not be friends, so their info comes from the Square profiles
            // instead of CDFriend.
            if (RequestPlaceType == eRequestPlaceType.Square)
                zFriendInfo = GetSquareUserInfo(request.requester);
            else
                zFriendInfo = CDFriend.Get.GetValrinorFriendInfo(request.requester);

            if (zFriendInfo == null)
                return null;

            CDRequestItem cDRequestItem = null;
            if (this.ValrinorFriendRequests != null && !ValrinorFriendRequests.ContainsKey(request.id))
            {
                cDRequestItem = new CDRequestItem(request, eRequestType.Friend, zFriendInfo, RequestPlaceType);
                ValrinorFriendRequests.Add(request.id, cDRequestItem);
            }

            return cDRequestItem;
        }

        /// <summary>
        /// Like AddValrinorMyRequest, this returns an item even when nothing was stored.
        /// </summary>
        public CDRequestItem AddValrinorNpcRequest(UserNpcRequest request)
        {
            if (request == null)
                return null;

            var cDRequestItem = new CDRequestItem(request);
            if (this.ValrinorNpcRequests != null && !ValrinorNpcRequests.ContainsKey(request.id))
            {
                ValrinorNpcRequests.Add(request.id, cDRequestItem);
            }

            return cDRequestItem;
        }

        /// <summary>
        /// Returns true only when an entry was actually removed. A null or empty id, a null
        /// dictionary or an unknown id all give false.
        /// </summary>
        public bool RemoveValrinorMyRequest(String UserRequestId)
        {
            if (!String.IsNullOrEmpty(UserRequestId) && this.ValrinorMyRequests != null &&
                ValrinorMyRequests.ContainsKey(UserRequestId))
            {
                ValrinorMyRequests.Remove(UserRequestId);
                return true;
            }

            return false;
        }

        public bool RemoveValrinorFriendRequest(String UserRequestId)
        {
            if (!String.IsNullOrEmpty(UserRequestId) && this.ValrinorFriendRequests != null &&
                ValrinorFriendRequests.ContainsKey(UserRequestId))
            {
                ValrinorFriendRequests.Remove(UserRequestId);
                return true;
            }

            return false;
        }

        /// <summary>
        /// The returned list has one entry per removed request, and each entry equals PlayerId; a
        /// player with two requests yields that id twice. Entries whose UserRequest is null never
        /// match. Keys are collected first because removing during enumeration is not allowed.
        /// </summary>
        public List<String> RemoveValrinorFriendRequestByPlayerId(String PlayerId)
        {
            List<String> RemovedPlayerIds = new List<String>();
            List<String> ReqIds = new List<String>();

            if (this.ValrinorFriendRequests != null)
            {
                foreach (var item in this.ValrinorFriendRequests)
                {
                    if (item.Value != null && item.Value.UserRequest != null)
                    {
                        if (item.Value.UserRequest.requester == PlayerId)
                        {
                            RemovedPlayerIds.Add(item.Value.UserRequest.requester);
                            ReqIds.Add(item.Key);
                        }
                    }
                }

                for (int i = 0; i < ReqIds.Count; i++)
                {
                    var key = ReqIds[i];
                    if (this.ValrinorFriendRequests.ContainsKey(key))
                        this.ValrinorFriendRequests.Remove(key);
                }
            }

            return RemovedPlayerIds;
        }

        public bool RemoveValrinorNpcRequest(long NpcRequestId)
        {
            if (this.ValrinorNpcRequests != null &&
                ValrinorNpcRequests.ContainsKey(NpcRequestId))
            {
                ValrinorNpcRequests.Remove(NpcRequestId);
                return true;
            }

            return false;
        }

        #endregion

        /// <summary>
        /// When the data has items, the whole RequestItems map is rebuilt. Otherwise only
        /// UpdateTime changes and the current items stay. This call passes no FriendInfoDict, so
        /// Friend-type items are left out of the rebuild.
        /// </summary>
        public void SetByDB(RsDBRequest dbRequest)
        {
            if (dbRequest.RequestItems != null)
            {
                SetRequestItems(dbRequest);
            }
            else
            {
                //의뢰내용이 없으면 UpdateTime만 업데이트 한다.
                UpdateTime = dbRequest.UpdateTime;
            }
        }

        /// <summary>
        /// Discards every previous item, then files each item by its own RequestType, not by the
        /// outer key of dbRequest.RequestItems. A Friend item is kept only when FriendInfoDict has
        /// an entry under the same key as the item's inner dictionary key. NPC items go through
        /// AddNpcRequestItem and every other type goes through AddRequestItem without friend info.
        /// </summary>
        public void SetRequestItems(RsDBRequest dbRequest, Dictionary<long, ZenteDex.Network.RsFriendInfo> FriendInfoDict = null)
        {
            // UpdateTime is set first, so the refresh timer is re-armed even when the data has no
            // items. RequestItems then becomes an empty map rather than staying null.
            UpdateTime = dbRequest.UpdateTime;
            RequestItems = new Dictionary<eRequestType, Dictionary<long, CDRequestItem>>();

            if (dbRequest.RequestItems == null)
                return;

            foreach (var dbItemDicPair in dbRequest.RequestItems)
            {
                var DBItemDic = dbItemDicPair.Value;
                foreach (var dbItem in DBItemDic)
                {
                    if (dbItem.Value.RequestType == eRequestType.Npc)
                    {
                        AddNpcRequestItem(dbItem.Value);
                    }
                    else if (dbItem.Value.RequestType == eRequestType.Friend)
                    {
                        if (FriendInfoDict != null && FriendInfoDict.ContainsKey(dbItem.Key))
                        {
                            AddRequestItem(dbItem.Value, FriendInfoDict[dbItem.Key]);
                        }
                    }
                    else
                    {
                        AddRequestItem(dbItem.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false when the map, the type bucket or the key is missing.
        /// </summary>
        public bool RemoveRequestItem(eRequestType RequestType, long UniqueKey)
        {
            if (this.RequestItems != null && RequestItems.ContainsKey(RequestType) &&
                RequestItems[RequestType].ContainsKey(UniqueKey))
            {
                RequestItems[RequestType].Remove(UniqueKey);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Routes one new item by its type: Me and Friend share AddRequestItem and NPC uses
        /// AddNpcRequestItem. A null item or any other type is ignored. RequestItems must already
        /// exist, which SetRequestItems ensures.
        /// </summary>
        public void AddNewRequestItem(RsDBRequestItem dbRequestItem, RsFriendInfo friendInfo = null)
        {
            if (dbRequestItem == null)
                return;

            switch (dbRequestItem.RequestType)
            {
                case eRequestType.Me:
                case eRequestType.Friend:
                    AddRequestItem(dbRequestItem, friendInfo);
                    break;
                case eRequestType.Npc:
                    AddNpcRequestItem(dbRequestItem);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Ends a wait early by setting the item back to Normal and removing its timer. A missing
        /// type or key is ignored.
        /// </summary>
        public void PassWaitTimeRequest(eRequestType RequestType, long UniqueKey)
        {
            if (this.RequestItems != null && RequestItems.ContainsKey(RequestType) &&
                RequestItems[RequestType].ContainsKey(UniqueKey))
            {
                RequestItems[RequestType][UniqueKey].RequestState = eOtherRequestState.Normal;
                RequestItems[RequestType][UniqueKey].RemoveTimer();
            }

        }

        /// <summary>
        ///     DB에서 받아온 정보를 RequestItems에 AddRequestItem 해준다.
        /// </summary>
        /// <param name="dbRequestItem"></param>
        /// <param name="friendInfo"></param>
        /// <returns></returns>
        public CDRequestItem AddRequestItem(RsDBRequestItem dbRequestItem, RsFriendInfo friendInfo = null)
        {
            // RequestItems must already exist. The type bucket is created on the first item of
            // that type, and Dictionary.Add throws if the UniqueKey is already in the bucket.
            CDRequestItem newCDRequestItem
                = new CDRequestItem(dbRequestItem.UserId, dbRequestItem.UniqueKey, dbRequestItem.RequestType,
                                    dbRequestItem.RequestState, dbRequestItem.ItemId, dbRequestItem.ItemCount,
                                    dbRequestItem.RewardValue, dbRequestItem.CommissionValue, dbRequestItem.WaitEndTime);

            if (friendInfo != null)
            {
                newCDRequestItem.SetFriendInfo(friendInfo);
            }

            if (!RequestItems.ContainsKey(dbRequestItem.RequestType))
                RequestItems.Add(dbRequestItem.RequestType, new Dictionary<long, CDRequestItem>());

            RequestItems[dbRequestItem.RequestType].Add(dbRequestItem.UniqueKey, newCDRequestItem);

            return newCDRequestItem;
        }

        /// <summary>
        /// NPC items keep only their key, state, request data id and wait end. The item id and
        /// count are looked up from DBC_RequestData later, in ChangeAnimObject.
        /// </summary>
        public CDRequestItem AddNpcRequestItem(RsDBRequestItem dbRequestItem)
        {
            CDRequestItem newCDRequestItem
                = new CDRequestItem(dbRequestItem.UniqueKey, dbRequestItem.RequestState, dbRequestItem.RequestDataId, 
                    dbRequestItem.WaitEndTime);

            if (!RequestItems.ContainsKey(dbRequestItem.RequestType))
                RequestItems.Add(dbRequestItem.RequestType, new Dictionary<long, CDRequestItem>());

            RequestItems[dbRequestItem.RequestType].Add(dbRequestItem.UniqueKey, newCDRequestItem);

            return newCDRequestItem;
        }
        /// <summary>
        /// True when nothing has been loaded or the server's UTC time has reached UpdateTime. For
        /// example, with UpdateTime at 12:00 UTC and server time 12:00 or later, it returns true.
        /// </summary>
        public bool CheckIsUpdateNow()
        {
            if (RequestItems == null || UpdateTime <= RsNetwork.CalculateServerUtcNow)
                return true;

            return false;
        }

        //새로운 의뢰를 받을 수 있는지 확인
        public bool IsPossibleRequestSignUp()
        {
            // Counts only this player's own requests against REQUEST_MY_LIMIT_COUNT. With a limit
            // of 3, two own requests allow another and three do not. A null store, or any network
            // kind other than Valrinor or Client, gives false.
            if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
            {
                if (this.ValrinorMyRequests != null)
                    return (ValrinorMyRequests.Count < RsServerConstants.Get.REQUEST_MY_LIMIT_COUNT);
            }
            else  if (RsNetwork.Kind == eRsNetworkKind.Client)
            {
                if (this.RequestItems != null)
                    return ((this.RequestItems.ContainsKey(eRequestType.Me) ? this.RequestItems[eRequestType.Me].Count : 0) < RsServerConstants.Get.REQUEST_MY_LIMIT_COUNT);
            }
            return false;
        }

        /// <summary>
        /// Before returning, every waiting item whose WaitEndTime has passed on the server clock is
        /// set back to Normal. The live map is returned, or null if nothing has been loaded.
        /// </summary>
        public Dictionary<eRequestType, Dictionary<long, CDRequestItem>> GetRequestItems()
        {
            if (this.RequestItems != null)
            {
                foreach (var DictPair in this.RequestItems)
                {
                    var RequestDict = DictPair.Value;

                    foreach (var item in RequestDict)
                    {
                        if (item.Value.RequestState == eOtherRequestState.Wait &&
                            item.Value.WaitEndTime <= RsNetwork.CalculateServerUtcNow)
                        {
                            item.Value.RequestState = eOtherRequestState.Normal;
                        }
                    }
                }
            }

            return this.RequestItems;
        }

        

        /// <summary>
        /// Refreshes the board only when the changed furniture's action control is in Request UI
        /// mode.
        /// </summary>
        public void CheckChangeAnimObject(RsPlacementObject PlacementObject)
        {
            if (null == PlacementObject)
                return;

            var FieldActionCtrl = PlacementObject.GetComponentInChildren<RsFieldActionCtrl>();
            if (FieldActionCtrl != null)
            {
                if (FieldActionCtrl.UIMode == eRsUIMode.Request.ToString())
                {
                    ChangeAnimObject();
                }
            }

        }
        public RsPlacementObject RequestBoardObject
        {
            set
            {
                _RequestBoardObject = value;
                // Clearing the cached skeletons makes ChangeAnimObject collect them again from the
                // new board.
                BoardAnimObject = null;
            }
            get
            {
                return _RequestBoardObject;
            }
        }

        /// <summary>
        /// When no board is cached, the first furniture whose RsFieldActionCtrl is a UI_BeginMode
        /// action for Request mode is used. Each board slot then gets an animation by group:
        /// state03 for requests that can be fulfilled, state02 for requests that cannot, state04
        /// for waiting requests, and state01 for empty slots. The method stops as soon as all six
        /// slots are set.
        /// </summary>
        public void ChangeAnimObject()
        {
            if (null == RequestBoardObject && ObjectManager.instance != null)
            {
                for (int i = 0; i < ObjectManager.instance.furnitures.Count; i++)
                {
                    var po = ObjectManager.instance.furnitures[i];
                    RsFieldActionCtrl action = po.GetComponentInChildren<RsFieldActionCtrl>();
                    if (action != null)
                    {
                        if (action.ActionType == RsFieldActionCtrl.eActionType.UI_BeginMode)
                        {
                            if (action.UIMode == eRsUIMode.Request.ToString())
                            {
                                RequestBoardObject = po;
                                break;
                            }
                        }
                    }
                }
            }

            if (null == RequestBoardObject)
                return;

            if (BoardAnimObject == null)
            {
                // In Unity, GetComponentsInChildren also returns the component on the object
                // itself. That first skeleton is therefore skipped, and the other skeletons fill
                // up to six slots in order.
                var SkelObj = RequestBoardObject.GetComponentInChildren<SkeletonAnimation>();
                if (SkelObj != null)
                {
                    var ts = SkelObj.GetComponentsInChildren<SkeletonAnimation>();
                    BoardAnimObject = new SkeletonAnimation[CDRequest.MaxBoardCount];
                    int i = 0;
                    foreach (var t in ts)
                    {
                        if (SkelObj != t && BoardAnimObject.Length > i)
                        {
                            BoardAnimObject[i] = t;
                            i++;
                        }
                    }
                }
            }

            if (BoardAnimObject == null)
                return;

            // When visiting a friend's home, the friend's requests from RsGlobalUserMgr are shown.
            // In the Valrinor branch NPC requests appear only at the player's own home.
            bool IsFrindHome = ObjectManager.instance != null ? ObjectManager.instance.isFriendHome : false;

            if (RequestBoardObject != null)
            {
                if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
                {
                    Dictionary<string, CDRequestItem> friendRequest = null;
                    Dictionary<long, CDRequestItem> npcRequest = null;
                    if (IsFrindHome)
                    {
                        friendRequest = (RsGlobalUserMgr.Get.FriendData != null ? RsGlobalUserMgr.Get.FriendData.ValrinorFriendRequests : null);
                    }
                    else
                    {
                        friendRequest = Get.ValrinorFriendRequests;
                        npcRequest = Get.ValrinorNpcRequests;
                    }

                    List<CDRequestItem> FriendOk = new List<CDRequestItem>();
                    List<CDRequestItem> FriendNo = new List<CDRequestItem>();
                    List<CDRequestItem> FriendWait = new List<CDRequestItem>();

                    if (friendRequest != null && friendRequest.Count > 0)
                    {
                        foreach (var item in friendRequest)
                        {
                            // Wait is checked first, so waiting requests go to the wait group
                            // whatever items the player holds.
                            if (item.Value.RequestState == eOtherRequestState.Wait)
                            {
                                FriendWait.Add(item.Value);
                                continue;
                            }

                            // A request is ready only when it is Normal and the player holds
                            // enough of the item. Any other state, or too few items, puts it in
                            // the not-ready group.
                            if (item.Value.RequestState == eOtherRequestState.Normal &&
                               RsGlobalUserMgr.Get.MyData.IsEnoughItem(item.Value.ItemId, item.Value.ItemCount))
                            {
                                FriendOk.Add(item.Value);
                            }
                            else
                            {
                                FriendNo.Add(item.Value);
                            }
                        }
                    }

                    if (npcRequest != null && npcRequest.Count > 0)
                    {
                        foreach (var item in npcRequest)
                        {
                            // Request data is looked up once and cached on the item. If any data
                            // id is missing from the table, the method returns without changing
                            // any slot.
                            if (item.Value.NpcRequestData == null)
                            {
                                var dbRequestData = DBC_RequestData.GetData(item.Value.RequestDataId);
                                if (dbRequestData == null)
                                    return;
                                item.Value.NpcRequestData = dbRequestData;
                            }

                            if (item.Value.RequestState == eOtherRequestState.Wait)
                            {
                                FriendWait.Add(item.Value);
                                continue;
                            }

                            // For NPC requests the required item and amount come from the request
                            // data, not from the item's ItemId and ItemCount.
                            if (RsGlobalUserMgr.Get.MyData.IsEnoughItem(item.Value.NpcRequestData.RequestItemId,
                                RsUtil.CheckRequestItemValue(item.Value.NpcRequestData.RequestItemValue)))
                            {
                                FriendOk.Add(item.Value);
                            }
                            else
                            {
                                FriendNo.Add(item.Value);
                            }
                        }
                    }

                    // Counts the slots filled so far across all groups. It is passed by ref so
                    // each group continues where the previous one stopped.
                    int FriendCount = 0;
                    // On a flipped board this reverses the order within each half of three: fill
                    // counts 0, 1, 2 go to slots 2, 1, 0, and counts 3, 4, 5 go to slots 5, 4, 3.
                    int[] IdxArray = new int[] { 2, 1, 0, 5, 4, 3 };
                    for (int i = 0; i < FriendOk.Count; i++)
                    {
                        var item = FriendOk[i];
                        // A true result means the sixth slot was just set. The method returns, and
                        // any requests left over are not shown.
                        if (SetAnimStateBoardObject(Ref_AnimationLists.so_state03_stand01.ToString(), ref FriendCount,
                                                    RequestBoardObject.IsFlip ? IdxArray[FriendCount] : -1))
                        {
                            return;
                        }
                    }
                    for (int i = 0; i < FriendNo.Count; i++)
                    {
                        var item = FriendNo[i];
                        if (SetAnimStateBoardObject(Ref_AnimationLists.so_state02_stand01.ToString(), ref FriendCount,
                                                    RequestBoardObject.IsFlip ? IdxArray[FriendCount] : -1))
                        {
                            return;
                        }
                    }

                    for (int i = 0; i < FriendWait.Count; i++)
                    {
                        var item = FriendWait[i];
                        if (SetAnimStateBoardObject(Ref_AnimationLists.so_state04_stand01.ToString(), ref FriendCount,
                                                    RequestBoardObject.IsFlip ? IdxArray[FriendCount] : -1))
                        {
                            return;
                        }
                    }

                    // Every earlier call that reached six returned from the method, so here
                    // FriendCount is below six. The first pass always fills a real slot. For
                    // example, two ready requests and one waiting request leave three slots for
                    // state01.
                    do
                    {
                        SetAnimStateBoardObject(Ref_AnimationLists.so_state01_stand01.ToString(), ref FriendCount, 
                        RequestBoardObject.IsFlip ? IdxArray[FriendCount] : -1);
                    }
                    while (FriendCount < CDRequest.MaxBoardCount);

                }
                else
                {
                    // The Client branch uses the same grouping over the typed buckets. At home it
                    // reads GetRequestItems, which also moves expired waits to Normal first. Only
                    // the Friend and Npc buckets are drawn, so Me requests never appear on the
                    // board.
                    Dictionary<eRequestType, Dictionary<long, CDRequestItem>> FriendRequest = null;
                    if (IsFrindHome)
                    {
                        FriendRequest = (RsGlobalUserMgr.Get.FriendData != null ? RsGlobalUserMgr.Get.FriendData.FriendRequests : null);
                    }
                    else
                    {
                        FriendRequest = CDRequest.Get.GetRequestItems();
                    }
                    if (FriendRequest != null)
                    {
                        List<CDRequestItem> FriendOk = new List<CDRequestItem>();
                        List<CDRequestItem> FriendNo = new List<CDRequestItem>();
                        List<CDRequestItem> FriendWait = new List<CDRequestItem>();

                        if (FriendRequest.ContainsKey(eRequestType.Friend) && FriendRequest[eRequestType.Friend].Count > 0)
                        {
                            foreach (var item in FriendRequest[eRequestType.Friend])
                            {
                                if (item.Value.RequestState == eOtherRequestState.Wait)
                                {
                                    FriendWait.Add(item.Value);
                                    continue;
                                }

                                if (item.Value.RequestState == eOtherRequestState.Normal &&
                                    RsGlobalUserMgr.Get.MyData.IsEnoughItem(item.Value.ItemId, item.Value.ItemCount, false))
                                {
                                    FriendOk.Add(item.Value);
                                }
                                else
                                {
                                    FriendNo.Add(item.Value);
                                }
                            }
                        }

                        if (FriendRequest.ContainsKey(eRequestType.Npc) && FriendRequest[eRequestType.Npc].Count > 0)
                        {
                            foreach (var item in FriendRequest[eRequestType.Npc])
                            {
                                // The NPC item's ItemId and ItemCount are refreshed from its
                                // request data on every call, so the readiness check below is the
                                // same as for friend requests. A missing data id returns before
                                // any slot is set.
                                var data = DBC_RequestData.GetData(item.Value.RequestDataId);
                                if (data == null)
                                    return;

                                item.Value.ItemId = data.RequestItemId;
                                item.Value.ItemCount = RsUtil.CheckRequestItemValue(data.RequestItemValue);

                                if (item.Value.RequestState == eOtherRequestState.Wait)
                                {
                                    FriendWait.Add(item.Value);
                                    continue;
                                }

                                if (RsGlobalUserMgr.Get.MyData.IsEnoughItem(item.Value.ItemId, item.Value.ItemCount, false))
                                {
                                    FriendOk.Add(item.Value);
                                }
                                else
                                {
                                    FriendNo.Add(item.Value);
                                }
                            }
                        }

                        int FriendCount = 0;
                        int[] IdxArray = new int[] { 2, 1, 0, 5, 4, 3 };

                        for (int i = 0; i < FriendOk.Count; i++)
                        {
                            var item = FriendOk[i];
                            if (SetAnimStateBoardObject(Ref_AnimationLists.so_state03_stand01.ToString(), ref FriendCount, 
                                RequestBoardObject.IsFlip ? IdxArray[FriendCount] : -1))
                            {
                                return;
                            }
                        }

                        for (int i = 0; i < FriendNo.Count; i++)
                        {
                            var item = FriendNo[i];
                            if (SetAnimStateBoardObject(Ref_AnimationLists.so_state02_stand01.ToString(), ref FriendCount, 
                                RequestBoardObject.IsFlip ? IdxArray[FriendCount] : -1))
                            {
                                return;
                            }
                        }

                        for (int i = 0; i < FriendWait.Count; i++)
                        {
                            var item = FriendWait[i];
                            if (SetAnimStateBoardObject(Ref_AnimationLists.so_state04_stand01.ToString(), ref FriendCount, 
                                RequestBoardObject.IsFlip ? IdxArray[FriendCount] : -1))
                            {
                                return;
                            }
                        }

                        do
                        {
                            SetAnimStateBoardObject(Ref_AnimationLists.so_state01_stand01.ToString(), ref FriendCount,
                            RequestBoardObject.IsFlip ? IdxArray[FriendCount] : -1);
                        }
                        while (FriendCount < CDRequest.MaxBoardCount);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the animation of one slot and advances Count. The slot is Idx when it is given and
        /// in range, and Count otherwise. The sprite collection is registered again before the name
        /// is set and the skeleton is reset. Returns true only when this call brings Count to six,
        /// and does nothing when Count is already past the array.
        /// </summary>
        bool SetAnimStateBoardObject(String eAnimationList, ref int Count, int Idx = -1)
        {
            bool IsSetComplete = false;
            if (BoardAnimObject != null && BoardAnimObject.Length > Count)
            {
                int Index = Idx != -1 && BoardAnimObject.Length > Idx ? Idx : Count ;
                BoardAnimObject[Index].UnRegisterSpriteCollection();
                BoardAnimObject[Index].RegisterSpriteCollection();
                BoardAnimObject[Index].SetAnimationName(eAnimationList);
                BoardAnimObject[Index].Reset();
                Count++;
                if (Count >= CDRequest.MaxBoardCount)
                {
                    IsSetComplete = true;
                }
            }
            return IsSetComplete;
        }

        #region Square Special
        /// <summary>
        /// 업무 대행을 포기할 수 있는지에 대한 여부
        /// TRUE - 지금 업무 대행리스트중 포기할 수 있는게 있다.
        /// FALSE - 포기할게 없거나, 광장 리스트다.
        /// </summary>
        /// <returns></returns>
        public bool IsPossibleGiveUpRequest()
        {
            // Only Normal requests placed in a Room count, so Square requests never make this
            // true, and neither do Me requests in the Client store. When RsNetwork.Get is null the
            // RequestItems store is checked.
            if (RsNetwork.Get != null && RsNetwork.Kind == eRsNetworkKind.Valrinor)
            {
                if (ValrinorFriendRequests != null)
                {
                    foreach (var request in ValrinorFriendRequests)
                    {
                        if (request.Value != null && 
                            request.Value.RequestState == eOtherRequestState.Normal &&
                            request.Value.RequestPlaceType == eRequestPlaceType.Room)
                        {
                            return true;
                        }
                    }
                }

                if (ValrinorNpcRequests != null)
                {
                    foreach (var request in ValrinorNpcRequests)
                    {
                        if (request.Value != null && 
                            request.Value.RequestState == eOtherRequestState.Normal &&
                            request.Value.RequestPlaceType == eRequestPlaceType.Room)
                        {
                            return true;
                        }
                    }
                }
            }
            else
            {
                if (RequestItems != null)
                {
                    if (RequestItems.ContainsKey(eRequestType.Npc) && RequestItems[eRequestType.Npc] != null)
                    {
                        foreach (var request in RequestItems[eRequestType.Npc])
                        {
                            if (request.Value != null &&
                            request.Value.RequestState == eOtherRequestState.Normal &&
                            request.Value.RequestPlaceType == eRequestPlaceType.Room)
                            {
                                return true;
                            }
                        }
                    }

                    if (RequestItems.ContainsKey(eRequestType.Friend) && RequestItems[eRequestType.Friend] != null)
                    {
                        foreach (var request in RequestItems[eRequestType.Friend])
                        {
                            if (request.Value != null &&
                            request.Value.RequestState == eOtherRequestState.Normal &&
                            request.Value.RequestPlaceType == eRequestPlaceType.Room)
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// This assumes the relevant dictionary exists. Outside Valrinor it also needs a Friend bucket
        /// in RequestItems.
        /// </summary>
        public List<CDRequestItem> GetSquareRequests()
        {
            // Collects Square-placed items into a new list in dictionary enumeration order. On
            // Valrinor only the friend dictionary is read, since Square requests are stored there.
            List<CDRequestItem> squareRequests = new List<CDRequestItem>();

            if (RsNetwork.Get != null && RsNetwork.Kind == eRsNetworkKind.Valrinor)
            {
                foreach (var request in ValrinorFriendRequests)
                {
                    if (request.Value != null && request.Value.RequestPlaceType == eRequestPlaceType.Square)
                    {
                        squareRequests.Add(request.Value);
                    }
                }
            }
            else
            {
                foreach (var request in RequestItems[eRequestType.Friend])
                {
                    if (request.Value != null && request.Value.RequestPlaceType == eRequestPlaceType.Square)
                    {
                        squareRequests.Add(request.Value);
                    }
                }
            }

            return squareRequests;
        }

        /// <summary>
        /// Adds the given items into the store, despite the method's name. On Valrinor they are
        /// keyed by UserRequest.id; otherwise they go into the Friend bucket, created if missing,
        /// under UniqueKey. Dictionary.Add throws for a key that is already present.
        /// </summary>
        public void GetSquareRequests(List<CDRequestItem> squareRequests)
        {
            if (squareRequests != null)
            {
                if (RsNetwork.Get != null && RsNetwork.Kind == eRsNetworkKind.Valrinor)
                {
                    if (ValrinorFriendRequests == null)
                        ValrinorFriendRequests = new Dictionary<string, CDRequestItem>();

                    for (int i = 0; i < squareRequests.Count; i++)
                    {
                        var request = squareRequests[i];
                        ValrinorFriendRequests.Add(request.UserRequest.id, request);
                    }
                }
                else
                {
                    if (!RequestItems.ContainsKey(eRequestType.Friend))
                        RequestItems.Add(eRequestType.Friend, new Dictionary<long, CDRequestItem>());

                    for (int i = 0; i < squareRequests.Count; i++)
                    {
                        var request = squareRequests[i];
                        RequestItems[eRequestType.Friend].Add(request.UniqueKey, request);
                    }
                }
            }
        }
        #endregion

        #region 이벤트신청

        // 이벤트 버프
        public PropertyBool EnableEventProperty { get { return this._privateEnableEventProperty; } }
        /// <summary>
        /// Set by UpdateEanbleEvent from the event window, and read by every IsEvent...Buff
        /// property.
        /// </summary>
        public bool EnableEvent { get { return this.EnableEventProperty.GetValue(); } set { this.EnableEventProperty.SetValue(value); } }
        readonly PropertyBool _privateEnableEventProperty = new PropertyBool();

        public PropertyString StartTimeTextProperty { get { return this._privateStartTimeTextProperty; } }
        public string StartTimeText { get { return this.StartTimeTextProperty.GetValue(); } set { this.StartTimeTextProperty.SetValue(value); } }
        readonly PropertyString _privateStartTimeTextProperty = new PropertyString();

        public PropertyString EndTimeTextProperty { get { return this._privateEndTimeTextProperty; } }
        public string EndTimeText { get { return this.EndTimeTextProperty.GetValue(); } set { this.EndTimeTextProperty.SetValue(value); } }
        readonly PropertyString _privateEndTimeTextProperty = new PropertyString();

        // UTC값으로 Remain / Total Time 구해서 비율 보여줘야 한다...
        public float EventRemainTime { get { return RsTimeSystem.UtcNow <= EndTime ? Convert.ToSingle((EndTime - RsTimeSystem.UtcNow).TotalSeconds) : 0f; } }
        /// <summary>
        /// Event length in seconds; for example, 14:00 to 16:00 gives 7200. After ResetEvent both
        /// bounds are MinValue, so it is 0.
        /// </summary>
        public float EventTotalTime { get { return Convert.ToSingle((EndTime - StartTime).TotalSeconds); } }

        /// <summary>
        /// One timer is reused for both phases: it first waits for the start, then OnStartEvent
        /// sets it again to wait for the end.
        /// </summary>
        CDCompleteCallbackTimer EventTimer = new CDCompleteCallbackTimer();

        /// <summary>
        /// A buff counts as on only inside the event window and when its rate is not exactly 1. For
        /// example, a gold rate of 1.5 during the event gives true, and a rate of 1 gives false.
        /// </summary>
        public bool IsEventCoolTimeBuff { get { return EnableEvent && CoolTimeBuffRate != 1f; } }
        public bool IsEventRewardGoldBuff { get { return EnableEvent && RewardGoldBuffRate != 1f; } }
        public bool IsEventRewardExpBuff { get { return EnableEvent && RewardExpBuffRate != 1f; } }
        public bool IsEventRewardNpcGFBuff { get { return EnableEvent && RewardNpcGfBuffRate != 1f; } }
        public bool IsEventRequestCountBuff { get { return EnableEvent && RequestCountBuffRate != 1f; } }

        /// <summary>
        /// With both bounds at MinValue the window is empty, so a later UpdateEanbleEvent also
        /// gives false.
        /// </summary>
        void ResetEvent()
        {
            EnableEvent = false;

            StartTime = RsTimeSystem.MinValue;
            EndTime = RsTimeSystem.MinValue;
            CoolTimeBuffRate = 1f;
            RewardGoldBuffRate = 1f;
            RewardExpBuffRate = 1f;
            RewardNpcGfBuffRate = 1f;
            RequestCountBuffRate = 1f;
        }

        /// <summary>
        /// A null request leaves the event reset, and EventTimer is not set again. Otherwise the
        /// times and rates are copied and the window is tested. Inside the window the timer runs to
        /// the end and calls OnEndEvent; before it, the timer runs to the start and calls
        /// OnStartEvent. For example, with a window of 10:00 to 12:00, at 9:30 the timer waits 1800
        /// seconds for the start, and at 11:00 it waits 3600 seconds for the end.
        /// </summary>
        public void SetValrinorEvent(RequestBoardHotTime req)
        {
            // 들어오면 무조건 초기화
            ResetEvent();

            if (req == null)
                return;

            StartTime = RsUtil.UnixTimeStampToDateTime(req.startTime);
            EndTime = RsUtil.UnixTimeStampToDateTime(req.endTime);
            CoolTimeBuffRate = req.coolTimeBuffRate;
            RewardGoldBuffRate = req.rewardGoldBuffRate;
            RewardExpBuffRate = req.rewardExpBuffRate;
            RewardNpcGfBuffRate = req.rewardNpcGfBuffRate;
            RequestCountBuffRate = req.requestCountBuffRate;

            // Local time is used only for these HH:mm texts; all comparisons stay in UTC.
            StartTimeText = StartTime.ToLocalTime().ToString("HH:mm");
            EndTimeText = EndTime.ToLocalTime().ToString("HH:mm");

            UpdateEanbleEvent();

            if (EnableEvent)
            {
                var remainSeconds = (EndTime - RsTimeSystem.UtcNow).TotalSeconds;
                // A non-positive value is only reported, and the timer below is still started with
                // it.
                if(remainSeconds <= 0)
                {
                    RsUtil.Fabric_Exception("[CDRequest.SetValrinorEvent] endTime timeError",
                         string.Format("remainSeconds <= 0 error => req.endTime : {0}, EndTime : {1}, RsTimeSystem.UtcNow : {2}",
                         req.endTime, EndTime, RsTimeSystem.UtcNow));
                }
                EventTimer.InitTimer(remainSeconds, OnEndEvent);
            }
            else
            {
                var remainSeconds = (StartTime - RsTimeSystem.UtcNow).TotalSeconds;
                // When the event has already ended, this difference is zero or negative. It is
                // reported, and the timer is still started with it.
                if (remainSeconds <= 0)
                {
                    RsUtil.Fabric_Exception("[CDRequest.SetValrinorEvent] startTime timeError",
                         string.Format("remainSeconds <= 0 error => req.startTime : {0}, StartTime: {1}, RsTimeSystem.UtcNow : {2}",
                         req.startTime, StartTime, RsTimeSystem.UtcNow));
                }
                EventTimer.InitTimer((StartTime - RsTimeSystem.UtcNow).TotalSeconds, OnStartEvent);
            }
        }

        /// <summary>
        /// The window is half-open: exactly at StartTime the event is on, and exactly at EndTime it
        /// is off.
        /// </summary>
        public void UpdateEanbleEvent()
        {
            EnableEvent = StartTime <= RsTimeSystem.UtcNow && RsTimeSystem.UtcNow < EndTime;
        }
        //의뢰창 갱신
        private void UpdateRequestWindow()
        {
            if (RsUIGlobalWindowMgr.Get.IsHaveWindow(eRsWindowType.Request_main) && RsUIMode.WindowRequestMain.IsShowWindow)
            {
                RsUIMode.WindowRequestMain.SetByUpdateList(true);
            }

            if (RsUIGlobalWindowMgr.Get.IsHaveWindow(eRsWindowType.Request_Info) && RsUIMode.WindowRequestInfo.IsShowWindow)
            {
                RsUIMode.WindowRequestInfo.ShowWindowForce();
            }

            if (RsUIGlobalWindowMgr.Get.IsHaveWindow(eRsWindowType.Request_HotTime_Tooltip) && RsUIMode.WindowRequestEventTooltip.IsShowWindow)
                RsUIWindow.CloseWindow(RsUIMode.WindowRequestEventTooltip);
        }
 

        /// <summary>
        /// Called by EventTimer at the end of the window. After the window is checked again and the
        /// UI refreshed, the hot-time balloon is removed and the event data is requested from the
        /// server again.
        /// </summary>
        public void OnEndEvent()
        {
            UpdateEanbleEvent();
            UpdateRequestWindow();
            RsUIPanelFieldBalloon.Get.RemoveBalloon(Ref_BalloonIconType.HOTTIMEEVENT);

            // 한번 더 리퀘
            RsTask.Get.Request(RsRequest._GetRequestBoardHotTime());
        }

        /// <summary>
        /// Called by EventTimer at the start of the window. It shows the balloon with the current
        /// edit-mode flag and then sets the same timer again to wait for the end.
        /// </summary>
        public void OnStartEvent()
        {
            UpdateEanbleEvent();
            UpdateRequestWindow();
            RsUIPanelFieldBalloon.Get.SettingHottimeEventBalloon(CDEditMode.Get.IsEditMode);

            EventTimer.InitTimer((EndTime - RsTimeSystem.UtcNow).TotalSeconds, OnEndEvent);
        }
        #endregion
    }
}
