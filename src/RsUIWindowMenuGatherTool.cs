/*
 * Shows a harvest tool icon above a finished farm and turns dragging that icon across the field
 * into harvest requests. A field tap reaches OnInputEvent, which either opens the tool through
 * ShowFarmGatherTool or closes the window; a farm whose gather type is GATHER_NONE is harvested at
 * once instead of showing the tool. A drag runs OnMenuIconDragStart, then OnMenuIconDragMove on
 * each move, which harvests hit farms sharing CurrentGatherUIGroup, then OnMenuIconDragEnd.
 * OnUpdateUI keeps the icon over the farm while no drag is held, and during a drag closes the
 * window once an open harvest batch has gone PacketSendWaitSeconds without a new hit. OnHideBefore
 * ends the harvest batch.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using System;
using ZenteDex.Network;

/// <summary>
/// 수확용 ToolWindow
/// </summary>
public class RsUIWindowMenuGatherTool : RsUIWindow
{
    //--------------------------------------------------------------------------------
    // Set Detail Variable per object
    //--------------------------------------------------------------------------------
    public UIWidget             ToolTweenGroup;
    public UISprite             ToolIcon;
    public UIRect               MenuDisplayRange; // MainCamera 화면을 벗어나지 못하도록 처리해주는 영역
    public float                MenuDisplayTargetingSpeed = 5f;
    /// <summary>
    /// Seconds a drag may go without a new harvest hit, while a harvest batch is open, before the
    /// drag is stopped and the window closed; on the Valrinor network kind ShowFarmGatherTool
    /// overwrites it from a server constant.
    /// </summary>
    public float                PacketSendWaitSeconds = 5f;
    /// <summary>
    /// Only farms whose GatherUIGroup equals this value are harvested during a drag; it is taken
    /// from the farm opened in ShowFarmGatherTool.
    /// </summary>
    protected int               CurrentGatherUIGroup; // 선택된 오브젝트의 상호작용 UI Group
    /// <summary>
    /// Max serves as the no-active-type value: it is set after an instant harvest and whenever the
    /// window hides.
    /// </summary>
    protected ZenteDex.GameData.Ref_GatherUIType CurrentGatherUIType = Ref_GatherUIType.Max; // SetActive Gather Type
    protected Vector3           TargetObjectWorldPos = new Vector3();
    protected bool              IconDraggingMode = false;
    /// <summary>
    /// Time since the last harvest request in the current drag; reset on show, on drag start and on
    /// every harvest request sent, and advanced in OnUpdateUI.
    /// </summary>
    protected float             HarvestElapsedSeconds = 0f;

    // This is WeakReference
    // Be able to  remove GC Memory from disabled gameObject..
    protected WeakReference     mWeakDragDropItem = null;
    /// <summary>
    /// Reads and writes the dragged icon through mWeakDragDropItem, so the window does not keep the
    /// drag item alive by itself; the getter yields null once the target has been collected.
    /// </summary>
    public RsUIFarmGatherDragDropItem DragDropItem
    {
        get
        {
            if (mWeakDragDropItem != null && mWeakDragDropItem.Target != null)
            {
                return mWeakDragDropItem.Target as RsUIFarmGatherDragDropItem;
            }

            return null;
        }
        set
        {
            if (value != null)
            {
                // A new WeakReference is made only when the stored target differs from the value,
                // so assigning the same item again keeps the existing wrapper.
                if (mWeakDragDropItem == null || mWeakDragDropItem.Target != value)
                {
                    mWeakDragDropItem = new WeakReference(value);
                }
                else
                {
                    RsUIFarmGatherDragDropItem dragDropItem = mWeakDragDropItem.Target as RsUIFarmGatherDragDropItem;
                    if( dragDropItem != value )
                    {
                        mWeakDragDropItem = new WeakReference(value);
                    }
                }
            }
            else
            {
                // Assigning null drops the reference entirely, which is how drag end and hide mark
                // that no drag is in progress.
                mWeakDragDropItem = null;
            }
        }
    }

    /// <summary>
    /// Called once to initialize the UI window
    /// 초기화 실행
    /// </summary>
    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();
    }

    /// <summary>
    /// 작업 시작
    /// 이벤트 연결(Listener 추가)
    /// </summary>
    protected void OnEnable()
    {
        RsInputManager.OnInputEvent += OnInputEvent;
        UICamera.onPressEvent += OnUIPress;
    }

    /// <summary>
    /// 작업 정지
    /// 이벤트 해제
    /// </summary>
    protected void OnDisable()
    {
        RsInputManager.OnInputEvent -= OnInputEvent;
        UICamera.onPressEvent -= OnUIPress;
    }

    /// <summary>
    /// 입력 이벤트 처리
    /// </summary>
    public void OnInputEvent(eRsInputEvent inputEvent, object obj)
    {
        switch (inputEvent)
        {
            // A tap that hit nothing closes the tool.
            case eRsInputEvent.OnDown_None:
                CloseWindow();
                break;
            // A tap on a field object keeps the tool open only for a placed produce item whose
            // farm has data and is Complete; any other object, including one that is not a
            // placement object, closes it.
            case eRsInputEvent.OnDown_FieldDepthChecker:
                {
                    bool isClose = true;

                    RsPlacementObject rsPlacementObject = obj as RsPlacementObject;
                    if (rsPlacementObject != null && rsPlacementObject.contextData != null)
                    {
                        DBC_ItemData data = rsPlacementObject.contextData.ItemData;
                        if (data.ItemType == Ref_ItemType.PLACEITEM && data.PlaceType == Type_ItemPlaceType.PRODUCETYPE &&
                            rsPlacementObject.contextData.CurrentFarm.FarmData != null && rsPlacementObject.contextData.CurrentFarm.CurrentStatus == CDFarm.eStatus.Complete)
                        {
                            ShowFarmGatherTool(rsPlacementObject);
                            isClose = false;
                        }
                    }

                    if (isClose == true)
                    {
                        CloseWindow();
                    }
                }
                break;
        }
    }

    /// <summary>
    /// UIPress에 대한 처리
    /// state : true = down, false = up
    /// </summary>
    public void OnUIPress(GameObject go, bool state)
    {
    }

    public void ShowFarmGatherTool(RsPlacementObject placementObject)
    {
        // On this network kind the delay comes from the server in milliseconds, so for example a
        // value of 2500 becomes a 2.5 second wait.
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            // zinny에서는 서버에서 보내오는 delay 값을 쓴다.(설정하기 쉽도록 아이템로어후에 1000으로 나눠서
            PacketSendWaitSeconds = RsServerConstants.Get.FARMING_DRAG_DELAY / 1000f;
        }

        CDFieldObject contextData = placementObject.contextData;
        // Requires a farm with a positive id in Complete state; otherwise the window is left as it
        // was.
        if (contextData.CurrentFarm != null && contextData.CurrentFarm.Farm_ID > 0 && contextData.CurrentFarm.CurrentStatus == CDFarm.eStatus.Complete)
        {
            DBC_FarmData farmData = contextData.CurrentFarm.FarmData;
            if (farmData != null)
            {
                // 즉시 수확

                if (farmData.GatherUIType == Ref_GatherUIType.GATHER_NONE)
                {
                    // The instant harvest runs as a complete one-item batch (start, add this farm,
                    // end with 0), and only when no other harvest batch is running, so a tap while
                    // a batch is open sends nothing.
                    if (RsRequest.FarmingHarvestState == RsRequest.eFarmingHarvestState.None)
                    {
                        RsRequest.Start_Farming_Harvest();
                        RsRequest.Do_Farming_Harvest_One(placementObject);
                        RsRequest.End_Farming_Harvest(0);
                    }

                    CurrentGatherUIType = Ref_GatherUIType.Max;
                }
                // 연타형
                else
                {
                    RsUtil.SetActive(ToolIcon, true);

                    // Setting icon sprite
                    string spriteName = string.Empty;
                    // The icon sprite comes from the gather UI type table; if the type has no row
                    // the sprite name stays empty.
                    DBC_GatherUIType gatherUIType = DBC_GatherUIType.GetData((int)farmData.GatherUIType);
                    if (gatherUIType != null)
                    {
                        spriteName = gatherUIType.IconSpriteName;
                    }
                    RsUtil.SetSpriteName(ToolIcon, spriteName);

                    CurrentGatherUIType = farmData.GatherUIType;
                    CurrentGatherUIGroup = farmData.GatherUIGroup;

                    ShowWindow();

                    // The farm's balloon position is remembered so OnUpdateUI can keep the tool
                    // over it as the camera moves.
                    TargetObjectWorldPos = placementObject.BalloonPosition;

                    // The field position is converted to UI space and only its x and y are used,
                    // so the widget keeps its own z depth.
                    Vector3 dstPos = RsCamera.FieldPos_To_UIPos(TargetObjectWorldPos);
                    if (ToolTweenGroup != null)
                    {
                        ToolTweenGroup.transform.position = new Vector3(dstPos.x, dstPos.y, ToolTweenGroup.transform.position.z);
                        RsUtil.SetActiveWithTweenPlayer(ToolTweenGroup.gameObject, true);

                        if( MenuDisplayRange != null )
                        {
                            Vector3[] allowBounds = MenuDisplayRange.worldCorners;
                            float minAllowBoundX = Mathf.Min(
                                allowBounds[0].x, allowBounds[1].x, allowBounds[2].x, allowBounds[3].x
                                );
                            float maxAllowBoundX = Mathf.Max(
                                allowBounds[0].x, allowBounds[1].x, allowBounds[2].x, allowBounds[3].x
                                );
                            float minAllowBoundY = Mathf.Min(
                                allowBounds[0].y, allowBounds[1].y, allowBounds[2].y, allowBounds[3].y
                                );
                            float maxAllowBoundY = Mathf.Max(
                                allowBounds[0].y, allowBounds[1].y, allowBounds[2].y, allowBounds[3].y
                                );

                            Vector3[] currentBounds = ToolTweenGroup.worldCorners;
                            float minBoundX = Mathf.Min(
                                currentBounds[0].x, currentBounds[1].x, currentBounds[2].x, currentBounds[3].x
                                );
                            float maxBoundX = Mathf.Max(
                                currentBounds[0].x, currentBounds[1].x, currentBounds[2].x, currentBounds[3].x
                                );
                            float minBoundY = Mathf.Min(
                                currentBounds[0].y, currentBounds[1].y, currentBounds[2].y, currentBounds[3].y
                                );
                            float maxBoundY = Mathf.Max(
                                currentBounds[0].y, currentBounds[1].y, currentBounds[2].y, currentBounds[3].y
                                );

                            float moveX = 0f;
                            float moveY = 0f;

                            if (minBoundX < minAllowBoundX)
                            {
                                moveX = minAllowBoundX - minBoundX;
                            }
                            else if (maxBoundX > maxAllowBoundX)
                            {
                                moveX = maxAllowBoundX - maxBoundX;
                            }

                            if (minBoundY < minAllowBoundY)
                            {
                                moveY = minAllowBoundY - minBoundY;
                            }
                            else if (maxBoundY > maxAllowBoundY)
                            {
                                moveY = maxAllowBoundY - maxBoundY;
                            }
                        }

                        // If the group has a tween player, its begin values are applied for the
                        // Enable state before activation, so the show tween starts from its first
                        // values.
                        if (RsUtil.IsHaveTweenPlayer(ToolTweenGroup.gameObject) == true)
                        {
                            RsUtil.ApplyBeginValueTweenPlayer(ToolTweenGroup.gameObject, RsUITweenAnimPlayer.eTweenSelfState.Enable);
                        }

                        RsUtil.SetActiveWithTweenPlayer(ToolTweenGroup.gameObject, true);
                    }
                }
            }
        }
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        // Each opening starts the idle timer from zero.
        HarvestElapsedSeconds = 0f;
    }

    protected override void OnHideBefore()
    {
        base.OnHideBefore();

        // With no drag in progress the icon group is hidden through its tween; during a drag the
        // drag is stopped instead and the weak reference cleared, since drag start already hid the
        // group.
        if (DragDropItem == null)
        {
            if (ToolTweenGroup != null)
            {
                RsUtil.SetActiveWithTweenPlayer(ToolTweenGroup.gameObject, false);
            }
        }
        else
        {
            DragDropItem.StopDragging();
            DragDropItem = null;
        }

        if(CameraCtrl.instance != null)
        {
            // Camera drag mode, turned on at drag start, is turned off here whichever way the
            // window was closed.
            CameraCtrl.instance.SetFarmGatherToolDragMode(false);
        }

        CurrentGatherUIType = Ref_GatherUIType.Max;

        

        // Ends any harvest batch opened by drag harvesting, with the same argument 0 the instant
        // harvest uses.
        RsRequest.End_Farming_Harvest(0);

    }

    /// <summary>
    /// 드래그를 시작할 때 ToolTip을 꺼주고, IconDraggingMode를 On 시킨다.
    /// </summary>
    public void OnMenuIconDragStart(RsUIFarmGatherDragDropItem dragDropItem)
    {
        // A non-null DragDropItem is the drag-in-progress signal for OnUpdateUI: the tool stops
        // following the farm and the idle timeout starts applying.
        DragDropItem = dragDropItem;

        IconDraggingMode = true;

        HarvestElapsedSeconds = 0f;

        if (ToolTweenGroup != null)
        {
            RsUtil.SetActiveWithTweenPlayer(ToolTweenGroup.gameObject, false);
        }

        RsUtil.SetActive(ToolIcon, false);

        if(CameraCtrl.instance != null)
        {
            CameraCtrl.instance.SetFarmGatherToolDragMode(true);
        }
    }

    /// <summary>
    /// 드래그를 종료할 때 IconDraggingMode를 Off 시킨다.
    /// </summary>
    public void OnMenuIconDragEnd()
    {
        // Clearing the item before closing makes OnHideBefore skip StopDragging, since the drag
        // has already ended.
        DragDropItem = null;

        CloseWindow();
    }
    
    /// <summary>
    /// 드래그와 겹치는 오브젝트를 감지해서 수확 이벤트를 일으킨다.
    /// </summary>
    public void OnMenuIconDragMove(Vector2 delta)
    {
        // Without an ObjectManager no balloon can be resolved to its farm, so the move is logged
        // and ignored.
        if ( ObjectManager.instance == null )
        {
            RsUtil.Fabric_Exception("RsUIWindowMenuGatherTool.OnMenuIconDragMove", "ObjectManager.instance is null");
            return;
        }

        bool isCheckedObject = false;
        // Balloons under the pointer are checked first; each FARMINGRESULT balloon is resolved to
        // its farm through its client key.
        List<RsUIFieldBalloon> datas = UICamera.RaycastHitsHaveParent<RsUIFieldBalloon>(Input.mousePosition);

        if (datas.Count > 0)
        {
            for (int i = 0; i < datas.Count; ++i)
            {
                RsUIFieldBalloon ctrl = datas[i];

                if (ctrl.CurrentKind == Ref_BalloonIconType.FARMINGRESULT)
                {
                    // Any FARMINGRESULT balloon under the pointer marks the move as handled, even
                    // when its farm is not Complete or belongs to another gather group, so the
                    // collision fallback below runs only when no such balloon is hit.
                    isCheckedObject = true;

                    RsPlacementObject placementObject = ObjectManager.instance.GetFurnitureByClientKey(ctrl.CurrentUniqueKey);

                    if (placementObject != null && placementObject.contextData != null && placementObject.contextData.CurrentFarm != null && placementObject.contextData.CurrentFarm.CurrentStatus == CDFarm.eStatus.Complete)
                    {
                        DBC_FarmData farmData = placementObject.contextData.CurrentFarm.FarmData;
                        if (farmData != null && farmData.GatherUIGroup == CurrentGatherUIGroup)
                        {
                            isCheckedObject = true;

                            // In the tutorial the harvest is done locally; otherwise a harvest
                            // batch is started, this farm is added to it, and the idle timer
                            // restarts so OnUpdateUI waits a full PacketSendWaitSeconds after the
                            // latest hit.
                            if (Constants.IsStartTutorial == true)
                            {
                                RsLocalFarming.Do_Farming_Harvest(placementObject);
                            }
                            else
                            {
                                HarvestElapsedSeconds = 0f;

                                RsRequest.Start_Farming_Harvest();
                                RsRequest.Do_Farming_Harvest_One(placementObject);
                            }

                        } // Matching gather ui group
                    } // obj != null && contextData != null && placementObject.contextData.CurrentFarm.CurrentStatus == Complete
                } // FARMINGRESULT
            } // foreach
        } // datas.Count > 0

        // [!] 표시 안되어 있는 오브젝트에 대한 처리.....
        if (isCheckedObject == false)
        {
            if (RsFarmingCollisionChecker.Get == null)
            {
                RsUtil.Fabric_Exception("RsUIWindowMenuGatherTool.OnMenuIconDragMove", "RsFarmingCollisionChecker.Get is null");
                return;
            }

            // Farms without a visible result balloon are found by moving the collision checker to
            // the dragged icon's field position and collecting objects on the flat, floor and
            // carpet furniture layers.
            RsFarmingCollisionChecker.Get.SetActive(true);
            if (DragDropItem != null)
            {
                RsFarmingCollisionChecker.Get.SetPosition(RsCamera.UIPos_To_FieldPos(DragDropItem.transform.position));
            }

            List<RsFieldObject> selectObjectList = RsFarmingCollisionChecker.Get.GetSelectObjectList(eRsRayCastKind.FarmingHarvest,
                new RsFieldDepthChecker.eLayerKind[]
                {
                    RsFieldDepthChecker.eLayerKind.Furniture_Flat, 
                    RsFieldDepthChecker.eLayerKind.Furniture_Floor, 
                    RsFieldDepthChecker.eLayerKind.Furniture_Carpets
                });

            // Every collected object must pass the farming position check; one failure is logged
            // and cancels harvesting for the whole list in this move.
            bool isCorrect = true;
            for (int i = 0; i < selectObjectList.Count; ++i)
            {
                RsPlacementObject placement = selectObjectList[i] as RsPlacementObject;
                isCorrect = ObjectManager.instance.CheckPositionCorrect(placement, RsObjectType.FARMING);
                if (isCorrect == false)
                {
                    ObjectManager.Fabric_Exception_CheckPositionCorrect("FARMING");
                    break;
                }
            }

            if (isCorrect == true)
            {
                for (int i = 0; i < selectObjectList.Count; ++i)
                {
                    OnHarvest(selectObjectList[i]);
                }
            }
        }
    }

    /// <summary>
    /// 측정된 RsFieldObject를 RsPlacementObject로 변환해서 수확을 요청한다.
    /// </summary>
    void OnHarvest(RsFieldObject depthChecker)
    {
        // Only placement objects with a farm in the current gather group are harvested, locally in
        // the tutorial and through a harvest batch otherwise.
        if (depthChecker != null)
        {
            RsPlacementObject placement = depthChecker as RsPlacementObject;

            if (placement != null && placement.contextData != null && placement.contextData.CurrentFarm != null)
            {
                DBC_FarmData farmData = placement.contextData.CurrentFarm.FarmData;
                if (farmData != null && farmData.GatherUIGroup == CurrentGatherUIGroup)
                {
                    if (Constants.IsStartTutorial == true)
                    {
                        RsLocalFarming.Do_Farming_Harvest(placement);
                    }
                    else
                    {
                        HarvestElapsedSeconds = 0f;

                        RsRequest.Start_Farming_Harvest();
                        RsRequest.Do_Farming_Harvest_One(placement);
                    }

                }
            }
        }
    }

    /// <summary>
    /// Called every frame, if the window is active.
    /// </summary>
    protected override void OnUpdateUI()
    {
        base.OnUpdateUI();

        // 드래그
        RsUIFarmGatherDragDropItem curDragDropItem = DragDropItem;
        // While no drag is in progress the tool follows the farm's balloon position each frame,
        // converting it to UI space and keeping the widget's z.
        if (curDragDropItem == null)
        {
            Vector3 dstPos = RsCamera.FieldPos_To_UIPos(TargetObjectWorldPos);
            if (ToolTweenGroup != null)
            {
                ToolTweenGroup.transform.position = new Vector3(dstPos.x, dstPos.y, ToolTweenGroup.transform.position.z);
            }
        }
        else if (
              RsRequest.FarmingHarvestState == RsRequest.eFarmingHarvestState.Start
           && Constants.IsStartTutorial == false
           && RsRequest.HarvestEntityList != null
           && RsRequest.HarvestEntityList.Count > 0
            )
        {
            // The timeout counts only during a drag while a non-tutorial harvest batch is started
            // and holds at least one entry.
            HarvestElapsedSeconds += RealTime.deltaTime;

            // Example with the default 5 seconds: if the last hit came at 10.0 s and no further
            // farm is hit, just past 15.0 s the drag is stopped and the window closed, which ends
            // the batch in OnHideBefore.
            if (HarvestElapsedSeconds > PacketSendWaitSeconds)
            {
                curDragDropItem.StopDragging();
                CloseWindow();
            }
        }
    }
}
