/*
 * Shows one inventory item in the dress room list. Tapping it opens item info, and dragging it
 * onto the character equips it. ItemSlotData keeps the item and decides when it is built whether
 * the current character's body type may wear it. While dragging, a tooltip is shown. On release,
 * the slot either reports a body-type mismatch or equips the item in an accessory slot chosen by
 * screen side and by which accessory slots are already taken. During the tutorial, clicks act only
 * while an indicator is shown, and dragging is allowed only at the DROP_CLOTH step.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using System;
using UnityEngine;

public class RsUILayoutDressRoomSlot : RsUILayoutDrawItem
{
    public RsUIBaseItemSlotInfo m_ItemSlotInfo;
    public RsUICustomColorInfo m_CustomColor;
    public UISprite m_EmptySprite;
    /// <summary>
    /// Set true when a filled slot spawns or when UpdateIndicator shows an indicator, and false
    /// when the indicator is despawned. It gates clicks during the tutorial.
    /// </summary>
    private bool isShowIndicator = false;

    // 드래그 시에 모습은 원래 배수로 출력하여 준다.
    public Vector3 m_DragDropCloneLocalScale = new Vector3(1.0f, 1.0f, 1.0f);

    /// <summary>
    /// Shared by all slots. It is set when a drag starts and cleared on release, but only if it
    /// still points to this slot.
    /// </summary>
    public static RsUILayoutDressRoomSlot msDragSlot = null;

    public RsUILayoutDressRoomSlot()
        : base()
    {
    }

	/// <summary>
	/// 아이템 슬롯 데이터
	/// </summary>
	public class ItemSlotData : RsUILayoutItem.DrawData
	{
        private CDInventoryUniqItem m_Item;
        private DBC_ItemData m_ItemData;
        private int m_ItemCount;
        private bool m_IsEmpty;
        private bool m_IsDragDrop;
        private bool m_IsClone;

        //Indicator
        private eRsIndicatorOption m_IndicatorOption;

        public ItemSlotData(bool IsEmpty)
            : base()
        {
            m_IsEmpty = IsEmpty;
        }

        /// <summary>
        /// m_IsDragDrop becomes true only if the item's ReqBodyTypeArray contains the current
        /// character's Char_ID. The bool-only constructor leaves it false and leaves the item and
        /// its data null.
        /// </summary>
        public ItemSlotData(CDInventoryUniqItem item)
            : base()
        {

            m_Item = item;
            m_ItemData = item.ItemData;
            m_ItemCount = item.Item_Count;
            m_IsEmpty = item.IsEmpty;
            m_IsClone = false;
            foreach (Ref_CharData data in m_ItemData.ReqBodyTypeArray)
            {
                if ((int)data == RsGlobalUserMgr.Get.MyData.Char.Char_ID)
                {
                    m_IsDragDrop = true;
                    break;
                }
            }
        }
        public CDInventoryUniqItem Item
        {
            get
            {
                return m_Item;
            }
        }
        public DBC_ItemData ItemData
        {
            get
            {
                return m_ItemData;
            }
        }
        public int ItemCount
        {
            get
            {
                return m_ItemCount;
            }
        }
        public bool IsEmpty
        {
            get
            {
                return m_IsEmpty;
            }
        }
        public bool IsDragDrop
        {
            get
            {
                return m_IsDragDrop;
            }
        }
        /// <summary>
        /// Reset to false when a drag is allowed and set to true on the drag clone. OnPress keeps
        /// the tooltip open for a clone.
        /// </summary>
        public bool IsClone
        {
            get
            {
                return m_IsClone;
            }
            set
            {
                m_IsClone = value;
            }
        }
        /// <summary>
        /// If it contains DespawnByTouch, UpdateIndicator clears it to None after showing the
        /// indicator once.
        /// </summary>
        public eRsIndicatorOption IndicatorOption
        {
            set
            {
                m_IndicatorOption = value;
            }
            get
            {
                return m_IndicatorOption;
            }
        }
	}
	/// <summary>
	/// 클릭 이벤트 딜리게이터
	/// </summary>
	/// <param name="item"></param>
	public delegate void _OnDrawItemClick(RsUILayoutItem item);
    
	/// <summary>
	/// Spawn된 아이템 슬롯 객체에 대해서 손가락이 클릭되었을 경우 호출되는 콜백함수이다.
	/// </summary>
	public void OnDrawItemClick()
	{
        // In the tutorial, clicks are ignored while the tutorial locks UI opening, and also when
        // no indicator is shown.
        if(Constants.IsStartTutorial)
        {
            if(RsTutorialManager.GET.Lock_UI_Open)
            {
                 return;
            }

            if (isShowIndicator)
            {
                //튜토리얼 중이고 드레스룸의 튜토리얼 진행중에 Indicator가 나오고 있는 경우에만 작동
                DrawItemClick();
            }
            else
            {
                return;
            }
        }
        else
        {
            DrawItemClick();
        }
	}


    /// <summary>
    /// The exact type check skips draw data of any other type, and empty slots do nothing. The
    /// item's state is reset to None before its info is shown, and an open string tooltip is
    /// closed.
    /// </summary>
    private void DrawItemClick()
    {
        if (OwnerDrawData != null)
        {
            if (OwnerDrawData.GetType() == typeof(ItemSlotData))
            {
                ItemSlotData itemSlotData = OwnerDrawData as ItemSlotData;
                if (itemSlotData.IsEmpty)
                {
                    return;
                }

                itemSlotData.Item.ItemState = eItemState.None;
                RsUIMode.WindowDressRoom.ShowItemInfo(itemSlotData.Item);


                if (RsUIMode.WindowTooltipString.IsShowWindow == true)
                    RsUIWindow.CloseWindow(RsUIMode.WindowTooltipString);
            }
        }
    }

    /// <summary>
    /// An empty slot shows the empty sprite. A filled slot spawns an indicator with its current
    /// option, even None, and sets isShowIndicator. Custom colors are applied whenever there is an
    /// item, even when m_ItemSlotInfo is null.
    /// </summary>
    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
	{
		base.OnSpawnedDrawItem(owner);
        if (owner.mDrawData != null &&
            owner.mDrawData.GetType() == typeof(ItemSlotData))
        {
            ItemSlotData MyItem = owner.mDrawData as ItemSlotData;
            if (m_ItemSlotInfo != null)
            {
                if(MyItem.IsEmpty)
                {
                    // 비어 있는 곳 스프라이트 처리하자.
                    RsUtil.SetActive(m_EmptySprite, true);
                    m_ItemSlotInfo.EmptySlot();

                }
                else
                {
                    m_ItemSlotInfo.SpawnIndicator(MyItem.IndicatorOption);
                    isShowIndicator = true;
                    RsUtil.SetActive(m_EmptySprite, false);
                    m_ItemSlotInfo.SetItemSlot(MyItem.Item, MyItem.ItemCount);
                }
            }

            if(MyItem.Item != null)
            {
                RsUtil.SetCustomColor(m_CustomColor, MyItem.Item.SkinColorIdA, MyItem.Item.SkinColorIdB);
            }
	        
        }
		return eRsLayoutSpawnResult.None;
	}

    /// <summary>
    /// The indicator flag and the indicator are cleared only when m_ItemSlotInfo is set.
    /// </summary>
    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();
        if (m_ItemSlotInfo != null)
        {
            isShowIndicator = false;
            m_ItemSlotInfo.DespawnIndicator();
        }

    }
    /// <summary>
    /// Re-reads the owner's indicator option. A missing owner, missing data or an option of None
    /// all despawn the indicator.
    /// </summary>
    public void UpdateIndicator(  )
    {
        if (m_ItemSlotInfo != null)
        {
            if (OwnerItem != null)
            {
                ItemSlotData MyItem = OwnerItem.GetDrawData<ItemSlotData>();
                if (MyItem != null)
                {
                    if (MyItem.IndicatorOption != eRsIndicatorOption.None)
                    {
                        m_ItemSlotInfo.SpawnIndicator(MyItem.IndicatorOption);
                        isShowIndicator = true;
                        // Bit test for the flag. For example, an option that includes
                        // DespawnByTouch is shown now and then set to None, so the next call
                        // despawns it.
                        if ((MyItem.IndicatorOption & eRsIndicatorOption.DespawnByTouch) == eRsIndicatorOption.DespawnByTouch)
                        {
                            MyItem.IndicatorOption = eRsIndicatorOption.None;
                        }
                    }
                    else
                    {
                        isShowIndicator = false;
                        m_ItemSlotInfo.DespawnIndicator();
                    }
                }
                else
                {
                    isShowIndicator = false;
                    m_ItemSlotInfo.DespawnIndicator();
                }
            }
            else
            {
                isShowIndicator = false;
                m_ItemSlotInfo.DespawnIndicator();
            }
        }

    }

    public ItemSlotData MySlotData
    {
        get
        {
            return GetDrawData<ItemSlotData>();
        }
    }

    // Drag & Drop 처리
    public override bool IsCanDragDrop()
    {
        // The tutorial check comes first, so outside the DROP_CLOTH step even filled slots cannot
        // be dragged.
        ItemSlotData itemSlotData = MySlotData;
        if (Constants.IsStartTutorial && RsTutorialManager.GET.CurrentCompleteType != TCompleteType.DROP_CLOTH)
        {
            return false;
        }
        if (itemSlotData == null)
            return false;
        if (itemSlotData.IsEmpty == true)
            return false;
        itemSlotData.IsClone = false;
        return true;
    }

    /// <summary>
    /// Called for the drag copy. It marks the data as a clone, shows the name tooltip centred on
    /// the slot, applies the clone scale and asks the dress room to show an indicator for the item.
    /// </summary>
    public override void OnDragDropClone(GameObject original)
    {
        base.OnDragDropClone(original);

        ItemSlotData MyItem = MySlotData;

        if (MyItem != null)
        {
            MyItem.IsClone = true;
            RsUIMode.WindowTooltipString.ShowTooltip(MyItem.ItemData.Name, base.transform.position, this.transform, UIWidget.Pivot.Center);
        }
        transform.localScale = m_DragDropCloneLocalScale;

        if (MyItem.Item != null)
        {
            RsUIMode.WindowDressRoom.SetIndicator(MyItem.Item);
        }
    }

    public override void OnDragDropStart()
    {
        // 드래그 중인 슬롯
        msDragSlot = this;
        // msDragSlot is set before the base drag start runs.
        base.OnDragDropStart();
    }

    /// <summary>
    /// The tooltip and the equip indicator are closed first on every release.
    /// </summary>
    public override void OnDragDropRelease(GameObject surface, bool cloneOnDrag)
    {
        base.OnDragDropRelease(surface, cloneOnDrag);

        if(RsUIMode.WindowTooltipString.IsShowWindow == true)
            RsUIWindow.CloseWindow(RsUIMode.WindowTooltipString);
        CDEditMode.Get.EditCharactrEquip.IndicatorClose();

        if(MySlotData != null)
        {
            // For an item this body cannot wear, the message lists the required body part names
            // joined by ", ", for example "A, B" for two types. The method then returns.
            if(!MySlotData.IsDragDrop && MySlotData.ItemData != null)
            {
                // 장착할 수 없는 아이템이입니다.
                string body_type = string.Empty;
                for(int i = 0; i < MySlotData.ItemData.ReqBodyTypeArray.Length; i++)
                {
                    DBC_CharPartData charPartData = DBC_CharPartData.GetData((int)MySlotData.ItemData.ReqBodyTypeArray[i]);
                    if (i == 0)
                    {
                        body_type = string.Format("{0}", charPartData.Name);
                    }
                    else
                    {
                        body_type += string.Format(", {0}", charPartData.Name);
                    }
                }

                RsString.MsgBox(Ref_MessageBox.SkinItem_Change_Failed_BodyType_NG, null, MySlotData.ItemData.Name, body_type);
                return;
            }
            else if (surface != null && surface.gameObject.name.Contains("Dress_inven_LayoutItem") == false)
            {
                RsUIDragDropItem item = this.GetComponent<RsUIDragDropItem>();

                if (item != null)
                {
                    // Uses the world position of this slot. On the left (x < 0) it picks
                    // Accessory1 if free, otherwise Accessory3 if free. If both are taken, y < 0
                    // replaces Accessory1 and anything else replaces Accessory3. The right side
                    // works the same way with Accessory2 and Accessory4. For example, x -0.3 and y
                    // 0.2 with 1 and 3 taken gives Accessory3.
                    if (item.transform.position.x < 0)
                    {
                        // 왼쪽이면
                        if(!CDEditMode.Get.EditCharactrEquip.EquipItems.ContainsKey(RsDBChar.eEquip.Accessory1))
                        {
                            RsUIMode.WindowDressRoom.ItemEquip(MySlotData.Item, RsDBChar.eEquip.Accessory1);
                        }
                        else if (!CDEditMode.Get.EditCharactrEquip.EquipItems.ContainsKey(RsDBChar.eEquip.Accessory3))
                        {
                            RsUIMode.WindowDressRoom.ItemEquip(MySlotData.Item, RsDBChar.eEquip.Accessory3);
                        }
                        else if(item.transform.position.y < 0)
                        {
							RsUIMode.WindowDressRoom.ItemEquip(MySlotData.Item, RsDBChar.eEquip.Accessory1);
						}
                        else
                        {
							RsUIMode.WindowDressRoom.ItemEquip(MySlotData.Item, RsDBChar.eEquip.Accessory3);
						}
                    }
                    else
                    {
                        // 오른쪽이면
                        if (!CDEditMode.Get.EditCharactrEquip.EquipItems.ContainsKey(RsDBChar.eEquip.Accessory2))
                        {
                            RsUIMode.WindowDressRoom.ItemEquip(MySlotData.Item, RsDBChar.eEquip.Accessory2);
                        }
                        else if (!CDEditMode.Get.EditCharactrEquip.EquipItems.ContainsKey(RsDBChar.eEquip.Accessory4))
                        {
                            RsUIMode.WindowDressRoom.ItemEquip(MySlotData.Item, RsDBChar.eEquip.Accessory4);
                        }
                        else if (item.transform.position.y < 0)
                        {
							RsUIMode.WindowDressRoom.ItemEquip(MySlotData.Item, RsDBChar.eEquip.Accessory2);
						}
                        else
                        {
							RsUIMode.WindowDressRoom.ItemEquip(MySlotData.Item, RsDBChar.eEquip.Accessory4);
						}
                    }
                }
                // The tutorial records the id of the item that was dropped.
                if (Constants.IsStartTutorial)
                    RsTutorialManager.GET.Drop_TargetId = MySlotData.Item.Item_ID;
            }
        }


        if (msDragSlot == this)
			msDragSlot = null;
    }

    // 드래그 드랍 이벤트 처리
    public override void OnDragDropEvent(eDragDropEvent evt)
    {
        // When the drag leaves the clip rect, children are shown again and the icon colors are
        // reset. An item the body cannot wear shows the mismatch message and the drag is stopped
        // there.
        if (evt == eDragDropEvent.ClipRectOut)
        {

            RsUtil.SetActiveChilds(transform, true);

            // Color 초기화
            m_ItemSlotInfo.OnlyIconShow();

            RsUIDragDropItem myitem = GetComponent<RsUIDragDropItem>();
            RsUILayoutDressRoomSlot layout = (RsUILayoutDressRoomSlot)myitem.LayoutDrawItem;
            if (!layout.MySlotData.IsDragDrop)
            {

                if (!layout.MySlotData.IsDragDrop)
                {
                    string body_type = string.Empty;
                    for (int i = 0; i < layout.MySlotData.ItemData.ReqBodyTypeArray.Length; i++)
                    {
                        DBC_CharPartData charPartData = DBC_CharPartData.GetData((int)layout.MySlotData.ItemData.ReqBodyTypeArray[i]);
                        if (i == 0)
                        {
                            body_type = string.Format("{0}", charPartData.Name);
                        }
                        else
                        {
                            body_type += string.Format(", {0}", charPartData.Name);
                        }
                    }

                    RsString.MsgBox(Ref_MessageBox.SkinItem_Change_Failed_BodyType_NG, null, layout.MySlotData.ItemData.Name, body_type);

                }


                if (myitem != null)
                {
                    myitem.StopDragging(null);
                }
            }
        }
    }
    /// <summary>
    /// Pressing shows the name tooltip with a top pivot. Releasing closes it unless the data is a
    /// drag clone, in which case the tooltip is closed on drag release instead.
    /// </summary>
    public void OnPress(bool isPressed)
    {
        ItemSlotData MyItem = MySlotData;
        if (MyItem != null &&
           isPressed == true &&
           MyItem.ItemData != null)
        {
            RsUIMode.WindowTooltipString.ShowTooltip(MyItem.ItemData.Name, base.transform.position, this.transform, UIWidget.Pivot.Top);
        }

        if (isPressed == false)
        {
            if (RsUIGlobalWindowMgr.Get.IsShowWindow(eRsWindowType.ToolTip_String) == true)
            {
                if (MyItem.IsClone == false)
                {
                    RsUIWindow.CloseWindow(RsUIMode.WindowTooltipString);
                }
            }
        }
    }
}
