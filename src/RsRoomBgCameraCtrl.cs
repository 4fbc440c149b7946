/*
 * Lazily created singleton for the room background camera. The first read of Get loads the prefab
 * through RsUtil.ResourcesLoad, instantiates it, keeps it across scene loads and caches its
 * component; IsInstancing tests the cache without creating anything. SetRoomField switches the
 * main camera to depth-only clearing and shows this object, while SetMyhomeField switches it to a
 * solid-colour clear and hides this object. In the TestRoomBG scene, Start marks the game as
 * playing and applies the room setup itself.
 */
using UnityEngine;


/// <summary>
/// RsRoomBgCameraCtrl
/// </summary>
public class RsRoomBgCameraCtrl : MonoBehaviour
{
    public static RsRoomBgCameraCtrl Get
    {
        get
        {
            if ((null == m_instance) && m_IsAllowMake)
            {
                GameObject loadobj = (GameObject)RsUtil.ResourcesLoad("Singleton/RsRoomBgCamera", eBundleNameType.Singleton_RoomBGCamera, false, false);
                GameObject obj     = GameObject.Instantiate( loadobj );
                DontDestroyOnLoad( obj );
                m_instance = obj.GetComponent<RsRoomBgCameraCtrl>();
            }
            return m_instance;
        }
    }


    /// <summary>
    /// インスタンスの有無
    /// </summary>
    public static bool IsInstancing
    {
        // Reads the field directly, so unlike Get it never loads or instantiates the prefab.
        get { return (m_instance != null) ? true : false; }
    }


    /// <summary>
    /// Start
    /// </summary>
    private void Start()
    {
        // Only in this test scene does the object configure itself; in other scenes the callers
        // choose between SetRoomField and SetMyhomeField.
        if ("TestRoomBG" == Application.loadedLevelName)
        {
            RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.Playing;

            this.SetRoomField();
        }
    }


    /// <summary>
    /// マイホームのフィールド設定
    /// </summary>
    public void SetMyhomeField()
    {
        if ((null != CameraCtrl.instance) && (null != CameraCtrl.instance.MainCamera))
        {
            CameraCtrl.instance.MainCamera.clearFlags = CameraClearFlags.SolidColor;
        }
        RsUtil.SetActive(gameObject, false);
    }


    /// <summary>
    /// ルームのフィールド設定
    /// </summary>
    public void SetRoomField()
    {
        if ((null != CameraCtrl.instance) && (null != CameraCtrl.instance.MainCamera))
        {
            // With Depth clearing, the main camera keeps the colour already in the buffer and
            // draws over it, instead of filling it with a solid colour first.
            CameraCtrl.instance.MainCamera.clearFlags = CameraClearFlags.Depth;
        }
        RsUtil.SetActive(gameObject, true);
    }

    // プロパティ
    static  bool    m_IsAllowMake   = true;
    private static  RsRoomBgCameraCtrl      m_instance;   // 自身のインスタンス

}
