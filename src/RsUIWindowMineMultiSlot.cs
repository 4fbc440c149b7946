/*
 * Runs the window for a placed farm that holds several production slots, filling those slots and
 * letting dragged items be dropped on them. ShowMineMultSlot stores the placement, UpdateMineSlot
 * picks the slot count and sub-state and fills each panel's table row, then UpdateSlot lays the
 * farm's current and reserved productions into panels by registration time and opens or closes the
 * bottom selection list. OnShowAfter moves the camera through MoveObject so the placement fits the
 * slot layout. CheckCollider decides drop targets while dragging, OnFarmStatusChanged refreshes
 * animation, balloons and panels, and map taps, zooms or the close button end Farming mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZenteDex.GameData;
using ZenteDex.Network;
using ZenteDex.GameContext;
using System;

public class RsUIWindowMineMultiSlot : RsUIWindow
{
    public RsUISubState                     m_subState;
    public List<RsUIPanelMineSlot>          m_mineSlots;
    public RsObjectHandler                  m_objectHandler;
    /// <summary>
    /// Parallel to m_mineSlots: the collider at index i belongs to panel i, which CheckCollider
    /// relies on.
    /// </summary>
    public List<CircleCollider2D>           m_slotCollider2D;
    public AudioSource                      m_mineProductionSound;
    public AudioSource                      m_seaShellProductionSound;

    /// <summary>
    /// Set by ShowMineMultSlot; UpdateMineSlot and UpdateSlot use it unchecked, so it must be set
    /// before they run.
    /// </summary>
    public RsPlacementObject                m_placementObj;
    /// <summary>
    /// Yields 0 when no placement is set.
    /// </summary>
    public long                             fieldObject_uniqueKey
    {
        get
        {
            if (m_placementObj != null)
            {
                return m_placementObj.FieldObject_UniqueKey;
            }
            return 0;
        }
    }
    /// <summary>
    /// Table rows for the user's current slot configuration and the one after it, rebuilt on each
    /// UpdateMineSlot.
    /// </summary>
    DBC_FarmSlotData                        m_currFarmSlotData;
    DBC_FarmSlotData                        m_nextFarmSlotData;
    /// <summary>
    /// Number of panels in use: 0 when the user has no slot record for this object, otherwise at
    /// least 2; UpdateSlot fills this many panels.
    /// </summary>
    int                                     m_slotSize;
    /// <summary>
    /// Last slot the drag was over; CheckCollider uses it so a notice appears once on entering a
    /// slot rather than on every move over it.
    /// </summary>
    public GameObject                       m_currObject;
    /// <summary>
    /// Farm chosen by the latest CheckCollider as the target for a dragged non-farming item.
    /// </summary>
    public CDFarm                           m_useAmpouleFarm;
    
    /// <summary>
    /// Plays the production sound matching the placement's farm type and yields once; any other
    /// farm type, or a missing sound, plays nothing.
    /// </summary>
    private IEnumerator _PlayProductionEffect()
    {
        if (m_placementObj == null || m_placementObj.dbcItemData == null) { yield break; }

        if (m_placementObj.dbcItemData.FarmType == Type_FarmType.RESERVETYPE)
        {
            if (m_mineProductionSound == null) { yield break; }

            RsSoundMgr.Get.Play(m_mineProductionSound);
        }
        else if (m_placementObj.dbcItemData.FarmType == Type_FarmType.RESERVEUSEITEMTYPE)
        {
            if (m_seaShellProductionSound == null) { yield break; }

            RsSoundMgr.Get.Play(m_seaShellProductionSound);
        }

        yield return true;
    }

    public void ShowMineMultSlot(RsPlacementObject placementObject, bool isPass = false)
    {
        if (placementObject == null) { return; }

        // The placement must be stored before UpdateMineSlot and ShowWindow, since slot filling
        // and OnShowAfter's camera move both read it.
        m_placementObj = placementObject;
        UpdateMineSlot(isPass);
        ShowWindow();
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        MoveObject();
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();
    }

    protected void OnEnable()
    {
        RsInputManager.OnInputEvent += OnInputEvent;
        CameraCtrl.OnZoomEvent += OnZoomEvent;
    }

    protected void OnDisable()
    {
        RsInputManager.OnInputEvent -= OnInputEvent;
        CameraCtrl.OnZoomEvent -= OnZoomEvent;

        // A drag from the farming slot list that is still running when this window disables is
        // stopped here.
        if (RsUILayoutFarmingSlot.msDragSlot != null)
        {
            RsUIDragDropItem rsUIDragDropItem = RsUILayoutFarmingSlot.msDragSlot.gameObject.GetComponent<RsUIDragDropItem>();
            if (rsUIDragDropItem != null)
            {
                rsUIDragDropItem.StopDragging();
            }
        }
    }

    // 맵 클릭 이벤트 처리
    public void OnInputEvent(eRsInputEvent inputEvent, object obj)
    {
        // A tap on empty ground, or on anything other than a placed produce item of the
        // one-to-multi farm type, ends Farming mode; taps on such items leave it running.
        switch (inputEvent)
        {
            case eRsInputEvent.OnDown_None:
                {
                    if (RsUIMode.Current == eRsUIMode.Farming)
                    {
                        RsUIMode.End(eRsUIMode.Farming);
                    }
                }
                break;
            case eRsInputEvent.OnDown_FieldDepthChecker:
                {
                    bool isClose = true;

                    RsPlacementObject rsPlacementObject = obj as RsPlacementObject;
                    if (rsPlacementObject != null && rsPlacementObject.contextData != null)
                    {
                        DBC_ItemData itemData = rsPlacementObject.contextData.ItemData;

                        if (itemData.ItemType == Ref_ItemType.PLACEITEM)
                        {
                            if (itemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE)
                            {
                                if (itemData.FarmType == Type_FarmType.ONETOMULTITYPE)
                                {
                                    isClose = false;
                                }
                            }
                        }
                    }

                    if (isClose == true)
                    {
                        if (RsUIMode.Current == eRsUIMode.Farming)
                        {
                            RsUIMode.End(eRsUIMode.Farming);
                        }
                    }
                }
                break;
        }
    }

    public void OnZoomEvent()
    {
        // Any camera zoom ends Farming mode while it is active.
        if (RsUIMode.Current == eRsUIMode.Farming)
        {
            RsUIMode.End(eRsUIMode.Farming);
        }
    }

    /// <summary>
    /// 슬롯 정보 업데이트
    /// </summary>
    public void UpdateMineSlot(bool isPass = false)
    {
        m_currFarmSlotData              = null;
        m_nextFarmSlotData              = null;

        // The user's saved slot record for this object gives the index of the current slot row; no
        // record leaves both rows null and the count at 0.
        UserFarmSlotData userFarmSlotData = RsGlobalUserMgr.Get.MyData.Home.GetUserFarmSlotDataById(m_placementObj.FieldObject_UniqueKey);
        if (userFarmSlotData != null)
        {
            m_currFarmSlotData = DBC_FarmSlotData.GetData(userFarmSlotData.farmSlotIndex);
        }

        int slotCnt         = 0;
        if (m_currFarmSlotData != null)
        {
            // The next row by index is used only if it belongs to this item's slot family, so the
            // view includes the next, still-closed step; for example a current count of 3 with a
            // same-family next row of count 4 shows 4 panels.
            m_nextFarmSlotData  = DBC_FarmSlotData.GetData(m_currFarmSlotData.FarmSlotIndex + 1);

            if (m_nextFarmSlotData != null && m_nextFarmSlotData.FarmSlotId == m_placementObj.dbcItemData.FarmSlotId)
            {
                slotCnt         = m_nextFarmSlotData.FarmSlotCnt;
            }
            else
            {
                slotCnt         = m_currFarmSlotData.FarmSlotCnt;
            }
        }

        // A single slot uses the 2-slot layout, and counts outside 2 to 5 set no sub-state.
        if (slotCnt == 1) { slotCnt = 2; }

        m_slotSize          = slotCnt;

        switch (slotCnt)
        {
            case 1:
            case 2:
                m_subState.SetState(eRsUISubState.MineSlot_List_Show_2);
                break;
            case 3:
                m_subState.SetState(eRsUISubState.MineSlot_List_Show_3);
                break;
            case 4:
                m_subState.SetState(eRsUISubState.MineSlot_List_Show_4);
                break;
            case 5:
                m_subState.SetState(eRsUISubState.MineSlot_List_Show_5);
                break;
        }

        // Rows of this item's slot family fill the panels in table order, so m_mineSlots must have
        // at least as many entries as the family has rows.
        List<DBC_FarmSlotData> farmDatas = DBC_FarmSlotData.GetAll();

        int count = 0;

        for (int i = 0; i < farmDatas.Count; ++i)
        {
            DBC_FarmSlotData data = farmDatas[i];

            if (data != null && (data.FarmSlotId == m_placementObj.dbcItemData.FarmSlotId))
            {
                // Each row's open condition is checked for the user, and the first argument passed
                // below is false only for the panel whose position equals the current slot count:
                // with a count of 3, panel 3 gets false and every other panel true.
                bool isOpenCondition = RsGlobalUserMgr.Get.MyData.IsOpenCondition(data.SlotOpenId, data.SlotOpenValue);

                // 슬롯이 비활성화 상태이면 잠금 표시를 한다.
                m_mineSlots[count].SetMineSlot((m_currFarmSlotData != null && m_currFarmSlotData.FarmSlotCnt == count) ? false : true, isOpenCondition, data);
                count += 1;
            }
        }

        UpdateSlot(isPass);
    }

    /// <summary>
    /// 슬롯에 데이터가 있는지 없는지 파악해서 버튼에 Text를 입력한다.
    /// </summary>
    public void UpdateSlot(bool isPass = false)
    {
        // Ends true when any filled panel gets a farm whose IsAmpouleItem is false; it stays false
        // when panels are empty or hold only farms where it is true.
        bool isAmpoule = false;

        List<CDFarm> datas = new List<CDFarm>();

        // 수확되지 않은 데이터만 넣어준다.
        if (m_placementObj.contextData.CurrentFarm != null && m_placementObj.contextData.CurrentFarm.userFarmData.farmingDataId > 0)
        {
            // The current farm counts only when its production id is above 0; every reserved farm
            // is added after it.
            datas.Add(m_placementObj.contextData.CurrentFarm);
        }

        for (int i = 0; i < m_placementObj.contextData.ReservedFarmDataList.Count; ++i)
        {
            datas.Add(m_placementObj.contextData.ReservedFarmDataList[i]);
        }

        // 시간순으로 정렬을 해준다.
        datas.Sort((lhs, rhs) =>
        {
            // Ascending registration time puts the oldest production in panel 0; List.Sort is not
            // stable, so farms with equal times may swap places.
            return lhs.userFarmData.regTime.CompareTo(rhs.userFarmData.regTime);
        });

        // Panels beyond the available farms are cleared with null, and farms beyond m_slotSize are
        // not shown.
        for (int i = 0; i < m_slotSize; ++i)
        {
            if (datas.Count > i)
            {
                // 상태 변화 이벤트 어카운트
                datas[i].OnStatusChanged = OnFarmStatusChanged;

                // The status handler set just above replaces whatever handler that farm held.
                m_mineSlots[i].SetMineSlotFarmData(datas[i], m_placementObj);

                if (!datas[i].IsAmpouleItem)
                {
                    isAmpoule = true;
                }
            }
            else
            {
                m_mineSlots[i].SetMineSlotFarmData(null, m_placementObj);
            }
        }

        if (m_currFarmSlotData != null)
        {
            // When the bottom list shows farming data it opens while free slots remain and closes
            // when full: for example 3 slots holding 2 farms opens the reserve selection unless
            // the list is already shown or isPass is set, while 3 farms closes it.
            if (RsUIMode.WindowFarmingBottomList.IsShowFarmingData == true)
            {
                if (m_currFarmSlotData.FarmSlotCnt > datas.Count)
                {
                    if (RsUIMode.WindowFarmingBottomList.IsShowWindow == false && isPass == false)
                    {
                        RsUIMode.WindowFarmingBottomList.ShowReservedFarmSelect(m_placementObj, false);
                    }
                }
                else
                {
                    RsUIWindow.CloseWindow(RsUIMode.WindowFarmingBottomList);
                }
            }
            else if (isAmpoule == false)
            {
                // Otherwise, when no panel holds a farm whose IsAmpouleItem is false, the list is
                // closed if any farm exists and opened for selection when there are none.
                if (datas.Count > 0)
                {
                    RsUIWindow.CloseWindow(RsUIMode.WindowFarmingBottomList);
                }
                else
                {
                    RsUIMode.WindowFarmingBottomList.ShowReservedFarmSelect(m_placementObj, false);
                }
            }
        }
    }

    public void OnPlayNewSlotOpenEffect( int slotIndex )
    {
        // Negative indices and ones above m_slotSize are ignored.
        if ( slotIndex < 0 || slotIndex > m_slotSize )
        {
            return;
        }

        m_mineSlots[ slotIndex ].PlaySlotOpenEffect();
    }

    /// <summary>
    /// 수확을 한다.
    /// </summary>    
    public void HarvestFarmData(CDFarm harvestFarm, Vector3 worldPos)
    {
        // 수확이 가능한 상태면 수확을 요청해준다.
        if (harvestFarm != null && harvestFarm.CurrentStatus == CDFarm.eStatus.Complete)
        {
            // The drop position is passed with the placement and farm; farms not in Complete state
            // send nothing.
            RsRequest.Do_ReservedFarming_Harvest_One(m_placementObj, harvestFarm, worldPos);
        }
    }

    public bool CheckCollider(GameObject goSlot, RsUILayoutFarmingSlot.SlotData slotData)
    {
        // Called with the slot GameObject under a drag; returns true only when the dragged item
        // may be dropped there, matching the object against the colliders by index to find its
        // panel.
        if (goSlot == null || slotData == null) { return false; }

        for (int i = 0; i < m_slotCollider2D.Count; ++i)
        {
            GameObject go = m_slotCollider2D[i].gameObject;

            if (go == goSlot)
            {
                CDFarm cdFarm = m_mineSlots[i].farm;
                DBC_FarmData farmData = m_mineSlots[i].dbcFarmData;

                // 빈 슬롯일 때
                if (cdFarm == null && farmData == null)
                {
                    // 등록 HD 아이템을 드래그 중일 때
                    if (slotData.IsFarmingItem == true && m_mineSlots[i].cdMineSlot.IsOpenedSlot == true)
                    {
                        // 선행 슬롯에 등록 HD 아이템이 없을 때 표시
                        if (i - 1 >= 0 && m_mineSlots[i - 1].farm == null && m_mineSlots[i - 1].dbcFarmData == null)
                        {
                            // Comparing with m_currObject makes the notice appear once per slot
                            // entered; staying over the same slot shows nothing more.
                            if (m_currObject != go)
                            {
                                RsString.Notice(RsString.Get(Ref_MessageBox.Farm_Slot_Drag));
                            }
                            m_currObject = go;
                            return false;
                        }

                        // Slot 0 has no predecessor and skips that check. An accepted farming item
                        // is staged into the panel through SetMineSlotData and the production
                        // sound plays.
                        m_mineSlots[i].SetMineSlotData(slotData.FarmData);
                        m_currObject = go;

                        StartCoroutine(_PlayProductionEffect());

                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                // 등록 슬롯일 때
                else if (cdFarm != null)
                {
                    // A non-farming item with item data is accepted on a registered slot only
                    // while that farm's ampoule id is not above 0, and the farm is kept in
                    // m_useAmpouleFarm.
                    if (slotData.IsFarmingItem == false && slotData.ItemData != null)
                    {
                        // 사용 중인 앰풀 체크
                        if (cdFarm.AmpouleItem_ID <= 0)
                        {
                            m_useAmpouleFarm = cdFarm;
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else if (slotData.IsFarmingItem == true)
                    {
                        if (m_currObject != go)
                        {
                            RsString.Notice(RsString.Get(Ref_MessageBox.Farm_Slot_Fail));
                        }
                        m_currObject = go;
                        return false;
                    }
                }
                // 보류 슬롯일 때
                else if (farmData != null)
                {
                    // A farming item over a pending slot is refused with the same fail notice;
                    // other items there fall through to false.
                    if (slotData.IsFarmingItem == true)
                    {
                        if (m_currObject != go)
                        {
                            RsString.Notice(RsString.Get(Ref_MessageBox.Farm_Slot_Fail));
                        }
                        m_currObject = go;
                        return false;
                    }
                }

                return false;
            }
        }

        // 슬롯의 정보가 없을 때 (해당 슬롯 아이템을 움직이면 나온다.)
        m_currObject = null;
        // An object that is no slot collider clears m_currObject, so entering a slot again shows
        // its notice again.
        return false;
    }

    public void MoveObject()
    {
        if (m_objectHandler != null)
        {
            // The handler widget's corners give its size: corners 0 and 2 are opposite, so their x
            // and y differences are its width and height.
            UIWidget uiWidget = m_objectHandler.GetComponent<UIWidget>();
            Vector3[] slotMineTransCorners = uiWidget.worldCorners;
            Vector2 corners1 = new Vector2(slotMineTransCorners[0].x, slotMineTransCorners[2].y);
            Vector2 corners2 = new Vector2(slotMineTransCorners[2].x, slotMineTransCorners[0].y);
            float xLength = Math.Abs(corners2.x - corners1.x);
            float yLength = Math.Abs(corners1.y - corners2.y);

            GameObject goTarget = null;

            if (m_placementObj != null)
            {
                if (m_placementObj.CameraTargetTrans != null)
                {
                    goTarget = m_placementObj.CameraTargetTrans.gameObject;
                }
                else
                {
                    goTarget = m_placementObj.gameObject;
                }
            }

            // The placement's draw rectangle for the handler's rect kind is used, and its center
            // is turned into a world point through goTarget's transform.
            RsNGUIDrawRectInfo nguiRectInfo = (m_placementObj != null) ? m_placementObj.GetNGUIDrawRectInfo(m_objectHandler.TargetNGUIRectKind) : null;

            if (goTarget != null && nguiRectInfo != null)
            {
                float planeXLength = Math.Abs(nguiRectInfo.minPos.x - nguiRectInfo.maxPos.x);
                float planeYLength = Math.Abs(nguiRectInfo.minPos.y - nguiRectInfo.maxPos.y);

                // Scale maps handler size onto placement size: a 200-wide handler over a 100-wide
                // placement gives xScale 0.5.
                float xScale = planeXLength / xLength;
                float yScale = planeYLength / yLength;

                Vector3 trans = (nguiRectInfo.minPos + nguiRectInfo.maxPos) / 2;
                Vector3 goTransPos = new Vector3(goTarget.transform.position.x, goTarget.transform.position.y, goTarget.transform.position.z);
                trans = goTarget.transform.localToWorldMatrix.MultiplyPoint(trans);

                Vector3[] widgetTrans = this.basePanel.worldCorners;
                Vector3[] calcTrans = new Vector3[widgetTrans.Length];
                Vector3 centerCorners = (slotMineTransCorners[0] + slotMineTransCorners[1] + slotMineTransCorners[2] + slotMineTransCorners[3]) / 4;

                // Each base-panel corner is taken relative to the handler's center, scaled, given
                // the target's z and moved onto the placement center; with xScale 0.5 a corner 300
                // left of the handler center lands 150 left of it. The camera then frames these
                // corners.
                for (int i = 0; i < widgetTrans.Length; ++i)
                {
                    calcTrans[i] = widgetTrans[i] - centerCorners;
                    calcTrans[i].x = calcTrans[i].x * xScale;
                    calcTrans[i].y = calcTrans[i].y * yScale;
                    calcTrans[i].z = goTarget.transform.position.z;
                    calcTrans[i].x = calcTrans[i].x + trans.x;
                    calcTrans[i].y = calcTrans[i].y + trans.y;
                }

                CameraCtrl.instance.FocusMoveByCorners(goTarget, calcTrans);
            }
        }
    }

    public void OnButton_Close()
    {
        // Ends Farming mode the same way a tap on empty ground does.
        if (RsUIMode.Current == eRsUIMode.Farming)
        {
            RsUIMode.End(eRsUIMode.Farming);
        }
    }

    public void UpdateAmpouleState(CDFarm farm)
    {
        // Only the panel showing this exact farm instance is updated, copying the farm's
        // IsAmpouleReady state.
        for (int i = 0; i < m_mineSlots.Count; ++i)
        {
            RsUIPanelMineSlot mineSlot = m_mineSlots[i];
            if (mineSlot != null && mineSlot.farm == farm)
            {
                mineSlot.cdMineSlot.IsUsingAmpoule = farm.IsAmpouleReady;
            }
        }
    }

    private void OnFarmStatusChanged(CDFarm.eStatus prevStatus, CDFarm.eStatus currStatus)
    {
        // Runs for any farm placed in a panel by UpdateSlot, but animation and balloons follow the
        // placement's current farm status rather than the changed farm's.
        if (m_placementObj != null && m_placementObj.contextData != null && m_placementObj.contextData.CurrentFarm != null)
        {
            m_placementObj.SetAniStateByFarmingStatus(m_placementObj.contextData.CurrentFarm.CurrentStatus);

            if (RsUIPanelFieldBalloon.Get != null)
            {
                // Complete removes the ampoule balloon, while Produce1 or Produce2 adds one only
                // for an ampoule farm; after either change balloon depth is set again.
                if (m_placementObj.contextData.CurrentFarm.CurrentStatus == CDFarm.eStatus.Complete)
                {
                    RsUIPanelFieldBalloon.Get.RemoveAmpouleBalloon(m_placementObj);
                    RsFieldDepthChecker.SettingBalloonDepth("RsUIWindowMineMultiSlot.OnFarmStatusChanged");
                }
                else if (m_placementObj.contextData.CurrentFarm.CurrentStatus == CDFarm.eStatus.Produce1 || m_placementObj.contextData.CurrentFarm.CurrentStatus == CDFarm.eStatus.Produce2)
                {
                    if (m_placementObj.contextData.CurrentFarm.IsAmpouleItem)
                    {
                        RsUIPanelFieldBalloon.Get.AddAmpouleBalloon(m_placementObj, true);
                        RsFieldDepthChecker.SettingBalloonDepth("RsUIWindowMineMultiSlot.OnFarmStatusChanged");
                    }
                }
            }
        }

        // When the changed farm reaches Complete, every filled panel is refilled with its own farm
        // so all panels show current states.
        if (currStatus == CDFarm.eStatus.Complete)
        {
            if (m_mineSlots != null)
            {
                for (int i = 0; i < m_mineSlots.Count; ++i)
                {
                    if (m_mineSlots[i].farm != null)
                    {
                        m_mineSlots[i].SetMineSlotFarmData(m_mineSlots[i].farm, m_placementObj);
                    }
                }
            }
        }
    }
}
