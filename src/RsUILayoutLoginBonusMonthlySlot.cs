/*
 * Draws one day of the monthly login bonus calendar. OnSpawnedDrawItem takes a RewardSlotData
 * pairing a reward with a day number, fills the slot through SetSlotData, then picks a sub-state.
 * Past days show as complete. The matching day shows as received when the reward flags its today
 * effect, and every other day shows as normal. SetSlotData clears the old sprites and spawned
 * object, then uses an item icon or field model, an NPC icon, or the reward type's large icon. It
 * shows an amount only above 1, as a price with a currency icon or a plain amount.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using UnityEngine;

public class RsUILayoutLoginBonusMonthlySlot : RsUILayoutDrawItem
{
    public GameObject m_CompleteGameObject;
    public UILabel m_DailyLabel;
    public UILabel m_RewardAmountLabel;
    public UILabel m_RewardPriceLabel;
    public UISprite m_RewardPriceIcon;
    public UISprite m_RewardIcon;
    public UISprite m_RewardIconColorA;
    public UISprite m_RewardIconColorB;
    public UISprite m_RewardNpcIcon;
    public GameObject m_IconGameObject;
    public GameObject m_NpcGameObject;
    public GameObject m_RareEffectObject;
    public RsObjectHandler m_ObjectHandler;
    public RsUISubState m_SubState;

    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem ownerItem)
    {
        base.OnSpawnedDrawItem(ownerItem);
        if (ownerItem.mDrawData != null && ownerItem.mDrawData.GetType() == typeof(RewardSlotData))
        {
            // 데이터 정보 가져오기
            RewardSlotData slotData = ownerItem.mDrawData as RewardSlotData;
            SetSlotData(slotData.reward, ownerItem);

            // Example with dayNum 5: day 3 is complete, day 5 is received only if isTodayEffect is
            // set and otherwise normal, and day 7 is normal.
            int day = slotData.reward.rewardDay;
            if (day < slotData.dayNum)
            {
                m_SubState.SetState(eRsUISubState.Montly_Loginbonus_complete);
            }
            else if (day == slotData.dayNum && slotData.reward.isTodayEffect)
            {
                m_SubState.SetState(eRsUISubState.Monthly_Loginbonus_received);
            }
            else
            {
                m_SubState.SetState(eRsUISubState.Montly_Loginbonus_normal);
            }

            // The rare effect shows only for flagged rewards on the current day or later, never on
            // days already passed.
            RsUtil.SetActive(m_RareEffectObject, slotData.reward.isEffect && day >= slotData.dayNum);
        }

        return eRsLayoutSpawnResult.None;
    }

    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();

        if (m_ObjectHandler != null)
        {
            m_ObjectHandler.DespawnObject(false);
        }
            
    }

    public void SetSlotData(CDLoginBonusRewardInfo reward, RsUILayoutItem ownerItem)
    {
        // 첫번째 칸이 Monthly day1
        m_DailyLabel.text = string.Format("Day {0}", reward.rewardDay + 1);

        // 보상 아이콘 세팅
        bool bDefaultIcon = false;
        bool isNpcIcon = false;

        // 혹시 다른 스프라이트가 붙어있을 수도 있으니, 앞에 3개 스프라이트 초기화
        m_ObjectHandler.DespawnObject(false);
        RsUtil.SetActive(m_RewardIcon, false);
        RsUtil.SetActive(m_RewardIconColorA, false);
        RsUtil.SetActive(m_RewardIconColorB, false);

        // Item rewards either spawn a field object or fill the icon sprite and its two color
        // layers.
        if(reward.rewardType == Ref_RewardType.ITEM)
        {
            DBC_ItemData itemData = DBC_ItemData.GetData(reward.itemID, true);
            // An unknown item, NPC or reward type returns here, before the icon containers and
            // amount labels below are touched.
            if(itemData == null)
            {
                return;
            }

            if(itemData.ItemType == Ref_ItemType.PLACEITEM)
            {
                // Field models and produce-type place items are shown as a spawned object, clipped
                // first by the layout's parent rect, instead of sprites.
                if(itemData.PlaceType == Type_ItemPlaceType.FIELDMODEL || itemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE)
                {
                    m_ObjectHandler.ClippingRectFirst = ownerItem.mLayout.transform.parent.GetComponent<UIRect>();
                    m_ObjectHandler.SpawnFieldObjectInUI(itemData.ItemId);
                }
                else
                {
                    SetSprite(m_RewardIcon, itemData.AtlasType, itemData.IconId);
                    SetSprite(m_RewardIconColorA, itemData.AtlasType, itemData.IconId_ColorA);
                    SetSprite(m_RewardIconColorB, itemData.AtlasType, itemData.IconId_ColorB);

                    // The two color layers are tinted with the item's skin colors, looked up by
                    // id.
                    RsUtil.SetWidgetColor(m_RewardIconColorA, RsUtil.GetColorById(itemData.SkinColorAId));
                    RsUtil.SetWidgetColor(m_RewardIconColorB, RsUtil.GetColorById(itemData.SkinColorBId));
                }
            }
            else
            {
                SetSprite(m_RewardIcon, itemData.AtlasType, itemData.IconId);
                SetSprite(m_RewardIconColorA, itemData.AtlasType, itemData.IconId_ColorA);
                SetSprite(m_RewardIconColorB, itemData.AtlasType, itemData.IconId_ColorB);

                RsUtil.SetWidgetColor(m_RewardIconColorA, RsUtil.GetColorById(itemData.SkinColorAId));
                RsUtil.SetWidgetColor(m_RewardIconColorB, RsUtil.GetColorById(itemData.SkinColorBId));
            }
            
            // Also set in the field-object case, so the default icon container stays active.
            bDefaultIcon = true;
        }
        else if(reward.rewardType == Ref_RewardType.GOODFEELING)
        {
            DBC_NpcData npcData = DBC_NpcData.GetData(reward.targetNpcID, true);
            if(npcData == null)
            {
                return;
            }

            isNpcIcon = true;
            // NPC rewards use the NPC's icon from the icon atlas inside the separate NPC
            // container.
            SetSprite(m_RewardNpcIcon, Type_AtlasType.ICONATLAS, npcData.NpcIcon);
        }
        else
        {
            // Any other reward type is looked up by the enum's integer value in the reward type
            // table.
            DBC_RewardType rewardType = DBC_RewardType.GetData((int)reward.rewardType, true);
            if(rewardType == null)
            {
                return;
            }

            bDefaultIcon = true;
            SetSprite(m_RewardIcon, Type_AtlasType.UIATLAS, rewardType.LargeIcon);
        }

        RsUtil.SetActive(m_IconGameObject, bDefaultIcon);
        RsUtil.SetActive(m_NpcGameObject, isNpcIcon);

        // 보상 가격 세팅
        int itemAmount = reward.itemAmount;

        // HEART, GOLD, CASH and GOODFEELING count as currency-like, so their amount goes to the
        // price label with the reward type's small icon.
        bool isBagicItem = reward.rewardType == Ref_RewardType.HEART || reward.rewardType == Ref_RewardType.GOLD || reward.rewardType == Ref_RewardType.CASH || Ref_RewardType.GOODFEELING == reward.rewardType;
        // An amount of 1 or less shows no number; for example, 1500 gold is written with group
        // separators next to the gold icon, while 3 of an item uses the plain amount label.
        if(itemAmount > 1)
        {
            if (isBagicItem)
            {
                RsUtil.SetLabelText(m_RewardPriceLabel, itemAmount.ToString("n0"));

                DBC_RewardType rewardType = DBC_RewardType.GetData((int)reward.rewardType, true);
                SetSprite(m_RewardPriceIcon, Type_AtlasType.UIATLAS, rewardType.SmallIcon);
            }
            else
            {
                RsUtil.SetLabelText(m_RewardAmountLabel, itemAmount.ToString("n0"));
            }
        }

        // Both labels are switched off when the amount is 1 or less, whatever text they hold.
        RsUtil.SetActive(m_RewardPriceLabel, itemAmount > 1 && isBagicItem);
        RsUtil.SetActive(m_RewardAmountLabel, itemAmount > 1 && !isBagicItem);
    }

    /// <summary>
    /// A null or empty sprite name hides the sprite instead of assigning it, and a null sprite is
    /// skipped.
    /// </summary>
    private void SetSprite(UISprite sprite, Type_AtlasType atlasType, string spriteName)
    {
        if (sprite == null)
        {
            return;
        }

        bool isEmpty = string.IsNullOrEmpty(spriteName);

        if (!isEmpty)
        {
            RsUIAtlasManager.Get.SetSpriteInfo(sprite, atlasType, spriteName);
        }

        RsUtil.SetActive(sprite, !isEmpty);
    }

    /// <summary>
    /// Read-only pair of the reward and the day number its rewardDay is compared with.
    /// </summary>
    public class RewardSlotData : RsUILayoutItem.DrawData
    {
        private CDLoginBonusRewardInfo m_RewardInfo;
        private int m_DayNum;

        public RewardSlotData(CDLoginBonusRewardInfo reward, int dayNum)
        {
            m_RewardInfo = reward;
            m_DayNum = dayNum;
        }

        public CDLoginBonusRewardInfo reward
        {
            get { return m_RewardInfo; }
        }
        public int dayNum
        {
            get { return m_DayNum; }
        }
    }
}
