/*
 * Draws one dye color choice, either as a single color sprite or as a two-color widget. When the
 * choice is selected at spawn or tapped, it shows the color tooltip, turns the toggle on and
 * writes the color id into whichever dye windows are open. ItemSlotData holds the color row and
 * the selection flag that is read at spawn.
 */
using ZenteDex.GameData;
using ZenteDex.GameContext;
using UnityEngine;

using ZenteDex.Network;

public class RsUILayoutDyeColorSlot : RsUILayoutDrawItem
{
    public UISprite m_ColorSprite;
    public UIToggle m_Toggle;
    public UIWidget m_TwoColorWidget;
    public UISprite m_ColorASprite;
    public UISprite m_ColorBSprite;
    
    public Transform m_tootltipTransform = null;

    public RsUILayoutDyeColorSlot()
        : base()
    {
    }

    public class ItemSlotData : RsUILayoutItem.DrawData
    {
        private DBC_ColorListData m_ColorData;
        /// <summary>
        /// Read once at spawn to decide between showing the tooltip and turning the toggle off.
        /// </summary>
        private bool bSlotSelect = false;

        public ItemSlotData(DBC_ColorListData Data)
            : base()
        {
            m_ColorData = Data;
        }
        public DBC_ColorListData ColorData
        {
            get
            {
                return m_ColorData;
            }
        }

        public bool SlotSelect
        {
            set
            {
                bSlotSelect = value;
            }
            get
            {
                return bSlotSelect;
            }
        }
    }
    /// <summary>
    /// 클릭 이벤트 딜리게이터
    /// </summary>
    /// <param name="item"></param>
    public delegate void _OnDrawItemClick(RsUILayoutItem item);

    /// <summary>
    /// With two or more custom colors, index 0 goes to sprite A and index 1 to sprite B. Higher
    /// indexes are read but not drawn, and an index is skipped when SetCustomColorByIdx returns
    /// false.
    /// </summary>
    private void SetSlotInfo(DBC_ColorListData Data, bool bSelelct)
    {
        // 칼라 info 설정
        if (Data.CustomColorsCnt >= 2)
        {
            for (int i = 0; i < Data.CustomColorsCnt; i++)
			{
                 Color setColor = Color.white;
                 bool bSetColor = RsUtil.SetCustomColorByIdx(Data, i, ref setColor); 
                 if (bSetColor == true)
                 {
                     switch(i)
                     {
                     case 0:
                         RsUtil.SetWidgetColor(m_ColorASprite, setColor);
                         break;
                     case 1:
                         RsUtil.SetWidgetColor(m_ColorBSprite, setColor);
                         break;
                     }
                 } 
			}
        }
        else
        {
            // Converts 0–255 channels to 0–1. For example, 255, 128, 0, 255 gives (1, 0.502, 0,
            // 1).
            Color _ColorData = new Color(Data.ColorR / 255f, Data.ColorG / 255f, Data.ColorB / 255f, Data.ColorA / 255f);
            RsUtil.SetWidgetColor(m_ColorSprite, _ColorData);
        }

        // Exactly one of the single sprite and the two-color widget is active, matching the branch
        // above.
        RsUtil.SetActive(m_ColorSprite.gameObject, (Data.CustomColorsCnt < 2));
        RsUtil.SetActive(m_TwoColorWidget.gameObject, (Data.CustomColorsCnt >= 2));
        
        if (bSelelct == true)
        {
            ColorShowTooltip();
        }
        else
        {
            m_Toggle.Set(false, true);
        }
    }

	public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
	{
		base.OnSpawnedDrawItem(owner);
        if (owner.mDrawData != null &&
            owner.mDrawData.GetType() == typeof(ItemSlotData))
        {
            ItemSlotData ColorData = owner.mDrawData as ItemSlotData;
            SetSlotInfo(ColorData.ColorData, ColorData.SlotSelect);
        }
		return eRsLayoutSpawnResult.None;
	}

    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();
    }

    public override void OnUpdateDrawItem(RsUILayoutItem layoutItem)
    {
    }

    /// <summary>
    /// Spawn된 아이템 슬롯 객체에 대해서 손가락이 클릭되었을 경우 호출되는 콜백함수이다.
    /// </summary>
    public void OnDrawItemClick()
    {
        ColorShowTooltip();
    }

    public void ColorShowTooltip()
    {
        if (OwnerDrawData != null)
        {
            if (OwnerDrawData.GetType() == typeof(ItemSlotData))
            {
                ItemSlotData MyColor = OwnerDrawData as ItemSlotData;
                // The tooltip is anchored at m_tootltipTransform rather than at the slot itself.
                RsUIMode.WindowTooltipDyeColor.ShowTooltip(MyColor.ColorData, m_tootltipTransform.position, m_tootltipTransform, true);
                m_Toggle.Set(true, true);

                // The id is written only to dye windows that are currently shown.
                if (RsUIMode.WindowDyeMain.IsShowWindow)
                {
                    RsUIMode.WindowDyeMain.DyeSkinColorID = MyColor.ColorData.ColorId;
                }

                if (RsUIMode.WindowDyePreview.IsShowWindow)
                {
                    RsUIMode.WindowDyePreview.dyeSkinColorId = MyColor.ColorData.ColorId;
                }
            }
        }
    }

}
