/*
 * Credits each reward the server gave for the completed daily missions to the player's data, turns
 * it into a reward slot, and lists the slots in the scroll view. The server's final experience and
 * level then overwrite the player's before the window opens. OnHideAfter empties the slot list and
 * the scroll view, so the next call starts from nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;

/// <summary>
/// Result window of the daily mission completion reward (Daily_Mission_Result): credits the
/// rewards of the day to the user and lists them.
/// </summary>
public class RsUIWindowDailyMissionResult : RsUIWindow
{
	public RsUILayoutScrollView RewardScrollView;
	public UIRect m_UIRect;
	public UILabel Label_Title;

	private List<RsUILayoutItem> LayoutItems = new List<RsUILayoutItem>();

	protected override void OnHideAfter()
	{
		base.OnHideAfter();

		LayoutItems.Clear();
		if (RewardScrollView != null)
		{
			RewardScrollView.ClearLayout(false);
		}
	}

	public void ShowMissionResultWindow(ReceiveCompleteMissionRewardRes data)
	{
		List<RsUILayoutItem.DrawData> list = new List<RsUILayoutItem.DrawData>();

		// A null reward list still sets the level and experience and opens the window, only with
		// no slots.
		if (data.givenRewards != null)
		{
			for (int i = 0; i < data.givenRewards.Count; i++)
			{
				GivenReward givenReward = data.givenRewards[i];
				Reward reward = givenReward.reward;

				RsGlobalUserMgr.Get.MyData.SetByReward_Valrinor(givenReward);

				// Reward types: 1 exp, 2 gold, 3 heart, 4 cash, 5 item, 6 good feeling.
				switch (reward.rewardType)
				{
				// Each type fills its own argument of ItemSlotData and leaves the rest zero or
				// null: gold is first, heart second, cash third, the item fourth, experience
				// sixth, and good feeling the last two, so any other type gets no slot and the
				// list can be shorter than givenRewards.
				case (int)Ref_RewardType.EXP:
					list.Add(new RsUILayoutRewardSlot.ItemSlotData(0f, 0, 0, null, null, reward.statusValue, m_UIRect, 0, 0));
					break;
				case (int)Ref_RewardType.GOLD:
					list.Add(new RsUILayoutRewardSlot.ItemSlotData(reward.statusValue, 0, 0, null, null, 0, m_UIRect, 0, 0));
					break;
				case (int)Ref_RewardType.HEART:
					list.Add(new RsUILayoutRewardSlot.ItemSlotData(0f, reward.statusValue, 0, null, null, 0, m_UIRect, 0, 0));
					break;
				case (int)Ref_RewardType.CASH:
					list.Add(new RsUILayoutRewardSlot.ItemSlotData(0f, 0, reward.statusValue, null, null, 0, m_UIRect, 0, 0));
					break;
				case (int)Ref_RewardType.ITEM:
				{
					UserStackItem item = new UserStackItem();
					item.itemId = reward.itemId;
					item.count = reward.itemCnt;
					list.Add(new RsUILayoutRewardSlot.ItemSlotData(0f, 0, 0, item, null, 0, m_UIRect, 0, 0));
					break;
				}
				case (int)Ref_RewardType.GOODFEELING:
					list.Add(new RsUILayoutRewardSlot.ItemSlotData(0f, 0, 0, null, null, 0, m_UIRect, reward.gfNpcId, reward.gfValue));
					break;
				}
			}
		}

		// The server's level and experience are the final values after the rewards.
		RsGlobalUserMgr.Get.MyData.LevelInfo.UserExp = data.userExp;
		RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel = data.userLevel;
		// Runs only after the level and experience are written, so it sees the final values.
		RsGlobalUserMgr.Get.MyData.LateUpdateInfo();

		CDDailyMissionMain.Get.IsEnableComplete = false;

		LayoutItems.Clear();
		if (RewardScrollView != null)
		{
			// Without a scroll view LayoutItems stays empty from the Clear above.
			LayoutItems = RewardScrollView.AutoSettingLayout(false, list.Count, list);
		}

		ShowWindow();
	}

	public void OnButton_Close()
	{
		CloseWindow();
	}
}
