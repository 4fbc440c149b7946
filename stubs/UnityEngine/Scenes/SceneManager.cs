// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes by name. No scene files exist: loading a scene
// destroys the objects not kept by DontDestroyOnLoad, then runs the builder registered for that name (SceneBuilders).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.Internal;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single = 0,
		Additive = 1
	}

	public struct Scene
	{
		internal int m_Handle;

		internal Scene(int handle) { m_Handle = handle; }

		public int handle { get { return m_Handle; } }
		public string name { get { SceneManager.SceneInfo i = SceneManager.Info(m_Handle); return i == null ? null : i.Name; } }
		public int buildIndex { get { SceneManager.SceneInfo i = SceneManager.Info(m_Handle); return i == null ? -1 : i.BuildIndex; } }
		public bool isLoaded { get { SceneManager.SceneInfo i = SceneManager.Info(m_Handle); return i != null && i.Loaded; } }
		/// <summary>
		/// The path here is always built from the name under one fixed folder, even for a handle
		/// with no scene (name null), while Unity returns the path of the scene's own asset.
		/// </summary>
		public string path { get { return "Assets/Scenes/" + name + ".unity"; } }
		public bool IsValid() { return SceneManager.Info(m_Handle) != null; }

		public GameObject[] GetRootGameObjects()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Lifetime.LiveGameObjects())
				if (go.m_Transform.m_Parent == null && go.m_SceneHandle == m_Handle)
					list.Add(go);
			return list.ToArray();
		}

		public int rootCount { get { return GetRootGameObjects().Length; } }

		public override bool Equals(object other) { return other is Scene s && s.m_Handle == m_Handle; }
		public override int GetHashCode() { return m_Handle; }
		public static bool operator ==(Scene a, Scene b) { return a.m_Handle == b.m_Handle; }
		public static bool operator !=(Scene a, Scene b) { return a.m_Handle != b.m_Handle; }
	}

	public static class SceneManager
	{
		internal sealed class SceneInfo
		{
			internal string Name;
			internal int BuildIndex;
			internal bool Loaded;
		}

		static readonly Dictionary<int, SceneInfo> s_Scenes = new Dictionary<int, SceneInfo>();
		static int s_NextHandle = 1;
		static int s_Active;
		static readonly List<SceneLoad> s_Queued = new List<SceneLoad>();

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static event UnityAction<Scene> sceneUnloaded;
		public static event UnityAction<Scene, Scene> activeSceneChanged;

		internal static SceneInfo Info(int handle)
		{
			SceneInfo i;
			return s_Scenes.TryGetValue(handle, out i) ? i : null;
		}

		internal static int ActiveHandle
		{
			get
			{
				if (s_Active == 0)
				{
					s_Active = s_NextHandle++;
					s_Scenes[s_Active] = new SceneInfo { Name = "", BuildIndex = 0, Loaded = true };
				}
				return s_Active;
			}
		}

		public static int sceneCount { get { return s_Scenes.Count; } }

		public static Scene GetActiveScene() { return new Scene(ActiveHandle); }

		public static bool SetActiveScene(Scene scene)
		{
			if (Info(scene.m_Handle) == null) return false;
			Scene old = GetActiveScene();
			s_Active = scene.m_Handle;
			UnityAction<Scene, Scene> cb = activeSceneChanged;
			if (cb != null) cb(old, scene);
			return true;
		}

		public static Scene GetSceneByName(string name)
		{
			foreach (KeyValuePair<int, SceneInfo> kv in s_Scenes)
				if (kv.Value.Name == name)
					return new Scene(kv.Key);
			return new Scene(0);
		}

		public static Scene GetSceneAt(int index)
		{
			int i = 0;
			foreach (KeyValuePair<int, SceneInfo> kv in s_Scenes)
				if (i++ == index)
					return new Scene(kv.Key);
			// An index past the last scene gives an invalid Scene in this stub, unlike Unity,
			// which throws an ArgumentException for an out-of-range index.
			return new Scene(0);
		}

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

		// like the engine: the load happens at the start of the next frame
		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			if (!SceneBuilders.Has(sceneName))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			SceneLoad op = new SceneLoad(sceneName, mode);
			op.Begin();
		}

		public static void LoadScene(int sceneBuildIndex) { LoadScene(SceneBuilders.NameOf(sceneBuildIndex), LoadSceneMode.Single); }

		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			if (!SceneBuilders.Has(sceneName))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
				return null;
			}
			SceneLoad op = new SceneLoad(sceneName, mode);
			op.Begin();
			return op;
		}

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(SceneBuilders.NameOf(sceneBuildIndex)); }

		// the load itself: called from the frame loop
		internal static void Load(string sceneName, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
			{
				Lifetime.DestroySceneObjects();
				List<int> gone = new List<int>();
				foreach (KeyValuePair<int, SceneInfo> kv in s_Scenes)
					gone.Add(kv.Key);
				foreach (int h in gone)
				{
					s_Scenes[h].Loaded = false;
					s_Scenes.Remove(h);
					UnityAction<Scene> un = sceneUnloaded;
					if (un != null) un(new Scene(h));
				}
			}
			int handle = s_NextHandle++;
			s_Scenes[handle] = new SceneInfo { Name = sceneName, BuildIndex = SceneBuilders.IndexOf(sceneName), Loaded = true };
			int previous = s_Active;
			// Setting s_Active directly never raises activeSceneChanged here, while Unity raises
			// it when a Single load makes the new scene active.
			s_Active = handle;   // the builder's objects go into the scene it builds
			try
			{
				SceneBuilders.Build(sceneName);
			}
			finally
			{
				if (mode == LoadSceneMode.Additive && previous != 0 && Info(previous) != null)
					s_Active = previous;
			}
			if (mode == LoadSceneMode.Single)
				Time.s_LevelLoadTime = Time.time;
			UnityAction<Scene, LoadSceneMode> cb = sceneLoaded;
			if (cb != null)
			{
				try { cb(new Scene(handle), mode); }
				catch (Exception e) { EngineLoop.ReportException(e); }
			}
		}

		internal static void Reset()
		{
			s_Scenes.Clear();
			s_Active = 0;
		}
	}

	internal sealed class SceneLoad : AsyncOperation
	{
		readonly string m_Name;
		readonly LoadSceneMode m_Mode;
		bool m_Loaded;

		internal SceneLoad(string name, LoadSceneMode mode)
		{
			m_Name = name;
			m_Mode = mode;
		}

		internal override bool Step()
		{
			if (!allowSceneActivation)
			{
				m_Progress = 0.9f;
				return false;
			}
			if (!m_Loaded)
			{
				m_Loaded = true;
				SceneManager.Load(m_Name, m_Mode);
			}
			return true;
		}
	}
}
