/*
 * Displays one treasure reward item in a read-only list slot and opens the item info window when
 * clicked. On spawn, the slot caches the item id and chooses a layout by item type. GETGFITEM
 * items show Group_NPC with a "+count" label and an atlas sprite. Other items show the base item
 * slot, the amount label and, for FIELD or PRODUCETYPE place items, a field object clipped to
 * ParentRect. Despawning removes any spawned object.
 */
using ZenteDex;
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.Network;

public class RsUILayoutTreasureItemSlot : RsUILayoutDrawItem
{
    /// <summary>
    /// Built with the one-argument constructor, Count stays 0, so no amount is shown. mRect stays
    /// null, so the layout's parent rect is used for clipping.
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

    public GameObject Group_NPC;
    public RsUIBaseItemSlotInfo m_BaseItemInfo;
    public UILabel Label_Amount;
    public RsObjectHandler m_ObjectHandler;

    public UILabel Label_GF_Amount;
    public UISprite Sprite_NPC;

    private UIRect ParentRect;
    private int mItemId;

    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        if (owner.mDrawData != null)
        {
            ItemData itemData = (owner.mDrawData as ItemData);
            if (itemData != null)
            {
                if (itemData.mRect != null)
                {
                    ParentRect = itemData.mRect;
                }
                else
                {
                    // Fallback clip rect: the UIRect on the parent of the owner's layout
                    // transform.
                    ParentRect = owner.mLayout.transform.parent.GetComponent<UIRect>();
                }

                mItemId = itemData.ItemId;

                if (itemData.dbcItemData.ItemType == Ref_ItemType.GETGFITEM)
                {
                    RsUtil.SetActive(m_BaseItemInfo, false);

                    RsUtil.SetActive(Group_NPC, true);

                    RsUtil.SetActive(Label_Amount, false);
                    // m_ObjectHandler is used here without the null check that the other branch
                    // has.
                    m_ObjectHandler.DespawnObject();

                    if (Label_GF_Amount != null)
                    {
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
                    // The base slot is activated before SetItemSlot fills it.
                    RsUtil.SetActive(m_BaseItemInfo, true);

                    RsUtil.SetActive(Group_NPC, false);

                    if (m_BaseItemInfo != null)
                    {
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
                                // The sorting component, when present, gets m_BaseItemInfo's
                                // outline background sprite as its widget before the object
                                // spawns. This requires m_BaseItemInfo to be assigned, which is
                                // not checked on this path.
                                RsUISortingOrderSetting UiSortSetting = m_ObjectHandler.GetComponent<RsUISortingOrderSetting>();
                                if (UiSortSetting != null)
                                {
                                    UiSortSetting.m_Widget = m_BaseItemInfo.m_ItemOutlineBGSprite;
                                }

                                m_ObjectHandler.ClippingRectFirst = ParentRect;
                                m_ObjectHandler.SpawnFieldObjectInUI(itemData.dbcItemData.ItemId, 0L, eNGUIRectKind.Small);
                                // Uses the cached mItemId, which equals the id the row was built
                                // with.
                                m_ObjectHandler.ItemId_IndicatorCheck = mItemId;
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

                    if (Label_Amount != null)
                    {
                        // 1개, 0개 일때는 미표시 : 2017.06.15
                        if (itemData.Count > 1)
                        {
                            RsUtil.SetActive(Label_Amount, true);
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

    public void OnDrawItemClick()
    {
        if (OwnerDrawData != null)
        {
            ItemData drawData = OwnerDrawData as ItemData;
            if (drawData != null)
            {
                // Opens the item info window for this row's id and count. The remaining arguments
                // are fixed values.
                RsUIMode.WindowItemInfo.SetShowItemInfo(drawData.ItemId, eItemState.None, false, false, drawData.Count, default(System.DateTime), 0, 0, false, true, true, false);
            }
        }
    }
}
