// Stand-in for the Unity engine (UnityEngine.AssetBundle, AssetBundleRequest, AssetBundleCreateRequest, AssetBundleManifest).
// A bundle is either a folder on disk whose files have the Resources forms (see AssetFiles), or a JSON file/bytes:
//   {"folder":"Res/Folder"}                 the assets of that Resources folder (and its subfolders)
//   {"assets":["Res/Path/A", ...]}          those Resources assets
//   {"manifest":{"bundle":["dependency", ...], ...}}   the bundle holds an AssetBundleManifest named "AssetBundleManifest"
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;
using UnityEngine.Internal;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		// asset name (lower case, without extension) -> a Resources path or an absolute file
		readonly Dictionary<string, string> m_Assets = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		readonly List<string> m_Names = new List<string>();
		AssetBundleManifest m_Manifest;
		readonly List<Object> m_Loaded = new List<Object>();

		static readonly List<AssetBundle> s_Open = new List<AssetBundle>();

		internal AssetBundle() { }

		/// <summary>
		/// Fixed at false in this stub, since no bundle here can hold scenes; in Unity it is true
		/// for a bundle built from scenes.
		/// </summary>
		public bool isStreamedSceneAssetBundle { get { return false; } }

		void AddResource(string resPath)
		{
			string key = Path.GetFileName(resPath);
			if (!m_Assets.ContainsKey(key))
			{
				m_Assets[key] = resPath;
				m_Names.Add(("assets/resources/" + resPath).ToLowerInvariant());
			}
		}

		void AddFile(string file)
		{
			string key = Path.GetFileNameWithoutExtension(file);
			if (!m_Assets.ContainsKey(key))
			{
				m_Assets[key] = file;
				m_Names.Add(("assets/" + Path.GetFileName(file)).ToLowerInvariant());
			}
		}

		static AssetBundle FromJson(string json, string name)
		{
			AssetBundle b = new AssetBundle();
			b.name = name;
			using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
			{
				JsonElement root = doc.RootElement, v;
				if (root.TryGetProperty("folder", out v))
					foreach (string p in AssetFiles.FindAll(v.GetString()))
						b.AddResource(p);
				if (root.TryGetProperty("assets", out v))
					foreach (JsonElement a in v.EnumerateArray())
						b.AddResource(a.GetString());
				if (root.TryGetProperty("manifest", out v))
				{
					AssetBundleManifest m = new AssetBundleManifest();
					m.name = "AssetBundleManifest";
					foreach (JsonProperty p in v.EnumerateObject())
					{
						List<string> deps = new List<string>();
						foreach (JsonElement d in p.Value.EnumerateArray())
							deps.Add(d.GetString());
						m.m_Bundles[p.Name] = deps.ToArray();
					}
					b.m_Manifest = m;
					b.m_Names.Add("assetbundlemanifest");
				}
			}
			return b;
		}

		static AssetBundle Open(AssetBundle b)
		{
			foreach (AssetBundle o in s_Open)
				if (o.name == b.name && !o.m_Destroyed)
				{
					Debug.LogError("The AssetBundle '" + b.name + "' can't be loaded because another AssetBundle with the same files is already loaded.");
					return null;
				}
			s_Open.Add(b);
			return b;
		}

		public static AssetBundle LoadFromFile(string path) { return LoadFromFile(path, 0u, 0ul); }
		public static AssetBundle LoadFromFile(string path, uint crc) { return LoadFromFile(path, crc, 0ul); }

		/// <summary>
		/// Both crc and offset are ignored in this stub, while Unity rejects a bundle whose nonzero
		/// crc does not match its content and starts reading the file offset bytes in.
		/// </summary>
		public static AssetBundle LoadFromFile(string path, uint crc, ulong offset)
		{
			try
			{
				if (Directory.Exists(path))
				{
					AssetBundle b = new AssetBundle();
					b.name = Path.GetFileName(path.TrimEnd('/', '\\'));
					foreach (string f in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
						if (!f.EndsWith(".meta"))
							b.AddFile(f);
					return Open(b);
				}
				if (File.Exists(path))
					return Open(FromJson(File.ReadAllText(path), Path.GetFileName(path)));
			}
			catch (Exception e)
			{
				Debug.LogError("Unable to read AssetBundle " + path + ": " + e.Message);
				return null;
			}
			Debug.LogError("Unable to open archive file: " + path);
			return null;
		}

		public static AssetBundle LoadFromMemory(byte[] binary) { return LoadFromMemory(binary, 0u); }

		/// <summary>
		/// The crc is ignored here, unlike Unity, which fails the load when a nonzero crc does not
		/// match the data.
		/// </summary>
		public static AssetBundle LoadFromMemory(byte[] binary, uint crc)
		{
			try
			{
				return Open(FromJson(Encoding.UTF8.GetString(binary), "memory" + binary.Length));
			}
			catch (Exception e)
			{
				Debug.LogError("Failed to decompress data for the AssetBundle 'Memory': " + e.Message);
				return null;
			}
		}

		public static AssetBundleCreateRequest LoadFromFileAsync(string path) { return LoadFromFileAsync(path, 0u); }

		public static AssetBundleCreateRequest LoadFromFileAsync(string path, uint crc)
		{
			AssetBundleCreateRequest r = new AssetBundleCreateRequest(() => LoadFromFile(path, crc));
			r.Begin();
			return r;
		}

		public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
		{
			AssetBundleCreateRequest r = new AssetBundleCreateRequest(() => LoadFromMemory(binary));
			r.Begin();
			return r;
		}

		public static AssetBundle[] GetAllLoadedAssetBundles()
		{
			s_Open.RemoveAll(b => b.m_Destroyed);
			return s_Open.ToArray();
		}

		public static void UnloadAllAssetBundles(bool unloadAllObjects)
		{
			foreach (AssetBundle b in s_Open.ToArray())
				b.Unload(unloadAllObjects);
		}

		static string Short(string name)
		{
			string n = Path.GetFileName(name.Replace('\\', '/'));
			int dot = n.LastIndexOf('.');
			return dot > 0 ? n.Substring(0, dot) : n;
		}

		public bool Contains(string name)
		{
			return m_Assets.ContainsKey(Short(name)) || (m_Manifest != null && Short(name) == "AssetBundleManifest");
		}

		public string[] GetAllAssetNames() { return m_Names.ToArray(); }

		/// <summary>
		/// Always empty in this stub, whereas Unity lists the scene paths held by a scene bundle.
		/// </summary>
		public string[] GetAllScenePaths() { return new string[0]; }

		public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }

		public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }

		public Object LoadAsset(string name, Type type)
		{
			if (m_Destroyed || name == null)
				return null;
			type = type ?? typeof(Object);
			if (m_Manifest != null && string.Equals(Short(name), "AssetBundleManifest", StringComparison.OrdinalIgnoreCase) && type.IsInstanceOfType(m_Manifest))
				return m_Manifest;
			string where;
			if (!m_Assets.TryGetValue(Short(name), out where))
				return null;
			Object o = Path.IsPathRooted(where) ? Resources.LoadFileAs(where, type) : Resources.Load(where, type);
			if (o != null && !m_Loaded.Contains(o))
				m_Loaded.Add(o);
			return o;
		}

		public Object[] LoadAllAssets() { return LoadAllAssets(typeof(Object)); }

		public T[] LoadAllAssets<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in LoadAllAssets(typeof(T)))
				list.Add((T)o);
			return list.ToArray();
		}

		public Object[] LoadAllAssets(Type type)
		{
			List<Object> list = new List<Object>();
			foreach (string key in new List<string>(m_Assets.Keys))
			{
				Object o = LoadAsset(key, type);
				if (o != null)
					list.Add(o);
			}
			return list.ToArray();
		}

		public AssetBundleRequest LoadAssetAsync(string name) { return LoadAssetAsync(name, typeof(Object)); }
		public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return LoadAssetAsync(name, typeof(T)); }

		public AssetBundleRequest LoadAssetAsync(string name, Type type)
		{
			AssetBundleRequest r = new AssetBundleRequest(() => { Object o = LoadAsset(name, type); return o == null ? new Object[0] : new Object[] { o }; });
			r.Begin();
			return r;
		}

		public AssetBundleRequest LoadAllAssetsAsync() { return LoadAllAssetsAsync(typeof(Object)); }

		public AssetBundleRequest LoadAllAssetsAsync(Type type)
		{
			AssetBundleRequest r = new AssetBundleRequest(() => LoadAllAssets(type));
			r.Begin();
			return r;
		}

		/// <summary>
		/// With unloadAllLoadedObjects set, GameObjects are skipped and the other objects are only
		/// passed to Resources.Forget, while Unity's Unload(true) destroys every object loaded from
		/// the bundle, prefabs included.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
				foreach (Object o in m_Loaded)
					if (!(o is GameObject))
						Resources.Forget(o);
			m_Loaded.Clear();
			s_Open.Remove(this);
			m_Destroyed = true;
		}
	}

	public class AssetBundleRequest : AsyncOperation
	{
		readonly Func<Object[]> m_Load;
		Object[] m_All;

		internal AssetBundleRequest(Func<Object[]> load) { m_Load = load; }

		internal override bool Step()
		{
			if (m_All == null)
				m_All = m_Load() ?? new Object[0];
			return true;
		}

		// reading the result finishes the load at once, as in the engine
		public Object asset { get { Step(); return m_All.Length > 0 ? m_All[0] : null; } }
		public Object[] allAssets { get { Step(); return m_All; } }
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		readonly Func<AssetBundle> m_Load;
		AssetBundle m_Bundle;
		bool m_Loaded;

		internal AssetBundleCreateRequest(Func<AssetBundle> load) { m_Load = load; }

		internal override bool Step()
		{
			if (!m_Loaded)
			{
				m_Loaded = true;
				m_Bundle = m_Load();
			}
			return true;
		}

		public AssetBundle assetBundle { get { return m_Bundle; } }
	}

	public class AssetBundleManifest : Object
	{
		internal readonly Dictionary<string, string[]> m_Bundles = new Dictionary<string, string[]>();

		internal AssetBundleManifest() { }

		public string[] GetAllAssetBundles() { return new List<string>(m_Bundles.Keys).ToArray(); }

		public string[] GetAllAssetBundlesWithVariant()
		{
			List<string> list = new List<string>();
			foreach (string k in m_Bundles.Keys)
				if (k.IndexOf('.') >= 0)
					list.Add(k);
			return list.ToArray();
		}

		public string[] GetDirectDependencies(string assetBundleName)
		{
			string[] deps;
			return m_Bundles.TryGetValue(assetBundleName, out deps) ? (string[])deps.Clone() : new string[0];
		}

		public string[] GetAllDependencies(string assetBundleName)
		{
			List<string> all = new List<string>();
			Stack<string> todo = new Stack<string>(GetDirectDependencies(assetBundleName));
			while (todo.Count > 0)
			{
				string d = todo.Pop();
				if (all.Contains(d) || d == assetBundleName)
					continue;
				all.Add(d);
				foreach (string dd in GetDirectDependencies(d))
					todo.Push(dd);
			}
			return all.ToArray();
		}
	}
}
