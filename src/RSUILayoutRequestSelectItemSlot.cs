/*
 * Draws one item entry that can be chosen for a request and reacts to clicks on it. On spawn it
 * reads RequestSelectSlotData from the owner, writes the item's count text, places the icon
 * through the object handler clipped to the layout's parent and paints the skin-colour background;
 * on despawn it releases the icon object. A click opens the request ready window when the player
 * can hold one more of the item, and otherwise shows a possession-limit message.
 */
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;

public class RsUILayoutRequestSelectItemSlot : RsUILayoutDrawItem
{
    public RsObjectHandler m_ObjectHandler;

    public UISprite m_ItemIconSprite;
    public UISprite m_SkinColorBGLayerA;
    public UISprite m_SkinColorBGLayerB;
    public UILabel m_RequestItemCountLabel;

    public class RequestSelectSlotData : RsUILayoutItem.DrawData
    {
        DBC_ItemData m_ItemData;
        public RequestSelectSlotData( DBC_ItemData dbcItemData )
        {
            this.m_ItemData = dbcItemData;
        }

        public DBC_ItemData ItemData
        {
            get { return this.m_ItemData; }
        }
    }

    public override eRsLayoutSpawnResult OnSpawnedDrawItem( RsUILayoutItem owner )
    {
        base.OnSpawnedDrawItem( owner );

        if( owner.mDrawData != null )
        {
            // Data of any other type leaves the slot unchanged.
            RequestSelectSlotData SelectSlotData = owner.mDrawData as RequestSelectSlotData;
            if( SelectSlotData != null )
            {
                // set count
                SetRequestSelectCountInfo( SelectSlotData );

                if( this.m_ObjectHandler != null )
                {
                    bool IsFreme = false;
                    if( this.m_ItemIconSprite != null )
                    {
                        // Anchors are refreshed before the sprite call so the icon follows the
                        // sprite's current layout. The clipping rect comes from the layout's
                        // parent and is null if that parent has no UIRect.
                        this.m_ItemIconSprite.UpdateAnchors();

                        // 잘림.
                        this.m_ObjectHandler.ClippingRectFirst = owner.mLayout.transform.parent.GetComponent<UIRect>();

                        RsUtil.SetTk2dSprite( this.m_ObjectHandler, SelectSlotData.ItemData, this.m_ItemIconSprite, out IsFreme );
                    }
                }

                // 스킨컬러 배경
                if( this.m_SkinColorBGLayerA != null && this.m_SkinColorBGLayerB != null )
                {
                    RsUtil.SetIconSkinColorBGLayer( SelectSlotData.ItemData, this.m_SkinColorBGLayerA, this.m_SkinColorBGLayerB );
                }
            }
        }

        return eRsLayoutSpawnResult.None;
    }

    public void SetRequestSelectCountInfo( RequestSelectSlotData Data )
    {
        RsUtil.SetLabelText( this.m_RequestItemCountLabel, RsGlobalUserMgr.Get.MyData.GetItemCountText( Data.ItemData ) );
        UpdateCountLabelAnchor();
    }

    void UpdateCountLabelAnchor()
    {
        if (this.m_RequestItemCountLabel != null)
        {
            // GetComponentsInChildren includes the label's own widget, so the label and every
            // child widget re-anchor after the text changes.
            UIWidget[] Widgets = this.m_RequestItemCountLabel.GetComponentsInChildren<UIWidget>();
            foreach (UIWidget Widget in Widgets)
            {
                Widget.UpdateAnchors();
            }
        }
    }

    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();

        if( this.m_ObjectHandler != null )
        {
            this.m_ObjectHandler.DespawnObject();
        }
    }

    public void OnDrawItemClick()
    {
        if( this.OwnerDrawData != null )
        {
            RequestSelectSlotData SelectSlotData = this.OwnerDrawData as RequestSelectSlotData;
            if( SelectSlotData != null )
            {
                // 최대 보유수량 확인해서 불가능한 경우 에러창 띄우자.
                if (RsGlobalUserMgr.Get.MyData.IsEnoughLimitCount(SelectSlotData.ItemData.ItemId, 1))
                {
                    // Reached only when one more unit fits under the holding limit.
                    RsUIMode.WindowRequestReady.ShowRequestReadyWindow(SelectSlotData.ItemData);
                }
                else
                {
                    // Over the limit, the item row is fetched again and the level-dependent limit
                    // is passed into the message.
                    DBC_ItemData ItemData = DBC_ItemData.GetData(SelectSlotData.ItemData.ItemId, true);
                    if (ItemData == null) return;

                    int LimitCount = RsGlobalUserMgr.Get.MyData.GetItemLimitCount(ItemData.LimitCntLevelArray, ItemData.LimitCntArray);
                    RsString.MsgBox(Ref_MessageBox.Request_Failed_Possession_Limit, null, LimitCount);
                }
            }
        }
    }
}
