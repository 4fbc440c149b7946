// Stand-in for the Unity engine (the project's asset folder): where Resources.Load finds its assets, and how they are written.
//
// FOLDER: every folder named in env UNITY_RESOURCES (path list), then the Resources/ folder at the top of the repository
// (found by walking up from the working directory and from the program's own folder, else the repository the engine
// was built from), searched in order.
// Resources.Load("A/B") looks for A/B.<ext> under each root:
//   A/B.prefab  a GameObject prefab, JSON:
//       {"name":"B", "active":true, "layer":0 (or the layer's name), "tag":"Untagged", "position":[x,y,z], "rotation":[x,y,z] (euler), "scale":[x,y,z],
//        "components":[{"type":"ScriptClass", "enabled":true, "fields":{"m_Field": VALUE, ...}}, ...],
//        "children":[ {same form}, ... ]}
//   A/B.asset   a ScriptableObject, JSON: {"type":"ScriptClass", "fields":{...}}
//   A/B.txt .bytes .json .xml .csv .html .yaml   a TextAsset holding the file's text/bytes as they are
//   art (Texture2D, Sprite, Material, AudioClip, Font, ...): a blank placeholder of the asked type is made on request.
// VALUE, by the field's type: number/bool/string; enum by name or number; Vector2/3/4, Quaternion, Color, Rect as [..] or
// {"x":..}; arrays and List<T> as [..]; [Serializable] classes/structs as {"field":VALUE}; null;
// {"ref":"Child/Path"} an object of this prefab (path from the prefab's root, "" = the root; the field's type picks the
// GameObject, Transform or component; "type":"Name" picks a component by type name); {"asset":"Res/Path"} another asset
// loaded by Resources.Load(path, fieldType); {"placeholder":"name"} a blank placeholder of the field's type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;
using UnityEngine.Internal;

namespace UnityEngine.Internal
{
	public static class AssetFiles
	{
		static List<string> s_Roots;

		public static readonly string[] TextExtensions = { ".txt", ".bytes", ".json", ".xml", ".csv", ".html", ".htm", ".yaml", ".fnt" };
		static readonly string[] ArtExtensions = { ".png", ".jpg", ".jpeg", ".tga", ".psd", ".mat", ".wav", ".ogg", ".mp3", ".ttf", ".otf", ".anim", ".controller", ".shader", ".mp4" };

		public static IList<string> Roots
		{
			get
			{
				if (s_Roots == null)
					s_Roots = FindRoots();
				return s_Roots;
			}
		}

		// tests and the player may add a folder
		public static void AddRoot(string dir)
		{
			string full = Path.GetFullPath(dir);
			if (!Roots.Contains(full))
				s_Roots.Insert(0, full);
		}

		static List<string> FindRoots()
		{
			List<string> roots = new List<string>();
			string env = Environment.GetEnvironmentVariable("UNITY_RESOURCES");
			if (!string.IsNullOrEmpty(env))
				foreach (string p in env.Split(Path.PathSeparator))
					if (p.Length > 0 && Directory.Exists(p))
						roots.Add(Path.GetFullPath(p));
			string built = null;
			foreach (AssemblyMetadataAttribute m in typeof(AssetFiles).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>())
				if (m.Key == "SourceRoot")
					built = m.Value;
			bool repoFound = false;
			foreach (string start in new string[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory, built })
			{
				if (string.IsNullOrEmpty(start) || (repoFound && start == built))
					continue;
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				{
					string r = Path.Combine(d.FullName, "Resources");
					if (Directory.Exists(r) && (Directory.Exists(Path.Combine(d.FullName, "src")) || Directory.Exists(Path.Combine(d.FullName, "stubs"))))
					{
						if (!roots.Contains(r))
							roots.Add(r);
						repoFound = true;
						break;
					}
				}
			}
			return roots;
		}

