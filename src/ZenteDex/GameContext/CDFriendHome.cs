/*
 * Holds the data shown while visiting another player's home: profile, character, home, level and
 * market sub-contexts, plus the visitee's market sales and pending requests. SetByDB fills these
 * either from separate DB records or from a single visit response. The response path sets Profile
 * first because the character, sale and request steps read Profile.UserID. The sale and request
 * lists are then updated piece by piece through the Update and Remove methods. Several members
 * branch on RsNetwork.Kind, using the Valrinor sale and request collections on that network and
 * the FriendRequests buckets elsewhere.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using ZenteDex.GameData;
using ZenteDex.Network;

namespace ZenteDex.GameContext
{
    #region [친구방 컨텍스트]

    public class CDFriendHome : EZData.Context
    {
        #region [정보 변수]
        /// <summary>
        /// Set to true by either SetByDB overload; nothing in this class clears it.
        /// </summary>
        public bool IsInit;
        public CDProfile Profile;
        public CDChar Char;
        public CDHome Home;
        public CDLevelInfo LevelInfo;
        public CDMarket Market;
        public RsFriendInfo VisitFriendInfo;
        /// <summary>
        /// Maximum market slots of the visitee, taken from the market expand table in
        /// SetValrinorFriendSales; it is 0 when no table row matches.
        /// </summary>
        public int SignUpMaxSlotCount;
        #endregion

        #region [FriendRequest]
        /// <summary>
        /// SetFriendRequest creates only the eRequestType.Friend bucket, so other request types
        /// have no entry.
        /// </summary>
        public Dictionary<eRequestType, Dictionary<long, CDRequestItem>> FriendRequests = new Dictionary<eRequestType, Dictionary<long, CDRequestItem>>();
        #endregion

        #region [Valrinor 정보 변수]
        public List<UserMarketSale> ValrinorFriendSales = new List<UserMarketSale>();

        /// <summary>
        /// Keyed by request id; when several requests share an id, the first one is kept.
        /// </summary>
        public Dictionary<string, CDRequestItem> ValrinorFriendRequests = new Dictionary<string, CDRequestItem>();
        #endregion
        // ====================================================

        #region [생성자]
        public CDFriendHome()
        {
            // 정보 초기화
            Profile = new CDProfile();
            Char = new CDChar();
            Home = new CDHome();
            LevelInfo = new CDLevelInfo();
            Market = new CDMarket();

        }
        #endregion
        // ====================================================

        #region [정보DB 적용]
        public void SetByDB(RsDBProfile dbProfie, RsDBChar dbChar, RsDBHome dbHome, RsDBLevelInfo dbLevelInfo, RsDBMarket dbMarket)
        {
            IsInit = true;
            Profile.SetByDB(dbProfie);
            Char.SetByDB(dbChar);
            Home.SetByDB(dbHome);
            LevelInfo.SetByDB(dbLevelInfo);
            Market.SetByDB(dbMarket);
        }

        public void SetByDB(VisitToOtherHomeRes res)
        {
            IsInit = true;
            // The full profile takes precedence over the brief one; when both are null, Profile
            // keeps whatever it held before.
            if (res.info.profile != null)
            {
                Profile.SetByDB(res.info.profile);
            }
            else if (res.info.briefProfile != null)
            {
                Profile.SetByDB(res.info.briefProfile);
            }

            // Players whose id starts with "npc." get a character built from the id alone instead
            // of from profile and equipment data.
            if (Profile.UserID.StartsWith("npc."))
            {
                Char.SetByNpcPlayerID(Profile.UserID);
            }
            else
            {
                Char.SetByDB(res.info.profile, res.equipments);
            }
            Home.SetByDB(res.userFieldData, null);
            // The level is read from briefProfile, or from the full profile when there is none.
            UserBriefProfile levelProfile = res.info.briefProfile ?? res.info.profile;
            if (levelProfile != null)
                LevelInfo.UserLevel = levelProfile.level;

            // visiteeMarketId selects the market expand row that sets the slot limit.
            SetValrinorFriendSales(res.sales, res.visiteeMarketId);
            // Must run after the profile step above, since the request list is keyed to
            // Profile.UserID.
            SetValrinorFriendRequest(Profile.UserID, res.playerRequests);
        }
        #endregion
        // ====================================================

        #region [ValrinorFriendSale]
        public bool IsExistSale
        {
            get
            {
                if (ValrinorFriendSales != null)
                {
                    for (int i = 0; i < ValrinorFriendSales.Count; ++i)
                    {
                        UserMarketSale sale = ValrinorFriendSales[i];
                        // True as soon as any sale has state 1; an empty or null list gives false.
                        if (sale.state == 1)
                            return true;
                    }
                }

                return false;
            }
        }

        public int GetEmptyMyMarketSlot()
        {
            // Example: a limit of 6 with 4 sales leaves 2 free slots, while 7 sales would give -1,
            // which Mathf.Max clamps to 0. Other networks always report 0.
            if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
                return Mathf.Max(SignUpMaxSlotCount - (ValrinorFriendSales != null ? ValrinorFriendSales.Count : 0), 0); // 플레이어 친구의 빈슬롯 수.            

            return 0;
        }

        public void SetValrinorFriendSales(List<UserMarketSale> sales, int CurrentMarketExpandId = 0)
        {
            // The slot limit and the list are reset first, so a missing table row or null sales
            // leave 0 slots and no sales. Clear acts on the list held before this call; the new
            // list is then stored by reference, so later edits here change the caller's list
            // object.
            this.SignUpMaxSlotCount = 0;
            ValrinorFriendSales.Clear();
            if (sales != null)
            {
                ValrinorFriendSales = sales;
            }

            // With the default id 0 and no matching row, SignUpMaxSlotCount stays 0.
            DBC_MarketExpandData expandData = DBC_MarketExpandData.GetData(CurrentMarketExpandId);
            if (expandData != null)
            {
                SignUpMaxSlotCount = expandData.MaxCnt;
            }
        }

        public void UpdateBuySale(UserMarketSale updateSale)
        {
            if (updateSale == null)
                return;

            UserMarketSale currentSale = null;

            // 작업용 리스트 추가에 대비하여 리스트를 반복문으로 돌려야합니다.
            for (int i = 0; i < ValrinorFriendSales.Count; ++i)
            {
                UserMarketSale sale = ValrinorFriendSales[i];

                // Matching is by saleId, and only the first match is replaced.
                if (updateSale.saleId == sale.saleId)
                {
                    currentSale = sale;
                    break;
                }
            }

            if (currentSale != null)
            {
                // The replacement is appended, so an updated sale moves to the end of the list; a
                // sale with an unknown saleId is simply added.
                ValrinorFriendSales.Remove(currentSale);
            }

            ValrinorFriendSales.Add(updateSale);
        }

        public void UpdateBuySaleById(string saleId)
        {
            for (int i = 0; i < ValrinorFriendSales.Count; ++i)
            {
                UserMarketSale sale = ValrinorFriendSales[i];

                if (saleId == sale.saleId)
                {
                    // Marks the first sale with this id as state 2 in place; an unknown id changes
                    // nothing.
                    sale.state = 2;
                    break;
                }
            }
        }
        #endregion

        #region [ValrinorFriendRequest]
        /// <summary>
        /// 지니 친구 Request 리스트 세팅.
        /// </summary>
        /// <param name="playerId"></param>
        /// <param name="playerRequests"></param>
        public void SetValrinorFriendRequest(string playerId, List<UserPlayerRequest> playerRequests)
        {
            // A null list returns before clearing, so the previous requests stay; an unknown
            // friend returns after clearing, leaving none.
            if (playerRequests == null)
                return;

            this.ValrinorFriendRequests.Clear();

            ValrinorFriendInfo friend = CDFriend.Get.GetValrinorFriendInfo(playerId);
            if (friend == null)
                return;

            for (int i = 0; i < playerRequests.Count; ++i)
            {
                UserPlayerRequest request = playerRequests[i];

                if (request == null)
                    continue;

                // Each entry is tied to the friend's info and marked as placed in the room.
                CDRequestItem vo = new CDRequestItem(request, eRequestType.Friend, friend, eRequestPlaceType.Room);
                if (!ValrinorFriendRequests.ContainsKey(request.id))
                {
                    ValrinorFriendRequests.Add(request.id, vo);
                }
            }
        }

        /// <summary>
        /// 친구 Request 제거.
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public bool RemoveValrinorFriendRequest(UserPlayerRequest request)
        {
            if (request == null)
                return false;

            // Dictionary.Remove returns false when the id is not present.
            return ValrinorFriendRequests.Remove(request.id);
        }

        #endregion

        #region [Request Item]
        public string Friend_UserId
        {
            get
            {
                // When both are set, the visit friend info wins over the profile id.
                if (VisitFriendInfo != null)
                    return VisitFriendInfo.UserId;
                else if (Profile != null)
                    return Profile.UserID;
                return null;
            }
        }

        public bool IsFriend
        {
            get
            {
                if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
                {
                    // On the Valrinor network, friendship is looked up by profile ID and
                    // VisitFriendInfo is ignored; this assumes Profile is not null.
                    return CDFriend.Get.IsValrinorFriend(Profile.UserID);
                }
                else
                {
                    // Off the Valrinor network, the visit info's own IsFriend flag is used first;
                    // the friend list is consulted by profile id only when that info is missing.
                    if (VisitFriendInfo != null)
                        return VisitFriendInfo.IsFriend;
                    else if (this.Profile != null)
                        return CDFriend.Get.IsFriend(this.Profile.UserID);
                    return false;
                }
            }
        }

        /// <summary>
        /// 친구 리퀘스트 리스트 세팅.
        /// </summary>
        /// <param name="visitFriendInfo"></param>
        /// <param name="friendRequests"></param>
        public void SetFriendRequest(RsFriendInfo visitFriendInfo, Dictionary<long, RsDBRequestItem> friendRequests)
        {
            // Without a profile nothing is changed, not even VisitFriendInfo.
            if (Profile == null)
                return;

            string Userid = Profile.UserID;

            VisitFriendInfo = visitFriendInfo;
            // The whole dictionary is rebuilt on each call, leaving exactly one empty Friend
            // bucket before it is filled.
            FriendRequests.Clear();
            FriendRequests.Add(eRequestType.Friend, new Dictionary<long, CDRequestItem>());
            if (friendRequests != null)
            {
                foreach (KeyValuePair<long, RsDBRequestItem> pair in friendRequests)
                {
                    CDRequestItem dbvo = new CDRequestItem(Userid, pair.Key, eRequestType.Friend, pair.Value.RequestState, pair.Value.ItemId, pair.Value.ItemCount, pair.Value.RewardValue, pair.Value.CommissionValue, pair.Value.WaitEndTime);
                    // Each item is linked to the visit info passed in this same call.
                    dbvo.SetFriendInfo(VisitFriendInfo);
                    FriendRequests[eRequestType.Friend].Add(pair.Key, dbvo);
                }
            }
        }

        /// <summary>
        /// 친구 Request 제거.
        /// </summary>
        /// <param name="UniqueKey"></param>
        /// <returns></returns>
        public bool RemoveRequestItem(long UniqueKey)
        {
            // Only the Friend bucket is searched; true means an item was actually removed.
            if (FriendRequests != null && FriendRequests.ContainsKey(eRequestType.Friend))
            {
                if (FriendRequests[eRequestType.Friend].ContainsKey(UniqueKey))
                {
                    FriendRequests[eRequestType.Friend].Remove(UniqueKey);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 레벨업이벤트에서 갯수 체크용
        /// </summary>
        /// <returns></returns>
        public bool IsRemainRequestItem()
        {
            // On the Valrinor network the Valrinor requests are counted; otherwise the Friend
            // bucket is consulted.
            if (RsNetwork.Kind == eRsNetworkKind.Valrinor && ValrinorFriendRequests != null)
            {
                // Because ValrinorFriendRequests starts as an empty dictionary, on the Valrinor
                // network the Friend bucket is not consulted even when the Valrinor count is zero.
                return ValrinorFriendRequests.Count > 0 ? true : false;
            }
            else if (FriendRequests != null && FriendRequests.ContainsKey(eRequestType.Friend))
            {
                return FriendRequests[eRequestType.Friend].Count > 0 ? true : false;
            }

            return false;
        }
        #endregion

    }
    #endregion
}
