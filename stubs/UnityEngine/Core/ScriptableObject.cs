// Stand-in for the Unity engine (UnityEngine.ScriptableObject): data objects made by CreateInstance or loaded from Resources.
using System;
using System.Reflection;
using UnityEngine.Internal;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public ScriptableObject() { }

		public static ScriptableObject CreateInstance(string className)
		{
			Type t = TypeFinder.Find(className);
			if (t == null || !typeof(ScriptableObject).IsAssignableFrom(t))
			{
				Debug.LogError("Instance of " + className + " couldn't be created because there is no script with that name.");
				return null;
			}
			return CreateInstance(t);
		}

		/// <summary>
		/// In this stub an abstract type makes Activator throw, while Unity logs an error and
		/// returns null.
		/// </summary>
		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			CallMessage(so, "Awake");
			CallMessage(so, "OnEnable");
			return so;
		}

		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		internal static void CallMessage(ScriptableObject so, string name)
		{
			for (Type t = so.GetType(); t != null && t != typeof(ScriptableObject); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m == null)
					continue;
				try { m.Invoke(so, null); }
				catch (TargetInvocationException e) { EngineLoop.ReportException(e.InnerException ?? e); }
				return;
			}
		}

		internal static void CallDestroyMessages(ScriptableObject so)
		{
			CallMessage(so, "OnDisable");
			CallMessage(so, "OnDestroy");
		}
	}
}
