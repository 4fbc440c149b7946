/*
 * Shows the player's quests as a scroll list that is rebuilt only while the sub-state is
 * QuestOpen. Showing the window first refreshes give-item step data and then rebuilds the list.
 * The quests are copied from the user's quest dictionary, sorted by sort state and then by id, and
 * turned into layout draw data. UpdateStepInfo later walks the layout items that the rebuild
 * returned and updates give-item progress from inventory counts.
 */
using System;
using System.Collections.Generic;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using UnityEngine;

[ContextLink(typeof(CDQuest))]
public class RsUIWindowRoomQuest : RsUIWindow
{
	public RsUILayoutScrollView QuestSlotLayout;

	public UIProgressBar m_QuestSlotProgressBar;

	public Color QuestTypeMain;

	public Color QuestTypeSub;

	public Color QuestTypeEvent;

	public UIRect ListRect;

	public RsUISubState UISubState;

	private List<RsUILayoutItem> LayoutItems = new List<RsUILayoutItem>();

	public List<CDQuestInfo> QuestInfoList = new List<CDQuestInfo>();

	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();
	}

	protected override void OnShowAfter()
	{
		base.OnShowAfter();
		// The give-item steps are refreshed before the list is built, so the rows start from
		// current data.
		RsGlobalUserMgr.Get.MyData.Quest.UpdateStepTypeGiveItem();
		this.UpdateQuestList();
	}

	public override void OnShowBatchProcessing(string keyName, RsUIModeArgs args)
	{
		base.OnShowBatchProcessing(keyName, args);
	}

	public void OnClcikQuestListOpen()
	{
		this.UpdateQuestList();
	}

	/// <summary>
	/// Closing the list does not rebuild it and only updates quest state.
	/// </summary>
	public void OnClcikQuestListClose()
	{
		RsGlobalUserMgr.Get.MyData.Quest.UpdateQuestState();
	}

	public void UpdateQuestList()
	{
		// When the list is closed or there is no sub-state object, QuestInfoList and the layout
		// keep their previous contents.
		if (this.UISubState == null || this.UISubState.LastSubStateName != eRsUISubState.QuestOpen.ToString())
		{
			return;
		}
		this.QuestInfoList.Clear();
		foreach (CDQuestInfo value in RsGlobalUserMgr.Get.MyData.Quest.QuestInfoDict.Values)
		{
			this.QuestInfoList.Add(value);
		}
		// Lower sort state comes first, and equal states fall back to QuestId. For example, state
		// 0 with id 210 comes before state 1 with id 105, and within state 0 id 105 comes before
		// id 210.
		this.QuestInfoList.Sort(delegate(CDQuestInfo left, CDQuestInfo right)
		{
			int leftState = (int)left.questSortState;
			int rightState = (int)right.questSortState;
			if (leftState < rightState)
			{
				return -1;
			}
			if (leftState > rightState)
			{
				return 1;
			}
			if (left.QuestData.QuestId < right.QuestData.QuestId)
			{
				return -1;
			}
			if (left.QuestData.QuestId > right.QuestData.QuestId)
			{
				return 1;
			}
			return 0;
		});
		this.UpdateLayoutScrollQuest(this.QuestInfoList);
		this.EventExecuteUpdateInfo();
	}

	/// <summary>
	/// With a null layout or a null list, LayoutItems keeps its old items. Otherwise it is replaced
	/// by what AutoSettingLayout returns.
	/// </summary>
	public void UpdateLayoutScrollQuest(List<CDQuestInfo> DisplayItems)
	{
		if (this.QuestSlotLayout != null && DisplayItems != null)
		{
			List<RsUILayoutItem.DrawData> list = new List<RsUILayoutItem.DrawData>();
			for (int i = 0; i < DisplayItems.Count; i++)
			{
				list.Add(new RsUILayoutQuestSlot.ItemSlotData(DisplayItems[i], this.ListRect));
			}
			this.LayoutItems = this.QuestSlotLayout.AutoSettingLayout(false, DisplayItems.Count, list);
		}
	}

	public bool IsListOpenState()
	{
		return this.UISubState != null && this.UISubState.LastSubStateName == eRsUISubState.QuestOpen.ToString();
	}

	/// <summary>
	/// Walks the current layout items, not QuestInfoList, and touches only GIVE_ITEM steps.
	/// Progress is the inventory count of the item in Value1, and the step completes when progress
	/// reaches Value2. For example, with Value2 of 5, a count of 3 leaves it incomplete and a count
	/// of 6 completes it. A step is rewritten only when the count differs.
	/// </summary>
	public void UpdateStepInfo()
	{
		for (int i = 0; i < this.LayoutItems.Count; i++)
		{
			RsUILayoutItem RsUILayoutItem = this.LayoutItems[i];
			RsUILayoutQuestSlot.ItemSlotData itemSlotData = RsUILayoutItem.mDrawData as RsUILayoutQuestSlot.ItemSlotData;
			if (itemSlotData != null)
			{
				CDQuestInfo questInfo = itemSlotData.QuestInfo;
				bool isProgressChanged = false;
				for (int j = 0; j < questInfo.QuestStepInfoList.Count; j++)
				{
					CDQuestStepInfo stepInfo = questInfo.QuestStepInfoList[j];
					if (stepInfo.StepType == (int)Ref_StepType.GIVE_ITEM)
					{
						DBC_QuestStepTable stepTable = DBC_QuestStepTable.GetData(stepInfo.StepId, true);
						int itemCount = RsGlobalUserMgr.Get.MyData.Inventory.GetItemCount(stepTable.Value1);
						if (stepInfo.ProgressValue != itemCount)
						{
							isProgressChanged = true;
							stepInfo.ProgressValue = itemCount;
							stepInfo.IsComplete = (stepInfo.ProgressValue >= stepTable.Value2);
						}
					}
				}
			}
		}
	}
}
