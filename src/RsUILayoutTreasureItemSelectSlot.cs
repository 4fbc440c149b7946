/*
 * Displays one candidate item in a treasure selection box and lets the player toggle it as a pick.
 * On spawn, the slot caches the item id and count and chooses a layout by item type. GETGFITEM
 * items show GF_Group with a "+count" label and an atlas sprite. Other items show the base item
 * slot, the amount label and, for FIELD or PRODUCETYPE place items, a field object clipped to
 * ParentRect. The selection itself is held by RsUIMode.WindowTreaseurSelectBox: clicks add or
 * remove the item there, and CheckSelected mirrors that state in Select_On and Select_Off.
 * Despawning removes any spawned object.
 */
using ZenteDex;
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.Network;

public class RsUILayoutTreasureItemSelectSlot : RsUILayoutDrawItem
{
    /// <summary>
    /// The table row is looked up once at construction and later read without a null check, so
    /// ItemId must exist in DBC_ItemData. The one-argument constructor leaves Count at 0 and mRect
    /// null.
    /// </summary>
    public class ItemData : RsUILayoutItem.DrawData
    {
        public int ItemId;
        public UIRect mRect;
        public DBC_ItemData dbcItemData;
        public int Count;

        public ItemData(int ItemId, int count, UIRect rect)
        {
            this.ItemId = ItemId;
            mRect = rect;
            Count = count;
            dbcItemData = DBC_ItemData.GetData(ItemId);
        }
        public ItemData(int ItemId)
        {
            this.ItemId = ItemId;
            dbcItemData = DBC_ItemData.GetData(ItemId);
        }
    }

    public RsUIBaseItemSlotInfo m_BaseItemInfo;
    public UILabel Label_Amount;

    public UILabel Label_ItemName;
    public UILabel Label_ItemInfo;

    public GameObject Select_On;
    public GameObject Select_Off;

    public GameObject GF_Group;
    public UILabel Label_GF_Amount;
    public UISprite Sprite_NPC;

    public RsObjectHandler m_ObjectHandler;

