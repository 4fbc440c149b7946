/*
 * Shows one product in the market buy list with its search count and item icon. Clicking it asks
 * for that product's details. ProductSlotData carries the item id and count. Its ItemData is
 * resolved again whenever ItemId changes, so a new id is picked up on the next spawn. A product
 * with a count of zero only shows a not-in-market message when clicked.
 */
using System;
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.GameContext;

public class RsUILayoutMarketProductSlot : RsUILayoutDrawItem
{
    public RsObjectHandler m_ObjectHandler;
    public RsUIBaseItemSlotInfo m_BaseItemInfo;
    public UILabel m_CountLabel;

    private UIRect ParentRect;

    #region Override Func
    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);
        // Cached parent rect, later set as the first clipping rect of the spawned icon object.
        ParentRect = owner.mLayout.transform.parent.GetComponent<UIRect>();
        // 데이터 정보 가져오기
        if (owner.mDrawData != null)
        {
            ProductSlotData slotData = owner.mDrawData as ProductSlotData;
            // A slot whose item id does not resolve sets no label or icon here.
            if (slotData != null && slotData.ItemData != null)
            {
                RsUtil.SetLabelText(m_CountLabel, string.Format("{0}", slotData.SearchCount));
                if(m_BaseItemInfo != null)
                {
                    m_BaseItemInfo.SetItemSlot(slotData.ItemData);
                }
                if (m_ObjectHandler != null)
                {
                    bool isLargTexture = false;
                    if(m_BaseItemInfo.m_ItemIconSprite != null)
                    {
                        m_BaseItemInfo.m_ItemIconSprite.UpdateAnchors();
                        m_ObjectHandler.ClippingRectFirst = ParentRect;
                        RsUtil.SetTk2dSprite(m_ObjectHandler, slotData.ItemData, m_BaseItemInfo.m_ItemIconSprite, out isLargTexture);
                    }
                }
            }
        }

        EventExecuteUpdateInfo();
        return eRsLayoutSpawnResult.None;
    }

    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();

        if (m_ObjectHandler != null)
            m_ObjectHandler.DespawnObject(false);
    }
    #endregion

    #region Func
    public void OnDrawItemClick()
    {
        if (base.OwnerDrawData != null)
        {
            ProductSlotData slotData = base.OwnerDrawData as ProductSlotData;
            if(slotData != null)
            {
                // Before the detail request, the minimum search count is reset to 1 and the search
                // window is given this product's count.
                if (slotData.SearchCount != 0)
                {
                    CDMarketSearch.Get.CurrentMinSearchCount = 1;
                    RsUIMode.WindowMarketSearch.CurrentSearchCount = slotData.SearchCount;
                    RsTask.Get.Request(RsRequest._Market_Product_Detail(slotData.ItemId));
                }
                else
                {
                    RsString.MsgBox(Ref_GameString.Market_BuyList_NotInMarket);
                }
                
                           
            }            
        }
    }

    /// <summary>
    /// Changes only the label; ProductSlotData.SearchCount keeps its value, so a respawn shows the
    /// stored count again.
    /// </summary>
    public void UpdateSearchCount(int SearchCount)
    {        
            RsUtil.SetLabelText(m_CountLabel, string.Format("{0}", SearchCount));  
      
    }
    #endregion

    #region Other Class
    public class ProductSlotData : RsUILayoutItem.DrawData
    {
        public int ItemId;
        public int SearchCount;

        private DBC_ItemData m_ItemData;
      
        public ProductSlotData(int ItemId, int SearchCount)
        {
            this.ItemId = ItemId;
            this.SearchCount = SearchCount;
        }
        /// <summary>
        /// Leaves ItemId and SearchCount at 0 for the caller to fill in.
        /// </summary>
        public ProductSlotData()
        {
        }

        public DBC_ItemData ItemData
        {
            get
            {
                // The cache is refreshed when empty or when ItemId no longer matches the cached
                // row, for example after ItemId changes from 100 to 200.
                if (m_ItemData == null || m_ItemData.ItemId != this.ItemId)
                {
                    m_ItemData = DBC_ItemData.GetData(ItemId);
                }
                return m_ItemData;
            }
        }

    }
    #endregion    
}
