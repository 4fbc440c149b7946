/*
 * Tracks a chain of crafting steps in which step 0 is the main target and each later step crafts a
 * material the step before it needs. SettingStep either starts a new chain through SetMainStep or,
 * when the new target yields an item the current step requires, cuts off later steps and appends
 * one. AddStep works out the needed count from the previous step, and SetContextByCurrentStepIdx
 * sends counts, move buttons and previous/next item previews to the crafting UI. MoveStep walks
 * the chain one step at a time. After each craft, CheckStepAfterCrafting steps back past finished
 * steps and ends the crafting modes once the main step is done.
 */
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using System;
using System.Collections.Generic;

public class RsCraftingStepMgr
{
	#region MemberValue

	private static RsCraftingStepMgr	m_instance			= null;
	/// <summary>
	/// Created lazily as a plain object, so the chain lasts until ClearStep or a new main step
	/// resets it.
	/// </summary>
	public	static RsCraftingStepMgr	Get
	{
		get
		{
			if (null == m_instance)
			{
				m_instance = new RsCraftingStepMgr();
			}

			return m_instance;
		}
	}

	/// <summary>
	/// Key in m_StepDict of the step currently shown; keys run from 0 without gaps.
	/// </summary>
	private int									m_CurrentStepIdx			= 0;
    /// <summary>
    /// True only when the main step was started in one of the handled UI modes; the other flags
    /// record which mode. While it is false, no target counts are shown and CheckStepAfterCrafting
    /// does nothing.
    /// </summary>
    private bool                                IsSettingTarget             = false;
    private bool                                IsRequest                   = false;
    private bool                                IsZoneOpen                  = false;
    private bool                                IsQuest                     = false;
    private bool                                IsUpgrade                   = false;
	private RsObjectHandler						m_PrevObjectHandler			= null;
    private RsObjectHandler						m_NextObjectHandler			= null;
    private RsUIBaseItemSlotInfo				m_PrevItemSlotInfo			= null;
    private RsUIBaseItemSlotInfo				m_NextItemSlotInfo			= null;
    private Dictionary<int, RsCraftingStepInfo>	m_StepDict					= new Dictionary<int, RsCraftingStepInfo>();
	private Dictionary<int, int>				m_StepRequireCountDict		= new Dictionary<int, int> ();

	/// <summary>
	/// Each of these four properties copies its reference from the crafting make window on the
	/// first read that finds it null and keeps it afterwards. A later change in that window is not
	/// picked up while the cached value is non-null.
	/// </summary>
	private RsObjectHandler PrevObjectHandler
	{
		get
		{
			if (null == m_PrevObjectHandler)
			{
				m_PrevObjectHandler = RsUIMode.WindowCraftingMake.m_OrignTargetHandler;
			}
			return m_PrevObjectHandler;
		}
	}

    private RsObjectHandler NextObjectHandler
	{
		get
		{
			if (null == m_NextObjectHandler )
			{
                m_NextObjectHandler = RsUIMode.WindowCraftingMake.m_CurrentTargetHandler;
			}
            return m_NextObjectHandler;
		}
	}

	private RsUIBaseItemSlotInfo PrevItemSlotInfo
	{
		get
		{
			if (null == m_PrevItemSlotInfo)
			{
				m_PrevItemSlotInfo = RsUIMode.WindowCraftingMake.m_OrignItemSlotInfo;
			}
			return m_PrevItemSlotInfo;
		}
	}

	private RsUIBaseItemSlotInfo NextItemSlotInfo
	{
		get
		{
			if (null == m_NextItemSlotInfo)
			{
				m_NextItemSlotInfo = RsUIMode.WindowCraftingMake.m_CurrentTargetItemSlotInfo;
			}
			return m_NextItemSlotInfo;
		}
	}

	#endregion 
	#region StepFunction

