/*
 * Reward popup reused for three results: tutorial completion, pet exploration items and
 * treasure-box contents. Each Show method sets the labels and which of the two character handlers
 * is active, builds slot draw data, lays it out in RewardScrollView (kept in LayoutItems) and
 * opens the window, keeping its reward source in RewardResult, PetExploreItemDic or
 * TreasureReward. When hiding starts, OnHideActionStart reads those sources and passes each reward
 * to RsUIPanelResultObjMgr with its matching slot's position, found by GetLayoutObject, so the
 * layout must still exist then; OnHideAfter drops it afterwards. The treasure path also applies
 * rewards to the local user data while building slots.
 */
using com.adjust.sdk;
using ZenteDex.GameData;
using ZenteDex.Network;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[ContextLink(typeof(ZenteDex.GameContext.CDTutorial))]
public class RsUIWindowTutorialReward : RsUIWindow
{
	/// <summary>
	/// Character shown for tutorial results; SetAnimation replays its animation.
	/// </summary>
	public RsObjectHandler m_ObjectHandler;
	/// <summary>
	/// Pet model shown for pet-exploration and treasure-box results; the tutorial path deactivates
	/// it.
	/// </summary>
	public RsObjectHandler PetHandler;
	public RsUILayoutScrollView RewardScrollView;
	public UIRect m_UIRect;
	public UILabel Label_Title;
	public UILabel Label_Reward;
	/// <summary>
	/// Tutorial result kept from ShowTutorialRewardWindow until OnHideActionStart uses it for the
	/// reward effects and sets it back to null.
	/// </summary>
	private SaveTutorialRes RewardResult;
	public RsUIButton Button_Share;
	public RsUIChildWidgetAlign ButtonAlign;
	/// <summary>
	/// Same list object as TreasureReward after ShowTreasureBoxReward; OnClick_GameFeed sorts and
	/// reads it, so sorting also reorders TreasureReward until hiding replaces that field.
	/// </summary>
	public List<GivenReward> m_rewards;
	/// <summary>
	/// Layout items returned by the scroll view for the current rewards; GetLayoutObject searches
	/// them for effect start positions.
	/// </summary>
	private List<RsUILayoutItem> LayoutItems = new List<RsUILayoutItem>();
	/// <summary>
	/// Item id to gained count from the last pet exploration, summed over duplicate ids; replayed
	/// as item effects on hide.
	/// </summary>
	private Dictionary<int, int> PetExploreItemDic = new Dictionary<int, int>();
	/// <summary>
	/// Box rewards kept for the hide effects; replaced by a new empty list once they have been
	/// replayed.
	/// </summary>
	private List<GivenReward> TreasureReward = new List<GivenReward>();
	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();
	}
	/// <summary>
	/// Runs as hiding begins, while the slots still exist, so each reward effect can start at its
	/// slot's position; every call falls back to this window's own position when GetLayoutObject
	/// finds no slot. RewardResult and TreasureReward are cleared at the end so a later hide does
	/// not replay them.
	/// </summary>
	protected override void OnHideActionStart()
	{
		base.OnHideActionStart();
		if (RsUIPanelResultObjMgr.Get != null)
		{
			if (RewardResult != null)
			{
				// One counter passed by reference through all money and item calls for the
				// tutorial result.
				int effectIndex = 0;
				if (RewardResult.money != null)
				{
					if (RewardResult.money.gold > 0L)
					{
						GameObject layoutObject = GetLayoutObject(Ref_RewardType.GOLD, 0);
						// The long gold amount is cast to int for AddPrice, alongside the
						// profile's current gold.
						RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.GOLD, (int)RewardResult.money.gold, RsGlobalUserMgr.Get.MyData.Profile.Gold, ref effectIndex, false, (!(layoutObject != null)) ? base.transform.position : layoutObject.transform.position);
					}
					if (RewardResult.money.cashFree > 0)
					{
						GameObject layoutObject = GetLayoutObject(Ref_RewardType.CASH, 0);
						RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.CASH, RewardResult.money.cashFree, RsGlobalUserMgr.Get.MyData.Profile.Cash, ref effectIndex, false, (!(layoutObject != null)) ? base.transform.position : layoutObject.transform.position);
					}
					if (RewardResult.money.heart > 0)
					{
						GameObject layoutObject = GetLayoutObject(Ref_RewardType.HEART, 0);
						RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.HEART, RewardResult.money.heart, RsGlobalUserMgr.Get.MyData.Profile.Heart, ref effectIndex, false, (!(layoutObject != null)) ? base.transform.position : layoutObject.transform.position);
					}
				}
				// Each added stack item uses the slot whose item id matches, as built by
				// UpdateLayout.
				if (RewardResult.stackItemInventory != null && RewardResult.stackItemInventory.added != null)
				{
					IDictionaryEnumerator enumerator = RewardResult.stackItemInventory.added.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							UserStackItem userStackItem = enumerator.Value as UserStackItem;
							GameObject layoutObject = GetLayoutObject(Ref_RewardType.ITEM, userStackItem.itemId);
							RsUIPanelResultObjMgr.Get.AddItem(userStackItem.itemId, userStackItem.count, ref effectIndex, false, (!(layoutObject != null)) ? base.transform.position : layoutObject.transform.position);
						}
					}
					finally
					{
						IDisposable disposable;
						if ((disposable = (enumerator as IDisposable)) != null)
						{
							disposable.Dispose();
						}
					}
				}
			}
			// Pet exploration gains accumulated in ShowPetExploreResult, with their own counter
			// starting at zero.
			if (PetExploreItemDic.Count > 0)
			{
				int effectIndex = 0;
				IDictionaryEnumerator enumerator = PetExploreItemDic.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						int key = (int)enumerator.Key;
						int value = (int)enumerator.Value;
						GameObject layoutObject = GetLayoutObject(Ref_RewardType.ITEM, key);
						RsUIPanelResultObjMgr.Get.AddItem(key, value, ref effectIndex, false, (!(layoutObject != null)) ? base.transform.position : layoutObject.transform.position);
					}
				}
				finally
				{
					IDisposable disposable2;
					IDisposable disposable = disposable2 = (enumerator as IDisposable);
					if (disposable2 != null)
					{
						disposable.Dispose();
					}
				}
				// The pet item balloon is removed once its items have been passed on for display.
				if (RsUIPanelFieldBalloon.Get != null)
				{
					RsUIPanelFieldBalloon.Get.RemoveBalloon(Ref_BalloonIconType.PETBUFFGETITEM);
				}
			}
			// Each box reward restarts effectIndex at zero, unlike the shared counters above.
			if (TreasureReward != null && TreasureReward.Count > 0)
			{
				for (int i = 0; i < TreasureReward.Count; i++)
				{
					GivenReward givenReward = TreasureReward[i];
					int effectIndex = 0;
					Reward reward = givenReward.reward;
					switch (reward.rewardType)
					{
					case (int)Ref_RewardType.GOLD:
					{
						GameObject layoutObject = GetLayoutObject(Ref_RewardType.GOLD, 0);
						RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.GOLD, reward.statusValue, RsGlobalUserMgr.Get.MyData.Profile.Gold, ref effectIndex, false, (!(layoutObject != null)) ? base.transform.position : layoutObject.transform.position);
						break;
					}
					case (int)Ref_RewardType.CASH:
					{
						GameObject layoutObject = GetLayoutObject(Ref_RewardType.CASH, 0);
						RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.CASH, reward.statusValue, RsGlobalUserMgr.Get.MyData.Profile.Cash, ref effectIndex, false, (!(layoutObject != null)) ? base.transform.position : layoutObject.transform.position);
						break;
					}
					case (int)Ref_RewardType.HEART:
					{
						GameObject layoutObject = GetLayoutObject(Ref_RewardType.HEART, 0);
						RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.HEART, reward.statusValue, RsGlobalUserMgr.Get.MyData.Profile.Heart, ref effectIndex, false, (!(layoutObject != null)) ? base.transform.position : layoutObject.transform.position);
						break;
					}
					case (int)Ref_RewardType.EXP:
					{
						GameObject layoutObject = GetLayoutObject(Ref_RewardType.EXP, 0);
						RsUIPanelResultObjMgr.Get.AddExp(reward.statusValue, RsGlobalUserMgr.Get.MyData.Profile.Heart, ref effectIndex, false, (!(layoutObject != null)) ? base.transform.position : layoutObject.transform.position);
						break;
					}
					case (int)Ref_RewardType.ITEM:
					{
						// Item rewards are wrapped in a temporary UserStackItem only to carry id
						// and count.
						UserStackItem userStackItem = new UserStackItem();
						userStackItem.itemId = reward.itemId;
						userStackItem.count = reward.itemCnt;
						GameObject layoutObject = GetLayoutObject(Ref_RewardType.ITEM, userStackItem.itemId);
						RsUIPanelResultObjMgr.Get.AddItem(userStackItem.itemId, userStackItem.count, ref effectIndex, false, (!(layoutObject != null)) ? base.transform.position : layoutObject.transform.position);
						break;
					}
					}
				}
			}
		}
		// Called on every hide, whichever show path ran, while CDHudDisplay.SettingBegin is called
		// per reward only in ShowTreasureBoxReward.
		CDHudDisplay.SettingEnd();
		RewardResult = null;
		// A new list rather than Clear, so m_rewards, which may reference the old list, keeps its
		// contents for OnClick_GameFeed.
		TreasureReward = new List<GivenReward>();
	}
	/// <summary>
	/// Runs after the hide effects have read LayoutItems, so the slots can be dropped now.
	/// </summary>
	protected override void OnHideAfter()
	{
		base.OnHideAfter();
		LayoutItems.Clear();
		if (RewardScrollView != null)
		{
			RewardScrollView.ClearLayout(false);
		}
	}
	/// <summary>
	/// Called by InvokeRepeating from the Show methods, at once and then every 5 seconds; restarts
	/// the happy animation on the tutorial character when it exists.
	/// </summary>
	public void SetAnimation()
	{
		if (m_ObjectHandler != null)
		{
			m_ObjectHandler.SettingStartAnimInfo("happy01", string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, false, string.Empty);
		}
	}
	/// <summary>
	/// Tutorial path: shows the main character, hides the pet and share button, then lays out the
	/// rewards. RewardResult must be set before UpdateLayout, which reads it and needs result.money
	/// to be non-null.
	/// </summary>
	public void ShowTutorialRewardWindow(SaveTutorialRes result)
	{
		m_ObjectHandler.IsObjectActive = true;
		PetHandler.IsObjectActive = false;
		RsUtil.SetActive(Button_Share, false);
		ButtonAlign.ReAlign();
		RsUtil.SetLabelText(Label_Title, RsString.Get(Ref_UIString.Title_Tutorial_Complete));
		RsUtil.SetLabelText(Label_Reward, RsString.Get(Ref_UIString.Title_Complete_reward));
		RewardResult = result;
		UpdateLayout();
		// Keeps replaying until CancelInvoke in OnButton_TutorialRewardWindow.
		InvokeRepeating("SetAnimation", 0f, 5f);
		ShowWindow();
	}
	/// <summary>
	/// Sends an analytics event, stops the repeating animation, then closes the window.
	/// </summary>
	public void OnButton_TutorialRewardWindow()
	{
		AdjustEvent adjustEvent = new AdjustEvent("qunbtr");
		Adjust.trackEvent(adjustEvent);
		CancelInvoke();
		CloseWindow();
	}
	/// <summary>
	/// Builds one slot per positive money field of RewardResult (gold, heart, free cash, paid
	/// cash), then one per added stack item and one per dressroom item, in that order. Free and
	/// paid cash both go into the cash argument, so each makes its own cash slot. Does nothing when
	/// RewardScrollView is missing.
	/// </summary>
	public void UpdateLayout()
	{
		if (RewardScrollView != null)
		{
			List<RsUILayoutItem.DrawData> list = new List<RsUILayoutItem.DrawData>();
			if (RewardResult.money.gold > 0L)
			{
				// ItemSlotData arguments are gold, heart, cash, stack item, dressroom item, exp,
				// rect, npc id and goodfeeling points, matching how ShowTreasureBoxReward fills
				// them per reward type.
				list.Add(new RsUILayoutRewardSlot.ItemSlotData(RewardResult.money.gold, 0, 0, null, null, 0, m_UIRect, 0, 0));
			}
			if (RewardResult.money.heart > 0)
			{
				list.Add(new RsUILayoutRewardSlot.ItemSlotData(0f, RewardResult.money.heart, 0, null, null, 0, m_UIRect, 0, 0));
			}
			if (RewardResult.money.cashFree > 0)
			{
				list.Add(new RsUILayoutRewardSlot.ItemSlotData(0f, 0, RewardResult.money.cashFree, null, null, 0, m_UIRect, 0, 0));
			}
			if (RewardResult.money.cashPay > 0)
			{
				list.Add(new RsUILayoutRewardSlot.ItemSlotData(0f, 0, RewardResult.money.cashPay, null, null, 0, m_UIRect, 0, 0));
			}
			if (RewardResult.stackItemInventory != null && RewardResult.stackItemInventory.added != null)
			{
				IDictionaryEnumerator enumerator = RewardResult.stackItemInventory.added.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						UserStackItem userStackItem = enumerator.Value as UserStackItem;
						list.Add(new RsUILayoutRewardSlot.ItemSlotData(0f, 0, 0, userStackItem, null, 0, m_UIRect, 0, 0));
					}
				}
				finally
				{
					IDisposable disposable;
					if ((disposable = (enumerator as IDisposable)) != null)
					{
						disposable.Dispose();
					}
				}
			}
			if (RewardResult.dressroom != null && RewardResult.dressroom != null)
			{
				for (int i = 0; i < RewardResult.dressroom.Count; i++)
				{
					UserDressroomItem item = RewardResult.dressroom[i];
					list.Add(new RsUILayoutRewardSlot.ItemSlotData(0f, 0, 0, null, item, 0, m_UIRect, 0, 0));
				}
			}
			// Layout items from any earlier result are dropped and replaced by the scroll view's
			// new items for GetLayoutObject.
			LayoutItems.Clear();
			LayoutItems = RewardScrollView.AutoSettingLayout(false, list.Count, list);
		}
	}
	/// <summary>
	/// Returns the GameObject of the first drawn slot holding the given reward type with a positive
	/// amount, or for ITEM the slot whose stack item has itemId; returns null when nothing matches
	/// or an exception is raised while searching. Example: for GOLD with slots [heart 5, gold 100]
	/// it returns the second slot's object.
	/// </summary>
	private GameObject GetLayoutObject(Ref_RewardType rewardType, int itemId = 0)
	{
		try
		{
			for (int i = 0; i < LayoutItems.Count; i++)
			{
				RsUILayoutItem layout = LayoutItems[i];
				RsUILayoutRewardSlot.ItemSlotData itemSlotData = layout.mDrawData as RsUILayoutRewardSlot.ItemSlotData;
				if (layout.GetDrawItem() != null && itemSlotData != null && ((rewardType == Ref_RewardType.GOLD && itemSlotData.gold > 0f) || (rewardType == Ref_RewardType.CASH && itemSlotData.cash > 0) || (rewardType == Ref_RewardType.HEART && itemSlotData.heart > 0) || (rewardType == Ref_RewardType.EXP && itemSlotData.exp > 0) || (rewardType == Ref_RewardType.GOODFEELING && itemSlotData.npcId != 0 && itemSlotData.gfPoint > 0) || (rewardType == Ref_RewardType.ITEM && itemSlotData.item != null && itemSlotData.item.itemId == itemId)))
				{
					return layout.mLayout.gameObject;
				}
			}
		}
		catch (Exception)
		{
			return null;
		}
		return null;
	}
	/// <summary>
	/// Pet exploration path for the ConfirmExplorePetRes response. The slots come only from
	/// rewardItemInfo, while PetExploreItemDic records what the inventory change added, for the
	/// item effects played on hide.
	/// </summary>
	public void ShowPetExploreResult(ConfirmExplorePetRes res)
	{
		if (RsUIPanelFieldBalloon.Get != null)
		{
			RsUIPanelFieldBalloon.Get.RemoveBalloon(Ref_BalloonIconType.PETBUFFGETITEM);
		}
		CDHudDisplay.Get.InventoryGageInfo.SettingBegin();
		m_ObjectHandler.IsObjectActive = false;
		PetHandler.IsObjectActive = true;
		RsUtil.SetActive(Button_Share, false);
		ButtonAlign.ReAlign();
		// The pet model is spawned from the response's pet id and evolution step before its
		// animation is set.
		PetHandler.DisplayType = RsObjectHandler.eDisplay.Pet;
		PetHandler.DisplayPetID = res.changedUserPetInfo.petId;
		PetHandler.DisplayPetEvolutionLv = res.changedUserPetInfo.evolutionStep;
		PetHandler.SpawnObject();
		PetHandler.SettingStartAnimInfo(Ref_AnimationLists.Pet_happy01, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, false, Ref_AnimationLists.Max);
		RsUtil.SetLabelText(Label_Title, RsString.Get(Ref_GameString.PetBuffGetItemResult_Title));
		RsUtil.SetLabelText(Label_Reward, RsString.Get(Ref_GameString.PetBuffGetItemResult_Desc));
		if (RewardScrollView != null)
		{
			List<RsUILayoutItem.DrawData> list = new List<RsUILayoutItem.DrawData>();
			if (res.stackItemInventory != null)
			{
				// Recreated only when the response carries an inventory change.
				PetExploreItemDic = new Dictionary<int, int>();
				if (res.stackItemInventory.added != null)
				{
					IDictionaryEnumerator enumerator = res.stackItemInventory.added.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							UserStackItem userStackItem = enumerator.Value as UserStackItem;
							if (userStackItem != null)
							{
								int value = 0;
								// A missing key reads as 0, so an item id seen twice with counts 2
								// and 3 ends at 5.
								if (!PetExploreItemDic.TryGetValue(userStackItem.itemId, out value))
								{
									PetExploreItemDic[userStackItem.itemId] = 0;
								}
								PetExploreItemDic[userStackItem.itemId] = value + userStackItem.count;
							}
						}
					}
					finally
					{
						IDisposable disposable;
						if ((disposable = (enumerator as IDisposable)) != null)
						{
							disposable.Dispose();
						}
					}
				}
				if (res.stackItemInventory.updated != null)
				{
					IDictionaryEnumerator enumerator = res.stackItemInventory.updated.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							UserStackItem userStackItem = enumerator.Value as UserStackItem;
							if (userStackItem != null)
							{
								// Updated stacks count only their increase over the local
								// inventory: local 7 and new count 10 add 3, while an equal or
								// lower count adds nothing.
								int stackItemCount = RsGlobalUserMgr.Get.MyData.Inventory.GetStackItemCount(userStackItem.itemId);
								if (stackItemCount < userStackItem.count)
								{
									int value = 0;
									if (!PetExploreItemDic.TryGetValue(userStackItem.itemId, out value))
									{
										PetExploreItemDic[userStackItem.itemId] = 0;
									}
									PetExploreItemDic[userStackItem.itemId] = value + (userStackItem.count - stackItemCount);
								}
							}
						}
					}
					finally
					{
						IDisposable disposable2;
						IDisposable disposable = disposable2 = (enumerator as IDisposable);
						if (disposable2 != null)
						{
							disposable.Dispose();
						}
					}
				}
			}
			if (res.rewardItemInfo != null)
			{
				// Each reward entry becomes one stack-item slot with no rect, unlike the tutorial
				// slots, which pass m_UIRect.
				using (IEnumerator<KeyValuePair<int, int>> rewardEnumerator = res.rewardItemInfo.GetEnumerator())
				{
					while (rewardEnumerator.MoveNext())
					{
						int key = rewardEnumerator.Current.Key;
						UserStackItem item = new UserStackItem
						{
							itemId = key,
							count = res.rewardItemInfo[key]
						};
						list.Add(new RsUILayoutRewardSlot.ItemSlotData(0f, 0, 0, item, null, 0, null, 0, 0));
					}
				}
			}
			LayoutItems.Clear();
			LayoutItems = RewardScrollView.AutoSettingLayout(false, list.Count, list);
			// Only reached when RewardScrollView exists; otherwise labels and pet are set up but
			// the window is not shown.
			InvokeRepeating("SetAnimation", 0f, 5f);
			ShowWindow();
		}
	}
	/// <summary>
	/// Same flow for the RES_CONFIRM_EXPLORE_PET response: added items come from AddItemList, and
	/// updated stacks carry their own previous and new counts instead of being compared with the
	/// local inventory. Unlike the other overload, it does not call InventoryGageInfo.SettingBegin.
	/// </summary>
	public void ShowPetExploreResult(RES_CONFIRM_EXPLORE_PET res)
	{
		if (RsUIPanelFieldBalloon.Get != null)
		{
			RsUIPanelFieldBalloon.Get.RemoveBalloon(Ref_BalloonIconType.PETBUFFGETITEM);
		}
		m_ObjectHandler.IsObjectActive = false;
		PetHandler.IsObjectActive = true;
		RsUtil.SetActive(Button_Share, false);
		ButtonAlign.ReAlign();
		PetHandler.DisplayType = RsObjectHandler.eDisplay.Pet;
		PetHandler.DisplayPetID = res.changedUserPetInfo.PetId;
		PetHandler.DisplayPetEvolutionLv = res.changedUserPetInfo.PetEvolutionStep;
		PetHandler.SpawnObject();
		PetHandler.SettingStartAnimInfo(Ref_AnimationLists.Pet_happy01, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, false, Ref_AnimationLists.Max);
		RsUtil.SetLabelText(Label_Title, RsString.Get(Ref_GameString.PetBuffGetItemResult_Title));
		RsUtil.SetLabelText(Label_Reward, RsString.Get(Ref_GameString.PetBuffGetItemResult_Desc));
		if (RewardScrollView != null)
		{
			List<RsUILayoutItem.DrawData> list = new List<RsUILayoutItem.DrawData>();
			if (res.stackItemInventory != null)
			{
				PetExploreItemDic = new Dictionary<int, int>();
				if (res.stackItemInventory.AddItemList != null)
				{
					for (int i = 0; i < res.stackItemInventory.AddItemList.Count; i++)
					{
						RsDBItem rsDBItem = res.stackItemInventory.AddItemList[i];
						if (rsDBItem != null)
						{
							int value = 0;
							if (!PetExploreItemDic.TryGetValue(rsDBItem.Item_ID, out value))
							{
								PetExploreItemDic[rsDBItem.Item_ID] = 0;
							}
							PetExploreItemDic[rsDBItem.Item_ID] = value + rsDBItem.ItemStackCount;
						}
					}
				}
				if (res.stackItemInventory.UpdateStackList != null)
				{
					int addedCount = 0;
					using (IEnumerator<KeyValuePair<int, RsPacketModifiedStack>> enumerator = res.stackItemInventory.UpdateStackList.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							KeyValuePair<int, RsPacketModifiedStack> current = enumerator.Current;
							// Gain is NewStack minus PrevStack, e.g. 4 to 9 adds 5; zero or
							// negative changes are skipped.
							addedCount = current.Value.NewStack - current.Value.PrevStack;
							if (0 < addedCount)
							{
								int value = 0;
								if (!PetExploreItemDic.TryGetValue(current.Key, out value))
								{
									PetExploreItemDic[current.Key] = 0;
								}
								PetExploreItemDic[current.Key] = value + addedCount;
							}
						}
					}
				}
			}
			if (res.rewardItemInfo != null)
			{
				using (IEnumerator<KeyValuePair<int, int>> rewardEnumerator = res.rewardItemInfo.GetEnumerator())
				{
					while (rewardEnumerator.MoveNext())
					{
						int key = rewardEnumerator.Current.Key;
						UserStackItem item = new UserStackItem
						{
							itemId = key,
							count = res.rewardItemInfo[key]
						};
						list.Add(new RsUILayoutRewardSlot.ItemSlotData(0f, 0, 0, item, null, 0, null, 0, 0));
					}
				}
			}
			LayoutItems.Clear();
			LayoutItems = RewardScrollView.AutoSettingLayout(false, list.Count, list);
			InvokeRepeating("SetAnimation", 0f, 5f);
			ShowWindow();
		}
	}
	/// <summary>
	/// Treasure box path: applies each reward to the local user data while building its slot, then
	/// applies the inventory and dressroom changes, refreshes the inventory window and opens this
	/// one. The title comes from the select-box window or the regular box window depending on
	/// isSelectBox. TreasureReward is stored even when the list or scroll view is missing, but
	/// nothing is applied or shown then.
	/// </summary>
	public void ShowTreasureBoxReward(List<GivenReward> gRewards, ModifiedInfo<int, UserStackItem> modifiedInfo, ModifiedInfo<long, UserDressroomItem> modifiedDressroomItems, bool isSelectBox = false)
	{
		string title = isSelectBox ? RsUIMode.WindowTreaseurSelectBox.BoxName : RsUIMode.WindowTreaseurBox.BoxName;
		RsUtil.SetLabelText(Label_Title, title);
		RsUtil.SetLabelText(Label_Reward, RsString.Get(Ref_GameString.Box_Open_ItemList));
		RsUtil.SetActive(Button_Share, true);
		ButtonAlign.ReAlign();
		m_ObjectHandler.IsObjectActive = false;
		PetHandler.IsObjectActive = true;
		List<GivenReward> list = gRewards;
		TreasureReward = list;
		if (RewardScrollView != null && list != null)
		{
			List<RsUILayoutItem.DrawData> slotList = new List<RsUILayoutItem.DrawData>();
			for (int i = 0; i < list.Count; i++)
			{
				GivenReward givenReward = list[i];
				Reward reward = givenReward.reward;
				// Called for every reward before its type is checked; CDHudDisplay.SettingEnd runs
				// once when the window starts hiding.
				CDHudDisplay.SettingBegin(reward);
				switch (reward.rewardType)
				{
				case (int)Ref_RewardType.GOLD:
					RsGlobalUserMgr.Get.MyData.Profile.AddGold(reward.statusValue);
					slotList.Add(new RsUILayoutRewardSlot.ItemSlotData(reward.statusValue, 0, 0, null, null, 0, m_UIRect, 0, 0));
					break;
				case (int)Ref_RewardType.CASH:
					RsGlobalUserMgr.Get.MyData.Profile.AddCashFree(reward.statusValue);
					slotList.Add(new RsUILayoutRewardSlot.ItemSlotData(0f, 0, reward.statusValue, null, null, 0, m_UIRect, 0, 0));
					break;
				case (int)Ref_RewardType.HEART:
					RsGlobalUserMgr.Get.MyData.Profile.AddHeart(reward.statusValue);
					slotList.Add(new RsUILayoutRewardSlot.ItemSlotData(0f, reward.statusValue, 0, null, null, 0, m_UIRect, 0, 0));
					break;
				case (int)Ref_RewardType.EXP:
					// The level info gets statusValue plus buffedValue, while the slot shows only
					// statusValue.
					RsGlobalUserMgr.Get.MyData.LevelInfo.AddUserExp(reward.statusValue + reward.buffedValue);
					slotList.Add(new RsUILayoutRewardSlot.ItemSlotData(0f, 0, 0, null, null, reward.statusValue, m_UIRect, 0, 0));
					break;
				case (int)Ref_RewardType.GOODFEELING:
					RsGlobalUserMgr.Get.MyData.GFInfo.AddGFExp(reward.gfNpcId, reward.gfValue);
					slotList.Add(new RsUILayoutRewardSlot.ItemSlotData(0f, 0, 0, null, null, 0, m_UIRect, reward.gfNpcId, reward.gfValue));
					break;
				// The continue statements move on to the next reward when no item id was added or
				// its item data is missing.
				case (int)Ref_RewardType.ITEM:
				{
					AddingUserItemResult addingUserItemResult = givenReward.addingUserItemResult;
					if (addingUserItemResult.itemId == 0)
					{
						continue;
					}
					DBC_ItemData data = DBC_ItemData.GetData(addingUserItemResult.itemId, true);
					if (data == null)
					{
						continue;
					}
					// Stackable items make one slot with the reward's id and count; unique items
					// make one dressroom slot per created id, with both skin colors set to 0.
					if (!data.IsUnique)
					{
						UserStackItem userStackItem = new UserStackItem();
						userStackItem.itemId = reward.itemId;
						userStackItem.count = reward.itemCnt;
						slotList.Add(new RsUILayoutRewardSlot.ItemSlotData(0f, 0, 0, userStackItem, null, 0, m_UIRect, 0, 0));
					}
					else if (addingUserItemResult.ids.Count > 0)
					{
						for (int idIndex = 0; idIndex < addingUserItemResult.ids.Count; idIndex++)
						{
							UserDressroomItem item = new UserDressroomItem
							{
								id = addingUserItemResult.ids[idIndex],
								itemId = addingUserItemResult.itemId,
								skinColorIdA = 0,
								skinColorIdB = 0
							};
							slotList.Add(new RsUILayoutRewardSlot.ItemSlotData(0f, 0, 0, null, item, 0, m_UIRect, 0, 0));
						}
					}
					break;
				}
				}
			}
			// Inventory contents change here from modifiedInfo, not from the item rewards above,
			// which only build slots.
			RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(modifiedInfo);
			RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(modifiedDressroomItems, RsGlobalUserMgr.Get.MyData.Char.EquipItems);
			RsUIMode.WindowInventory.UpdateSlotInfo(true);
			LayoutItems.Clear();
			LayoutItems = RewardScrollView.AutoSettingLayout(false, slotList.Count, slotList);
			m_rewards = list;
			ShowWindow();
		}
	}
	/// <summary>
	/// Share button handler: when the current box's data exists, sorts m_rewards by each reward's
	/// item rate in the box, lowest first, then passes the rewards to the timeline write window.
	/// m_rewards must already be set by ShowTreasureBoxReward.
	/// </summary>
	public void OnClick_GameFeed()
	{
		DBC_BoxData data = DBC_BoxData.GetData(RsUIMode.WindowTreaseurBox.GetBoxId(), true);
		if (data != null)
		{
			// List.Sort is not stable, so rewards with equal rates may swap order.
			m_rewards.Sort(delegate(GivenReward left, GivenReward right)
			{
				int boxItemRate = RsUIMode.WindowTreaseurBox.GetBoxItemRate(left.reward.itemId);
				int boxItemRate2 = RsUIMode.WindowTreaseurBox.GetBoxItemRate(right.reward.itemId);
				return boxItemRate.CompareTo(boxItemRate2);
			});
		}
		List<Reward> list = new List<Reward>();
		for (int i = 0; i < m_rewards.Count; i++)
		{
			GivenReward givenReward = m_rewards[i];
			list.Add(givenReward.reward);
		}
		RsUIMode.WindowTimelineWrite.SetGameFeedWrite_Box(Ref_GameFeed.BOX, list, false);
	}
}
