// Stand-in for the Unity engine (object lifetime): the live objects, activation and the Awake/OnEnable/OnDisable/OnDestroy calls, Destroy, Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.Internal
{
	internal static class Lifetime
	{
		internal static readonly List<GameObject> s_Live = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();

		internal static void Register(GameObject go)
		{
			go.m_SceneHandle = UnityEngine.SceneManagement.SceneManager.ActiveHandle;
			s_Live.Add(go);
		}

		internal static IEnumerable<GameObject> LiveGameObjects()
		{
			GameObject[] snapshot = s_Live.ToArray();
			foreach (GameObject go in snapshot)
				if (!go.m_Destroyed)
					yield return go;
		}

		internal static IEnumerable<Object> LiveObjectsOfType(Type type, bool includeInactive)
		{
			if (typeof(GameObject).IsAssignableFrom(type))
			{
				foreach (GameObject go in LiveGameObjects())
					if (includeInactive || go.activeInHierarchy)
						yield return go;
				yield break;
			}
			if (typeof(Component).IsAssignableFrom(type) || type.IsInterface || type == typeof(Object))
			{
				foreach (GameObject go in LiveGameObjects())
				{
					if (!includeInactive && !go.activeInHierarchy)
						continue;
					foreach (Component c in go.m_Components.ToArray())
						if (!c.m_Destroyed && type.IsInstanceOfType(c))
							yield return c;
				}
			}
			if (includeInactive || !typeof(Component).IsAssignableFrom(type))
				foreach (Object o in Assets.LoadedOfType(type))
					yield return o;
		}

		internal static int RootSiblingIndex(GameObject go)
		{
			int i = 0;
			foreach (GameObject g in s_Live)
			{
				if (g == go) return i;
				if (g.m_Transform.m_Parent == null && !g.m_Destroyed) i++;
			}
			return -1;
		}

		internal static void SetRootSiblingIndex(GameObject go, int index)
		{
			if (!s_Live.Remove(go))
				return;
			int i = 0, at = s_Live.Count;
			for (int k = 0; k < s_Live.Count; k++)
			{
				GameObject g = s_Live[k];
				if (g.m_Transform.m_Parent != null || g.m_Destroyed) continue;
				if (i == index) { at = k; break; }
				i++;
			}
			s_Live.Insert(at, go);
		}

		// ---- messages on activation ----

		static void Awaken(MonoBehaviour mb)
		{
			if (mb.m_Awoken) return;
			mb.m_Awoken = true;
			Messages.CallLifecycle(mb, "Awake");
		}

		static void Enable(MonoBehaviour mb)
		{
			if (mb.m_EnableCalled) return;
			mb.m_EnableCalled = true;
			Messages.CallLifecycle(mb, "OnEnable");
		}

		static void Disable(MonoBehaviour mb)
		{
			if (!mb.m_EnableCalled) return;
			mb.m_EnableCalled = false;
			Messages.CallLifecycle(mb, "OnDisable");
		}

		static bool IsLive(GameObject go) { return go != null && !go.m_IsAsset && !go.m_Destroyed; }

		static void EngineAwaken(Component c)
		{
			if (c.m_EngineAwoken || c is MonoBehaviour || c is Transform)
				return;
			c.m_EngineAwoken = true;
			try { c.EngineAwake(); }
			catch (Exception e) { EngineLoop.ReportException(e); }
		}

		internal static void OnComponentAdded(Component c)
		{
			GameObject go = c.m_GameObject;
			if (IsLive(go) && go.activeInHierarchy)
				EngineAwaken(c);
			if (!IsLive(go) || !(c is MonoBehaviour mb))
				return;
			s_Behaviours.Add(mb);
			if (!go.activeInHierarchy)
				return;
			Awaken(mb);
			if (mb.m_Enabled && !mb.m_Destroyed && go.activeInHierarchy)
				Enable(mb);
		}

		internal static void OnEnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour mb) || !IsLive(mb.m_GameObject) || mb.m_Destroyed)
				return;
			if (!mb.m_GameObject.activeInHierarchy)
				return;
			if (mb.m_Enabled)
			{
				Awaken(mb);
				if (mb.m_Enabled) Enable(mb);
			}
			else
				Disable(mb);
		}

		static void Subtree(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform c in go.m_Transform.m_Children)
				Subtree(c.m_GameObject, into);
		}

		internal static void OnHierarchyActiveChanged(GameObject go, bool nowActive)
		{
			if (!IsLive(go))
				return;
			List<GameObject> all = new List<GameObject>();
			Subtree(go, all);
			foreach (GameObject g in all)
			{
				if (g.m_Destroyed)
					continue;
				if (nowActive)
				{
					foreach (Component c in g.m_Components.ToArray())
					{
						if (!g.activeInHierarchy) break;
						if (!c.m_Destroyed) EngineAwaken(c);
						if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
						Awaken(mb);
						if (mb.m_Enabled && !mb.m_Destroyed && g.activeInHierarchy)
							Enable(mb);
					}
				}
				else
				{
					foreach (Component c in g.m_Components.ToArray())
					{
						if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
						if (mb.m_EnableCalled)
							Disable(mb);
						mb.StopAllCoroutines();
					}
				}
			}
		}

		// ---- destroying ----

		internal static void Destroy(Object obj, float t)
		{
			if (ReferenceEquals(obj, null) || obj.m_Destroyed)
				return;
			s_PendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + Math.Max(0f, t)));
		}

		internal static void ProcessPendingDestroys()
		{
			if (s_PendingDestroy.Count == 0)
				return;
			float now = Time.time;
			List<Object> due = new List<Object>();
			s_PendingDestroy.RemoveAll(kv =>
			{
				if (kv.Value <= now) { due.Add(kv.Key); return true; }
				return kv.Key.m_Destroyed;
			});
			foreach (Object o in due)
				DestroyNow(o);
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.m_Destroyed)
				return;
			if (obj is GameObject go)
				DestroyGameObject(go);
			else if (obj is Transform)
				Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
			else if (obj is Component c)
				DestroyComponent(c);
			else
			{
				if (obj is ScriptableObject so)
					ScriptableObject.CallDestroyMessages(so);
				obj.m_Destroyed = true;
				Assets.Forget(obj);
			}
		}

		static void DestroyComponent(Component c)
		{
			GameObject go = c.m_GameObject;
			if (c is MonoBehaviour mb && IsLive(go))
			{
				Disable(mb);
				mb.StopAllCoroutines();
				mb.m_Invokes.Clear();
				if (mb.m_Awoken)
					Messages.CallLifecycle(mb, "OnDestroy");
				s_Behaviours.Remove(mb);
			}
			c.m_Destroyed = true;
			if (go != null)
				go.m_Components.Remove(c);
		}

		static void DestroyGameObject(GameObject go)
		{
			List<GameObject> all = new List<GameObject>();
			Subtree(go, all);
			if (IsLive(go))
			{
				if (go.activeInHierarchy)
					OnHierarchyActiveChanged(go, false);
				foreach (GameObject g in all)
					foreach (Component c in g.m_Components.ToArray())
						if (c is MonoBehaviour mb && !mb.m_Destroyed)
						{
							mb.StopAllCoroutines();
							mb.m_Invokes.Clear();
							if (mb.m_Awoken)
								Messages.CallLifecycle(mb, "OnDestroy");
						}
			}
			Transform p = go.m_Transform.m_Parent;
			if (p != null)
			{
				p.m_Children.Remove(go.m_Transform);
				go.m_Transform.m_Parent = null;
			}
			foreach (GameObject g in all)
			{
				g.m_Destroyed = true;
				foreach (Component c in g.m_Components)
					c.m_Destroyed = true;
			}
			s_Live.RemoveAll(g => g.m_Destroyed);
			s_Behaviours.RemoveAll(b => b.m_Destroyed);
			// A GameObject that is an asset is destroyed and forgotten in this stub, by Destroy
			// and DestroyImmediate alike, unlike Unity, which refuses to destroy assets and logs
			// an error unless DestroyImmediate is called with allowDestroyingAssets set to true.
			if (go.m_IsAsset)
				Assets.Forget(go);
		}

		internal static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component c)
				go = c.m_GameObject;
			if (go == null)
				return;
			go.m_Transform.root.m_GameObject.m_DontDestroyOnLoad = true;
		}

		// all live objects whose root is not kept across loads (the scene's objects)
		internal static void DestroySceneObjects()
		{
			List<GameObject> roots = new List<GameObject>();
			foreach (GameObject go in s_Live)
				if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_DontDestroyOnLoad)
					roots.Add(go);
			foreach (GameObject go in roots)
				DestroyNow(go);
		}

		internal static void Reset()
		{
			foreach (GameObject go in s_Live.ToArray())
				if (!go.m_Destroyed && go.m_Transform.m_Parent == null)
					DestroyNow(go);
			s_Live.Clear();
			s_Behaviours.Clear();
			s_PendingDestroy.Clear();
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Action<Transform> place)
		{
			if (ReferenceEquals(original, null) || original.m_Destroyed)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject;
			if (srcGo == null && original is Component comp)
				srcGo = comp.m_GameObject;
			if (srcGo == null)
			{
				Object copy = original.ShallowClone();
				copy.name = original.name + "(Clone)";
				copy.AfterClone();
				return copy;
			}

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<GameObject> created = new List<GameObject>();
			GameObject clone = CloneTree(srcGo, map, created);
			clone.name = srcGo.name + "(Clone)";
			foreach (KeyValuePair<object, object> kv in new List<KeyValuePair<object, object>>(map))
				if (kv.Key is Component sc && !(sc is Transform))
					Cloner.CopyFields(sc, (Component)kv.Value, map);
			foreach (KeyValuePair<object, object> kv in map)
				if (kv.Value is Component cc && !(cc is Transform))
					cc.AfterClone();
			Transform.CopyCloneRoot(srcGo.m_Transform, clone.m_Transform, parent, worldPositionStays);
			if (place != null)
				place(clone.m_Transform);

			foreach (GameObject g in created)
			{
				g.m_IsAsset = false;
				Register(g);
				foreach (Component c in g.m_Components)
					if (c is MonoBehaviour mb)
						s_Behaviours.Add(mb);
			}
			if (clone.activeInHierarchy)
				OnHierarchyActiveChanged(clone, true);
			if (original is GameObject)
				return clone;
			object mapped;
			return map.TryGetValue(original, out mapped) ? (Object)mapped : null;
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<GameObject> created)
		{
			GameObject dst = new GameObject(src.name, true);
			created.Add(dst);
			dst.m_ActiveSelf = src.m_ActiveSelf;
			dst.layer = src.layer;
			dst.tag = src.tag;
			dst.isStatic = src.isStatic;
			dst.hideFlags = src.hideFlags;
			map[src] = dst;
			map[src.m_Transform] = dst.m_Transform;
			Transform.CopyLocal(src.m_Transform, dst.m_Transform);
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed)
					continue;
				Component nc = dst.CreateComponent(c.GetType());
				dst.m_Components.Add(nc);
				map[c] = nc;
			}
			foreach (Transform child in src.m_Transform.m_Children)
			{
				if (child.m_GameObject.m_Destroyed)
					continue;
				GameObject cc = CloneTree(child.m_GameObject, map, created);
				cc.m_Transform.m_Parent = dst.m_Transform;
				dst.m_Transform.m_Children.Add(cc.m_Transform);
			}
			return dst;
		}
	}
}
