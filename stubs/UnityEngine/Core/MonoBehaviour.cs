// Stand-in for the Unity engine (UnityEngine.MonoBehaviour): scripts; coroutines, Invoke timers and message hooks run by the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Internal;

namespace UnityEngine
{
	public partial class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;
		internal bool m_Started;
		internal bool m_EnableCalled;
		internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();
		internal readonly List<Invoker> m_Invokes = new List<Invoker>();

		public bool useGUILayout { get; set; } = true;

		public static void print(object message) { Debug.Log(message); }

		// ---- coroutines ----

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// In this stub, a null routine only logs an error and returns null, unlike Unity,
			// which throws a NullReferenceException ("routine is null").
			if (routine == null)
			{
				Debug.LogError("StartCoroutine: routine is null");
				return null;
			}
			if (m_GameObject == null || !m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Coroutines.Start(this, routine, null);
		}

		[Obsolete("use StartCoroutine")]
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Messages.FindMethod(GetType(), methodName, value);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			if (!m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			IEnumerator routine = (IEnumerator)Messages.Invoke(this, m, value);
			if (routine == null)
				return null;
			return Coroutines.Start(this, routine, methodName);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			if (routine == null) return;
			foreach (Coroutine c in m_Coroutines.ToArray())
				if (c.m_Root == routine)
					c.Stop();
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && routine.m_Owner == this)
				routine.Stop();
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in m_Coroutines.ToArray())
				if (c.m_MethodName == methodName)
					c.Stop();
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in m_Coroutines.ToArray())
				c.Stop();
		}

		// ---- Invoke ----

		public void Invoke(string methodName, float time)
		{
			m_Invokes.Add(new Invoker(methodName, Time.time + Math.Max(0f, time), -1f));
			Invoker.Register(this);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			m_Invokes.Add(new Invoker(methodName, Time.time + Math.Max(0f, time), repeatRate));
			Invoker.Register(this);
		}

		public void CancelInvoke() { m_Invokes.Clear(); }

		public void CancelInvoke(string methodName) { m_Invokes.RemoveAll(i => i.MethodName == methodName); }

		public bool IsInvoking() { return m_Invokes.Count > 0; }

		public bool IsInvoking(string methodName) { return m_Invokes.Exists(i => i.MethodName == methodName); }
	}
}
