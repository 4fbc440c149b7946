/*
 * Handles clicks on the room edit mode buttons. Each component carries one RoomEditButtonType, and
 * OnClick first checks edit mode and tutorial state, then calls the matching action on
 * ObjectManager, RsFieldSkinManager and the bottom edit window. Confirm commits the moved object
 * or leaves skin edit, and OnCancelByType rolls back the pending skin or object edit.
 * EditModeCancel wraps that cancel with leaving edit mode, reloading the current field and an
 * optional callback. FieldObject_ClientKey carries the focused object's key from OnClick and
 * Confirm into the ItemInfo and Sell actions.
 */
using UnityEngine;

using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;



public class RsUIRoomEditHandler : MonoBehaviour
{
  //-------------------------------------------------------------------------

  [System.Serializable]
  public enum RoomEditButtonType
  {
    Confirm,
    Cancel,
    ItemInfo,
    Sell,
    Keep,
    RollBack,
    EditComplete,
    Flip,
    EDITSKIN,
    FLOORSKIN,
    WALLSKIN,
    BACKGROUNDSKIN,
    /// <summary>
    /// Confirm_CircleUI confirms from the circle UI and can copy the last food password onto an
    /// item that is being placed again.
    /// </summary>
    Confirm_CircleUI,
    FoodPassword,
  }

  //-------------------------------------------------------------------------

  public RoomEditButtonType type;

  //-------------------------------------------------------------------------

  private long FieldObject_ClientKey = 0;

  //-------------------------------------------------------------------------

  private void OnEnable()
  {
    // Each time the button is enabled during the tutorial it is disabled again; this assumes an
    // RsUIButton component on the same GameObject.
    if (Constants.IsStartTutorial)
    {
      gameObject.GetComponent<RsUIButton>().isEnabled = false;
    }
  }

  private void OnClick()
  {
    // Any exception inside the click is caught and discarded, so a failing step silently skips
    // every later step, including the tutorial reset at the end.
    try
    {
      // 터치 카운트가 1보다 클 경우 막기
      int touchCount = Input.touchCount;
      if (touchCount > 1) return;

      if (IsClickPossible() == false)
      {
        return;
      }

      // The key is read only while an object is attached; otherwise FieldObject_ClientKey keeps
      // whatever value it last held.
      if (ObjectManager.instance.attachObject != null)
      {
        FieldObject_ClientKey = RsUIMode.WindowRoomBottomEdit.FocusedFieldObjectClientKey;
      }

      switch (type)
      {
        case RoomEditButtonType.Confirm:
          // In skin edit Confirm always runs, but outside it Confirm runs only when EditAreaCtrl
          // exists and reports the placement as possible.
          if (RsFieldSkinManager.instance.isShowSkinEdit)
          {
            Confirm();

            ObjectManager.instance.tempObjectClientKey = 0;
          }
          else
          {
            if (EditAreaCtrl.instance != null && EditAreaCtrl.instance.isItemOnImpossible == false)
            {
              Confirm();
            }
          }
          break;
        case RoomEditButtonType.Confirm_CircleUI:
          if (EditAreaCtrl.instance != null && EditAreaCtrl.instance.isItemOnImpossible == false)
          {
            //비밀번호 유지 
            if (RsUIMode.WindowRoomBottomEdit.IsSettingSameFieldObject)
            {
              // When the same item is being placed again and the attached object has no password
              // yet, the last entered color and digits are copied onto it before Confirm. The
              // digits go into a new list, so this object does not share the list with
              // CDFoodPassword.
              CDFieldObject iconFieldObject = ObjectManager.instance.attachObject.contextData;
              if (iconFieldObject != null)
              {
                if (!iconFieldObject.isHavePassword)
                {
                  if (CDFoodPassword.Get.isHaveLastPassword)
                  {
                    iconFieldObject.isHavePassword = true;
                    iconFieldObject.foodPasswordColor = (int)CDFoodPassword.Get.lastPasswordColor;
                    iconFieldObject.foodPasswordList = new System.Collections.Generic.List<int>(CDFoodPassword.Get.lastPasswordNumbs);
                  }
                }
              }
            }
            Confirm();

            // The flag is read again after Confirm, and when it is false the window returns to
            // Window_Show.
            if (RsUIMode.WindowRoomBottomEdit.IsSettingSameFieldObject == false)
            {
              RsUIMode.WindowRoomBottomEdit.SetSubState(eRsUISubState.Window_Show);
            }
          }
          break;
        case RoomEditButtonType.Cancel:
          // Cancel, Keep and RollBack clear the repeat-placement flag before acting.
          RsUIMode.WindowRoomBottomEdit.IsSettingSameFieldObject = false;
          OnCancelByType();
          break;
        case RoomEditButtonType.ItemInfo:
          RsUIMode.WindowRoomBottomEdit.ShowItemInfo(FieldObject_ClientKey);
          break;
        case RoomEditButtonType.Sell:
          RsUIMode.WindowRoomBottomEdit.Call_Room_Popup_Sell(FieldObject_ClientKey);
          break;
        case RoomEditButtonType.Keep:
          RsUIMode.WindowRoomBottomEdit.IsSettingSameFieldObject = false;
          ObjectManager.instance.ItemKeep();
          break;
        case RoomEditButtonType.RollBack:
          RsUIMode.WindowRoomBottomEdit.IsSettingSameFieldObject = false;
          RsUIMode.WindowRoomBottomEdit.CallPopup_RollBack();
          break;
        case RoomEditButtonType.EditComplete:
          // 인벤토리 슬롯 수를 초과하면 전체 회수 제한
          var CurrItemCount = CDEditMode.Get.EditInventory.CurrentInventorySlotCount;
          var LimitItemCount = CDEditMode.Get.EditInventory.InventorySlotCount;
          // Example: 12 items in the edit inventory against 10 slots gives true. With collect-all
          // on, the failure message shows and the edit UI is restored instead of completing.
          var chkLimitCount  = CurrItemCount > LimitItemCount;

          if (RsUIMode.WindowRoomBottomEdit.UseCollectAll && chkLimitCount)
          {
            RsString.MsgBox(Ref_MessageBox.EditeMode_SelecetAll_Fail);
            RsUIMode.WindowRoomBottomEdit.showEditUI(true);
          }
          else
          {
          RsUIMode.WindowRoomBottomEdit.IsSettingSameFieldObject = false;
          // OnEdit_Complete runs as a coroutine on this component, so deactivating or destroying
          // this button's GameObject stops it.
          StartCoroutine(RsUIMode.WindowRoomBottomEdit.OnEdit_Complete());
          }
          break;
        case RoomEditButtonType.Flip:
          ObjectManager.instance.FlipAttatchObject();
         // After the flip, the attached object is passed on for an animation change check.
         CDRequest.Get.CheckChangeAnimObject(ObjectManager.instance.attachObject);
          break;

        case RoomEditButtonType.EDITSKIN:
          // Skin edit can be entered only while no object is attached.
          if (ObjectManager.instance.attachObject == null)
          {
            SetEditSkinMode();
          }
          break;
        case RoomEditButtonType.FoodPassword:
          {
            var fieldObject = ObjectManager.instance.attachObject.contextData;
            if (fieldObject != null)
            {
              if (fieldObject.isHavePassword == true)
              {
                // An object with a password gets a release request; one without opens the keypad
                // to set a password.
                CDFoodPassword.Get.RequestReleaseFoodPasswordFromEditMode(fieldObject);
              }
              else
              {
                RsUIMode.WindowFoodPasswordKeypad.ShowPasswordKeypadEditMode(fieldObject);
              }
            }
          }
          break;
      }

      // During the tutorial both target names are cleared after the click, so IsClickPossible no
      // longer treats this button as the target.
      if (Constants.IsStartTutorial == true)
      {
        Constants.TUTO_Target_ButtonName = string.Empty;
        RsTutorialManager.GET.Click_Target_Button_Name = string.Empty;
      }
    }
    catch (System.Exception)
    {

    }
  }

