// Stand-in for the Unity engine (UnityEngine.Transform): the parent/child hierarchy, sibling order, finding children by path.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Internal;

namespace UnityEngine
{
	public partial class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();

		protected Transform() { }

		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.m_Parent != null)
					t = t.m_Parent;
				return t;
			}
		}

		public int childCount { get { return m_Children.Count; } }

		public bool hasChanged { get; set; }

		public Transform GetChild(int index)
		{
			if (index < 0 || index >= m_Children.Count)
				throw new UnityException("Transform child out of bounds");
			return m_Children[index];
		}

		[Obsolete("use childCount")]
		public int GetChildCount() { return m_Children.Count; }

		public IEnumerator GetEnumerator()
		{
			// like the engine: walks the children as they are when each is asked for
			for (int i = 0; i < m_Children.Count; i++)
				yield return m_Children[i];
		}

		public void SetParent(Transform p) { SetParent(p, true); }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == m_Parent)
				return;
			if (p != null && p.IsChildOf(this))
			{
				Debug.LogError("SetParent: a transform cannot be the parent of its own parent");
				return;
			}
			GameObject go = m_GameObject;
			bool before = go.activeInHierarchy;
			BeforeReparent(worldPositionStays);
			if (m_Parent != null)
				m_Parent.m_Children.Remove(this);
			m_Parent = p;
			if (p != null)
				p.m_Children.Add(this);
			AfterReparent(worldPositionStays);
			hasChanged = true;
			bool after = go.activeInHierarchy;
			if (before != after)
				Lifetime.OnHierarchyActiveChanged(go, after);
		}

		partial void BeforeReparent(bool worldPositionStays);
		partial void AfterReparent(bool worldPositionStays);

		public void DetachChildren()
		{
			foreach (Transform c in m_Children.ToArray())
				c.SetParent(null, true);
		}

		public bool IsChildOf(Transform parent)
		{
			for (Transform t = this; t != null; t = t.m_Parent)
				if (t == parent)
					return true;
			return false;
		}

		public Transform Find(string n)
		{
			if (n == null)
				return null;
			string[] parts = n.Split('/');
			Transform t = this;
			foreach (string part in parts)
			{
				if (part.Length == 0)
					continue;
				Transform found = null;
				foreach (Transform c in t.m_Children)
					if (c.name == part)
					{
						found = c;
						break;
					}
				if (found == null)
					return null;
				t = found;
			}
			return t;
		}

		[Obsolete("use Find")]
		public Transform FindChild(string n) { return Find(n); }

		// path whose first part names this transform itself ("Root/Child/Leaf")
		internal Transform FindPath(string path, string ownName)
		{
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			if (first != ownName)
				return null;
			return slash < 0 ? this : Find(path.Substring(slash + 1));
		}

		public int GetSiblingIndex()
		{
			if (m_Parent != null)
				return m_Parent.m_Children.IndexOf(this);
			return Lifetime.RootSiblingIndex(m_GameObject);
		}

		public void SetSiblingIndex(int index)
		{
			if (m_Parent == null)
			{
				Lifetime.SetRootSiblingIndex(m_GameObject, index);
				return;
			}
			List<Transform> list = m_Parent.m_Children;
			list.Remove(this);
			if (index < 0) index = 0;
			if (index > list.Count) index = list.Count;
			list.Insert(index, this);
		}

		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		// ---- Instantiate's copy ----

		static readonly Dictionary<Type, FieldInfo[]> s_LocalFields = new Dictionary<Type, FieldInfo[]>();

		// the local pose and other own values (everything the Transform type declares except the hierarchy links)
		internal static void CopyLocal(Transform src, Transform dst)
		{
			FieldInfo[] fields;
			if (!s_LocalFields.TryGetValue(typeof(Transform), out fields))
			{
				List<FieldInfo> list = new List<FieldInfo>();
				foreach (FieldInfo f in typeof(Transform).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.Name != "m_Parent" && f.Name != "m_Children")
						list.Add(f);
				s_LocalFields[typeof(Transform)] = fields = list.ToArray();
			}
			foreach (FieldInfo f in fields)
				f.SetValue(dst, f.GetValue(src));
		}

		internal static void CopyCloneRoot(Transform src, Transform dst, Transform parent, bool worldPositionStays)
		{
			if (parent != null)
			{
				dst.m_Parent = parent;
				parent.m_Children.Add(dst);
			}
			dst.PlaceCloneRoot(src, parent, worldPositionStays);
		}

		partial void PlaceCloneRoot(Transform src, Transform parent, bool worldPositionStays);

		// path from the root, "Root/Child/Leaf" (used by the player's commands and logs)
		internal string HierarchyPath()
		{
			return m_Parent == null ? name : m_Parent.HierarchyPath() + "/" + name;
		}
	}
}
