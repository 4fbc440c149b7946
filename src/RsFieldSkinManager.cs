/*
 * Runs the room skin editing flow for walls and floors. It places one UI slot per open zone over
 * that zone's first wall, and lets the player move skin items between the inventory, zones and
 * sale. The edit-mode field, inventory and profile behind CDEditMode.Get hold the live state. Four
 * temp lists record each move, and opposite moves for the same zone key and item id cancel out, so
 * only net changes remain. ConfirmSkinEdit copies the temp lists into the committed lists returned
 * by the Get...List methods, while CancelSkinEdit undoes every pending move and takes back the
 * gold from sales. ShowSkinsInfo sets the selection read by the keep and sell callbacks, and
 * initSelectArea or RollBackSelectArea resets it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.GameContext;
using ZenteDex.Network;
using ZenteDex.GameData;

public class RsFieldSkinManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last component to wake owns it; other code reaches the manager through
    /// this field.
    /// </summary>
    public static RsFieldSkinManager instance;

    /// <summary>
    /// Prefab cloned under this GameObject by AddSkinSlots for each zone; if it is null no slots
    /// are built at all.
    /// </summary>
    public GameObject slotPrefab;
    /// <summary>
    /// Zone id to slot, filled in CreateSlots from the first wall area of each zone; this is the
    /// master set that show, hide, indicator and search loops walk.
    /// </summary>
    private Dictionary<int, RsUIRoomSkinSlot> areasDic_Wall;
    /// <summary>
    /// Zone id to the same slot objects held in areasDic_Wall, registered once the zone's first
    /// floor area is found, so floor lookups by zone reuse the wall slot.
    /// </summary>
    private Dictionary<int, RsUIRoomSkinSlot> areasDic_Floor;

    /// <summary>
    /// True while slots are visible; ShowAllSlots and HideAllSlots only act when it changes, and
    /// OnEdit_InvenToSkinSlot uses it to decide whether slots must be built first.
    /// </summary>
    public bool isShowSkinEdit;
    /// <summary>
    /// Slot the player last opened through ShowSkinsInfo; the keep, sell and change handlers update
    /// its floor or wall item and assume it is set.
    /// </summary>
    public RsUIRoomSkinSlot selectedSkinSlot = null;
    /// <summary>
    /// Skin currently in the selected slot for the chosen kind; the long-key keep and sell
    /// callbacks act on this rather than on their argument.
    /// </summary>
    private CDSkinItem selectedSkinItem;
    /// <summary>
    /// Inventory item being dragged toward a slot; clearing it through ClearTempInvenItem also
    /// hides every slot indicator.
    /// </summary>
    CDInventoryItem tempInvenItem = null;

    /// <summary>
    /// Area (floor or wall) matching selectedSkinSlot; the keep and sell paths read its AreaKind to
    /// decide which slot item to clear.
    /// </summary>
    private RsFieldArea selectedArea = null;
    private CDEditModeInventory lastEditInventory = null;

    /// <summary>
    /// Committed move lists, refilled only by ConfirmSkinEdit from the temp lists below and handed
    /// out by the Get...List methods.
    /// </summary>
    private List<RsPacketInvenToZoneSkinItem> InvenToZoneSkins = new List<RsPacketInvenToZoneSkinItem>();
    private List<RsPacketZoneToInvenSkinItem> ZoneToInvenSkins = new List<RsPacketZoneToInvenSkinItem>();
    private List<RsPacketZoneToSellSkinItem> ZoneToSellSkins = new List<RsPacketZoneToSellSkinItem>();
    private List<RsPacketInvenToSellSkinItem> InvenToSellSkins = new List<RsPacketInvenToSellSkinItem>();

    /// <summary>
    /// Pending moves for the current edit session; each entry is matched by zone unique key plus
    /// item id, which is how opposite moves cancel each other.
    /// </summary>
    private List<RsPacketInvenToZoneSkinItem> tempInvenToZoneSkins = new List<RsPacketInvenToZoneSkinItem>();
    private List<RsPacketZoneToInvenSkinItem> tempZoneToInvenSkins = new List<RsPacketZoneToInvenSkinItem>();
    private List<RsPacketZoneToSellSkinItem> tempZoneToSellSkins = new List<RsPacketZoneToSellSkinItem>();
    private List<RsPacketInvenToSellSkinItem> tempInvenToSellSkins = new List<RsPacketInvenToSellSkinItem>();

    // string
    private string title_Floor = string.Empty;
    private string title_Wall = string.Empty;

    /// <summary>
    /// Public static timing value of three seconds kept on the manager.
    /// </summary>
    public static float MATERIAL_LOAD_WAIT_SECONDS = 3.0f;

    void Awake()
    {
        // Dictionaries are created here and again in init when null, so init also works if it runs
        // before Awake.
        instance = this;
        areasDic_Wall = new Dictionary<int, RsUIRoomSkinSlot>();
        areasDic_Floor = new Dictionary<int, RsUIRoomSkinSlot>();

        title_Floor = RsString.Get(Ref_UIString.Title_floor);
        title_Wall = RsString.Get(Ref_UIString.Title_wall);
    }

    /// <summary>
    /// Snapshot of the profile's DisplayDecoPoint taken each time the slots are rebuilt.
    /// </summary>
    private int LastDisplayDecoPoint = 0;

    GameObject currentParent = null;
    /// <summary>
    /// Remembers the parent for RollBack and makes sure both dictionaries exist; it always returns
    /// true and does not build slots.
    /// </summary>
    public bool init(GameObject parent)
    {
        currentParent = parent;
        if (areasDic_Wall == null)
            areasDic_Wall = new Dictionary<int, RsUIRoomSkinSlot>();
        if (areasDic_Floor == null)
            areasDic_Floor = new Dictionary<int, RsUIRoomSkinSlot>();

        return true;
    }

    /// <summary>
    /// Rebuilds every slot from the currently open zones and then shows them; returns false only
    /// when the wall dictionary is null.
    /// </summary>
    public bool CheckZoneCountAndShowSlots()
    {
        // Records the deco point before slots are rebuilt.
        LastDisplayDecoPoint = CDEditMode.Get.EditProfile.DisplayDecoPoint;
        // Old slot objects are destroyed first, otherwise CreateSlots would add a second slot for
        // each zone id.
        RemoveAllSlots();

        List<int> vZones = RsFieldTileMgr.Get.GetOpenZoneIdList();
        CreateSlots(vZones);

        return ShowAllSlots();
    }

    /// <summary>
    /// Builds one slot per zone that has home data, anchored on the zone's first wall area, then
    /// links the zone's first floor area to that same slot. If the prefab is missing it stops at
    /// the first wall without handling the remaining zones.
    /// </summary>
    private void CreateSlots(List<int> zones)
    {
        // Only the wall dictionary is cleared here; floor entries are removed by RemoveAllSlots,
        // which CheckZoneCountAndShowSlots calls first.
        areasDic_Wall.Clear();
        // Tracks the zone already given a wall slot so later wall areas of the same zone are
        // skipped; it starts at 0, the same value as a zone id of 0.
        int lastZoneId = 0;
        for (int idx = 0; idx < zones.Count; ++idx)
        {
            int zoneId = zones[idx];
            CDZone zone = RsGlobalUserMgr.Get.MyData.Home.GetZone(zoneId);
            // Open zones with no matching home zone get no slot, so GetSkinSlot returns null for
            // them.
            if (zone != null)
            {
                List<RsFieldArea> areas = RsFieldTileMgr.Get.GetZoneAreaList(zoneId);
                for (int areaIdx = 0; areaIdx < areas.Count; ++areaIdx)
                {
                    RsFieldArea area = areas[areaIdx];
                    if (lastZoneId != zoneId &&
                        area.Info.AreaKind == eRsFieldAreaKind.Wall)
                    {
                        lastZoneId = zoneId;

                        Vector3 pos1 = RsFieldTileMgr.Get.GetWorldPosByTileCoord(area.Info.StartCoord, eRsFieldZValue.Zero);
                        Vector3 pos2 = RsFieldTileMgr.Get.GetWorldPosByTileCoord(area.Info.Mid1, eRsFieldZValue.Zero);
                        // Slot sits at the midpoint of the wall's start tile and its Mid1 tile,
                        // for example world points (0,0,0) and (4,2,0) give (2,1,0), which is then
                        // mapped into NGUI space.
                        Vector3 mid = (pos2 + pos1) * 0.5f;
                        Vector3 nguiPos = RsUtil.CalcWorldToNgui(mid);
                        GameObject slotObject = AddSkinSlots(nguiPos);
                        if (slotObject == null) return;

                        // Left walls mirror the slot horizontally by negating its local x scale,
                        // so scale (1,1,1) becomes (-1,1,1).
                        if (area.GetWallKind() == TileCoord.eWallKind.Left)
                        {
                            Vector3 scale = slotObject.transform.localScale;
                            scale.x *= -1;
                            slotObject.transform.localScale = scale;
                        }

                        RsUIRoomSkinSlot skinSlot = slotObject.GetComponent<RsUIRoomSkinSlot>();
                        // The wall area is assigned first; the floor loop below calls SetArea
                        // again on the same slot with the floor area.
                        skinSlot.SetArea(zoneId, area);
                        areasDic_Wall.Add(zoneId, skinSlot);
                    }
                }

                // Add Floor
                for (int areaIdx = 0; areaIdx < areas.Count; ++areaIdx)
                {
                    RsFieldArea area = areas[areaIdx];
                    if (area.Info.AreaKind == eRsFieldAreaKind.Floor)
                    {
                        // A floor area is only linked when the zone already has a wall slot; zones
                        // without any wall area get no floor entry.
                        if (!areasDic_Floor.ContainsKey(zoneId) &&
                            areasDic_Wall.TryGetValue(zoneId, out RsUIRoomSkinSlot slot))
                        {
                            slot.SetArea(zoneId, area);
                            // Only the first floor area of each zone is registered, so the Add
                            // below never sees a duplicate zone id.
                            areasDic_Floor.Add(zoneId, slot);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Instantiates the prefab as an NGUI child of this manager and places it at the given
    /// position; returns null when no prefab is assigned.
    /// </summary>
    public GameObject AddSkinSlots(Vector3 pos)
    {
        if (slotPrefab == null) return null;

        GameObject slotObject = NGUITools.AddChild(gameObject, slotPrefab);
        slotObject.transform.position = pos;
        return slotObject;
    }

    /// <summary>
    /// Gives the world-space midpoint of two tiles, the same calculation CreateSlots does before
    /// converting to NGUI coordinates.
    /// </summary>
    public Vector3 GetSlotPos(TileCoord coord1, TileCoord coord2)
    {
        Vector3 pos1 = RsFieldTileMgr.Get.GetWorldPosByTileCoord(coord1, eRsFieldZValue.Zero);
        Vector3 pos2 = RsFieldTileMgr.Get.GetWorldPosByTileCoord(coord2, eRsFieldZValue.Zero);
        Vector3 mid = (pos2 + pos1) * 0.5f;

        return mid;
    }
    /// <summary>
    /// Activates every slot once; repeated calls while already shown do nothing but still return
    /// true.
    /// </summary>
    public bool ShowAllSlots()
    {
        if (areasDic_Wall == null) return false;

        if (isShowSkinEdit == false)
        {
            isShowSkinEdit = true;

            // Only the wall dictionary is walked because each floor entry is the same slot object.
            IDictionaryEnumerator enumerator
                = areasDic_Wall.GetEnumerator();
            while (enumerator.MoveNext())
            {
                RsUIRoomSkinSlot slot = enumerator.Value as RsUIRoomSkinSlot;
                slot.SetActive(true);
            }
        }

        return true;
    }

    /// <summary>
    /// Deactivates all slots and clears isShowSkinEdit, but only if they were shown.
    /// </summary>
    public void HideAllSlots()
    {
        if (areasDic_Wall == null) return;

        if (isShowSkinEdit == true)
        {
            isShowSkinEdit = false;

            IDictionaryEnumerator enumerator
                = areasDic_Wall.GetEnumerator();
            while (enumerator.MoveNext())
            {
                RsUIRoomSkinSlot slot = enumerator.Value as RsUIRoomSkinSlot;
                slot.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Destroys every slot object immediately and empties both dictionaries.
    /// </summary>
    public void RemoveAllSlots()
    {
        if (areasDic_Wall == null) return;

        {
            IDictionaryEnumerator enumerator
                = areasDic_Wall.GetEnumerator();
            while (enumerator.MoveNext())
            {
                RsUIRoomSkinSlot slot = enumerator.Value as RsUIRoomSkinSlot;
                DestroyImmediate(slot.gameObject);
            }
            areasDic_Wall.Clear();
        }
        // Floor entries point at slots already destroyed in the wall loop; Unity reports a
        // destroyed object as equal to null, so the check below skips them.
        if (areasDic_Floor == null) return;
        {
            IDictionaryEnumerator enumerator
                = areasDic_Floor.GetEnumerator();
            while (enumerator.MoveNext())
            {
                RsUIRoomSkinSlot slot = enumerator.Value as RsUIRoomSkinSlot;
                if (slot != null)
                    DestroyImmediate(slot.gameObject);
            }

            areasDic_Floor.Clear();
        }
    }

    /// <summary>
    /// Stores the inventory snapshot given by the caller for the edit session.
    /// </summary>
    public void SetLastEditInvenData(CDEditModeInventory data)
    {
        lastEditInventory = data;
    }

    /// <summary>
    /// Drops all slots and resets the dictionaries under the parent remembered from the last init
    /// call.
    /// </summary>
    public void RollBack()
    {
        RemoveAllSlots();
        init(currentParent);
    }

    /* 
     * Edit In Progress 
     */

    public void ShowSlotIndicator(Type_ItemPlaceSkinType type)
    {
        if( type == Type_ItemPlaceSkinType.FLOORSKIN)
        {
            IDictionaryEnumerator enumerator
                    = areasDic_Wall.GetEnumerator();
            while (enumerator.MoveNext())
            {
                RsUIRoomSkinSlot slot = enumerator.Value as RsUIRoomSkinSlot;
                if ( slot)
                {
                    slot.SetActive_Indicator_Floor();
                }
                
            }
        }
        else if( type == Type_ItemPlaceSkinType.CEILINGSKIN)
        {
            IDictionaryEnumerator enumerator
                            = areasDic_Wall.GetEnumerator();
            while (enumerator.MoveNext())
            {
                RsUIRoomSkinSlot slot = (enumerator.Value as RsUIRoomSkinSlot);
                if (slot)
                {
                    slot.SetActive_Indicator_Wall();
                }
            }
        }
    }

    /// <summary>
    /// Turns off both indicators on every slot; called from ClearTempInvenItem whenever the dragged
    /// item is released.
    /// </summary>
    public void CloseAllIndicator()
    {
        IDictionaryEnumerator enumerator
            = areasDic_Wall.GetEnumerator();
        while (enumerator.MoveNext())
        {
            RsUIRoomSkinSlot slot = enumerator.Value as RsUIRoomSkinSlot;
            if ( slot)
            {
                slot.SetDeActive_Indicators();
            }
        }
    }

    /// <summary>
    /// Starts placing an inventory skin: if slots are hidden it first switches the bottom edit
    /// window to skin edit and builds and shows the slots. Returns true only when the key names an
    /// inventory item, after scheduling its indicators.
    /// </summary>
    public bool OnEdit_InvenToSkinSlot(long itemClientKey)
    {
        if (isShowSkinEdit == false)
        {
            // The sub state is switched before the slots are built so the bottom edit window is
            // already in skin edit mode when they appear.
            RsUIMode.WindowRoomBottomEdit.SetSubState(eRsUISubState.SkinEdit);

            init(RsUIMode.WindowRoomBottomEdit.gameObject);
            if (CheckZoneCountAndShowSlots())
            {
                SetTempInvenItem(CDEditMode.Get.EditInventory.GetItem(itemClientKey));

                if (tempInvenItem != null)
                {
                    // The indicator is started through a coroutine so it appears a short moment
                    // after the slots are activated.
                    StartCoroutine(ShowSlotIndicatorHandler(tempInvenItem.ItemData.PlaceSkinType));
                    return true;
                }
            }
        }
        else // RsUIMode.WindowField
        {
            SetTempInvenItem(CDEditMode.Get.EditInventory.GetItem(itemClientKey));

            if (tempInvenItem != null)
            {
                StartCoroutine(ShowSlotIndicatorHandler(tempInvenItem.ItemData.PlaceSkinType));
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Waits 0.1 s of scaled game time before highlighting the slots, so a zero time scale would
    /// postpone it.
    /// </summary>
    private IEnumerator ShowSlotIndicatorHandler(Type_ItemPlaceSkinType type)
    {
        yield return new WaitForSeconds(0.1f);

        ShowSlotIndicator(type);
    }

    /// <summary>
    /// Places a skin from inventory into its zone: logs the move, puts it in the edit field and
    /// removes it from the edit inventory. Returns true for any positive client key, even when the
    /// field rejects the item, and false for keys of 0 or less.
    /// </summary>
    public bool OnEdit_InvenToSkinSlotSetup(CDSkinItem newItem, bool showMsg)
    {
        if (newItem.Item_ClientKey > 0)
        {
            // Logging before removal lets AddInvenToZoneList cancel a pending zone-to-inventory
            // entry for the same zone key and item id instead of adding a new one.
            AddInvenToZoneList(newItem.Item_ClientKey, newItem.Zone_UniqueKey, newItem.Item_ID);
            RemoveZoneToInvenList(newItem.Zone_UniqueKey, newItem.Item_ID);
            if (CDEditMode.Get.EditField.AddSkinItem(newItem))
            {
                if (CDEditMode.Get.EditInventory.EditMode_RemoveItem(newItem.Item_ID))
                {
                    // Inventory UI is only refreshed and the drag released when the item actually
                    // left the inventory.
                    RsUIMode.WindowRoomBottomEdit.UpdateInventoryUIOnlySkinItem(true, Type_ItemPlaceSkinType.Max, true);
                    ClearTempInvenItem();
                }

                if (showMsg)
                {
                    // Force Update
                    initSelectArea();

                    string titleName = newItem.GetItemPlaceSkinType() == Type_ItemPlaceSkinType.FLOORSKIN ? title_Floor : title_Wall;
                    string skinName = newItem.ItemData.Name;

                    RsString.MsgBox(Ref_MessageBox.Item_Change_Success, null, titleName, skinName);
                }

                // Deco points are recomputed after every successful placement because the skin in
                // a zone affects the score.
                CDEditMode.Get.EditMode_CalculateDecoPoint();
                RsUIMode.WindowRoomBottomEdit.Button_Confirm.isEnabled = true;
                return true;
            }
            else
            {
                return true;
            }
        }

        return false;
    }

    // change Inven/Zone
    public void OnEdit_ChangeSkinItem(CDSkinItem oldItem, CDSkinItem newItem)
    {
        // The new item's type decides which side of the slot is cleared and updated, so old and
        // new must share the same place type.
        Type_ItemPlaceSkinType type = newItem.GetItemPlaceSkinType();

        // change zone skin
        if (CDEditMode.Get.EditField.RemoveSkinItem(oldItem))
        {
            // Set Old Skin Blank in SkinSlot
            if (selectedSkinSlot != null)
            {
                if (type == Type_ItemPlaceSkinType.FLOORSKIN)
                {
                    selectedSkinSlot.skinItem_Floor.Clear();
                }
                else if (type == Type_ItemPlaceSkinType.CEILINGSKIN)
                {
                    selectedSkinSlot.skinItem_Wall.Clear();
                }
            }

            // Passing false keeps the setup from showing its own message and from resetting the
            // selection, which the code below still needs.
            if (OnEdit_InvenToSkinSlotSetup(newItem, false))
            {
                // update slot pointer
                if (type == Type_ItemPlaceSkinType.FLOORSKIN)
                {
                    // Re-point the selection at the slot's current area and item so later keep or
                    // sell calls act on the new skin.
                    selectedArea = selectedSkinSlot.GetArea(eRsFieldAreaKind.Floor);
                    selectedSkinItem = selectedSkinSlot.skinItem_Floor;
                }
                else if (type == Type_ItemPlaceSkinType.CEILINGSKIN)
                {
                    selectedArea = selectedSkinSlot.GetArea(eRsFieldAreaKind.Wall);
                    selectedSkinItem = selectedSkinSlot.skinItem_Wall;
                }

                // Room for one more copy of the old item decides between storing it and the sell
                // prompt.
                if (CDEditMode.Get.EditInventory.IsCheck_InventorySlot(oldItem.ItemData, 1))
                {
                    AddZoneToInvenList(oldItem.Item_ClientKey, oldItem.Zone_UniqueKey, oldItem.Item_ID);
                    if (CDEditMode.Get.EditInventory.EditMode_AddItem(oldItem.ItemData, oldItem.Item_UniqueKey))
                    {
                        // The new skin is added to the field a second time after the old one
                        // reaches inventory.
                        CDEditMode.Get.EditField.AddSkinItem(newItem);

                        // Update SkinSlot
                        string title = string.Empty;
                        if (type == Type_ItemPlaceSkinType.FLOORSKIN)
                        {
                            title = title_Floor;
                            selectedSkinSlot.skinItem_Floor = newItem;
                        }
                        else if (type == Type_ItemPlaceSkinType.CEILINGSKIN)
                        {
                            title = title_Wall;
                            selectedSkinSlot.skinItem_Wall = newItem;
                        }
                        RsUIMode.WindowRoomBottomEdit.UpdateInventoryUIOnlySkinItem(true, Type_ItemPlaceSkinType.Max, true);
                        RsString.MsgBox(Ref_MessageBox.Item_Change_Storage_Success,
                            null, title, newItem.ItemData.Name, oldItem.ItemData.Name);
                        initSelectArea();
                        CDEditMode.Get.EditMode_CalculateDecoPoint();
                    }
                }
                else
                {
                    // With a full inventory the old skin is already off the field and the new one
                    // placed; the popup result decides whether to sell the old one or undo the
                    // swap.
                    CallPopup_Sell_byInvenFull(oldItem, newItem);
                }
            }
        }
    }

    /// <summary>
    /// Asks whether to sell the old skin because inventory is full; OK sells it through
    /// ShowContentsOfPopupSell and Cancel restores it through ResetChangeSkin. Returns without a
    /// prompt if the item or its sell price type has no table data.
    /// </summary>
    public void CallPopup_Sell_byInvenFull(CDSkinItem oldItem, CDSkinItem newItem)
    {
        DBC_ItemData shopItem = DBC_ItemData.GetData(oldItem.Item_ID, true);
        if (shopItem == null) return;

        DBC_PriceType type = DBC_PriceType.GetData((int)shopItem.SellPriceType, true);
        if (type == null) return;

        RsString.MsgBox(Ref_MessageBox.Item_Change_Failed_Inventory_IsFull,
            (RsUIMessageBox msgBox, Type_MessageBoxResult result) => {
                if (result == Type_MessageBoxResult.OK)
                    ShowContentsOfPopupSell(oldItem, newItem);
                if (result == Type_MessageBoxResult.Cancel)
                    ResetChangeSkin(oldItem, newItem);

                return;
            }, shopItem.Name, shopItem.SellPriceValue, type.Name);
              

    }

    /// <summary>
    /// Completes a swap by selling the old skin and placing the new one in the selected slot, then
    /// shows a sell-success message naming both skins.
    /// </summary>
    private void ShowContentsOfPopupSell(CDSkinItem oldItem, CDSkinItem newItem)
    {
        // sell oldItem
        if (OnEdit_SkinSlotToSell(oldItem, false))
        {
            // The new skin's placement is logged here because the earlier setup pass may already
            // have been undone by the sell path's log removal.
            AddInvenToZoneList(newItem.Item_ClientKey, newItem.Zone_UniqueKey, newItem.Item_ID);
            // add new skin item
            if (CDEditMode.Get.EditField.AddSkinItem(newItem))
            {
                // Update SkinSlot
                if (newItem.GetItemPlaceSkinType() == Type_ItemPlaceSkinType.FLOORSKIN)
                {
                    selectedSkinSlot.skinItem_Floor = newItem;
                }
                else
                {
                    selectedSkinSlot.skinItem_Wall = newItem;
                }

                RsUIMode.WindowRoomBottomEdit.UpdateInventoryUIOnlySkinItem(true, Type_ItemPlaceSkinType.Max, true);
                ClearTempInvenItem();
                initSelectArea();
                CDEditMode.Get.EditMode_CalculateDecoPoint();

                string titleName = title_Wall;
                if (newItem.GetItemPlaceSkinType() == Type_ItemPlaceSkinType.FLOORSKIN)
                    titleName = title_Floor;

                string oldSkinName = oldItem.ItemData.Name;
                string newSkinName = newItem.ItemData.Name;

                RsString.MsgBox(Ref_MessageBox.Item_Change_Sell_Success, null,
                    titleName, newSkinName, oldSkinName);
            }

            // Top State
            RsUIMode.WindowRoomBottomEdit.SetSubState(eRsUISubState.SkinEdit);

            // Drops any pending placement of the old skin in that zone, since it has now been
            // sold.
            for (int idx = 0; idx < tempInvenToZoneSkins.Count; ++idx)
            {
                RsPacketInvenToZoneSkinItem item = tempInvenToZoneSkins[idx];
                if (item.SkinItem_ZoneUniqueKey == oldItem.Zone_UniqueKey &&
                    item.Item_ID == oldItem.Item_ID)
                {
                    tempInvenToZoneSkins.Remove(item);
                }
            }
        }
    }

    /// <summary>
    /// Undoes a swap after the sell prompt is declined: the new skin goes back to inventory without
    /// a space check and the old skin is placed again.
    /// </summary>
    private void ResetChangeSkin(CDSkinItem oldItem, CDSkinItem newItem)
    {
        // The selection is pointed at the new skin because RemoveInvenToZoneList, called below,
        // removes selectedSkinItem from the field.
        selectedSkinItem = newItem;
        if(OnEdit_SkinSlotToInven(newItem, false, false))
        {
            RemoveInvenToZoneList(newItem.Zone_UniqueKey, newItem.Item_ID);
            // add old skin item
            if (CDEditMode.Get.EditField.AddSkinItem(oldItem))
            {
                // Update SkinSlot
                if(oldItem.GetItemPlaceSkinType() == Type_ItemPlaceSkinType.FLOORSKIN)
                {
                    selectedSkinSlot.skinItem_Floor = oldItem;
                }
                else
                {
                    selectedSkinSlot.skinItem_Wall = oldItem;
                }

                RsUIMode.WindowRoomBottomEdit.UpdateInventoryUIOnlySkinItem(true, Type_ItemPlaceSkinType.Max, true);
                initSelectArea();
                CDEditMode.Get.EditMode_CalculateDecoPoint();
            }
        }
    }

    /// <summary>
    /// Callback for the item info window's keep button; the key argument is not read, and the skin
    /// comes from selectedSkinItem set by ShowSkinsInfo.
    /// </summary>
    public bool OnEdit_SkinSlotToInven(long itemClientKey)
    {
        return OnEdit_SkinSlotToInven(selectedSkinItem, true);
    }

    /// <summary>
    /// Moves the placed skin matching the given item's zone key and place type back into inventory.
    /// Returns false when no such skin is placed, when inventory is full (after showing a message),
    /// or when the field refuses the removal.
    /// </summary>
    private bool OnEdit_SkinSlotToInven(CDSkinItem skinItem, bool showMsg = true, bool ChekcSlot = true)
    {
        if (skinItem == null)
            return false;

        // TopState
        RsUIMode.WindowRoomBottomEdit.SetSubState(eRsUISubState.SkinEdit);

        CDSkinItem toInven;
        if (CDEditMode.Get.EditField.GetSkinItem(skinItem.Zone_UniqueKey, skinItem.ItemData.PlaceSkinType, out toInven))
        {
            bool result = false;

            // Passing false for ChekcSlot skips the inventory space test; ResetChangeSkin uses
            // this to return an item it has just taken from inventory.
            if (ChekcSlot)
                result = CDEditMode.Get.EditInventory.IsCheck_InventorySlot(toInven.ItemData, 1);
            else
                result = true;

            if (result)
            {
                // Copies the zone key onto the field's item so the log entry and later cancel can
                // find the zone.
                toInven.Zone_UniqueKey = skinItem.Zone_UniqueKey;

                // Logging happens before the inventory add so that a pending inventory-to-zone
                // entry for the same zone and item cancels out instead of adding an opposite move.
                AddZoneToInvenList(toInven.Item_ClientKey, toInven.Zone_UniqueKey, toInven.Item_ID);
                CDEditMode.Get.EditInventory.EditMode_AddItem(toInven.ItemData, toInven.Item_UniqueKey);

                if (CDEditMode.Get.EditField.RemoveSkinItem(toInven))
                {
                    ClearTempInvenItem();
                    RsUIMode.WindowRoomBottomEdit.UpdateInventoryUIOnlySkinItem(true, Type_ItemPlaceSkinType.Max, true);
                    if (toInven.GetItemPlaceSkinType() == Type_ItemPlaceSkinType.FLOORSKIN)
                    {
                        // Clears the slot side that matches the removed item's own type.
                        selectedSkinSlot.skinItem_Floor.Clear();
                    }
                    else
                    {
                        selectedSkinSlot.skinItem_Wall.Clear();
                    }

                    if (showMsg)
                    {
                        string skinName = toInven.ItemData.Name;
                        RsString.MsgBox(Ref_MessageBox.Item_Store_Success, null, skinName);
                        // initSelectArea nulls selectedSkinSlot, so the slot update below is
                        // skipped whenever a message is shown.
                        initSelectArea();
                    }

                    // Clears again by the selected area's kind, which covers callers whose
                    // selected area differs from the item's type.
                    if (selectedSkinSlot != null)
                    {
                        // Update SkinSlot
                        if (selectedArea.Info.AreaKind == eRsFieldAreaKind.Floor)
                        {
                            selectedSkinSlot.skinItem_Floor.Clear();
                        }
                        else if (selectedArea.Info.AreaKind == eRsFieldAreaKind.Wall)
                        {
                            selectedSkinSlot.skinItem_Wall.Clear();
                        }
                    }

                    RsUIMode.WindowRoomBottomEdit.Button_Confirm.isEnabled = true;
                    CDEditMode.Get.EditMode_CalculateDecoPoint();
                    return true;
                }
            }
            else
            {
                // MsgToolTip
                RsString.MsgBox(Ref_MessageBox.Item_Storage_Failed_Inventory_Is_Full);
                return false;
            }
        }
        
        return false;
    }


    /// <summary>
    /// Sell button callback: sells the placed skin matching selectedSkinItem's zone and type, logs
    /// the sale and clears the slot side. The key argument is not read; returns false when no skin
    /// is found there.
    /// </summary>
    public bool OnEdit_SkinSlotToSell(long clientKey)
    {
        CDSkinItem toSell;
        CDEditMode.Get.EditField.GetSkinItem(selectedSkinItem.Zone_UniqueKey,
            selectedSkinItem.ItemData.PlaceSkinType, out toSell);
        if (toSell != null)
        {
            // Price falls back to 0 when the item has no table data; it is logged so
            // CancelSkinEdit can take the same amount back.
            long itemPrice = toSell.ItemData != null ? toSell.ItemData.SellPriceValue : 0;
            AddZoneToSellList(toSell.Item_ClientKey, toSell.Zone_UniqueKey, toSell.Item_ID, itemPrice);
            CDEditMode.Get.EditField.EditMode_SellSkinItem(toSell, CDEditMode.Get.EditProfile);

            CDEditMode.Get.EditMode_CalculateDecoPoint();
            RsUIMode.WindowRoomBottomEdit.Button_Confirm.isEnabled = true;

            if (selectedSkinSlot != null)
            {
                // Update SkinSlot
                if (selectedArea.Info.AreaKind == eRsFieldAreaKind.Floor)
                {
                    selectedSkinSlot.skinItem_Floor.Clear();
                }
                else if (selectedArea.Info.AreaKind == eRsFieldAreaKind.Wall)
                {
                    selectedSkinSlot.skinItem_Wall.Clear();
                }
            }

            return true;
        }
        return false;
    }

    /// <summary>
    /// Sells the given skin directly without looking it up in the field; unlike the other overload
    /// it does not recompute deco points, and it resets the selection only when updateZone is true.
    /// </summary>
    public bool OnEdit_SkinSlotToSell(CDSkinItem SkinItem, bool updateZone)
    {
        if (SkinItem != null)
        {
            long itemPrice = SkinItem.ItemData != null ? SkinItem.ItemData.SellPriceValue : 0;
            AddZoneToSellList(SkinItem.Item_ClientKey, SkinItem.Zone_UniqueKey, SkinItem.Item_ID, itemPrice);
            CDEditMode.Get.EditField.EditMode_SellSkinItem(SkinItem, CDEditMode.Get.EditProfile);
            RsUIMode.WindowRoomBottomEdit.Button_Confirm.isEnabled = true;

            if (selectedSkinSlot != null)
            {
                // Update SkinSlot
                if (selectedArea.Info.AreaKind == eRsFieldAreaKind.Floor)
                {
                    selectedSkinSlot.skinItem_Floor.Clear();
                }
                else if (selectedArea.Info.AreaKind == eRsFieldAreaKind.Wall)
                {
                    selectedSkinSlot.skinItem_Wall.Clear();
                }
            }

            if (updateZone)
            {
                initSelectArea();
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Records the clicked slot, its area and skin for the given kind, then opens the item info
    /// window with keep and sell callbacks that act on this selection.
    /// </summary>
    public void ShowSkinsInfo(RsUIRoomSkinSlot skinSlot, eRsFieldAreaKind kind)
    {
        selectedSkinSlot = skinSlot;
        selectedArea = skinSlot.GetArea(kind);
        selectedSkinItem = skinSlot.GetSkinItem(kind);

            // An empty stack item is shown when the slot has no skin of that kind; otherwise the
            // skin's data is copied into it.
            CDInventoryStackItem temp = new CDInventoryStackItem();
        if (selectedSkinItem != null)
        {
            RsNetFunction.CopyTo(temp, selectedSkinItem);
        }

        RsUIMode.WindowItemInfo.ShowItemInfo(temp, Ref_UIString.Btn_Item_Keep, Call_Popup_Sell_Skin, OnEdit_SkinSlotToInven);
    }

    /// <summary>
    /// Opens the sell window for one unit of the selected skin. Item id 0 is used when nothing is
    /// selected, and the call returns false when the item or its price type has no table data.
    /// </summary>
    public bool Call_Popup_Sell_Skin(long itemClientKey)
    {
        int itemID = 0;
        if (selectedSkinItem != null)
        {
            itemID = selectedSkinItem.Item_ID;
        }

        DBC_ItemData item_shop = DBC_ItemData.GetData(itemID, true);
        if (item_shop == null) return false;

        DBC_PriceType type = DBC_PriceType.GetData((int)item_shop.SellPriceType, true);
        if (type == null) return false;

        RsUIMode.WindowItemSell.ShowItemSellWindow(ShowContentsOfPopupSell, itemClientKey, itemID, 1);

        return true;
    }

    /// <summary>
    /// Confirm callback of the sell window: sells the selected skin, drops its pending log entries
    /// and resets the selection. Both popups are closed whether or not the sale happened, and it
    /// always returns true.
    /// </summary>
    private bool ShowContentsOfPopupSell(long itemClientKey)
    {
        if (OnEdit_SkinSlotToSell(itemClientKey))
        {
            if (selectedSkinItem != null)
            {
                RemoveSkins(selectedSkinItem);
            }

            initSelectArea();
        }
        RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.invenroty_popup_info, false);
        RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.invenroty_popup_sell, false);

        return true;
    }

    /// <summary>
    /// Removes both pending placement and pending removal entries for the item's zone key and id;
    /// through RemoveInvenToZoneList this also takes selectedSkinItem out of the field.
    /// </summary>
    public void RemoveSkins(CDSkinItem item)
    {
        int uniqueKey = item.Zone_UniqueKey;
        int itemID = item.Item_ID;

        // remove log
        RemoveInvenToZoneList(uniqueKey, itemID);
        RemoveZoneToInvenList(uniqueKey, itemID);
    }

    // Force Update SkinSlot
    public void initSelectArea()
    {
        CDEditMode.Get.EditField.UpdateZoneData();
        selectedArea = null;
        if (selectedSkinItem != null)
        {
            // Clear is called on the selected skin item object itself rather than just dropping
            // the reference.
            selectedSkinItem.Clear();
        }
        lastSelectedSlot = selectedSkinSlot;
        selectedSkinSlot = null;
    }

    /// <summary>
    /// Same reset as initSelectArea, but it restores the field's zone data from the original
    /// instead of committing it and does not update lastSelectedSlot.
    /// </summary>
    public void RollBackSelectArea()
    {
        CDEditMode.Get.EditField.RollBackToOriginZoneDic();
        selectedArea = null;
        if (selectedSkinItem != null)
        {
            selectedSkinItem.Clear();
        }
        selectedSkinSlot = null;
    }

    /// <summary>
    /// Linear search over the slots for the one whose area of the given kind belongs to zoneId;
    /// returns null when no slot matches.
    /// </summary>
    public RsUIRoomSkinSlot GetSkinSlot(eRsFieldAreaKind areaKind, int zoneId)
    {
        List<RsUIRoomSkinSlot> listSlots = new List<RsUIRoomSkinSlot> (areasDic_Wall.Values);
        for (int idx = 0; idx < listSlots.Count; ++idx)
        {
            if (listSlots[idx].GetArea(areaKind).MyControlZoneID == zoneId)
            {
                return listSlots[idx];
            }
        }
        return null;
    }

    /// <summary>
    /// Looks up the slot for an area by its controlling zone id in the floor or wall dictionary;
    /// any other area kind, or a missing dictionary, gives false with slot null.
    /// </summary>
    public bool GetSkinSlot(RsFieldArea area, out RsUIRoomSkinSlot slot)
    {
        slot = null;
        if (areasDic_Floor != null && area.Info.AreaKind == eRsFieldAreaKind.Floor)
        {
            return areasDic_Floor.TryGetValue(area.MyControlZoneID, out slot);
        }
        else if (areasDic_Wall != null && area.Info.AreaKind == eRsFieldAreaKind.Wall)
        {
            return areasDic_Wall.TryGetValue(area.MyControlZoneID, out slot);
        }

        return false;
    }


    /// <summary>
    /// Confirm에서 사용할 정보
    /// RsFieldSkinManager.instance.confirm - inven to zone
    /// </summary>
    // add inven is sky to zone
    public void AddInvenToZoneList(long clientKey, int uniqueKey, int itemID)
    {
        // The place type is read from item data before the checks, so an id missing from the table
        // fails here even when nothing would be logged.
        Type_ItemPlaceSkinType type = DBC_ItemData.GetData(itemID, true).PlaceSkinType;
        if (isContainItemTemps(SkinDataType.ZONEtoINVEN, uniqueKey, itemID))
        {
            RemoveZoneToInvenList(uniqueKey, itemID);
        }
        else if (!isContainItemTemps(SkinDataType.INVENtoZONE, uniqueKey, itemID))
        {
            tempInvenToZoneSkins.Add(new RsPacketInvenToZoneSkinItem(uniqueKey, itemID, clientKey, type));
        }
    }

    // add zone is sky to inven
    public void AddZoneToInvenList(long clientKey, int uniqueKey, int itemID)
    {
        if (isContainItemTemps(SkinDataType.INVENtoZONE, uniqueKey, itemID))
        {
            // RemoveInvenToZoneList also removes selectedSkinItem from the edit field, so this
            // cancellation has that side effect as well.
            RemoveInvenToZoneList(uniqueKey, itemID);
        }
        else if (!isContainItemTemps(SkinDataType.ZONEtoINVEN, uniqueKey, itemID))
        {
            Type_ItemPlaceSkinType type = DBC_ItemData.GetData(itemID, true).PlaceSkinType;
            tempZoneToInvenSkins.Add(new RsPacketZoneToInvenSkinItem(uniqueKey, itemID, clientKey, type));
        }
    }

    // add zone is sky to sell
    public void AddZoneToSellList(long clientKey, int uniqueKey, int itemID, long price)
    {
        // Despite the name, isNew becomes true when a pending inventory-to-zone entry exists for
        // this zone key and item id.
        bool isNew = false;
        for (int idx = 0; idx < tempInvenToZoneSkins.Count; ++idx)
        {
            RsPacketInvenToZoneSkinItem item = tempInvenToZoneSkins[idx];

            if (item.SkinItem_ZoneUniqueKey == uniqueKey &&
                item.Item_ID == itemID)
            {
                isNew = true;
            }
        }

        // skip isNew
        if (isNew)
        {
            AddInvenToSellList(clientKey, itemID, 1, price);
        }
        else
        {
            Type_ItemPlaceSkinType type = DBC_ItemData.GetData(itemID, true).PlaceSkinType;
            tempZoneToSellSkins.Add(new RsPacketZoneToSellSkinItem(uniqueKey, itemID, type, price));
        }

        // Add sell remove to inven log
        RemoveInvenToZoneList(uniqueKey, itemID);
    }

    /// <summary>
    /// Appends an inventory sale without checking for duplicates; each call is one sale record with
    /// its own price.
    /// </summary>
    public void AddInvenToSellList(long clientKey, int itemID, int count, long price)
    {
        tempInvenToSellSkins.Add(new RsPacketInvenToSellSkinItem(clientKey, itemID, count, price));
    }

    /// <summary>
    /// Publishes the session's pending moves: committed lists are cleared and refilled from the
    /// temp lists, then the temp lists are emptied for the next session. The committed list objects
    /// are reused, so references from the Get...List methods see the new contents.
    /// </summary>
    public void ConfirmSkinEdit()
    {
        InvenToZoneSkins.Clear();
        ZoneToInvenSkins.Clear();
        ZoneToSellSkins.Clear();
        InvenToSellSkins.Clear();

        for (int idx = 0; idx < tempInvenToZoneSkins.Count; ++idx)
        {
            InvenToZoneSkins.Add(tempInvenToZoneSkins[idx]);
        }
        for (int idx = 0; idx < tempInvenToSellSkins.Count; ++idx)
        {
            InvenToSellSkins.Add(tempInvenToSellSkins[idx]);
        }
        for (int idx = 0; idx < tempZoneToInvenSkins.Count; ++idx)
        {
            ZoneToInvenSkins.Add(tempZoneToInvenSkins[idx]);
        }
        for (int idx = 0; idx < tempZoneToSellSkins.Count; ++idx)
        {
            ZoneToSellSkins.Add(tempZoneToSellSkins[idx]);
        }

        tempInvenToZoneSkins.Clear();
        tempZoneToInvenSkins.Clear();
        tempZoneToSellSkins.Clear();
        tempInvenToSellSkins.Clear();
    }

    /// <summary>
    /// Undoes every pending move and reverts the field, selection, inventory UI and deco points.
    /// Placements return to inventory, removals and zone sales go back into their zones, and
    /// inventory sales go back to inventory. Zone entries whose zone can no longer be found by
    /// unique key are skipped.
    /// </summary>
    public void CancelSkinEdit()
    {
        // Total of all undone sale prices, taken back from the profile's gold at the end; selling
        // a zone skin for 300 and an inventory skin for 200 removes 500 gold.
        long sumMoney = 0;

        for (int idx = 0; idx < tempInvenToZoneSkins.Count; ++idx)
        {
            RsPacketInvenToZoneSkinItem skin = tempInvenToZoneSkins[idx];
            CDZone zone = CDEditMode.Get.EditField.GetZoneByUniqueKey(skin.SkinItem_ZoneUniqueKey);
            if (zone == null) continue;

            // A fresh item is built from the log entry's type, zone key and item id so the field
            // can match and remove the placed skin.
            CDSkinItem skinItem = new CDSkinItem(skin.SkinType);
            skinItem.Zone_UniqueKey = skin.SkinItem_ZoneUniqueKey;
            skinItem.Item_ID = skin.Item_ID;
            // remove 
            CDEditMode.Get.EditField.RemoveSkinItem(skinItem);
            // inven add item
            CDEditMode.Get.EditInventory.EditMode_AddItem(skinItem.ItemData, skinItem.Item_UniqueKey);

            // SkinSlot
            if (skinItem.GetItemPlaceSkinType() == Type_ItemPlaceSkinType.FLOORSKIN)
            {
                var slot = GetSkinSlot(eRsFieldAreaKind.Floor, zone.Zone_ID);
                slot.skinItem_Floor.Clear();
            }
            else // wall item
            {
                var slot = GetSkinSlot(eRsFieldAreaKind.Wall, zone.Zone_ID);
                slot.skinItem_Wall.Clear();
            }
        }

        for (int idx = 0; idx < tempZoneToInvenSkins.Count; ++idx)
        {
            RsPacketZoneToInvenSkinItem skin = tempZoneToInvenSkins[idx];
            CDZone zone = CDEditMode.Get.EditField.GetZoneByUniqueKey(skin.SkinItem_ZoneUniqueKey);
            if (zone == null) continue;

            // add skin item
            CDSkinItem skinItem = new CDSkinItem(skin.SkinType);//skin
            skinItem.Zone_UniqueKey = skin.SkinItem_ZoneUniqueKey;
            skinItem.Item_ID = skin.Item_ID;
            skinItem.Item_ClientKey = skin.ClientKey;
            CDEditMode.Get.EditField.AddSkinItem(skinItem);
            // remove inven
            CDEditMode.Get.EditInventory.EditMode_RemoveItem(skinItem.Item_ID);
            

            // SkinSlot
            if (skinItem.GetItemPlaceSkinType() == Type_ItemPlaceSkinType.FLOORSKIN)
            {
                var slot = GetSkinSlot(eRsFieldAreaKind.Floor, zone.Zone_ID);
                slot.skinItem_Floor = skinItem;
            }
            else // wall item
            {
                var slot = GetSkinSlot(eRsFieldAreaKind.Wall, zone.Zone_ID);
                slot.skinItem_Wall = skinItem;
            }
        }

        for (int idx = 0; idx < tempZoneToSellSkins.Count; ++idx)
        {
            var skin = tempZoneToSellSkins[idx];
            CDZone zone = CDEditMode.Get.EditField.GetZoneByUniqueKey(skin.SkinItem_ZoneUniqueKey);
            // A zone sale whose zone is missing is skipped before its price is added, so its gold
            // is not taken back.
            if (zone == null) continue;

            sumMoney += skin.ItemPrice;

            /* unselled zone item */
            CDSkinItem skinItem = new CDSkinItem(skin.SkinType);
            skinItem.Zone_UniqueKey = skin.SkinItem_ZoneUniqueKey;
            skinItem.Item_ID = skin.Item_ID;

            // Puts the sold skin back into its zone, since the sale never reaches the server.
            CDEditMode.Get.EditField.AddSkinItem(skinItem);

            if (skinItem.GetItemPlaceSkinType() == Type_ItemPlaceSkinType.FLOORSKIN)
            {
                var slot = GetSkinSlot(eRsFieldAreaKind.Floor, zone.Zone_ID);
                slot.skinItem_Floor = skinItem;
            }
            else // wall item
            {
                var slot = GetSkinSlot(eRsFieldAreaKind.Wall, zone.Zone_ID);
                slot.skinItem_Wall = skinItem;
            }
        }

        // Inventory sales have no zone, so every entry is restored to inventory and its price
        // always counted.
        for (int idx = 0; idx < tempInvenToSellSkins.Count; ++idx)
        {
            RsPacketInvenToSellSkinItem skin = tempInvenToSellSkins[idx];

            sumMoney += skin.ItemPrice;

            CDSkinItem skinItem = new CDSkinItem(skin.SkinType);
            skinItem.Item_ClientKey = skin.ClientKey;
            skinItem.Item_ID = skin.Item_ID;
            CDEditMode.Get.EditInventory.EditMode_AddItem(skinItem.ItemData, skinItem.Item_UniqueKey);
            
        }

        ClearTempInvenItem();
        tempInvenToZoneSkins.Clear();
        tempZoneToInvenSkins.Clear();
        tempZoneToSellSkins.Clear();
        tempInvenToSellSkins.Clear();

        RollBackSelectArea();
        RsUIMode.WindowRoomBottomEdit.UpdateInventoryUI(false);
        // Zone data is rolled back again after the inventory UI refresh.
        CDEditMode.Get.EditField.RollBackToOriginZoneDic();
        CDEditMode.Get.EditMode_CalculateDecoPoint();

        CDEditMode.Get.EditProfile.Gold -= sumMoney;
    }

    /// <summary>
    /// Drops pending placements matching the zone key and item id, then removes selectedSkinItem
    /// from the edit field whenever one is selected, whether or not an entry matched.
    /// </summary>
    public void RemoveInvenToZoneList(int uniqueKey, int itemID)
    {
        for (int idx = 0; idx < tempInvenToZoneSkins.Count; ++idx)
        {
            RsPacketInvenToZoneSkinItem item = tempInvenToZoneSkins[idx];

            if (item.SkinItem_ZoneUniqueKey == uniqueKey &&
                item.Item_ID == itemID)
            {
                tempInvenToZoneSkins.Remove(item);
            }
        }

        if (selectedSkinItem != null)
        {
            CDEditMode.Get.EditField.RemoveSkinItem(selectedSkinItem);
        }
    }

    /// <summary>
    /// Drops pending zone-to-inventory entries for the given zone key and item id without touching
    /// the field.
    /// </summary>
    public void RemoveZoneToInvenList(int uniqueKey, int itemID)
    {
        for (int idx = 0; idx < tempZoneToInvenSkins.Count; ++idx)
        {
            RsPacketZoneToInvenSkinItem item = tempZoneToInvenSkins[idx];

            if (item.SkinItem_ZoneUniqueKey == uniqueKey &&
                item.Item_ID == itemID)
            {
                tempZoneToInvenSkins.Remove(item);
            }
        }
    }

    /// <summary>
    /// Drops pending zone sale entries for the given zone key and item id.
    /// </summary>
    public void RemoveZoneToSellList(int uniqueKey, int itemID)
    {
        for (int idx = 0; idx < tempZoneToSellSkins.Count; ++idx)
        {
            RsPacketZoneToSellSkinItem item = tempZoneToSellSkins[idx];

            if (item.SkinItem_ZoneUniqueKey == uniqueKey &&
                item.Item_ID == itemID)
            {
                tempZoneToSellSkins.Remove(item);
            }
        }
    }

    /// <summary>
    /// Reports whether a pending entry with this zone key and item id exists in the list chosen by
    /// type; any type other than the three handled, including inventory sales, gives false.
    /// </summary>
    public bool isContainItemTemps(SkinDataType type, int uniqueKey, int itemID)
    {
        if (type == SkinDataType.INVENtoZONE)
        {
            for (int idx = 0; idx < tempInvenToZoneSkins.Count; ++idx)
            {
                RsPacketInvenToZoneSkinItem item = tempInvenToZoneSkins[idx];
                if (item.SkinItem_ZoneUniqueKey == uniqueKey && item.Item_ID == itemID)
                {
                    return true;
                }
            }
        }
        else if (type == SkinDataType.ZONEtoINVEN)
        {
            for (int idx = 0; idx < tempZoneToInvenSkins.Count; ++idx)
            {
                RsPacketZoneToInvenSkinItem item = tempZoneToInvenSkins[idx];
                if (item.SkinItem_ZoneUniqueKey == uniqueKey && item.Item_ID == itemID)
                {
                    return true;
                }
            }
        }
        else if (type == SkinDataType.ZONEtoSELL)
        {
            for (int idx = 0; idx < tempZoneToSellSkins.Count; ++idx)
            {
                RsPacketZoneToSellSkinItem item = tempZoneToSellSkins[idx];
                if (item.SkinItem_ZoneUniqueKey == uniqueKey && item.Item_ID == itemID)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Finds the first pending placement in the zone with the given place type, returning it
    /// through cItem, or null and false when none exists.
    /// </summary>
    public bool isSameTypeItem(int uniqueKey, Type_ItemPlaceSkinType type, out RsPacketInvenToZoneSkinItem cItem)
    {
        for (int idx = 0; idx < tempInvenToZoneSkins.Count; ++idx)
        {
            RsPacketInvenToZoneSkinItem item = tempInvenToZoneSkins[idx];
            if (item.SkinItem_ZoneUniqueKey == uniqueKey && item.SkinType == type)
            {
                cItem = item;
                return true;
            }
        }

        cItem = null;
        return false;
    }

    /// <summary>
    /// Committed lists are empty until ConfirmSkinEdit has run, and are replaced on each confirm.
    /// </summary>
    public List<RsPacketInvenToZoneSkinItem> GetInvenToZoneList()
    {
        return InvenToZoneSkins;
    }

    public List<RsPacketZoneToInvenSkinItem> GetZoneToInvenList()
    {
        return ZoneToInvenSkins;
    }

    public List<RsPacketZoneToSellSkinItem> GetZoneToSellList()
    {
        return ZoneToSellSkins;
    }

    public List<RsPacketInvenToSellSkinItem> GetInvenToSellList()
    {
        return InvenToSellSkins;
    }

    /// <summary>
    /// Slot that was selected before the last initSelectArea call.
    /// </summary>
    RsUIRoomSkinSlot lastSelectedSlot = null;

    public CDInventoryItem GetTempInvenItem()
    {
        return tempInvenItem;
    }

    public void SetTempInvenItem(CDInventoryItem item)
    {
        tempInvenItem = item;
    }

    /// <summary>
    /// Releases the dragged inventory item and hides all slot indicators together, so callers get
    /// both with one call.
    /// </summary>
    public void ClearTempInvenItem()
    {
        tempInvenItem = null;
        CloseAllIndicator();
    }

}