		// the files "path.<any extension>" under the roots, first root first
		internal static List<string> Find(string path)
		{
			List<string> found = new List<string>();
			if (string.IsNullOrEmpty(path))
				return found;
			path = path.Replace('\\', '/').TrimStart('/');
			string dirPart = Path.GetDirectoryName(path) ?? "";
			string file = Path.GetFileName(path);
			foreach (string root in Roots)
			{
				string dir = Path.Combine(root, dirPart);
				if (!Directory.Exists(dir))
					continue;
				foreach (string f in Directory.GetFiles(dir))
					if (string.Equals(Path.GetFileNameWithoutExtension(f), file, StringComparison.OrdinalIgnoreCase) && !f.EndsWith(".meta"))
						found.Add(f);
			}
			return found;
		}

		// every asset path (without extension) in a folder and its subfolders
		internal static List<string> FindAll(string folder)
		{
			List<string> found = new List<string>();
			folder = (folder ?? "").Replace('\\', '/').Trim('/');
			foreach (string root in Roots)
			{
				string dir = Path.Combine(root, folder);
				if (!Directory.Exists(dir))
					continue;
				foreach (string f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
				{
					if (f.EndsWith(".meta")) continue;
					string rel = Path.GetRelativePath(root, f).Replace('\\', '/');
					rel = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length);
					if (!found.Contains(rel))
						found.Add(rel);
				}
			}
			return found;
		}

		internal static bool IsText(string file) { return Array.IndexOf(TextExtensions, Path.GetExtension(file).ToLowerInvariant()) >= 0; }
		internal static bool IsArt(string file) { return Array.IndexOf(ArtExtensions, Path.GetExtension(file).ToLowerInvariant()) >= 0; }

		internal static bool IsArtType(Type t)
		{
			if (!typeof(Object).IsAssignableFrom(t) || typeof(Component).IsAssignableFrom(t) || t == typeof(GameObject) || t == typeof(TextAsset) || typeof(ScriptableObject).IsAssignableFrom(t))
				return false;
			return t.Assembly == typeof(Object).Assembly && t != typeof(Object) && !t.IsAbstract;
		}

		// a blank placeholder of an art type (texture, sprite, material, sound, font...)
		public static Object Placeholder(Type type, string name)
		{
			if (type == null || type.IsAbstract || type == typeof(Object))
				type = typeof(Texture2D);
			Object o;
			try
			{
				o = (Object)Activator.CreateInstance(type, true);
			}
			catch (Exception e)
			{
				Debug.LogWarning("no placeholder of " + type.Name + ": " + e.Message);
				return null;
			}
			o.name = name;
			return o;
		}

		// ---- reading the JSON forms ----

		internal static TextAsset ReadText(string file)
		{
			TextAsset t = new TextAsset(File.ReadAllBytes(file));
			t.name = Path.GetFileNameWithoutExtension(file);
			return t;
		}

