/*
 * Converts the client's CD* game models into the network User* value objects. The two ref entry
 * points create any missing object or container and empty the ones they refill. They then hand
 * each part to a narrower FromCD overload. Those overloads copy fields one by one, turn DateTime
 * values into Unix timestamps through RsUtil, and flatten the home's field, zone and field-object
 * dictionaries into lists. A null collection passed to a list or dictionary overload is skipped
 * rather than created.
 */
using ZenteDex.GameContext;
using ZenteDex.Network;
using System;
using System.Collections;
using System.Collections.Generic;

public static class RsNetEntity
{
    #region FromCD
    /// <summary>
    /// Fills a possibly reused UserInfo from cdUser; if userInfo is null, the caller's variable
    /// receives a new one. Stack items, dressroom items and NPC good-feel entries are cleared
    /// first. Quests and equipped dressroom items are only created when missing and keep any old
    /// contents. None of those last three collections is filled here.
    /// </summary>
    public static void FromCD(ref UserInfo userInfo, CDUser cdUser)
    {
        if (userInfo == null) userInfo = new UserInfo();
        if (userInfo.profile == null) userInfo.profile = new UserProfile();
        if (userInfo.gameData == null) userInfo.gameData = new UserGameData();
        // Clearing matters here because the fill below adds to the count of an Item_ID already
        // present. A reused dictionary would otherwise carry old counts forward.
        if (userInfo.stackItemInventory == null) userInfo.stackItemInventory = new Dictionary<int, UserStackItem>();
        else userInfo.stackItemInventory.Clear();

        if (userInfo.dressroomItems == null) userInfo.dressroomItems = new Dictionary<long, UserDressroomItem>();
        else userInfo.dressroomItems.Clear();

        if (userInfo.npcGoodFeelExps == null) userInfo.npcGoodFeelExps = new Dictionary<int, UserGFInfo>();
        else userInfo.npcGoodFeelExps.Clear();

        if (userInfo.quests == null) userInfo.quests = new Dictionary<int, UserQuest>();

        if (userInfo.equipedDressroomItems == null) userInfo.equipedDressroomItems = new Dictionary<long, UserDressroomItem>();

        // A new DecoInfo is made on every call, so no earlier values remain before it is passed to
        // the deco point and penalty calculations.
        userInfo.decoInfo = new DecoInfo();
        cdUser.GetCalculateDecoPoint(0, userInfo.decoInfo, null, null);
        cdUser.GetCalculateDecoPenalty(0, userInfo.decoInfo, null, null);

        FromCD(userInfo.profile, cdUser.Profile, cdUser.LevelInfo, cdUser.Char);
        FromCD(userInfo.gameData, cdUser.Profile, cdUser.LevelInfo, cdUser.Inventory, cdUser.Tutorial);
        FromCD(userInfo.stackItemInventory, cdUser.Inventory);
        FromCD(userInfo.dressroomItems, cdUser.Inventory);
    }

    /// <summary>
    /// The same pattern applies here: all three lists end up non-null and empty, so the flattening
    /// call below fills each of them.
    /// </summary>
    public static void FromCD(ref UserFieldData userFieldData, CDUser cdUser)
    {
        if (userFieldData == null)
            userFieldData = new UserFieldData();

        if (userFieldData.fields == null) userFieldData.fields = new List<UserField>();
        else userFieldData.fields.Clear();

        if (userFieldData.zones == null) userFieldData.zones = new List<UserZone>();
        else userFieldData.zones.Clear();

        if (userFieldData.myhomeFieldObjects == null) userFieldData.myhomeFieldObjects = new List<UserFieldObject>();
        else userFieldData.myhomeFieldObjects.Clear();

        userFieldData.playerId = cdUser.Profile.UserID;
        FromCD(userFieldData.fields, userFieldData.zones, userFieldData.myhomeFieldObjects, cdUser.Home);
    }

