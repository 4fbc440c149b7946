/*
 * Hides the UI for an idle panorama view and restores it on touch. While StartPanorama is set, no
 * tutorial is running and the game is playing, Update measures the time since the last left-button
 * press. After PanoramaDelay seconds outside the Square field it calls PanoramaOn, which enters
 * HideAll UI mode only when just the default windows are shown. A press during panorama calls
 * PanoramaOff, which brings back balloons, indicators, UI mode and the saved view mode.
 * lastTouchTime is the clock that every entry point resets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RsPanoramaManager : MonoBehaviour
{
    private static RsPanoramaManager instance;

    /// <summary>
    /// Seconds without a left-button press before Update enters panorama.
    /// </summary>
    public float PanoramaDelay;

    private float lastTouchTime;

    public bool onPanorama;

    public bool StartPanorama;

    public Camera CaptureCamera;

    private eRsWindowType defaultWindowType;

    /// <summary>
    /// Set by PanoramaOn; Update reads it to decide whether a press may end the panorama at once.
    /// </summary>
    private bool isDobleClick;

    /// <summary>
    /// View mode saved by PanoramaOn and restored by PanoramaOff.
    /// </summary>
    private ViewModeType lastViewMode;

    /// <summary>
    /// Window types the Default UI mode shows by default; it persists between calls, and
    /// PanoramaOn_DoubleClick reuses it when filled.
    /// </summary>
    private List<eRsWindowType> defaultWindows = new List<eRsWindowType>();

    public static RsPanoramaManager GET
    {
        get
        {
            return RsPanoramaManager.instance;
        }
    }

    private void Awake()
    {
        RsPanoramaManager.instance = this;
        // The idle timer only arms itself here when the network kind is not Valrinor. Otherwise
        // SetStartPanorama has to arm it.
        if (RsNetwork.Kind != eRsNetworkKind.Valrinor)
        {
            this.StartPanorama = true;
            this.lastTouchTime = Time.time;
        }
        try
        {
            // If loading or instantiation throws, the exception is caught and CaptureCamera stays
            // unset.
            GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(RsUtil.ResourcesLoad("Etc/Capture_Camera", eBundleNameType.Etc, false, false) as GameObject);
            if (gameObject != null)
            {
                this.CaptureCamera = gameObject.GetComponent<Camera>();
            }
        }
        catch (Exception)
        {
        }
    }

    private void OnDestroy()
    {
        // Clears the static only if it still points to this object, so another live instance is
        // not wiped.
        if (RsPanoramaManager.instance == this)
        {
            RsPanoramaManager.instance = null;
        }
    }

    public void SetStartPanorama()
    {
        this.StartPanorama = true;
        this.lastTouchTime = Time.time;
    }

    public void StopPanrama()
    {
        this.StartPanorama = false;
        this.lastTouchTime = Time.time;
    }

    private void Update()
    {
        // While any of these conditions fails, presses are ignored entirely, neither starting nor
        // ending panorama.
        if (this.StartPanorama && !Constants.IsStartTutorial && !(RsGlobalGameStatusMgr.Get.CurrentStatus != eRsGameStatus.Playing))
        {
            if (!this.onPanorama)
            {
                if (Input.GetMouseButton(0))
                {
                    this.lastTouchTime = Time.time;
                }
                float idleTime = Time.time - this.lastTouchTime;
                // The lastTouchTime > 0 check keeps a clock of zero from counting as a touch.
                // Example: with PanoramaDelay 30 and a last press at time 100, panorama starts on
                // the first frame after 130.
                if (!(ObjectManager.instance == null) && ObjectManager.instance.CurFieldType != FieldType.Square && this.lastTouchTime > 0f && idleTime > this.PanoramaDelay)
                {
                    this.PanoramaOn(false);
                }
            }
            else if (Input.GetMouseButton(0))
            {
                if (!this.isDobleClick)
                {
                    // Without double-click mode, any press ends panorama.
                    this.PanoramaOff();
                }
                else if (Time.time - this.lastTouchTime > 0.1f)
                {
                    this.PanoramaOff();
                }
            }
        }
    }

    public void PanoramaOn(bool isDobleClick)
    {
        this.isDobleClick = isDobleClick;
        if (!Constants.IsStartTutorial && RsUIMode.Default == RsUIMode.Current && !this.onPanorama && RsGlobalGameStatusMgr.Get.CurrentStatusIsPlaying)
        {
            // Unlike a failed precondition, this return leaves lastTouchTime as it was, so Update
            // calls again on the next frame while extra windows stay open.
            if (!this.IsDefaultUIGroup())
            {
                return;
            }

            RsUIAtlasMaterialMgr.IsPanoramaMode = true;
            this.lastTouchTime = Time.time;
            this.onPanorama = true;
            // Saved before the UI mode changes, so PanoramaOff can put it back.
            this.lastViewMode = ObjectManager.instance.CurrentViewMode;
            if (RsUIPanelFieldBalloon.Get != null)
            {
                RsUIPanelFieldBalloon.Get.gameObject.SetActive(false);
            }
            if (RsUIPanelIndicatorMgr.Get != null)
            {
                RsUIPanelIndicatorMgr.Get.gameObject.SetActive(false);
            }
            RsUIMode.Begin(eRsUIMode.HideAll, RsUIMode.eOption.useWindowTask);
        }
        else
        {
            // Resetting the clock makes Update wait another full PanoramaDelay before trying
            // again.
            this.lastTouchTime = Time.time;
        }
    }

    private bool IsDefaultUIGroup()
    {
        // Rebuilds defaultWindows from the Default mode data, then returns true only if every
        // shown window is in it; an empty shown list gives true.
        RsUIModeData modeData = RsUIGlobalWindowMgr.Get.GetModeData(RsUIMode.Default, false);
        this.defaultWindows.Clear();
        for (int i = 0; i < modeData.ShowWindowInfos.Count; i++)
        {
            if (!this.defaultWindows.Contains(modeData.ShowWindowInfos[i].WindowType) && modeData.ShowWindowInfos[i].IsDefaultShow)
            {
                this.defaultWindows.Add(modeData.ShowWindowInfos[i].WindowType);
            }
        }
        bool result = true;
        List<eRsWindowType> showWindowList = RsUIGlobalWindowMgr.Get.GetShowWindowList();
        for (int j = 0; j < showWindowList.Count; j++)
        {
            if (!this.defaultWindows.Contains(showWindowList[j]))
            {
                result = false;
            }
        }
        return result;
    }

    public void PanoramaOff()
    {
        // Has no effect unless the current UI mode is HideAll.
        if (RsUIMode.Current == eRsUIMode.HideAll)
        {
            RsUIAtlasMaterialMgr.IsPanoramaMode = false;
            if (RsUIPanelFieldBalloon.Get != null)
            {
                RsUIPanelFieldBalloon.Get.gameObject.SetActive(true);
            }
            if (RsUIPanelIndicatorMgr.Get != null)
            {
                RsUIPanelIndicatorMgr.Get.gameObject.SetActive(true);
            }
            this.lastTouchTime = Time.time;
            this.onPanorama = false;
            RsUIMode.End(eRsUIMode.HideAll, RsUIMode.eOption.useWindowTask);
            ObjectManager.instance.CurrentViewMode = this.lastViewMode;
            RsTask.Get.AddTaskAtNext(new RsTask_SetLastViewmode());
        }
    }

    /// <summary>
    /// Unlike PanoramaOn, this hides the panels before the window check, fills defaultWindows only
    /// when it is empty, and leaves IsPanoramaMode, lastViewMode and isDobleClick unchanged.
    /// </summary>
    public void PanoramaOn_DoubleClick()
    {
        if (!Constants.IsStartTutorial && RsUIMode.Default == RsUIMode.Current && !this.onPanorama && RsGlobalGameStatusMgr.Get.CurrentStatusIsPlaying)
        {
            if (RsUIPanelFieldBalloon.Get != null)
            {
                RsUIPanelFieldBalloon.Get.gameObject.SetActive(false);
            }
            if (RsUIPanelIndicatorMgr.Get != null)
            {
                RsUIPanelIndicatorMgr.Get.gameObject.SetActive(false);
            }
            RsUIModeData modeData = RsUIGlobalWindowMgr.Get.GetModeData(RsUIMode.Default, false);
            if (this.defaultWindows.Count < 1)
            {
                for (int i = 0; i < modeData.ShowWindowInfos.Count; i++)
                {
                    if (!this.defaultWindows.Contains(modeData.ShowWindowInfos[i].WindowType) && modeData.ShowWindowInfos[i].IsDefaultShow)
                    {
                        this.defaultWindows.Add(modeData.ShowWindowInfos[i].WindowType);
                    }
                }
            }
            bool isOnlyDefaultShown = true;
            List<eRsWindowType> showWindowList = RsUIGlobalWindowMgr.Get.GetShowWindowList();
            for (int j = 0; j < showWindowList.Count; j++)
            {
                if (!this.defaultWindows.Contains(showWindowList[j]))
                {
                    isOnlyDefaultShown = false;
                }
            }
            if (!isOnlyDefaultShown)
            {
                return;
            }
            // If isDobleClick is still true from an earlier PanoramaOn(true), presses end panorama
            // only after 0.6 s, because Time.time - lastTouchTime stays below 0.1 until then.
            this.lastTouchTime = Time.time + 0.5f;
            this.onPanorama = true;
            RsUIMode.Begin(eRsUIMode.HideAll, RsUIMode.eOption.useWindowTask);
        }
        else
        {
            this.lastTouchTime = Time.time;
        }
    }

    /// <summary>
    /// Leaves panorama if it is active, then stops the idle timer until SetStartPanorama is called.
    /// </summary>
    public void SetDisable()
    {
        this.PanoramaOff();
        this.StartPanorama = false;
    }
}