		internal static ScriptableObject ReadScriptable(string file)
		{
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), Options))
			{
				JsonElement root = doc.RootElement;
				string typeName = Str(root, "type");
				Type t = TypeFinder.Find(typeName);
				if (t == null || !typeof(ScriptableObject).IsAssignableFrom(t))
				{
					Debug.LogError(file + ": no ScriptableObject class named " + typeName);
					return null;
				}
				ScriptableObject so = (ScriptableObject)Activator.CreateInstance(t, true);
				so.name = Path.GetFileNameWithoutExtension(file);
				JsonElement fields;
				if (root.TryGetProperty("fields", out fields))
					SetFields(so, fields, null, file);
				ScriptableObject.CallMessage(so, "Awake");
				ScriptableObject.CallMessage(so, "OnEnable");
				return so;
			}
		}

		static readonly JsonDocumentOptions Options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

		// a prefab: a GameObject tree that is not in the scene (Instantiate makes live copies)
		internal static GameObject ReadPrefab(string file)
		{
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), Options))
			{
				List<KeyValuePair<Component, JsonElement>> pending = new List<KeyValuePair<Component, JsonElement>>();
				GameObject root = MakeObject(doc.RootElement, Path.GetFileNameWithoutExtension(file), null, pending, file);
				foreach (KeyValuePair<Component, JsonElement> kv in pending)
					SetFields(kv.Key, kv.Value, root, file);
				return root;
			}
		}

		static GameObject MakeObject(JsonElement e, string defaultName, Transform parent, List<KeyValuePair<Component, JsonElement>> pending, string file)
		{
			string name = Str(e, "name") ?? defaultName;
			GameObject go = new GameObject(name, true);
			JsonElement v;
			if (e.TryGetProperty("active", out v)) go.m_ActiveSelf = v.GetBoolean();
			if (e.TryGetProperty("layer", out v)) go.layer = v.ValueKind == JsonValueKind.String ? LayerMask.NameToLayer(v.GetString()) : v.GetInt32();
			if (e.TryGetProperty("tag", out v)) go.tag = v.GetString();
			if (parent != null)
			{
				go.m_Transform.m_Parent = parent;
				parent.m_Children.Add(go.m_Transform);
			}
			if (e.TryGetProperty("position", out v)) go.m_Transform.localPosition = (Vector3)Convert(v, typeof(Vector3), null, file);
			if (e.TryGetProperty("rotation", out v)) go.m_Transform.localEulerAngles = (Vector3)Convert(v, typeof(Vector3), null, file);
			if (e.TryGetProperty("scale", out v)) go.m_Transform.localScale = (Vector3)Convert(v, typeof(Vector3), null, file);
			if (e.TryGetProperty("components", out v))
			{
				foreach (JsonElement ce in v.EnumerateArray())
				{
					string typeName = Str(ce, "type");
					Type t = TypeFinder.Find(typeName);
					if (t == null || !typeof(Component).IsAssignableFrom(t))
					{
						Debug.LogError(file + ": no component class named " + typeName);
						continue;
					}
					Component c = t == typeof(Transform) ? go.m_Transform : go.CreateComponent(t);
					if (c != go.m_Transform)
						go.m_Components.Add(c);
					JsonElement en;
					if (c is Behaviour b && ce.TryGetProperty("enabled", out en))
						b.m_Enabled = en.GetBoolean();
					JsonElement fields;
					if (ce.TryGetProperty("fields", out fields))
						pending.Add(new KeyValuePair<Component, JsonElement>(c, fields));
				}
			}
			if (e.TryGetProperty("children", out v))
				foreach (JsonElement child in v.EnumerateArray())
					MakeObject(child, "GameObject", go.m_Transform, pending, file);
			return go;
		}

		static string Str(JsonElement e, string prop)
		{
			JsonElement v;
			return e.ValueKind == JsonValueKind.Object && e.TryGetProperty(prop, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;
		}

		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		static void SetFields(object target, JsonElement fields, GameObject root, string file)
		{
			Type type = target.GetType();
			foreach (JsonProperty p in fields.EnumerateObject())
			{
				FieldInfo f = null;
				for (Type t = type; t != null && f == null; t = t.BaseType)
					f = t.GetField(p.Name, Flags | BindingFlags.DeclaredOnly);
				try
				{
					if (f != null)
					{
						f.SetValue(target, Convert(p.Value, f.FieldType, root, file));
						continue;
					}
					PropertyInfo pi = type.GetProperty(p.Name, Flags);
					if (pi != null && pi.CanWrite)
					{
						pi.SetValue(target, Convert(p.Value, pi.PropertyType, root, file));
						continue;
					}
					Debug.LogWarning(file + ": " + type.Name + " has no field " + p.Name);
				}
				catch (Exception e)
				{
					Debug.LogError(file + ": " + type.Name + "." + p.Name + ": " + e.Message);
				}
			}
		}

		static readonly Dictionary<Type, string[]> s_VectorFields = new Dictionary<Type, string[]>
		{
			{ typeof(Vector2), new[] { "x", "y" } },
			{ typeof(Vector3), new[] { "x", "y", "z" } },
			{ typeof(Vector4), new[] { "x", "y", "z", "w" } },
			{ typeof(Quaternion), new[] { "x", "y", "z", "w" } },
			{ typeof(Color), new[] { "r", "g", "b", "a" } },
			{ typeof(Color32), new[] { "r", "g", "b", "a" } },
			{ typeof(Rect), new[] { "x", "y", "width", "height" } },
		};

		internal static object Convert(JsonElement v, Type type, GameObject root, string file)
		{
			if (v.ValueKind == JsonValueKind.Null)
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			Type under = Nullable.GetUnderlyingType(type);
			if (under != null)
				type = under;
			if (type == typeof(string))
				return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
			if (type == typeof(bool))
				return v.ValueKind == JsonValueKind.True || (v.ValueKind == JsonValueKind.Number && v.GetDouble() != 0);
			if (type.IsEnum)
				return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString(), true) : Enum.ToObject(type, v.GetInt64());
			if (type.IsPrimitive || type == typeof(decimal))
			{
				if (v.ValueKind == JsonValueKind.String)
					return System.Convert.ChangeType(v.GetString(), type, System.Globalization.CultureInfo.InvariantCulture);
				return System.Convert.ChangeType(v.GetDouble(), type, System.Globalization.CultureInfo.InvariantCulture);
			}
			string[] comps;
			if (s_VectorFields.TryGetValue(type, out comps) && v.ValueKind == JsonValueKind.Array)
			{
				object box = Activator.CreateInstance(type);
				int i = 0;
				foreach (JsonElement n in v.EnumerateArray())
				{
					if (i >= comps.Length) break;
					FieldInfo cf = type.GetField(comps[i], Flags);
					if (cf != null) cf.SetValue(box, System.Convert.ChangeType(n.GetDouble(), cf.FieldType));
					else type.GetProperty(comps[i], Flags).SetValue(box, System.Convert.ChangeType(n.GetDouble(), type.GetProperty(comps[i], Flags).PropertyType));
					i++;
				}
				return box;
			}
			if (typeof(Object).IsAssignableFrom(type))
				return ConvertObject(v, type, root, file);
			if (type.IsArray)
			{
				Type et = type.GetElementType();
				List<object> items = new List<object>();
				foreach (JsonElement n in v.EnumerateArray())
					items.Add(Convert(n, et, root, file));
				Array arr = Array.CreateInstance(et, items.Count);
				for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
				return arr;
			}
			if (type.IsGenericType && typeof(IList).IsAssignableFrom(type))
			{
				Type et = type.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(type);
				foreach (JsonElement n in v.EnumerateArray())
					list.Add(Convert(n, et, root, file));
				return list;
			}
			if (v.ValueKind == JsonValueKind.Object)
			{
				object inst = type.IsValueType ? Activator.CreateInstance(type) : CreatePlain(type);
				SetFields(inst, v, root, file);
				return inst;
			}
			throw new FormatException("cannot read " + v.GetRawText() + " as " + type.Name);
		}

		static object CreatePlain(Type type)
		{
			try { return Activator.CreateInstance(type, true); }
			catch (MissingMethodException) { return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type); }
		}

		static Object ConvertObject(JsonElement v, Type type, GameObject root, string file)
		{
			if (v.ValueKind != JsonValueKind.Object)
				throw new FormatException("an object reference is written {\"ref\":..} / {\"asset\":..} / {\"placeholder\":..}");
			string path;
			if ((path = Str(v, "ref")) != null)
			{
				if (root == null)
					throw new FormatException("{\"ref\"} only inside a prefab");
				Transform t = path.Length == 0 || path == "." ? root.m_Transform : root.m_Transform.Find(path);
				if (t == null)
					throw new FormatException("no child " + path);
				string typeName = Str(v, "type");
				if (type == typeof(GameObject))
					return t.m_GameObject;
				if (typeName != null)
					return t.m_GameObject.GetComponent(typeName);
				if (type == typeof(Object))
					return t.m_GameObject;
				return t.m_GameObject.GetComponent(type);
			}
			if ((path = Str(v, "asset")) != null)
			{
				Type want = type;
				string typeName = Str(v, "type");
				if (typeName != null)
					want = TypeFinder.Find(typeName) ?? type;
				Object o = Resources.Load(path, want);
				if (o == null)
					Debug.LogWarning(file + ": asset " + path + " not found");
				return o;
			}
			if ((path = Str(v, "placeholder")) != null)
			{
				Type want = type;
				string typeName = Str(v, "type");
				if (typeName != null)
					want = TypeFinder.Find(typeName) ?? type;
				return Placeholder(want, path);
			}
			throw new FormatException("unknown object reference " + v.GetRawText());
		}
	}
}