  private void OnMsgBox_SelecetAll_Fail(RsUIMessageBox msgBox, Type_MessageBoxResult result)
  {
    RsUIMode.WindowRoomBottomEdit.showEditUI(true);
  }

  /// <summary>
  /// 스킨 에디트 모드로 진입합니다.
  /// </summary>
  private void SetEditSkinMode()
  {
    // Turns on whichever notice bars exist, switches to the SkinEdit substate, refreshes the
    // inventory for skin items and shows the zone slots.
    if (RsUIMode.WindowRoomBottomEdit.NoticeBar_SkinEdit != null)
    {
      RsUIMode.WindowRoomBottomEdit.NoticeBar_SkinEdit.SelfEnable();
    }

    if (RsUIMode.WindowRoomBottomEdit.NoticeBar_BG != null)
    {
      RsUIMode.WindowRoomBottomEdit.NoticeBar_BG.SelfEnable();
    }

    RsUIMode.WindowRoomBottomEdit.SetSubState(eRsUISubState.SkinEdit);
    RsUIMode.WindowRoomBottomEdit.UpdateInventoryUIOnlySkinItem(false, Type_ItemPlaceSkinType.Max, true);

    RsFieldSkinManager.instance.CheckZoneCountAndShowSlots();
  }

  /// <summary>
  /// 사용자가 이동한 Object 위치 확정처리
  /// </summary>
  private void Confirm()
  {
    // itemID stays 0 in skin edit or when nothing is attached, which skips the repeat-placement
    // check at the end.
    int itemID = 0;

    if (RsFieldSkinManager.instance.isShowSkinEdit)
    {
      // In skin edit only the substate and view mode change; no object position is saved.
      RsUIMode.WindowRoomBottomEdit.SetSubState(eRsUISubState.Window_Show);
      RsUIWindowViewmode.Get.SetViewMode();
    }
    else if (ObjectManager.instance.attachObject != null && ObjectManager.instance.attachObject.contextData != null)
    {
      itemID = ObjectManager.instance.attachObject.contextData.Item_ID;
      FieldObject_ClientKey = ObjectManager.instance.attachObject.contextData.FieldObject_ClientKey;

      // 이동한 위치를 임시보관
      ObjectManager.instance.SaveEditPosition(false);

      // The position is saved before the move is reported, and the attached object is cleared
      // last, because the move call still reads attachObject.contextData.
      RsUIMode.WindowRoomBottomEdit.OnEdit_FieldObjectMove(
                        FieldObject_ClientKey,
                        ObjectManager.instance.attachObject.contextData
                      );

      // 현재 드래그 중인 오브젝트를 클리어
      ObjectManager.instance.ClearAttatchObject();
    }

    // The drag flags are reset on every confirm path, whether or not an object was committed.
    RsUIMode.WindowRoomBottomEdit.OnItemDrag = false;
    RsUIMode.WindowRoomBottomEdit.ItemLayoutScrollView.SetStopDrag = false;

    // With the zone edit window open, the circle UI balloon is reset (true here, false on cancel);
    // otherwise skin slots are hidden and the inventory is refreshed.
    if (RsUIMode.WindowZoneEdit.IsShowWindow)
    {
      RsUIMode.WindowZoneEdit.ResetBallonOnHideCircleUI(true);
    }
    else
    {
      RsFieldSkinManager.instance.HideAllSlots();
      RsUIMode.WindowRoomBottomEdit.UpdateInventoryUI(true);
    }

    bool isSameFieldObject = false;
    if (itemID != 0)
    {
      // When this returns true, tempObjectClientKey is kept; every other path resets it to 0.
      isSameFieldObject = RsUIMode.WindowRoomBottomEdit.OnEdit_InvenToSameFieldObject(itemID);
    }
    if (isSameFieldObject == false)
      ObjectManager.instance.tempObjectClientKey = 0;
  }