	/// <summary>
	/// The first call builds the main step. Later calls add a sub-step only when the new target
	/// produces something the current step requires. Otherwise the chain restarts with
	/// IsCheckSettingTarget forced false, which clears every mode flag.
	/// </summary>
	public void SettingStep(CDCraftingDetailSlot CraftingTarget, CDFieldObject CraftingObject, bool IsCheckSettingTarget, bool IsRecipeCrafting)
    {
		if (null != m_StepDict)
		{
			if (m_StepDict.Count == 0)
			{
				SetMainStep(CraftingTarget, CraftingObject, IsCheckSettingTarget, IsRecipeCrafting);
			}
			else
			{
				if (!IsContainRequireItem(CraftingTarget))
				{
					SetMainStep(CraftingTarget, CraftingObject, false, IsRecipeCrafting);
				}
				else
				{
					// Steps after the current one are dropped first, so the new sub-step replaces
					// any branch explored earlier at the next index.
					RemoveStep();
					m_CurrentStepIdx += 1;
					AddStep(CraftingTarget, CraftingObject, IsRecipeCrafting);
				}
			}
		}
	}

	/// <summary>
	/// Compares only the first item id the new recipe produces with each required item id of the
	/// current step's recipe; any null along the way gives false.
	/// </summary>
	private bool IsContainRequireItem(CDCraftingDetailSlot AddCraftingTarget)
	{
		if (null != AddCraftingTarget && null != AddCraftingTarget.dbcCraftingData && null != AddCraftingTarget.dbcCraftingData.GetItemIdArray && AddCraftingTarget.dbcCraftingData.GetItemIdArray.Length > 0)
		{
			int AddCraftingItemId = AddCraftingTarget.dbcCraftingData.GetItemIdArray[0];

			if (m_StepDict.ContainsKey(m_CurrentStepIdx))
			{
				RsCraftingStepInfo CurStepInfo = m_StepDict[m_CurrentStepIdx];
				if (null != CurStepInfo && null != CurStepInfo.CraftingTarget && null != CurStepInfo.CraftingTarget.dbcCraftingData && null != CurStepInfo.CraftingTarget.dbcCraftingData.ReqItemIdArray)
				{
					foreach (int ReqItemId in CurStepInfo.CraftingTarget.dbcCraftingData.ReqItemIdArray)
					{
						if (AddCraftingItemId == ReqItemId)
						{
							return true;
						}
					}
				}
			}
		}

		return false;
	}

	public bool IsQuestStep()
	{
		return IsQuest;
	}

	private void SetMainStep(CDCraftingDetailSlot CraftingTarget, CDFieldObject CraftingObject, bool IsCheckSettingTarget, bool IsRecipeCrafting)
	{
		ClearStep();

        IsSettingTarget     = false;
        IsZoneOpen          = false;
        IsRequest           = false;
        IsQuest             = false;
		IsUpgrade			= false;

        // A non-empty RsUIMode.Array decides by its first entry alone, and any other mode there
        // leaves all flags false. Only a null or empty array falls back to checking Upgrade_Ready,
        // ZoneOpen, Request and Quest in that order, where the first match wins.
        if (IsCheckSettingTarget)
        {
            if (null != RsUIMode.Array && RsUIMode.Array.Length > 0)
            {
                switch (RsUIMode.Array[0])
                {
					case eRsUIMode.Upgrade_Ready:
						{
							IsSettingTarget = true;
							IsUpgrade       = true;
						}
						break;
					case eRsUIMode.ZoneOpen:
                        {
                            IsSettingTarget = true;
                            IsZoneOpen      = true;
                        }
                        break;
                    case eRsUIMode.Request:
                        {
                            IsSettingTarget = true;
                            IsRequest       = true;
                        }
                        break;
                    case eRsUIMode.Quest:
                        {
                            IsSettingTarget = true;
                            IsQuest         = true;
                        }
                        break;
                }
            }
            else
			if (RsUtil.IsExistModeNow(eRsUIMode.Upgrade_Ready))
				{
				IsSettingTarget = true;
				IsUpgrade       = true;
			}
			else
			if (RsUtil.IsExistModeNow(eRsUIMode.ZoneOpen))
			{
                IsSettingTarget = true;
                IsZoneOpen      = true;
            }
            else
			if (RsUtil.IsExistModeNow(eRsUIMode.Request))
            {
                IsSettingTarget = true;
                IsRequest       = true;
            }
            else
			if (RsUtil.IsExistModeNow(eRsUIMode.Quest))
            {
                IsSettingTarget = true;
                IsQuest         = true;
            }
        }
        
        CDCraftingMake.Get.SetMainStepContext(CraftingTarget, IsSettingTarget, IsRequest, IsZoneOpen, IsQuest, IsUpgrade);

        m_CurrentStepIdx    = 0;
        AddStep(CraftingTarget, CraftingObject, IsRecipeCrafting);
    }

