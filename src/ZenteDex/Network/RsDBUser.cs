/*
 * Holds one user's game state as a set of section objects and coordinates them. The initByServer
 * constructor builds every section through MakeClass and then initializes them in a fixed order,
 * passing this user to the sections that take it. Clone copies the sections one by one.
 * UpdateUserInfo sends an eRsDBUpdate flag set to the sections. For DecoPoint, it clears the
 * Profile's deco calculation before the sections run and reads it back after them. The remaining
 * helpers count owned items, apply level-based ownership limits, route rewards, pick Home or Room
 * for a field key, and recompute a room's deco totals.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenteDex.GameData;
using Newtonsoft.Json;
using System.Net.Sockets;

/*
 * Class        RsDBUser  
 * Comment      사용자 투명클래스
 */

namespace ZenteDex.Network
{
    using System;

    /// <summary>
    /// The version 1 given here is read back by RsDBVersion.GetVersion through reflection.
    /// </summary>
    [VersionAttribute(1)]
    public class RsDBUser : RsDBVersion, System.ICloneable
    {
        public RsDBProfile      Profile;        // 유저 동산 전역 Profile
        public RsDBChar         Char;           // 캐릭터 정보
        public RsDBHome         Home;           // 동산
        /// <summary>
        /// Fields whose key Home.GetFieldType reports as Room type are looked up here rather than
        /// in Home.
        /// </summary>
        public RsDBRoom			Room;			// EarthWatch : 주방
        public RsDBInventory    Inventory;      // 인벤토리         
        public RsDBShopNpc      ShopNpc;        // 상점 Npc
        public RsDBRequest      Request;        // 주문의뢰
        public RsDBMarket       Market;         // 마켓
        public RsDBFriend       Friend;         // Friend
        public RsDBLevelInfo    LevelInfo;      // 유저 레벨 정보
        public RsDBLastGame     LastGame;       // 최신 접속 정보
        public RsDBPostBox      PostBox;        // 우편함
        public RsDBQuest        Quest;          // 미션,업적    
        public RsDBTimeline     Timeline;       // 타임라인
        public RsDBGFInfo       GFInfo;         
        public RsDBAchievement  Achievement;    // 업적
        public RsDBGameOption   GameOption;		// 게임 옵션.
        public RsDBTutorial     Tutorial;       // 튜토리얼
        public RsDBLoginBonus	LoginBonus;		// 출석 보상
        public RsDBLoginBonusMonthly LoginBonusMonthly;      // 월간 출석보상
        public RsDBCashPromotion CashPromotion; // 캐시 프로모션
        public RsDBInviteNPCFood InviteNPCFood;

        public RsDBPerfume      Perfume;		// 향수
        public RsDBPetHouse     PetHouse;     // 펫집
        public RsDBAvatarStorage AvatarStorage; // 아바타 창고



        /// <summary>
        /// Leaves every section null until something assigns them.
        /// </summary>
        public RsDBUser() {
        }

        /// <summary>
        /// starTreeID is passed only to Home.InitByServer. MakeClass has to run first because every
        /// later step dereferences a section field. Several sections receive this user as an
        /// argument, so they can reach sections initialized before them; keep the order when
        /// inserting steps.
        /// </summary>
        public RsDBUser(bool initByServer, string userid, int starTreeID)
        {
            // With initByServer false no section is created, so every section field stays null.
            if ( initByServer == true )    
            {
                // .. 멤버 클래스 생성        
                MakeClass(initByServer, userid);

                // .. 유저 기본 정보
                this.LevelInfo.UserLevel = RsNetGameData.Get.UserPreset.UserLevel;
                // Level and experience are seeded from the UserPreset game data before any
                // section's InitByServer runs.
                this.LevelInfo.UserExp = RsNetGameData.Get.UserPreset.UserExp; 

                // .. 유저 정보
                this.Profile.InitByServer(userid);
                
                // .. 캐릭터 장착 정보
                this.Char.InitByServer(userid);

                // .. 인벤토리 클래스         
                this.Inventory.InitByServer(userid, this);

                // .. 주문 의뢰 (Npc, Friend, Master Npc)
                this.Request.InitByServer(userid, this);

                // .. 마켓
                this.Market.InitByServer(userid, this);                

                // .. 프렌드
                this.Friend.InitByServer(userid, this);                

                // .. 동산 정보
                this.Home.InitByServer(userid, this, starTreeID);             
                
                // 아바타 창고
                this.AvatarStorage.InitByServer(userid, this);
                // .. 미션
                this.Quest.InitByServer(this);     

                // GoodFeeling
                this.GFInfo.InitByServer();

                // .. 업적
                this.Achievement.InitByServer(this);

                // 게임 옵션
                this.GameOption.Init(this);

                Tutorial.Init();
            }
        }

