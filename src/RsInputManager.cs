/*
 * Turns mouse or touch input into a per-frame touch phase and acts on it. A press ray-casts into
 * the field to pick an object and a tile. A drag past the move threshold cancels that pick and
 * pans the camera. A release lets the picked object react or walks the room character to the
 * pressed tile. Update runs a reader only while the game is playing, and both readers feed
 * EventControll, which holds the pick, tile and cancel flag from Began until the end of Ended.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class RsInputManager : MonoBehaviour
{
    public static RsInputManager instance;

    /// <summary>
    /// Drag delta from the UI camera; it is zeroed when a drag starts or ends and on every
    /// stationary frame, and Moved pans the camera by it.
    /// </summary>
    public Vector2 delta;

    /// <summary>
    /// Distance the pointer travelled since the previous frame, not since the press.
    /// </summary>
    public float movedDistance;

    public GameObject selectObject;

    public RsFieldDepthChecker selectDepthChecker;
    protected RsFieldTileInfo selectTileInfo;
    protected TileCoord selectTileCoord = new TileCoord();
    protected TileCoord selectFloorCoord = new TileCoord();
    public TileCoord lastselectTileCoord = new TileCoord();
    /// <summary>
    /// Set when a drag or a second finger drops the pick; it stops the next Ended from counting as
    /// a ground tap and is cleared at the end of Ended.
    /// </summary>
    protected bool selectDepthCheckerCanceled;

    public bool IsMovelastselectTileCoord; 

    /// <summary>
    /// Reset on each press on a Square field, then set to the first hit that is not an RsObjectChar
    /// when two or more checkers were hit.
    /// </summary>
    public RsFieldDepthChecker SquareObjectDepthChecker;

    /// <summary>
    /// Raised on press, release and drag with the picked object or null; nothing is raised while
    /// StopTouch_ByTutorial is set.
    /// </summary>
    public static event Action<eRsInputEvent, System.Object> OnInputEvent;

    public TouchPhase phase = TouchPhase.Ended;
    public bool OnTouch = false;
    public float pressTime = 0f;
    /// <summary>
    /// Per-frame threshold in screen pixels; init replaces this default with 8, so moving 10 pixels
    /// in one frame is Moved and moving 3 is Stationary.
    /// </summary>
    public float moveCheckRange = 1f;
    public string infoMsg = string.Empty;
    private bool isMobile;

    private Vector2 lastPos = Vector2.zero;
    private float touchTime;

    private Vector2 currentPos = Vector2.zero;
    private Vector2 deltaPos = Vector2.zero;

    /// <summary>
    /// 1 while one finger is handled, 2 after a multi-touch, 0 with no touches; while it is 2 the
    /// single-finger path is skipped until every finger is lifted.
    /// </summary>
    private int lastTouchCount;

    private int Layer_UI;
    private int Layer_Common;
    private int Layer_Dialog;

    private float deviceRatio = 1f;
    /// <summary>
    /// Blocks OnInputEvent broadcasts and character moves, but presses still pick objects and drags
    /// still pan.
    /// </summary>
    private bool StopTouch_ByTutorial = false;

    RsFieldDepthChecker.eLayerKind[] carpetShotRayCastKinds = new RsFieldDepthChecker.eLayerKind[] { RsFieldDepthChecker.eLayerKind.EditMode_AttachObject, RsFieldDepthChecker.eLayerKind.Furniture_Carpets };

    void Awake()
    {
        instance = this;
        init();

        UICamera.onDragStartEvent += OnDragStartUICamera;
        UICamera.onDragEvent += OnDragUICamera;
        UICamera.onDragEndEvent += OnDragEndUICamera;

        // Only Android counts as mobile; every other platform, iPhone included, reads the mouse
        // path.
        if (Application.platform == RuntimePlatform.Android)
        {
            isMobile = true;
        }
        else
        {
            isMobile = false;
        }

        // Looked up after init, which zeroes these ids.
        Layer_UI = LayerMask.NameToLayer("UI");
        Layer_Common = LayerMask.NameToLayer("UI_Common");
        Layer_Dialog = LayerMask.NameToLayer("UI_Dialog");
    }

    /// <summary>
    /// Returns tracking to the released state; it also zeroes the layer ids, which only Awake looks
    /// up again.
    /// </summary>
    public void init()
    {
        phase = TouchPhase.Ended;
        OnTouch = false;
        pressTime = 0f;

        lastPos = Vector2.zero;
        touchTime = 0f;

        currentPos = Vector2.zero;
        deltaPos = Vector2.zero;

        lastTouchCount = 0;

        Layer_UI = 0;
        Layer_Common = 0;
        Layer_Dialog = 0;

        moveCheckRange = 8f;
    }

    private void OnDragUICamera(GameObject draggedobj, Vector2 d)
    {
        delta = d;
    }

    private void OnDragStartUICamera(GameObject draggedobj)
    {
        delta = Vector2.zero;
    }

    private void OnDragEndUICamera(GameObject draggedobj)
    {
        delta = Vector2.zero;
    }

    /// <summary>
    /// Nothing selected also counts as over UI; only a selection tagged MainCamera or FLAT_TILE
    /// lets a press reach the field.
    /// </summary>
    public bool IsOverUI()
    {
        bool result = false;

        if(UICamera.selectedObject != null) result = (UICamera.selectedObject.tag == "MainCamera" || UICamera.selectedObject.tag == "FLAT_TILE") ? false : true;
        else result = true;

        return result;
    }

    public bool IsOverDialog()
    {
        if (UICamera.selectedObject != null)
        {
            return UICamera.selectedObject.layer == Layer_Dialog;
        }

        return false;
    }

    void Update()
    {
        if (RsGlobalGameStatusMgr.Get.CurrentStatusIsPlaying)
        {
            if (!isMobile)
            {
                CheckMouseInput();
            }
            else
            {
                CheckTouchInput();
            }
        }
    }

    /// <summary>
    /// Gates only the start of a press, so releases are still handled while a UI window show/hide
    /// batch runs.
    /// </summary>
    bool IsCheckInputProcess
    {
        get
        {
            if (!RsUIWindow.mUseShowHideBatchCoroutine && !RsUIWindow.mUseShowHideBatchProcessing)
                return true;
            else return false;
        }
    }

    

    /// <summary>
    /// The press frame starts a touch, each held frame classifies movement since the last frame,
    /// and the first frame without the button raises Ended once.
    /// </summary>
    private void CheckMouseInput()
    {
        if (Input.GetMouseButton(0) == true)
        {
            if (Input.GetMouseButtonDown(0) == true)
            {
                if (IsCheckInputProcess)
                {
                    phase = TouchPhase.Began;
                    OnTouch = true;

                    lastPos = Input.mousePosition;
                    movedDistance = 0f;

                    EventControll(phase, Vector2.zero);
                }
            }
            else if (Input.GetMouseButtonUp(0) == true)
            {
                phase = TouchPhase.Ended;
                EventControll(phase, Vector2.zero);

                movedDistance = 0f;
                OnTouch = false;
            }

            if (OnTouch)
            {
                // On the press frame lastPos was just set, so the distance is 0 and that frame
                // reports Stationary.
                movedDistance = Vector2.Distance(lastPos, Input.mousePosition);

                lastPos = Input.mousePosition;
                pressTime += Time.deltaTime;

                if (movedDistance > moveCheckRange)
                {
                    phase = TouchPhase.Moved;
                    // A move restarts the hold timer, so pressTime covers only the current still
                    // stretch.
                    pressTime = 0f;
                }
                else
                {
                    phase = TouchPhase.Stationary;
                    delta = Vector2.zero;
                }

                EventControll(phase, delta);
            }
        }
        else if(phase != TouchPhase.Ended)
        {
            phase = TouchPhase.Ended;
            EventControll(phase, Vector2.zero);

            OnTouch = false;
        }
    }

    /// <summary>
    /// Drops the current touch and records the live finger count; with two or more fingers down,
    /// single-finger handling stays blocked until all are lifted.
    /// </summary>
    public void ClearLastTouchCount()
    {
        OnTouch = false;
        lastTouchCount = Input.touchCount;
    }

    /// <summary>
    /// Reads the first finger through the mouse API, which Unity feeds from touches while mouse
    /// simulation is on, so the logic mirrors CheckMouseInput.
    /// </summary>
    private void CheckTouchInput()
    {
        //// 하나만 터치된 상태에서
        if (lastTouchCount < 2 && Input.touchCount == 1)
        {
            lastTouchCount = 1;
            if (Input.GetMouseButtonDown(0) == true)
            {
                if (IsCheckInputProcess)
                {
                    phase = TouchPhase.Began;
                    OnTouch = true;

                    lastPos = Input.mousePosition;
                    movedDistance = 0f;

                    EventControll(phase, Vector2.zero);
                }
            }
            else if (Input.GetMouseButtonUp(0) == true)
            {
                phase = TouchPhase.Ended;
                EventControll(phase, Vector2.zero);

                movedDistance = 0f;
                OnTouch = false;
            }

            if (OnTouch)
            {
                movedDistance = Vector2.Distance(lastPos, Input.mousePosition);

                lastPos = Input.mousePosition;
                pressTime += Time.deltaTime;

                if (movedDistance > moveCheckRange)
                {
                    phase = TouchPhase.Moved;
                    pressTime = 0f;
                }
                else
                {
                    phase = TouchPhase.Stationary;
                    delta = Vector2.zero;
                }

                EventControll(phase, delta);
            }
        }
        //// 아무것도 터치하지 않은 상태에서
        else if (Input.touchCount == 0)
        {
            lastTouchCount = 0;
            if (phase != TouchPhase.Ended)
            {
                phase = TouchPhase.Ended;
                EventControll(phase, Vector2.zero);

                OnTouch = false;
            }
            
        }
        else if (Input.touchCount > 1)
        {
            // Every frame with two or more fingers drops the pick as canceled and raises Ended;
            // the cancel flag keeps that Ended from acting as a ground tap.
            phase = TouchPhase.Ended;

            lastTouchCount = 2;
            if (selectDepthChecker != null && !Constants.IsStartTutorial)
            {
                selectDepthChecker.OnReleaseObject(true);
            }
            selectDepthChecker = null;
            selectDepthCheckerCanceled = true;
            EventControll(phase, Vector2.zero);
        }

        infoMsg = "Touch Count = " + Input.touchCount;
        infoMsg += " / Phase =" + phase;
    }

    public bool GetStopTouch()
    {
        return StopTouch_ByTutorial;
    }
    public void SetStopTouch(bool flag)
    {
        StopTouch_ByTutorial = flag;
    }

    /// <summary>
    /// Exceptions are swallowed, so a throw in Ended before its final resets leaves the pick, tile
    /// and cancel flag in place for the next press.
    /// </summary>
    private void EventControll(TouchPhase mPhase, Vector2 delta)
    {
        try
        {
            switch (mPhase)
            {
                case TouchPhase.Began:
                    if (IsOverUI())
                        selectDepthChecker = null;
                    else
                    {
                        touchTime = Time.time;

                        // Flat view shows and notifies furniture under the pointer here; the
                        // depth-checker pick below still assigns selectDepthChecker either way.
                        ShotRayCast(lastPos);

                        RsFieldDepthChecker depthChecker = null;
                        if (ObjectManager.instance != null && ObjectManager.instance.CurrentViewMode == ViewModeType.CARPET)
                        {
                            depthChecker = RsFieldDepthChecker.ShotRayCastToDepthCheker(lastPos,eRsRayCastKind.Normal, carpetShotRayCastKinds);
                        }
                        else if (ObjectManager.instance != null && ObjectManager.instance.CurFieldType == FieldType.Square)
                        {
                            SquareObjectDepthChecker = null;
                            List<RsFieldDepthChecker> depthlist = null;
                            depthlist = RsFieldDepthChecker.ShotRayCastToDepthChekerList(lastPos,eRsRayCastKind.Normal);

                            // With hits [character, table] the character is picked and the table
                            // becomes SquareObjectDepthChecker; a single hit leaves it null.
                            if (depthlist.Count > 0)
                            {
                                depthChecker = depthlist[0];
                            }
                            if (depthlist.Count > 1)
                            {
                                for (int i = 0; i < depthlist.Count; i++)
                                {
                                    RsFieldDepthChecker item = depthlist[i];
                                    if (item as RsObjectChar == null)
                                    {
                                        SquareObjectDepthChecker = item;
                                        break;
                                    }
                                }
                            }

                        }
                        else
                        {
                            depthChecker = RsFieldDepthChecker.ShotRayCastToDepthCheker(lastPos,eRsRayCastKind.Normal);
                        }

                        if (depthChecker != null)
                        {
                            if (null != OnInputEvent && false == StopTouch_ByTutorial)
                                OnInputEvent(eRsInputEvent.OnDown_FieldDepthChecker, depthChecker);

                            selectDepthChecker = depthChecker;
                            selectDepthChecker.OnDownObject();
                        }
                        else
                        {
                            selectDepthChecker = null;

                            if (null != OnInputEvent && false == StopTouch_ByTutorial)
                                OnInputEvent(eRsInputEvent.OnDown_Ground, null);
                        }

                        // 선택한 Tile 정보도 획득하는 코드
                        if (RsFieldTileMgr.Get != null)
                        {
                            // Kept for Ended, which compares this tile and floor coordinate with
                            // the release position.
                            selectTileInfo = RsFieldTileMgr.Get.GetTileInfoByScreenPos(lastPos, ref selectTileCoord, ref selectFloorCoord);
                        }
                    }
                    break;
                case TouchPhase.Moved:
                    // Drags over plain UI are ignored, but drags over dialog-layer widgets still
                    // pan.
                    if (IsOverUI() && !IsOverDialog())
                    {
                        break;
                    }
                    else
                    {
                        touchTime = Time.time;

                        // A drag turns the press into a pan: the pick is released as canceled and
                        // flagged. While Constants.IsStartTutorial is set the object is not
                        // released and the flag stays clear, though the pick is still dropped.
                        if (selectDepthChecker != null == true && !Constants.IsStartTutorial)
                        {
                            selectDepthChecker.OnReleaseObject(true);
                            selectDepthCheckerCanceled = true;
                        }

                        selectDepthChecker = null;

                        if (CameraCtrl.instance != null)
                        {
                            CameraCtrl.instance.OnDragCamera(delta);
                        }

                        if (null != OnInputEvent && false == StopTouch_ByTutorial)
                            OnInputEvent(eRsInputEvent.OnDragMove, null);

                        if (ObjectManager.instance != null && ObjectManager.instance.CurFieldType == FieldType.Square)
                        {
                            RsSquareMgr.Get.OnDrag();
                        }
                    }

                    break;
                case TouchPhase.Stationary:
                    break;
                case TouchPhase.Ended:

                    touchTime = 0f;
                    pressTime = 0f;

                    bool isInteractionObject = false;
                    IsMovelastselectTileCoord = false;

                    if (selectDepthChecker != null == true)
                    {
                        lastselectTileCoord = selectTileCoord;

                        if (selectTileInfo != null)
                        {
                            IsMovelastselectTileCoord = selectTileInfo.IsWalkable(eRsWalkableKind.CharObject);
                        }

                        if (null != OnInputEvent && false == StopTouch_ByTutorial)
                            OnInputEvent(eRsInputEvent.OnDownUp_FieldDepthChecker, selectDepthChecker);

                        // Reports whether the object took the interaction; if it did, the ground
                        // tap below is skipped.
                        isInteractionObject = selectDepthChecker.OnReleaseObject(false);
                    }

					if(!isInteractionObject && selectTileInfo != null && !selectDepthCheckerCanceled)
					{
                        if (null != OnInputEvent && false == StopTouch_ByTutorial)
                            OnInputEvent(eRsInputEvent.OnDownUp_Ground, null);

						if(ObjectManager.instance != null && !ObjectManager.instance.isEditMode)
						{
							TileCoord buttonClickTileCoord = new TileCoord();
							TileCoord floorClickTilorCoord = new TileCoord();

							// Looked up again at the last pointer position; the character moves
							// only if press and release hit the same tile info and floor
							// coordinate, so sliding slowly onto another tile does nothing.
							RsFieldTileInfo clickedTileInfo = RsFieldTileMgr.Get.GetTileInfoByScreenPos(lastPos, ref buttonClickTileCoord, ref floorClickTilorCoord);

							if(clickedTileInfo != null && selectTileInfo == clickedTileInfo && floorClickTilorCoord.Equals(selectFloorCoord))
							{
								RsObjectHandler charHandler = RsObjectHandler.UniqueRoomCharHandler;

								if(charHandler != null && false == StopTouch_ByTutorial)
								{
									// 캐릭터 이동처리
                                    RsObjectHandler.eMoveResult moveResult = charHandler.Move(selectFloorCoord);

                                    if(ObjectManager.instance != null && ObjectManager.instance.isFriendHome)
                                    {
                                        RsObjectHandler friendHandler = RsObjectHandler.UniqueRoomFriendHandler;

                                        // In a friend's home, a path move sends the friend to a
                                        // walkable tile near the target, searched from the
                                        // friend's own coordinate.
                                        if (friendHandler != null && friendHandler.CharObj != null && (moveResult & RsObjectHandler.eMoveResult.MoveByPath) == RsObjectHandler.eMoveResult.MoveByPath)
                                        {
                                            TileCoord movableTileCoord;
                                            if (RsFieldTileMgr.Get.GetNearWalkableTileCoord(eRsWalkableKind.CharObject, selectFloorCoord, friendHandler.CharObj.MyCoord, 3, 30, out movableTileCoord, 0))
                                            {
                                                friendHandler.Move(movableTileCoord, null, 1f);
                                            }
                                        }
                                    }
                                    else if ((moveResult & RsObjectHandler.eMoveResult.MoveByPath) == RsObjectHandler.eMoveResult.MoveByPath
                                        && RsNPCManager.Get != null && RsNPCManager.Get.SpawnedSummonNPCList.Count > 0)
                                    {
                                        RsNPCManager.Get.SetFollowSummonNPC(selectFloorCoord);
                                    }
                                }
							}
						}
					}

					// 타일을 클릭하여 캐릭터가 이동할 수 있도록 했음을 표시 (상호작용되지 않은 지면 입력을 체크하여 보여줌)
					if ( selectTileInfo == null && null == selectDepthChecker && !selectDepthCheckerCanceled && isInteractionObject == false && IsOverUI() == false && null != ObjectManager.instance && false == ObjectManager.instance.isEditMode )
					{
						TileCoord newTileCoord = RsFieldTileMgr.Get.GetTileCoordByScreenPos(lastPos);
						Vector3 newWorldPos = RsFieldTileMgr.Get.GetWorldPosByTileCoord(newTileCoord, eRsFieldZValue.Object);


						RsIndicatorCharMoveMgr.Get.Show(newWorldPos, false);
					}

					// Cleared so the next Began starts with no pick, tile or cancel flag.
					selectTileInfo = null;
                    selectDepthChecker = null;
                    selectDepthCheckerCanceled = false;
                    break;
            }
        }
        catch (Exception)
        {

        }
    }

    private RsPlacementObject lastSelectObject;
    /// <summary>
    /// Flat view only: a 2D ray picks furniture through its flat tile. lastSelectObject persists
    /// between presses, so the previous furniture returns to flat mode before another is shown
    /// normally; any other hit reverts it, and a miss changes nothing.
    /// </summary>
    private void ShotRayCast(Vector3 pos)
    {
        if (ObjectManager.instance.CurrentViewMode == ViewModeType.FLAT)
        {
            Ray ray = Camera.main.ScreenPointToRay(pos);
            RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 100000000f);
            if (hit)
            {
                selectObject = hit.collider.gameObject;

                if (selectObject.transform.tag == "FLAT_TILE")
                {
                    if (ObjectManager.instance.attachObject == null)
                    {
                        if (lastSelectObject != null)
                        {
                            lastSelectObject.SetFlatMode();
                        }

                        FlatTileCtrl tileCtrl = selectObject.GetComponent<FlatTileCtrl>();
                        lastSelectObject = tileCtrl.furniture;

                        lastSelectObject.SetNormalMode();
                        selectDepthChecker = lastSelectObject;

                        lastSelectObject.isSelectFromFlatTile = true;

                        selectDepthChecker.OnDownObject();
                    }
                }
                else
                {
                    if (lastSelectObject != null)
                    {
                        lastSelectObject.SetFlatMode();
                    }

                    lastSelectObject = null;
                    selectDepthChecker = null;
                }
            }
        }
        else
        {
            return;
        }
    }

    public RsFieldTileInfo GetSelectTileInfo()
    {
        return selectTileInfo;
    }
}
