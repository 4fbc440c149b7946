/*
 * Shows one exchange-ticket candidate in a selection list and turns a tap on it into the chosen
 * item. When the layout spawns the slot, UpdateSlotInfo takes the RsExchangeData wrapped in the
 * owner's ItemSlotData, looks up the item table row, and fills the icon, the free-slot mark, the
 * custom colour and the count label. The data stays in m_data until despawn. A tap hands m_data to
 * CDExchangeItem, asks the main exchange window to redraw its item and scroll, and then closes the
 * selection window.
 */
using UnityEngine;
using ZenteDex.GameData;

//--------------------------------------------
// 교환권 선택 창 - 슬롯
//--------------------------------------------
public class RsUILayoutExchangeItemSlot : RsUILayoutDrawItem
{
    public RsUIItemIcon m_item;			// 아이템 아이콘
    public UILabel m_AmountLabel;		// 아이템 수량
    public GameObject m_FreeUseSlot;	// 슬롯 안 차지 하는 표시
    public RsUICustomColorInfo m_CustomColor;	// 커스텀 컬러 정보.

    /// <summary>
    /// Set only by UpdateSlotInfo and cleared on despawn. OnButton_SelectExchangeItem does nothing
    /// while it is null, so a recycled slot cannot submit the previous entry.
    /// </summary>
    private RsExchangeData m_data;		// 교환 정보

    override public eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)        
    {
        base.OnSpawnedDrawItem(owner);
        UpdateSlotInfo(owner);
        EventExecuteUpdateInfo();

        return eRsLayoutSpawnResult.None;
    }

    public void UpdateSlotInfo(RsUILayoutItem owner)
    {
        // Draw data of any other type returns at once and leaves m_data and every widget
        // untouched.
        ItemSlotData _data = owner.mDrawData as ItemSlotData;
        if (_data == null)
            return;

        m_data = _data.m_ExchangeData;

        if (null != m_item && m_data != null)
        {
            // 사이즈를 결정하기 위해 컨테이너 찾기
            UIRect layoutBg = null;
            // The icon is sized against the UIRect on the layout's parent. Without a layout or a
            // parent, null is passed to SetItem.
            if (null != owner.mLayout && null != owner.mLayout.transform.parent)
            {
                layoutBg = owner.mLayout.transform.parent.GetComponent<UIRect>();
            }

            // 테이블에서 아이템 정보를 확보하는 코드
            DBC_ItemData data = DBC_ItemData.GetData(m_data.m_itemId);
            if( data != null )
            {
                // Only entries with a nonzero m_UniqueKey pass their own colour pair to the icon;
                // the others pass 0 and 0. The custom colour below is set from m_colorA and
                // m_colorB in both cases.
                if (m_data.m_UniqueKey != 0)
                    m_item.SetItem(data, m_data.m_colorA, m_data.m_colorB, layoutBg);
                else
                    m_item.SetItem(data, 0, 0, layoutBg);

                // The free-use mark is shown exactly when the item's UseSlot flag is false.
                RsUtil.SetActive(m_FreeUseSlot, !data.UseSlot);

                // 커스텀 컬러 처리
                RsUtil.SetCustomColor(m_CustomColor, m_data.m_colorA, m_data.m_colorB);
            }
            else if( m_CustomColor != null )
            {
                // With no table row, the custom colour widget is hidden and the icon is not
                // updated.
                RsUtil.SetActive(m_CustomColor, false);
            }

            // A count of 0 or 1 hides the label. For example, a count of 5 shows "5".
            if( m_data.m_count <= 1 )
            {
                RsUtil.SetActive(m_AmountLabel, false );
            }
            else
            {
                RsUtil.SetActive(m_AmountLabel, true );
                RsUtil.SetLabelText(m_AmountLabel, m_data.m_count.ToString() );
            }
        }
    }


    override public void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();
        m_data = null;
    }

    // '아이템 슬롯'을 터치 했을 때
    public void OnButton_SelectExchangeItem()
    {
        if (m_data == null)
            return;

        // The choice is stored in the shared CDExchangeItem before the main window is refreshed
        // below.
        ZenteDex.GameContext.CDExchangeItem.Get.SetItem(m_data);

        // 메인 교환 화면에 선택한 아이템을 그린다
        RsUIWindowExchangeItem wnd = RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowExchangeItem>(eRsWindowType.ExchangeMachine_Main);
        if (null != wnd)
        {
            wnd.UpdateExchangeItem();
            wnd.UpdateLayoutScroll(false);
        }

        // 아이템 선택창을 꺼준다
        RsUIWindowExchangeItemSelect wndSelect = RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowExchangeItemSelect>(eRsWindowType.ExchangeMachine_Select);
        // The selection window is closed even when the main window was not found.
        RsUIWindow.CloseWindow(wndSelect);
    }

    //------------- 뼈대 데이터 ----------
    public class ItemSlotData : RsUILayoutItem.DrawData
    {
        public RsExchangeData m_ExchangeData;

        public ItemSlotData(RsExchangeData data )
        {
            m_ExchangeData = data;
        }
    }
}