    public static void FromCD(UserProfile userProfile, CDProfile cdProfile, CDLevelInfo cdLevel, CDChar cdChar)
    {
        userProfile.playerId = cdProfile.UserID;
        userProfile.nickname = cdProfile.NickName;
        userProfile.level = cdLevel.UserLevel;
        userProfile.todayWord = cdProfile.TodayMessage;
        userProfile.profileUrl = cdProfile.ProfileUrl;
        userProfile.profile2Url = cdProfile.Profile2Url;
        userProfile.profile3Url = cdProfile.Profile3Url;
        userProfile.profile4Url = cdProfile.Profile4Url;
        userProfile.profile5Url = cdProfile.Profile5Url;
        userProfile.characterId = cdChar.Char_ID;
        userProfile.eyeColorId = cdChar.EyeColorDataID;
        userProfile.hairSkinId = cdChar.HairSkinDataID;
        userProfile.hairColorId = cdChar.HairColorDataID;
        userProfile.clothSkinId = cdChar.ClothSkinDataID;
        userProfile.bodyColorId = cdChar.BodyColorDataID;
        userProfile.faceSkinId = cdChar.FaceSkinDataID;
        userProfile.starTree = cdProfile.StarTreeID;
        userProfile.gender = cdProfile.Gender;
        // Birthday and last play time are sent as Unix timestamps.
        userProfile.birthday = RsUtil.DateTimeToUnixTimeStamp(cdProfile.Birthday);
        userProfile.titleId = cdProfile.TitleID;
        userProfile.lastLoginTime = RsUtil.DateTimeToUnixTimeStamp(cdProfile.LastPlayTime);
    }

    public static void FromCD(UserGameData userGameData, CDProfile cdProfile, CDLevelInfo cdLevel, CDInventory cdInventory, CDTutorial cdTutorial)
    {
        userGameData.playerId = cdProfile.UserID;
        userGameData.level = cdLevel.UserLevel;
        userGameData.exp = cdLevel.UserExp;
        userGameData.gold = cdProfile.Gold;
        userGameData.heart = cdProfile.Heart;
        userGameData.cashFree = cdProfile.Cash_Free;
        userGameData.cashPay = cdProfile.Cash_Pay;
        userGameData.inventoryId = cdInventory.InventorySlotExpandID;
        userGameData.dressroomId = cdInventory.DressRoomExpandDataID;
        // The market expansion id is read from the global CDMarket instance, not from cdUser.
        userGameData.userMarketId = CDMarket.Get.CurrentMarketExpandId;
        userGameData.foodCount = cdProfile.TodayFoodCount;
        userGameData.heartCount = cdProfile.TodayHeartCount;
        userGameData.dailyResetTime = cdProfile.dailyResetTime;

        // Tutorial progress is packed as 2 when every tutorial is done, 1 when only the main room
        // tutorial is done, and 0 otherwise. The all-complete flag is checked first, so it wins
        // regardless of the main room flag.
        if (cdTutorial.isCompletedAllTutorial)
            userGameData.completedAllTutorial = 2;
        else
        {
            if (cdTutorial.isTutorialComplete_MainRoom)
                userGameData.completedAllTutorial = 1;
            else
                userGameData.completedAllTutorial = 0;
        }
    }

    /// <summary>
    /// Merges by Item_ID: the first entry creates the item with its count, and later entries with
    /// the same id add to it. Entries (7, 3) and (7, 2) give one item 7 with count 5.
    /// </summary>
    public static void FromCD(Dictionary<int, UserStackItem> inventoryItems, CDInventory cdInventory)
    {
        if (inventoryItems != null)
        {
            for (int i = 0; i < cdInventory.StackItemList.Count; ++i)
            {
                CDInventoryStackItem cdItem = cdInventory.StackItemList[i];
                UserStackItem userStackItem = null;
                if (inventoryItems.TryGetValue(cdItem.Item_ID, out userStackItem) == false)
                {
                    userStackItem = new UserStackItem();
                    FromCD(userStackItem, cdItem);
                    inventoryItems.Add(cdItem.Item_ID, userStackItem);
                }
                else
                    userStackItem.count += cdItem.Item_Count;
            }
        }
    }

