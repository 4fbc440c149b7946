using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// 기본 task 구조체, 멤버로 VoidFunc와 EnumFunc를 받을 수 있다.
/// </summary>
[Serializable]
public abstract class RsTask_Base
{
    /// <summary>
    /// Set in DoTaskBefore from RealTime.time and read back in DoTaskAfter.
    /// </summary>
    protected float doStartTime;

    protected int m_ChildTaskAmount;

    private RsProgressPrint mMyPrint;
    private RsProgressPrint mChildAllPrint;

    private List<RsTaskInfo> m_ChildTaskInfo;

    private RsTask_Base CurrentChildTask;

    /// <summary>
    /// Held weakly, so a task never keeps its group alive. Once the group is collected, OwnerGroup
    /// reads null.
    /// </summary>
    private System.WeakReference m_OwnerGroup;

    public abstract IEnumerator _DoTask(RsProgressPrint print);

    public bool IsWaitComplete = true;

    public string CompleteFlag = string.Empty;

    /// <summary>
    /// My Amount
    /// </summary>
    protected int m_MyTaskAmount = RsTask.DEFAULT_TASK_AMOUNT;
    public int MyTaskAmount
    {
        get
        {
            return m_MyTaskAmount;
        }
    }

    /// <summary>
    /// ChildTask Amount
    /// </summary>      
    public int ChildTaskAmount
    {
        get
        {
            return m_ChildTaskAmount;
        }
    }

    /// <summary>
    /// 총 task 개수
    /// </summary>
    public int TotalTaskAmount
    {
        get
        {
            // Used for progress weighting. Tasks that change m_ChildTaskAmount at runtime change
            // this total.
            return m_MyTaskAmount + m_ChildTaskAmount;
        }
    }

    /// <summary>
    /// Task의 소유 그룹. 
    /// Task가 Child Task 가 아닌경우 그룹 매니져가 소유자
    /// Task가 Child Task 인 경우, 해당 Task 그룹이 소유자가 된다.
    /// </summary>
    public RsTaskGroup OwnerGroup
    {
        protected get
        {
            if ((m_OwnerGroup == null) || (m_OwnerGroup.Target == null))
            {
                return null;
            }
            else
            {
                return m_OwnerGroup.Target as RsTaskGroup;
            }
        }
        set
        {
            // A new reference is made only when the target differs or no reference exists yet.
            // Setting null stores a weak reference to null.
            if (m_OwnerGroup == null || OwnerGroup != value)
            {
                m_OwnerGroup = new System.WeakReference(value);
            }
        }
    }

    #region Task Function
    /// <summary>
    /// Task 실행 전...
    /// </summary>
    public virtual void DoTaskBefore()
    {
        doStartTime = RealTime.time;
    }

    /// <summary>
    /// Task 실행 후
    /// </summary>         
    public virtual void DoTaskAfter()
    {
        float duration = RealTime.time - doStartTime;
    }

    public virtual void ProgressUpdate()
    {

    }

    /// <summary>
    /// Task의 디버그용 문자열
    /// </summary>
    /// <returns></returns>
    public virtual string DebugString()
    {
        return ToString();
    }

    /// <summary>
    /// Step에서 보여줄 문구. CheckReqest 함수에서 사용함
    /// </summary>
    /// <returns></returns>
    public virtual string RequestString()
    {
        return DebugString();
    }
    #endregion

    #region Delegate
    public delegate void Void_Func();
    public delegate IEnumerator Enumerator_Func(RsProgressPrint print);
    #endregion
    /// <summary>
    ///  코루틴
    /// </summary>
    /// <returns></returns>
    protected Coroutine StartCoroutine(System.Collections.IEnumerator routine)
    {
        // Coroutines run on the owner group when there is one, otherwise on the global manager. A
        // collected group falls back to the manager.
        if (OwnerGroup != null)
        {
            return OwnerGroup.StartCoroutine(routine);
        }
        else
        {
            return RsTaskGroupManager.Get.StartCoroutine(routine);
        }
    }
}