  /// <summary>
  /// Rejects clicks outside room edit mode. During the tutorial it also rejects clicks while the
  /// camera moves, and while clicks are stopped it accepts only the button whose name equals the
  /// target name.
  /// </summary>
  private bool IsClickPossible()
  {
    if (ObjectManager.instance.UseRoomEditMode == false)
      return false;

    if (Constants.IsStartTutorial && RsTutorialManager.GET != null)
    {
      if (RsTutorialManager.GET.OnCameraMoving)
      {
        return false;
      }

      // The click is reported to the tutorial before IsStopClick is read.
      RsTutorialManager.GET.CheckTutorial_ButtonClick(gameObject.name);

      if (RsTutorialManager.GET.IsStopClick)
      {
        if (Constants.TUTO_Target_ButtonName.Equals(gameObject.name))
        {

        }
        else
        {
          return false;
        }
      }
    }

    return true;
  }

  public delegate void _OnAfterCancelEditFunc();

  /// <summary>
  /// 편집모드 전체 취소
  /// </summary>
  public void EditModeCancel(_OnAfterCancelEditFunc onAfterCancelEditFunc)
  {
    // 현재 편집 모드일 때 방배치를 원래대로
    OnCancelByType();

    // 편집 모드 종료
    RsUIMode.End(eRsUIMode.RoomEdit, RsUIMode.eOption.useWindowTask);

    // 방 새로고침
    ObjectManager.instance.SettingRoom(RsGlobalUserMgr.Get.MyData.Home.CurrentField, false, false, false);

    // After the field is reloaded, edit state is completed and the slots are hidden, and the
    // callback runs last.
    ObjectManager.instance.AllEditComplete();

    RsFieldSkinManager.instance.HideAllSlots();

    if (onAfterCancelEditFunc != null)
    {
      onAfterCancelEditFunc();
    }
  }

  /// <summary>
  /// 현재 편집 상태에 따라 편집을 취소한다
  /// </summary>
  private void OnCancelByType()
  {
    // A skin edit is cancelled first, with focus cleared, and then the object edit is cancelled in
    // every case.
    if (RsFieldSkinManager.instance.isShowSkinEdit)
    {
      if (RsUIMode.WindowRoomBottomEdit.NoticeBar_Edit != null)
      {
        RsUIMode.WindowRoomBottomEdit.NoticeBar_Edit.SelfEnable();
      }

      if (RsUIMode.WindowRoomBottomEdit.NoticeBar_BG != null)
      {
        RsUIMode.WindowRoomBottomEdit.NoticeBar_BG.SelfEnable();
      }

      RsFieldSkinManager.instance.CancelSkinEdit();
      RsUIMode.WindowRoomBottomEdit.SetFocusedItemClientKey(0);
    }

    ObjectManager.instance.EditCancel();
    RsFieldSkinManager.instance.HideAllSlots();

    RsUIWindowViewmode.Get.SetViewMode();

    // With the zone edit window open, the circle UI is reset instead of returning the bottom
    // window to Window_Show.
    if (RsUIMode.WindowZoneEdit.IsShowWindow)
    {
      RsUIMode.WindowZoneEdit.ResetBallonOnHideCircleUI(false);
    }
    else
    {
      RsUIMode.WindowRoomBottomEdit.SetSubState(eRsUISubState.Window_Show);
    }
  }
}
