/*
 * Shows one dye color entry. On spawn it tints the color sprite with the color row's channels and
 * writes the color's name. A click opens the color info popup at this slot's position for that
 * color id. Both paths act only when the draw data is exactly an ItemSlotData carrying a color
 * row.
 */
using System;
using ZenteDex.GameData;
using UnityEngine;

public class RsUILayoutItemInfoDyeColorSlot : RsUILayoutDrawItem
{
    public UIWidget m_ColorSlotWidget;
    public UISprite m_ColorSprite;
    public UILabel m_ColorNameLabel;

    #region Override Func
    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);
        // The exact type test rejects subclasses of ItemSlotData, so the later as cast only needs
        // a null check.
        if (owner.mDrawData != null && owner.mDrawData.GetType() == typeof(ItemSlotData))
        {
            // 데이터 정보 가져오기
            ItemSlotData slotData = owner.mDrawData as ItemSlotData;
            if(slotData != null && slotData.ColorListData != null)
            {
                RsUtil.SetActive(m_ColorSprite, true);
                // Channels are stored on a 0 to 255 scale and divided by 255 for Unity's 0 to 1
                // range; for example 255, 128, 0, 255 gives about 1, 0.5, 0, 1.
                Color newColor = new Color(slotData.ColorListData.ColorR / 255f, slotData.ColorListData.ColorG / 255f, slotData.ColorListData.ColorB / 255f, slotData.ColorListData.ColorA / 255f);
                RsUtil.SetWidgetColor(m_ColorSprite, newColor);
                RsUtil.SetActive(m_ColorNameLabel, true);
                RsUtil.SetLabelText(m_ColorNameLabel, slotData.ColorListData.Name);
            }
        }

        // Runs even when no color was applied.
        EventExecuteUpdateInfo();
        return eRsLayoutSpawnResult.None;
    }

    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();
    }
    #endregion

    #region Func
    public void OnDrawItemClick()
    {
        if (base.OwnerDrawData != null && base.OwnerDrawData.GetType() == typeof(ItemSlotData))
        {
            ItemSlotData slotData = base.OwnerDrawData as ItemSlotData;
            if (slotData != null && slotData.ColorListData != null)
            {
                RsUIMode.WindowColorInfo.SetPopupColorInfo(transform.position, slotData.ColorListData.ColorId);
            }
        }
    }
    #endregion

    #region Other Class
    public class ItemSlotData : RsUILayoutItem.DrawData
    {
        DBC_ColorListData m_ColorListData;

        public ItemSlotData(DBC_ColorListData ColorListData)
        {
            m_ColorListData = ColorListData;
        }

        public DBC_ColorListData ColorListData { get { return m_ColorListData; } }
    }
    #endregion
}
