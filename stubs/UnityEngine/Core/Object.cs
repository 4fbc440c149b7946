// Stand-in for the Unity engine (UnityEngine.Object): identity, name, lifetime (Instantiate, Destroy, DontDestroyOnLoad), finding objects.
using System;
using System.Collections.Generic;
using UnityEngine.Internal;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags
	{
		None = 0,
		HideInHierarchy = 1,
		HideInInspector = 2,
		DontSaveInEditor = 4,
		NotEditable = 8,
		DontSaveInBuild = 16,
		DontUnloadUnusedAsset = 32,
		DontSave = 52,
		HideAndDontSave = 61
	}

	public partial class Object
	{
		static int s_NextInstanceID = 1;

		int m_InstanceID;
		string m_Name = "";
		internal bool m_Destroyed;

		public HideFlags hideFlags { get; set; }

		public Object()
		{
			m_InstanceID = s_NextInstanceID++;
		}

		public string name
		{
			get { return GetObjectName(); }
			set { SetObjectName(value); }
		}

		internal virtual string GetObjectName() { return m_Name; }
		internal virtual void SetObjectName(string value) { m_Name = value ?? ""; }

		// called on each copy Instantiate makes (plain assets and copied components), after its fields are copied
		internal virtual void AfterClone() { }

		// a copy of a plain asset (not a GameObject/Component): same values, new identity
		internal Object ShallowClone()
		{
			Object o = (Object)MemberwiseClone();
			o.m_InstanceID = s_NextInstanceID++;
			o.m_Destroyed = false;
			return o;
		}

		public int GetInstanceID() { return m_InstanceID; }

		public override int GetHashCode() { return m_InstanceID; }

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (o == null && other != null && !(other is Object))
				return false;
			return Compare(this, o);
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		static bool IsNullOrDestroyed(Object o)
		{
			return ReferenceEquals(o, null) || o.m_Destroyed;
		}

		static bool Compare(Object a, Object b)
		{
			bool an = IsNullOrDestroyed(a), bn = IsNullOrDestroyed(b);
			if (an || bn)
				return an && bn;
			return ReferenceEquals(a, b);
		}

		public static implicit operator bool(Object exists)
		{
			return !IsNullOrDestroyed(exists);
		}

		public static bool operator ==(Object x, Object y) { return Compare(x, y); }
		public static bool operator !=(Object x, Object y) { return !Compare(x, y); }

		// ---- lifetime ----

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { Lifetime.Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { Lifetime.DestroyNow(obj); }
		/// <summary>
		/// This stub ignores allowDestroyingAssets and destroys assets either way, unlike Unity,
		/// which destroys an asset only when the flag is true and otherwise logs an error.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Lifetime.DestroyNow(obj); }
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
		public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }

		public static void DontDestroyOnLoad(Object target) { Lifetime.DontDestroyOnLoad(target); }

		public static Object Instantiate(Object original) { return Lifetime.Clone(original, null, false, null); }
		public static Object Instantiate(Object original, Transform parent) { return Lifetime.Clone(original, parent, false, null); }
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Lifetime.Clone(original, parent, instantiateInWorldSpace, null); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Lifetime.Clone(original, null, false, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Lifetime.Clone(original, parent, false, null); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Lifetime.Clone(original, parent, worldPositionStays, null); }

		// ---- finding ----

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Lifetime.LiveObjectsOfType(type, false))
				return o;
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object[] FindObjectsOfType(Type type)
		{
			return new List<Object>(Lifetime.LiveObjectsOfType(type, false)).ToArray();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in Lifetime.LiveObjectsOfType(typeof(T), false))
				list.Add((T)o);
			return list.ToArray();
		}
	}
}
