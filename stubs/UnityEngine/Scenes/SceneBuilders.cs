// Stand-in for the Unity engine (the build's scene list): no scene files exist, so each scene name maps to code that makes its objects.
// The player (or a test) registers them: SceneBuilders.Register("MainLogin", () => new GameObject("Start", typeof(...))).
using System;
using System.Collections.Generic;

namespace UnityEngine.Internal
{
	public static class SceneBuilders
	{
		static readonly List<KeyValuePair<string, Action>> s_Builders = new List<KeyValuePair<string, Action>>();

		public static void Register(string sceneName, Action build)
		{
			for (int i = 0; i < s_Builders.Count; i++)
				if (s_Builders[i].Key == sceneName)
				{
					s_Builders[i] = new KeyValuePair<string, Action>(sceneName, build);
					return;
				}
			s_Builders.Add(new KeyValuePair<string, Action>(sceneName, build));
		}

		public static void Clear() { s_Builders.Clear(); }

		public static bool Has(string sceneName) { return IndexOf(sceneName) >= 0; }

		public static int IndexOf(string sceneName)
		{
			for (int i = 0; i < s_Builders.Count; i++)
				if (s_Builders[i].Key == sceneName)
					return i;
			return -1;
		}

		public static string NameOf(int index)
		{
			return index >= 0 && index < s_Builders.Count ? s_Builders[index].Key : null;
		}

		internal static void Build(string sceneName)
		{
			int i = IndexOf(sceneName);
			if (i < 0 || s_Builders[i].Value == null)
				return;
			try
			{
				s_Builders[i].Value();
			}
			catch (Exception e)
			{
				EngineLoop.ReportException(e);
			}
		}
	}
}
