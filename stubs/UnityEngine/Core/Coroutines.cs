// Stand-in for the Unity engine (coroutine scheduler): runs each coroutine to its next yield and resumes it when what it waits for is done.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Internal
{
	internal static class Coroutines
	{
		internal enum Wait { None, NextFrame, Seconds, EndOfFrame, FixedUpdate, Coroutine, AsyncOp }

		static readonly List<Coroutine> s_All = new List<Coroutine>();
		static bool s_InEndOfFrame;

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine co = new Coroutine();
			co.m_Owner = owner;
			co.m_Root = routine;
			co.m_MethodName = methodName;
			co.m_Stack.Push(routine);
			owner.m_Coroutines.Add(co);
			s_All.Add(co);
			Step(co);
			return co;
		}

		internal static void Reset()
		{
			s_All.Clear();
		}

		static void Finish(Coroutine co)
		{
			co.m_Done = true;
			co.m_Stack.Clear();
			if (co.m_Owner != null)
				co.m_Owner.m_Coroutines.Remove(co);
		}

		static void Step(Coroutine co)
		{
			if (co.m_Done || co.m_Running)
				return;
			co.m_Running = true;
			try
			{
				while (true)
				{
					if (co.m_Done)
						return;
					if (co.m_Stack.Count == 0)
					{
						Finish(co);
						return;
					}
					IEnumerator top = co.m_Stack.Peek();
					bool more;
					try
					{
						more = top.MoveNext();
					}
					catch (Exception e)
					{
						EngineLoop.ReportException(e);
						Finish(co);
						return;
					}
					if (co.m_Done)
						return;
					if (!more)
					{
						co.m_Stack.Pop();
						continue;
					}
					object cur = top.Current;
					if (cur is IEnumerator nested)
					{
						co.m_Stack.Push(nested);
						continue;
					}
					SetWait(co, cur);
					return;
				}
			}
			finally
			{
				co.m_Running = false;
			}
		}

		static void SetWait(Coroutine co, object cur)
		{
			co.m_WaitOn = null;
			co.m_ResumeFrame = Time.frameCount + 1;
			if (cur is WaitForSeconds w)
			{
				co.m_Wait = Wait.Seconds;
				co.m_ResumeTime = Time.time + w.m_Seconds;
			}
			else if (cur is WaitForEndOfFrame)
			{
				co.m_Wait = Wait.EndOfFrame;
				co.m_ResumeFrame = s_InEndOfFrame ? Time.frameCount + 1 : Time.frameCount;
			}
			else if (cur is WaitForFixedUpdate)
			{
				co.m_Wait = Wait.FixedUpdate;
			}
			else if (cur is Coroutine c)
			{
				co.m_Wait = Wait.Coroutine;
				co.m_WaitOn = c;
			}
			else if (cur is AsyncOperation op)
			{
				co.m_Wait = Wait.AsyncOp;
				co.m_WaitOn = op;
			}
			else
			{
				co.m_Wait = Wait.NextFrame;
			}
		}

		static bool Ready(Coroutine co)
		{
			switch (co.m_Wait)
			{
				case Wait.NextFrame:
					return Time.frameCount >= co.m_ResumeFrame;
				case Wait.Seconds:
					return Time.frameCount >= co.m_ResumeFrame && Time.time >= co.m_ResumeTime;
				case Wait.Coroutine:
					return ((Coroutine)co.m_WaitOn).m_Done;
				case Wait.AsyncOp:
					return ((AsyncOperation)co.m_WaitOn).isDone;
				default:
					return false;
			}
		}

		static void Run(Func<Coroutine, bool> ready)
		{
			Coroutine[] snapshot = s_All.ToArray();
			foreach (Coroutine co in snapshot)
			{
				if (co.m_Done)
					continue;
				if (co.m_Owner == null || co.m_Owner.m_Destroyed)
				{
					Finish(co);
					continue;
				}
				if (ready(co))
					Step(co);
			}
			s_All.RemoveAll(c => c.m_Done);
		}

		// after Update: yield null, WaitForSeconds, waits on other coroutines and async operations
		internal static void RunUpdatePhase() { Run(Ready); }

		internal static void RunFixedPhase() { Run(co => co.m_Wait == Wait.FixedUpdate && Time.frameCount >= co.m_ResumeFrame); }

		internal static void RunEndOfFramePhase()
		{
			s_InEndOfFrame = true;
			try { Run(co => co.m_Wait == Wait.EndOfFrame && Time.frameCount >= co.m_ResumeFrame); }
			finally { s_InEndOfFrame = false; }
		}

		internal static int Count { get { return s_All.Count; } }

		// "Owner (Script): Outer > Inner waits Kind" for each running coroutine (diagnostics)
		internal static IEnumerable<string> Describe()
		{
			foreach (Coroutine co in s_All.ToArray())
			{
				if (co.m_Done)
					continue;
				List<string> frames = new List<string>();
				foreach (IEnumerator e in co.m_Stack)
					frames.Insert(0, e.GetType().Name);
				string wait = co.m_Wait.ToString();
				if (co.m_WaitOn != null)
					wait += " " + co.m_WaitOn.GetType().Name;
				yield return (co.m_Owner == null ? "?" : co.m_Owner.name + " (" + co.m_Owner.GetType().Name + ")") + ": " + string.Join(" > ", frames) + " waits " + wait;
			}
		}
	}

	internal sealed class Invoker
	{
		internal readonly string MethodName;
		internal float Time;
		internal readonly float Repeat;

		static readonly List<MonoBehaviour> s_Owners = new List<MonoBehaviour>();

		internal Invoker(string methodName, float time, float repeat)
		{
			MethodName = methodName;
			Time = time;
			Repeat = repeat;
		}

		internal static void Register(MonoBehaviour mb)
		{
			if (!s_Owners.Contains(mb))
				s_Owners.Add(mb);
		}

		internal static void Reset() { s_Owners.Clear(); }

		internal static void RunPhase()
		{
			float now = UnityEngine.Time.time;
			foreach (MonoBehaviour mb in s_Owners.ToArray())
			{
				if (mb.m_Destroyed)
				{
					mb.m_Invokes.Clear();
					continue;
				}
				foreach (Invoker inv in mb.m_Invokes.ToArray())
				{
					if (inv.Time > now || !mb.m_Invokes.Contains(inv))
						continue;
					if (inv.Repeat > 0f)
						inv.Time += inv.Repeat;
					else
						mb.m_Invokes.Remove(inv);
					if (mb.m_GameObject != null && mb.m_GameObject.activeInHierarchy)
						Messages.CallByName(mb, inv.MethodName);
					if (mb.m_Destroyed)
						break;
				}
			}
			s_Owners.RemoveAll(mb => mb.m_Invokes.Count == 0);
		}
	}
}