	private void AddStep(CDCraftingDetailSlot CraftingTarget, CDFieldObject CraftingObject, bool IsRecipeCrafting)
	{
        // GetRequireCount reads the previous step's counts, which is why steps are added in index
        // order. If the index already holds a step, the new info is discarded and the existing one
        // stays.
        RsCraftingStepInfo AddStepInfo = new RsCraftingStepInfo(m_CurrentStepIdx, CraftingTarget, CraftingObject, IsRecipeCrafting);
		AddStepInfo.RequireCount = GetRequireCount(AddStepInfo.StepIdx, AddStepInfo.ItemId);
		if (!m_StepDict.ContainsKey(m_CurrentStepIdx))
		{
			m_StepDict.Add(m_CurrentStepIdx, AddStepInfo);
		}
        SetContextByCurrentStepIdx();
    }

    private void SetContextByCurrentStepIdx()
    {
        // The index is never negative, so HasMovePrev and HasMoveSub are both true for every step
        // past 0, and HasMoveMain only for step 0.
        bool HasMoveMain = m_CurrentStepIdx == 0;
        bool HasMovePrev = m_CurrentStepIdx > 0;
        bool HasMoveSub  = m_CurrentStepIdx != 0;
        bool HasMoveNext = null != m_StepDict && m_StepDict.ContainsKey(m_CurrentStepIdx + 1);

		// Outside a target mode, only the count display is switched off. Step 0 shows its counts
		// as main; later steps show their own counts as sub and the previous step's as prev.
		if (!IsSettingTarget)
		{
			CDCraftingMake.Get.SetActiveTargetCount(IsSettingTarget);
		}
		else
		{
			CDCraftingMake.Get.SetActiveTargetCount(IsSettingTarget, HasMoveMain, HasMovePrev, HasMoveSub);

			if (IsSettingTarget && HasMoveMain && m_StepDict.ContainsKey(m_CurrentStepIdx))
			{
                CDCraftingMake.Get.SetMainTargetCount(m_StepDict[m_CurrentStepIdx].CurrentCount, m_StepDict[m_CurrentStepIdx].RequireCount);
			}
			if (IsSettingTarget && HasMovePrev && m_StepDict.ContainsKey(m_CurrentStepIdx - 1))
			{
				CDCraftingMake.Get.SetPrevTargetCount(m_StepDict[m_CurrentStepIdx - 1].CurrentCount, m_StepDict[m_CurrentStepIdx - 1].RequireCount);
			}
			if (IsSettingTarget && HasMoveSub && m_StepDict.ContainsKey(m_CurrentStepIdx))
			{
				CDCraftingMake.Get.SetSubTargetCount(m_StepDict[m_CurrentStepIdx].CurrentCount, m_StepDict[m_CurrentStepIdx].RequireCount);
			}
		}

        CDCraftingMake.Get.SetActiveTargetMoveButton(HasMovePrev, HasMoveNext);

        // Previews show the output item of the neighbouring step. With no neighbour, the handler's
        // object is despawned and its display id reset to 0.
        if (HasMovePrev)
        {
            if (m_StepDict.ContainsKey(m_CurrentStepIdx - 1))
            {
				RsUtil.SetItemInfo(PrevObjectHandler, PrevItemSlotInfo, RsUtil.GetCraftingGetItemData(m_StepDict[m_CurrentStepIdx - 1].CraftingTarget.dbcCraftingData));
            }
        }
        else if (null != PrevObjectHandler)
        {
            PrevObjectHandler.DisplayFieldObjectID = 0;
            PrevObjectHandler.DespawnObject();
        }

        if (HasMoveNext)
        {
            if (m_StepDict.ContainsKey(m_CurrentStepIdx + 1))
            {
				RsUtil.SetItemInfo(NextObjectHandler, NextItemSlotInfo, RsUtil.GetCraftingGetItemData(m_StepDict[m_CurrentStepIdx + 1].CraftingTarget.dbcCraftingData));
            }
        }
        else if (null != NextObjectHandler)
        {
            NextObjectHandler.DisplayFieldObjectID = 0;
            NextObjectHandler.DespawnObject();
		}
	}

