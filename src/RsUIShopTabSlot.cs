/*
 * Shows one shop tab in a list view. SetShopTabSlot copies the tab's name and icon into both its
 * on and off visuals and keeps the DBC_ShopInfo row so TabID can report the tab. SetTagType merges
 * icon tags by priority.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using UnityEngine;


// 상점 탭 슬롯 UI 관리 스크립트
public class RsUIShopTabSlot : RsUIListViewItem
{

    public UILabel m_TabName;

    public UISprite m_TabIconSprite;

    public UISprite m_TagSprite;

    public UILabel m_TagNameLabel;

    public UILabel m_OffTabName;

    public UISprite m_OffTabIconSprite;

    public UISprite m_OffTagSprite;

    public UILabel m_OffTagNameLabel;

    DBC_ShopInfo m_ShopInfo = null;
    /// <summary>
    /// Reports 0 until SetShopTabSlot has stored a row.
    /// </summary>
    public int TabID { get { return null==m_ShopInfo?0:m_ShopInfo.TabID; } }


    /// <summary>
    /// 상점 탭 슬롯 UI 갱신
    /// </summary>
    public void SetShopTabSlot (DBC_ShopInfo item)
    {
        // A null row leaves the slot and TabID unchanged, and each visual is written only if it is
        // assigned.
        if (item == null)
            return;

        m_ShopInfo = item;

        if (m_TabName != null)
        {
            m_TabName.text = item.TabName;
        }

        if (m_TabIconSprite != null)
        {
            m_TabIconSprite.spriteName = item.TabIcon;
        }

        if (m_OffTabName != null)
        {
            m_OffTabName.text = item.TabName;
        }

        if (m_OffTabIconSprite != null)
        {
            m_OffTabIconSprite.spriteName = item.TabIcon;
        }
    }

    /// <summary>
    /// 아이콘 갱신
    /// </summary>
    private Ref_IconTagType SetTagType(Ref_IconTagType currentIconTag, Ref_IconTagType IconTag, int ItemId = 0)
    {
        // SALE replaces any current tag when no item is given or the item has an active discount;
        // NEW always wins, PREMIUM replaces anything but NEW, and HOT replaces anything but NEW or
        // PREMIUM, so HOT arriving after PREMIUM keeps PREMIUM.
        if (IconTag == Ref_IconTagType.SALE)
        {
            if (ItemId == 0 || CDShop.Get.GetDisCountByItemId(ItemId) > 0)
            {
                currentIconTag = IconTag;
            }
        }
        else if (IconTag == Ref_IconTagType.NEW)
        {
            currentIconTag = IconTag;
        }
        else if (IconTag == Ref_IconTagType.PREMIUM)
        {
            // NEW 말고 PREMIUM 덮어씌우기
            if (currentIconTag != Ref_IconTagType.NEW)
                currentIconTag = IconTag;
        }
        else if (IconTag == Ref_IconTagType.HOT)
        {
            // NEW, PREMIUM 아우

            if (currentIconTag != Ref_IconTagType.NEW)
                if (currentIconTag != Ref_IconTagType.PREMIUM)
                    currentIconTag = IconTag;
        }
        return currentIconTag;
    }
}
