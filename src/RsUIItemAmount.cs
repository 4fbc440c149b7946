/*
 * Shows an item's count in one of two rows: heart, gold and cash rewards use the price row with
 * the reward type's small icon, and every other item uses the plain amount row.
 */
using UnityEngine;
using ZenteDex.GameData;

public class RsUIItemAmount : MonoBehaviour
{
    public GameObject m_PriceRootObj;
    public UISprite m_PriceIcon;
    public UILabel m_PriceLabel;
    public GameObject m_AmountRootObj;
    public UILabel m_AmountLabel;

    public void SetAmount(int itemId, int nCount)
    {
        // Both rows start hidden, so a count of 0 or 1 shows neither row.
        RsUtil.SetActive(m_PriceRootObj, false);
        RsUtil.SetActive(m_AmountRootObj, false);

        Ref_RewardType rewardType = RsUtil.GetRewardTypeByItemID(itemId);
        if (rewardType == Ref_RewardType.HEART || rewardType == Ref_RewardType.GOLD || rewardType == Ref_RewardType.CASH)
        {
            DBC_RewardType Data = DBC_RewardType.GetData((int)rewardType);
            if (Data != null)
            {
                RsUIAtlasManager.Get.SetSpriteInfo(m_PriceIcon, Type_AtlasType.UIATLAS, Data.SmallIcon);
            }
            if (nCount > 1)
            {
                RsUtil.SetActive(m_PriceRootObj, true);
                // n0 adds group separators with no decimals, e.g. 12345 becomes 12,345 under an
                // English culture.
                RsUtil.SetLabelText(m_PriceLabel, nCount.ToString("n0"));
                ReAlign(m_PriceRootObj);
            }
        }
        else
        {
            if (nCount > 1)
            {
                RsUtil.SetActive(m_AmountRootObj, true);
                RsUtil.SetLabelText(m_AmountLabel, nCount.ToString("n0"));
                ReAlign(m_AmountRootObj);
            }
        }
    }

    /// <summary>
    /// Asks the row's RsUIChildWidgetAlign, if present, to realign after the label text changed; a
    /// null row or a missing component is ignored.
    /// </summary>
    void ReAlign(GameObject go)
    {
        if (null == go)
            return;

        RsUIChildWidgetAlign align = go.GetComponent<RsUIChildWidgetAlign>();
        if (null != align)
            align.ReAlign();
    }
}
