// Stand-in for the Unity engine (Instantiate's copy): copies a script's serialized fields (public or [SerializeField]) into its clone,
// pointing references into the copied hierarchy at their copies, as the engine's serializer does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.Internal
{
	internal static class Cloner
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		const int MaxDepth = 7;

		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
		static readonly Assembly s_Engine = typeof(Object).Assembly;

		static bool IsEngineType(Type t) { return t.Assembly == s_Engine; }

		// the fields the engine would keep for this type
		internal static FieldInfo[] FieldsOf(Type type)
		{
			FieldInfo[] found;
			if (s_Fields.TryGetValue(type, out found))
				return found;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				if (t == typeof(Behaviour))
				{
					list.Add(typeof(Behaviour).GetField("m_Enabled", Flags));
					continue;
				}
				bool engine = IsEngineType(t);
				foreach (FieldInfo f in t.GetFields(Flags))
				{
					if (f.IsLiteral || f.IsStatic)
						continue;
					if (engine)
					{
						list.Add(f);
						continue;
					}
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
						continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
						continue;
					if (!IsSerializable(f.FieldType, 0))
						continue;
					list.Add(f);
				}
			}
			found = list.ToArray();
			s_Fields[type] = found;
			return found;
		}

		static bool IsSerializable(Type t, int depth)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && depth == 0 && IsSerializable(t.GetElementType(), depth + 1);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return depth == 0 && IsSerializable(t.GetGenericArguments()[0], depth + 1);
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsPointer)
				return false;
			if (IsEngineType(t))
				return true;
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>));
		}

		internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			CopyFields(src, dst, map, 0);
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
		{
			bool engine = IsEngineType(src.GetType());
			foreach (FieldInfo f in engine && !(src is Object) ? AllFields(src.GetType()) : FieldsOf(src.GetType()))
				f.SetValue(dst, CopyValue(f.GetValue(src), map, depth, IsEngineType(f.DeclaringType)));
		}

		static IEnumerable<FieldInfo> AllFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Flags))
					if (!f.IsStatic && !f.IsLiteral)
						yield return f;
		}

		static object CopyValue(object value, Dictionary<object, object> map, int depth, bool engine)
		{
			// In this stub a null value stays null in the clone; Unity's serializer gives a null
			// field of a serializable class a new default instance in the clone.
			if (value == null)
				return null;
			Type t = value.GetType();
			if (value is Object o)
			{
				object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			if (t.IsPrimitive || t.IsEnum || value is string || value is Delegate)
				return value;
			if (depth >= MaxDepth)
				return engine ? value : null;
			if (value is Array arr)
			{
				if (arr.Rank != 1)
					return arr.Clone();
				Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++)
					copy.SetValue(CopyValue(arr.GetValue(i), map, depth + 1, engine), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value)
					list.Add(CopyValue(item, map, depth + 1, engine));
				return list;
			}
			if (t.IsValueType)
				return value;
			if (engine && IsEngineType(t) && !t.IsDefined(typeof(SerializableAttribute), false))
				return value;
			if (!t.IsDefined(typeof(SerializableAttribute), false))
				return engine ? value : null;
			object inst;
			try
			{
				inst = Activator.CreateInstance(t, true);
			}
			catch (MissingMethodException)
			{
				inst = RuntimeHelpers.GetUninitializedObject(t);
			}
			CopyFields(value, inst, map, depth + 1);
			return inst;
		}
	}
}
