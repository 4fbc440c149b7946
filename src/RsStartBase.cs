using UnityEngine;

/// <summary>
/// Base for startup scene scripts. Awake counts how many times a start has run and registers this
/// object as the current start.
/// </summary>
public class RsStartBase : MonoBehaviour
{
    protected static System.WeakReference   mWeakCurrentStart;  // 현재 실행하고 있는 Start Class


    public static  int                      RsStartAwakeCount = 0;  // Start에서의 Awake 호출횟수..

    


    // 현재 실행하고 있는 Start Class를 반환하는..
    public static RsStartBase CurrentStart
    {
        // Returns null when nothing was set, null was assigned, or the referenced object has been
        // collected.
        get
        {
            if (mWeakCurrentStart != null 
                && mWeakCurrentStart.Target != null)
            {
                return mWeakCurrentStart.Target as RsStartBase;
            }

            return null;
        }
        set
        {
            if (value != null)
            {
                if (mWeakCurrentStart == null                   // 처음이거나 weakReference가 리청수가 0이거나
                    ||
                    CurrentStart != value)                      // 현재 CurrentStart와 다른 개체면
                {
                    // Held through a WeakReference, so this static field alone never keeps an old
                    // scene's start object alive.
                    mWeakCurrentStart = new System.WeakReference(value);
                }
                else
                {
                    RsStartBase  tmpStart = mWeakCurrentStart.Target as RsStartBase;
                    if (tmpStart != value)                     // weakReference 대상이 Null이 아니며 value와 다른 값이면
                    {
                        mWeakCurrentStart = new System.WeakReference(value);
                    }
                    else
                    {
                        // 그대로 weak 레퍼런스 가지고 갑시다..
                    }
                }                
            }
            else
            {
                // value가 null이 온다면 그냥 weak reference도 null로..
                mWeakCurrentStart = null;
            }
        }
    }


    // 현재 실행중인 Start가 최초 시작의 Start인지 여부
    public static bool IsFirstStart
    {
        // True only for the first start that ever woke. A later start scene raises the count to 2
        // or more.
        get { return RsStartAwakeCount == 1 ? true : false; }
    }


    public virtual void Awake()
    {
        // The count is raised before registering, so subclass Awake code that runs after
        // base.Awake already sees the new count and CurrentStart.
        ++RsStartAwakeCount;
        CurrentStart    = this;
    }

    public virtual void OnStatusChanged(eRsGameStatus prevStatus, eRsGameStatus newStatus)
    {
        
    }
}
