// Stand-in for the Unity engine (loaded assets): what Resources/AssetBundle loading has made, for FindObjectsOfTypeAll and unloading.
using System;
using System.Collections.Generic;

namespace UnityEngine.Internal
{
	internal static class Assets
	{
		static readonly List<Object> s_Loaded = new List<Object>();

		internal static void Add(Object o)
		{
			if (!s_Loaded.Contains(o))
				s_Loaded.Add(o);
		}

		internal static void Forget(Object o) { s_Loaded.Remove(o); }

		internal static IEnumerable<Object> LoadedOfType(Type type)
		{
			foreach (Object o in s_Loaded.ToArray())
				if (!o.m_Destroyed && type.IsInstanceOfType(o))
					yield return o;
		}
	}
}