    private UIRect ParentRect;
    private SelectTreasureItem mSelectItem;
    private int mItemId;
    private int mCount;

    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        if (owner.mDrawData != null)
        {
            // A draw data of another type skips all filling, but EventExecuteUpdateInfo and
            // CheckSelected below still run.
            ItemData itemData = (owner.mDrawData as ItemData);
            if (itemData != null)
            {
                // Resets to unselected first. CheckSelected at the end of the method sets the real
                // state.
                RsUtil.SetActive(Select_On, false);
                RsUtil.SetActive(Select_Off, true);

                if (itemData.mRect != null)
                {
                    ParentRect = itemData.mRect;
                }
                else
                {
                    // When no clip rect was supplied, the UIRect on the parent of the owner's
                    // layout is used instead.
                    ParentRect = owner.mLayout.transform.parent.GetComponent<UIRect>();
                }

                // Click handling and CheckSelected read these cached values, not the draw data.
                mItemId = itemData.ItemId;
                mCount = itemData.Count;

                RsUtil.SetLabelText(Label_ItemName, itemData.dbcItemData.Name);
                RsUtil.SetLabelText(Label_ItemInfo, itemData.dbcItemData.Desc);

                if (itemData.dbcItemData.ItemType == Ref_ItemType.GETGFITEM)
                {
                    RsUtil.SetActive(m_BaseItemInfo, false);

                    RsUtil.SetActive(GF_Group, true);

                    RsUtil.SetActive(Label_Amount, false);
                    // Unlike the other branch, m_ObjectHandler is not null-checked here, so it
                    // must be assigned whenever GETGFITEM items can appear.
                    m_ObjectHandler.DespawnObject();

                    if (Label_GF_Amount != null)
                    {
                        // Only counts above one are shown, e.g. 3 becomes "+3". A count of 1 or 0
                        // hides the label.
                        if (itemData.Count > 1)
                        {
                            RsUtil.SetActive(Label_GF_Amount, true);
                            RsUtil.SetLabelText(Label_GF_Amount, "+" + itemData.Count);
                        }
                        else
                        {
                            RsUtil.SetActive(Label_GF_Amount, false);
                        }
                    }

                    RsUIAtlasManager.Get.SetSpriteInfo(Sprite_NPC, itemData.dbcItemData.AtlasType, itemData.dbcItemData.IconId);
                }
                else
                { 
                    if (m_BaseItemInfo != null)
                    {
                        // The real count is not passed here. It is shown through Label_Amount
                        // further down.
                        m_BaseItemInfo.SetItemSlot(itemData.ItemId, 1, null);
                    }

                    if (m_ObjectHandler != null)
                    {
                        // 인벤토리 오브젝트 추가 : 2017.06.12
                        if (itemData.dbcItemData.ItemType == Ref_ItemType.PLACEITEM)
                        {
                            if (itemData.dbcItemData.PlaceType == Type_ItemPlaceType.FIELD
                                || itemData.dbcItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE)
                            {
                                // Assigned before the spawn call, so that the object is created
                                // with this clip rect already set.
                                m_ObjectHandler.ClippingRectFirst = ParentRect;
                                m_ObjectHandler.SpawnFieldObjectInUI(itemData.dbcItemData.ItemId, 0, eNGUIRectKind.Small);
                                // Set after spawning, using the table row's own ItemId.
                                m_ObjectHandler.ItemId_IndicatorCheck = itemData.dbcItemData.ItemId;
                            }
                            else
                            {
                                m_ObjectHandler.DespawnObject();
                            }
                        }
                        else
                        {
                            m_ObjectHandler.DespawnObject();
                        }
                    }

                    RsUtil.SetActive(m_BaseItemInfo, true);

                    RsUtil.SetActive(GF_Group, false);
                    if (Label_Amount != null)
                    {
                        // 1개, 0개 일때는 미표시 : 2017.06.15
                        if (itemData.Count > 1)
                        {
                            RsUtil.SetActive(Label_Amount, true);
                            // Appending string.Empty turns the int into its text, e.g. 5 becomes
                            // "5".
                            RsUtil.SetLabelText(Label_Amount, itemData.Count + string.Empty);
                        }
                        else
                        {
                            RsUtil.SetActive(Label_Amount, false);
                        }
                    }  
                }
            }
        }

        EventExecuteUpdateInfo();
        
        // Also runs when no ItemData was found, and then it uses whatever mItemId was last cached.
        CheckSelected();

        return eRsLayoutSpawnResult.None;
    }

    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();

        if (m_ObjectHandler != null)
        {
            m_ObjectHandler.DespawnObject();
        }
    }

    /// <summary>
    /// Toggles this item's selection in the select box. An unselected item is added as a new
    /// SelectTreasureItem carrying the cached id and count, and a selected item is removed by id.
    /// The marks are then refreshed.
    /// </summary>
    public void OnDrawItemClick()
    {
        if (OwnerDrawData != null)
        {
            ItemData drawData = OwnerDrawData as ItemData;
            if (drawData != null)
            {
                if (RsUIMode.WindowTreaseurSelectBox.IsSelectedItem(mItemId) == false)
                {
                    mSelectItem = new SelectTreasureItem();
                    mSelectItem.ItemID = mItemId;
                    mSelectItem.ItemCount = mCount;
                    RsUIMode.WindowTreaseurSelectBox.SelectItem(mSelectItem);
                }
                else
                {
                    RsUIMode.WindowTreaseurSelectBox.DeselectItem(mItemId);
                }


                CheckSelected();
            }
        }
    }
    
    /// <summary>
    /// The select box is the only source of selection state. The slot keeps no flag of its own, so
    /// each refresh asks the box by mItemId.
    /// </summary>
    public void CheckSelected()
    {
        if (RsUIMode.WindowTreaseurSelectBox.IsSelectedItem(mItemId))
        {
            RsUtil.SetActive(Select_On, true);
            RsUtil.SetActive(Select_Off, false);
        }
        else
        {
            RsUtil.SetActive(Select_On, false);
            RsUtil.SetActive(Select_Off, true);
        }
    }
}