    /// <summary>
    /// Entries are keyed by Item_UniqueKey through the indexer, so a repeated key overwrites the
    /// earlier entry instead of throwing.
    /// </summary>
    public static void FromCD(Dictionary<long, UserDressroomItem> dressroomItems, CDInventory cdInventory)
    {
        if (dressroomItems != null)
        {
            for (int i = 0; i < cdInventory.UniqueItemList.Count; ++i)
            {
                CDInventoryUniqItem cdUniqItem = cdInventory.UniqueItemList[i];

                UserDressroomItem userDressroomItem = new UserDressroomItem();
                FromCD(userDressroomItem, cdUniqItem);
                dressroomItems[userDressroomItem.id] = userDressroomItem;
            }
        }
    }

    public static void FromCD(UserStackItem userStackItem, CDInventoryStackItem cdItem)
    {
        userStackItem.itemId = cdItem.Item_ID;
        userStackItem.count = cdItem.Item_Count;
    }

    public static void FromCD(UserDressroomItem userDressroomItem, CDInventoryUniqItem cdUniqItem)
    {
        userDressroomItem.id = cdUniqItem.Item_UniqueKey;
        userDressroomItem.itemId = cdUniqItem.Item_ID;
        userDressroomItem.skinColorIdA = cdUniqItem.SkinColorIdA;
        userDressroomItem.skinColorIdB = cdUniqItem.SkinColorIdB;
    }

    /// <summary>
    /// Uses the same mapping as the unique inventory item overload, applied to an equipped item.
    /// </summary>
    public static void FromCD(UserDressroomItem userEquipItem, CDEquipItem cdEquipItem)
    {
        userEquipItem.id = cdEquipItem.Item_UniqueKey;
        userEquipItem.itemId = cdEquipItem.Item_ID;
        userEquipItem.skinColorIdA = cdEquipItem.SkinColorIdA;
        userEquipItem.skinColorIdB = cdEquipItem.SkinColorIdB;
    }

    /// <summary>
    /// For each field, adds one UserField, then all of that field's zones, then all of its field
    /// objects. Zones and objects from every field share one flat list each and are linked back
    /// only by the fieldSeq and zoneSeq they carry. For example, two fields with 3 and 1 zones give
    /// 2 fields and 4 zones. Order follows dictionary enumeration, which is not sorted here.
    /// </summary>
    public static void FromCD(List<UserField> fieldVOList, List<UserZone> zoneVOList, List<UserFieldObject> fieldObjectVOList, CDHome cdHome)
    {
        IDictionaryEnumerator fieldEnum = cdHome.FieldDic.GetEnumerator();
        while (fieldEnum.MoveNext())
        {
            CDField cdField = fieldEnum.Value as CDField;
            if (fieldVOList != null)
            {
                UserField userField = new UserField();
                FromCD(userField, cdField);
                fieldVOList.Add(userField);
            }

            if (zoneVOList != null)
            {
                IDictionaryEnumerator zoneEnum = cdField.ZoneDic.GetEnumerator();
                while (zoneEnum.MoveNext())
                {
                    CDZone cdZone = zoneEnum.Value as CDZone;
                    UserZone userZone = new UserZone();
                    FromCD(userZone, cdZone);
                    zoneVOList.Add(userZone);
                }
            }

            if (fieldObjectVOList != null)
            {
                IDictionaryEnumerator fieldObjectEnum = cdField.FieldObjectDic.GetEnumerator();
                while (fieldObjectEnum.MoveNext())
                {
                    CDFieldObject cdFieldObject = fieldObjectEnum.Value as CDFieldObject;
                    UserFieldObject userFieldObject = new UserFieldObject();
                    FromCD(userFieldObject, cdFieldObject);
                    fieldObjectVOList.Add(userFieldObject);
                }
            }
        }
    }

    public static void FromCD(UserField userField, CDField cdField)
    {
        userField.fieldId = cdField.Field_ID;
    }

