/*
 * Keeps one persistent manager object alive across scene loads, created on first access through
 * Get, whose only job is to call RsFieldDepthChecker.UpdateSettingDepth once per frame in
 * LateUpdate. Once the application starts quitting, Get stops creating a new instance and returns
 * null.
 */
using UnityEngine;
using ZenteDex;


public class RsGlobalSettingDepthMgr : MonoBehaviour {

    #region [ Attribute ] *******************************************************************************************************************

    // 스태틱 인스턴스 선언
    static private RsGlobalSettingDepthMgr m_Instance;

    static public bool IsInstancing
    {
        get { return (null != m_Instance) ? true : false; }
    }

    // 스태틱 인스턴스 가져옴
    static public RsGlobalSettingDepthMgr Get
    {
        get
        {
            // A new object is built only when none exists and quitting has not begun; otherwise
            // the current instance, possibly null, is returned.
            if( m_Instance == null && m_IsAllowMake ) {

                // 게임오브젝트 만들어서 엔진에 컴포넌트 등록
                GameObject kObject = new GameObject();
                kObject.name = "RsGlobalSettingDepthMgr";
                m_Instance = kObject.AddComponent< RsGlobalSettingDepthMgr >();
                DontDestroyOnLoad( kObject );
            }

            return m_Instance;
        }
    }

    /// <summary>
    /// Cleared in OnApplicationQuit so that late calls to Get during shutdown do not create a new
    /// object.
    /// </summary>
    static private bool m_IsAllowMake = true;

    #endregion


    #region [ Function ] ********************************************************************************************************************

    public void Init ()
    {
    }

    /// <summary>
    /// 게임이 종료 혹은 씬이 전처리 될 경우에 호출
    /// </summary>
    void OnApplicationQuit()
    {
        // 더이상 만들 수 없음
        m_IsAllowMake = false;

        // The static reference is cleared only by its own instance, so destroying a stray
        // duplicate leaves the registered one in place.
        if( m_Instance == this )
        {
            m_Instance = null;
        }
    }

    /// <summary>
    /// 메모리 해제
    /// </summary>
    void OnDestroy()
    {
        if( m_Instance == this )
        {
            m_Instance = null;
        }
    }
    #endregion

    #region [ Unity Event ] *****************************************************************************************************************

    void LateUpdate ()
    {
        // LateUpdate runs after every Update of the frame, so the depth update sees the positions
        // set during this frame.
        RsFieldDepthChecker.UpdateSettingDepth();
    }

    #endregion
}
