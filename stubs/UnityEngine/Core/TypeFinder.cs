// Stand-in for the Unity engine (script lookup): finds a script class by name in the loaded assemblies, as the engine does for AddComponent("Name") and assets.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Internal
{
	public static class TypeFinder
	{
		static readonly Dictionary<string, Type> s_Cache = new Dictionary<string, Type>();

		public static Type Find(string name)
		{
			if (string.IsNullOrEmpty(name))
				return null;
			Type found;
			if (s_Cache.TryGetValue(name, out found) && found != null)
				return found;
			found = null;
			LoadReferenced();
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name, false);
				if (t != null) { found = t; break; }
			}
			if (found == null)
			{
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				{
					if (a.IsDynamic) continue;
					Type[] types;
					try { types = a.GetTypes(); }
					catch (ReflectionTypeLoadException e) { types = e.Types; }
					foreach (Type t in types)
						if (t != null && t.Name == name && !t.IsNested)
						{
							found = t;
							break;
						}
					if (found != null) break;
				}
			}
			if (found != null)
				s_Cache[name] = found;
			return found;
		}

		static bool s_Loaded;

		// the program's own assemblies (the game's scripts) may not be loaded yet when a script is first asked for by name
		static void LoadReferenced()
		{
			if (s_Loaded)
				return;
			s_Loaded = true;
			Assembly entry = Assembly.GetEntryAssembly();
			if (entry == null)
				return;
			foreach (AssemblyName n in entry.GetReferencedAssemblies())
			{
				try { Assembly.Load(n); }
				catch (Exception) { }
			}
		}
	}
}
