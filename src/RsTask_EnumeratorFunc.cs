/*
 * Runs its enumerator functions in order, each to completion. When there is more than one
 * function, each gets its own slice of the progress print. By default the task amount is the
 * function count, and the debug name comes from the first function.
 */
using ZenteDex.Network;
using System;
using System.Collections.Generic;

/// <summary>
/// Enumerator generic function task
/// </summary>
public class RsTask_EnumeratorFunc : RsTask_Base
{
	private Enumerator_Func[] m_EnumeratorFunc = null;

	private string m_FuncName;
	public RsTask_EnumeratorFunc(params Enumerator_Func[] funcs)
	{
		m_MyTaskAmount = funcs.Length;
		m_EnumeratorFunc = funcs;
		// funcs must hold at least one entry; an empty array fails at funcs[0].
		if (funcs[0] != null) m_FuncName = funcs[0].ToString();
		else m_FuncName = string.Empty;
	}

	public RsTask_EnumeratorFunc(int myAmount, params Enumerator_Func[] funcs)
	{
		m_MyTaskAmount = myAmount;
		m_EnumeratorFunc = funcs;
		if (funcs[0] != null) m_FuncName = funcs[0].ToString();
		else m_FuncName = string.Empty;
	}

	public override System.Collections.IEnumerator _DoTask(RsProgressPrint print)
	{
		for (int i = 0; i < m_EnumeratorFunc.Length; ++i)
		{
			if (m_EnumeratorFunc[i] != null)
			{
				RsProgressPrint childPrint = print;
				if (print != null && m_EnumeratorFunc.Length > 1)
					childPrint = print.Split(i, i + 1, m_EnumeratorFunc.Length);
				yield return StartCoroutine(m_EnumeratorFunc[i](childPrint));
			}
		}
		yield return null;
	}

	#region Debug
	public override string DebugString()
	{
		return string.Format("RsTask_EnumeratorFunc(), FuncName={0}", m_FuncName);
	}
	#endregion
}
