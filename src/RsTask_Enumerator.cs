/*
 * Wraps one coroutine as a task and runs it through the owner's coroutine host. The print passed
 * in is kept weakly as CurrentPrint so the routine can report through Output, and it is set to
 * full when the routine ends. RequestString, used for duplicate-name checks, returns the routine's
 * name plus an optional suffix.
 */
using System;
using System.Collections;

public class RsTask_Enumerator : RsTask_Base
{
	private string m_Name = string.Empty;
	private string m_RequestName = string.Empty;

	private IEnumerator m_Routine;
	public RsTask_Enumerator(IEnumerator routine, int amount = 100, int childAmount = 0) : base()
	{
		// The name comes from routine.ToString(), so routine must not be null.
		m_Name = routine.ToString();
		m_RequestName = m_Name;
		m_MyTaskAmount = amount;
		m_ChildTaskAmount = childAmount;

		m_Routine = routine;
	}

	public RsTask_Enumerator(IEnumerator routine, string addName, int amount = 100, int childAmount = 0) : base()
	{
		m_Name = routine.ToString();
		// For example, name X with addName "2" gives the request name "X2"; a null or empty
		// addName keeps the plain name.
		if (string.IsNullOrEmpty(addName))
			m_RequestName = m_Name;
		else
			m_RequestName = string.Format("{0}{1}", m_Name, addName);
		m_MyTaskAmount = amount;
		m_ChildTaskAmount = childAmount;

		m_Routine = routine;
	}

	protected WeakReference mWeakCurrentPrint;
	public RsProgressPrint CurrentPrint
	{
		get
		{
			return (mWeakCurrentPrint != null && mWeakCurrentPrint.Target != null) ? (mWeakCurrentPrint.Target as RsProgressPrint) : null;
		} 
		set 
		{
			if (value != null)
			{
				// A new weak reference is made only when the stored print differs, so setting the
				// same print again keeps the existing one.
				if (mWeakCurrentPrint == null || CurrentPrint != value)
				{
					mWeakCurrentPrint = new WeakReference(value);
				}
				else
				{
					RsProgressPrint print = mWeakCurrentPrint.Target as RsProgressPrint;
					if (print != value)
					{
						mWeakCurrentPrint = new WeakReference(value);
					}
				}
			}
			else
			{
				mWeakCurrentPrint = null;
			}
		}
	}

	public override IEnumerator _DoTask(RsProgressPrint print)
	{
		CurrentPrint = print;
		// Progress is marked complete only after the wrapped routine has finished.
		yield return StartCoroutine(m_Routine);
		if (print != null)
			print.Output(1.0f, false);
		// Clears the print, so Output calls after the task ends do nothing.
		CurrentPrint = null;
	}

	public override string DebugString()
	{
		return string.Format("RsTask_Enumerator() = {0}", m_Name);
	}

	public override string RequestString()
	{
		return m_RequestName;
	}

	public void Output(float val)
	{
		if(CurrentPrint != null)
			CurrentPrint.Output(val, false);
	}
}
