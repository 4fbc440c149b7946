/*
 * Shows what an exchange produced and hands it to the player. Before showing, one slot is filled
 * per entry of CDExchangeItem.m_ResultList and unused slots are hidden. After the show action, the
 * rare or normal stamp animation plays, and the exchange button is enabled when it ends. The
 * reward button applies the stored server result to inventory and money, starts fly-out displays
 * for each result and ends the result mode. m_bBtnReward limits that to once per showing.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RsUIWindowExchangeResult : RsUIWindow
{
	/// <summary>
	/// The scene objects for one result slot.
	/// </summary>
	[Serializable]
	public class RsExchangeResult
	{
		public GameObject m_RootObj;

		public GameObject m_effRare;

		public RsUIItemIcon m_icon;

		public RsUIItemAmount m_amount;
	}

	public GameObject m_normal;

	public GameObject m_rare;

	public RsExchangeResult[] m_results;

	public RsUIButton m_btnExchange;

	private RsUITweenAnimPlayer m_tweenNormal;

	private RsUITweenAnimPlayer m_tweenRare;

	private bool m_bBtnReward;

	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();
		if (null != m_normal)
		{
			m_tweenNormal = m_normal.GetComponent<RsUITweenAnimPlayer>();
		}
		if (null != m_rare)
		{
			m_tweenRare = m_rare.GetComponent<RsUITweenAnimPlayer>();
		}
		if (m_results != null)
		{
			for (int i = 0; i < m_results.Length; i++)
			{
				if (m_results[i] != null && null != m_results[i].m_icon)
				{
					// Reuses an existing UIEventListener or adds one, so icon clicks reach
					// OnButton_RewardClick.
					UIEventListener listener = m_results[i].m_icon.gameObject.GetComponent<UIEventListener>();
					if (null == listener)
					{
						listener = m_results[i].m_icon.gameObject.AddComponent<UIEventListener>();
					}
					if (null != listener)
					{
						listener.onClick += OnButton_RewardClick;
					}
				}
			}
		}
	}

	protected override void OnShowBefore()
	{
		base.OnShowBefore();
		if (null != m_btnExchange)
		{
			m_btnExchange.isEnabled = false;
		}
		if (null != m_tweenRare)
		{
			// Both stamp animations start hidden; _WaitStampEffect turns on one of them.
			m_tweenRare.SetActiveWithTween(is_on: false, is_forward_enable: true, is_ignore_disable_tween: false);
		}
		if (null != m_tweenNormal)
		{
			m_tweenNormal.SetActiveWithTween(is_on: false, is_forward_enable: true, is_ignore_disable_tween: false);
		}
		if (m_results != null)
		{
			List<RsExchangeResultData> resultList = CDExchangeItem.Get.m_ResultList;
			for (int i = 0; i < m_results.Length; i++)
			{
				if (m_results[i] != null)
				{
					// Slots past the end of the result list are hidden; results past the last slot
					// are not shown.
					if (resultList.Count <= i)
					{
						RsUtil.SetActive(m_results[i].m_RootObj, false);
						continue;
					}
					if (null != m_results[i].m_icon)
					{
						m_results[i].m_icon.SetItem(resultList[i].m_itemId, Ref_IconDataType.ITEM);
					}
					if (null != m_results[i].m_amount)
					{
						m_results[i].m_amount.SetAmount(resultList[i].m_itemId, resultList[i].m_count);
					}
					RsUtil.SetActive(m_results[i].m_effRare, resultList[i].m_isRare);
					RsUtil.SetActive(m_results[i].m_RootObj, true);
				}
			}
		}
		// Arms the reward button for this showing.
		m_bBtnReward = true;
	}

	protected override void OnShowActionFinish()
	{
		base.OnShowActionFinish();
		StartCoroutine(_WaitStampEffect());
	}

	public void OnButton_GetReward()
	{
		if (m_bBtnReward)
		{
			// Disarmed first, so repeated taps do nothing until the window is shown again.
			m_bBtnReward = false;
			if (CDExchangeItem.Get.m_result != null)
			{
				RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(CDExchangeItem.Get.m_result.stackItemInfo);
				RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(CDExchangeItem.Get.m_result.dressroomItemInfo, RsGlobalUserMgr.Get.MyData.Char.EquipItems);
				RsGlobalUserMgr.Get.MyData.LateUpdateInfo();
				// Unique slot counts are recomputed after both item changes and LateUpdateInfo
				// have been applied.
				RsGlobalUserMgr.Get.MyData.Inventory.UpdateUniqueSlotCountInfo(RsGlobalUserMgr.Get.MyData.Char.EquipItems);
				int displayCount = 0;
				UserMoney value = RsGlobalUserMgr.Get.MyData.Profile.GetAdjustValue(CDExchangeItem.Get.m_result.resultMoney);
				CDHudDisplay.SettingBegin(value);
				List<RsExchangeResultData> resultList = CDExchangeItem.Get.m_ResultList;
				for (int i = 0; i < resultList.Count; i++)
				{
					// A fly-out starts at the window's position unless the slot has a root object;
					// results with no slot are skipped.
					Vector3 dispStartPos = base.transform.position;
					if (m_results != null)
					{
						if (m_results.Length <= i)
						{
							continue;
						}
						if (m_results[i] != null && null != m_results[i].m_RootObj)
						{
							dispStartPos = m_results[i].m_RootObj.transform.position;
						}
					}
					switch (RsUtil.GetRewardTypeByItemID(resultList[i].m_itemId))
					{
					case Ref_RewardType.ITEM:
						RsUIPanelResultObjMgr.Get.AddItem(resultList[i].m_itemId, resultList[i].m_count, ref displayCount, false, dispStartPos);
						break;
					case Ref_RewardType.GOLD:
						// Money amounts come from the adjusted total in value, not from the
						// result's m_count.
						RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.GOLD, value.gold, RsGlobalUserMgr.Get.MyData.Profile.Gold, ref displayCount, false, dispStartPos);
						break;
					case Ref_RewardType.CASH:
						RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.CASH, value.cashFree + value.cashPay, RsGlobalUserMgr.Get.MyData.Profile.Cash, ref displayCount, false, dispStartPos);
						break;
					case Ref_RewardType.HEART:
						RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.HEART, value.heart, RsGlobalUserMgr.Get.MyData.Profile.Heart, ref displayCount, false, dispStartPos);
						break;
					}
				}
				// The new money is written to the profile after the displays are queued and before
				// CDHudDisplay.SettingEnd.
				RsGlobalUserMgr.Get.MyData.Profile.SetByDB(CDExchangeItem.Get.m_result.resultMoney);
				CDHudDisplay.SettingEnd();
				// A set senedMail flag brings up the inventory-full message.
				if (CDExchangeItem.Get.m_result.senedMail)
				{
					RsString.MsgBox(Ref_MessageBox.ExchangeItem_Inventory_Full);
				}
			}
			// These run even when no server result is stored, so the result mode always ends.
			CDExchangeItem.Get.IsFinishResultDisplay = true;
			CDExchangeItem.Get.SetSameItem();
			RsUIMode.End(eRsUIMode.ExchangeMachine_Result, RsUIMode.eOption.useWindowTask);
		}
	}

	public void OnButton_RewardClick(GameObject go)
	{
		if (m_results == null)
		{
			return;
		}
		int clickedIndex = -1;
		for (int i = 0; i < m_results.Length; i++)
		{
			// go is compared with the icon's object, on which the click listener is registered.
			if (m_results[i] != null && null != m_results[i].m_icon && go == m_results[i].m_icon.gameObject)
			{
				clickedIndex = i;
				break;
			}
		}
		// The clicked slot must also have a matching entry in the result list.
		if (0 <= clickedIndex && clickedIndex < CDExchangeItem.Get.m_ResultList.Count && (null != m_results[clickedIndex].m_icon.Icon))
		{
			DBC_ItemData iconItemData = CDExchangeItem.Get.m_ResultList[clickedIndex].m_ItemData;
			RsUIMode.WindowTooltipString.ShowTooltip(iconItemData.Name, default(Vector3), m_results[clickedIndex].m_icon.Icon.transform, UIWidget.Pivot.Center, true, false);
		}
	}

	private IEnumerator _WaitStampEffect()
	{
		bool enable = true;
		// Fallback wait used when the animation for the result type is missing.
		float fwait = 0.1f;
		if (null != m_tweenRare)
		{
			// Comparing with enable (true) is the same as using m_hasRareResult directly.
			m_tweenRare.SetActiveWithTween(enable == CDExchangeItem.Get.m_hasRareResult, is_forward_enable: false, is_ignore_disable_tween: false);
		}
		if (null != m_tweenNormal)
		{
			m_tweenNormal.SetActiveWithTween(!CDExchangeItem.Get.m_hasRareResult, is_forward_enable: false, is_ignore_disable_tween: false);
		}
		if (CDExchangeItem.Get.m_hasRareResult)
		{
			if (null != m_tweenRare)
			{
				fwait = m_tweenRare.SelfEnableTotalDuration;
			}
		}
		else if (null != m_tweenNormal)
		{
			fwait = m_tweenNormal.SelfEnableTotalDuration;
		}
		// The exchange button stays disabled until the chosen stamp animation's full duration has
		// passed.
		yield return new WaitForSeconds(fwait);
		if (null != m_btnExchange)
		{
			m_btnExchange.isEnabled = true;
		}
	}
}
