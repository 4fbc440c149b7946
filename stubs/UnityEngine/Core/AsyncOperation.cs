// Stand-in for the Unity engine (UnityEngine.AsyncOperation): a piece of work finished by the frame loop; coroutines can wait on it.
using System;
using System.Collections.Generic;
using UnityEngine.Internal;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		static readonly List<AsyncOperation> s_Pending = new List<AsyncOperation>();

		internal bool m_IsDone;
		internal float m_Progress;
		Action<AsyncOperation> m_Completed;

		public bool isDone { get { return m_IsDone; } }
		public float progress { get { return m_IsDone ? 1f : m_Progress; } }
		public int priority { get; set; }
		public bool allowSceneActivation { get; set; } = true;

		public event Action<AsyncOperation> completed
		{
			add
			{
				if (m_IsDone) value(this);
				else m_Completed += value;
			}
			remove { m_Completed -= value; }
		}

		// queue this operation: the frame loop calls Step() once a frame until it returns true
		internal void Begin()
		{
			s_Pending.Add(this);
		}

		// one frame of work; true when finished
		internal virtual bool Step() { return true; }

		internal void Complete()
		{
			if (m_IsDone) return;
			m_IsDone = true;
			m_Progress = 1f;
			Action<AsyncOperation> cb = m_Completed;
			m_Completed = null;
			if (cb != null)
			{
				try { cb(this); }
				catch (Exception e) { EngineLoop.ReportException(e); }
			}
		}

		internal static void RunPhase()
		{
			foreach (AsyncOperation op in s_Pending.ToArray())
			{
				bool done;
				try { done = op.Step(); }
				catch (Exception e) { EngineLoop.ReportException(e); done = true; }
				if (done)
				{
					s_Pending.Remove(op);
					op.Complete();
				}
			}
		}

		internal static void Reset() { s_Pending.Clear(); }
	}
}
