/*
 * Owns Time.timeScale for the whole game. Each slow-motion request is kept as an RsTimeScaleInfo
 * with its own duration and a running stopwatch. Every frame, UpdateTimeScale drops the expired
 * requests and applies the lowest scale among those still active. A system-menu pause overrides
 * everything with 0. The same per-frame Update also drives the ZenteDex CDTimer timers, and the
 * singleton object carries an RsGlobalHeapValueTick component as well.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;


public class RsGlobalTimeMgr : MonoBehaviour
{
    #region [ Attribute ] *******************************************************************************************************************

    // 스태틱 인스턴스 선언
    static private RsGlobalTimeMgr m_Instance;
    static private bool m_IsAllowMake = true;
    private bool m_PauseBySystemMenu;

    private List< RsTimeScaleInfo > m_GlobalTimeScaleList		 = new List<RsTimeScaleInfo>();	// TimeScale이 정확하게 몇초 유지되었는지 체크하기위한 리스트.., 갯수 체크가 목적, 인스턴스화 하지 말것.
    private List< RsTimeScaleInfo > m_GlobalTimeScaleRemoveList  = new List<RsTimeScaleInfo>();	// 지워야 할 리스트..

    static public bool IsInstancing
    {
        get { return ( m_Instance != null ) ? true : false; }
    }

    // 스태틱 인스턴스 가져옴
    static public RsGlobalTimeMgr Get
    {
        get
        {
            if( m_Instance == null && m_IsAllowMake ) {

                // 게임오브젝트 만들어서 엔진에 컴포넌트 등록
                GameObject kObject = new GameObject();
                kObject.name = "RsGlobalTimeMgr";
                kObject.AddComponent< RsGlobalTimeMgr >();
                // Both components are attached to the same persistent object, so they share its
                // lifetime.
                kObject.AddComponent< RsGlobalHeapValueTick >();
                m_Instance = kObject.GetComponent< RsGlobalTimeMgr >();
                DontDestroyOnLoad( kObject );
            }
            else {

            }

            return m_Instance;
        }
    }

#endregion

    void OnApplicationQuit()
    {
        m_IsAllowMake = false;

        if( m_Instance == this ) {
            m_Instance = null;
        }
    }

    public void OnDestroy()
    {
        if( m_Instance == this ) {
            m_Instance = null;
        }
    }

    public void Init()
    {
        // The setter only recomputes when the value changes, so calling Init while already
        // unpaused does nothing here.
        this.PauseBySystemMenu = false;
    }

    public bool PauseBySystemMenu
    {
        set
        {
            if( m_PauseBySystemMenu != value )
            {
                m_PauseBySystemMenu = value;
                this.UpdateTimeScale();
            }
        }
        get { return m_PauseBySystemMenu; }
    }

#region [TimeScale 관련..]
    public void AddTimeScale( float Seconds, float TimeScale )
    {
        // Only positive durations with a scale below 1 are kept, so a request can only slow time
        // down. Example: AddTimeScale(2, 0.5) followed by AddTimeScale(1, 0.2) gives 0.2 for the
        // first second, then 0.5 until two seconds have passed, then 1.
        if( Seconds > 0f && TimeScale < 1f )
        {
            this.m_GlobalTimeScaleList.Add( new RsTimeScaleInfo( Seconds, TimeScale ) );
            this.UpdateTimeScale();
        }
    }

    private void UpdateTimeScale()
    {
        // The request list is left alone while paused, and because the stopwatches measure real
        // time, requests keep expiring during the pause.
        if( this.m_PauseBySystemMenu==true ) {
            Time.timeScale = 0f;
        }
        else if( this.m_GlobalTimeScaleList != null && this.m_GlobalTimeScaleList.Count > 0 )
        {
            // Starts at normal speed, and each active request can only lower it.
            float kScale = 1f;
            bool kIsRemove = false;

            this.m_GlobalTimeScaleRemoveList.Clear();
            for( int i = 0; i < this.m_GlobalTimeScaleList.Count; ++ i ) {
                RsTimeScaleInfo kTimeScaleInfo = this.m_GlobalTimeScaleList[ i ];
                if( kTimeScaleInfo != null ) {
                    // Expired entries are collected first and removed afterwards, so the indexed
                    // loop does not skip entries.
                    if( kTimeScaleInfo.IsComplete() ) {
                        this.m_GlobalTimeScaleRemoveList.Add( kTimeScaleInfo );
                        kIsRemove = true;
                    }
                    else { 
                        if( kTimeScaleInfo.m_Scale < kScale ) {
                            kScale = kTimeScaleInfo.m_Scale;
                        }
                    }
                }
            }

            // 지우기...
            for( int i = 0; i < this.m_GlobalTimeScaleRemoveList.Count; ++ i ) {
                RsTimeScaleInfo kRemoveInfo = this.m_GlobalTimeScaleRemoveList[ i ];
                if( kRemoveInfo != null ) {
                    this.m_GlobalTimeScaleList.Remove( kRemoveInfo );
                }
            }
            this.m_GlobalTimeScaleRemoveList.Clear();

            // The recursive pass recomputes over the pruned list, and the assignment below then
            // applies this pass's minimum. If every entry had expired, kScale is still 1.
            if( kIsRemove == true ) {
                this.UpdateTimeScale();
            }

            Time.timeScale = kScale;
        }
        else {
            Time.timeScale = 1f;
        }
    }
#endregion


#region [ Unity 관련~ ]
    private void Update()
    {
        #region [ Timer Update ] 
        // Timers are advanced before the time scale is recomputed for this frame.
        ZenteDex.GameContext.CDTimer.UpdateTimers();
        #endregion

        #region [ TimeScale Trun On/Off Update ]
        this.UpdateTimeScale();
        #endregion
    }
#endregion


#region [ Clear ]
    public void Clear()
    {
        this.m_GlobalTimeScaleList.Clear();
        // With the list now empty, this sets the scale to 1 unless the system menu pause is on.
        this.UpdateTimeScale();

        #region [ Timer Clear ]
        ZenteDex.GameContext.CDTimer.ClearTimers();
        #endregion
    }
#endregion
}

/// <summary>
/// A single slow-motion request. Its stopwatch starts when it is constructed, so the duration
/// counts real time and is not affected by Time.timeScale.
/// </summary>
public class RsTimeScaleInfo
{
    public float m_Seconds;
    public Stopwatch m_Stopwatch;
    public float m_Scale = 1f;
    public RsTimeScaleInfo( float seconds, float scale )
    {
        this.m_Seconds =  seconds;
        this.m_Scale = scale;
        this.m_Stopwatch = Stopwatch.StartNew();
    }

    public bool IsComplete()
    {
        // The comparison is strict, so a 1.5 second request finishes only once more than 1500 ms
        // have passed.
        if( ( this.m_Stopwatch.ElapsedMilliseconds / 1000f ) > this.m_Seconds ) {
            return true;
        }

        return false;
    }
}
