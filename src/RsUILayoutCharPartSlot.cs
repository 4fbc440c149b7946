/*
 * Three list-slot views for a layout system fill their widgets from a per-item DrawData object: a
 * character-part slot, a chat-line slot and a crafting-recipe slot. The layout calls
 * OnSpawnedDrawItem with the owning RsUILayoutItem. Each slot then reads its own nested DrawData
 * subclass through mDrawData, OwnerItem or OwnerDrawData, and sets icons, labels and selection
 * state from it. The crafting slot also sends clicks to the crafting windows and drives tutorial
 * indicators. It also takes part in drag and drop, recording the dragged slot in the static
 * msDragSlot so that SetCurrentDragCrafting can act on it later and then clear it.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;



/// <summary>
/// Shows one selectable character part: a main icon, two tintable color layers and a selection
/// highlight, all refreshed from its SlotData whenever UpdateSlotInfo runs.
/// </summary>
public class RsUILayoutCharPartSlot : RsUILayoutDrawItem
{
    /// <summary>
    /// Per-item data: the part table row, plus the owner that decides which part is currently
    /// selected.
    /// </summary>
    public class SlotData : RsUILayoutItem.DrawData 
    {
        DBC_CharPartData m_CharPartData = null;

        ICharPartSlotOwner m_Owner = null;


        public SlotData( int CharPartDataIndex, ICharPartSlotOwner owner )
        {
            m_Owner = owner;

            // The row is looked up once here; CharPartData and IsSelected both read this stored
            // row afterwards.
            m_CharPartData = DBC_CharPartData.GetData(CharPartDataIndex, true);
        }


        public DBC_CharPartData CharPartData
        {
            get { return m_CharPartData; }
        }

        public ICharPartSlotOwner IOwner
        {
            get { return m_Owner; }
        }

        /// <summary>
        /// Evaluated on every read by asking the owner, so it reflects the owner's current choice
        /// rather than a cached flag.
        /// </summary>
        public bool IsSelected
        {
            get { return m_Owner.IsSelectedSlot( m_CharPartData.CharPartId ); }
        }

    }
    
    public UISprite ItemIconSprite;
    public UISprite ItemIconSpriteA;
    public UISprite ItemIconSpriteB;
    public GameObject SelectedObject;
    public GameObject SelectedBG;
    public UIToggle Toggle = null;

    /// <summary>
    /// Does nothing without an owner item or SlotData. isSpawn is only passed on to the tween
    /// helper for the selected marker.
    /// </summary>
    public void UpdateSlotInfo( bool isSpawn = false )
    {
        if (OwnerItem == null)
        {
            return;
        }

        var data = OwnerItem.GetDrawData<SlotData>();

        if (data != null)
        {
            // Icons come from this row, which the hair-color branch swaps for the owner's current
            // hair part while the tint still comes from the slot's own row. Example: a hair-color
            // slot shows the selected hairstyle's icons tinted with the slot's DefaultHairColorId.
            DBC_CharPartData tmpChatrPartData = data.CharPartData;
                      

            if (data.CharPartData.CharPartType == Type_CharPartType.HAIRCOLOR)	//머리레 컬러는 지금 선택된 머리가 변경이 되면 바뀌어야한다. 
            {
                tmpChatrPartData = data.IOwner.GetCurrentPartData(Type_CharPartType.HAIRSKIN);
                
                // With no hair part chosen, the slot is left as it was: icons, layer visibility
                // and selection state are all skipped.
                if( tmpChatrPartData == null )
                    return;

                // Both layers get the same hair color.
                RsUtil.SetWidgetColor(ItemIconSpriteA, RsUtil.GetColorById(data.CharPartData.DefaultHairColorId)); // 색깔 변경
                RsUtil.SetWidgetColor(ItemIconSpriteB, RsUtil.GetColorById(data.CharPartData.DefaultHairColorId)); // 색깔 변경
            }
            else if (data.CharPartData.CharPartType == Type_CharPartType.CLOTHESSKIN)
            {
                // Clothes use separate A and B colors; other part types keep whatever tint the
                // sprites already had.
                RsUtil.SetWidgetColor(ItemIconSpriteA, RsUtil.GetColorById(data.CharPartData.DefaultClothSkinColorAId)); // 색깔 변경
                RsUtil.SetWidgetColor(ItemIconSpriteB, RsUtil.GetColorById(data.CharPartData.DefaultClothSkinColorBId)); // 색깔 변경
            }
                        

            RsUIAtlasManager.Get.SetSpriteInfo(ItemIconSprite, Type_AtlasType.ICONATLAS, tmpChatrPartData.IconId);
            RsUIAtlasManager.Get.SetSpriteInfo(ItemIconSpriteA, Type_AtlasType.ICONATLAS, tmpChatrPartData.IconId_ColorA);
            RsUIAtlasManager.Get.SetSpriteInfo(ItemIconSpriteB, Type_AtlasType.ICONATLAS, tmpChatrPartData.IconId_ColorB);

            // A color layer is shown only when the row names an icon for it.
            RsUtil.SetActive(ItemIconSpriteA, string.IsNullOrEmpty( tmpChatrPartData.IconId_ColorA ) == false );
            RsUtil.SetActive(ItemIconSpriteB, string.IsNullOrEmpty( tmpChatrPartData.IconId_ColorB ) == false );

            // The marker, background and toggle all read IsSelected, so they agree with the
            // owner's current choice.
            RsUtil.SetActiveWithTweenPlayer(SelectedObject, data.IsSelected, isSpawn);
            RsUtil.SetActive(SelectedBG, data.IsSelected);

            if( Toggle != null )
            {
                Toggle.Set( data.IsSelected );
            }
        }
    }

    
    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        // Passing true lets the selected marker use the spawn form of the tween helper.
        UpdateSlotInfo(true);

        return eRsLayoutSpawnResult.None;
    }

    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();
    }

    /// <summary>
    /// Empty: the slot is refreshed only on spawn or through an explicit UpdateSlotInfo call.
    /// </summary>
    public override void OnUpdateDrawItem(RsUILayoutItem layoutItem)
    {

    }
}


/// <summary>
/// Displays one chat message; clicking it can request the sender's profile.
/// </summary>
public class RsUILayoutChatSlot : RsUILayoutDrawItem
{
    public class ChatSlotData : RsUILayoutItem.DrawData
    {
        ChatInfo mChatinfo = null;

        public ChatSlotData(ChatInfo info)
        {
            mChatinfo = info;
        }
        public ChatInfo chat
        {
            get { return mChatinfo; }
        }
    }

    public UILabel labelChat;

    private void SetSlotInfo(ChatInfo info)
    {
        RsUtil.SetLabelText(labelChat, info.message);     
    }


    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        // This is an exact type match, so a subclass of ChatSlotData would not be drawn.
        if( owner.mDrawData != null && owner.mDrawData.GetType() == typeof( RsUILayoutChatSlot.ChatSlotData ) )
        {
            RsUILayoutChatSlot.ChatSlotData slotData = owner.mDrawData as RsUILayoutChatSlot.ChatSlotData;
            if(slotData.chat != null)
                SetSlotInfo(slotData.chat);
        }

        // Returns UpdateRect after the label text is set, unlike the other two slots, which return
        // None.
        return eRsLayoutSpawnResult.UpdateRect;
    }


    public void OnDrawItemClick()
    {
        if (OwnerDrawData != null)
        {
            ChatSlotData slotData = OwnerDrawData as ChatSlotData;

            if (slotData != null && slotData.chat != null)
            {
                // Only player messages and emotions lead to a profile request, and never for the
                // local user's own lines.
                if (slotData.chat.MsgType == SendMessageType.Message || slotData.chat.MsgType == SendMessageType.Emotion)
                {
                    if (RsGlobalUserMgr.Get.MyData.Profile.UserID != slotData.chat.senderId)
                    {
                        RsTask.Get.Request(RsRequest._GetUserProfile(slotData.chat.senderId, null), false, null, 100, 0);
                    }
                }
            }
        }
    }
}


/// <summary>
/// Shows one crafting recipe in a crafting list: a static icon or object, a lock overlay, a
/// favorite mark and a toggle state. It also handles click, tooltip, indicator and drag-drop.
/// </summary>
[ContextLink(typeof(CDCraftingDetailSlot))]
public class RsUILayoutCraftingDetailSlot : RsUILayoutDrawItem
{
    public delegate void _OnAfterCancelEditFunc();

    /// <summary>
    /// Per-item data wrapping a crafting slot context and its recipe row, plus an indicator option
    /// and an optional drag callback.
    /// </summary>
    public class ItemSlotData : RsUILayoutItem.DrawData
    {
		public delegate void _OnCraftingSlotDragging(RsUILayoutDrawItem drawItem, ItemSlotData slotData);
		/// <summary>
		/// Given in the constructor and dropped by Clear, which OnDespawnedDrawItem calls.
		/// </summary>
		_OnCraftingSlotDragging OnCraftingSlotDragging;

		CDCraftingDetailSlot m_Item;
        DBC_CraftingData m_CraftingData;

        eRsIndicatorOption m_IndicatorOption = eRsIndicatorOption.None;
        public eRsIndicatorOption IndicatorOption
        {
            get { return m_IndicatorOption; }
            set { m_IndicatorOption = value; }
        }


		public ItemSlotData(CDCraftingDetailSlot item, _OnCraftingSlotDragging onDragMove = null)
        {
			OnCraftingSlotDragging = onDragMove;
			m_Item = item;
            // The recipe row is read from item once; item is dereferenced here, so it must not be
            // null.
            m_CraftingData = item.dbcCraftingData;
		}

        public CDCraftingDetailSlot Item
        {
            get { return m_Item; } 
        }

        public DBC_CraftingData CraftingData
        {
            get { return m_CraftingData; }
        }

		public void OnDragDropMove(RsUILayoutDrawItem drawItem)
		{
			if (OnCraftingSlotDragging != null)
				OnCraftingSlotDragging(drawItem, this);
		}

		public void Clear()
		{
			OnCraftingSlotDragging = null;
		}
	}

    public UIWidget m_MakeIconWidget;
    public UISprite m_ItemIconSprite;
    public UIWidget m_OpenLockedWidget;


    public UIToggle m_Toggle;
    public RsUIToggledObjects m_ToggledObject;

    public RsUIBaseItemSlotInfo m_BaseItemInfo;
    public GameObject m_ToolTipStringTrans;
    public RsObjectHandler m_ObjectHandler;
    public bool isShowIndicator;

	/// <summary>
	/// When true, spawn dims locked recipes through SetAlpha.
	/// </summary>
	public bool IsChangeAlpha = true;
	public Vector3 m_DragDropCloneLocalScale = new Vector3(1.0f, 1.0f, 1.0f);


	/// <summary>
	/// Objects deactivated in OnDragDropClone.
	/// </summary>
	public List<GameObject> DragDropInvisibleList = new List<GameObject>();

    private _OnAfterCancelEditFunc onAfterCancelEditFunc;



 
    /// <summary>
    /// Returns without change if item or its recipe row is null.
    /// </summary>
    public void SetCraftingDetailSlot(CDCraftingDetailSlot item, UIRect parentRect)
	{
		if (item == null)
        {
            return;
        }

        if (item.dbcCraftingData == null)
        {
            return;
        }


        RsUtil.SetActive(m_MakeIconWidget, true);


        RsUIAtlasManager.Get.SetSpriteInfo(m_ItemIconSprite, item.dbcCraftingData.AtlasType, item.dbcCraftingData.IconId);

        // The recipe's first output item id is used; an empty array leaves the id at 0.
        int craftingItemId = 0;
        if (item.dbcCraftingData.GetItemIdArray.Length > 0)
        {
            craftingItemId = item.dbcCraftingData.GetItemIdArray[0];
        }

        DBC_ItemData itemData = DBC_ItemData.GetData(craftingItemId);

        var baseInfo = m_BaseItemInfo;
        if (baseInfo != null)
        {
            baseInfo.SetItemSlot(craftingItemId, 1, parentRect);
            // The favorite state is looked up in loaded etc data, keyed by the craft id as a
            // string.
            baseInfo.SetFavorite(RsNetworkEtcData.Get.HasLoadedValue(eEtcDataType.FavoriteCraft, item.dbcCraftingData.CraftId.ToString()));
        }

        // The lock overlay shows only while the recipe is not open.
        RsUtil.SetActive(m_OpenLockedWidget, !item.IsOpenCrafting);

        // IsSet defaults to true, so this also writes IsToggle back into the current draw data's
        // item.
        SetToggle(item.IsToggle);
    }


    public void SetAlpha(bool IsOpen)
    {
        // Open recipes are fully opaque and locked ones are drawn at 0.5 alpha. The object handler
        // keeps its RGB and takes only the new alpha, and only while its object is active.
        float isOpen = IsOpen ? 1.0f : 0.5f;
        if (m_ItemIconSprite != null)
        {
            m_ItemIconSprite.alpha = isOpen;
        }
        if (m_BaseItemInfo != null && m_BaseItemInfo.m_SkinColorBGLayerA != null)
        {
            m_BaseItemInfo.m_SkinColorBGLayerA.alpha = isOpen;
        }
        if (m_BaseItemInfo != null && m_BaseItemInfo.m_SkinColorBGLayerB != null)
        {
            m_BaseItemInfo.m_SkinColorBGLayerB.alpha = isOpen;
        }
        if (m_ObjectHandler != null && m_ObjectHandler.IsObjectActive)
        {
            m_ObjectHandler.SettingVisibleColor(new Color(m_ObjectHandler.VisibleColor.r, m_ObjectHandler.VisibleColor.g, m_ObjectHandler.VisibleColor.b, isOpen));
        }
    }


	/// <summary>
	/// Reapplies the toggle display from the item's stored IsToggle without writing anything back,
	/// unlike SetToggle.
	/// </summary>
	public void SetToggleSelf()
	{
		var data = OwnerDrawData as ItemSlotData;
		if (data != null && data.Item != null)
		{
			var isToggle = data.Item.IsToggle;

			if (m_Toggle != null)
			{
				m_Toggle.value = isToggle;
			}

			if (m_ToggledObject != null)
			{
				for (int n = 0; n < m_ToggledObject.activate.Count; n++)
				{
					var obj = m_ToggledObject.activate[n];
					RsUtil.SetActive(obj, isToggle);
				}
			}
		}
	}

    /// <summary>
    /// Sets the toggle widget and every object in the toggled-object activate list. With IsSet
    /// true, the value is also stored on the draw data's item so SetToggleSelf can restore it
    /// later.
    /// </summary>
    public void SetToggle(bool IsToggle, bool IsSet = true)
    {
        if (IsSet)
        {
            var data = OwnerDrawData as ItemSlotData;
            if (data != null && data.Item != null)
            {
                data.Item.IsToggle = IsToggle;
            }
        }

        if (m_Toggle != null)
        {
            m_Toggle.value = IsToggle;
        }

        if (m_ToggledObject != null)
        {
            for (int n = 0; n < m_ToggledObject.activate.Count; n++)
            {
                var obj = m_ToggledObject.activate[n];
                RsUtil.SetActive(obj, IsToggle);
            }
        }
    }


    public void EmptySlot()
    {

    }


    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);
        

        // The indicator is updated before the slot-type check below, so it runs for any draw data.
        UpdateIndicator();

        if (owner.mDrawData != null && (owner.mDrawData.GetType() == typeof( ItemSlotData )) )
        {
            var slotData = owner.mDrawData as ItemSlotData;
            SetCraftingDetailSlot(slotData.Item, owner.mLayout.transform.parent.GetComponent<UIRect>());

			if (m_ObjectHandler != null)
			{
                DBC_ItemData itemData = RsUtil.GetCraftingGetItemData(slotData.CraftingData);

                // The layout's parent UIRect serves as the clipping area, as it does for the item
                // info set just above.
                m_ObjectHandler.ClippingRectFirst = owner.mLayout.transform.parent.GetComponent<UIRect>();
                m_ObjectHandler.TransformRect = m_ItemIconSprite;

                bool isStaticIconWork;
                // The helper reports through isStaticIconWork whether the flat sprite should stay
                // visible, and the sprite is shown or hidden to match.
                RsUtil.SetTk2dSprite(m_ObjectHandler, itemData, m_ItemIconSprite, out isStaticIconWork);

                RsUtil.SetActive(m_ItemIconSprite, isStaticIconWork);

                if(IsChangeAlpha)
                     SetAlpha(slotData.Item.IsOpenCrafting);

				// The craft id is handed to the object handler for its indicator check.
				m_ObjectHandler.ItemId_IndicatorCheck = slotData.CraftingData.CraftId;
			}

			EventExecuteUpdateInfo();
        }
        
        return eRsLayoutSpawnResult.None;
    }

    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();

        // The object is released, and the toggle is reset and stored as false on the item before
        // the drag callback is dropped.
        if (m_ObjectHandler != null)
            m_ObjectHandler.DespawnObject(false);
        SetToggle(false, true);

        var chatData = MySlotData;
        if (chatData != null)
		{
            chatData.Clear();
		}
    }

    public override void OnUpdateDrawItem(RsUILayoutItem layoutItem)
    {

    }

    /// <summary>
    /// During a tutorial, a click counts only while this slot shows an indicator; outside a
    /// tutorial, clicks always go through.
    /// </summary>
    public void OnDrawItemClick()
    {
        if (Constants.IsStartTutorial)
        {
            if (isShowIndicator)
            {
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
    /// For an open recipe, closes the upgrade window if shown, selects this craft in the detail
    /// window and opens the make window on the detail window's current crafting object. For a
    /// locked recipe, shows the open-condition popup.
    /// </summary>
    void DrawItemClick()
    {
        if (OwnerDrawData != null && OwnerDrawData.GetType() == typeof(ItemSlotData))
        {
            ItemSlotData slotData = OwnerDrawData as ItemSlotData;

            CDCraftingDetailSlot crafting = slotData.Item;
            if (crafting != null)
            {
                if (crafting.IsOpenCrafting)
                {
                    if (RsUIMode.WindowItemUpgrade.IsShowWindow)
                    {
                        RsUIWindow.CloseWindow(RsUIMode.WindowItemUpgrade);
                    }
                    RsUIMode.WindowCraftingDetail.SetSelectSlot(crafting.dbcCraftingData.CraftId);
                    RsUIMode.WindowCraftingMake.SetCraftingMakeWindow(crafting, RsUIMode.WindowCraftingDetail.CurrentCraftingObject, false,	false, false, true);
                }
                else	//열린게 아니면
                {
                    OpenCondition(crafting);
                }
            }

        }
    }
    
    /// <summary>
    /// Jumps from an item-info view to crafting this recipe at its crafting object in the home
    /// field. Each check in turn can bail out: in room, edit mode, empty output list, no matching
    /// field object, no placed furniture. The object's upgrade state then decides what happens. In
    /// progress, the camera focuses and an upgrade balloon tooltip is shown; finished, the camera
    /// only focuses; any other state opens the crafting detail and make windows.
    /// </summary>
    public void OnButton_ItemInfoToCrafting()
	{
        if (ObjectManager.instance.InRoom == true)
        {
            RsString.MsgBox(Ref_MessageBox.BuyRoom_DontCraftingError);		//inroom true때는 매세지박스 띄우고 종료
            return;
        }
	

		if (OwnerDrawData != null && OwnerDrawData.GetType() == typeof(ItemSlotData))
        {
            ItemSlotData slotData = OwnerDrawData as ItemSlotData;
            CDCraftingDetailSlot crafting = slotData.Item;
            if (crafting != null && crafting.dbcCraftingData != null)
            {
                if (crafting.IsOpenCrafting)
                {
					if (IsCheckEditMode(crafting))
						return;

					if (crafting.dbcCraftingData.GetItemIdArray.Length <= 0)
						return;

					CDFieldObject craftObject = null;
                    List<CDFieldObject> objects = RsGlobalUserMgr.Get.MyData.Home.CurrentField.GetFieldObjectsByItemGroupId(crafting.dbcCraftingData.CraftObjGroupId);
                    if (objects != null && objects.Count > 0)
                    {
                        // The first field object in the recipe's crafting group is used.
                        craftObject = objects[0];
                    }
                
                    if (craftObject == null)
                        return;

                    RsPlacementObject placment = ObjectManager.instance.GetFurnitureByClientKey(craftObject.FieldObject_ClientKey, true);
                    if (null == placment || placment.contextData == null)
                        return;


                    if (placment.contextData.UpgradeState == eFieldObjectState.UpgradeProgress)
                    {
                        RsUIMode.Begin(eRsUIMode.Room, RsUIMode.eOption.useWindowTask);
                        CameraCtrl.instance.FocusTarget(placment.gameObject);
                        if (RsUIPanelFieldBalloon.Get != null)
                        {
                            RsUIPanelFieldBalloon.Get.SettingUpgradeProgressBalloon(placment.contextData);                            
                        }

                        RsUIFieldBalloonInfo balloonInfo = RsUIPanelFieldBalloon.Get.GetBalloonInfo(Ref_BalloonIconType.UPGRADEPROGRESS, placment.FieldObject_ClientKey);
                        if (balloonInfo != null && balloonInfo.Balloon != null)
                        {
                            RsUIMode.WindowTooltipString.ShowTooltip(RsString.Get(Ref_GameString.Dsc_Object_upgrade_Notice), new Vector3(), balloonInfo.Balloon.transform, UIWidget.Pivot.Bottom, true, true);
                        }
                    }
                    else if (placment.contextData.UpgradeState == eFieldObjectState.UpgradeFinish)
                    {
                        RsUIMode.Begin(eRsUIMode.Room, RsUIMode.eOption.useWindowTask);
                        CameraCtrl.instance.FocusTarget(placment.gameObject);
                    }
                    else
                    {
                        RsUIMode.WindowItemInfo.CloseItemInfoWindow();
                        RsUIMode.WindowCraftingDetail.SetCraftingDetail(crafting.dbcCraftingData.CraftType, craftObject.ItemData.ItemId, craftObject);
                        RsUIMode.WindowCraftingDetail.FocusSlotByItemId(crafting.dbcCraftingData.CraftId);
                        
                        RsUIMode.WindowCraftingMake.SetCraftingMakeWindow(crafting, craftObject, false, false, false, true);
                    }
         
                }
                else
                {
                    OpenCondition(crafting);
                }
            }
        }
    }


	/// <summary>
	/// Returns true when edit mode blocks the jump and asks the user to revert. On OK the edit is
	/// cancelled with OnButton_ItemInfoToCrafting as the callback, so the jump is tried again after
	/// cancelling. Returns false outside edit mode or when the recipe has no output item.
	/// </summary>
	bool IsCheckEditMode(CDCraftingDetailSlot craftingItem)
	{
		if (ObjectManager.instance.isEditMode && craftingItem != null && craftingItem.dbcCraftingData != null &&
			craftingItem.dbcCraftingData.GetItemIdArray.Length > 0)
        {
			DBC_ItemData dbcItem = DBC_ItemData.GetData(craftingItem.dbcCraftingData.GetItemIdArray[0], true);
			// A missing item row gives an empty name in the message.
			string craftingName = dbcItem != null ? dbcItem.Name : string.Empty;
			RsString.MsgBox(Ref_MessageBox.Room_Edit_Revert_Craft, (msgBox, result) =>
			{
				if (result == Type_MessageBoxResult.OK)
				{
					RsUIRoomEditHandler cancelEdit = new RsUIRoomEditHandler();
					cancelEdit.EditModeCancel(OnButton_ItemInfoToCrafting);
				}
			}, craftingName);
			return true;
		}
		return false;
	}


    /// <summary>
    /// Evaluates the recipe's open conditions into a fresh root and shows them in a popup at this
    /// slot's world position.
    /// </summary>
    void OpenCondition(CDCraftingDetailSlot craftingItem)
    {
        CDUIOpenConditionRoot cdCondition = new CDUIOpenConditionRoot();
        ContextUtills.IsCheckOpenCondition(craftingItem.dbcCraftingData.OpenDataIdArray, craftingItem.dbcCraftingData.OpenValueArray, cdCondition);

        RsUIMode.WindowOpenCondition.SetOpenCondition(this.transform.position, cdCondition, Ref_OpenTooltipType.OPENCONDITION, RsUIWindowOpenCondition.OpenConditionPosition.None);
    }

    /// <summary>
    /// Spawns or removes this slot's indicator according to the slot data's IndicatorOption;
    /// nothing happens without an icon sprite. A DespawnByTouch option is consumed: it is reset to
    /// None after spawning, so the next update despawns the indicator.
    /// </summary>
    public void UpdateIndicator(TIndicatorOption tutoOption = null)
    {
        if (m_ItemIconSprite != null)
        {
            if (OwnerItem != null)
            {
                var slotData = OwnerItem.GetDrawData<ItemSlotData>();
                if (slotData != null && slotData.IndicatorOption != eRsIndicatorOption.None)
                {
                    if (tutoOption != null)
                    {
                        SpawnIndicator(slotData.IndicatorOption, tutoOption);
                    }
                    else
                    {
                        SpawnIndicator(slotData.IndicatorOption);
                    }

                    // 터치에 의한 Despawn Indicator
                    if ((slotData.IndicatorOption & eRsIndicatorOption.DespawnByTouch) == eRsIndicatorOption.DespawnByTouch)
                    {
                        slotData.IndicatorOption = eRsIndicatorOption.None;
                    }
                }
                else
                {
                    DespawnIndicator();
                }
            }
            else
            {
                DespawnIndicator();
            }
        }
    }

	/// <summary>
	/// isShowIndicator changes only when the indicator manager exists; it gates tutorial clicks in
	/// OnDrawItemClick.
	/// </summary>
	public void SpawnIndicator(eRsIndicatorOption option, TIndicatorOption tutoOption = null)
	{
		if (RsUIPanelIndicatorMgr.Get != null)
		{
			isShowIndicator = true;

			if ( tutoOption != null )
			{
				RsUIPanelIndicatorMgr.Get.SpawnIndicator(m_ItemIconSprite, option, tutoOption );
            }
			else
			{
				RsUIPanelIndicatorMgr.Get.SpawnIndicator(m_ItemIconSprite, option);
			}
		}
	}
	
	public void DespawnIndicator()
	{
		if (RsUIPanelIndicatorMgr.Get != null)
		{
			isShowIndicator = false;
			RsUIPanelIndicatorMgr.Get.DeSpawnIndicator(m_ItemIconSprite);
		}
	}


    /// <summary>
    /// Shows the recipe's output item name as a tooltip at m_ToolTipStringTrans, or an empty name
    /// if the item row is missing.
    /// </summary>
    public void OnButton_ShowItemNamePopup()
    {
        if (null == m_ToolTipStringTrans)
            return;

        if (OwnerDrawData != null && OwnerDrawData.GetType() == typeof(ItemSlotData))
        {
            ItemSlotData slotData = OwnerDrawData as ItemSlotData;

            if (slotData != null && slotData.CraftingData != null)
            {
                DBC_ItemData itemData = RsUtil.GetCraftingGetItemData(slotData.CraftingData);
                string strName = itemData != null ? itemData.Name : string.Empty;
                RsUIMode.WindowTooltipString.ShowTooltip(strName, new Vector3(), m_ToolTipStringTrans.transform, UIWidget.Pivot.Center, true, false);
            }
        }
    }

	/// <summary>
	/// The slot being dragged, shared by all instances; set on drag start and cleared on release or
	/// by SetCurrentDragCrafting.
	/// </summary>
	public static RsUILayoutCraftingDetailSlot msDragSlot = null;
	ItemSlotData MySlotData { get { return GetDrawData<ItemSlotData>(); } }

	/// <summary>
	/// Only open recipes can be dragged.
	/// </summary>
	public override bool IsCanDragDrop()
	{
		ItemSlotData data = MySlotData;
		if (data != null && data.Item != null && data.Item.IsOpenCrafting)
			return true;
		return false;
	}

	/// <summary>
	/// msDragSlot is set before base runs. Then every RsRendererClippingByNGUI under the slot takes
	/// the drag root's UIPanel as its FirstRect.
	/// </summary>
	public override void OnDragDropStart()
	{
		msDragSlot = this;

		base.OnDragDropStart();

		if (UIDragDropRoot.root != null)
		{
			var panel = UIDragDropRoot.root.gameObject.GetComponent<UIPanel>();
			if (panel != null)
			{
				var components = msDragSlot.GetComponentsInChildren<RsRendererClippingByNGUI>();
				if (components != null)
				{
					foreach (var cmp in components)
					{
						cmp.FirstRect = panel;
					}
				}
			}
		}
    }

	public override void OnDragDropClone(GameObject original)
	{
		base.OnDragDropClone(original);

		transform.localScale = m_DragDropCloneLocalScale;

		foreach (var obj in DragDropInvisibleList)
		{
			RsUtil.SetActive(obj, false);
		}
	}

	public override void OnDragDropMove(Vector2 delta)
	{
		base.OnDragDropMove(delta);

		// Each move goes to the slot data's drag callback, if one was given.
		ItemSlotData data = MySlotData;
		if (data != null)
			data.OnDragDropMove(this);
	}

	public override void OnDragDropRelease(GameObject surface, bool cloneOnDrag)
	{
		base.OnDragDropRelease(surface, cloneOnDrag);

		// Cleared only if this slot is the recorded one, so another slot's release does not reset
		// it.
		if (msDragSlot == this)
			msDragSlot = null;
	}

	public override void OnDragDropEnd()
	{
		base.OnDragDropEnd();
	}

	/// <summary>
	/// For an open recipe, opens the same windows as a click; in every case it then stops the drag
	/// and clears msDragSlot. If no slot is recorded or it has no item, nothing happens and
	/// msDragSlot is left as it was.
	/// </summary>
	public static void SetCurrentDragCrafting()
	{
		if (msDragSlot != null)
		{
			var slotData = msDragSlot.OwnerDrawData as ItemSlotData;
			if (slotData != null && slotData.Item != null)
			{
				if (slotData.Item.IsOpenCrafting)
				{
					if (RsUIMode.WindowItemUpgrade.IsShowWindow)
					{
						RsUIWindow.CloseWindow(RsUIMode.WindowItemUpgrade);
					}
					RsUIMode.WindowCraftingDetail.SetSelectSlot(slotData.Item.dbcCraftingData.CraftId);
					RsUIMode.WindowCraftingMake.SetCraftingMakeWindow(slotData.Item, RsUIMode.WindowCraftingDetail.CurrentCraftingObject, false, false, false, true);
				}

				var dragComponent = msDragSlot.GetComponent<RsUIDragDropItem>();
				if (dragComponent != null)
				{
					dragComponent.StopDragging();
				}

				msDragSlot = null;
			}
		}
	}

	public override void OnDragDropEvent(eDragDropEvent evt)
	{
		// When the item leaves the clip rectangle, all children are reactivated; other events are
		// ignored.
		if (evt == eDragDropEvent.ClipRectOut)
		{
            RsUtil.SetActiveChilds(transform, true);
		}
	}
}
