/*
 * Drives a 2D tk2d camera for a tile field. It handles drag panning with momentum, pinch and wheel
 * zoom with an overshoot buffer that eases back, clamping to a scroll area, following a dragged
 * object or the pointer, and automatic zoom onto a tile area or a set of corners. It also handles
 * skin-edit and capture zoom presets and a snapshot and restore around app pause. Update runs a
 * fixed order each frame: momentum, pinch, object follow and target follow, then at most one of
 * the timed zoom modes, picked by flag priority. The tk2d ZoomFactor and the origin snapshot
 * fields are shared state. Auto zoom, corner focus, target follow and both rollbacks read and
 * clear that snapshot, so they interact.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class CameraCtrl : MonoBehaviour
{
    /// <summary>
    /// Static handle set in Awake. When several instances wake, the last one to run Awake is the
    /// one stored.
    /// </summary>
    public static CameraCtrl instance;
    /// <summary>
    /// Raised at the start of every OnZoom call, before any clamping. Listeners fire even when the
    /// zoom value ends up unchanged.
    /// </summary>
    public static event Action OnZoomEvent;
    public Camera MainCamera;
    public UICamera mUICamera;
    public UIRoot mUIRoot;

    // Camera의 모든 것.
    private tk2dCamera tempTk2dCamera;
    /// <summary>
    /// Fetches the tk2dCamera component on first access and caches it. Assigning a value replaces
    /// the cache, and a null cache is fetched again on the next read.
    /// </summary>
    public tk2dCamera m_tk2dCamera
    {
        get
        {
            if (tempTk2dCamera == null)
            {
                tempTk2dCamera = GetComponent<tk2dCamera>();
            }
            return tempTk2dCamera;
        }
        set
        {
            tempTk2dCamera = value;
        }
    }

    /// <summary>
    /// Assigned only in init. SetOffset, ConstrainToBounds and the rollback code dereference it, so
    /// they rely on init having run from Awake.
    /// </summary>
    private Transform m_Transform;                                                                  //Main카메라 오브젝트의 Trasform

    public float MoveSpeed = 10.0f;                                                                 //카메라 움직이는 속도 (사용자 셋팅)
    public float scrollWheelFactor = 0.25f;                                                         //마우스 휠속도에 따른 Zoom 정도.
    public UIDragObject.DragEffect dragEffect = UIDragObject.DragEffect.MomentumAndSpring;          //카메라 드래그시에 속도 관련
    public float momentumAmount = 35f;                                                              //모멘텀 정도. 사용자 인터페이스(드래그 시 카메라 속도 배수)
    /// <summary>
    /// Inverse of the tk2d ZoomFactor, recomputed by initZoomScale. A ZoomFactor of 0.5 gives 2, so
    /// a drag moves the camera twice as far in world units when zoomed out.
    /// </summary>
    public float m_ZoomScale = 1f;                                                                  //Zoom 비율
    public Vector2 m_ZoomVector = Vector2.one;                                                      //Zoom값 Vector

    /// <summary>
    /// Normal zoom range. OnZoom may push past it by ZoomBuffer, after which RollbackBuffer or
    /// UpdateRollBackZoom pull the value back inside.
    /// </summary>
    public Vector2 m_ConvertZoomFactor = Vector2.one;                                               // 주요 Zoom Factor제한.(x = 최소, y = 최대)
    public Vector2 m_ConvertZoomFactor_Skin = Vector2.one;                                          // 스킨 에디트 모드에서의 Zoom Factor제한.(x = 최소, y = 최대)
    public Vector2 m_ConvertZoomFactor_Capture = Vector2.one;                                       // 캡쳐 모드에서 의 Zoom Factor제한.(x = 최소, y = 최대)
    public int m_AdjustZoomFactorCount = 20;
    public float m_AdjustZoomFactor = 0.01f;

    public float m_ZoomSpeed = 10.0f;

    /// <summary>
    /// Reference resolution for screenComparePercent. Drag distance is divided by that ratio and
    /// zoom steps are multiplied by it.
    /// </summary>
    private float baseScreenSize_W = 800f;                                                          // 해상도 기준 세로 800
    private float baseScreenSize_H = 1280f;                                                         // 해상도 기준 가로 1280

    /// <summary>
    /// Average of the width and height ratios against the reference. A 1080x1920 screen gives (1.35
    /// + 1.5) / 2 = 1.425.
    /// </summary>
    private float screenComparePercent = 1.0f;                                                      // 현재 해상도와 기준해상도 비율 (%)

    // 카메라 바운딩 영역
    private Transform m_ScrollAreaLeftTop;                                                          // 카메라가 움직일 수 있는 범위 내에서의 왼쪽 상단좌표 Transform.
    /// <summary>
    /// The two limit transforms are filled either by RsFieldTileMgr.GetScrollLimit or by
    /// SetScrollLimitPoint. ConstrainToBounds does nothing while either one is null.
    /// </summary>
    private Transform m_ScrollAreaRightBottom;                                                      // 카메라가 움직일 수 있는 범위 내에서의 오른쪽 하단좌표 Transform.

    private SpringPosition m_SpringPosition;

    /// <summary>
    /// Threshold for the global sprite animation pause. At or below this ZoomFactor,
    /// tk2dSpriteAnimator.g_Paused is switched on; above it, the pause is switched off.
    /// </summary>
    public float m_PauseZoomFactor;
    public bool m_DisableScrollArea;
    public bool m_UseSpringDampen;
    /// <summary>
    /// Set to true here whenever the zoom is changed by OnZoom, a rollback or target follow. This
    /// class only ever sets it to true.
    /// </summary>
    public bool m_ChangeZoomFactor;

    public bool m_Modal;                                                                            // 팻업 여부

    private float limit_left;
    private float limit_right;
    private float limit_top;
    private float limit_bottom;

    //--------------------------------카메라 FollowCam-----------------------------

    public Vector3 startingPosition = new Vector3(0, 6.0f, -100f);                                  // 필드Scene 카메라 시작 위치 (유니티 에디터 상에서 수정).
    /// <summary>
    /// Copy of the inspector ZoomBuffer taken in Awake. init falls back to it when the field data
    /// supplies a zero buffer.
    /// </summary>
    private Vector2 originZoomBuffer;

    /// <summary>
    /// nowZooming marks an active wheel or pinch gesture. When the gesture ends,
    /// startRollbackBuffer is raised so Update eases the zoom back into range. lastTouchCount holds
    /// the previous frame's finger count.
    /// </summary>
    private bool nowZooming;                                                                        // 줌인 or 줌아웃 중인지
    private int lastTouchCount;
    private bool startRollbackBuffer;

    /// <summary>
    /// x is how far OnZoom may go below the minimum zoom, and y is how far it may go above the
    /// maximum.
    /// </summary>
    public Vector2 ZoomBuffer = new Vector2(0.2f, 0.5f);
    public float ZoomSpeed_Buffer_Out;                                                              // 마지막 zoom out buffer일 근접했을 때 zoom out 속도
    public float ZoomSpeed_Buffer_In;                                                               // 마지막 zoom in buffer일 근접했을 때 zoom in 속도

    private FollowCamera followCam;

    /// <summary>
    /// These percentages apply to half the screen in pixels. On a 1280-pixel-wide screen, the half
    /// width is 640. Following starts once the object is more than 448 px away in X, or beyond 60%
    /// of the half height in Y. Following stops inside 32 px.
    /// </summary>
    public int followStartRangeX = 70;                                                              // 카메라가 객체를 따라다닐 시 객체 추적 시작 범위(X축 백분율: 0~100). 
    public int followStartRangeY = 60;                                                              // 카메라가 객체를 따라다닐 시 객체 추적 시작 범위(Y축 백분율: 0~100).
    public int followStopRangePX = 5;                                                               // 카메라가 객체를 따라다닐 시 멈추는 지점(ScreenPosition 백분율: 0~100). 

    public float followSpeed = 5f;                                                                  // 카메라가 객체를 따라다닐 시 속도
    private bool isStartFollow;
    private Vector3 camPos;
    private Vector3 objPos;
    /// <summary>
    /// Computed in init from Camera.main. OnDrawGizmos also rewrites both values each time it
    /// draws.
    /// </summary>
    private float screenHalfSize_Width;                                                             // screen 절반 크기(가로)
    private float screenHalfSize_Hight;                                                             // screen 절반 크기(세로)
    public float springPower = 5f;

    //--------------------탤루팅 카메라
    private RuntimePlatform currentPlatform;
    [HideInInspector]
    public GameObject FarmnigChecker;                                                               // 농작물 도구 터치 시 타일 확인용 위치 지시 마크.

    /// <summary>
    /// OriginCamProperty is filled at the end of init. It is the fallback for RollBackCaputure and
    /// the target of RollBackZoom. LastCamProperty is filled on pause and read on resume.
    /// </summary>
    public RsCameraProperty OriginCamProperty;                                                      // Init 시 기본 세팅.      
    public RsCameraProperty LastCamProperty;                                                        // Pause 시 Rollback.

    private bool onPause;
    private bool IsFarmGatherToolDragMode;                                                          // 농작물 도구 터치 -> Drag 카메라.
    private bool IsFarmGatherToolTargetPos;                                                         // 농작물 도구 터치 뗏을 시 타일로 자동 위치.
    /// <summary>
    /// Handle of the running pointer-recentring coroutine. It is kept so
    /// ClearFarmGatherToolCameraLookPos can stop it.
    /// </summary>
    public Coroutine Co_FarmGatherToolTargetPos;

    //--------------------------------Crafting------------------------------------
    public float startingZoomFactor;

    /// <summary>
    /// When both coordinates equal (0,0), SetZoomByTargetCenter treats the area as unset and ends
    /// auto zoom.
    /// </summary>
    public TileCoord autoZoomArea_TopLeft;                                                          // 자동 줌: 타일 기준 좌상단 객체.
    public TileCoord autoZoomArea_BottomRight;                                                      // 자동 줌: 타일 기준 우하단 객체.

    public bool isStartAutoZoomIn;                                                                  // 자동 줌 시작: LayAreaItem.
    public float autoZoom_RollBackDelay = 2f;                                                       // 자동 줌: RollBack Delay.

    public float autoZoom_Speed = 1f;                                                               // 자동 줌: 속도
    public float cameraMove_Speed = 10f;                                                            // 카메라 줌 속도

    /// <summary>
    /// Snapshot of the view before an automatic zoom, focus or follow. An originZoomFactor of 0
    /// means no snapshot is held. CheckFollowTarget and UpdateRollBackZoom_Craft both test for that
    /// value.
    /// </summary>
    private float originZoomFactor;
    private float originScale;
    private Vector3 originPosition;
    private bool isRollBackCameraStarted;
    private bool isAutoZoomSnapshotTaken;

    // --------------------Focus-----------------------------------------------
    public bool isStartFocusConer;
    public float FocusSpeed = 3.5f;
    private bool OnZoomSpringMode;

    public float followFocusTargetZoomfactorMax = 1f;
    public float followTargetZoomfactorMax = 0.77f;
    private float OrignfollowTargetZoomfactorMax;
    public float followTargetSpeed = 10f;
    public float ZoomSpeed_EditSkin = 2f;

    public bool startFollowTarget;
    public GameObject followTarget;
    public Vector3 mOffset;

    //-----------------Focus-----
    private bool onTweenToTarget;

    private bool startZoomMax_EditSkin;
    /// <summary>
    /// Each flag selects one branch of the per-frame mode chain in Update.
    /// </summary>
    private bool startRollBackZoom, startRollBackZoom_Craft;
    /// <summary>
    /// Drag velocity in world units. MoveDelta adds to it, and Update decays and applies it each
    /// frame until its length drops to 0.01 or below.
    /// </summary>
    private Vector2 m_Momentum = Vector2.zero;

    /// <summary>
    /// Fixed view used by SetCameraZoomMax for capture mode. The position and zoom are applied at
    /// once.
    /// </summary>
    private Vector3 Position_Capture = new Vector3(1f, -0.5f, -100f);
    private float ZoomFactor_Capture = 0.115f;

    //---o-------screen shot-----
    private RsCameraProperty tempProp_Capture;
    private ZoomMaxType CurrentZoommaxType;

    /// <summary>
    /// Corner array supplied to FocusMoveByCorners. Elements 0 and 2 give the width, and elements 1
    /// and 3 are treated as opposite corners for the centre and the gizmo.
    /// </summary>
    private Vector3[] TargetCorners;
    private float FocusZoomfactor;

    public bool showCameraGizmo = true;
    public Color gizmoColor = Color.blue;

    /// <summary>
    /// startingZoomFactor is read before init runs, so init can fall back to the scene's own zoom
    /// when the field data has none.
    /// </summary>
    private void Awake()
    {
        instance = this;

        startingZoomFactor = m_tk2dCamera.ZoomFactor;
        originZoomBuffer = ZoomBuffer;

        init();
    }

    /// <summary>
    /// The order matters here. Position and pixel size are set first, then ZoomFactor, then
    /// initZoomScale, which derives the scale from that ZoomFactor. OriginCamProperty is recorded
    /// only after both exist.
    /// </summary>
    public void init()
    {
        onPause = false;
        m_Transform = transform;
        m_Transform.position = startingPosition;                                                    // 초기 세팅 값에 따른 position location setting.
        MainCamera = GetComponent<tk2dCamera>().GetComponent<Camera>();                             // 사용하는 메인 카메라.
        currentPlatform = Application.platform;

        UpdatePixelSize();

        // A field manager supplies zoom, limits and buffer. For each one, a zero value means unset
        // and the existing default is kept.
        if (RsFieldTileMgr.Get != null)
        {
            // Field Scene은 기본 Field Data를 받아 Setting.
            m_tk2dCamera.ZoomFactor = RsFieldTileMgr.Get.Field_Zoomfactor > 0 ? RsFieldTileMgr.Get.Field_Zoomfactor : startingZoomFactor;
            m_ConvertZoomFactor = RsFieldTileMgr.Get.Field_ZoomLimit != Vector2.zero ? RsFieldTileMgr.Get.Field_ZoomLimit : m_ConvertZoomFactor;
            ZoomBuffer = RsFieldTileMgr.Get.Field_ZoomBuffer != Vector2.zero ? RsFieldTileMgr.Get.Field_ZoomBuffer : originZoomBuffer;
        }
        else
        {
            // 인벤토리 혹은 Scene 이동.
            if (startingZoomFactor > 0)
            {
                m_tk2dCamera.ZoomFactor = startingZoomFactor;
            }
        }

        // Must follow the ZoomFactor assignment above, or m_ZoomScale would reflect the old zoom.
        initZoomScale();

        screenHalfSize_Width = Camera.main.pixelWidth * .5f;                                        // 초기 screen 절반 크기(가로)
        screenHalfSize_Hight = Camera.main.pixelHeight * .5f;                                       // 초기 screen 절반 크기(세로)
        // This snapshot is the baseline that RollBackZoom and RollBackCaputure later return to.
        OriginCamProperty = new RsCameraProperty();
        OriginCamProperty.CamPosition = this.transform.localPosition;
        OriginCamProperty.Zoomfactor = m_tk2dCamera.ZoomFactor;
        OriginCamProperty.ZoomScale = this.m_ZoomScale;
        OriginCamProperty.ZoomVector = this.m_ZoomVector;

        CheckScreenComparePercent();

        isStartAutoZoomIn = false;
        isStartFocusConer = false;
        startZoomMax_EditSkin = false;
        startRollBackZoom = false;
        startRollBackZoom_Craft = false;
        startRollbackBuffer = false;

        // The checker prefab is created once. Later init calls, such as the one after pause, reuse
        // it.
        if (FarmnigChecker == null)
        {
            FarmnigChecker = (GameObject)Instantiate(Resources.Load(Constants.PREFABS + "FarmingChecker"));
        }
        if (Application.isPlaying)
        {
            UICamera uiCamera = this.gameObject.GetComponent<UICamera>();
            if (uiCamera != null)
            {
                // NGUI sends input that hits no widget to the fallThrough object. That is how
                // OnScroll on this object receives wheel input.
                UICamera.fallThrough = uiCamera.gameObject;
            }
        }
        
    }

    // 상위 Process에서 L, M, S범위 내에서 조정 시 사용.
    public void initGridMaker()
    {
        // The grid maker is created and initialised only when no instance exists yet, so repeated
        // calls are harmless.
        if (RsRoomGridMaker.instance == null)
        {
            GameObject gridMaker = (GameObject)Instantiate(Resources.Load(Constants.PREFABS + "GridMaker"));
            gridMaker.GetComponent<RsRoomGridMaker>().init();
        }
    }

    private void initAfterPause()
    {
        // On resume, the saved pause state is restored when there is one. Otherwise the camera is
        // fully reinitialised and the grid maker is ensured.
        if (LastCamProperty != null)
        {
            this.m_Transform.position = LastCamProperty.CamPosition;
            this.m_tk2dCamera.ZoomFactor = LastCamProperty.Zoomfactor;
            this.m_ZoomScale = LastCamProperty.ZoomScale;
            this.m_ZoomVector = LastCamProperty.ZoomVector;
        }
        else
        {
            init();
            initGridMaker();
        }
    }

    /// <summary>
    /// 게임 Smart Phone App Pause 시 
    /// </summary>
    /// <param name="pauseStatus"></param>
    void OnApplicationPause(bool pauseStatus)
    {
        //Android별 느낌은 다르지만. S3 기준 앱을 background로 보낼 시 Pause상태. 다시 돌아 올시 Pause해제 2번 호출하여 Camera 잘못 세팅 됨.
        if (pauseStatus)
        {
            // Captures the world position and the full zoom state so the resume branch can put
            // them back unchanged.
            onPause = pauseStatus;

            LastCamProperty = new RsCameraProperty();
            LastCamProperty.CamPosition = this.transform.position;
            LastCamProperty.Zoomfactor = this.m_tk2dCamera.ZoomFactor;
            LastCamProperty.ZoomScale = this.m_ZoomScale;
            LastCamProperty.ZoomVector = this.m_ZoomVector;
        }
        else
        {
            onPause = pauseStatus;
            initAfterPause();
        }
    }

    public void initZoomScale()
    {
        if (m_tk2dCamera != null)
        {
            // Keeps scale and ZoomFactor inverse to each other. A ZoomFactor of 0.8 gives a scale
            // of 1.25 on both axes.
            m_ZoomScale = 1.0f / m_tk2dCamera.ZoomFactor;
            m_ZoomVector.Set(m_ZoomScale, m_ZoomScale);
        }
    }

    private void CheckScreenComparePercent()
    {
        // A 720x1280 screen gives 0.9 and 1.0, so the percent is 0.95.
        float nWScale = Camera.main.pixelWidth / baseScreenSize_W;
        float nHScale = Camera.main.pixelHeight / baseScreenSize_H;
        screenComparePercent = (nWScale + nHScale) * .5f;
    }

    private void OnEnable()
    {
        UpdatePixelSize();

        // Awake runs before OnEnable, so currentPlatform is already set. On Android, the inspector
        // speeds are overwritten each time the component is enabled.
        if (currentPlatform == RuntimePlatform.Android)
        {
            MoveSpeed = 7.5f;
            m_ZoomSpeed = 6.5f;
        }
    }



    /// <summary>
    /// 카메라 픽셀 사이즈 update함수
    /// </summary>
    public void UpdatePixelSize()
    {
        // PIXEL_SIZE is a static shared through tk2dCamera. MoveDelta uses it to turn screen
        // pixels into world units, and OnZoom uses it for Android zoom steps.
        if (m_tk2dCamera != null)
        {
            tk2dCamera.PIXEL_SIZE = m_tk2dCamera.GetSizeAtDistance(0.0f);
        }

        if (mUIRoot != null)
        {
            tk2dCamera.UI_PIXELSIZE = mUIRoot.pixelSizeAdjustment;
        }
        else
        {
            // When no UIRoot was assigned, it is taken from the global window manager, and the UI
            // camera is looked up under it.
            mUIRoot = RsUIGlobalWindowMgr.Get.gameObject.GetComponent<UIRoot>();
            tk2dCamera.UI_PIXELSIZE = mUIRoot.pixelSizeAdjustment;
            mUICamera = mUIRoot.GetComponentInChildren<UICamera>();
        }
    }

    /// <summary>
    ///  카메라의 Zoom 설정을 다시 원래 상태로 되돌림
    /// </summary>
    public void Reset()
    {
        // Restores only the cached scale values. The tk2d ZoomFactor and the camera position are
        // left as they are.
        m_ZoomScale = OriginCamProperty.ZoomScale;
        m_ZoomVector = OriginCamProperty.ZoomVector;
    }

    /// <summary>
    /// Update is called once per frame
    /// </summary>
    void Update()
    {
        // While paused, tweens are stopped every frame and no camera logic runs until resume
        // clears onPause.
        if (onPause)
        {
            iTween.Stop();
            return;
        }

        // Momentum uses NGUI's RealTime delta, while the zoom modes below use Time.deltaTime.
        var delta = RealTime.deltaTime;

        if (m_Momentum.magnitude > 0.01f)
        {
            // Hitting the bounds cancels momentum instead of letting it push further out.
            // Otherwise SpringDampen returns this frame's offset and decays the stored momentum
            // with strength 9.
            if (ConstrainToBounds(true))
            {
                m_Momentum = Vector2.zero;
            }
            else
            {
                SetOffset(NGUIMath.SpringDampen(ref m_Momentum, 9f, delta));

                if (mLastPosition != m_Transform.localPosition)
                {
                    mLastPosition = m_Transform.localPosition;
                }
            }
        }

        // Pinch runs before the follow checks, so a pinch can cancel pointer recentring first.
        CheckPinchZoom();

        CheckCameraFollowObject();
        CheckFollowTarget();

        // Only the first raised flag in this chain runs each frame. For example, auto zoom
        // suppresses a pending buffer rollback until it finishes.
        if (isStartAutoZoomIn)
        {
            SetZoomByTargetCenter(UnityEngine.Time.deltaTime, autoZoomArea_TopLeft, autoZoomArea_BottomRight);
        }
        else if (isStartFocusConer)
        {
            if (TargetCorners != null)
            {
                StartFocusMoveByCorners(Time.deltaTime, TargetCorners[1], TargetCorners[3], ref isStartFocusConer, false);
            }
        }
        else if (startZoomMax_EditSkin)
        {
            UpdateZoomMax();
        }
        else if (startRollBackZoom)
        {
            UpdateRollBackZoom();
        }
        else if (startRollBackZoom_Craft)
        {
            UpdateRollBackZoom_Craft();
        }
        else if (startRollbackBuffer)
        {
            RollbackBuffer();
        }
    }

    #region private methods
    /// <summary>
    /// Returns the delta diff between the distance of two touches.
    /// </summary>
    private float GetDeltaMagnitudeDiff(Vector2 touchZero, Vector2 touchOne, Vector2 touchZeroPrevPos, Vector2 touchOnePrevPos)
    {
        // The result is positive when the fingers move closer. A previous distance of 200 and a
        // current distance of 150 return 50, which OnZoom receives negated as a zoom-out.
        float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
        float touchDeltaMag = (touchZero - touchOne).magnitude;

        return prevTouchDeltaMag - touchDeltaMag;
    }

    /// <summary>
    /// 줌
    /// </summary>
    private void CheckPinchZoom()
    {
        // Tutorials block pinch handling entirely, including ending a gesture, so the rollback
        // flag is not raised while one runs.
        if (Constants.IsStartTutorial)
        {
            return;
        }

        // In the editor, zooming itself arrives through OnScroll. This branch only tracks when
        // wheel motion stops, so the buffer rollback can start, except while the skin edit view is
        // shown.
        if (currentPlatform == RuntimePlatform.WindowsEditor)
        {
            //MouseScroll 중일때에는 Pinch 0
            if (Input.GetAxis("Mouse ScrollWheel") == 0.0f)
            {
                if (nowZooming)
                {
                    nowZooming = false;

                    if (RsFieldSkinManager.instance == null || RsFieldSkinManager.instance.isShowSkinEdit == false)
                    {
                        startRollbackBuffer = true;
                    }
                }

            }
            else if (Input.GetAxis("Mouse ScrollWheel") != 0.0f)
            {
                nowZooming = true;
                startRollbackBuffer = false;

            }
        }
        else
        {

            // A second finger added to a one-finger drag is ignored for that first frame. From the
            // next frame lastTouchCount is 2 and pinching proceeds. Touches over UI never zoom.
            if (lastTouchCount != 1 && Input.touchCount == 2 && !RsInputManager.instance.IsOverUI())
            {
                nowZooming = true;
                startRollbackBuffer = false;
                ClearFarmGatherToolCameraLookPos();

                Touch tZero = Input.GetTouch(0);
                Touch tOne = Input.GetTouch(1);

                // Find the position in the previous frame of each touch.
                Vector2 tZeroPrevDeltaPos = tZero.deltaPosition;
                Vector2 tOnePrevDeltaPos = tOne.deltaPosition;


                Vector2 tZeroPrevPos = tZero.position - tZeroPrevDeltaPos;
                Vector2 tOnePrevPos = tOne.position - tOnePrevDeltaPos;

                // Find the magnitude of the vector (the distance) between the touches in each frame.
                float deltaMagDiff = GetDeltaMagnitudeDiff(tZero.position, tOne.position, tZeroPrevPos, tOnePrevPos);

                // Otherwise change the field of view based on the change in distance between the touches.
                if (currentPlatform == RuntimePlatform.IPhonePlayer)
                {
                    // Per-platform scaling of the raw pixel change. On Android, a change of 50
                    // becomes 5, and OnZoom then multiplies it further by PIXEL_SIZE and the speed
                    // factors.
                    deltaMagDiff *= 0.0005f;
                }
                else if (currentPlatform == RuntimePlatform.Android)
                {
                    deltaMagDiff *= 0.1f;
                }

                OnZoom(-deltaMagDiff);


            }
            else if (nowZooming)
            {
                nowZooming = false;

                if (RsFieldSkinManager.instance == null || RsFieldSkinManager.instance.isShowSkinEdit == false)
                {
                    startRollbackBuffer = true;
                }
            }

            // Updated every frame outside the editor, including frames with no touches, so the
            // one-to-two-finger check above stays current.
            lastTouchCount = Input.touchCount;
        }

    }

    void RollbackBuffer()
    {
        // Eases toward whichever limit was overshot. Starting from 0.3 with a minimum of 0.5, a
        // delta of 0.02 and a speed of 5, t is 0.1, so the next value is 0.32. The flag clears
        // once the value lies within both limits.
        if (m_tk2dCamera.ZoomFactor < m_ConvertZoomFactor.x)            //Zoom 최소(멀어짐) buffer를 넘을 시
        {
            m_tk2dCamera.ZoomFactor = Mathf.Lerp(m_tk2dCamera.ZoomFactor, m_ConvertZoomFactor.x, UnityEngine.Time.deltaTime * ZoomSpeed_Buffer_Out);

        }
        else if (m_tk2dCamera.ZoomFactor > m_ConvertZoomFactor.y)       // Zoom 최대(가까워짐) buffer를 넘을 시
        {
            m_tk2dCamera.ZoomFactor = Mathf.Lerp(m_tk2dCamera.ZoomFactor, m_ConvertZoomFactor.y, UnityEngine.Time.deltaTime * ZoomSpeed_Buffer_In);

        }
        else
        {
            startRollbackBuffer = false;
        }

    }
    #endregion

    /// <summary>
    /// When the tutorial lock is set, the drag is dropped before any state is touched.
    /// </summary>
    public void OnDragCamera(Vector2 delta)
    {
        if(Constants.TUTO_LOCK_CAMERADRAG)
        {
            return;
        }

        // A user drag cancels pointer recentring, any move tween and target following before the
        // camera moves, so none of them fights the drag.
        ClearFarmGatherToolCameraLookPos();

        if (onTweenToTarget)
        {
            iTween.Stop();
            onTweenToTarget = false;
        }

        if (startFollowTarget)
        {
            startFollowTarget = false;
            followTarget = null;
        }

        // A selected piece of furniture being dragged in edit mode takes the drag instead of the
        // camera.
        if (ObjectManager.instance.attachObject != null && ObjectManager.instance.attachObject.isClickThisItem && ObjectManager.instance.isEditMode == true && ObjectManager.instance.selectedFurniture == true)
        {
            ObjectManager.instance.OnDrag(delta);
        }
        else
        {
            MoveCamera(delta);
        }
    }

    private void MoveCamera(Vector2 delta)
    {
        MoveDelta(delta);
    }

    /// <summary>
    /// Returns false when the movement is zero or when the drag was clamped at the bounds. Any
    /// exception inside is caught, and the method then returns true.
    /// </summary>
    public bool MoveDelta(Vector2 delta)
    {
        try
        {
            // Refreshes the zoom scale and the scroll limits first, so this drag uses the current
            // ZoomFactor and field area.
            initZoomScale();

            if (RsFieldTileMgr.Get != null)
            {
                RsFieldTileMgr.Get.GetScrollLimit(ref m_ScrollAreaLeftTop, ref m_ScrollAreaRightBottom);
            }

            // A 10 px drag with PIXEL_SIZE 0.01, MoveSpeed 10 and a percent of 1 becomes 0.1 world
            // units. A zoom vector of (2,2) turns it into -0.2, so the view moves opposite to the
            // finger and the content tracks it.
            delta *= tk2dCamera.PIXEL_SIZE;
            delta *= MoveSpeed * 0.1f / screenComparePercent;

            Vector2 cameraMove = Vector2.Scale(delta, -m_ZoomVector);
            if (cameraMove == Vector2.zero)
            {
                return false;
            }

            // Adjust the position
            SetOffset(cameraMove);

            // Restore the X position
            if (mLastPosition != m_Transform.localPosition)
            {
                mLastPosition = m_Transform.localPosition;
            }

            // 부드럽게 움직이는 구현.
            m_Momentum = Vector2.Lerp(m_Momentum, m_Momentum + cameraMove * (0.01f * momentumAmount), 0.67f);

            // Possibly bounce into the bounds of our grid
            if (dragEffect != UIDragObject.DragEffect.MomentumAndSpring)
            {
                if (ConstrainToBounds(true))
                {
                    m_Momentum = Vector2.zero;
                    return false;
                }
            }
        }

        catch (Exception) { }
        return true;
    }

    /// <summary>
    /// Records the camera's local position after each move.
    /// </summary>
    private Vector3 mLastPosition;
    /// <summary>
    /// 카메라 이동.
    /// </summary>
    /// <param name="offset"></param>
    private void SetOffset(Vector3 offset)
    {
        // A Vector2 offset converts with z at 0, so the camera depth is never changed by moves.
        m_Transform.localPosition += offset;
    }

    /// <summary>
    /// 카메라 이동 방해하는 만큼 원상 복귀 시킴
    /// </summary>
    /// <param name="immediate"></param>
    /// <returns></returns>
    public bool ConstrainToBounds(bool immediate, float springPower = 13f)
    {
        // Returns true when the visible area sticks out of the scroll area. It either snaps back
        // at once or starts a world-space SpringPosition of the given strength. Either way, a
        // running move tween is stopped so it cannot drag the view out again.
        if (m_Transform != null && m_ScrollAreaLeftTop != null && m_ScrollAreaRightBottom != null)
        {
            Vector3 constrainOffset = CalculateConstrainOffset(m_ScrollAreaLeftTop.position, m_ScrollAreaRightBottom.position);

            if (constrainOffset.magnitude > 0f)
            {
                if(onTweenToTarget)
                {
                    iTween.Stop();
                    onTweenToTarget = false;
                }

                if (immediate)
                {
                    SetOffset(-constrainOffset);
                }
                else
                {
                    m_SpringPosition = SpringPosition.Begin(this.gameObject, m_Transform.position - constrainOffset, springPower);
                    m_SpringPosition.ignoreTimeScale = true;
                    m_SpringPosition.worldSpace = true;
                }
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Converts the screen camera's viewport rect into world corners, top-left from xMin and yMax
    /// and bottom-right from xMax and yMin. NGUIMath.ConstrainRect then returns the offset between
    /// that view and the given area, and it is zero when nothing sticks out. Callers move the
    /// camera by the negated value.
    /// </summary>
    private Vector3 CalculateConstrainOffset(Vector3 topLeftPos, Vector3 bottomRightPos)
    {
        Camera mMainCam = m_tk2dCamera.ScreenCamera;
        Rect bounds = m_tk2dCamera.ScreenCamera.rect;

        Vector3 minPos = new Vector3(bounds.xMin * Screen.width, bounds.yMax * Screen.height, 0);     //앞팀 왼쪽상단 점
        Vector3 maxPos = new Vector3(bounds.xMax * Screen.width, bounds.yMin * Screen.height, 0);     //뒷팀 오른쪽하단 점

        minPos = mMainCam.ScreenToWorldPoint(minPos);
        maxPos = mMainCam.ScreenToWorldPoint(maxPos);

        Vector2 pureScrollAreaLeftTop = new Vector2(topLeftPos.x, topLeftPos.y);
        Vector2 pureScrollAreaRightBottom = new Vector2(bottomRightPos.x, bottomRightPos.y);

        return (Vector3)NGUIMath.ConstrainRect(pureScrollAreaLeftTop, pureScrollAreaRightBottom,
            new Vector2(minPos.x, minPos.y), new Vector2(maxPos.x, maxPos.y));
    }

    /// <summary>
    /// Re-reads the scroll limits every frame. Following uses hysteresis: it starts once the object
    /// leaves the start rectangle and stops once it comes within the stop radius, so small
    /// movements near the centre do not jitter the camera.
    /// </summary>
    private void CheckCameraFollowObject()
    {
        if (Constants.IsStartTutorial)
        {
            return;
        }

        if (RsFieldTileMgr.Get == null)
        {
            return;
        }

        RsFieldTileMgr.Get.GetScrollLimit(ref m_ScrollAreaLeftTop, ref m_ScrollAreaRightBottom);

        if (followCam == null)
        {
            followCam = new FollowCamera();
        }

        if (ObjectManager.instance.attachObject != null && isStartAutoZoomIn == false && IsFarmGatherToolTargetPos == false)
        {
            camPos = m_tk2dCamera.ScreenCamera.WorldToScreenPoint(m_tk2dCamera.transform.position);
            objPos = m_tk2dCamera.ScreenCamera.WorldToScreenPoint(ObjectManager.instance.attachObject.GetColliderCenter());

            float X_distance = Mathf.Abs(camPos.x - objPos.x);//카메라와 객체간의 거리(X축)
            float Y_distance = Mathf.Abs(camPos.y - objPos.y);//카메라와 객체간의 거리(Y축)
            float dis = Vector2.Distance(camPos, objPos); //카메라와 객체간의 거리

            float minRange = (screenHalfSize_Width) * (followStopRangePX * .01f); //객체가 특정 범위안에 안에 들어왔는지 검사 할때 사용(멈추죠 범위)

            // With immediate set to false, being out of bounds starts a spring of strength 0
            // instead of snapping.
            bool isConstrain = ConstrainToBounds(false, 0f);

            // curRingt is the X distance to the left-top limit and curLeft is the X distance to
            // the right-bottom limit. When the camera sits nearer one edge and the object lies
            // toward the other side, following is allowed despite the bounds hit.
            float curRingt = Vector2.Distance(new Vector2(m_tk2dCamera.transform.position.x, 0), new Vector2(m_ScrollAreaLeftTop.position.x, 0));
            float curLeft = Vector2.Distance(new Vector2(m_tk2dCamera.transform.position.x, 0), new Vector2(m_ScrollAreaRightBottom.position.x, 0));
            if (isConstrain)
            {
                if (curRingt < curLeft && objPos.x > camPos.x || curRingt > curLeft && objPos.x < camPos.x)
                {
                    isConstrain = false;
                }
            }
            if (isConstrain)
            {
                isStartFollow = false;
            }
            else
            {
                float maxRange_X = (screenHalfSize_Width) * (followStartRangeX * .01f);   //객체가 카메라에 최조 발견 될때의 범위(X축)
                float maxRange_Y = (screenHalfSize_Hight) * (followStartRangeY * .01f);   //객체가 카메라에 최조 발견 될때의 범위(Y축)

                if ((X_distance > maxRange_X || Y_distance > maxRange_Y))
                {
                    isStartFollow = true;
                }
            }

            if (isStartFollow && Mathf.Abs(dis) < minRange)
            {
                isStartFollow = false;
            }

            if (isStartFollow)
            {
                followCam.StartFollow(ObjectManager.instance.attachObject.GetColliderCenter(), m_tk2dCamera.transform, followSpeed, mOffset);
                // The edit arrows are repositioned only while the item is not being held, because
                // a held item's arrows are driven by the drag path.
                if (ObjectManager.instance.attachObject.isClickThisItem == false)
                {
                    EditAreaCtrl.instance.SetArrrowsPosition(ObjectManager.instance.attachObject.GetPositionForArrow());
                }
            }
        }
        else
        {
            // Without an attached object, farm tool drag mode follows the pointer instead, using
            // the same start and stop ranges but snapping back to bounds immediately.
            if (IsFarmGatherToolDragMode == true && isStartAutoZoomIn == false)
            {
                Vector3 adjustV3 = m_tk2dCamera.ScreenCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
                camPos = m_tk2dCamera.ScreenCamera.WorldToScreenPoint(m_tk2dCamera.transform.position);
                objPos = m_tk2dCamera.ScreenCamera.WorldToScreenPoint(adjustV3);

                float X_distance = Mathf.Abs(camPos.x - Input.mousePosition.x);//카메라와 객체간의 거리(X축)
                float Y_distance = Mathf.Abs(camPos.y - Input.mousePosition.y);//카메라와 객체간의 거리(Y축)
                float dis = Vector2.Distance(camPos, objPos); //카메라와 객체간의 거리

                if (ConstrainToBounds(true))
                {
                    isStartFollow = false;
                }
                else
                {
                    float maxRange_X = (screenHalfSize_Width) * (followStartRangeX * .01f);   //객체가 카메라에 최조 발견 될때의 범위(X축)
                    float maxRange_Y = (screenHalfSize_Hight) * (followStartRangeY * .01f);   //객체가 카메라에 최조 발견 될때의 범위(Y축)

                    if ((X_distance > maxRange_X || Y_distance > maxRange_Y))
                    {
                        isStartFollow = true;
                    }
                }

                float minRange = (screenHalfSize_Width) * (followStopRangePX * .01f); //객체가 특정 범위안에 안에 들어왔는지 검사 할때 사용(멈추죠 범위)
                if (isStartFollow && Mathf.Abs(dis) < minRange)
                {
                    isStartFollow = false;
                }

                if (isStartFollow)
                {
                    followCam.StartFollow(adjustV3, m_tk2dCamera.transform, followSpeed, mOffset);
                }
            }
        }
    }

    public void SetFarmGatherToolDragMode(bool mode)
    {
        // Changing the mode also cancels any pending recentring, so the new mode starts from the
        // camera's current spot.
        IsFarmGatherToolDragMode = mode;
        ClearFarmGatherToolCameraLookPos();
    }

    public void ClearFarmGatherToolCameraLookPos()
    {
        // Stops the coroutine only when both the running flag and the handle are set, and resets
        // both, so follow logic resumes.
        if (IsFarmGatherToolTargetPos == true && Co_FarmGatherToolTargetPos != null)
        {
            StopCoroutine(Co_FarmGatherToolTargetPos);
            IsFarmGatherToolTargetPos = false;
            Co_FarmGatherToolTargetPos = null;
        }
    }

    public void SetFarmGatherToolCameraLookPos(Vector3 adjustPos, float speed = 1)
    {
        ClearFarmGatherToolCameraLookPos();
        // The target is relative to the current world position. Any earlier recentring is
        // cancelled first, so only one coroutine moves the camera.
        Co_FarmGatherToolTargetPos = StartCoroutine(_SetFarmGatherToolCameraLookPos(this.transform.position + adjustPos, speed));
    }

    IEnumerator _SetFarmGatherToolCameraLookPos(Vector3 targetPos, float speed)
    {
        IsFarmGatherToolTargetPos = true;
        // Lerps about RealTime.deltaTime × speed of the remaining gap each frame, which is roughly
        // 1.6% at 60 fps with speed 1. It stops once X and Y are both within 0.001, then waits one
        // more frame before clearing the flag that blocks the follow logic.
        while ((Mathf.Abs(targetPos.x - this.transform.position.x) > 0.001f || Mathf.Abs(targetPos.y - this.transform.position.y) > 0.001f))
        {
            this.transform.position = Vector3.Lerp(this.transform.position, targetPos, RealTime.deltaTime * speed);
            yield return null;
        }
        yield return null;
        IsFarmGatherToolTargetPos = false;
    }

    private void SetZoomByTargetCenter(float delta, TileCoord topLeftCoord, TileCoord bottomRightCoord)
    {
        // Two (0,0) corners mean no area was set, so auto zoom ends without moving.
        if (topLeftCoord.Equals(new TileCoord(0, 0)) && bottomRightCoord.Equals(new TileCoord(0, 0)))
        {
            isStartAutoZoomIn = false;
            return;
        }

        Vector3 topLeftPos = RsFieldTileMgr.Get.GetWorldPosByTileCoord(topLeftCoord, eRsFieldZValue.Zero);
        Vector3 bottomRightPos = RsFieldTileMgr.Get.GetWorldPosByTileCoord(bottomRightCoord, eRsFieldZValue.Zero);

        SetZoomByConer(delta, topLeftPos, bottomRightPos, ref isStartAutoZoomIn);
    }

    /// <summary>
    /// The zoom step is cameraMove_Speed × 0.01 × delta, which is 0.0016 per frame at speed 10 and
    /// 60 fps. The first call snapshots the view so the delayed rollback can restore it.
    /// </summary>
    private void SetZoomByConer(float delta, Vector3 topLeftPos, Vector3 bottomRightPos, ref bool flag, bool needRollBack = true, float targetZoomFactor = 0)
    {
        float speed = cameraMove_Speed * 0.01f * delta;

        // The state is recorded once when auto zoom begins, so the rollback returns to the view
        // from before auto zoom.
        if (isAutoZoomSnapshotTaken == false)
        {
            originZoomFactor = m_tk2dCamera.ZoomFactor;
            originScale = m_ZoomScale;
            originPosition = m_Transform.localPosition;
            isAutoZoomSnapshotTaken = true;
        }

        // Sprite animation is paused at or below the pause threshold and resumed above it. The
        // same check appears in every zoom path.
        if (m_tk2dCamera.ZoomFactor <= m_PauseZoomFactor && tk2dSpriteAnimator.g_Paused == false)
        {
            tk2dSpriteAnimator.g_Paused = true;
        }
        else if (m_tk2dCamera.ZoomFactor > m_PauseZoomFactor && tk2dSpriteAnimator.g_Paused == true)
        {
            tk2dSpriteAnimator.g_Paused = false;
        }

        // camPos holds the screen position last stored by CheckCameraFollowObject. The world
        // diagonal of a full screen around it is compared with the diagonal of the target area.
        Vector2 min = Camera.main.ScreenToWorldPoint(new Vector2(camPos.x - screenHalfSize_Width, camPos.y + screenHalfSize_Hight));
        Vector2 max = Camera.main.ScreenToWorldPoint(new Vector2(camPos.x + screenHalfSize_Width, camPos.y - screenHalfSize_Hight));

        float cornerDis = Vector2.Distance(topLeftPos, bottomRightPos);
        float screenDis = Vector2.Distance(min, max);

        // Both distances are truncated to integers. An area bigger than the screen zooms out
        // toward the minimum, otherwise the camera zooms in toward the maximum. With 12.7 against
        // 12.2, both truncate to 12 and count as equal.
        if ((int)cornerDis > (int)screenDis)
        {
            //줌_아웃
            m_tk2dCamera.ZoomFactor = Mathf.MoveTowards(m_tk2dCamera.ZoomFactor, m_ConvertZoomFactor.x, speed);
        }
        else
        {
            //줌_인
            m_tk2dCamera.ZoomFactor = Mathf.MoveTowards(m_tk2dCamera.ZoomFactor, m_ConvertZoomFactor.y, speed);
        }

        if (ConstrainToCustomBounds(false, topLeftPos, bottomRightPos))
        {
            m_Momentum = Vector2.zero;
        }

        Vector3 moveTarget = (topLeftPos + bottomRightPos) * 0.5f;
        moveTarget.z = transform.localPosition.z;

        // The camera jumps straight to the area centre. Only once it is already there can the mode
        // end, and only when the truncated diagonals match.
        if (Vector3.Distance(moveTarget, transform.localPosition) > 0.1f)
        {
            transform.localPosition = moveTarget;
        }
        else
        {
            if ((int)cornerDis == (int)screenDis)
            {
                flag = false;
            }

            // The rollback coroutine is started at most once per snapshot, guarded by
            // isRollBackCameraStarted.
            if (needRollBack && isRollBackCameraStarted == false)
            {
                StartCoroutine(RollBackCamera(autoZoom_RollBackDelay, originZoomFactor, originScale, originPosition));
            }
        }
    }

    /// <summary>
    /// After the delay, the snapshotted zoom and position are put back. Both snapshot flags are
    /// then cleared, so the next auto zoom records a fresh origin. m_ZoomScale is refreshed later
    /// by MoveDelta's initZoomScale.
    /// </summary>
    IEnumerator RollBackCamera(float delay, float factor, float scale, Vector3 offset)
    {
        isRollBackCameraStarted = true;
        yield return new WaitForSeconds(delay);

        m_tk2dCamera.ZoomFactor = factor;
        m_ChangeZoomFactor = true;

        m_Transform.localPosition = offset;

        originZoomFactor = 0;
        originScale = 0;
        isRollBackCameraStarted = false;
        isAutoZoomSnapshotTaken = false;
    }

    /// <summary>
    /// Like ConstrainToBounds, but it uses the given corners, a fixed spring strength of 13, and it
    /// leaves any move tween running.
    /// </summary>
    public bool ConstrainToCustomBounds(bool immediate, Vector3 topLeftPos, Vector3 bottomRightPos)
    {
        if (m_Transform != null)
        {
            Vector3 constrainOffset = CalculateConstrainOffset(topLeftPos, bottomRightPos);

            if (constrainOffset.magnitude > 0f)
            {
                if (immediate)
                {
                    SetOffset(-constrainOffset);
                }
                else
                {
                    m_SpringPosition = SpringPosition.Begin(this.gameObject, m_Transform.position - constrainOffset, 13f);
                    m_SpringPosition.ignoreTimeScale = true;
                    m_SpringPosition.worldSpace = true;
                }
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Follows the target for one second at a raised zoom cap, then CancelFocusTarget restores the
    /// saved cap. CancelInvoke first makes a repeated call restart that one-second window.
    /// </summary>
    public void FocusTarget(GameObject target)
    {
        if (Constants.IsStartTutorial)
        {
            RsTutorialManager.GET.OnCameraMoving = true;
        }

        CancelInvoke("CancelFocusTarget");

        if (followCam == null)
        {
            followCam = new FollowCamera();
        }

        if (followCam != null)
        {
            // The zoom cap is saved here and restored in CancelFocusTarget.
            OrignfollowTargetZoomfactorMax = followTargetZoomfactorMax;
            // A non-zero focus cap replaces the follow cap. With zero, the cap becomes the current
            // zoom, so the follow cannot zoom in further.
            if (followFocusTargetZoomfactorMax != 0)
            {
                followTargetZoomfactorMax = followFocusTargetZoomfactorMax;
            }
            else
            {
                if (m_tk2dCamera != null)
                {
                    followTargetZoomfactorMax = m_tk2dCamera.ZoomFactor;
                }
            }

            followTarget = target;
            startFollowTarget = true;

            Invoke("CancelFocusTarget", 1f);
        }
    }

    /// <summary>
    /// Runs through Invoke one second after FocusTarget. It ends following and clears the
    /// tutorial's camera-moving mark.
    /// </summary>
    void CancelFocusTarget()
    {
        followTargetZoomfactorMax = OrignfollowTargetZoomfactorMax;
        startFollowTarget = false;

        if (Constants.IsStartTutorial)
        {
            RsTutorialManager.GET.OnCameraMoving = false;
        }
    }

    /// <summary>
    /// Jumps straight to the target without animation. It optionally sets a zoom when one greater
    /// than 0 is given, then snaps back inside the refreshed scroll limits.
    /// </summary>
    public void FocusTargetInstant(GameObject target, float zoomfactor = 0)
    {
        if (RsFieldTileMgr.Get != null)
        {
            RsFieldTileMgr.Get.GetScrollLimit(ref m_ScrollAreaLeftTop, ref m_ScrollAreaRightBottom);
        }

        if (zoomfactor > 0f)
        {
            m_tk2dCamera.ZoomFactor = zoomfactor;
        }

        Vector3 camPos = new Vector3(target.transform.position.x, target.transform.position.y, this.transform.position.z);
        this.transform.position = camPos;
        ConstrainToBounds(true);
    }

    public void MoveTweenToTarget(GameObject target, float moveTime = 0.4f)
    {
        if (Constants.IsStartTutorial)
        {
            return;
        }

        // onTweenToTarget lets a user drag or a bounds hit stop this tween early.
        onTweenToTarget = true;

        Vector3 camPos = new Vector3(target.transform.position.x, target.transform.position.y, this.transform.position.z);

        // iTween calls the two handlers below by name on every step and on completion.
        iTween.MoveTo(this.gameObject, iTween.Hash(
            "position", camPos,
            "time", moveTime,
            "easeType", "easeOutQuad",
            "onUpdate", "MoveTweenToUpdate",
            "onComplete", "MoveTweenToComplete"
            ));
    }

    void MoveTweenToUpdate()
    {
        // Clamping on each tween step keeps the tweened path inside the scroll area.
        ConstrainToBounds(true);
    }

    /// <summary>
    /// Clears the flag so drags and bounds checks no longer try to stop the tween.
    /// </summary>
    void MoveTweenToComplete()
    {
        onTweenToTarget = false;
    }

    /// <summary>
    /// 대상 코너 대로 효과줄 경우 카메라 포커싱
    /// </summary>
    /// <param name="target"></param>
    /// <param name="TargetCorners"></param>
    public void FocusMoveByCorners(GameObject target, Vector3[] TargetCorners)
    {
        // Missing input ends corner focus at once instead of starting a move.
        if (target == null || TargetCorners == null)
        {
            isStartFocusConer = false;
            return;
        }

        followTarget = null;
        startFollowTarget = true;

        // The target zoom makes the area's width fill the screen. Width is clamped to at least
        // 0.00001. zoomfactor = screenWidth / ((1 / ZoomFactor) × sceneWidth), so a width of 20, a
        // ZoomFactor of 0.5 and an area 10 wide give 20 / (2 × 10) = 1.
        float sceneWidth = Mathf.Max(0.00001f, Mathf.Abs(TargetCorners[2].x - TargetCorners[0].x));
        float cameraSize = 1f / Mathf.Max(0.00001f, m_tk2dCamera.ZoomFactor);
        float screenWidth = m_tk2dCamera.ScreenExtents.width;
        if (cameraSize * sceneWidth > 0)
        {
            float zoomfactor = screenWidth / (cameraSize * sceneWidth);
            FocusZoomfactor = zoomfactor;
        }
        this.TargetCorners = TargetCorners;
        // Unlike auto zoom, this snapshot is taken on every call, so RollBackCamera_Carft returns
        // to the view from the latest focus.
        originZoomFactor = m_tk2dCamera.ZoomFactor;
        originScale = m_ZoomScale;
        originPosition = m_Transform.position;
        isStartFocusConer = true;
        RsUIMode.WindowCraftingDetail.isCraftingMode = true;
        Vector3 moveTarget = (TargetCorners[1] + TargetCorners[3]) * 0.5f;
        moveTarget.z = transform.localPosition.z;
        // The move tween lasts FocusSpeed × 0.01 seconds, which is 0.035 s at the default speed,
        // while Update eases the zoom separately.
        iTween.MoveTo(gameObject, moveTarget, FocusSpeed * 0.01f);
    }

    private void StartFocusMoveByCorners(float delta, Vector3 topLeftPos, Vector3 bottomRightPos, ref bool flag, bool needRollBack = true, float targetZoomFactor = 0)
    {
        // The step is a fixed 0.035 ZoomFactor per frame at the default FocusSpeed and is not
        // scaled by delta. MoveTowards lands exactly on FocusZoomfactor, so the equality test
        // below can end the mode.
        float speed = FocusSpeed * 0.01f;

        if (m_tk2dCamera.ZoomFactor <= m_PauseZoomFactor && tk2dSpriteAnimator.g_Paused == false)
        {
            tk2dSpriteAnimator.g_Paused = true;
        }
        else if (m_tk2dCamera.ZoomFactor > m_PauseZoomFactor && tk2dSpriteAnimator.g_Paused == true)
        {
            tk2dSpriteAnimator.g_Paused = false;
        }

        m_tk2dCamera.ZoomFactor = Mathf.MoveTowards(m_tk2dCamera.ZoomFactor, FocusZoomfactor, speed);

        if (m_tk2dCamera.ZoomFactor == FocusZoomfactor)
        {
            flag = false;
            return;
        }
    }
    #region ZOOM MAX
    public void RollBackCamera_Carft()
    {
        // Returns to the position snapshotted by FocusMoveByCorners or CheckFollowTarget.
        RollBackZoom_Craft(originPosition);
    }

    public void RollBackZoom_Craft(Vector3 pos)
    {
        // Starts the position tween and lets Update ease the zoom back through
        // UpdateRollBackZoom_Craft.
        iTween.MoveTo(this.gameObject, pos, FocusSpeed * 0.01f);
        startRollBackZoom_Craft = true;
    }

    private void UpdateRollBackZoom_Craft()
    {
        // Without a snapshot, which is signalled by 0, there is nothing to return to and the mode
        // ends.
        if (originZoomFactor <= 0)
        {
            startRollBackZoom_Craft = false;
            return;
        }

        // Moves ZoomFactor × Time.deltaTime at ZoomSpeed_EditSkin per second, which is 0.032 per
        // frame at 2 and 60 fps. The mode ends once the value is at or below the snapshot, and
        // that also applies at once when it already started below.
        m_tk2dCamera.ZoomFactor = Mathf.MoveTowards(m_tk2dCamera.ZoomFactor, originZoomFactor, Time.deltaTime * ZoomSpeed_EditSkin);
        if (m_tk2dCamera.ZoomFactor <= originZoomFactor)
        {
            startRollBackZoom_Craft = false;
            m_ChangeZoomFactor = true;
            originZoomFactor = 0;
            originScale = 0;
            originPosition = Vector3.zero;

            RsUIMode.WindowCraftingDetail.isCraftingMode = false;
        }
    }

    private void CheckFollowTarget()
    {
        // Pointer recentring takes precedence, so target following pauses while it runs.
        if (startFollowTarget && followTarget != null && IsFarmGatherToolTargetPos == false)
        {
            if (followCam == null)
            {
                followCam = new FollowCamera();
            }

            followCam.StartFollow(followTarget.transform.position, transform, followTargetSpeed, mOffset);
            ConstrainToBounds(true);

            // The snapshot is taken only when none is held, so one started by auto zoom or focus
            // is kept.
            if (originZoomFactor == 0)
            {
                originZoomFactor = m_tk2dCamera.ZoomFactor;
                originScale = m_ZoomScale;
                originPosition = m_Transform.position;
            }

            if (m_tk2dCamera.ZoomFactor <= m_PauseZoomFactor && tk2dSpriteAnimator.g_Paused == false)
            {
                tk2dSpriteAnimator.g_Paused = true;
            }
            else if (m_tk2dCamera.ZoomFactor > m_PauseZoomFactor && tk2dSpriteAnimator.g_Paused == true)
            {
                tk2dSpriteAnimator.g_Paused = false;
            }

            // Zooms in by Time.deltaTime per frame up to followTargetZoomfactorMax, for example
            // from 0.6 to 0.616 and capped at 0.77. Once the cap is reached, momentum is cleared
            // so the follow settles.
            float zoomVal = Mathf.Clamp(m_tk2dCamera.ZoomFactor + Time.deltaTime, m_ConvertZoomFactor.x, followTargetZoomfactorMax);
            if (m_tk2dCamera.ZoomFactor != zoomVal)
            {
                m_tk2dCamera.ZoomFactor = zoomVal;
                m_ChangeZoomFactor = true;
            }
            else
            {
                m_Momentum = Vector2.zero;
            }
        }
    }

    public void OnScroll(float delta)
    {
        // NGUI scroll message. While the object is active, the wheel amount is scaled by
        // scrollWheelFactor, so 0.4 becomes 0.1 before OnZoom.
        if (Constants.IsStartTutorial)
            return;

        if (enabled && gameObject.activeInHierarchy)
        {
            OnZoom(delta * scrollWheelFactor);
        }
    }

    public void OnZoom(float delta)
    {
        if(OnZoomEvent != null)
            OnZoomEvent();

        if (currentPlatform == RuntimePlatform.Android)
        {
            delta *= tk2dCamera.PIXEL_SIZE;
        }

        // Outside Android, 0.1 × m_ZoomSpeed 10 × 0.1 × a percent of 1 stays 0.1 of ZoomFactor.
        delta *= m_ZoomSpeed * 0.1f * screenComparePercent;


        if (m_tk2dCamera.ZoomFactor <= m_PauseZoomFactor && tk2dSpriteAnimator.g_Paused == false)
        {
            tk2dSpriteAnimator.g_Paused = true;
        }
        else if (m_tk2dCamera.ZoomFactor > m_PauseZoomFactor && tk2dSpriteAnimator.g_Paused == true)
        {
            tk2dSpriteAnimator.g_Paused = false;
        }

        // The normal range is widened by the buffer. Limits of (0.5,1.5) and a buffer of (0.2,0.5)
        // give [0.3,2.0], and the lower end never drops below 0.125. Skin edit and screenshot
        // modes use their own limits, with the buffer added only above.
        float zoomVal = Mathf.Clamp(m_tk2dCamera.ZoomFactor + delta, Mathf.Max(m_ConvertZoomFactor.x - ZoomBuffer.x, 0.125f), m_ConvertZoomFactor.y + ZoomBuffer.y);
        if (ObjectManager.instance.isSkinEditMode)
        {
            zoomVal = Mathf.Clamp(m_tk2dCamera.ZoomFactor + delta, m_ConvertZoomFactor_Skin.x, m_ConvertZoomFactor_Skin.y + ZoomBuffer.y);
        }
        else if (RsUIMode.Current == eRsUIMode.Screenshot)
        {
            zoomVal = Mathf.Clamp(m_tk2dCamera.ZoomFactor + delta, m_ConvertZoomFactor_Capture.x, m_ConvertZoomFactor_Capture.y + ZoomBuffer.y);
        }

        if (m_tk2dCamera.ZoomFactor != zoomVal)
        {
            m_tk2dCamera.ZoomFactor = zoomVal;
            m_ChangeZoomFactor = true;
        }

        // Entering the buffer zone below the minimum switches farm completion objects to one
        // animation, and leaving it switches them back. OnZoomSpringMode makes each switch happen
        // once.
        if (ObjectManager.instance.isSkinEditMode == false && RsUIMode.Current != eRsUIMode.Screenshot)
        {
            if (m_tk2dCamera.ZoomFactor < m_ConvertZoomFactor.x)
            {
                if (OnZoomSpringMode == false)
                {
                    OnZoomSpringMode = true;
                    ObjectManager.instance.SetFarmingCompleteObjAnimation(ZenteDex.GameData.Ref_AnimationLists.farm_idle03);
                }
            }
            else
            {
                if (OnZoomSpringMode)
                {
                    OnZoomSpringMode = false;
                    ObjectManager.instance.SetFarmingCompleteObjAnimation(ZenteDex.GameData.Ref_AnimationLists.farm_stand03);
                }
            }
        }

        // Any drag effect other than None keeps the view inside the scroll area after a zoom
        // changes the visible size.
        if (dragEffect != UIDragObject.DragEffect.None)
        {
            if (ConstrainToBounds(true))
            {
                m_Momentum = Vector2.zero;
            }
        }
    }
    #endregion

    #region CONVERT WORLD POSITION TO UI RECT

    public Vector3 GetCenterPosition()
    {
        // The centre point of the current screen.
        return m_tk2dCamera.ScreenCamera.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0));
    }

    /// <summary>
    /// 오브젝트의 Target대비 UI Dest 레이어 국한 월드 상 위치 고정.
    /// </summary>
    /// <param name="target"></param>
    /// <param name="dest"></param>
    public void ConvertWorldToUI(Transform target, Vector2 dest)
    {
        // Uses a zero offset.
        ConvertWorldToUI(target, dest, Vector2.zero);
    }

    /// <summary>
    /// transform 기준 고정.
    /// </summary>
    /// <param name="target"></param>
    /// <param name="dest"></param>
    /// <param name="offset"></param>
    public void ConvertWorldToUI(Transform target, Transform dest, Vector2 offset)
    {
        // Uses the destination transform's world position.
        ConvertWorldToUI(target, dest.position, offset);
    }

    /// <summary>
    /// 오브젝트의 Target대비 UI Dest 레이어 국한 월드 상 위치 고정.
    /// </summary>
    /// <param name="target"></param>
    /// <param name="dest"></param>
    /// <param name="offset"></param>
    public void ConvertWorldToUI(Transform target, Vector3 dest, Vector2 offset)
    {
        // Maps the target's position through its own layer's camera into viewport space. It then
        // maps that viewport point into world space of this object's layer camera and moves this
        // camera there with z at 0.
        Camera c1 = NGUITools.FindCameraForLayer(target.gameObject.layer);
        Camera c12 = NGUITools.FindCameraForLayer(this.gameObject.layer);

        //월드 좌표 == > 스크린 좌표
        Vector3 p = c12.ViewportToWorldPoint(c1.WorldToViewportPoint(target.transform.position));
        p.z = 0;

        this.transform.position = p;
    }

    public Vector3 GetPositionUIToWorld()
    {
        // Converts the current NGUI touch position to world space through the screen camera.
        return m_tk2dCamera.ScreenCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);
    }

    public Vector3 GetPositionUIToWorld(Vector2 postion)
    {
        return m_tk2dCamera.ScreenCamera.ScreenToWorldPoint(postion);
    }
    #endregion

    /// <summary>
    /// Camera 기준 World Bound Get.
    /// </summary>
    /// <param name="camera"></param>
    /// <returns></returns>
    public Bounds OrthographicBounds(Camera camera)
    {
        // With 1280x720 and an orthographic size of 5, the bounds are 17.78 wide and 10 high
        // around the camera, with zero depth.
        float screenAspect = Screen.width / (float)Screen.height;
        float cameraHeight = camera.orthographicSize * 2;
        Bounds bounds = new Bounds(
            camera.transform.position,
            new Vector3(cameraHeight * screenAspect, cameraHeight, 0));
        return bounds;
    }

    /// <summary>
    /// 오브젝트가 화면 영역 안에 들어가는지 여부.
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public bool IsContainCameraBound(Vector3 pos)
    {
        // A negative z means the point is behind the camera. Points outside the pixel rectangle
        // also count as out of view.
        var viewpos = Camera.main.WorldToScreenPoint(pos);

        if (viewpos.x < 0 || viewpos.y < 0 || viewpos.z < 0 || viewpos.x > Camera.main.pixelWidth || viewpos.y > Camera.main.pixelHeight)
        {
            return false; //포지션이 화면 영역에 벗어난다면 false
        }

        return true; //포지션이 화면영역 안에 있다면 true
    }

    public void SetScrollLimitPoint(Transform leftLimit, Transform rightLimit)
    {
        // When a field tile manager exists, MoveDelta and CheckCameraFollowObject reload the
        // limits from it, so these values last only without one.
        m_ScrollAreaLeftTop = leftLimit;
        m_ScrollAreaRightBottom = rightLimit;
    }

    public void SetCameraZoomMax(ZoomMaxType type)
    {
        // Skin mode jumps to a fixed position and cancels the buffer rollback. Update's
        // UpdateZoomMax then eases the zoom.
        if (type == ZoomMaxType.SKIN)
        {
            m_Transform.localPosition = new Vector3(0f, 4.7f, -100f);
            nowZooming = false;
            startRollbackBuffer = false;
            startZoomMax_EditSkin = true;
        }
        else if (type == ZoomMaxType.CAPTURE)
        {
            // Capture mode snapshots the full state before jumping, so RollBackCaputure can return
            // to it.
            tempProp_Capture = new RsCameraProperty();
            tempProp_Capture.Zoomfactor = this.m_tk2dCamera.ZoomFactor;
            tempProp_Capture.ZoomScale = this.m_ZoomScale;
            tempProp_Capture.ZoomVector = this.m_ZoomVector;
            tempProp_Capture.CamPosition = this.m_Transform.position;

            gameObject.transform.position = Position_Capture;
            m_tk2dCamera.ZoomFactor = ZoomFactor_Capture;
        }
    }

    public void RollBackCaputure()
    {
        // Uses the capture snapshot when one exists, otherwise the baseline from init. The
        // snapshot is kept, so repeated calls restore the same view.
        if (tempProp_Capture != null)
        {
            m_tk2dCamera.ZoomFactor = tempProp_Capture.Zoomfactor;
            m_ZoomScale = tempProp_Capture.ZoomScale;
            m_ZoomVector = tempProp_Capture.ZoomVector;
            m_Transform.localPosition = tempProp_Capture.CamPosition;
        }
        else
        {
            m_tk2dCamera.ZoomFactor = OriginCamProperty.Zoomfactor;
            m_ZoomScale = OriginCamProperty.ZoomScale;
            m_ZoomVector = OriginCamProperty.ZoomVector;
            m_Transform.localPosition = OriginCamProperty.CamPosition;
        }
    }

    private void UpdateZoomMax()
    {
        // Eases ZoomFactor toward the mode's minimum at ZoomSpeed_EditSkin per second. MoveTowards
        // lands exactly on it, so the equality test ends the mode.
        if (CurrentZoommaxType == ZoomMaxType.SKIN)
        {
            m_tk2dCamera.ZoomFactor = Mathf.MoveTowards(m_tk2dCamera.ZoomFactor, m_ConvertZoomFactor_Skin.x, Time.deltaTime * ZoomSpeed_EditSkin);
            if (m_tk2dCamera.ZoomFactor == m_ConvertZoomFactor_Skin.x)
            {
                startZoomMax_EditSkin = false;
            }
        }
        else if (CurrentZoommaxType == ZoomMaxType.CAPTURE)
        {
            m_tk2dCamera.ZoomFactor = Mathf.MoveTowards(m_tk2dCamera.ZoomFactor, m_ConvertZoomFactor_Capture.x, Time.deltaTime * ZoomSpeed_EditSkin);
            if (m_tk2dCamera.ZoomFactor == m_ConvertZoomFactor_Capture.x)
            {
                startZoomMax_EditSkin = false;
            }
        }
    }

    public void RollBackZoom()
    {
        // Does nothing without a positive baseline zoom. Otherwise it tweens the position back and
        // lets Update ease the zoom.
        if (OriginCamProperty.Zoomfactor > 0)
        {

            iTween.MoveTo(this.gameObject, OriginCamProperty.CamPosition, FocusSpeed * 0.01f);
            startRollBackZoom = true;
        }
    }

    private void UpdateRollBackZoom()
    {
        // The stored baseline is clamped into the current limits first. This permanently changes
        // OriginCamProperty.
        if (OriginCamProperty.Zoomfactor < m_ConvertZoomFactor.x)
        {
            OriginCamProperty.Zoomfactor = m_ConvertZoomFactor.x;
        }
        else if (OriginCamProperty.Zoomfactor > m_ConvertZoomFactor.y)
        {
            OriginCamProperty.Zoomfactor = m_ConvertZoomFactor.y;
        }

        // Ends once the value reaches or exceeds the baseline. From 0.4 toward 0.8 it climbs 0.032
        // per frame at 60 fps. Starting above the baseline, it ends after the first step and snaps
        // to it.
        m_tk2dCamera.ZoomFactor = Mathf.MoveTowards(m_tk2dCamera.ZoomFactor, OriginCamProperty.Zoomfactor, Time.deltaTime * ZoomSpeed_EditSkin);
        if (m_tk2dCamera.ZoomFactor >= OriginCamProperty.Zoomfactor)
        {
            startRollBackZoom = false;
            m_tk2dCamera.ZoomFactor = OriginCamProperty.Zoomfactor;
            m_ZoomScale = OriginCamProperty.ZoomScale;
            m_ZoomVector = OriginCamProperty.ZoomVector;
            m_ChangeZoomFactor = true;
        }
    }
    #region Etc
    /// <summary>
    /// 창들이 모두 디폴트 모드로 설정된 그룹인지.
    /// </summary>
    /// <returns></returns>
    public bool IsDefaultUIGroup()
    {
        // Collects the window types marked as shown by default in Default mode. The group is
        // default only when every shown window is in that set, and an empty shown list counts as
        // default.
        RsUIModeData tempData = RsUIGlobalWindowMgr.Get.GetModeData(RsUIMode.Default, false);
        List<eRsWindowType> tempDefaultWinType = new List<eRsWindowType>();
        for (int i = 0; i < tempData.ShowWindowInfos.Count; i++)
        {
            if (tempDefaultWinType.Contains(tempData.ShowWindowInfos[i].WindowType) == false)
            {
                if (tempData.ShowWindowInfos[i].IsDefaultShow == true)
                {
                    tempDefaultWinType.Add(tempData.ShowWindowInfos[i].WindowType);
                }
            }
        }
        bool isDefaultUIGroup = true;
        List<eRsWindowType> tempWinTypes = RsUIGlobalWindowMgr.Get.GetShowWindowList();
        for (int i = 0; i < tempWinTypes.Count; i++)
        {
            if (tempDefaultWinType.Contains(tempWinTypes[i]) == false)
            {
                isDefaultUIGroup = false;
            }
        }
        return isDefaultUIGroup;
    }
    #endregion

    /// <summary>
    /// Draws the follow zones in the editor. The circle is the stop radius around the camera and
    /// the rectangle is the start range. It also updates the half-size fields as a side effect.
    /// </summary>
    void OnDrawGizmos()
    {
        if (showCameraGizmo)
        {
            screenHalfSize_Width = Camera.main.pixelWidth * .5f;                                        // 초기 screen 절반 크기(가로)
            screenHalfSize_Hight = Camera.main.pixelHeight * .5f;                                       // 초기 screen 절반 크기(세로)


            float maxRange_X = (screenHalfSize_Width) * (followStartRangeX * .01f);   //객체가 카메라에 최조 발견 될때의 범위(X축)
            float maxRange_Y = (screenHalfSize_Hight) * (followStartRangeY * .01f);   //객체가 카메라에 최조 발견 될때의 범위(Y축)

            float minRange = (screenHalfSize_Width) * (followStopRangePX * .01f); //객체가 특정 범위안에 안에 들어왔는지 검사 할때 사용(멈추죠 범위)

            // The stop radius is expressed as a screen point that far left of centre. Its world X
            // distance from the camera gives the circle radius, about 32 px of world space on a
            // 1280-wide screen.
            minRange = screenHalfSize_Width - minRange;

            Gizmos.color = gizmoColor;

            Vector2 finalRangeM = Camera.main.ScreenToWorldPoint(new Vector2(minRange, minRange)); //스크린 좌표를 계산하여 실제 움직이는 범위를 계산하여줌.
            Vector3 center = transform.position;
            center.z = 0;
            Gizmos.DrawWireSphere(center, Mathf.Abs(center.x - finalRangeM.x)); //카메라가 객체에 추척할 때 멈추는 범위


            Vector2 finalRangePA = Camera.main.WorldToScreenPoint(this.transform.position);
            Vector2 finalLeftPA = Camera.main.ScreenToWorldPoint(new Vector2(finalRangePA.x - maxRange_X, finalRangePA.y + maxRange_Y));
            Vector2 finalRightPA = Camera.main.ScreenToWorldPoint(new Vector2(finalRangePA.x + maxRange_X, finalRangePA.y - maxRange_Y));
            Gizmos.DrawLine(finalLeftPA, new Vector2(finalRightPA.x, finalLeftPA.y));
            Gizmos.DrawLine(finalLeftPA, new Vector2(finalLeftPA.x, finalRightPA.y));
            Gizmos.DrawLine(finalRightPA, new Vector2(finalLeftPA.x, finalRightPA.y));
            Gizmos.DrawLine(finalRightPA, new Vector2(finalRightPA.x, finalLeftPA.y)); //카페라가 객체에 추적 할 때 시작 하는 범위

            if (ObjectManager.instance != null && ObjectManager.instance.attachObject != null)
            {
                Gizmos.DrawWireSphere(ObjectManager.instance.attachObject.GetColliderCenter(), 0.2f);
                Gizmos.DrawLine(transform.position, ObjectManager.instance.attachObject.GetColliderCenter());
                Gizmos.DrawWireSphere(this.transform.position, 0.2f);
            }

            // Outlines the focus area from corners 1 and 3 in red, matching the corners
            // StartFocusMoveByCorners uses.
            if (TargetCorners != null && TargetCorners.Length > 0)
            {
                Gizmos.color = Color.red;
                Vector2 finalLeftCorner = TargetCorners[1];
                Vector2 finalRightCorner = TargetCorners[3];

                Gizmos.DrawLine(finalLeftCorner, new Vector2(finalRightCorner.x, finalLeftCorner.y));
                Gizmos.DrawLine(finalLeftCorner, new Vector2(finalLeftCorner.x, finalRightCorner.y));
                Gizmos.DrawLine(finalRightCorner, new Vector2(finalLeftCorner.x, finalRightCorner.y));
                Gizmos.DrawLine(finalRightCorner, new Vector2(finalRightCorner.x, finalLeftCorner.y));
            }
        }
    }
}
