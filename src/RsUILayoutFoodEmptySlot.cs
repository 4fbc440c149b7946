/*
 * Draws one leftover-food slot in a UI layout list and turns its bonus rewards into animated HUD
 * rewards. When the layout spawns the item with SlotData, OnSpawnedDrawItem fills each child bonus
 * slot, records one RewardActionInfo per filled slot, and spawns the empty food object in the UI.
 * PlayRewardAction later replays those stored rewards through RsUIPanelResultObjMgr, clamped to
 * the user's caps, between CDHudDisplay.SettingBegin and SettingEnd. OnClick_Clean sends the
 * put-away request for the slot's field object, and OnDespawnedDrawItem resets and releases the
 * spawned object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ZenteDex.GameData;
using ZenteDex.GameContext;

//------------------------------------------------------------------------------
// RsUILayoutFoodEmptySlot
//------------------------------------------------------------------------------
public class RsUILayoutFoodEmptySlot : RsUILayoutDrawItem
{
    /// <summary>
    /// Slot shown by this item. It is null until OnSpawnedDrawItem assigns it from SlotData, and
    /// the click handlers and fieldObjectUniqueKey read it.
    /// </summary>
    private CDFoodEmptySlot m_emptySlot;
    /// <summary>
    /// Child bonus slot widgets collected in Awake. Index i shows bonusSlotList[i], and any widgets
    /// past the list's count are cleared.
    /// </summary>
    private RsUIFoodEmptyBonusSlot[] m_emptyBonusSlots;
    /// <summary>
    /// Optional holder for the food object drawn in the slot; every use checks it for null first.
    /// </summary>
    public RsObjectHandler m_objEmptyFood;
    /// <summary>
    /// Rewards built during the last SlotData spawn, one per filled bonus slot in slot order, for
    /// PlayRewardAction to consume. The list is cleared at the start of each SlotData spawn, not on
    /// despawn.
    /// </summary>
    private List<RewardActionInfo> m_rewardActionInfos = new List<RewardActionInfo>();

    /// <summary>
    /// Reads through m_emptySlot, so it needs a slot already assigned by OnSpawnedDrawItem.
    /// </summary>
    public long fieldObjectUniqueKey
    {
        get { return m_emptySlot.fieldObjectUniqueKey; }
    }

    //--------------------------------------------------------------------------
    public class SlotData : RsUILayoutItem.DrawData
    {
        /// <summary>
        /// Draw data the layout hands to OnSpawnedDrawItem. The spawn accepts only this exact type,
        /// so data of a subclass of SlotData is ignored.
        /// </summary>
        protected CDFoodEmptySlot m_emptySlot;

        public SlotData(CDFoodEmptySlot emptySlot)
        {
            m_emptySlot = emptySlot;
        }

        public CDFoodEmptySlot foodEmptySlot
        {
            get { return m_emptySlot; }
        }
    }

    //--------------------------------------------------------------------------
    protected override void Awake()
    {
        base.Awake();

        // The default overload skips inactive children, so only active bonus slots are found.
        // Their order here is the order matched against bonusSlotList.
        m_emptyBonusSlots = gameObject.GetComponentsInChildren<RsUIFoodEmptyBonusSlot>();

        RsUILayout layout = mLayoutSystem;
    }

    //--------------------------------------------------------------------------
    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();

        if (m_objEmptyFood != null)
        {
            // Sets the object back from the FoodEmpty draw kind chosen during spawn before it is
            // despawned, so it does not keep that draw kind.
            if (m_objEmptyFood.FieldObj != null)
            {
                m_objEmptyFood.FieldObj.CurrentDrawKind = eRsFieldObjectDrawKind.Normal;
            }

            m_objEmptyFood.DespawnObject(false);
        }
    }

    //--------------------------------------------------------------------------
    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        // This is an exact type match. Other draw data, or a subclass of SlotData, skips all setup
        // and leaves the previous reward list in place.
        if (owner.mDrawData != null && owner.mDrawData.GetType() == typeof(SlotData))
        {
            m_rewardActionInfos.Clear();

            SlotData foodEmptyPlateSlotData = owner.mDrawData as SlotData;

            m_emptySlot = foodEmptyPlateSlotData.foodEmptySlot;
            // A SlotData carrying no slot returns here, before any bonus slot or food object is
            // touched.
            if (m_emptySlot == null)
            {
                return eRsLayoutSpawnResult.None;
            }

            if (m_emptyBonusSlots != null)
            {
                // The loop walks the UI slots, not the data list. With 3 UI slots and 2 bonus
                // entries, slots 0 and 1 are set and get reward infos, slot 2 is cleared, and
                // m_rewardActionInfos ends with 2 entries. Data entries beyond the UI slot count
                // get neither a slot nor a reward.
                for (int i = 0; i < m_emptyBonusSlots.Length; ++i)
                {
                    if (i < m_emptySlot.bonusSlotList.Count)
                    {
                        CDFoodEmptyBonusSlot bonusSlot = m_emptySlot.bonusSlotList[i];

                        m_emptyBonusSlots[i].SettingSlot(bonusSlot);

                        RewardActionInfo rewardActionInfo = new RewardActionInfo();
                        // A nonzero ItemID makes the bonus an item reward. Otherwise the slot's
                        // price type and price value are treated as a currency reward, and itemid
                        // stays unset.
                        if (bonusSlot.ItemID != 0)
                        {
                            rewardActionInfo.rewardType = Ref_RewardType.ITEM;
                            rewardActionInfo.itemid = bonusSlot.ItemID;
                            rewardActionInfo.itemAmount = bonusSlot.ItemCount;
                            // The icon's object is kept as the start point of the reward
                            // animation.
                            rewardActionInfo.Obj_position = m_emptyBonusSlots[i].m_ItemIconSprite.gameObject;
                        }
                        else
                        {
                            // Price types other than GOLD, CASH and HEART stay NONE.
                            // PlayRewardAction matches NONE to no case, so nothing animates for
                            // them.
                            Ref_RewardType rewardType = Ref_RewardType.NONE;
                            switch (bonusSlot.PriceType)
                            {
                                case Ref_PriceType.GOLD:
                                    rewardType = Ref_RewardType.GOLD;
                                    break;

                                case Ref_PriceType.CASH:
                                    rewardType = Ref_RewardType.CASH;
                                    break;

                                case Ref_PriceType.HEART:
                                    rewardType = Ref_RewardType.HEART;
                                    break;
                            }

                            rewardActionInfo.rewardType = rewardType;
                            rewardActionInfo.itemAmount = bonusSlot.PriceValue;
                            rewardActionInfo.Obj_position = m_emptyBonusSlots[i].m_ItemIconSprite.gameObject;
                        }

                        m_rewardActionInfos.Add(rewardActionInfo);
                    }
                    else
                    {
                        m_emptyBonusSlots[i].ClearSlot();
                    }
                }
            }

            // EmptyPlate
            if (m_objEmptyFood != null)
            {
                // Takes the UIRect on the layout's parent transform as the first clipping rect,
                // and assigns it before the object is spawned.
                m_objEmptyFood.ClippingRectFirst = owner.mLayout.transform.parent.GetComponent<UIRect>();
                m_objEmptyFood.SpawnFieldObjectInUI(m_emptySlot.itemData.ItemId, 0, eNGUIRectKind.Small);

                RsFieldObject field = m_objEmptyFood.FieldObj;
                if (field != null)
                {
                    // Marks the spawned object with the empty-food draw kind; OnDespawnedDrawItem
                    // sets it back to Normal.
                    field.CurrentDrawKind = eRsFieldObjectDrawKind.FoodEmpty;
                }
            }
        }

        return eRsLayoutSpawnResult.None;
    }

    //--------------------------------------------------------------------------
    public void OnClick_ShowEatingUserInfo()
    {
        RsUIMode.WindowFoodEatFriendList.ShowFoodEatFriendList(m_emptySlot.cdFieldObject.EatingUserSlotList);
    }

    //--------------------------------------------------------------------------
    public void OnClick_Clean()
    {
        if (m_emptySlot != null && m_emptySlot.cdFieldObject != null)
        {
            // A food object flagged as wrongly placed only shows a notice. The put-away request is
            // sent only when the object is not flagged.
            if (m_emptySlot.cdFieldObject.IsWrongPosition)
            {
                RsString.Notice(RsString.Get(Ref_MessageBox.Room_Edit_Pos_Failed_Food));
            }
            else
            {
                RsRequest._PutAwayEmptyPlate(m_emptySlot.cdFieldObject.FieldObject_UniqueKey);
            }
        }
    }

    //--------------------------------------------------------------------------
    public void PlayRewardAction()
    {
        // Plays the rewards stored by the last SlotData spawn. Calling it before any such spawn
        // plays nothing, because the list is empty.
        for (int i = 0; i < m_rewardActionInfos.Count; ++i)
        {
            RewardActionInfo rewardActionInfo = m_rewardActionInfos[i];
            if (rewardActionInfo != null)
            {
                int amount = rewardActionInfo.itemAmount;
                if (amount > 0)
                {
                    // Each reward starts its own result-object index at zero and passes it by ref
                    // to the manager.
                    int resultObjectIndex = 0;
                    // Falls back to this item's own position when no icon object was stored.
                    Vector3 startPosition = rewardActionInfo.Obj_position != null ? rewardActionInfo.Obj_position.transform.position : transform.position;

                    // Exactly one flag is true for an EXP, GOLD, CASH, HEART or ITEM reward; a
                    // NONE reward passes all false.
                    CDHudDisplay.SettingBegin(rewardActionInfo.rewardType == Ref_RewardType.EXP, rewardActionInfo.rewardType == Ref_RewardType.GOLD, rewardActionInfo.rewardType == Ref_RewardType.CASH, rewardActionInfo.rewardType == Ref_RewardType.HEART, rewardActionInfo.rewardType == Ref_RewardType.ITEM);

                    switch (rewardActionInfo.rewardType)
                    {
                        case Ref_RewardType.EXP:
                            {
                                RsUIPanelResultObjMgr.Get.AddExp(amount, RsGlobalUserMgr.Get.MyData.LevelInfo.UserExp,
                                    ref resultObjectIndex, false, startPosition);
                            }
                            break;

                        case Ref_RewardType.GOLD:
                            {
                                // Trims the amount to the room left under the gold cap. With a cap
                                // of 1000 and 950 gold, a reward of 100 becomes 50. At or over the
                                // cap the result is zero or less, and the next check skips the
                                // animation.
                                if (RsGlobalUserMgr.Get.MyData.Profile.Gold + amount > RsServerConstants.Get.USER_GOLD_MAX)
                                {
                                    amount = (int)(RsServerConstants.Get.USER_GOLD_MAX - RsGlobalUserMgr.Get.MyData.Profile.Gold);
                                }

                                if (amount > 0)
                                {
                                    RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.GOLD, amount,
                                        RsGlobalUserMgr.Get.MyData.Profile.Gold, ref resultObjectIndex, false, startPosition);
                                }
                            }
                            break;

                        case Ref_RewardType.CASH:
                            {
                                if (RsGlobalUserMgr.Get.MyData.Profile.Cash_Free + amount > RsServerConstants.Get.USER_FREE_CASH_MAX)
                                {
                                    // Same clamp as for gold, measured against free cash and its
                                    // own cap.
                                    amount = RsServerConstants.Get.USER_FREE_CASH_MAX - RsGlobalUserMgr.Get.MyData.Profile.Cash_Free;
                                }

                                if (amount > 0)
                                {
                                    RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.CASH, amount,
                                        RsGlobalUserMgr.Get.MyData.Profile.Cash, ref resultObjectIndex, false, startPosition);
                                }
                            }
                            break;

                        case Ref_RewardType.HEART:
                            {
                                if (RsGlobalUserMgr.Get.MyData.Profile.Heart + amount > RsServerConstants.Get.USER_HEART_MAX)
                                {
                                    // Same clamp, measured against the heart cap.
                                    amount = RsServerConstants.Get.USER_HEART_MAX - RsGlobalUserMgr.Get.MyData.Profile.Heart;
                                }

                                if (amount > 0)
                                {
                                    RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.HEART, amount,
                                        RsGlobalUserMgr.Get.MyData.Profile.Heart, ref resultObjectIndex, false, startPosition);
                                }
                            }
                            break;

                        case Ref_RewardType.ITEM:
                            {
                                DBC_ItemData itemData = ZenteDex.GameData.DBC_ItemData.GetData(rewardActionInfo.itemid);
                                if (itemData != null)
                                {
                                    // Limited items are gated on the user's limit count, and other
                                    // items on free inventory slots. If the check fails, or the
                                    // item id has no data, the item gets no animation.
                                    if (itemData.IsLimit)
                                    {
                                        if (RsGlobalUserMgr.Get.MyData.IsEnoughLimitCount(rewardActionInfo.itemid, amount))
                                        {
                                            RsUIPanelResultObjMgr.Get.AddItem(rewardActionInfo.itemid, amount, ref resultObjectIndex, false, startPosition);
                                        }
                                    }
                                    else
                                    {
                                        if (RsGlobalUserMgr.Get.MyData.IsEnoughInventorySlotCount(rewardActionInfo.itemid, amount))
                                        {
                                            RsUIPanelResultObjMgr.Get.AddItem(rewardActionInfo.itemid, amount, ref resultObjectIndex, false, startPosition);
                                        }
                                    }
                                }
                            }
                            break;
                    }
                }
            }
        }

        // 재화 표시 할 것 있으면 창 나옴.

        CDHudDisplay.SettingEnd();
    }
}
