/*
 * Draws one season-off shop entry in a layout list and opens its detail window when clicked. The
 * layout system calls OnSpawnedDrawItem with an owner whose draw data, when it is exactly
 * ItemSlotData, carries the SeasonOffShopInfo that fills the name, tag and sale labels. The set
 * item type shows either the furniture widget or the avatar widget, and the banner sprite is
 * written into the icon that belongs to the shown widget. OnDrawItemClick reads the same draw data
 * back through OwnerDrawData.
 */
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using UnityEngine;
using ZenteDex.Network;

public class RsUILayoutShopSeasonOffMainSlot : RsUILayoutDrawItem
{
    public UILabel m_ItemName;

    public UIWidget m_FurnitureWidget;
    public UIWidget m_AvatarWidget;
    public UISprite m_FurnitureIconSprite;
    public UISprite m_AvatarIconSprite;

    public UISprite m_SaleIconSprite;
    public UILabel m_SaleValueLabel;
    public UISprite m_TagIconSprite;
    public UILabel m_TagIconNameLabel;

    public RsUILayoutShopSeasonOffMainSlot()
    {
        
    }

    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        if (owner.mDrawData != null)
        {
            // This is an exact type comparison, so a subclass of ItemSlotData is not drawn here.
            // Once it passes, the cast below cannot give null.
            if (owner.mDrawData.GetType() == typeof(ItemSlotData))
            {
                ItemSlotData itemData = owner.mDrawData as ItemSlotData;
                if (itemData != null)
                {   
                    if (itemData.SeasonShopSetInfo != null)
                    {
                        RsUtil.SetLabelText(m_ItemName, itemData.SeasonShopSetInfo.Name);

                        RsUtil.SetShopTagInfo(itemData.SeasonShopSetInfo.IconTag, m_TagIconSprite, m_TagIconNameLabel,
                        itemData.SeasonShopSetInfo.SaleRate, m_SaleIconSprite, m_SaleValueLabel);

                        // Both widgets are toggled from the same type value. An AVATAR set
                        // activates only the avatar widget, a FUNITURE set only the furniture
                        // widget, and any other type hides both.
                        RsUtil.SetActive(m_FurnitureWidget, itemData.SeasonShopSetInfo.SetItemType == Type_SetItemType.FUNITURE);
                        RsUtil.SetActive(m_AvatarWidget, itemData.SeasonShopSetInfo.SetItemType == Type_SetItemType.AVATAR);

                        switch(itemData.SeasonShopSetInfo.SetItemType)
                        {
                            case Type_SetItemType.AVATAR:
                            {
                                // The banner resource name is looked up in the season shop atlas,
                                // with "dummyBanner" as the third argument. The two cases differ
                                // only in which icon sprite receives the name.
                                string strSprite = RsUIAtlasManager.Get.GetSpriteName(Type_AtlasType.SEASONSHOP, itemData.SeasonShopSetInfo.BannerResName, "dummyBanner");

                                RsUtil.SetSpriteName(m_AvatarIconSprite, strSprite);
                            }
                            break;
                            case Type_SetItemType.FUNITURE:
                             {
                                string strSprite = RsUIAtlasManager.Get.GetSpriteName(Type_AtlasType.SEASONSHOP, itemData.SeasonShopSetInfo.BannerResName, "dummyBanner");

                                RsUtil.SetSpriteName(m_FurnitureIconSprite, strSprite);
                            }
                            break;

                        }
                    }
                }

                // This is reached even when SeasonShopSetInfo is null, as long as the draw data
                // type matched.
                EventExecuteUpdateInfo();
            }
        }

        // Every path returns None, whether or not the draw data matched.
        return eRsLayoutSpawnResult.None;
    }

    public void OnDrawItemClick()
    {
        if (OwnerDrawData != null)
        {
            if (OwnerDrawData.GetType() == typeof(ItemSlotData))
            {
                ItemSlotData itemData = OwnerDrawData as ItemSlotData;

                if (itemData.SeasonShopSetInfo != null)
                {
                    // The click hands the set info to the season-off info window. Nothing happens
                    // when the info is null or the draw data is another type.
                    RsUIMode.WindowShopSeasonOffInfo.ShowSeasonOffInfo(itemData.SeasonShopSetInfo);                    
                }
            }
        }
    }

    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();
    }

    /// <summary>
    /// Draw data for one season-off entry. It holds only the SeasonOffShopInfo given to the
    /// constructor, which may be null and is never replaced afterwards.
    /// </summary>
    public class ItemSlotData : RsUILayoutItem.DrawData
    {
        private SeasonOffShopInfo m_SeasonShopSetInfo = null;

        public ItemSlotData(SeasonOffShopInfo seasonShopSetInfo)
        {
            m_SeasonShopSetInfo = seasonShopSetInfo;
        }

        public SeasonOffShopInfo SeasonShopSetInfo
        {
            get { return m_SeasonShopSetInfo; }
        }
    }
}
