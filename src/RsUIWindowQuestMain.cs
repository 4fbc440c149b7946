using System;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;

/// <summary>
/// Quest window (Quest_main): the quest's NPC and script, up to three steps with their progress,
/// the rewards, and the complete button. A new quest with cut scenes plays them first; the cut
/// scene hands the quest back here when it ends.
/// </summary>
[ContextLinkAttribute(typeof(CDQuestMain))]
public class RsUIWindowQuestMain : RsUIWindow
{
	public RsObjectHandler ObjectHandlerNpc;

	private const int MAX_STEP_COUNT = 3;

	private CDQuestInfo m_CurrentQuestInfo = null;
	private int m_CutScenePlayedQuestId = 0;

	public CDQuestInfo CurrentQuestInfo
	{
		get { return m_CurrentQuestInfo; }
	}

	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();

		SetContext(CDQuestMain.Get);
	}

	protected override void OnHideAfter()
	{
		base.OnHideAfter();

		if (ObjectHandlerNpc != null)
			ObjectHandlerNpc.DespawnObject(false);
	}

	public void SetQuestInfo(int questId)
	{
		SetQuestInfo(RsGlobalUserMgr.Get.MyData.Quest.GetQuestInfo(questId));
	}

	public void SetQuestInfo(CDQuestInfo questInfo)
	{
		if (questInfo == null)
			return;

		m_CurrentQuestInfo = questInfo;

		// A new quest plays its cut scenes once before the quest itself shows.
		if (questInfo.IsNew && m_CutScenePlayedQuestId != questInfo.m_QuestId && HasCutScene(questInfo.m_QuestId))
		{
			m_CutScenePlayedQuestId = questInfo.m_QuestId;
			RsUIMode.WindowQuestCutScene.OpenCutScene(questInfo);
			return;
		}

		if (questInfo.IsNew)
		{
			RsTask.Get.Request(RsRequest._ReadQuestReq(questInfo.m_QuestId));
		}

		UpdateQuestInfo();

		if (IsShowWindow == false)
			RsUIMode.Begin(eRsUIMode.Quest, RsUIMode.eOption.useWindowTask);
	}

	private static bool HasCutScene(int questId)
	{
		List<DBC_QuestCutSceneTable> all = DBC_QuestCutSceneTable.GetAll();
		if (all == null)
			return false;

		for (int i = 0; i < all.Count; ++i)
		{
			if (all[i].QuestId == questId)
				return true;
		}
		return false;
	}

	private static bool IsGenderGirl(bool genderCheck)
	{
		if (genderCheck && RsGlobalUserMgr.Get.MyData.Char.Char_ID == 200)
			return false;
		return true;
	}

	/// <summary>
	/// Fills CDQuestMain from the current quest's table rows and progress.
	/// </summary>
	public void UpdateQuestInfo()
	{
		if (m_CurrentQuestInfo == null)
			return;

		// The quest may have been replaced or finished since it was opened.
		CDQuestInfo questInfo = RsGlobalUserMgr.Get.MyData.Quest.GetQuestInfo(m_CurrentQuestInfo.m_QuestId);
		if (questInfo == null)
		{
			if (IsShowWindow)
				CloseWindow();
			return;
		}
		m_CurrentQuestInfo = questInfo;

		CDQuestMain cd = CDQuestMain.Get;
		cd.DataInit();

		DBC_QuestInfoTable questData = DBC_QuestInfoTable.GetData(questInfo.m_QuestId, true);
		if (questData != null)
		{
			cd.QuestTitle = questData.QuestTitle;
			cd.QuestScript = questData.QuestNpcScript;
			cd.RewDesc = questData.RewDesc;
			cd.IsTypeMain = questData.QuestType == Type_QuestType.MAINQUEST;
			cd.IsCutScene = HasCutScene(questInfo.m_QuestId);

			DBC_NpcData npcData = DBC_NpcData.GetData(questData.ReqNpcId, true);
			if (npcData != null)
			{
				cd.NpcName = npcData.NpcName;
				cd.NpcIconName = npcData.NpcIcon;
			}

			SetReward(questData.RewType1, questData.RewStatusValue1, IsGenderGirl(questData.IsGenderCheck1) ? questData.RewItemId1 : questData.RewItemId1_Male, questData.RewItemCnt1);
			SetReward(questData.RewType2, questData.RewStatusValue2, IsGenderGirl(questData.IsGenderCheck2) ? questData.RewItemId2 : questData.RewItemId2_Male, questData.RewItemCnt2);
			SetReward(questData.RewType3, questData.RewStatusValue3, IsGenderGirl(questData.IsGenderCheck3) ? questData.RewItemId3 : questData.RewItemId3_Male, questData.RewItemCnt3);

			if (ObjectHandlerNpc != null)
			{
				ObjectHandlerNpc.DisplayNpcID = questData.ReqNpcId;
				ObjectHandlerNpc.DisplayType = RsObjectHandler.eDisplay.Npc;
				if (string.IsNullOrEmpty(questData.ReqNpcAnim) == false)
					ObjectHandlerNpc.SettingStartAnimInfo(questData.ReqNpcAnim, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, false, string.Empty);
				ObjectHandlerNpc.SpawnObject();
			}
		}

		for (int i = 0; i < MAX_STEP_COUNT; ++i)
		{
			CDQuestStep step = cd.GetQuestStep(i);
			if (i >= questInfo.QuestStepInfoList.Count)
			{
				step.IsVisible = false;
				continue;
			}

			CDQuestStepInfo stepInfo = questInfo.QuestStepInfoList[i];
			DBC_QuestStepTable stepData = DBC_QuestStepTable.GetData(stepInfo.StepId, true);

			step.IsVisible = true;
			step.IsClear = stepInfo.IsComplete || stepInfo.IsGiveTypeComplete;
			step.ProgressValue = stepInfo.ProgressValue;
			step.PassPriceValue = stepInfo.GetPassPriceValue();

			if (stepData != null)
			{
				step.Desc = IsGenderGirl(stepData.IsGenderCheck) ? stepData.StepDesc : stepData.StepDescMale;
				step.ComplateValue = stepData.Value2;
				step.IsPass = stepData.IsPass && step.IsClear == false;
				step.IsGoFindItem = (stepData.StepType == Ref_StepType.GIVE_ITEM || stepData.StepType == Ref_StepType.HAVE_ITEM) && step.IsClear == false;
			}
		}

		cd.IsEnableComplate = questInfo.IsEnableComplete;

		EventExecuteUpdateInfo();
	}

	private void SetReward(Ref_RewardType rewardType, int statusValue, int itemId, int itemCnt)
	{
		CDQuestMain cd = CDQuestMain.Get;
		switch (rewardType)
		{
			case Ref_RewardType.EXP: cd.RewExp = statusValue; break;
			case Ref_RewardType.GOLD: cd.RewGold = statusValue; break;
			case Ref_RewardType.CASH: cd.RewCash = statusValue; break;
			case Ref_RewardType.HEART: cd.RewHeart = statusValue; break;
			case Ref_RewardType.ITEM:
				if (cd.RewItemId1 == 0) { cd.RewItemId1 = itemId; cd.RewItemCnt1 = itemCnt; }
				else if (cd.RewItemId2 == 0) { cd.RewItemId2 = itemId; cd.RewItemCnt2 = itemCnt; }
				else if (cd.RewItemId3 == 0) { cd.RewItemId3 = itemId; cd.RewItemCnt3 = itemCnt; }
				break;
		}
	}

	/// <summary>
	/// After the cut scene: the quest's steps are read again and the window redrawn.
	/// </summary>
	public void QuestStepCheck()
	{
		RsGlobalUserMgr.Get.MyData.Quest.UpdateStepTypeGiveItem();
		UpdateQuestInfo();
	}

	/// <summary>
	/// How many of the item the current quest still asks for in its item steps.
	/// </summary>
	public int CurrentQuestRequireCount(int itemId)
	{
		if (m_CurrentQuestInfo == null)
			return 0;

		int count = 0;
		for (int i = 0; i < m_CurrentQuestInfo.QuestStepInfoList.Count; ++i)
		{
			CDQuestStepInfo stepInfo = m_CurrentQuestInfo.QuestStepInfoList[i];
			if (stepInfo.IsComplete)
				continue;

			DBC_QuestStepTable stepData = DBC_QuestStepTable.GetData(stepInfo.StepId, true);
			if (stepData == null)
				continue;
			if (stepData.StepType != Ref_StepType.GIVE_ITEM && stepData.StepType != Ref_StepType.HAVE_ITEM)
				continue;

			int stepItemId = RsGlobalUserMgr.Get.MyData.Quest.IsGenderGirl(stepData, RsGlobalUserMgr.Get.MyData.Char.Char_ID) ? stepData.Value1 : stepData.Value6;
			if (stepItemId == itemId)
				count += stepData.Value2;
		}
		return count;
	}

	/// <summary>
	/// The player leaves the quest to go and get what it asks for.
	/// </summary>
	public void OutQuestNpc()
	{
		if (RsUtil.IsExistModeNow(eRsUIMode.Quest))
			RsUIMode.End(eRsUIMode.Quest, RsUIMode.eOption.useWindowTask);
		else if (IsShowWindow)
			CloseWindow();
	}

	public void OnButton_Complete()
	{
		if (m_CurrentQuestInfo == null || m_CurrentQuestInfo.IsEnableComplete == false)
			return;

		RsTask.Get.Request(RsRequest._CompleteFinishQuestReq(m_CurrentQuestInfo.m_QuestId));
	}

	public void OnButton_CutScene()
	{
		if (m_CurrentQuestInfo != null)
			RsUIMode.WindowQuestCutScene.OpenCutScene(m_CurrentQuestInfo);
	}

	public void OnButton_Close()
	{
		OutQuestNpc();
	}

	/// <summary>
	/// Reply of the server to the completion: the rewards and the experience go to the player, the
	/// given items leave the inventory, the quest is dropped, and the result window shows.
	/// </summary>
	public void Res_QuestComplete_Valrinor(FinishQuestRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		// _CompleteFinishQuestReq leaves its wait lock to this reply on the Valrinor server.
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock.CheckOnce, false);

		// The result window settles the HUD counters (CDHudDisplay.SettingEnd) when it closes.
		if (data.givenRewards != null)
		{
			for (int i = 0; i < data.givenRewards.Count; i++)
			{
				CDHudDisplay.SettingBegin(data.givenRewards[i].reward);
				RsGlobalUserMgr.Get.MyData.SetByReward_Valrinor(data.givenRewards[i]);
			}
		}

		if (data.deletedDressroomItems != null && data.deletedDressroomItems.Count > 0)
			RsGlobalUserMgr.Get.MyData.Inventory.UpateRemoveUniqueItems(data.deletedDressroomItems, RsGlobalUserMgr.Get.MyData.Char.EquipItems);

		if (data.subratedUserStackItems != null)
			RsGlobalUserMgr.Get.MyData.Inventory.UpateRemoveStackItems(data.subratedUserStackItems);

		RsGlobalUserMgr.Get.MyData.LevelInfo.UserExp = data.userExp;
		RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel = data.userLevel;

		RsGlobalUserMgr.Get.MyData.Quest.RemoveQuest(data.finishedQuestId);
		RsGlobalUserMgr.Get.MyData.Quest.UpdateQuestState();
		RsGlobalUserMgr.Get.MyData.LateUpdateInfo();

		m_CurrentQuestInfo = null;

		RsUIMode.WindowRoomQuest.UpdateQuestList();
		RsUIMode.WindowQuestResult.SetQuestInfo(data.finishedQuestId, data.givenRewards);
	}
}
