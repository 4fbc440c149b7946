/*
 * Reports progress by mapping a local 0..1 fraction into the sub-range from m_Min to m_Max and
 * passing the result to a callback, together with optional data held either weakly or strongly.
 * Split carves child reporters out of the parent's range, so nested steps report into one overall
 * scale.
 */
using System;
public class RsProgressPrint
{
    public delegate void _Func(float val, bool IgnoreTip);
	private float m_Min = 0f; 
	private float m_Max = 1f; 
    public RsProgressPrint(_Func func, bool bWeak = true, System.Object data = null)
    {
        m_Func = func;
        SetCustomData(bWeak, data);
    }

    public RsProgressPrint(_Func func,float min,float max ,bool bWeak=true, System.Object data=null)
    {
		m_Min = min;
		m_Max = max;
		m_Func = func;
        SetCustomData(bWeak, data);
    }
    public float Min
    {
        get { return m_Min; }
    }
    public float Max
    {
        get { return m_Max; }
    }
    /// <summary>
    /// Weak mode with null data clears only the weak reference, and strong mode leaves any weak
    /// reference in place.
    /// </summary>
    public void SetCustomData(bool bWeak, System.Object data)
    {
        if (bWeak)
        {
            if (data != null)
            {
                m_WeakData = new WeakReference(data);
            }
            else
            {
                m_WeakData = null;
            }
        }
        else
        {
            m_StrongData = data;
        }
    }
    /// <summary>
    /// Live weak data wins over strong data, and a failed cast yields null.
    /// </summary>
    public T GetCustomData<T>() where T:class
    {
        if (m_WeakData != null && m_WeakData.Target != null)
        {
            return m_WeakData.Target as T;
        }
        else if (m_StrongData != null) 
        {
            return m_StrongData as T;
        }
        return null;
    }
    /// <summary>
    /// With range 0..1 and splitMax 4, Split(1,2,4) covers 0.25..0.5. A splitMax of zero or less
    /// returns null.
    /// </summary>
    public RsProgressPrint Split(float start,float end,float splitMax)
    {
        if(splitMax>0)
        {
            float all = (m_Max - m_Min)/splitMax;
            if (m_WeakData != null && m_WeakData.Target != null)
            {
                return new RsProgressPrint(m_Func, m_Min + all * start, m_Min + all * end, true, m_WeakData.Target);
            }
            else
            {
                return new RsProgressPrint(m_Func, m_Min + all * start, m_Min + all * end, false, m_StrongData);
            }
        }
        return null;
    }
    public void Output(float factor , bool IgnoreTip=false)
    {
        if(m_Func != null)
        {
            // The factor is clamped to 0..1, so with range 0.25..0.5 a factor of 0.5 reports
            // 0.375.
            factor = Math.Max(0f,factor);
            factor = Math.Min(1f,factor);
            float fVar = (m_Max-m_Min)*factor;
            m_Func(m_Min + fVar , IgnoreTip);
        }
    }
    private _Func m_Func = null;
    private System.WeakReference m_WeakData = null;
    private System.Object m_StrongData = null;
}