        public object Clone()
        {
            // MemberwiseClone copies every field as it stands. The assignments below replace each
            // listed section with the result of that section's own Clone.
            RsDBUser dbUser = (RsDBUser)base.MemberwiseClone();

            // The sections from here through Tutorial are cloned without a null check, so they
            // must be set before Clone is called.
            dbUser.Profile          = (RsDBProfile)Profile.Clone();
            dbUser.Char             = (RsDBChar)Char.Clone();
            dbUser.Home             = (RsDBHome)Home.Clone();
            dbUser.Inventory        = (RsDBInventory)Inventory.Clone();
            dbUser.ShopNpc          = (RsDBShopNpc)ShopNpc.Clone();
            dbUser.Request          = (RsDBRequest)Request.Clone();
            dbUser.Market           = (RsDBMarket)Market.Clone();
            dbUser.Friend           = (RsDBFriend)Friend.Clone();
            dbUser.LevelInfo        = (RsDBLevelInfo)LevelInfo.Clone();
            dbUser.LastGame         = (RsDBLastGame)LastGame.Clone();
            dbUser.PostBox          = (RsDBPostBox)PostBox.Clone();
            dbUser.Quest            = (RsDBQuest)Quest.Clone();
            dbUser.GFInfo           = (RsDBGFInfo)GFInfo.Clone();
            dbUser.Achievement      = (RsDBAchievement)Achievement.Clone();
            dbUser.GameOption       = (RsDBGameOption)GameOption.Clone();
            dbUser.Tutorial         = (RsDBTutorial)Tutorial.Clone();
            // From here on, a null section is replaced by a fresh empty instance instead of being
            // copied, so the clone has all of these set even when the source does not.
            dbUser.LoginBonus       = LoginBonus == null ? new RsDBLoginBonus() : (RsDBLoginBonus)LoginBonus.Clone();
            dbUser.LoginBonusMonthly= LoginBonusMonthly == null ? new RsDBLoginBonusMonthly() : (RsDBLoginBonusMonthly)LoginBonusMonthly.Clone();
            dbUser.CashPromotion    = CashPromotion == null ? new RsDBCashPromotion() : (RsDBCashPromotion)CashPromotion.Clone();
            dbUser.InviteNPCFood    = InviteNPCFood == null ? new RsDBInviteNPCFood() : (RsDBInviteNPCFood)InviteNPCFood.Clone();
            dbUser.Room             = Room == null ? new RsDBRoom() : (RsDBRoom)Room.Clone();
            dbUser.Perfume          = Perfume == null ? new RsDBPerfume() : (RsDBPerfume)Perfume.Clone();
            dbUser.PetHouse         = PetHouse == null ? new RsDBPetHouse() : (RsDBPetHouse)PetHouse.Clone();
            dbUser.AvatarStorage    = AvatarStorage == null ? new RsDBAvatarStorage() : (RsDBAvatarStorage)AvatarStorage.Clone();

            return dbUser;
        }