	/// <summary>
	/// Step 0 takes the main target count. A later step needs enough of its item for the crafts
	/// still missing in the previous step, at least one craft. Example: previous RequireCount 10,
	/// CurrentCount 3, ItemValuePerCraftOnce 2 and CraftingCountPerUnit 3 give ceil(7 / 2) = 4
	/// crafts, so 12. A finished previous step still yields one craft's worth, and a missing one
	/// gives 0.
	/// </summary>
	public int GetRequireCount(int StepIdx, int ItemId)
	{
		int RequireCount	= 0;
		int SubTargetCount  = CDCraftingMake.Get.MainRequireTargetCount;

		if (StepIdx == 0)
		{
			RequireCount = SubTargetCount;
		}
		else
		{
			if (null != m_StepDict && m_StepDict.ContainsKey(StepIdx - 1))
			{
				RsCraftingStepInfo PrevStepInfo = m_StepDict[StepIdx - 1];
				if (null != PrevStepInfo)
				{
					int CraftingCountPerUnit	= PrevStepInfo.GetCraftingCountPerUnit(ItemId);
					int ItemValuePerCraftOnce	= PrevStepInfo.GetItemValuePerCraftOnce();

					int NeedCraftOnceCount		= Mathf.Max(PrevStepInfo.RequireCount - PrevStepInfo.CurrentCount, 0);
					NeedCraftOnceCount			= (int)Mathf.Max((float)Mathf.Ceil(NeedCraftOnceCount / (float)ItemValuePerCraftOnce), 1f);

					if (NeedCraftOnceCount != 0)
					{
						RequireCount = Mathf.Max(NeedCraftOnceCount * CraftingCountPerUnit, 0);
					}
					else
					{
						RequireCount = NeedCraftOnceCount;					
					}
				}
			}
		}

		return RequireCount;
	}

	/// <summary>
	/// Removes keys above the current index up to the old count, relying on keys 0 to Count-1.
	/// Example: with steps 0 to 3 and current index 1, keys 2 and 3 are removed.
	/// </summary>
	private void RemoveStep()
	{
		if (null != m_StepDict && m_StepDict.Count > m_CurrentStepIdx)
		{
			int StepCount = m_StepDict.Count;
            for (int i = m_CurrentStepIdx + 1; i < StepCount; ++i)
			{
				m_StepDict.Remove(i);
			}
		}
	}

	/// <summary>
	/// Moves only to an existing neighbour; otherwise nothing happens. The detail window is updated
	/// only when that step has a crafting object.
	/// </summary>
	public void MoveStep(bool IsForward)
	{
        int MoveStepIdx = IsForward ? (m_CurrentStepIdx + 1) : (m_CurrentStepIdx - 1);
        if (m_StepDict.ContainsKey(MoveStepIdx))
        {
            m_CurrentStepIdx    = MoveStepIdx;
            SetContextByCurrentStepIdx();
            RsUIMode.WindowCraftingMake.SetCraftingMakeWindow(m_StepDict[m_CurrentStepIdx].CraftingTarget, m_StepDict[m_CurrentStepIdx].CraftingObject, false, true, true, true, m_StepDict[m_CurrentStepIdx].IsRecipeCrafting);

            if (m_StepDict[m_CurrentStepIdx].CraftingObject != null)
            {
				RsUIMode.WindowCraftingDetail.SetCraftingDetail(m_StepDict[m_CurrentStepIdx].CraftingTarget.dbcCraftingData.CraftType, m_StepDict[m_CurrentStepIdx].CraftingObject.Item_ID, m_StepDict[m_CurrentStepIdx].CraftingObject, true, true);
                RsUIMode.WindowCraftingDetail.FocusSlotByItemId(m_StepDict[m_CurrentStepIdx].CraftingTarget.dbcCraftingData.CraftId);
			}
        }
    }

