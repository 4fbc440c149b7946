/*
 * Runs the exchange machine's main window. It mirrors the selection held in CDExchangeItem: the
 * chosen item, the count slider, the rare reward icons and the reward list. It also carries out
 * the exchange. The exchange button opens a confirmation box, and OK queues _ExchangeItem as a
 * task that sends the request. Res_ExchangeItem stores a successful result in CDExchangeItem and
 * asks this window to play a timed loading countdown. When the countdown ends, the spent money is
 * taken off the profile and the result mode begins. m_msgbox holds the pending confirmation, so a
 * second one is not opened while it is set.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[ContextLink(typeof(CDExchangeItem))]
public class RsUIWindowExchangeItem : RsUIWindow
{
	public RsUIItemIcon m_ExchangeItem;

	public RsUIItemIcon[] m_RareRewards;

	public RsUILayoutScrollView RewardItemLayout;

	public RsUISubState m_LoadingSubState;

	public UISlider m_CountSlider;

	public UIProgressBar m_LoadingProgress;

	private RsUIMessageBox m_msgbox;

	/// <summary>
	/// Length of the loading countdown in seconds; _ExchangeLoading raises anything below 0.1 to
	/// 0.1.
	/// </summary>
	public float m_ExchangeLoadingTime = 2f;

	/// <summary>
	/// Layout items returned by the last AutoSettingLayout call for the reward list; emptied on
	/// hide.
	/// </summary>
	private List<RsUILayoutItem> m_items = new List<RsUILayoutItem>();

	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();
		SetContext(CDExchangeItem.Get);
	}

	protected override void OnShowBefore()
	{
		base.OnShowBefore();
		// Drops any box reference left from an earlier showing, since a non-null m_msgbox would
		// block OnButton_ExchangeItem.
		m_msgbox = null;
	}

	protected override void OnShowAfter()
	{
		base.OnShowAfter();
		// The selected item and slider are refreshed before the reward list, which is built from
		// the same CDExchangeItem state.
		UpdateExchangeItem();
		UpdateLayoutScroll();
	}

	protected override void OnHideAfter()
	{
		base.OnHideAfter();
		if (null != m_ExchangeItem)
		{
			m_ExchangeItem.EmptySlot();
		}
		for (int i = 0; i < m_RareRewards.Length; i++)
		{
			if (null != m_RareRewards[i])
			{
				m_RareRewards[i].EmptySlot();
			}
		}
		m_items.Clear();
		if (RewardItemLayout != null)
		{
			RewardItemLayout.ClearLayout();
		}
	}

	public void OnButton_SelectItem()
	{
		RsUIWindowExchangeItemSelect window = RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowExchangeItemSelect>(eRsWindowType.ExchangeMachine_Select);
		if (null != window)
		{
			window.ShowExchangeItemSelect();
		}
	}

	public void UpdateExchangeItem()
	{
		if (null != m_LoadingSubState)
		{
			// Every refresh hides the loading state; only _ExchangeLoading turns it on.
			m_LoadingSubState.SetState(eRsUISubState.Exchange_Loading_Off);
		}
		RsExchangeData selectedExchangeData = CDExchangeItem.Get.SelectedExchangeData;
		// With nothing selected, the icon is emptied and the slider gets zero steps at value 0.
		if (!CDExchangeItem.Get.IsSelectedItem || selectedExchangeData == null)
		{
			if (null != m_ExchangeItem)
			{
				m_ExchangeItem.EmptySlot();
			}
			if (null != m_CountSlider)
			{
				m_CountSlider.numberOfSteps = 0;
				m_CountSlider.Set(0f);
				m_CountSlider.ForceUpdate();
			}
		}
		else
		{
			if (null != m_ExchangeItem)
			{
				// A non-zero m_UniqueKey is the key sent as dressroomItemId in _ExchangeItem, and
				// such items are drawn with their two colors; other items get a plain item icon.
				if (selectedExchangeData.m_UniqueKey != 0L)
				{
					m_ExchangeItem.SetItem(selectedExchangeData.m_itemId, selectedExchangeData.m_colorA, selectedExchangeData.m_colorB);
				}
				else
				{
					m_ExchangeItem.SetItem(selectedExchangeData.m_itemId, Ref_IconDataType.ITEM);
				}
			}
			if (m_RareRewards != null)
			{
				for (int i = 0; i < m_RareRewards.Length; i++)
				{
					if (!(null == m_RareRewards[i]))
					{
						// A slot is emptied if the rare list has no entry at its index or that
						// entry's ItemId is 0.
						if (i < CDExchangeItem.Get.m_RareRewardList.Count && CDExchangeItem.Get.m_RareRewardList[i].ItemId != 0)
						{
							m_RareRewards[i].SetItem(CDExchangeItem.Get.m_RareRewardList[i].ItemId, Ref_IconDataType.ITEM);
						}
						else
						{
							m_RareRewards[i].EmptySlot();
						}
					}
				}
			}
			if (null != m_CountSlider)
			{
				if (CDExchangeItem.Get.MaxItemCount > 1)
				{
					// Maps the count range 1..Max onto 0..1; for example Max 5 and selected 3
					// gives (3-1)/4 = 0.5 on a 5-step slider.
					float sliderValue = (CDExchangeItem.Get.SelectedItemCount - 1) / (float)(CDExchangeItem.Get.MaxItemCount - 1);
					m_CountSlider.numberOfSteps = CDExchangeItem.Get.MaxItemCount;
					m_CountSlider.Set(sliderValue);
				}
				else
				{
					// When only one count is possible, the slider has a single step pinned at 1.
					m_CountSlider.numberOfSteps = 1;
					m_CountSlider.Set(1f);
				}
				m_CountSlider.ForceUpdate();
			}
			EventExecuteUpdateInfo();
		}
	}

	public void UpdateLayoutScroll(bool bShowPosSave = false)
	{
		if (null == RewardItemLayout)
		{
			return;
		}
		// An empty reward list clears the layout instead of building zero slots.
		if (0 < CDExchangeItem.Get.m_RewardList.Count)
		{
			List<CDExchangeReward> rewardList = CDExchangeItem.Get.m_RewardList;
			List<RsUILayoutItem.DrawData> list = new List<RsUILayoutItem.DrawData>();
			for (int i = 0; i < rewardList.Count; i++)
			{
				list.Add(new RsUILayoutExchangeRewardSlot.ItemSlotData(rewardList[i]));
			}
			// OnSlider_ValueChanged passes true for bShowPosSave; the show path uses the default
			// false.
			m_items = RewardItemLayout.AutoSettingLayout(bShowPosSave, list.Count, list);
		}
		else
		{
			RewardItemLayout.ClearLayout();
		}
	}

	public void OnButton_RareReward(GameObject go)
	{
		if (m_RareRewards == null)
		{
			return;
		}
		// The loop stops at the shorter of the slot array and the rare reward list.
		for (int i = 0; i < m_RareRewards.Length && CDExchangeItem.Get.m_RareRewardList.Count > i; i++)
		{
			// Only the slot whose own object was clicked shows a tooltip.
			if (!(null == m_RareRewards[i]) && !(go != m_RareRewards[i].gameObject))
			{
				DBC_ItemData data = DBC_ItemData.GetData(CDExchangeItem.Get.m_RareRewardList[i].ItemId);
				if (data != null && null != m_RareRewards[i].Icon)
				{
					RsUIMode.WindowTooltipString.ShowTooltip(data.Name, default(Vector3), m_RareRewards[i].Icon.transform, UIWidget.Pivot.Center, true, false);
				}
			}
		}
	}

	public void OnSlider_Increase()
	{
		if (!(null == m_CountSlider))
		{
			// One step is one count, for example 1/(5-1) = 0.25 on a 5-step slider; the result is
			// clamped to 1.
			float step = 1f / (m_CountSlider.numberOfSteps - 1);
			m_CountSlider.value = Mathf.Min(1f, m_CountSlider.value + step);
		}
	}

	public void OnSlider_Decrease()
	{
		if (!(null == m_CountSlider))
		{
			float step = 1f / (m_CountSlider.numberOfSteps - 1);
			m_CountSlider.value = Mathf.Max(0f, m_CountSlider.value - step);
		}
	}

	public void OnSlider_ValueChanged()
	{
		if (!(null == m_CountSlider))
		{
			// With at most one possible count, the slider is forced back to that count and the
			// selection is left unchanged.
			if (CDExchangeItem.Get.MaxItemCount <= 1)
			{
				m_CountSlider.Set(CDExchangeItem.Get.MaxItemCount);
				return;
			}
			// Inverse of the mapping in UpdateExchangeItem, truncated: value 0.5 on 5 steps gives
			// (int)(0.5*4)+1 = 3.
			int itemCount = (int)(m_CountSlider.value * (m_CountSlider.numberOfSteps - 1)) + 1;
			CDExchangeItem.Get.SetItemCount(itemCount);
			// The reward list depends on the chosen count, so it is rebuilt after each change.
			UpdateLayoutScroll(true);
		}
	}

	public void OnButton_ExchangeItem()
	{
		// Needs a selection, a positive count, an enabled exchange button and no open
		// confirmation.
		if (CDExchangeItem.Get.SelectedExchangeData != null && CDExchangeItem.Get.SelectedItemCount > 0 && CDExchangeItem.Get.EnableExchangeButton && null == m_msgbox)
		{
			m_msgbox = RsString.MsgBox(Ref_MessageBox.ExchangeItem_Confirm, OnMsgBoxResult);
		}
	}

	private void OnMsgBoxResult(RsUIMessageBox msgbox, Type_MessageBoxResult res)
	{
		if (res == Type_MessageBoxResult.OK)
		{
			// Selection and count are read when OK is pressed, not when the box was opened.
			RsTask.Get.Request(_ExchangeItem(CDExchangeItem.Get.SelectedExchangeData, CDExchangeItem.Get.SelectedItemCount));
		}
		// Cleared on every result so the button can open a new box.
		m_msgbox = null;
	}

	public void ShowExchangeLoading(ExchangeItemRes res)
	{
		if (res != null)
		{
			StartCoroutine(_ExchangeLoading(res));
		}
	}

	private IEnumerator _ExchangeLoading(ExchangeItemRes res)
	{
		// Back button and global input stay locked for the whole countdown and are released
		// together after it.
		RsUIBackButtonHandler.BlockExecuteBackButtonHandler = true;
		RsUIGlobalCommon.Get.GlobalInputLock(eRsLock._Exchange_Loading, true);
		if (null != m_LoadingSubState)
		{
			m_LoadingSubState.SetState(eRsUISubState.Exchange_Loading_On);
		}
		CDExchangeItem.Get.IsExchangeLoading = true;
		// Rate is 1 during loading and 0 after; UpdateButtonEnable is called at both points to
		// pick up the change.
		CDExchangeItem.Get.ExchangeLoadingRate = 1f;
		CDExchangeItem.Get.UpdateButtonEnable();
		float elapsedTime = 0f;
		// The progress bar drains from 1 to 0; with endtime 2 it shows 0.5 after one second.
		float endtime = Mathf.Max(0.1f, m_ExchangeLoadingTime);
		while (elapsedTime < endtime)
		{
			elapsedTime += RealTime.deltaTime;
			if (null != m_LoadingProgress)
			{
				m_LoadingProgress.value = 1f - elapsedTime / endtime;
			}
			yield return true;
		}
		CDExchangeItem.Get.IsExchangeLoading = false;
		CDExchangeItem.Get.ExchangeLoadingRate = 0f;
		CDExchangeItem.Get.UpdateButtonEnable();
		RsUIBackButtonHandler.BlockExecuteBackButtonHandler = false;
		RsUIGlobalCommon.Get.GlobalInputLock(eRsLock._Exchange_Loading, false);
		if (null != m_LoadingSubState)
		{
			m_LoadingSubState.SetState(eRsUISubState.Exchange_Loading_Off);
		}
		// The money the server reports as used is subtracted locally from each currency, then
		// written back to the profile.
		UserMoney currentMoney = RsGlobalUserMgr.Get.MyData.Profile.GetCurrentMoney();
		currentMoney.gold -= res.usedMoney.gold;
		currentMoney.heart -= res.usedMoney.heart;
		currentMoney.cashFree -= res.usedMoney.cashFree;
		currentMoney.cashPay -= res.usedMoney.cashPay;
		RsGlobalUserMgr.Get.MyData.Profile.SetByDB(currentMoney);
		// The result window opens only after the countdown and the money update.
		RsUIMode.Begin(eRsUIMode.ExchangeMachine_Result, RsUIMode.eOption.useWindowTask);
	}

	public static IEnumerator _ExchangeItem(RsExchangeData data, int nCnt)
	{
		// A missing selection or a count below 1 sends nothing.
		if (data == null || nCnt < 1)
		{
			yield break;
		}
		// The request is sent only when RsNetwork.Kind is Valrinor; for any other kind the
		// coroutine ends without doing anything.
		if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
		{
			// The packet wait window covers the request and is hidden once the response has been
			// handled.
			RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._Exchange_Req, true);
			ExchangeItemReq req = new ExchangeItemReq();
			req.itemId = data.m_itemId;
			req.dressroomItemId = data.m_UniqueKey;
			req.count = nCnt;
			yield return RsNetwork.Get.RequestValrinor<ExchangeItemRes>(req, Res_ExchangeItem);
			RsUIGlobalCommon.Get.SetActivePacketWaitWindow(eRsLock._Exchange_Req, false);
		}
	}

	public static eCommonResponse Res_ExchangeItem(Ref_CmdResult cmdResult, ExchangeItemRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		// Success returns PassThrough; every other command result returns NextExecute.
		if (cmdResult == Ref_CmdResult.SUCCESS)
		{
			CDExchangeItem.Get.SetResult(res);
			// If the main window is not found, the result is still stored but no countdown runs.
			RsUIWindowExchangeItem window = RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowExchangeItem>(eRsWindowType.ExchangeMachine_Main);
			if (null != window)
			{
				window.ShowExchangeLoading(res);
			}
			return eCommonResponse.PassThrough;
		}
		return eCommonResponse.NextExecute;
	}

	/// <summary>
	/// Unity calls this on pause or resume; any pending confirmation is closed and forgotten, so
	/// the exchange needs a new confirmation.
	/// </summary>
	private void OnApplicationPause(bool state)
	{
		if (null != m_msgbox)
		{
			if (m_msgbox.IsShowWindow)
			{
				m_msgbox.CloseMsgBox();
			}
			m_msgbox = null;
		}
	}
}