        /// <summary>
        /// Creates a new empty instance for each section listed, overwriting any existing ones.
        /// </summary>
        private void MakeClass(bool initByServer, string userid)
        {
            this.Profile        = new RsDBProfile(); 
            this.Char           = new RsDBChar();
            this.Home           = new RsDBHome();            
            this.Inventory      = new RsDBInventory();            
            this.ShopNpc        = new RsDBShopNpc();            
            this.Request        = new RsDBRequest();            
            this.Market         = new RsDBMarket();            
            this.Friend         = new RsDBFriend();            
            this.LevelInfo      = new RsDBLevelInfo();
            this.LastGame       = new RsDBLastGame();
            this.PostBox        = new RsDBPostBox();
            this.Quest          = new RsDBQuest();
            this.GFInfo         = new RsDBGFInfo();
            this.Achievement    = new RsDBAchievement();
            this.GameOption     = new RsDBGameOption();
            this.Tutorial       = new RsDBTutorial();
            this.LoginBonus     = new RsDBLoginBonus();
            this.LoginBonusMonthly   = new RsDBLoginBonusMonthly();
            this.CashPromotion  = new RsDBCashPromotion();
            this.InviteNPCFood  = new RsDBInviteNPCFood();
            this.Room           = new RsDBRoom();
            this.Perfume        = new RsDBPerfume();
            this.PetHouse       = new RsDBPetHouse();
            this.AvatarStorage  = new RsDBAvatarStorage();
        }

        /// <summary>
        /// Home clears its changes through its own method, while Inventory's ModifiedInfo is set to
        /// null directly; other sections are left as they are.
        /// </summary>
        public void ClearModifiedInfo()
        {
            if ( Home != null )
            {
                Home.ClearModifiedInfo();
            }

            if( Inventory != null )
            {
                Inventory.ModifiedInfo = null;
            }
        }

        /// <summary>
        /// 상황에 따른 유저 정보 수정
        /// </summary>
        public bool UpdateUserInfo(eRsDBUpdate updateKind, bool IsMyUserData = true)
        {
            // Set when any section reports a change, when the applied deco point changes, when
            // request items change, or when the login time is stamped.
            bool isChanged = false;

            // The Profile's deco calculation is cleared before the sections run. Whatever they add
            // to the Profile during their updates then accumulates from the cleared state before
            // it is read below.
            if ((updateKind & eRsDBUpdate.DecoPoint) == eRsDBUpdate.DecoPoint)
            {
                if (Profile != null)
                    Profile.ClearCalculateDecoPoint();
            }

            // Char, Home, Perfume and PetHouse each get the same flags and this user; null
            // sections are skipped, and a true from any of them marks the result changed.
            if (Char != null)
            {
                if (Char.UpdateUserInfo(updateKind, this) == true)
                    isChanged = true;
            }

            if (Home != null)
            {
                if (Home.UpdateUserInfo(updateKind, this) == true)
                    isChanged = true;
            }

            if (Perfume != null)
            {
                if (Perfume.UpdateUserInfo(updateKind, this) == true)
                    isChanged = true;
            }

            if (PetHouse != null)
            {
                if (PetHouse.UpdateUserInfo(updateKind, this) == true)
                    isChanged = true;
            }

            // Runs after the section updates so values they added to the Profile, such as
            // RsDBZone's placeable tile counts, are included. The four ref values start at zero,
            // GetCalculateDecoPoint fills them, and ApplyDecoPoint reports whether anything
            // changed.
            if (Profile != null &&
                (updateKind & eRsDBUpdate.DecoPoint) == eRsDBUpdate.DecoPoint)
            {
                int totalDicoPoint = 0;
                int limitDicoPoint = 0;
                int totalTileCount = 0;
                float upRate = 0;
                Profile.GetCalculateDecoPoint(this, ref totalDicoPoint, ref limitDicoPoint, ref totalTileCount, ref upRate);
                if (Profile.ApplyDecoPoint(totalDicoPoint, limitDicoPoint, totalTileCount, upRate) == true)
                    isChanged = true;
            }

            // .. 나의 의뢰 리스트 정보 갱신
            if (IsMyUserData == true && Request != null && (updateKind & eRsDBUpdate.RequestList) == eRsDBUpdate.RequestList)
            {
                // Only checked for the user's own data, using RsNetwork.Get.UserID as the user id.
                if (this.Request.CheckRequestItems(RsNetwork.Get.UserID, this, true) == true)
                    isChanged = true;
            }

            //나의 데이터인 경우에만 로그인 시간 갱신
            if (IsMyUserData == true && Profile != null && (updateKind & eRsDBUpdate.UpdateLoginTime) == eRsDBUpdate.UpdateLoginTime)
            {
                // Stamping the time always counts as a change.
                Profile.LastPlayTime = RsTimeSystem.UtcNow;
                isChanged = true;
            }

            return isChanged;
        }