	/// <summary>
	/// Resets only the index, IsSettingTarget and the steps; the other mode flags keep their values
	/// until SetMainStep.
	/// </summary>
	public void ClearStep()
	{
		m_CurrentStepIdx	= 0;
        IsSettingTarget = false; 
        if (null != m_StepDict)
		{
			m_StepDict.Clear();
        }
	}

	/// <summary>
	/// Walks back from the current step over finished steps and stops at the first unfinished or
	/// missing one. Example: steps 0 to 2, with 2 done and 1 not done, give LastCheckStepIdx 1 and
	/// NextStepExist true.
	/// </summary>
	public void CheckStepAfterCrafting()
	{
		if (!IsSettingTarget)
		{
			return;
		}

		if (null != m_StepDict && m_StepDict.Count > 0)
		{
			bool    NextStepExist		= false;
			// The name and count of the step just crafted are captured before the index moves, for
			// the message below; a missing step gives an empty name and 1.
			string  FailInfo			= m_StepDict.ContainsKey(m_CurrentStepIdx) ? m_StepDict[m_CurrentStepIdx].ItemName : string.Empty;
			int     FailInfoRequire		= m_StepDict.ContainsKey(m_CurrentStepIdx) ? m_StepDict[m_CurrentStepIdx].RequireCount : 1;
            int     LastCheckStepIdx    = m_CurrentStepIdx;
            for (int i = m_CurrentStepIdx; i >= 0; --i)
			{
				if (m_StepDict.ContainsKey(i))
				{
					LastCheckStepIdx = i;

					if (!m_StepDict[i].IsDone)
					{
						break;
					}
					NextStepExist = true;
				}
				else
				{
					break;
				}
			}

            // Every step down to the main one is done, so the crafting modes are ended.
            // Craft_Select is passed to EndList only when no Upgrade_Ready mode exists.
            if (LastCheckStepIdx == 0 && m_StepDict.ContainsKey(LastCheckStepIdx) && m_StepDict[LastCheckStepIdx].IsDone)
            {
				if (RsUtil.IsExistModeNow(eRsUIMode.Upgrade_Ready))
				{
					RsUIMode.EndList(RsUIMode.eOption.None, eRsUIMode.Craft_Ready);
				}
				else
				{
					RsUIMode.EndList(RsUIMode.eOption.None, eRsUIMode.Craft_Ready, eRsUIMode.Craft_Select);
				}
            }
            else
            {
                // Otherwise the UI returns to the first unfinished step found going back, which is
                // the current step itself when it is not yet done.
                m_CurrentStepIdx	= LastCheckStepIdx;
				if (m_StepDict.ContainsKey(m_CurrentStepIdx))
				{
					SetContextByCurrentStepIdx();
					RsUIMode.WindowCraftingMake.SetCraftingMakeWindow(m_StepDict[m_CurrentStepIdx].CraftingTarget, m_StepDict[m_CurrentStepIdx].CraftingObject, false, true, true, true, m_StepDict[m_CurrentStepIdx].IsRecipeCrafting);

					if (null != m_StepDict[m_CurrentStepIdx].CraftingTarget && null != m_StepDict[m_CurrentStepIdx].CraftingTarget.dbcCraftingData && null != m_StepDict[m_CurrentStepIdx].CraftingObject)
					{
						RsUIMode.WindowCraftingDetail.SetCraftingDetail(m_StepDict[m_CurrentStepIdx].CraftingTarget.dbcCraftingData.CraftType, m_StepDict[m_CurrentStepIdx].CraftingObject.Item_ID, m_StepDict[m_CurrentStepIdx].CraftingObject, true, true);
						RsUIMode.WindowCraftingDetail.FocusSlotByItemId(m_StepDict[m_CurrentStepIdx].CraftingTarget.dbcCraftingData.CraftId);
					}
				}
            }

			// The message appears only when at least one finished step was passed, with the
			// captured count filling both of its count arguments.
			if (NextStepExist)
			{
				RsString.MsgBox(Ref_MessageBox.Craft_Autoclosemsg, null, FailInfo, FailInfoRequire, FailInfoRequire);
			}
		}
	}
	#endregion
}
