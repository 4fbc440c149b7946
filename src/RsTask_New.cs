/*
 * Each class here is one step for the task runner: a subclass of RsTask_Base whose _DoTask
 * coroutine does the work and reports progress as a 0..1 fraction through an RsProgressPrint,
 * which may be null and is checked before every Output call. Constructors set the base fields
 * m_MyTaskAmount and, for some tasks, m_ChildTaskAmount. The steps toggle an object, load a scene,
 * show timed fake progress, run delegates, set the game status, initialise and release game data
 * singletons, build UI windows, show or hide the packet wait window, and fetch login bonus and
 * lucky box data. The steps share state only through global managers such as RsGlobalUserMgr and
 * RsUIGlobalWindowMgr. RsTask_LoginBonusMonthly waits while the daily login bonus window is
 * showing, and on Valrinor it shows data that RsTask_LoginBonus stored.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;

/// <summary>
/// Sets a GameObject's active flag as one step, then yields null once.
/// </summary>
public class RsTask_ObjectActive : RsTask_Base
{
    private GameObject m_Object;
    private bool m_Active;

    public RsTask_ObjectActive( GameObject obj, bool active )
    {
        m_Object = obj;
        m_Active = active;

        // The own amount is fixed at zero here, while the other constructors take it as a
        // parameter.
        m_MyTaskAmount = 0;
    }

    public override IEnumerator _DoTask( RsProgressPrint print )
    {
        // Unity's overloaded == also treats a destroyed object as null, so an object destroyed
        // after construction is skipped as well.
        if( m_Object != null )
        {
            m_Object.SetActive( m_Active );
        }
        yield return null;
    }

    public override string DebugString()
    {
        return string.Format( "RsTask_AlphaChange(), m_Object={0}", m_Object.name );
    }
}

// ////////////////////////////////////////////////////////////////////////////////
// for Character Creation
// ////////////////////////////////////////////////////////////////////////////////
public class RsTask_LoadingPrologue : RsTask_Base
{
    public RsTask_LoadingPrologue()
    {

    }

    /// <summary>
    /// Loads the prologue, then creates each window listed in the AccountCreate mode data, one per
    /// yield, with progress running up to 0.8. After that it spawns and despawns a character and
    /// outputs 1.0.
    /// </summary>
    public override IEnumerator _DoTask( RsProgressPrint print )
    {
        RsPrologueMgr.Get.LoadPrologue();
        // global 윈도우를 생성한다.
        {
            // If no mode data comes back, no windows are made and progress jumps from nothing
            // straight to 1.0 below.
            RsUIModeData modeData = RsUIGlobalWindowMgr.Get.GetModeData( eRsUIMode.AccountCreate, false );
            if( modeData != null )
            {
                int nmax = modeData.ShowWindowInfos.Count;
                int n = 0;
                for( int idx = 0; idx < modeData.ShowWindowInfos.Count; ++idx )
                {
                    RsUIModeWindowInfo info = modeData.ShowWindowInfos[idx];

                    RsUIGlobalWindowMgr.Get.MakeWindow(info.WindowType);

                    ++n;
                    if( print != null )
                    {
                        // The float cast keeps the division from being integer division, which
                        // would print 0 until the last window. With nmax 4, outputs are 0.2, 0.4,
                        // 0.6 and 0.8.
                        print.Output( (float)n / nmax * 0.8f, false );
                    }
                    // Yielding a plain value makes a Unity coroutine resume on the next frame, so
                    // window creation is spread over frames.
                    yield return true;
                }
            }

            // The character is despawned straight away, and nothing here uses it between the two
            // calls.
            var character = RsGlobalUserMgr.Get.SpawnCharacter( CDAccountCreate.Get, true );
            RsGlobalUserMgr.Get.DespawnCharacter( character );
        }

        if( print != null )
        {
            print.Output( 1.0f, false );
        }

        yield return new WaitForEndOfFrame();
    }
}

// ////////////////////////////////////////////////////////////////////////////////
// for Loading Scene
// ////////////////////////////////////////////////////////////////////////////////
public class RsTask_LoadingScene : RsTask_Base
{
    protected string m_LevelName;
    /// <summary>
    /// Kept in a field so ProgressUpdate, which runs outside this coroutine, can read the load
    /// progress.
    /// </summary>
    protected AsyncOperation m_Async;
    protected RsProgressPrint m_ProgressPrint;
    protected bool m_Additive;

    /// <summary>
    /// Lets derived classes construct the task without a level name and fill the fields themselves.
    /// </summary>
    protected RsTask_LoadingScene() { }
    /// <summary>
    /// With bAddtive false the scene loads in Single mode, replacing the loaded scenes. With true
    /// it is added alongside them.
    /// </summary>
    public RsTask_LoadingScene( string levelname, bool bAddtive = false, int myAmount = RsTask.DEFAULT_TASK_AMOUNT, int childAmount = 0 )
    {
        m_MyTaskAmount = myAmount;
        m_ChildTaskAmount = childAmount;
        m_LevelName = levelname;
        m_Additive = bAddtive;
    }

    public override IEnumerator _DoTask( RsProgressPrint print )
    {
        m_ProgressPrint = print;
        // Clearing the operation first stops ProgressUpdate from reading an operation left from an
        // earlier run until the new one exists.
        m_Async = null;

        if( false == m_Additive )
        {
            m_Async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync( m_LevelName, UnityEngine.SceneManagement.LoadSceneMode.Single );
        }
        else
        {
            m_Async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync( m_LevelName, UnityEngine.SceneManagement.LoadSceneMode.Additive );
        }

        // A null operation is only logged. Yielding null below then waits just one frame instead
        // of the load.
        if( m_Async == null )
        {
            Debug.LogError( "RsTask_LoadingSceneWithAssetBundle() -> LoadLevelAsync Error!!!" );
        }

        // Yielding an AsyncOperation resumes the coroutine once the scene load is done. After that
        // it waits for the end of that frame and one more frame.
        yield return m_Async;

        yield return new WaitForEndOfFrame();
        yield return null;
    }

    /// <summary>
    /// Does nothing until _DoTask has stored both the operation and the printer. Clamp01 keeps the
    /// output within 0..1.
    /// </summary>
    public override void ProgressUpdate()
    {
        if( m_Async != null && m_ProgressPrint != null )
        {
            m_ProgressPrint.Output( Mathf.Clamp01( m_Async.progress ), false );
        }
    }

    public override string DebugString()
    {
        return string.Format( "RsTask_LoadingScene(), LevelName={0}", m_LevelName );
    }
}


// ////////////////////////////////////////////////////////////////////////////////
// for FakeProgressPrint
// ////////////////////////////////////////////////////////////////////////////////
public class RsTask_FakeProgressPrint : RsTask_Base
{
    /// <summary>
    /// The start time is taken here, not when _DoTask runs. Time spent waiting before the task
    /// starts counts toward the duration, and if the duration has already passed, the loop ends at
    /// once with no output.
    /// </summary>
    public RsTask_FakeProgressPrint( float duration, int amount )
    {
        m_duration = duration;
        m_start = Time.realtimeSinceStartup;

        m_MyTaskAmount = amount;
    }

    /// <summary>
    /// Outputs elapsed/duration and then sleeps a random 0.5 to 2 seconds, capped at the time left.
    /// With duration 3, at 1.2 s it outputs 0.4, then waits at most 1.8 s. A duration of zero or
    /// less exits immediately, and this task never outputs 1.0 itself.
    /// </summary>
    public override IEnumerator _DoTask( RsProgressPrint print )
    {
        while( true )
        {
            float spend = Time.realtimeSinceStartup - m_start;

            if( m_duration <= spend )
                break;

            if( print != null )
            {
                print.Output( spend / m_duration, false );
            }

            float remain = m_duration - spend;
            float wait = Mathf.Min( UnityEngine.Random.Range( 0.5f, 2.0f ), remain );

            // WaitForSeconds follows Time.timeScale while elapsed time uses real time, so the gap
            // between outputs stretches or shrinks with timeScale.
            yield return new WaitForSeconds( wait );
        }

        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Duration in seconds, and the realtimeSinceStartup value at construction.
    /// </summary>
    float m_duration, m_start;
}

// ////////////////////////////////////////////////////////////////////////////////
// for Func
// ////////////////////////////////////////////////////////////////////////////////
public class RsTask_ExecuteFunc : RsTask_Base
{
    /// <summary>
    /// Only DebugString reads the name.
    /// </summary>
    string m_FuncName;
    Void_Func[] m_VoidFunc;

    /// <summary>
    /// With no funcs given, params yields an empty array and the task just yields once.
    /// </summary>
    public RsTask_ExecuteFunc( int amount, string funcName, params Void_Func[] funcs )
    {
        m_MyTaskAmount = amount;
        m_FuncName = funcName;
        m_VoidFunc = funcs;
    }

    /// <summary>
    /// Runs the delegates in array order, one per frame. A null entry is skipped but still takes
    /// its frame, so 3 delegates take 4 yields in all.
    /// </summary>
    public override IEnumerator _DoTask( RsProgressPrint print )
    {
        if( m_VoidFunc != null )
        {
            for( int i = 0; i < m_VoidFunc.Length; i++ )
            {
                if( m_VoidFunc[i] != null )
                {
                    m_VoidFunc[i]();
                }

                yield return null;
            }
        }

        yield return null;
    }

    public override string DebugString()
    {
        return string.Format( "RsTask_ExecuteFunc(), FuncName={0}", m_FuncName );
    }
}

// ////////////////////////////////////////////////////////////////////////////////
// GameStatus 
// ////////////////////////////////////////////////////////////////////////////////
public class RsTask_GameStatus : RsTask_Base
{
    private eRsGameStatus m_GameStatus;

    /// <summary>
    /// Defaults to an own amount of 1 and a child amount of 1000.
    /// </summary>
    public RsTask_GameStatus( eRsGameStatus status, int myAmount = 1, int childAmount = 1000 )
    {
        m_MyTaskAmount = myAmount;
        m_ChildTaskAmount = childAmount;

        m_GameStatus = status;
    }

    public override IEnumerator _DoTask( RsProgressPrint print )
    {
        RsGlobalGameStatusMgr.Get.CurrentStatus = m_GameStatus;

        // Ends at once after setting the status, with no frame wait inside this coroutine.
        yield break;
    }

    public override string DebugString()
    {
        return string.Format( "RsTask_GameStatus = {0}", m_GameStatus );
    }
}

// ////////////////////////////////////////////////////////////////////////////////
// for LoadingGameData
// ////////////////////////////////////////////////////////////////////////////////
public class RsTask_PreLoadingGameData : RsTask_Base
{
    public RsTask_PreLoadingGameData( int taskamount )
    {
        m_MyTaskAmount = taskamount;
    }

    /// <summary>
    /// Initialises in order the tween manager (0.1), sound (0.2), the game data block (0.2 to 0.8)
    /// and the prefab pool (1.0). If any singleton is missing, it shows a quit box and ends the
    /// task without running later steps.
    /// </summary>
    public override IEnumerator _DoTask( RsProgressPrint print )
    {
        //RsTweener management data
        if( RsUITweenAnimManager.Get != null )
        {
            RsUITweenAnimManager.Get.Init();
        }
        else
        {
            RsUtil.ShowQuitBox( RsUtil.eReLoginKind.RsUITweenAnimManager_Is_Null );
            yield break;
        }

        yield return null;

        if( print != null )
        {
            print.Output( 0.10f, false );
        }

        //Sound management data
        if( RsUISoundManager.Get != null )
        {
            RsUISoundManager.Get.Init();
        }
        else
        {
            RsUtil.ShowQuitBox( RsUtil.eReLoginKind.RsUISoundManager_Is_Null );
            yield break;
        }

        yield return null;

        if( print != null )
        {
            print.Output( 0.2f, false );
        }

        // RsGameDataMgr
        if( RsGameDataMgr.IsInstancing )
        {
            // The sub-printer from Split is null when there is no printer, so _LoadAll gets null
            // too.
            var gameDataPrint = (print != null) ? print.Split( 0.2f, 0.8f, 1 ) : null;

            RsUtil.BeginMemoryCheck( "RsGameDataMgr.LoadAll" );

            RsGameDataMgr.Get.Init();
            // Init runs before the load. Yielding the started coroutine makes this task wait until
            // _LoadAll finishes.
            yield return StartCoroutine( RsGameDataMgr.Get._LoadAll( gameDataPrint ) );

            if( RsSqliteDBMgr.Instance != null )
            {
                RsSqliteDBMgr.Instance.Clear();
            }

            yield return null;

            if( print != null )
            {
                print.Output( 0.7f, false );
            }

            // RsNetGameData
            if( RsNetGameData.Get != null )
            {
                RsNetGameData.Get.Init();
            }
            else
            {
                // Ending here also skips the destroy, the bundle unload and EndMemoryCheck below.
                RsUtil.ShowQuitBox( RsUtil.eReLoginKind.RsNetGameData_Is_Null );
                yield break;
            }

            // destroy
            if( RsGameDataMgr.IsInstancing )
            {
                // This runs only after RsNetGameData.Init, so that Init still sees the manager.
                // The object is destroyed, its bundle is unloaded with true, and a collection is
                // forced before the next frame.
                UnityEngine.Object.DestroyObject( RsGameDataMgr.Get.gameObject );
            }
            RsUtil.UnloadAssetBundle( eBundleNameType.Singleton_GameData.ToString(), true );

            System.GC.Collect();
            yield return null;

            if( print != null )
            {
                print.Output( 0.8f, false );
            }

            RsUtil.EndMemoryCheck( "RsGameDataMgr.LoadAll" );
        }

        //RsPrefabPool management data
        if( RsPrefabPool.Get != null )
        {
            // Runs whether or not the game data block ran. Without that block, progress goes from
            // 0.2 straight to 1.0.
            RsPrefabPool.Get.Init();
        }
        else
        {
            RsUtil.ShowQuitBox( RsUtil.eReLoginKind.RsPrefabPool_Is_Null );
            yield break;
        }

        yield return null;

        if( print != null )
        {
            print.Output( 1.0f, false );
        }
    }

    public override string DebugString()
    {
        return string.Format( "RsTask_PreLoadingGameData()" );
    }
}

// ////////////////////////////////////////////////////////////////////////////////
// MakeWindow
// ////////////////////////////////////////////////////////////////////////////////
public class RsTask_MakeWindow : RsTask_Base
{
    private eRsWindowType[] m_MakeWindowTypes;

    public RsTask_MakeWindow( int amount, bool editorPause, params eRsWindowType[] winTypes )
    {
        m_MyTaskAmount = amount;

        m_MakeWindowTypes = winTypes;
    }

    /// <summary>
    /// Creates the windows in order, outputs (i+1)/Length and waits for the end of the frame after
    /// each. For 4 types the outputs are 0.25, 0.5, 0.75 and 1.0. A null array creates nothing.
    /// </summary>
    public override IEnumerator _DoTask( RsProgressPrint print )
    {
        if( m_MakeWindowTypes != null )
        {
            for( int i = 0; i < m_MakeWindowTypes.Length; i++ )
            {
                RsUIGlobalWindowMgr.Get.MakeWindow( m_MakeWindowTypes[i] );

                if( print != null )
                {
                    print.Output( (float)(i + 1) / m_MakeWindowTypes.Length, false );
                }

                yield return new WaitForEndOfFrame();
            }
        }

        yield return null;
    }

    public override string DebugString()
    {
        string wintype = string.Empty;
        foreach( var type in m_MakeWindowTypes )
        {
            if( wintype.Length > 0 )
            {
                wintype += ", ";
            }

            wintype += type.ToString();
        }

        return string.Format( "RsTask_MakeWindow(), WindowType={0}", wintype );
    }
}

// ////////////////////////////////////////////////////////////////////////////////
// MakeWindowGroup
// ////////////////////////////////////////////////////////////////////////////////
public class RsTask_MakeWindowGroup : RsTask_Base
{
    private eRsWindowGroup[] m_MakeWindowGroups;

    /// <summary>
    /// The own amount scales with the group count: 100 per group with 3 groups gives 300. A null
    /// array gives 0.
    /// </summary>
    public RsTask_MakeWindowGroup( int amountForGroup, params eRsWindowGroup[] groups )
    {
        if( groups != null )
        {
            m_MyTaskAmount = amountForGroup * groups.Length;
        }
        else
        {
            m_MyTaskAmount = 0;
        }

        m_MakeWindowGroups = groups;
    }

    /// <summary>
    /// The first pass totals the windows in every group, and the second pass creates them. A zero
    /// total creates nothing and never divides.
    /// </summary>
    public override IEnumerator _DoTask( RsProgressPrint print )
    {
        if( m_MakeWindowGroups != null )
        {
            int totalWindowCount = 0;

            for( int groupIdx = 0; groupIdx < m_MakeWindowGroups.Length; ++groupIdx )
            {
                List<eRsWindowType> list = RsUIGlobalWindowMgr.Get.GetWindowTypeList( m_MakeWindowGroups[groupIdx] );

                totalWindowCount += list.Count;
            }

            int currentWindowCount = 0;
            for( int i = 0; i < m_MakeWindowGroups.Length; ++i )
            {
                List<eRsWindowType> list = RsUIGlobalWindowMgr.Get.GetWindowTypeList( m_MakeWindowGroups[i] );

                for( int j = 0; j < list.Count; ++j )
                {
                    var winType = list[j];

                    RsUIGlobalWindowMgr.Get.MakeWindow( winType );

                    if( print != null )
                    {
                        // Progress is output before the counter rises, so it shows windows done
                        // before this one. With 10 windows it outputs 0, 0.1 and so on up to 0.9,
                        // never 1.0.
                        print.Output( (float)currentWindowCount / totalWindowCount, false );
                    }

                    ++currentWindowCount;

                    // Yields only after every fifth window, for example the 5th and 10th, so up to
                    // five windows are built in one frame.
                    if( currentWindowCount % 5 == 0 )
                        yield return new WaitForEndOfFrame();
                }
            }
        }

        yield return null;
    }

    public override string DebugString()
    {
        string wintype = string.Empty;
        foreach( var group in m_MakeWindowGroups )
        {
            if( wintype.Length > 0 )
            {
                wintype += ", ";
            }

            wintype += group.ToString();
        }

        return string.Format( "RsTask_MakeWindowGroup(), WindowGroup={0}", wintype );
    }
}

public class RsTask_PacketWaitShow : RsTask_Base
{
    public RsTask_PacketWaitShow()
    {

    }

    /// <summary>
    /// Does nothing without a wait window. Otherwise it shows the window under the
    /// RsTask_PacketWait lock, which RsTask_PacketWaitHide releases with false under the same lock.
    /// </summary>
    public override IEnumerator _DoTask( RsProgressPrint print )
    {
        if( RsUIGlobalCommon.Get.PacketWaitWindow == null ) yield break;

        //패킷 대기 윈도우가 실제로 숨겨졌는지는 RsUITimeEvent.cs을 참조하시오.
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow( eRsLock.RsTask_PacketWait, true, false );
    }

    public override string DebugString()
    {
        return string.Format( "RsTask_PacketWaitShow" );
    }
}

public class RsTask_PacketWaitHide : RsTask_Base
{
    public RsTask_PacketWaitHide()
    {

    }

    public override IEnumerator _DoTask( RsProgressPrint print )
    {
        if( RsUIGlobalCommon.Get.PacketWaitWindow == null ) yield break;

        //패킷 대기 윈도우가 실제로 숨겨졌는지는 RsUITimeEvent.cs을 참조하시오.
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow( eRsLock.RsTask_PacketWait, false, false );
    }

    public override string DebugString()
    {
        return string.Format( "RsTask_PacketWaitHide" );
    }
}

public class RsTask_LoginBonus : RsTask_Base
{
    public RsTask_LoginBonus()
    {

    }

    /// <summary>
    /// Waits for the etc data request behind the wait window. Then, if there is no tutorial manager
    /// or the main room tutorial is complete, it requests the login bonus for the current network
    /// kind; other network kinds send nothing. Otherwise it defers the bonus by setting dailyReset
    /// and registering the event callback.
    /// </summary>
    public override IEnumerator _DoTask( RsProgressPrint print )
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow( eRsLock._LoginBonus, true, false );

        yield return StartCoroutine( RsLuckyBoxMgr.Get._Request_EtcData() );

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow( eRsLock._LoginBonus, false, false );

        // 신규 튜토리얼이 완료하지 않았다면 로그인 보너스 보여주지 않는다.
        if( null == RsTutorialManager.GET || true == RsGlobalUserMgr.Get.MyData.Tutorial.isTutorialComplete_MainRoom )
        {
            RsUIGlobalCommon.Get.SetActivePacketWaitWindow( eRsLock._LoginBonus, true, false );

            // 로그인 보너스 체크

            if( RsNetwork.Kind == eRsNetworkKind.Valrinor )
            {
                var req = new CheckInGamePromotionReq();
                // The yielded request calls Res_CheckInGamePromotion, which fills both the daily
                // and the monthly bonus data.
                yield return RsNetwork.Get.RequestValrinor<CheckInGamePromotionRes>( req, Res_CheckInGamePromotion );
            }
            else if( RsNetwork.Kind == eRsNetworkKind.Client )
            {
                var req = new ZenteDex.Network.REQ_LOGINBONUS();
                yield return RsNetwork.Get.Request<ZenteDex.Network.RES_LOGINBONUS>( req, Res_LoginBonux_Client );
            }

            RsUIGlobalCommon.Get.SetActivePacketWaitWindow( eRsLock._LoginBonus, false, false );
        }
        else
        {
            // 보지 못한 로그인 보너스는 튜토리얼 종료 후 보여준다.
            RsGlobalUserMgr.Get.MyData.LoginBonus.dailyReset = true;
            RsGlobalUserMgr.Get.MyData.LoginBonus.SetEventCallback();
        }

        yield return new WaitForEndOfFrame();
    }

    public void Res_LuckyBoxNewTagInfo( RsEtcDataResultGroup res )
    {
        RsLuckyBoxMgr.Get.SetNewTagInfo( res );
    }

    /// <summary>
    /// Data is stored only on SUCCESS. It returns PassThrough whatever the result.
    /// </summary>
    public eCommonResponse Res_CheckInGamePromotion( Ref_CmdResult cmdResult, CheckInGamePromotionRes res, EventArgs args, Res_ValrinorSubInfo subInfo )
    {
        if( cmdResult == Ref_CmdResult.SUCCESS )
        {
            RsGlobalUserMgr.Get.MyData.LoginBonus.SetByValrinor( res );
            RsGlobalUserMgr.Get.MyData.LoginBonusMonthly.SetByValrinor( res );
        }

        return eCommonResponse.PassThrough;
    }

    public eCommonResponse Res_LoginBonux_Client( Ref_CmdResult cmdResult, ZenteDex.Network.RES_LOGINBONUS res, EventArgs args )
    {
        if( cmdResult == Ref_CmdResult.SUCCESS )
        {
            RsGlobalUserMgr.Get.MyData.LoginBonus.SetByClient( res );

            // Clearing first drops the posts held before this response, before SetByDB adds those
            // in res.PostDict and the post box object is refreshed.
            RsGlobalUserMgr.Get.MyData.PostBox.PostDict.Clear();
            RsGlobalUserMgr.Get.MyData.PostBox.SetByDB( res.PostDict );
            RsGlobalUserMgr.Get.MyData.PostBox.RefreshPostBoxObject();
        }

        return eCommonResponse.PassThrough;
    }
}

public class RsTask_LoginBonusMonthly : RsTask_Base
{
    public RsTask_LoginBonusMonthly()
    {

    }

    /// <summary>
    /// Polls each frame while the daily bonus window is showing. Unlike RsTask_LoginBonus, it reads
    /// the tutorial flag with no check for a null tutorial manager.
    /// </summary>
    public override IEnumerator _DoTask( RsProgressPrint print )
    {
        while( RsGlobalUserMgr.Get.MyData.LoginBonus.isShowLoginBonusWindow == true )
        {
            yield return true;
        }

        // 신규 튜토리얼을 완료해야 보여줄수 있다.
        if( true == RsGlobalUserMgr.Get.MyData.Tutorial.isTutorialComplete_MainRoom )
        {
            RsUIGlobalCommon.Get.SetActivePacketWaitWindow( eRsLock._LoginBonus, true, false );

            if( RsNetwork.Kind == eRsNetworkKind.Valrinor )
            {
                // The Valrinor path sends no request and shows the monthly data stored earlier by
                // Res_CheckInGamePromotion.
                if( RsGlobalUserMgr.Get.MyData.LoginBonusMonthly.rewardResult != null && RsUIMode.WindowLoginBonusMonthly != null )
                    RsUIMode.WindowLoginBonusMonthly.ShowMonthLoginBonus( RsGlobalUserMgr.Get.MyData.LoginBonusMonthly, true );
            }
            else if( RsNetwork.Kind == eRsNetworkKind.Client )
            {
                var req = new ZenteDex.Network.REQ_LOGINBONUSMONTHLY();
                // The callback stores the monthly data and refreshes the post box, without
                // clearing it first.
                yield return RsNetwork.Get.Request<ZenteDex.Network.RES_LOGINBONUSMONTHLY>( req, Res_LoginBonus_Client );
            }

            RsUIGlobalCommon.Get.SetActivePacketWaitWindow( eRsLock._LoginBonus, false, false );
        }

        yield return new WaitForEndOfFrame();
    }

    public eCommonResponse Res_LoginBonus_Client( Ref_CmdResult cmdResult, ZenteDex.Network.RES_LOGINBONUSMONTHLY res, EventArgs args )
    {
        if( cmdResult == Ref_CmdResult.SUCCESS )
        {
            RsGlobalUserMgr.Get.MyData.LoginBonusMonthly.SetByClient( res );
            RsGlobalUserMgr.Get.MyData.PostBox.RefreshPostBoxObject();
        }

        return eCommonResponse.PassThrough;
    }
}

public class RsTask_LuckyBoxList : RsTask_Base
{
    private bool m_bError = false;


    /// <summary>
    /// Passing true forces a list request even if the last refresh is recent.
    /// </summary>
    public RsTask_LuckyBoxList( bool bError = false )
    {
        m_bError = bError;
    }


    /// <summary>
    /// Requests the list when at least 30 real seconds have passed since LastRefreshTime, or when
    /// the error flag is set. With a last refresh at 100 s and now at 125 s, only the error flag
    /// triggers a request. The main list window's scroll layout is updated either way.
    /// </summary>
    public override IEnumerator _DoTask( RsProgressPrint print )
    {
        // 리스트 정보 요청
        if( ( 30.0f <= ( Time.realtimeSinceStartup - RsLuckyBoxMgr.Get.LastRefreshTime ) ) || m_bError )
        {
            yield return StartCoroutine( RsRequest._LuckyBox_GetLuckyBox() );
        }

        RsUIWindowLuckyBox window = RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowLuckyBox>( eRsWindowType.LuckyBox_MainList );
        window.UpdateLayoutScroll();

        yield return true;
    }
}
