// Stand-in for the Unity engine (RuntimeInitializeOnLoadMethod): static methods so marked run once when the player starts,
// before the first scene loads (BeforeSceneLoad) or right after it (AfterSceneLoad, the default).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Internal;

namespace UnityEngine
{
	/// <summary>
	/// Only these two load types exist in this stub, while Unity also has AfterAssembliesLoaded,
	/// BeforeSplashScreen and SubsystemRegistration.
	/// </summary>
	public enum RuntimeInitializeLoadType
	{
		AfterSceneLoad = 0,
		BeforeSceneLoad = 1
	}

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
	public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute
	{
		public RuntimeInitializeOnLoadMethodAttribute() { loadType = RuntimeInitializeLoadType.AfterSceneLoad; }
		public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) { this.loadType = loadType; }
		public RuntimeInitializeLoadType loadType { get; private set; }
	}
}

namespace UnityEngine.Internal
{
	internal static class RuntimeInitialize
	{
		static List<KeyValuePair<MethodInfo, RuntimeInitializeLoadType>> s_Methods;
		static bool s_BeforeDone, s_AfterDone;

		static List<KeyValuePair<MethodInfo, RuntimeInitializeLoadType>> Methods()
		{
			if (s_Methods != null)
				return s_Methods;
			s_Methods = new List<KeyValuePair<MethodInfo, RuntimeInitializeLoadType>>();
			TypeFinder.Find(typeof(Object).FullName);   // loads the program's assemblies
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (a.IsDynamic || a == typeof(Object).Assembly || !References(a))
					continue;
				Type[] types;
				try { types = a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
				{
					if (t == null) continue;
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						RuntimeInitializeOnLoadMethodAttribute attr = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
						if (attr != null && m.GetParameters().Length == 0 && !m.ContainsGenericParameters)
							s_Methods.Add(new KeyValuePair<MethodInfo, RuntimeInitializeLoadType>(m, attr.loadType));
					}
				}
			}
			return s_Methods;
		}

		static bool References(Assembly a)
		{
			string engine = typeof(Object).Assembly.GetName().Name;
			foreach (AssemblyName n in a.GetReferencedAssemblies())
				if (n.Name == engine)
					return true;
			return false;
		}

		static void Run(RuntimeInitializeLoadType kind)
		{
			foreach (KeyValuePair<MethodInfo, RuntimeInitializeLoadType> kv in Methods())
			{
				if (kv.Value != kind)
					continue;
				try { kv.Key.Invoke(null, null); }
				catch (TargetInvocationException e) { EngineLoop.ReportException(e.InnerException ?? e); }
			}
		}

		internal static void BeforeFirstScene()
		{
			if (s_BeforeDone) return;
			s_BeforeDone = true;
			Run(RuntimeInitializeLoadType.BeforeSceneLoad);
		}

		internal static void AfterFirstScene()
		{
			if (s_AfterDone) return;
			s_AfterDone = true;
			Run(RuntimeInitializeLoadType.AfterSceneLoad);
		}
	}
}
