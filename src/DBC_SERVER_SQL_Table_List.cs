/*
 * Hands a table manager one ".bytes" data file per game table under a given root folder, then has
 * each table type run its GetAll, and offers a separate pass that calls Clear on the same types.
 * RegisterAll is the entry point. It walks the table types in a fixed alphabetical order, passing
 * RsSqliteDBMgr.Instance each type's _QuotedTableName together with a path built from the root.
 * Only after the last of those calls does it invoke GetAll, which walks the same list again. Clear
 * and GetAll each cover the 129 types that RegisterAll passes to ResisterDBFile, plus
 * DBC_DataVersion, which appears only in those two lists. The class holds no state of its own.
 */
using ZenteDex.GameData;
using System.IO;

/// <summary>
/// Static and without fields, so nothing here records whether RegisterAll has run. The three lists
/// name the types in the same order. Adding a table therefore means adding a line at the same
/// position in each list: a ResisterDBFile call in RegisterAll, a Clear call and a GetAll call.
/// </summary>
public static class DBC_SERVER_SQL_Table_List
{
	/// <summary>
	/// path is the root folder, and every file is taken from its GameData subfolder. A null path
	/// makes the first Path.Combine throw ArgumentNullException, so neither ResisterDBFile nor
	/// GetAll is called. Nothing here catches exceptions, so a throw from any single line stops the
	/// method there. Later types are then not passed to ResisterDBFile, and GetAll is never
	/// reached.
	/// </summary>
	public static void RegisterAll(string path)
	{
		// Each line follows one pattern: the type's _QuotedTableName is paired with "GameData/",
		// then the type name without its "DBC_" prefix, then ".bytes". Path.Combine adds a
		// separator only when path does not already end with one. So "/srv/game" and "/srv/game/"
		// both give "/srv/game/GameData/AccPartType.bytes". On Windows, "C:\game" gives
		// "C:\game\GameData/AccPartType.bytes", mixing separators, which Windows file APIs accept.
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_AccPartType._QuotedTableName, Path.Combine(path, "GameData/AccPartType.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_AchieveInfoTable._QuotedTableName, Path.Combine(path, "GameData/AchieveInfoTable.bytes"));
		// AnimationLists comes before AnimChangeList because the list is sorted without regard to
		// case: "anima" sorts before "animc". An ordinal sort would put the capital C first and
		// swap them. A new table should follow the same case-insensitive order so the three lists
		// stay aligned.
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_AnimationLists._QuotedTableName, Path.Combine(path, "GameData/AnimationLists.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_AnimChangeList._QuotedTableName, Path.Combine(path, "GameData/AnimChangeList.bytes"));
		// RsSqliteDBMgr.Instance is read again on every line rather than held in a local. Each
		// call therefore goes to whatever object that property returns at that moment.
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_AvatarInventoryExpandData._QuotedTableName, Path.Combine(path, "GameData/AvatarInventoryExpandData.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_BalloonIconType._QuotedTableName, Path.Combine(path, "GameData/BalloonIconType.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_BookCollection._QuotedTableName, Path.Combine(path, "GameData/BookCollection.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_BookData._QuotedTableName, Path.Combine(path, "GameData/BookData.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_BoxData._QuotedTableName, Path.Combine(path, "GameData/BoxData.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_BuffData._QuotedTableName, Path.Combine(path, "GameData/BuffData.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_BuffDesc._QuotedTableName, Path.Combine(path, "GameData/BuffDesc.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_CashGoodsInfo._QuotedTableName, Path.Combine(path, "GameData/CashGoodsInfo.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_CashPromotion._QuotedTableName, Path.Combine(path, "GameData/CashPromotion.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_CharBodyColorSet._QuotedTableName, Path.Combine(path, "GameData/CharBodyColorSet.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_CharChangeData._QuotedTableName, Path.Combine(path, "GameData/CharChangeData.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_CharData._QuotedTableName, Path.Combine(path, "GameData/CharData.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_CharEyeColorSet._QuotedTableName, Path.Combine(path, "GameData/CharEyeColorSet.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_CharHairColorSet._QuotedTableName, Path.Combine(path, "GameData/CharHairColorSet.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_CharPartData._QuotedTableName, Path.Combine(path, "GameData/CharPartData.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_CmdResult._QuotedTableName, Path.Combine(path, "GameData/CmdResult.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_ColorListData._QuotedTableName, Path.Combine(path, "GameData/ColorListData.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_CraftingAnimData._QuotedTableName, Path.Combine(path, "GameData/CraftingAnimData.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_CraftingData._QuotedTableName, Path.Combine(path, "GameData/CraftingData.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_CraftType._QuotedTableName, Path.Combine(path, "GameData/CraftType.bytes"));
		// Every type appears once in this list. If two lines carried the same _QuotedTableName,
		// both would be passed to ResisterDBFile, and how that is handled is decided by the
		// manager, not by this method.
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_DailyMissionBoard._QuotedTableName, Path.Combine(path, "GameData/DailyMissionBoard.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_DailyMissionInfoTable._QuotedTableName, Path.Combine(path, "GameData/DailyMissionInfoTable.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_DailyMissionRewardTable._QuotedTableName, Path.Combine(path, "GameData/DailyMissionRewardTable.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_DailyReward._QuotedTableName, Path.Combine(path, "GameData/DailyReward.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_DdayReward._QuotedTableName, Path.Combine(path, "GameData/DdayReward.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_DecoBonus._QuotedTableName, Path.Combine(path, "GameData/DecoBonus.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_DecoPenalty._QuotedTableName, Path.Combine(path, "GameData/DecoPenalty.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_DefaultTodayMessage._QuotedTableName, Path.Combine(path, "GameData/DefaultTodayMessage.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_DressroomExpandData._QuotedTableName, Path.Combine(path, "GameData/DressroomExpandData.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_EmotionChatData._QuotedTableName, Path.Combine(path, "GameData/EmotionChatData.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_EventFarmData._QuotedTableName, Path.Combine(path, "GameData/EventFarmData.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_ExchangeItemData._QuotedTableName, Path.Combine(path, "GameData/ExchangeItemData.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_FarmData._QuotedTableName, Path.Combine(path, "GameData/FarmData.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_FarmSlotData._QuotedTableName, Path.Combine(path, "GameData/FarmSlotData.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_FieldCollectData._QuotedTableName, Path.Combine(path, "GameData/FieldCollectData.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_FieldList._QuotedTableName, Path.Combine(path, "GameData/FieldList.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_FieldPreset._QuotedTableName, Path.Combine(path, "GameData/FieldPreset.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_FieldSpawnTileCoord._QuotedTableName, Path.Combine(path, "GameData/FieldSpawnTileCoord.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_FishData._QuotedTableName, Path.Combine(path, "GameData/FishData.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_FishingData._QuotedTableName, Path.Combine(path, "GameData/FishingData.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_FlatColorData._QuotedTableName, Path.Combine(path, "GameData/FlatColorData.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_FriendScript._QuotedTableName, Path.Combine(path, "GameData/FriendScript.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_GameFeed._QuotedTableName, Path.Combine(path, "GameData/GameFeed.bytes"));
		// The folder name and extension are written inside each literal rather than joined once.
		// Moving the data folder or changing the extension means editing every one of the 129
		// literals here.
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_GameString._QuotedTableName, Path.Combine(path, "GameData/GameString.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_GatherUIType._QuotedTableName, Path.Combine(path, "GameData/GatherUIType.bytes"));
		// GFTable sits between GatherUIType and GoogleAchieveTable, another sign of the
		// case-insensitive order ("ga" < "gf" < "go"). An ordinal sort would move GFTable ahead of
		// GatherUIType, because capital F sorts before lowercase a.
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_GFTable._QuotedTableName, Path.Combine(path, "GameData/GFTable.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_GoogleAchieveTable._QuotedTableName, Path.Combine(path, "GameData/GoogleAchieveTable.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_GroupItemData._QuotedTableName, Path.Combine(path, "GameData/GroupItemData.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_IconTagType._QuotedTableName, Path.Combine(path, "GameData/IconTagType.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_IdeaScript._QuotedTableName, Path.Combine(path, "GameData/IdeaScript.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_InvenPreset._QuotedTableName, Path.Combine(path, "GameData/InvenPreset.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_InventoryExpandData._QuotedTableName, Path.Combine(path, "GameData/InventoryExpandData.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_InviteReward._QuotedTableName, Path.Combine(path, "GameData/InviteReward.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_ItemData._QuotedTableName, Path.Combine(path, "GameData/ItemData.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_ItemType._QuotedTableName, Path.Combine(path, "GameData/ItemType.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_LBCapsuleType._QuotedTableName, Path.Combine(path, "GameData/LBCapsuleType.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_LBGoods._QuotedTableName, Path.Combine(path, "GameData/LBGoods.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_LevelTable._QuotedTableName, Path.Combine(path, "GameData/LevelTable.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_LimitShareGroup._QuotedTableName, Path.Combine(path, "GameData/LimitShareGroup.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_LoadingData._QuotedTableName, Path.Combine(path, "GameData/LoadingData.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_LuckyBoxGroup._QuotedTableName, Path.Combine(path, "GameData/LuckyBoxGroup.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_LuckyBoxInfo._QuotedTableName, Path.Combine(path, "GameData/LuckyBoxInfo.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_MailBox._QuotedTableName, Path.Combine(path, "GameData/MailBox.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_MarketExpandData._QuotedTableName, Path.Combine(path, "GameData/MarketExpandData.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_MessageBox._QuotedTableName, Path.Combine(path, "GameData/MessageBox.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_MinigameData._QuotedTableName, Path.Combine(path, "GameData/MinigameData.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_MinigameLevelTable._QuotedTableName, Path.Combine(path, "GameData/MinigameLevelTable.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_MinigameResultGrade._QuotedTableName, Path.Combine(path, "GameData/MinigameResultGrade.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_MonthlyReward._QuotedTableName, Path.Combine(path, "GameData/MonthlyReward.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_NgWord._QuotedTableName, Path.Combine(path, "GameData/NgWord.bytes"));
		// File names keep the type's own casing, so NPCAIData.bytes and NpcData.bytes differ only
		// in case. On a case-sensitive file system each literal must match the name on disk
		// exactly.
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_NPCAIData._QuotedTableName, Path.Combine(path, "GameData/NPCAIData.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_NPCAIDataGroup._QuotedTableName, Path.Combine(path, "GameData/NPCAIDataGroup.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_NpcData._QuotedTableName, Path.Combine(path, "GameData/NpcData.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_NpcInviteRewTable._QuotedTableName, Path.Combine(path, "GameData/NpcInviteRewTable.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_NpcInviteScriptTable._QuotedTableName, Path.Combine(path, "GameData/NpcInviteScriptTable.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_NpcScriptData._QuotedTableName, Path.Combine(path, "GameData/NpcScriptData.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_OpenData._QuotedTableName, Path.Combine(path, "GameData/OpenData.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_OpenTooltipType._QuotedTableName, Path.Combine(path, "GameData/OpenTooltipType.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_OpenType._QuotedTableName, Path.Combine(path, "GameData/OpenType.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_PetBuffInfo._QuotedTableName, Path.Combine(path, "GameData/PetBuffInfo.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_PetBuffPresetData._QuotedTableName, Path.Combine(path, "GameData/PetBuffPresetData.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_PetData._QuotedTableName, Path.Combine(path, "GameData/PetData.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_PetDefaultAction._QuotedTableName, Path.Combine(path, "GameData/PetDefaultAction.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_PetEvolutionInfo._QuotedTableName, Path.Combine(path, "GameData/PetEvolutionInfo.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_PetFoodType._QuotedTableName, Path.Combine(path, "GameData/PetFoodType.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_PetGoodFeelingTable._QuotedTableName, Path.Combine(path, "GameData/PetGoodFeelingTable.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_PetHouseExpend._QuotedTableName, Path.Combine(path, "GameData/PetHouseExpend.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_PetLvTable._QuotedTableName, Path.Combine(path, "GameData/PetLvTable.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_PetSkinInfo._QuotedTableName, Path.Combine(path, "GameData/PetSkinInfo.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_PresentShopInfo._QuotedTableName, Path.Combine(path, "GameData/PresentShopInfo.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_PriceType._QuotedTableName, Path.Combine(path, "GameData/PriceType.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_PushData._QuotedTableName, Path.Combine(path, "GameData/PushData.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_QuestCutSceneTable._QuotedTableName, Path.Combine(path, "GameData/QuestCutSceneTable.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_QuestInfoTable._QuotedTableName, Path.Combine(path, "GameData/QuestInfoTable.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_QuestStepTable._QuotedTableName, Path.Combine(path, "GameData/QuestStepTable.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_RegularData._QuotedTableName, Path.Combine(path, "GameData/RegularData.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_RequestData._QuotedTableName, Path.Combine(path, "GameData/RequestData.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_RewardType._QuotedTableName, Path.Combine(path, "GameData/RewardType.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_RoomList._QuotedTableName, Path.Combine(path, "GameData/RoomList.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_SeasonShopSetInfo._QuotedTableName, Path.Combine(path, "GameData/SeasonShopSetInfo.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_SeasonShopSetItem._QuotedTableName, Path.Combine(path, "GameData/SeasonShopSetItem.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_ShopGoods._QuotedTableName, Path.Combine(path, "GameData/ShopGoods.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_ShopInfo._QuotedTableName, Path.Combine(path, "GameData/ShopInfo.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_ShopScriptData._QuotedTableName, Path.Combine(path, "GameData/ShopScriptData.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_ShopSetInfo._QuotedTableName, Path.Combine(path, "GameData/ShopSetInfo.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_ShopSetItem._QuotedTableName, Path.Combine(path, "GameData/ShopSetItem.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_SquareObjectIcon._QuotedTableName, Path.Combine(path, "GameData/SquareObjectIcon.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_StepType._QuotedTableName, Path.Combine(path, "GameData/StepType.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_StringFormat._QuotedTableName, Path.Combine(path, "GameData/StringFormat.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_SummonNpcScript._QuotedTableName, Path.Combine(path, "GameData/SummonNpcScript.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_TutorialData._QuotedTableName, Path.Combine(path, "GameData/TutorialData.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_TutorialReward._QuotedTableName, Path.Combine(path, "GameData/TutorialReward.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_TutorialSavePoint._QuotedTableName, Path.Combine(path, "GameData/TutorialSavePoint.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_TutorialString._QuotedTableName, Path.Combine(path, "GameData/TutorialString.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_UiLinkType._QuotedTableName, Path.Combine(path, "GameData/UiLinkType.bytes"));
		// UIString follows UiLinkType because "uil" sorts before "uis" when case is ignored. Keep
		// this position when editing, since an ordinal sort would reverse the pair.
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_UIString._QuotedTableName, Path.Combine(path, "GameData/UIString.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_UserEmotion._QuotedTableName, Path.Combine(path, "GameData/UserEmotion.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_UserGender._QuotedTableName, Path.Combine(path, "GameData/UserGender.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_UserPreset._QuotedTableName, Path.Combine(path, "GameData/UserPreset.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_UserZodiac._QuotedTableName, Path.Combine(path, "GameData/UserZodiac.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_ValueFormatType._QuotedTableName, Path.Combine(path, "GameData/ValueFormatType.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_WorldData._QuotedTableName, Path.Combine(path, "GameData/WorldData.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_ZoneAreaInfo._QuotedTableName, Path.Combine(path, "GameData/ZoneAreaInfo.bytes"));
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_ZoneIconType._QuotedTableName, Path.Combine(path, "GameData/ZoneIconType.bytes"));
		// This is the last of the 129 ResisterDBFile calls. DBC_DataVersion, which Clear and
		// GetAll include, has no line here, so RegisterAll gives it no file path.
		RsSqliteDBMgr.Instance.ResisterDBFile(DBC_ZoneList._QuotedTableName, Path.Combine(path, "GameData/ZoneList.bytes"));

		// GetAll runs only after every ResisterDBFile call above has returned, so all 129 names
		// and paths have been passed to the manager before any table type's GetAll starts. Calling
		// RegisterAll a second time passes every path again and repeats the whole GetAll walk,
		// including DBC_DataVersion.
		GetAll();
	}

	/// <summary>
	/// Takes no path and calls neither ResisterDBFile nor GetAll. It calls only each table type's
	/// own Clear, in the same order as the RegisterAll list, with DBC_DataVersion last.
	/// </summary>
	public static void Clear()
	{
		// Nothing here catches exceptions. If one type's Clear throws, every type after it in the
		// list is left uncleared, so the list order decides which types were already cleared when
		// that happens.
		DBC_AccPartType.Clear();
		DBC_AchieveInfoTable.Clear();
		DBC_AnimationLists.Clear();
		DBC_AnimChangeList.Clear();
		DBC_AvatarInventoryExpandData.Clear();
		DBC_BalloonIconType.Clear();
		DBC_BookCollection.Clear();
		DBC_BookData.Clear();
		DBC_BoxData.Clear();
		DBC_BuffData.Clear();
		DBC_BuffDesc.Clear();
		DBC_CashGoodsInfo.Clear();
		DBC_CashPromotion.Clear();
		DBC_CharBodyColorSet.Clear();
		DBC_CharChangeData.Clear();
		DBC_CharData.Clear();
		DBC_CharEyeColorSet.Clear();
		DBC_CharHairColorSet.Clear();
		DBC_CharPartData.Clear();
		DBC_CmdResult.Clear();
		DBC_ColorListData.Clear();
		DBC_CraftingAnimData.Clear();
		DBC_CraftingData.Clear();
		DBC_CraftType.Clear();
		DBC_DailyMissionBoard.Clear();
		DBC_DailyMissionInfoTable.Clear();
		DBC_DailyMissionRewardTable.Clear();
		DBC_DailyReward.Clear();
		DBC_DdayReward.Clear();
		DBC_DecoBonus.Clear();
		DBC_DecoPenalty.Clear();
		DBC_DefaultTodayMessage.Clear();
		DBC_DressroomExpandData.Clear();
		DBC_EmotionChatData.Clear();
		DBC_EventFarmData.Clear();
		DBC_ExchangeItemData.Clear();
		DBC_FarmData.Clear();
		DBC_FarmSlotData.Clear();
		DBC_FieldCollectData.Clear();
		DBC_FieldList.Clear();
		DBC_FieldPreset.Clear();
		DBC_FieldSpawnTileCoord.Clear();
		DBC_FishData.Clear();
		DBC_FishingData.Clear();
		DBC_FlatColorData.Clear();
		DBC_FriendScript.Clear();
		DBC_GameFeed.Clear();
		DBC_GameString.Clear();
		DBC_GatherUIType.Clear();
		DBC_GFTable.Clear();
		DBC_GoogleAchieveTable.Clear();
		DBC_GroupItemData.Clear();
		DBC_IconTagType.Clear();
		DBC_IdeaScript.Clear();
		DBC_InvenPreset.Clear();
		DBC_InventoryExpandData.Clear();
		DBC_InviteReward.Clear();
		DBC_ItemData.Clear();
		DBC_ItemType.Clear();
		DBC_LBCapsuleType.Clear();
		DBC_LBGoods.Clear();
		DBC_LevelTable.Clear();
		DBC_LimitShareGroup.Clear();
		DBC_LoadingData.Clear();
		DBC_LuckyBoxGroup.Clear();
		DBC_LuckyBoxInfo.Clear();
		DBC_MailBox.Clear();
		DBC_MarketExpandData.Clear();
		DBC_MessageBox.Clear();
		DBC_MinigameData.Clear();
		DBC_MinigameLevelTable.Clear();
		DBC_MinigameResultGrade.Clear();
		DBC_MonthlyReward.Clear();
		DBC_NgWord.Clear();
		DBC_NPCAIData.Clear();
		DBC_NPCAIDataGroup.Clear();
		DBC_NpcData.Clear();
		DBC_NpcInviteRewTable.Clear();
		DBC_NpcInviteScriptTable.Clear();
		DBC_NpcScriptData.Clear();
		DBC_OpenData.Clear();
		DBC_OpenTooltipType.Clear();
		DBC_OpenType.Clear();
		DBC_PetBuffInfo.Clear();
		DBC_PetBuffPresetData.Clear();
		DBC_PetData.Clear();
		DBC_PetDefaultAction.Clear();
		DBC_PetEvolutionInfo.Clear();
		DBC_PetFoodType.Clear();
		DBC_PetGoodFeelingTable.Clear();
		DBC_PetHouseExpend.Clear();
		DBC_PetLvTable.Clear();
		DBC_PetSkinInfo.Clear();
		DBC_PresentShopInfo.Clear();
		DBC_PriceType.Clear();
		DBC_PushData.Clear();
		DBC_QuestCutSceneTable.Clear();
		DBC_QuestInfoTable.Clear();
		DBC_QuestStepTable.Clear();
		DBC_RegularData.Clear();
		DBC_RequestData.Clear();
		DBC_RewardType.Clear();
		DBC_RoomList.Clear();
		DBC_SeasonShopSetInfo.Clear();
		DBC_SeasonShopSetItem.Clear();
		DBC_ShopGoods.Clear();
		DBC_ShopInfo.Clear();
		DBC_ShopScriptData.Clear();
		DBC_ShopSetInfo.Clear();
		DBC_ShopSetItem.Clear();
		DBC_SquareObjectIcon.Clear();
		DBC_StepType.Clear();
		DBC_StringFormat.Clear();
		DBC_SummonNpcScript.Clear();
		DBC_TutorialData.Clear();
		DBC_TutorialReward.Clear();
		DBC_TutorialSavePoint.Clear();
		DBC_TutorialString.Clear();
		DBC_UiLinkType.Clear();
		DBC_UIString.Clear();
		DBC_UserEmotion.Clear();
		DBC_UserGender.Clear();
		DBC_UserPreset.Clear();
		DBC_UserZodiac.Clear();
		DBC_ValueFormatType.Clear();
		DBC_WorldData.Clear();
		DBC_ZoneAreaInfo.Clear();
		DBC_ZoneIconType.Clear();
		DBC_ZoneList.Clear();
		// DBC_DataVersion is the one type cleared here that RegisterAll does not pass to
		// ResisterDBFile. It sits after the alphabetical run rather than within it.
		DBC_DataVersion.Clear();
	}

	/// <summary>
	/// Public, so callers can repeat the walk without supplying a path. Only RegisterAll hands file
	/// paths to the manager from this class. A call here before any RegisterAll runs each type's
	/// GetAll without this class having passed any file.
	/// </summary>
	public static void GetAll()
	{
		// Any value GetAll returns is ignored, so this method gives its caller nothing but the
		// calls themselves. The order matches the RegisterAll list, one call per type.
		DBC_AccPartType.GetAll();
		DBC_AchieveInfoTable.GetAll();
		DBC_AnimationLists.GetAll();
		DBC_AnimChangeList.GetAll();
		DBC_AvatarInventoryExpandData.GetAll();
		DBC_BalloonIconType.GetAll();
		DBC_BookCollection.GetAll();
		DBC_BookData.GetAll();
		DBC_BoxData.GetAll();
		DBC_BuffData.GetAll();
		DBC_BuffDesc.GetAll();
		DBC_CashGoodsInfo.GetAll();
		DBC_CashPromotion.GetAll();
		DBC_CharBodyColorSet.GetAll();
		DBC_CharChangeData.GetAll();
		DBC_CharData.GetAll();
		DBC_CharEyeColorSet.GetAll();
		DBC_CharHairColorSet.GetAll();
		DBC_CharPartData.GetAll();
		DBC_CmdResult.GetAll();
		DBC_ColorListData.GetAll();
		DBC_CraftingAnimData.GetAll();
		DBC_CraftingData.GetAll();
		DBC_CraftType.GetAll();
		DBC_DailyMissionBoard.GetAll();
		DBC_DailyMissionInfoTable.GetAll();
		DBC_DailyMissionRewardTable.GetAll();
		DBC_DailyReward.GetAll();
		DBC_DdayReward.GetAll();
		DBC_DecoBonus.GetAll();
		DBC_DecoPenalty.GetAll();
		DBC_DefaultTodayMessage.GetAll();
		DBC_DressroomExpandData.GetAll();
		DBC_EmotionChatData.GetAll();
		DBC_EventFarmData.GetAll();
		DBC_ExchangeItemData.GetAll();
		DBC_FarmData.GetAll();
		DBC_FarmSlotData.GetAll();
		DBC_FieldCollectData.GetAll();
		DBC_FieldList.GetAll();
		DBC_FieldPreset.GetAll();
		DBC_FieldSpawnTileCoord.GetAll();
		DBC_FishData.GetAll();
		DBC_FishingData.GetAll();
		DBC_FlatColorData.GetAll();
		DBC_FriendScript.GetAll();
		DBC_GameFeed.GetAll();
		DBC_GameString.GetAll();
		DBC_GatherUIType.GetAll();
		DBC_GFTable.GetAll();
		DBC_GoogleAchieveTable.GetAll();
		DBC_GroupItemData.GetAll();
		DBC_IconTagType.GetAll();
		DBC_IdeaScript.GetAll();
		DBC_InvenPreset.GetAll();
		DBC_InventoryExpandData.GetAll();
		DBC_InviteReward.GetAll();
		// As in Clear, a GetAll that throws stops the walk here. When it runs from RegisterAll,
		// the exception leaves RegisterAll after all 129 paths have already been handed to the
		// manager.
		DBC_ItemData.GetAll();
		DBC_ItemType.GetAll();
		DBC_LBCapsuleType.GetAll();
		DBC_LBGoods.GetAll();
		DBC_LevelTable.GetAll();
		DBC_LimitShareGroup.GetAll();
		DBC_LoadingData.GetAll();
		DBC_LuckyBoxGroup.GetAll();
		DBC_LuckyBoxInfo.GetAll();
		DBC_MailBox.GetAll();
		DBC_MarketExpandData.GetAll();
		DBC_MessageBox.GetAll();
		DBC_MinigameData.GetAll();
		DBC_MinigameLevelTable.GetAll();
		DBC_MinigameResultGrade.GetAll();
		DBC_MonthlyReward.GetAll();
		DBC_NgWord.GetAll();
		DBC_NPCAIData.GetAll();
		DBC_NPCAIDataGroup.GetAll();
		DBC_NpcData.GetAll();
		DBC_NpcInviteRewTable.GetAll();
		DBC_NpcInviteScriptTable.GetAll();
		DBC_NpcScriptData.GetAll();
		DBC_OpenData.GetAll();
		DBC_OpenTooltipType.GetAll();
		DBC_OpenType.GetAll();
		DBC_PetBuffInfo.GetAll();
		DBC_PetBuffPresetData.GetAll();
		DBC_PetData.GetAll();
		DBC_PetDefaultAction.GetAll();
		DBC_PetEvolutionInfo.GetAll();
		DBC_PetFoodType.GetAll();
		DBC_PetGoodFeelingTable.GetAll();
		DBC_PetHouseExpend.GetAll();
		DBC_PetLvTable.GetAll();
		DBC_PetSkinInfo.GetAll();
		DBC_PresentShopInfo.GetAll();
		DBC_PriceType.GetAll();
		DBC_PushData.GetAll();
		DBC_QuestCutSceneTable.GetAll();
		DBC_QuestInfoTable.GetAll();
		DBC_QuestStepTable.GetAll();
		DBC_RegularData.GetAll();
		DBC_RequestData.GetAll();
		DBC_RewardType.GetAll();
		DBC_RoomList.GetAll();
		DBC_SeasonShopSetInfo.GetAll();
		DBC_SeasonShopSetItem.GetAll();
		DBC_ShopGoods.GetAll();
		DBC_ShopInfo.GetAll();
		DBC_ShopScriptData.GetAll();
		DBC_ShopSetInfo.GetAll();
		DBC_ShopSetItem.GetAll();
		DBC_SquareObjectIcon.GetAll();
		DBC_StepType.GetAll();
		DBC_StringFormat.GetAll();
		DBC_SummonNpcScript.GetAll();
		DBC_TutorialData.GetAll();
		DBC_TutorialReward.GetAll();
		DBC_TutorialSavePoint.GetAll();
		DBC_TutorialString.GetAll();
		DBC_UiLinkType.GetAll();
		DBC_UIString.GetAll();
		DBC_UserEmotion.GetAll();
		DBC_UserGender.GetAll();
		DBC_UserPreset.GetAll();
		DBC_UserZodiac.GetAll();
		DBC_ValueFormatType.GetAll();
		DBC_WorldData.GetAll();
		DBC_ZoneAreaInfo.GetAll();
		DBC_ZoneIconType.GetAll();
		DBC_ZoneList.GetAll();
		// DBC_DataVersion's GetAll runs last, after every table in the RegisterAll list. As in
		// Clear, it is the one entry that RegisterAll gives no file path.
		DBC_DataVersion.GetAll();
	}
}
