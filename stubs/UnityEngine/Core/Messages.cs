// Stand-in for the Unity engine (script messages): finds a script's Awake/Start/Update/... and SendMessage targets by name, and calls them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Internal
{
	internal static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_Cache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

		// every method of that name (0 or 1 parameter) the script or its own base classes declare, nearest first
		internal static MethodInfo[] Candidates(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!s_Cache.TryGetValue(type, out byName))
				s_Cache[type] = byName = new Dictionary<string, MethodInfo[]>();
			MethodInfo[] found;
			if (byName.TryGetValue(name, out found))
				return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Flags))
				{
					if (m.Name != name || m.IsGenericMethodDefinition || m.GetParameters().Length > 1)
						continue;
					bool hidden = false;
					foreach (MethodInfo other in list)
						if (other.GetBaseDefinition() == m.GetBaseDefinition() || SameParams(other, m))
							hidden = true;
					if (!hidden)
						list.Add(m);
				}
			}
			found = list.ToArray();
			byName[name] = found;
			return found;
		}

		static bool SameParams(MethodInfo a, MethodInfo b)
		{
			ParameterInfo[] pa = a.GetParameters(), pb = b.GetParameters();
			if (pa.Length != pb.Length) return false;
			for (int i = 0; i < pa.Length; i++)
				if (pa[i].ParameterType != pb[i].ParameterType) return false;
			return true;
		}

		internal static MethodInfo FindMethod(Type type, string name, object value)
		{
			MethodInfo[] cands = Candidates(type, name);
			if (cands.Length == 0)
				return null;
			MethodInfo none = null, one = null;
			foreach (MethodInfo m in cands)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0)
				{
					if (none == null) none = m;
				}
				else if (one == null)
				{
					Type pt = ps[0].ParameterType;
					if (value == null ? !pt.IsValueType || Nullable.GetUnderlyingType(pt) != null : pt.IsInstanceOfType(value))
						one = m;
				}
			}
			if (value != null)
				return one ?? none;
			return none ?? one ?? cands[0];
		}

		internal static object Invoke(MonoBehaviour target, MethodInfo m, object value)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				object arg = value;
				Type pt = ps[0].ParameterType;
				if (arg == null && pt.IsValueType)
					arg = Activator.CreateInstance(pt);
				else if (arg != null && !pt.IsInstanceOfType(arg))
				{
					try { arg = Convert.ChangeType(arg, pt); }
					catch (Exception) { Debug.LogError("Failed to call function " + m.Name + " of class " + target.GetType().Name + ": wrong parameter type"); return null; }
				}
				args = new object[] { arg };
			}
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				EngineLoop.ReportException(e.InnerException ?? e);
				return null;
			}
		}

		// call a script's method by name; a method returning IEnumerator is started as a coroutine
		internal static bool CallByName(MonoBehaviour target, string name, object value = null)
		{
			MethodInfo m = FindMethod(target.GetType(), name, value);
			if (m == null)
				return false;
			object result = Invoke(target, m, value);
			if (result is IEnumerator routine && !target.m_Destroyed && target.m_GameObject != null && target.m_GameObject.activeInHierarchy)
				Coroutines.Start(target, routine, null);
			return true;
		}

		// an engine message (Awake, Update, ...): only a method with exactly that many parameters
		internal static void CallLifecycle(MonoBehaviour target, string name)
		{
			foreach (MethodInfo m in Candidates(target.GetType(), name))
				if (m.GetParameters().Length == 0)
				{
					object result = Invoke(target, m, null);
					// In this stub, any lifecycle method that returns IEnumerator is started as a
					// coroutine, Awake included, unlike Unity, where Awake cannot act as a
					// coroutine.
					if (result is IEnumerator routine && !target.m_Destroyed && target.m_GameObject != null && target.m_GameObject.activeInHierarchy)
						Coroutines.Start(target, routine, name);
					return;
				}
		}

		internal static void CallLifecycle(MonoBehaviour target, string name, bool arg)
		{
			foreach (MethodInfo m in Candidates(target.GetType(), name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && ps[0].ParameterType == typeof(bool))
				{
					Invoke(target, m, arg);
					return;
				}
				if (ps.Length == 0)
				{
					Invoke(target, m, null);
					return;
				}
			}
		}

		internal static bool Has(Type type, string name)
		{
			foreach (MethodInfo m in Candidates(type, name))
				if (m.GetParameters().Length == 0)
					return true;
			return false;
		}

		// SendMessage: every script on an active object, enabled or not
		internal static bool Send(GameObject go, string name, object value)
		{
			if (go == null || go.m_Destroyed || (!go.m_IsAsset && !go.activeInHierarchy))
				return false;
			bool found = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (c.m_Destroyed)
					continue;
				if (c is MonoBehaviour mb)
					found |= CallByName(mb, name, value);
			}
			return found;
		}
	}
}
