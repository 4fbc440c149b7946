/*
 * Draws one character part choice in the dress room list and selects it on click. ItemSlotData
 * looks up the part's data row once, from the index given at construction. Spawn sets the
 * collider, icon, tag and toggle from that row, and the click handler sends the part to the dress
 * room and shows its name as a tooltip.
 */
using UnityEngine;
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;

public class RsUILayoutCharacterChangeSlot : RsUILayoutDrawItem
{
    public class ItemSlotData : RsUILayoutItem.DrawData
    {
        private DBC_CharPartData          m_CharPartData = null;

        public DBC_CharPartData CharPartData
        {
            get { return m_CharPartData; }
        }

        /// <summary>
        /// The lookup happens only here; the row may be missing, so spawn and click both test
        /// CharPartData before using it.
        /// </summary>
        public ItemSlotData(int CharPartDataIndex)
        {
            m_CharPartData = DBC_CharPartData.GetData(CharPartDataIndex);
        }
    }

    public UISprite    m_ItemIconSprite;
    public UISprite    m_ItemSelectSprite;
    public UISprite    m_ItemSelectbgSprite;

    public UISprite    m_ItemTagSprite;
    public UILabel     m_Tag;

    public UIToggle    m_Toggle;

    public RsObjectHandler m_ObjectHandler = null;

    /////////////////////////////////////////////////////////////
    // 변경사항 DATA 로 정보 고정패턴
    public delegate void _OnDrawItemClick(RsUILayoutItem item);

    /////////////////////////////////////////////////////////////
    private void SetCahrPartDataSlot(DBC_CharPartData Data)
    {
        // Turns the slot's 2D collider off while the tutorial flag is set and back on otherwise;
        // it is set on every spawn because pooled items are reused.
        Collider2D UIBoxCollider = this.gameObject.GetComponent<Collider2D>();
        if (UIBoxCollider != null)
        {
            if (Constants.IsStartTutorial)
                UIBoxCollider.enabled = false;
            else
                UIBoxCollider.enabled = true;
        }


        RsUIAtlasManager.Get.SetSpriteInfo(m_ItemIconSprite, Type_AtlasType.ICONATLAS, Data.IconId);

        // The tag is set up only when both the label and the sprite are assigned.
        if (m_Tag != null && m_ItemTagSprite != null)
        {
            m_Tag.gameObject.SetActive(true);
            m_ItemTagSprite.gameObject.SetActive(true);
            RsUtil.SetShopTagInfo(Data.IconTagType, m_ItemTagSprite, m_Tag);   //Tag
        }

        // The toggle is set on every spawn, on only for the part the dress room has selected, so a
        // reused item does not keep its old check state.
        if (RsUIMode.WindowDressRoom.nSelectCharPartId == Data.CharPartId)
            m_Toggle.Set(true);
        else
            m_Toggle.Set(false);
    }

    public void EmptySlot()
    {
    }

    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        if ((owner.mDrawData != null) && (owner.mDrawData.GetType() == typeof(ItemSlotData)))
        {
            ItemSlotData itemData = owner.mDrawData as ItemSlotData;

            // CharPartData is checked for null, as in the click handler.
            if (itemData.CharPartData != null)
                SetCahrPartDataSlot(itemData.CharPartData);
            else
                EmptySlot();
        }

        return eRsLayoutSpawnResult.None;
    }

    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();
    }

    /// <summary>
    /// Left empty, so data changes reach the slot only when it spawns again.
    /// </summary>
    public override void OnUpdateDrawItem(RsUILayoutItem layoutItem)
    {
    }

    /// <summary>
    /// Selects the part in the dress room first, then shows its name in a tooltip at the slot's
    /// position with the top pivot.
    /// </summary>
    public void OnDrawItemClick()
    {
        if ((this.OwnerDrawData != null) && (this.OwnerDrawData.GetType() == typeof(ItemSlotData)))
        {
            ItemSlotData itemData = this.OwnerDrawData as ItemSlotData;
            if (itemData.CharPartData != null)
            {
                RsUIMode.WindowDressRoom.SelectPartItem(itemData.CharPartData);

                // deep 문자열 툴팁
                RsUIMode.WindowTooltipString.ShowTooltip(itemData.CharPartData.Name, this.gameObject.transform.position, this.gameObject.transform, UIWidget.Pivot.Top);
            }
        }
    }
}
