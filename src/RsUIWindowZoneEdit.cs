/*
 * Drives the zone-edit inventory panel in edit mode: it groups every storable field object by the
 * zone it sits in, lists the current zone's objects in either the normal or the expanded scroll
 * view, and lets the user collect them all back into the edit inventory. InitItemList fills
 * ZoneItemDic, InitZoneIdList builds the sorted list used for prev/next paging, and ShowZoneIcons
 * rebuilds the field balloons that mark each zone. UpdateInventoryOnlyZoneItem is the one place
 * that sets CurrentZoneId and redraws the panel, and most other paths end there. isExpandInven
 * picks which set of widgets, normal or _Expand, every redraw and SetEmpty touch.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameContext;
using ZenteDex.GameData;

[ContextLink(typeof(CDEditMode))]
public class RsUIWindowZoneEdit : RsUIWindow
{
    public RsUISubState Substate;
	public RsUILayoutScrollView ItemScrollView;
    public RsUILayoutScrollView ItemScrollView_Expand;

    public RsUIButton Button_CloseZoneEdit;
	public RsUIButton Button_GetAll;

    public UILabel Label_ZoneName;
    public UILabel Label_ZoneName_Expand;
    public RsUIButton Button_GetAll_Expand; 

	public GameObject Sprite_Empty;
    public GameObject Sprite_Empty_Expand;
	public UILabel Label_Empty;
    public UILabel Label_Empty_Expand;

    public UISprite Icon_ZoneIcon;
    public UISprite Icon_ZoneIcon_Expand;

    /// <summary>
    /// Zone items for the current zone, rebuilt on every UpdateInventoryOnlyZoneItem call that
    /// finds the zone in ZoneItemDic.
    /// </summary>
    protected RsUILayoutInventorySlot[] mItemSlots;

    protected RsUILayoutInventorySlot.ItemSlotData[] InventorySlotDatas;

    [NonSerialized]
    public  Dictionary<int, List<CDFieldObject>> ZoneItemDic = new Dictionary<int, List<CDFieldObject>>();

	public int CurrentZoneId = 1;

    private string CurrentZoneName = string.Empty;

    public bool isExpandInven = false;

    /// <summary>
    /// Opened zone IDs in ascending order, without duplicates, that OnClick_Prev and OnClick_Next
    /// cycle through.
    /// </summary>
    private List<int> ZoneIdList = new List<int>();

	public RsUITweenAnimPlayer EditZone_AnimPlayer = null;

	private List<RsUIZoneEditFieldBalloon> BallonList = new List<RsUIZoneEditFieldBalloon>();

	public Color SelectObjectColor;

    private bool isShowUI = true;

    [HideInInspector]
    public bool OnFinishZoneEdit = false;

    private List<RsUILayoutItem> m_ItemDatas = new List<RsUILayoutItem>();

    protected override void OnShowAfter()
    {
        base.OnShowAfter();
    }

    protected override void OnHideAfter()
    {
        // Clears the zone balloons and their selection state, then raises OnFinishZoneEdit and
        // drops the bottom edit window's ChangeZoneEdit flag.
        base.OnHideAfter();
        RsUIPanelFieldBalloon.Get.RemoveBalloon(Ref_BalloonIconType.EDITMODE_ZONE);
        ResetBallonMode();

        OnFinishZoneEdit = true;
        RsUIMode.WindowRoomBottomEdit.ChangeZoneEdit = false;
    }

    public void InitZoneObjectList()
    {
		// Resets whichever view isExpandInven selects, so a zone with no entry still starts from a
		// blank panel.
		SetEmpty();

		// Order matters: the dictionary and zone list must exist before the first zone is drawn,
		// and ShowZoneIcons must replace BallonList before any balloon is selected.
		InitItemList();
        InitZoneIdList();
        ShowZoneIcons();
        // Shows the lowest opened zone ID, or zone 1 when no zone is open.
        if (0 < ZoneIdList.Count)
        {
            UpdateInventoryOnlyZoneItem(ZoneIdList[0], false, false);
        }
        else
        {
            UpdateInventoryOnlyZoneItem(1, false, false);
        }

        // After the redraw has selected the shown zone's balloon, the balloon for zone 1 gets
        // SetStateSelect(false).
        for (int i = 0; i < BallonList.Count; i++)
        {
            RsUIZoneEditFieldBalloon balloon = BallonList[i];
            if (balloon.ZoneId == 1)
            {
                balloon.SetStateSelect(false);
                break;
            }
        }
    }

    private void InitZoneIdList()
    {
        ZoneIdList.Clear();
        for (int i = 0; i < CDEditMode.Get.EditField.ZoneList.Count; i++)
        {
            CDZone zone = CDEditMode.Get.EditField.ZoneList[i];
            // Zone 11 is always left out of paging, and AddZoneItemList leaves it out of the
            // dictionary too.
            if (zone.Zone_ID != 11)
            {
                if (zone.ZoneState == eRsZoneState.Opened && false == ZoneIdList.Contains(zone.Zone_ID))
                {
                    ZoneIdList.Add(zone.Zone_ID);
                }
            }
        }

        ZoneIdList.Sort(delegate (int left, int right) { return left.CompareTo(right); });
    }

    private void InitItemList()
    {
        ZoneItemDic.Clear();
        for (int i = 0; i < CDEditMode.Get.EditField.FieldObjectList.Count; i++)
        {
            CDFieldObject fieldObject = CDEditMode.Get.EditField.FieldObjectList[i];
            // A positive Parent_ClientKey means the object is placed on another object, so its
            // zone comes from the parent's span.
            if (0 < fieldObject.Parent_ClientKey)
            {
                AddZoneItemByParent(fieldObject);
            }
            else
            {
                AddZoneItem(fieldObject);
            }
        }
    }

    private void AddZoneItem(CDFieldObject item)
	{
	
		// When the start and end groups differ, the object straddles two zones and goes into both
		// lists. Otherwise its own Zone_UniqueKey picks one zone. A zone lookup that returns null
		// adds nothing.
		if(item.startZone_GroupID != item.endZone_GroupID)
		{
			CDZone StartZone = CDEditMode.Get.EditField.GetZoneByGroupID(item.startZone_GroupID);
			CDZone EndZone	 = CDEditMode.Get.EditField.GetZoneByGroupID(item.endZone_GroupID);

			if(StartZone != null)
			{
				AddZoneItemList(StartZone.Zone_ID, item);
			}
			if(EndZone != null)
			{
				AddZoneItemList(EndZone.Zone_ID, item);
			}
		}
		else
		{
			CDZone zone = CDEditMode.Get.EditField.GetZoneByUniqueKey(item.Zone_UniqueKey);
			if(zone != null)
			{
				AddZoneItemList(zone.Zone_ID, item);
			}
		}
	}

    private void AddZoneItemByParent(CDFieldObject item)
    {
        CDFieldObject parentFieldObject = CDEditMode.Get.EditField.GetFieldObjectByClientKey(item.Parent_ClientKey);
        if (parentFieldObject != null)
        {
            // A child inherits its parent's straddling span. If the parent sits in one group, the
            // child's own Zone_UniqueKey is used instead.
            if (parentFieldObject.startZone_GroupID != parentFieldObject.endZone_GroupID)
            {
                CDZone StartZone = CDEditMode.Get.EditField.GetZoneByGroupID(parentFieldObject.startZone_GroupID);
                CDZone EndZone = CDEditMode.Get.EditField.GetZoneByGroupID(parentFieldObject.endZone_GroupID);

                if (StartZone != null)
                {
                    AddZoneItemList(StartZone.Zone_ID, item);
                }

                if (EndZone != null)
                {
                    AddZoneItemList(EndZone.Zone_ID, item);
                }
            }
            else
            {
                CDZone zone = CDEditMode.Get.EditField.GetZoneByUniqueKey(item.Zone_UniqueKey);
                if (zone != null)
                {
                    AddZoneItemList(zone.Zone_ID, item);
                }
            }
        }
        else
        {
            // The parent can't be found, so the child is placed as a standalone object.
            AddZoneItem(item);
        }
    }

    private void AddZoneItemList(int zoneId, CDFieldObject item)
    {
        if (zoneId == 11)
        {
            return;
        }

        if (false == item.ItemData.IsStore)
        {
            return;
        }

        if(item.FarmingKind == CDFieldObject.eFarmingKind.CollectFarming)
        {
            //CollectFarming은 회수 불가능, 이미 화단 회수에서도 뺴야 하기 때문에 이쪽에서도 뺍니다
            return;
        }

        bool isAdd = false;
        DBC_ItemData data = item.ItemData;


        // Only PLACEITEM with PlaceType NONE passes, and only if it is upgradeable or not eatable.
        // For example, NONE, not upgradeable and eatable is skipped, while NONE, upgradeable and
        // eatable is added.
        if (data.ItemType == Ref_ItemType.PLACEITEM)
        {
            if (( data.PlaceType == Type_ItemPlaceType.NONE && (false == data.Upgradeable && false == data.Eatable)) )

                isAdd = true;
            else if (data.PlaceType == Type_ItemPlaceType.NONE && data.Upgradeable == true)
                isAdd = true;            
        }
        else
        {
            isAdd = false;
        }

        if (isAdd)
        {
            List<CDFieldObject> zoneList;
            bool isFind = ZoneItemDic.TryGetValue(zoneId, out zoneList);
            if (!isFind)
            {
                zoneList = new List<CDFieldObject>();
                zoneList.Add(item);
                ZoneItemDic.Add(zoneId, zoneList);
            }
            else
            {
                // Contains keeps one entry per object even when its start and end groups resolve
                // to the same zone.
                if (!zoneList.Contains(item))
                {
                    zoneList.Add(item);
                }
            }
        }
    }

    public void SetEditFieldBallonSelect(int zoneId)
    {
        for (int i = 0; i < BallonList.Count; i++)
        {
            RsUIZoneEditFieldBalloon balloon = BallonList[i];
            if (balloon.ZoneId == zoneId)
            {
                balloon.SetStateSelect(true);
                break;
            }
        }
    }

    public void ShowZoneIcons()
    {
        if (RsUIPanelFieldBalloon.Get != null)
        {
            BallonList = RsUIPanelFieldBalloon.Get.SettingZoneEditBalloon(RsFieldTileMgr.Get, CDEditMode.Get.EditField, true);
        }
    }

    /// <summary>
    /// Rebuilds the balloons from scratch. With needRefresh, Refresh reaches
    /// UpdateInventoryOnlyZoneItem with byBallonClick false, which selects the balloon itself.
    /// Otherwise only the selection is restored.
    /// </summary>
    public void ResetBallonOnHideCircleUI(bool needRefresh = false)
    {
        SetNormalMode();
        ResetBallonMode();
        ShowZoneIcons();

        if (needRefresh)
            Refresh();
        else
            SetEditFieldBallonSelect(CurrentZoneId);
    }

    public void ResetBallonMode()
    {
        for (int i = 0; i < BallonList.Count; i++)
        {
            RsUIZoneEditFieldBalloon balloon = BallonList[i];
            balloon.SetStateNormal();
        }
    }

    public void Refresh()
    {
        InitItemList();
        // saveScrollPos true keeps the list's scroll position across the rebuild.
        UpdateInventoryOnlyZoneItem(CurrentZoneId, true);
    }

    /// <summary>
    /// Nothing happens unless ItemScrollView is set. Both views are cleared, but only the one
    /// isExpandInven picks gets the zone name, the icon and the slots. byBallonClick true skips the
    /// balloon selection at the end, for callers that have already selected it.
    /// </summary>
    public void UpdateInventoryOnlyZoneItem(int zoneId = 1, bool saveScrollPos = false, bool byBallonClick = false)
    {
        if (ItemScrollView != null)
        {
            ItemScrollView.ClearLayout(false);
            ItemScrollView_Expand.ClearLayout(false);
            CurrentZoneId = zoneId;

            DBC_ZoneList zoneData = DBC_ZoneList.GetData(zoneId);
            if (zoneData != null)
            {
                CurrentZoneName = zoneData.Name;
                if (!isExpandInven)
                {
                    RsUtil.SetLabelText(Label_ZoneName, zoneData.Name);
                }
                else
                {
                    RsUtil.SetLabelText(Label_ZoneName_Expand, zoneData.Name);
                }
            }

            DBC_ZoneIconType zoneIconData = DBC_ZoneIconType.GetData(zoneId);
            if (zoneIconData != null)
            {
                if (!isExpandInven)
                {
                    RsUIAtlasManager.Get.SetSpriteInfo(Icon_ZoneIcon, zoneIconData.AtlasType, zoneIconData.IconSpriteName);
                }
                else
                {
                    RsUIAtlasManager.Get.SetSpriteInfo(Icon_ZoneIcon_Expand, zoneIconData.AtlasType, zoneIconData.IconSpriteName);
                }
            }

            List<CDFieldObject> zoneList;

            bool isFind = ZoneItemDic.TryGetValue(zoneId, out zoneList);
            if (isFind)
            {
                InventorySlotDatas = new RsUILayoutInventorySlot.ItemSlotData[zoneList.Count];

                // Lists are created holding at least one object, so this guard only matters if a
                // list became empty afterwards.
                if (InventorySlotDatas.Length < 1)
                {
                    SetEmpty();
                }
                else
                {
					bool CollectAble = false;
                    for (int i = 0; i < InventorySlotDatas.Length; i++)
                    {

                        InventorySlotDatas[i] = new RsUILayoutInventorySlot.ItemSlotData(zoneList[i], InvenType.Edit_Inven_Zone, false);

                        // Once one collectable object is found, the check stops running. The Get
                        // All button is enabled if at least one slot can be collected.
                        if (!CollectAble)
                        {
                            CollectAble = CheckCollectable(zoneList[i]);
                        }


                        
                    }

                    if (!isExpandInven)
                    {
                        Button_GetAll.isEnabled = CollectAble;
                        Sprite_Empty.SetActive(false);
                        m_ItemDatas = ItemScrollView.AutoSettingLayoutArray(saveScrollPos, InventorySlotDatas.Length, InventorySlotDatas);
                    }
                    else
                    {
                        Button_GetAll_Expand.isEnabled = CollectAble;
                        Sprite_Empty_Expand.SetActive(false);
                        m_ItemDatas = ItemScrollView_Expand.AutoSettingLayoutArray(saveScrollPos, InventorySlotDatas.Length, InventorySlotDatas);
                    }
                    RsUIPanelFieldBalloon.Get.SettingInvenFreeBalloon(true);
                }
            }
            else
            {
                SetEmpty();
            }

            if (!byBallonClick)
            {
                SetEditFieldBallonSelect(zoneId);
            }
        }
    }


    /// <summary>
    /// An object is collectable only if it is a PLACEITEM with PlaceType NONE or PRODUCETYPE, not
    /// eatable, not a LIVESTOCK make type, and has IsKeep set. Each later check can only clear the
    /// result.
    /// </summary>
    private bool CheckCollectable(CDFieldObject FieldObject)
    {
        bool result = false;

        bool IsEatable = FieldObject.ItemData.Eatable;
        Ref_ItemType ItemType = FieldObject.ItemData.ItemType;
        Type_ItemPlaceType PlaceType = FieldObject.ItemData.PlaceType;
        Type_MakeType MakeType = FieldObject.ItemData.MakeType;

        if(ItemType == Ref_ItemType.PLACEITEM)
        {
            if(PlaceType == Type_ItemPlaceType.NONE || PlaceType == Type_ItemPlaceType.PRODUCETYPE)
            {
                result = true;
            }
            else
            {
                result = false;
            } 
        }
        else
        {
            result = false;
        }

        if(IsEatable)
        {
            result = false;
        }
        if(MakeType == Type_MakeType.LIVESTOCK)
        {
            result = false;
        }

        if(FieldObject.IsKeep == false)
        {
            result = false;
        }

        return result;
    }

    private void SetEmpty()
    {
        if (!isExpandInven)
        {
            Button_GetAll.isEnabled = false;

            Sprite_Empty.SetActive(true);
            ItemScrollView.ClearLayout(false);

            RsUtil.SetLabelText(Label_Empty, RsString.Get(Ref_GameString.EditMode_NoneItem));
        }
        else
        {
            Button_GetAll_Expand.isEnabled = false;
            Sprite_Empty_Expand.SetActive(true);
            ItemScrollView_Expand.ClearLayout(false);

            RsUtil.SetLabelText(Label_Empty_Expand, RsString.Get(Ref_GameString.EditMode_NoneItem));
        }
    }

    public void SetFocusEditMode()
    {
        if (Substate != null)
        {
            Substate.SetState(eRsUISubState.FocusEdit);
        }
    }

    public void SetNormalMode()
    {
        if (Substate != null)
        {
            // Compares by state name so the window isn't switched into Window_Show again when it
            // is already there.
            if (Substate.LastSubStateName != eRsUISubState.Window_Show.ToString())
                Substate.SetState(eRsUISubState.Window_Show);
        }
    }

    public void OnClick_ExpandInven()
    {
        isExpandInven = true;

        // Redraws the same zone so the expanded widgets get the name, icon and slots.
        UpdateInventoryOnlyZoneItem(CurrentZoneId);
    }

    public void OnClick_ExpandInven_Close()
    {
        isExpandInven = false;

        UpdateInventoryOnlyZoneItem(CurrentZoneId);
    }

    public void OnClick_Prev()
    {
        if (ZoneIdList.Count == 0)
        {
            return;
        }
        ResetBallonMode();
        // An ID that isn't in the list gives IndexOf -1, which lands on the last zone. From the
        // first zone it wraps to the last.
        int lastIndex = ZoneIdList.IndexOf(CurrentZoneId);
        int newZoneId = lastIndex <= 0 ? ZoneIdList[ZoneIdList.Count - 1] : ZoneIdList[lastIndex - 1];
        UpdateInventoryOnlyZoneItem(newZoneId);
        SetFocusZone(newZoneId);
    }

    public void OnClick_Next()
    {
        ResetBallonMode();
        // From the last zone it wraps to the first. An ID that isn't in the list (-1) moves to
        // index 0.
        int lastIndex = ZoneIdList.IndexOf(CurrentZoneId);
        int newZoneId = lastIndex == ZoneIdList.Count - 1 ? ZoneIdList[0] : ZoneIdList[lastIndex + 1];
        UpdateInventoryOnlyZoneItem(newZoneId);
        SetFocusZone(newZoneId);
    }

    private void SetFocusZone(int zoneId)
    {
        RsFieldZone currentGoingThereFieldZone = null;

        // The camera moves only when a field zone exists for this ID.
        if (RsFieldTileMgr.Get.GetFieldZone(zoneId, out currentGoingThereFieldZone))
        {
            CameraCtrl.instance.FocusTarget(currentGoingThereFieldZone.transform.gameObject);
        }
    }

    public void OnClick_Exit()
    {
        ObjectManager.instance.ClearAttatchObject();
    }

    public void OnClick_GetAll()
    {
        // Asks for confirmation first, with CurrentZoneName as the message argument. Nothing is
        // collected unless the user chooses OK.
        RsString.MsgBox(Ref_MessageBox.EditeMode_SelecetAll_ASK, (msgBox, result) => {

            if (result == Type_MessageBoxResult.OK)
            {
                // Returns to the normal view before collecting, so the Refresh that follows draws
                // into the normal widgets.
                if (isExpandInven)
                {
                    isExpandInven = false;
                    Substate.SetState(eRsUISubState.Window_Show);
                }
                List<CDFieldObject> zoneList;
                bool isFind = ZoneItemDic.TryGetValue(CurrentZoneId, out zoneList);
                if (isFind)
                {
                    OnEdit_EveryFieldObjectToInven(zoneList);
                }
            }
        }, CurrentZoneName);
    }

    /// <summary>
    /// Objects that fail CheckCollectable or are null are left in place. Refresh and the success
    /// message come only when at least one object was stored.
    /// </summary>
    public void OnEdit_EveryFieldObjectToInven(List<CDFieldObject> ItemList)
    {
        bool AnyItemStored = false;

        for (int i = 0; i < ItemList.Count; i++)
        {
            CDFieldObject FieldObject = ItemList[i];

            if (FieldObject != null)
            {
                if (CheckCollectable(FieldObject))
                {
                    // The edit position is saved and revert is enabled before any field data
                    // changes, then the item goes into the edit inventory under its own unique
                    // key.
                    ObjectManager.instance.SaveEditPosition(false);

                    CDEditMode.Get.IsCanRevert = true;
                    CDEditMode.Get.EditInventory.EditMode_AddItem(FieldObject.ItemData, FieldObject.Item_UniqueKey);

                    List<CDFieldObject> childObjects = CDEditMode.Get.EditField.GetChildFieldObject(FieldObject);
                    for (int j = 0; j < childObjects.Count; j++)
                    {
                        CDFieldObject childObject = childObjects[j];
                        // Detaches each child. Its coordinates were relative to the parent and
                        // become absolute; for example, parent base (10,4) plus child offset (1,2)
                        // gives (11,6). A flipped parent toggles the child's flip.
                        childObject.Parent_ClientKey = 0;
                        childObject.Parent_UniqueKey = 0;

                        if (FieldObject.isFlip)
                        {
                            childObject.isFlip = !childObject.isFlip;
                        }
                        childObject.baseTileCoord_X = (FieldObject.baseTileCoord_X + childObject.baseTileCoord_X);
                        childObject.baseTileCoord_Y = (FieldObject.baseTileCoord_Y + childObject.baseTileCoord_Y);

                        ObjectManager.instance.ApplyContextDataByClientKey(childObject.FieldObject_ClientKey, childObject, false);
                    }                

                    // Runs as a second pass so each position check sees every sibling already
                    // moved to its absolute place.
                    for (int j = 0; j < childObjects.Count; j++)
                    {
                        CDFieldObject childObject = childObjects[j];
                        RsPlacementObject placement = ObjectManager.instance.GetFurnitureByClientKey(childObject.FieldObject_ClientKey);
                        if (placement != null)
                        {
                            if (placement.contextData != null)
                            {
                                placement.contextData.IsWrongPosition = RsFieldTileMgr.Get.CheckFieldObjectPosition(placement, false, placement);
                            }
                        }
                    }

                    // The parent is removed from field data, the deco points are recalculated, and
                    // the scene object is removed last.
                    CDEditMode.Get.EditField.RemoveFieldObject(FieldObject);
                    CDEditMode.Get.EditMode_CalculateDecoPoint();
                    ObjectManager.instance.RemoveFurniture(FieldObject.FieldObject_ClientKey, true);

                    AnyItemStored = true;
                }
            }
        }

        if (AnyItemStored)
        {
            RsUIMode.WindowRoomBottomEdit.UseCollectAll = true;
            RsString.MsgBox(Ref_MessageBox.EditeMode_SelecetAll_OK, null, CurrentZoneName);
            // Rebuilds ZoneItemDic from the field, so collected objects drop out of the list.
            Refresh();
        }
    }

    public void SetSelectZoneItemsColor(bool isSelect)
	{
		// Tints the current zone's placed objects with SelectObjectColor, or resets them to white.
		// Any exception is swallowed, so the tint is best effort.
		try
        {
            Color SelectColor = Color.white;
            if (isSelect)
            {
                SelectColor = SelectObjectColor;
            }
            else
            {
                SelectColor = Color.white;
            }

            List<CDFieldObject> zoneList;

            bool isFind = ZoneItemDic.TryGetValue(CurrentZoneId, out zoneList);
            if (isFind)
            {
                for (int i = 0; i < zoneList.Count; i++)
                {
                    CDFieldObject member = zoneList[i];

                    RsPlacementObject targetObject = ObjectManager.instance.GetFurnitureByClientKey(member.FieldObject_ClientKey);
                    if (targetObject != null)
                    {
                        targetObject.SetSpriteVisibleColor(eVisibleColor.Field, SelectColor);
                    }
                }
            }
		}
		catch (Exception)
		{
		}
	}

    public void hideEditUI()
    {
        // isShowUI makes repeated hide or show calls no-ops, so the animation runs only on a real
        // change.
        if (isShowUI)
        {
            isShowUI = false;

            if (EditZone_AnimPlayer != null)
            {
                EditZone_AnimPlayer.SelfDisable();
            }
        }
    }

    public void showEditUI()
    {
        if (isShowUI == false)
        {
            isShowUI = true;

            if (EditZone_AnimPlayer != null)
            {
                EditZone_AnimPlayer.SelfEnable();
            }
        }
        
    }

    public void OnReleaseObject(int zoneId)
    {
        ResetBallonMode();
        SetFocusEditMode();
        
        // The balloon is selected here, so the redraw below passes byBallonClick true to avoid
        // selecting it twice.
        CurrentZoneId = zoneId;
        SetEditFieldBallonSelect(zoneId);
        SetFocusZone(zoneId);
        UpdateInventoryOnlyZoneItem(zoneId, false, true);
    }
}