        /// <summary>
        /// Sums ItemStackCount over both the stackable and unique inventory dictionaries for
        /// matching Item_ID. Unless IsOnlyInventory is set, PLACEITEM and CLOTHITEM items also add
        /// one per placed object in each Home field; only Home.FieldDic is walked. Example: stacks
        /// of 3 and 2 plus one placed copy give 6.
        /// </summary>
        public int GetItemCurrentCount(int ItemId, bool IsOnlyInventory = false)
        {
            int ItemCount = 0;
            foreach (KeyValuePair<int, RsDBItem> pair in Inventory.InventoryItemDict)
            {
                if (pair.Value.Item_ID == ItemId)
                    ItemCount += pair.Value.ItemStackCount;
            }
            foreach (KeyValuePair<long, RsDBUniqItem> pair in Inventory.InventoryUniqItemDict)
            {
                if (pair.Value.Item_ID == ItemId)
                    ItemCount += pair.Value.ItemStackCount;
            }
            if (!IsOnlyInventory)
            {
                DBC_ItemData ItemData = DBC_ItemData.GetData(ItemId);
                // An item id with no DBC_ItemData entry skips the placed count, leaving only the
                // inventory sum.
                if ( ItemData != null)
                {
                    if (ItemData.ItemType == Ref_ItemType.PLACEITEM || ItemData.ItemType == Ref_ItemType.CLOTHITEM)
                    {
                        var enumerator = Home.FieldDic.GetEnumerator();
                        while (enumerator.MoveNext())
                        {
                            RsDBField field = enumerator.Current.Value;
                            if (field != null)
                            {
                                ItemCount += field.GetFieldObjectsByItemId(ItemId).Count;
                            }
                        }
                    }
                }
            }
            return ItemCount;
        }
        /// <summary>
        /// The level comes from RsGlobalUserMgr.Get.MyData, not from this instance.
        /// LimitCntLevelArray is walked in order, taking the count paired with each threshold the
        /// level reaches, and stops at the first threshold above it. Example: levels [1,10,20],
        /// counts [5,8,12], level 15 gives 8. LimitCntArray must be at least as long as the level
        /// array.
        /// </summary>
        public int GetItemLimitCount(int[] LimitCntLevelArray, int[] LimitCntArray)
        {
            int userLevel = RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel;
            int limitCnt = 0;
            for (int i = 0; i < LimitCntLevelArray.Length; i++)
            {
                if (userLevel < LimitCntLevelArray[i])
                    break;
                limitCnt = LimitCntArray[i];
            }
            // When no count was picked, or the picked count is 0, the last entry is used; with the
            // example arrays a level of 0 gives 12. Empty arrays return 0.
            if (limitCnt == 0 && LimitCntArray.Length > 0)
                limitCnt = LimitCntArray[LimitCntArray.Length - 1];
            return limitCnt;
        }
        /// <summary>
        /// An unknown item is refused and an item without IsLimit is always allowed. Otherwise the
        /// current count, including placed copies, plus AddCount must not exceed the limit.
        /// Example: limit 8 and 6 owned allows adding 2 but not 3.
        /// </summary>
        public bool IsEnoughLimitCount(int ItemId, int AddCount)
        {
            DBC_ItemData ItemData = DBC_ItemData.GetData(ItemId);
            if (ItemData == null)
                return false;
            if (!ItemData.IsLimit)
                return true;

            int limitCnt = GetItemLimitCount(ItemData.LimitCntLevelArray, ItemData.LimitCntArray);
            int curCnt = GetItemCurrentCount(ItemId);
            if (curCnt + AddCount > limitCnt)
                return false;
            return true;
        }
        /// <summary>
        /// Reward types not listed leave the user unchanged; NpcId is used only for GOODFEELING.
        /// </summary>
        public void GetRewardValue(ResLevelUpInfo levelUpInfo, Ref_RewardType RewardType, int Value, int NpcId = 0)
        {
            switch (RewardType)
            {
                case Ref_RewardType.EXP:
                    // Home is passed by ref, so AddUserExp can replace the Home reference held by
                    // this user.
                    LevelInfo.AddUserExp(Value, ref Home, levelUpInfo);
                    break;
                case Ref_RewardType.GOLD:
                    Profile.AddGold(Value);
                    break;
                case Ref_RewardType.HEART:
                    Profile.AddHeart(Value);
                    break;
                case Ref_RewardType.CASH:
                    Profile.AddCashfree(Value);
                    break;
                case Ref_RewardType.GOODFEELING:
                    GFInfo.AddGFExp(NpcId, Value);
                    break;
            }
        }