    public static void FromCD(UserZone userZone, CDZone cdZone)
    {
        userZone.zoneId = cdZone.Zone_ID;
        userZone.zoneSeq = cdZone.Zone_UniqueKey;
        userZone.fieldSeq = cdZone.Field_UniqueKey;
        // A missing floor or wall skin is sent as item id 0.
        if (cdZone.Skin_Floor != null)
            userZone.floorSkinItemId = cdZone.Skin_Floor.Item_ID;
        else
            userZone.floorSkinItemId = 0;
        if (cdZone.Skin_Wall != null)
            userZone.wallSkinItemId = cdZone.Skin_Wall.Item_ID;
        else
            userZone.wallSkinItemId = 0;
    }

    public static void FromCD(UserFieldObject userFieldObject, CDFieldObject cdFieldObject)
    {
        userFieldObject.id = cdFieldObject.FieldObject_UniqueKey;
        userFieldObject.parentId = cdFieldObject.Parent_UniqueKey;
        userFieldObject.zoneSeq = cdFieldObject.Zone_UniqueKey;
        userFieldObject.itemId = cdFieldObject.Item_ID;
        userFieldObject.upgradeTime = RsUtil.DateTimeToUnixTimeStamp(cdFieldObject.UpgradeTime);
        userFieldObject.isFlip = cdFieldObject.isFlip;

        // Position is the object's base tile coordinate.
        userFieldObject.posX = cdFieldObject.baseTileCoord_X;
        userFieldObject.posY = cdFieldObject.baseTileCoord_Y;
        // With an active farm, seed and harvest times become Unix timestamps. The rare item lists
        // are rebuilt from RareItemDic as two index-aligned lists of ids and amounts, with keys
        // and values cast to int.
        if (cdFieldObject.CurrentFarm != null)
        {
            userFieldObject.farmingDataId = cdFieldObject.CurrentFarm.Farm_ID;
            userFieldObject.seedTime = RsUtil.DateTimeToUnixTimeStamp(cdFieldObject.CurrentFarm.StartTime);
            userFieldObject.harvestTime = RsUtil.DateTimeToUnixTimeStamp(cdFieldObject.CurrentFarm.CompleteTime);

            if (userFieldObject.gachaRareItemIdList == null) userFieldObject.gachaRareItemIdList = new List<int>();
            else userFieldObject.gachaRareItemIdList.Clear();
            if (userFieldObject.gachaRareItemAmountList == null) userFieldObject.gachaRareItemAmountList = new List<int>();
            else userFieldObject.gachaRareItemAmountList.Clear();

            IDictionaryEnumerator itemEnum = cdFieldObject.CurrentFarm.RareItemDic.GetEnumerator();
            while (itemEnum.MoveNext())
            {
                userFieldObject.gachaRareItemIdList.Add((int)itemEnum.Key);
                userFieldObject.gachaRareItemAmountList.Add((int)itemEnum.Value);
            }

            // Quest items are appended as paired ids and amounts, without the quest lists being
            // cleared first.
            itemEnum = cdFieldObject.CurrentFarm.QuestItemDic.GetEnumerator();
            while (itemEnum.MoveNext())
            {
                userFieldObject.questItemIdList.Add((int)itemEnum.Key);
                userFieldObject.questItemAmountList.Add((int)itemEnum.Value);
            }
        }
        else
        {
            // Without a farm, the farm id and both times are 0 and the rare item lists become
            // null. The quest item lists are left as they were.
            userFieldObject.farmingDataId = 0;
            userFieldObject.seedTime = 0;
            userFieldObject.harvestTime = 0;
            userFieldObject.gachaRareItemIdList = null;
            userFieldObject.gachaRareItemAmountList = null;
        }
    }

    /// <summary>
    /// Copies the same four currency values that the game data overload copies.
    /// </summary>
    public static void FromCD(UserMoney userMoney, CDProfile cdProfile)
    {
        userMoney.gold = cdProfile.Gold;
        userMoney.heart = cdProfile.Heart;
        userMoney.cashFree = cdProfile.Cash_Free;
        userMoney.cashPay = cdProfile.Cash_Pay;
    }
    #endregion
}
