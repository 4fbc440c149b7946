/*
 * Draws one promotion invite reward from InviteRewardData. It shows the required invite count, the
 * reward amount, and either an item icon or preview with skin colour layers, or a remote image
 * when the reward has an image URL. A done marker appears once the current invite count reaches
 * the condition. OnDespawnedDrawItem despawns the preview object.
 */
using UnityEngine;

using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.GameContext;

public class RsUILayoutInviteRewardSlot : RsUILayoutDrawItem {
    #region Public - Field

    public RsUIUrlImageLoader m_UrlLoader = null;
    public RsObjectHandler m_ObjectHandler = null;

    public UISprite m_ItemIconSprite = null;
    public UISprite m_SkinColorBGLayerA = null;
    public UISprite m_SkinColorBGLayerB = null;

    public UISprite m_ValueIconSprite = null;
    public UILabel m_ValueRewardLabel = null;
    public UILabel m_RewardCountLabel = null;
    public UILabel m_InviteCountLabel = null;
    public UIWidget m_IsDoneWidget = null;
    public UIWidget m_ItemIconWidget = null;
    #endregion

    #region Private - Field
    /// <summary>
    /// 오브젝트 핸들러, UI 애니 등에서 사용될 수 있는 영역.
    /// </summary>
    UIRect ParentRect = null;
    #endregion

    // --------------------------------------------------------------------------------------------------
    // Draw Item.
    // --------------------------------------------------------------------------------------------------
    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner) {
        base.OnSpawnedDrawItem(owner);

        // The layout parent's UIRect becomes the clipping rectangle for the preview object.
        ParentRect = owner.mLayout.transform.parent.GetComponent<UIRect>();

        if (owner.mDrawData != null) {
            InviteRewardData rewardData = owner.mDrawData as InviteRewardData;
            if(rewardData != null && rewardData.promotionReward != null) {

                RsUtil.SetLabelText(m_InviteCountLabel, rewardData.promotionReward.rewardCondition);
                RsUtil.SetActive(m_ItemIconWidget, true);
                RsUtil.SetActive(m_ValueRewardLabel, false);

                RsUtil.SetLabelText(m_RewardCountLabel, rewardData.promotionReward.rewardAmount.ToString());
                // The amount label is visible only for amounts above 1, so a single reward shows
                // no count.
                RsUtil.SetActive(m_RewardCountLabel, (rewardData.promotionReward.rewardAmount > 1));

                DBC_ItemData itemData = DBC_ItemData.GetData(rewardData.promotionReward.rewardItemId);

                if (null != itemData)
                {
                    if (null != m_ObjectHandler)
                    {
                        bool bNotUse;
                        if (null != m_ItemIconSprite)
                        {
                            // Anchors are refreshed first so the preview uses the icon sprite's
                            // current bounds.
                            m_ItemIconSprite.UpdateAnchors();
                            m_ObjectHandler.ClippingRectFirst = ParentRect;
                            RsUtil.SetTk2dSprite(m_ObjectHandler, itemData, m_ItemIconSprite, out bNotUse);
                        }
                    }

                    // Both colour layers must be present before the item's two skin colour ids are
                    // applied.
                    if (null != m_SkinColorBGLayerA && null != m_SkinColorBGLayerB)
                    {
                        RsUtil.SetIconSkinColorBGLayer(itemData, m_SkinColorBGLayerA, m_SkinColorBGLayerB, itemData.SkinColorAId, itemData.SkinColorBId);
                    }
                }

                // An image URL replaces the item icon: the loader is shown and the icon widget
                // hidden, although the preview object above has already been set up.
                RsUtil.SetActive(m_UrlLoader, string.IsNullOrEmpty(rewardData.promotionReward.imageUrl) == false);
                if (string.IsNullOrEmpty(rewardData.promotionReward.imageUrl) == false)
                {
                    RsUtil.SetActive(m_ItemIconWidget, false);
                    if (m_UrlLoader != null)
                    {
                        RsUtil.SetProfileImage(rewardData.promotionReward.imageUrl, m_UrlLoader, null, false, true, null, true);
                    }
                }

                int Condition = 0;
                // rewardCondition is a string. For example, "5" with 3 invites is not done, but
                // with 5 it is. If parsing fails, Condition stays 0 and any count of 0 or more
                // shows as done.
                int.TryParse(rewardData.promotionReward.rewardCondition, out Condition);
                RsUtil.SetActive(m_IsDoneWidget, Condition <= rewardData.CurrentInviteCount);



            }
        }

        EventExecuteUpdateInfo();

        return eRsLayoutSpawnResult.None;
    }

    public void OnDrawItemClick() {// 클릭 처리.
        if(OwnerDrawData != null) {
            InviteRewardData rewardData = OwnerDrawData as InviteRewardData;            
            if(rewardData != null) {
            }
        }
    }

    public override void OnDespawnedDrawItem() {
        base.OnDespawnedDrawItem();

        // Frees the preview object so the cell can be reused.
        if (null != m_ObjectHandler) {
            m_ObjectHandler.DespawnObject();
        }
    }

    // invite reward data
    public class InviteRewardData : RsUILayoutItem.DrawData {
        /// <summary>
        /// Reward data from the network. Its condition, amount, item id and image URL drive the
        /// slot.
        /// </summary>
        public ZenteDex.Network.PromotionReward promotionReward;
        /// <summary>
        /// Invite count compared against the parsed reward condition to decide whether the done
        /// marker shows.
        /// </summary>
        public int CurrentInviteCount;

        public InviteRewardData(ZenteDex.Network.PromotionReward promotionReward, int CurrentInviteCount) {
            this.promotionReward = promotionReward;
            this.CurrentInviteCount = CurrentInviteCount;
        }
    }
}