        /// <summary>
        /// Home.GetFieldType decides which container owns the key: Room-type keys are looked up in
        /// Room, and every other type in Home.
        /// </summary>
        public RsDBField GetFieldByUniqueKey(int uniqueKey)
        {
            Type_FieldType itemPlacePosType = Home.GetFieldType(uniqueKey);
            RsDBField dbField = null;

            if (itemPlacePosType == Type_FieldType.Room)
                Room.GetFieldByUniqueKey(uniqueKey, out dbField);
            else
                Home.GetFieldByUniqueKey(uniqueKey, out dbField);

            return dbField;
        }

        /// <summary>
        /// 캐릭터와 향수에 부여된 버프 더해서 알려주는 함수
        /// </summary>
        public int GetBuffValue(Ref_BuffDesc buffDesc)
        {
            // Both Char and Perfume must be set; the result is the plain sum of the buff values
            // the two of them give for buffDesc.
            return Char.GetBuffValue(buffDesc) + Perfume.GetBuffValue(buffDesc);
        }

        /// <summary>
        /// 이지왓치에서 아이템 배치 변경시에 꾸미기수치 다시 계산함.
        /// </summary>
        public void UpdateRoomDeco(RsDBField dbField, RsDBRoomInfo dbRoominfo)
        {
            // Only a Room-type room info is recomputed; anything else, or a null argument, leaves
            // the stored totals untouched.
            if (dbRoominfo == null || dbField == null)
                return;

            if (dbRoominfo.FieldType != Type_FieldType.Room)
                return;

            dbRoominfo.m_TotalDeco = 0;
            dbRoominfo.m_LimitedDeco = 0;
            dbRoominfo.m_UseTileCount = 0;

            var zoneEnumerator = dbField.FieldObjectDic.GetEnumerator();
            while (zoneEnumerator.MoveNext())
            {
                RsDBFieldObject fieldObject = zoneEnumerator.Current.Value;

                // An object counts only when its Zone_UniqueKey is a key of OpenZoneGroupIds; each
                // counted object adds its DecoPoint and its DecoPanaltyTileCnt.
                if(dbRoominfo.OpenZoneGroupIds.ContainsKey(fieldObject.Zone_UniqueKey))
                {
                    dbRoominfo.m_TotalDeco += fieldObject.ItemData.DecoPoint;
                    dbRoominfo.m_UseTileCount += fieldObject.ItemData.DecoPanaltyTileCnt;
                }
            }

            // m_Level is 1-based here, so level 1 reads index 0 of the per-level maximum list.
            int limitDeco = dbRoominfo.FieldData.MaxDecoPointEachLevelListArray[dbRoominfo.m_Level - 1];

            // The limited value is the smaller of the total and the level cap: with a cap of 300,
            // a total of 350 stores 300 and a total of 200 stores 200.
            if (limitDeco < dbRoominfo.m_TotalDeco)
                dbRoominfo.m_LimitedDeco = limitDeco;
            else
                dbRoominfo.m_LimitedDeco = dbRoominfo.m_TotalDeco;
        }
    }
}
