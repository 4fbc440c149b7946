// Stand-in for the Unity engine (UnityEngine.Resources, ResourceRequest): assets loaded by path from the Resources folders
// (see AssetFiles for the folder and the file forms). A loaded asset is kept and the same object is returned again.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Internal;

namespace UnityEngine
{
	public class ResourceRequest : AsyncOperation
	{
		internal string m_Path;
		internal Type m_Type;
		internal Object m_Asset;
		bool m_Loaded;

		public Object asset { get { return m_Asset; } }

		internal override bool Step()
		{
			if (!m_Loaded)
			{
				m_Loaded = true;
				m_Asset = Resources.Load(m_Path, m_Type);
			}
			return true;
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		static string Key(string path, string kind) { return kind + ":" + path.Replace('\\', '/').Trim('/'); }

		static Object Cached(string key, Func<Object> make)
		{
			Object o;
			if (s_Cache.TryGetValue(key, out o) && o != null)
				return o;
			o = make();
			if (o != null)
			{
				s_Cache[key] = o;
				Assets.Add(o);
			}
			return o;
		}

		static Object LoadFile(string path, string file)
		{
			string ext = Path.GetExtension(file).ToLowerInvariant();
			try
			{
				if (ext == ".prefab")
					return Cached(Key(path, "prefab"), () => AssetFiles.ReadPrefab(file));
				if (ext == ".asset")
					return Cached(Key(path, "asset"), () => AssetFiles.ReadScriptable(file));
				if (AssetFiles.IsText(file))
					return Cached(Key(path, "text"), () => AssetFiles.ReadText(file));
			}
			catch (Exception e)
			{
				Debug.LogError("Resources.Load(" + path + "): " + file + ": " + e.Message);
			}
			return null;
		}

		// an asset file given by its full path (asset bundles kept as folders)
		internal static Object LoadFileAs(string file, Type type)
		{
			Object o = LoadFile(file, file);
			if (o != null && type.IsInstanceOfType(o))
				return o;
			if (o is GameObject go && typeof(Component).IsAssignableFrom(type))
				return go.GetComponent(type);
			if (o == null && (AssetFiles.IsArtType(type) || AssetFiles.IsArt(file)))
			{
				Type make = AssetFiles.IsArtType(type) ? type : typeof(Texture2D);
				return Cached(Key(file, "art:" + make.FullName), () => AssetFiles.Placeholder(make, Path.GetFileNameWithoutExtension(file)));
			}
			return null;
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null)
				return null;
			Type type = systemTypeInstance ?? typeof(Object);
			List<string> files = AssetFiles.Find(path);
			foreach (string file in files)
			{
				Object o = LoadFile(path, file);
				if (o == null)
					continue;
				if (type.IsInstanceOfType(o))
					return o;
				if (o is GameObject go && typeof(Component).IsAssignableFrom(type))
				{
					Component c = go.GetComponent(type);
					if (c != null)
						return c;
				}
			}
			// art: a blank placeholder, when the art type is asked for (or the file of a picture/sound stands there)
			bool artFile = files.Exists(AssetFiles.IsArt);
			// When AssetFiles.IsArtType accepts the type asked for, or an art file stands at the
			// path and no type is given, this stub returns and caches a blank placeholder named
			// after the last path part, even where no file loads; Unity instead returns null when
			// no asset of that type is found at the path.
			if (AssetFiles.IsArtType(type) || (artFile && type == typeof(Object)))
			{
				string name = Path.GetFileName(path.TrimEnd('/'));
				Type make = AssetFiles.IsArtType(type) ? type : typeof(Texture2D);
				return Cached(Key(path, "art:" + make.FullName), () => AssetFiles.Placeholder(make, name));
			}
			return null;
		}

		public static Object[] LoadAll(string path)
		{
			return LoadAll(path, typeof(Object));
		}

		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			List<Object> list = new List<Object>();
			foreach (string p in AssetFiles.FindAll(path))
			{
				Object o = Load(p, systemTypeInstance);
				if (o != null)
					list.Add(o);
			}
			return list.ToArray();
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in LoadAll(path, typeof(T)))
				list.Add((T)o);
			return list.ToArray();
		}

		public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }

		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }

		public static ResourceRequest LoadAsync(string path, Type type)
		{
			ResourceRequest r = new ResourceRequest();
			r.m_Path = path;
			r.m_Type = type;
			r.Begin();
			return r;
		}

		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			return new List<Object>(Lifetime.LiveObjectsOfType(type, true)).ToArray();
		}

		public static T[] FindObjectsOfTypeAll<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in Lifetime.LiveObjectsOfType(typeof(T), true))
				list.Add((T)o);
			return list.ToArray();
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			if (assetToUnload == null)
				return;
			if (assetToUnload is GameObject || assetToUnload is Component)
			{
				Debug.LogError("UnloadAsset may only be used on individual assets and can not be used on GameObject's / Components or AssetBundles");
				return;
			}
			Forget(assetToUnload);
		}

		// assets loaded again afterwards are read anew
		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.Begin();
			return op;
		}

		internal static void Forget(Object o)
		{
			List<string> keys = new List<string>();
			foreach (KeyValuePair<string, Object> kv in s_Cache)
				if (ReferenceEquals(kv.Value, o))
					keys.Add(kv.Key);
			foreach (string k in keys)
				s_Cache.Remove(k);
			Assets.Forget(o);
		}

		// tests: forget every loaded asset
		internal static void Clear() { s_Cache.Clear(); }
	}
}
