/*
 * Shows one collectible item in a guide book grid. ItemSlotData records the item id, the clipping
 * rect, and whether the current user had collected the item when the data was built. UpdateLayout
 * pushes these into the icon and shows the closed sprite for uncollected items. Clicking opens the
 * item info window for the stored id.
 */
using System;
using UnityEngine;

public class RsUILayoutGuideBookCollectionItemSlot : RsUILayoutDrawItem
{
    public class ItemSlotData : RsUILayoutItem.DrawData
    {
        public bool hasGotten;
        public int itemId;
        public UIRect mRect;

        public ItemSlotData( int itemId, UIRect rect )
        {
            this.itemId = itemId;
            // Evaluated once at construction, so a later collection shows only after the draw data
            // is rebuilt.
            this.hasGotten = RsGlobalUserMgr.Get.MyData.IsCollectedItem( itemId );
            this.mRect = rect;
        }
    }

    public RsUIItemIcon Item_Icon;

    public UISprite Sprite_closed;

    private int mItemId;

    private UIRect ParentRect;

    public override eRsLayoutSpawnResult OnSpawnedDrawItem( RsUILayoutItem owner )
    {
        base.OnSpawnedDrawItem( owner );
        UpdateLayout( owner );
        return eRsLayoutSpawnResult.UpdateRect;
    }

    public void UpdateLayout( RsUILayoutItem owner )
    {
        if ( owner.mDrawData != null )
        {
            RsUILayoutGuideBookCollectionItemSlot.ItemSlotData drawData = (owner.mDrawData as RsUILayoutGuideBookCollectionItemSlot.ItemSlotData);
            if ( drawData != null )
            {
                this.mItemId = drawData.itemId;
                this.ParentRect = drawData.mRect;
                this.Item_Icon.SetItem( drawData.itemId, this.ParentRect );
                // The closed overlay is visible exactly when the item has not been collected.
                if ( drawData.hasGotten )
                {
                    RsUtil.SetActive( Sprite_closed, false );
                }
                else
                {
                    RsUtil.SetActive( Sprite_closed, true );
                }
            }
            else
            {
                // Data of another type resets the id to 0, and 0 still passes the click handler's
                // non-negative check.
                this.mItemId = 0;
            }
        }
        // Runs even when the owner has no draw data.
        EventExecuteUpdateInfo();
    }

    public void OnDrawItemClick()
    {
        if ( base.OwnerDrawData != null && this.mItemId >= 0 )
        {
            RsUIMode.WindowItemInfo.SetShowItemInfo( this.mItemId, ZenteDex.Network.eItemState.IsGetItem, false, false, 1, default( DateTime ), 0, 0, false, true, true );
        }
    }
}
