/*
 * Lazily creates a scene-persistent holder for two movement markers, one for a successful move and
 * one for a failed one, loaded from a resource prefab the first time Get is read. Each public Show
 * hides both markers, shows the chosen one at a position, tile or controller, then copies that
 * marker's auto-hide settings into a shared timer. LateUpdate counts the timer down in unscaled
 * time and hides both markers when it runs out. After the application quits, Get no longer creates
 * an instance.
 */
using UnityEngine;

public class RsIndicatorCharMoveMgr : MonoBehaviour
{
    private static RsIndicatorCharMoveMgr m_Instance = null;

    [SerializeField] public RsIndicatorCharMove m_MoveSuccess;
    [SerializeField] public RsIndicatorCharMove m_MoveFail;

    /// <summary>
    /// Cleared on quit; while it is false, Get returns null instead of loading the prefab again.
    /// </summary>
    private static bool m_IsAllowMake = true;
    public enum ShowType
    {
        MoveSuccess = 0,
        MoveFail = 1,
    }
    /// <summary>
    /// Checks for an instance without creating one.
    /// </summary>
    public static bool IsInstancing { get { return (m_Instance != null) ? true : false; } }
    public static RsIndicatorCharMoveMgr Get
    {
        get {
            if (m_Instance == null && m_IsAllowMake)
            {
                GameObject resGo = (GameObject)RsUtil.ResourcesLoad("Etc/Indicator_Chr_move", eBundleNameType.Etc, false, false);
                GameObject go = MonoBehaviour.Instantiate(resGo);
                MonoBehaviour.DontDestroyOnLoad(go);

                m_Instance = go.GetComponent<RsIndicatorCharMoveMgr>();
                // If the prefab lacks this component, m_Instance stays null and the next Get loads
                // the prefab again.
                if (null != m_Instance)
                {
                    m_Instance.Hide();
                }
            }

            return m_Instance;
        }
    }

    /// <summary>
    /// Only one timer exists, so the most recently shown marker's settings replace any earlier
    /// ones.
    /// </summary>
    private bool m_bAutoHide = false;
    private float m_timer = 0.0f;
    private void OnApplicationQuit()
    {
        m_IsAllowMake = false;

        if (m_Instance == this)
        {
            m_Instance = null;
        }
    }
    /// <summary>
    /// Hides both markers, which also releases any placement-object link, and frees the singleton
    /// slot so Get can create a new instance.
    /// </summary>
    private void OnDestroy()
    {
        this.Hide();

        if (m_Instance == this)
        {
            m_Instance = null;
        }
    }
    public void Show(Vector3 v, bool isSuccess)
    {
        // Hiding both markers first keeps at most one visible.
        Hide();
        if(true == isSuccess)
        {
            Show(m_MoveSuccess, v);
        }
        else
        {
            Show(m_MoveFail, v);
        }
    }
    public void Show(RsFieldActionCtrl ctrl, bool isSuccess = false)
    {
        Hide();
        if (true == isSuccess)
        {
            Show(m_MoveSuccess, ctrl);
        }
        else
        {
            Show(m_MoveFail, ctrl);
        }
    }
    public void Show(TileCoord tileCoord, bool isSuccess = false)
    {
        Hide();
        RsFieldTileInfo info = RsFieldTileMgr.Get.GetTileInfo(tileCoord);
        // An unknown tile leaves both markers hidden and leaves the auto-hide timer as it was.
        if(null != info)
        {
            if (true == isSuccess)
            {
                Show(m_MoveSuccess, info.position);
            }
            else
            {
                Show(m_MoveFail, info.position);
            }
        }
    }
    public void Hide()
    {
        if (null != m_MoveSuccess)
        {
            m_MoveSuccess.Hide();
        }
        if (null != m_MoveFail)
        {
            m_MoveFail.Hide();
        }
    }
    private void Show(RsIndicatorCharMove charmove, Vector3 v)
    {
        if (null != charmove)
        {
            charmove.Show(v);
        }

        // This runs even for a null marker; SetAutoHide then returns early and the earlier timer
        // state is kept.
        SetAutoHide(charmove);
    }
    private void Show(RsIndicatorCharMove charmove, RsFieldActionCtrl ctrl)
    {
        if (null != charmove)
        {
            charmove.Show(ctrl);
        }

        SetAutoHide(charmove);
    }
    private void SetAutoHide(RsIndicatorCharMove charmove)
    {
        if (null == charmove)
        {
            return;
        }

        m_bAutoHide = charmove.UseAutoHide;
        m_timer = charmove.AutoHideTime;
    }
    private void LateUpdate()
    {
        if(m_bAutoHide)
        {
            // Unscaled time lets the markers disappear even when Time.timeScale is zero. Example:
            // with UseAutoHide true and AutoHideTime 3, both markers hide on the first LateUpdate
            // after three real seconds.
            m_timer -= Time.unscaledDeltaTime;
            if (m_timer <= 0.0f)
            {
                Hide();
                m_bAutoHide = false;
            }
        }
    }
}
