/*
 * Copies a bundled SQLite game-data asset onto the device and drives every DBC_ table class
 * through a load or clear pass. MakeDBFilePath writes a TextAsset's bytes to a .db file under
 * Application.persistentDataPath, and RegisterAll hands the serialized default data bytes to
 * RsSqliteDBMgr. GetAll loads 130 tables in one synchronous run, while the coroutine _GetAll loads
 * the same tables in the same order and pauses every Count tables. _GetAll records progress in
 * getAll_currentCount, which getAllPercent divides by getAll_totalCount. Clear empties the same
 * 130 tables in that order and then clears the database manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using UnityEngine;

using ZenteDex.GameData;

#region ------------ Table List ------------
/// <summary>
/// Marked Serializable so Unity can store its public fields, such as m_DefaultGameData, inside
/// whatever component or asset holds an instance. It has no per-table state of its own: every load
/// and clear goes through static calls on the DBC_ classes.
/// </summary>
[System.Serializable]
public class DBC_SQL_Table_List
{
	#region Class-Data
	public string	m_AddAssetDataPath;
	/// <summary>
	/// Source bytes for RegisterAll. It must be assigned before that call, because RegisterAll
	/// reads m_DefaultGameData.bytes without a null check and a missing asset throws
	/// NullReferenceException.
	/// </summary>
	public TextAsset m_DefaultGameData;
	/// <summary>
	/// Denominator of getAllPercent. Nothing in this class writes it, so it stays at 0 unless a
	/// caller sets it, normally to the 130 tables that _GetAll steps through.
	/// </summary>
	public int		getAll_totalCount = 0;
	/// <summary>
	/// Count of tables _GetAll has loaded so far. It is reset to 0 when the coroutine starts and
	/// goes up by one after each table. The synchronous GetAll never changes it.
	/// </summary>
	public int		getAll_currentCount = 0;
	#endregion


	#region Constructor-Destructor
	public DBC_SQL_Table_List()
	{
	}
	#endregion

	#region Public-Function
	/// <summary>
	/// Writes dbAsset's bytes to "&lt;persistentDataPath&gt;/&lt;asset name&gt;.db" and returns
	/// that full path, or null on bad input or any I/O exception. For an asset named GameData the
	/// result is Path.Combine(Application.persistentDataPath, "GameData.db"). Each call replaces
	/// whatever file was there before.
	/// </summary>
	public string MakeDBFilePath(TextAsset dbAsset)
	{
		// Rejects a null asset, an asset with no name (which would give the bare file name ".db"),
		// and an asset with no bytes. An empty file is never written, and the caller gets null
		// just as it would for an I/O failure.
		if (dbAsset == null || string.IsNullOrEmpty(dbAsset.name) || dbAsset.bytes == null || dbAsset.bytes.Length <= 0)
			return null;

        // The name is taken as it is, so a name with characters the file system rejects ends up in
        // the catch below.
        var filePath = Path.Combine(Application.persistentDataPath, dbAsset.name + ".db");
        try
        {
            // The old file is removed before writing. If the delete succeeds but the write then
            // throws, no .db file is left at this path and null is returned.
            if (File.Exists(filePath))
			{
				File.Delete(filePath);
			}
			// WriteAllBytes creates the file and writes the whole byte array in one call. Any
			// exception here, such as a full disk or a denied path, is caught below.
			File.WriteAllBytes(filePath, dbAsset.bytes);
        }
        catch (Exception e)
        {
            // Logs the exception message and then the asset object, then gives back null. The
            // exception is not rethrown, so callers must check for null to detect the failure.
            Debug.LogError(e.Message);
			Debug.LogError ("Failed to open database at the working path:" + dbAsset);
            return null;
        }
        
		// Reached only after the bytes were written without an exception.
		return filePath;
    }

	/// <summary>
	/// Passes the serialized default data and the encryption flag to
	/// RsSqliteDBMgr.MakeDefaultDBFile. A false result is only logged: the method returns void, so
	/// a caller cannot tell a failed setup from a successful one and goes on to the load methods
	/// either way. Unlike Clear, it does not check RsSqliteDBMgr.Instance for null before using it.
	/// </summary>
	public void RegisterAll(bool encryption)
	{
		// Reads the raw bytes of m_DefaultGameData on every call. The manager decides what the
		// encryption flag means; this class does nothing with it except pass it on.
		if(RsSqliteDBMgr.Instance.MakeDefaultDBFile(encryption, m_DefaultGameData.bytes) == false)
		{
			Debug.LogError("DBC_SQL_Table_List Default DB Connection Failed!!!");
		}
	}

	/// <summary>
	/// Loads every table in one blocking pass on the calling thread. It makes the same 130 calls as
	/// _GetAll, but never touches getAll_currentCount, so getAllPercent does not change during or
	/// after this call.
	/// </summary>
	public void GetAll()
	{
		// The tables are called in alphabetical order. DBC_DataVersion is the one exception and is
		// called last, here, in _GetAll and in Clear.
		DBC_AccPartType.GetAll ()	;	
		DBC_AchieveInfoTable.GetAll ()	;	
		DBC_AnimationLists.GetAll ()	;	
		DBC_AnimChangeList.GetAll ()	;	
		DBC_AvatarInventoryExpandData.GetAll ()	;	
		DBC_BalloonIconType.GetAll ()	;	
		DBC_BookCollection.GetAll ()	;	
		DBC_BookData.GetAll ()	;	
		DBC_BoxData.GetAll ()	;	
		DBC_BuffData.GetAll ()	;	
		DBC_BuffDesc.GetAll ()	;	
		DBC_CashGoodsInfo.GetAll ()	;	
		DBC_CashPromotion.GetAll ()	;	
		DBC_CharBodyColorSet.GetAll ()	;	
		DBC_CharChangeData.GetAll ()	;	
		DBC_CharData.GetAll ()	;	
		DBC_CharEyeColorSet.GetAll ()	;	
		DBC_CharHairColorSet.GetAll ()	;	
		DBC_CharPartData.GetAll ()	;	
		DBC_CmdResult.GetAll ()	;	
		DBC_ColorListData.GetAll ()	;	
		DBC_CraftingAnimData.GetAll ()	;	
		DBC_CraftingData.GetAll ()	;	
		DBC_CraftType.GetAll ()	;	
		DBC_DailyMissionBoard.GetAll ()	;	
		DBC_DailyMissionInfoTable.GetAll ()	;	
		DBC_DailyMissionRewardTable.GetAll ()	;	
		DBC_DailyReward.GetAll ()	;	
		DBC_DdayReward.GetAll ()	;	
		DBC_DecoBonus.GetAll ()	;	
		DBC_DecoPenalty.GetAll ()	;	
		DBC_DefaultTodayMessage.GetAll ()	;	
		DBC_DressroomExpandData.GetAll ()	;	
		DBC_EmotionChatData.GetAll ()	;	
		DBC_EventFarmData.GetAll ()	;	
		DBC_ExchangeItemData.GetAll ()	;	
		DBC_FarmData.GetAll ()	;	
		DBC_FarmSlotData.GetAll ()	;	
		DBC_FieldCollectData.GetAll ()	;	
		DBC_FieldList.GetAll ()	;	
		DBC_FieldPreset.GetAll ()	;	
		DBC_FieldSpawnTileCoord.GetAll ()	;	
		DBC_FishData.GetAll ()	;	
		DBC_FishingData.GetAll ()	;	
		DBC_FlatColorData.GetAll ()	;	
		DBC_FriendScript.GetAll ()	;	
		DBC_GameFeed.GetAll ()	;	
		DBC_GameString.GetAll ()	;	
		DBC_GatherUIType.GetAll ()	;	
		DBC_GFTable.GetAll ()	;	
		DBC_GoogleAchieveTable.GetAll ()	;	
		DBC_GroupItemData.GetAll ()	;	
		DBC_IconTagType.GetAll ()	;	
		DBC_IdeaScript.GetAll ()	;	
		DBC_InvenPreset.GetAll ()	;	
		DBC_InventoryExpandData.GetAll ()	;	
		DBC_InviteReward.GetAll ()	;	
		DBC_ItemData.GetAll ()	;	
		DBC_ItemType.GetAll ()	;	
		DBC_LBCapsuleType.GetAll ()	;	
		DBC_LBGoods.GetAll ()	;	
		DBC_LevelTable.GetAll ()	;	
		DBC_LimitShareGroup.GetAll ()	;	
		DBC_LoadingData.GetAll ()	;	
		DBC_LuckyBoxGroup.GetAll ()	;	
		DBC_LuckyBoxInfo.GetAll ()	;	
		DBC_MailBox.GetAll ()	;	
		DBC_MarketExpandData.GetAll ()	;	
		DBC_MessageBox.GetAll ()	;	
		DBC_MinigameData.GetAll ()	;	
		DBC_MinigameLevelTable.GetAll ()	;	
		DBC_MinigameResultGrade.GetAll ()	;	
		DBC_MonthlyReward.GetAll ()	;	
		DBC_NgWord.GetAll ()	;	
		DBC_NPCAIData.GetAll ()	;	
		DBC_NPCAIDataGroup.GetAll ()	;	
		DBC_NpcData.GetAll ()	;	
		DBC_NpcInviteRewTable.GetAll ()	;	
		DBC_NpcInviteScriptTable.GetAll ()	;	
		DBC_NpcScriptData.GetAll ()	;	
		DBC_OpenData.GetAll ()	;	
		DBC_OpenTooltipType.GetAll ()	;	
		DBC_OpenType.GetAll ()	;	
		DBC_PetBuffInfo.GetAll ()	;	
		DBC_PetBuffPresetData.GetAll ()	;	
		DBC_PetData.GetAll ()	;	
		DBC_PetDefaultAction.GetAll ()	;	
		DBC_PetEvolutionInfo.GetAll ()	;	
		DBC_PetFoodType.GetAll ()	;	
		DBC_PetGoodFeelingTable.GetAll ()	;	
		DBC_PetHouseExpend.GetAll ()	;	
		DBC_PetLvTable.GetAll ()	;	
		DBC_PetSkinInfo.GetAll ()	;	
		DBC_PresentShopInfo.GetAll ()	;	
		DBC_PriceType.GetAll ()	;	
		DBC_PushData.GetAll ()	;	
		DBC_QuestCutSceneTable.GetAll ()	;	
		DBC_QuestInfoTable.GetAll ()	;	
		DBC_QuestStepTable.GetAll ()	;	
		DBC_RegularData.GetAll ()	;	
		DBC_RequestData.GetAll ()	;	
		DBC_RewardType.GetAll ()	;	
		DBC_RoomList.GetAll ()	;	
		DBC_SeasonShopSetInfo.GetAll ()	;	
		DBC_SeasonShopSetItem.GetAll ()	;	
		DBC_ShopGoods.GetAll ()	;	
		DBC_ShopInfo.GetAll ()	;	
		DBC_ShopScriptData.GetAll ()	;	
		DBC_ShopSetInfo.GetAll ()	;	
		DBC_ShopSetItem.GetAll ()	;	
		DBC_SquareObjectIcon.GetAll ()	;	
		DBC_StepType.GetAll ()	;	
		DBC_StringFormat.GetAll ()	;	
		DBC_SummonNpcScript.GetAll ()	;	
		DBC_TutorialData.GetAll ()	;	
		DBC_TutorialReward.GetAll ()	;	
		DBC_TutorialSavePoint.GetAll ()	;	
		DBC_TutorialString.GetAll ()	;	
		DBC_UiLinkType.GetAll ()	;	
		DBC_UIString.GetAll ()	;	
		DBC_UserEmotion.GetAll ()	;	
		DBC_UserGender.GetAll ()	;	
		DBC_UserPreset.GetAll ()	;	
		DBC_UserZodiac.GetAll ()	;	
		DBC_ValueFormatType.GetAll ()	;	
		// Adding a table means adding its call here, a matching call-and-check pair in _GetAll and
		// a Clear call, all in the same position, so the three lists stay the same length and
		// order.
		DBC_WorldData.GetAll ()	;
		DBC_ZoneAreaInfo.GetAll ()	;	
		DBC_ZoneIconType.GetAll ()	;	
		DBC_ZoneList.GetAll ()	;	
		DBC_DataVersion.GetAll ()	;	
    }

	/// <summary>
	/// Coroutine form of GetAll, meant to be started with StartCoroutine so loading spreads over
	/// several frames. After each table it adds one to getAll_currentCount, and when that count is
	/// a multiple of Count it yields null, which under Unity's scheduler waits one frame. For
	/// example, Count = 10 yields after tables 10, 20, … 130, which is 13 pauses. Count = 1 pauses
	/// after each of the 130 tables. Count = 200 never pauses, so everything loads in the first
	/// frame. Count = 0 throws DivideByZeroException at the first check, after only DBC_AccPartType
	/// has loaded. A negative Count acts like its absolute value, because x % -n is 0 exactly when
	/// x % n is.
	/// </summary>
	public IEnumerator _GetAll(int Count)
    {
		// Reset at the start so that a second run reports progress from zero rather than adding to
		// the count from the first run.
		getAll_currentCount = 0;

		// The count goes up only after GetAll returns. If a table's load throws, the coroutine
		// stops there and getAll_currentCount still holds the number of tables that finished.
		DBC_AccPartType.GetAll (); getAll_currentCount++;
		// The check comes after the increment, so the first possible pause is after table Count,
		// not before the first table.
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_AchieveInfoTable.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_AnimationLists.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_AnimChangeList.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_AvatarInventoryExpandData.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_BalloonIconType.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_BookCollection.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_BookData.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_BoxData.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_BuffData.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_BuffDesc.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_CashGoodsInfo.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_CashPromotion.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_CharBodyColorSet.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_CharChangeData.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_CharData.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_CharEyeColorSet.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_CharHairColorSet.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_CharPartData.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_CmdResult.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_ColorListData.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_CraftingAnimData.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_CraftingData.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_CraftType.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_DailyMissionBoard.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_DailyMissionInfoTable.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_DailyMissionRewardTable.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_DailyReward.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_DdayReward.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_DecoBonus.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_DecoPenalty.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_DefaultTodayMessage.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_DressroomExpandData.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_EmotionChatData.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_EventFarmData.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_ExchangeItemData.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_FarmData.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_FarmSlotData.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_FieldCollectData.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_FieldList.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_FieldPreset.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_FieldSpawnTileCoord.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_FishData.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_FishingData.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_FlatColorData.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_FriendScript.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_GameFeed.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_GameString.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_GatherUIType.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_GFTable.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_GoogleAchieveTable.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_GroupItemData.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_IconTagType.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_IdeaScript.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_InvenPreset.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_InventoryExpandData.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_InviteReward.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_ItemData.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_ItemType.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_LBCapsuleType.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_LBGoods.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_LevelTable.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_LimitShareGroup.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_LoadingData.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_LuckyBoxGroup.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_LuckyBoxInfo.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_MailBox.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_MarketExpandData.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_MessageBox.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_MinigameData.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_MinigameLevelTable.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_MinigameResultGrade.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_MonthlyReward.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_NgWord.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_NPCAIData.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_NPCAIDataGroup.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_NpcData.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_NpcInviteRewTable.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_NpcInviteScriptTable.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_NpcScriptData.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_OpenData.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_OpenTooltipType.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_OpenType.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_PetBuffInfo.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_PetBuffPresetData.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_PetData.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_PetDefaultAction.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_PetEvolutionInfo.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_PetFoodType.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_PetGoodFeelingTable.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_PetHouseExpend.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_PetLvTable.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_PetSkinInfo.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_PresentShopInfo.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_PriceType.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_PushData.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_QuestCutSceneTable.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_QuestInfoTable.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_QuestStepTable.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_RegularData.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_RequestData.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_RewardType.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_RoomList.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_SeasonShopSetInfo.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_SeasonShopSetItem.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_ShopGoods.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_ShopInfo.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_ShopScriptData.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_ShopSetInfo.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_ShopSetItem.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_SquareObjectIcon.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_StepType.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_StringFormat.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_SummonNpcScript.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_TutorialData.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_TutorialReward.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_TutorialSavePoint.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_TutorialString.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_UiLinkType.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_UIString.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_UserEmotion.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_UserGender.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_UserPreset.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_UserZodiac.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_ValueFormatType.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_WorldData.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_ZoneAreaInfo.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_ZoneIconType.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		DBC_ZoneList.GetAll (); getAll_currentCount++;
		if (getAll_currentCount % Count == 0) yield return null;
		// DBC_DataVersion is the 130th and final table, so getAll_currentCount ends at 130 when
		// the coroutine finishes normally.
		DBC_DataVersion.GetAll (); getAll_currentCount++;
		// When 130 is a multiple of Count (for example Count = 5, 10 or 13), the coroutine makes
		// one last yield here and ends on the following resume without doing further work.
		if (getAll_currentCount % Count == 0) yield return null;
	}

	/// <summary>
	/// Load progress of _GetAll as a fraction. It reaches 1 only when getAll_totalCount has been
	/// set to 130, the number of tables the coroutine counts. For example, 65 loaded of 130 gives
	/// 0.5.
	/// </summary>
	public float getAllPercent
    {
		get
        {
			// Both values are cast to float so the division keeps its fraction, since integer
			// division would give 0 until the end. With getAll_totalCount still 0, the result is
			// NaN while nothing has loaded and positive infinity after that, because
			// floating-point division by zero does not throw.
			return (float)getAll_currentCount / (float)getAll_totalCount;
        }
    }

	/// <summary>
	/// Calls Clear on the same 130 DBC_ tables in the same order as the load methods, then clears
	/// the database manager. It does not reset getAll_currentCount or getAll_totalCount, so
	/// getAllPercent keeps its last value after a clear.
	/// </summary>
	public void Clear()
    {
		// The tables are cleared before the manager, so each table's Clear runs while
		// RsSqliteDBMgr still holds its state.
		DBC_AccPartType.Clear ()	;	
		DBC_AchieveInfoTable.Clear ()	;	
		DBC_AnimationLists.Clear ()	;	
		DBC_AnimChangeList.Clear ()	;	
		DBC_AvatarInventoryExpandData.Clear ()	;	
		DBC_BalloonIconType.Clear ()	;	
		DBC_BookCollection.Clear ()	;	
		DBC_BookData.Clear ()	;	
		DBC_BoxData.Clear ()	;	
		DBC_BuffData.Clear ()	;	
		DBC_BuffDesc.Clear ()	;	
		DBC_CashGoodsInfo.Clear ()	;	
		DBC_CashPromotion.Clear ()	;	
		DBC_CharBodyColorSet.Clear ()	;	
		DBC_CharChangeData.Clear ()	;	
		DBC_CharData.Clear ()	;	
		DBC_CharEyeColorSet.Clear ()	;	
		DBC_CharHairColorSet.Clear ()	;	
		DBC_CharPartData.Clear ()	;	
		DBC_CmdResult.Clear ()	;	
		DBC_ColorListData.Clear ()	;	
		DBC_CraftingAnimData.Clear ()	;	
		DBC_CraftingData.Clear ()	;	
		DBC_CraftType.Clear ()	;	
		DBC_DailyMissionBoard.Clear ()	;	
		DBC_DailyMissionInfoTable.Clear ()	;	
		DBC_DailyMissionRewardTable.Clear ()	;	
		DBC_DailyReward.Clear ()	;	
		DBC_DdayReward.Clear ()	;	
		DBC_DecoBonus.Clear ()	;	
		DBC_DecoPenalty.Clear ()	;	
		DBC_DefaultTodayMessage.Clear ()	;	
		DBC_DressroomExpandData.Clear ()	;	
		DBC_EmotionChatData.Clear ()	;	
		DBC_EventFarmData.Clear ()	;	
		DBC_ExchangeItemData.Clear ()	;	
		DBC_FarmData.Clear ()	;	
		DBC_FarmSlotData.Clear ()	;	
		DBC_FieldCollectData.Clear ()	;	
		DBC_FieldList.Clear ()	;	
		DBC_FieldPreset.Clear ()	;	
		DBC_FieldSpawnTileCoord.Clear ()	;	
		DBC_FishData.Clear ()	;	
		DBC_FishingData.Clear ()	;	
		DBC_FlatColorData.Clear ()	;	
		DBC_FriendScript.Clear ()	;	
		DBC_GameFeed.Clear ()	;	
		DBC_GameString.Clear ()	;	
		DBC_GatherUIType.Clear ()	;	
		DBC_GFTable.Clear ()	;	
		DBC_GoogleAchieveTable.Clear ()	;	
		DBC_GroupItemData.Clear ()	;	
		DBC_IconTagType.Clear ()	;	
		DBC_IdeaScript.Clear ()	;	
		DBC_InvenPreset.Clear ()	;	
		DBC_InventoryExpandData.Clear ()	;	
		DBC_InviteReward.Clear ()	;	
		DBC_ItemData.Clear ()	;	
		DBC_ItemType.Clear ()	;	
		DBC_LBCapsuleType.Clear ()	;	
		DBC_LBGoods.Clear ()	;	
		DBC_LevelTable.Clear ()	;	
		DBC_LimitShareGroup.Clear ()	;	
		DBC_LoadingData.Clear ()	;	
		DBC_LuckyBoxGroup.Clear ()	;	
		DBC_LuckyBoxInfo.Clear ()	;	
		DBC_MailBox.Clear ()	;	
		DBC_MarketExpandData.Clear ()	;	
		DBC_MessageBox.Clear ()	;	
		DBC_MinigameData.Clear ()	;	
		DBC_MinigameLevelTable.Clear ()	;	
		DBC_MinigameResultGrade.Clear ()	;	
		DBC_MonthlyReward.Clear ()	;	
		DBC_NgWord.Clear ()	;	
		DBC_NPCAIData.Clear ()	;	
		DBC_NPCAIDataGroup.Clear ()	;	
		DBC_NpcData.Clear ()	;	
		DBC_NpcInviteRewTable.Clear ()	;	
		DBC_NpcInviteScriptTable.Clear ()	;	
		DBC_NpcScriptData.Clear ()	;	
		DBC_OpenData.Clear ()	;	
		DBC_OpenTooltipType.Clear ()	;	
		DBC_OpenType.Clear ()	;	
		DBC_PetBuffInfo.Clear ()	;	
		DBC_PetBuffPresetData.Clear ()	;	
		DBC_PetData.Clear ()	;	
		DBC_PetDefaultAction.Clear ()	;	
		DBC_PetEvolutionInfo.Clear ()	;	
		DBC_PetFoodType.Clear ()	;	
		DBC_PetGoodFeelingTable.Clear ()	;	
		DBC_PetHouseExpend.Clear ()	;	
		DBC_PetLvTable.Clear ()	;	
		DBC_PetSkinInfo.Clear ()	;	
		DBC_PresentShopInfo.Clear ()	;	
		DBC_PriceType.Clear ()	;	
		DBC_PushData.Clear ()	;	
		DBC_QuestCutSceneTable.Clear ()	;	
		DBC_QuestInfoTable.Clear ()	;	
		DBC_QuestStepTable.Clear ()	;	
		DBC_RegularData.Clear ()	;	
		DBC_RequestData.Clear ()	;	
		DBC_RewardType.Clear ()	;	
		DBC_RoomList.Clear ()	;	
		DBC_SeasonShopSetInfo.Clear ()	;	
		DBC_SeasonShopSetItem.Clear ()	;	
		DBC_ShopGoods.Clear ()	;	
		DBC_ShopInfo.Clear ()	;	
		DBC_ShopScriptData.Clear ()	;	
		DBC_ShopSetInfo.Clear ()	;	
		DBC_ShopSetItem.Clear ()	;	
		DBC_SquareObjectIcon.Clear ()	;	
		DBC_StepType.Clear ()	;	
		DBC_StringFormat.Clear ()	;	
		DBC_SummonNpcScript.Clear ()	;	
		DBC_TutorialData.Clear ()	;	
		DBC_TutorialReward.Clear ()	;	
		DBC_TutorialSavePoint.Clear ()	;	
		DBC_TutorialString.Clear ()	;	
		DBC_UiLinkType.Clear ()	;	
		DBC_UIString.Clear ()	;	
		DBC_UserEmotion.Clear ()	;	
		DBC_UserGender.Clear ()	;	
		DBC_UserPreset.Clear ()	;	
		DBC_UserZodiac.Clear ()	;	
		DBC_ValueFormatType.Clear ()	;	
		DBC_WorldData.Clear ()	;	
		DBC_ZoneAreaInfo.Clear ()	;	
		DBC_ZoneIconType.Clear ()	;	
		DBC_ZoneList.Clear ()	;	
        // As in the load lists, DBC_DataVersion comes last.
        DBC_DataVersion.Clear ();	
		// The null check lets Clear run when no manager instance is available: the table clears
		// above still happen, and only the manager's own Clear is skipped.
		if(RsSqliteDBMgr.Instance != null)
			RsSqliteDBMgr.Instance.Clear();
    }
   

	public void LoadByEditorAll(bool encryption)
    {
		
    }

	byte[] GetTableBytes(string tableName)
    {
		return null;
    }

	public void LoadByEditor(Type dbcClassType, bool force)
    {
    }
   
	#endregion
}
#endregion
